/*
 * Lets a chosen employee clock in or out for today after typing their password on an on-screen
 * keypad. On load it fetches today's clock record for the employee, and that record's status
 * decides whether the screen offers Clock In or Clock Out. A one-minute timer keeps the shown time
 * current. On ENT the password is checked, then either the loaded record is closed with a
 * clock-out time and duration, or a new clock-in record is added, with an optional cloud copy.
 * DialogResult true tells the caller a record was saved, and selectedEmployee must be set before
 * the window is shown.
 */
namespace Salon {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using SalonDB;

    public partial class EmployeeClockInOutAddWindow : Window {
        public Pos pos;
        public SalonDB.Employee selectedEmployee;
        /// <summary>
        /// Shared record: Window_Loaded fills it, btnENT_Click updates and saves it, and its status
        /// picks both the screen mode and which database call runs.
        /// </summary>
        public SalonDB.EmployeeClockInOut employeeClockInOut = new EmployeeClockInOut();

        public EmployeeClockInOutAddWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // If the lookup fails the handler stops here, so no mode labels, timer or time display
            // are set up.
            if (employeeClockInOut.GetEmployeeClockInOutInfo(selectedEmployee, DateTime.Now.Date, null, null) == false)
                return;
            
            // After a Clock In the screen offers Clock Out; after a Clock Out, or with no usable
            // status, it offers Clock In.
            switch (getLastStatusEmployeeClockInOut()) {
                case "Clock In":         putData("Clock Out"); break;
                case "Clock Out":
                case "Clock Empty":      putData("Clock In");  break;
            }

            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 1, 0);    // Ticks every minute
            dispatcherTimer.Start();
            // Stops the timer when the window closes so it no longer ticks against a closed
            // window.
            Closed += (s, args) => dispatcherTimer.Stop();

            // Called once here because the timer's first tick comes only a minute later.
            putTime();
        }

        private void putTime() {
            // 12-hour time with AM/PM marker, for example 02:05 PM.
            lblTime.Content  = string.Format("{0:hh:mm tt}", DateTime.Now);
            lblDayofWeek.Content = DateTime.Now.DayOfWeek;
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e) {
            putTime();
        }

        /// <summary>
        /// Reduces the stored status to three cases; anything other than the two exact strings,
        /// including null, counts as "Clock Empty".
        /// </summary>
        private string getLastStatusEmployeeClockInOut() {
            string retVal = ""; 
            switch (employeeClockInOut.Employee_clockinout_status) {
                case "Clock In":    retVal = "Clock In";  break;
                case "Clock Out":   retVal = "Clock Out"; break;
                default:            retVal = "Clock Empty"; break;
            }
            return retVal; 
        }

        private void putData(string clockinout_type) {
            if (clockinout_type == "Clock In") {
                lblClockInOut.Content      = "Clock In";
                lblClockInOutDesc.Content  = "Clock In the Selected User.";
                lblClockInOutStatus.Content = "Clock In";
                ClockBlue.Visibility      = System.Windows.Visibility.Visible;
                ClockRed.Visibility       = System.Windows.Visibility.Collapsed;
            } else {
                lblClockInOut.Content     = "Clock Out";
                lblClockInOutDesc.Content = "Clock Out the Selected User. ";
                ClockBlue.Visibility      = System.Windows.Visibility.Collapsed;
                ClockRed.Visibility       = System.Windows.Visibility.Visible;
                lblClockInOutStatus.Content = "Clock Out";
            }

            txtBlkName.Text             = selectedEmployee.Employee_name;
            // Shows the year, abbreviated month name and day, separated by hyphens.
            txtBlkDate.Text             = string.Format("{0:yyyy-MMM-dd}", DateTime.Now.Date);
        }

        private void executePasswordButton_Click(object sender, RoutedEventArgs e) {
            // All keypad buttons share this handler: btnBS deletes one character, and any other
            // button appends its label text to the password.
            if (((Button)sender).Name == "btnBS") {
                processDeleteKey();
            } else {
                passwordBox.Password += ((Button)sender).Content.ToString();
            }
        }

        private void processDeleteKey() {
            string str = passwordBox.Password;
            // Guards the empty box so Substring never gets a negative length.
            if (str.Length > 0)
                passwordBox.Password = str.Substring(0, str.Length - 1);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private bool checkPasswordEmployee() {
            bool retVal = false;
            // Exact, case-sensitive comparison with the employee's stored password.
            if (passwordBox.Password == selectedEmployee.Employee_password)
                retVal = true;

            return retVal;  
        }

        private void btnENT_Click(object sender, RoutedEventArgs e) {
            string strWarningMessage = "";

            if (string.IsNullOrEmpty(passwordBox.Password)) {
                strWarningMessage = "Please enter password.";
                MyMessageBox.Show(strWarningMessage, MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (!checkPasswordEmployee()) {
                strWarningMessage = "Please enter correct password.";
                MyMessageBox.Show(strWarningMessage, MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Cleared on a mismatch so the next attempt starts from an empty box.
                passwordBox.Password = "";
                return;
            }

            employeeClockInOut.Employee_id = selectedEmployee.Employee_id;
            employeeClockInOut.Employee_first_name = selectedEmployee.Employee_first_name;
            employeeClockInOut.Employee_last_name = selectedEmployee.Employee_last_name; 

            // Uses the same status rule as at load, so the action matches the mode shown on
            // screen.
            switch (getLastStatusEmployeeClockInOut()) {
                case "Clock In":
                    employeeClockInOut.Employee_clockinout_status  = "Clock Out";
                    employeeClockInOut.Employee_clockout_time      = DateTime.Now;
                    // TimeSpan text, for example clock-in 09:00 and clock-out 17:30 give 08:30:00
                    // plus fractional seconds from DateTime.Now.
                    employeeClockInOut.Employee_duration_time      = (employeeClockInOut.Employee_clockout_time - employeeClockInOut.Employee_clockin_time).ToString();

                    // On a failed save the window stays open with no DialogResult.
                    if (employeeClockInOut.updateEmployeeClockInOutToDB() == false)
                        return;

                    // Cloud copy runs only when the setting is "1", and its result is not checked.
                    if (Global.UseCloudingReport == "1") {
                        employeeClockInOut.updateCloudClockInOutInfo();
                    }
                    break;

                case "Clock Out":
                case "Clock Empty":
                    employeeClockInOut.Employee_clockinout_status = "Clock In";
                    employeeClockInOut.Employee_clockin_time       = DateTime.Now;

                    if (employeeClockInOut.addEmployeeClockInOutToDB() == false)
                        return;

                    if (Global.UseCloudingReport == "1") {
                        employeeClockInOut.insertCloudClockInOutInfo();
                    }                   
                    break;
            }

            DialogResult = true;
            Close();
        }

    }
}
