/*
 * Lists the caller IDs in pos.callerIDList in a grid, newest first, and lets the user narrow them
 * by a keyword and a date range. Picking a row returns the matching customer. Text boxes open a
 * popup keyboard or a calendar dialog for touch entry, and the arrow buttons send synthetic key
 * presses to move through the grid. A search refills filteredCallerIDList and binds the grid to
 * it; view-all and empty searches bind the grid to the full list on Pos. A successful pick leaves
 * the result in selectedCustomer, plus selectedCallerID for a known caller, and sets DialogResult
 * to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SalonDB;
using Telerik.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// Interaction logic for CallerIDWindow.xaml
    /// </summary>
    public partial class CallerIDWindow : Window
    {
        public Pos pos;
        public CallerID selectedCallerID;
        public Customer selectedCustomer;
        /// <summary>
        /// Reused across searches: it is cleared and refilled in place, so the grid needs
        /// Items.Refresh after each refill because a plain List sends no change notices.
        /// </summary>
        private List<CallerID> filteredCallerIDList = new List<CallerID>();
        /// <summary>
        /// Hold the last parsed date bounds; each is read only while its matching text box is
        /// non-empty, so values left from an earlier search are not applied.
        /// </summary>
        private DateTime startDate, endDate;
        public CallerIDWindow(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
            this.BtnSelect.Visibility = Visibility.Visible;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e){

            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e){

        }

        private void ContentRendered_Event(object sender, EventArgs e){

            // Binding must come first, because SortOrderListDescending does nothing while the grid
            // has no items.
            this.dgCallerIDs.ItemsSource = pos.callerIDList;
            SortOrderListDescending();
            SelectFirstRow();
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e){
            string strTxtBoxName = ((System.Windows.Controls.TextBox)(sender)).Name;
            string currentText = ((System.Windows.Controls.TextBox)(sender)).Text;

            // The popup gets a copy of the box text, and its inputText is written back after the
            // modal dialog closes, replacing the box text even when nothing was changed.
            PopupKeyboardWindow popupKeypadWindow = new PopupKeyboardWindow();
            popupKeypadWindow.pos = pos;
            popupKeypadWindow.threadMSR = false;
            popupKeypadWindow.inputText = currentText;
            popupKeypadWindow.ShowDialog();
            ((System.Windows.Controls.TextBox)(sender)).Text = popupKeypadWindow.inputText;
            // After editing, focus moves off the text box that raised this handler and onto the
            // close button.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void TelerikExcuteDateFocused(object sender, RoutedEventArgs e)
        {
            string strTxtBoxName = ((RadDateTimePicker)(sender)).Name;
            string currentText = ((RadDateTimePicker)(sender)).DateTimeText;

            // Same flow as ExcuteFocused, but for a date-time picker, reading and writing its
            // DateTimeText.
            PopupKeyboardWindow popupKeypadWindow = new PopupKeyboardWindow();
            popupKeypadWindow.pos = pos;
            popupKeypadWindow.threadMSR = true;
            popupKeypadWindow.inputText = currentText;
            popupKeypadWindow.ShowDialog();
            ((RadDateTimePicker)(sender)).DateTimeText = popupKeypadWindow.inputText;
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            string currentText = ((TextBox)(sender)).Text;
            CalendarWindow calendar = new CalendarWindow();
            calendar.DispalyMode = CalendarMode.Month;
            if (!string.IsNullOrEmpty(currentText))
            {
                // Text that is not a date, for example text typed by hand, leaves the calendar's
                // own default date.
                DateTime parsedDate;
                if (DateTime.TryParse(currentText, out parsedDate))
                {
                    calendar.selectedDate = parsedDate;
                }
            }
            calendar.ShowDialog();
            // Cancelling leaves the box text unchanged; a picked date is written in the current
            // culture's short date form, which the search later reads back with
            // Convert.ToDateTime.
            if (calendar.DialogResult == true)
            {
                DateTime selectedTime = calendar.returnDate;
                ((TextBox)(sender)).Text = calendar.returnDate.ToShortDateString();
            }
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        #region Arrow button events
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // Sends a synthetic Up key-down to whichever element has keyboard focus, as if a key
            // had been pressed; Handled stops the click from routing further.
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                this.dgCallerIDs.Focus();
                // Page Down moves from the current cell, so the current cell is set to the first
                // selected cell; with no selection, SelectedCells[0] throws and the catch shows
                // the exception message.
                this.dgCallerIDs.CurrentCell = this.dgCallerIDs.SelectedCells[0];
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent });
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
                e.Handled = true;
                this.dgCallerIDs.Focus();
                this.dgCallerIDs.CurrentCell = this.dgCallerIDs.SelectedCells[0];
                // Same steps as page down, using Key.Prior, the Page Up key.
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent });
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            var phoneNumber = txtBoxKeyword.Text.ToLower();
            phoneNumber.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");
            // Escaping makes the keyword match as literal text, so input such as "(555" is not
            // read as a broken pattern, and each IsMatch below acts as a case-insensitive
            // substring test.
            phoneNumber = System.Text.RegularExpressions.Regex.Escape(phoneNumber);
            filteredCallerIDList.Clear();

            #region start date
            if (!string.IsNullOrEmpty(TxtBoxStartDate.Text))
            {
                try
                {
                    startDate = System.Convert.ToDateTime(TxtBoxStartDate.Text);
                    // Truncated to midnight so the bound starts at the beginning of the entered
                    // day; for example, 14:30 on a given day becomes 00:00 on that day.
                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
                }
                catch (Exception)
                {
                    // Any text that Convert.ToDateTime rejects stops the search here, before any
                    // filtering.
                    MessageBox.Show("Please, enter correct start date.", "Error : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            #endregion start date

            #region end date
            if (!string.IsNullOrEmpty(TxtBoxEndDate.Text))
            {
                try
                {
                    endDate = System.Convert.ToDateTime(TxtBoxEndDate.Text);
                    // Extended to 23:59:59 so the end day counts; with the strict < comparisons
                    // below, a record must be earlier than 23:59:59 on that day.
                    endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

                }
                catch (Exception)
                {
                    MessageBox.Show("Please, enter correct end date.", "Error : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            #endregion end date

            #region phonenum & date filter
            // With no keyword and both date boxes empty, the full list is shown instead of an
            // empty filter result.
            if (!string.IsNullOrEmpty(phoneNumber) || !string.IsNullOrEmpty(TxtBoxStartDate.Text) || !string.IsNullOrEmpty(TxtBoxEndDate.Text))
            {
                // Each record passes through exactly one branch, chosen by which of keyword, start
                // and end are filled; together the branches cover all seven non-empty
                // combinations.
                foreach (CallerID callerID in pos.callerIDList)
                {
                    //number filter
                    if (!string.IsNullOrEmpty(phoneNumber) && string.IsNullOrEmpty(TxtBoxStartDate.Text) && string.IsNullOrEmpty(TxtBoxEndDate.Text))
                    {
                        // For the keyword "555", a PhoneNum of "(555) 123-4567" matches, and so
                        // does any Name containing "555".
                        if (System.Text.RegularExpressions.Regex.IsMatch(callerID.Name.ToString(), phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase) || System.Text.RegularExpressions.Regex.IsMatch(callerID.PhoneNum, phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            filteredCallerIDList.Add(callerID);
                        }
                    }
                    //number and start date filter
                    else if (!string.IsNullOrEmpty(phoneNumber) && !string.IsNullOrEmpty(TxtBoxStartDate.Text) && string.IsNullOrEmpty(TxtBoxEndDate.Text))
                    {
                        // The start bound is strict: AddedDate must be later than midnight of the
                        // start day.
                        if ((System.Text.RegularExpressions.Regex.IsMatch(callerID.Name.ToString(), phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase) || System.Text.RegularExpressions.Regex.IsMatch(callerID.PhoneNum, phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase)) && callerID.AddedDate > startDate)
                        {
                            filteredCallerIDList.Add(callerID);
                        }
                    }
                    //number and end date filter
                    else if (!string.IsNullOrEmpty(phoneNumber) && string.IsNullOrEmpty(TxtBoxStartDate.Text) && !string.IsNullOrEmpty(TxtBoxEndDate.Text))
                    {
                        if ((System.Text.RegularExpressions.Regex.IsMatch(callerID.Name.ToString(), phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase) || System.Text.RegularExpressions.Regex.IsMatch(callerID.PhoneNum, phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase)) && callerID.AddedDate < endDate)
                        {
                            filteredCallerIDList.Add(callerID);
                        }
                    }
                    //start date and end date filter
                    else if (string.IsNullOrEmpty(phoneNumber) && !string.IsNullOrEmpty(TxtBoxStartDate.Text) && !string.IsNullOrEmpty(TxtBoxEndDate.Text))
                    {
                        if (callerID.AddedDate > startDate && callerID.AddedDate < endDate)
                        {
                            filteredCallerIDList.Add(callerID);
                        }
                    }

                    //start date only or end date only filter
                    else if (string.IsNullOrEmpty(phoneNumber) && (string.IsNullOrEmpty(TxtBoxStartDate.Text) || string.IsNullOrEmpty(TxtBoxEndDate.Text)))
                    {
                        // Each date test is skipped when its box is empty, so this one branch
                        // handles both start-only and end-only searches.
                        if ((string.IsNullOrEmpty(TxtBoxStartDate.Text) || callerID.AddedDate > startDate) && (string.IsNullOrEmpty(TxtBoxEndDate.Text) || callerID.AddedDate < endDate))
                        {
                            filteredCallerIDList.Add(callerID);
                        }
                    }
                    //number, start date and end date filter
                    else if (!string.IsNullOrEmpty(phoneNumber) && !string.IsNullOrEmpty(TxtBoxStartDate.Text) && !string.IsNullOrEmpty(TxtBoxEndDate.Text))
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(callerID.Name.ToString(), phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase) || System.Text.RegularExpressions.Regex.IsMatch(callerID.PhoneNum, phoneNumber, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            if (callerID.AddedDate > startDate && callerID.AddedDate < endDate)
                            {
                                filteredCallerIDList.Add(callerID);
                            }
                        }
                    }
                }

                this.dgCallerIDs.ItemsSource = filteredCallerIDList;
            }
            else
            {
                this.dgCallerIDs.ItemsSource = pos.callerIDList;
            }
            // The grid may be bound to the same list instance as before, so Refresh is what makes
            // it redraw the refilled rows.
            this.dgCallerIDs.Items.Refresh();
            // Selects and focuses the top row so the arrow and page buttons act on the new
            // results.
            SelectFirstRow();
            #endregion phonenum & date filter
        }

        /// <summary>
        /// Unlike SelectFirstRow, this scrolls the chosen row into view, since setting
        /// SelectedIndex alone does not scroll the grid.
        /// </summary>
        private void SelectLastRow()
        {
            if (dgCallerIDs.Items.Count > 0)
            {
                dgCallerIDs.SelectedIndex = dgCallerIDs.Items.Count - 2;
                dgCallerIDs.Focusable = true;
                dgCallerIDs.Focus();
                dgCallerIDs.ScrollIntoView(dgCallerIDs.SelectedItem);
            }
        }

        private void SelectFirstRow()
        {
            // An empty grid gets no selection or focus.
            if (dgCallerIDs.Items.Count > 0)
            {
                dgCallerIDs.SelectedIndex = 0;
                dgCallerIDs.Focusable = true;
                dgCallerIDs.Focus();
            }
        }

        /// <summary>
        /// Also sets CurrentCell so keyboard navigation starts from the first cell.
        /// </summary>
        private void SelectFirstCell()
        {
            if (dgCallerIDs.Items.Count > 0)
            {
                dgCallerIDs.SelectedIndex = 0;
                dgCallerIDs.Focusable = true;
                dgCallerIDs.Focus();
                dgCallerIDs.CurrentCell = dgCallerIDs.SelectedCells[0];
            }
        }

        private void SortOrderListDescending()
        {
            if (dgCallerIDs.Items.Count > 0)
            {
                // Replaces pos.callerIDList with a new sorted list on the shared Pos object, so
                // anything that later reads that field sees the newest calls first; records with
                // equal AddedDate keep their relative order.
                pos.callerIDList = pos.callerIDList.OrderByDescending(x => x.AddedDate).ToList();
                this.dgCallerIDs.ItemsSource = pos.callerIDList;
                this.dgCallerIDs.Items.Refresh();
            }
        }

        /// <summary>
        /// Shows the full list again without clearing the filter boxes, so a later search applies
        /// them again.
        /// </summary>
        private void btnViewAllCallerID_Click(object sender, RoutedEventArgs e)
        {
            this.dgCallerIDs.ItemsSource = pos.callerIDList;
            this.dgCallerIDs.Items.Refresh();
            SelectFirstRow();
        }

        /// <summary>
        /// Only empties the boxes; the grid keeps its current rows until a search or view-all binds
        /// it again.
        /// </summary>
        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            txtBoxKeyword.Text = String.Empty;
            TxtBoxStartDate.Text = String.Empty;
            TxtBoxEndDate.Text = String.Empty;
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerID gotCallerID = (CallerID)dgCallerIDs.SelectedItem;
                if (gotCallerID == null)
                {
                    MessageBox.Show("No selected call.", "Information : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                string foundPhoneNum = gotCallerID.PhoneNum;
                // Only dashes and parentheses are removed before an exact comparison, so
                // "(555)123-4567" becomes "5551234567", while "(555) 123-4567" becomes "555
                // 1234567" and keeps the space.
                foundPhoneNum = foundPhoneNum.Replace("-", "").Replace("(", "").Replace(")", "");
                // Find returns the first customer, in list order, whose phone or mobile equals the
                // cleaned number.
                Customer foundCustomer = pos.customerList.Find(x => x.Customer_phone == foundPhoneNum || x.Customer_mobile == foundPhoneNum);
                if (foundCustomer != null)
                {
                    this.selectedCallerID = gotCallerID;
                    this.selectedCustomer = foundCustomer;
                    // For a window shown with ShowDialog, setting DialogResult ends the dialog and
                    // returns true to the caller, with both results filled in.
                    this.DialogResult = true;
                }
                else
                {
                    if (MyMessageBox.Show("Unknown Caller.\nWould you like to register this customer?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The registration window is seeded with the cleaned number.
                        CustomerAddWindow window = new CustomerAddWindow(foundPhoneNum);
                        window.pos = pos;
                        window.ShowDialog();
                        // Declining or cancelling registration leaves this window open with no
                        // result set.
                        if (window.DialogResult == true && window.addedCustomer != null)
                        {
                            // For a newly registered customer only selectedCustomer is set;
                            // selectedCallerID keeps whatever value it had before, so callers
                            // should not rely on it on this path.
                            this.selectedCustomer = window.addedCustomer;
                            this.DialogResult = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception raised while selecting is shown in a message box, and the window
                // stays open.
                MessageBox.Show(ex.Message, "Error : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
