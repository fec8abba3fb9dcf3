/*
 * Shows one saved sale read-only, lets staff swap its employee and write the order back, and
 * reprints its customer receipt. The caller sets pos, selectedOrder and orderList before the
 * window loads. LoadData then swaps selectedOrder for the matching instance inside orderList and
 * fills every text block from it. Picking an employee only stores a pending choice and sets a
 * flag. Save copies that choice onto the shared order, writes it through updateOrderToDB and
 * rebinds the owner's dgBox grid to the same list, while the receipt button sends the same order
 * to whichever receipt printer the global flags enable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// ManagementSalesInfoWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementSalesInfoWindow : Window
    {
        /// <summary>
        /// These must be set by the caller before showing the window, and orderList must hold an
        /// order whose Order_id matches selectedOrder, since LoadData replaces selectedOrder with
        /// that list entry.
        /// </summary>
        public Pos pos;
        public Order selectedOrder;
        public List<Order> orderList;

        /// <summary>
        /// Holds a pending employee change. Only the employee picker writes it, and it reaches the
        /// order only in btnSave_Click when changedContent is true.
        /// </summary>
        private Employee selectedEmployee = null;
        private bool changedContent = false;

        public ManagementSalesInfoWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // When the window was opened with ShowDialog, a false DialogResult tells the caller
            // nothing was saved.
            DialogResult = false;
            Close();
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();
            
            // The config text is compared case-sensitively, so only exactly "True" keeps the
            // controller row. Hidden keeps the row's layout space instead of collapsing it.
            if (this.pos.posSystemConfig.check_control_employee != "True")
                this.grdController.Visibility = Visibility.Hidden;

            // The Ref ID row stays visible only for one of the three voided card statuses together
            // with a nonzero Ref_id; for example "VOIDED SALE" with Ref_id 0 hides it.
            if ((this.selectedOrder.Card_status != "VOIDED ACTIVE" 
                && this.selectedOrder.Card_status != "VOIDED SALE"
                && this.selectedOrder.Card_status != "VOIDED REFUND") || 
                this.selectedOrder.Ref_id == 0)
                this.grdCancelID.Visibility = Visibility.Hidden;
        }

        private void LoadData()
        {
            try{
                // Using the list's own instance means later edits to selectedOrder change the same
                // entry the sales grid shows. If no order matches, selectedOrder becomes null and
                // no field is filled.
                selectedOrder = orderList.Find(x => x.Order_id == this.selectedOrder.Order_id);
                if (selectedOrder != null)
                {
                    txtBoxOrderID.Text = System.Convert.ToString(selectedOrder.Order_id);
                    txtBoxRefID.Text = System.Convert.ToString(selectedOrder.Ref_id);
                    txtBoxEmployeeName.Text = selectedOrder.Employee_name;
                    txtBoxCustomerName.Text = selectedOrder.Customer_name;
                    txtBoxControllerName.Text = selectedOrder.Control_employee_name;
                    
                    // Product and service commission are shown as one sum, so 3.50 + 12.25 shows
                    // "$15.75". The custom format adds thousands separators, so 1234.5 shows
                    // "$1,234.50".
                    txtBoxCommission.Text = string.Format("{0:$#,##0.00}", selectedOrder.Commission_amount_product + selectedOrder.Commission_amount_service);
                    txtBoxDate.Text = string.Format("{0:MM-dd-yyyy}", selectedOrder.DateTime_payment);

                    txtBoxServiceQty.Text = System.Convert.ToString(selectedOrder.Order_service_qty);
                    txtBoxServiceAmount.Text = string.Format("{0:$#,##0.00}", selectedOrder.Order_service_subtotal);
                    txtBoxProductQty.Text = System.Convert.ToString(selectedOrder.Order_product_qty);
                    txtBoxProductAmount.Text = string.Format("{0:$#,##0.00}", selectedOrder.Order_product_subtotal);
                    txtBoxGiftCardQty.Text = System.Convert.ToString(selectedOrder.Order_giftcard_qty);
                    txtBoxGiftCardAmount.Text = string.Format("{0:$#,##0.00}", selectedOrder.Order_giftcard_subtotal);

                    txtBoxSubTotalPrice.Text = string.Format("{0:$#,##0.00}", selectedOrder.Order_subtotal);
                    txtBoxTax.Text = string.Format("{0:$#,##0.00}", selectedOrder.Order_tax);
                    txtBoxTotalPrice.Text = string.Format("{0:$#,##0.00}", selectedOrder.Payment_total_amount);
                    txtBoxDC.Text = string.Format("{0:$#,##0.00}", selectedOrder.Discount_amount);
                    txtBoxTendered.Text = string.Format("{0:$#,##0.00}", selectedOrder.Tendered);
                    txtBoxChange.Text = string.Format("{0:$#,##0.00}", selectedOrder.Change);
                    txtBoxSavedPoint.Text = string.Format("{0:$#,##0.00}", selectedOrder.Current_saved_point);

                    // A payment method with a zero amount leaves its text block empty instead of
                    // showing "$0.00", so only the methods used in the split appear.
                    if (selectedOrder.Payment_method_cash != 0)
                        txtBoxCash.Text = string.Format("{0:$#,##0.00}", selectedOrder.Payment_method_cash);

                    if (selectedOrder.Payment_method_creditcard != 0)
                        txtBoxCreditCard.Text = string.Format("{0:$#,##0.00}", selectedOrder.Payment_method_creditcard);

                    if (selectedOrder.Order_tip != 0)
                        txtBoxTip.Text = string.Format("{0:$#,##0.00}", selectedOrder.Order_tip);

                    if (selectedOrder.Payment_method_savedpoint != 0)
                        txtBoxPoint.Text = string.Format("{0:$#,##0.00}", selectedOrder.Payment_method_savedpoint);

                    if (selectedOrder.Payment_method_giftcard != 0)
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", selectedOrder.Payment_method_giftcard);

                    string empName = string.Empty;

                    List<string> empList = new List<string>();

                    // Collects distinct staff names. A name counts as already present only when
                    // the list holds exactly that name.
                    foreach (OrderDetail detail in selectedOrder.OrderDetail)
                    {
                        if (!empList.Contains(detail.Employee_name))
                        {
                            empList.Add(detail.Employee_name);
                        }
                    }
                    
                    string listItem = string.Empty;
                    

                    foreach (OrderDetail orderDetail in selectedOrder.OrderDetail)
                    {
                        listItem = listItem + orderDetail.Item_description;

                        // Staff names are tagged onto each line only when two or more staff worked
                        // the sale. For two details by A and B the text reads "Cut (A)\nColor
                        // (B)\n", while a single-employee sale lists bare descriptions.
                        if (empList.Count >= 2)
                        {
                            listItem = listItem + " (" + orderDetail.Employee_name + ")";
                        }

                        listItem = listItem + "\n";

                        // A gift card line is followed by the card id in brackets on its own line,
                        // then by the detail's controller name in parentheses when one is stored.
                        if (orderDetail.Item_type == "Giftcard")
                        {
                            listItem = listItem + "[ " + orderDetail.GiftCard_id  + " ]\n";

                            if (!string.IsNullOrEmpty(orderDetail.Control_employee_name))
                                listItem = listItem + "(" + orderDetail.Control_employee_name + ")\n";
                        }
                    }

                    txtBoxItems.Text = listItem;

                    // Card fields are filled only when the order holds a value, so a cash-only
                    // sale leaves the card section blank.
                    if (!string.IsNullOrEmpty(selectedOrder.Card_last_code))
                        txtBoxCardNumber.Text = selectedOrder.Card_last_code;

                    if (!string.IsNullOrEmpty(selectedOrder.Card_exp_date))
                        txtBoxExpDate.Text = selectedOrder.Card_exp_date;

                    if (!string.IsNullOrEmpty(selectedOrder.Card_holder))
                        txtBoxCardHolder.Text = selectedOrder.Card_holder;

                    if (!string.IsNullOrEmpty(selectedOrder.Card_type))
                        txtBoxCardIssuer.Text = selectedOrder.Card_type;

                    if (!string.IsNullOrEmpty(selectedOrder.Card_troutd))
                        txtBoxTransCode.Text = selectedOrder.Card_troutd;

                    if (!string.IsNullOrEmpty(selectedOrder.Card_auth_code))
                        txtBoxAuthCode.Text = selectedOrder.Card_auth_code;
                }
            }catch(Exception ex){
                MyMessageBox.Show(ex.Message, "Error : LoadData", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string sender_name = (sender as TextBox).Name;
                string content = (sender as TextBox).Text;

                // Opens the popup keyboard modally, seeded with the box's current text. Whatever
                // inputText holds after the popup closes replaces the box's text.
                PopupKeyboardWindow popupKeyboard = new PopupKeyboardWindow();
                popupKeyboard.pos = this.pos;
                popupKeyboard.inputText = content;

                popupKeyboard.ShowDialog();

                ((TextBox)sender).Text = popupKeyboard.inputText;

                // Focus moves to the Close button so it is off the text box once the popup
                // returns.
                this.btnClose.Focusable = true;
                this.btnClose.Focus();
            }catch(Exception ex){
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a completed employee pick the order keeps its employee, but it is still
                // written back, because updateOrderToDB is called either way.
                var oldEmployeeId = this.selectedOrder.Employee_id;
                var oldEmployeeName = this.selectedOrder.Employee_name;
                if (changedContent == true && this.selectedEmployee != null)
                {
                    this.selectedOrder.Employee_id = this.selectedEmployee.Employee_id;
                    this.selectedOrder.Employee_name = this.selectedEmployee.Employee_name;
                }

                // The employee fields are set on the in-memory order before the write. If the
                // write fails they are put back on the shared list entry, and the window stays
                // open.
                if (this.selectedOrder.updateOrderToDB())
                {
                    // The owner's grid is rebound to orderList, which holds this same order
                    // object, and refreshed so the new employee name shows without reloading.
                    Window parent_window = Window.GetWindow(this.Owner);

                    if(parent_window != null)
                    {
                        DataGrid dataGrid = (DataGrid)parent_window.FindName("dgBox");

                        dataGrid.ItemsSource = this.orderList;
                        dataGrid.Items.Refresh();
                    }

                    MyMessageBox.Show("Succeed!");
                    // The window closes without setting DialogResult, so a ShowDialog caller sees
                    // false even after a successful save. The grid refresh above is what shows the
                    // change in the list.
                    this.Close();
                }
                else
                {
                    this.selectedOrder.Employee_id = oldEmployeeId;
                    this.selectedOrder.Employee_name = oldEmployeeName;
                    MyMessageBox.Show("Failure!");
                }
            }
            catch(Exception ex){
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSelectEmployee_Click(object sender, RoutedEventArgs e)
        {
            try{
                EmployeeListWindow window = new EmployeeListWindow();
                window.pos = this.pos;

                window.ShowDialog();

                // Only an explicit true result from the picker counts; any other close leaves the
                // current choice and flag untouched.
                if (window.DialogResult.HasValue)
                {
                    if (window.DialogResult.Value)
                    {
                        this.selectedEmployee = window.selectedEmployee;

                        // The choice is shown and flagged for saving only when its id is above
                        // zero and its name is not null.
                        if (this.selectedEmployee.Employee_id > 0 && this.selectedEmployee.Employee_name != null)
                        {
                            this.txtBoxEmployeeName.Text = this.selectedEmployee.Employee_name;
                            this.changedContent = true;
                        }
                    }
                }
            }catch(Exception ex){
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSelectEmployee_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnReceipt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(MyMessageBox.Show("Do you want to print receipt of this order?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }

                // The Windows printer is used when both flags are set. With neither flag set,
                // nothing prints and no message appears.
                if(Global.AvailWinReceiptPrinter)
                {
                    ReceiptPrinter receiptPrinter = new ReceiptPrinter(Global.ReceiptPrinterName);
                    receiptPrinter.pos = this.pos;
                    receiptPrinter.PrintReceipt(this.selectedOrder.OrderDetail, this.selectedOrder, ReceiptPrinter.Action.SALE_CUSTOMER, null);
                }
                else if(Global.AvailOposReceiptPrinter)
                {
                    // The OPOS path needs pos.receiptPrint to exist already; otherwise staff get
                    // an information message instead of a printout.
                    if(this.pos.receiptPrint != null)
                    {
                        this.pos.receiptPrint.printReceipt(this.selectedOrder.OrderDetail, this.selectedOrder, OposReceiptPrint.ACTION.SALE_CUSTOMER);
                    }
                    else
                    {
                        MyMessageBox.Show("Receipt Printer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }catch(Exception ex){
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnReceipt_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
