/*
 * Drives a full-screen window that books one appointment for a customer and an employee. It picks
 * a start minute, a duration and an end time within a time slot, and builds a list of services
 * from a category and service button grid. When the window loads, it fills the time combo boxes
 * and works out a first end time. It then builds the top category, sub category and service
 * buttons from the category and service lists held by the shared Pos object. Each service press
 * adds an AppointmentDetail to an observable collection shown in ServiceListView and recomputes
 * balance, tax and total. Save checks the times, the customer, the employee and the service list
 * before it writes an Appointment to the database and appends it to the Pos appointment list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using Telerik.Windows.Controls;


namespace Salon
{
    public partial class SaleHoldWindow : Window
    {
        /// <summary>
        /// Shared application state that supplies categoryList, serviceList, employeeList,
        /// appointmentList and posSystemConfig; it must be assigned before the window is shown,
        /// because the Loaded handler reads its category and service lists right away.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Set by the employee picker dialog; Save refuses to continue while this is still null.
        /// </summary>
        public Employee selectedEmployee = null;
        /// <summary>
        /// Can be passed to the constructor or set by the customer list, customer add and caller ID
        /// dialogs; Save requires it to be non-null.
        /// </summary>
        public Customer selectedCustomer = null;
        /// <summary>
        /// Carries the date and hour of the slot being booked; its minute is overwritten from
        /// comBoxStartMinute, and its hour also sets the first entry of the end-hour list.
        /// </summary>
        public DateTime startTime { get; set; }
        /// <summary>
        /// Recomputed as startTime plus the selected duration, and later rebuilt from the end-hour
        /// and end-minute combos during Save.
        /// </summary>
        public DateTime endTime { get; set; }

        /// <summary>
        /// Number of minute slots per hour; 60 / 4 gives 15-minute steps, so the minute combos list
        /// 00, 15, 30 and 45.
        /// </summary>
        public int timePerHour = 4;
        public DateTime openTime;
        /// <summary>
        /// Only its Hour and Minute are used, as the latest allowed end time on the appointment's
        /// own date and as the upper bound of the end-hour list.
        /// </summary>
        public DateTime closeTime;
        /// <summary>
        /// Phone number from an incoming call; when it is non-empty, Window_Loaded asks the user to
        /// add the caller as a customer first.
        /// </summary>
        private string callPhoneNum;
        /// <summary>
        /// Services chosen for this appointment, in the order they were pressed; ServiceListView is
        /// bound to it, so list indexes and collection indexes match, and btnVoid_Click relies on
        /// that.
        /// </summary>
        public ObservableCollection<AppointmentDetail> appointmentCollection = new ObservableCollection<AppointmentDetail>();

        /// <summary>
        /// A copy of the Pos category list, sorted by Sort_order in createTopCategoryButtons, so
        /// "first" in the getFirst helpers means lowest sort order.
        /// </summary>
        public List<Category> categoryList;
        public List<Service> serviceList;

        /// <summary>
        /// Last rounded amounts computed by putTotalPrice, kept alongside the text shown in
        /// Balance, Tax and Total.
        /// </summary>
        private double _total;
        private double _balance;
        private double _tax;

        /// <summary>
        /// Category ids in use for the service grid; -1 means none has been chosen, and the default
        /// pair records what was picked on load.
        /// </summary>
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;
        /// <summary>
        /// Page size used by the category scroll buttons, taken from the viewer's visible width on
        /// each click.
        /// </summary>
        double ScrollHorizontalOffset;
        /// <summary>
        /// Horizontal offsets tracked by this class for the sub and top category scroll viewers,
        /// kept within 0 to ScrollableWidth.
        /// </summary>
        double currentSubHorizontal;
        double currentTopHorizontal;

        #region Windows Events
        /// <summary>
        /// Opens with no preset customer; an exception from InitializeComponent or the full-screen
        /// setup is shown in a message box instead of reaching the caller.
        /// </summary>
        public SaleHoldWindow()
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
        /// Opens with the given customer preselected; setTextContents shows it once the window has
        /// loaded.
        /// </summary>
        public SaleHoldWindow(Customer customer)
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
                this.selectedCustomer = customer;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens for a caller ID number; the number is kept here and handled in Window_Loaded,
        /// after the controls exist.
        /// </summary>
        public SaleHoldWindow(string callPhoneNum)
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
        /// <summary>
        /// 윈도우 로드 후에 바로 표시할 부분
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The order matters: the minute and end-hour lists must be filled before
            // calculateServiceTime reads the selected items, and the category buttons must exist
            // before a service can be ordered.
            try
            {
                setTextContents();
                setComboBoxTime();
                // The duration handler is subscribed only after the time lists are filled, so
                // later duration changes recompute the end time.
                comBoxDuration.SelectionChanged += comBoxDuration_SelectionChanged;
                // Needs a selected item in both comBoxStartMinute and comBoxDuration; without one,
                // the cast or the Content/Tag access throws, and the message box inside
                // calculateServiceTime reports it.
                calculateServiceTime();
                putServiceButtons();

                // A caller must exist as a customer before booking, so the add-customer dialog
                // opens prefilled with the number; if it is cancelled, selectedCustomer stays as
                // it was.
                if (!String.IsNullOrEmpty(callPhoneNum)) //CallerID 로 고객 추가
                {
                    MyMessageBox.Show("You should add this customer before making appointment.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    CustomerAddWindow dialog = new CustomerAddWindow(callPhoneNum);
                    dialog.pos = this.pos;
                    dialog.ShowDialog();
                    if (dialog.DialogResult == true)
                    {
                        this.selectedCustomer = dialog.addedCustomer;
                        txtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                        txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                        txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                        // The custom numeric format splits a ten-digit number into groups, for
                        // example 1234567890 becomes "123-456-7890".
                        txtBoxCustomerMobile.Text = String.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                    }
                }

                // A one-second DispatcherTimer keeps the clock label current; it runs on the UI
                // thread, so the label can be set directly in the tick handler.
                System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
                // Stops the timer when the window closes, so the timer no longer keeps calling the
                // tick handler.
                this.Closed += (s, args) => dispatcherTimer.Stop();
                // Sets the clock once right away, so the label is not empty during the first
                // second before the first tick.
                lbl_Current_Time.Content = System.DateTime.Now.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Runs every second on the UI thread and writes the current local time using the default
        /// culture format.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            lbl_Current_Time.Content = System.DateTime.Now.ToString();
        }
        
		public void BuildTimeComboBox(DateTime start, DateTime end)
        {            
        }

        private void startTimeDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
        }

        /// <summary>
        /// Returns the current time as it stands, without reading the combo boxes.
        /// </summary>
        public DateTime ComposeStartTime()
        {
            return DateTime.Now;
        }

        public DateTime ComposeEndTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// btnSave Click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Drops seconds from endTime, so the comparisons below work on hour and minute
                // only.
                DateTime complexTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0);


                // Closing time is moved onto the appointment's date; for example, with a 19:00
                // close, an end of 19:15 is turned down here, while 19:00 exactly is allowed.
                if (complexTime > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0)) //종료시간이 샵 문닫는 시간보다 이후임
                {
                    MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // An end time at or before the start is turned down; equal times count as invalid,
                // so a zero-length booking cannot be saved.
                if (complexTime <= new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0)) // start Time 보다 빠름
                {
                    MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The window closes only when the appointment was written; on any validation or
                // database failure it stays open with its current choices.
                if (saveAppointmentInformation())
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 시간 및 기타 정보를 Appointment에 저장하여 DB에 저장한다.
        /// </summary>
        private bool saveAppointmentInformation()
        {
            // Returns true only when the database insert reported success; each validation branch
            // shows its own message and returns false.
            bool bOp = false;

            try
            {
                // Rebuilds startTime from the minute combo text; a non-numeric or out-of-range
                // value throws, and the catch turns that into "Invalid Start Time".
                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, Convert.ToInt32(comBoxStartMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid Start Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            DateTime selectedEndHour;
            try
            {
                // The end-hour item's Tag holds a short time string written by setComboBoxTime,
                // and only its Hour is used here. If nothing is selected, the cast and Tag access
                // throw and the catch reports it. If the text does not parse, TryParse leaves
                // DateTime.MinValue, so the hour becomes 0.
                DateTime.TryParse(((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag.ToString(), out selectedEndHour);
                // The end time takes its date from startTime, so an appointment always starts and
                // ends on the same day.
                endTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, selectedEndHour.Hour, Convert.ToInt32(comBoxEndMinute.Text), 0);
            }
            catch
            {
                MyMessageBox.Show("Invalid End Time", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // Same closing-time limit as in btnSave_Click, checked again because endTime has just
            // been rebuilt from the combos.
            if (endTime > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
            {
                MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select customer.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (selectedEmployee == null)
            {
                MyMessageBox.Show("Select employee.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // Compares full start and end times: equal values ask the user to choose a time, and
            // an end before the start asks for a new selection.
            if (DateTime.Compare(startTime, endTime) == 0)
            {
                MyMessageBox.Show("Choose time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            else if (DateTime.Compare(startTime, endTime) > 0)
            {
                MyMessageBox.Show("Please, correct select start/end time again.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // An appointment with no services is not saved.
            if (appointmentCollection.Count == 0)
            {
                MyMessageBox.Show("Select the type of service.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            try
            {
                // Names and ids are copied from the selected customer and employee onto the
                // appointment, and the status string "Appointment" marks it as a booking.
                Appointment newAppointment = new Appointment();

                newAppointment.Appointment_customer_id = selectedCustomer.Customer_id;
                newAppointment.Appointment_employee_id = selectedEmployee.Employee_id;
                newAppointment.Appointment_customer_name = selectedCustomer.Customer_name;
                newAppointment.Appointment_employee_name = selectedEmployee.Employee_name;
                newAppointment.Appointment_startTime = startTime;
                newAppointment.Appointment_endTime = endTime;
                newAppointment.Appointment_makeTime = DateTime.Now;
                newAppointment.Appointment_status = "Appointment"; 


                // Each chosen detail object is added to the appointment's detail list as is, in
                // the order the services were pressed.
                foreach (AppointmentDetail appointment in appointmentCollection)
                {
                    newAppointment.AppointmentDetailList.Add(appointment);
                }

                // The in-memory list in Pos is updated only after the database insert succeeds, so
                // the two stay in step when the insert fails.
                if (newAppointment.addAppointmentToDB())
                {
                    pos.appointmentList.Add(newAppointment);
                    bOp = true;
                }

            }
            catch (Exception ex)
            {
                // Any exception while building or saving is shown here, and bOp stays false.
                MyMessageBox.Show(ex.Message, "Error: Save", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bOp;
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving; the chosen services are dropped with the window.
            Close();
        }
        #endregion

        /// <summary>
        /// time combo box 의 값 설정.
        /// </summary>
        private void setComboBoxTime()
        {
            // Builds the items in code because their values depend on timePerHour, startTime and
            // closeTime. All three lists share the same right alignment, padding and 20-point
            // font.
            try
            {
                // start-Minute
                for (int i = 0; i < timePerHour; i++)
                {
                    RadComboBoxItem comBoxItem = new RadComboBoxItem();
                    comBoxItem.HorizontalAlignment = HorizontalAlignment.Right;
                    comBoxItem.Padding = new Thickness(0, 5, 0, 5);
                    comBoxItem.FontSize = 20;

                    // Minute labels are multiples of 60 / timePerHour, padded to two digits; with
                    // 4 slots, i = 0..3 gives "00", "15", "30" and "45".
                    comBoxItem.Content = String.Format("{0:00}", (60 / timePerHour) * i);
                    comBoxStartMinute.Items.Add(comBoxItem);
                }

                // The end-minute list uses the same values as the start list, so any start minute
                // can also be an end minute.
                for (int i = 0; i < timePerHour; i++)
                {
                    RadComboBoxItem comBoxItem = new RadComboBoxItem();
                    comBoxItem.HorizontalAlignment = HorizontalAlignment.Right;
                    comBoxItem.Padding = new Thickness(0, 5, 0, 5);
                    comBoxItem.FontSize = 20;

                    comBoxItem.Content = String.Format("{0:00}", (60 / timePerHour) * i);
                    comBoxEndMinute.Items.Add(comBoxItem);
                }

                // end-Hour
                for (int i = 0; i <= (closeTime.Hour - startTime.Hour); i++)
                {
                    RadComboBoxItem comBoxItem = new RadComboBoxItem();
                    comBoxItem.HorizontalAlignment = HorizontalAlignment.Right;
                    comBoxItem.Padding = new Thickness(0, 5, 0, 5);
                    comBoxItem.FontSize = 20;

                    // The display uses "tt hh", for example "PM 02". The Tag holds the culture's
                    // short time string, which saveAppointmentInformation parses back to recover
                    // the hour.
                    comBoxItem.Content = String.Format("{0:tt hh}", (startTime + TimeSpan.FromHours(i)));
                    comBoxItem.Tag = (startTime + TimeSpan.FromHours(i)).ToShortTimeString();
                    Console.WriteLine("Tag: {0}", comBoxItem.Tag);
                    comBoxEndHour.Items.Add(comBoxItem);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : setComboBoxTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Text 들의 값을 설정함.
        /// </summary>
        private void setTextContents()
        {
            try
            {
                // Fields are written only for a non-null selection, so a null employee or customer
                // leaves whatever text is already shown.
                if (selectedEmployee != null)
                {
                    txtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                    txtBoxEmployeeFirstNameValue.Text = selectedEmployee.Employee_first_name;
                    txtBoxEmployeeLastNameValue.Text = selectedEmployee.Employee_last_name;
                }

                if (selectedCustomer != null)
                {
                    txtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                    txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                    txtBoxCustomerMobile.Text = String.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }

                // Shows the slot's date, for example "Mar-05-24 (Tue)", and its start hour
                // followed by a colon, so the minute combo reads as the rest of the start time.
                lblDateValue.Content = String.Format("{0:MMM-dd-yy} ({0:ddd})", startTime);
                lblStartHourValue.Content = String.Format("{0:tt  hh}:", startTime);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : setTextContents", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// comBoxStartMinute, comBoxDuration 을 바꾸어주면 comBoxEndHour 의 값 또한 바뀌어준다.
        /// </summary>
        private void calculateServiceTime()
        {
            try
            {
                // The start minute comes from the selected item's displayed text, while the
                // duration comes from the duration item's Tag, read as a number of hours.
                int iStartMinute = Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content);
                double iDuration = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);
                // Only the minute of startTime changes; its date and hour stay as given by the
                // caller.
                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, iStartMinute, 0);
                // Worked example: a 10:00 slot with minute 30 and a duration Tag of 1.5 gives
                // 10:30 to 12:00, so the end-hour text becomes "PM 12" and the end minute becomes
                // "00".
                endTime = startTime + TimeSpan.FromHours(iDuration);
                // The end combos are set through their Text using the same formats as their items,
                // which lets saveAppointmentInformation read them back.
                comBoxEndHour.Text = String.Format("{0:tt hh}", endTime);
                comBoxEndMinute.Text = String.Format("{0:mm}", endTime);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : calculateServiceTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// comBoxDuration 이 바뀌었을 때 동작하는 function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comBoxDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Recomputes the end time each time the duration changes; any exception is already
                // reported inside calculateServiceTime.
                calculateServiceTime();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : comBoxDuration_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// btnEmployeeID 가 클릭되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEmployeeID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows the employee list from Pos in a modal picker; whatever the picker holds
                // afterwards, including null, replaces selectedEmployee.
                EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
                employeeSelectWindow.employeeList = pos.employeeList;
                employeeSelectWindow.ShowDialog();
                selectedEmployee = employeeSelectWindow.selectedEmployee;
                // Refreshes both employee and customer fields; a null selection leaves the earlier
                // text on screen.
                setTextContents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : btnEmployeeID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// btnCustomerID 가 클릭되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCustomerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Modal customer list; its selectedCustomer replaces the current one, whether or
                // not the user picked a row.
                CustomerListWindow customerListWindow = new CustomerListWindow();
                customerListWindow.pos = pos;
                customerListWindow.ShowDialog();
                selectedCustomer = customerListWindow.selectedCustomer;
                setTextContents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : btnCustomerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        
        /// <summary>
        /// enter Key 가 눌러졌을 때 작동하는 Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sender must be a TextBox; any other sender fails the cast and the catch shows
                // the error.
                string inputText = ((TextBox)sender).Text;

                // Edits the text in a modal on-screen keyboard and writes its inputText back into
                // the same box, whether the dialog was confirmed or not.
                PopupKeyboardWindow pkw = new PopupKeyboardWindow();
                pkw.pos = pos;
                pkw.inputText = inputText;
                pkw.ShowDialog();

                ((TextBox)sender).Text = pkw.inputText;

                // Moves keyboard focus off the text box onto the close button, which is made
                // focusable first so that Focus can take it.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region 서비스 사용 클릭 Events

        /// <summary>
        /// Service 에 대한 구현 부분.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSvc11_Click(object sender, RoutedEventArgs e)
        {
            // Each btnSvcXY handler orders the service at column X, row Y of the 5-by-8 service
            // grid, so the handler name must match the button name built in checkInServiceList.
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
        /// 서비스에 대한 x, y 좌표의 서비스 상품을 OrderList 에 추가해줌.
        /// </summary>
        /// <param name="pos_x"></param>
        /// <param name="pos_y"></param>
        private void orderService(int pos_x, int pos_y)
        {
            try
            {
                // getService returns the matching service, a new empty Service when nothing
                // matches, or null when the lookup throws; only null returns early here.
                Service selectedService = new Service();
                selectedService = getService(pos_x, pos_y);

                if (selectedService == null)
                {
                    return;
                }

                // Starts from the stored price; a manual-price service may replace it below,
                // through the dialog.
                double servicePrice = selectedService.Service_Price;

                // Services marked for manual pricing ask for a price first. If the dialog is
                // cancelled, the stored price is kept. The price goes only to this line, not onto
                // the shared Service object.
                if (selectedService.Service_manual_price == "Yes")
                {
                    SalesPriceWindow salesPriceWindow = new SalesPriceWindow();
                    salesPriceWindow.pos = this.pos;
                    salesPriceWindow.selectedService = selectedService;
                    salesPriceWindow.ShowDialog();
                    if (salesPriceWindow.DialogResult == true)
                    {
                        servicePrice = salesPriceWindow.outPrice;
                    }
                }

                // Only a service with a positive id is added, so the empty Service returned for an
                // unused grid cell adds nothing.
                if (selectedService.Service_Id > 0)
                {
                    // Category names are looked up in the Pos list by the selected ids; if either
                    // id is missing, Find returns null, reading Category_name throws, and the
                    // catch below shows the error with nothing added.
                    appointmentCollection.Add(new AppointmentDetail
                    {
                        Service_id = selectedService.Service_Id,
                        Service_price = servicePrice,
                        Service_description = selectedService.Service_Description,
                        Service_name = selectedService.Service_Name,
                        Parent_category_id = selectedTopCategoryId,
                        Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId).Category_name,
                        Category_id = selectedSubCategoryId,
                        Category_name = pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId).Category_name
                    });

                    // Binds the list to the same collection each time; since it is an
                    // ObservableCollection, later adds and removes show up without rebinding.
                    ServiceListView.ItemsSource = appointmentCollection;
                }
                // Totals are recomputed even when nothing was added, so the displayed amounts
                // always match the collection.
                putTotalPrice();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : orderService", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 서비스 가격의 총합을 구한다.
        /// </summary>
        private void putTotalPrice()
        {
            // Tax is a percentage of the summed service prices; the tax rate is read from the Pos
            // configuration on every call.
            try
            {
                double totalValue = 0;
                double balanceValue = 0;
                double taxValue = 0;
                double taxRateValue = pos.posSystemConfig.ServiceTaxRate;
                foreach (AppointmentDetail appointmentDetail in appointmentCollection)
                {
                    balanceValue += appointmentDetail.Service_price;
                }

                // Example: services of 19.99 at a 13 percent rate give tax 2.5987 and a total of
                // 22.5887, before rounding.
                taxValue = balanceValue * taxRateValue / 100;
                totalValue = balanceValue + taxValue;

                // Rounding happens after the total is formed from unrounded parts, giving 19.99,
                // 2.60 and 22.59 in the example. Math.Round with two digits rounds midpoints to
                // the even digit.
                balanceValue = Math.Round(balanceValue, 2);
                taxValue = Math.Round(taxValue, 2);
                totalValue = Math.Round(totalValue, 2);

                // "C2" formats as currency with two decimals in the current culture.
                Balance.Text = String.Format("{0:C2}", balanceValue);
                Total.Text = String.Format("{0:C2}", totalValue);
                Tax.Text = String.Format("{0:C2}", taxValue);

                _total = totalValue;
                _balance = balanceValue;
                _tax = taxValue;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : putTotalPrice", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }



        /// <summary>
        /// Category, Service 모두 Button 을 만들어서 보여줌.
        /// </summary>
        private void putServiceButtons()
        {
            // 전체 Category 에 대한 buttons 들 생성
            try
            {
                // The category and service steps have separate try blocks, so a failure in the
                // first is reported and the service grid is still attempted.
                categoryList = pos.categoryList;
                createTopCategoryButtons();

                // This must run before getFirstSubCategoryBySortId, which reads
                // selectedTopCategoryId to find the first sub category under it.
                defaultTopCategoryId = selectedTopCategoryId = getFirstTopCategoryBySortId();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Category Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // 서비스 버튼들 생성
            try
            {
                serviceList = pos.serviceList;
                defaultSubCategoryId = selectedSubCategoryId = getFirstSubCategoryBySortId();
                // Fills the service grid for the first sub category; if none exists, the id is -1
                // and no button is shown.
                createServiceButtons(selectedSubCategoryId);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Service Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// 선택한 Button 의 x, y 좌표에 위치한 Service 를 가져옴
        /// </summary>
        /// <param name="selectedBtn_X"></param>
        /// <param name="selectedBtn_Y"></param>
        /// <returns></returns>
        private Service getService(int selectedBtn_X, int selectedBtn_Y)
        {
            // Starts with an empty Service, which is the result when no service is at that grid
            // cell.
            Service selectedService = new Service();

            try
            {
                // Matches on the selected sub category and the X and Y grid position; every
                // service is checked without a break, so if two services share a cell, the last
                // one in the list wins. Status is not checked here.
                foreach (Service service in serviceList)
                {
                    if (service != null)
                    {
                        if (service.Service_Category_Id == selectedSubCategoryId
                            && service.Service_Pos_X == selectedBtn_X
                            && service.Service_Pos_Y == selectedBtn_Y)
                        {
                            selectedService = service;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getService", MessageBoxButton.OK, MessageBoxImage.Error);
                // On an exception the caller gets null, and orderService stops.
                return null;
            }
                        
            return selectedService;
        }

        /// <summary>
        /// Service 리스트 중 버튼의 x, y 좌표가 일치하는 서비스리스트를 검색하여 표시한다.
        /// </summary>
        /// <param name="ButtonOnUI"></param>
        /// <param name="selectedSubCategoryId"></param>
        /// <returns></returns>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            // A detached Button used to carry the result; it stays Hidden unless a service matches
            // the grid button.
            Button serviceBtn = new Button();

            try
            {
                serviceBtn.Visibility = Visibility.Hidden;

                foreach (Service service in serviceList)
                {
                    // Builds the grid name from the service position, for example X = 3 and Y = 2
                    // give "btnSvc32", which has to equal the XAML button's Name.
                    serviceBtn.Name = "btnSvc" + Convert.ToString(service.Service_Pos_X) + Convert.ToString(service.Service_Pos_Y);

                    // Returns the first service that sits at this cell, has status "Y" and belongs
                    // to the given sub category.
                    if (ButtonOnUI.Name == serviceBtn.Name &&
                        service.Service_Status.ToString() == "Y" &&
                        service.Service_Category_Id == selectedSubCategoryId
                        )
                    {
                        serviceBtn.Visibility = Visibility.Visible;
                        serviceBtn.Content = service.Service_Name;
                        BrushConverter bc = new BrushConverter();

                        // 버튼의 칼라 세팅
                        if (service.Service_Btn_Color != String.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                            serviceBtn.Background = (Brush)scb;
                        }
                        
                        // 버튼의 Font 칼라 세팅
                        if (service.Service_Font_Color != String.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                            serviceBtn.Foreground = (Brush)scb;
                        }

                        return serviceBtn;
                    }

                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : checkInServiceList", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            // No match: the hidden button tells the caller to leave this grid cell hidden.
            return serviceBtn;
        }

        /// <summary>
        /// 버튼 생성
        /// </summary>
        /// <param name="selectedSubCategoryId"></param>
        /// <returns></returns>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            try
            {
                // Every child of btnServices is cast to Button, so the panel must contain only
                // buttons. All of them are hidden first, so cells left over from the previous
                // category disappear.
                foreach (Button btn in btnServices.Children)
                {
                    btn.Visibility = Visibility.Hidden;
                }

                foreach (Button btn in btnServices.Children)
                {
                    // If checkInServiceList returns null after an error, reading Visibility
                    // throws, and the catch below reports it.
                    Button serviceBtn = checkInServiceList(btn, selectedSubCategoryId);

                    if (serviceBtn.Visibility == Visibility.Visible)
                    {
                        btn.Name = serviceBtn.Name;
                        // Wraps the service name in a wrapping TextBlock so long names fit inside
                        // the fixed-size button.
                        btn.Content = new TextBlock { Text = serviceBtn.Content.ToString(), TextWrapping = TextWrapping.Wrap };
                        btn.Visibility = serviceBtn.Visibility;

                        // Colors are copied only when the service set them, so a cell without a
                        // color keeps the brush it already had.
                        if (serviceBtn.Background != null)
                        {
                            btn.Background = serviceBtn.Background;
                        }


                        if (serviceBtn.Foreground != null)
                        {
                            btn.Foreground = serviceBtn.Foreground;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Category 버튼이 클릭되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses e.Source rather than sender to get the clicked button, then finds its
                // category by comparing the generated button names.
                FrameworkElement selectedBtn = e.Source as FrameworkElement;

                foreach (Category category in categoryList)
                {
                    // A category with Parent_id 0 is a top category; clicking one rebuilds the sub
                    // category row but leaves the selected ids and the service grid unchanged.
                    if (category.Parent_id == 0 && category.Category_status == "Y")
                    {
                        if (selectedBtn.Name.ToString() == "btnTopCategory" + category.Category_id.ToString())
                        {
                            SubCategory.Children.Clear();
                            createSubCategoryButtons(category.Category_id);
                        }
                    }
                    else if (category.Parent_id != 0 && category.Category_status == "Y")
                    {
                        // A sub category click records both its parent and its own id, which
                        // orderService later uses for the detail's category names, and reloads the
                        // service grid.
                        if (selectedBtn.Name.ToString() == "btnSubCategory" + category.Category_id.ToString())
                        {
                            selectedTopCategoryId = category.Parent_id;
                            selectedSubCategoryId = category.Category_id;
                            createServiceButtons(category.Category_id);
                        }
                    }
                
                }
                // Marks the click handled so it does not route further up the element tree.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Top Category 버튼을 생성
        /// </summary>
        private void createTopCategoryButtons()
        {
            try
            {
                // OrderBy(...).ToList() replaces categoryList with a new sorted list; the list in
                // Pos keeps its own order.
                categoryList = categoryList.OrderBy(x => x.Sort_order).ToList();

                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id == 0)
                    {
                        Button TopCategoryBtn = new Button();
                        // The button Name encodes the category id, so btnCategoryExcute can map a
                        // click back to its category by name alone.
                        TopCategoryBtn.Name = "btnTopCategory" + category.Category_id.ToString();
                        TopCategoryBtn.Width = 100;
                        TopCategoryBtn.Height = 60;
                        TopCategoryBtn.Content = new TextBlock { Text = category.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                        TopCategoryBtn.FontSize = 13;
                        TopCategoryBtn.FontWeight = FontWeights.Bold;
                        TopCategoryBtn.Margin = new Thickness(2, 0, 2, 0);
                        BrushConverter bc = new BrushConverter();

                        // An empty color string keeps the style's color; a non-empty value that
                        // BrushConverter cannot parse throws, and the catch below reports it.
                        if (category.Category_backgroundcolor != String.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            TopCategoryBtn.Background = (Brush)scb;
                        }

                        if (category.Category_fontcolor != String.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            TopCategoryBtn.Foreground = (Brush)scb;
                        }

                        // The category style and border brush come from resources; FindResource
                        // throws if a key is missing.
                        TopCategoryBtn.Style = (Style)this.FindResource(Global.StyleCategory);
                        TopCategoryBtn.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        TopCategoryBtn.BorderThickness = new Thickness(1);

                        TopCategoryBtn.Click += new RoutedEventHandler(btnCategoryExcute);
                        TopCategory.Children.Add(TopCategoryBtn);
                    }

                }

                // Shows the sub categories of the first active top category as soon as the top row
                // is built.
                createSubCategoryButtons(getFirstTopCategoryBySortId());
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// sort_id 가 제일 먼저 나오는 text
        /// </summary>
        /// <returns></returns>
        private int getFirstTopCategoryBySortId()
        {
            // Returns -1 when there is no active top category; since categoryList is sorted first,
            // the first match has the lowest Sort_order.
            int firstCategoryBtn = -1;
            try
            {
                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id == 0)
                    {
                        firstCategoryBtn = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
            return firstCategoryBtn;
        }

        /// <summary>
        /// sort_id가 제일 먼저 나오는 text
        /// </summary>
        /// <returns></returns>
        private int getFirstSubCategoryBySortId()
        {
            // Returns the first active child of selectedTopCategoryId in sort order, or -1 when it
            // has none.
            int firstCategoryBtn = -1;
            try
            {

                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id != 0 && category.Parent_id == selectedTopCategoryId)
                    {
                        firstCategoryBtn = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return firstCategoryBtn;
        }

        /// <summary>
        /// Sub Category 버튼을 생성
        /// </summary>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            try
            {
                // Appends to the SubCategory panel without clearing it, so callers that switch
                // categories clear it first, as btnCategoryExcute does.
                foreach (Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id == selectedTopCategoryId)
                    {
                        Button SubCategoryBtn = new Button();
                        SubCategoryBtn.Name = "btnSubCategory" + category.Category_id.ToString();
                        SubCategoryBtn.Width = 100;
                        SubCategoryBtn.Height = 60;
                        SubCategoryBtn.Content = new TextBlock { Text = category.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                        SubCategoryBtn.FontSize = 13;
                        SubCategoryBtn.FontWeight = FontWeights.Bold;
                        SubCategoryBtn.Margin = new Thickness(2, 0, 2, 0);
                        BrushConverter bc = new BrushConverter();

                        if (category.Category_backgroundcolor != String.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            SubCategoryBtn.Background = (Brush)scb;
                        }

                        if (category.Category_fontcolor != String.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            SubCategoryBtn.Foreground = (Brush)scb;
                        }

                        SubCategoryBtn.Style = (Style)this.FindResource(Global.StyleCategory);
                        SubCategoryBtn.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        SubCategoryBtn.BorderThickness = new Thickness(1);

                        SubCategoryBtn.Click += new RoutedEventHandler(btnCategoryExcute);
                        SubCategory.Children.Add(SubCategoryBtn);
                    }

                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        #endregion
        #region ServiceList_ScrollTo
        /// <summary>
        /// Change 된 ScrollViewer 를 전달 받으면 몸에 자동화 ScrollEnd 가 구현이 된다. ( 6.ScrollChanged )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // Scrolls to the end only when the content height grows, which happens when a
                // service line is added, so the newest line stays in view while manual scrolling
                // is left alone.
                if (e.ExtentHeightChange > 0)
                {
                    ((ScrollViewer)e.OriginalSource).ScrollToEnd();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// 가장 기본적인 버튼의 UP 기능 구현
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the selection up by one; with no selection (index -1) or at the first row,
                // nothing changes.
                int selectedIndex = ServiceListView.SelectedIndex;

                if (selectedIndex < 0)
                {
                    selectedIndex = 0;
                }
                else
                {
                    int nextLastIndex = selectedIndex - 1;
                    if (nextLastIndex >= 0)
                    {
                        ServiceListView.SelectedIndex = nextLastIndex;
                        selectedIndex = nextLastIndex;

                        // UpdateLayout runs before ScrollIntoView so the list's item containers
                        // are laid out for the newly selected item.
                        ServiceListView.UpdateLayout();

                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        selectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// 가장 기본적인 딱풀인 DOWN 기능 구현
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the selection down by one; with no selection, -1 + 1 selects row 0, and at
                // the last row nothing changes.
                int selectedIndex = ServiceListView.SelectedIndex;

                if (selectedIndex == ServiceListView.Items.Count)
                {
                    selectedIndex = ServiceListView.Items.Count;
                }
                else
                {
                    int nextLastIndex = selectedIndex + 1;
                    if (nextLastIndex < ServiceListView.Items.Count)
                    {
                        ServiceListView.SelectedIndex = nextLastIndex;
                        selectedIndex = nextLastIndex;

                        ServiceListView.UpdateLayout();

                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        selectedIndex = ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Service Category

        /// <summary>
        /// Sub Category 와 Top Category 좌우 이동버튼에 대한 구현 부분
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        #region btnSubCategoryBackward_Click
        private void btnSubCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pages the sub category row back by one visible width and stops at 0; for
                // example, with a width of 600 and an offset of 1000, one click goes to 400 and
                // the next to 0.
                ScrollHorizontalOffset = (double)scViewerSubCategory.ActualWidth;
                currentSubHorizontal -= ScrollHorizontalOffset;

                if (currentSubHorizontal < 0)
                {
                    currentSubHorizontal = 0;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region btnSubCategoryForward_Click
        private void btnSubCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Pages forward by one visible width, capped at ScrollableWidth; a width of 600
                // over 1000 scrollable goes to 600, then 1000.
                ScrollHorizontalOffset = (double)scViewerSubCategory.ActualWidth;
                currentSubHorizontal += ScrollHorizontalOffset;

                if (currentSubHorizontal > scViewerSubCategory.ScrollableWidth)
                {
                    currentSubHorizontal = scViewerSubCategory.ScrollableWidth;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region btnTopCategoryBackward_Click
        private void btnTopCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same paging as the sub category row, using the top category viewer's own width
                // and its own tracked offset.
                ScrollHorizontalOffset = (double)scViewerTopCategory.ActualWidth;
                currentTopHorizontal -= ScrollHorizontalOffset;
                if (currentTopHorizontal < 0)
                {
                    currentTopHorizontal = 0;
                }
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region btnTopCategoryForward_Click
        private void btnTopCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Forward paging for the top category row, capped at that viewer's
                // ScrollableWidth.
                ScrollHorizontalOffset = (double)scViewerTopCategory.ActualWidth;
                currentTopHorizontal += ScrollHorizontalOffset;
                if (currentTopHorizontal > scViewerTopCategory.ScrollableWidth)
                {
                    currentTopHorizontal = scViewerTopCategory.ScrollableWidth;
                }
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes the selected line by index; this works because ServiceListView shows
                // appointmentCollection in the same order.
                if (ServiceListView.Items.Count > 0 && ServiceListView.SelectedIndex >= 0)
                {
                    int removeIndex = ((int)ServiceListView.SelectedIndex);
                    appointmentCollection.RemoveAt(removeIndex);
                }
                // Totals are recomputed after every void, including when nothing was selected.
                putTotalPrice();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
        private void comBoxStartMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Recomputes the end time when the start minute changes, just as a duration change
                // does.
                calculateServiceTime();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxStartMinute_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens a blank add-customer dialog; only a confirmed result replaces the selected
                // customer and its fields.
                CustomerAddWindow dialog = new CustomerAddWindow();
                dialog.pos = this.pos;
                dialog.ShowDialog();
                if (dialog.DialogResult == true)
                {
                    this.selectedCustomer = dialog.addedCustomer;
                    txtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                    txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                    txtBoxCustomerMobile.Text = String.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnCallerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The caller ID dialog gets the shared Pos; the customer changes only when the
                // dialog is confirmed and returns a non-null customer.
                CallerIDWindow callerID = new CallerIDWindow(pos);
                callerID.ShowDialog();
                if (callerID.DialogResult == true && callerID.selectedCustomer != null)
                {
                    this.selectedCustomer = callerID.selectedCustomer;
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
