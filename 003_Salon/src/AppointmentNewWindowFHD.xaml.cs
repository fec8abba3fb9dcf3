/*
 * Drives a full-screen booking form: services are picked from two category strips and a 5×8 button
 * grid, priced, totalled with tax and saved as an Appointment. The caller sets pos,
 * selectedEmployee, startTime, timePerHour and closeTime before showing it. Window_Loaded fills
 * the time boxes and builds the category and service buttons, then requires a PopupGetHoursWindow
 * dialog to confirm the hours, or the window closes. Each added service carries its duration, so
 * the end time follows the summed durations after every add or void, while start-minute and
 * duration changes recompute it from the duration box. The Company_allow_beyond_hours setting
 * decides whether closing checks run on save and whether the end boxes are pulled back to closing
 * time. Save rebuilds the times from the boxes and validates them, stores the appointment, may
 * call addAppointmentToCloudDB and emails the customer before closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using SalonDB;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Documents;
using MailKit.Net.Smtp;
using System.Threading;

using MimeKit;
using MailKit;
using MailKit.Security;
using System.Reflection;

namespace Salon
{
    /// <summary>
    /// AppointmentNewWindow.xaml 의 상호 작용 논리
    /// </summary>
    public partial class AppointmentNewWindowFHD : Window
    {
        /// <summary>
        /// Shared point-of-sale state: config, company details, category, service and employee
        /// lists, and the appointment list that a saved booking joins. Window_Loaded and many
        /// handlers dereference it, so it must be set before the window is shown.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Employee for the booking. orderService copies its id and name into each detail, and
        /// saveAppointmentInformation copies them into the appointment. While it is null, a service
        /// click or a save fails inside their catch blocks instead of adding or storing anything.
        /// </summary>
        public Employee selectedEmployee;
        /// <summary>
        /// The Customer constructor can preset it, and setTextContents shows it only when it is
        /// set. If it is still null at save time, saveAppointmentInformation opens the customer
        /// list itself.
        /// </summary>
        public Customer selectedCustomer;

        /// <summary>
        /// Slots per hour in both minute boxes. setComboBoxTime divides 60 by it when choosing the
        /// start-minute index, so 0, or any value above 60 where 60 divided by it is 0, makes that
        /// step throw.
        /// </summary>
        public int timePerHour;
        public System.DateTime openTime;   // hour & minute only using
        /// <summary>
        /// Bounds the end-hour list in setComboBoxTime. When beyond-hours booking is off, it also
        /// bounds the closing checks in btnSave_Click and saveAppointmentInformation.
        /// </summary>
        public System.DateTime closeTime; // hour & minute only using
        /// <summary>
        /// Caller number from the phone-number constructor. When it is not empty, Window_Loaded
        /// first sends the user through the add-customer dialog.
        /// </summary>
        string callPhoneNum;

        /// <summary>
        /// Starts empty. putServiceButtons points it at pos.categoryList, and
        /// createTopCategoryButtons then replaces it with a Sort_order-ordered copy, so the
        /// getFirst helpers and the click handler scan in sort order.
        /// </summary>
        public List<Category> categoryList = new List<Category>();
        /// <summary>
        /// Searched by grid cell and subcategory, both when drawing the grid and when a button is
        /// clicked. putServiceButtons points it at pos.serviceList.
        /// </summary>
        public List<Service> serviceList = new List<Service>();

        /// <summary>
        /// The caller supplies its date and hour. calculateServiceTime,
        /// calculateServiceTimeWithDuration and saveAppointmentInformation replace only the minute,
        /// while the hours dialog in Window_Loaded may replace the whole value.
        /// </summary>
        public System.DateTime startTime { get; set; }
        /// <summary>
        /// End of the booking. It is derived from the duration box or from summed service
        /// durations, may be replaced by the hours dialog, and is finally rebuilt from the end
        /// boxes on save.
        /// </summary>
        public System.DateTime endTime { get; set; }
        public System.DateTime Appointment_startTime { get; set; }
        /// <summary>
        /// Minutes of the service most recently clicked, read from its Service_Duration. Each add
        /// overwrites it and copies it into that detail only, so the end time comes from the sum
        /// over details rather than from this field.
        /// </summary>
        public int intServiceDuration = 30;

        /// <summary>
        /// Rounded amounts kept by the last putTotalPrice call.
        /// </summary>
        double _total = 0, _balance = 0, _tax = 0;
        /// <summary>
        /// Parent of the subcategory last clicked, or the first active root after
        /// putServiceButtons. orderService stores it, and looks up its name, in each detail.
        /// </summary>
        private int selectedTopCategoryId = -1;
        /// <summary>
        /// Subcategory whose services fill the grid. getService and checkInServiceList match
        /// services against it, and -1 means none was found.
        /// </summary>
        private int selectedSubCategoryId = -1;
        /// <summary>
        /// Ids chosen when the strips were first built, kept beside the selected ids that later
        /// subcategory clicks overwrite.
        /// </summary>
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;

        /// <summary>
        /// Viewport width read by the paging buttons. Each click reads it again, so resizing the
        /// window changes the page size.
        /// </summary>
        private double ScrollHorizontalOffset;
        /// <summary>
        /// Offset last requested for the subcategory strip. Paging steps from this stored value
        /// rather than from the viewer's own offset.
        /// </summary>
        private double currentSubHorizontal = 0.0;
        /// <summary>
        /// The matching stored offset for the top category strip, so each strip pages on its own.
        /// </summary>
        private double currentTopHorizontal = 0.0;

        /// <summary>
        /// Services added to this booking. It is the list view's source, the basis of the totals
        /// and of the summed duration, and the detail list copied into the saved Appointment.
        /// btnVoid_Click removes from it by list index.
        /// </summary>
        public ObservableCollection<AppointmentDetail> appointmentCollection = new ObservableCollection<AppointmentDetail>();

        /// <summary>
        /// Each constructor enlarges the window to full screen and shows any setup failure in a
        /// message box instead of throwing, so the caller still gets a window object.
        /// </summary>
        public AppointmentNewWindowFHD()
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Presets the customer, which setTextContents shows when the window loads.
        /// </summary>
        public AppointmentNewWindowFHD(Customer customer)
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
                selectedCustomer = customer;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps an incoming call's number. Window_Loaded then asks for that caller to be added as
        /// a customer before anything else.
        /// </summary>
        public AppointmentNewWindowFHD(string callPhoneNum)
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
                this.callPhoneNum = callPhoneNum;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once when the window is shown and relies on the public fields being set
            // beforehand. The order matters: labels and minute boxes first, then the first end
            // time, the buttons, the optional customer add, the clock and finally the hours
            // dialog. Any exception skips the remaining steps and shows a Window_Loaded error.
            try
            {
                setTextContents();
                // Keeps the caller's start before calculateServiceTime replaces its minute, so the
                // hours dialog begins from the value the caller passed.
                System.DateTime openDay = startTime;

                // Must run before calculateServiceTime, which reads the start-minute item that
                // setComboBoxTime selects.
                setComboBoxTime();
                // Attached only after the minute boxes are filled, so this handler never runs
                // while calculateServiceTime would find no start minute to read.
                comBoxDuration.SelectionChanged += comBoxDuration_SelectionChanged;

                // Computes the first end from the selected start minute and duration. The hours
                // dialog below may replace both times.
                calculateServiceTime();
                // Builds the category strips and the service grid for the first active
                // subcategory.
                putServiceButtons();

                // A caller-ID start needs that number stored as a customer first. Cancelling the
                // add dialog leaves no customer, and save will then open the customer list.
                if (!String.IsNullOrEmpty(callPhoneNum))
                {
                    var result = MyMessageBox.Show("Customer must be added to the customer list before making an appointment. ", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    CustomerAddWindow customerAddWindow = new CustomerAddWindow(callPhoneNum);
                    customerAddWindow.pos = pos;
                    customerAddWindow.ShowDialog();

                    if (customerAddWindow.DialogResult == true)
                    {
                        selectedCustomer = customerAddWindow.addedCustomer;
                        TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                        TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                        // The ###-###-#### pattern groups the numeric mobile value, so 1112223333
                        // shows as 111-222-3333.
                        TxtBoxCustomerMobile.Text = String.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                    }
                }

                // Timer
                var timer = new DispatcherTimer();
                // The timer refreshes the clock label every second on the UI thread and stops when
                // the window closes. The label is also filled at once, so it is not blank for the
                // first second.
                timer.Tick += new EventHandler(dispatcherTimer_Tick);
                timer.Interval = new TimeSpan(0, 0, 1); //1 seconds
                timer.Start();
                this.Closed += (s, args) => timer.Stop();
                lbl_Current_Time.Content = System.DateTime.Now.ToString();

                // Asks for the booking hours in a modal dialog. The dialog receives the end-hour
                // and end-minute boxes in both its start and end slots, and openDay as its start.
                PopupGetHoursWindow timework_assign = new PopupGetHoursWindow();
                timework_assign.comboStartHour = comBoxEndHour;
                timework_assign.comboStartMin = comBoxEndMinute;
                timework_assign.comboEndHour = comBoxEndHour;
                timework_assign.comboEndMin = comBoxEndMinute;
                timework_assign.startTime = openDay;
                timework_assign.pos = pos;
                timework_assign.ShowDialog();
                // On a true result, the dialog's start and end replace the computed ones. The date
                // label, the hour label and the start-minute text are then refreshed to match.
                if (timework_assign.DialogResult == true)
                {
                    startTime = timework_assign.startTime;
                    endTime = timework_assign.endTime;
                    Double duration = timework_assign.duration;
                    LblToday.Content = String.Format("{0:MMM-dd-yy} ({0:ddd})", startTime, startTime);
                    lblStartHourValue.Content = String.Format("{0:tt  hh}:", startTime);
                    comBoxStartMinute.Text = String.Format("{0:mm}", startTime);
                }
                else
                {
                    // Declining the hours dialog closes the booking window without storing
                    // anything.
                    this.Close();
                }

                // In 5-minute mode, the first 20 duration items become 5 to 100 minutes, with Tags
                // of 0.083 hours per step. This runs after the first calculateServiceTime and the
                // dialog, so only later end-time calculations read the new Tags. Fewer than 20
                // markup items make the indexer throw.
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    for (int i = 0; i < 20; i++)
                    {
                        ComboBoxItem item = (ComboBoxItem)comBoxDuration.Items[i];
                        item.Tag = (0.083 * (i + 1)).ToString();
                        item.Content = ((5 * (i + 1)).ToString() + " Min");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps the clock label on the current local time.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            lbl_Current_Time.Content = System.DateTime.Now.ToString();
        }

        public void BuildTimeComboBox(System.DateTime start, System.DateTime end)
        {
        }

        private void startTimeDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public System.DateTime ComposeStartTime()
        {
            return System.DateTime.Now;
        }

        public System.DateTime ComposeEndTime()
        {
            return System.DateTime.Now;
        }

        // Save Button
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The closing and order checks run only when beyond-hours booking is off ("0");
                // otherwise saveAppointmentInformation validates alone. Both checks use the times
                // last computed, compared to the minute. With closing at 20:00, an end of 20:15
                // stops here.
                if (pos.company.Company_allow_beyond_hours == "0")
                {
                    // work 종료 시간 체크.
                    DateTime endTimeD = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0);
                    // The closing instant is built on the end's date from closeTime's hour and
                    // minute, so only the time of day is compared.
                    DateTime workEndTimeD = new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0);
                    if (endTimeD > workEndTimeD)
                    {
                        MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    // Rejects an end at or before the start.
                    DateTime appointEndTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0);
                    // Seconds are dropped on both sides. In 5-minute mode calculateServiceTime
                    // leaves fractional seconds on the end, and this comparison ignores them.
                    DateTime appointStartTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0);
                    if (appointEndTime <= appointStartTime)
                    {
                        MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }

                // The email is tried only after the appointment is stored. The window then closes
                // whatever the email outcome, because sendAppointmentEmail shows its own errors
                // instead of throwing.
                if (saveAppointmentInformation() == true)
                {
                    sendAppointmentEmail();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sends an HTML confirmation through MailKit when automatic appointment email is on. The
        /// customer address must be non-null, at least 5 characters long and contain '@'. SmtpId,
        /// which is also the login name, must pass the same length and '@' test. Each failed test
        /// shows a warning and stops. The sender shows the company name over
        /// PosSystemConfig.SmtpSender.
        /// </summary>
        private void sendAppointmentEmail()
        {
            try
            {
                // A value of 0 turns confirmations off without any message.
                if (PosSystemConfig.AutoEmailAppoint == 0)
                    return;

                if (selectedCustomer.Customer_email == null)
                {
                    MyMessageBox.Show("Missing email address.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else if (selectedCustomer.Customer_email.Length < 5 || !selectedCustomer.Customer_email.Contains("@"))
                {
                    MyMessageBox.Show("Missing email address.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // SmtpId has no null check of its own, so a null value throws here and the catch
                // below reports it.
                if (PosSystemConfig.SmtpId.Length < 5 || !PosSystemConfig.SmtpId.Contains("@"))
                {
                    MyMessageBox.Show("Please check SMTP information.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Company details supply the sender name, the subject and the signature lines.
                Company cp = pos.company;

                MimeMessage message = new MimeMessage();
                BodyBuilder bodyBuilder = new BodyBuilder();

                message.From.Add(new MailboxAddress(cp.Company_name, PosSystemConfig.SmtpSender));
                message.To.Add(new MailboxAddress(selectedCustomer.Customer_first_name + " " + selectedCustomer.Customer_last_name, selectedCustomer.Customer_email));

                message.Subject = "Appointment Scheduled: " + cp.Company_name;
                BodyBuilder builder = new BodyBuilder();

                // HTML lines separated by <br>. The appointment time comes from
                // startTime.ToString(), so it uses the current culture's default date and time
                // layout.
                string myBody = " Dear " + selectedCustomer.Customer_first_name + " " + selectedCustomer.Customer_last_name + ", <br><br>";
                myBody += " Your appointment for " + startTime.ToString() + " has been created. <br><br>";
                myBody += " We look forward to seeing you! <br><br>";
                myBody += " Sincerely, <br><br>";
                myBody += cp.Company_name + "<br>";
                myBody += cp.Company_email + "<br>";
                myBody += cp.Company_address1 + "<br>" + cp.Company_city + ", " + cp.Company_state + " " + cp.Company_zip + "<br>";

                builder.HtmlBody = myBody;

                // ToMessageBody turns the builder's HTML into the MIME body of the message.
                message.Body = builder.ToMessageBody();

                using (var client = new MailKit.Net.Smtp.SmtpClient())
                {
                    // A non-numeric SmtpPort throws before any connection is attempted, and the
                    // catch shows the error.
                    int portNum = Convert.ToInt32(PosSystemConfig.SmtpPort);
                    // SslOnConnect starts TLS as soon as the socket opens, so the configured port
                    // must expect an immediate TLS handshake rather than STARTTLS.
                    client.Connect(PosSystemConfig.Smtp, portNum, SecureSocketOptions.SslOnConnect);

                    client.Authenticate(PosSystemConfig.SmtpId, PosSystemConfig.SmtpPwd);

                    client.Send(message);
                    // Disconnect(true) sends QUIT before closing. The using block disposes the
                    // client even when an earlier step throws.
                    client.Disconnect(true);
                }
            }
            catch (Exception ex)
            {
                // Any failure here only shows a plain message box. The appointment is already
                // saved, and btnSave_Click still closes the window.
                MessageBox.Show("Account-sendEmail() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rebuilds start and end from the combo boxes, checks the rebuilt end against closing time
        /// unless hours beyond closing are allowed, asks for a customer if none is set, and then
        /// validates order and service count. It returns true only when the database insert
        /// reports success.
        /// </summary>
        private bool saveAppointmentInformation()
        {
            bool isSuccess = false;

            try
            {
                // The start minute comes from the minute box's text. Empty or non-numeric text
                // throws and is reported as an invalid start time.
                startTime = new System.DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, Convert.ToInt32(comBoxStartMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid Start Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            System.DateTime endHour;

            try
            {
                // The end hour is parsed from the selected item's Tag, the short time string that
                // setComboBoxTime wrote. With no selection, reading Tag throws and the message is
                // Invalid End Time. An unparsable Tag leaves DateTime.MinValue, which gives hour
                // 0.
                DateTime.TryParse(((ComboBoxItem)comBoxEndHour.SelectedItem).Tag.ToString(), out endHour);
                // The end minute is the end-minute box's text, so it may be typed. A value outside
                // 0 to 59 throws in the DateTime constructor. The date is always the start's date.
                endTime = new System.DateTime(startTime.Year, startTime.Month, startTime.Day, endHour.Hour, Convert.ToInt32(comBoxEndMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid End Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            // With beyond-hours booking off, an end past closing time on that date is refused.
            // With it on, this check is skipped.
            if (pos.company.Company_allow_beyond_hours == "0" && endTime > new System.DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
            {
                MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Instead of only refusing, a missing customer opens the customer list. Closing the
            // list without a choice returns false; a choice refreshes the labels and lets the save
            // continue.
            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", "", MessageBoxButton.OK, MessageBoxImage.Information);

                CustomerListWindow popupCustomerWindow = new CustomerListWindow();
                popupCustomerWindow.pos = pos;
                popupCustomerWindow.ShowDialog();

                selectedCustomer = popupCustomerWindow.selectedCustomer;

                if (selectedCustomer == null)
                {
                    return false;
                }

                setTextContents();
            }

            // Equal and reversed times get separate messages, so the user sees which case
            // occurred.
            if (System.DateTime.Compare(startTime, endTime) == 0)
            {
                MyMessageBox.Show("Choose the Time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (System.DateTime.Compare(startTime, endTime) > 0)
            {
                MyMessageBox.Show("Select the correct Start/End Time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // At least one service must be listed before an appointment is stored.
            if (appointmentCollection.Count == 0)
            {
                MyMessageBox.Show("Select the type of service.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            try
            {
                // Customer and employee names and phones are copied at save time. A null
                // selectedEmployee throws here and appears as an Error: Save message.
                Appointment insertedAppointment = new Appointment();
                insertedAppointment.Appointment_customer_id = selectedCustomer.Customer_id;
                insertedAppointment.Appointment_employee_id = selectedEmployee.Employee_id;
                insertedAppointment.Appointment_customer_name = selectedCustomer.Customer_name;
                insertedAppointment.Appointment_customer_phone = selectedCustomer.Customer_phone;
                insertedAppointment.Appointment_customer_mobilephone = selectedCustomer.Customer_mobile;
                insertedAppointment.Appointment_employee_name = selectedEmployee.Employee_name;
                insertedAppointment.Appointment_startTime = startTime;
                insertedAppointment.Appointment_endTime = endTime;
                insertedAppointment.Appointment_makeTime = System.DateTime.Now;
                insertedAppointment.Appointment_status = "Appointment";

                // Details are added in the order they appear in the list view.
                foreach (AppointmentDetail appointmentDetail in appointmentCollection)
                {
                    insertedAppointment.AppointmentDetailList.Add(appointmentDetail);
                }

                // Only a successful insert adds the booking to pos.appointmentList. When cloud
                // reporting is on ("1"), it then sends the customer's mobile and email, the start,
                // the appointment's id as read after the insert, and the full service list.
                if (insertedAppointment.addAppointmentToDB(true))
                {
                    pos.appointmentList.Add(insertedAppointment);

                    // clouding report
                    if (Global.UseCloudingReport == "1")
                    {
                        // Shoot clouding data.
                        insertedAppointment.addAppointmentToCloudDB(selectedCustomer.Customer_mobile, selectedCustomer.Customer_email, startTime, insertedAppointment.Appointment_id, pos.serviceList);
                    }

                    // Set last, so an exception from the cloud call lands in the catch and the
                    // method returns false, even though the insert and the list add have already
                    // happened.
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: Save", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return isSuccess;
        }

        /// <summary>
        /// Closes without saving, so services added here are discarded with the window.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills both minute boxes with timePerHour evenly spaced values by integer division: 4
        /// gives 00, 15, 30, 45, and 12 gives 00 to 55 in fives. It then adds one end-hour entry
        /// per hour from the start hour through closeTime's hour, and selects the start minute's
        /// slot.
        /// </summary>
        void setComboBoxTime()
        {
            try
            {
                int i;
                for (i = 0; i < timePerHour; i++)    // time Select
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    item.Padding = new Thickness(0, 5, 0, 5);
                    item.FontSize = 20;
                    item.Content = String.Format("{0:00}", (60 / timePerHour) * i);
                    comBoxStartMinute.Items.Add(item);
                }

                // The end box gets its own item objects, since one ComboBoxItem cannot sit in two
                // combo boxes at once.
                for (i = 0; i < timePerHour; i++)    // time Select
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    item.Padding = new Thickness(0, 5, 0, 5);
                    item.FontSize = 20;
                    item.Content = String.Format("{0:00}", (60 / timePerHour) * i);
                    comBoxEndMinute.Items.Add(item);
                }

                // A start of 10:00 and a close of 17:00 give eight entries. A close hour earlier
                // than the start hour gives none.
                for (i = 0; i <= closeTime.Hour - startTime.Hour; i++)         // End Hour Select
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    item.Padding = new Thickness(0, 5, 0, 5);
                    item.FontSize = 20;
                    // Content shows the period and hour, such as PM 03. Tag keeps the short time
                    // string that saveAppointmentInformation parses back under the same culture,
                    // and only the hour of that parse is used.
                    item.Content = String.Format("{0:tt hh}", startTime + TimeSpan.FromHours(i));
                    item.Tag = (startTime + TimeSpan.FromHours(i)).ToShortTimeString();
                    Console.WriteLine("Tag: {0}", item.Tag);
                    comBoxEndHour.Items.Add(item);
                }
                // Picks the slot holding the start minute: 45 with 4 slots gives 45 / 15 = 3, the
                // 45 item. A minute between slots rounds down, so 50 also selects 45.
                comBoxStartMinute.SelectedIndex = startTime.Minute / (60 / timePerHour);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : setComboBoxTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Refreshes the employee and customer boxes when those are set and leaves them unchanged
        /// when they are null. It also shows startTime's date and hour. The customer pickers and
        /// saveAppointmentInformation call it after a selection.
        /// </summary>
        void setTextContents()
        {
            try
            {
                if (selectedEmployee != null)
                {
                    TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                    TxtBoxEmployeeName.Text = selectedEmployee.Employee_name;
                }

                if (selectedCustomer != null)
                {
                    TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    TxtBoxCustomerMobile.Text = String.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }

                LblToday.Content = String.Format("{0:MMM-dd-yy} ({0:ddd})", startTime, startTime);
                // The trailing colon makes the label read as the hour part of a time such as PM
                // 03:15 once the minute box beside it shows 15.
                lblStartHourValue.Content = String.Format("{0:tt  hh}:", startTime);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : setTextContents", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Sets startTime's minute from the selected minute item and endTime to start plus the
        /// selected duration Tag in hours; for example, 14:30 with Tag 1.5 gives 16:00. It then
        /// writes the end into the end boxes or, when beyond-hours booking is on and the end passes
        /// that weekday's closing, selects the last end hour and minute. A missing selection or pos
        /// throws and is reported.
        /// </summary>
        void calculateServiceTime()
        {
            try
            {
                int startMinute = Convert.ToInt32(((ComboBoxItem)comBoxStartMinute.SelectedItem).Content);
                Double duration = Convert.ToDouble(((ComboBoxItem)comBoxDuration.SelectedItem).Tag);
                startTime = new System.DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startMinute, 0);
                endTime = startTime + System.TimeSpan.FromHours(duration);
                // In 5-minute mode each 0.083-hour step is 4 min 58.8 s, so one step from 11:00
                // would show 11:04. The extra minute makes it 11:05:58.8, which shows as 05.
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    endTime = endTime.AddMinutes(1);
                }

                // With beyond-hours booking off, the computed end is shown as it is, and the
                // closing check waits until save.
                if (pos.company.Company_allow_beyond_hours == "0")
                {
                    comBoxEndHour.Text = String.Format("{0:tt hh}", endTime);
                    comBoxEndMinute.Text = String.Format("{0:mm}", endTime);
                }
                else
                {
                    // Builds a day-by-day schedule from the company's open and close fields to
                    // find the closing time for startTime's weekday.
                    DateTime currentTime = DateTime.Now;
                    WorkTime todayWorkTime = new WorkTime();
                    List<WorkTime> WorkTimeList = new List<WorkTime>();

                    WorkTimeList.Clear();
                    // Each entry uses year 1 as its date because only the time of day is read.
                    // CloseTime keeps the close hour, minute and second, and only its hour and
                    // minute are used below.
                    WorkTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Monday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_mon_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_mon_close.Hour, pos.company.Company_mon_close.Minute, pos.company.Company_mon_close.Second), OpenOrClose = (pos.company.Company_mon == "Open") ? true : false });
                    WorkTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Tuesday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_tue_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_tue_close.Hour, pos.company.Company_tue_close.Minute, pos.company.Company_tue_close.Second), OpenOrClose = (pos.company.Company_tue == "Open") ? true : false });
                    WorkTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Wednesday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_wed_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_wed_close.Hour, pos.company.Company_wed_close.Minute, pos.company.Company_wed_close.Second), OpenOrClose = (pos.company.Company_wed == "Open") ? true : false });
                    WorkTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Thursday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_thu_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_thu_close.Hour, pos.company.Company_thu_close.Minute, pos.company.Company_thu_close.Second), OpenOrClose = (pos.company.Company_thu == "Open") ? true : false });
                    WorkTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Friday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_fri_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_fri_close.Hour, pos.company.Company_fri_close.Minute, pos.company.Company_fri_close.Second), OpenOrClose = (pos.company.Company_fri == "Open") ? true : false });
                    WorkTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Saturday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_sat_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_sat_close.Hour, pos.company.Company_sat_close.Minute, pos.company.Company_sat_close.Second), OpenOrClose = (pos.company.Company_sat == "Open") ? true : false });
                    WorkTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Sunday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_sun_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_sun_close.Hour, pos.company.Company_sun_close.Minute, pos.company.Company_sun_close.Second), OpenOrClose = (pos.company.Company_sun == "Open") ? true : false });

                    // Every DayOfWeek value has an entry in WorkTimeList, so todayWorkTime always comes
                    // from the list.
                    switch (startTime.DayOfWeek)
                    {
                        case DayOfWeek.Monday: todayWorkTime = WorkTimeList.Find(x => x.DayOfWeek == DayOfWeek.Monday); break;
                        case DayOfWeek.Tuesday: todayWorkTime = WorkTimeList.Find(x => x.DayOfWeek == DayOfWeek.Tuesday); break;
                        case DayOfWeek.Wednesday: todayWorkTime = WorkTimeList.Find(x => x.DayOfWeek == DayOfWeek.Wednesday); break;
                        case DayOfWeek.Thursday: todayWorkTime = WorkTimeList.Find(x => x.DayOfWeek == DayOfWeek.Thursday); break;
                        case DayOfWeek.Friday: todayWorkTime = WorkTimeList.Find(x => x.DayOfWeek == DayOfWeek.Friday); break;
                        case DayOfWeek.Saturday: todayWorkTime = WorkTimeList.Find(x => x.DayOfWeek == DayOfWeek.Saturday); break;
                        case DayOfWeek.Sunday: todayWorkTime = WorkTimeList.Find(x => x.DayOfWeek == DayOfWeek.Sunday); break;
                    }

                    // Today's closing and the end's time of day are both cut to hours and minutes
                    // so they can be subtracted directly.
                    TimeSpan workEndTime = new TimeSpan(todayWorkTime.CloseTime.Hour, todayWorkTime.CloseTime.Minute, 0);
                    TimeSpan endTimeOfDay;
                    endTimeOfDay = new TimeSpan();
                    endTimeOfDay = new TimeSpan(endTime.Hour, endTime.Minute, 0);
                    TimeSpan comparedEndTime = endTimeOfDay;

                    // TotalDays is 0 only for an end at exactly midnight. Adding TimeSpan.MaxValue
                    // then makes diff negative, so a midnight end is treated as past closing.
                    if (endTimeOfDay.TotalDays == 0)
                        comparedEndTime = endTimeOfDay.Add(TimeSpan.MaxValue);

                    // For example, a Friday close of 19:00 with an end of 19:30 gives a diff of
                    // -30 minutes, so the boxes are pulled back. An end of 18:30 gives +30 minutes
                    // and is shown as computed.
                    TimeSpan diff = workEndTime - comparedEndTime;

                    if (comBoxEndHour.Items.Count > 0 && diff.TotalDays < 0)
                    {
                        // Selects the last entries: the hour of closeTime and the highest minute
                        // slot, such as 45 with 4 slots. The end-hour list comes from closeTime
                        // rather than from this weekday's schedule, so the two can differ. With an
                        // empty end-hour list, the computed end is shown instead.
                        comBoxEndHour.SelectedIndex = comBoxEndHour.Items.Count - 1;
                        comBoxEndMinute.SelectedIndex = comBoxEndMinute.Items.Count - 1;
                    }
                    else
                    {
                        comBoxEndHour.Text = String.Format("{0:tt hh}", endTime);
                        comBoxEndMinute.Text = String.Format("{0:mm}", endTime);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : calculateServiceTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Takes the end from the summed ServiceDuration of every listed service rather than from
        /// the duration box, and writes a matching label into the duration box: 45 shows 45 Min, 90
        /// shows 1.5 Hour and 150 shows 2.5 Hours. An empty list gives 0 Min and an end equal to
        /// the start. Its errors carry the calculateServiceTime title.
        /// </summary>
        void calculateServiceTimeWithDuration()
        {
            try
            {
                int duration = 0;
                foreach (AppointmentDetail detail in appointmentCollection)
                {
                    duration += detail.ServiceDuration;
                }

                if (duration < 60)
                {
                    comBoxDuration.Text = duration.ToString() + " Min";
                }
                else if (duration < 2 * 60)
                {
                    comBoxDuration.Text = duration / 60.0 + " Hour";
                }
                else
                {
                    comBoxDuration.Text = duration / 60.0 + " Hours";
                }



                // Reads the selected minute item, not the box's text, and replaces only
                // startTime's minute.
                int startMinute = Convert.ToInt32(((ComboBoxItem)comBoxStartMinute.SelectedItem).Content);
                startTime = new System.DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startMinute, 0);
                endTime = startTime + System.TimeSpan.FromMinutes(duration);
                // Because duration is already whole minutes, no extra minute is added here; a
                // 30-minute total from 10:00 ends at 10:30 with 12 slots per hour.
                comBoxEndHour.Text = String.Format("{0:tt hh}", endTime);
                comBoxEndMinute.Text = String.Format("{0:mm}", endTime);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : calculateServiceTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Recomputes the end from the duration box whenever its selection changes. This replaces
        /// any end derived from summed service durations.
        /// </summary>
        private void comBoxDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                calculateServiceTime();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : comBoxDuration_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Takes whatever the employee picker returns, null included. When the result is null,
        /// setTextContents leaves the previous employee text showing.
        /// </summary>
        private void btnEmployeeID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeSelectWindow popupEmployeeWindow = new EmployeeSelectWindow();
                popupEmployeeWindow.employeeList = pos.employeeList;
                popupEmployeeWindow.ShowDialog();

                selectedEmployee = popupEmployeeWindow.selectedEmployee;
                setTextContents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : btnEmployeeID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Takes whatever the customer list returns, null included, then refreshes the labels; a
        /// null result leaves the previous text showing.
        /// </summary>
        private void btnCustomerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerListWindow popupCustomerWindow = new CustomerListWindow();
                popupCustomerWindow.pos = pos;
                popupCustomerWindow.ShowDialog();

                selectedCustomer = popupCustomerWindow.selectedCustomer;
                setTextContents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : btnCustomerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        ///////////////////////////////////////////////////////////////////////////////
        /// Event, Mouse
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            // Expects a TextBox sender. The on-screen keyboard edits its text in a modal dialog,
            // the result is written back, and focus then moves to the Close button.
            try
            {
                string tName = ((TextBox)sender).Name;
                string tText = ((TextBox)sender).Text;

                PopupKeyboardWindow popupWindow = new PopupKeyboardWindow();
                popupWindow.pos = pos;
                popupWindow.inputText = tText;

                popupWindow.ShowDialog();
                ((TextBox)sender).Text = popupWindow.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /////////////////////////////////////////////////////////////////////////////
        /// Service Buttons
        private void btnSvc11_Click(object sender, RoutedEventArgs e)
        {
            // Each grid button passes its column (1 to 5) and row (1 to 8), the two digits in its
            // name, to orderService, which matches them against Service_Pos_X and Service_Pos_Y.
            orderService(1, 1);
        }

        private void btnSvc21_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 1);
        }

        private void btnSvc31_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 1);
        }

        private void btnSvc41_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 1);
        }

        private void btnSvc51_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 1);
        }

        private void btnSvc12_Click(object sender, RoutedEventArgs e)
        {
            orderService(1, 2);
        }

        private void btnSvc22_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 2);
        }

        private void btnSvc32_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 2);
        }

        private void btnSvc42_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 2);
        }

        private void btnSvc52_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 2);
        }

        private void btnSvc13_Click(object sender, RoutedEventArgs e)
        {
            orderService(1, 3);
        }

        private void btnSvc23_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 3);
        }

        private void btnSvc33_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 3);
        }

        private void btnSvc43_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 3);
        }

        private void btnSvc53_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 3);
        }

        private void btnSvc14_Click(object sender, RoutedEventArgs e)
        {
            orderService(1, 4);
        }

        private void btnSvc24_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 4);
        }

        private void btnSvc34_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 4);
        }

        private void btnSvc44_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 4);
        }

        private void btnSvc54_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 4);
        }

        private void btnSvc15_Click(object sender, RoutedEventArgs e)
        {
            orderService(1, 5);
        }

        private void btnSvc25_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 5);
        }

        private void btnSvc35_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 5);
        }

        private void btnSvc45_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 5);
        }

        private void btnSvc55_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 5);
        }

        private void btnSvc16_Click(object sender, RoutedEventArgs e)
        {
            orderService(1, 6);
        }

        private void btnSvc26_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 6);
        }

        private void btnSvc36_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 6);
        }

        private void btnSvc46_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 6);
        }

        private void btnSvc56_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 6);
        }

        private void btnSvc17_Click(object sender, RoutedEventArgs e)
        {
            orderService(1, 7);
        }

        private void btnSvc27_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 7);
        }

        private void btnSvc37_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 7);
        }

        private void btnSvc47_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 7);
        }

        private void btnSvc57_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 7);
        }

        private void btnSvc18_Click(object sender, RoutedEventArgs e)
        {
            orderService(1, 8);
        }

        private void btnSvc28_Click(object sender, RoutedEventArgs e)
        {
            orderService(2, 8);
        }

        private void btnSvc38_Click(object sender, RoutedEventArgs e)
        {
            orderService(3, 8);
        }

        private void btnSvc48_Click(object sender, RoutedEventArgs e)
        {
            orderService(4, 8);
        }

        private void btnSvc58_Click(object sender, RoutedEventArgs e)
        {
            orderService(5, 8);
        }

        /// <summary>
        /// Adds the service at the clicked cell of the current subcategory. A manual-price service
        /// asks for its price first, and cancelling keeps the list price; gift cards and products
        /// are then refused. The new detail takes the employee, the category names and the
        /// service's duration, after which the end time is recomputed from all durations and the
        /// totals are refreshed.
        /// </summary>
        private void orderService(int pos_x, int pos_y)
        {
            try
            {
                Service selectedService = new Service();
                selectedService = getService(pos_x, pos_y);
                // getService returns null only after an error. With no match it returns an empty
                // Service, which the Service_Id > 0 test below filters out.
                if (selectedService == null)
                    return;
                double servicePrice = selectedService.Service_Price;

                // manual price setting
                if (selectedService.Service_manual_price == "Yes")
                {
                    SalesPriceWindow salesPriceWindow = new SalesPriceWindow();
                    salesPriceWindow.pos = pos;
                    salesPriceWindow.selectedService = selectedService;
                    salesPriceWindow.ShowDialog();

                    if (salesPriceWindow.DialogResult == true)
                    {
                        servicePrice = salesPriceWindow.outPrice;
                    }
                }

                switch (selectedService.Service_Type)
                {
                    case "Giftcard":
                        MyMessageBox.Show("You have selected a gift card. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    case "Product":
                        MyMessageBox.Show("You have selected a product. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                }

                // Service_Duration must convert to an integer. Otherwise the click is reported as
                // an orderService error and nothing is added.
                intServiceDuration = Convert.ToInt32(selectedService.Service_Duration);

                // A null selectedEmployee, or a category id missing from pos.categoryList, throws
                // while the detail is being built, so nothing is added.
                if (selectedService.Service_Id > 0)
                {
                    appointmentCollection.Add(new AppointmentDetail
                    {
                        Service_id = selectedService.Service_Id,
                        Service_price = servicePrice,
                        Service_description = selectedService.Service_Description,
                        Service_name = selectedService.Service_Name,
                        Service_type = selectedService.Service_Type,
                        Employee_id = selectedEmployee.Employee_id,
                        Item_Employee = selectedEmployee.Employee_name,
                        Parent_category_id = selectedTopCategoryId,
                        Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId).Category_name,
                        Category_id = selectedSubCategoryId,
                        Category_name = pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId).Category_name,
                        ServiceDuration = intServiceDuration
                    });

                    // After this, the end boxes reflect the summed durations, overriding the end
                    // taken from the duration box.
                    calculateServiceTimeWithDuration();
                    ServiceListView.ItemsSource = appointmentCollection;
                }

                // Totals are recomputed after every click, even when nothing was added.
                putTotalPrice();
            }
            catch (System.Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : orderService", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sums the prices, applies ServiceTaxRate as a percentage and rounds each figure to cents.
        /// Total is taken from the unrounded balance and tax. For example, 20.00 and 30.00 at a
        /// rate of 6 give balance 50.00, tax 3.00 and total 53.00. An empty list shows zeros.
        /// </summary>
        void putTotalPrice()
        {
            try
            {
                Double total = 0, balance = 0, tax = 0;
                Double TaxRateCal = pos.posSystemConfig.ServiceTaxRate;

                foreach (AppointmentDetail detail in appointmentCollection)
                {
                    balance = balance + detail.Service_price;
                }

                tax = (balance * TaxRateCal) / 100;
                total = balance + tax;

                balance = Math.Round(balance, 2);
                tax = Math.Round(tax, 2);
                total = Math.Round(total, 2);

                // The C2 format uses the current culture's currency symbol and two decimals.
                Balance.Content = String.Format("{0:C2}", balance);
                Total.Content = String.Format("{0:C2}", total);
                Tax.Content = String.Format("{0:C2}", tax);

                _total = total;
                _balance = balance;
                _tax = tax;
            }
            catch (System.Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : putTotalPrice", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Order matters: createTopCategoryButtons sorts categoryList, the first top id must be
        /// stored before getFirstSubCategoryBySortId reads the field, and only then is the grid
        /// drawn. The two halves report errors separately, so a category failure still lets the
        /// grid be attempted.
        /// </summary>
        void putServiceButtons()
        {
            try
            {
                categoryList = pos.categoryList;
                createTopCategoryButtons();
                defaultTopCategoryId = selectedTopCategoryId = getFirstTopCategoryBySortId();
            }
            catch (System.Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Category Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            try
            {
                serviceList = pos.serviceList;
                defaultSubCategoryId = selectedSubCategoryId = getFirstSubCategoryBySortId();
                createServiceButtons(selectedSubCategoryId);
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Service Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scans every service without stopping, so when two services share a cell in the
        /// subcategory, the last one in serviceList wins. Null entries are skipped.
        /// </summary>
        Service getService(int selectedBtn_X, int selectedBtn_Y)
        {
            Service selectedService = new Service();

            try
            {
                foreach (Service service in serviceList)
                {
                    if (service != null)
                    {
                        if (service.Service_Category_Id == selectedSubCategoryId && service.Service_Pos_X == selectedBtn_X && service.Service_Pos_Y == selectedBtn_Y)
                        {
                            selectedService = service;
                            Console.WriteLine("====> Selected Category ID:{0}, Service ID:{1}, Name:{2}", selectedSubCategoryId, service.Service_Id, service.Service_Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getService", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return selectedService;
        }

        /// <summary>
        /// Returns a detached scratch button with the name, text and colours of the first active
        /// (Service_Status "Y") service of the subcategory whose cell name matches ButtonOnUI;
        /// without a match it stays hidden. Empty colour strings leave that colour unset, and a
        /// colour string the converter rejects makes it return null.
        /// </summary>
        Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            Button Button_ServiceList = new Button();
            try
            {
                Button_ServiceList.Visibility = System.Windows.Visibility.Hidden;
                foreach (Service service in serviceList)
                {
                    // String concatenation joins the two positions, so column 3, row 4 gives
                    // btnSvc34, matching the grid buttons' names.
                    Button_ServiceList.Name = "btnSvc" + service.Service_Pos_X + service.Service_Pos_Y;
                    if (ButtonOnUI.Name == Button_ServiceList.Name && service.Service_Status.ToString() == "Y" && service.Service_Category_Id == selectedSubCategoryId)
                    {
                        Button_ServiceList.Visibility = System.Windows.Visibility.Visible;
                        Button_ServiceList.Content = service.Service_Name;
                        System.Windows.Media.BrushConverter mBrushConn = new System.Windows.Media.BrushConverter();

                        if (service.Service_Btn_Color != String.Empty)
                        {
                            SolidColorBrush aColor = mBrushConn.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                            Button_ServiceList.Background = aColor;
                        }
                        if (service.Service_Font_Color != String.Empty)
                        {
                            SolidColorBrush aColor = mBrushConn.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                            Button_ServiceList.Foreground = aColor;
                        }

                        return Button_ServiceList;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : checkInServiceList", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return Button_ServiceList;
        }

        /// <summary>
        /// Shows and relabels each grid button whose cell holds an active service of the
        /// subcategory, and leaves the rest hidden. A null scratch button throws when its
        /// Visibility is read, so a bad colour ends the pass with the remaining buttons hidden and
        /// the method returns false.
        /// </summary>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            try
            {
                // Every child of grdServices must be a Button, or the cast throws. All buttons are
                // hidden first so that cells with no service in the new category stay hidden.
                foreach (Button ButtonOnUI in grdServices.Children)
                {
                    ButtonOnUI.Visibility = System.Windows.Visibility.Hidden;
                }

                foreach (Button ButtonOnUI in grdServices.Children)
                {
                    Button ButtonOnMemory = checkInServiceList(ButtonOnUI, selectedSubCategoryId);

                    if (ButtonOnMemory.Visibility == Visibility.Visible)
                    {
                        ButtonOnUI.Name = ButtonOnMemory.Name;
                        // The text goes into a wrapping TextBlock, so long service names can span
                        // several lines.
                        ButtonOnUI.Content = new TextBlock() { Text = ButtonOnMemory.Content.ToString(), TextWrapping = TextWrapping.Wrap };
                        ButtonOnUI.Visibility = ButtonOnMemory.Visibility;

                        // A colour is copied only when the scratch button has one. Otherwise the
                        // grid button keeps whatever colour it already had.
                        if (ButtonOnMemory.Background != null) ButtonOnUI.Background = ButtonOnMemory.Background;
                        if (ButtonOnMemory.Foreground != null) ButtonOnUI.Foreground = ButtonOnMemory.Foreground;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shared click handler for both strips, told apart by button name. A top-category click
        /// clears and rebuilds the subcategory strip but leaves the selected ids and the grid
        /// unchanged. A subcategory click records its parent and its own id, then redraws the grid.
        /// Handled stops the click from routing further.
        /// </summary>
        private void btnCategoryExcute(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                FrameworkElement pressedBtn = e.Source as FrameworkElement;

                foreach (Category category in categoryList)
                {
                    if (category.Parent_id == 0 && category.Category_status == "Y")// Top Category
                    {
                        if (pressedBtn.Name.ToString().Equals("btnTopCategory" + category.Category_id))
                        {
                            // Cleared here because createSubCategoryButtons only appends.
                            SubCategory.Children.Clear();
                            createSubCategoryButtons(category.Category_id);
                        }
                    }
                    else if (category.Parent_id != 0 && category.Category_status == "Y")// Sub Category
                    {
                        if (pressedBtn.Name.ToString().Equals("btnSubCategory" + category.Category_id))
                        {
                            selectedTopCategoryId = category.Parent_id;
                            selectedSubCategoryId = category.Category_id;
                            createServiceButtons(category.Category_id);
                        }
                    }
                }
                e.Handled = true;
            }
            catch (System.Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /////////////////////////////////////////////////////////////////////////////
        /// Categories
        void createTopCategoryButtons()
        {
            // Adds a button for each active root category (Parent_id 0), named btnTopCategory plus
            // its id, then fills the subcategory strip for the first root. A missing style or
            // SC_DarkGray resource makes FindResource throw, which stops the rest of the strip.
            try
            {
                // OrderBy is stable, so equal Sort_order values keep their previous order. The
                // sorted copy is stored back into the field for the getFirst helpers.
                categoryList = categoryList.OrderBy(x => x.Sort_order).ToList();

                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id == 0) // Parent
                    {
                        var button = new Button
                        {
                            Name = "btnTopCategory" + category.Category_id,
                            Width = 100,
                            Height = 60,
                            Content = new TextBlock() { Text = category.Category_name.ToString(), TextWrapping = TextWrapping.Wrap },
                            FontSize = 13,
                            FontWeight = FontWeights.Bold,
                            Margin = new Thickness(2, 0, 2, 0)
                        };

                        System.Windows.Media.BrushConverter mBrushConn = new System.Windows.Media.BrushConverter();
                        if (category.Category_backgroundcolor != String.Empty)
                        {
                            SolidColorBrush aColor = mBrushConn.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            button.Background = aColor;
                        }
                        if (category.Category_fontcolor != String.Empty)
                        {
                            SolidColorBrush aColor = mBrushConn.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            button.Foreground = aColor;
                        }
                        button.Style = (System.Windows.Style)this.FindResource(SalonDB.Global.StyleCategory);
                        button.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        button.BorderThickness = new Thickness(1);

                        button.Click += new System.Windows.RoutedEventHandler(btnCategoryExcute);
                        TopCategory.Children.Add(button);
                    }
                }
                createSubCategoryButtons(getFirstTopCategoryBySortId());
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the first active root in categoryList order, which is sort order after
        /// createTopCategoryButtons, or -1 when there is none.
        /// </summary>
        int getFirstTopCategoryBySortId()
        {
            int firstId = -1;
            try
            {
                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id == 0) // Parent
                    {
                        firstId = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return firstId;
        }

        /// <summary>
        /// Returns the first active child of the selectedTopCategoryId field in list order, or -1
        /// when none matches.
        /// </summary>
        int getFirstSubCategoryBySortId()
        {
            int firstId = -1;
            try
            {
                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id != 0 && category.Parent_id == selectedTopCategoryId) // Sub
                    {
                        firstId = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return firstId;
        }

        /// <summary>
        /// Appends a button for each active child of the given top id, named btnSubCategory plus
        /// its id. The parameter hides the field of the same name, so building a strip does not
        /// change the selection.
        /// </summary>
        void createSubCategoryButtons(int selectedTopCategoryId)
        {
            try
            {
                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id == selectedTopCategoryId) // Sub
                    {
                        var button = new Button
                        {
                            Name = "btnSubCategory" + category.Category_id,
                            Width = 100,
                            Height = 60,
                            Content = new TextBlock() { Text = category.Category_name.ToString(), TextWrapping = TextWrapping.Wrap },
                            FontSize = 13,
                            FontWeight = FontWeights.Bold,
                            Margin = new Thickness(2, 0, 2, 0)
                        };

                        System.Windows.Media.BrushConverter mBrushConn = new System.Windows.Media.BrushConverter();
                        if (category.Category_backgroundcolor != String.Empty)
                        {
                            SolidColorBrush aColor = mBrushConn.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            button.Background = aColor;
                        }
                        if (category.Category_fontcolor != String.Empty)
                        {
                            SolidColorBrush aColor = mBrushConn.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            button.Foreground = aColor;
                        }
                        button.Style = (System.Windows.Style)this.FindResource(SalonDB.Global.StyleCategory);
                        button.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        button.BorderThickness = new Thickness(1);

                        button.Click += new System.Windows.RoutedEventHandler(btnCategoryExcute);
                        SubCategory.Children.Add(button);
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// When the list's content grows, as after adding a service, it jumps to the bottom so the
        /// newest row is visible. Ordinary scrolling has an ExtentHeightChange of 0 and is ignored.
        /// </summary>
        private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                if (e.ExtentHeightChange > 0)
                    ((ScrollViewer)e.OriginalSource).ScrollToEnd();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Selects the row above and scrolls it into view. With nothing selected, or with the first
        /// row selected, the selection stays as it is.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int rowIndex = ServiceListView.SelectedIndex;

                if (rowIndex < 0)
                {
                    rowIndex = 0;
                }
                else
                {
                    int newIndex = rowIndex - 1;
                    if (newIndex >= 0)
                    {
                        ServiceListView.SelectedIndex = newIndex;
                        rowIndex = newIndex;
                        // UpdateLayout lays out the new selection before ScrollIntoView brings it
                        // into view.
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        rowIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Selects the row below and scrolls it into view. From no selection (-1) it selects the
        /// first row. From the last row, the next index equals the count and nothing changes.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int rowIndex = ServiceListView.SelectedIndex;

                if (rowIndex == ServiceListView.Items.Count)
                {
                    rowIndex = ServiceListView.Items.Count;
                }
                else
                {
                    int newIndex = rowIndex + 1;
                    if (newIndex < ServiceListView.Items.Count)
                    {
                        ServiceListView.SelectedIndex = newIndex;
                        rowIndex = newIndex;
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        rowIndex = ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the subcategory strip back one viewport width and stops at 0. With a 400-wide
        /// viewport and 1000 scrollable, forward clicks reach 400, 800 and 1000, and back clicks
        /// from there give 600, 200 and 0.
        /// </summary>
        private void btnSubCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                currentSubHorizontal = currentSubHorizontal - ScrollHorizontalOffset;
                if (currentSubHorizontal < 0)
                {
                    currentSubHorizontal = 0;
                }
                this.scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Forward paging is clamped to ScrollableWidth, so the stored offset never passes the end.
        /// </summary>
        private void btnSubCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                currentSubHorizontal = currentSubHorizontal + ScrollHorizontalOffset;

                if (currentSubHorizontal > this.scViewerSubCategory.ScrollableWidth)
                {
                    currentSubHorizontal = scViewerSubCategory.ScrollableWidth;
                }
                this.scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The same paging applied to the top strip, using its own stored offset.
        /// </summary>
        private void btnTopCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal = currentTopHorizontal - ScrollHorizontalOffset;

                if (currentTopHorizontal < 0)
                {
                    currentTopHorizontal = 0;
                }
                this.scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Forward paging for the top strip, clamped to its ScrollableWidth.
        /// </summary>
        private void btnTopCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal = currentTopHorizontal + ScrollHorizontalOffset;

                if (currentTopHorizontal > this.scViewerTopCategory.ScrollableWidth)
                {
                    currentTopHorizontal = scViewerTopCategory.ScrollableWidth;
                }

                this.scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Removes the selected row by index, which matches appointmentCollection because that
        /// collection is the list's source. With no selection, only the totals and the end time are
        /// refreshed.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ServiceListView.Items.Count > 0 && ServiceListView.SelectedIndex >= 0)
                {
                    int removeIndex = ServiceListView.SelectedIndex;

                    appointmentCollection.RemoveAt(removeIndex);
                }

                putTotalPrice();
                // The end follows the remaining services. For example, voiding a 30-minute service
                // from a 10:00 to 11:00 booking brings the end to 10:30.
                calculateServiceTimeWithDuration();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Recomputes the end from the duration box, replacing any end derived from service
        /// durations.
        /// </summary>
        private void comBoxStartMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                calculateServiceTime();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxStartMinute_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds a new customer with the reward-ID field shown. Only a true result replaces the
        /// current customer and fills its boxes.
        /// </summary>
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerAddWindow addWindow = new CustomerAddWindow();
                addWindow.pos = pos;
                addWindow.ShowRewardIDField = true;
                addWindow.ShowDialog();
                if (addWindow.DialogResult == true)
                {
                    selectedCustomer = addWindow.addedCustomer;
                    TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    TxtBoxCustomerMobile.Text = String.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Picks a customer from the caller-ID window. A true result and a non-null customer are
        /// both required, so cancelling keeps the current customer.
        /// </summary>
        private void BtnCallerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerIDWindow popupCallerIDWindow = new CallerIDWindow(pos);
                popupCallerIDWindow.ShowDialog();

                if (popupCallerIDWindow.DialogResult == true && popupCallerIDWindow.selectedCustomer != null)
                {
                    selectedCustomer = popupCallerIDWindow.selectedCustomer;
                    setTextContents();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : BtnCallerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
