/*
 * Lets staff browse, search, edit and delete the employees held in a shared Pos object, in a
 * full-screen window. Window_Loaded binds the grid to pos.employeeList and builds one toggle
 * button per subcategory. A grid selection then fills the form through FillEmployeeInfo and
 * colours those toggles from pos.employeeServiceList through FillEmpService. A toggle's state is
 * its background, with LightPink meaning selected, and its name is "btn" followed by the category
 * id, which both the fill code and the save code parse back. btnUpdate_Click validates the form
 * into a clone of the selected employee and puts the clone into the list only after the user
 * confirms and updateEmployeeToDB returns true. The pos field must be assigned before the window
 * loads, because Window_Loaded reads every list from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Salon;
using SalonDB;

namespace Salon
{
    public partial class EmployeeWindow : Window
    {
        /// <summary>
        /// Source of every list this window shows or edits, and handed on to the add window and the
        /// keyboard popups. Window_Loaded dereferences it, so it must be set before the window is
        /// shown.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Shared by both search paths: cleared and refilled on each search and bound to the grid
        /// while a keyword is active, so it never mixes results from two searches.
        /// </summary>
        private List<Employee> filteredEmployeeList = new List<Employee>();
        /// <summary>
        /// The same List object as pos.employeeList, not a copy, so rows added, replaced or removed
        /// here are what pos holds too. List&lt;T&gt; raises no change notices, which is why each
        /// change is followed by Items.Refresh or a rebind of the grid.
        /// </summary>
        private List<Employee> employeeList;
        /// <summary>
        /// Also shared by reference with pos.employeeServiceList. Each entry ties an employee id to
        /// a category id with a Selected flag, and btnUpdate_Click edits these entries in place.
        /// </summary>
        private List<EmployeeService> empServiceList;
        /// <summary>
        /// The employee object behind the selected grid row, set by DataGrid_SelectionChanged.
        /// btnUpdate_Click declares a local of the same name for its clone, so inside that method
        /// the field is reached only through this.
        /// </summary>
        private Employee selectedEmployee;

        /// <summary>
        /// Only builds the XAML parts and sizes the window through Util.FullScreen; the data
        /// arrives from pos in Window_Loaded.
        /// </summary>
        public EmployeeWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The order matters here. The lists must be in place before the toggle buttons are built.
        /// The buttons must exist before SelectFirstCell selects row 0, because that selection runs
        /// FillEmpService, which colours only the buttons the panel already holds. Setting the
        /// Select All caption gives btnSelectAll_Click the starting state it compares against.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            employeeList = pos.employeeList;
            this.dgEmployees.ItemsSource = employeeList;
            empServiceList = pos.employeeServiceList;
            this.btnSelectAll.Content = "Select All";
            loadSubCategoryButtons();
            SelectFirstCell();
        }

        /// <summary>
        /// Adds one button per category whose Parent_id isn't 0, in pos.categoryList order. The
        /// button's Name carries the category id: category 12 gives btn12, and FillEmpService and
        /// btnUpdate_Click recover 12 by removing "btn", so both depend on this naming.
        /// FindResource throws if the SimpleButton style can't be found.
        /// </summary>
        private void loadSubCategoryButtons()
        {
            foreach (Category cate in pos.categoryList)
            {
                if (cate.Parent_id != 0)
                {
                    Button btn = new Button();
                    btn.Name = "btn" + cate.Category_id.ToString();
                    btn.Width = 110;
                    btn.Height = 70;
                    btn.Margin = new Thickness(5, 5, 5, 5);

                    btn.FontSize = 14;
                    btn.FontWeight = FontWeights.Bold;
                    btn.Style = (Style)FindResource("SimpleButton");
                    // A wrapping, centred TextBlock lets a long category name break over several
                    // lines inside the 110-wide button instead of being cut off.
                    btn.Content = new TextBlock() { Text = cate.Category_name, TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                    btn.Padding = new Thickness(2, 0, 2, 0);
                    // WhiteSmoke is only the first look. FillEmpService and the toggle handler use
                    // White, and only LightPink counts as selected.
                    btn.Background = Brushes.WhiteSmoke;
                    btn.Foreground = Brushes.Black;
                    btn.Click += new RoutedEventHandler(btnServiceClickExcute);
                    this.wrapPanServiceSelect.Children.Add(btn);
                }
            }
        }

        /// <summary>
        /// Flips a service button between selected and not. The test compares the Background with
        /// Brushes.LightPink using ==, which for brushes is a reference test, so any code that
        /// marks a button selected must assign that same brush rather than a new pink one. A button
        /// still showing its first WhiteSmoke turns pink on the first click.
        /// </summary>
        private void btnServiceClickExcute(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Background == Brushes.LightPink)
                btn.Background = Brushes.White;
            else
                btn.Background = Brushes.LightPink;
        }

        private void FillEmployeeInfo(Employee employee)
        {
            this.TxtBoxFirstName.Text = employee.Employee_first_name;
            this.TxtBoxLastName.Text = employee.Employee_last_name;
            this.TxtBoxID.Text = employee.Employee_id.ToString();
            this.pwdBoxPassword.Password = employee.Employee_password;
            this.TxtBoxPassword.Text = employee.Employee_password;
            this.TxtBoxDOB.Text = employee.Employee_dob == default(DateTime) ? null : employee.Employee_dob.ToShortDateString();
            // The stored mobile is read as a number and shaped by the mask, so 5551234567 becomes
            // (555) 123-4567. A leading zero is lost, because the number drops it.
            this.TxtBoxMobile.Text = string.IsNullOrEmpty(employee.Employee_mobile) ? "" : Convert.ToDouble(employee.Employee_mobile).ToString("(###) ###-####");
            this.TxtBoxEmail.Text = employee.Employee_email;
            this.TxtBoxAddress1.Text = employee.Employee_address1;
            this.TxtBoxAddress2.Text = employee.Employee_address2;
            this.TxtBoxCity.Text = employee.Employee_city;
            this.TxtBoxState.Text = employee.Employee_state;
            this.TxtBoxZip.Text = employee.Employee_zip;
            this.comBoxSalaryType.Text = employee.Employee_salary_type;
            // Shown with two decimals and blank when zero: 1500 shows as 1500.00 and 0.5 as 0.50.
            // btnUpdate_Click leaves the stored amount alone when this box is blank.
            this.TxtBoxSalaryAmount.Text = employee.Employee_salary_amount == 0 ? "" : String.Format("{0:##0.00}", employee.Employee_salary_amount);
            this.TxtBoxCommService.Text = employee.Employee_commission_rate_service == 0 ? "" : employee.Employee_commission_rate_service.ToString();
            this.TxtBoxCommProduct.Text = employee.Employee_commission_rate_product == 0 ? "" : employee.Employee_commission_rate_product.ToString();
            this.TxtBoxPosition.Text = employee.Employee_position;
            // A day shows as worked only when its string is exactly "Work". btnUpdate_Click writes
            // back "Work" or "Off", so any other stored value shows unchecked and becomes "Off" on
            // the next save.
            this.chkBoxMon.IsChecked = (employee.Employee_work_mon == "Work" ? true : false);
            this.chkBoxTue.IsChecked = (employee.Employee_work_tue == "Work" ? true : false);
            this.chkBoxWed.IsChecked = (employee.Employee_work_wed == "Work" ? true : false);
            this.chkBoxThu.IsChecked = (employee.Employee_work_thu == "Work" ? true : false);
            this.chkBoxFri.IsChecked = (employee.Employee_work_fri == "Work" ? true : false);
            this.chkBoxSat.IsChecked = (employee.Employee_work_sat == "Work" ? true : false);
            this.chkBoxSun.IsChecked = (employee.Employee_work_sun == "Work" ? true : false);
            // default(DateTime) marks an unset time and shows as blank. Only the time part is
            // shown, in the current culture's short form such as 9:30 AM. btnUpdate_Click parses
            // it back with Convert.ToDateTime, which attaches today's date to time-only text.
            this.TxtBoxMonStart.Text = employee.Employee_work_mon_start == default(DateTime) ? null : employee.Employee_work_mon_start.ToShortTimeString();
            this.TxtBoxMonEnd.Text = employee.Employee_work_mon_end == default(DateTime) ? null : employee.Employee_work_mon_end.ToShortTimeString();
            this.TxtBoxTueStart.Text = employee.Employee_work_tue_start == default(DateTime) ? null : employee.Employee_work_tue_start.ToShortTimeString();
            this.TxtBoxTueEnd.Text = employee.Employee_work_tue_end == default(DateTime) ? null : employee.Employee_work_tue_end.ToShortTimeString();
            this.TxtBoxWedStart.Text = employee.Employee_work_wed_start == default(DateTime) ? null : employee.Employee_work_wed_start.ToShortTimeString();
            this.TxtBoxWedEnd.Text = employee.Employee_work_wed_end == default(DateTime) ? null : employee.Employee_work_wed_end.ToShortTimeString();
            this.TxtBoxThuStart.Text = employee.Employee_work_thu_start == default(DateTime) ? null : employee.Employee_work_thu_start.ToShortTimeString();
            this.TxtBoxThuEnd.Text = employee.Employee_work_thu_end == default(DateTime) ? null : employee.Employee_work_thu_end.ToShortTimeString();
            this.TxtBoxFriStart.Text = employee.Employee_work_fri_start == default(DateTime) ? null : employee.Employee_work_fri_start.ToShortTimeString();
            this.TxtBoxFriEnd.Text = employee.Employee_work_fri_end == default(DateTime) ? null : employee.Employee_work_fri_end.ToShortTimeString();
            this.TxtBoxSatStart.Text = employee.Employee_work_sat_start == default(DateTime) ? null : employee.Employee_work_sat_start.ToShortTimeString();
            this.TxtBoxSatEnd.Text = employee.Employee_work_sat_end == default(DateTime) ? null : employee.Employee_work_sat_end.ToShortTimeString();
            this.TxtBoxSunStart.Text = employee.Employee_work_sun_start == default(DateTime) ? null : employee.Employee_work_sun_start.ToShortTimeString();
            this.TxtBoxSunEnd.Text = employee.Employee_work_sun_end == default(DateTime) ? null : employee.Employee_work_sun_end.ToShortTimeString();
            // No_open_drawer uses 1 for checked; any other number shows unchecked, and a save
            // writes back 1 or 0.
            if (employee.No_open_drawer == 1)
                this.chkNoOpen.IsChecked = true;
            else
                this.chkNoOpen.IsChecked = false;

            // Each newly shown employee starts with the password masked and the show-password box
            // cleared, so both password controls and the checkbox agree.
            this.pwdBoxPassword.Visibility = Visibility.Visible;
            this.TxtBoxPassword.Visibility = Visibility.Hidden;
            this.chkBoxPassword.IsChecked = false;

            // Employee Button Color
            BrushConverter bc = new BrushConverter();
            // A stored colour is a string BrushConverter can read, such as #FFFF0000. The swatch
            // gets a fresh brush of that colour, and the text box gets Color.ToString in its
            // #AARRGGBB form. An empty or null colour skips this block.
            if (employee.Employee_Btn_Color != string.Empty && employee.Employee_Btn_Color != null)
            {
                SolidColorBrush newBrush = bc.ConvertFromString(employee.Employee_Btn_Color) as SolidColorBrush;
                this.BtnBGColor.Background = new SolidColorBrush(newBrush.Color);
                this.TxtBoxBGColor.Text = newBrush.Color.ToString();
            }
        }

        /// <summary>
        /// Shows which service categories an employee has. Every button is first set to White. A
        /// button then turns LightPink when a service entry for this employee id has a matching
        /// Category_id and Selected true. For example, entries (category 12, true) and (15, false)
        /// leave only btn12 pink, and an entry whose category has no button changes nothing. The
        /// caption reset makes the next Select All click select everything.
        /// </summary>
        private void FillEmpService(int parEmpID)
        {
            // OfType is a deferred query, so each foreach below walks the panel's buttons as they
            // are at that moment.
            var wChildren = this.wrapPanServiceSelect.Children.OfType<Button>();
            foreach (Button b in wChildren)
            {
                b.Background = Brushes.White;
            }
            this.btnSelectAll.Content = "Select All";

            if (empServiceList != null)
            {
                List<EmployeeService> listEmpService = empServiceList.FindAll(x => x.Employee_id == parEmpID);
                if (listEmpService != null)
                {
                    if (listEmpService.Count == 0)
                    {
                        foreach (Button b in wChildren)
                        {
                            b.Background = Brushes.White;
                            this.btnSelectAll.Content = "Select All";
                        }
                    }
                    else
                    {
                        foreach (EmployeeService x in listEmpService)
                        {
                            foreach (Button b in wChildren)
                            {
                                if (b.Name.Replace("btn", "") == x.Category_id.ToString() && x.Selected == true)
                                {
                                    b.Background = Brushes.LightPink;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When trial mode is on and item limits apply, adding is refused once the list holds
        /// Global.TrialEmployees employees or more; with a limit of 5 and 5 employees the message
        /// shows and no dialog opens. Otherwise EmployeeNewWindow gets the same pos. After a true
        /// dialog result, the employee whose id matches addedEmployee is selected and scrolled into
        /// view.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (Global.TrialLimitItems && ActivationDB.Global.RunMode == ActivationDB.TrialMaker.RunModes.Trial && employeeList.Count >= Global.TrialEmployees)
            {
                MyMessageBox.Show("Employees can't be same or more than " + Global.TrialEmployees + ".", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            EmployeeNewWindow employeeNew = new EmployeeNewWindow();
            employeeNew.pos = pos;
            employeeNew.ShowDialog();
            if (employeeNew.DialogResult == true)
            {
                // Assigning the same list again does nothing on its own beyond switching the grid
                // back from a filtered list. Refresh is what makes the grid show rows added to a
                // List that raises no change events.
                this.dgEmployees.ItemsSource = employeeList;
                this.dgEmployees.Items.Refresh();
                this.dgEmployees.SelectedItem = employeeList.Find(x => x.Employee_id == employeeNew.addedEmployee.Employee_id);
                this.dgEmployees.ScrollIntoView(this.dgEmployees.SelectedItem);
            }
        }

        /// <summary>
        /// Saves the form onto the selected employee in four stages: field checks into a clone, the
        /// service toggles into empServiceList, the work times into the clone, then a confirm and
        /// updateEmployeeToDB. A failed check shows a message, usually focuses the box and returns,
        /// leaving the listed employee as it was. Blank optional boxes keep the stored values
        /// rather than clearing them, while the mobile, the checkboxes and the service toggles are
        /// written whenever their stage is reached.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            bool success = true;
            // The edits go to a copy, which takes the listed employee's place only once it is saved.
            Employee selectedEmployee = (Employee)this.selectedEmployee?.Clone();
            // Set Employee Fields
            try
            {
                // The clone is null when no row is selected, because ?. yields null instead of
                // calling Clone.
                if (selectedEmployee == null)
                {
                    MyMessageBox.Show("Please, Select an employee in a list.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // A non-empty ID must be numeric and unused by any other employee. The loop skips
                // the employee being edited by comparing against the clone's current id, so
                // keeping the same id passes, while typing 7 when another employee already has 7
                // is refused. Numeric text beyond int range makes Convert.ToInt32 throw, which the
                // outer catch reports, and a blank ID leaves the id unchanged.
                if (this.TxtBoxID.Text.Length > 0)
                {
                    if (Util.checkNumericNumber(this.TxtBoxID.Text) == false)
                    {
                        MyMessageBox.Show("The ID should be numeric.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        this.TxtBoxID.Focus();
                        return;
                    }

                    foreach (Employee employee in pos.employeeList)
                    {
                        if (employee.Employee_id != selectedEmployee.Employee_id &&
                            employee.Employee_id == Convert.ToInt32(this.TxtBoxID.Text))
                        {
                            MyMessageBox.Show("This ID already exists.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            this.TxtBoxID.Focus();
                            return;
                        }
                    }
                    selectedEmployee.Employee_id = Convert.ToInt32(this.TxtBoxID.Text);
                }
                // The password changes only when both password boxes hold the same non-empty text.
                // Execute_PwdBoxPasswordChanged and Execute_TextBoxPasswordChanged copy each box
                // into the other, so the two normally match. An empty password box leaves the
                // stored password unchanged.
                if (this.pwdBoxPassword.Password.Length > 0)
                {
                    if (this.TxtBoxPassword.Text.Length > 0 && this.pwdBoxPassword.Password == this.TxtBoxPassword.Text)
                    {
                        selectedEmployee.Employee_password = this.TxtBoxPassword.Text;
                    }
                }

                // First and last names are required and must pass Util.checkKoreanName. An empty
                // box gets an Asterisk-icon prompt and a rejected name gets a Warning; both return
                // before anything is saved.
                if (this.TxtBoxFirstName.Text.Length > 0)
                {
                    if (Util.checkKoreanName(this.TxtBoxFirstName.Text) == false)
                    {
                        MyMessageBox.Show("Please enter the first name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        this.TxtBoxFirstName.Focus();
                        return;
                    }
                    selectedEmployee.Employee_first_name = this.TxtBoxFirstName.Text;
                }
                else
                {
                    MyMessageBox.Show("Please enter the first name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.TxtBoxFirstName.Focus();
                    return;
                }

                if (this.TxtBoxLastName.Text.Length > 0)
                {
                    if (Util.checkKoreanName(this.TxtBoxLastName.Text) == false)
                    {
                        MyMessageBox.Show("Please enter the last name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        this.TxtBoxLastName.Focus();
                        return;
                    }
                    selectedEmployee.Employee_last_name = this.TxtBoxLastName.Text;
                }
                else
                {
                    MyMessageBox.Show("Please enter the last name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.TxtBoxLastName.Focus();
                    return;
                }

                // From here on, a blank text box leaves the clone's existing value, so emptying
                // the address, city, state, zip or email box does not clear the stored value.
                if (this.TxtBoxAddress1.Text.Length > 0)
                {
                    selectedEmployee.Employee_address1 = this.TxtBoxAddress1.Text;
                }

                if (this.TxtBoxAddress2.Text.Length > 0)
                {
                    selectedEmployee.Employee_address2 = this.TxtBoxAddress2.Text;
                }

                if (this.TxtBoxCity.Text.Length > 0)
                {
                    selectedEmployee.Employee_city = this.TxtBoxCity.Text;
                }

                if (this.TxtBoxState.Text.Length > 0)
                {
                    selectedEmployee.Employee_state = this.TxtBoxState.Text;
                }

                if (this.TxtBoxZip.Text.Length > 0)
                {
                    selectedEmployee.Employee_zip = this.TxtBoxZip.Text;
                }

                if (this.TxtBoxEmail.Text.Length > 0)
                {
                    selectedEmployee.Employee_email = this.TxtBoxEmail.Text;
                }

                if (this.TxtBoxMobile.Text.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "").Replace(".", "").Length > 0)
                {
                    if (Util.checkPhoneNumber(this.TxtBoxMobile.Text) == true)
                    {
                        selectedEmployee.Employee_mobile = Util.getPhoneNumber(this.TxtBoxMobile.Text);
                    }
                    else
                    {
                        MyMessageBox.Show("Phone number format is incorrect.", "btnUpdate_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.TxtBoxMobile.Focus();
                        success = false;
                        return;
                    }
                }
                else
                {
                    selectedEmployee.Employee_mobile = String.Empty;
                }

                if (this.TxtBoxCommService.Text.Length > 0)
                {
                    selectedEmployee.Employee_commission_rate_service = Convert.ToDouble(this.TxtBoxCommService.Text);
                }

                if (this.TxtBoxCommProduct.Text.Length > 0)
                {
                    selectedEmployee.Employee_commission_rate_product = Convert.ToDouble(this.TxtBoxCommProduct.Text);
                }

                if (this.comBoxSalaryType.Text != null && this.comBoxSalaryType.Text.Length > 0)
                {
                    selectedEmployee.Employee_salary_type = this.comBoxSalaryType.Text;
                }

                if (this.TxtBoxSalaryAmount.Text.Length > 0)
                {
                    selectedEmployee.Employee_salary_amount = Convert.ToDouble(this.TxtBoxSalaryAmount.Text);
                }

                // The date of birth has its own try so that a bad date gets a specific message.
                // Convert.ToDateTime reads it in the current culture, so 3/7/1990 is March 7 under
                // en-US.
                if (this.TxtBoxDOB.Text.Length > 0)
                {
                    try
                    {
                        selectedEmployee.Employee_dob = Convert.ToDateTime(this.TxtBoxDOB.Text);
                    }
                    catch
                    {
                        MyMessageBox.Show("DOB format is incorrect.", "btnUpdate_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.TxtBoxDOB.Focus();
                        success = false;
                        return;
                    }
                }

                if (this.TxtBoxPosition.Text.Length > 0)
                {
                    selectedEmployee.Employee_position = this.TxtBoxPosition.Text;
                }

                // Unlike the text boxes, these checkboxes are always written: an unchecked day
                // becomes "Off" and an unchecked drawer box becomes 0, matching what
                // FillEmployeeInfo reads.
                selectedEmployee.No_open_drawer = (this.chkNoOpen.IsChecked == true) ? 1 : 0;
                selectedEmployee.Employee_work_mon = (this.chkBoxMon.IsChecked == true) ? "Work" : "Off";
                selectedEmployee.Employee_work_tue = (this.chkBoxTue.IsChecked == true) ? "Work" : "Off";
                selectedEmployee.Employee_work_wed = (this.chkBoxWed.IsChecked == true) ? "Work" : "Off";
                selectedEmployee.Employee_work_thu = (this.chkBoxThu.IsChecked == true) ? "Work" : "Off";
                selectedEmployee.Employee_work_fri = (this.chkBoxFri.IsChecked == true) ? "Work" : "Off";
                selectedEmployee.Employee_work_sat = (this.chkBoxSat.IsChecked == true) ? "Work" : "Off";
                selectedEmployee.Employee_work_sun = (this.chkBoxSun.IsChecked == true) ? "Work" : "Off";

                // The colour text is stored as typed or as set by the colour picker, such as
                // #FF00FF00; an empty box keeps the old colour.
                if (this.TxtBoxBGColor.Text != string.Empty)
                    selectedEmployee.Employee_Btn_Color = this.TxtBoxBGColor.Text;


                // Employee Service By Category ID
                var wChildren = this.wrapPanServiceSelect.Children.OfType<Button>();
                foreach (Button b in wChildren)
                {
                    if (b.Background == Brushes.LightPink)
                    {
                        int intCategoryID = Convert.ToInt32(b.Name.Replace("btn", ""));
                        int intEmployeeID = Convert.ToInt32(this.TxtBoxID.Text);
                        List<EmployeeService> list = empServiceList.FindAll(x => x.Employee_id == intEmployeeID && x.Category_id == intCategoryID);
                        if (list.Count > 0)
                        {
                            foreach (EmployeeService x in list)
                            {
                                x.Selected = true;
                            }
                        }
                        else
                        {
                            EmployeeService aEmpService = new EmployeeService();
                            aEmpService.ID = -1;
                            aEmpService.Employee_id = intEmployeeID;
                            aEmpService.Category_id = intCategoryID;
                            aEmpService.Selected = true;
                            empServiceList.Add(aEmpService);
                        }
                    }
                    else
                    {
                        // Buttons that aren't pink are recorded too, as Selected false, so after
                        // this loop every button has at least one entry for this employee id.
                        int intCategoryID = Convert.ToInt32(b.Name.Replace("btn", ""));
                        int intEmployeeID = Convert.ToInt32(this.TxtBoxID.Text);
                        List<EmployeeService> list = empServiceList.FindAll(x => x.Employee_id == intEmployeeID && x.Category_id == intCategoryID);
                        if (list.Count > 0)
                        {
                            foreach (EmployeeService x in list)
                            {
                                x.Selected = false;
                            }
                        }
                        else
                        {
                            EmployeeService aEmpService = new EmployeeService();
                            aEmpService.ID = -1;
                            aEmpService.Employee_id = intEmployeeID;
                            aEmpService.Category_id = intCategoryID;
                            aEmpService.Selected = false;
                            empServiceList.Add(aEmpService);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Work times are parsed after the other fields, and one unreadable time such as
            // "25:00" abandons the whole update. A blank box keeps the stored time. A readable one
            // gets today's date with that time of day, as Convert.ToDateTime does for time-only
            // text.
            try
            {
                if (!String.IsNullOrEmpty(this.TxtBoxMonStart.Text))
                {
                    selectedEmployee.Employee_work_mon_start = Convert.ToDateTime(this.TxtBoxMonStart.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxMonEnd.Text))
                {
                    selectedEmployee.Employee_work_mon_end = Convert.ToDateTime(this.TxtBoxMonEnd.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxTueStart.Text))
                {
                    selectedEmployee.Employee_work_tue_start = Convert.ToDateTime(this.TxtBoxTueStart.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxTueEnd.Text))
                {
                    selectedEmployee.Employee_work_tue_end = Convert.ToDateTime(this.TxtBoxTueEnd.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxWedStart.Text))
                {
                    selectedEmployee.Employee_work_wed_start = Convert.ToDateTime(this.TxtBoxWedStart.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxWedEnd.Text))
                {
                    selectedEmployee.Employee_work_wed_end = Convert.ToDateTime(this.TxtBoxWedEnd.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxThuStart.Text))
                {
                    selectedEmployee.Employee_work_thu_start = Convert.ToDateTime(this.TxtBoxThuStart.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxThuEnd.Text))
                {
                    selectedEmployee.Employee_work_thu_end = Convert.ToDateTime(this.TxtBoxThuEnd.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxFriStart.Text))
                {
                    selectedEmployee.Employee_work_fri_start = Convert.ToDateTime(this.TxtBoxFriStart.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxFriEnd.Text))
                {
                    selectedEmployee.Employee_work_fri_end = Convert.ToDateTime(this.TxtBoxFriEnd.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxSatStart.Text))
                {
                    selectedEmployee.Employee_work_sat_start = Convert.ToDateTime(this.TxtBoxSatStart.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxSatEnd.Text))
                {
                    selectedEmployee.Employee_work_sat_end = Convert.ToDateTime(this.TxtBoxSatEnd.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxSunStart.Text))
                {
                    selectedEmployee.Employee_work_sun_start = Convert.ToDateTime(this.TxtBoxSunStart.Text);
                }
                if (!String.IsNullOrEmpty(this.TxtBoxSunEnd.Text))
                {
                    selectedEmployee.Employee_work_sun_end = Convert.ToDateTime(this.TxtBoxSunEnd.Text);
                }
            }
            catch
            {
                MyMessageBox.Show("Invalid Time. Please enter the correct time.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The question comes only after every check passes. Answering No discards the clone,
            // so the list and the database keep the old employee record.
            MessageBoxResult result = MyMessageBox.Show("Would you like to save the information for this employee?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (success == true && result == MessageBoxResult.Yes)
            {
                try
                {
                    // The list slot is replaced only when updateEmployeeToDB returns true; a false
                    // result leaves the old object listed and shows no message.
                    if (selectedEmployee.updateEmployeeToDB())
                    {
                        // IndexOf must run before the field is reassigned on the next line, since
                        // it looks up the old object that the grid row still holds. The clone then
                        // takes that slot and becomes the selected employee for later edits.
                        employeeList[employeeList.IndexOf(this.selectedEmployee)] = selectedEmployee;
                        this.selectedEmployee = selectedEmployee;
                        this.dgEmployees.ItemsSource = employeeList;
                        this.dgEmployees.Items.Refresh();
                        // The row is selected again by id, which may have just changed, so the
                        // form reloads from the saved clone.
                        this.dgEmployees.SelectedIndex = employeeList.FindIndex(x => x.Employee_id == selectedEmployee.Employee_id);
                        MyMessageBox.Show("Complete.", MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.None);

                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Update an Employee", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Resets the text boxes, the day checkboxes and the salary type. The masked password box,
        /// position, no-open-drawer box, colour and service toggles are not touched here.
        /// </summary>
        private void clearAllFields()
        {
            this.TxtBoxID.Clear();
            this.TxtBoxPassword.Clear();
            this.TxtBoxFirstName.Clear();
            this.TxtBoxLastName.Clear();
            this.TxtBoxAddress1.Clear();
            this.TxtBoxAddress2.Clear();
            this.TxtBoxCity.Clear();
            this.TxtBoxState.Clear();
            this.TxtBoxZip.Clear();
            this.TxtBoxEmail.Clear();
            this.TxtBoxMobile.Clear();
            this.TxtBoxMobile.Clear();
            this.TxtBoxMobile.Clear();
            this.TxtBoxCommService.Clear();
            this.TxtBoxCommProduct.Clear();
            this.TxtBoxSalaryAmount.Clear();
            this.TxtBoxDOB.Clear();
            this.chkBoxMon.IsChecked = false;
            this.chkBoxTue.IsChecked = false;
            this.chkBoxWed.IsChecked = false;
            this.chkBoxThu.IsChecked = false;
            this.chkBoxFri.IsChecked = false;
            this.chkBoxSat.IsChecked = false;
            this.chkBoxSun.IsChecked = false;
            this.TxtBoxMonStart.Clear();
            this.TxtBoxMonEnd.Clear();
            this.TxtBoxTueStart.Clear();
            this.TxtBoxTueEnd.Clear();
            this.TxtBoxWedStart.Clear();
            this.TxtBoxWedEnd.Clear();
            this.TxtBoxThuStart.Clear();
            this.TxtBoxThuEnd.Clear();
            this.TxtBoxFriStart.Clear();
            this.TxtBoxFriEnd.Clear();
            this.TxtBoxSatStart.Clear();
            this.TxtBoxSatEnd.Clear();
            this.TxtBoxSunStart.Clear();
            this.TxtBoxSunEnd.Clear();
            this.comBoxSalaryType.SelectedIndex = -1;
        }

        /// <summary>
        /// After a confirm, deletes the employee whose id is in TxtBoxID, which is read from the
        /// box rather than from the grid row. An owner, meaning position "Manager" with last name
        /// OWNER in any case such as "Owner", can't be deleted, and neither can anyone named as the
        /// employee on an appointment in pos.appointmentList. An id with no matching employee
        /// leaves emp null, and the resulting exception is shown by the catch.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(this.TxtBoxID.Text))
            {
                MyMessageBox.Show("Please, Select an employee.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            MessageBoxResult result = MyMessageBox.Show("Would you like to delete the information for this employee? This will remove them from the database.", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                try
                {
                    int employee_id = Convert.ToInt32(this.TxtBoxID.Text);
                    Employee emp = employeeList.Find(x => x.Employee_id == employee_id);
                    if (emp.Employee_position == "Manager" && emp.Employee_last_name.ToUpper() == "OWNER")
                    {
                        MyMessageBox.Show("You cannot delete an owner.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    Appointment ppt = new Appointment();
                    if (pos.appointmentList.Find(x => x.Appointment_employee_id == emp.Employee_id) != null)
                    {
                        MyMessageBox.Show("An employee cannot be deleted if s/he is listed on the Appointment List. Please edit the appointment to remove this employee from the system.", 
                            MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // The database delete comes first; only when it reports success is every list
                    // entry with that id removed.
                    if (emp.deleteEmployeeToDB())
                    {
                        employeeList.RemoveAll(x => x.Employee_id == employee_id);
                        // Setting null first forces the grid to rebuild, because assigning the
                        // list it already holds would not change ItemsSource. This also drops any
                        // search filter.
                        this.dgEmployees.ItemsSource = null;
                        this.dgEmployees.ItemsSource = employeeList;
                        clearAllFields();
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Delete an Employee", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        /// <summary>
        /// Loads the chosen row into the form and the service toggles. A SelectedIndex of -1,
        /// meaning nothing is selected, passes the test, so selectedEmployee becomes null and the
        /// form keeps its last contents. Handled stops SelectionChanged from bubbling to parent
        /// elements.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((DataGrid)sender).SelectedIndex < dgEmployees.Items.Count)
            {
                selectedEmployee = (Employee)((DataGrid)sender).SelectedItem;
                if (selectedEmployee != null)
                {
                    this.FillEmployeeInfo(selectedEmployee);
                    this.FillEmpService(selectedEmployee.Employee_id);
                }
                e.Handled = true;
            }
            else
            {
                selectedEmployee = null;
                clearAllFields();
            }
        }

        /// <summary>
        /// Edits a text box through the on-screen keyboard. The box's text goes in, and whatever
        /// inputText holds after the modal dialog closes is written back. Focus then moves to
        /// btnClose, which is made focusable first because Focus does nothing on an element that
        /// isn't, so the edited box loses focus.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)sender).Name;
            string txt = ((TextBox)sender).Text;

            PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
            keyboard.pos = pos;
            keyboard.inputText = txt;
            keyboard.ShowDialog();
            ((TextBox)sender).Text = keyboard.inputText;
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        /// <summary>
        /// Builds a filtered list by matching the keyword against employee id, first name, last
        /// name, position and mobile, in that order. The first match adds the employee, so no one
        /// is listed twice. Regex.Escape makes typed characters match literally, so "j.s" finds
        /// only text containing j.s and not "jos". An empty keyword restores the full list.
        /// </summary>
        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            string newKeyword = this.TxtBoxKeyword.Text.ToLower();
            string keywordNoSpecial = newKeyword.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");
            newKeyword = Regex.Escape(newKeyword);
            filteredEmployeeList.Clear();
            if (!String.IsNullOrEmpty(newKeyword))
            {
                foreach (Employee x in pos.employeeList)
                {
                    if (Regex.IsMatch((x.Employee_id.ToString()), newKeyword, RegexOptions.IgnoreCase))
                    {
                        filteredEmployeeList.Add(x);
                    }
                    else if (Regex.IsMatch(x.Employee_first_name, newKeyword, RegexOptions.IgnoreCase))
                    {
                        filteredEmployeeList.Add(x);
                    }
                    else if (Regex.IsMatch(x.Employee_last_name, newKeyword, RegexOptions.IgnoreCase))
                    {
                        filteredEmployeeList.Add(x);
                    }
                    else if (Regex.IsMatch(x.Employee_position ?? "", newKeyword, RegexOptions.IgnoreCase))
                    {
                        filteredEmployeeList.Add(x);
                    }
                    else if (Regex.IsMatch(x.Employee_mobile ?? "", newKeyword, RegexOptions.IgnoreCase))
                    {
                        filteredEmployeeList.Add(x);
                    }
                }
                this.dgEmployees.ItemsSource = filteredEmployeeList;
            }
            else
            {
                this.dgEmployees.ItemsSource = employeeList;
            }
            this.dgEmployees.Items.Refresh();
        }

        /// <summary>
        /// Chooses which password control is visible from IsChecked, so the one handler serves both
        /// checking and unchecking. The change handlers below keep the two controls' text equal, so
        /// nothing is copied here.
        /// </summary>
        private void chkBoxPassword_Checked(object sender, RoutedEventArgs e)
        {
            if (this.chkBoxPassword.IsChecked == true)
            {
                this.pwdBoxPassword.Visibility = Visibility.Hidden;
                this.TxtBoxPassword.Visibility = Visibility.Visible;
            }
            else
            {
                this.pwdBoxPassword.Visibility = Visibility.Visible;
                this.TxtBoxPassword.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Mirrors the masked box into the plain one on each password change.
        /// </summary>
        private void Execute_PwdBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            this.TxtBoxPassword.Text = this.pwdBoxPassword.Password;
        }
        /// <summary>
        /// The inequality test ends the echo. Copying the text into the masked box raises its
        /// change handler, which copies the same value back; at that point the test finds the two
        /// equal and stops.
        /// </summary>
        private void Execute_TextBoxPasswordChanged(object sender, TextChangedEventArgs e)
        {
            if (this.TxtBoxPassword.Text != this.pwdBoxPassword.Password)
            {
                this.pwdBoxPassword.Password = this.TxtBoxPassword.Text;
            }
        }

        private void comBoxSalaryType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Moves the selection one row up, stopping at the first row, and scrolls it into view.
        /// DataGrid_SelectionChanged then refills the form and the toggles.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            this.dgEmployees.Focus();
            if (this.dgEmployees.SelectedIndex > 0)
            {
                this.dgEmployees.SelectedIndex--;
            }
            this.dgEmployees.ScrollIntoView(this.dgEmployees.SelectedItem);
            e.Handled = true;
        }
        /// <summary>
        /// The same one-row step downward, stopping at the last row, Items.Count - 1.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            this.dgEmployees.Focus();
            if (this.dgEmployees.SelectedIndex < this.dgEmployees.Items.Count - 1)
            {
                this.dgEmployees.SelectedIndex++;
            }
            this.dgEmployees.ScrollIntoView(this.dgEmployees.SelectedItem);
            e.Handled = true;
        }

        /// <summary>
        /// Pages the grid down by sending it a synthetic PageDown key press (Key.Next) through
        /// InputManager, so DataGrid's own paging decides how far to move. The grid is focused
        /// first because the key goes to the focused element. CurrentCell is set from the first
        /// selected cell so that paging starts at the selected row; with nothing selected,
        /// SelectedCells[0] throws and the catch shows the error.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.dgEmployees.Focus();
                this.dgEmployees.CurrentCell = this.dgEmployees.SelectedCells[0];
                System.Windows.Input.KeyEventArgs eventArgs = new System.Windows.Input.KeyEventArgs(
                    System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, System.Windows.Input.Key.Next)
                {
                    RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent
                };
                System.Windows.Input.InputManager.Current.ProcessInput(eventArgs);

                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Mirror of the page-down handler, using Key.Prior, which is PageUp.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.dgEmployees.Focus();
                this.dgEmployees.CurrentCell = this.dgEmployees.SelectedCells[0];
                System.Windows.Input.KeyEventArgs eventArgs = new System.Windows.Input.KeyEventArgs(
                    System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, System.Windows.Input.Key.Prior)
                {
                    RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent
                };
                System.Windows.Input.InputManager.Current.ProcessInput(eventArgs);

                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Selecting row 0 raises DataGrid_SelectionChanged, which fills the form and the toggles.
        /// An empty grid leaves both the selection and the form as they were.
        /// </summary>
        private void SelectFirstCell()
        {
            try
            {
                if (dgEmployees.Items.Count > 0)
                {
                    this.dgEmployees.SelectedIndex = 0;
                    this.dgEmployees.Focusable = true;
                    this.dgEmployees.Focus();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : SelectFirstCell", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the full list again without clearing the keyword box, then selects the first row.
        /// </summary>
        private void btnViewAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.dgEmployees.ItemsSource = employeeList;
                this.dgEmployees.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnViewAll_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Works like ExcuteFocused but opens the keyboard popup with Options set to 2.
        /// BtnKeyDOB_Click uses it for the date of birth, and any exception is shown rather than
        /// thrown.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                string txt = ((TextBox)sender).Text;

                PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
                keyboard.pos = pos;
                keyboard.Options = 2;
                keyboard.inputText = txt;
                keyboard.ShowDialog();
                ((TextBox)sender).Text = keyboard.inputText;
                this.btnClose.Focusable = true;
                this.btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Picks a date with CalendarWindow, starting in Decade mode so that a year is chosen
        /// first. Existing text is parsed with DateTime.Parse, which throws for text that isn't a
        /// date and isn't caught here. A confirmed date is written as a short date string, the form
        /// btnUpdate_Click reads back.
        /// </summary>
        private void PopCalendar_OLD(object sender, RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            CalendarWindow callendarWindow = new CalendarWindow();
            callendarWindow.DispalyMode = CalendarMode.Decade;
            if (!String.IsNullOrEmpty(txt))
            {
                callendarWindow.selectedDate = DateTime.Parse(txt);
            }
            callendarWindow.ShowDialog();
            if (callendarWindow.DialogResult == true)
            {
                DateTime dt = callendarWindow.returnDate;
                ((TextBox)sender).Text = callendarWindow.returnDate.ToShortDateString();
            }
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }
        /// <summary>
        /// Reruns the filter on every keyword change, so the grid follows the typing.
        /// </summary>
        private void TxtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterMembers();
        }
        /// <summary>
        /// Live version of the search. An id match adds the employee and skips the other tests;
        /// otherwise first name, last name, mobile and date of birth are tried in turn, each
        /// guarded against empty values, and position is not searched. The first matching row is
        /// then selected, which refills the form. Errors go to a standard MessageBox.
        /// </summary>
        private void FilterMembers()
        {
            try
            {
                string newKeyword = this.TxtBoxKeyword.Text.ToLower();
                newKeyword = Regex.Escape(newKeyword);
                filteredEmployeeList.Clear();
                if (!String.IsNullOrEmpty(newKeyword))
                {
                    foreach (Employee x in pos.employeeList)
                    {
                        if (!string.IsNullOrEmpty(x.Employee_id.ToString()))
                        {
                            if (Regex.IsMatch((x.Employee_id.ToString()), newKeyword, RegexOptions.IgnoreCase))
                            {
                                filteredEmployeeList.Add(x);
                                continue;
                            }
                        }
                        if (!string.IsNullOrEmpty(x.Employee_first_name) && Regex.IsMatch(x.Employee_first_name, newKeyword, RegexOptions.IgnoreCase))
                        {
                            filteredEmployeeList.Add(x);
                        }
                        else if (!string.IsNullOrEmpty(x.Employee_last_name) && Regex.IsMatch(x.Employee_last_name, newKeyword, RegexOptions.IgnoreCase))
                        {
                            filteredEmployeeList.Add(x);
                        }
                        else if (!string.IsNullOrEmpty(x.Employee_mobile) && Regex.IsMatch(x.Employee_mobile, newKeyword, RegexOptions.IgnoreCase))
                        {
                            filteredEmployeeList.Add(x);
                        }
                        else if (x.Employee_dob != new DateTime())
                        {
                            if (Regex.IsMatch(String.Format("{0:yyyy-MM-dd}", x.Employee_dob).ToUpper(), newKeyword.ToUpper(), RegexOptions.IgnoreCase) ||
                                Regex.IsMatch(String.Format("{0:yyyy/MM/dd}", x.Employee_dob).ToUpper(), newKeyword.ToUpper(), RegexOptions.IgnoreCase) ||
                                Regex.IsMatch(String.Format("{0:yyyy MM dd}", x.Employee_dob).ToUpper(), newKeyword.ToUpper(), RegexOptions.IgnoreCase) ||
                                Regex.IsMatch(String.Format("{0:MM/dd/yyyy}", x.Employee_dob).ToUpper(), newKeyword.ToUpper(), RegexOptions.IgnoreCase))
                            {
                                filteredEmployeeList.Add(x);
                            }
                        }
                    }
                    this.dgEmployees.ItemsSource = filteredEmployeeList;
                }
                else
                {
                    this.dgEmployees.ItemsSource = employeeList;
                }
                dgEmployees.Items.Refresh();
                // Selecting the first result keeps the form in step with what the grid now shows.
                // An empty result leaves the form showing the previous employee.
                if (dgEmployees.Items.Count > 0)
                {
                    dgEmployees.SelectedIndex = 0;
                    dgEmployees.CurrentCell = dgEmployees.SelectedCells[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Searched", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each of these buttons passes its own text box as the sender, so ExcuteFocused edits that
        /// box; the date of birth goes through PopCalendar instead.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxKeyword, e);
        }
        private void BtnClearKeyword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.TxtBoxKeyword.Text = String.Empty;
                this.dgEmployees.ItemsSource = employeeList;
                this.dgEmployees.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnClearKeyword_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void BtnKeyFirstName_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxFirstName, e);
        }
        private void BtnKeyLastName_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxLastName, e);
        }
        private void BtnKeyDOB_Click(object sender, RoutedEventArgs e)
        {
            this.PopCalendar(this.TxtBoxDOB, e);
        }
        private void BtnKeyMobile_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxMobile, e);
        }

        private void BtnKeyEmail_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxEmail, e);
        }
        private void BtnKeyService_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxCommService, e);
        }

        private void BtnKeyProduct_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxCommProduct, e);
        }

        private void BtnKeyAddr1_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxAddress1, e);
        }
        private void BtnKeyAddr2_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxAddress2, e);
        }
        private void BtnKeyCity_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxCity, e);
        }
        private void BtnKeyState_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxState, e);
        }
        private void BtnKeyZip_Click(object sender, RoutedEventArgs e)
        {
            this.ExcuteFocused(this.TxtBoxZip, e);
        }
        private void chkNoOpen_Click(object sender, RoutedEventArgs e)
        {
        }

        private void pwdBoxPassword_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// One button toggles all services, with its caption as the state. Under "Select All",
        /// every button turns LightPink and the caption becomes "Unselect All"; the next click does
        /// the reverse. Content is an object, so == compares references. It matches because every
        /// caption assignment in this class uses the same interned literals; a caption built at run
        /// time would never compare equal.
        /// </summary>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            var wChildren = this.wrapPanServiceSelect.Children.OfType<Button>();
            foreach (Button b in wChildren)
            {
                if (this.btnSelectAll.Content == "Select All")
                {
                    b.Background = Brushes.LightPink;
                }
                else
                {
                    b.Background = Brushes.White;
                }
            }
            if (this.btnSelectAll.Content == "Select All")
            {
                this.btnSelectAll.Content = "Unselect All";
            }
            else
            {
                this.btnSelectAll.Content = "Select All";
            }
        }

        /// <summary>
        /// Opens the colour picker. On a true result, it shows the colour on the swatch and puts
        /// its #AARRGGBB string in the text box, which btnUpdate_Click saves.
        /// </summary>
        private void BtnBGColor_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popColor = new PopupGetColorWindow();
            popColor.ShowDialog();
            if (popColor.DialogResult == true)
            {
                this.BtnBGColor.Background = new SolidColorBrush(popColor.selectedColor);
                this.TxtBoxBGColor.Text = new SolidColorBrush(popColor.selectedColor).ToString();
            }
        }

        /// <summary>
        /// Recolours the swatch from the text box. Text that BrushConverter can't read, such as a
        /// half-typed #F, throws; the catch reports it and puts back the string of the swatch's
        /// current brush.
        /// </summary>
        private void TxtBoxBGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            BrushConverter bc = new BrushConverter();
            try
            {
                SolidColorBrush newBrush = bc.ConvertFromString(((TextBox)sender).Text) as SolidColorBrush;
                this.BtnBGColor.Background = new SolidColorBrush(newBrush.Color);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : TxtBoxBGColor_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
                ((TextBox)sender).Text = this.BtnBGColor.Background.ToString();
            }
        }
    }
}
