/*
 * Shows a popup for an incoming call and looks the caller up in pos.customerList by mobile or
 * phone number. It fills the labels from the matching customer, or from a "New customer"
 * placeholder, and shows the add-customer panel only when there is no match. A DispatcherTimer
 * started in the constructor closes the popup once its interval passes. ContentRendered_Event
 * builds a CallerID record, saves it, and adds it to pos.callerIDList only if the save succeeds.
 * The Appointment and Add Customer buttons close the popup first and then open the next window for
 * the same caller.
 */
using SalonDB;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Salon
{
    /// <summary>
    /// PopupCallWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupCallWindow : Window
    {
        public Pos pos;
        Customer foundCustomer;
        string phoneNum;
        string lineNum;

        private DispatcherTimer dispatcherTimer;         // Timer
        private bool bDragging;

        public PopupCallWindow()
        {
        }

        public PopupCallWindow(Pos pos, string lineNum, string indInOutbound, string indStartEnd, string phoneNum, string callerName, DateTime datetime)
        {
            InitializeComponent();
            Util.FullScreen(this);

            this.pos = pos;

            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // The label shows the number exactly as received, before the punctuation is stripped
            // below.
            lblPhoneNum.Content = phoneNum;
            lblName.Text = callerName;
            lblDateTime.Content = datetime.ToString();

            // Strips '-', '(' and ')', so "(555)123-4567" becomes "5551234567"; spaces are kept,
            // and Find below compares exactly, so stored numbers must use the same stripped form
            // to match.
            phoneNum = phoneNum.Replace("-", "").Replace("(", "").Replace(")", "");
            this.phoneNum = phoneNum;
            this.lineNum = lineNum;

            // Find returns the first customer whose mobile or phone equals the stripped number, or
            // null when none does.
            foundCustomer = pos.customerList.Find(x => x.Customer_mobile == phoneNum || x.Customer_phone == phoneNum);

            if (foundCustomer != null)
            {
                lblName.Text = foundCustomer.Customer_name;
                lblAddress.Text = foundCustomer.Customer_address1 + " " + foundCustomer.Customer_address2 + " " +
                    foundCustomer.Customer_city + " " + foundCustomer.Customer_state + " " + foundCustomer.Customer_zip;
                lblLastDateTime.Content = foundCustomer.Customer_lastVisitDate.ToString();
            }
            else
            {
                lblName.Text = "New customer";
                lblAddress.Text = string.Empty;
                lblLastDateTime.Content = string.Empty;
            }

            if (foundCustomer != null)
            {
                GrdAddCustomer.Visibility = Visibility.Collapsed;
            }
            else
            {
                GrdAddCustomer.Visibility = Visibility.Visible;
            }

            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // TimeSpan(days, hours, minutes, seconds) makes CallerIDPopupTime a count of seconds,
            // so a value of 10 closes the popup 10 seconds after it opens; the first tick closes
            // it.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, Global.CallerIDPopupTime);

            dispatcherTimer.Start();
        }

        /// <summary>
        /// Created once per popup and filled in by ContentRendered_Event, so each popup saves at
        /// most one caller record.
        /// </summary>
        CallerID newCallerID = new CallerID();

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            this.CloseWindow();

        }

        private void ContentRendered_Event(object sender, EventArgs e)
        {
            if (foundCustomer != null)
            {
                newCallerID.CustomerID = foundCustomer.Customer_id.ToString();
                newCallerID.Name = foundCustomer.Customer_name;
                newCallerID.PhoneNum = phoneNum;
                newCallerID.LineNum = lineNum;
            }
            else
            {
                // Unmatched callers are recorded with customer id "0" and the name "Unknown",
                // together with the stripped number and line.
                newCallerID.CustomerID = "0";
                newCallerID.Name = "Unknown";
                newCallerID.PhoneNum = phoneNum;
                newCallerID.LineNum = lineNum;

            }
            newCallerID.Status = "Called";
            newCallerID.AddedDate = DateTime.Now;
            // When the database write reports failure, the record is not added to the in-memory
            // list, so the list only holds saved calls.
            if (!newCallerID.AddCallerIDToDB())
                return;

            pos.callerIDList.Add(newCallerID);
        }

        #region <button events>

        /// <summary>
        /// Stops the timer and detaches the tick handler before closing; removing a new
        /// EventHandler works because delegates compare equal by target and method.
        /// </summary>
        private void CloseWindow()
        {
            dispatcherTimer.Stop();

            dispatcherTimer.Tick -= new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer = null;

            GC.Collect();
            this.Close();
        }

        /// <summary>
        /// Closes this popup before a follow-up window is opened, so the timer can no longer fire
        /// while that window is in use.
        /// </summary>
        private void CheckingCloseWindows()
        {
            this.CloseWindow();

            foreach (Window win in Application.Current.Windows)
            {
                string title = win.Title;

                switch (title)
                {
                    case "Start Window":
                        break;

                    case "Main Window":
                        break;
                }
            }
        }

        private void BtnAppointment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.CheckingCloseWindows();

                // A known caller's appointment window gets the Customer object; an unknown
                // caller's gets only the stripped phone number.
                if (foundCustomer != null)
                {
                    AppointmentWindow popUp = new AppointmentWindow(foundCustomer) { pos = this.pos };
                    popUp.Show();
                }
                else
                {
                    AppointmentWindow popUp = new AppointmentWindow(this.phoneNum) { pos = this.pos };
                    popUp.Show();
                }
            }
            catch (Exception ex)
            {
                // Errors from opening the appointment window are traced and not shown to the user.
                Util.TraceErrMsg(ex, "Error : BtnAppointment_Click");
            }
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            this.CloseWindow();
        }

        private void BtnAddCustomer_Click(object sender, RoutedEventArgs e)
        {
            this.CheckingCloseWindows();

            // The customer-add dialog is opened only for an unknown caller, and ShowDialog blocks
            // until it closes.
            if (foundCustomer == null)
            {
                CustomerAddWindow customerAdd = new CustomerAddWindow(phoneNum) { pos = this.pos };
                customerAdd.ShowDialog();
            }
        }

        #endregion
    }
}
