/*
 * Runs the new-employee dialog: the caller sets pos, shows the window modally, and reads
 * addedEmployee once DialogResult is true. On load it takes the shared employee list, fills each
 * weekday's start and end boxes from the company's opening hours as 12-hour times, and fires the
 * Create ID button to suggest the next ID. Focusing a text box opens a pop-up keyboard whose
 * result is written back into the box; the date-of-birth box opens the same pop-up with a
 * different option. Add checks the fields in a fixed order and stops at the first bad one. It then
 * builds an Employee, saves it to the database, and on success appends it to the shared list
 * before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SalonDB;
using Telerik.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// EmployeeNewWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EmployeeNewWindow : Window
    {
        /// <summary>
        /// Must be assigned before the window loads: Window_Loaded reads its employeeList and
        /// company, and each keyboard pop-up is handed the same object.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Holds the same List object as pos.employeeList, because the reference is copied in
        /// Window_Loaded, so an employee added here also appears in the list the rest of the
        /// program uses.
        /// </summary>
        List<Employee> employeeList;
        /// <summary>
        /// Stays null unless a save succeeds, and is then the saved Employee; callers should read
        /// it only after a true DialogResult.
        /// </summary>
        public Employee addedEmployee;

        /// <summary>
        /// Nothing here reads pos, because the caller can only set it after construction; all work
        /// that needs it waits for Window_Loaded.
        /// </summary>
        public EmployeeNewWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// A false DialogResult lets the ShowDialog caller tell a cancel from a successful add, and
        /// addedEmployee is left as it was.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This must come before the Create ID click below, because btnCreateID_Click reads
                // employeeList; a null pos throws here and is reported by the catch.
                employeeList = pos.employeeList;

                // The hh:mm tt format gives 12-hour text with a designator, for example 09:30 as
                // "09:30 AM" and 17:00 as "05:00 PM"; btnAdd_Click later parses these strings back
                // with Convert.ToDateTime.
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

                // Raising the Click event runs btnCreateID_Click as if the button were pressed, so
                // the ID box already holds a suggestion when the dialog appears.
                btnCreateID.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            catch (Exception ex)
            {
                // Any failure while loading is shown in a message box, and the dialog stays open
                // with whatever fields were already filled.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void btnCreateID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int maxEmployeeId;

                // Max throws on an empty sequence, so an empty list is handled separately and
                // yields 1 as the first ID.
                if (employeeList.Count > 0)
                {
                    maxEmployeeId = employeeList.Max(x => x.Employee_id);
                }
                else
                {
                    maxEmployeeId = 0;
                }
                // The suggestion is one past the highest ID, so gaps are never reused: with IDs 3,
                // 7 and 12 it gives 13.
                txtBoxID.Text = (maxEmployeeId + 1).ToString();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Employee ID cannot be created." + ex.Message, "Error : btnCreateID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // variable for confirmation that it is vaild or not.
                bool isGood = true;

                Employee newEmployee = new Employee();

                // The fields are checked in this order: ID, password, first name, last name,
                // mobile, then date of birth. The first bad one shows a message, gets focus and
                // ends the method, so nothing is saved and the dialog stays open.
                if (!String.IsNullOrEmpty(txtBoxID.Text))
                {
                    if (!Util.checkNumericNumber(txtBoxID.Text))
                    {
                        MyMessageBox.Show("The ID should be numeric.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxID.Focus();
                        return;
                    }

                    // The duplicate test runs against the shared list: with existing IDs 1, 2 and
                    // 5, entering "5" is rejected. Digit text too large for an int makes
                    // Convert.ToInt32 throw OverflowException, which the outer catch reports.
                    foreach (Employee empl in pos.employeeList)
                    {
                        if (empl.Employee_id == Convert.ToInt32(txtBoxID.Text))
                        {
                            MyMessageBox.Show("This ID already exists.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            txtBoxID.Focus();
                            return;
                        }
                    }

                    newEmployee.Employee_id = Convert.ToInt32(txtBoxID.Text);
                }
                else
                {
                    MyMessageBox.Show("Please enter an ID.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Question);
                    txtBoxID.Focus();
                    return;
                }

                // The password is stored as the entered string and is not parsed, so this code
                // does not strip leading zeros.
                if (!String.IsNullOrEmpty(txtBoxPassword.Text))
                {
                    if (!Util.checkNumericNumber(txtBoxPassword.Text))
                    {
                        MyMessageBox.Show("The password should be numeric.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxPassword.Focus();
                        return;
                    }

                    newEmployee.Employee_password = txtBoxPassword.Text;
                }
                else
                {
                    SalonDB.MyMessageBox.Show("Please enter the password. The password should be numeric.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Question);
                    txtBoxPassword.Focus();
                    return;
                }

                // Both names must pass Util.checkKoreanName. The first name is checked before the
                // last name, so when both are wrong the focus goes to the first name.
                if (txtBoxFirstName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(txtBoxFirstName.Text))
                    {
                        MyMessageBox.Show("Please enter the first name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxFirstName.Focus();
                        return;
                    }
                    newEmployee.Employee_first_name = txtBoxFirstName.Text;
                }
                else
                {
                    SalonDB.MyMessageBox.Show("You should enter first name.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Question);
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
                    newEmployee.Employee_last_name = txtBoxLastName.Text;
                }
                else
                {
                    SalonDB.MyMessageBox.Show("You should enter last name.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Question);
                    txtBoxLastName.Focus();
                    return;
                }

                // The address and email fields are optional and get no format check; an empty box
                // leaves that Employee property at its default.
                if (txtBoxAddress1.Text.Length > 0)
                {
                    newEmployee.Employee_address1 = txtBoxAddress1.Text;
                }

                if (txtBoxAddress2.Text.Length > 0)
                {
                    newEmployee.Employee_address2 = txtBoxAddress2.Text;
                }

                if (txtBoxCity.Text.Length > 0)
                {
                    newEmployee.Employee_city = txtBoxCity.Text;
                }

                if (txtBoxState.Text.Length > 0)
                {
                    newEmployee.Employee_state = txtBoxState.Text;
                }

                if (txtBoxZip.Text.Length > 0)
                {
                    newEmployee.Employee_zip = txtBoxZip.Text;
                }

                if (txtBoxEmail.Text.Length > 0)
                {
                    newEmployee.Employee_email = txtBoxEmail.Text;
                }

                // The mobile number is optional, but if one is given it must pass
                // Util.checkPhoneNumber. The stored value is whatever Util.getPhoneNumber returns,
                // not the raw text.
                if (txtBoxMobile.Text.Length > 0)
                {
                    if (Util.checkPhoneNumber(txtBoxMobile.Text))
                    {
                        newEmployee.Employee_mobile = Util.getPhoneNumber(txtBoxMobile.Text);
                    }
                    else
                    {
                        SalonDB.MyMessageBox.Show("Phone number format is incorrect.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Question);
                        txtBoxMobile.Focus();
                        isGood = false;
                        return;
                    }
                }

                if (txtBoxCommissionRateService.Text.Length > 0)
                {
                    newEmployee.Employee_commission_rate_service = Convert.ToDouble(txtBoxCommissionRateService.Text);
                }

                if (txtBoxCommissionRateProduct.Text.Length > 0)
                {
                    newEmployee.Employee_commission_rate_product = Convert.ToDouble(txtBoxCommissionRateProduct.Text);
                }

                // This inner catch gives a bad date of birth its own message and focus, instead of
                // the generic error from the outer catch.
                if (!String.IsNullOrEmpty(txtBoxDOB.Text))
                {
                    try
                    {
                        newEmployee.Employee_dob = Convert.ToDateTime(txtBoxDOB.Text);
                    }
                    catch
                    {
                        SalonDB.MyMessageBox.Show("DOB format is incorrect.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Question);
                        txtBoxDOB.Focus();
                        isGood = false;
                        return;
                    }

                }

                // txtBoxPosition is an editable RadComboBox, so Text holds either the chosen item
                // or free typed text.
                if (txtBoxPosition.Text.Length > 0)
                {
                    newEmployee.Employee_position = txtBoxPosition.Text;
                }

                string isChecked;

                // The added date is taken from the local clock when Add is pressed.
                newEmployee.Employee_added_date = DateTime.Now;
                // IsChecked is a bool?, so comparing with true treats an unset (null) box the same
                // as unchecked, giving "Off".
                isChecked = (chkBoxMon.IsChecked == true) ? "Work" : "Off";
                newEmployee.Employee_work_mon = isChecked;
                isChecked = (chkBoxTue.IsChecked == true) ? "Work" : "Off";
                newEmployee.Employee_work_tue = isChecked;
                isChecked = (chkBoxWed.IsChecked == true) ? "Work" : "Off";
                newEmployee.Employee_work_wed = isChecked;
                isChecked = (chkBoxThu.IsChecked == true) ? "Work" : "Off";
                newEmployee.Employee_work_thu = isChecked;
                isChecked = (chkBoxFri.IsChecked == true) ? "Work" : "Off";
                newEmployee.Employee_work_fri = isChecked;
                isChecked = (chkBoxSat.IsChecked == true) ? "Work" : "Off";
                newEmployee.Employee_work_sat = isChecked;
                isChecked = (chkBoxSun.IsChecked == true) ? "Work" : "Off";
                newEmployee.Employee_work_sun = isChecked;

                // Start and end times are saved for every day, whether or not that day is marked
                // Work; Sunday, unchecked by default, still carries the pre-filled hours.
                // Convert.ToDateTime("09:30 AM") yields today's date at 09:30, and text it cannot
                // parse throws to the outer catch.
                if (!String.IsNullOrEmpty(txtBoxMonStart.Text))
                {
                    newEmployee.Employee_work_mon_start = Convert.ToDateTime(txtBoxMonStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxMonEnd.Text))
                {
                    newEmployee.Employee_work_mon_end = Convert.ToDateTime(txtBoxMonEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxTueStart.Text))
                {
                    newEmployee.Employee_work_tue_start = Convert.ToDateTime(txtBoxTueStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxTueEnd.Text))
                {
                    newEmployee.Employee_work_tue_end = Convert.ToDateTime(txtBoxTueEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxWedStart.Text))
                {
                    newEmployee.Employee_work_wed_start = Convert.ToDateTime(txtBoxWedStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxWedEnd.Text))
                {
                    newEmployee.Employee_work_wed_end = Convert.ToDateTime(txtBoxWedEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxThuStart.Text))
                {
                    newEmployee.Employee_work_thu_start = Convert.ToDateTime(txtBoxThuStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxThuEnd.Text))
                {
                    newEmployee.Employee_work_thu_end = Convert.ToDateTime(txtBoxThuEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxFriStart.Text))
                {
                    newEmployee.Employee_work_fri_start = Convert.ToDateTime(txtBoxFriStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxFriEnd.Text))
                {
                    newEmployee.Employee_work_fri_end = Convert.ToDateTime(txtBoxFriEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSatStart.Text))
                {
                    newEmployee.Employee_work_sat_start = Convert.ToDateTime(txtBoxSatStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSatEnd.Text))
                {
                    newEmployee.Employee_work_sat_end = Convert.ToDateTime(txtBoxSatEnd.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSunStart.Text))
                {
                    newEmployee.Employee_work_sun_start = Convert.ToDateTime(txtBoxSunStart.Text);
                }
                if (!String.IsNullOrEmpty(txtBoxSunEnd.Text))
                {
                    newEmployee.Employee_work_sun_end = Convert.ToDateTime(txtBoxSunEnd.Text);
                }

                // The value is 1 when the box that forbids opening the cash drawer is ticked, and
                // 0 otherwise.
                if (chkNoOpen.IsChecked == true)
                {
                    newEmployee.No_open_drawer = 1;
                }
                else
                {
                    newEmployee.No_open_drawer = 0;
                }

                if (isGood)
                {
                    try
                    {
                        // When addEmployeeToDB returns false, nothing is added and the dialog
                        // stays open without a message. Only on true is the employee appended to
                        // the shared list, which is then re-sorted with the SortByEmployeeId
                        // comparer because the new entry lands at the end.
                        if (newEmployee.addEmployeeToDB())
                        {
                            // add to employee list
                            employeeList.Add(newEmployee);

                            // re-sort the employee list
                            employeeList.Sort(new Employee.SortByEmployeeId());

                            MyMessageBox.Show("An employee is registerd.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);

                            // This is set before DialogResult so that the caller finds it as soon
                            // as ShowDialog returns true.
                            addedEmployee = newEmployee;

                            DialogResult = true;
                            Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        SalonDB.MyMessageBox.Show(ex.Message, "Error : Add an Employee", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAdd_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The handler is wired to the GotFocus of text boxes, so sender is cast to TextBox. The
        /// current text seeds the modal keyboard, and whatever inputText holds when the keyboard
        /// closes replaces the box's text.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string inputName = ((TextBox)sender).Name;
                string inputText = ((TextBox)sender).Text;

                PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
                popupKeyboardWindow.pos = pos;
                popupKeyboardWindow.inputText = inputText;
                popupKeyboardWindow.ShowDialog();

                ((TextBox)sender).Text = popupKeyboardWindow.inputText;

                // Focus returns false on an element that is not focusable, so Focusable is set
                // first. Moving focus to btnClose takes it off the text box, so that box raises
                // GotFocus again only when the user taps it anew.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// This differs from ExcuteFocused only in setting Options before the pop-up is shown. The
        /// returned text is later parsed by Convert.ToDateTime in btnAdd_Click, so it has to read
        /// as a date in the current culture.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                string inputName = ((TextBox)sender).Name;
                string inputText = ((TextBox)sender).Text;

                PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
                popupKeyboardWindow.pos = pos;
                popupKeyboardWindow.Options = 2;
                popupKeyboardWindow.inputText = inputText;
                popupKeyboardWindow.ShowDialog();

                ((TextBox)sender).Text = popupKeyboardWindow.inputText;

                // As in ExcuteFocused, focus is moved to btnClose so the date box does not keep
                // focus after the pop-up closes.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void PopCalendar_OLD(object sender, RoutedEventArgs e)
        {
            try
            {
                // data on text box
                string inputText = ((TextBox)sender).Text;

                CalendarWindow numericWindow = new CalendarWindow();
                numericWindow.DispalyMode = System.Windows.Controls.CalendarMode.Decade;

                if (!String.IsNullOrEmpty(inputText))
                {
                    numericWindow.selectedDate = DateTime.Parse(inputText);
                }


                numericWindow.ShowDialog();

                if (numericWindow.DialogResult == true)
                {
                    DateTime? date = numericWindow.returnDate;

                    ((TextBox)sender).Text = numericWindow.returnDate.ToShortDateString();

                }

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
