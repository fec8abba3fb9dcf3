/*
 * The menu's Card Tip: the approved card sales not yet batched; the selected one gets its tip
 * added on the card terminal (an ADJUST through dlgPaymentSP30, which writes the tip to the
 * transaction, the order and its payment).
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using SalonDB;

namespace Salon
{
    public partial class rCreditCardTip : Window
    {
        public Pos pos;

        public rCreditCardTip()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            getCCTransactionsFromDB();
        }

        /// <summary>
        /// Loads the approved card transactions still open for adjustment (BatchNum '-1' until the
        /// batch stamps them; Status 1, or 2 once a tip was added) that the tip update can take:
        /// a terminal reference to adjust and an InvoiceNos that is a single order number, which
        /// leaves out the "* n" partial approvals and the "Terminal" rows.
        /// </summary>
        private void getCCTransactionsFromDB()
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                {
                    SqlCommand command = new SqlCommand("select * from CCTransactions where BatchNum = @BatchNum and Status in (1, 2)"
                        + " and RefNum <> '' and InvoiceNos <> '' and InvoiceNos not like '%[^0-9]%' order by TrDate", connection);
                    command.Parameters.Add("@BatchNum", SqlDbType.NVarChar, 50).Value = "-1";
                    DataTable table = new DataTable();
                    new SqlDataAdapter(command).Fill(table);
                    dgBox.ItemsSource = table.DefaultView;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getCCTransactionsFromDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnTip_Click(object sender, RoutedEventArgs e)
        {
            DataRowView row = dgBox.SelectedItem as DataRowView;
            if (row == null)
            {
                return;
            }
            dlgPaymentSP30 dlg = new dlgPaymentSP30();
            dlg.pos = pos;
            dlg.TokenNo = "111";
            dlg.TransType = "ADJUST";
            dlg.TipLater = "TipLater";
            dlg.CCTransactionsID = Convert.ToInt32(row["ID"]);
            dlg.RefNum = row["RefNum"].ToString();
            dlg.InvoiceNos = row["InvoiceNos"].ToString();
            dlg.CustomerName = row["Name"].ToString();
            dlg.Total = "";
            dlg.ShowDialog();
            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                getCCTransactionsFromDB();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
