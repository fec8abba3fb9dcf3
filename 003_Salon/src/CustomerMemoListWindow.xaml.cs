/*
 * Shows one customer's memos in a grid, newest first, and lets staff add, open, delete and
 * date-filter them. The caller sets pos, selectedCustomer and selectedEmployee before showing the
 * window. Window_Loaded fills the header boxes and loads the notes into customerNoteList. Add,
 * open and delete store a note in customerNote and then call refreshDataGrid, which reloads the
 * list and reselects that note by id. Search copies the matching notes of the full list into
 * customerNoteListFiltered, and view-all binds the full list again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SalonDB;

namespace Salon
{
    public partial class CustomerMemoListWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// The note to reselect after a reload; refreshDataGrid does nothing while it is null.
        /// </summary>
        public CustomerNote customerNote;
        public Customer selectedCustomer;
        public Employee selectedEmployee;
        /// <summary>
        /// Full list sorted newest first; each load and reload replaces it with a new sorted list
        /// object.
        /// </summary>
        private List<CustomerNote> customerNoteList = new List<CustomerNote>();
        /// <summary>
        /// Reused by every search: it is cleared and refilled rather than replaced.
        /// </summary>
        private List<CustomerNote> customerNoteListFiltered = new List<CustomerNote>();
        /// <summary>
        /// Kept in sync by the date box TextChanged handlers and recomputed by btnSearch_Click.
        /// </summary>
        public DateTime dateFrom;
        public DateTime dateTo;

        public CustomerMemoListWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (selectedCustomer != null)
            {
                this.txtBoxCustomerId.Text = selectedCustomer.Customer_id.ToString();
                this.txtBoxCustomerName.Text = selectedCustomer.Customer_name;
                double mobileNumber;
                // A mobile value that parses as a number is shown in dashed form, so "5551234567"
                // becomes "555-123-4567"; any other text is shown unchanged.
                if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                    this.txtBoxCustomerPhone.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber)
                        ? string.Format("{0:###-###-####}", mobileNumber) : selectedCustomer.Customer_mobile;
                if (!string.IsNullOrEmpty(selectedCustomer.Customer_memo))
                    this.txtBoxCustomerMemo.Text = selectedCustomer.Customer_memo.ToString();
            }

            customerNote = new CustomerNote();
            // The note loader fills the list passed in for selectedCustomer, so the list must
            // exist before this call.
            customerNote.GetCustomerNoteInfo(customerNoteList, selectedCustomer);
            // OrderByDescending builds a new list, so the field is reassigned and the grid is
            // bound to the sorted copy.
            customerNoteList = customerNoteList.OrderByDescending(x => x.Created_date).ToList();
            dgView.ItemsSource = customerNoteList;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Stops at the first row; with no selection (index -1) nothing moves.
            if (dgView.SelectedIndex > 0)
                dgView.SelectedIndex--;
            if (dgView.SelectedItem != null) dgView.ScrollIntoView(dgView.SelectedItem);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // With no selection the index is -1, which is below Count - 1, so the first press
            // selects row 0.
            if (dgView.SelectedIndex < dgView.Items.Count - 1)
                dgView.SelectedIndex++;
            if (dgView.SelectedItem != null) dgView.ScrollIntoView(dgView.SelectedItem);
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerMemoWindow memoWindow = new CustomerMemoWindow();
                memoWindow.selectedCustomer = selectedCustomer;
                memoWindow.selectedEmployee = selectedEmployee;
                memoWindow.pos = this.pos;
                memoWindow.ShowDialog();
                // Taken even when the dialog is cancelled; the grid reloads only when DialogResult
                // is true.
                customerNote = memoWindow.customerNote;
                
                if (memoWindow.DialogResult == true)
                {
                    refreshDataGrid();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("You cannot add a memo.\n\n" + ex.Message,
                    "Error: btnAdd_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            if (dgView.SelectedItem == null)
                return;

            customerNote = dgView.SelectedItem as CustomerNote;
            if (customerNote != null)
            {
                CustomerMemoWindow customerMemoWindow = new CustomerMemoWindow()
                {
                    pos = this.pos,
                    selectedCustomer = this.selectedCustomer,
                    selectedEmployee = pos.employeeList.Find(x => x.Employee_id == customerNote.Employee_id),
                    customerNote = customerNote
                };

                customerMemoWindow.ShowDialog();
                if (customerMemoWindow.DialogResult == true)
                {
                    refreshDataGrid();
                }
            }
        }

        private void refreshDataGrid()
        {
            // Without a note to reselect, the grid is not reloaded at all.
            if (customerNote == null) return;
            CustomerNote _customerNote = new CustomerNote();
            customerNoteList.Clear();
            _customerNote.GetCustomerNoteInfo(customerNoteList, selectedCustomer);
            customerNoteList = customerNoteList.OrderByDescending(x => x.Created_date).ToList();
            // Binding the full list again also drops any date filter that was showing.
            dgView.ItemsSource = customerNoteList;
            dgView.Items.Refresh();
            // After a delete the id is no longer found, so the selection stays empty and the
            // method returns before scrolling.
            dgView.SelectedItem = customerNoteList.Find(x => x.Customer_note_id == customerNote.Customer_note_id);
            if (dgView.SelectedItem == null) return;
            dgView.ScrollIntoView(dgView.SelectedItem);
        }
        
        #region Event

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string strName = ((TextBox) sender).Name;
            string strValue = ((TextBox) sender).Text;

            // Opens the on-screen keyboard seeded with the box's current text, then writes the
            // returned text back.
            PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
            popupKeyboardWindow.pos = this.pos;

            popupKeyboardWindow.inputText = strValue;
            popupKeyboardWindow.ShowDialog();

            ((TextBox) sender).Text = popupKeyboardWindow.inputText;

            // Moves focus off the text box, so the box must gain focus again to reopen the
            // keyboard.
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }


        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    // Text that cannot be read as a date throws, which shows the message and ends
                    // the search.
                    dateFrom = Convert.ToDateTime(datePickerFrom.Text);
                }
                catch
                {
                    MyMessageBox.Show("Select the proper \"Start Date\".", MyMessageBox.STR_INFORMATION,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                try
                {
                    dateTo = Convert.ToDateTime(datePickerTo.Text);
                    // Extends the end date to the last second of that day, so "3/5" becomes 3/5
                    // 23:59:59.
                    dateTo = dateTo.AddHours(23);
                    dateTo = dateTo.AddMinutes(59);
                    dateTo = dateTo.AddSeconds(59);
                }
                catch
                {
                    MyMessageBox.Show("Select the proper \"End Date\".", MyMessageBox.STR_INFORMATION,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                // Convert.ToDateTime(null) is DateTime.MinValue, the value that stands for no
                // date.
                if (dateFrom == Convert.ToDateTime(null) && dateTo == Convert.ToDateTime(null))
                {
                    // 조회할 날짜 기간이 없는 경우
                    return;
                }

                // 기존 리스트 클리어
                customerNoteListFiltered.Clear();

                // Filters the full list, not whatever the grid currently shows, so searches do not
                // narrow each other.
                foreach (CustomerNote customerNote in customerNoteList)
                {
                    // Both bounds are strict: a note made exactly at midnight of the start date,
                    // or after 23:59:59 on the end date, is left out.
                    if (customerNote.Created_date > dateFrom && customerNote.Created_date < dateTo)
                    {
                        customerNoteListFiltered.Add(customerNote);
                    }
                }

                dgView.ItemsSource = customerNoteListFiltered;
                dgView.Items.Refresh();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Exception Error\n\n" + ex.Message, "btnSearch_Click", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Rebinds the list already in memory; nothing is read again.
        /// </summary>
        private void btnViewAllCustomer_Click(object sender, RoutedEventArgs e)
        {
            dgView.ItemsSource = customerNoteList;
            dgView.Items.Refresh();
        }

        private void datePickerFrom_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Converts the same way as the search, so the field follows each edit of the start
            // box.
            dateFrom = Convert.ToDateTime(datePickerFrom.Text);
        }

        private void datePickerTo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Applies the same end-of-day extension as btnSearch_Click.
            dateTo = Convert.ToDateTime(datePickerTo.Text);
            dateTo = dateTo.AddHours(23);
            dateTo = dateTo.AddMinutes(59);
            dateTo = dateTo.AddSeconds(59);
        }

        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            string strValue = ((TextBox) sender).Text;

            CalendarWindow pop = new CalendarWindow();
            pop.DispalyMode = CalendarMode.Month;
            if (!string.IsNullOrEmpty(strValue))
            {
                // Preselects the date already in the box; an empty box opens the calendar without
                // a preset date.
                pop.selectedDate = DateTime.Parse(strValue);
            }

            pop.ShowDialog();

            if (pop.DialogResult == true)
            {
                DateTime returnDate = pop.returnDate;
                ((TextBox) sender).Text = pop.returnDate.ToShortDateString();
            }

            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (dgView.SelectedItem == null)
                return;

            // Only an explicit Yes goes on to delete.
            if (MyMessageBox.Show("Do you want to delete a selected memo?", MyMessageBox.STR_QUESTION,
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // Storing the deleted note keeps customerNote non-null, so refreshDataGrid
                // reloads; the note is then gone and no row is selected.
                customerNote = dgView.SelectedItem as CustomerNote;
                customerNote.deleteCustomerNoteToDB();
                refreshDataGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #endregion
    }
}
