/*
 * Lists the POS's customers in a grid and lets staff narrow it in two ways: typing in the keyword
 * box runs a pattern match on every keystroke, and a modal condition dialog rebuilds the list from
 * birthday, birth month, last visit and top spender criteria. Both paths read pos.customerList and
 * switch the grid's ItemsSource between the full list and the shared filteredCustomerList. Rows
 * are toggled by tap or drag instead of by the grid's usual click selection, and the side buttons
 * scroll a cached ScrollViewer. Select copies the chosen rows into SelectedCustomers and closes
 * with DialogResult true, so the window has to be opened with ShowDialog.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Salon
{
    public partial class CustomerListEmailWindow : Window
    {
        private Pos pos;
        /// <summary>
        /// Looked up on the first scroll button press, because the grid's template may not be
        /// applied before then, and reused by all four scroll buttons after that.
        /// </summary>
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// After loading, this is the same list instance as pos.customerList, not a copy. It is
        /// shown whenever no filter is active.
        /// </summary>
        private List<Customer> customerList = new List<Customer>();
        /// <summary>
        /// Shared by the keyword filter and the condition filter. The condition filter may replace
        /// it with a new list instance.
        /// </summary>
        private List<Customer> filteredCustomerList = new List<Customer>();
        /// <summary>
        /// Filled by Select and read by the caller after the dialog returns true. Entries are
        /// appended here and never cleared.
        /// </summary>
        public List<Customer> SelectedCustomers = new List<Customer>();

        /// <summary>
        /// Passed to Order.GetTop10Orders, then read as customer id to sales total.
        /// </summary>
        private Dictionary<int, int> Top10Custmoers = new Dictionary<int, int>();

        public CustomerListEmailWindow(Pos pos)
        {
            InitializeComponent();
            this.pos = pos;

            Util.FullScreen(this);
        }

        // Methode(s)

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes the POS's own list, so customer objects changed here, such as their sales
            // totals, are the POS's objects.
            customerList = pos.customerList;

            // Clearing ItemsSource first forces the grid to rebind, even if it already points to
            // the same list.
            dgCustomers.ItemsSource = null;
            dgCustomers.ItemsSource = customerList;
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads whichever rows are selected at the moment of the press.
                foreach (Customer customer in dgCustomers.SelectedItems)
                {
                    // Customers with id 0 are skipped, so they never reach the selected list.
                    if (customer != null && customer.Customer_id!=Global.CUSTOMER_WALKIN_ID)
                    {
                        this.SelectedCustomers.Add(customer);
                    }
                }

                // DialogResult can only be set on a window shown with ShowDialog. Otherwise WPF
                // throws InvalidOperationException, which ends in the message box below.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "Error : btnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the on-screen keyboard modally with the text box's current text, and writes the
        /// edited text back once it closes. For txtBoxKeyword, that write raises TextChanged and so
        /// runs FilterMembers again.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string sender_name = (sender as TextBox).Name;
            string value = (sender as TextBox).Text;

            PopupKeyboardWindow popup = new PopupKeyboardWindow();
            popup.pos = this.pos;
            popup.inputText = value;
            popup.ShowDialog();

            (sender as TextBox).Text = popup.inputText;
            // Moving focus to Close means the text box is not focused when the popup returns.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string keyword = txtBoxKeyword.Text.ToLower();
                string deformatter_keyword = keyword.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");

                filteredCustomerList.Clear();
                if (!string.IsNullOrEmpty(keyword))
                {
                    foreach (Customer customer in pos.customerList)
                    {
                        // The escaped keyword is matched case-insensitively as plain text. A match
                        // on the id skips the remaining fields.
                        if (Regex.IsMatch(customer.Customer_id.ToString(), Regex.Escape(keyword), RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                            continue;
                        }
                        else if (!string.IsNullOrEmpty(customer.Customer_first_name) && Regex.IsMatch(customer.Customer_first_name, Regex.Escape(keyword), RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                        else if (!string.IsNullOrEmpty(customer.Customer_last_name) && Regex.IsMatch(customer.Customer_last_name, Regex.Escape(keyword), RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                        else if (!string.IsNullOrEmpty(customer.Customer_mobile) && !string.IsNullOrEmpty(deformatter_keyword) && Regex.IsMatch(customer.Customer_mobile, Regex.Escape(deformatter_keyword), RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                    }

                    this.dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    this.dgCustomers.ItemsSource = customerList;
                }
                this.dgCustomers.Items.Refresh();
            }
            catch (Exception error)
            {
                MyMessageBox.Show(error.Message, MyMessageBox.STR_ERROR + " : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnViewAllCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows the full list again but leaves the keyword text in place, so the box and
                // the grid can disagree until the next keystroke.
                dgCustomers.ItemsSource = customerList;
                dgCustomers.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception error)
            {
                MyMessageBox.Show(error.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the grid has no ScrollViewer yet, the press does nothing rather than fail.
                if (this._scrollViewer == null)
                {
                    this._scrollViewer = Util.GetVisualChild<ScrollViewer>(this.dgCustomers);
                }

                if (this._scrollViewer == null)
                {
                    return;
                }

                // RepeatButton keeps raising Click while it is held, so holding it scrolls one
                // line at a time without stopping.
                this._scrollViewer.LineUp();
                e.Handled = true;
            }
            catch (Exception error)
            {
                MyMessageBox.Show(error.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._scrollViewer == null)
                {
                    this._scrollViewer = Util.GetVisualChild<ScrollViewer>(this.dgCustomers);
                }

                if (this._scrollViewer == null)
                {
                    return;
                }


                this._scrollViewer.LineDown();
                e.Handled = true;
            }
            catch (Exception error)
            {
                MyMessageBox.Show(error.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._scrollViewer == null)
                {
                    this._scrollViewer = Util.GetVisualChild<ScrollViewer>(this.dgCustomers);
                }

                if (this._scrollViewer == null)
                {
                    return;
                }


                // Scrolls by one viewport height, not by a fixed number of rows.
                this._scrollViewer.PageUp();
                e.Handled = true;
            }
            catch (Exception error)
            {
                MyMessageBox.Show(error.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._scrollViewer == null)
                {
                    this._scrollViewer = Util.GetVisualChild<ScrollViewer>(this.dgCustomers);
                }

                if (this._scrollViewer == null)
                {
                    return;
                }
                this._scrollViewer.PageDown();
                e.Handled = true;
            }
            catch (Exception error)
            {
                MyMessageBox.Show(error.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void SelectFirstCell()
        {
            // On an empty grid, nothing is selected or focused.
            if (dgCustomers.Items.Count > 0)
            {
                dgCustomers.SelectedIndex = 0;
                // Focusable is set first because Focus has no effect on an element that cannot
                // take focus.
                dgCustomers.Focusable = true;
                dgCustomers.Focus();
            }
        }
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(txtBoxKeyword, e);
        }

        private void txtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterMembers();
        }

        /// <summary>
        /// Rebuilds filteredCustomerList from pos.customerList on every keystroke. The lowered text
        /// is escaped, matched case-insensitively and searched within the id, first name, last name,
        /// mobile, reward card id and the abbreviated birth month name, in that order. The first
        /// field that matches adds the customer once. For example, typing "mar" keeps customers
        /// born in March under an English culture, and also anyone named Mark or Omar. An empty box
        /// shows the full list.
        /// </summary>
        private void FilterMembers()
        {
            try
            {
                string filterWord = Regex.Escape(txtBoxKeyword.Text.ToLower());

                filteredCustomerList.Clear();
                if (!string.IsNullOrEmpty(filterWord))
                {
                    foreach (Customer customer in pos.customerList)
                    {
                        if (!string.IsNullOrEmpty(customer.Customer_id.ToString()))
                        {
                            if (Regex.IsMatch(customer.Customer_id.ToString(), filterWord, RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(customer);
                                continue;
                            }
                        }

                        if (!string.IsNullOrEmpty(customer.Customer_first_name) && Regex.IsMatch(customer.Customer_first_name, filterWord, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                        else if (!string.IsNullOrEmpty(customer.Customer_last_name) && Regex.IsMatch(customer.Customer_last_name, filterWord, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                        else if (!string.IsNullOrEmpty(customer.Customer_mobile) && Regex.IsMatch(customer.Customer_mobile, filterWord, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                        else if (!string.IsNullOrEmpty(customer.Customer_reward_card_id) && Regex.IsMatch(customer.Customer_reward_card_id, filterWord, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                        else if (Regex.IsMatch(string.Format("{0:MMM}", customer.Customer_dob).ToUpper(), filterWord.ToUpper(), RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                        }
                    }
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }

                // Refresh is needed because the same filteredCustomerList instance may already be
                // the ItemsSource, and a List<T> raises no change notice for Clear or Add.
                dgCustomers.Items.Refresh();
                if (dgCustomers.Items.Count > 0)
                {
                    // Preselects the top match, so pressing Select right after typing picks it.
                    dgCustomers.SelectedIndex = 0;
                }
            }
            catch (Exception error)
            {
                // Any exception raised while filtering is reported here.
                MessageBox.Show(error.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Toggles the pressed row's selection and marks the event handled, so the grid's own click
        /// handling, which would replace the whole selection, never runs. Each tap adds or removes
        /// one row without Ctrl.
        /// </summary>
        private void PreviewMouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The press lands on an element inside a cell, so the visual tree is walked up to
                // the row.
                DataGridRow dataGridRow = GetVisualParentByType((FrameworkElement)e.OriginalSource, typeof(DataGridRow)) as DataGridRow;
                dataGridRow.IsSelected = !dataGridRow.IsSelected;
                e.Handled = true;
            }
        }

        /// <summary>
        /// While the left button is held, each row the pointer enters is toggled, so dragging
        /// across rows selects or unselects a run of them.
        /// </summary>
        private void MouseEnterHandler(object sender, MouseEventArgs e)
        {
            if (e.OriginalSource is DataGridRow && e.LeftButton == MouseButtonState.Pressed)
            {
                DataGridRow dataGridRow = e.OriginalSource as DataGridRow;
                dataGridRow.IsSelected = !dataGridRow.IsSelected;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up from startObject, counting startObject itself, and returns the first element of
        /// the given type. Returns null if the root is reached without finding one.
        /// </summary>
        public static DependencyObject GetVisualParentByType(DependencyObject startObject, Type type)
        {
            DependencyObject parent = startObject;
            while (parent != null)
            {
                if (type.IsInstanceOfType(parent))
                    break;

                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent;
        }

        private void BtnAllSelect_Click(object sender, RoutedEventArgs e)
        {
            this.dgCustomers.SelectAll();
        }

        private void BtnUnSelect_Click(object sender, RoutedEventArgs e)
        {
            this.dgCustomers.UnselectAll();
        }

        /// <summary>
        /// Opens the condition dialog and, if it returns true, rebuilds filteredCustomerList. Birth
        /// month and birthday range are mutually exclusive, and birth month wins. A last-visit
        /// range then narrows that result, or starts from all customers if no birth filter was
        /// used. Top spenders, when chosen, replace everything before them. With no condition
        /// chosen, the grid ends up empty.
        /// </summary>
        private void BtnCondition_Click(object sender, RoutedEventArgs e)
        {
            CustomerListConditionWindow window = new CustomerListConditionWindow(pos);
            window.ShowDialog();
            if (window.DialogResult != true)
                return;

            bool UseBirthday = window.UseBirthday;
            int BirthMonthFrom = window.BirthMonthFrom;
            int BirthDayFrom = window.BirthDayFrom;
            int BirthMonthTo = window.BirthMonthTo;
            int BirthDayTo = window.BirthDayTo;

            bool UseMonth = window.UseMonth;
            int BirthMonth = window.BirthMonth;

            bool UseLastVisitDate = window.UseLastVisitDate;
            DateTime LastVistFrom = window.LastVistFrom;
            DateTime LastVistTo = window.LastVistTo;

            bool UseTop10 = window.UseTop10;

            bool UseOneYear = window.UseOneYear;

            dgCustomers.ItemsSource = null;

            filteredCustomerList.Clear();

            if (UseMonth)
            {
                // Year > 1000 drops dates of birth with a year at or below 1000, such as an unset
                // DateTime (January of year 1), so these are not counted as January birthdays.
                filteredCustomerList = pos.customerList.Where(x => x.Customer_dob.Month == BirthMonth && x.Customer_dob.Year > 1000).ToList();
            }
            else if (UseBirthday)
            {
                // Range within one year, for example Mar 5 to Apr 15: take months 3 to 4, then
                // drop March days before 5 and April days after 15. When both months are equal,
                // both day bounds apply to that one month.
                if (BirthMonthFrom <= BirthMonthTo)
                {
                    filteredCustomerList = pos.customerList.Where(x => (x.Customer_dob.Month >= BirthMonthFrom && x.Customer_dob.Month <= BirthMonthTo) && x.Customer_dob.Year > 1000).ToList();
                    List<Customer> excepted = filteredCustomerList.Where(x => (x.Customer_dob.Month == BirthMonthFrom && x.Customer_dob.Day < BirthDayFrom) || (x.Customer_dob.Month == BirthMonthTo && x.Customer_dob.Day > BirthDayTo)).ToList();

                    // Except also removes duplicates from the result.
                    filteredCustomerList = filteredCustomerList.Except(excepted).ToList();
                }
                else
                {
                    // Range across New Year, for example Nov 20 to Feb 10: months 11 to 12 and
                    // months 1 to 2 are joined, then November days before 20 and February days
                    // after 10 are dropped.
                    filteredCustomerList = pos.customerList.Where(x => (x.Customer_dob.Month >= BirthMonthFrom && x.Customer_dob.Month <= 12) && x.Customer_dob.Year > 1000).ToList();
                    filteredCustomerList.AddRange(pos.customerList.Where(x => (x.Customer_dob.Month >= 1 && x.Customer_dob.Month <= BirthMonthTo) && x.Customer_dob.Year > 1000).ToList());

                    List<Customer> excepted = filteredCustomerList.Where(x => (x.Customer_dob.Month == BirthMonthFrom && x.Customer_dob.Day < BirthDayFrom) || (x.Customer_dob.Month == BirthMonthTo && x.Customer_dob.Day > BirthDayTo)).ToList();

                    filteredCustomerList = filteredCustomerList.Except(excepted).ToList();
                }
            }

            if (UseLastVisitDate == true)
            {
                if (UseMonth || UseBirthday)
                {
                    // Both bounds are inclusive and compare full date and time values.
                    filteredCustomerList = filteredCustomerList.Where(x => (x.Customer_lastVisitDate >= LastVistFrom && x.Customer_lastVisitDate <= LastVistTo)).ToList();
                }
                else
                {
                    filteredCustomerList = pos.customerList.Where(x => (x.Customer_lastVisitDate >= LastVistFrom && x.Customer_lastVisitDate <= LastVistTo)).ToList();
                }
            }

            // Removes one customer with id 0, the first one found, from the result.
            if (filteredCustomerList.Exists(x => x.Customer_id == Global.CUSTOMER_WALKIN_ID))
            {
                filteredCustomerList.Remove(filteredCustomerList.FirstOrDefault(x => x.Customer_id == Global.CUSTOMER_WALKIN_ID));
            }

            if (UseTop10)
            {
                // UseOneYear and the last-visit bounds are passed even when the last-visit filter
                // is off.
                Order order = new Order();
                order.GetTop10Orders(Top10Custmoers, UseOneYear, LastVistFrom, LastVistTo);

                filteredCustomerList.Clear();
                foreach (KeyValuePair<int, int> customerSales in Top10Custmoers)
                {
                    // Ids with no matching customer are skipped. For a match, the total is written
                    // onto the shared customer object, so it also shows through pos.customerList.
                    Customer topCustomer = pos.customerList.Find(x => x.Customer_id == customerSales.Key);
                    if (topCustomer != null)
                    {
                        topCustomer.Customer_sales_total = customerSales.Value;
                        filteredCustomerList.Add(topCustomer);
                    }
                }

                // Top spender results show the totals in place of the last visit date.
                SalesTotal.Visibility = Visibility.Visible;
                LastVisit.Visibility = Visibility.Hidden;
            }
            else
            {
                SalesTotal.Visibility = Visibility.Hidden;
                LastVisit.Visibility = Visibility.Visible;
            }

            // Unlike FilterMembers, no row is preselected here.
            this.dgCustomers.ItemsSource = this.filteredCustomerList;
        }

    }
}
