/*
 * Shows a sale that is about to be held and collects a subject and memo for it. The caller passes
 * the customer, order lines, balance, tax, total and any existing hold to the constructor.
 * Window_Loaded displays these values and, if a hold is given, prefills its subject and memo. OK
 * copies both text boxes into the public fields subject and memo and sets DialogResult to true,
 * and the caller reads them after ShowDialog returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Collections.ObjectModel;

using SalonDB;


namespace Salon
{
    /// <summary>
    /// Interaction logic for SalesOnHoldWindow.xaml
    /// </summary>
    public partial class SalesOnHoldWindow : Window
    {

        /// <summary>
        /// Must be set by the caller before the popup keyboard is used; it is only passed on to
        /// that window.
        /// </summary>
        public Pos pos;

        private Customer customer;
        private ObservableCollection<OrderDetail> orderDetailList;
        private double balance;
        private double tax;
        private double total;
        public string subject;
        public string memo;
        InvoiceHold invoiceHold;

        public SalesOnHoldWindow(Customer customer, ObservableCollection<OrderDetail> orderDetailList, double balance, double tax, double total, InvoiceHold invoiceHold, double discount)
        {
            InitializeComponent();
            Util.FullScreen(this);

            this.customer = customer;
            this.orderDetailList = orderDetailList;
            this.balance = balance;
            this.tax = tax;
            this.total = total;
            this.invoiceHold = invoiceHold;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            DGrd.ItemsSource = this.orderDetailList;

            // The customer passed to the constructor must not be null.
            TxtBlkCustomerName.Text = this.customer.Customer_name;

            TxtBoxBalance.Text = string.Format("{0:#,###,##0.00}", balance);
            TxtBoxTax.Text = string.Format("{0:#,###,##0.00}", tax);
            TxtBoxTatal.Text = string.Format("{0:#,###,##0.00}", total);
            //For temp hold restoration
            if (invoiceHold != null)
            {
                // An existing hold's subject and memo are shown so they can be edited instead of
                // retyped.
                TxtBoxSubject.Text = invoiceHold.Subject;
                TxtBoxMemo.Text = invoiceHold.Memo;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            subject = TxtBoxSubject.Text;
            memo = TxtBoxMemo.Text;
            // Setting DialogResult closes a window shown with ShowDialog, so no Close call is
            // needed here.
            this.DialogResult = true;
        }

        #region Functions

        /// <summary>
        /// Opens the popup keyboard modally for the given TextBox, seeded with its text, and writes
        /// the result back when it closes. Focus then moves to Cancel.
        /// </summary>
        private void ExcuteFocused(Object sender, RoutedEventArgs e)
        {
            try
            {
                string key = ((TextBox)sender).Name;
                string keyValue = ((TextBox)sender).Text;

                PopupKeyboardWindow dlgNextWindow = new PopupKeyboardWindow();
                dlgNextWindow.pos = pos;
                dlgNextWindow.threadMSR = true;

                dlgNextWindow.inputText = keyValue;
                dlgNextWindow.ShowDialog();
                ((TextBox)sender).Text = dlgNextWindow.inputText;

                btnCancel.Focusable = true;
                btnCancel.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        #endregion  // Functions

        #region Events

        private void BtnKeySubject_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxSubject, e);
        }

        private void BtnKeyMemo_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxMemo, e);
        }
        #endregion  // Events
    }
}
