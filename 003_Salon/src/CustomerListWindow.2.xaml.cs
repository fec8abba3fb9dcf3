/*
 * Shows salon customers in a full-screen DataGrid, lets the user narrow them by keyword, and
 * returns the chosen row through selectedCustomer with DialogResult true. On load the rows come
 * from a customers query into customerList. Every keyword filter scans pos.customerList instead,
 * so the caller must set pos before showing the window, and an empty keyword puts customerList
 * back as the grid source. Typing goes through txtBoxKeyword_TextChanged, which picks the
 * phone-suffix filter for keywords such as ".1234" and the general filter otherwise. Both filters
 * refill the one filteredCustomerList and reselect row 0, and the arrow and page buttons move or
 * scroll the selection without a physical keyboard.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Salon
{
    /// <summary>
    /// Interaction logic for CustomerListWindow.xaml
    /// </summary>
    public partial class CustomerListWindow : Window
    {

        /// <summary>
        /// Rows filled on load; they become the grid source again whenever the keyword is empty or
        /// View All is pressed.
        /// </summary>
        public List<Customer> customerList = new List<Customer>();
        /// <summary>
        /// One shared buffer for search results. Each filter clears and refills this same instance,
        /// so the grid must be refreshed to show the new contents.
        /// </summary>
        private List<Customer> filteredCustomerList = new List<Customer>();

        public Pos pos;
        /// <summary>
        /// Set by btnSelect_Click and also by btnViewMemo_Click, which does not close the window. A
        /// value here alone does not mean a customer was chosen; DialogResult true does.
        /// </summary>
        public Customer selectedCustomer;
        public CustomerListWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // customerList is handed to Customer.GetCustomerInfo after the query is issued and is
            // then bound to the grid. If DbConnect fails, the list stays empty and no source is
            // bound.
            DB db = new DB();
            if (db.DbConnect())
            {
                db.DbOpen();
                db.DbCommand("SELECT * FROM customers order by customer_id desc");
                Customer customer = new Customer();
                customer.GetCustomerInfo(customerList);
                dgCustomers.ItemsSource = customerList;
                db.DbClose();
            }
            // Runs even when the connection failed; selectFirstCell does nothing on an empty grid.
            selectFirstCell();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Stops at row 0. With no selection, the index is -1 and nothing moves.
            if(dgCustomers.SelectedIndex>0)
            {
                dgCustomers.SelectedIndex--;
            }
            if (dgCustomers.SelectedItem != null) dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // With no selection, the index -1 is below Count - 1 whenever the grid has rows, so
            // the first press selects row 0.
            if (dgCustomers.SelectedIndex < dgCustomers.Items.Count - 1)
            {
                dgCustomers.SelectedIndex++;
            }
            if (dgCustomers.SelectedItem != null) dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
        }



        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Customer source = dgCustomers.SelectedItem as Customer;

                if (source != null)
                {
                    // DialogResult is set only when a row is selected, so closing with no
                    // selection gives the caller no true result.
                    selectedCustomer = source;

                    this.DialogResult = true;
                }
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : btnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string Text = ((TextBox)sender).Text;


            // Opens the on-screen keyboard modally, seeded with the box's current text. Whatever
            // text it holds when closed replaces the box's text.
            PopupKeyboardWindow keyboardWindow = new PopupKeyboardWindow();
            keyboardWindow.pos = pos;
            keyboardWindow.inputText = Text;
            keyboardWindow.ShowDialog();
            ((TextBox)sender).Text = keyboardWindow.inputText;
            // Moves keyboard focus off the text box onto btnClose. btnClose is made focusable
            // first because Focus only succeeds on a focusable element.
            btnClose.Focusable = true;
            btnClose.Focus();

        }

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Lower-cases the keyword and strips phone punctuation, so "(555) 123-4567"
                // becomes "5551234567" and matches a mobile stored as digits.
                String searchData = txtBoxKeyword.Text.ToLower();
                searchData = searchData.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");

                filteredCustomerList.Clear();

                if (!String.IsNullOrEmpty(searchData))
                {
                    // Scans pos.customerList, and each customer is added at most once because
                    // every match continues to the next customer. The keyword goes to
                    // Regex.IsMatch unescaped, so characters such as "*" or "[" act as pattern
                    // syntax. Only id, first name, last name and mobile are checked.
                    foreach (Customer c in pos.customerList)
                    {
                        if (Regex.IsMatch(c.Customer_id.ToString(), searchData, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                            continue;
                        }

                        if (!String.IsNullOrEmpty(c.Customer_first_name) && Regex.IsMatch(c.Customer_first_name, searchData, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                            continue;
                        }

                        if (!String.IsNullOrEmpty(c.Customer_last_name) && Regex.IsMatch(c.Customer_last_name, searchData, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(c);
                            continue;
                        }

                        if (!String.IsNullOrEmpty(c.Customer_mobile) && Regex.IsMatch(c.Customer_mobile, searchData, RegexOptions.IgnoreCase))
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

                // Needed because reassigning the same List instance leaves ItemsSource unchanged,
                // and a List raises no change notifications.
                dgCustomers.Items.Refresh();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

         
        }

        private void btnViewAllCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Restores the unfiltered rows but leaves the keyword text as it is.
                dgCustomers.ItemsSource = customerList;
                dgCustomers.Items.Refresh();
                selectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnViewMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Customer source = dgCustomers.SelectedItem as Customer;
                if (source != null)
                {
                    // Customer_id 0 is the walk-in entry and is refused with a message before any
                    // memo window opens.
                    if (source.Customer_id == 0)
                    {
                        MyMessageBox.Show("\"Walk-in\" customers cannot be selected. Please choose another customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    selectedCustomer = source;

                }
                else
                {
                    return;
                }

                if (dgCustomers.SelectedItem == null)
                {
                    return;
                }

                // Opens the memo list modally for the selected customer; this window stays open
                // afterwards.
                CustomerMemoListWindow customerMemoWnd = new CustomerMemoListWindow();
                customerMemoWnd.pos = pos;
                customerMemoWnd.selectedCustomer = selectedCustomer;
                customerMemoWnd.ShowDialog();


            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnViewMemo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Key.Next below is WPF's PageDown key, so the grid pages down as if the key were
                // pressed. Focus and a current cell are set first so the grid receives the key and
                // has a row to page from.
                dgCustomers.Focus();
                // With no selected row SelectedCells is empty, so index 0 throws and the catch
                // shows the message.
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                // Firing KeyDown event of DataGrid
                InputManager.Current.ProcessInput(new KeyEventArgs(
                                                      Keyboard.PrimaryDevice,
                                                      Keyboard.PrimaryDevice.ActiveSource,
                                                      0,
                                                      Key.Next)
                { RoutedEvent = Keyboard.KeyDownEvent });

                e.Handled = true;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same steps as paging down, but with Key.Prior, the PageUp key.
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                // Firing KeyDown event of DataGrid
                InputManager.Current.ProcessInput(new KeyEventArgs(
                                                      Keyboard.PrimaryDevice,
                                                      Keyboard.PrimaryDevice.ActiveSource,
                                                      0,
                                                      Key.Prior)
                { RoutedEvent = Keyboard.KeyDownEvent });

                e.Handled = true;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        //functions
        private void selectFirstCell()
        {
            // Selects row 0 and makes it the current cell with keyboard focus, so the arrow and
            // page buttons have a starting point. Nothing happens on an empty grid.
            if (dgCustomers.Items.Count > 0)
            {
                dgCustomers.SelectedIndex = 0;
                dgCustomers.Focusable = true;
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
            }
        }

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            // Runs the popup keyboard for the keyword box, as if the box had been focused.
            this.ExcuteFocused(this.txtBoxKeyword, e);
        }

        private void txtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Removes "?", ";" and spaces as they are typed. Assigning the stripped text raises
            // TextChanged again, and that nested pass finds nothing left to strip.
            this.txtBoxKeyword.Text = this.txtBoxKeyword.Text.Replace("?", "").Replace(";", "").Replace(" ", "");

            // A keyword longer than four characters that starts with "." is taken as a phone
            // suffix, e.g. ".1234" or ".5551234".
            if (this.txtBoxKeyword.Text.Length > 4)
            {
                if (this.txtBoxKeyword.Text.Substring(0,1).ToString() == ".")
                {
                    FilterMembersWithPhone();
                    return;
                }
            }

            // Any other keyword is matched anywhere in id, names, mobile, card or birth month.
            this.FilterMembers();
        }

        /// <summary>
        /// Builds filteredCustomerList from pos.customerList, taking each customer once at the
        /// first field that contains the keyword. It then selects row 0 of whatever the grid shows.
        /// </summary>
        private void FilterMembers()
        {
            try
            {
                String searchData = txtBoxKeyword.Text.ToLower();
                // Strips phone punctuation before escaping. Because "." is removed, a "."-prefixed
                // keyword too short for the phone filter is searched here as plain digits, e.g.
                // ".12" becomes "12".
                searchData = Regex.Escape(searchData.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", ""));

                filteredCustomerList.Clear();

                if (!String.IsNullOrEmpty(searchData))
                {
                    foreach (Customer c in pos.customerList)
                    {
                        if (!String.IsNullOrEmpty(c.Customer_id.ToString()))
                        {
                            // The keyword is escaped, so characters such as "[" or "*" are
                            // matched as plain text.
                            if (Regex.IsMatch(c.Customer_id.ToString(), searchData, RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        if (! String.IsNullOrEmpty(c.Customer_first_name))
                        {
                            if (Regex.IsMatch(c.Customer_first_name, searchData, RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        if (! String.IsNullOrEmpty(c.Customer_last_name))
                        {
                            if (Regex.IsMatch(c.Customer_last_name, searchData, RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        if (!String.IsNullOrEmpty(c.Customer_mobile))
                        {
                            if (Regex.IsMatch(c.Customer_mobile, searchData, RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        if (!String.IsNullOrEmpty(c.Customer_reward_card_id))
                        {
                            if (Regex.IsMatch(c.Customer_reward_card_id, searchData, RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(c);
                                continue;
                            }
                        }

                        // Matches the abbreviated month name of Customer_dob in the current
                        // culture, e.g. "mar" finds March birthdays. Short keywords can also hit
                        // here: "a" is contained in "MAR", "MAY" and "JAN".
                        if (Regex.IsMatch(string.Format("{0:MMM}", c.Customer_dob).ToUpper(), searchData.ToUpper(), RegexOptions.IgnoreCase))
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

                dgCustomers.Items.Refresh();

                // Puts the selection on the first result so the arrow and page buttons start from
                // it.
                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Matches the digits after the leading "." against the tail of 10-character mobiles: 4
        /// digits against the last 4, 7 digits against the last 7. E.g. ".1234" finds "5551231234"
        /// because Substring(6) is "1234". A 5- or 6-digit suffix adds nobody, so the grid shows an
        /// empty list, and mobiles of any other length never match.
        /// </summary>
        private void FilterMembersWithPhone()
        {
            try
            {
                String searchData = txtBoxKeyword.Text.Substring(1);

                filteredCustomerList.Clear();

                if (!String.IsNullOrEmpty(searchData))
                {
                    foreach (Customer c in pos.customerList)
                    {
                        if (!String.IsNullOrEmpty(c.Customer_mobile))
                        {
                            if (searchData.Length == 4)
                            {
                                if (!String.IsNullOrEmpty(c.Customer_mobile.ToString()) && c.Customer_mobile.ToString().Length == 10)
                                {
                                    if (Regex.IsMatch(c.Customer_mobile.ToString().Substring(6), Regex.Escape(searchData), RegexOptions.IgnoreCase))
                                    {
                                        filteredCustomerList.Add(c);
                                    }
                                }
                            }
                            else if (searchData.Length == 7)
                            {
                                if (!String.IsNullOrEmpty(c.Customer_mobile.ToString()) && c.Customer_mobile.ToString().Length == 10)
                                {
                                    if (Regex.IsMatch(c.Customer_mobile.ToString().Substring(3), Regex.Escape(searchData), RegexOptions.IgnoreCase))
                                    {
                                        filteredCustomerList.Add(c);
                                    }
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

                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnCondition_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
