/*
 * Shows an incoming call, looks the caller up among the open Pos's customers, and offers to book
 * an appointment or, for an unknown number, to add a customer. The constructor fills the labels,
 * matches the number and starts a timer that closes the window on its own. Once the window is
 * first rendered, the call is saved as a CallerID record and added to pos.callerIDList. Every exit
 * goes through CloseWindow, so the timer is stopped and detached before the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SalonDB;

namespace Salon
{
    public partial class PopupCallWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// One record per window, filled and saved once in ContentRendered_Event.
        /// </summary>
        private CallerID newCallerID = new CallerID();
        private Customer foundCustomer = null;
        private String phoneNum;
        private String lineNum;
        DispatcherTimer dispatcherTimer;

        public PopupCallWindow()
        {
        }

        public PopupCallWindow(Pos pos, String lineNum, string indInOutbound, string indStartEnd, String phoneNum, String callerName, DateTime datetime)
        {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            lblPhoneNum.Content = phoneNum;
            lblName.Text = callerName;
            lblDateTime.Content = datetime.ToString();
            // The displayed number keeps its formatting; only dashes and brackets are stripped for
            // matching and storage, so "(555)123-4567" becomes "5551234567", while any spaces
            // stay.
            phoneNum = (phoneNum.Replace("-", "")).Replace("(", "").Replace(")", "");
            this.phoneNum = phoneNum;
            this.lineNum = lineNum;

            // Takes the first customer whose mobile or phone equals the stripped number exactly;
            // null means the caller is treated as new.
            foundCustomer = pos.customerList.Find(
                delegate (Customer x)
                {
                    return (x.Customer_mobile == phoneNum || x.Customer_phone == phoneNum);
                }
                );
            if (foundCustomer != null)
            {
                lblName.Text = foundCustomer.Customer_name;
                lblAddress.Text = foundCustomer.Customer_address1 + " " + foundCustomer.Customer_address2 + " " + foundCustomer.Customer_city + " " + foundCustomer.Customer_state + " " + foundCustomer.Customer_zip;
                lblLastDateTime.Content = foundCustomer.Customer_lastVisitDate.ToString();
            }
            else
            {
                lblName.Text = "New customer";
                lblAddress.Text = "";
                lblLastDateTime.Content = "";
            }

            // Add Customer is offered only for unknown callers, matching the check in
            // BtnAddCustomer_Click.
            if (foundCustomer != null)
            {
                GrdAddCustomer.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                GrdAddCustomer.Visibility = System.Windows.Visibility.Visible;
            }
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // The four-argument TimeSpan is days, hours, minutes and seconds, so
            // Global.CallerIDPopupTime is the number of seconds before the window closes itself.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, Global.CallerIDPopupTime);
            dispatcherTimer.Start();
        }

        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            CloseWindow();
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
                // Unknown callers are logged with customer ID "0" and the name "Unknown".
                newCallerID.CustomerID = "0";
                newCallerID.Name = "Unknown";
                newCallerID.PhoneNum = phoneNum;
                newCallerID.LineNum = lineNum;
            }
            newCallerID.Status = "Called";
            newCallerID.AddedDate = DateTime.Now;
            // The call joins the in-memory list only after the database insert succeeds.
            if (!(newCallerID.AddCallerIDToDB()))
            {
                return;
            }
            pos.callerIDList.Add(newCallerID);
        }
        private void CloseWindow()
        {
            // Stopping and detaching the timer before Close keeps it from ticking for a closed
            // window.
            dispatcherTimer.Stop();
            dispatcherTimer.Tick -= dispatcherTimer_Tick;
            dispatcherTimer = null;
            GC.Collect();

            this.Close();
        }
        private void CheckingCloseWindows()
        {
            CloseWindow();
            foreach (Window currentWindow in App.Current.Windows)
            {
                switch (currentWindow.Title)
                {
                    case "Start Window":
                        break;
                    case "Main Window":
                        break;
                    default:
                        break;
                }
            }
        }
        private void BtnAppointment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This pop-up closes before the appointment window opens; a matched customer is
                // passed whole, otherwise only the stripped number is passed.
                CheckingCloseWindows();
                if (foundCustomer != null)
                    new AppointmentWindow(foundCustomer) { pos = this.pos }.Show();
                else
                    new AppointmentWindow(phoneNum) { pos = pos }.Show();
            }
            catch (Exception error) { Util.TraceErrMsg(error, "Error : BtnAppointment_Click"); }
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        private void BtnAddCustomer_Click(object sender, RoutedEventArgs e)
        {
            CheckingCloseWindows();
            if (foundCustomer == null)
            {
                new CustomerAddWindow(phoneNum) { pos = pos }.ShowDialog();
            }
        }
    }
}
