/*
 * Shows customers in a grid on a full-screen touch window, where the user can search them and
 * return one to the caller as the dialog result. Window_Loaded fills customerList from a database
 * query and binds it. Every search clears and refills the shared filteredCustomerList from
 * pos.customerList, rebinds the grid, and calls Items.Refresh. Typing in the keyword box goes
 * through txtBoxKeyword_TextChanged, which picks a general name, phone and card filter or a
 * dot-prefixed phone-suffix filter. The caller opens the window, sets pos before any search runs,
 * and reads selectedCustomer when DialogResult is true.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Salon
{
    /// <summary>
    /// Interaction logic for CustomerListWindow.xaml
    /// </summary>
    public partial class CustomerListWindow : Window
    {
        /// <summary>
        /// Provides customerList, which every search filters, and is handed on to the keyboard and
        /// memo windows.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Set only when a customer row is confirmed, by btnSelect_Click or btnViewMemo_Click; the
        /// caller reads it after the dialog closes.
        /// </summary>
        public Customer selectedCustomer;
        /// <summary>
        /// Holds the customers loaded in Window_Loaded, and is the list the grid falls back to
        /// whenever the search text is empty or "view all" is pressed.
        /// </summary>
        public List<Customer> customerList = new List<Customer>();
        /// <summary>
        /// One instance is reused by every search: it is cleared and refilled rather than replaced,
        /// so the grid needs Items.Refresh to show the new contents.
        /// </summary>
        private List<Customer> filteredCustomerList = new List<Customer>();

        public CustomerListWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If DbConnect returns false, nothing is bound and selectFirstCell finds no rows to
            // select.
            DB db = new DB();
            if (db.DbConnect())
            {
                db.DbOpen();
                db.DbCommand("SELECT * FROM customers order by customer_id desc");
                Customer customer = new Customer();
                // The list is handed to GetCustomerInfo after the query is issued and before the
                // connection is closed, and is then bound to the grid.
                customer.GetCustomerInfo(customerList);
                dgCustomers.ItemsSource = customerList;
                db.DbClose();
            }
            // Selects and focuses the first row, so Select and the arrow buttons work straight
            // away.
            selectFirstCell();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so Up then does nothing.
            if (dgCustomers.SelectedIndex > 0)
            {
                dgCustomers.SelectedIndex -= 1;
            }
            if (dgCustomers.SelectedItem != null) dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // From -1 (no selection) Down moves to row 0; on the last row it stays put.
            if (dgCustomers.SelectedIndex < (dgCustomers.Items.Count - 1))
            {
                dgCustomers.SelectedIndex += 1;
            }
            if (dgCustomers.SelectedItem != null) dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var SelectedIndex = dgCustomers.SelectedIndex;
                Customer selectedItem = dgCustomers.SelectedItem as Customer;
                if (selectedItem != null)
                {
                    selectedCustomer = selectedItem;
                    // WPF allows DialogResult only on a window opened with ShowDialog; if it is
                    // set anywhere else, the exception is caught below and shown.
                    DialogResult = true;
                }

                // Closes even when no customer row is selected; in that case selectedCustomer
                // keeps its earlier value and DialogResult is not set to true.
                Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error : btnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string TextBoxName = ((TextBox)sender).Name;
            string inputText = ((TextBox)sender).Text;

            // Opens the on-screen keyboard modally with the box's current text, then copies the
            // edited text back. Assigning Text raises TextChanged, so the filter runs on the new
            // text.
            PopupKeyboardWindow popup = new PopupKeyboardWindow();
            popup.pos = pos;
            popup.inputText = inputText;
            popup.ShowDialog();

            ((TextBox)sender).Text = popup.inputText;

            // Moves keyboard focus off the text box and onto the close button.
            btnClose.Focusable = true;
            btnClose.Focus();
        }


        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Lowercases the keyword and strips -, (, ), spaces and dots, so "(555) 123"
                // becomes "555123". The result is used as a regular expression matched anywhere in
                // the id, first name, last name or mobile; the first field that matches adds the
                // customer once.
                var keyword = txtBoxKeyword.Text.ToLower();
                keyword = keyword.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");

                filteredCustomerList.Clear();

                if (!string.IsNullOrEmpty(keyword))
                {
                    // Searches pos.customerList, while an empty keyword restores the window's own
                    // customerList.
                    foreach (Customer customer in pos.customerList)
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(customer.Customer_id.ToString(), keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            //customer id
                            filteredCustomerList.Add(customer);
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(customer.Customer_first_name, keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            //first name
                            filteredCustomerList.Add(customer);
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(customer.Customer_last_name, keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            //last name
                            filteredCustomerList.Add(customer);
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(customer.Customer_mobile, keyword, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            //phone
                            filteredCustomerList.Add(customer);
                        }
                    }
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }
                dgCustomers.Items.Refresh();
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, MyMessageBox.STR_ERROR + " : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnViewAllCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Rebinds the full loaded list, dropping any filter that is showing, and reselects
                // the first row.
                dgCustomers.ItemsSource = customerList;
                dgCustomers.Items.Refresh();
                selectFirstCell();
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnViewMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var SelectedIndex = dgCustomers.SelectedIndex;
                Customer selectedItem = dgCustomers.SelectedItem as Customer;
                if (selectedItem != null)
                {
                    // The walk-in customer id is rejected here, so memos are only ever opened for
                    // a real customer record.
                    if (selectedItem.Customer_id == Global.CUSTOMER_WALKIN_ID)
                    {
                        MyMessageBox.Show("\"Walk-in\" customers cannot be selected. Please choose another customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    selectedCustomer = selectedItem;
                }
                else
                {
                    return;
                }

                // SelectedItem was already checked above, so this return is taken only if the
                // selection changed in between.
                if (dgCustomers.SelectedItem == null) return;

                // Opens the memo list modally for the chosen customer and shares the same pos.
                CustomerMemoListWindow win = new CustomerMemoListWindow();
                win.pos = pos;
                win.selectedCustomer = selectedCustomer;
                win.ShowDialog();
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, MyMessageBox.STR_ERROR + " : btnViewMemo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Focuses the grid and sets its current cell to the selected cell, then injects a
                // synthetic PageDown key press through InputManager, so the grid scrolls a page
                // just as if the key were pressed. With no selected cell, SelectedCells[0] throws
                // and the error is shown.
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.PageDown) { RoutedEvent = Keyboard.KeyDownEvent });
                e.Handled = true;
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as the page-down handler, but sends PageUp.
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.PageUp) { RoutedEvent = Keyboard.KeyDownEvent });
                e.Handled = true;
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void selectFirstCell()
        {
            // On an empty grid nothing is selected. Otherwise row 0 is selected first, so
            // SelectedCells[0] exists when it becomes the current cell.
            if(dgCustomers.Items.Count > 0)
            {
                dgCustomers.SelectedIndex = 0;
                dgCustomers.Focusable = true;
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
            }
        }

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            // Sends the keyword box through the on-screen keyboard, as if it had been focused.
            ExcuteFocused(this.txtBoxKeyword, e);
        }

        private void txtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Rule to find a customer by mobile phone number.
            if(txtBoxKeyword.Text.Length > 0 && txtBoxKeyword.Text.Substring(0, 1) == "." && txtBoxKeyword.Text.Length > 4)
            {
                // Text such as ".1234" (a dot plus at least four more characters) goes to the
                // phone-suffix filter. ".123" is too short and falls through to FilterMembers,
                // where the dot is stripped and "123" is searched as a name.
                FilterMembersWithPhone();
            }
            else
            {
                // Removes ? and ; before filtering. The text written back contains neither
                // character, so any further TextChanged pass strips nothing more.
                txtBoxKeyword.Text = txtBoxKeyword.Text.Replace("?", "").Replace(";", "");
                FilterMembers();
            }
        }

        private void FilterMembers_OLD()
        {
            try
            {
                var keyword = txtBoxKeyword.Text.ToLower();
                keyword.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");

                filteredCustomerList.Clear();
                if (!string.IsNullOrEmpty(keyword))
                {
                    foreach (Customer customer in pos.customerList)
                    {
                        if (!string.IsNullOrEmpty(customer.Customer_id.ToString()))
                        {
                            if (keyword == customer.Customer_id.ToString())
                            {
                                filteredCustomerList.Add(customer);
                                continue;
                            }
                        }

                        if (!string.IsNullOrEmpty(customer.Customer_first_name))
                        {
                            if (customer.Customer_first_name.ToLower().StartsWith(keyword))
                            {
                                //first name
                                filteredCustomerList.Add(customer);
                                continue;
                            }
                        }

                        if (!string.IsNullOrEmpty(customer.Customer_last_name))
                        {
                            if (customer.Customer_last_name.ToLower().StartsWith(keyword))
                            {
                                //last name
                                filteredCustomerList.Add(customer);
                                continue;
                            }
                        }

                        if (!string.IsNullOrEmpty(customer.Customer_mobile))
                        {
                            if (keyword.Length == 4 || keyword.Length == 7 || keyword.Length == 10)
                            {
                                if (customer.Customer_mobile.Substring(6) == keyword || customer.Customer_mobile.Substring(3) == keyword || customer.Customer_mobile.Substring(0) == keyword)
                                {
                                    //phone
                                    filteredCustomerList.Add(customer);
                                    continue;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(customer.Customer_reward_card_id) && customer.Customer_reward_card_id == keyword)
                        {
                            //customer card
                            filteredCustomerList.Add(customer);
                            continue;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(string.Format("{0:MMM}", customer.Customer_dob).ToUpper(),
                                     keyword.ToUpper(), System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            continue;
                        }
                    }
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }
                dgCustomers.Items.Refresh();

                if(dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void FilterMembers()
        {
            try
            {
                // Lowercases the text and strips -, (, ) and dots but keeps spaces, so a two-word
                // entry can be split into a first and last name. For example "123-4567" becomes
                // "1234567".
                String filteredString = txtBoxKeyword.Text.ToLower();
                filteredString = filteredString.Replace("-", "").Replace("(", "").Replace(")", "").Replace(".", "");

                filteredCustomerList.Clear();
                if (!String.IsNullOrEmpty(filteredString))
                {
                    // Each customer is tested in order against the checks below, and the first one
                    // that matches adds it once and moves on.
                    string[] filteredWords = filteredString.Split(' ');
                    foreach (Customer customer in pos.customerList)
                    {
                        // Exactly two words are taken as prefixes of first and last name: "jo sm"
                        // finds John Smith. Any other word count is matched as a whole against the
                        // start of the first name.
                        if (filteredWords.Count() == 2)
                        {
                            if(!String.IsNullOrEmpty(customer.Customer_first_name) && customer.Customer_first_name.ToLower().StartsWith(filteredWords[0]) &&
                                !String.IsNullOrEmpty(customer.Customer_last_name) && customer.Customer_last_name.ToLower().StartsWith(filteredWords[1]))
                            {
                                filteredCustomerList.Add(customer);
                                continue;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(customer.Customer_first_name) && customer.Customer_first_name.ToLower().StartsWith(filteredString))
                            {
                                //first name
                                filteredCustomerList.Add(customer);
                                continue;
                            }
                        }

                        // Every customer not yet matched is also checked for a last name that
                        // starts with the whole text, spaces included.
                        if (!string.IsNullOrEmpty(customer.Customer_last_name) && customer.Customer_last_name.ToLower().StartsWith(filteredString))
                        {
                            //last name
                            filteredCustomerList.Add(customer);
                            continue;
                        }

                        if (!string.IsNullOrEmpty(customer.Customer_mobile))
                        {
                            // Phone matching needs the whole text to be exactly 4, 7 or 10
                            // characters. The text is compared for equality with the mobile from
                            // index 6, from index 3, or whole, so with mobile "5551234567" the
                            // text "4567", "1234567" or "5551234567" matches.
                            if (filteredString.Length == 4 || filteredString.Length == 7 || filteredString.Length == 10)
                            {
                                if ((customer.Customer_mobile.Length >= 6 && customer.Customer_mobile.Substring(6) == filteredString) ||
                                    (customer.Customer_mobile.Length >= 3 && customer.Customer_mobile.Substring(3) == filteredString) ||
                                    customer.Customer_mobile.Substring(0) == filteredString)
                                {
                                    //phone
                                    filteredCustomerList.Add(customer);
                                    continue;
                                }
                            }
                        }

                        // The reward card id must equal the text exactly.
                        if (!string.IsNullOrEmpty(customer.Customer_reward_card_id) && customer.Customer_reward_card_id == filteredString)
                        {
                            //customer card
                            filteredCustomerList.Add(customer);
                            continue;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(string.Format("{0:MMM}", customer.Customer_dob).ToUpper(),
                                     System.Text.RegularExpressions.Regex.Escape(filteredString.ToUpper()), System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            continue;
                        }
                    }
                    // An empty text shows the full loaded list instead of an empty result.
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }
                dgCustomers.Items.Refresh();

                // Selects the first match, so Select acts on the top result with no extra tap.
                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void FilterMembersWithPhone()
        {
            try
            {
                // Rule, When Input starts with "." and count should be 4 or 7.
                
                var keyword = txtBoxKeyword.Text.Substring(1);

                filteredCustomerList.Clear();
                if (!string.IsNullOrEmpty(keyword))
                {
                    foreach (Customer customer in pos.customerList)
                    {
                        if (!string.IsNullOrEmpty(customer.Customer_mobile))
                        {
                            // Four digits are matched against the last four characters of a mobile
                            // that is exactly 10 characters long (index 6 onward). Because the
                            // pattern is escaped and both sides have the same length, this is an
                            // exact match: "1234" matches "5559991234".
                            if (keyword.Length == 4)
                            {
                                if( !string.IsNullOrEmpty(customer.Customer_mobile.ToString()) 
                                    && customer.Customer_mobile.ToString().Length == 10
                                    && System.Text.RegularExpressions.Regex.IsMatch(customer.Customer_mobile.ToString().Substring(6), System.Text.RegularExpressions.Regex.Escape(keyword), System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                                {
                                    //phone
                                    filteredCustomerList.Add(customer);
                                }
                            }
                            else if (keyword.Length == 7)
                            {
                                if (!string.IsNullOrEmpty(customer.Customer_mobile.ToString())
                                    && customer.Customer_mobile.ToString().Length == 10
                                    && System.Text.RegularExpressions.Regex.IsMatch(customer.Customer_mobile.ToString().Substring(3), System.Text.RegularExpressions.Regex.Escape(keyword), System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                                {
                                    //phone
                                    filteredCustomerList.Add(customer);
                                }
                            }
                        }
                    }
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }
                dgCustomers.Items.Refresh();

                // Selects the first match, as in FilterMembers.
                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnCondition_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
