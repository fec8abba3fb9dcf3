/*
 * Shows the caller-supplied order list in a grid, newest first, lets the user narrow it by
 * customer, card digits or payment date range, opens a details view for a row, and hands back one
 * order for voiding. The caller fills pos and orderList before showing the window as a dialog, and
 * Window_Loaded adjusts each order once and then binds the grid. The customer and card filters
 * bind dgBox to a new subset list and leave orderList whole, so View All restores it; only the
 * date search replaces orderList. On a confirmed void the window closes with DialogResult true and
 * the chosen order left in the public selectedOrder field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SalonDB;

namespace Salon
{
    /// <summary>
    /// ManagementSalesVoidWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementSalesVoidWindow : Window {
        /// <summary>
        /// Passed on to every child window this one opens.
        /// </summary>
        public Pos pos;
        List<Employee> filteredEmployeeList = new List<Employee>();
        List<Employee> employeeList;
        /// <summary>
        /// Supplied by the caller before the window loads. Window_Loaded rewrites it sorted and
        /// adjusted, and the date search replaces it.
        /// </summary>
        public List<Order> orderList = new List<Order>();

        /// <summary>
        /// Holds the order from a confirmed void, and is reset to null when the user declines the
        /// confirmation.
        /// </summary>
        public Order selectedOrder;

        public ManagementSalesVoidWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                // 결재시 지불한 금액 합        
                orderList = orderList.OrderByDescending(x => x.Order_id)
                                     .ToList<Order>();

                // Sorting happens first, so rows are ordered by their original Order_id even where
                // the shown id is swapped below. Each total gains tip and zeropay in place: a
                // payment total of 50 with tip 8 and zeropay 2 shows as 60. The Order objects are
                // the same ones the caller passed in, so the caller sees these changed values too.
                for (int i = 0; i < orderList.Count; i++) {
                    orderList[i].Payment_total_amount = orderList[i].Payment_total_amount +
                                                        orderList[i].Order_tip +
                                                        orderList[i].Order_zeropay;
                    // 영수증 - order.order_ref_id = 취소 주문 번호 : 키맵 번호
                    // 그리드 - order.order_id = order.order_ref_id : POS에 표시되는 번호

                    if (orderList[i].Card_status == "VOIDED SALE") {
                        // The field itself is overwritten, so later Find calls by Order_id match
                        // the number shown in the grid rather than the original id.
                        orderList[i].Order_id = orderList[i].Ref_id;
                    }

                    if (orderList[i].Card_status == "REFUNDED SALE") {
                        orderList[i].Order_id = orderList[i].Ref_id;
                    }
                }

                // Binding comes after the adjustments so the grid shows the final values, and
                // Refresh redraws rows that were already generated.
                dgBox.ItemsSource = orderList;
                dgBox.Items.Refresh();

                selectFirstCell();

                // When Global.bPC_Use is false the columns get fixed widths and the card and
                // issuer columns are hidden. Columns are matched by header text, so a header
                // renamed in the XAML keeps its default width.
                if (!Global.bPC_Use) {
                    foreach (var item in dgBox.Columns) {
                        switch (item.Header.ToString()) {
                            case "Order ID": item.Width = 100; break;
                            case "Customer": item.Width = 260; break;
                            case "Price": item.Width = 180; break;
                            case "Date": item.Width = 260; break;
                            case "Status": item.Width = 210; break;
                            case "Card Last 4 #": item.Visibility = Visibility.Collapsed; break;
                            case "Issuer": item.Visibility = Visibility.Collapsed; break;
                        }
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e) {
            try {
                var newWindow = new EmployeeNewWindow();
                newWindow.pos = pos;
                newWindow.ShowDialog();
                if (newWindow.DialogResult == true) {
                    dgBox.ItemsSource = employeeList;
                    dgBox.Items.Refresh();
                    dgBox.SelectedItem = employeeList.Find(x => x.Employee_id == newWindow.addedEmployee.Employee_id);
                    dgBox.ScrollIntoView(dgBox.SelectedItem);
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAdd_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }


        /// <summary>
        /// Exucute Popup Keyboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExcuteFocused(object sender, RoutedEventArgs e) {
            // Hands the text box's current text to the keyboard popup and writes back whatever
            // inputText holds when the popup closes. Focus then moves to btnClose, which takes it
            // off the text box so that focusing the box again can raise this handler again.
            try {
                string targetTextbox = ((TextBox)sender).Name;
                string content = ((TextBox)sender).Text;

                PopupKeyboardWindow newWindow = new PopupKeyboardWindow();
                newWindow.pos = pos;
                newWindow.inputText = content;
                newWindow.ShowDialog();
                ((TextBox)sender).Text = newWindow.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Simulate key press in datagrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        #region  PageUp, PageDown, ArrowUp, ArrowDown
        private void btnArrowUp_Click(object sender, RoutedEventArgs e) {
            try {
                // Feeds a synthetic Up key-down through the input manager. It reaches whichever
                // element has keyboard focus, so the grid must hold focus for the selection to
                // move one row.
                var key = System.Windows.Input.Key.Up;
                var arg = new System.Windows.Input.KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, key);
                arg.RoutedEvent = Keyboard.KeyDownEvent;
                System.Windows.Input.InputManager.Current.ProcessInput(arg);
                e.Handled = true;
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e) {
            try {
                // Same as the Up button, but with the Down key.
                var key = System.Windows.Input.Key.Down;
                var arg = new System.Windows.Input.KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, key);
                arg.RoutedEvent = Keyboard.KeyDownEvent;
                System.Windows.Input.InputManager.Current.ProcessInput(arg);
                e.Handled = true;
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e) {
            try {

                // Unlike the arrow buttons, these focus the grid themselves and make the first
                // selected cell current, so paging starts from the selected row. A row must
                // already be selected for SelectedCells[0] to exist.
                if (dgBox.Items.Count > 0) {
                    e.Handled = true;
                    dgBox.Focus();
                    dgBox.CurrentCell = dgBox.SelectedCells[0];
                    // Key.Next is the Page Down key.
                    var key = System.Windows.Input.Key.Next;
                    var arg = new System.Windows.Input.KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, key);
                    arg.RoutedEvent = Keyboard.KeyDownEvent;
                    System.Windows.Input.InputManager.Current.ProcessInput(arg);

                }

            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e) {
            try {
                if (dgBox.Items.Count > 0) {
                    e.Handled = true;
                    dgBox.Focus();
                    dgBox.CurrentCell = dgBox.SelectedCells[0];
                    // Key.Prior is the Page Up key.
                    var key = System.Windows.Input.Key.Prior;
                    var arg = new System.Windows.Input.KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, key);
                    arg.RoutedEvent = Keyboard.KeyDownEvent;
                    System.Windows.Input.InputManager.Current.ProcessInput(arg);
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        /// <summary>
        /// Sub method
        /// </summary>
        private void selectFirstCell() {
            try {
                // Selects the top row and makes its first cell current so the simulated keys start
                // from there. An empty grid is left as it is. Every filter calls this after
                // rebinding.
                if (dgBox.Items.Count > 0) {
                    dgBox.SelectedIndex = 0;
                    dgBox.Focusable = true;
                    dgBox.Focus();
                    dgBox.CurrentCell = dgBox.SelectedCells[0];
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : selectFirstCell", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnVoid_Click(object sender, RoutedEventArgs e) {
            try {
                if (dgBox.SelectedItem != null) {
                    // The last grid item is never looked up; only rows before it set
                    // selectedOrder.
                    if (dgBox.SelectedIndex < dgBox.Items.Count - 1) {
                        // Looks the row up in orderList by Order_id, which for voided or refunded
                        // rows is the swapped-in Ref_id.
                        selectedOrder = orderList.Find(x => x.Order_id == (dgBox.SelectedItem as Order).Order_id);
                    }
                }

                // Only an order whose Card_status is exactly SALE can be voided; VOIDED SALE,
                // REFUNDED SALE and any other status stop here.
                if (selectedOrder == null || selectedOrder.Card_status != "SALE") {
                    MyMessageBox.Show("This order cannot be voided.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


                if (MyMessageBox.Show("Are you sure you want to cancel this order?" + "\n" + "Order # : " + selectedOrder.Order_id, MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) {
                    // Clearing the field means a declined confirmation leaves no order behind.
                    selectedOrder = null;
                    return;
                }

                // Setting DialogResult on a window shown with ShowDialog makes ShowDialog return
                // true, and selectedOrder stays set for the code that opened this window.
                this.DialogResult = true;
                this.Close();
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnFindCustomer_Click(object sender, RoutedEventArgs e) {
            try {
                CustomerListWindow newWindow = new CustomerListWindow();
                newWindow.pos = pos;
                newWindow.ShowDialog();
                // Only an explicit OK from the customer list counts; a closed or cancelled list
                // leaves the grid unchanged.
                if (newWindow.DialogResult.HasValue) {
                    if (newWindow.DialogResult.Value) {
                        Customer selectedCustomer = newWindow.selectedCustomer;
                        // The customer must have a non-negative id and both names set, otherwise
                        // nothing is filtered.
                        if (selectedCustomer.Customer_id >= 0 && selectedCustomer.Customer_first_name != null && selectedCustomer.Customer_last_name != null) {

                            // Filters the orders already loaded instead of querying again. The
                            // subset is a new list, so orderList stays whole for View All, and a
                            // customer with no orders gives an empty grid.
                            List<Order> tempOrderList = orderList.FindAll(x => x.Customer_id == selectedCustomer.Customer_id);
                            dgBox.ItemsSource = tempOrderList;
                            dgBox.Items.Refresh();

                            selectFirstCell();
                        }
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnFindCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnFindEmployee_Click(object sender, RoutedEventArgs e) {
            try {
                EmployeeListWindow newWindow = new EmployeeListWindow();
                newWindow.pos = pos;
                newWindow.ShowDialog();
                if (newWindow.DialogResult.HasValue) {
                    if (newWindow.DialogResult.Value) {
                        Employee selectedEmployee = newWindow.selectedEmployee;
                        if (selectedEmployee.Employee_id >= 0 && selectedEmployee.Employee_first_name != null && selectedEmployee.Employee_last_name != null) {

                            List<Order> tempOrderList = orderList.FindAll(x => x.Employee_id == selectedEmployee.Employee_id);
                            dgBox.ItemsSource = tempOrderList;
                            dgBox.Items.Refresh();

                            selectFirstCell();
                        }
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnFindEmployee_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSelectOrderInfo_Click(object sender, RoutedEventArgs e) {
            try {
                // This local shadows the selectedOrder field, so viewing details never changes
                // what a void would return.
                Order selectedOrder = new Order();

                // The lookup has its own try, so a failure is reported and the method returns
                // before any window opens.
                try {
                    if (dgBox.SelectedItem != null) {
                        if (dgBox.SelectedIndex < dgBox.Items.Count - 1) {
                            selectedOrder = orderList.Find(x => x.Order_id == (dgBox.SelectedItem as Order).Order_id);
                        } else {
                            selectedOrder = null;
                        }
                    }
                } catch (Exception ex) {
                    MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSelectCustomerInfo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (dgBox.SelectedItem != null) {
                    if (dgBox.SelectedIndex < dgBox.Items.Count - 1) {
                        // The details window gets the full orderList along with the chosen order,
                        // and Owner is set to this window so the details window stays above it.
                        ManagementSalesInfoWindow newWindow = new ManagementSalesInfoWindow();
                        newWindow.pos = pos;
                        newWindow.selectedOrder = selectedOrder;
                        newWindow.orderList = orderList;
                        newWindow.Owner = this;
                        newWindow.ShowDialog();
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSelectOrderInfo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnFindCreditCard_Click(object sender, RoutedEventArgs e) {
            try {
                PopupGetValueWindow newWindow = new PopupGetValueWindow();
                newWindow.pos = pos;
                // The popup's title label is set directly before the popup is shown.
                newWindow.lblTitle.Content = "Last 4 digits of card";
                newWindow.ShowDialog();
                // returnValue stays null when the popup is cancelled and is only set from
                // non-empty text on OK, so a cancel leaves the grid unchanged.
                if (!string.IsNullOrEmpty(newWindow.returnValue)) {
                    var cardOrderList = new List<Order>();
                    // An exact string match on Card_last_code: entering 1234 matches only orders
                    // whose stored code is exactly 1234.
                    cardOrderList = orderList.FindAll(x => x.Card_last_code == newWindow.returnValue);
                    dgBox.ItemsSource = cardOrderList;
                    dgBox.Items.Refresh();

                    selectFirstCell();
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnFindCreditCard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnViewAll_Click(object sender, RoutedEventArgs e) {
            try {
                // Rebinds the full orderList, which undoes any customer or card filter. After a
                // date search, that list holds the date search's result.
                dgBox.ItemsSource = orderList;
                dgBox.Items.Refresh();
                selectFirstCell();

            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnViewAll_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSearchDate_Click(object sender, RoutedEventArgs e) {
            try {
                PopupGetDateWindow newWindow = new PopupGetDateWindow();
                newWindow.pos = pos;
                newWindow.ShowDialog();

                // Only an explicit OK from the date popup runs the search.
                if (newWindow.DialogResult == true) {
                    Order order = new Order();

                    // The query text is built by concatenation, with the popup's dateFrom and
                    // dateTo values placed inside quotes.
                    string QUERY_SELECT_SALE = string.Empty;
                    QUERY_SELECT_SALE += "SELECT * ";
                    QUERY_SELECT_SALE += "FROM orders ";
                    QUERY_SELECT_SALE += "WHERE ";
                    if (newWindow.dateFrom != null) {
                        // The bound is inclusive, so a payment stamped exactly at dateFrom is
                        // included.
                        QUERY_SELECT_SALE += "orders.datetime_payment >= '" + newWindow.dateFrom.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                    }

                    if (newWindow.dateFrom != null && newWindow.dateTo != null) {
                        QUERY_SELECT_SALE += "AND ";
                    }

                    if (newWindow.dateTo != null) {
                        // Also inclusive, so a payment stamped exactly at dateTo is included.
                        QUERY_SELECT_SALE += "orders.datetime_payment <= '" + newWindow.dateTo.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                    }

                    // Order's QueryGetOrderInfo is given orderList and the query text, and the
                    // grid is then rebuilt from orderList.
                    order.QueryGetOrderInfo(orderList, QUERY_SELECT_SALE);

                    // Re-sorting yields a new list, so from here the window's orderList no longer
                    // refers to the list the caller passed in.
                    orderList = orderList.OrderByDescending(x => x.Order_id)
                                 .ToList<Order>();

                    dgBox.ItemsSource = orderList;
                    dgBox.Items.Refresh();

                    dgBox.ItemsSource = orderList;
                    dgBox.Items.Refresh();
                    selectFirstCell();

                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSearchDate_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
