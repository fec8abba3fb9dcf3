/*
 * A WPF window that lists paid orders from the database in the grid dgBox, filtered by a date
 * range and optionally by one employee or one customer. The fields dtFrom, dtTo and filterKind
 * hold the current filter. The period buttons and the two calendar buttons change the range and
 * then rerun whichever query filterKind selects. Each query builds SQL text, has
 * Order.QueryGetOrderInfo fill orderList, re-sorts it by Order_id descending, binds it to the grid
 * and selects the top row. Opening a row hands that order and the whole orderList to a sale or a
 * refund detail window, chosen by Card_status. pos must be assigned before the window loads,
 * because Window_Loaded reads pos.posSystemConfig.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Salon
{
    /// <summary>
    /// ManagementSalesHistoryWindow.xaml に対する相互作用ロジック
    /// </summary>
    public partial class ManagementSalesHistoryWindow : Window
    {
        /// <summary>
        /// Shared session object; it is handed on to every dialog this window opens, and its
        /// posSystemConfig decides on load whether the control employee column stays visible.
        /// </summary>
        public Pos pos;

        List<Employee> employeeList;
        List<Employee> filteredEmployeeList = new List<Employee>();
        /// <summary>
        /// Set by the employee and customer list dialogs and read again on every later date change
        /// while filterKind is 1 or 2, so the range can change without picking the person again.
        /// </summary>
        Employee selectedEmployee;
        Customer selectedCustomer;
        /// <summary>
        /// Inclusive bounds used by the period, employee and customer queries; dtTo normally ends
        /// at 23:59:59 of its last day.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;
        /// <summary>
        /// Starts with the current time of day; setCalendarForToday and btnDuration_Click truncate
        /// it to midnight before use.
        /// </summary>
        DateTime today = DateTime.Now;
        /// <summary>
        /// Replaced by a new list after every query (OrderByDescending(...).ToList()); the detail
        /// windows receive whichever list is current when they open.
        /// </summary>
        public List<Order> orderList = new List<Order>();
        /// <summary>
        /// 0 means period only, 1 means by employee, 2 means by customer; any other value makes the
        /// date buttons change the range without requerying.
        /// </summary>
        Int32 filterKind;


        double dgBoxAcutalHeight;
        int dbBoxRowCount;

        public ManagementSalesHistoryWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Resets the filter to "period only" for today and hides btnSearchDate before the first
        /// query runs.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            filterKind = 0;
            setCalendarForToday();
            this.btnSearchDate.Visibility = Visibility.Hidden;

            // The comparison is exact and case-sensitive, so any value other than the string
            // "True" hides the column and widens the others.
            if (pos.posSystemConfig.check_control_employee != "True")
            {

                // Columns are matched by header text, so a header renamed in XAML no longer
                // matches a case and keeps its XAML width.
                foreach (var c in dgBox.Columns)
                {
                    switch (c.Header.ToString())
                    {
                        case "Control Employee":
                            c.Visibility = Visibility.Collapsed;
                            break;

                        case "Order ID":
                            c.Width = 100;
                            break;

                        case "Customer":
                            c.Width = 200;
                            break;

                        case "Employee":
                            c.Width = 200;
                            break;

                        case "Price":
                            c.Width = 140;
                            break;

                        case "Status":
                            c.Width = 160;
                            break;

                        case "Date":
                            c.Width = 210;


                            break;
                    }
                }
            }


            // The first load queries DateTime.Today directly rather than dtFrom/dtTo, although
            // both describe the same day at this point.
            showTodaySalesHistory();
        }
        /// <summary>
        /// Truncates today to midnight and spans the whole day; a window opened at 14:37 gets
        /// 00:00:00 to 23:59:59 of that date. The pickers show only the culture's short date.
        /// </summary>
        private void setCalendarForToday()
        {
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            dtFrom = today;
            dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
            this.datePickerFrom.Text = dtFrom.ToShortDateString();
            this.datePickerTo.Text = dtTo.ToShortDateString();
        }
        /// <summary>
        /// Opens the new-employee dialog; on OK the grid is rebound and the row whose Employee_id
        /// matches the added employee is selected and scrolled into view. Find yields null when
        /// nothing matches.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            EmployeeNewWindow employeeNewWindow = new EmployeeNewWindow();
            employeeNewWindow.pos = this.pos;
            employeeNewWindow.ShowDialog();

            if (employeeNewWindow.DialogResult == true)
            {

                dgBox.ItemsSource = employeeList;
                dgBox.Items.Refresh();
                dgBox.SelectedItem = employeeList.Find(x => x.Employee_id == employeeNewWindow.addedEmployee.Employee_id);
                dgBox.ScrollIntoView(dgBox.SelectedItem);
            }
        }
        /// <summary>
        /// Opens the on-screen keyboard seeded with the text box's text and copies inputText back
        /// without checking DialogResult. Focus is then moved to btnClose, which is made focusable
        /// first.
        /// </summary>
        void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string tmpName = ((TextBox)sender).Name;
            string tmpInputText = ((TextBox)sender).Text;

            PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
            popupKeyboardWindow.pos = this.pos;
            popupKeyboardWindow.inputText = tmpInputText;
            popupKeyboardWindow.ShowDialog();

            ((TextBox)sender).Text = popupKeyboardWindow.inputText;

            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }


        /// <summary>
        /// Setting filterKind to 2 makes later date changes rerun the customer query for this
        /// customer.
        /// </summary>
        private void btnSearchCustomer_Click(object sender, RoutedEventArgs e)
        {
            CustomerListWindow customerListWindow = new CustomerListWindow();
            customerListWindow.pos = this.pos;
            customerListWindow.ShowDialog();
            if (customerListWindow.DialogResult == true)
            {
                filterKind = 2;
                this.selectedCustomer = customerListWindow.selectedCustomer;
                showCustomerSaleHistory();
            }
        }


        /// <summary>
        /// Runs only when the customer has an id of zero or more and both names are set; otherwise
        /// the grid keeps its rows. A null selectedCustomer throws inside the try and is shown as a
        /// message. Unlike the today and period views, totals and IDs are shown unadjusted.
        /// </summary>
        private void showCustomerSaleHistory()
        {
            try
            {
                if (selectedCustomer.Customer_id >= 0 && selectedCustomer.Customer_first_name != null && selectedCustomer.Customer_last_name != null)
                {


                    Order order = new Order();
                    string query = string.Empty;
                    query += "SELECT * ";
                    query += "FROM orders ";
                    query += "WHERE" + " orders.customer_id" + " = " + this.selectedCustomer.Customer_id;
                    // Both bounds are written in the invariant sortable ("s") format, which the
                    // database reads the same under any language setting.
                    query += "" + " AND " + "" + "" + " orders.datetime_payment" + " >= " + "'" + this.dtFrom.ToString("s", CultureInfo.InvariantCulture) + "' and " + "" + "" + " orders.datetime_payment" + " " + " <= " + " '" + this.dtTo.ToString("s", CultureInfo.InvariantCulture) + "' ";

                    query += " order by " + "orders.datetime_payment" + " ASC ";

                    order.QueryGetOrderInfo(this.orderList, query);
                    // The SQL sorts by payment time ascending, but this re-sort puts the highest
                    // Order_id at the top, and that is the order shown.
                    this.orderList = this.orderList.OrderByDescending(x => x.Order_id).ToList();
                    dgBox.ItemsSource = orderList;
                    dgBox.Items.Refresh();

                    selectFirstCell();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }



        /// <summary>
        /// Setting filterKind to 1 makes later date changes rerun the employee query for this
        /// employee.
        /// </summary>
        private void btnSearchEmployee_Click(object sender, RoutedEventArgs e)
        {
            EmployeeListWindow employeeListWindow = new EmployeeListWindow();
            employeeListWindow.pos = this.pos;
            employeeListWindow.ShowDialog();
            if (employeeListWindow.DialogResult == true)
            {
                filterKind = 1;
                this.selectedEmployee = employeeListWindow.selectedEmployee;
                showEmployeeSaleHistory();
            }

        }


        /// <summary>
        /// Finds orders that have at least one order_details row for the employee; the DISTINCT
        /// subquery keeps an order with several such lines from appearing more than once. The date
        /// tests are appended after the ON clause, so they become part of the join condition.
        /// </summary>
        private void showEmployeeSaleHistory()
        {
            try
            {
                if (selectedEmployee.Employee_id >= 0 && selectedEmployee.Employee_first_name != null && selectedEmployee.Employee_last_name != null)
                {


                    Order order = new Order();
                    string query = string.Empty;

                    query += "SELECT * FROM orders AS o1 JOIN " +
                       "(SELECT DISTINCT o2.order_id as ID FROM order_details AS o2 "+
                       " WHERE o2.Employee_id = " + this.selectedEmployee.Employee_id+") AS j3 ON j3.ID = o1.order_id ";
                    query += "" + " AND " + "" + "" + " o1.datetime_payment" + " >= " + "'" + this.dtFrom.ToString("s", CultureInfo.InvariantCulture) + "' and " + "" + "" + " o1.datetime_payment" + " " + " <= " + " '" + this.dtTo.ToString("s", CultureInfo.InvariantCulture) + "' ";

                    query += " order by " + "o1.datetime_payment" + " ASC ";

                    order.QueryGetOrderInfo(this.orderList, query);
                    this.orderList = this.orderList.OrderByDescending(x => x.Order_id).ToList();
                    // Every row's Employee_name is overwritten with the selected employee's "first
                    // last" name. Order is a reference type, since the code uses "as Order" on it,
                    // so changes made through the ToList copy reach the bound objects.
                    this.orderList.ToList().ForEach(x => {x.Employee_name = selectedEmployee.Employee_first_name + " " + selectedEmployee.Employee_last_name; });

                    dgBox.ItemsSource = orderList;
                    dgBox.Items.Refresh();

                    selectFirstCell();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }



        /// <summary>
        /// Opens the detail window that matches the selected row's Card_status, passing this window
        /// as Owner so the dialog stays above it.
        /// </summary>
        private void btnSelectOrderInfo_Click(object sender, RoutedEventArgs e)
        {
            Order order = new Order();

            try
            {
                if (dgBox.SelectedItem != null)
                {
                    if (dgBox.SelectedIndex <= dgBox.Items.Count - 1)
                    {
                        // The selected row itself is used, because after the Ref_id substitution
                        // two rows can share an ID.
                        order = dgBox.SelectedItem as Order;
                    }
                    else
                    {
                        order = null;
                    }

                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnSelectCustomerInfo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (dgBox.SelectedItem != null)
            {
                if (dgBox.SelectedIndex <= dgBox.Items.Count - 1)
                {

                    // Sale-type statuses open ManagementSalesInfoWindow and refund-type statuses
                    // open ManagementSalesInfoRefundWindow. Any other status, including "REFUNDED
                    // SALE" rows from the today view, opens nothing.
                    switch(order.Card_status)
                    {
                        case ("SALE"):
                        case ("ACTIVE"):
                        case ("VOID SALE"):
                        case ("VOID ACTIVE"):
                        case ("VOIDED SALE"):
                        case ("VOIDED ACTIVE"):
                            new ManagementSalesInfoWindow() {
                                pos = this.pos,
                                selectedOrder = order,
                                orderList = this.orderList,
                                Owner =this
                            }.ShowDialog();
                            break;

                        case ("REFUND"):
                        case ("VOID REFUND"):
                        case ("VOIDED REFUND"):
                            new ManagementSalesInfoRefundWindow() {
                                pos = this.pos,
                                selectedOrder = order,
                                orderList = this.orderList,
                                Owner = this
                            }.ShowDialog();
                            break;
                    }

                }
            }
        }


        /// <summary>
        /// Queries the range returned by PopupGetDateWindow without storing it in dtFrom/dtTo or
        /// changing filterKind, so a later period or calendar button reruns the old filter. The SQL
        /// has no ORDER BY; the LINQ sort still orders rows.
        /// </summary>
        private void btnSearchDate_Click(object sender, RoutedEventArgs e)
        {

            PopupGetDateWindow dateWindow = new PopupGetDateWindow();
            dateWindow.pos = this.pos;
            dateWindow.ShowDialog();
            if (dateWindow.DialogResult == true)
            {
                Order order = new Order();
                string query = string.Empty;
                query += "SELECT * ";
                query += "FROM orders ";
                query += "WHERE ";
                // Inclusive comparisons keep orders stamped exactly at either picked bound.
                // Unlike the today and period views, Price and IDs are not adjusted here.
                query += "orders.datetime_payment >= '" + dateWindow.dateFrom.ToString("s", CultureInfo.InvariantCulture) + "' ";
                query += "AND ";
                query += "orders.datetime_payment <= '" + dateWindow.dateTo.ToString("s", CultureInfo.InvariantCulture) + "' ";

                order.QueryGetOrderInfo(this.orderList, query);
                this.orderList = this.orderList.OrderByDescending(x => x.Order_id).ToList();
                dgBox.ItemsSource = orderList;
                dgBox.Items.Refresh();

                selectFirstCell();
            }

        }


        /// <summary>
        /// After fetching, each row's total gains its tip and zeropay; for example, 50 with a tip
        /// of 8 and zeropay of 2 shows 60. Any failure shows the full exception text, stack trace
        /// included.
        /// </summary>
        private void showTodaySalesHistory()
        {
            try
            {
                Order order = new Order();
                string query = string.Empty;
                query += "SELECT * ";
                query += "FROM orders ";
                query += "WHERE ";
                // This builds the day's bounds, 00:00:00 to 23:59:59, in the invariant "s" format.
                // The inclusive >= and <= keep orders stamped exactly at 00:00:00 or 23:59:59.
                query += "orders.datetime_payment >= '" + DateTime.Today.ToString("s", CultureInfo.InvariantCulture) + "' ";
                query += "AND ";
                query += "orders.datetime_payment <= '" + DateTime.Today.AddDays(1).AddSeconds(-1).ToString("s", CultureInfo.InvariantCulture) + "' ";

                order.QueryGetOrderInfo(this.orderList, query);
                this.orderList = this.orderList.OrderByDescending(x => x.Order_id).ToList();

                // The Ref_id substitution runs after the sort, so rows stay in original Order_id
                // order while some display a different ID.
                for (Int32 i =0; i < this.orderList.Count; i++)
                {
                    this.orderList[i].Payment_total_amount = this.orderList[i].Payment_total_amount + this.orderList[i].Order_tip + this.orderList[i].Order_zeropay;

                    if (this.orderList[i].Card_status == "VOIDED SALE")
                    {
                        this.orderList[i].Order_id = this.orderList[i].Ref_id;
                    }
                    if (this.orderList[i].Card_status == "REFUNDED SALE")
                    {
                        this.orderList[i].Order_id = this.orderList[i].Ref_id;
                    }
                }

                dgBox.ItemsSource = orderList;
                dgBox.Items.Refresh();

                selectFirstCell();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }
        /// <summary>
        /// Same steps as the today view, but bounded by dtFrom/dtTo; this is the filterKind 0 query
        /// that the date buttons rerun.
        /// </summary>
        private void showPeriosSalesHistory()
        {
            try
            {


                Order order = new Order();
                string query = string.Empty;
                query += "SELECT * ";
                query += "FROM orders ";
                query += "WHERE ";
                query += "orders.datetime_payment" + " >= " + "'" + this.dtFrom.ToString("s", CultureInfo.InvariantCulture) + "' and " + "" + "" + " orders.datetime_payment" + " " + " <= " + " '" + this.dtTo.ToString("s", CultureInfo.InvariantCulture) + "' ";

                query += " order by datetime_payment ASC ";

                order.QueryGetOrderInfo(this.orderList, query);
                this.orderList = this.orderList.OrderByDescending(x => x.Order_id).ToList();

                for (Int32 i = 0; i < this.orderList.Count; i++)
                {
                    this.orderList[i].Payment_total_amount = this.orderList[i].Payment_total_amount + this.orderList[i].Order_tip + this.orderList[i].Order_zeropay;

                    if (this.orderList[i].Card_status == "VOIDED SALE")
                    {
                        this.orderList[i].Order_id = this.orderList[i].Ref_id;
                    }
                    if (this.orderList[i].Card_status == "REFUNDED SALE")
                    {
                        this.orderList[i].Order_id = this.orderList[i].Ref_id;
                    }
                }

                dgBox.ItemsSource = orderList;
                dgBox.Items.Refresh();

                selectFirstCell();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }



        /// <summary>
        /// Injects an Up KeyDown through the input manager, so the focused element handles it as a
        /// real key press; after selectFirstCell that element is the grid, and its selection moves
        /// up one row. Handled stops the click from routing further.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.InputManager.Current.ProcessInput(new System.Windows.Input.KeyEventArgs
                (System.Windows.Input.Keyboard.PrimaryDevice,
                System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent });

            e.Handled = true;
        }
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.InputManager.Current.ProcessInput(new System.Windows.Input.KeyEventArgs
                (System.Windows.Input.Keyboard.PrimaryDevice,
                System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down) { RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent });

            e.Handled = true;
        }


        /// <summary>
        /// Focuses the grid and sets CurrentCell to the first selected cell so the injected
        /// PageDown (Key.Next) moves from the current selection. With rows but no selection,
        /// SelectedCells[0] throws and the error box appears.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgBox.Items.Count > 0)
                {
                    e.Handled = true;
                    this.dgBox.Focus();
                    dgBox.CurrentCell = dgBox.SelectedCells[0];
                    System.Windows.Input.InputManager.Current.ProcessInput(new System.Windows.Input.KeyEventArgs
                        (System.Windows.Input.Keyboard.PrimaryDevice,
                        System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent });
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Mirror of the page-down handler using Key.Prior, which is PageUp.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (dgBox.Items.Count > 0)
                {
                    e.Handled = true;
                    this.dgBox.Focus();
                    dgBox.CurrentCell = dgBox.SelectedCells[0];
                    System.Windows.Input.InputManager.Current.ProcessInput(new System.Windows.Input.KeyEventArgs
                        (System.Windows.Input.Keyboard.PrimaryDevice,
                        System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent });
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Selects row 0, the highest Order_id after sorting, and gives the grid focus plus a
        /// current cell so the arrow and page buttons work from there. An empty list leaves the
        /// grid untouched.
        /// </summary>
        void selectFirstCell()
        {
            if (this.orderList.Count > 0)
            {
                dgBox.SelectedIndex = 0;
                dgBox.Focusable = true;
                dgBox.Focus();
                dgBox.CurrentCell = dgBox.SelectedCells[0];
            }
        }

        /// <summary>
        /// After the calendar closes, the text is parsed in the current culture to midnight of the
        /// chosen day. If the calendar was cancelled, the old text is parsed again and the query
        /// still reruns.
        /// </summary>
        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            this.PopCalendar(this.datePickerFrom, e);
            this.dtFrom = Convert.ToDateTime(this.datePickerFrom.Text);
            switch(filterKind)
            {
                case (0):
                    showPeriosSalesHistory();
                    break;

                case (1):
                    showEmployeeSaleHistory();
                    break;

                case (2):
                    showCustomerSaleHistory();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Like BtnDateFrom_Click, it reruns the query for the current filterKind even when the
        /// calendar was cancelled.
        /// </summary>
        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {
            this.PopCalendar(this.datePickerTo, e);
            // One day less one second is added so the whole picked day falls inside the range.
            // Picking day 10 gives 23:59:59 on day 10, which the <= test includes.
            this.dtTo = Convert.ToDateTime(this.datePickerTo.Text).AddDays(1).AddSeconds(-1);
            switch (filterKind)
            {
                case (0):
                    showPeriosSalesHistory();
                    break;

                case (1):
                    showEmployeeSaleHistory();
                    break;

                case (2):
                    showCustomerSaleHistory();
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// sender is the text box passed in directly, not the event source. DateTime.Parse and
        /// ToShortDateString both use the current culture, so the text round-trips. Only an OK
        /// result writes the picked date back, and a parse failure is caught and shown.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                string tmpInputText = ((TextBox)sender).Text;

                CalendarWindow popupCalensarWindow = new CalendarWindow();
                popupCalensarWindow.DispalyMode = System.Windows.Controls.CalendarMode.Month;
                if (!string.IsNullOrEmpty(tmpInputText))
                {
                    popupCalensarWindow.selectedDate = DateTime.Parse(tmpInputText);
                }
                popupCalensarWindow.ShowDialog();

                if (popupCalensarWindow.DialogResult == true)
                {
                    DateTime selectedDate = popupCalensarWindow.returnDate;
                    ((TextBox)sender).Text = popupCalensarWindow.returnDate.ToShortDateString();
                }

                this.btnClose.Focusable = true;
                this.btnClose.Focus();


            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sets the range from the clicked button's Name and then reruns the query for the current
        /// filterKind; an unmatched name keeps the range but still requeries.
        /// </summary>
        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {

            // `today` is refreshed from the clock on each click, as Month and Year are.
            today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            switch (((Button)sender).Name)
            {
                case "btnToday":
                    this.dtFrom = today;
                    this.dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    this.datePickerFrom.Text = this.dtFrom.ToShortDateString();
                    this.datePickerTo.Text = this.dtTo.ToShortDateString(); ;
                    break;

                // Seven days back from midnight to today's 23:59:59 spans eight calendar days;
                // clicking on the 15th gives the 8th at 00:00:00 through the 15th at 23:59:59.
                case "btnWeek":
                    this.dtFrom = today.AddDays(-7);
                    this.dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    this.datePickerFrom.Text = this.dtFrom.ToShortDateString();
                    this.datePickerTo.Text = this.dtTo.ToShortDateString(); ;
                    break;

                // Runs from the first of the month to one second before the next month starts; in
                // a leap-year February that ends on the 29th at 23:59:59.
                case "btnMonth":
                    var now = DateTime.Now;
                    var firstDayOfMonth = new DateTime(now.Year, now.Month, 1);
                    this.dtFrom = firstDayOfMonth;
                    this.dtTo = dtFrom.AddMonths(1).AddSeconds(-1);
                    this.datePickerFrom.Text = this.dtFrom.ToShortDateString();
                    this.datePickerTo.Text = this.dtTo.ToShortDateString(); ;
                    break;

                case "btnYear":
                    // Get a DateTime representing the first day of the current year
                    var yearNow = DateTime.Now;
                    var firstDayOfYear = new DateTime(yearNow.Year, 1, 1);
                    // AddYears(1).AddSeconds(-1) ends the range on 31 December at 23:59:59 of the
                    // same year.
                    this.dtFrom = firstDayOfYear;
                    this.dtTo = dtFrom.AddYears(1).AddSeconds(-1);
                    this.datePickerFrom.Text = this.dtFrom.ToShortDateString();
                    this.datePickerTo.Text = this.dtTo.ToShortDateString(); ;
                    break;
                default:
                    break;
            }

            // The same dispatch as the calendar buttons, so the period, employee or customer
            // filter is kept across range changes.
            switch (filterKind)
            {
                case (0):
                    showPeriosSalesHistory();
                    break;

                case (1):
                    showEmployeeSaleHistory();
                    break;

                case (2):
                    showCustomerSaleHistory();
                    break;

                default:
                    break;
            }



        }
    }
}
