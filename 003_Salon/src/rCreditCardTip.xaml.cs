/*
 * The menu's Card Tip: today's approved card sales; the selected one gets its tip added on the
 * card terminal (an ADJUST through dlgPaymentSP30, which writes the tip to the transaction, the
 * order and its payment).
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
        /// Loads today's approved card transactions (Status 1, or 2 once a tip was added).
        /// </summary>
        private void getCCTransactionsFromDB()
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                {
                    SqlCommand command = new SqlCommand("select * from CCTransactions where TrDate >= @dtFrom and TrDate < @dtTo and Status in (1, 2) order by TrDate", connection);
                    command.Parameters.Add("@dtFrom", SqlDbType.DateTime).Value = DateTime.Today;
                    command.Parameters.Add("@dtTo", SqlDbType.DateTime).Value = DateTime.Today.AddDays(1);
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
