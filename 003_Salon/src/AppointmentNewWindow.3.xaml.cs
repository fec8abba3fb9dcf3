/*
 * Books one salon appointment in a full-screen window. The public fields pos, startTime, closeTime
 * and timePerHour must be set before the window loads, because Window_Loaded uses them to fill the
 * time combo boxes, work out the end time and build the category and service buttons. The selected
 * top and sub category ids decide which service the 5x8 service grid shows and which service a
 * grid click finds. Each click appends an AppointmentDetail to appointmentCollection, which feeds
 * the list view and the totals. Saving rebuilds start and end from the combo boxes and checks
 * them, writes the appointment through addAppointmentToDB, adds it to pos.appointmentList and may
 * send a confirmation email.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;
using Telerik.Windows.Controls;
using SalonDB;
using System.Collections.ObjectModel;

namespace Salon
{
    /// <summary>
    /// Interaction logic for AppointmentNewWindow.xaml
    /// </summary>
    public partial class AppointmentNewWindow : Window
    {
        /// <summary>
        /// Id of the top category the service grid belongs to; -1 means none. putServiceButtons and
        /// sub-category clicks set it, and orderService copies it and its name into each new detail
        /// line.
        /// </summary>
        private int selectedTopCategoryId = -1;
        /// <summary>
        /// Id of the sub category the grid shows. getService matches services only within this id,
        /// so it must change together with the grid buttons, as btnCategoryExcute does.
        /// </summary>
        private int selectedSubCategoryId = -1;
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;

        /// <summary>
        /// Shared application state: config, category, service and employee lists, the company
        /// record and the appointment list. It is dereferenced during load, so it must be assigned
        /// before the window is shown.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Set by the caller or by the employee dialog. saveAppointmentInformation reads its id and
        /// name when it builds the record.
        /// </summary>
        public Employee selectedEmployee = null;
        /// <summary>
        /// Filled by a constructor, the caller-ID flow, the customer list, or the add-customer
        /// dialog. Saving is refused while it is null.
        /// </summary>
        public Customer selectedCustomer = null;
        /// <summary>
        /// Number of time slots per hour. The minute step is the integer 60 / timePerHour, so 4
        /// gives 00, 15, 30, 45 and 12 gives 00 to 55 in fives. Zero makes the divisions in
        /// setComboBoxTime throw.
        /// </summary>
        public int timePerHour;
        /// <summary>
        /// The caller supplies the date and hour. The minute is replaced from comBoxStartMinute by
        /// calculateServiceTime and again by saveAppointmentInformation.
        /// </summary>
        public DateTime startTime { get; set; }
        /// <summary>
        /// Worked out from start plus duration in calculateServiceTime, then rebuilt from the end
        /// combo boxes when saving.
        /// </summary>
        public DateTime endTime { get; set; }
        public DateTime openTime;
        /// <summary>
        /// Only its hour and minute are used. They bound the end-hour list and reject end times
        /// later than closing on the appointment's day.
        /// </summary>
        public DateTime closeTime;

        /// <summary>
        /// A non-empty number makes Window_Loaded open the add-customer dialog with the number
        /// filled in.
        /// </summary>
        private string callPhoneNum;
        /// <summary>
        /// Starts as pos.categoryList. createTopCategoryButtons replaces it with a copy sorted by
        /// Sort_order, so later "first" lookups follow that order.
        /// </summary>
        public List<Category> categoryList;
        /// <summary>
        /// Taken from pos.serviceList. It is searched by grid position and sub category to fill and
        /// resolve the service buttons.
        /// </summary>
        public List<Service> serviceList;
        /// <summary>
        /// One entry per service click, and repeats are allowed. It is the list view's source, so a
        /// list index equals a collection index, which btnVoid_Click relies on.
        /// </summary>
        public ObservableCollection<AppointmentDetail> appointmentCollection = new ObservableCollection<AppointmentDetail>();
        /// <summary>
        /// Rounded subtotal, tax and total as last computed by putTotalPrice.
        /// </summary>
        private double _total = 0;
        private double _balance = 0;
        private double _tax = 0;

        /// <summary>
        /// Page width of the last horizontal scroll, taken from the viewer's ActualWidth on each
        /// click.
        /// </summary>
        private double ScrollHorizontalOffset = 0;
        /// <summary>
        /// Tracked scroll offsets of the sub and top category strips, kept inside 0 and the
        /// viewer's ScrollableWidth.
        /// </summary>
        private double currentSubHorizontal = 0;
        private double currentTopHorizontal = 0;

        /// <summary>
        /// Exceptions from building the window are reported in a message box rather than thrown, so
        /// the constructor still returns a window.
        /// </summary>
        public AppointmentNewWindow()
        {
            try { 
                InitializeComponent();
                Util.FullScreen(this);
            }
            catch (Exception ex) { SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Pre-selects a customer. setTextContents shows it once the window loads.
        /// </summary>
        public AppointmentNewWindow(SalonDB.Customer customer)
        {
            try { 
                InitializeComponent();
                Util.FullScreen(this);
                selectedCustomer = customer;
            }
            catch (Exception  ex) { SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Keeps an incoming caller number so Window_Loaded can ask for the customer to be added
        /// before booking.
        /// </summary>
        public AppointmentNewWindow(string callPhoneNum)
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
                this.callPhoneNum = callPhoneNum;
            }
            catch (Exception ex) { SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        
        /// <summary>
        /// Setup order matters. The minute combo must be filled and selected before
        /// calculateServiceTime reads its SelectedItem, and the categories must exist before the
        /// service buttons are built.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                setTextContents();
                setComboBoxTime();
                // Wired here in code, after the minute combo has items, because the handler
                // recalculates from the minute selection.
                comBoxDuration.SelectionChanged += new SelectionChangedEventHandler(comBoxDuration_SelectionChanged);
                // This needs comBoxStartMinute to have a selected item. setComboBoxTime selects
                // the entry matching the minute of startTime, so SelectedItem is set here.
                calculateServiceTime();
                // Builds the top and sub category strips and the grid for the first active sub
                // category.
                putServiceButtons();

                /* Call ID is there : Go to customer add window */
                if (!string.IsNullOrEmpty(callPhoneNum))
                {
                    // The appointment needs a stored customer. The add dialog is prefilled with
                    // the caller's number, and the boxes are filled only when it returns OK.
                    MyMessageBox.Show("Customer must be added to the customer list before making an appointment. ", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    CustomerAddWindow cwindow = new CustomerAddWindow(callPhoneNum);
                    cwindow.pos = this.pos;
                    cwindow.ShowDialog();
                    if (cwindow.DialogResult == true)
                    {
                        selectedCustomer = cwindow.addedCustomer;
                        TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                        TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                        // The number is formatted as a custom numeric pattern, e.g. 4165550199
                        // shows as 416-555-0199.
                        TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                    }
                }

                // Updates the clock label once a second on the UI thread.
                System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
                // Stops the timer when the window closes; a DispatcherTimer otherwise keeps
                // ticking and holding this handler.
                this.Closed += (s, args) => dispatcherTimer.Stop();
                // Sets the clock now so the label isn't empty until the first tick.
                lbl_Current_Time.Content = DateTime.Now.ToString();

                // With 12 slots per hour, the first 20 duration items become 5-minute steps. Item
                // i gets Tag 0.083*(i+1) hours and the text (i+1)*5 Min, e.g. i=2 gives Tag 0.249
                // and "15 Min". comBoxDuration must hold at least 20 items.
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    for (int i = 0; i < 20; i++)
                    {
                        RadComboBoxItem item = (RadComboBoxItem)comBoxDuration.Items[i];
                        item.Tag = (0.083 * (i + 1)).ToString();
                        item.Content = (i + 1) * 5 + " Min";
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Refreshes the clock label with the current local time in the default format.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            lbl_Current_Time.Content = DateTime.Now.ToString();
        }
        
        public void BuildTimeComboBox(DateTime start, DateTime end)
        {
        }

        private void startTimeDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public DateTime ComposeStartTime()
        {
            return DateTime.Now;
        }

        public DateTime ComposeEndTime()
        {
            return DateTime.Now;
        }
        
        /// <summary>
        /// Checks the end time computed by calculateServiceTime before saving.
        /// saveAppointmentInformation rebuilds both times from the combos and checks again.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Seconds and milliseconds are dropped so leftovers from fractional-hour durations
                // don't affect the comparisons.
                DateTime _endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0);
                // Closing time is placed on the end time's date so only the time of day is
                // compared.
                DateTime _closeTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0);
                DateTime _startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0);
                
                if (_endTime > _closeTime)
                {
                    MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else
                {
                    // A zero-length or reversed span is refused, e.g. start 14:00 with end 14:00.
                    if (_endTime <= _startTime)
                    {
                        MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }

                // Email and close happen only after the database write succeeds. On failure the
                // window stays open with its entries intact.
                if (saveAppointmentInformation() == true)
                {
                    sendAppointmentEmail();
                    this.Close();
                }
            }
            catch (Exception ex) { SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Sends an HTML confirmation only when the config flag is on and both the customer address
        /// and the SMTP account pass a loose check: at least five characters and an '@'.
        /// </summary>
        private void sendAppointmentEmail()
        {
            try
            {
                if (PosSystemConfig.AutoEmailAppoint == 0) return;      // Do not send email...
                if (selectedCustomer.Customer_email.Length < 5 || ! selectedCustomer.Customer_email.Contains("@")) return;
                if (PosSystemConfig.SmtpId.Length < 5 || PosSystemConfig.SmtpId.Contains("@") == false) return;

                Company company = this.pos.company;
                System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();
                msg.To.Add(selectedCustomer.Customer_email);
                msg.From = new System.Net.Mail.MailAddress(PosSystemConfig.SmtpId);
                msg.Subject = "Appointment Scheduled: " + company.Company_name;
                msg.Body = " Dear " + selectedCustomer.Customer_first_name + " " + selectedCustomer.Customer_last_name + ", <br><br>";
                msg.Body = msg.Body + " Your appointment for " + startTime.ToString() + " has been created. <br><br>";
                msg.Body = msg.Body + " We look forward to seeing you! <br><br>";
                msg.Body = msg.Body + " Sincerely, <br><br>";
                msg.Body = msg.Body + company.Company_name + "<br>";
                // Splits the stored phone number into 3, 3 and the rest, e.g. "4165550199" becomes
                // 416-555-0199. Fewer than six characters makes Substring throw into the catch.
                msg.Body = msg.Body + company.Company_phone.Substring(0, 3) + "-" + company.Company_phone.Substring(3, 3) + "-" + company.Company_phone.Substring(6) + "<br>";
                msg.IsBodyHtml = true;

                // Builds an SSL client from config. A port that isn't numeric makes
                // Convert.ToInt32 throw into the catch.
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient
                {
                    Host = PosSystemConfig.Smtp,
                    EnableSsl = true,
                    Port = Convert.ToInt32(PosSystemConfig.SmtpPort)
                };

                // Logs in with the same SMTP id used as the From address.
                System.Net.NetworkCredential NetworkCred = new System.Net.NetworkCredential();
                NetworkCred.UserName = PosSystemConfig.SmtpId;
                NetworkCred.Password = PosSystemConfig.SmtpPwd;
                smtp.Credentials = NetworkCred;

                // The using blocks dispose the message and the client after the send.
                using (msg)
                using (smtp)
                {
                    // Send is synchronous and blocks the UI until it finishes. Any failure only
                    // shows a message, so btnSave_Click still closes the window after a successful
                    // save.
                    smtp.Send(msg);
                }
            }
            catch (Exception ex) { MessageBox.Show("Account-sendEmail() : " + ex.Message.ToString()); }

        }

        /// <summary>
        /// Returns true only after the appointment is stored in the database and added to
        /// pos.appointmentList. Each check that fails shows a message and returns false, and an
        /// error during the write is caught below and also leaves the result false.
        /// </summary>
        private bool saveAppointmentInformation()
        {
            Boolean result = false;

            try
            {
                // The minute comes from the combo's text, e.g. "30". Empty or non-numeric text
                // throws and is reported as an invalid start time.
                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, Convert.ToInt32(comBoxStartMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid Start Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
                // Filled from the end-hour item's Tag.
                DateTime dt;
            try
            {
                // The Tag holds a short time string written by setComboBoxTime, and only its hour
                // is used. If TryParse fails, dt stays DateTime.MinValue and gives hour 0; a
                // missing selection throws and is reported.
                DateTime.TryParse(((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag.ToString(), out dt);
                // The end is placed on the start's date, with the chosen hour and the minute typed
                // or shown in comBoxEndMinute.
                endTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, dt.Hour, Convert.ToInt32(comBoxEndMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid End Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // 선택시간이 같을때
            if (DateTime.Compare(startTime, endTime) == 0)
            {
                MyMessageBox.Show("Choose the Time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // Start later than end is refused, e.g. start 15:30 with end 15:00.
            if (DateTime.Compare(startTime, endTime) > 0)
            {
                MyMessageBox.Show("Select the correct Start/End Time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // Repeats the closing check against the rebuilt end time, which may differ from the
            // calculated one checked in btnSave_Click.
            if (endTime > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
            {
                MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // An appointment needs at least one service line.
            if (appointmentCollection.Count == 0)
            {
                MyMessageBox.Show("Select the type of service.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            try
            {
                Appointment appointment = new Appointment();

                appointment.Appointment_customer_id = selectedCustomer.Customer_id;
                // An employee must be chosen. With selectedEmployee null, this line throws, the
                // catch shows the message, and false is returned.
                appointment.Appointment_employee_id = selectedEmployee.Employee_id;

                appointment.Appointment_customer_name = selectedCustomer.Customer_name;
                appointment.Appointment_employee_name = selectedEmployee.Employee_name;

                appointment.Appointment_startTime = startTime;
                appointment.Appointment_endTime = endTime;
                appointment.Appointment_makeTime = DateTime.Now;

                appointment.Appointment_status = "Appointment";

                // The detail objects from the list are added by reference to the appointment's own
                // detail list.
                foreach (AppointmentDetail ad in appointmentCollection)
                {
                    appointment.AppointmentDetailList.Add(ad);
                }

                // The appointment joins the in-memory list only when the database write reports
                // success, so the two stay in step.
                if (appointment.addAppointmentToDB() == true)
                {
                    pos.appointmentList.Add(appointment);
                    result = true;
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, "Error: Save", MessageBoxButton.OK, MessageBoxImage.Error); }

            return result;
        }
        
        /// <summary>
        /// Closes without saving; the selected services are discarded with the window.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills both minute combos with the same slot list and the end-hour combo from the start
        /// hour to the closing hour, then selects the start minute. Any exception, such as a zero
        /// timePerHour, is shown and stops the filling.
        /// </summary>
        private void setComboBoxTime()
        {
            try {
                {
                    // Slot minutes are step * i with step = 60 / timePerHour. Integer division
                    // means 7 slots give a step of 8: 00, 08, ... 48.
                    for (int i = 0; i < timePerHour; i++)
                    {
                        RadComboBoxItem item = new RadComboBoxItem();
                        item.HorizontalAlignment = HorizontalAlignment.Right;
                        item.Padding = new Thickness(0, 5, 0, 5);
                        item.FontSize = 20;
                        item.Content = string.Format("{0:00}", 60 / timePerHour * i);   // 분 입력
                        comBoxStartMinute.Items.Add(item);
                    }

                    for (int i = 0; i < timePerHour; i++)
                    {
                        RadComboBoxItem item = new RadComboBoxItem();
                        item.HorizontalAlignment = HorizontalAlignment.Right;
                        item.Padding = new Thickness(0, 5, 0, 5);
                        item.FontSize = 20;
                        item.Content = string.Format("{0:00}", 60 / timePerHour * i);   // 분 입력
                        comBoxEndMinute.Items.Add(item);
                    }

                    // One item per hour from the start hour to the closing hour inclusive, e.g. a
                    // 10 o'clock start and an 18 o'clock close give 9 items.
                    int s = 0;
                    while (s <= (closeTime.Hour - startTime.Hour))
                    {
                        RadComboBoxItem item = new RadComboBoxItem();
                        item.HorizontalAlignment = HorizontalAlignment.Right;
                        item.Padding = new Thickness(0, 5, 0, 5);
                        item.FontSize = 20;
                        // The text shows the AM/PM designator before the hour, e.g. "AM 10". The
                        // Tag holds the short time string that saveAppointmentInformation parses
                        // for the hour.
                        item.Content = string.Format("{0:tt hh}", startTime + TimeSpan.FromHours(s));
                        item.Tag = (startTime + TimeSpan.FromHours(s)).ToShortTimeString();
                        Console.WriteLine("Tag: {0}", item.Tag);
                        comBoxEndHour.Items.Add(item);
                        s++;
                    }
                    // Picks the slot at or below startTime's minute: minute 30 with a step of 15
                    // gives index 2, and minute 40 also gives index 2, showing "30".
                    comBoxStartMinute.SelectedIndex = startTime.Minute / (60 / timePerHour);
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : setComboBoxTime", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Fills the employee and customer boxes only for selections that are not null, so a null
        /// selection leaves the earlier text. Also shows the appointment date and start hour.
        /// </summary>
        private void setTextContents()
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
                    TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }

                // Shows the start date as abbreviated month, day and two-digit year, followed by
                // the abbreviated weekday in parentheses.
                LblToday.Content = string.Format("{0:MMM-dd-yy} ({0:ddd})", startTime);
                lblStartHourValue.Content = string.Format("{0:tt  hh}:", startTime);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : setTextContents", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Works out the end time from the selected start minute and duration, and shows it in the
        /// end combos. Example: 10 o'clock with minute "30" and duration Tag "1.5" gives 10:30 to
        /// 12:00, shown as "PM 12" and "00".
        /// </summary>
        private void calculateServiceTime()
        {
            try
            {
                // Needs a selected minute item whose content parses as an integer. Without one,
                // the exception is shown and endTime keeps its old value.
                int startMinute = Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content);
                // The duration item's Tag is a number of hours as text, e.g. "0.5" for thirty
                // minutes.
                double duration = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);

                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startMinute, 0);
                endTime = startTime.Add(TimeSpan.FromHours(duration));

                // With 12 slots the duration tags are multiples of 0.083 hours. For "15 Min",
                // 0.249 h is 14 min 56.4 s, and adding one minute brings the minute shown by "mm"
                // to 15.
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    // Added only with one(1) minute
                    endTime = endTime.AddMinutes(1); 
                }

                comBoxEndHour.Text = string.Format("{0:tt hh}", endTime);
                comBoxEndMinute.Text = string.Format("{0:mm}", endTime);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : calculateServiceTime", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Any duration change recalculates and redisplays the end time.
        /// </summary>
        private void comBoxDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try { calculateServiceTime(); }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : comBoxDuration_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Opens the employee picker as a modal dialog over pos.employeeList. Its selectedEmployee
        /// is taken however the dialog closed.
        /// </summary>
        private void btnEmployeeID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeSelectWindow esWindow = new EmployeeSelectWindow();
                esWindow.employeeList = this.pos.employeeList;
                esWindow.ShowDialog();
                this.selectedEmployee = esWindow.selectedEmployee;
                setTextContents();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : btnEmployeeID_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Opens the customer list as a modal dialog. Its selectedCustomer is taken however the
        /// dialog closed.
        /// </summary>
        private void btnCustomerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerListWindow clWindow = new CustomerListWindow();
                clWindow.pos = this.pos;
                clWindow.ShowDialog();
                selectedCustomer = clWindow.selectedCustomer;
                setTextContents();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : btnCustomerID_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Edits the focused text box through the modal on-screen keyboard, starting from the box's
        /// current text and writing the result back.
        /// </summary>
        private void ExcuteFocused(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                string initianl = ((TextBox)sender).Text;

                PopupKeyboardWindow kw = new PopupKeyboardWindow();
                kw.pos = this.pos;
                kw.inputText = initianl;
                kw.ShowDialog();

                ((TextBox)sender).Text = kw.inputText;
                // Moves focus off the text box so that the next tap on it raises the focus event
                // again and reopens the keyboard.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex) { SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        #region Order Services -  (1,1 ~ 5,8)
        /// <summary>
        /// Each grid button passes its fixed column (1-5) and row (1-8). These match Service_Pos_X
        /// and Service_Pos_Y of services in the selected sub category.
        /// </summary>
        private void btnSvc11_Click(object sender, RoutedEventArgs e)
        {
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
        /// Adds the service at a grid position as a detail line. getService gives a fresh Service
        /// when nothing matches and null on error; the Service_Id &gt; 0 test decides whether a
        /// line is added.
        /// </summary>
        private void orderService(int pos_x, int pos_y)
        {
            try
            {
                Service selectedService = new Service();
                selectedService = getService(pos_x, pos_y);
                
                if (selectedService == null) return;
                var servicePrice = selectedService.Service_Price;

                /* Ask the price upon placing the service */
                /* if Ask the price...*/
                if (selectedService.Service_manual_price == "Yes")
                {
                    SalesPriceWindow spWindow = new SalesPriceWindow();
                    spWindow.pos = this.pos;
                    spWindow.selectedService = selectedService;
                    spWindow.ShowDialog();
                    if (spWindow.DialogResult == true)
                    {
                        servicePrice = spWindow.outPrice;
                    }
                }
                
                /* 기프트 카드등은 Appointment 에서 사용 안됨 */
                switch (selectedService.Service_Type)
                {
                    case "Giftcard":
                        MyMessageBox.Show("You have selected a gift card. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    case "Product":
                        MyMessageBox.Show("You have selected a product. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                }

                if (selectedService.Service_Id > 0)
                {
                    // Both name lookups need the selected ids to exist in pos.categoryList. With
                    // -1, Find returns null, the access throws, and the catch reports it.
                    appointmentCollection.Add(new AppointmentDetail
                    {
                        Service_id = selectedService.Service_Id,
                        Service_price = servicePrice,
                        Service_description = selectedService.Service_Description,
                        Service_name = selectedService.Service_Name,
                        Service_type = selectedService.Service_Type,
                        Parent_category_id = selectedTopCategoryId,
                        Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId).Category_name,
                        Category_id = selectedSubCategoryId,
                        Category_name = pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId).Category_name
                    });

                    ServiceListView.ItemsSource = appointmentCollection;
                }
                // Totals are recomputed after every click, including clicks that added nothing.
                putTotalPrice();
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : orderService", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        #endregion

        /// <summary>
        /// Sums the line prices, applies the service tax rate as a percentage, and rounds each
        /// figure to cents after computing the total from unrounded values. Example: lines of 25.00
        /// and 20.00 at 13% give subtotal 45.00, tax 5.85 and total 50.85.
        /// </summary>
        private void putTotalPrice()
        {
            try
            {
                double total = 0;
                double subtotal = 0;
                double tax = 0;
                double taxRate = pos.posSystemConfig.ServiceTaxRate;

                foreach (AppointmentDetail ad in appointmentCollection)
                {
                    subtotal = subtotal + ad.Service_price;
                }
                tax = subtotal * taxRate / 100;
                total = subtotal + tax;

                subtotal = Math.Round(subtotal, 2);
                tax = Math.Round(tax, 2);
                total = Math.Round(total, 2);

                // The Balance label shows the pre-tax subtotal. Amounts use the current culture's
                // currency format.
                Balance.Content = string.Format("{0:C}", subtotal);
                Total.Content = string.Format("{0:C}", total);
                Tax.Content = string.Format("{0:C}", tax);

                _total = total;
                _balance = subtotal;
                _tax = tax;
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : putTotalPrice", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        
        /// <summary>
        /// The two stages have their own try blocks, so a failure while building categories still
        /// lets the service grid be attempted.
        /// </summary>
        private void putServiceButtons()
        {
            // Category Info. into buttons
            try
            {
                this.categoryList = pos.categoryList;
                createTopCategoryButtons();
                // Must run after createTopCategoryButtons has sorted categoryList, and before
                // getFirstSubCategoryBySortId, which filters on selectedTopCategoryId.
                defaultTopCategoryId = selectedTopCategoryId = getFirstTopCategoryBySortId();
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Category Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error); }

            // Service Info. into buttons
            try
            {
                this.serviceList = pos.serviceList;
                // The grid opens on the first active child of the first top category by sort
                // order, or -1 when there is none.
                defaultSubCategoryId = selectedSubCategoryId = getFirstSubCategoryBySortId();
                createServiceButtons(selectedSubCategoryId);
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Service Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        
        /// <summary>
        /// Scans every service for the selected sub category and grid cell. If several match, the
        /// last one wins.
        /// </summary>
        private Service getService(int selectedBtn_X, int selectedBtn_Y)
        {
            Service service = new Service();
            try
            {
                foreach (Service tempservice in serviceList)
                {
                    if (tempservice != null)
                    {
                        if (tempservice.Service_Category_Id == selectedSubCategoryId && tempservice.Service_Pos_X == selectedBtn_X && tempservice.Service_Pos_Y == selectedBtn_Y)
                        {
                            service = tempservice;
                            
                            // Writes the match to the console for tracing.
                            System.Console.WriteLine("====> Selected Category ID:{0}, Service ID:{1}, Name:{2}",
                                                    this.selectedSubCategoryId,
                                                    tempservice.Service_Id,
                                                    tempservice.Service_Name);
                        }
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getService", MessageBoxButton.OK, MessageBoxImage.Error); return null; }

            return service;
        }
        /// <summary>
        /// Builds a detached button holding the name, caption and colours the grid button should
        /// show. It is hidden when no active ("Y") service of the sub category sits at that cell,
        /// and null when an error occurs.
        /// </summary>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            Button tempButton = new Button();
            try
            {
                tempButton.Visibility = Visibility.Hidden;

                foreach (Service tempservice in serviceList)
                {
                    // The name follows the grid's naming, e.g. X=3 and Y=7 give "btnSvc37".
                    // Comparing it with the real button's name finds the service for that cell.
                    tempButton.Name = "btnSvc" + tempservice.Service_Pos_X.ToString() + tempservice.Service_Pos_Y.ToString();

                    if (ButtonOnUI.Name == tempButton.Name && tempservice.Service_Status.ToString() == "Y" && tempservice.Service_Category_Id == selectedSubCategoryId)
                    {
                        tempButton.Visibility = Visibility.Visible;
                        tempButton.Content = tempservice.Service_Name;
                        var converter = new System.Windows.Media.BrushConverter();
                        // Colour strings go through BrushConverter, which accepts forms such as
                        // "#FF0000" or named colours. An unparseable string throws, and the method
                        // returns null.
                        if (tempservice.Service_Btn_Color != string.Empty)
                        {
                            tempButton.Background = converter.ConvertFromString(tempservice.Service_Btn_Color) as SolidColorBrush;
                        }
                        if (tempservice.Service_Font_Color != string.Empty)
                        {
                            tempButton.Foreground = converter.ConvertFromString(tempservice.Service_Font_Color) as SolidColorBrush;
                        }
                        // The first matching service in list order decides the button.
                        return tempButton;
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : checkInServiceList", MessageBoxButton.OK, MessageBoxImage.Error); return null; }

            return tempButton;
        }
        /// <summary>
        /// Hides every grid button, then shows and labels those that have a service. Each child of
        /// btnServices is cast to Button, so any other element type throws and the method returns
        /// false.
        /// </summary>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            try
            {
                foreach (Button b in btnServices.Children)
                    b.Visibility = Visibility.Hidden;                                           // clear all buttons

                foreach (Button b in btnServices.Children)
                {
                    Button serviceButton = checkInServiceList(b, selectedSubCategoryId);        // active Categories
                    if (serviceButton.Visibility == Visibility.Visible)
                    {
                        b.Name = serviceButton.Name;
                        // Wraps the service name in a TextBlock so long names break across lines
                        // inside the button.
                        b.Content = new TextBlock { Text = serviceButton.Content.ToString(), TextWrapping = System.Windows.TextWrapping.Wrap };
                        b.Visibility = serviceButton.Visibility;

                        if (serviceButton.Background != null) b.Background = serviceButton.Background;
                        if (serviceButton.Foreground != null) b.Foreground = serviceButton.Foreground;
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error); return false; }

            return true;
        }
        
        #region Category Service : Button Control

        /// <summary>
        /// Finds the clicked category by the button name the create methods gave it. A top category
        /// only rebuilds the sub-category strip. A sub category sets both selected ids and rebuilds
        /// the service grid.
        /// </summary>
        private void btnCategoryExcute(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                FrameworkElement element = e.Source as FrameworkElement;

                foreach (Category c in categoryList)
                {
                    if (c.Parent_id == 0 && c.Category_status == "Y")
                    {
                        if (element.Name.ToString() == "btnTopCategory" + c.Category_id.ToString())
                        {
                            // Clears the old strip first because createSubCategoryButtons only
                            // appends.
                            SubCategory.Children.Clear();
                            createSubCategoryButtons(c.Category_id);
                        }
                    }
                    else if (c.Parent_id != 0 && c.Category_status == "Y")
                    {
                        if (element.Name.ToString() == "btnSubCategory" + c.Category_id.ToString())
                        {
                            this.selectedTopCategoryId = c.Parent_id;
                            this.selectedSubCategoryId = c.Category_id;
                            createServiceButtons(c.Category_id);
                        }
                    }
                }
                // Marks the click handled so it does not route further up the tree.
                e.Handled = true;
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        
        /// <summary>
        /// Sorts categoryList by Sort_order and keeps the sorted list. Adds a button for each
        /// active top-level category (Parent_id 0), then fills the sub strip for the first one.
        /// </summary>
        private void createTopCategoryButtons()
        {
            try
            {
                categoryList = (from category in categoryList orderby category.Sort_order select category).ToList();

                foreach (Category c in categoryList)
                {
                    if (c.Category_status == "Y" && c.Parent_id == 0)
                    {
                        Button b = new Button();

                        // The name carries the category id, e.g. id 12 gives "btnTopCategory12";
                        // btnCategoryExcute matches on it.
                        b.Name = "btnTopCategory" + c.Category_id.ToString();
                        b.Width = 100;
                        b.Height = 60;
                        b.Content = new TextBlock { Text = c.Category_name.ToString(), TextWrapping = System.Windows.TextWrapping.Wrap };
                        b.FontSize = 13;
                        b.FontWeight = FontWeights.Bold;
                        b.Margin = new System.Windows.Thickness(2, 0, 2, 0);
                        
                        //Convert hexcode string to SolidColorBrush
                        var converter = new System.Windows.Media.BrushConverter();
                        if (c.Category_backgroundcolor != string.Empty)
                        {
                            b.Background = converter.ConvertFromString(c.Category_backgroundcolor) as SolidColorBrush;
                        }
                        if (c.Category_fontcolor != string.Empty)
                        {
                            b.Foreground = converter.ConvertFromString(c.Category_fontcolor) as SolidColorBrush;
                        }

                        // FindResource throws when a resource key is missing, which aborts the
                        // remaining buttons through the catch.
                        b.Style = (Style)this.FindResource(Global.StyleCategory);
                        b.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        b.BorderThickness = new Thickness(1);
                        b.Click += new System.Windows.RoutedEventHandler(btnCategoryExcute);
                        TopCategory.Children.Add(b);
                    }
                }

                createSubCategoryButtons(getFirstTopCategoryBySortId());
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Returns the first active top-level category in the current list order, or -1. After the
        /// sort in createTopCategoryButtons, that is the lowest Sort_order.
        /// </summary>
        private int getFirstTopCategoryBySortId()
        {
            int id = -1;

            try
            {
                foreach (Category c in categoryList)
                {
                    if (c.Category_status == "Y" && c.Parent_id == 0)
                    {
                        id = c.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error); }
            return id;
        }
        /// <summary>
        /// Returns the first active child of selectedTopCategoryId, or -1 when it has none.
        /// </summary>
        private int getFirstSubCategoryBySortId()
        {
            int id = -1;

            try
            {
                foreach (Category c in categoryList)
                {
                    if (c.Category_status == "Y" && c.Parent_id != 0 && c.Parent_id == this.selectedTopCategoryId)
                    {
                        id = c.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error); }
            return id;
        }
        /// <summary>
        /// Appends a button for each active child of the given top category, named "btnSubCategory"
        /// plus its id. Callers clear SubCategory first when replacing the strip.
        /// </summary>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            try
            {
                foreach (Category c in categoryList)
                {
                    if (c.Category_status == "Y" && c.Parent_id == selectedTopCategoryId)
                    {
                        Button b = new Button();

                        b.Name = "btnSubCategory" + c.Category_id.ToString();
                        b.Width = 100;
                        b.Height = 60;
                        b.Content = new TextBlock { Text = c.Category_name.ToString(), TextWrapping = System.Windows.TextWrapping.Wrap };
                        b.FontSize = 13;
                        b.FontWeight = FontWeights.Bold;
                        b.Margin = new System.Windows.Thickness(2, 0, 2, 0);

                        //Convert hexcode string to SolidColorBrush
                        var converter = new System.Windows.Media.BrushConverter();
                        if (c.Category_backgroundcolor != string.Empty)
                        {
                            b.Background = converter.ConvertFromString(c.Category_backgroundcolor) as SolidColorBrush;
                        }
                        if (c.Category_fontcolor != string.Empty)
                        {
                            b.Foreground = converter.ConvertFromString(c.Category_fontcolor) as SolidColorBrush;
                        }

                        b.Style = (Style)this.FindResource(Global.StyleCategory);
                        b.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        b.BorderThickness = new Thickness(1);
                        b.Click += new System.Windows.RoutedEventHandler(btnCategoryExcute);
                        SubCategory.Children.Add(b);
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        #endregion Category Service : Button Control

        /// <summary>
        /// Scrolls to the bottom only when the content grows, so a newly added service line comes
        /// into view. Removals and manual scrolling are left alone.
        /// </summary>
        private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                if (e.ExtentHeightChange > 0)
                {
                    ((ScrollViewer)e.OriginalSource).ScrollToEnd();
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Moves the selection up one line and stops at the first. Nothing happens when no line is
        /// selected.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int currentIndex = ServiceListView.SelectedIndex;
                if (currentIndex < 0)
                {
                    currentIndex = 0;
                }
                else
                {
                    int Index = currentIndex - 1;
                    if (Index >= 0)
                    {
                        ServiceListView.SelectedIndex = Index;
                        currentIndex = Index;
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        currentIndex = 0;
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Moves the selection down one line. With no selection (-1), the first line is selected.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int currentIndex = ServiceListView.SelectedIndex;
                // The selection stops at the last item, Items.Count - 1.
                if (currentIndex == ServiceListView.Items.Count)
                {
                    currentIndex = ServiceListView.Items.Count;
                }
                else
                {
                    int Index = currentIndex + 1;
                    if (Index < ServiceListView.Items.Count)
                    {
                        ServiceListView.SelectedIndex = Index;
                        currentIndex = Index;
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        currentIndex = ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Pages the sub-category strip back by one viewport width, stopping at 0. Example: width
        /// 600 at offset 500 gives -100, which is clamped to 0.
        /// </summary>
        private void btnSubCategoryBackward_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                currentSubHorizontal -= ScrollHorizontalOffset;
                if (currentSubHorizontal < 0) currentSubHorizontal = 0;
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Pages forward by one viewport width, clamped to ScrollableWidth. With width 600 and 1500
        /// scrollable, offsets go 0, 600, 1200, 1500.
        /// </summary>
        private void btnSubCategoryForward_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                currentSubHorizontal += ScrollHorizontalOffset;
                if (currentSubHorizontal > scViewerSubCategory.ScrollableWidth) currentSubHorizontal = scViewerSubCategory.ScrollableWidth;
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Same paging as the sub-category strip, using the top strip's own tracked offset.
        /// </summary>
        private void btnTopCategoryBackward_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal -= ScrollHorizontalOffset;
                if (currentTopHorizontal < 0) currentTopHorizontal = 0;
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Pages the top strip forward, clamped to its ScrollableWidth.
        /// </summary>
        private void btnTopCategoryForward_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal += ScrollHorizontalOffset;
                if (currentTopHorizontal > scViewerTopCategory.ScrollableWidth) currentTopHorizontal = scViewerTopCategory.ScrollableWidth;
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        /// <summary>
        /// Removes the selected line by index, which matches the collection because the list view
        /// is bound to it. Totals are recomputed either way.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ServiceListView.Items.Count > 0 &&  ServiceListView.SelectedIndex >= 0)
                {
                    int position = ServiceListView.SelectedIndex;
                    appointmentCollection.RemoveAt(position);
                }
                putTotalPrice();
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Changing the start minute shifts the end time by the same duration.
        /// </summary>
        private void comBoxStartMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                calculateServiceTime();
            }
            catch (Exception ex) {  MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxStartMinute_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Adds a new customer and selects it, but only when the dialog returns OK.
        /// </summary>
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerAddWindow caWindow = new CustomerAddWindow();
                caWindow.pos = this.pos;
                caWindow.ShowDialog();
                if (caWindow.DialogResult == true)
                {
                    selectedCustomer = caWindow.addedCustomer;
                    TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }
            }
            catch (Exception ex) { SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }


        /// <summary>
        /// Picks a customer from the caller-ID window. It is accepted only when the dialog returns
        /// OK with a customer that is not null.
        /// </summary>
        private void BtnCallerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerIDWindow cidWindow = new CallerIDWindow(this.pos);
                cidWindow.ShowDialog();
                if (cidWindow.DialogResult == true)
                {
                    if (cidWindow.selectedCustomer != null)
                    {
                        this.selectedCustomer = cidWindow.selectedCustomer;
                        setTextContents();
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error : BtnCallerID_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

    }
}
