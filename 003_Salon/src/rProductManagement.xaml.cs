/*
 * Lists every stock product with its current quantity, reorder level, price and the quantity sold
 * in a chosen period. It also lets the user narrow the list, open one product's history and print
 * the list. getProductsFromDB rebuilds the shared Reports collection. btnDuration_Click then
 * tallies sales for the week, month or year into each row's Column08, matching rows by the service
 * id in Column07. Because the tally needs the rows to exist, every rebuild is followed by a raised
 * Month click. The filter, the print-out and the details window all work on whatever rows the
 * collection currently holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SalonDB;
using System.Windows.Threading;

namespace Salon
{
    /// <summary>
    /// Interaction logic for rProductManagement.xaml
    /// </summary>
    /// 

    public partial class rProductManagement : Window
    {

        public int FromScreen { get; set; }
        public Pos pos = null;

        /// <summary>
        /// Start and end of the sales period, set by btnDuration_Click and used only as that
        /// method's query parameters.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;
        decimal decTotal;
        decimal decTotalTerminal;
        decimal decTotalRecurring;

        public rProductManagement()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shared row store for the grid, filter, print-out and sales tally; the grid is bound to
        /// this instance and Reports raises no change notice, so every method edits it in place.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ReportTemplate> reports = new System.Collections.ObjectModel.ObservableCollection<ReportTemplate>();

        public System.Collections.ObjectModel.ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //get data from DB
            getProductsFromDB();
            // The Month click must come after the rows exist, since the tally only updates
            // existing rows; this makes Sold start as month-to-date.
            btnMonth.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Builds the list in two passes. The first takes every service with inventory rows and its
        /// latest stock; the second adds every Product-type service that has none, with stock 0.
        /// All rows are replaced, so any Sold tally or reorder filter must be reapplied.
        /// </summary>
        private void getProductsFromDB()
        {

            try
            {
                SqlConnection con = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                // The subquery keeps, per service_id, only the product_inventory row with the
                // largest inventory_id, so each service appears once and that row's Qty_After is
                // its current stock.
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
                    foreach (System.Data.DataRow r in ds.Tables[0].Rows)
                    {
                        ReportTemplate ptReports = new ReportTemplate();
                        ptReports.Column01 = Convert.ToString(r["Service_Name"]) ?? "";
                        ptReports.Column02 = Convert.ToString(r["Product_Code"]) ?? "";
                        ptReports.Column03 = Convert.ToString(r["Reorder_Level"]) ?? "";
                        ptReports.Column04 = Convert.ToString(r["Qty_After"]) ?? "";
                        // Formatted with the current culture's currency pattern, so Column05 holds
                        // display text.
                        ptReports.Column05 = Convert.ToDecimal(r["Service_Price"]).ToString("C") ?? "";
                        ptReports.Column06 = Convert.ToString(r["Category_Name"]) ?? "";
                        // Column07 carries the service id as text; the sales tally and the details
                        // window use it to find the product.
                        ptReports.Column07 = Convert.ToString(r["Service_ID"]) ?? "";
                        ptReports.Column08 = Convert.ToString(r["Qty_Transaction"]) ?? "";
                        reports.Add(ptReports);

                    }
                }

                // get ony product not have movementebt
                SqlDataAdapter data2 = new SqlDataAdapter(@" select * from services s inner join " +
                        " categories as c " +
                        " on s.service_category_id = c.category_id and s.service_type = 'Product' " +
                        " order by c.category_name asc, s.service_name asc", con);
                cmd.CommandType = System.Data.CommandType.Text;
                System.Data.DataSet ds2 = new System.Data.DataSet();
                data2.Fill(ds2);

                if (ds2.Tables[0].Rows.Count > 0)
                {

                    foreach (System.Data.DataRow r in ds2.Tables[0].Rows)
                    {
                        // Skips services already added by the first pass, comparing ids as text.
                        // For example, a product with inventory rows is listed once with its
                        // stock, while one with no rows is added here with stock 0.
                        if (reports.Where(p => p.Column07 == Convert.ToString(r["Service_ID"])).Count() < 1)
                        {
                            ReportTemplate ptReports = new ReportTemplate();
                            ptReports.Column01 = Convert.ToString(r["Service_Name"]) ?? "";
                            ptReports.Column02 = Convert.ToString(r["Product_Code"]) ?? "";
                            ptReports.Column03 = Convert.ToString(r["Reorder_Level"]) ?? "";
                            ptReports.Column04 = "0";
                            ptReports.Column05 = Convert.ToDecimal(r["Service_Price"]).ToString("C") ?? "";
                            ptReports.Column06 = Convert.ToString(r["Category_Name"]) ?? "";
                            ptReports.Column07 = Convert.ToString(r["Service_ID"]) ?? "";
                            reports.Add(ptReports);
                        }

                    }
                }

                con.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Prints the rows currently in the collection, so a filtered view prints only the reorder
        /// items. Each line is 40 characters: a space, the name cut or padded to 13 plus a space,
        /// three spaces, then reorder level, stock and price right-aligned in 4, 8 and 10
        /// characters.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String strReceiptPrinter = Global.ReceiptPrinterName;
                String strToPrint = "";
                strToPrint = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Product Summary \n";
                strToPrint += EscPrinterHelper.escClear + "     Name      R. Level    Qty    U.Price" + "\n";
                strToPrint += "==========================================" + "\n";

                string strLine = "";
                for (int i = 0; i < reports.Count; i++)
                {
                    strLine = " ";
                    if (reports[i].Column01.Length > 13)
                        strLine += reports[i].Column01.Substring(0, 13) + " ";
                    else
                        strLine += reports[i].Column01.PadRight(13) + " ";

                    strLine += "   ";
                    // PadLeft never shortens text, so a value wider than its field makes the line
                    // longer than 40 characters.
                    strLine += reports[i].Column03.PadLeft(4); // Reorder
                    strLine += reports[i].Column04.PadLeft(8); // Quantiry
                    strLine += reports[i].Column05.PadLeft(10); // Unit Price
                   


                    strToPrint += strLine + "\n";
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
                MessageBox.Show("Product Management() : " + ex.Message.ToString());
            }
        }

        private void btnWeek_Click(object sender, RoutedEventArgs e)
        {
            if (lblReorder.Content.ToString().Contains("Reorder"))
            {
                showReorderOnly();
                lblReorder.Content = "Show All";
            }
            else
            {
                getProductsFromDB();
                lblReorder.Content = "Show Reorder Only";
            }
        }

        /// <summary>
        /// Keeps only rows whose stock is at or below the reorder level: level 5 with stock 5
        /// stays, while level 5 with stock 6 is dropped. It filters the rows already shown and
        /// keeps the same objects, so their Sold values survive.
        /// </summary>
        private void showReorderOnly()
        {
            List<ReportTemplate> reorderRows = new List<ReportTemplate>();
            foreach (ReportTemplate r in reports)
            {
                // Column03 and Column04 must hold whole numbers within Int16 range, -32768 to
                // 32767.
                Int16 tempReorderLevel = Convert.ToInt16(r.Column03);
                int tempQTy = Convert.ToInt16(r.Column04);
                if (tempReorderLevel >= tempQTy)
                {
                    reorderRows.Add(r);
                }
            }
            // Matches are gathered first and the collection is refilled afterwards, since changing
            // a collection while enumerating it throws.
            reports.Clear();
            foreach (var rr in reorderRows)
            {
                reports.Add(rr);
            }
        }

        private void dgBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the double-clicked product's stock history as a modal window, passing the service
        /// id from Column07 and the name from Column01.
        /// </summary>
        private void dgBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // get details
                ReportTemplate rptSelection = (ReportTemplate)dgBox.SelectedItem;
                // With no row selected, SelectedItem is null and nothing opens.
                if (rptSelection == null)
                    return;

                rProductManagementDetails prodDetails = new rProductManagementDetails();
                prodDetails.pos = this.pos;
                prodDetails.ServiceID = Convert.ToInt32(rptSelection.Column07);
                prodDetails.ServiceName = Convert.ToString(rptSelection.Column01);
                prodDetails.ShowDialog();

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message.ToString(), MyMessageBox.STR_ERROR + " : " + "dgBox_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Uses the label text as the toggle state: while it reads Show Reorder Only a click
        /// filters the rows; once it reads Show All a click rebuilds the full list.
        /// </summary>
        private void btnReorderOnly_Click(object sender, RoutedEventArgs e)
        {
            if (lblReorder.Content.ToString().Contains("Reorder"))
            {
                showReorderOnly();
                lblReorder.Content = "Show All";
            }
            else
            {
                getProductsFromDB();
                // The rebuild drops the Sold values, so they are recomputed here, always for the
                // current month whatever period was chosen before.
                btnMonth.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                lblReorder.Content = "Show Reorder Only";
            }
        }

        /// <summary>
        /// Sets the period from the clicked button's name, zeroes every row's Sold, then adds the
        /// quantities of sales dated in that period onto the matching rows.
        /// </summary>
        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {
            {
                DateTime dtNow = DateTime.Now;

                // Midnight today, so the period end can be built as today at 23:59:59.
                dtNow = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0);

                // A sender with any other name leaves dtFrom and dtTo as they were.
                switch (((Button)sender).Name)
                {
                    case "btnWeek":
                        {
                            // Goes back to the latest Sunday, since DayOfWeek counts Sunday as 0;
                            // for example, on a Wednesday (3) the period starts three days
                            // earlier.
                            dtFrom = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                            dtTo = dtNow.AddHours(23).AddMinutes(59).AddSeconds(59);
                            break;
                        }
                    case "btnMonth":
                        {
                            dtFrom = new DateTime(dtNow.Year, dtNow.Month, 1);
                            dtTo = dtNow.AddHours(23).AddMinutes(59).AddSeconds(59);
                            break;
                        }
                    case "btnYear":
                        {
                            // Steps back to January 1: from May 20, AddMonths(-4) gives January 20
                            // and AddDays(-19) gives January 1.
                            dtFrom = dtNow.AddMonths(-(dtNow.Month - 1)).AddDays(-(dtNow.Day - 1));
                            dtTo = dtNow.AddHours(23).AddMinutes(59).AddSeconds(59);
                            break;
                        }
                }

                // Zeroing first keeps a second period click from adding onto the previous tally.
                foreach (ReportTemplate rt in reports)
                {
                    rt.Column08 = "0";
                }
                dgBox.Items.Refresh();
                SqlConnection con = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);

                // tr_type 1 is the code the details window labels Sales(-); between includes both
                // period bounds.
                SqlCommand cmd = new SqlCommand(@"select * from product_inventory where ( tr_date between @dtFrom and @dtTo ) "
                            + " and tr_type = 1", con);
                cmd.Parameters.AddWithValue("@dtFrom", dtFrom);
                cmd.Parameters.AddWithValue("@dtTo", dtTo);

                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter data = new SqlDataAdapter(cmd);
                System.Data.DataSet ds = new System.Data.DataSet();
                data.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow r in ds.Tables[0].Rows)
                    {
                        // Sales for a service not among the current rows, such as one hidden by
                        // the reorder filter, are ignored.
                        var rt = reports.FirstOrDefault(x => x.Column07 == Convert.ToString(r["Service_ID"]));
                        // Each matching sale adds its Qty_Transaction to the row's total, both
                        // read as Int16; for example, sales of 2 and 3 turn 0 into 2 and then 5.
                        if (rt != null)
                        {
                            // Qty sold
                            rt.Column08 = (Convert.ToInt16(rt.Column08) + Convert.ToInt16(r["Qty_Transaction"])).ToString();
                            dgBox.Items.Refresh();
                        }
                    }
                }


            }



        }

    }
}
