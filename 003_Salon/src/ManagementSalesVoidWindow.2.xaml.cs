/*
 * Shows a grid of orders, sorted by descending Order_id, so the user can choose one to void, and
 * lets them narrow the grid by customer, employee, card last four digits or payment date range.
 * The caller fills orderList and pos before showing the window. Each filter builds a new list from
 * orderList and sets it as the grid source, so orderList always stays the full set and View All
 * restores it. The on-screen arrow buttons inject keyboard events to move through the grid.
 * Confirming Void sets selectedOrder and closes with DialogResult true, and the caller reads
 * selectedOrder to learn which order to cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
    public partial class ManagementSalesVoidWindow : Window
    {
        /// <summary>
        /// Handed on to every popup this window opens.
        /// </summary>
        public Pos pos;
        private List<Employee> employeeList;
        private List<Employee> filteredEmployeeList = new List<Employee>();

        /// <summary>
        /// Filled by the caller before the window is shown and re-sorted in Window_Loaded; the
        /// search handlers only read it, so it remains the unfiltered source for every search and
        /// for View All.
        /// </summary>
        public List<Order> orderList = new List<Order>();

        /// <summary>
        /// Result for the caller, read after DialogResult is true; it is reset to null when the
        /// user answers No to the confirmation.
        /// </summary>
        public Order selectedOrder;

        public ManagementSalesVoidWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Replaces orderList with a new list sorted by highest Order_id first (ids 5, 9, 7
                // become 9, 7, 5), so later filters and View All keep that order.
                orderList = orderList.OrderByDescending(x => x.Order_id).ToList();
                dgBox.ItemsSource = orderList;
                dgBox.Items.Refresh();
                // Selects row 0 and gives the grid focus, so the arrow and page buttons have a
                // starting cell.
                selectFirstCell();
                // When bPC_Use is false, columns are matched by their header text, given fixed
                // pixel widths, and the card and issuer columns are hidden; a column whose header
                // text differs from these strings keeps its width and stays visible.
                if (!SalonDB.Global.bPC_Use)
                {
                    foreach (var column in dgBox.Columns)
                    {
                        if (column.Header.ToString() == "Order ID")
                        {
                            column.Width = (DataGridLength)100;
                        }
                        else if (column.Header.ToString() == "Customer")
                        {
                            column.Width = (DataGridLength)260;
                        }
                        else if (column.Header.ToString() == "Price")
                        {
                            column.Width = (DataGridLength)180;
                        }
                        else if (column.Header.ToString() == "Date")
                        {
                            column.Width = (DataGridLength)260;
                        }
                        else if (column.Header.ToString() == "Status")
                        {
                            column.Width = (DataGridLength)210;
                        }
                        else if (column.Header.ToString() == "Card Last 4 #")
                        {
                            // Card number and issuer columns are collapsed rather than removed, so
                            // their data stays bound.
                            column.Visibility = Visibility.Collapsed;
                        }
                        else if (column.Header.ToString() == "Issuer")
                        {
                            column.Visibility = Visibility.Collapsed;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Every handler here catches its own exceptions and shows the message with the
                // handler name in the title, so a failure leaves the window open.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeNewWindow popwindow = new EmployeeNewWindow();
                popwindow.pos = pos;
                popwindow.ShowDialog();
                // The grid is only rebound when the new-employee dialog returns true; the added
                // employee is then selected by Employee_id and scrolled into view.
                if (popwindow.DialogResult == true)
                {
                    dgBox.ItemsSource = employeeList;
                    dgBox.Items.Refresh();
                    dgBox.SelectedItem = employeeList.Find(x => x.Employee_id == popwindow.addedEmployee.Employee_id);
                    dgBox.ScrollIntoView(dgBox.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAdd_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((System.Windows.Controls.TextBox)sender).Name;
                string inputText = ((System.Windows.Controls.TextBox)sender).Text;
                PopupKeyboardWindow popwindow = new PopupKeyboardWindow();
                popwindow.pos = pos;
                popwindow.inputText = inputText;
                popwindow.ShowDialog();
                ((System.Windows.Controls.TextBox)sender).Text = popwindow.inputText;
                // Moving focus to btnClose takes focus away from the text box once editing is
                // done.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A synthetic Up key press is pushed through InputManager, so it goes to whichever
                // element holds keyboard focus; the grid moves its selection only if it has focus.
                KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0,
                        Key.Up)
                { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(keyEventArgs);
                // Marking the click handled stops it from bubbling further up the tree.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as the Up button but with Key.Down.
                KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0,
                        Key.Down)
                { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(keyEventArgs);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty grid is skipped, since there is no cell to start paging from.
                if (dgBox.Items.Count > 0)
                {
                    e.Handled = true;
                    // Focus and CurrentCell are set before the key is sent so the grid, not the
                    // button, receives Page Down and pages from the selected row; with no selected
                    // cell, SelectedCells[0] throws and the catch shows the error.
                    this.dgBox.Focus();
                    this.dgBox.CurrentCell = dgBox.SelectedCells[0];
                    KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0,
                            Key.Next)
                    { RoutedEvent = Keyboard.KeyDownEvent };
                    InputManager.Current.ProcessInput(keyEventArgs);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgBox.Items.Count > 0)
                {
                    e.Handled = true;
                    this.dgBox.Focus();
                    this.dgBox.CurrentCell = dgBox.SelectedCells[0];
                    // Key.Prior is Page Up; the steps match the Page Down handler.
                    KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0,
                           Key.Prior)
                    { RoutedEvent = Keyboard.KeyDownEvent };
                    InputManager.Current.ProcessInput(keyEventArgs);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Called after every change of ItemsSource so the first row of the new list is selected
        /// and the grid has focus.
        /// </summary>
        private void selectFirstCell()
        {
            try
            {
                if (dgBox.Items.Count > 0)
                {
                    dgBox.SelectedIndex = 0;
                    dgBox.Focusable = true;
                    dgBox.Focus();
                    // Setting CurrentCell as well as SelectedIndex places keyboard navigation on
                    // row 0, not just the selection highlight.
                    dgBox.CurrentCell = dgBox.SelectedCells[0];
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : selectFirstCell",
                MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // The grid's selection is only taken when it is not the last row; with 3 rows,
                // index 2 leaves selectedOrder at its earlier value, which may be null, leading to
                // the early return.
                if (dgBox.SelectedItem != null)
                {
                    if (dgBox.SelectedIndex < dgBox.Items.Count - 1)
                    {
                        // The lookup runs against the full orderList by Order_id, so it finds the
                        // order even while the grid shows a filtered list.
                        selectedOrder = orderList.Find(x => x.Order_id == (dgBox.SelectedItem as Order).Order_id);
                    }
                }
                if (selectedOrder == null)
                {
                    return;
                }
                // The Order_id is shown so the user can confirm the exact order before it is
                // handed back.
                var messageVisibility = MyMessageBox.Show("Are you sure you want to cancel this order?"
                    + "\nOrder # : " + selectedOrder.Order_id, MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (messageVisibility == MessageBoxResult.No)
                {
                    selectedOrder = null;
                    return;
                }
                // Setting DialogResult to true tells the caller that selectedOrder holds the
                // confirmed order.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnFindCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerListWindow popWindow = new CustomerListWindow();
                popWindow.pos = this.pos;
                popWindow.ShowDialog();
                // DialogResult stays null when the popup closes without setting it, so HasValue is
                // checked before Value.
                if (popWindow.DialogResult.HasValue)
                {
                    if (popWindow.DialogResult.Value == true)
                    {
                        Customer targetCustomer = popWindow.selectedCustomer;
                        // A customer is accepted only with a non-negative id and both names set;
                        // otherwise the grid keeps its current contents.
                        if (targetCustomer.Customer_id >= 0 && targetCustomer.Customer_first_name != null &&
                            targetCustomer.Customer_last_name != null)
                        {
                            List<Order> searchedList = new List<Order>();
                            // FindAll returns a new list in orderList's descending order, leaving
                            // orderList untouched.
                            searchedList = orderList.FindAll(x => x.Customer_id == targetCustomer.Customer_id);
                            dgBox.ItemsSource = (searchedList);
                            dgBox.Items.Refresh();
                            selectFirstCell();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnFindCustomer_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnFindEmployee_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeListWindow popWindow = new EmployeeListWindow();
                popWindow.pos = this.pos;
                popWindow.ShowDialog();

                if (popWindow.DialogResult.HasValue)
                {
                    if (popWindow.DialogResult.Value == true)
                    {
                        Employee targetEmployee = popWindow.selectedEmployee;
                        // Same acceptance rule as the customer search: non-negative id and both
                        // names non-null.
                        if (targetEmployee.Employee_id >= 0 && targetEmployee.Employee_first_name != null &&
                            targetEmployee.Employee_last_name != null)
                        {
                            List<Order> searchedList = new List<Order>();
                            // Matches orders on Employee_id against the full orderList.
                            searchedList = orderList.FindAll(x => x.Employee_id == targetEmployee.Employee_id);
                            dgBox.ItemsSource = (searchedList);
                            dgBox.Items.Refresh();
                            selectFirstCell();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnFindEmployee_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnSelectOrderInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This local hides the selectedOrder field, so viewing an order's info never sets
                // the order that Void hands back.
                Order selectedOrder = new Order();
                try
                {
                    if (dgBox.SelectedItem != null)
                    {
                        // As in btnVoid_Click, the last row is treated as no selection and gives
                        // null.
                        if (dgBox.SelectedIndex < dgBox.Items.Count - 1)
                        {
                            selectedOrder = orderList.Find(x => x.Order_id == (dgBox.SelectedItem as Order).Order_id);
                        }
                        else
                        {
                            selectedOrder = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSelectCustomerInfo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (dgBox.SelectedItem != null)
                {
                    // The same index check is repeated so the info window opens only when a row
                    // other than the last was picked.
                    if (dgBox.SelectedIndex < dgBox.Items.Count - 1)
                    {
                        ManagementSalesInfoWindow infoWindow = new ManagementSalesInfoWindow();
                        infoWindow.pos = this.pos;
                        infoWindow.selectedOrder = selectedOrder;
                        // The info window gets the same list instance, not a copy.
                        infoWindow.orderList = this.orderList;
                        // Owner keeps the info window above this full-screen window.
                        infoWindow.Owner = this;
                        infoWindow.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSelectOrderInfo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnFindCreditCard_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                PopupGetValueWindow setCustomerNameWindow = new PopupGetValueWindow();
                setCustomerNameWindow.pos = pos;
                // The generic value popup is reused with its title changed for card digits.
                setCustomerNameWindow.lblTitle.Content = "Last 4 digits of card";
                setCustomerNameWindow.ShowDialog();

                // returnValue is null when the popup was cancelled, and nothing changes then.
                if (string.IsNullOrEmpty(setCustomerNameWindow.returnValue))
                {
                    return;
                }

                List<Order> filteredOrders = new List<Order>();
                // Exact string comparison, so the entered text must match Card_last_code character
                // for character.
                filteredOrders = orderList.FindAll(x => x.Card_last_code == setCustomerNameWindow.returnValue);
                dgBox.ItemsSource = (filteredOrders);
                dgBox.Items.Refresh();
                selectFirstCell();
            }
            catch (Exception ex)
            {

                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnFindCreditCard_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnViewAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgBox.ItemsSource = (orderList);
                dgBox.Items.Refresh();
                selectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnViewAll_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSearchDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PopupGetDateWindow pickerWindow = new PopupGetDateWindow();
                pickerWindow.pos = pos;
                pickerWindow.ShowDialog();
                // A false or null DialogResult both mean the date popup was not confirmed.
                if (pickerWindow.DialogResult != true)
                {
                    return;
                }

                List<Order> filteredOrders = new List<Order>();
                // Both bounds are strict: with dateFrom 09:00 and dateTo 17:00, a payment at
                // exactly 09:00 or 17:00 is left out.
                filteredOrders = orderList.FindAll(x => x.DateTime_payment > pickerWindow.dateFrom && x.DateTime_payment < pickerWindow.dateTo);
                dgBox.ItemsSource = (filteredOrders);
                dgBox.Items.Refresh();
                selectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSearchDate_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
