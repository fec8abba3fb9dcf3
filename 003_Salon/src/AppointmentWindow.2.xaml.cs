/*
 * Draws a daily appointment board. A vertical ledger shows the store's hours, each employee
 * working that day gets a column, and each appointment is a colored button placed through
 * TimeslotPanel start and end attached values. Window_Loaded takes its lists from the shared pos
 * object, reloading appointments from the database when Global.ReloadAppointment is "True". It
 * then fills workTimeList through SetWorkTime and only after that calls SetTimeslotPanel and
 * RenderOnBodyOfTimeItem, because rendering reads the open and close times from workTimeList.
 * Assigning CurrentDate re-renders the whole board, so the day and week navigation, the calendar
 * control and the today button all work through that setter. Clicking an empty column opens
 * AppointmentNewWindow for the hour under the last mouse press, and clicking an appointment opens
 * AppointmentInformationWindow. Today's "Waiting" appointments are gathered again into a sorted
 * side list on every day-view render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Globalization;
using SalonDB;
using Calendar = System.Globalization.Calendar;
using Telerik.Windows.Controls;
using WpfScreenHelper;
using Microsoft.Win32;
namespace Salon
{
    /// <summary>
    /// AppointmentWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointmentWindow : Window
    {
        /// <summary>
        /// Shared object that supplies configuration, company hours and the employee, customer,
        /// service and appointment lists. It must be assigned before the window loads, because
        /// Window_Loaded and initGlobalValue read it straight away.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Holds every loaded appointment regardless of date. SelectAppointment_Click searches it
        /// by employee id and exact start time to find the clicked appointment.
        /// </summary>
        private List<Appointment> appointmentList;
        private List<Employee> employeeList;
        private List<Customer> customerList;
        private List<Service> serviceList;
        /// <summary>
        /// Rebuilt at the start of every render and bound to lstBoxWaitingList as its ItemsSource.
        /// </summary>
        private List<Appointment> waitingList = new List<Appointment>();
        private List<Holiday> holidayList;
        /// <summary>
        /// Holds seven entries, Monday through Sunday, written by SetWorkTime. Lookups elsewhere
        /// use Find by DayOfWeek and rely on every weekday being present.
        /// </summary>
        private List<WorkTime> workTimeList = new List<WorkTime>();
        /// <summary>
        /// When a customer was passed to the constructor, AddAppointment opens the new-appointment
        /// dialog with it, and this takes precedence over callPhoneNumber.
        /// </summary>
        private Customer callCustomer = null;
        /// <summary>
        /// Used by AddAppointment only when callCustomer is null and this string is not empty.
        /// </summary>
        private string callPhoneNumber = null;
        /// <summary>
        /// Opening time for the weekday of currentDate, set by initGlobalValue. It sits on the date
        /// 1/1/0001, so only its hour is used, and its minutes are always zero because SetWorkTime
        /// drops them.
        /// </summary>
        private DateTime openTime;
        /// <summary>
        /// Closing time for the weekday of currentDate, keeping hours, minutes and seconds on the
        /// date 1/1/0001.
        /// </summary>
        private DateTime closeTime;
        /// <summary>
        /// Selects the DAY or WEEK branch in RenderOnBodyOfTimeItem and decides what
        /// CntHorizontalCell counts. SetTimeslotPanel sets it to DAY before the first render.
        /// </summary>
        private Global.eViewType currentViewType;

        // HORIZONTAL CELL COUNT INFO.
        private double cntTimeslot;
        /// <summary>
        /// Backing field that the CntHorizontalCell getter overwrites on every read in DAY or WEEK
        /// view.
        /// </summary>
        private int cntHorizontalCell;
        /// <summary>
        /// Taken from configuration and handed to AppointmentNewWindow for its time combo box.
        /// </summary>
        private int timePerHour;
        /// <summary>
        /// Taken from the employees_of_appointment setting. In day view no column is narrower than
        /// the board width divided by this number.
        /// </summary>
        private int MaxHorizontalCell;
        /// <summary>
        /// In day view no column is wider than half the board width.
        /// </summary>
        private int MinHorizontalCell = 2;

        // VERTICAL TIMESLOT COUNT INFO.
        private double heightPerHour;
        private double heightPerMinute;

        // for MouseML_Down event
        private Point referencePoint;
        /// <summary>
        /// Y position of the last left mouse press, relative to grdTimeslotPanel.
        /// PreviewMouseLeftButtonDown writes it and selectHourSlot turns it into an hour index.
        /// </summary>
        private double posY;

        // for scroll button event
        private double ScrollHorizontalOffset;
        /// <summary>
        /// Scroll offset tracked by the arrow buttons and clamped to the range from 0 to
        /// ScrollableWidth.
        /// </summary>
        private double currentHorizontal = 0;

        // Default Color
        private string ForegroundColor = "#FF9493CF";
        private string BorderColor = "#FF6593CF";

        /// <summary>
        /// Opens full screen with no caller context, so a new appointment starts with an empty
        /// customer.
        /// </summary>
        public AppointmentWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Opens with a known customer, which AddAppointment later passes on to
        /// AppointmentNewWindow.
        /// </summary>
        public AppointmentWindow(Customer customer)
        {
            InitializeComponent();
            Util.FullScreen(this);
            callCustomer = customer;
        }

        /// <summary>
        /// Opens with only a phone number, which AddAppointment passes on when no customer was
        /// given.
        /// </summary>
        public AppointmentWindow(string phoneNum)
        {
            InitializeComponent();
            Util.FullScreen(this);
            callPhoneNumber = phoneNum;
        }

        /// <summary>
        /// Window-level panel that SetTimeslotPanel attaches to grdTimeslotPanel and
        /// addCalendarViewItems fills. Day view hides it, and each employee column builds its own
        /// local panel of the same type.
        /// </summary>
        private TimeslotPanel timeslotPanel = new TimeslotPanel();

        /// <summary>
        /// Number of columns to lay out. The getter recomputes it on every read: in DAY view it is
        /// the count of all employees, not only those working that day, and in WEEK view it is the
        /// count of open weekdays. In any other view it returns the last stored value.
        /// </summary>
        public int CntHorizontalCell
        {
            get
            {
                // when employee
                if (currentViewType == Global.eViewType.DAY)
                {
                    cntHorizontalCell = this.employeeList.Count;
                }

                // when worktime
                else if (currentViewType == Global.eViewType.WEEK)
                {
                    // Example: with Monday to Friday "Open" and the weekend closed, this gives 5.
                    cntHorizontalCell = this.workTimeList.FindAll(x => x.OpenOrClose == true).Count;
                }

                return this.cntHorizontalCell;
            }
            set
            {
                this.cntHorizontalCell = value;
            }
        }

        /// <summary>
        /// Recomputes the open and close times and the pixel scale for the weekday of currentDate.
        /// It needs SetWorkTime to have run, or Find returns null and reading OpenTime throws. It
        /// also needs grdTimeslotPanel to be laid out, since heightPerHour comes from its
        /// ActualHeight.
        /// </summary>
        private void initGlobalValue()
        {
            this.openTime = this.workTimeList.Find(x => x.DayOfWeek == currentDate.DayOfWeek).OpenTime;
            this.closeTime = this.workTimeList.Find(x => x.DayOfWeek == currentDate.DayOfWeek).CloseTime;
            // Hours open as a decimal. Example: 9:00 to 18:30 gives 9.5.
            this.cntTimeslot = getTimeslotHours(this.openTime, this.closeTime);

            this.MaxHorizontalCell = pos.posSystemConfig.employees_of_appointment;
            this.timePerHour = pos.posSystemConfig.time_per_hour;
            // Pixels per hour. Example: a 950-pixel grid with cntTimeslot 9.5 gives 100.
            this.heightPerHour = Convert.ToDouble(this.grdTimeslotPanel.ActualHeight / cntTimeslot);
            this.heightPerMinute = this.heightPerHour / 60.0f;
        }

        // company info 에서 work time 가져오기
        private bool SetWorkTime()
        {
            bool check = false;
            try
            {
                this.workTimeList.Clear();
                // OpenTime keeps only the hour, so a 9:30 opening is stored as 9:00, while
                // CloseTime keeps minutes and seconds. A day counts as open only when its flag is
                // exactly "Open".
                this.workTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Monday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_mon_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_mon_close.Hour, pos.company.Company_mon_close.Minute, pos.company.Company_mon_close.Second), OpenOrClose = pos.company.Company_mon == "Open" ? true : false });
                this.workTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Tuesday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_tue_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_tue_close.Hour, pos.company.Company_tue_close.Minute, pos.company.Company_tue_close.Second), OpenOrClose = pos.company.Company_tue == "Open" ? true : false });
                this.workTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Wednesday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_wed_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_wed_close.Hour, pos.company.Company_wed_close.Minute, pos.company.Company_wed_close.Second), OpenOrClose = pos.company.Company_wed == "Open" ? true : false });
                this.workTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Thursday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_thu_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_thu_close.Hour, pos.company.Company_thu_close.Minute, pos.company.Company_thu_close.Second), OpenOrClose = pos.company.Company_thu == "Open" ? true : false });
                this.workTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Friday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_fri_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_fri_close.Hour, pos.company.Company_fri_close.Minute, pos.company.Company_fri_close.Second), OpenOrClose = pos.company.Company_fri == "Open" ? true : false });
                this.workTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Saturday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_sat_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_sat_close.Hour, pos.company.Company_sat_close.Minute, pos.company.Company_sat_close.Second), OpenOrClose = pos.company.Company_sat == "Open" ? true : false });
                this.workTimeList.Add(new WorkTime { DayOfWeek = DayOfWeek.Sunday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_sun_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_sun_close.Hour, pos.company.Company_sun_close.Minute, pos.company.Company_sun_close.Second), OpenOrClose = pos.company.Company_sun == "Open" ? true : false });
                // Reached only after all seven entries have been added, so a true result
                // guarantees a full week for the Find lookups.
                check = true;
            } catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : SetWorkTime", MessageBoxButton.OK, MessageBoxImage.Warning);
                check = false;
            }
            return check;
        }

        //===================================================================
        //                              EVENT
        //===================================================================

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try {
                // Color of Rectangle
                BrushConverter bc = new BrushConverter();
                // These legend fills are the same values RenderOnBodyOfTimeItem assigns to the
                // Appointment, Waiting, Entry, Done and Paid statuses, so the two places must be
                // changed together.
                rectAppointment.Fill = (System.Windows.Media.Brush)bc.ConvertFrom("#FF1afe6a");
                rectWaiting.Fill = (System.Windows.Media.Brush)bc.ConvertFrom("#FFfd1dfd");
                rectEntry.Fill = (System.Windows.Media.Brush)bc.ConvertFrom("#FF00fcff");
                rectDone.Fill = (System.Windows.Media.Brush)bc.ConvertFrom("#FFff0000");
                rectPaid.Fill = (System.Windows.Media.Brush)bc.ConvertFrom("YELLOW");

                serviceList = pos.serviceList;
                this.employeeList = pos.employeeList;
                customerList = pos.customerList;

                // The string "True" forces a fresh database load. Any other value reuses the list
                // already held by pos.
                if (Global.ReloadAppointment == "True")
                {
                    Appointment appointmentDB = new Appointment();
                    appointmentList = new List<Appointment>();
                    // Midnight today plus the configured number of days. Example: with
                    // day_of_appointment 30, appointments are loaded up to midnight 30 days from
                    // today.
                    DateTime untilDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0) + TimeSpan.FromDays(PosSystemConfig.day_of_appointment);
                    appointmentList = appointmentDB.GetAppointmentInfo(untilDate);
                    // Storing the fresh list back on pos lets later windows reuse it without
                    // loading it again.
                    pos.appointmentList = appointmentList;
                }
                else
                {
                    appointmentList = pos.appointmentList;
                }

                // A failure stops loading before any rendering happens and before the clock timer
                // starts.
                if (!SetWorkTime())
                {
                    MyMessageBox.Show("Not load work time", "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Set time slots for employees
                SetTimeslotPanel();

                // body panel에 timeitem(appointment 객체)을 배치하는 함수
                RenderOnBodyOfTimeItem();

                // ScrollViewer의 horizontal 이동 한칸의 길이 정보
                ScrollHorizontalOffset = scViewerEmployeeTimeSlot.ActualWidth;

                // The count panel is shown only when the business type is "Nail".
                if (Global.sBusinessType == "Nail")
                {
                    grdCount.Visibility = Visibility.Visible;
                }
                else
                {
                    grdCount.Visibility = Visibility.Collapsed;
                }

                // 현재 시간 렌더링
                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
                // Stopping the timer when the window closes keeps ticks from writing to a closed
                // window's label.
                this.Closed += (s, args) => dispatcherTimer.Stop();
                lbl_Current_Time.Content = System.DateTime.Now.ToString();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Runs once a second on the UI thread and refreshes the clock label.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // This should happen on specified interval.
            lbl_Current_Time.Content = DateTime.Now.ToString();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //========================================================================
        //                                FUNC
        //========================================================================
        public void RenderOnBodyOfTimeItem()
        {
            // Must run first, because every size and label below depends on the open time,
            // cntTimeslot and heightPerHour for the current weekday.
            initGlobalValue();

            waitingList.Clear();

            foreach (var app in appointmentList)
            {
                string strStatus = app.Appointment_status;
                // Only appointments in status "Waiting" whose start date is the real current date
                // are collected, whatever date the board is showing.
                if (strStatus == "Waiting")
                {
                    // 현재 시간
                    DateTime current_today = DateTime.Now;
                    DateTime today = new DateTime(current_today.Year, current_today.Month, current_today.Day, 0, 0, 0);

                    if (app.Appointment_startTime.Date == today)
                    {
                        waitingList.Add(app);
                    }
                }
            }

            // Horizontal Panel
            this.stkPanCalendarDay.Children.Clear();
            this.stkHorizontal.Children.Clear();

            BrushConverter bc = new BrushConverter();

            // 1. Vertical Panel with Timeslot
            try
            {
                this.stkPanCalendarLedger.Children.Clear();
                // Draws one row per hour from the opening hour up to openTime.Hour + cntTimeslot.
                // Example: opening 9 with cntTimeslot 9.5 runs i from 9 to 18, so ten rows, the
                // last labelled with the closing hour.
                for (int i = openTime.Hour; i <= openTime.Hour + cntTimeslot; ++i)
                {
                    // Text of Timeslot - hour
                    TextBlock tb = new TextBlock();
                    tb.Foreground = (System.Windows.Media.Brush)bc.ConvertFrom(ForegroundColor);
                    tb.HorizontalAlignment = HorizontalAlignment.Right;
                    tb.Margin = new Thickness(0, 0, 5, 0);
                    tb.FontSize = 12;
                    // Converts to a 12-hour label. Hour 13 shows "1:00" and hour 12 stays "12:00";
                    // the AM or PM text is added separately below.
                    if (i >= 13)
                    {
                        tb.Text = ((i - 12).ToString() + ":00");
                    }
                    else
                    {
                        tb.Text = (i.ToString() + ":00");
                    }

                    // Text of Timeslot - AM, PM
                    TextBlock tb2 = new TextBlock();
                    tb2.Foreground = (System.Windows.Media.Brush)bc.ConvertFrom(ForegroundColor);
                    tb2.HorizontalAlignment = HorizontalAlignment.Right;
                    tb2.Margin = new Thickness(0, 0, 5, 0);
                    tb2.FontSize = 12;

                    // Noon and later show PM, and earlier hours show AM.
                    if (i >= 12)
                    {
                        tb2.Text = "PM";
                    }
                    else
                    {
                        tb2.Text = "AM";
                    }

                    // StackPanel
                    StackPanel sPanel = new StackPanel();
                    sPanel.VerticalAlignment = VerticalAlignment.Top;
                    sPanel.HorizontalAlignment = HorizontalAlignment.Right;
                    sPanel.Orientation = Orientation.Vertical;
                    sPanel.Children.Add(tb);
                    sPanel.Children.Add(tb2);

                    // Timeslot
                    Border border = new Border();
                    border.BorderThickness = new Thickness(0, 0, 1, 1);
                    border.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom(BorderColor);
                    border.CornerRadius = new CornerRadius(0);
                    border.Margin = new Thickness(0);
                    // Each row is exactly one hour tall, so the labels line up with the pixel
                    // scale used for the appointments.
                    border.Height = heightPerHour;
                    border.Child = sPanel;

                    stkPanCalendarLedger.Children.Add(border);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // 2. Horizontal Panel
            double widthPerEmployeeTimeslot = Convert.ToDouble(CalendarDay.ActualWidth / CntHorizontalCell);
            // If a number of employees is so small, bound items size.
            if (currentViewType == Global.eViewType.DAY)
            {
                // Example with an 1200-pixel board, Max 6 and Min 2: ten employees give 120, which
                // is raised to 200 so the columns overflow and scroll. One employee gives 1200,
                // which is reduced to 600.
                if (widthPerEmployeeTimeslot < Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell))
                {
                    widthPerEmployeeTimeslot = Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell);
                }
                else if (widthPerEmployeeTimeslot > (Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell)))
                {
                    widthPerEmployeeTimeslot = Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell);
                }
            }

            // Fill of each column's background button.
            string strBackgroundColor = "#FFffffff";

            // Employees
            // 2-1. Make the bgPanel & employee label.
            if (currentViewType == Global.eViewType.DAY)
            {
                try
                {
                    stkTimeslotPanel.Visibility = Visibility.Visible;
                    List<Employee> workingEmployeelist = new List<Employee>();
                    // A column is created only for employees whose flag for this weekday is
                    // "Work", and only when the company is open that day. On a closed day the list
                    // stays empty and no columns are drawn.
                    switch (CurrentDate.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            if (pos.company.Company_mon == "Open") { workingEmployeelist = employeeList.FindAll(x => x.Employee_work_mon == "Work"); }
                            break;
                        case DayOfWeek.Tuesday:
                            if (pos.company.Company_tue == "Open") { workingEmployeelist = employeeList.FindAll(x => x.Employee_work_tue == "Work"); }
                            break;
                        case DayOfWeek.Wednesday:
                            if (pos.company.Company_wed == "Open") { workingEmployeelist = employeeList.FindAll(x => x.Employee_work_wed == "Work"); }
                            break;
                        case DayOfWeek.Thursday:
                            if (pos.company.Company_thu == "Open") { workingEmployeelist = employeeList.FindAll(x => x.Employee_work_thu == "Work"); }
                            break;
                        case DayOfWeek.Friday:
                            if (pos.company.Company_fri == "Open") { workingEmployeelist = employeeList.FindAll(x => x.Employee_work_fri == "Work"); }
                            break;
                        case DayOfWeek.Saturday:
                            if (pos.company.Company_sat == "Open") { workingEmployeelist = employeeList.FindAll(x => x.Employee_work_sat == "Work"); }
                            break;
                        case DayOfWeek.Sunday:
                            if (pos.company.Company_sun == "Open") { workingEmployeelist = employeeList.FindAll(x => x.Employee_work_sun == "Work"); }
                            break;
                    }
                    // For each working employee, adds a header cell, a background button inset to
                    // the shift, and a panel holding that employee's appointments.
                    foreach (var employee in workingEmployeelist)
                    {
                        TextBlock tbContent = new TextBlock();
                        tbContent.VerticalAlignment = VerticalAlignment.Center;
                        tbContent.HorizontalAlignment = HorizontalAlignment.Center;
                        tbContent.FontSize = 13;

                        if (currentViewType == Global.eViewType.DAY)
                        {

                            // This hides the window-level panel, not the per-employee panels
                            // created further down.
                            this.timeslotPanel.ShowGridLines = true;
                            this.timeslotPanel.Visibility = Visibility.Hidden;
                            tbContent.Text = employee.Employee_name;
                            tbContent.TextWrapping = TextWrapping.Wrap;
                        }

                        // EMPLOYEE TIMESLOT LABEL
                        Border horizontalBorder = new Border();
                        // Fixed 40-pixel header whose width matches the column below it, so
                        // headers and columns stay aligned.
                        horizontalBorder.Height = 40;
                        horizontalBorder.Width = widthPerEmployeeTimeslot;
                        horizontalBorder.Margin = new Thickness(0);
                        horizontalBorder.Padding = new Thickness(0);
                        horizontalBorder.BorderThickness = new Thickness(0, 0, 1, 1);
                        horizontalBorder.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom(BorderColor);
                        horizontalBorder.Child = tbContent;
                        stkHorizontal.Children.Add(horizontalBorder);

                        // COLUMN in EMPLOYEE TIMESLOT
                        Grid myGrid = new Grid();
                        myGrid.Width = widthPerEmployeeTimeslot;
                        this.stkPanCalendarDay.Children.Add(myGrid);
                        Button btn = new Button();
                        // The button takes the laid-out height of the day panel, which is the same
                        // height the appointment sizes are scaled against.
                        btn.Height = Convert.ToDouble(this.stkPanCalendarDay.ActualHeight);
                        btn.Width = widthPerEmployeeTimeslot;
                        btn.Background = (System.Windows.Media.Brush)bc.ConvertFrom(strBackgroundColor);
                        btn.Focusable = false;
                        // AddAppointment splits this on '_' and reads the first name, last name
                        // and id at indexes 1, 2 and 3, so this part order must be kept.
                        btn.Tag = "btn_" + employee.Employee_first_name + "_" + employee.Employee_last_name + "_" + employee.Employee_id;

                        // Both shift times stay at zero when the employee has no start or end set
                        // for this weekday.
                        TimeSpan firstTime = new TimeSpan();
                        TimeSpan endTime = new TimeSpan();
                        TimeSpan workTimeStart = new TimeSpan();
                        TimeSpan workTimeEnd = new TimeSpan();
                        WorkTime worktime = new WorkTime();
                        switch (currentDate.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                // A shift is read only when both its start and end differ from
                                // default(DateTime). Seconds are carried over into the TimeSpan.
                                if (employee.Employee_work_mon_start != default(DateTime) && employee.Employee_work_mon_end != default(DateTime))
                                {
                                    firstTime = new TimeSpan(employee.Employee_work_mon_start.Hour, employee.Employee_work_mon_start.Minute, employee.Employee_work_mon_start.Second);
                                    endTime = new TimeSpan(employee.Employee_work_mon_end.Hour, employee.Employee_work_mon_end.Minute, employee.Employee_work_mon_end.Second);
                                }
                                endTime.Subtract(firstTime);
                                worktime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Monday);
                                break;
                            case DayOfWeek.Tuesday:
                                if (employee.Employee_work_tue_start != default(DateTime) && employee.Employee_work_tue_end != default(DateTime))
                                {
                                    firstTime = new TimeSpan(employee.Employee_work_tue_start.Hour, employee.Employee_work_tue_start.Minute, employee.Employee_work_tue_start.Second);
                                    endTime = new TimeSpan(employee.Employee_work_tue_end.Hour, employee.Employee_work_tue_end.Minute, employee.Employee_work_tue_end.Second);
                                }
                                endTime.Subtract(firstTime);
                                worktime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Tuesday);
                                break;
                            case DayOfWeek.Wednesday:
                                if (employee.Employee_work_wed_start != default(DateTime) && employee.Employee_work_wed_end != default(DateTime))
                                {
                                    firstTime = new TimeSpan(employee.Employee_work_wed_start.Hour, employee.Employee_work_wed_start.Minute, employee.Employee_work_wed_start.Second);
                                    endTime = new TimeSpan(employee.Employee_work_wed_end.Hour, employee.Employee_work_wed_end.Minute, employee.Employee_work_wed_end.Second);
                                }
                                endTime.Subtract(firstTime);
                                worktime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Wednesday);
                                break;
                            case DayOfWeek.Thursday:
                                if (employee.Employee_work_thu_start != default(DateTime) && employee.Employee_work_thu_end != default(DateTime))
                                {
                                    firstTime = new TimeSpan(employee.Employee_work_thu_start.Hour, employee.Employee_work_thu_start.Minute, employee.Employee_work_thu_start.Second);
                                    endTime = new TimeSpan(employee.Employee_work_thu_end.Hour, employee.Employee_work_thu_end.Minute, employee.Employee_work_thu_end.Second);
                                }
                                endTime.Subtract(firstTime);
                                worktime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Thursday);
                                break;
                            case DayOfWeek.Friday:
                                if (employee.Employee_work_fri_start != default(DateTime) && employee.Employee_work_fri_end != default(DateTime))
                                {
                                    firstTime = new TimeSpan(employee.Employee_work_fri_start.Hour, employee.Employee_work_fri_start.Minute, employee.Employee_work_fri_start.Second);
                                    endTime = new TimeSpan(employee.Employee_work_fri_end.Hour, employee.Employee_work_fri_end.Minute, employee.Employee_work_fri_end.Second);
                                }
                                endTime.Subtract(firstTime);
                                worktime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Friday);
                                break;
                            case DayOfWeek.Saturday:
                                if (employee.Employee_work_sat_start != default(DateTime) && employee.Employee_work_sat_end != default(DateTime))
                                {
                                    firstTime = new TimeSpan(employee.Employee_work_sat_start.Hour, employee.Employee_work_sat_start.Minute, employee.Employee_work_sat_start.Second);
                                    endTime = new TimeSpan(employee.Employee_work_sat_end.Hour, employee.Employee_work_sat_end.Minute, employee.Employee_work_sat_end.Second);
                                }
                                endTime.Subtract(firstTime);
                                worktime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Saturday);
                                break;
                            case DayOfWeek.Sunday:
                                if (employee.Employee_work_sun_start != default(DateTime) && employee.Employee_work_sun_end != default(DateTime))
                                {
                                    firstTime = new TimeSpan(employee.Employee_work_sun_start.Hour, employee.Employee_work_sun_start.Minute, employee.Employee_work_sun_start.Second);
                                    endTime = new TimeSpan(employee.Employee_work_sun_end.Hour, employee.Employee_work_sun_end.Minute, employee.Employee_work_sun_end.Second);
                                }
                                endTime.Subtract(firstTime);
                                worktime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Sunday);
                                break;
                        }
                        // The store's opening for the day, hour only, and its closing with
                        // minutes. These bound the column and the per-employee panel.
                        workTimeStart = new TimeSpan(worktime.OpenTime.Hour, 0, 0);
                        workTimeEnd = new TimeSpan(worktime.CloseTime.Hour, worktime.CloseTime.Minute, 0);
                        double finalHeightPerHourWithMinute = heightPerHour / 60;
                        TimeSpan startDiff = firstTime - workTimeStart;
                        TimeSpan endDiff = workTimeEnd - endTime;
                        // The top margin is the gap between the store opening and the shift start,
                        // and the bottom margin is the gap between the shift end and the store
                        // closing. Example at 100 pixels per hour: opening 9:00, closing 18:00 and
                        // a 10:30 to 17:00 shift give a top margin of 150 and a bottom margin of
                        // 100.
                        double startPosition = startDiff.Hours * heightPerHour + startDiff.Minutes * finalHeightPerHourWithMinute;
                        double endPosition = endDiff.Hours * heightPerHour + endDiff.Minutes * finalHeightPerHourWithMinute;
                        btn.Margin = new Thickness(0, startPosition, 0, endPosition);
                        btn.Click += AddAppointment;
                        // The preview handler fires before Click, so posY already holds this press
                        // when AddAppointment runs.
                        btn.PreviewMouseLeftButtonDown += PreviewMouseLeftButtonDown;
                        // Applies the CalendarButton style when that resource is a Style.
                        if (this.FindResource("CalendarButton") is Style)
                        {
                            btn.Style = this.FindResource("CalendarButton") as Style;
                        }
                        myGrid.Children.Add(btn);

                        // TIMESLOT PANEL FOR EMPLOYEES
                        TimeslotPanel timeslotPanel = new TimeslotPanel();
                        // Naming the panel with the employee id gives each column's panel a
                        // distinct name.
                        timeslotPanel.Name = "EmpTimeslotPanel" + employee.Employee_id;
                        timeslotPanel.ShowGridLines = false;
                        timeslotPanel.DateRange.Start = GetCurrentDay();
                        timeslotPanel.DateRange.End = GetCurrentDay().Add(TimeSpan.FromDays(1));
                        timeslotPanel.TimeRange.Start = workTimeStart;
                        timeslotPanel.TimeRange.End = workTimeEnd;

                        // Insert appointments at the employee timeslot
                        foreach (Appointment appointment in appointmentList)
                        {
                            // Appointments are matched to the column by employee id alone, not by
                            // date.
                            if (employee.Employee_id == appointment.Appointment_employee_id)
                            {
                                try
                                {
                                    Button btnTimeitem = new Button();

                                    // Status picks the colors. Statuses not listed keep the
                                    // default button look.
                                    switch (appointment.Appointment_status)
                                    {
                                        case "Appointment":
                                            btnTimeitem.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FF1afe6a");
                                            btnTimeitem.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom("Blue");
                                            break;
                                        case "Waiting":
                                            btnTimeitem.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFfd1dfd");
                                            btnTimeitem.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom("Cyan");
                                            break;
                                        case "Entry":
                                            btnTimeitem.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FF00fcff");
                                            btnTimeitem.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom("Green");
                                            break;
                                        case "Done":
                                            btnTimeitem.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFff0000");
                                            btnTimeitem.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom("Black");
                                            break;
                                        case "Paid":
                                            btnTimeitem.Background = (System.Windows.Media.Brush)bc.ConvertFrom("YELLOW");
                                            btnTimeitem.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom("Black");
                                            break;
                                    }

                                    // time slot info
                                    double startTime = Convert.ToDouble(appointment.Appointment_startTime.Hour) + (Convert.ToDouble(appointment.Appointment_startTime.Minute) * 1.0F/ 60);
                                    // Length in decimal hours. Example: an end of 12:15 gives
                                    // 12.25 minus 10.75, which is 1.5.
                                    double duration = Convert.ToDouble(appointment.Appointment_endTime.Hour) + (Convert.ToDouble(appointment.Appointment_endTime.Minute) * 1.0F / 60) - startTime;

                                    // heightperhour
                                    double newHeightPerHour = ((Convert.ToDouble(this.stkPanCalendarDay.ActualHeight) * duration) / this.cntTimeslot);

                                    // content text for times,items
                                    btnTimeitem.HorizontalContentAlignment = HorizontalAlignment.Left;
                                    btnTimeitem.VerticalContentAlignment = VerticalAlignment.Top;
                                    btnTimeitem.BorderThickness = new Thickness(1);
                                    btnTimeitem.Margin = new Thickness(1, 1, 1, 1);
                                    btnTimeitem.Padding = new Thickness(0);
                                    // Two pixels are subtracted to allow for the one-pixel margin
                                    // on each side.
                                    btnTimeitem.Width = widthPerEmployeeTimeslot - 2;
                                    btnTimeitem.Height = newHeightPerHour - 2;
                                    // The start time attached here, the "empID_" name and the
                                    // start-time Tag are exactly what SelectAppointment_Click
                                    // parses back to locate the appointment.
                                    btnTimeitem.SetValue(TimeslotPanel.StartTimeProperty, appointment.Appointment_startTime);
                                    btnTimeitem.Name = "empID_" + employee.Employee_id.ToString();
                                    btnTimeitem.Tag = appointment.Appointment_startTime;
                                    // An appointment running past closing has its panel end pinned
                                    // to the closing time on its end date. Example: closing 18:00
                                    // and an end of 18:30 become 18:00, though the height above
                                    // still uses the full duration.
                                    if (workTimeEnd < new TimeSpan(appointment.Appointment_endTime.Hour, appointment.Appointment_endTime.Minute, 0))
                                    {
                                        btnTimeitem.SetValue(TimeslotPanel.EndTimeProperty, new DateTime(appointment.Appointment_endTime.Year, appointment.Appointment_endTime.Month, appointment.Appointment_endTime.Day, workTimeEnd.Hours, workTimeEnd.Minutes, 0));
                                    } else
                                    {
                                        btnTimeitem.SetValue(TimeslotPanel.EndTimeProperty, appointment.Appointment_endTime);
                                    }
                                    btnTimeitem.Click += SelectAppointment_Click;

                                    TextBlock tbBold = new TextBlock();
                                    tbBold.Text = appointment.Appointment_customer_name;
                                    tbBold.TextWrapping = TextWrapping.Wrap;
                                    tbBold.FontWeight = FontWeights.Bold;
                                    tbBold.FontSize = 12;
                                    tbBold.Padding = new Thickness(2, 0, 0, 0);
                                    tbBold.TextTrimming = TextTrimming.CharacterEllipsis;
                                    // Measuring with unlimited space gives the name's single-line
                                    // natural height, which then fixes the block's height.
                                    tbBold.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                                    tbBold.Height = tbBold.DesiredSize.Height;

                                    TextBlock tbServices = new TextBlock();
                                    tbServices.FontSize = 12;
                                    tbServices.Margin = new Thickness(5, 0, 1, 1);
                                    // When the button is not taller than the name line minus two
                                    // pixels, the services line is squeezed to zero height.
                                    if (!(newHeightPerHour > tbBold.DesiredSize.Height - 2))
                                    {
                                        tbServices.Height = 0;
                                    }
                                    string servicesName = "";
                                    // Only details whose Appointment_id matches are listed, each
                                    // followed by ", ", so the text ends with a separator.
                                    foreach (AppointmentDetail apd in appointment.AppointmentDetailList)
                                    {
                                        if(apd.Appointment_id == appointment.Appointment_id)
                                            servicesName += apd.Service_name + ", ";

                                    }
                                    tbServices.Text += servicesName;
                                    tbServices.TextWrapping = TextWrapping.WrapWithOverflow;
                                    tbServices.TextTrimming = TextTrimming.CharacterEllipsis;

                                    // STACKPANEL with customer name and services
                                    StackPanel sPanel = new StackPanel();
                                    sPanel.Height = newHeightPerHour;
                                    sPanel.Children.Add(tbBold);
                                    sPanel.Children.Add(tbServices);

                                    btnTimeitem.Content = sPanel;
                                    timeslotPanel.Children.Add(btnTimeitem);
                                }
                                catch (Exception ex)
                                {
                                    string strID = appointment.Appointment_id.ToString();
                                    string strEmpID = appointment.Appointment_employee_id.ToString();
                                    string strCustID = appointment.Appointment_customer_id.ToString();
                                    MyMessageBox.Show(string.Format("appointment_id : {0} \nemployee_id : {1} \ncustomer_id : {2}\n\n", strID, strEmpID, strCustID) + ex.Message, "Error : Display Appointments on Panel", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                        myGrid.Children.Add(timeslotPanel);
                    }
                    // Clearing ItemsSource before rebinding makes the list re-read the rebuilt
                    // waitingList. Items are then sorted by Appointment_waiting_time, earliest
                    // first.
                    this.lstBoxWaitingList.ItemsSource = null;
                    this.lstBoxWaitingList.ItemsSource = this.waitingList;
                    this.lstBoxWaitingList.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Appointment_waiting_time", System.ComponentModel.ListSortDirection.Ascending));
                    // Shows the number of items as "(n)".
                    this.lblCountWaitingList.Content = string.Format("({0})",this.lstBoxWaitingList.Items.Count);
                } catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // Weekly
            else if (currentViewType == Global.eViewType.WEEK)
            {
                // Week view draws one empty column for each open weekday, with no appointments in
                // it.
                this.stkTimeslotPanel.Visibility = Visibility.Hidden;
                // 2-1. Make column
                for (int i = 0; i < CntHorizontalCell; ++i)
                {
                    Label lContent = new Label();
                    lContent.Width = widthPerEmployeeTimeslot;
                    lContent.Background = null;
                    lContent.BorderThickness = new Thickness(1, 0, 0, 0);
                    lContent.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom(BorderColor);
                    lContent.VerticalContentAlignment = VerticalAlignment.Center;
                    lContent.HorizontalContentAlignment = HorizontalAlignment.Center;

                    if (currentViewType == Global.eViewType.WEEK)
                    {
                        this.timeslotPanel.Visibility = Visibility.Visible;
                        this.timeslotPanel.ShowGridLines = true;
                        lContent.Content = "";
                    }

                    this.stkHorizontal.Children.Add(lContent);

                    StackPanel stkDay = new StackPanel();
                    Button btn = new Button();
                    btn.Height = Convert.ToDouble(this.stkPanCalendarDay.ActualHeight);
                    btn.Width = widthPerEmployeeTimeslot;
                    btn.Background = (System.Windows.Media.Brush)bc.ConvertFrom(strBackgroundColor);
                    // These buttons get a Name but no Tag, so AddAppointment returns at its Tag
                    // check without opening a dialog.
                    btn.Name = "btn_" + i.ToString();
                    btn.Content = btn.Name;
                    btn.FontSize = 5;
                    if (this.FindResource("CalendarButton") is Style)
                    {
                        btn.Style = this.FindResource("CalendarButton") as Style;
                    }
                    btn.Click += AddAppointment;

                    // Button Panel
                    stkDay.Children.Add(btn);

                    // Panel Attachment
                    this.stkPanCalendarDay.Children.Add(stkDay);
                }
            }

            // Refreshes the date header after every render.
            this.PutOnHeader();
        }

        /// <summary>
        /// Opens the information dialog for the clicked appointment button. It recovers the
        /// employee id from the button's Name and the start time from its Tag.
        /// </summary>
        private void SelectAppointment_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement feSource = e.Source as FrameworkElement;
            // Only appointment buttons carry a Name here, so clicks on unnamed sources are
            // ignored.
            if(string.IsNullOrEmpty(feSource.Name))
            {
                return;
            }

            try
            {
                // parsing: (empID_x)
                char[] c = { 'e', 'm', 'p', 'I', 'D', '_' };
                // TrimStart strips every leading character found in the set. Example: "empID_12"
                // becomes "12".
                int empID = Convert.ToInt32(feSource.Name.TrimStart(c));
                DateTime startTime = Convert.ToDateTime(feSource.Tag);

                Employee employee = employeeList.Find(x => x.Employee_id == empID);

                // Identifies the appointment by employee and exact start time. If two appointments
                // share both, the first in the list is chosen.
                Appointment selectedAppointment = appointmentList.Find(x => x.Appointment_employee_id == empID && x.Appointment_startTime == startTime);

                Customer customer = customerList.Find(x => x.Customer_id == selectedAppointment.Appointment_customer_id);

                AppointmentInformationWindow aiWin = new AppointmentInformationWindow();
                aiWin.Owner = this;
                aiWin.pos = pos;
                aiWin.selectedAppointment = selectedAppointment;
                string strService = "";
                // Services are joined one per line for display in the information window.
                foreach (AppointmentDetail apd in selectedAppointment.AppointmentDetailList)
                { 
                    if (apd.Appointment_id == selectedAppointment.Appointment_id)
                        strService += apd.Service_name + "\r\n";
                }
                aiWin.servicesName = strService;
                aiWin.appointmentDetailList = selectedAppointment.AppointmentDetailList;
                aiWin.ShowDialog();
            }
            catch (Exception ex)
            {
                // The text compared is the message a FormatException from the number parsing
                // carries. That case gets a gentler notice, and any other error shows its raw
                // message.
                if (ex.Message == "Input string was not in a correct format.")
                {
                    MyMessageBox.Show("Data has been entered incorrectly. Input information correctly.", "Warning", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                }
                else
                {
                    MyMessageBox.Show(ex.Message, "Error : SelectAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Called once from Window_Loaded. It forces day view and attaches the window-level panel,
        /// which can have only one parent, to the grid.
        /// </summary>
        private void SetTimeslotPanel()
        {
            this.currentViewType = Global.eViewType.DAY;

            this.timeslotPanel.DateRange.Start = GetFirstDayOfWeek();
            // The range covers CntHorizontalCell days from the start of the week. In day view that
            // number is the employee count.
            this.timeslotPanel.DateRange.End = GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell));
            this.grdTimeslotPanel.Children.Add(timeslotPanel);

            return;
        }

        /// <summary>
        /// Adds a red block spanning the given times to the window-level panel. AddAppointment uses
        /// it after its dialog closes.
        /// </summary>
        private void addCalendarViewItems(DateTime startDateTime, DateTime endDateTime)
        {
            Border border = new Border();
            border.Background = Brushes.Red;
            border.SetValue(TimeslotPanel.StartTimeProperty, startDateTime);
            border.SetValue(TimeslotPanel.EndTimeProperty, endDateTime);
            this.timeslotPanel.Children.Add(border);
        }

        // timeslot 갯수 계산
        private double getTimeslotHours(DateTime openTime, DateTime closeTime)
        {
            return closeTime.Hour + closeTime.Minute / 60.0 - (openTime.Hour + openTime.Minute / 60.0);
        }

        /// <summary>
        /// Counts hour rows, rounding a partial closing hour up. Example: 9:00 to 18:30 gives 10,
        /// and 9:00 to 18:00 gives 9.
        /// </summary>
        private int getTimeslotMinutes(DateTime openTime, DateTime closeTime)
        {
            int timeslot;
            if (closeTime.Minute > 0)
            {
                timeslot = closeTime.Hour - openTime.Hour + 1;
            }
            else
            {
                timeslot = closeTime.Hour - openTime.Hour;
            }
            return timeslot;
        }

        /// <summary>
        /// Midnight of CurrentDate, with the time of day dropped.
        /// </summary>
        private DateTime GetCurrentDay()
        {
            return new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day);
        }

        // 1. 현재 날짜가 어떤 요일인지 받아오고
        // 2. 해당 요일이 sunday가 시작인지, monday가 시작인지 계산 결과로 int가 나옴
        // 3. 이 시작일을 받은 숫자를 이용해 DateTime로 return
        private DateTime GetFirstDayOfWeek()
        {
            // Days to step back to the culture's first weekday. Example: with Sunday first, a
            // Wednesday gives 3 minus 0, so 3 days back.
            int offset = (int)CurrentDate.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            if (offset < 0)
            {
                // Wraps negative offsets. Example: with Monday first, a Sunday gives 0 minus 1,
                // which is -1 and becomes 6, so the result is the previous Monday.
                offset = 7 + offset;
            }
            DateTime d = CurrentDate.AddDays(-offset);
            // The date part only, time at midnight.
            return new DateTime(d.Year, d.Month, d.Day);
        }

        /// <summary>
        /// Redraws the header and the board, then moves the calendar control to the same date. The
        /// calendar's SelectedDatesChanged handler writes back into CurrentDate.
        /// </summary>
        void renderDate()
        {
            this.PutOnHeader();
            this.RenderOnBodyOfTimeItem();

            calendar.SelectedDate = currentDate;
        }

        /// <summary>
        /// Starts at the current moment, time of day included. Code that writes the field directly
        /// skips the re-render that the property performs.
        /// </summary>
        DateTime currentDate = DateTime.Now;
        public DateTime CurrentDate
        {
            get { return currentDate; }
            // Every assignment re-renders the board and focuses CalendarDay, even when the value
            // does not change.
            set
            {
                currentDate = value;
                renderDate();
                this.CalendarDay.Focus();
            }
        }

        /// <summary>
        /// Advancing through the property triggers a full render.
        /// </summary>
        public void OnExecutedNextDay()
        {
            this.CurrentDate += TimeSpan.FromDays(1);
        }
        public void OnExecutedPrevDay()
        {
            this.CurrentDate += TimeSpan.FromDays(-1);
        }

        /// <summary>
        /// The property assignment renders first, then the window-level panel's range is moved to
        /// the new week.
        /// </summary>
        public void OnExecutedNextWeek()
        {
            this.CurrentDate += TimeSpan.FromDays(7);
            SetDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(this.CntHorizontalCell)));
        }
        public void OnExecutedPrevWeek()
        {
            this.CurrentDate += TimeSpan.FromDays(-7);
            SetDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(this.CntHorizontalCell)));
        }

        /// <summary>
        /// Example output: "Mar 05, 2024 (Tuesday)". The month name follows the current culture.
        /// </summary>
        public void PutOnHeader()
        {
            this.txtBlkCurrentDay.Text = string.Format("{0:MMM dd, yyyy} ({1})",CurrentDate,CurrentDate.DayOfWeek);
        }

        // ref 포인트에서 보여지는 timeslot을 계산 반환
        private int selectHourSlot(double buttonHeight)
        {
            heightPerHour = Convert.ToDouble(buttonHeight / cntTimeslot);
            return (int)(posY / heightPerHour);
        }
        // 마우스 위치가 offset 블럭의 몇 인덱스에 해당되는지 체크하기 위해 사용
        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            referencePoint = e.GetPosition(this.grdTimeslotPanel);
            posY = referencePoint.Y;
        }
        // calendar 배치된 버튼 클릭 시 이벤트 (얘가 걸리면 텍스트박스 클릭 이벤트 등 안 걸림)
        private void AddAppointment(object sender, RoutedEventArgs e)
        {


            Appointment app = new Appointment();
            FrameworkElement FE = e.Source as FrameworkElement;
            app.Appointment_subject = "Subject  " + FE.Name + "  " + FE.Tag;
            
            double buttonHeight = Convert.ToDouble(((Button)sender).Height);
            // Example: an opening hour of 9 and slot 3 give 12, meaning 12:00.
            int dragged_index = openTime.Hour + this.selectHourSlot(buttonHeight);

            string[] split = null; // 문자열로 구분
            // Week-view buttons have no Tag, so they stop here.
            if (FE.Tag == null)
            {
                return;
            }
            char[] delemiter = { '_' };
            split = FE.Tag.ToString().Split(delemiter);
            // split[0] is btn_ , so you shouldn't use it.
            int employeeID = Convert.ToInt32(split[3]);
            string firstName = split[1];
            string lastName = split[2];

            // 시간정보 설정
            app.Appointment_startTime = new DateTime(this.CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, dragged_index, 0, 0);

            // The cutoff is the start of the current hour. Example: at 14:20 the 14:00 slot is
            // still accepted and 13:00 is refused.
            if (app.Appointment_startTime < new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0))
            {
                MyMessageBox.Show("Reservations cannot be made.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // NEW WINDOW DIALOG FOR DAY VIEW
            AppointmentNewWindow anWin; 
            // The dialog receives the calling customer first, otherwise the phone number,
            // otherwise nothing.
            if (this.callCustomer != null)
            {
                anWin = new AppointmentNewWindow(this.callCustomer);
            }
            else if(!string.IsNullOrEmpty(this.callPhoneNumber))
            {
                anWin = new AppointmentNewWindow(this.callPhoneNumber);
            } else
            {
                anWin = new AppointmentNewWindow();
            }
            anWin.pos = pos;
            anWin.selectedEmployee = this.employeeList.Find(x => x.Employee_id == employeeID);
            anWin.startTime = new DateTime(this.CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, dragged_index, 0, 0);
            // Header
            anWin.timePerHour = this.timePerHour; // use time combobox
            anWin.openTime = this.openTime;
            anWin.closeTime = this.closeTime;
            // Body
            anWin.BuildTimeComboBox(app.Appointment_startTime, app.Appointment_endTime);
            // Modal, so the re-render below runs only after the dialog closes and sees its
            // changes.
            anWin.ShowDialog();

            this.RenderOnBodyOfTimeItem();
            // Also marks the composed times on the window-level panel, which is hidden in day
            // view.
            addCalendarViewItems(anWin.ComposeStartTime(), anWin.ComposeEndTime());
        }

        /// <summary>
        /// Replaces the window-level panel's DateRange with a new object instead of editing the
        /// current one.
        /// </summary>
        void SetDateRangeOfTimeslotPanel(DateTime startDate, DateTime endDate)
        {
            timeslotPanel.DateRange = new DateRange
            {
                Start = startDate,
                End = endDate
            };
        }

        /// <summary>
        /// Gives the supplied panel a one-day range from theDate to the next day.
        /// </summary>
        void SetDateOfTimeslotPanel(TimeslotPanel empTimeslotPanel,DateTime theDate)
        {
            empTimeslotPanel.DateRange = new DateRange
            {
                Start = theDate,
                End = theDate.AddDays(1)
            };
        }

        /// <summary>
        /// The source name picks the view. Any other name leaves the view unchanged but still
        /// recomputes the range and re-renders.
        /// </summary>
        private void ExecuteDayWeekButton(object sender, RoutedEventArgs e)
        {
            switch ((e.Source as FrameworkElement).Name)
            {
                case "btnDay":
                    this.currentViewType = Global.eViewType.DAY;
                    break;
                case "btnWeek":
                    this.currentViewType = Global.eViewType.WEEK;
                    break;
                default:
                    break;
            }

            if (currentViewType == Global.eViewType.DAY)
            {
                // Day view uses a one-day range that starts at the first day of the week.
                SetDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().AddDays(1));
            } else
            {
                SetDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
            }
            this.PutOnHeader();
            this.RenderOnBodyOfTimeItem();

            // Marking the event handled stops it bubbling further.
            e.Handled = true;
        }
        // (prev, next) Day or Week
        private void ExecuteNextPrevButton(object sender, RoutedEventArgs e)
        {
            // Moves by a day or by a week depending on the view. The move already re-renders
            // through the CurrentDate setter, and the board is rendered once more below.
            switch ((e.Source as FrameworkElement).Name)
            {
                case "btnPrev":
                    if(currentViewType == Global.eViewType.WEEK)
                    {
                            OnExecutedPrevWeek();
                    }
                    else if(currentViewType == Global.eViewType.DAY)
                    {
                            OnExecutedPrevDay();
                    }
                    SkipHolidayInStore((e.Source as FrameworkElement).Name);
                    break;
                case "btnNext":
                    if(currentViewType == Global.eViewType.WEEK)
                    {
                            OnExecutedNextWeek();
                    }
                    else if(currentViewType == Global.eViewType.DAY)
                    {
                            OnExecutedNextDay();
                    }
                    SkipHolidayInStore((e.Source as FrameworkElement).Name);
                    break;
                default:
                    break;
            }

            this.PutOnHeader();

            RenderOnBodyOfTimeItem();

            e.Handled = true;
        }

        /// <summary>
        /// Skip holiday from calendar.
        /// </summary>
        /// <param name="buttonName">clicked button name (btnPrev|btnNext)</param>
        private void SkipHolidayInStore(string buttonName)
        {
        }
        // calendar item's selected time.
        private void calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedDate must be non-null here; casting a null nullable DateTime throws
            // InvalidOperationException.
            CurrentDate = (DateTime)calendar.SelectedDate;
        }

        private void btnLeftTimeslot_Click(object sender, RoutedEventArgs e)
        {
            // Example: with an 800-pixel viewer at offset 1000, one click goes to 200 and the next
            // clamps to 0.
            this.currentHorizontal -= ScrollHorizontalOffset;
            if (currentHorizontal < 0)
            {
                currentHorizontal = 0;
            }
            this.scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
        }

        private void btnRightTimeslot_Click(object sender, RoutedEventArgs e)
        {
            // Clamped so the tracked offset never passes the viewer's scrollable width.
            this.currentHorizontal += ScrollHorizontalOffset;
            if (currentHorizontal > this.scViewerEmployeeTimeSlot.ScrollableWidth)
            {
                currentHorizontal = this.scViewerEmployeeTimeSlot.ScrollableWidth;
            }
            this.scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
        }

        private void btnPrevTimeslot_Click(object sender, RoutedEventArgs e)
        {
            // Jumps to the left edge and resets the tracked offset, so the arrow buttons continue
            // from there.
            this.scViewerEmployeeTimeSlot.ScrollToLeftEnd();
            this.currentHorizontal = 0;
        }

        private void btnNextTimeslot_Click(object sender, RoutedEventArgs e)
        {
            // Jumps to the right edge and sets the tracked offset to the maximum.
            this.scViewerEmployeeTimeSlot.ScrollToRightEnd();
            this.currentHorizontal = this.scViewerEmployeeTimeSlot.ScrollableWidth;
        }

        private void lstBoxWaitingList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(this.lstBoxWaitingList.Items.Count > 0 && this.lstBoxWaitingList.SelectedIndex >= 0)
            {
                int selectedIndex = this.lstBoxWaitingList.SelectedIndex;
                Appointment app = (Appointment)this.lstBoxWaitingList.SelectedItem;                
            }
        }

        private void listViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a ListViewItem whose Content is an Appointment, as bound from
            // waitingList.
            Appointment selectedAppointment = (Appointment)(sender as ListViewItem).Content;

            AppointmentInformationWindow aiWin = new AppointmentInformationWindow();
            aiWin.Owner = this;
            aiWin.pos = pos;
            aiWin.selectedAppointment = selectedAppointment;
            string strService = "";
            // Builds the same one-per-line services text that SelectAppointment_Click builds.
            foreach (AppointmentDetail apd in selectedAppointment.AppointmentDetailList)
            {
                if (apd.Appointment_id == selectedAppointment.Appointment_id)
                    strService += apd.Service_name + "\r\n";
            }
            aiWin.servicesName = strService;
            aiWin.appointmentDetailList = selectedAppointment.AppointmentDetailList;
            aiWin.ShowDialog();
        }

        private void btnWaitingListUp_Click(object sender, RoutedEventArgs e)
        {
            int currentIndex = this.lstBoxWaitingList.SelectedIndex;
            // With nothing selected, SelectedIndex is -1 and the click does nothing.
            if (currentIndex < 0)
            {
                currentIndex = 0;
                return;
            }
            int upIndex = currentIndex - 1;
            if (upIndex >= 0)
            {
                this.lstBoxWaitingList.SelectedIndex = upIndex;
                currentIndex = upIndex;
                // Updating the layout first lets ScrollIntoView find the newly selected item's
                // container.
                this.lstBoxWaitingList.UpdateLayout();
                this.lstBoxWaitingList.ScrollIntoView(this.lstBoxWaitingList.SelectedItem);
            } else
            {
                currentIndex = 0;
            }
        }

        private void btnWaitingListDown_Click(object sender, RoutedEventArgs e)
        {
            int currentIndex = this.lstBoxWaitingList.SelectedIndex;
            // SelectedIndex tops out at Count minus 1, so with nothing selected (-1) the next step
            // selects index 0.
            if (currentIndex == this.lstBoxWaitingList.Items.Count)
            {
                currentIndex = this.lstBoxWaitingList.Items.Count;
                return;
            }
            int downIndex = currentIndex + 1;
            // At the last item the index would reach Count, so the selection stays where it is.
            if(downIndex < this.lstBoxWaitingList.Items.Count)
            {
                this.lstBoxWaitingList.SelectedIndex = downIndex;
                currentIndex = downIndex;
                this.lstBoxWaitingList.UpdateLayout();
                this.lstBoxWaitingList.ScrollIntoView(this.lstBoxWaitingList.SelectedItem);
            } else
            {
                currentIndex = this.lstBoxWaitingList.Items.Count;
            }
        }

        private void btnSales_Click(object sender, RoutedEventArgs e)
        {
            // Opens a new sales window, or focuses the existing one titled "Sales Window". In both
            // cases this window then closes.
            if (!Util.IsWindowOpen<SalesWindow>(""))
            {
                var salesWin = new SalesWindow();
                salesWin.pos = pos;
                salesWin.Show();
            }
            else
            {
                foreach (Window wnd in System.Windows.Application.Current.Windows)
                {
                    if (wnd.Title == "Sales Window")
                    {
                        wnd.Focus();
                        break;
                    }
                }
            }
            this.Close();
        }
        private void btnGoToday_Click(object sender, RoutedEventArgs e)
        {
            // Going through the property re-renders the board for today.
            this.CurrentDate = System.DateTime.Now;
        }

        private void btnStatus_Click(object sender, RoutedEventArgs e)
        {
            // Modal status window sharing the same pos object.
            AppointmentStatusWindow asw = new AppointmentStatusWindow();
            asw.Owner = this;
            asw.pos = pos;
            asw.ShowDialog();
        }

        private void btnTEST_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.PrintDialog myPrintDialog = new System.Windows.Controls.PrintDialog();
            // Prints the brdTimeTable element as it is currently drawn, under the job description
            // "My Canvas", once the user confirms the dialog.
            if (myPrintDialog.ShowDialog() == true)
            {
                myPrintDialog.PrintVisual(brdTimeTable, "My Canvas");
            }
        }
    }
}
