/*
 * Shows the full details of one sale order, lets the user reassign the order's employee and save
 * that change, and reprints the customer receipt. The caller sets pos, orderList and selectedOrder
 * before the window loads. Window_Loaded then calls LoadData, which swaps selectedOrder for the
 * matching instance in orderList and fills the text boxes from it. btnSelectEmployee_Click records
 * a picked employee and raises changedContent; btnSave_Click applies that employee to the order,
 * writes it to the database, and on success rebinds the owner's grid to orderList, restoring the
 * old employee on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    public partial class ManagementSalesInfoWindow : Window
    {
        /// <summary>
        /// Passed on to the keyboard and employee dialogs and the Windows receipt printer; its
        /// posSystemConfig decides whether the controller row is shown, and its receiptPrint is
        /// used for OPOS printing.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// On entry only Order_id is read; LoadData replaces this with the orderList element that
        /// has the same Order_id, so the employee change in btnSave_Click lands on the object the
        /// owner's grid is bound to.
        /// </summary>
        public Order selectedOrder;
        public List<Order> orderList;
        /// <summary>
        /// Null until btnSelectEmployee_Click gets a true result from the employee list dialog.
        /// </summary>
        Employee selectedEmployee;
        /// <summary>
        /// Becomes true only after a pick with Employee_id above zero and a non-null name;
        /// btnSave_Click overwrites the order's employee only when it is set.
        /// </summary>
        bool changedContent = false;

        public ManagementSalesInfoWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and reports false to the
            // caller.
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadData must run first so the Card_status and Ref_id checks below read the instance
            // found in orderList.
            LoadData();

            // The comparison is exact and case-sensitive, so any config value other than "True",
            // including "true", hides the controller row.
            if (pos.posSystemConfig.check_control_employee != "True")
            {
                grdController.Visibility = Visibility.Hidden;
            }

            // The cancel-ID row stays visible only for the three voided statuses with a non-zero
            // Ref_id; for example "VOIDED SALE" with Ref_id 0 is hidden, and "SALE" with Ref_id 5
            // is hidden too.
            if ((selectedOrder.Card_status != "VOIDED ACTIVE" && selectedOrder.Card_status != "VOIDED SALE" && selectedOrder.Card_status != "VOIDED REFUND") || selectedOrder.Ref_id == 0)
            {
                grdCancelID.Visibility = Visibility.Hidden;
            }
        }

        private void LoadData()
        {
            try
            {
                // Find returns the first order with this Order_id, or null; with null, the block
                // below is skipped and every box keeps its default text.
                selectedOrder = orderList.Find((x => x.Order_id == selectedOrder.Order_id));

                if (selectedOrder != null)
                {
                    this.txtBoxOrderID.Text = selectedOrder.Order_id.ToString();
                    this.txtBoxRefID.Text = selectedOrder.Ref_id.ToString();
                    this.txtBoxEmployeeName.Text = selectedOrder.Employee_name;

                    this.txtBoxCustomerName.Text = selectedOrder.Customer_name;
                    this.txtBoxControllerName.Text = selectedOrder.Control_employee_name;
                    // Product and service commission are summed before formatting; 12.5 plus 7.5
                    // shows as "$20.00", and 1234.5 shows as "$1,234.50".
                    this.txtBoxCommission.Text = String.Format("{0:$#,##0.00}", selectedOrder.Commission_amount_product + selectedOrder.Commission_amount_service);
                    this.txtBoxDate.Text = String.Format("{0:MM-dd-yyyy}", selectedOrder.DateTime_payment);

                    this.txtBoxServiceQty.Text = Convert.ToString(selectedOrder.Order_service_qty);
                    this.txtBoxServiceAmount.Text = String.Format("{0:$#,##0.00}", selectedOrder.Order_service_subtotal);
                    this.txtBoxProductQty.Text = Convert.ToString(selectedOrder.Order_product_qty);
                    this.txtBoxProductAmount.Text = String.Format("{0:$#,##0.00}", selectedOrder.Order_product_subtotal);
                    this.txtBoxGiftCardQty.Text = Convert.ToString(selectedOrder.Order_giftcard_qty);
                    this.txtBoxGiftCardAmount.Text = String.Format("{0:$#,##0.00}", selectedOrder.Order_giftcard_subtotal);
                    this.txtBoxSubTotalPrice.Text = String.Format("{0:$#,##0.00}", selectedOrder.Order_subtotal);
                    this.txtBoxTax.Text = String.Format("{0:$#,##0.00}", selectedOrder.Order_tax);
                    this.txtBoxTotalPrice.Text = String.Format("{0:$#,##0.00}", selectedOrder.Payment_total_amount);
                    this.txtBoxDC.Text = String.Format("{0:$#,##0.00}", selectedOrder.Discount_amount);
                    this.txtBoxTendered.Text = String.Format("{0:$#,##0.00}", selectedOrder.Tendered);
                    this.txtBoxChange.Text = String.Format("{0:$#,##0.00}", selectedOrder.Change);
                    this.txtBoxSavedPoint.Text = String.Format("{0:$#,##0.00}", selectedOrder.Current_saved_point);

                    // Each payment-method box is filled only for a non-zero amount, so an unused
                    // method keeps the box's default text instead of "$0.00".
                    if (selectedOrder.Payment_method_cash != 0)
                        this.txtBoxCash.Text = String.Format("{0:$#,##0.00}", selectedOrder.Payment_method_cash);

                    if (selectedOrder.Payment_method_creditcard != 0)
                        this.txtBoxCreditCard.Text = String.Format("{0:$#,##0.00}", selectedOrder.Payment_method_creditcard);

                    if (selectedOrder.Order_tip != 0)
                        this.txtBoxTip.Text = String.Format("{0:$#,##0.00}", selectedOrder.Order_tip);

                    if (selectedOrder.Payment_method_savedpoint != 0)
                        this.txtBoxPoint.Text = String.Format("{0:$#,##0.00}", selectedOrder.Payment_method_savedpoint);

                    if (selectedOrder.Payment_method_giftcard != 0)
                        this.txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", selectedOrder.Payment_method_giftcard);                  

                    var strItemDescription = string.Empty;
                    // Distinct employee names across the detail lines, found with a linear
                    // Contains check.
                    var employeeList = new List<string>();

                    foreach (var orderDetail in selectedOrder.OrderDetail)
                    {
                        if (!employeeList.Contains(orderDetail.Employee_name))
                        {
                            employeeList.Add(orderDetail.Employee_name);
                        }
                    }

                    // With two or more distinct employees each item is tagged with its employee;
                    // for example, items by EmpA and EmpB give "Cut (EmpA)\nColor (EmpB)\n", while
                    // items all by EmpA give "Cut\nColor\n".
                    var isDup = employeeList.Count >= 2;

                    foreach (var orderDetail in selectedOrder.OrderDetail)
                    {
                        strItemDescription += orderDetail.Item_description;

                        if (isDup)
                        {
                            strItemDescription += " (" + orderDetail.Employee_name + ")";
                        }

                        strItemDescription += "\n";

                        // Gift card items get their card id in brackets on the next line, followed
                        // by the controller's name in parentheses when one is recorded.
                        if (orderDetail.Item_type == "Giftcard")
                        {
                            strItemDescription += "[ " + orderDetail.GiftCard_id + " ]" + "\n";
                            if (!string.IsNullOrEmpty(orderDetail.Control_employee_name))
                            {
                                strItemDescription += "(" + orderDetail.Control_employee_name + ")" + "\n";
                            }
                        }
                    }

                    this.txtBoxItems.Text = strItemDescription;

                    // Card fields are filled only when non-empty, leaving their default text for
                    // non-card payments.
                    if (!String.IsNullOrEmpty(selectedOrder.Card_last_code))
                        this.txtBoxCardNumber.Text = selectedOrder.Card_last_code;

                    if (!String.IsNullOrEmpty(selectedOrder.Card_exp_date))
                        this.txtBoxExpDate.Text = selectedOrder.Card_exp_date;

                    if (!String.IsNullOrEmpty(selectedOrder.Card_holder))
                        this.txtBoxCardHolder.Text = selectedOrder.Card_holder;

                    if (!String.IsNullOrEmpty(selectedOrder.Card_type))
                        this.txtBoxCardIssuer.Text = selectedOrder.Card_type;

                    if (!String.IsNullOrEmpty(selectedOrder.Card_troutd))
                        this.txtBoxTransCode.Text = selectedOrder.Card_troutd;

                    if (!String.IsNullOrEmpty(selectedOrder.Card_auth_code))
                        this.txtBoxAuthCode.Text = selectedOrder.Card_auth_code;

                }
            }
            catch (Exception ex)
            {
                // Any exception stops filling partway, so boxes set before it keep their values
                // while later ones stay at their defaults.
                MyMessageBox.Show(ex.Message, "Error : LoadData", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the on-screen keyboard seeded with the clicked box's text and writes whatever text
        /// the dialog holds back into the box, regardless of how it was closed.
        /// </summary>
        private void ExcuteFocused(Object sender, RoutedEventArgs e)
        {
            try
            {
                string popupText = ((TextBox)sender).Text as string;

                var dialog = new PopupKeyboardWindow();
                dialog.pos = pos;
                dialog.inputText = popupText;
                dialog.ShowDialog();

                ((TextBox)sender).Text = dialog.inputText;

                // Focus then moves to btnClose, taking it off the box that was just edited.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 1. set variable
                var oldEmployeeId = selectedOrder.Employee_id;
                // Kept so the order can be restored if the database write fails.
                var oldEmployeeName = selectedOrder.Employee_name;
                // Without a valid pick the order's current employee is saved unchanged.
                if (changedContent)
                {
                    if (selectedEmployee != null)
                    {
                        selectedOrder.Employee_id = selectedEmployee.Employee_id;
                        selectedOrder.Employee_name = selectedEmployee.Employee_name;
                    }
                }

                // 2. updata DB
                if (selectedOrder.updateOrderToDB())
                {
                    // 3. update management window

                    var window = Window.GetWindow(Owner);
                    // When a window is found, its grid named "dgBox" is rebound to orderList and
                    // refreshed so the changed row shows the new employee name.
                    if (window != null)
                    {
                        var dgBox = (DataGrid)window.FindName("dgBox");
                        dgBox.ItemsSource = orderList;
                        dgBox.Items.Refresh();
                    }

                    MyMessageBox.Show("Succeed!");
                    // Closed without setting DialogResult, so a ShowDialog caller gets false here
                    // as well.
                    Close();
                }
                else
                {
                    // Restores the in-memory order to match the database after a failed write;
                    // changedContent stays true, so pressing Save again reapplies the same
                    // employee.
                    selectedOrder.Employee_id = oldEmployeeId;
                    selectedOrder.Employee_name = oldEmployeeName;
                    MyMessageBox.Show("Failure!");
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSelectEmployee_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new EmployeeListWindow();
                dialog.pos = pos;
                dialog.ShowDialog();
                // DialogResult is nullable and stays null when the dialog closes without setting
                // it, so it is checked before the cast.
                if (dialog.DialogResult != null)
                {
                    if ((bool)dialog.DialogResult == true)
                    {
                        selectedEmployee = dialog.selectedEmployee;

                        // The name box and the change flag are updated only when the pick has a
                        // positive Employee_id and a non-null name.
                        if (selectedEmployee.Employee_id > 0 && selectedEmployee.Employee_name != null)
                        {
                            // 2. set data
                            this.txtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();

                            // 3. set chande flag
                            changedContent = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSelectEmployee_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnReceipt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Answering No leaves without printing.
                if (MyMessageBox.Show("Do you want to print receipt of this order?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                // The Windows printer takes precedence over the OPOS one; when neither is
                // available nothing prints and no message is shown.
                if (Global.AvailWinReceiptPrinter)
                {
                    var print = new ReceiptPrinter(Global.ReceiptPrinterName)
                    {
                        pos = pos
                    };

                    print.PrintReceipt(selectedOrder.OrderDetail, selectedOrder, ReceiptPrinter.Action.SALE_CUSTOMER);
                }
                else if (Global.AvailOposReceiptPrinter)
                {
                    // The OPOS path depends on pos.receiptPrint having been created; otherwise the
                    // user is told the printer is not set up.
                    if (pos.receiptPrint != null)
                    {
                        pos.receiptPrint.printReceipt(selectedOrder.OrderDetail, selectedOrder, OposReceiptPrint.ACTION.SALE_CUSTOMER);
                    }
                    else
                    {
                        MyMessageBox.Show("Receipt Printer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnReceipt_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
