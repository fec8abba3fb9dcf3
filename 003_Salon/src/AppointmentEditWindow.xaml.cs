/*
 * Edits one booked appointment on a working copy and writes it back only on save. Window_Loaded
 * clones the shared appointment list into tmpAppointmentList, finds the edited appointment inside
 * that copy, and fills the employee, customer, time boxes and service list from it. It then draws
 * a day timetable of working employees and builds the category and service buttons. Time boxes,
 * taps on a timetable column and service buttons change startTime, endTime, selectedEmployee and
 * appointmentCollection, redrawing as they go. Save checks those fields, copies them into the
 * working appointment and updates the database; only on success does it copy the working list back
 * over the shared one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Linq;
using SalonDB;
using Telerik.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// AppointmentEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointmentEditWindow : Window
    {
        /// <summary>
        /// Must be set by the opener before the window is shown. Window_Loaded and the rendering
        /// code read its configuration, lists, company hours and categories without checking it for
        /// null, so a window opened without it fails at load and reports the error in a message
        /// box.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Only its Appointment_id is read. The window edits the matching clone inside
        /// tmpAppointmentList, so this object is never modified here; on a successful save the
        /// shared list is refilled with fresh clones, and this object is no longer in it.
        /// </summary>
        public Appointment selectedAppointment;

        /// <summary>
        /// The service lines shown in ServiceListView. orderService appends to it, btnVoid_Click
        /// removes from it by index, putTotalPrice sums it, and saveAppointmentInformation copies
        /// it into the working appointment's detail list. On load it holds the same detail objects
        /// as the working appointment.
        /// </summary>
        public ObservableCollection<AppointmentDetail> appointmentCollection = new ObservableCollection<AppointmentDetail>();
        /// <summary>
        /// The edited appointment as it sits inside tmpAppointmentList, not a separate clone.
        /// Writing its times or employee therefore also moves it in the timetable, because
        /// RenderOnBodyOfTimeItem draws from that list.
        /// </summary>
        private Appointment tmpSelectedAppointment;
        /// <summary>
        /// Working copy of the shared appointment list, filled by deepCopyAppointmentList on load.
        /// The timetable draws every booking from this list, so unsaved edits show there while
        /// pos's list stays untouched until save succeeds.
        /// </summary>
        private List<Appointment> tmpAppointmentList = new List<Appointment>();

        public Employee selectedEmployee;
        public Customer selectedCustomer;
        /// <summary>
        /// -1 means that no category is chosen. putServiceButtons sets the top and sub ids to the
        /// first active categories in sort order. Tapping a sub-category updates the sub id, and
        /// orderService records the current pair and their names on each line it adds.
        /// </summary>
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;
        /// <summary>
        /// Number of time slots per hour, copied from the system configuration by initGlobalValue
        /// on every render. setComboBoxTime uses 60 / timePerHour as the minute step in integer
        /// arithmetic: 4 gives 00, 15, 30, 45, and 12 gives 00 to 55 in steps of 5.
        /// </summary>
        public int timePerHour;
        /// <summary>
        /// Opening and closing times for the weekday of currentDate, refreshed by initGlobalValue
        /// on every render. Only their hour and minute are used. Their date part is the first day
        /// of year 1, as built by setWorkTime.
        /// </summary>
        public DateTime openTime;
        public DateTime closeTime;
        /// <summary>
        /// The working start and end of the edited appointment. Combo box handlers and timetable
        /// taps change them; displayTimeTable, SetAppointmentTime and the save copy them into
        /// tmpSelectedAppointment. Their date comes from the appointment as loaded, except when a
        /// timetable tap takes the date from CurrentDate.
        /// </summary>
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        /// <summary>
        /// The last accepted item in each time combo box. prevComItemTime stores them after a
        /// change is accepted, and setPrevComItemTime puts them back when a new choice would end
        /// past closing time.
        /// </summary>
        RadComboBoxItem prevComItemStartHour;
        RadComboBoxItem prevComItemStartMinute;
        RadComboBoxItem prevComItemEndHour;
        RadComboBoxItem prevComItemEndMinute;
        RadComboBoxItem prevComItemDuration;

        public List<Category> categoryList;
        public List<Service> serviceList;

        /// <summary>
        /// Chooses between the employee-column branch (Day) and the open-weekday count (Week) in
        /// CntHorizontalCell and in the render. setTimeslotPanel sets it to Day on load.
        /// </summary>
        private Global.eViewType currentViewType = Global.eViewType.Day;
        /// <summary>
        /// Seven entries, one per weekday, rebuilt from the company settings by setWorkTime.
        /// initGlobalValue looks up the entry for the weekday of currentDate, so this list must be
        /// filled before the first render.
        /// </summary>
        private List<WorkTime> workTimeList = new List<WorkTime>();
        /// <summary>
        /// Hours from opening to closing as a fraction. For example, 9:00 to 18:30 gives 9.5. The
        /// timetable divides its height by this value to get pixels per hour, and the hour ledger
        /// loop runs up to opening hour plus this value.
        /// </summary>
        private double cntTimeslot = 0;
        /// <summary>
        /// Column width in the timetable is kept between CalendarDay width divided by
        /// MaxHorizontalCell and divided by MinHorizontalCell. So no more than the configured
        /// number of columns share the visible width, and one column never takes more than half of
        /// it.
        /// </summary>
        private int cntHorizontalCell = 0;
        private int MinHorizontalCell = 2;
        private int MaxHorizontalCell;
        /// <summary>
        /// Pixels per hour and per minute of the timetable, from the timeslot grid height over
        /// cntTimeslot. selectHourSlot overwrites heightPerHour with its own ratio of button height
        /// to hours.
        /// </summary>
        private double heightPerHour = 0;
        private double heightPerMinute = 0;
        /// <summary>
        /// The press point recorded by PreviewMouseLeftButtonDown, relative to grdTimeslotPanel.
        /// The preview event runs before the button's Click, so SetAppointmentTime can read
        /// posYInButton to find which hour row was touched.
        /// </summary>
        private Point referencePoint;
        private double posYInButton;
        /// <summary>
        /// The last figures computed by putTotalPrice, kept alongside what the labels show.
        /// </summary>
        private double _total;
        private double _balance;
        private double _tax;
        /// <summary>
        /// Horizontal scroll positions of the two category strips. They are tracked here instead of
        /// being read back from the viewers, and the arrow handlers clamp them between 0 and the
        /// viewer's ScrollableWidth.
        /// </summary>
        private double ScrollHorizontalOffset = 0;
        private double currentSubHorizontal = 0;
        private double currentTopHorizontal = 0;

        private List<Appointment> appointmentList;
        private List<Employee> employeeList;
        private List<Customer> customerList;

        /// <summary>
        /// Colour strings for the hour ledger text and the cell borders; they are turned into
        /// brushes through BrushConverter during rendering.
        /// </summary>
        private string ForegroundColor = "#FF9493CF";
        private string BorderColor = "#FF6593CF";
        /// <summary>
        /// Assigning the field leaves the screen as it is. Assigning the CurrentDate property also
        /// redraws the header and timetable and focuses CalendarDay. Window_Loaded assigns the
        /// field so that drawing waits until Load_TimePanel has built the work times.
        /// </summary>
        private DateTime currentDate = DateTime.Now;
        public DateTime CurrentDate
        {
            get { return currentDate; }
            set
            {
                currentDate = value;
                renderDate();
                CalendarDay.Focus();
            }
        }
        /// <summary>
        /// Shared TimeslotPanel that setTimeslotPanel adds once to grdTimeslotPanel. Each render
        /// sets it to collapsed and creates a separate TimeslotPanel per employee column, which
        /// holds the appointment borders.
        /// </summary>
        TimeslotPanel timeslotPanel = new TimeslotPanel();

        /// <summary>
        /// Page step for the timetable scroll buttons, set to the scroll viewer's width after the
        /// first render. currentHorizontal is the tracked offset, clamped between 0 and the
        /// viewer's ScrollableWidth.
        /// </summary>
        private double TimeslotScrollHorizontalOffset;
        private double currentHorizontal = 0;

        /// <summary>
        /// Only builds the controls and sizes the window to full screen. Everything that needs pos
        /// or selectedAppointment waits for Window_Loaded, so the opener sets those fields after
        /// construction and before showing the window.
        /// </summary>
        public AppointmentEditWindow()
        {
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentEditWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 0 while the timetable panel shows, 1 while the service panel shows. btnSwitch_Click
        /// flips it, and the button label names the panel that the next press will bring up.
        /// </summary>
        int status;
        string sSWITCH_TIME = "Edit Time";
        string sSWITCH_SERVICE = "Edit Service";

        /// <summary>
        /// Order matters. The Duration list is rewritten first, when the configuration uses 12
        /// slots per hour. The working copy must exist before anything reads
        /// tmpSelectedAppointment. The time rendering must run before the time boxes are filled.
        /// The SelectionChanged handlers are attached only at the end, so the selections made while
        /// loading do not trigger recalculation and redraw.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // With 12 slots per hour, the twenty XAML items become 5-minute steps. Item 0 gets
                // Tag "0.083" and Content "5 Min", and item 19 gets Tag "1.66" and Content "100
                // Min". With other settings, the quarter-hour items from the XAML stay as they
                // are.
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    for (int minInt = 0; minInt < 20; minInt++)
                    {
                        RadComboBoxItem cmbItem = (RadComboBoxItem)comBoxDuration.Items[minInt];
                        cmbItem.Tag = (0.083 * (minInt + 1)).ToString();
                        cmbItem.Content = ((5 * (minInt + 1)).ToString() + " Min");
                    }
                }

                lblSwitch.Content = sSWITCH_SERVICE;
                btnSwitch.Background = Brushes.LightPink;

                // At this point the hour and minute boxes have no items yet and Duration has no
                // selection, so every saved previous item is null until the snapshot taken after
                // Load_AppointmentTime stores real ones.
                prevComItemTime();   // 서비스 확정후 처리되지 않은 부분을 변경하기위해 이전 정보 저장

                serviceList = pos.serviceList;
                appointmentList = pos.appointmentList;
                employeeList = pos.employeeList;
                customerList = pos.customerList;

                // 원본 appointmentList -> tmpAppointmentList 복사
                if(deepCopyAppointmentList(appointmentList, tmpAppointmentList) == false)
                {
                    return;
                }
                
                // The clone is used only to carry the id. The second Find returns the object
                // inside tmpAppointmentList itself, so edits to tmpSelectedAppointment change the
                // working list. If the id is not in the list, the first Find returns null and
                // Clone throws, and the catch below reports it.
                long app_id = selectedAppointment.Appointment_id;
                Appointment apt = new Appointment();
                apt = (Appointment)tmpAppointmentList.Find(delegate (Appointment x) { return x.Appointment_id == app_id; }).Clone();  // 선택된 셀의 appointment를 복사
                tmpSelectedAppointment = tmpAppointmentList.Find(delegate (Appointment x) { return x.Appointment_id == apt.Appointment_id; });
                if(tmpSelectedAppointment != null)
                {                    
                    // Sets the field and not the property, so no redraw happens yet. The timetable
                    // opens on the appointment's own day.
                    currentDate = tmpSelectedAppointment.Appointment_startTime;   // 선택된 appointment의 시간을 중앙 가로 panel에 표시하기 위해 사용
                    startTime = tmpSelectedAppointment.Appointment_startTime;
                    endTime = tmpSelectedAppointment.Appointment_endTime;

                    // Looks up the employee and customer in the shared lists. Either can be null
                    // when its id is not found. saveAppointmentInformation refuses a null
                    // customer, and the info boxes are filled separately from the ids.
                    selectedEmployee = pos.employeeList.Find(delegate (Employee x) { return x.Employee_id == tmpSelectedAppointment.Appointment_employee_id; });
                    selectedCustomer = pos.customerList.Find(delegate (Customer x) { return x.Customer_id == tmpSelectedAppointment.Appointment_customer_id; });

                    // 기존에 선택한 service List를 UI panel에 표시
                    foreach (AppointmentDetail apt_detail in tmpSelectedAppointment.AppointmentDetailList)
                    {
                        appointmentCollection.Add(apt_detail);
                    }
                    // Setting ItemsSource to null before binding makes the ListView rebind from
                    // scratch to appointmentCollection. Later adds and removals then show through
                    // the collection's change notifications.
                    ServiceListView.ItemsSource = null;
                    ServiceListView.ItemsSource = appointmentCollection;
                    ServiceListView.Items.Refresh();
                    putTotalPrice(); // 결제합계 금액 UI panel에 업데이트
                }
                
                // Load_TimePanel must come before Load_AppointmentTime. The render calls
                // initGlobalValue, which sets openTime, closeTime and timePerHour, and
                // setComboBoxTime needs these to build the hour and minute items.
                setCstEmpInfoBox(); // 기존 customer와 employee 표시               
                Load_TimePanel();  // 시간표 그리기
                Load_AppointmentTime();  // appointment 시간 설정
                prevComItemTime();
                Load_ServicePanel();  // Service 버튼 표시
                
                // The Duration box has no handler in XAML. Attaching all five handlers here, after
                // Load_AppointmentTime has made the first selections, keeps loading from running
                // the recalculation and redraw paths.
                comBoxDuration.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comBoxDuration_SelectionChanged);  // End Time 선택 시 이벤트 발생, 중복 발생을 막기 위해 삭제했던 event 등록
                comBoxStartHour.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comBoxStartTime_SelectionChanged);  // 중복 발생을 막기 위해 삭제했던 event 등록
                comBoxStartMinute.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comBoxStartTime_SelectionChanged);  // 중복 발생을 막기 위해 삭제했던 event 등록
                comBoxEndHour.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comBoxEndHourTime_SelectionChanged);  // End Time 선택 시 이벤트 발생, 중복 발생을 막기 위해 삭제했던 event 등록
                comBoxEndMinute.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comBoxEndMinTime_SelectionChanged);  // End Time 선택 시 이벤트 발생, 중복 발생을 막기 위해 삭제했던 event 등록
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fills the date label and time boxes from currentDate, startTime and endTime. It depends
        /// on openTime, closeTime and timePerHour being set by the first render.
        /// </summary>
        private void Load_AppointmentTime()
        {
            try
            {
                setDateBox();         // set appointment date in center (Ex. Jul-23-21 (Fri))
                setComboBoxTime();    // Add Start/End time in combobox
                setAppintmentTime();  // set selected appointment start/end time in center panel
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Load_AppointmentTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Load_ServicePanel()
        {
            putServiceButtons();
        }

        /// <summary>
        /// Both methods return the current clock time; they read nothing from the window's fields.
        /// </summary>
        public System.DateTime ComposeStartTime()
        {
            return DateTime.Now;
        }

        public System.DateTime ComposeEndTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Compares at minute precision. For the closing check, both sides take the date of
        /// endTime, so an end of 18:15 against a close of 18:00 is refused. After
        /// saveAppointmentInformation succeeds, the owner (AppointmentWindow or AppointWindowFHD) is
        /// moved to the appointment's date and redrawn, and then this window closes.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
                {
                    MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                // Refuses an end that is not after the start. For example, 10:00 to 10:00 stops
                // here before any database work.
                if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) <= new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0))
                {
                    MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                
                // A false result means that a message was already shown. The window stays open
                // with its edits in place.
                if (saveAppointmentInformation() == true)
                {               
                    AppointmentWindow aw = Owner as AppointmentWindow;
                    if (aw != null)
                    {
                        aw.CurrentDate = tmpSelectedAppointment.Appointment_startTime;
                        aw.RenderOnBodyOfTimeItem();
                    }
                    else if (Owner is AppointWindowFHD fhd)
                    {
                        fhd.CurrentDate = tmpSelectedAppointment.Appointment_startTime;
                    }
                    Close();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Checks the inputs and then writes them into the working appointment before the database
        /// update. If the update returns false or throws, the shared list keeps its old contents,
        /// but tmpSelectedAppointment already holds the new values, and the timetable shows them.
        /// </summary>
        private bool saveAppointmentInformation()
        {
            bool success = false;
            try
            {
                if (selectedCustomer == null)
                {
                    MyMessageBox.Show("Select a customer.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                // Repeats the caller's time checks at full precision, including seconds, and shows
                // different messages for an equal pair and for a reversed pair.
                if (System.DateTime.Compare(startTime, endTime) == 0)
                {
                    MyMessageBox.Show("Choose the Time.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                if (System.DateTime.Compare(startTime, endTime) > 0)
                {
                    MyMessageBox.Show("Select the correct Start/End Time.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                // An appointment must keep at least one service line; voiding every line blocks
                // the save here.
                if (appointmentCollection.Count == 0)
                {
                    MyMessageBox.Show("Select the type of service.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                // selectedEmployee comes from the lookup on load or from the last timetable tap.
                // The customer was checked for null above.
                tmpSelectedAppointment.Appointment_customer_id = selectedCustomer.Customer_id;
                tmpSelectedAppointment.Appointment_employee_id = selectedEmployee.Employee_id;
                tmpSelectedAppointment.Appointment_startTime = startTime;
                tmpSelectedAppointment.Appointment_endTime = endTime;

                // The detail list is replaced, not merged, so voided lines drop out and added
                // lines appear. Clearing it does not empty appointmentCollection, which is a
                // separate collection holding the same objects.
                tmpSelectedAppointment.AppointmentDetailList.Clear();
                foreach (AppointmentDetail ad in appointmentCollection)
                {
                    tmpSelectedAppointment.AppointmentDetailList.Add(ad);
                }


                // Only a true result from the database update leads to copying back. On false, the
                // method returns false without a message of its own.
                if (tmpSelectedAppointment.updateAppointmentToDB() == true)
                {                    
                    // 원본 appointmentList <- tmpAppointmentList 복사
                    if (deepCopyAppointmentList(tmpAppointmentList, appointmentList) == false)
                    {
                        return false;
                    }
                    success = true;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("The selected appointment cannot be updated.\n\n" + ex.Message, "Error: saveAppointmentInformation", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return success;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds hour items from the opening hour through the closing hour inclusive, with the
        /// 24-hour value in Tag. For example, open 9 and close 18 give ten items tagged 9 to 18,
        /// shown as "AM 09" through "PM 06". Minute items step by 60 / timePerHour. The start and
        /// end boxes get identical lists, and the time calculations read hours from Tag and minutes
        /// by parsing Content.
        /// </summary>
        private void setComboBoxTime()
        {
            try
            {                
                for (int hour = 0; hour <= (closeTime.Hour - openTime.Hour); hour++)
                {
                    RadComboBoxItem cbItems = new RadComboBoxItem();
                    cbItems.HorizontalAlignment = HorizontalAlignment.Right;
                    cbItems.Padding = new Thickness(0, 5, 0, 5);
                    cbItems.FontSize = 20;
                    // setAppintmentTime writes the box Text in this same "tt hh" format, from
                    // startTime and endTime.
                    cbItems.Content = String.Format("{0:tt hh}", openTime + TimeSpan.FromHours(hour));
                    cbItems.Tag = (openTime.Hour + hour).ToString(); // combobox에 날짜 값을 넣기 위해 사용
                    comBoxStartHour.Items.Add(cbItems);
                }

                for (int minute = 0; minute < timePerHour; minute++)
                {                    
                    RadComboBoxItem cbItems = new RadComboBoxItem();
                    cbItems.HorizontalAlignment = HorizontalAlignment.Right;
                    cbItems.Padding = new Thickness(0, 5, 0, 5);
                    cbItems.FontSize = 20;
                    // For example, with 4 slots per hour the items read 00, 15, 30, 45.
                    // Convert.ToInt32 on this Content gives the minute back.
                    cbItems.Content = String.Format("{0:00}", (60/timePerHour) * minute);
                    comBoxStartMinute.Items.Add(cbItems);
                }                
                
                for (int hour = 0; hour <= (closeTime.Hour - openTime.Hour); hour++)
                {
                    RadComboBoxItem cbItems = new RadComboBoxItem();
                    cbItems.HorizontalAlignment = HorizontalAlignment.Right;
                    cbItems.Padding = new Thickness(0, 5, 0, 5);
                    cbItems.FontSize = 20;
                    cbItems.Content = String.Format("{0:tt hh}", openTime + TimeSpan.FromHours(hour));
                    cbItems.Tag = (openTime.Hour + hour).ToString(); // combobox에 날짜 값을 넣기 위해 사용
                    comBoxEndHour.Items.Add(cbItems);
                }
                
                for (int minute = 0; minute < timePerHour; minute++)
                {                    
                    RadComboBoxItem cbItems = new RadComboBoxItem();
                    cbItems.HorizontalAlignment = HorizontalAlignment.Right;
                    cbItems.Padding = new Thickness(0, 5, 0, 5);
                    cbItems.FontSize = 20;
                    cbItems.Content = String.Format("{0:00}", (60 / timePerHour) * minute);
                    comBoxEndMinute.Items.Add(cbItems);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("The appointment time cannot be added to the drop down list.\n\n" + ex.Message, "Error: setComboBoxTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fills the boxes from the ids stored on tmpSelectedAppointment, not from selectedEmployee
        /// or selectedCustomer. A zero id skips its box and leaves the old text in place.
        /// </summary>
        private void setCstEmpInfoBox()
        {
            try
            {
                if (tmpSelectedAppointment != null)
                {
                    if (tmpSelectedAppointment.Appointment_employee_id != 0)
                    {
                        setEmployeeBox(); // display the employee name and day off                        
                    }
                    if (tmpSelectedAppointment.Appointment_customer_id != 0)
                    {
                        setCustomerBox(); // display the customer information and recent pays
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: setCstEmpInfoBox", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// If no employee has the appointment's id, Find returns null, reading its fields throws,
        /// and the catch shows the message.
        /// </summary>
        private void setEmployeeBox()
        {
            try
            {
                Employee emp = pos.employeeList.Find(delegate (Employee x) { return x.Employee_id == tmpSelectedAppointment.Appointment_employee_id; });
                TxtBoxEmployeeID.Text = string.Format("{0}", emp.Employee_id);
                TxtBoxEmployeeName.Text = emp.Employee_name;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: setEmployeeBox", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// An unknown customer id leaves the boxes untouched. The mobile string is parsed as a
        /// number and shown with a ###-###-#### pattern, so 1234567890 becomes 123-456-7890. A
        /// value that is not numeric throws, and the catch reports it.
        /// </summary>
        private void setCustomerBox()
        {
            try
            {
                Customer cst = pos.customerList.Find(delegate (Customer x) { return x.Customer_id == tmpSelectedAppointment.Appointment_customer_id; });
                if (cst == null) return;
                TxtBoxCustomerID.Text = string.Format("{0}", cst.Customer_id);
                if (!string.IsNullOrEmpty(cst.Customer_name))
                {
                    TxtBoxCustomerName.Text = cst.Customer_name.ToString();
                }
                if (cst.Customer_mobile != null && cst.Customer_mobile != "")
                {
                    TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", Convert.ToDouble(cst.Customer_mobile));
                }
                else
                {
                    TxtBoxCustomerMobile.Text = "";
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: setCustomerBox", MessageBoxButton.OK, MessageBoxImage.Error);
            }            
        }

        /// <summary>
        /// Reads the currentDate field, so date navigation has to call this after changing the
        /// date, because the CurrentDate setter does not update LblToday.
        /// </summary>
        private void setDateBox()
        {
            try
            {
                LblToday.Content = String.Format("{0:MMM-dd-yy} ({0:ddd})", currentDate);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: setDateBox", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies startTime and endTime into the time boxes, then selects the Duration item whose
        /// length equals endTime minus startTime. With 12 slots per hour, the match uses the number
        /// at the start of Content in minutes; otherwise it uses the Tag in hours. When no item
        /// matches, the earlier Duration selection stays.
        /// </summary>
        private void setAppintmentTime()
        {
            try
            {
                comBoxStartHour.Text = String.Format("{0:tt hh}", startTime);
                comBoxStartMinute.Text = String.Format("{0:mm}", startTime);

                if (string.IsNullOrEmpty(comBoxEndMinute.Text) || Convert.ToInt32(comBoxEndMinute.Text) == 0)
                {
                    comBoxEndMinute.Text = String.Format("{0:mm}", endTime);
                    comBoxEndHour.Text = String.Format("{0:tt hh}", endTime);
                }
                else
                {
                    comBoxEndMinute.Text = String.Format("{0:mm}", endTime);
                    comBoxEndHour.Text = String.Format("{0:tt hh}", endTime);
                }

                // comboBox에 choose한 service에 해당하는 시간을 선택하기 위해 사용
                TimeSpan service_during_time = endTime - startTime;

                // For example, start 10:00 and end 11:30 give 1.5 hours, which matches the item
                // tagged 1.5 ("90 Min"). With 12 slots, 30 minutes matches "30 Min".
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    foreach (RadComboBoxItem item in comBoxDuration.Items)
                    {
                        if (Convert.ToDouble(item.Content.ToString().Split(' ')[0]) == Convert.ToDouble(service_during_time.TotalMinutes))
                        {
                            comBoxDuration.SelectedItem = item;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (RadComboBoxItem item in comBoxDuration.Items)
                    {
                        if (Convert.ToDouble(item.Tag) == Convert.ToDouble(service_during_time.TotalHours))
                        {
                            comBoxDuration.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: setAppintmentTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Takes a snapshot of the five current selections. It is called after every accepted
        /// recalculation, so a later rejection goes back to the last accepted state and not to the
        /// state at load.
        /// </summary>
        private void prevComItemTime()  // 시간 변경이 불가한 경우 시간을 원래대로 원복하기 위해 사용
        {
            try
            {
                prevComItemStartHour = (RadComboBoxItem)comBoxStartHour.SelectedItem;
                prevComItemStartMinute = (RadComboBoxItem)comBoxStartMinute.SelectedItem;
                prevComItemEndHour = (RadComboBoxItem)comBoxEndHour.SelectedItem;
                prevComItemEndMinute = (RadComboBoxItem)comBoxEndMinute.SelectedItem;
                prevComItemDuration = (RadComboBoxItem)comBoxDuration.SelectedItem;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: prevComItemTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Assigning SelectedItem raises SelectionChanged again, so the attached handlers run once
        /// more on the restored items.
        /// </summary>
        private void setPrevComItemTime()
        {
            try
            {
                comBoxStartHour.SelectedItem = prevComItemStartHour;
                comBoxStartMinute.SelectedItem = prevComItemStartMinute;
                comBoxEndHour.SelectedItem = prevComItemEndHour;
                comBoxEndMinute.SelectedItem = prevComItemEndMinute;
                comBoxDuration.SelectedItem = prevComItemDuration;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: setPrevComItemTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Gets the end from the start boxes plus the Duration Tag in hours. For example, start Tag
        /// 10, minute 30 and duration 1.5 give 12:00. If that passes the closing hour and minute,
        /// the old selections are restored and false is returned. Otherwise startTime keeps its
        /// date and takes the boxes' time, endTime is recomputed, and the new selections become the
        /// restore point.
        /// </summary>
        private bool calculateServiceDurationTime() // Duration에 따라 End Time을 계산하는 함수
        {
            bool success = true;
            try
            {
                double during_h = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);

                TimeSpan closeTimeSpan = new TimeSpan(closeTime.Hour, closeTime.Minute, 0); // closeTime은 환경설정에서 설정한 시간
                TimeSpan timeStart = new TimeSpan(Convert.ToInt32((((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag)), Convert.ToInt32((((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content)), 0);
                TimeSpan timeEnd = timeStart + TimeSpan.FromHours(during_h);

                // With 12 slots, a Tag of 0.083 hours is 4 min 58.8 s. Adding one minute to a
                // 10:00 start gives 10:05:58.8, so the end's Minute reads 05, on the five-minute
                // step.
                if (pos.posSystemConfig.time_per_hour == 12) timeEnd += TimeSpan.FromMinutes(1);

                // Checked to the whole minute, as on save.
                if (TimeSpan.FromMinutes(Math.Floor(timeEnd.TotalMinutes)) > closeTimeSpan)
                {
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceDurationTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    setPrevComItemTime();
                    return false;
                }                

                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, Convert.ToInt32((((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag)), Convert.ToInt32((((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content)), 0);
                endTime = startTime + TimeSpan.FromHours(during_h);
                if (pos.posSystemConfig.time_per_hour == 12) endTime += TimeSpan.FromMinutes(1);

                prevComItemTime();  // 계산된 시간 변경을 위해 원래 값 업데이트
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : calculateServiceDurationTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return success;
        }

        /// <summary>
        /// Same as the duration path, but the length stays fixed while the start moves. For
        /// example, a 1-hour duration with the start moved to 17:30 and a close at 18:00 gives an
        /// end of 18:30, so the old selections are restored.
        /// </summary>
        private bool calculateServiceStartTime() // Start Time에 따라 End Time을 계산하는 함수
        {
            bool success = true;
            try
            {
                double during_h = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);

                TimeSpan closeTimeSpan = new TimeSpan(closeTime.Hour, closeTime.Minute, 0); // closeTime은 환경설정에서 설정한 시간

                TimeSpan timeStart = new TimeSpan(Convert.ToInt32((((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag)), Convert.ToInt32((((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content)), 0);
                TimeSpan timeEnd = timeStart + TimeSpan.FromHours(during_h);
                if (pos.posSystemConfig.time_per_hour == 12) timeEnd += TimeSpan.FromMinutes(1);
                
                if (TimeSpan.FromMinutes(Math.Floor(timeEnd.TotalMinutes)) > closeTimeSpan)
                {
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceStartTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    setPrevComItemTime();
                    return false;
                }

                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, Convert.ToInt32((((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag)), Convert.ToInt32((((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content)), 0);
                endTime = startTime + TimeSpan.FromHours(during_h);
                if (pos.posSystemConfig.time_per_hour == 12) endTime += TimeSpan.FromMinutes(1);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : calculateServiceStartTime", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // Runs only on success, so the restore point stays at the last accepted state.
            prevComItemTime();  // 계산된 시간 변경을 위해 원래 값 업데이트
            return success;
        }

        /// <summary>
        /// Only checks the end boxes against the start boxes and the closing time; it does not
        /// change endTime. When this returns true, the caller takes the hour from the end hour Tag.
        /// An end equal to or earlier than the start returns false, and the selections are not
        /// restored.
        /// </summary>
        private bool calculateServiceEndHourTime() // Hour에 따라 End time 계산하는 함수
        {
            bool success = true;
            try
            {                
                TimeSpan closeTimeSpan = new TimeSpan(closeTime.Hour, closeTime.Minute, 0); // closeTime은 환경설정에서 설정한 시간

                TimeSpan timeStart = new TimeSpan(Convert.ToInt32((((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag)), Convert.ToInt32((((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content)), 0);
                TimeSpan timeEnd = new TimeSpan(Convert.ToInt32((((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag)), Convert.ToInt32((((RadComboBoxItem)comBoxEndMinute.SelectedItem).Content)), 0);

                if (timeStart >= timeEnd)
                {
                    MyMessageBox.Show("Check the Start/End Time.\nThe End Time cannot be earlier than the Start Time.", "calculateServiceEndTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                if (timeEnd > closeTimeSpan)
                {
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceEndTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    setPrevComItemTime();
                    return false;
                }
                
                prevComItemTime();  // 계산된 시간 변경을 위해 원래 값 업데이트
            }
            catch (Exception)
            {
                MyMessageBox.Show("Pleas, enter correct time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Compares the end boxes with the fields of startTime rather than with the start boxes.
        /// For example, startTime 10:30 with end boxes at 10:15 is refused as earlier, and 10:30
        /// against 10:30 is refused as equal.
        /// </summary>
        private bool calculateServiceEndMinTime() // Min에 따라 End time 계산하는 함수
        {
            bool success = true;
            try
            {
                TimeSpan closeTimeSpan = new TimeSpan(closeTime.Hour, closeTime.Minute, 0); // closeTime은 환경설정에서 설정한 시간

                TimeSpan timeStart = new TimeSpan(startTime.Hour, startTime.Minute, 0);
                TimeSpan timeEnd = new TimeSpan(Convert.ToInt32((((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag)), Convert.ToInt32((((RadComboBoxItem)comBoxEndMinute.SelectedItem).Content)), 0);

                if (timeStart == timeEnd)
                {
                    MyMessageBox.Show("Check the Start/End Time.\nThe End Time cannot be earlier than the Start Time.", "calculateServiceEndTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                if (timeStart > timeEnd)
                {
                    MyMessageBox.Show("Check the Start/End Time.\nThe End Time cannot be earlier than the Start Time.", "calculateServiceEndTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                if (timeEnd > closeTimeSpan)
                {
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceEndTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    setPrevComItemTime();
                    return false;
                }

                prevComItemTime();  // 계산된 시간 변경을 위해 원래 값 업데이트
            }
            catch (Exception)
            {
                MyMessageBox.Show("Pleas, enter correct time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Opens the employee picker modally with the shared employee list and takes its selection.
        /// The info boxes are then refreshed from the appointment's ids.
        /// </summary>
        private void btnEmployeeID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeSelectWindow empSelectWindow = new EmployeeSelectWindow();
                empSelectWindow.employeeList = pos.employeeList;
                empSelectWindow.ShowDialog();

                if (empSelectWindow.selectedEmployee != null)
                {
                    selectedEmployee = empSelectWindow.selectedEmployee;
                    tmpSelectedAppointment.Appointment_employee_id = selectedEmployee.Employee_id;
                    tmpSelectedAppointment.Appointment_employee_name = selectedEmployee.Employee_name;
                }
                setCstEmpInfoBox();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnEmployeeID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the customer list modally with pos and takes its selection. The info boxes are
        /// then refreshed from the appointment's ids.
        /// </summary>
        private void btnCustomerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerListWindow cstListWindow = new CustomerListWindow();
                cstListWindow.pos = pos;
                cstListWindow.ShowDialog();

                selectedCustomer = cstListWindow.selectedCustomer;
                if (selectedCustomer != null)
                {
                    tmpSelectedAppointment.Appointment_customer_id = selectedCustomer.Customer_id;
                }
                setCstEmpInfoBox();
            }
            catch(Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCustomerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the focused TextBox text with what the on-screen keyboard returns. Focus then
        /// moves to btnClose, so the text box is no longer focused once the dialog has closed.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string sName = ((TextBox)sender).Name;
                string sInputText = ((TextBox)sender).Text;

                PopupKeyboardWindow pkWindow = new PopupKeyboardWindow();
                pkWindow.pos = pos;
                pkWindow.inputText = sInputText;
                pkWindow.ShowDialog();

                ((TextBox)sender).Text = pkWindow.inputText;
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each grid button passes its column (1 to 5) and row (1 to 8). These match the digits in
        /// its name and the Service_Pos_X and Service_Pos_Y of services placed at that cell.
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
        /// Adds the service at the given cell of the current sub-category. When the service asks
        /// for a manual price, the price dialog runs first, and a confirmed price is used for this
        /// line only; the Service object held in serviceList keeps its price. Gift cards and
        /// products are refused after that dialog. A cell with no service yields an empty Service
        /// that the Service_Id check skips, but the totals are still recomputed.
        /// </summary>
        private void orderService(int pos_x, int pos_y)
        {
            try
            {
                Service svc = new Service();
                svc = getService(pos_x, pos_y);
                if (svc == null) return;
                double svcPrice = svc.Service_Price;

                if (svc.Service_manual_price == "Yes")
                {
                    SalesPriceWindow spWindow = new SalesPriceWindow();
                    spWindow.pos = pos;
                    spWindow.selectedService = svc;
                    spWindow.ShowDialog();

                    if (spWindow.DialogResult == true)
                    {
                        svcPrice = spWindow.outPrice;
                    }
                }

                switch (svc.Service_Type)
                {
                    case "Giftcard":
                        MyMessageBox.Show("You have selected a gift card. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    case "Product":
                        MyMessageBox.Show("You have selected a product. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                }

                if (svc.Service_Id > 0)
                {
                    // The category names come from Find on the current top and sub ids. If either
                    // id is -1 or not found, Find returns null, reading the name throws before
                    // Add, and nothing is added.
                    appointmentCollection.Add(new AppointmentDetail()
                    {
                        Service_id = svc.Service_Id,
                        Service_price = svcPrice,
                        Service_type = svc.Service_Type,
                        Service_description = svc.Service_Description,
                        Service_name = svc.Service_Name,
                        Parent_category_id = selectedTopCategoryId,
                        Parent_category_name = pos.categoryList.Find(delegate (Category x) { return x.Category_id == selectedTopCategoryId; }).Category_name,
                        Category_id = selectedSubCategoryId,
                        Category_name = pos.categoryList.Find(delegate (Category x) { return x.Category_id == selectedSubCategoryId; }).Category_name
                    });

                    // The ListView already shows this collection from load. ObservableCollection
                    // reports the new item, so it appears without a refresh.
                    ServiceListView.ItemsSource = appointmentCollection;
                }

                putTotalPrice();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : orderService", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sums the prices into the balance and adds up tax line by line using the rate for each
        /// line's type. The balance is rounded by Util.roundBalance only after summing. A line that
        /// is neither Service nor Product keeps the rate of the line before it, or 0 when it comes
        /// first. For example, two Service lines of 30.00 and 20.00 give a balance of 50.00 and tax
        /// calTax(30) + calTax(20) at ServiceTaxRate.
        /// </summary>
        private void putTotalPrice()
        {
            double total = 0.0;
            double balance = 0.0;
            double tax = 0.0;
            double tax_Rate = 0;

            try
            {
                foreach (AppointmentDetail svc in appointmentCollection)
                {
                    if (svc.Service_type == "Service")
                    {
                        tax_Rate = pos.posSystemConfig.ServiceTaxRate;
                    }
                    else if (svc.Service_type == "Product")
                    {
                        tax_Rate = pos.posSystemConfig.ProductTaxRate;
                    }

                    balance += svc.Service_price;
                    tax += Util.calTax(svc.Service_price, tax_Rate);
                }

                balance = Util.roundBalance(balance);
                total = Util.calTotal(balance, tax);

                Balance.Content = String.Format("{0:$#,##0.00}", balance);
                Total.Content = String.Format("{0:$#,##0.00}", total);
                Tax.Content = String.Format("{0:$#,##0.00}", tax);

                _total = total;
                _balance = balance;
                _tax = tax;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : putTotalPrice", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The top buttons are built first because createTopCategoryButtons sorts categoryList by
        /// Sort_order. The "first" top and sub categories are then read from that sorted list. Both
        /// defaults and both current ids start equal.
        /// </summary>
        private void putServiceButtons()
        {
            try
            {
                categoryList = pos.categoryList;
                createTopCategoryButtons();  // Category 버튼 표시
                defaultTopCategoryId = selectedTopCategoryId = getFirstTopCategoryBySortId();         // 기본 상위 Cat 초기값 설정

                serviceList = pos.serviceList;
                defaultSubCategoryId = selectedSubCategoryId = getFirstSubCategoryBySortId();         // 기본 하위 Cat 초기값 설정
                createServiceButtons(selectedSubCategoryId);                        // 기본 하위 Cat에 해당하는 Service or Product 버튼 표시
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scans every service and keeps the last one that matches the current sub-category and
        /// cell. When none matches, it returns the new Service created at the start rather than
        /// null.
        /// </summary>
        private Service getService(int selectedBtn_X, int selectedBtn_Y)
        {
            Service svc = new Service();
            try
            {
                foreach (Service s in serviceList)
                {
                    if (s != null)
                    {
                        if ((s.Service_Category_Id == selectedSubCategoryId) && (s.Service_Pos_X == selectedBtn_X) && (s.Service_Pos_Y == selectedBtn_Y))
                        {
                            svc = s;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getService", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return svc;
        }

        /// <summary>
        /// Builds a detached button describing what the grid button should show. It is visible with
        /// the service's name and colours when an active service ("Y") of the given sub-category
        /// sits at the cell named btnSvc plus X and Y; otherwise it is collapsed. For example, X 3
        /// and Y 5 give btnSvc35.
        /// </summary>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            Button ButtonOnMemory = new Button();
            try
            {
                ButtonOnMemory.Visibility = Visibility.Collapsed;
                foreach (Service service in serviceList)
                {
                    ButtonOnMemory.Name = "btnSvc" + service.Service_Pos_X.ToString() + service.Service_Pos_Y.ToString();

                    if (ButtonOnUI.Name == ButtonOnMemory.Name && service.Service_Status.ToString() == "Y" && service.Service_Category_Id == selectedSubCategoryId)
                    {

                        ButtonOnMemory.Visibility = Visibility.Visible;

                        ButtonOnMemory.Content = service.Service_Name;

                        BrushConverter conBrush = new BrushConverter();

                        SolidColorBrush colorBrush;

                        // Empty colour strings keep the default brush. A non-empty string must be
                        // one that BrushConverter can parse, or the catch reports the error.
                        if (service.Service_Btn_Color != string.Empty)
                        {
                            colorBrush = conBrush.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                            ButtonOnMemory.Background = colorBrush;
                        }

                        if (service.Service_Font_Color != string.Empty)
                        {
                            colorBrush = conBrush.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                            ButtonOnMemory.Foreground = colorBrush;
                        }

                        return ButtonOnMemory;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : checkInServiceList", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return ButtonOnMemory;
        }

        /// <summary>
        /// Hides all forty grid buttons first, so that cells with no active service for this
        /// sub-category stay hidden, then shows and labels the matching ones. Every child of
        /// grdServices must be a Button, because each foreach casts to it.
        /// </summary>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            try
            {
                foreach (Button buttonOnUI in grdServices.Children)
                {
                    buttonOnUI.Visibility = Visibility.Collapsed;
                }

                foreach (Button buttonOnUI in grdServices.Children)
                {
                    Button buttonOnMemory = checkInServiceList(buttonOnUI, selectedSubCategoryId);
                    if (buttonOnMemory.Visibility == Visibility.Visible)
                    {
                        buttonOnUI.Name = buttonOnMemory.Name;

                        buttonOnUI.Content = new TextBlock()
                        {
                            Text = buttonOnMemory.Content.ToString(),
                            TextWrapping = TextWrapping.Wrap
                        };

                        buttonOnUI.Visibility = buttonOnMemory.Visibility;
                        if (buttonOnMemory.Background != null)
                            buttonOnUI.Background = buttonOnMemory.Background;
                        if (buttonOnMemory.Foreground != null)
                            buttonOnUI.Foreground = buttonOnMemory.Foreground;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return true;
        }

        /// <summary>
        /// Decides by the tapped button's name. btnTopCategory plus an id rebuilds the sub-category
        /// strip for that top category; btnSubCategory plus an id makes it the current sub-category
        /// and its parent the current top category, and redraws the service grid. Tapping a top
        /// category changes neither selected id, so the grid and the ids that orderService records
        /// stay on the earlier sub-category until a sub button is tapped.
        /// </summary>
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = e.Source as FrameworkElement;
            try
            {

                foreach (Category nCategory in categoryList)
                {
                    if (nCategory.Parent_id == 0 && nCategory.Category_status == "Y")
                    {
                        if (fe.Name.ToString() == "btnTopCategory" + nCategory.Category_id.ToString())
                        {
                            SubCategory.Children.Clear();
                            createSubCategoryButtons(nCategory.Category_id);
                        }
                    }
                    else if (nCategory.Parent_id != 0 && nCategory.Category_status == "Y")
                    {
                        if (fe.Name.ToString() == "btnSubCategory" + nCategory.Category_id.ToString())
                        {
                            selectedTopCategoryId = nCategory.Parent_id;
                            selectedSubCategoryId = nCategory.Category_id;
                            createServiceButtons(nCategory.Category_id);  // choose한  버튼 서비스 표시
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Marks the click as handled so that it does not bubble further up the tree.
            e.Handled = true;
        }

        /// <summary>
        /// Replaces the field with a list sorted by Sort_order, adds a button for each active
        /// top-level category (Parent_id 0), then fills the sub strip for the first one.
        /// FindResource throws if the Global.StyleCategory or SC_DarkGray resource is missing, and
        /// the catch then reports it.
        /// </summary>
        private void createTopCategoryButtons()
        {
            try
            {
                categoryList = categoryList.OrderBy(x => x.Sort_order).ToList();   // Sort Order 기준 정렬
                foreach (Category nCategory in categoryList)
                {
                    if (nCategory.Category_status == "Y" && nCategory.Parent_id == 0)   // 높은 category
                    {
                        Button btnTopCategory = new Button();
                        btnTopCategory.Name = "btnTopCategory" + nCategory.Category_id.ToString();
                        btnTopCategory.Width = 100;
                        btnTopCategory.Height = 60;
                        btnTopCategory.Content = new TextBlock
                        {
                            Text = nCategory.Category_name.ToString(),
                            TextWrapping = TextWrapping.Wrap
                        };
                        btnTopCategory.FontSize = 13;
                        btnTopCategory.FontWeight = FontWeights.Bold;
                        btnTopCategory.Margin = new Thickness(2, 0, 2, 0);

                        BrushConverter conBrush = new BrushConverter();
                        SolidColorBrush colorBrush;

                        if (nCategory.Category_backgroundcolor != string.Empty)
                        {
                            colorBrush = conBrush.ConvertFromString(nCategory.Category_backgroundcolor) as SolidColorBrush;
                            btnTopCategory.Background = colorBrush;
                        }

                        if (nCategory.Category_fontcolor != string.Empty)
                        {
                            colorBrush = conBrush.ConvertFromString(nCategory.Category_fontcolor) as SolidColorBrush;
                            btnTopCategory.Foreground = colorBrush;
                        }

                        btnTopCategory.Style = (Style)FindResource(Global.StyleCategory); // Category 버튼 border 설정
                        btnTopCategory.BorderBrush = (Brush)FindResource("SC_DarkGray");
                        btnTopCategory.BorderThickness = new Thickness(1);
                        btnTopCategory.Click += new RoutedEventHandler(btnCategoryExcute);
                        TopCategory.Children.Add(btnTopCategory);
                    }
                }
                createSubCategoryButtons(getFirstTopCategoryBySortId());  // sort order로 정렬된 첫번쨰 상위 버튼의 서브 버튼 표시
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the first active top-level category in list order, which is Sort_order once
        /// createTopCategoryButtons has sorted the list, or -1 when there is none.
        /// </summary>
        private int getFirstTopCategoryBySortId()
        {
            int topCategoryId = -1;

            try
            {
                foreach (Category nCategory in categoryList)
                {
                    if (nCategory.Category_status == "Y" && nCategory.Parent_id == 0)
                    {
                        topCategoryId = nCategory.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return topCategoryId;
        }

        /// <summary>
        /// Returns the first active child of selectedTopCategoryId in list order, so that field
        /// must be set first. Returns -1 when the top category has no active children.
        /// </summary>
        private int getFirstSubCategoryBySortId()
        {
            int subCategoryId = -1;
            try
            {
                foreach (Category nCategory in categoryList)
                {
                    if (nCategory.Category_status == "Y" && nCategory.Parent_id != 0 && nCategory.Parent_id == selectedTopCategoryId)
                    {
                        subCategoryId = nCategory.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return subCategoryId;
        }

        /// <summary>
        /// Appends to the SubCategory strip without clearing it; btnCategoryExcute clears it before
        /// calling. The parameter hides the field of the same name.
        /// </summary>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            try
            {
                foreach (Category nCategory in categoryList)
                {
                    if (nCategory.Category_status == "Y" && nCategory.Parent_id == selectedTopCategoryId)
                    {
                        Button btnSubCategory = new Button();
                        btnSubCategory.Name = "btnSubCategory" + nCategory.Category_id.ToString();
                        btnSubCategory.Width = 100;
                        btnSubCategory.Height = 60;
                        btnSubCategory.Content = new TextBlock
                        {
                            Text = nCategory.Category_name.ToString(),
                            TextWrapping = TextWrapping.Wrap
                        };
                        btnSubCategory.FontSize = 13;
                        btnSubCategory.FontWeight = FontWeights.Bold;
                        btnSubCategory.Margin = new Thickness(2, 0, 2, 0);

                        BrushConverter conBrush = new BrushConverter();
                        SolidColorBrush colorBrush;

                        if (nCategory.Category_backgroundcolor != string.Empty)
                        {
                            colorBrush = conBrush.ConvertFromString(nCategory.Category_backgroundcolor) as SolidColorBrush;
                            btnSubCategory.Background = colorBrush;
                        }

                        if (nCategory.Category_fontcolor != string.Empty)
                        {
                            colorBrush = conBrush.ConvertFromString(nCategory.Category_fontcolor) as SolidColorBrush;
                            btnSubCategory.Foreground = colorBrush;
                        }

                        btnSubCategory.Style = (Style)FindResource(Global.StyleCategory);
                        btnSubCategory.BorderBrush = (Brush)FindResource("SC_DarkGray");
                        btnSubCategory.BorderThickness = new Thickness(1);
                        btnSubCategory.Click += new RoutedEventHandler(btnCategoryExcute);
                        SubCategory.Children.Add(btnSubCategory);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Whenever the content grows, jumps to the bottom so that a newly added service line comes
        /// into view. Removals shrink the extent and leave the position alone.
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
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the selection one row up and scrolls to it. With nothing selected, or on row 0,
        /// the selection does not change. position is only a local variable.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Int32 position = ServiceListView.SelectedIndex;
                if (position < 0) // 선택하지 않고 btnArrowUp를 클릭하는 경우
                {
                    position = 0;
                }
                else
                {
                    int prev = position - 1;
                    if (prev >= 0)
                    {
                        ServiceListView.SelectedIndex = prev;
                        position = prev;
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        position = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the selection one row down and scrolls to it. With nothing selected (index -1),
        /// the next index is 0, so the first row becomes selected.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Int32 position = ServiceListView.SelectedIndex;
                if (position == ServiceListView.Items.Count) // 선택하지 않고 btnArrowDown을 클릭하는 경우
                {
                    position = ServiceListView.Items.Count;
                }
                else
                {
                    int next = position + 1;
                    if (next < ServiceListView.Items.Count)
                    {
                        ServiceListView.SelectedIndex = next;
                        position = next;
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        position = ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scrolls back one page, using the viewer's current visible width, and stops at 0.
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
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scrolls forward one page and stops at ScrollableWidth, so repeated presses at the end
        /// keep the offset in range.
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
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same paging as the sub-category strip, with its own tracked offset.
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
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scrolls forward one page of the top strip, limited to its ScrollableWidth.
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
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Removes the line at the selected index. ServiceListView is bound directly to
        /// appointmentCollection with no sorting, so the list index and the collection index match.
        /// The totals are recomputed even when nothing was removed.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ServiceListView.Items.Count > 0 && ServiceListView.SelectedIndex >= 0)
                {
                    int selectedIndex = ServiceListView.SelectedIndex;
                    appointmentCollection.RemoveAt(selectedIndex);
                }
                putTotalPrice();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A rejected change returns without redrawing; the restored selections then raise their
        /// own events.
        /// </summary>
        private void comBoxDuration_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (calculateServiceDurationTime() == false)
                {
                    return;
                }
                displayTimeTable();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxDuration_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs for both the start hour and the start minute box.
        /// </summary>
        private void comBoxStartTime_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (calculateServiceStartTime() == false)
                {
                    return;
                }
                displayTimeTable();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxStartTime_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// After validation, takes the hour from the end hour Tag and keeps the minute of endTime.
        /// For example, end 11:30 with hour 13 picked becomes 13:30.
        /// </summary>
        private void comBoxEndHourTime_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (calculateServiceEndHourTime() == false)
                {
                    return;
                }
                endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, Convert.ToInt32((((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag)), endTime.Minute, 0);
                displayTimeTable();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxEndHourTime_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// After validation, keeps the hour of endTime and takes the minute from the end minute
        /// box. For example, 13:30 with 45 picked becomes 13:45.
        /// </summary>
        private void comBoxEndMinTime_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (calculateServiceEndMinTime() == false)
                {
                    return;
                }
                endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, Convert.ToInt32((((RadComboBoxItem)comBoxEndMinute.SelectedItem).Content)), 0);
                displayTimeTable();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxEndMinTime_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Puts the working times into tmpSelectedAppointment so that the redraw shows the edited
        /// booking in its new place, and rewrites the time boxes to match.
        /// </summary>
        private void displayTimeTable()
        {
            try
            {
                tmpSelectedAppointment.Appointment_startTime = startTime;
                tmpSelectedAppointment.Appointment_endTime = endTime;
                setAppintmentTime();
                RenderOnBodyOfTimeItem();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : displayTimeTable", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sets the customer and the three boxes directly from the newly added customer, formatting
        /// the mobile number with the same dash pattern as setCustomerBox.
        /// </summary>
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerAddWindow cstAddWindow = new CustomerAddWindow();
                cstAddWindow.pos = pos;
                cstAddWindow.ShowDialog();
                if (cstAddWindow.DialogResult == true)
                {
                    selectedCustomer = cstAddWindow.addedCustomer;
                    TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    TxtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The getter recomputes on every read. Day gives the count of all employees, not only
        /// those working that day, and Week gives the number of open weekdays. In those two views,
        /// a value given to the setter is overwritten on the next read.
        /// </summary>
        public int CntHorizontalCell  // visible grid count
        {
            set
            {
                cntHorizontalCell = value;
            }
            get
            {
                switch (currentViewType)
                {
                    case Global.eViewType.Day:
                        cntHorizontalCell = employeeList.Count;
                        break;

                    case Global.eViewType.Week:
                        cntHorizontalCell = workTimeList.FindAll(delegate (WorkTime x) { return x.OpenOrClose == true; }).Count;
                        break;

                }
                return cntHorizontalCell;
            }
        }

        /// <summary>
        /// Takes the opening and closing time for the weekday of currentDate. With a 600 px grid
        /// and 9.5 hours, heightPerHour is about 63.2 px and heightPerMinute about 1.05 px. If that
        /// weekday has no entry, Find returns null and the catch reports it.
        /// </summary>
        private void initGlobalValue()
        {
            try
            {
                openTime = (workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == currentDate.DayOfWeek; })).OpenTime;
                closeTime = (workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == currentDate.DayOfWeek; })).CloseTime;
                cntTimeslot = getTimeslotHours(openTime, closeTime);  //open ~ clos 까지의 시간
                MaxHorizontalCell = pos.posSystemConfig.employees_of_appointment;
                timePerHour = pos.posSystemConfig.time_per_hour;

                heightPerHour = Convert.ToDouble(grdTimeslotPanel.ActualHeight / cntTimeslot);
                heightPerMinute = heightPerHour / 60;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : initGlobalValue", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds one WorkTime per weekday from the company settings on the date of year 1. The
        /// opening keeps only its hour, while the closing keeps hour, minute and second.
        /// OpenOrClose is true only for the exact string "Open".
        /// </summary>
        private bool setWorkTime()
        {
            bool success = false;
            try
            {
                workTimeList.Clear();

                workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Monday,
                    OpenTime = new DateTime(1, 1, 1, pos.company.Company_mon_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, pos.company.Company_mon_close.Hour, pos.company.Company_mon_close.Minute, pos.company.Company_mon_close.Second),
                    OpenOrClose = pos.company.Company_mon == "Open" ? true : false
                });

                workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Tuesday,
                    OpenTime = new DateTime(1, 1, 1, pos.company.Company_tue_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, pos.company.Company_tue_close.Hour, pos.company.Company_tue_close.Minute, pos.company.Company_tue_close.Second),
                    OpenOrClose = pos.company.Company_tue == "Open" ? true : false
                });

                workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Wednesday,
                    OpenTime = new DateTime(1, 1, 1, pos.company.Company_wed_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, pos.company.Company_wed_close.Hour, pos.company.Company_wed_close.Minute, pos.company.Company_wed_close.Second),
                    OpenOrClose = pos.company.Company_wed == "Open" ? true : false
                });

                workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Thursday,
                    OpenTime = new DateTime(1, 1, 1, pos.company.Company_thu_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, pos.company.Company_thu_close.Hour, pos.company.Company_thu_close.Minute, pos.company.Company_thu_close.Second),
                    OpenOrClose = pos.company.Company_thu == "Open" ? true : false
                });

                workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Friday,
                    OpenTime = new DateTime(1, 1, 1, pos.company.Company_fri_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, pos.company.Company_fri_close.Hour, pos.company.Company_fri_close.Minute, pos.company.Company_fri_close.Second),
                    OpenOrClose = pos.company.Company_fri == "Open" ? true : false
                });

                workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Saturday,
                    OpenTime = new DateTime(1, 1, 1, pos.company.Company_sat_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, pos.company.Company_sat_close.Hour, pos.company.Company_sat_close.Minute, pos.company.Company_sat_close.Second),
                    OpenOrClose = pos.company.Company_sat == "Open" ? true : false
                });

                workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Sunday,
                    OpenTime = new DateTime(1, 1, 1, pos.company.Company_sun_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, pos.company.Company_sun_close.Hour, pos.company.Company_sun_close.Minute, pos.company.Company_sun_close.Second),
                    OpenOrClose = pos.company.Company_sun == "Open" ? true : false
                });

                success = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : setWorkTime", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                success = false;
            }
            return success;
        }

        /// <summary>
        /// Clears the target in place and then adds a Clone of each source item, so the target list
        /// object keeps its identity. A failure part way through leaves the target partly filled
        /// and returns false.
        /// </summary>
        private bool deepCopyAppointmentList(List<Appointment> sourceAppointmentList, List<Appointment> targetAppointmentList)
        {
            bool success = true;
            try
            {
                targetAppointmentList.Clear();
                foreach (Appointment source_apt in sourceAppointmentList)
                {
                    Appointment tmp_apt = new Appointment();
                    tmp_apt = (Appointment)source_apt.Clone();
                    targetAppointmentList.Add(tmp_apt);
                }
            }
            catch(Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : dupAppointmentList", MessageBoxButton.OK, MessageBoxImage.Error);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// setWorkTime has to run before the render, because initGlobalValue reads workTimeList.
        /// The scroll page width is read after the first render.
        /// </summary>
        private void Load_TimePanel()  // 시간표 표시
        {
            try
            {
                if (setWorkTime() == false)
                {
                    MyMessageBox.Show("Not load work time", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                setTimeslotPanel();  // timeslot panel 설정
                RenderOnBodyOfTimeItem();  // 시간표 그리기
                TimeslotScrollHorizontalOffset = scViewerEmployeeTimeSlot.ActualWidth;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: Loading Appointment", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Rebuilds the timetable from scratch. It draws the hour ledger on the left, then one
        /// header label and one column for each employee working on the weekday of currentDate.
        /// Each column holds a button covering that employee's work hours and a TimeslotPanel with
        /// a Border for each of the employee's appointments in tmpAppointmentList. It runs on load,
        /// after every time change, after a date move and after a timetable tap.
        /// </summary>
        public void RenderOnBodyOfTimeItem()  // 시간표 그리기
        {
            try
            {
                // initGlobalValue에서 사용하는 변수값(openTime, closeTime, cntTimeslot)은 외부에서 입력해줘야 함
                initGlobalValue();  // openTime, closeTime, cntTimeslot, cntVisible, margin, heightPerHour 설정

                stkPanCalendarDay.Children.Clear();  // 아래 stkHorizontal이 포함된 상위 visual element, stkHorizontal을 지우면 예외발생
                stkHorizontal.Children.Clear();  // 시간 폭이 중복으로 늘어난다. 폭을 동일하게 하기위해 앞에서 한번 클리어한 것이 의미없으므로 꼭 필요

                BrushConverter bc = new BrushConverter();  // 문자열로 색 지정하기 위해

                try
                {
                    #region 오전, 오후, 시간 텍스트 stack panel
                    stkPanCalendarLedger.Children.Clear();  // 달력(왼쪽에 있는 오전12시,오후1시... 폭이 늘어나서 영역막음) 제일 아래에 있는 visual element 지움. 
                    // Runs from the opening hour through the opening hour plus cntTimeslot,
                    // inclusive. Opening at 9 with 9.5 hours gives rows 9 to 18, ten in all.
                    // Labels use 12-hour text, so 13 shows as 1:00 PM and 12 stays 12:00 PM.
                    for (int hour = openTime.Hour; hour <= openTime.Hour + cntTimeslot; hour++) // 오전/오후/시 텍스트 블록 추가
                    {
                        TextBlock textHour = new TextBlock();
                        textHour.Foreground = (Brush)bc.ConvertFrom(ForegroundColor);
                        textHour.HorizontalAlignment = HorizontalAlignment.Right;
                        textHour.Margin = new Thickness(0, 0, 5, 0);
                        textHour.FontSize = 12;

                        if (hour >= 13) textHour.Text = (hour - 12).ToString() + ":00";
                        else textHour.Text = (hour).ToString() + ":00";

                        TextBlock textTimerange = new TextBlock();
                        textTimerange.Foreground = (Brush)bc.ConvertFrom(ForegroundColor);
                        textTimerange.HorizontalAlignment = HorizontalAlignment.Right;
                        textTimerange.Margin = new Thickness(0, 0, 5, 0);
                        textTimerange.FontSize = 12;

                        if (hour >= 12) textTimerange.Text = "PM";
                        else textTimerange.Text = "AM";

                        StackPanel spForText = new StackPanel();
                        spForText.VerticalAlignment = VerticalAlignment.Top;
                        spForText.HorizontalAlignment = HorizontalAlignment.Right;
                        spForText.Orientation = System.Windows.Controls.Orientation.Vertical;
                        spForText.Children.Add(textHour);
                        spForText.Children.Add(textTimerange);


                        Border calendarLedgerBorder = new Border();
                        calendarLedgerBorder.BorderThickness = new Thickness(0, 0, 1, 1);
                        calendarLedgerBorder.BorderBrush = (Brush)bc.ConvertFrom(BorderColor);
                        calendarLedgerBorder.CornerRadius = new CornerRadius(0.0);
                        calendarLedgerBorder.Margin = new Thickness(0);
                        calendarLedgerBorder.Height = heightPerHour;
                        calendarLedgerBorder.Child = spForText;
                        stkPanCalendarLedger.Children.Add(calendarLedgerBorder);
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // For example, with a width of 1200 and six employees, a column would be 200.
                // MaxHorizontalCell 4 raises that to 300. One employee would give 1200, which
                // MinHorizontalCell 2 cuts to 600.
                double horizontal = Convert.ToDouble(CalendarDay.ActualWidth / CntHorizontalCell);

                if (currentViewType == Global.eViewType.Day)
                {
                    if (horizontal < Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell))
                    {
                        horizontal = Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell);
                    }
                    else if (horizontal > Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell))
                    {
                        horizontal = Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell);
                    }
                }

                string BackgroundColor = "#FFFFFFFF";

                if (currentViewType == Global.eViewType.Day)
                {
                    try
                    {
                        stkTimeslotPanel.Visibility = Visibility.Visible;

                        List<Employee> workingEmployees = new List<Employee>();
                        // Includes only employees marked "Work" for that weekday, and only when
                        // the company is "Open" that day. Otherwise workingEmployees stays empty and no columns
                        // are drawn.
                        switch (currentDate.DayOfWeek)   // 당일 근무하는 Employee 리스트 workingEmployees에 저장
                        {
                            case DayOfWeek.Monday:
                                if (pos.company.Company_mon == "Open")
                                    workingEmployees = employeeList.FindAll(delegate (Employee x) { return x.Employee_work_mon == "Work"; });
                                break;
                            case DayOfWeek.Tuesday:
                                if (pos.company.Company_tue == "Open")
                                    workingEmployees = employeeList.FindAll(delegate (Employee x) { return x.Employee_work_tue == "Work"; });
                                break;
                            case DayOfWeek.Wednesday:
                                if (pos.company.Company_wed == "Open")
                                    workingEmployees = employeeList.FindAll(delegate (Employee x) { return x.Employee_work_wed == "Work"; });
                                break;
                            case DayOfWeek.Thursday:
                                if (pos.company.Company_thu == "Open")
                                    workingEmployees = employeeList.FindAll(delegate (Employee x) { return x.Employee_work_thu == "Work"; });
                                break;
                            case DayOfWeek.Friday:
                                if (pos.company.Company_fri == "Open")
                                    workingEmployees = employeeList.FindAll(delegate (Employee x) { return x.Employee_work_fri == "Work"; });
                                break;
                            case DayOfWeek.Saturday:
                                if (pos.company.Company_sat == "Open")
                                    workingEmployees = employeeList.FindAll(delegate (Employee x) { return x.Employee_work_sat == "Work"; });
                                break;
                            case DayOfWeek.Sunday:
                                if (pos.company.Company_sun == "Open")
                                    workingEmployees = employeeList.FindAll(delegate (Employee x) { return x.Employee_work_sun == "Work"; });
                                break;
                        }

                        foreach (Employee employee in workingEmployees)
                        {

                            TextBlock textEmployee = new TextBlock();
                            textEmployee.VerticalAlignment = VerticalAlignment.Center;
                            textEmployee.HorizontalAlignment = HorizontalAlignment.Center;
                            textEmployee.FontSize = 13;

                            if (currentViewType == Global.eViewType.Day)  // 보이지 않는 TimeslotPanel, appointment 버튼 등록을 위해 실제 보이지 않게 처리하기위해 만들었음.
                            {
                                timeslotPanel.ShowGridLines = true;
                                timeslotPanel.Visibility = Visibility.Collapsed;
                                textEmployee.Text = employee.Employee_name;
                                textEmployee.TextWrapping = TextWrapping.Wrap;
                            }
                            
                            Border employeeLabel = new Border();
                            employeeLabel.Height = 40;
                            employeeLabel.Width = horizontal;
                            employeeLabel.Margin = new Thickness(0);
                            employeeLabel.Padding = new Thickness(0);
                            employeeLabel.BorderThickness = new Thickness(0, 0, 1, 1);
                            employeeLabel.BorderBrush = (Brush)bc.ConvertFrom(BorderColor);
                            employeeLabel.Child = textEmployee;
                            stkHorizontal.Children.Add(employeeLabel);                                  // 시간표 최상단 가로 Panel
                            
                            Grid grd = new Grid();
                            grd.Width = horizontal;
                            stkPanCalendarDay.Children.Add(grd);                                        // 세로 Grid
                            
                            // The height comes from the last layout pass of stkPanCalendarDay. The
                            // Tag format btn_first_last_id is what SetAppointmentTime splits on
                            // "_", taking index 3 as the id, so a name containing an underscore
                            // shifts the parts.
                            Button btn = new Button();             // 실제 여기에 appointment가 들어감, 버튼
                            btn.Height = Convert.ToDouble(stkPanCalendarDay.ActualHeight);
                            btn.Width = horizontal;
                            btn.Background = (Brush)bc.ConvertFrom(BackgroundColor);
                            btn.Focusable = false;
                            btn.Tag = "btn_" + employee.Employee_first_name + "_" + employee.Employee_last_name + "_" + employee.Employee_id.ToString();
                            if (FindResource("CalendarButton") is Style)
                            {
                                btn.Style = FindResource("CalendarButton") as Style;
                            }
                            // The preview handler records the press point first, then Click calls
                            // SetAppointmentTime, which uses that point to pick the hour.
                            btn.Click += new RoutedEventHandler(SetAppointmentTime);
                            btn.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(PreviewMouseLeftButtonDown);
                            
                            // 시간표에서 출근~퇴근시간 - 오픈 시간 ~ 클로즈 시간 = "지워질 시간표"의 height 구하기 위한 코드
                            TimeSpan workTimeStart = new TimeSpan();
                            TimeSpan workTimeEnd = new TimeSpan();

                            //출퇴근시간 및 요일별 오픈 종료 시간 구함.(workTimeStart, workTimeEnd)
                            WorkTime tmpWorkTime = new WorkTime();
                            // Takes the employee's hours for the weekday. When the start or end is
                            // the default DateTime, both spans stay zero. The company's entry for
                            // the weekday supplies open and close.
                            switch (currentDate.DayOfWeek)
                            {
                                case DayOfWeek.Monday:
                                    if (employee.Employee_work_mon_start != new DateTime() && employee.Employee_work_mon_end != new DateTime())
                                    {
                                        workTimeStart = new TimeSpan(employee.Employee_work_mon_start.Hour, employee.Employee_work_mon_start.Minute, employee.Employee_work_mon_start.Second);
                                        workTimeEnd = new TimeSpan(employee.Employee_work_mon_end.Hour, employee.Employee_work_mon_end.Minute, employee.Employee_work_mon_end.Second);
                                    }                                    
                                    tmpWorkTime = workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == DayOfWeek.Monday; });
                                    break;
                                case DayOfWeek.Tuesday:
                                    if (employee.Employee_work_tue_start != new DateTime() && employee.Employee_work_tue_end != new DateTime())
                                    {
                                        workTimeStart = new TimeSpan(employee.Employee_work_tue_start.Hour, employee.Employee_work_tue_start.Minute, employee.Employee_work_tue_start.Second);
                                        workTimeEnd = new TimeSpan(employee.Employee_work_tue_end.Hour, employee.Employee_work_tue_end.Minute, employee.Employee_work_tue_end.Second);
                                    }                                    
                                    tmpWorkTime = workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == DayOfWeek.Tuesday; });
                                    break;
                                case DayOfWeek.Wednesday:
                                    if (employee.Employee_work_wed_start != new DateTime() && employee.Employee_work_wed_end != new DateTime())
                                    {
                                        workTimeStart = new TimeSpan(employee.Employee_work_wed_start.Hour, employee.Employee_work_wed_start.Minute, employee.Employee_work_wed_start.Second);
                                        workTimeEnd = new TimeSpan(employee.Employee_work_wed_end.Hour, employee.Employee_work_wed_end.Minute, employee.Employee_work_wed_end.Second);
                                    }                                    
                                    tmpWorkTime = workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == DayOfWeek.Wednesday; });
                                    break;
                                case DayOfWeek.Thursday:
                                    if (employee.Employee_work_thu_start != new DateTime() && employee.Employee_work_thu_end != new DateTime())
                                    {
                                        workTimeStart = new TimeSpan(employee.Employee_work_thu_start.Hour, employee.Employee_work_thu_start.Minute, employee.Employee_work_thu_start.Second);
                                        workTimeEnd = new TimeSpan(employee.Employee_work_thu_end.Hour, employee.Employee_work_thu_end.Minute, employee.Employee_work_thu_end.Second);
                                    }                                    
                                    tmpWorkTime = workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == DayOfWeek.Thursday; });
                                    break;
                                case DayOfWeek.Friday:
                                    if (employee.Employee_work_fri_start != new DateTime() && employee.Employee_work_fri_end != new DateTime())
                                    {
                                        workTimeStart = new TimeSpan(employee.Employee_work_fri_start.Hour, employee.Employee_work_fri_start.Minute, employee.Employee_work_fri_start.Second);
                                        workTimeEnd = new TimeSpan(employee.Employee_work_fri_end.Hour, employee.Employee_work_fri_end.Minute, employee.Employee_work_fri_end.Second);
                                    }                                    
                                    tmpWorkTime = workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == DayOfWeek.Friday; });
                                    break;
                                case DayOfWeek.Saturday:
                                    if (employee.Employee_work_sat_start != new DateTime() && employee.Employee_work_sat_end != new DateTime())
                                    {
                                        workTimeStart = new TimeSpan(employee.Employee_work_sat_start.Hour, employee.Employee_work_sat_start.Minute, employee.Employee_work_sat_start.Second);
                                        workTimeEnd = new TimeSpan(employee.Employee_work_sat_end.Hour, employee.Employee_work_sat_end.Minute, employee.Employee_work_sat_end.Second);
                                    }                                    
                                    tmpWorkTime = workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == DayOfWeek.Saturday; });
                                    break;
                                case DayOfWeek.Sunday:
                                    if (employee.Employee_work_sun_start != new DateTime() && employee.Employee_work_sun_end != new DateTime())
                                    {
                                        workTimeStart = new TimeSpan(employee.Employee_work_sun_start.Hour, employee.Employee_work_sun_start.Minute, employee.Employee_work_sun_start.Second);
                                        workTimeEnd = new TimeSpan(employee.Employee_work_sun_end.Hour, employee.Employee_work_sun_end.Minute, employee.Employee_work_sun_end.Second);
                                    }                                    
                                    tmpWorkTime = workTimeList.Find(delegate (WorkTime x) { return x.DayOfWeek == DayOfWeek.Sunday; });
                                    break;
                            }
                            TimeSpan open = new TimeSpan(tmpWorkTime.OpenTime.Hour, 0, 0);
                            TimeSpan close = new TimeSpan(tmpWorkTime.CloseTime.Hour, tmpWorkTime.CloseTime.Minute, 0);

                            double heightOfMinute = heightPerHour / 60;
                            // The margins trim the button to the employee's hours. For example,
                            // open 9:00, work 10:30 to 17:00, close 18:00 and 60 px per hour give
                            // a top margin of 1*60 + 30*1 = 90 and a bottom margin of 60.
                            TimeSpan diffWorkAndOpen = workTimeStart.Subtract(open);
                            TimeSpan diffCloseAndWork = close.Subtract(workTimeEnd);

                            // 영업시간 표시: Hour 단위뿐 아니라 Minute 단위까지 시각화
                            double margin_top = diffWorkAndOpen.Hours * heightPerHour + diffWorkAndOpen.Minutes * heightOfMinute;
                            double margin_bottom = diffCloseAndWork.Hours * heightPerHour + diffCloseAndWork.Minutes * heightOfMinute;
                            btn.Margin = new Thickness(0, margin_top, 0, margin_bottom);
                            grd.Children.Add(btn);

                            // One panel per employee column, ranging over the current day and from
                            // opening to closing. Each appointment Border below carries StartTime
                            // and EndTime attached values for it.
                            TimeslotPanel empTimeslotPanel = new TimeslotPanel();
                            empTimeslotPanel.Name = "EmpTimeslotPanel" + employee.Employee_id; ;
                            empTimeslotPanel.ShowGridLines = false;
                            empTimeslotPanel.DateRange.Start = GetCurrentDay();
                            empTimeslotPanel.DateRange.End = GetCurrentDay().Add(TimeSpan.FromDays(1));
                            empTimeslotPanel.TimeRange.Start = open;
                            empTimeslotPanel.TimeRange.End = close;
                                                   


                            // Draws every appointment in the working list that belongs to this
                            // employee, whatever its date; the panel's DateRange covers only
                            // currentDate.
                            foreach (Appointment appointment in tmpAppointmentList)
                            {
                                if (employee.Employee_id != appointment.Appointment_employee_id) continue;

                                Border appointBorder = new Border();
                                appointBorder.Tag = "brd_" + employee.Employee_first_name + employee.Employee_last_name + employee.Employee_id.ToString();
                                
                                // A status other than these five leaves the Border with no
                                // background or border brush.
                                switch (appointment.Appointment_status)
                                {                                    
                                    case "Appointment":
                                        appointBorder.Background = (Brush)bc.ConvertFrom("#FF1afe6a");
                                        appointBorder.BorderBrush = (Brush)bc.ConvertFrom("Blue");
                                        break;
                                    case "Waiting":
                                        appointBorder.Background = (Brush)bc.ConvertFrom("#FFfd1dfd");
                                        appointBorder.BorderBrush = (Brush)bc.ConvertFrom("Cyan");
                                        break;
                                    case "Entry":
                                        appointBorder.Background = (Brush)bc.ConvertFrom("#FF00fcff");
                                        appointBorder.BorderBrush = (Brush)bc.ConvertFrom("Green");
                                        break;
                                    case "Done":
                                        appointBorder.Background = (Brush)bc.ConvertFrom("#FFff0000");
                                        appointBorder.BorderBrush = (Brush)bc.ConvertFrom("Black");
                                        break;
                                    case "Paid":
                                        appointBorder.Background = (Brush)bc.ConvertFrom("YELLOW");
                                        appointBorder.BorderBrush = (Brush)bc.ConvertFrom("Black");
                                        break;
                                    default: break;
                                }

                                //시간표를 만들기 위한 시/분 단위 처리
                                double startHours = (Convert.ToDouble(appointment.Appointment_startTime.Hour)) + (Convert.ToDouble(appointment.Appointment_startTime.Minute) * 1 / 60);
                                double endHours = (Convert.ToDouble(appointment.Appointment_endTime.Hour)) + (Convert.ToDouble(appointment.Appointment_endTime.Minute) * 1 / 60);
                                double durationHours = endHours - startHours;
                                double timeStartEnd_height = stkPanCalendarDay.ActualHeight * (durationHours / cntTimeslot);                               

                                appointBorder.BorderThickness = new Thickness(1);
                                appointBorder.Margin = new Thickness(1);
                                appointBorder.Width = horizontal - 2;
                                appointBorder.Height = timeStartEnd_height - 2;
                                appointBorder.SetValue(TimeslotPanel.StartTimeProperty, appointment.Appointment_startTime);
                                // An appointment running past closing gets its EndTime cut to the
                                // closing hour and minute on its own date. For example, 18:30 with
                                // a close of 18:00 becomes 18:00, so the Border stays inside the
                                // column.
                                if (close < new TimeSpan(appointment.Appointment_endTime.Hour, appointment.Appointment_endTime.Minute, 0))  // Time Table에 Appointment가 마트가 나가지 않도록 처리
                                {                                    
                                    appointBorder.SetValue(TimeslotPanel.EndTimeProperty, new DateTime(appointment.Appointment_endTime.Year, appointment.Appointment_endTime.Month, appointment.Appointment_endTime.Day, close.Hours, close.Minutes, 0));
                                }
                                else
                                {
                                    appointBorder.SetValue(TimeslotPanel.EndTimeProperty, appointment.Appointment_endTime);
                                }
                                appointBorder.MouseLeftButtonDown += new MouseButtonEventHandler(SelectAppointment_Click);

                                TextBlock textName = new TextBlock();
                                textName.Text = appointment.Appointment_customer_name;
                                textName.TextWrapping = TextWrapping.Wrap;
                                textName.FontWeight = FontWeights.Bold;
                                textName.FontSize = 12;
                                textName.Padding = new Thickness(2, 0, 0, 0);
                                textName.TextTrimming = TextTrimming.CharacterEllipsis;
                                textName.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                                textName.Height = textName.DesiredSize.Height;

                                TextBlock textService = new TextBlock();
                                textService.FontSize = 12;
                                textService.Margin = new Thickness(5, 0, 1, 1);
                                // When the booking's height is not more than the name's height
                                // minus 2, the service line gets zero height, so short bookings
                                // show only the customer name.
                                if (!(timeStartEnd_height > textName.DesiredSize.Height - 2))
                                {
                                    textService.Height = 0;
                                }
                                string serviceNames = "";
                                // Service names are joined with ", " and keep a trailing
                                // separator. Only detail lines whose Appointment_id matches this
                                // appointment are included.
                                foreach (AppointmentDetail appointDetail in appointment.AppointmentDetailList)
                                {
                                    if (appointDetail.Appointment_id == appointment.Appointment_id)
                                    {
                                        serviceNames = serviceNames + appointDetail.Service_name + ", ";
                                    }
                                }
                                textService.Text += serviceNames;
                                textService.TextWrapping = TextWrapping.WrapWithOverflow;
                                textService.TextTrimming = TextTrimming.CharacterEllipsis;
                                textService.Name = "empID_" + employee.Employee_id.ToString();
                                textService.Tag = appointment.Appointment_startTime;

                                StackPanel spForAppTimeEmp = new StackPanel();
                                spForAppTimeEmp.HorizontalAlignment = HorizontalAlignment.Left;
                                spForAppTimeEmp.Children.Add(textName);
                                spForAppTimeEmp.Children.Add(textService);

                                appointBorder.Child = spForAppTimeEmp;
                                empTimeslotPanel.Children.Add(appointBorder);  // timeslotPanel안에 appointBorder
                            }
                            // The panel is added after the button, so it sits above the button
                            // inside the same Grid cell.
                            grd.Children.Add(empTimeslotPanel);  // Grid안에 timeslotPanel
                        }
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                PutOnHeader();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : RenderOnBodyOfTimeItem", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SelectAppointment_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string buttonName = (e.Source as FrameworkElement).Name;
                if (String.IsNullOrEmpty(buttonName)) return;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SelectAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds timeslotPanel to grdTimeslotPanel. A WPF element can have only one parent, so
        /// adding it a second time throws; it is called once per load. The date range starts on the
        /// first day of the week and spans CntHorizontalCell days.
        /// </summary>
        private void setTimeslotPanel()
        {
            try
            {
                currentViewType = Global.eViewType.Day;

                timeslotPanel.DateRange.Start = GetFirstDayOfWeek();
                timeslotPanel.DateRange.End = GetFirstDayOfWeek().Add(TimeSpan.FromDays(this.CntHorizontalCell));
                grdTimeslotPanel.Children.Add(timeslotPanel);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : setTimeslotPanel", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds a red Border to the shared timeslotPanel for the given start and end, using the
        /// same attached properties as the appointment borders.
        /// </summary>
        private void addCalendarViewItems(DateTime startDateTime, DateTime endDateTime)
        {
            try
            {
                Border brd = new Border();
                brd.Background = Brushes.Red;
                brd.SetValue(TimeslotPanel.StartTimeProperty, startDateTime);
                brd.SetValue(TimeslotPanel.EndTimeProperty, endDateTime);
                timeslotPanel.Children.Add(brd);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : addCalendarViewItems", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the hours from opening to closing as a fraction, counting minutes. 9:00 to 18:30
        /// gives 9.5, and a close before the open gives a negative value.
        /// </summary>
        private double getTimeslotHours(DateTime openTime, DateTime closeTime)
        {
            double hours = 0;
            try
            {
                hours = (closeTime.Hour + (closeTime.Minute / 60d)) - (openTime.Hour + (openTime.Minute / 60d));
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getTimeslotHours", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return hours;
        }

        /// <summary>
        /// Counts whole hour rows, where a partial closing hour adds a row. 9:00 to 18:30 gives 10,
        /// and 9:00 to 18:00 gives 9.
        /// </summary>
        private int getTimeslotWholeHours(DateTime openTime, DateTime closeTime)
        {
            int cntTimeslot = 0;
            try
            {
                if (closeTime.Minute > 0)
                {
                    cntTimeslot = closeTime.Hour - openTime.Hour + 1;
                }
                else
                {
                    cntTimeslot = closeTime.Hour - openTime.Hour;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getTimeslotMinutes", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return cntTimeslot;
        }

        /// <summary>
        /// Returns midnight of CurrentDate; the per-employee panels take their DateRange from it.
        /// </summary>
        private DateTime GetCurrentDay()
        {
            return new DateTime(this.CurrentDate.Year, this.CurrentDate.Month, CurrentDate.Day);
        }

        /// <summary>
        /// Steps back to the culture's first day of the week. With Sunday first (0) and a Wednesday
        /// date (3), it goes back 3 days. With Monday first (1) and a Sunday date (0), the
        /// difference -1 becomes 6, so it goes back 6 days.
        /// </summary>
        private DateTime GetFirstDayOfWeek()
        {
            DateTime firstDay = new DateTime();
            try
            {
                int dayDiff = (int)this.CurrentDate.DayOfWeek - (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                if (dayDiff < 0) dayDiff = 7 + dayDiff;
                DateTime firstDayOfWeek = this.CurrentDate.AddDays(-dayDiff);
                firstDay = new DateTime(firstDayOfWeek.Year, firstDayOfWeek.Month, firstDayOfWeek.Day);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : GetFirstDayOfWeek", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return firstDay;
        }

        /// <summary>
        /// Called by the CurrentDate setter, so every date change redraws the header and the
        /// timetable.
        /// </summary>
        private void renderDate()
        {
            PutOnHeader();
            RenderOnBodyOfTimeItem();
        }

        // 다음 DAY로 변경 버튼
        public void OnExecutedNextDay()
        {
            // Goes through the CurrentDate setter, so each step redraws at once;
            // ExecuteNextPrevButton then draws once more.
            CurrentDate += TimeSpan.FromDays(1);
        }

        // 이전 DAY로 변경하는 버튼
        public void OnExecutedPrevDay()
        {
            CurrentDate += TimeSpan.FromDays(-1);
        }

        // 다음 주로 변경 버튼
        public void OnExecutedNextWeek()
        {
            // Also moves the shared timeslotPanel's range to the new week, spanning
            // CntHorizontalCell days.
            CurrentDate += TimeSpan.FromDays(7);
            setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
        }

        // 이전 주로 변경 버튼
        public void OnExecutedPrevWeek()
        {
            CurrentDate += TimeSpan.FromDays(-7);
            setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
        }

        /// <summary>
        /// Shows the month abbreviation, day, four-digit year and full weekday name of CurrentDate
        /// in the bar above the timetable.
        /// </summary>
        public void PutOnHeader()
        {
            this.txtBlkCurrentDay.Text = String.Format("{0:MMM dd, yyyy} ({1})", CurrentDate, CurrentDate.DayOfWeek);
        }

        /// <summary>
        /// Turns the last press Y into an hour row index. Rows are buttonHeight / cntTimeslot tall,
        /// so a 570 px button over 9.5 hours gives 60 px rows, and a press at Y 150 is row 2, two
        /// hours after opening. It overwrites heightPerHour on the way.
        /// </summary>
        private int selectHourSlot(double buttonHeight)
        {
            heightPerHour = Convert.ToDouble(buttonHeight / cntTimeslot);
            return (Int32)(posYInButton / heightPerHour);
        }

        /// <summary>
        /// A tunnelling preview event, so it runs before the button's Click. It stores the Y
        /// position for selectHourSlot.
        /// </summary>
        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                referencePoint = e.GetPosition(grdTimeslotPanel);
                posYInButton = referencePoint.Y;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PreviewMouseLeftButtonDown", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Starts a new appointment at the touched hour for the employee whose id is the fourth "_"
        /// part of the element's Name. Starts before the current hour are refused. After the dialog
        /// closes, the timetable is redrawn and a Border for the dialog's start and end is added to
        /// the shared panel.
        /// </summary>
        private void AddAppointment(object sender, RoutedEventArgs e) // appointment 추가
        {
            try
            {
                Appointment newApp = new Appointment();

                FrameworkElement fe = e.Source as FrameworkElement;
                newApp.Appointment_subject = "Subject  " + fe.Name + "  " + fe.Tag;

                double height = Convert.ToDouble(((Button)sender).Height);

                int hour_start = openTime.Hour + selectHourSlot(height);

                string[] str_param = { };
                str_param = fe.Name.Split('_');
                int employeeID = Convert.ToInt32(str_param[3]);
                
                string empFirstName = str_param[1];
                string empLastName = str_param[2];

                newApp.Appointment_startTime = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, hour_start, 0, 0);
                // Only the hour is compared. At 14:40 a start of 14:00 passes and 13:00 is
                // refused.
                if (newApp.Appointment_startTime < new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0))
                {
                    MyMessageBox.Show("Reservations cannot be made.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                AppointmentNewWindow appNewWindow = new AppointmentNewWindow();
                appNewWindow.pos = pos;
                appNewWindow.selectedEmployee = employeeList.Find(delegate (Employee x) { return x.Employee_id == employeeID; });
                appNewWindow.startTime = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, hour_start, 0, 0);
                appNewWindow.timePerHour = timePerHour;
                appNewWindow.openTime = openTime;
                appNewWindow.closeTime = closeTime;
                appNewWindow.BuildTimeComboBox(newApp.Appointment_startTime, newApp.Appointment_endTime);

                appNewWindow.ShowDialog();

                RenderOnBodyOfTimeItem();
                addCalendarViewItems(appNewWindow.ComposeStartTime(), appNewWindow.ComposeEndTime());

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AddAppointment", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the edited appointment to the tapped column and hour. The start is on the whole
        /// hour, the Duration box keeps the length, and the date comes from CurrentDate, so a tap
        /// after moving to another day also moves the date. For example, row 3 with an opening at 9
        /// and a duration of 1.5 gives 12:00 to 13:30. The employee is written only after the checks
        /// pass.
        /// </summary>
        private void SetAppointmentTime(object sender, RoutedEventArgs e)  // 시간표 페널에서 종업원 버튼 선택 시 이벤트 발생
        {
            try
            {
                FrameworkElement fe = e.Source as FrameworkElement;

                double height = Convert.ToDouble(((Button)sender).Height);
                int hour_start = openTime.Hour + selectHourSlot(height);

                string[] str_param = { };
                str_param = fe.Tag.ToString().Split('_');
                int employeeID = Convert.ToInt32(str_param[3]);
                string empFirstName = str_param[1];
                string empLastName = str_param[2];

                double during_h = Convert.ToDouble((((RadComboBoxItem)comBoxDuration.SelectedItem).Tag));

                // 선택지 선택한 Start시간과 After사 service 시간에 해당하는 End 시간 설정
                DateTime app_Start = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, hour_start, 0, 0);
                DateTime app_End = app_Start.AddHours(during_h);
                if (pos.posSystemConfig.time_per_hour == 12) app_End = app_End.AddMinutes(1);

                // Refuses an end past closing. With a close of 18:00, a 17:00 start with 1.5 hours
                // ends at 18:30 and is refused.
                if (new DateTime(app_End.Year, app_End.Month, app_End.Day, app_End.Hour, app_End.Minute, 0) > new DateTime(app_End.Year, app_End.Month, app_End.Day, closeTime.Hour, closeTime.Minute, 0))
                {
                    MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (new DateTime(app_End.Year, app_End.Month, app_End.Day, app_End.Hour, app_End.Minute, 0) <= new DateTime(app_Start.Year, app_Start.Month, app_Start.Day, app_Start.Hour, app_Start.Minute, 0))
                {
                    MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                // Compares to the start of the current hour. At 14:40, a tap on the 14:00 row is
                // allowed.
                if (app_Start < new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0))
                {
                    MyMessageBox.Show("Reservations cannot be made.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                selectedEmployee = employeeList.Find(delegate (Employee x) { return x.Employee_id == employeeID; });
                tmpSelectedAppointment.Appointment_employee_id = employeeID;
                tmpSelectedAppointment.Appointment_employee_name = selectedEmployee.Employee_name;
                startTime = app_Start;
                endTime = app_End;
                tmpSelectedAppointment.Appointment_startTime = startTime;
                tmpSelectedAppointment.Appointment_endTime = endTime;
                setEmployeeBox();  // employee 표시
                setAppintmentTime();  // appointment 시간 표시
                RenderOnBodyOfTimeItem();  // 시간표 초기화 후 다시 그리기              
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SetAppointmentTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the shared panel's DateRange with a new object instead of changing the existing
        /// one.
        /// </summary>
        private void setDateRangeOfTimeslotPanel(DateTime startDate, DateTime endDate)
        {
            try
            {
                timeslotPanel.DateRange = new DateRange() { Start = startDate, End = endDate };
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : setDateRangeOfTimeslotPanel", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Gives the passed panel a range of exactly one day starting at theDate.
        /// </summary>
        private void setDateOfTimeslotPanel(TimeslotPanel empTimeslotPanel, DateTime theDate)
        {
            try
            {
                empTimeslotPanel.DateRange = new DateRange() { Start = theDate, End = theDate.AddDays(1) };
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : setDateOfTimeslotPanel", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // DAY, WEEK 버튼 핸들러로 사용하기 위해 만들어졌으나 쓰지 않음.
        private void ExecuteDayWeekButton(object sender, RoutedEventArgs e)
        {
            try
            {
                FrameworkElement fe = e.Source as FrameworkElement;

                switch (fe.Name)
                {
                    case "btnDay":
                        currentViewType = Global.eViewType.Day;
                        break;
                    case "btnWeek":
                        currentViewType = Global.eViewType.Week;
                        break;
                }
                // Day spans one day from the week's first day; Week spans CntHorizontalCell days.
                if (currentViewType == Global.eViewType.Day)
                {
                    setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().AddDays(1));
                }
                else
                {
                    setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
                }

                PutOnHeader();
                RenderOnBodyOfTimeItem();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExecuteDayWeekButton", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Both RepeatButtons share this handler, so holding one repeats the step. The date moves
        /// through the CurrentDate setter. The header, the timetable and LblToday are then
        /// refreshed; setDateBox is needed because the setter does not touch LblToday.
        /// </summary>
        private void ExecuteNextPrevButton(object sender, RoutedEventArgs e)
        {
            try
            {
                FrameworkElement fe = e.Source as FrameworkElement;
                switch (fe.Name)
                {
                    case "btnPrev":
                        if (currentViewType == Global.eViewType.Week)
                        {
                            OnExecutedPrevWeek();
                        }
                        else if (currentViewType == Global.eViewType.Day)
                        {
                            OnExecutedPrevDay();
                        }
                        SkipHolidayInStore("btnPrev");
                        break;
                    case "btnNext":
                        if (currentViewType == Global.eViewType.Week)
                        {
                            OnExecutedNextWeek();
                        }
                        else if (currentViewType == Global.eViewType.Day)
                        {
                            OnExecutedNextDay();
                        }
                        SkipHolidayInStore("btnNext");
                        break;
                }
                PutOnHeader();
                RenderOnBodyOfTimeItem();
                setDateBox();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExecuteNextPrevButton", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            e.Handled = true;
        }

        private void SkipHolidayInStore(string buttonName)
        {
        }

        private void calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Steps left by the viewer width measured after the first render and stops at 0.
        /// </summary>
        private void btnLeftTimeslot_Click(object sender, RoutedEventArgs e) //Timeslot panel left Scroll button
        {
            try
            {
                currentHorizontal -= TimeslotScrollHorizontalOffset;

                if (currentHorizontal < 0)
                {
                    currentHorizontal = 0;
                }
                scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnLeftTimeslot_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Steps right and stops at ScrollableWidth, so the tracked offset stays in range.
        /// </summary>
        private void btnRightTimeslot_Click(object sender, RoutedEventArgs e) //Timeslot panel right Scroll button
        {
            try
            {
                currentHorizontal += TimeslotScrollHorizontalOffset;
                if (currentHorizontal > scViewerEmployeeTimeSlot.ScrollableWidth)
                {
                    currentHorizontal = scViewerEmployeeTimeSlot.ScrollableWidth;
                }
                scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnRightTimeslot_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Jumps to the left end and resets the tracked offset to match, so the next step starts
        /// from 0.
        /// </summary>
        private void btnPrevTimeslot_Click(object sender, RoutedEventArgs e) //Timeslot panel scroll to left end
        {
            try
            {
                scViewerEmployeeTimeSlot.ScrollToLeftEnd();
                currentHorizontal = 0;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnPrevTimeslot_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Jumps to the right end and sets the tracked offset to ScrollableWidth, so a later left
        /// step starts from there.
        /// </summary>
        private void btnNextTimeslot_Click(object sender, RoutedEventArgs e) //Timeslot panel scroll to right end
        {
            try
            {
                scViewerEmployeeTimeSlot.ScrollToRightEnd();
                currentHorizontal = scViewerEmployeeTimeSlot.ScrollableWidth;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnNextTimeslot_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void lstBoxWaitingList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the information window for the double-clicked appointment, owned by this window.
        /// It passes the service names one per line, keeping only detail lines whose id matches the
        /// appointment.
        /// </summary>
        private void listViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Appointment apt = (Appointment)((ListViewItem)sender).Content;

                AppointmentInformationWindow appointInfoWin = new AppointmentInformationWindow();
                appointInfoWin.Owner = this;
                appointInfoWin.pos = pos;
                appointInfoWin.selectedAppointment = apt;

                string serviceNames = "";
                foreach (AppointmentDetail appointDetail in apt.AppointmentDetailList)
                {
                    if (appointDetail.Appointment_id == apt.Appointment_id)
                    {
                        serviceNames = serviceNames + appointDetail.Service_name + "\r\n";
                    }
                }
                appointInfoWin.servicesName = serviceNames;
                appointInfoWin.appointmentDetailList = apt.AppointmentDetailList;

                appointInfoWin.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : listViewItem_MouseDoubleClick", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnWaitingListUp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnWaitingListDown_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSales_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Jumps to today through the setter, which redraws, then updates LblToday. startTime and
        /// endTime keep their own date.
        /// </summary>
        private void btnGoToday_Click(object sender, RoutedEventArgs e)
        {
            CurrentDate = DateTime.Now;
            setDateBox();
        }

        /// <summary>
        /// Both panels sit in the same grid cell, so exactly one is visible at a time. The button
        /// colour and label change with status.
        /// </summary>
        private void btnSwitch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (status == 0)
                {
                    grdServicePanelBox.Visibility = Visibility.Visible;
                    grdTimeslotPanelBox.Visibility = Visibility.Collapsed;
                    status = 1;
                    lblSwitch.Content = sSWITCH_TIME;
                    btnSwitch.Background = Brushes.DodgerBlue;
                }
                else
                {
                    grdServicePanelBox.Visibility = Visibility.Collapsed;
                    grdTimeslotPanelBox.Visibility = Visibility.Visible;
                    status = 0;
                    lblSwitch.Content = sSWITCH_SERVICE;
                    btnSwitch.Background = Brushes.LightPink;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSwitch_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
