/*
 * Lets the user pick customers from a full-screen grid and hands them back in SelectedCustomers
 * when the dialog closes with a true result. The grid starts bound to the customer list held by
 * pos. Three paths rebind it to filteredCustomerList: the keyword box filters on every text
 * change, the search button runs a looser keyword match, and the condition dialog filters by
 * birthday, birth month, last visit or top sales. Rows are toggled one at a time by tapping or
 * dragging, so several can be chosen without modifier keys. The scroll buttons drive the grid's
 * inner ScrollViewer, which is found once and cached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using SalonDB;

namespace Salon {
    public partial class CustomerListEmailWindow : Window {

        /// <summary>
        /// Source of the shared customer list; also passed on to the popup keyboard and the
        /// condition window.
        /// </summary>
        private Pos pos;
        /// <summary>
        /// Refers to the same list object as pos.customerList once the window loads, so rebinding
        /// to it shows every customer.
        /// </summary>
        List<Customer> customerList = new List<Customer>();
        /// <summary>
        /// Reused result list. Each keyword pass clears it and refills it in place, while the
        /// condition dialog replaces it with a new list.
        /// </summary>
        List<Customer> filteredCustomerList = new List<Customer>();
        /// <summary>
        /// Filled by btnSelect_Click just before the dialog closes with a true result, for the
        /// caller to read afterwards.
        /// </summary>
        public List<Customer> SelectedCustomers = new List<Customer>();
        /// <summary>
        /// Cached on the first scroll button press that finds one, so the visual tree is searched
        /// only until a ScrollViewer turns up.
        /// </summary>
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Handed to GetTop10Orders, then read as customer id mapped to sales total when the top-10
        /// condition is on.
        /// </summary>
        Dictionary<int, int> Top10Custmoers = new Dictionary<int, int>();

        /// <summary>
        /// Only stores pos and makes the window full screen; the grid is bound later, in
        /// Window_Loaded.
        /// </summary>
        public CustomerListEmailWindow(Pos pos) {
            InitializeComponent();
            this.pos = pos;
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            customerList = pos.customerList;
            // Clearing ItemsSource first makes the grid drop any earlier binding before it binds
            // to the list itself rather than to a copy.
            this.dgCustomers.ItemsSource = null;
            this.dgCustomers.ItemsSource = customerList;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e) {
            try {
                // Iterates the grid's current selection, which may come from a filtered view.
                foreach (Customer item in dgCustomers.SelectedItems) {
                    // Rows with Customer_id 0 are skipped, so that entry never reaches the caller.
                    if (item != null && item.Customer_id != 0) {
                        SelectedCustomers.Add(item);
                    }
                }
                // Setting DialogResult is what the caller of ShowDialog sees; WPF throws if the
                // window was not opened with ShowDialog, and the catch below shows that message.
                DialogResult = true;
                Close();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error : btnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the popup keyboard seeded with the text box's current text and, once the modal
        /// keyboard closes, writes its result back into the box. For txtBoxKeyword that write fires
        /// TextChanged and so runs FilterMembers. Focus then moves to the close button so the text
        /// box is not left focused.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e) {

            var xName = ((TextBox)sender).Name;
            var text = ((TextBox)sender).Text;

            PopupKeyboardWindow inputKeyboard = new PopupKeyboardWindow();
            inputKeyboard.pos = pos;
            inputKeyboard.inputText = text;
            inputKeyboard.ShowDialog();
            ((TextBox)sender).Text = inputKeyboard.inputText;
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        /// <summary>
        /// Searches id, first name, last name and mobile, adding a customer on the first field that
        /// matches so it appears once. A keyword that is empty after stripping restores the full
        /// list.
        /// </summary>
        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e) {
            try
            {
                var keyword = txtBoxKeyword.Text.ToLower();
                    // The dashes, brackets, spaces and dots the user typed are removed from the
                    // keyword.
                    keyword = keyword.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");
                filteredCustomerList.Clear();
                if (!string.IsNullOrEmpty(keyword))
                {
                    foreach (var c in pos.customerList)
                    {
                        // The keyword goes in as a regular expression pattern without escaping, so
                        // pattern characters left after the stripping keep their pattern meaning.
                        // Ids are matched on their decimal text, so "12" finds ids 12, 112 and
                        // 1203.
                        if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_id.ToString(), keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                            continue;
                        }
                        // A null name is matched as an empty string instead of being skipped.
                        if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_first_name ?? "", keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                            continue;
                        }
                        if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_last_name ?? "", keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                            continue;
                        }
                        if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_mobile ?? "", keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                            continue;
                        }
                    }
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }

                // The grid is redrawn explicitly because filteredCustomerList is cleared and
                // refilled in place, and assigning the same list instance again does not by itself
                // show the new contents.
                dgCustomers.Items.Refresh();
            }
            catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the full list again without clearing the keyword box, then selects and focuses the
        /// first row.
        /// </summary>
        private void btnViewAllCustomer_Click(object sender, RoutedEventArgs e) {            
            try
            {
                dgCustomers.ItemsSource = customerList;
                dgCustomers.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e) {
            try
            {
                // The ScrollViewer is looked up on demand because it exists only inside the grid's
                // applied template; if none is found the press does nothing.
                if (_scrollViewer == null)
                    _scrollViewer = Util.GetVisualChild<ScrollViewer>(dgCustomers);

                if (_scrollViewer == null)
                    return;
                _scrollViewer.LineUp();
                // Marks the click handled so it stops routing further up the tree.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e) {
            try
            {
                if (_scrollViewer == null)
                    _scrollViewer = Util.GetVisualChild<ScrollViewer>(dgCustomers);

                if (_scrollViewer == null)
                    return;

                // Moves one line down; the page buttons below use PageUp and PageDown to move a
                // whole viewport height.
                _scrollViewer.LineDown();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e) {
            try
            {
                if (_scrollViewer == null)
                    _scrollViewer = Util.GetVisualChild<ScrollViewer>(dgCustomers);

                if (_scrollViewer == null)
                    return;

                _scrollViewer.PageUp();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e) {
            try
            {
                if (_scrollViewer == null)
                    _scrollViewer = Util.GetVisualChild<ScrollViewer>(dgCustomers);

                if (_scrollViewer == null)
                    return;

                _scrollViewer.PageDown();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Selects and focuses the first row only when the grid has items; an empty grid is left
        /// unchanged.
        /// </summary>
        private void SelectFirstCell()
        {
            if (dgCustomers.Items.Count > 0)
            {
                dgCustomers.SelectedIndex = 0;
                dgCustomers.Focusable = true;
                dgCustomers.Focus();
            }
        }

        /// <summary>
        /// Passes the keyword box as sender, since ExcuteFocused casts sender to TextBox.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e) {
            ExcuteFocused(this.txtBoxKeyword, e);
        }

        /// <summary>
        /// Filters on every text change, including text written back by the popup keyboard.
        /// </summary>
        private void txtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterMembers();
        }

        /// <summary>
        /// Searches id, first name, last name, mobile, reward card id and the month name of the
        /// date of birth. Each customer is added at most once, on the first field that matches, and
        /// the first result is then selected.
        /// </summary>
        private void FilterMembers()
        {
            try
            {
                // Escaping turns the keyword into a literal substring, so characters such as "("
                // or "." match only themselves. Lower-casing has no effect on the result because
                // every match ignores case.
                var keyword = System.Text.RegularExpressions.Regex.Escape(txtBoxKeyword.Text.ToLower());
                filteredCustomerList.Clear();
                if (!string.IsNullOrEmpty(keyword))
                {
                    foreach (var c in pos.customerList)
                    {
                        if (!string.IsNullOrEmpty(c.Customer_id.ToString()))
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_id.ToString(), keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        if (!string.IsNullOrEmpty(c.Customer_first_name))
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_first_name, keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        if (!string.IsNullOrEmpty(c.Customer_last_name))
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_last_name, keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        if (!string.IsNullOrEmpty(c.Customer_mobile))
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_mobile, keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        } 

                        if (!string.IsNullOrEmpty(c.Customer_reward_card_id))
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(c.Customer_reward_card_id, keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        // The date of birth is formatted as its abbreviated month name under the
                        // current culture, so with English month names a keyword of "mar" matches
                        // every March birthday. This check runs even when the text fields above
                        // are empty.
                        if (System.Text.RegularExpressions.Regex.IsMatch(string.Format("{0:MMM}", c.Customer_dob).ToUpper(), keyword.ToUpper(), System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                        }                        
                    }
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }

                dgCustomers.Items.Refresh();

                // Selects the first row of any result so it is highlighted at once; unlike
                // SelectFirstCell, this does not move focus.
                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Toggles the clicked row's selection and marks the event handled so the grid does not
        /// apply its own click selection. Tapping rows therefore builds up a multi-row selection
        /// without Ctrl.
        /// </summary>
        private void PreviewMouseDownHandler(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                // Walks up from the element actually hit, usually something inside a cell, to the
                // row that contains it.
                var row = GetVisualParentByType((FrameworkElement)e.OriginalSource, typeof(DataGridRow)) as DataGridRow;
                row.IsSelected = !row.IsSelected;
                e.Handled = true;
            }
        }

        private void MouseEnterHandler(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // While the left button is held, each row the pointer enters is toggled, so dragging
            // across rows flips them one by one. Only events whose original source is the row
            // itself count.
            if (e.OriginalSource is System.Windows.Controls.DataGridRow && e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                var row = e.OriginalSource as System.Windows.Controls.DataGridRow;
                row.IsSelected = !row.IsSelected;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns startObject itself when it is already of the given type, otherwise its nearest
        /// visual ancestor of that type, or null once the root is passed without a match.
        /// </summary>
        public static DependencyObject GetVisualParentByType(DependencyObject startObject, Type type)
        {
            var parent = startObject;
            while (parent != null)
            {
                if (type.IsInstanceOfType(parent))
                    break;
                else
                    parent = VisualTreeHelper.GetParent(parent);
            }
            return parent;
        }


        private void BtnAllSelect_Click(object sender, RoutedEventArgs e)
        {
            // Selects every item in the grid's current source, so after a filter only the filtered
            // customers are selected.
            dgCustomers.SelectAll();
        }
        private void BtnUnSelect_Click(object sender, RoutedEventArgs e)
        {
            dgCustomers.UnselectAll();
        }

        /// <summary>
        /// Unless the condition dialog is cancelled, rebuilds filteredCustomerList from
        /// pos.customerList in stages: first by birth month or birthday range, then by last visit
        /// date, and finally, if chosen, replaced outright by the top-10 sales list.
        /// </summary>
        private void BtnCondition_Click(object sender, RoutedEventArgs e)
        {
            CustomerListConditionWindow customerListConditionWindow = new CustomerListConditionWindow(pos);
            customerListConditionWindow.ShowDialog();

            if (customerListConditionWindow.DialogResult != true)
                return;

            bool useBirthday            = customerListConditionWindow.UseBirthday;
            int BirthMonthFrom          = customerListConditionWindow.BirthMonthFrom;
            int BirthDayFrom            = customerListConditionWindow.BirthDayFrom;
            int BirthMonthTo            = customerListConditionWindow.BirthMonthTo;
            int BirthDayTo              = customerListConditionWindow.BirthDayTo;
            bool useMonth               = customerListConditionWindow.UseMonth;
            int BirthMonth              = customerListConditionWindow.BirthMonth;
            bool useLastVisisDate       = customerListConditionWindow.UseLastVisitDate;
            DateTime LastVistFrom       = customerListConditionWindow.LastVistFrom;
            DateTime LastVistTo         = customerListConditionWindow.LastVistTo;
            bool useTop10               = customerListConditionWindow.UseTop10;
            bool useOneYear             = customerListConditionWindow.UseOneYear;

            this.dgCustomers.ItemsSource = null;
            filteredCustomerList.Clear();

            // A single birth month takes precedence over the birthday range when both are enabled.
            // Year > 1000 drops unset dates of birth (year 1), so they are not counted as January.
            if (useMonth)
            {
                filteredCustomerList = pos.customerList.Where(x => x.Customer_dob.Month == BirthMonth && x.Customer_dob.Year > 1000).ToList();
            }
            else if (useBirthday)
            {
                // For a range within one year, such as 3/10 to 5/20, months 3 to 5 are kept, then
                // March days before 10 and May days after 20 are dropped. When both months are the
                // same, days outside either end of that month are dropped.
                if (BirthMonthFrom <= BirthMonthTo)
                {
                    filteredCustomerList = pos.customerList.Where(x => x.Customer_dob.Month >= BirthMonthFrom && x.Customer_dob.Month <= BirthMonthTo && x.Customer_dob.Year > 1000).ToList();
                    // Because && binds tighter than ||, this reads as (first month and too early)
                    // or (last month and too late).
                    List<Customer> forRemove = filteredCustomerList.Where(x => x.Customer_dob.Month == BirthMonthFrom && x.Customer_dob.Day < BirthDayFrom || x.Customer_dob.Month == BirthMonthTo && x.Customer_dob.Day > BirthDayTo).ToList();
                    filteredCustomerList = filteredCustomerList.Except(forRemove).ToList();
                }
                else
                {
                    // A range that wraps past year end, such as 11/15 to 2/10, joins
                    // November–December with January–February, then drops November days before 15
                    // and February days after 10. The two month spans never overlap here, so no
                    // customer is added twice.
                    filteredCustomerList = pos.customerList.Where(x => x.Customer_dob.Month >= BirthMonthFrom && x.Customer_dob.Month <= 12 && x.Customer_dob.Year > 1000).ToList();
                    filteredCustomerList.AddRange(pos.customerList.Where(x => x.Customer_dob.Month >= 1 && x.Customer_dob.Month <= BirthMonthTo && x.Customer_dob.Year > 1000).ToList());
                    List<Customer> forRemove = filteredCustomerList.Where(x => x.Customer_dob.Month == BirthMonthFrom && x.Customer_dob.Day < BirthDayFrom || x.Customer_dob.Month == BirthMonthTo && x.Customer_dob.Day > BirthDayTo).ToList();
                    filteredCustomerList = filteredCustomerList.Except(forRemove).ToList();
                }
            }

            // When no birthday or month filter is enabled, the last-visit range is applied to all
            // customers.
            if (useLastVisisDate)
            {
                if(useMonth || useBirthday)
                {
                    // Both bounds are inclusive, and this range narrows the birthday or month
                    // result rather than replacing it.
                    filteredCustomerList = filteredCustomerList.Where(x => x.Customer_lastVisitDate >= LastVistFrom && x.Customer_lastVisitDate <= LastVistTo).ToList();
                }
                else
                {
                    filteredCustomerList = pos.customerList.Where(x => x.Customer_lastVisitDate >= LastVistFrom && x.Customer_lastVisitDate <= LastVistTo).ToList();
                }
            }

            // Drops the Customer_id 0 entry from the result; Remove takes out the first such entry
            // found.
            if (filteredCustomerList.Exists(x => x.Customer_id == 0))
            {
                filteredCustomerList.Remove(filteredCustomerList.FirstOrDefault(x => x.Customer_id == 0));
            }

            if (useTop10)
            {
                // Discards any birthday, month or last-visit result. The list is rebuilt from the
                // dictionary's keys in enumeration order, and each matched customer has its sales
                // total written into Customer_sales_total on the shared Customer object. Ids with
                // no matching customer in pos.customerList are skipped.
                new Order().GetTop10Orders(this.Top10Custmoers, useOneYear);
                filteredCustomerList.Clear();
                foreach (KeyValuePair<int, int> customer in this.Top10Custmoers)
                {
                    Customer c = pos.customerList.Find(x => x.Customer_id == customer.Key);
                    if (c != null)
                    {
                        c.Customer_sales_total = customer.Value;
                        filteredCustomerList.Add(c);
                    }
                }

                // In top-10 mode column 6 is shown and column 5 hidden, and the reverse otherwise;
                // these indexes follow the grid's column order.
                dgCustomers.Columns[6].Visibility = Visibility.Visible;

                dgCustomers.Columns[5].Visibility = Visibility.Hidden;

            }
            else
            {
                dgCustomers.Columns[6].Visibility = Visibility.Hidden ;

                dgCustomers.Columns[5].Visibility = Visibility.Visible;

            }

            this.dgCustomers.ItemsSource = filteredCustomerList;
        }
    }
}
