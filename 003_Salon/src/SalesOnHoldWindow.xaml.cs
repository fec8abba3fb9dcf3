/*
 * A dialog that shows a sale about to be held, with its customer, lines and totals, and collects a
 * subject and memo for it. The caller passes the data to the constructor, sets pos for the touch
 * keyboard, opens the dialog with ShowDialog, and reads subject and memo when the result is true.
 * An existing hold given to the constructor prefills both boxes.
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
    ///
    public partial class SalesOnHoldWindow : Window
    {
        /// <summary>
        /// Must be set before either Keyboard button is used, since it is passed to the popup
        /// keyboard.
        /// </summary>
        public Pos pos;
        private Customer customer;
        private ObservableCollection<OrderDetail> orderDetailList;
        private Double balance, tax, total;
        /// <summary>
        /// Filled only when OK is pressed; left unchanged on cancel.
        /// </summary>
        public string subject;
        public string memo;
        private InvoiceHold invoiceHold;

        public SalesOnHoldWindow(Customer customer, ObservableCollection<OrderDetail> orderDetailList, Double balance,
            Double tax, Double total, InvoiceHold invoiceHold, Double discount)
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
            TxtBlkCustomerName.Text = customer.Customer_name;
            TxtBoxBalance.Text = String.Format("{0:#,###,##0.00}", balance);
            TxtBoxTax.Text = String.Format("{0:#,###,##0.00}", tax);
            TxtBoxTatal.Text = String.Format("{0:#,###,##0.00}", total);

            // Null means a new hold, so subject and memo start empty.
            if (invoiceHold != null)
            {
                TxtBoxSubject.Text = invoiceHold.Subject;
                TxtBoxMemo.Text = invoiceHold.Memo;

            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            subject = TxtBoxSubject.Text;
            memo = TxtBoxMemo.Text;
            // Setting DialogResult on a window opened with ShowDialog closes it and returns true
            // to the caller.
            DialogResult = true;
        }

        /// <summary>
        /// Sends the given TextBox's text to a modal popup keyboard and writes the result back;
        /// focus then moves to Cancel.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string tb_name = ((TextBox)sender).Name;
                string Mytext = ((TextBox)sender).Text;

                PopupKeyboardWindow popup = new PopupKeyboardWindow();
                popup.pos = pos;
                popup.threadMSR = true;
                popup.inputText = Mytext;
                popup.ShowDialog();

                ((TextBox)sender).Text = popup.inputText;
                btnCancel.Focusable = true;
                btnCancel.Focus();
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnKeySubject_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxSubject, e);
        }

        private void BtnKeyMemo_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxMemo, e);
        }
    }
}
