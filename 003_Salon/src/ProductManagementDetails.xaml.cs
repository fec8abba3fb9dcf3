/*
 * Shows the stock movement history of one product. The opener sets ServiceID and ServiceName
 * before showing the window. On load, the name goes into the heading label.
 * getInventoryHistoryFromDB then fills the Reports collection, which the grid binds to by element
 * name, with one row per inventory transaction. Each row holds the date, a readable label from
 * getTrsactionType, and the quantities before, during and after that movement, in Column01 to
 * Column05 as the grid expects.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using SalonDB;

namespace Salon
{

    /// <summary>
    /// Interaction logic for rProductManagementDetails.xaml
    /// </summary>
    /// 

    public partial class rProductManagementDetails : Window
    {

        public Pos pos = null;
        public rProductManagementDetails()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Must be assigned before the window loads, because Window_Loaded uses it to choose whose
        /// history is fetched; ServiceName likewise only feeds the heading label.
        /// </summary>
        public int ServiceID { get; set; }
        public String ServiceName { get; set; }

        /// <summary>
        /// Backing store for the grid. The binding watches this one instance and Reports raises no
        /// change notice, so rows are cleared and added in place rather than a new collection being
        /// assigned.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ReportTemplate> reports = new System.Collections.ObjectModel.ObservableCollection<ReportTemplate>();

        public System.Collections.ObjectModel.ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ServiceName and ServiceID are read here at load time, so both have to be set before
            // Show or ShowDialog.
            lblItemName.Content = ServiceName;
            //get data from DB  
            getInventoryHistoryFromDB();
        }

        private void getInventoryHistoryFromDB()
        {

            try
            {
                System.Collections.Generic.List<SalonDB.Model.ProductInventory> prodInvent = new System.Collections.Generic.List<SalonDB.Model.ProductInventory>();

                // GetInventoryInfo is handed the empty list together with the service id and fills
                // it; the rows are read from the list afterwards.
                new SalonDB.Model.ProductInventory().GetInventoryInfo(prodInvent, ServiceID);
                // With no rows the collection is left untouched, which for a newly opened window
                // means an empty grid.
                if (prodInvent.Count() > 0)
                {
                    // Clearing first keeps a repeated load from appending the same history twice.
                    reports.Clear();
                    foreach (var r in prodInvent)
                    {
                        // Columns match the grid headers: 01 date, 02 transaction label, 03
                        // quantity before, 04 quantity moved, 05 quantity after; numbers are
                        // stored as their text form.
                        ReportTemplate ptReports = new ReportTemplate();
                        ptReports.Column01 = r.Tr_date ?? "";
                        // An unlisted type code gives an empty label rather than an error, so such
                        // a row still appears with a blank Type.
                        ptReports.Column02 = getTrsactionType(r.Tr_type) ?? "";
                        ptReports.Column03 = r.Qty_before.ToString() ?? "";
                        ptReports.Column04 = r.Qty_transaction.ToString() ?? "";
                        ptReports.Column05 = r.Qty_after.ToString() ?? "";
                        reports.Add(ptReports);

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Turns a numeric transaction type into the label shown in the Type column; the sign in
        /// each label tells whether that movement adds to or takes from stock. For example, 10
        /// gives Receiving(PO+) and 21 gives Adjustment(-).
        /// </summary>
        private string getTrsactionType(int parTrType)
        {
            string tr = "";
            try
            {
                switch (parTrType)
                {
                    case 1: tr = "Sales(-)"; break;
                    case 10: tr = "Receiving(PO+)"; break;
                    case 11: tr = "Adjustment(+)"; break;
                    case 12: tr = "Return(+)"; break;
                    case 20: tr = "Shortage(-)"; break;
                    case 21: tr = "Adjustment(-)"; break;
                    // Code 22 and any code not listed both map to an empty string, so the caller
                    // never receives null.
                    case 22: tr = ""; break;
                    default: tr = ""; break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("getTrsactionType() : " + ex.Message.ToString());
            }
            return tr;
        }

        private void getInventoryHistoryFromDB_OLD()
        {

            try
            {
                SqlConnection con = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlCommand cmd = new SqlCommand(@" select * from services s inner join " +
                        " (select * from product_inventory as a where inventory_id = " +
                        " ( select max(inventory_id) from product_inventory as b " +
                        " where a.service_id = b.service_id ) " +
                        " ) pi on pi.service_id = s.service_id " +
                        " inner join categories as c " +
                        " on s.service_category_id = c.category_id " +

                        " order by c.category_name asc, s.service_name asc", con);

                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter data = new SqlDataAdapter(cmd);
                System.Data.DataSet ds = new System.Data.DataSet();
                data.Fill(ds);

                reports.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // 7 Columns
                    foreach (System.Data.DataRow r in ds.Tables[0].Rows)
                    {
                        ReportTemplate ptReports = new ReportTemplate();
                        ptReports.Column01 = Convert.ToString(r["Service_Name"]) ?? "";
                        ptReports.Column02 = Convert.ToString(r["Product_Code"]) ?? "";
                        ptReports.Column03 = Convert.ToString(r["Reorder_Level"]) ?? "";
                        ptReports.Column04 = Convert.ToString(r["Qty_After"]) ?? "";
                        ptReports.Column05 = Convert.ToDecimal(r["Service_Price"]).ToString("C") ?? "";
                        ptReports.Column06 = Convert.ToString(r["Category_Name"]) ?? "";
                        ptReports.Column07 = Convert.ToString(r["Service_ID"]) ?? "";
                        reports.Add(ptReports);

                    }
                }

                con.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String strReceiptPrinter = Global.ReceiptPrinterName;
                String strToPrint = "";
                strToPrint = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Inventory History \n";
                strToPrint += EscPrinterHelper.escClear + " Date       Type        Before   Qty After" + "\n";
                strToPrint += "==========================================" + "\n";

                string temp = "";
                decimal decRow = 0;
                for (int i = 0; i < reports.Count; i++)
                {
                    temp = " ";
                    if (reports[i].Column01.Length > 10)
                        temp += reports[i].Column01.Substring(0, 10) + " ";
                    else
                        temp += reports[i].Column01.PadRight(10) + " ";

                    if (reports[i].Column02.Length > 12)
                        temp += reports[i].Column02.Substring(0, 12); // transaction type
                    else
                        temp += reports[i].Column02.PadRight(12); // transaction type
                    temp += reports[i].Column03.PadLeft(6); // quantity before
                    temp += reports[i].Column04.PadLeft(6); // quantity moved
                    temp += reports[i].Column05.PadLeft(6); // quantity after


                    strToPrint += temp + "\n";
                    decRow++;
                }

                strToPrint += "\n";

                strToPrint += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;


                strToPrint += "\n";
                strToPrint += "\n\n\n"; // need to feed 3 lines before cut
                strToPrint += EscPrinterHelper.escCutPaperAfterFeed;
                strToPrint += "\n\n\n";

                EscPrinterHelper.PrintString(strReceiptPrinter, strToPrint);
            }
            catch (Exception ex)
            {
                MessageBox.Show("SalesSummary-btnThermal() : btnPrint_Click() : " + ex.Message.ToString());
            }
        }

    }
}
