/*
 * Runs a full-screen dialog that collects a new employee's details, checks them, saves the record
 * through Employee.addEmployeeToDB and hands it back to the caller. The caller must set pos before
 * the window loads, because Window_Loaded takes the shared employee list and the company's opening
 * hours from it. btnAdd_Click reads the form top to bottom and stops at the first bad required or
 * checked field, showing a message and focusing that box. On success it adds the record to the
 * shared list, re-sorts it, stores it in addedEmployee and closes with DialogResult true.
 * ExcuteFocused and PopCalendar let a text box take its text from a modal PopupKeyboardWindow.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using SalonDB;

namespace Salon
{
    public partial class EmployeeNewWindow : Window
    {
        /// <summary>
        /// Must be assigned by the opener before the window is shown; Window_Loaded, btnAdd_Click
        /// and both popup handlers read it. If it is null, Window_Loaded's catch shows the error
        /// and employeeList stays null, so later ID creation and adding fail inside their own catch
        /// blocks.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Refers to the same List object as pos.employeeList, not a copy, so the employee added in
        /// btnAdd_Click is visible to the caller through pos as well.
        /// </summary>
        List<Employee> employeeList;
        /// <summary>
        /// Set only after the database insert succeeds; it stays null when the dialog is closed
        /// with the close button, so callers should check DialogResult first.
        /// </summary>
        public Employee addedEmployee;

        public EmployeeNewWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        #region Window_Loaded
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // A false DialogResult makes the caller's ShowDialog return false, and addedEmployee
            // is left unset.
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Assigned here rather than in the constructor because pos is only set by the
                // caller after construction and before Show.
                employeeList = pos.employeeList;
                // The "hh:mm tt" pattern gives a 12-hour time with an AM/PM designator, e.g. 14:30
                // becomes "02:30 PM", so each day's schedule defaults to the company's hours.
                // btnAdd_Click later parses these strings back with Convert.ToDateTime, which
                // gives the time on the current date.
                txtBoxMonStart.Text = String.Format("{0:hh:mm tt}", pos.company.Company_mon_open);
                txtBoxMonEnd.Text = String.Format("{0:hh:mm tt}", pos.company.Company_mon_close);
                txtBoxTueStart.Text = String.Format("{0:hh:mm tt}", pos.company.Company_tue_open);
                txtBoxTueEnd.Text = String.Format("{0:hh:mm tt}", pos.company.Company_tue_close);
                txtBoxWedStart.Text = String.Format("{0:hh:mm tt}", pos.company.Company_wed_open);
                txtBoxWedEnd.Text = String.Format("{0:hh:mm tt}", pos.company.Company_wed_close);
                txtBoxThuStart.Text = String.Format("{0:hh:mm tt}", pos.company.Company_thu_open);
                txtBoxThuEnd.Text = String.Format("{0:hh:mm tt}", pos.company.Company_thu_close);
                txtBoxFriStart.Text = String.Format("{0:hh:mm tt}", pos.company.Company_fri_open);
                txtBoxFriEnd.Text = String.Format("{0:hh:mm tt}", pos.company.Company_fri_close);
                txtBoxSatStart.Text = String.Format("{0:hh:mm tt}", pos.company.Company_sat_open);
                txtBoxSatEnd.Text = String.Format("{0:hh:mm tt}", pos.company.Company_sat_close);
                txtBoxSunStart.Text = String.Format("{0:hh:mm tt}", pos.company.Company_sun_open);
                txtBoxSunEnd.Text = String.Format("{0:hh:mm tt}", pos.company.Company_sun_close);
            }
            catch (Exception ex)
            {
                // Any failure while reading pos (for example pos not set) is shown to the user,
                // and the form stays open with empty schedule boxes.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region btnCreateID_Click
        private void btnCreateID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int ID;
                // Max throws on an empty sequence, so an empty list is handled separately and
                // starts numbering from zero.
                if (employeeList.Count > 0)
                {
                    ID = employeeList.Max(x => x.Employee_id);
                }
                else
                {
                    ID = 0;
                }
                // Suggests one past the highest existing ID, e.g. IDs 1, 4 and 7 give 8, and an
                // empty list gives 1. Gaps are never reused, and the user may still edit the box
                // before adding.
                txtBoxID.Text = (ID + 1).ToString();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Employee ID cannot be created." + ex.Message, "Error : btnCreateID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region btnAdd_Click
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isOK = true;
                // Fields are copied onto this new object as they pass validation; nothing is saved
                // or added to any list until every check below has passed.
                Employee addingEmployee = new Employee();

                #region ID
                // The ID is required, must pass Util.checkNumericNumber and must not match any
                // existing employee's ID.
                if (!String.IsNullOrEmpty(txtBoxID.Text))
                {
                    if (!Util.checkNumericNumber(txtBoxID.Text))
                    {
                        MyMessageBox.Show("The ID should be numeric.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxID.Focus();
                        return;
                    }
                    // Loops over pos.employeeList, the same list as employeeList. A digit string
                    // too large for Int32 makes Convert.ToInt32 throw, and the outer catch reports
                    // it without focusing the box.
                    foreach (Employee employee in pos.employeeList)
                    {
                        if (employee.Employee_id == Convert.ToInt32(txtBoxID.Text))
                        {
                            MyMessageBox.Show("This ID already exists.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            txtBoxID.Focus();
                            return;
                        }
                    }
                    addingEmployee.Employee_id = Convert.ToInt32(txtBoxID.Text);
                }
                else
                {
                    MyMessageBox.Show("Please enter an ID.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxID.Focus();
                    return;
                }
                #endregion

                #region Password
                // The password is required and must pass Util.checkNumericNumber, but it is stored
                // as the typed text rather than as a number.
                if (!String.IsNullOrEmpty(txtBoxPassword.Text))
                {
                    if (!Util.checkNumericNumber(txtBoxPassword.Text))
                    {
                        MyMessageBox.Show("The password should be numeric.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxPassword.Focus();
                        return;
                    }
                    addingEmployee.Employee_password = txtBoxPassword.Text;
                }
                else
                {
                    MyMessageBox.Show("Please enter the password. The password should be numeric.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxPassword.Focus();
                    return;
                }
                #endregion

                #region First and Last Name
                // Both names are required and must pass Util.checkKoreanName; first name is
                // checked before last name, so only the first failing box gets focus.
                if (txtBoxFirstName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(txtBoxFirstName.Text))
                    {
                        MyMessageBox.Show("Please enter the first name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxFirstName.Focus();
                        return;
                    }
                    else
                    {
                        addingEmployee.Employee_first_name = txtBoxFirstName.Text;
                    }
                }
                else
                {
                    MyMessageBox.Show("You should enter first name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxFirstName.Focus();
                    return;
                }

                if (txtBoxLastName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(txtBoxLastName.Text))
                    {
                        MyMessageBox.Show("You should enter correct last name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxLastName.Focus();
                        return;
                    }
                    else
                    {
                        addingEmployee.Employee_last_name = txtBoxLastName.Text;
                    }
                }
                else
                {
                    MyMessageBox.Show("You should enter last name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxLastName.Focus();
                    return;
                }
                #endregion

                #region Address
                // The address, email, position and commission fields are optional. An empty box
                // leaves the Employee property at whatever value it had after construction.
                if (txtBoxAddress1.Text.Length > 0)
                {
                    addingEmployee.Employee_address1 = txtBoxAddress1.Text;
                }
                if (txtBoxAddress2.Text.Length > 0)
                {
                    addingEmployee.Employee_address2 = txtBoxAddress2.Text;
                }
                if (txtBoxCity.Text.Length > 0)
                {
                    addingEmployee.Employee_city = txtBoxCity.Text;
                }
                if (txtBoxState.Text.Length > 0)
                {
                    addingEmployee.Employee_state = txtBoxState.Text;
                }
                if (txtBoxZip.Text.Length > 0)
                {
                    addingEmployee.Employee_zip = txtBoxZip.Text;
                }
                #endregion

                #region Email and Mobile
                if (txtBoxEmail.Text.Length > 0)
                {
                    addingEmployee.Employee_email = txtBoxEmail.Text;
                }

                if (txtBoxMobile.Text.Length > 0)
                {
                    // A mobile number is optional, but if one is typed it must pass
                    // Util.checkPhoneNumber, and the stored value is the result of
                    // Util.getPhoneNumber rather than the raw text.
                    if (Util.checkPhoneNumber(txtBoxMobile.Text))
                    {
                        addingEmployee.Employee_mobile = Util.getPhoneNumber(txtBoxMobile.Text);
                    }
                    else
                    {
                        MyMessageBox.Show("Phone number format is incorrect.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxMobile.Focus();
                        isOK = false;
                        return;
                    }
                }
                #endregion

                #region Conmmission
                if (txtBoxCommissionRateService.Text.Length > 0)
                {
                    addingEmployee.Employee_commission_rate_service = Convert.ToDouble(txtBoxCommissionRateService.Text);
                }
                if (txtBoxCommissionRateProduct.Text.Length > 0)
                {
                    addingEmployee.Employee_commission_rate_product = Convert.ToDouble(txtBoxCommissionRateProduct.Text);
                }
                #endregion

                #region DOB
                if (!String.IsNullOrEmpty(txtBoxDOB.Text))
                {
                    // This inner try turns any DOB parse failure into a field-specific message and
                    // focus, unlike the schedule times below, whose failures fall through to the
                    // outer catch.
                    try
                    {
                        addingEmployee.Employee_dob = Convert.ToDateTime(txtBoxDOB.Text);
                    }
                    catch
                    {
                        MyMessageBox.Show("DOB format is incorrect.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxDOB.Focus();
                        isOK = false;
                        return;
                    }
                }
                #endregion

                #region Position
                if (txtBoxPosition.Text.Length > 0)
                {
                    addingEmployee.Employee_position = txtBoxPosition.Text;
                }
                #endregion

                #region default properties value and Schedule
                // Records local time at the moment Add was pressed, not when the database write
                // finishes.
                addingEmployee.Employee_added_date = DateTime.Now;

                // Work days are stored as the strings "Work" or "Off". IsChecked is a nullable
                // bool, so an unchecked or indeterminate box both give "Off".
                addingEmployee.Employee_work_mon = chkBoxMon.IsChecked == true ? "Work" : "Off";
                addingEmployee.Employee_work_tue = chkBoxTue.IsChecked == true ? "Work" : "Off";
                addingEmployee.Employee_work_wed = chkBoxWed.IsChecked == true ? "Work" : "Off";
                addingEmployee.Employee_work_thu = chkBoxThu.IsChecked == true ? "Work" : "Off";
                addingEmployee.Employee_work_fri = chkBoxFri.IsChecked == true ? "Work" : "Off";
                addingEmployee.Employee_work_sat = chkBoxSat.IsChecked == true ? "Work" : "Off";
                addingEmployee.Employee_work_sun = chkBoxSun.IsChecked == true ? "Work" : "Off";

                // Each start and end time is parsed only when its box has text. An empty box
                // leaves the default value, and unparseable text throws to the outer catch, so
                // nothing is saved.
                if (!String.IsNullOrEmpty(txtBoxMonStart.Text))
                {
                    addingEmployee.Employee_work_mon_start = Convert.ToDateTime(txtBoxMonStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxMonEnd.Text))
                {
                    addingEmployee.Employee_work_mon_end = Convert.ToDateTime(txtBoxMonEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxTueStart.Text))
                {
                    addingEmployee.Employee_work_tue_start = Convert.ToDateTime(txtBoxTueStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxTueEnd.Text))
                {
                    addingEmployee.Employee_work_tue_end = Convert.ToDateTime(txtBoxTueEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxWedStart.Text))
                {
                    addingEmployee.Employee_work_wed_start = Convert.ToDateTime(txtBoxWedStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxWedEnd.Text))
                {
                    addingEmployee.Employee_work_wed_end = Convert.ToDateTime(txtBoxWedEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxThuStart.Text))
                {
                    addingEmployee.Employee_work_thu_start = Convert.ToDateTime(txtBoxThuStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxThuEnd.Text))
                {
                    addingEmployee.Employee_work_thu_end = Convert.ToDateTime(txtBoxThuEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxFriStart.Text))
                {
                    addingEmployee.Employee_work_fri_start = Convert.ToDateTime(txtBoxFriStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxFriEnd.Text))
                {
                    addingEmployee.Employee_work_fri_end = Convert.ToDateTime(txtBoxFriEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSatStart.Text))
                {
                    addingEmployee.Employee_work_sat_start = Convert.ToDateTime(txtBoxSatStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSatEnd.Text))
                {
                    addingEmployee.Employee_work_sat_end = Convert.ToDateTime(txtBoxSatEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSunStart.Text))
                {
                    addingEmployee.Employee_work_sun_start = Convert.ToDateTime(txtBoxSunStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSunEnd.Text))
                {
                    addingEmployee.Employee_work_sun_end = Convert.ToDateTime(txtBoxSunEnd.Text);
                }
                #endregion

                #region No_open_drawer
                // Stored as 1 when the box is checked and 0 otherwise, including the indeterminate
                // state.
                if (chkNoOpen.IsChecked == true)
                {
                    addingEmployee.No_open_drawer = 1;
                }
                else
                {
                    addingEmployee.No_open_drawer = 0;
                }
                #endregion

                if (isOK)
                {
                    try
                    {
                        // If addEmployeeToDB returns false, no message is shown here, the list is
                        // unchanged and the window stays open for another try.
                        if (addingEmployee.addEmployeeToDB())
                        {
                            // The in-memory list is updated only after the database write
                            // succeeds, so the two do not drift apart on a failed insert.
                            // Re-sorting by SortByEmployeeId places a new ID 5 between existing
                            // IDs 4 and 6, even though it was appended at the end.
                            employeeList.Add(addingEmployee);
                            employeeList.Sort(new Employee.SortByEmployeeId());
                            MyMessageBox.Show("An employee is registerd.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                            addedEmployee = addingEmployee;
                            // Setting DialogResult to true makes the caller's ShowDialog return
                            // true; the caller can then read addedEmployee.
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the database call are reported under their own title, so
                        // they can be told apart from validation or parse errors caught at the end
                        // of the method.
                        MyMessageBox.Show(ex.Message, "Error : Add an Employee", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAdd_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
        
        #region ExcuteFocused
        /// <summary>
        /// Assumes the sender is a TextBox; any other sender makes the cast throw, and the catch
        /// below shows the error. The popup is modal, so the box's text is replaced only after it
        /// closes, with whatever inputText holds at that point.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                String inputText = ((TextBox)sender).Text;

                PopupKeyboardWindow keyboardWindow = new PopupKeyboardWindow();
                keyboardWindow.pos = pos;
                keyboardWindow.inputText = inputText;
                keyboardWindow.ShowDialog();
                ((TextBox)sender).Text = keyboardWindow.inputText;
                // Focus() only succeeds on a focusable element, so btnClose is made focusable
                // first; this moves keyboard focus off the text box that opened the popup.
                this.btnClose.Focusable = true;
                this.btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region PopCalendar
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                String inputText = ((TextBox)sender).Text;

                // Works the same way as ExcuteFocused, except that Options is set to 2 before the
                // popup is shown.
                PopupKeyboardWindow keyboardWindow = new PopupKeyboardWindow();
                keyboardWindow.pos = pos;
                keyboardWindow.Options = 2;
                keyboardWindow.inputText = inputText;
                keyboardWindow.ShowDialog();
                ((TextBox)sender).Text = keyboardWindow.inputText;
                // As in ExcuteFocused, focus moves to btnClose after the popup closes, so the
                // edited box no longer holds focus.
                this.btnClose.Focusable = true;
                this.btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
