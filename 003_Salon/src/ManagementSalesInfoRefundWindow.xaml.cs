/*
 * Shows one refunded order in read-only boxes and lets staff reprint its refund receipt. Before
 * showing the window, the caller must set orderList and selectedOrder (at least its Order_id). On
 * load, the order is looked up again in orderList and its fields are copied into the text boxes.
 * The receipt button sends the order to a Windows printer or an OPOS printer, depending on global
 * availability flags. The save handler writes the order back to the database and refreshes the
 * owner's grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for ManagementSalesInfoRefundWindow.xaml
    /// </summary>
    public partial class ManagementSalesInfoRefundWindow : Window
    {
        /// <summary>
        /// Passed on to the keyboard popup and used for OPOS printing through its receiptPrint
        /// object.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// The caller sets this to identify the order; loadData then replaces it with the instance
        /// from orderList that has the same Order_id, or null when none matches.
        /// </summary>
        public Order selectedOrder;
        public List<Order> orderList;

        /// <summary>
        /// Save copies this employee onto the order only when changedContent is true and this is
        /// non-null.
        /// </summary>
        Employee selectedEmployee = null;
        Boolean changedContent = false;

        public ManagementSalesInfoRefundWindow()
        {
            InitializeComponent();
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

        private void loadData()
        {
            try
            {
                // Any exception here, including a null orderList or selectedOrder, is caught below
                // and shown in a message box, and the boxes stay empty.
                this.selectedOrder = this.orderList.Find(x => x.Order_id == this.selectedOrder.Order_id);

                if (this.selectedOrder != null)
                {
                    //Order Infomation
                    this.txtBoxOrderID.Text = Convert.ToString(this.selectedOrder.Order_id);
                    // Month-day-four-digit-year, with zero padding.
                    this.txtBoxDate.Text = String.Format("{0:MM-dd-yyyy}", this.selectedOrder.DateTime_payment);
                    // Currency with thousands separators and two decimals, so 1234.5 becomes
                    // $1,234.50.
                    this.txtBoxTotalPrice.Text = String.Format("{0:$#,##0.00}", this.selectedOrder.Payment_total_amount);

                    //Card Infomation
                    if (!String.IsNullOrEmpty(this.selectedOrder.Card_last_code))
                    {
                        // Card fields are copied only when non-empty, so missing data leaves the
                        // box with no text.
                        this.txtBoxCardNumber.Text = this.selectedOrder.Card_last_code;
                    }
                    if (!String.IsNullOrEmpty(this.selectedOrder.Card_exp_date))
                    {
                        this.txtBoxExpDate.Text = this.selectedOrder.Card_exp_date;
                    }
                    if (!String.IsNullOrEmpty(this.selectedOrder.Card_holder))
                    {
                        this.txtBoxCardHolder.Text = this.selectedOrder.Card_holder;
                    }
                    if (!String.IsNullOrEmpty(this.selectedOrder.Card_type))
                    {
                        this.txtBoxCardIssuer.Text = this.selectedOrder.Card_type;
                    }
                    if (!String.IsNullOrEmpty(this.selectedOrder.Card_troutd))
                    {
                        this.txtBoxTransCode.Text = this.selectedOrder.Card_troutd;
                    }
                    if (!String.IsNullOrEmpty(this.selectedOrder.Card_sequence))
                    {
                        this.txtBoxSeqCode.Text = this.selectedOrder.Card_sequence;
                    }
                    if (!String.IsNullOrEmpty(this.selectedOrder.Card_status))
                    {
                        this.txtBoxStatus.Text = this.selectedOrder.Card_status;
                    }

                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : loadData", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Opens the on-screen keyboard seeded with the box's text and writes back whatever
        /// inputText holds when the popup closes.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            String name = ((TextBox)sender).Name;
            String value = ((TextBox)sender).Text;
            PopupKeyboardWindow win = new PopupKeyboardWindow();
            win.pos = pos;
            win.inputText = value;
            win.ShowDialog();
            ((TextBox)sender).Text = win.inputText;

            // Moving focus to the close button takes it off the text box, so focusing the box
            // again raises this handler again.
            btnClose.Focusable = true;
            btnClose.Focus();
        }



        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            var oldEmployeeId = selectedOrder.Employee_id;
            var oldEmployeeName = selectedOrder.Employee_name;
            if (changedContent == true && selectedEmployee != null)
            {
                selectedOrder.Employee_id = selectedEmployee.Employee_id;
                selectedOrder.Employee_name = selectedEmployee.Employee_name;
            }

            // On success, the owner's grid named dgBox is rebound to orderList and refreshed;
            // after loadData, the edited order is the same instance held in that list, so the grid
            // shows the change.
            if (selectedOrder.updateOrderToDB() == true)
            {
                Window ownerWindow = Window.GetWindow(Owner);
                if (ownerWindow != null)
                {
                    DataGrid dgBox = (DataGrid)ownerWindow.FindName("dgBox");
                    dgBox.ItemsSource = orderList;
                    dgBox.Items.Refresh();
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

        private void btnReceipt_Click(object sender, RoutedEventArgs e)
        {
            if (MyMessageBox.Show("Would you like to print the receipt?",
                MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // The Windows printer wins when both are available; when neither flag is set, nothing
            // is printed and no message appears.
            if (Global.AvailWinReceiptPrinter)
            {
                ReceiptPrinter winReceiptObj = new ReceiptPrinter(Global.ReceiptPrinterName);
                winReceiptObj.pos = this.pos;
                winReceiptObj.PrintReceipt(selectedOrder.OrderDetail, selectedOrder, ReceiptPrinter.Action.REFUND_CUSTOMER, null);
            }
            else if (Global.AvailOposReceiptPrinter)
            {
                // The OPOS path needs the printer object on pos to exist already; otherwise staff
                // are told it is not set up.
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
