/*
 * Shows one completed order's payment and card details full screen, lets the order's employee be
 * reassigned and saved, and reprints its receipt as a customer refund. The caller sets pos,
 * orderList and selectedOrder before showing the window, and loadData then runs once on load.
 * Saving writes the order to the database, refreshes the owner's order grid and closes; a failed
 * write puts the old employee back on the in-memory order. Text boxes take input through a pop-up
 * on-screen keyboard.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for ManagementSalesInfoRefundWindow.xaml
    /// </summary>
    public partial class ManagementSalesInfoRefundWindow : Window
    {
        public Pos pos;
        public Order selectedOrder;
        public List<Order> orderList;
        Employee selectedEmployee = null;
        bool changedContent = false;

        public ManagementSalesInfoRefundWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            loadData();
        }


        /// <summary>
        /// Swaps selectedOrder for the instance in orderList with the same Order_id, so later edits
        /// change the object the owner's grid shows. If no order matches, selectedOrder becomes
        /// null and every box stays blank. Each card field is copied only when it is non-empty, so
        /// empty values leave the box's existing text. Any exception is shown in an error box
        /// rather than thrown.
        /// </summary>
        private void loadData()
        {
            try {

                selectedOrder = orderList.Find(x => x.Order_id == selectedOrder.Order_id);
                if (selectedOrder != null)
                {
                    txtBoxOrderID.Text = Convert.ToString(selectedOrder.Order_id);
                    // A payment on 3 July 2024 shows as 07-03-2024; a total of 1234.5 shows as
                    // $1,234.50.
                    txtBoxDate.Text = string.Format("{0:MM-dd-yyyy}", selectedOrder.DateTime_payment);
                    txtBoxTotalPrice.Text = string.Format("{0:$#,##0.00}", selectedOrder.Payment_total_amount);
                    if (!string.IsNullOrEmpty(selectedOrder.Card_last_code))
                    {
                        txtBoxCardNumber.Text = selectedOrder.Card_last_code;
                    }
                    if (!string.IsNullOrEmpty(selectedOrder.Card_exp_date))
                    {
                        txtBoxExpDate.Text = selectedOrder.Card_exp_date;
                    }
                    if (!string.IsNullOrEmpty(selectedOrder.Card_holder))
                    {
                        txtBoxCardHolder.Text = selectedOrder.Card_holder;
                    }
                    if (!string.IsNullOrEmpty(selectedOrder.Card_type))
                    {
                        txtBoxCardIssuer.Text = selectedOrder.Card_type;
                    }
                    if (!string.IsNullOrEmpty(selectedOrder.Card_troutd))
                    {
                        txtBoxTransCode.Text = selectedOrder.Card_troutd;
                    }
                    if (!string.IsNullOrEmpty(selectedOrder.Card_sequence))
                    {
                        txtBoxSeqCode.Text = selectedOrder.Card_sequence;
                    }
                    if (!string.IsNullOrEmpty(selectedOrder.Card_status))
                    {
                        txtBoxStatus.Text = selectedOrder.Card_status;
                    }


                }

            } catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : loadData", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }



        /// <summary>
        /// Opens the keyboard pop-up modally, seeded with the box's current text, and writes back
        /// whatever inputText holds when it closes.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            String btnName = ((TextBox)sender).Name;
            String currestText = ((TextBox)sender).Text;

            PopupKeyboardWindow window = new PopupKeyboardWindow();
            window.pos = this.pos;
            window.inputText = currestText;
            window.ShowDialog();
            ((TextBox)sender).Text = window.inputText;

            // Focus moves to the close button so it leaves the text box; focusing that box again
            // runs this handler again.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        /// <summary>
        /// The employee is swapped only when changedContent is true and an employee has been
        /// picked; otherwise the order is saved with its current employee.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            // These old values let a failed database update be undone in memory, so the order does
            // not show an employee the database never stored.
            var oldEmployeeId = selectedOrder.Employee_id;
            var oldEmployeeName = selectedOrder.Employee_name;
            if (changedContent && selectedEmployee != null)
            {
                selectedOrder.Employee_id = selectedEmployee.Employee_id;
                selectedOrder.Employee_name = selectedEmployee.Employee_name;
            }

            if (selectedOrder.updateOrderToDB())
            {

                // The owner window must contain a DataGrid named dgBox; rebinding it to orderList
                // and calling Refresh makes it show the edited order.
                Window parentWindow = Window.GetWindow(Owner);
                if (parentWindow != null)
                {
                    DataGrid tables = (DataGrid)parentWindow.FindName("dgBox");
                    tables.ItemsSource = orderList;

                    // This forces the datagrid to refresh
                    tables.Items.Refresh();
                }



                MyMessageBox.Show("Succes!");
                this.Close();
            }
            else
            {
                selectedOrder.Employee_id = oldEmployeeId;
                selectedOrder.Employee_name = oldEmployeeName;
                MyMessageBox.Show("Failure!");
            }

        }

        /// <summary>
        /// The Windows receipt printer is tried first and the OPOS printer second. If neither is
        /// available, nothing is printed and no message is shown.
        /// </summary>
        private void btnReceipt_Click(object sender, RoutedEventArgs e)
        {

            if (MyMessageBox.Show("Would you like to print the receipt?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            if (Global.AvailWinReceiptPrinter)
            {
                ReceiptPrinter printer = new ReceiptPrinter(Global.ReceiptPrinterName);
                printer.pos = this.pos;
                printer.PrintReceipt(selectedOrder.OrderDetail, selectedOrder, ReceiptPrinter.Action.REFUND_CUSTOMER);
            }
            else if (Global.AvailOposReceiptPrinter)
            {
                if (pos.receiptPrint != null)
                {
                    pos.receiptPrint.printReceipt(selectedOrder.OrderDetail, selectedOrder, OposReceiptPrint.ACTION.REFUND_CUSTOMER);
                }
                else
                {
                    MyMessageBox.Show("Receipt Printer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }

        }
    }
}
