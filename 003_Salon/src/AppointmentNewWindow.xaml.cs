/*
 * Drives a full-screen appointment booking form. The caller sets pos, selectedEmployee, startTime,
 * timePerHour and closeTime. Window_Loaded then fills the labels, the minute and end-hour boxes,
 * computes a first end time and builds the category and service buttons from pos. Clicking a top
 * category rebuilds the subcategory strip. Clicking a subcategory records both category ids and
 * relabels the 5×8 service grid, and a service button appends an AppointmentDetail to
 * appointmentCollection, which feeds the list view and the totals. Start-minute and duration
 * changes recompute startTime and endTime into the editable end boxes. Save checks the times,
 * rebuilds them from the boxes, validates, stores the Appointment and only then may email the
 * customer before closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using SalonDB;
using MimeKit;
using MimeKit.Text;
using MailKit.Security;
using RadComboBoxItem = Telerik.Windows.Controls.RadComboBoxItem;

namespace Salon
{
    public partial class AppointmentNewWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale state read throughout: system config, category, service and
        /// employee lists, company details, and the appointment list that receives a saved booking.
        /// It must be set before the window loads, because Window_Loaded and the handlers
        /// dereference it.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Parent of the subcategory last clicked, or -1 until putServiceButtons picks the first
        /// active root category. orderService looks up its name for each detail it adds.
        /// </summary>
        private int selectedTopCategoryId = -1;
        /// <summary>
        /// Subcategory whose services fill the grid. getService and checkInServiceList match
        /// services against it, and -1 means none is chosen.
        /// </summary>
        private int selectedSubCategoryId = -1;
        /// <summary>
        /// Employee booked for the appointment. setTextContents shows it only if set, and
        /// saveAppointmentInformation reads its id and name directly, so a null value ends in the
        /// Error: Save message.
        /// </summary>
        public Employee selectedEmployee;
        public Customer selectedCustomer;
        /// <summary>
        /// Caller's number from the phone-number constructor. When it is not empty, Window_Loaded
        /// opens the add-customer dialog before anything else can be picked.
        /// </summary>
        private string callPhoneNum;
        /// <summary>
        /// Starts as pos.categoryList and is replaced by a Sort_order-ordered copy in
        /// createTopCategoryButtons, so the getFirst helpers see categories in sort order.
        /// </summary>
        public List<Category> categoryList;
        /// <summary>
        /// Services searched by grid position and subcategory, both when drawing the service
        /// buttons and when one is clicked; taken from pos in putServiceButtons.
        /// </summary>
        public List<Service> serviceList;
        /// <summary>
        /// The caller supplies its date and hour. calculateServiceTime and
        /// saveAppointmentInformation replace only the minute, and setComboBoxTime builds the
        /// end-hour choices from its hour.
        /// </summary>
        public DateTime startTime { get; set; }
        /// <summary>
        /// End of the booking. It is first derived from start plus duration, then rebuilt from the
        /// end boxes when saving.
        /// </summary>
        public DateTime endTime { get; set; }
        /// <summary>
        /// Number of minute slots per hour in both minute boxes. A value of 12 also switches the
        /// duration list and the end-time calculation to 5-minute steps.
        /// </summary>
        public int timePerHour;
        public DateTime openTime;
        /// <summary>
        /// Only its hour and minute are read. They bound the end-hour list and the closing-time
        /// check in btnSave_Click.
        /// </summary>
        public DateTime closeTime;
        /// <summary>
        /// Services added to this booking. It is the ListView's items source, the basis of
        /// putTotalPrice and the detail list copied into the saved Appointment. btnVoid_Click
        /// removes from it by list index.
        /// </summary>
        public ObservableCollection<AppointmentDetail> appointmentCollection = new ObservableCollection<AppointmentDetail>();
        /// <summary>
        /// Ids chosen when the buttons were first built, kept beside the selected ids that later
        /// subcategory clicks overwrite.
        /// </summary>
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;
        /// <summary>
        /// Rounded amounts from the last putTotalPrice call.
        /// </summary>
        private double _total = 0.0;
        private double _balance = 0.0;
        private double _tax = 0.0;

        // ScrollViewer 
        private double ScrollHorizontalOffset;
        /// <summary>
        /// Offset last requested for the subcategory strip. The scroll buttons step from this
        /// stored value rather than reading the viewer's own offset.
        /// </summary>
        private double currentSubHorizontal = 0.0;  // have to remember current position
        /// <summary>
        /// The same stored offset for the top category strip, kept separately so each strip pages
        /// on its own.
        /// </summary>
        private double currentTopHorizontal = 0.0;  // have to remember current position

        //==============================================================================================================
        public AppointmentNewWindow()
        {
            // Like the other two constructors, this one enlarges the window to full screen and
            // reports any setup failure in a message box instead of throwing, so the caller still
            // receives a window object.
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : AppointmentNewWindow",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Preselects a customer, which setTextContents shows when the window loads.
        /// </summary>
        public AppointmentNewWindow(Customer customer)
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
                selectedCustomer = customer;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : AppointmentNewWindow",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Starts from an incoming call's number. Window_Loaded then requires that caller to be
        /// added as a new customer first.
        /// </summary>
        public AppointmentNewWindow(string callPhoneNum)
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
                this.callPhoneNum = callPhoneNum;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : AppointmentNewWindow",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Runs once the window is shown and depends on the public fields being set beforehand. Any
        /// failure stops the rest of the setup and is reported as a Window_Loaded error.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                setTextContents();
                setComboBoxTime();
                // Attached here rather than in markup, so the markup's SelectedIndex of 0 cannot
                // call calculateServiceTime while the minute box is still empty and pos is unset.
                comBoxDuration.SelectionChanged += new SelectionChangedEventHandler(comBoxDuration_SelectionChanged);
                calculateServiceTime();
                putServiceButtons();
                // A caller-ID start needs the number stored as a customer first. If the add dialog
                // is cancelled, no customer is selected and save will ask for one.
                if (!string.IsNullOrEmpty(callPhoneNum))
                {
                    MyMessageBox.Show("Customer must be added to the customer list " +
                                      "before making an appointment. ",
                        MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    CustomerAddWindow customerAddWindow = new CustomerAddWindow(callPhoneNum);
                    customerAddWindow.pos = pos;
                    customerAddWindow.ShowDialog();
                    if (customerAddWindow.DialogResult == true)
                    {
                        this.selectedCustomer = customerAddWindow.addedCustomer;
                        this.TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                        this.TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                        // The ###-###-#### pattern groups the numeric mobile value, so 1234567890
                        // becomes 123-456-7890.
                        this.TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                    }
                }
                // Refreshes the clock label every second on the UI thread. The label is filled
                // once straight away so it is not blank during the first second.
                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
                this.Closed += (s, args) => dispatcherTimer.Stop();
                lbl_Current_Time.Content = DateTime.Now.ToString();
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    for (int idx = 0; idx < 20; idx++)
                    {
                        RadComboBoxItem item = (RadComboBoxItem)comBoxDuration.Items[idx];
                        item.Tag = (.083 * (idx + 1)).ToString();
                        item.Content = ((idx + 1) * 5).ToString() + " Min";
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Keeps lbl_Current_Time showing the current local time.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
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
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Both checks use the times calculateServiceTime last computed, compared to the
            // minute. The end must not pass closing time on the end's own date, and it must fall
            // after the start. For example, closing at 19:00 with a 60-minute booking at 18:30
            // gives an end of 19:30, which stops here.
            try
            {
                // Check EndTime 
                if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) >
                    new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
                {
                    MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) <=
                    new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0))
                {
                    MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The email is attempted only after the appointment has been stored. The window
                // closes whether or not the email goes out, because sendAppointmentEmail reports
                // its own failures instead of throwing.
                if (saveAppointmentInformation())
                {
                    sendAppointmentEmail();
                    this.Close();
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnSave_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sends an HTML confirmation through MailKit when automatic appointment email is on. It
        /// warns and stops if the customer address is null, shorter than 5 characters or lacks '@'.
        /// It does the same for SmtpId, which is also the login name. The sender shows the company
        /// name with PosSystemConfig.SmtpSender as its address.
        /// </summary>
        private void sendAppointmentEmail()
        {
            try
            {
                // A value of 0 turns confirmations off without any message.
                if (PosSystemConfig.AutoEmailAppoint == 0)
                {
                    return;
                }

                if (selectedCustomer.Customer_email == null)
                {
                    MyMessageBox.Show("Missing email address.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (selectedCustomer.Customer_email.Length < 5 || !selectedCustomer.Customer_email.Contains("@"))
                {
                    MyMessageBox.Show("Missing email address.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (PosSystemConfig.SmtpId.Length < 5 || !PosSystemConfig.SmtpId.Contains("@"))
                {
                    MyMessageBox.Show("Please check SMTP information.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Company details from pos supply the sender name, the subject and the signature
                // lines.
                Company c = pos.company;

                var msg = new MimeMessage();
                var body = new BodyBuilder();

                msg.From.Add(new MailboxAddress(c.Company_name, PosSystemConfig.SmtpSender));
                msg.To.Add(new MailboxAddress(selectedCustomer.Customer_first_name + " " 
                    + selectedCustomer.Customer_last_name, selectedCustomer.Customer_email));
                msg.Subject = "Appointment Scheduled: " + c.Company_name;
                var bodyBuilder = new BodyBuilder();

                // The body joins customer and company fields with <br> tags. startTime is written
                // with its default ToString, so its layout follows the machine's culture.
                string strContent = " Dear " + selectedCustomer.Customer_first_name + " " 
                    + selectedCustomer.Customer_last_name + ", <br><br>";
                strContent += " Your appointment for " + this.startTime.ToString() + " has been created. <br><br>";
                strContent += " We look forward to seeing you! <br><br>";
                strContent += " Sincerely, <br><br>";
                strContent += c.Company_name + "<br>";
                strContent += c.Company_email + "<br>";
                strContent += c.Company_address1 + "<br>" + c.Company_city + ", " 
                    + c.Company_state + " " + c.Company_zip + "<br>";

                bodyBuilder.HtmlBody = strContent;

                msg.Body = bodyBuilder.ToMessageBody();

                using (var client = new MailKit.Net.Smtp.SmtpClient())
                {
                    // A non-numeric SmtpPort throws here and lands in the catch below, so nothing is
                    // sent.
                    int port = Convert.ToInt32(PosSystemConfig.SmtpPort);

                    // SslOnConnect makes MailKit begin TLS as soon as the socket opens, so the
                    // configured port must expect an immediate TLS handshake.
                    client.Connect(PosSystemConfig.Smtp, port, SecureSocketOptions.SslOnConnect);

                    client.Authenticate(PosSystemConfig.SmtpId, PosSystemConfig.SmtpPwd);

                    client.Send(msg);
                    // Disconnect(true) sends QUIT before closing. A failure while connecting,
                    // authenticating or sending is shown in a plain message box, and the saved
                    // appointment stays saved.
                    client.Disconnect(true);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("Account-sendEmail() : " + err.Message.ToString());
            }
        }
        /// <summary>
        /// Builds the same confirmation with System.Net.Mail, using SmtpId as both sender and
        /// login. When the address checks fail it returns without a message. The signature adds the
        /// company phone split 3-3-rest, so 1234567890 becomes 123-456-7890. A phone shorter than 6
        /// characters makes Substring throw, and the catch reports it.
        /// </summary>
        private void sendAppointmentEmail_OLD()
        {
            try
            {
                if (PosSystemConfig.AutoEmailAppoint == 0)
                {
                    return;
                }
                if (selectedCustomer.Customer_email.Length < 5 ||
                    !selectedCustomer.Customer_email.Contains("@"))
                {
                    return;
                }
                if (PosSystemConfig.SmtpId.Length < 5 ||
                    !PosSystemConfig.SmtpId.Contains("@"))
                {
                    return;
                }
                Company c = pos.company;
                MailMessage mailMessage = new MailMessage();
                mailMessage.To.Add(selectedCustomer.Customer_email);    //MailTo
                mailMessage.From = new MailAddress(PosSystemConfig.SmtpId);
                mailMessage.Subject = "Appointment Scheduled: " + c.Company_name;
                mailMessage.Body = " Dear " + selectedCustomer.Customer_first_name + " "
                    + selectedCustomer.Customer_last_name + ", <br><br>";
                mailMessage.Body += " Your appointment for " + this.startTime.ToString() + " has been created. <br><br>";
                mailMessage.Body += " We look forward to seeing you! <br><br>";
                mailMessage.Body += " Sincerely, <br><br>";
                mailMessage.Body += c.Company_name + "<br>";
                mailMessage.Body += c.Company_phone.Substring(0, 3) + "-"
                    + c.Company_phone.Substring(3, 3) + "-" + c.Company_phone.Substring(6) + "<br>";
                mailMessage.IsBodyHtml = true;
                SmtpClient SmtpServer = new SmtpClient
                {
                    Host = PosSystemConfig.Smtp,            //SmtpHost
                    EnableSsl = true,
                    Port = Convert.ToInt32(PosSystemConfig.SmtpPort)            //SmtpPort
                };
                NetworkCredential NetworkCredentials = new NetworkCredential();
                NetworkCredentials.UserName = PosSystemConfig.SmtpId;   //SmtpUser
                NetworkCredentials.Password = PosSystemConfig.SmtpPwd;  //SmtpPw
                SmtpServer.DeliveryMethod = SmtpDeliveryMethod.Network;
                SmtpServer.Credentials = NetworkCredentials;

                SmtpServer.Send(mailMessage);
            }
            catch (Exception err)
            {
                MessageBox.Show("Account-sendEmail() : " + err.Message.ToString());
            }
        }
        /// <summary>
        /// Rebuilds both times from what the boxes now show and validates before saving. Every
        /// failure shows a message and returns false, so btnSave_Click neither emails nor closes.
        /// It returns true only when addAppointmentToDB succeeds, and the appointment is then also
        /// added to pos.appointmentList.
        /// </summary>
        private bool saveAppointmentInformation()
        {
            bool result = false;
            try
            {
                // The start minute comes from the minute box's text. Empty or non-numeric text
                // throws and is reported as an invalid start time.
                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day,
                    startTime.Hour, Convert.ToInt32(comBoxStartMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid Start Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            try
            {
                // The end hour comes from the selected item's Tag, a short time string such as
                // 2:00 PM written by setComboBoxTime. With no item selected, reading Tag throws
                // and the message is Invalid End Time. If the Tag does not parse, TryParse leaves
                // DateTime.MinValue, which gives hour 0.
                RadComboBoxItem endHouritem = (RadComboBoxItem)comBoxEndHour.SelectedItem;
                DateTime selectedEndTimeHour;
                DateTime.TryParse(endHouritem.Tag.ToString(), out selectedEndTimeHour);
                // The end minute is the editable end-minute box's text, so it can be typed.
                // Non-numeric text, or a number outside 0 to 59, throws in the conversion or in
                // the DateTime constructor. The date is always the start's date.
                endTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, selectedEndTimeHour.Hour,
                    Convert.ToInt32(comBoxEndMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid End Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            if (endTime > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
            {
                MyMessageBox.Show("Select an End Time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            if (selectedEmployee == null)
            {
                MyMessageBox.Show("Select an employee.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            // Equal and reversed times are rejected separately, so the message says which case
            // occurred.
            if (DateTime.Compare(this.startTime, this.endTime) == 0)
            {
                MyMessageBox.Show("Choose the Time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            if (DateTime.Compare(this.startTime, this.endTime) > 0)
            {
                MyMessageBox.Show("Select the correct Start/End Time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            if (appointmentCollection.Count == 0)
            {
                MyMessageBox.Show("Select the type of service.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            try
            {
                // Customer and employee names and phones are copied at save time. Each detail in
                // appointmentCollection is added in list order.
                Appointment appointment = new Appointment();
                appointment.Appointment_customer_id = selectedCustomer.Customer_id;
                appointment.Appointment_employee_id = selectedEmployee.Employee_id;
                appointment.Appointment_customer_name = selectedCustomer.Customer_name;
                appointment.Appointment_customer_phone = selectedCustomer.Customer_phone;
                appointment.Appointment_customer_mobilephone = selectedCustomer.Customer_mobile;
                appointment.Appointment_employee_name = selectedEmployee.Employee_name;
                appointment.Appointment_startTime = startTime;
                appointment.Appointment_endTime = endTime;
                appointment.Appointment_makeTime = DateTime.Now;
                appointment.Appointment_status = "Appointment";
                foreach (AppointmentDetail item in appointmentCollection)
                {
                    appointment.AppointmentDetailList.Add(item);
                }
                // Only a successful database add puts the booking in the shared list. A false
                // return leaves result false, and an exception shows an Error: Save message.
                if (appointment.addAppointmentToDB(true))
                {
                    pos.appointmentList.Add(appointment);
                    result = true;
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, "Error: Save", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return result;
        }
        /// <summary>
        /// Closes without saving, so any services added here are discarded with the window.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        // 선택 된 시간 데이터 시작 
        private void setComboBoxTime()
        {
            // Fills both minute boxes with timePerHour evenly spaced values using integer
            // division: 4 gives 00, 15, 30, 45; 12 gives 00 to 55 in fives; 7 gives steps of 8 up
            // to 48. A timePerHour of 0 adds nothing.
            try
            {
                // 5. Minute box
                for (int idx = 0; idx < timePerHour; idx++)
                {
                    RadComboBoxItem startMinuteItem = new RadComboBoxItem();
                    startMinuteItem.HorizontalAlignment = HorizontalAlignment.Right;
                    startMinuteItem.Padding = new Thickness(0, 5, 0, 5);
                    startMinuteItem.FontSize = 20;
                    startMinuteItem.Content = string.Format("{0:00}", (60 / timePerHour) * idx);
                    this.comBoxStartMinute.Items.Add(startMinuteItem);
                }
                // The end-minute box gets its own set of items with the same values, because a WPF
                // element can have only one logical parent.
                for (int idx = 0; idx < timePerHour; idx++)
                {
                    RadComboBoxItem endMinuteItem = new RadComboBoxItem();
                    endMinuteItem.HorizontalAlignment = HorizontalAlignment.Right;
                    endMinuteItem.Padding = new Thickness(0, 5, 0, 5);
                    endMinuteItem.FontSize = 20;
                    endMinuteItem.Content = string.Format("{0:00}", (60 / timePerHour) * idx);
                    this.comBoxEndMinute.Items.Add(endMinuteItem);
                }

                // 3. End Hour box                // Salon Operation Time
                for (int idx = 0; idx <= closeTime.Hour - startTime.Hour; idx++)
                {
                    // There is one entry per hour from the start hour through the close hour
                    // inclusive. For example, start 09:00 and close 18:00 give ten entries, and a
                    // close hour earlier than the start hour gives none.
                    RadComboBoxItem endHourItem = new RadComboBoxItem();
                    endHourItem.HorizontalAlignment = HorizontalAlignment.Right;
                    endHourItem.Padding = new Thickness(0, 5, 0, 5);
                    endHourItem.FontSize = 20;
                    // Content shows the period and hour, such as PM 02, while Tag keeps the
                    // ToShortTimeString text that saveAppointmentInformation parses back under the
                    // same culture. Only the hour of that parse is used, so the start's minute
                    // carried into the Tag has no effect.
                    endHourItem.Content = string.Format("{0:tt hh}", this.startTime.AddHours(idx));
                    endHourItem.Tag = this.startTime.AddHours(idx).ToShortTimeString();
                    Console.WriteLine("Tag: {0}", endHourItem.Tag);
                    this.comBoxEndHour.Items.Add(endHourItem);
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Error : setComboBoxTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Refreshes the employee and customer labels when those are set, and leaves them unchanged
        /// when they are null. It also shows startTime's date and hour. The customer and caller-ID
        /// handlers call it after a selection.
        /// </summary>
        private void setTextContents()
        {
            try
            {
                if (selectedEmployee != null)
                {
                    this.TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                    this.TxtBoxEmployeeName.Text = selectedEmployee.Employee_name;
                }
                if (selectedCustomer != null)
                {
                    this.TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    this.TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    this.TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }
                LblToday.Content = string.Format("{0:MMM-dd-yy} ({0:ddd})", this.startTime);
                // The hour label ends with a colon so the minute box beside it reads as the
                // minutes, for example PM  02: followed by 30.
                lblStartHourValue.Content = string.Format("{0:tt  hh}:", this.startTime);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : setTextContents", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Sets startTime's minute from the selected minute item, and sets endTime to start plus
        /// the selected duration Tag in hours, then shows the end in the editable end boxes. For
        /// example, 10:15 with Tag 0.75 gives 11:00, shown as AM 11 and 00. A missing selection or
        /// pos throws and is reported as a calculateServiceTime error.
        /// </summary>
        private void calculateServiceTime()
        {
            try
            {
                int mnt = Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content);
                double duration = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);
                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, mnt, 0);
                endTime = startTime.AddHours(duration);

                // In 5-minute mode each 0.083 h step is 4 min 58.8 s. Without the extra minute,
                // 10:00 plus one step would show 04; with it the end is 10:05:58.8, which shows
                // 05. Likewise, 18:00 plus twelve steps becomes 19:00:45.6 and passes a 19:00
                // closing check.
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    endTime = endTime.AddMinutes(1);
                }

                comBoxEndHour.Text = string.Format("{0:tt hh}", endTime);
                comBoxEndMinute.Text = string.Format("{0:mm}", endTime);
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Error : calculateServiceTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Recomputes the end time on every duration change once Window_Loaded has attached this
        /// handler.
        /// </summary>
        private void comBoxDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                calculateServiceTime();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Error : comBoxDuration_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //   {{ Set Parmanent Staff or Customer.
        private void btnEmployeeID_Click(object sender, RoutedEventArgs e)
        {
            // Lets staff choose from pos.employeeList in a modal picker, takes whatever
            // selectedEmployee it returns (null included), and then refreshes the labels.
            try
            {
                EmployeeSelectWindow empSelectWindow = new EmployeeSelectWindow();
                empSelectWindow.employeeList = pos.employeeList;
                empSelectWindow.ShowDialog();
                this.selectedEmployee = empSelectWindow.selectedEmployee;
                setTextContents();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Error : btnEmployeeID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnCustomerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Searches the customer list in a modal window. Its selectedCustomer replaces the
                // current one, then the labels are refreshed.
                CustomerListWindow customerListWindow = new CustomerListWindow();
                customerListWindow.pos = pos;
                customerListWindow.ShowDialog();
                this.selectedCustomer = customerListWindow.selectedCustomer;
                setTextContents();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Error : btnCustomerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            // Expects a TextBox sender. It opens the on-screen keyboard with the box's text,
            // writes the edited text back after the dialog closes, and then moves focus away to
            // the Close button.
            try
            {
                string ctrlName = ((TextBox)sender).Name;
                string strInput = ((TextBox)sender).Text;
                PopupKeyboardWindow numberpad = new PopupKeyboardWindow();
                numberpad.pos = this.pos;
                numberpad.inputText = strInput;
                numberpad.ShowDialog();
                ((TextBox)sender).Text = numberpad.inputText;
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        // Button Web Part {
        private void btnSvc11_Click(object sender, RoutedEventArgs e) { orderService(1, 1); }
        /// <summary>
        /// Each grid button passes its column (1 to 5) and row (1 to 8), the two digits in its
        /// name, to orderService. orderService compares them with Service_Pos_X and Service_Pos_Y.
        /// </summary>
        private void btnSvc21_Click(object sender, RoutedEventArgs e) { orderService(2, 1); }
        private void btnSvc31_Click(object sender, RoutedEventArgs e) { orderService(3, 1); }
        private void btnSvc41_Click(object sender, RoutedEventArgs e) { orderService(4, 1); }
        private void btnSvc51_Click(object sender, RoutedEventArgs e) { orderService(5, 1); }
        private void btnSvc12_Click(object sender, RoutedEventArgs e) { orderService(1, 2); }
        private void btnSvc22_Click(object sender, RoutedEventArgs e) { orderService(2, 2); }
        private void btnSvc32_Click(object sender, RoutedEventArgs e) { orderService(3, 2); }
        private void btnSvc42_Click(object sender, RoutedEventArgs e) { orderService(4, 2); }
        private void btnSvc52_Click(object sender, RoutedEventArgs e) { orderService(5, 2); }
        private void btnSvc13_Click(object sender, RoutedEventArgs e) { orderService(1, 3); }
        private void btnSvc23_Click(object sender, RoutedEventArgs e) { orderService(2, 3); }
        private void btnSvc33_Click(object sender, RoutedEventArgs e) { orderService(3, 3); }
        private void btnSvc43_Click(object sender, RoutedEventArgs e) { orderService(4, 3); }
        private void btnSvc53_Click(object sender, RoutedEventArgs e) { orderService(5, 3); }
        private void btnSvc14_Click(object sender, RoutedEventArgs e) { orderService(1, 4); }
        private void btnSvc24_Click(object sender, RoutedEventArgs e) { orderService(2, 4); }
        private void btnSvc34_Click(object sender, RoutedEventArgs e) { orderService(3, 4); }
        private void btnSvc44_Click(object sender, RoutedEventArgs e) { orderService(4, 4); }
        private void btnSvc54_Click(object sender, RoutedEventArgs e) { orderService(5, 4); }
        private void btnSvc15_Click(object sender, RoutedEventArgs e) { orderService(1, 5); }
        private void btnSvc25_Click(object sender, RoutedEventArgs e) { orderService(2, 5); }
        private void btnSvc35_Click(object sender, RoutedEventArgs e) { orderService(3, 5); }
        private void btnSvc45_Click(object sender, RoutedEventArgs e) { orderService(4, 5); }
        private void btnSvc55_Click(object sender, RoutedEventArgs e) { orderService(5, 5); }
        private void btnSvc16_Click(object sender, RoutedEventArgs e) { orderService(1, 6); }
        private void btnSvc26_Click(object sender, RoutedEventArgs e) { orderService(2, 6); }
        private void btnSvc36_Click(object sender, RoutedEventArgs e) { orderService(3, 6); }
        private void btnSvc46_Click(object sender, RoutedEventArgs e) { orderService(4, 6); }
        private void btnSvc56_Click(object sender, RoutedEventArgs e) { orderService(5, 6); }
        private void btnSvc17_Click(object sender, RoutedEventArgs e) { orderService(1, 7); }
        private void btnSvc27_Click(object sender, RoutedEventArgs e) { orderService(2, 7); }
        private void btnSvc37_Click(object sender, RoutedEventArgs e) { orderService(3, 7); }
        private void btnSvc47_Click(object sender, RoutedEventArgs e) { orderService(4, 7); }
        private void btnSvc57_Click(object sender, RoutedEventArgs e) { orderService(5, 7); }
        private void btnSvc18_Click(object sender, RoutedEventArgs e) { orderService(1, 8); }
        private void btnSvc28_Click(object sender, RoutedEventArgs e) { orderService(2, 8); }
        private void btnSvc38_Click(object sender, RoutedEventArgs e) { orderService(3, 8); }
        private void btnSvc48_Click(object sender, RoutedEventArgs e) { orderService(4, 8); }
        private void btnSvc58_Click(object sender, RoutedEventArgs e) { orderService(5, 8); }
        // Order 
        private void orderService(int pos_x, int pos_y)
        {
            // Adds the service at the clicked cell of the current subcategory. getService returns
            // an empty Service when no cell matches, and the Service_Id > 0 test below filters
            // that out, not the null check. A manual-price service asks for its price first, so
            // the prompt comes before gift cards and products are refused.
            try
            {
                Service service = new Service();
                service = getService(pos_x, pos_y);
                if (service == null)
                {
                    return;
                }
                double servicePrice = service.Service_Price;
                if (service.Service_manual_price == "Yes")
                {
                    SalesPriceWindow salesPriceWindow = new SalesPriceWindow();
                    salesPriceWindow.pos = this.pos;
                    salesPriceWindow.selectedService = service;
                    salesPriceWindow.ShowDialog();
                    if (salesPriceWindow.DialogResult == true)
                    {
                        servicePrice = salesPriceWindow.outPrice;
                    }
                }
                if (service.Service_Type == "Giftcard")
                {
                    MyMessageBox.Show("You have selected a gift card. " +
                                      "Only services can be added to the appointment list.", "",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else if (service.Service_Type == "Product")
                {
                    MyMessageBox.Show("You have selected a product. " +
                                      "Only services can be added to the appointment list.", "",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                if (service.Service_Id > 0)
                {
                    appointmentCollection.Add(new AppointmentDetail
                    {
                        Service_id = service.Service_Id,
                        Service_price = servicePrice,
                        Service_description = service.Service_Description,
                        Service_name = service.Service_Name,
                        Service_type = service.Service_Type,
                        Parent_category_id = selectedTopCategoryId,
                        Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId).Category_name,
                        Category_id = selectedSubCategoryId,
                        Category_name = pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId).Category_name
                    });
                    this.ServiceListView.ItemsSource = appointmentCollection;
                }
                // Totals are recomputed after every click, even when nothing was added.
                putTotalPrice();
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : orderService",
                     MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Sums the prices, applies ServiceTaxRate as a percentage and rounds each figure to cents.
        /// Total is taken from the unrounded balance and tax. For example, 40.00 and 25.00 at a
        /// rate of 8 give balance 65.00, tax 5.20 and total 70.20. An empty list shows zeros.
        /// </summary>
        private void putTotalPrice()
        {
            try
            {
                double total = 0.0;
                double balance = 0.0;
                double tax = 0.0;
                double taxRate = pos.posSystemConfig.ServiceTaxRate;
                foreach (AppointmentDetail item in appointmentCollection)
                {
                    balance += item.Service_price;
                }
                tax = balance * taxRate / 100;
                total = balance + tax;
                balance = Math.Round(balance, 2);
                tax = Math.Round(tax, 2);
                total = Math.Round(total, 2);
                Balance.Content = string.Format("{0:C2}", balance);
                Total.Content = string.Format("{0:C2}", total);
                Tax.Content = string.Format("{0:C2}", tax);
                this._total = total;
                this._balance = balance;
                this._tax = tax;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : putTotalPrice",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Builds the category strips and the first subcategory's services. Order matters:
        /// createTopCategoryButtons sorts categoryList, the top id must be stored before
        /// getFirstSubCategoryBySortId reads it, and only then is the grid drawn for that
        /// subcategory. The two halves report their errors separately.
        /// </summary>
        private void putServiceButtons()
        {
            // top Category
            try
            {
                categoryList = pos.categoryList;
                createTopCategoryButtons();
                defaultTopCategoryId = selectedTopCategoryId = getFirstTopCategoryBySortId();
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : Category Info. in putServiceButtons",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // service
            try
            {
                serviceList = pos.serviceList;
                defaultSubCategoryId = selectedSubCategoryId = getFirstSubCategoryBySortId();
                createServiceButtons(selectedSubCategoryId);
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : Service Info. in putServiceButtons",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        /// <summary>
        /// Scans every service for the current subcategory and the given cell without stopping, so
        /// when two share a cell the last one in serviceList wins. With no match it returns a new,
        /// empty Service; it returns null only when the scan throws.
        /// </summary>
        private Service getService(int selectedBtn_X, int selectedBtn_Y)
        {
            Service service = new Service();
            try
            {
                foreach (Service item in serviceList)
                {
                    if (item != null && item.Service_Category_Id == selectedSubCategoryId
                                     && item.Service_Pos_X == selectedBtn_X
                                     && item.Service_Pos_Y == selectedBtn_Y)
                    {
                        service = item;
                        Console.WriteLine("====> Selected Category ID:{0}, Service ID:{1}, Name:{2}",
                            selectedSubCategoryId, item.Service_Id, item.Service_Name);
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : getService",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return service;
        }
        /// <summary>
        /// Builds a detached scratch button carrying the name, text and colours of the first active
        /// (Service_Status Y) service of the given subcategory placed at ButtonOnUI's cell. If none
        /// matches, the scratch button stays hidden. Empty colour strings leave that colour unset.
        /// Null is returned only after an error, which createServiceButtons then reports when it
        /// reads Visibility.
        /// </summary>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            Button wButton = new Button();
            try
            {
                wButton.Visibility = Visibility.Hidden;
                foreach (Service item in serviceList)
                {
                    // The two positions are joined into a name, so X 2 and Y 3 give btnSvc23, the
                    // button in column 2, row 3.
                    wButton.Name = "btnSvc" + item.Service_Pos_X.ToString() + item.Service_Pos_Y.ToString();
                    if (ButtonOnUI.Name == wButton.Name && item.Service_Status.ToString() == "Y" &&
                        item.Service_Category_Id == selectedSubCategoryId)
                    {
                        wButton.Visibility = Visibility.Visible;
                        wButton.Content = item.Service_Name;
                        BrushConverter bc = new BrushConverter();
                        SolidColorBrush myBrush;
                        if (item.Service_Btn_Color != string.Empty)
                        {
                            myBrush = bc.ConvertFromString(item.Service_Btn_Color) as SolidColorBrush;
                            wButton.Background = myBrush;
                        }
                        if (item.Service_Font_Color != string.Empty)
                        {
                            myBrush = bc.ConvertFromString(item.Service_Font_Color) as SolidColorBrush;
                            wButton.Foreground = myBrush;
                        }

                        return wButton;
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : checkInServiceList",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return wButton;
        }
        /// <summary>
        /// Hides all 40 grid buttons, then shows and relabels those whose cell holds an active
        /// service of the subcategory; the rest stay hidden. Text goes into a wrapping TextBlock so
        /// long names can span several lines. Colours are copied only when the scratch button has
        /// one. Returns false after reporting an error.
        /// </summary>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            try
            {
                foreach (Button btn in this.grdServices.Children)
                {
                    btn.Visibility = Visibility.Hidden;
                }
                foreach (Button btn in this.grdServices.Children)
                {
                    Button scratchButton = checkInServiceList(btn, selectedSubCategoryId);
                    if (scratchButton.Visibility == Visibility.Visible)
                    {
                        btn.Name = scratchButton.Name;
                        btn.Content = new TextBlock { Text = scratchButton.Content.ToString(), TextWrapping = TextWrapping.Wrap };
                        btn.Visibility = scratchButton.Visibility;
                        if (scratchButton.Background != null)
                        {
                            btn.Background = scratchButton.Background;
                        }
                        if (scratchButton.Foreground != null)
                        {
                            btn.Foreground = scratchButton.Foreground;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : createServiceButtons",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
        // Category Buttons excute.
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            // Shared click handler for both strips, told apart by button name. A top category
            // click clears and rebuilds the subcategory strip, but leaves the selected ids and the
            // service grid as they were. A subcategory click records its parent and its own id and
            // redraws the grid. Handled stops the click from routing further.
            try
            {
                FrameworkElement clickedButton = e.Source as FrameworkElement;
                foreach (Category item in categoryList)
                {
                    if (item.Parent_id == 0 && item.Category_status == "Y")
                    {
                        if (clickedButton.Name.ToString() == "btnTopCategory" + item.Category_id.ToString())
                        {
                            this.SubCategory.Children.Clear();
                            createSubCategoryButtons(item.Category_id);
                        }
                    }
                    else if (item.Parent_id != 0 && item.Category_status == "Y")
                    {
                        if (clickedButton.Name.ToString() == "btnSubCategory" + item.Category_id.ToString())
                        {
                            selectedTopCategoryId = item.Parent_id;
                            selectedSubCategoryId = item.Category_id;
                            createServiceButtons(item.Category_id);
                        }
                    }
                }
                e.Handled = true;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnCategoryExcute",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Adds a button for each active root category (Parent_id 0), named btnTopCategory plus its
        /// id so btnCategoryExcute can recognise it, and then shows the first root's subcategories.
        /// FindResource throws if the style or the SC_DarkGray brush is missing, which stops the
        /// rest of the strip.
        /// </summary>
        private void createTopCategoryButtons()
        {
            try
            {
                // The sorted list is stored back into the field, so the getFirst helpers scan in
                // sort order. OrderBy keeps the existing order for equal Sort_order values.
                categoryList = categoryList.OrderBy(x => x.Sort_order).ToList();
                foreach (Category item in categoryList)
                {
                    if (item.Category_status == "Y" && item.Parent_id == 0)
                    {
                        Button btn = new Button();
                        btn.Name = "btnTopCategory" + item.Category_id.ToString();
                        btn.Width = 100;
                        btn.Height = 60;
                        btn.Content = new TextBlock { Text = item.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                        btn.FontSize = 13;
                        btn.FontWeight = FontWeights.Bold;
                        btn.Margin = new Thickness(2, 0, 2, 0);
                        BrushConverter bc = new BrushConverter();
                        SolidColorBrush myBrush;
                        if (item.Category_backgroundcolor != string.Empty)
                        {
                            myBrush = bc.ConvertFromString(item.Category_backgroundcolor) as SolidColorBrush;
                            btn.Background = myBrush;
                        }
                        if (item.Category_fontcolor != string.Empty)
                        {
                            myBrush = bc.ConvertFromString(item.Category_fontcolor) as SolidColorBrush;
                            btn.Foreground = myBrush;
                        }
                        btn.Style = (Style)this.FindResource(SalonDB.Global.StyleCategory);
                        btn.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        btn.BorderThickness = new Thickness(1);
                        btn.Click += btnCategoryExcute;
                        this.TopCategory.Children.Add(btn);
                    }
                }
                createSubCategoryButtons(getFirstTopCategoryBySortId());
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : createTopCategoryButtons",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Returns the id of the first active root category in categoryList order, which is sort
        /// order after createTopCategoryButtons, or -1 when there is none.
        /// </summary>
        private int getFirstTopCategoryBySortId()
        {
            int id = -1;
            try
            {
                foreach (Category item in categoryList)
                {
                    if (item.Category_status == "Y" && item.Parent_id == 0)
                    {
                        id = item.Category_id;
                        break;
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : getFirstTopCategoryBySortId",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return id;
        }
        /// <summary>
        /// Returns the first active child of selectedTopCategoryId in list order, or -1 when there
        /// is none.
        /// </summary>
        private int getFirstSubCategoryBySortId()
        {
            int id = -1;
            try
            {
                foreach (Category item in categoryList)
                {
                    if (item.Category_status == "Y" && item.Parent_id != 0 && item.Parent_id == selectedTopCategoryId)
                    {
                        id = item.Category_id;
                        break;
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : getFirstSubCategoryBySortId",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return id;
        }
        /// <summary>
        /// Appends a button for every active child of the given top category, named btnSubCategory
        /// plus its id, without clearing the strip first; btnCategoryExcute clears it before
        /// calling. The parameter hides the field of the same name, so building the strip does not
        /// change the selection.
        /// </summary>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            try
            {
                foreach (Category item in categoryList)
                {
                    if (item.Category_status == "Y" && item.Parent_id == selectedTopCategoryId)
                    {
                        Button btn = new Button();
                        btn.Name = "btnSubCategory" + item.Category_id.ToString();
                        btn.Width = 100;
                        btn.Height = 60;
                        btn.Content = new TextBlock { Text = item.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                        btn.FontSize = 13;
                        btn.FontWeight = FontWeights.Bold;
                        btn.Margin = new Thickness(2, 0, 2, 0);
                        BrushConverter bc = new BrushConverter();
                        SolidColorBrush myBrush;
                        if (item.Category_backgroundcolor != string.Empty)
                        {
                            myBrush = bc.ConvertFromString(item.Category_backgroundcolor) as SolidColorBrush;
                            btn.Background = myBrush;
                        }
                        if (item.Category_fontcolor != string.Empty)
                        {
                            myBrush = bc.ConvertFromString(item.Category_fontcolor) as SolidColorBrush;
                            btn.Foreground = myBrush;
                        }
                        btn.Style = (Style)this.FindResource(SalonDB.Global.StyleCategory);
                        btn.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        btn.BorderThickness = new Thickness(1);
                        btn.Click += btnCategoryExcute;
                        this.SubCategory.Children.Add(btn);
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : createSubCategoryButtons",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // When the list's content grows, as after adding a service, it scrolls to the
                // bottom so the newest row is visible. Ordinary scrolling leaves
                // ExtentHeightChange at 0 and is ignored.
                if (e.ExtentHeightChange > 0)
                {
                    ((ScrollViewer)e.OriginalSource).ScrollToEnd();
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Moves the selection one row up and scrolls it into view. With nothing selected, or the
        /// first row selected, it does nothing.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int current_idx = this.ServiceListView.SelectedIndex;
                if (current_idx < 0)
                {
                    current_idx = 0;
                    return;
                }
                else
                {
                    int select_idx = current_idx - 1;
                    if (select_idx >= 0)
                    {
                        this.ServiceListView.SelectedIndex = select_idx;
                        current_idx = select_idx;
                        this.ServiceListView.UpdateLayout();
                        this.ServiceListView.ScrollIntoView(this.ServiceListView.SelectedItem);
                    }
                    else
                    {
                        current_idx = 0;
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnArrowUp_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Moves the selection one row down and scrolls it into view. With nothing selected (index
        /// -1) it selects the first row.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int current_idx = this.ServiceListView.SelectedIndex;
                if (current_idx == this.ServiceListView.Items.Count - 1)
                {
                    current_idx = this.ServiceListView.Items.Count;
                    return;
                }
                else
                {
                    int select_idx = current_idx + 1;
                    if (select_idx < this.ServiceListView.Items.Count)
                    {
                        this.ServiceListView.SelectedIndex = select_idx;
                        current_idx = select_idx;
                        this.ServiceListView.UpdateLayout();
                        this.ServiceListView.ScrollIntoView(this.ServiceListView.SelectedItem);
                    }
                    else
                    {
                        current_idx = this.ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnArrowDown_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Pages the subcategory strip back by one viewport width and clamps at 0. For a 500-wide
        /// viewport with 1200 scrollable, forward clicks go 500, 1000, 1200, and a back click from
        /// there goes to 700.
        /// </summary>
        private void btnSubCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                currentSubHorizontal -= ScrollHorizontalOffset;
                if (currentSubHorizontal < 0)
                {
                    currentSubHorizontal = 0;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Pages forward by one viewport width, clamped to ScrollableWidth so the stored offset
        /// never passes the end.
        /// </summary>
        private void btnSubCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                currentSubHorizontal += ScrollHorizontalOffset;
                if (currentSubHorizontal > scViewerSubCategory.ScrollableWidth)
                {
                    currentSubHorizontal = scViewerSubCategory.ScrollableWidth;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Same paging as the subcategory strip, applied to the top category strip with its own
        /// stored offset.
        /// </summary>
        private void btnTopCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal -= ScrollHorizontalOffset;
                if (currentTopHorizontal < 0)
                {
                    currentTopHorizontal = 0;
                }
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Forward paging for the top category strip, clamped to its ScrollableWidth.
        /// </summary>
        private void btnTopCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal += ScrollHorizontalOffset;
                if (currentTopHorizontal > scViewerTopCategory.ScrollableWidth)
                {
                    currentTopHorizontal = scViewerTopCategory.ScrollableWidth;
                }
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //   }}
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            // Removes the selected row by index, which matches appointmentCollection because that
            // collection is the list's items source. With no selection, only the totals are
            // refreshed.
            try
            {
                if (ServiceListView.Items.Count > 0 && ServiceListView.SelectedIndex >= 0)
                {
                    int index = ServiceListView.SelectedIndex;
                    appointmentCollection.RemoveAt(index);
                }
                putTotalPrice();
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Changing the start minute keeps the chosen duration and moves the end time with it.
        /// </summary>
        private void comBoxStartMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                calculateServiceTime();
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR
                    + " : comBoxStartMinute_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Adds a new customer. Only when the dialog returns true does that customer become
        /// current, with its id, name and formatted mobile shown.
        /// </summary>
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerAddWindow customerAddWindow = new CustomerAddWindow();
                customerAddWindow.pos = pos;
                customerAddWindow.ShowDialog();

                if (customerAddWindow.DialogResult == true)
                {
                    this.selectedCustomer = customerAddWindow.addedCustomer;
                    this.TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    this.TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    this.TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : btnCustomer_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Picks a customer from the caller-ID window. Both a true result and a non-null customer
        /// are needed, so cancelling keeps the current customer.
        /// </summary>
        private void BtnCallerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerIDWindow callerIDWindow = new CallerIDWindow(this.pos);
                callerIDWindow.ShowDialog();

                if (callerIDWindow.DialogResult == true && callerIDWindow.selectedCustomer != null)
                {
                    this.selectedCustomer = callerIDWindow.selectedCustomer;
                    setTextContents();
                }
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Error : BtnCallerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
