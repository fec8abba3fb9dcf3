/*
 * Shows the POS's caller-ID list full screen, newest call first, and lets staff narrow it by a
 * keyword matched against caller name or phone number and by an optional start and end date, typed
 * in or picked from a calendar. Text fields open an on-screen keyboard dialog, and arrow buttons
 * send simulated key presses to the grid for touch navigation. A search fills a private list that
 * replaces the grid's source, while "view all" rebinds the shared list held by the Pos. Selecting
 * a call strips punctuation from its number and looks it up among the Pos customers. It then
 * either closes the dialog with that customer or offers to register a new one, and the opener
 * reads selectedCallerID and selectedCustomer after a true DialogResult.
 */
namespace Salon
{
    using SalonDB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for CallerIDWindow.xaml
    /// </summary>
    public partial class CallerIDWindow : Window
    {
        #region Member Variables

        /// <summary>
        /// Reused by every search: it is cleared first, then refilled, and bound as the grid's
        /// source when any filter field is filled in.
        /// </summary>
        private readonly List<CallerID> filteredCallerIDList = new List<CallerID>();
        public Pos pos;
        /// <summary>
        /// Set only when the call's number matches an existing customer; it stays unset when a new
        /// customer is registered instead.
        /// </summary>
        public CallerID selectedCallerID;
        public Customer selectedCustomer;
        /// <summary>
        /// Kept between searches and overwritten only when the start box is non-empty; the time is
        /// reset to midnight of the chosen day.
        /// </summary>
        private DateTime startDate;
        /// <summary>
        /// Set to 23:59:59 of the chosen day so that the whole end day falls inside the range.
        /// </summary>
        private DateTime endDate;

        #endregion Member Variables

        #region Constructor, Event handler

        /// <summary>
        /// The Pos supplies the caller-ID and customer lists, and it is passed on to the keyboard
        /// and customer-add dialogs.
        /// </summary>
        public CallerIDWindow(Pos pos)
        {
            this.InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
            this.BtnSelect.Visibility = Visibility.Visible;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void ContentRendered_Event(object sender, EventArgs e)
        {
            // Bound before sorting because SortOrderListDescending checks the grid's item count
            // and does nothing while it is zero.
            this.dgCallerIDs.ItemsSource = this.pos.callerIDList;
            this.SortOrderListDescending();
            this.SelectFirstRow();
        }

        #endregion Constructor, Event handler

        #region onscreen keyboard, Calendar

        /// <summary>
        /// Replaces the text box's content with whatever the on-screen keyboard dialog returns,
        /// then moves focus away from the box to the close button.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string objName = ((TextBox)sender).Name;
            string txtBoxText = ((TextBox)sender).Text;

            ////Opens onscreen keyboard
            var keyPopUp = new PopupKeyboardWindow()
            {
                pos = this.pos,
                threadMSR = false,
                inputText = txtBoxText,
            };
            keyPopUp.ShowDialog();

            ((TextBox)sender).Text = keyPopUp.inputText;
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        /// <summary>
        /// Does the same keyboard round trip for a Telerik date-time picker, editing its
        /// DateTimeText; threadMSR is true here, unlike the text-box version.
        /// </summary>
        private void TelerikExcuteDateFocused(object sender, RoutedEventArgs e)
        {
            string objName = ((Telerik.Windows.Controls.RadDateTimePicker)sender).Name;
            string txtBoxText = ((Telerik.Windows.Controls.RadDateTimePicker)sender).DateTimeText;

            ////Opens onscreen keyboard
            var keyPopUp = new PopupKeyboardWindow()
            {
                pos = this.pos,
                threadMSR = true,
                inputText = txtBoxText,
            };
            keyPopUp.ShowDialog();

            ((Telerik.Windows.Controls.RadDateTimePicker)sender).DateTimeText = keyPopUp.inputText;
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        /// <summary>
        /// Opens the calendar in month view, seeded with the box's current date if there is one,
        /// and writes the picked date back as a short date string only when the dialog returns
        /// true.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            string txtBoxText = ((TextBox)sender).Text;

            ////Opens Calendar
            var detailCalendarPopUp = new CalendarWindow()
            {
                DispalyMode = CalendarMode.Month
            };

            if (!string.IsNullOrEmpty(txtBoxText))
            {
                // Text that is not a date leaves the calendar's own default date.
                DateTime parsedDate;
                if (DateTime.TryParse(txtBoxText, out parsedDate))
                {
                    detailCalendarPopUp.selectedDate = parsedDate;
                }
            }

            // ShowDialog blocks until the calendar closes, so returnDate is already set when the
            // check below runs.
            detailCalendarPopUp.ShowDialog();

            if (detailCalendarPopUp.DialogResult == true)
            {
                if (detailCalendarPopUp.returnDate != null)
                {
                    ((TextBox)sender).Text = detailCalendarPopUp.returnDate.ToShortDateString();
                }
            }
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        #endregion onscreen keyboard, Calendar

        #region Arrow button of listview

        /// <summary>
        /// Sends an Up key press through the input manager, so the focused element moves its
        /// selection as if the hardware key had been pressed; marking the click handled stops it
        /// from bubbling further.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            var key = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
            InputManager.Current.ProcessInput(key);
            e.Handled = true;
        }

        /// <summary>
        /// Down counterpart of btnArrowUp_Click.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            var key = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
            InputManager.Current.ProcessInput(key);
            e.Handled = true;
        }

        /// <summary>
        /// Keyboard input goes to the focused element, so the grid needs focus and a current cell
        /// before the simulated Page Down (Key.Next) is sent. SelectedCells[0] throws when nothing
        /// is selected, and that ends in the error message box.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                this.dgCallerIDs.Focus();
                this.dgCallerIDs.CurrentCell = this.dgCallerIDs.SelectedCells[0];
                var key = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };
                InputManager.Current.ProcessInput(key);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Page Up (Key.Prior) counterpart of btnArrowPageDown_Click, with the same focus and
        /// current-cell setup.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                this.dgCallerIDs.Focus();
                this.dgCallerIDs.CurrentCell = this.dgCallerIDs.SelectedCells[0];
                var key = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };
                InputManager.Current.ProcessInput(key);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion Arrow button of listview

        #region Search CallerIDs result

        /// <summary>
        /// Rebuilds the filtered list from the Pos list depending on which of keyword, start date
        /// and end date are filled in, then binds either that list or the full list and selects the
        /// first row.
        /// </summary>
        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            string txtSearch = Regex.Escape(this.txtBoxKeyword.Text.ToLower());
            txtSearch.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");

            this.filteredCallerIDList.Clear();

            if (!string.IsNullOrEmpty(this.TxtBoxStartDate.Text))
            {
                try
                {
                    // Convert.ToDateTime throws on text it cannot parse; the catch shows a message
                    // and returns before any filtering happens.
                    this.startDate = Convert.ToDateTime(this.TxtBoxStartDate.Text);
                    // The time of day is dropped, so the range starts at the beginning of the
                    // typed day.
                    this.startDate = new DateTime(this.startDate.Year, this.startDate.Month, this.startDate.Day, 00, 00, 00);
                }
                catch (Exception)
                {
                    MessageBox.Show("Please, enter correct start date.", "Error : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            if (!string.IsNullOrEmpty(this.TxtBoxEndDate.Text))
            {
                try
                {
                    this.endDate = Convert.ToDateTime(this.TxtBoxEndDate.Text);
                    this.endDate = new DateTime(this.endDate.Year, this.endDate.Month, this.endDate.Day, 23, 59, 59);
                }
                catch (Exception)
                {
                    MessageBox.Show("Please, enter correct end date.", "Error : btnSearchKeywork_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            // When all three fields are empty, the full Pos list is shown instead of an empty
            // filter result.
            if (!string.IsNullOrEmpty(txtSearch) || (!string.IsNullOrEmpty(this.TxtBoxStartDate.Text)) || (!string.IsNullOrEmpty(this.TxtBoxEndDate.Text)))
            {
                foreach (CallerID selectCallerID in this.pos.callerIDList)
                {
                    ////search name
                    if (!string.IsNullOrEmpty(txtSearch) && string.IsNullOrEmpty(this.TxtBoxStartDate.Text) && string.IsNullOrEmpty(this.TxtBoxEndDate.Text))
                    {
                        // Keyword-only case: the keyword is matched literally and
                        // case-insensitively, so "55" matches any name or phone number that
                        // contains 55 anywhere.
                        if (Regex.IsMatch(selectCallerID.Name.ToString(), txtSearch, RegexOptions.IgnoreCase)
                            || Regex.IsMatch(selectCallerID.PhoneNum, txtSearch, RegexOptions.IgnoreCase))
                        {
                            this.filteredCallerIDList.Add(selectCallerID);
                        }
                    }
                    ////search startdate <date
                    else if (!string.IsNullOrEmpty(txtSearch) && !string.IsNullOrEmpty(this.TxtBoxStartDate.Text) && string.IsNullOrEmpty(this.TxtBoxEndDate.Text))
                    {
                        // Keyword plus start date: the same keyword test, and AddedDate must be
                        // strictly later than startDate.
                        if ((Regex.IsMatch(selectCallerID.Name.ToString(), txtSearch, RegexOptions.IgnoreCase)
                            || Regex.IsMatch(selectCallerID.PhoneNum, txtSearch, RegexOptions.IgnoreCase))
                            && (selectCallerID.AddedDate > this.startDate))
                        {
                            this.filteredCallerIDList.Add(selectCallerID);
                        }
                    }
                    ////search date< enddate
                    else if (!string.IsNullOrEmpty(txtSearch) && string.IsNullOrEmpty(this.TxtBoxStartDate.Text) && !string.IsNullOrEmpty(this.TxtBoxEndDate.Text))
                    {
                        // Keyword plus end date: the same keyword test, and AddedDate must be
                        // strictly earlier than endDate.
                        if ((Regex.IsMatch(selectCallerID.Name.ToString(), txtSearch, RegexOptions.IgnoreCase)
                            || Regex.IsMatch(selectCallerID.PhoneNum, txtSearch, RegexOptions.IgnoreCase))
                            && (selectCallerID.AddedDate < this.endDate))
                        {
                            this.filteredCallerIDList.Add(selectCallerID);
                        }
                    }
                    ////search date : startdate < date < enddate
                    else if (string.IsNullOrEmpty(txtSearch) && (!string.IsNullOrEmpty(this.TxtBoxStartDate.Text) || !string.IsNullOrEmpty(this.TxtBoxEndDate.Text)))
                    {
                        // Date-only case: both bounds are strict, so with the start normalized to
                        // 00:00:00 and the end to 23:59:59, calls on either boundary day are kept
                        // unless they fall exactly on those instants. A bound whose box is empty
                        // is not applied.
                        if ((string.IsNullOrEmpty(this.TxtBoxStartDate.Text) || selectCallerID.AddedDate > this.startDate) && (string.IsNullOrEmpty(this.TxtBoxEndDate.Text) || selectCallerID.AddedDate < this.endDate))
                        {
                            this.filteredCallerIDList.Add(selectCallerID);
                        }
                    }
                    ////search name : startdate < date < enddate
                    else if (!string.IsNullOrEmpty(txtSearch) && !string.IsNullOrEmpty(this.TxtBoxStartDate.Text) && !string.IsNullOrEmpty(this.TxtBoxEndDate.Text))
                    {
                        // Keyword plus both dates: the same keyword test as above, followed by the
                        // same strict range test.
                        if ((Regex.IsMatch(selectCallerID.Name.ToString(), txtSearch, RegexOptions.IgnoreCase) || Regex.IsMatch(selectCallerID.PhoneNum, txtSearch, RegexOptions.IgnoreCase)))
                        {
                            if ((selectCallerID.AddedDate > this.startDate) && (selectCallerID.AddedDate < this.endDate))
                            {
                                this.filteredCallerIDList.Add(selectCallerID);
                            }
                        }
                    }
                }
                // The grid now shows the private filtered list; the Pos list itself is neither
                // reordered nor trimmed.
                this.dgCallerIDs.ItemsSource = this.filteredCallerIDList;
            }
            else
            {
                this.dgCallerIDs.ItemsSource = this.pos.callerIDList;
            }

            // The refresh is needed because a plain List raises no change notifications, so
            // changing its contents or rebinding the same instance does not update the grid.
            this.dgCallerIDs.Items.Refresh();
            this.SelectFirstRow();
        }

        #endregion Search CallerIDs result

        #region View all Customers, Select a customer, Refresh

        /// <summary>
        /// Selects the item at index Count - 2, gives the grid focus and scrolls that item into
        /// view.
        /// </summary>
        private void SelectLastRow()
        {
            if (this.dgCallerIDs.Items.Count > 0)
            {
                this.dgCallerIDs.SelectedIndex = this.dgCallerIDs.Items.Count - 2;
                this.dgCallerIDs.Focusable = true;
                this.dgCallerIDs.Focus();
                this.dgCallerIDs.ScrollIntoView(this.dgCallerIDs.SelectedItem);
            }
        }

        private void SelectFirstRow()
        {
            if (this.dgCallerIDs.Items.Count > 0)
            {
                this.dgCallerIDs.SelectedIndex = 0;
                this.dgCallerIDs.Focusable = true;
                this.dgCallerIDs.Focus();
            }
        }

        /// <summary>
        /// Like SelectFirstRow, but it also sets the current cell, which is where keyboard
        /// navigation in the grid starts.
        /// </summary>
        private void SelectFirstCell()
        {
            if (this.dgCallerIDs.Items.Count > 0)
            {
                this.dgCallerIDs.SelectedIndex = 0;
                this.dgCallerIDs.Focusable = true;
                this.dgCallerIDs.Focus();
                this.dgCallerIDs.CurrentCell = this.dgCallerIDs.SelectedCells[0];
            }
        }

        /// <summary>
        /// Replaces the Pos list with a new list sorted by AddedDate, newest first, so later binds
        /// to pos.callerIDList keep that order; it does nothing while the grid is empty.
        /// </summary>
        private void SortOrderListDescending()
        {
            if (this.dgCallerIDs.Items.Count > 0)
            {
                this.pos.callerIDList = this.pos.callerIDList.OrderByDescending(x => x.AddedDate).ToList();
                this.dgCallerIDs.ItemsSource = this.pos.callerIDList;
                this.dgCallerIDs.Items.Refresh();
            }
        }

        /// <summary>
        /// Shows the whole Pos list again without clearing the search boxes.
        /// </summary>
        private void btnViewAllCallerID_Click(object sender, RoutedEventArgs e)
        {
            this.dgCallerIDs.ItemsSource = this.pos.callerIDList;
            this.dgCallerIDs.Items.Refresh();
            this.SelectFirstRow();
        }

        /// <summary>
        /// Only empties the search boxes; the grid keeps its current contents until the next search
        /// or view-all.
        /// </summary>
        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtBoxKeyword.Text = string.Empty;
            this.TxtBoxStartDate.Text = string.Empty;
            this.TxtBoxEndDate.Text = string.Empty;
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerID foundCallerID = (CallerID)this.dgCallerIDs.SelectedItem;

                if (foundCallerID == null)
                {
                    MessageBox.Show("No selected call.", "Information : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                string foundPhoneNum = foundCallerID.PhoneNum;
                // Dashes and parentheses are removed, so "(555) 123-4567" becomes "555 1234567";
                // spaces remain, and the comparison below needs an exact string match.
                foundPhoneNum = foundPhoneNum.Replace("-", "").Replace("(", "").Replace(")", "");

                // List.Find returns the first customer whose phone or mobile equals the stripped
                // number, or null if none does.
                Customer foundCustomer = this.pos.customerList.Find(x => x.Customer_phone == foundPhoneNum || x.Customer_mobile == foundPhoneNum);

                if (foundCustomer != null)
                {
                    this.selectedCallerID = foundCallerID;
                    this.selectedCustomer = foundCustomer;
                    // Setting DialogResult closes the window and makes the opener's ShowDialog
                    // return true.
                    this.DialogResult = true;
                    return;
                }
                else
                {
                    if (MyMessageBox.Show("Unknown Caller.\nWould you like to register this customer?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The stripped number is passed to the registration dialog; on success the
                        // new customer is returned, but selectedCallerID stays unset.
                        var addWindow = new CustomerAddWindow(foundPhoneNum);
                        addWindow.pos = this.pos;
                        addWindow.ShowDialog();

                        if (addWindow.DialogResult == true)
                        {
                            if (addWindow.addedCustomer != null)
                            {
                                this.selectedCustomer = addWindow.addedCustomer;
                                // If registration is cancelled or returns no customer, this window
                                // stays open.
                                this.DialogResult = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one raised from the registration dialog, is shown in a
                // message box and not rethrown.
                MessageBox.Show(ex.Message, "Error : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion View all Customers, Select a customer, Refresh

    }
}
