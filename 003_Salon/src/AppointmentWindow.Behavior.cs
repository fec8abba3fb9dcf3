/*
 * Draws one day of appointments as a grid of employee columns. Window_Loaded takes the cached
 * lists from pos, reloads appointments when the reload flag is set, builds the weekly open/close
 * table, installs the shared timeslot panel and makes the first render. RenderOnBodyOfTimeItem
 * rebuilds everything from the current date. Its first step, initGlobalValue, sets the hour count
 * and pixel scale that the ledger, column buttons, appointment buttons and later click handlers
 * all read. Assigning CurrentDate re-renders, so the arrows, the calendar and the Today button all
 * go through its setter. Column clicks open a booking dialog at the clicked hour, and appointment
 * clicks open that appointment's details.
 */
using Microsoft.Win32;
using SalonDB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using DBGlobal = SalonDB.Global;

namespace Salon
{
    /// <summary>
    /// AppointmentWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointmentWindow : Window
    {
        /// <summary>
        /// Lower bound on how many columns share the day view's width, so a column is never wider
        /// than CalendarDay.ActualWidth / MinHorizontalCell. With a 1200-pixel area and a single
        /// working employee, the column is cut from 1200 to 600 pixels.
        /// </summary>
        private int MinHorizontalCell = 2;
        /// <summary>
        /// Brush strings for the hour ledger and column headers. They are converted through a
        /// BrushConverter each time an element is built, so any string that BrushConverter accepts
        /// works here.
        /// </summary>
        private string ForegroundColor = "#FF9493CF";
        private string BorderColor = "#FF6593CF";

        /// <summary>
        /// Appointments for the loaded period, taken from the database or from pos's cache in
        /// Window_Loaded. Rendering matches them to columns by Appointment_employee_id, and
        /// SelectAppointment_Click finds one again by employee id and start time.
        /// </summary>
        List<Appointment> appointmentList;
        List<Employee> employeeList;
        List<Customer> customerList;
        List<Service> serviceList;
        List<Holiday> holidayList;

        /// <summary>
        /// Refilled on every render with the "Waiting" appointments of the current day, then bound
        /// to lstBoxWaitingList. The same instance is reused, so the list box is rebound after each
        /// refill.
        /// </summary>
        List<Appointment> waitingList = new List<Appointment>();
        /// <summary>
        /// Seven entries, Monday through Sunday, built by SetWorkTime. initGlobalValue and the
        /// day-view column loop look up the current weekday with Find, so the list must be filled
        /// before any render.
        /// </summary>
        List<WorkTime> workTimeList = new List<WorkTime>();

        /// <summary>
        /// Single panel added to grdTimeslotPanel by SetTimeslotPanel. Day view hides it and draws
        /// appointments in per-employee panels instead. Week view shows it with grid lines, and
        /// addCalendarViewItems puts its markers here.
        /// </summary>
        TimeslotPanel timeslotPanel = new TimeslotPanel();

        /// <summary>
        /// The getter recomputes the count on every read and overwrites the stored value. Day view
        /// counts every entry in employeeList, whatever each employee's shift is that day. Week
        /// view counts the days whose company flag was "Open", so it gives 6 when one day is
        /// closed. The setter's value survives only if neither view type matches.
        /// </summary>
        public int CntHorizontalCell /// Auto Set
        {
            get
            {
                if (currentViewType == DBGlobal.eViewType.Day)
                {
                    cntHorizontalCell = employeeList.Count;
                }
                else if (currentViewType == DBGlobal.eViewType.Week)
                {
                    cntHorizontalCell = workTimeList.FindAll(x => x.OpenOrClose == true).Count;
                }
                return cntHorizontalCell;
            }

            set
            {
                cntHorizontalCell = value;
            }
        }

        /// <summary>
        /// Set by one of the constructors. AddAppointment hands the customer to the booking dialog
        /// first, and passes the phone number only when no customer was given.
        /// </summary>
        Customer callCustomer = null;
        string callPhoneNumber;

        /// <summary>
        /// Plain window with no caller context. New bookings open an empty booking dialog.
        /// </summary>
        public AppointmentWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Window opened for a known customer. Every booking made from it starts with that
        /// customer.
        /// </summary>
        public AppointmentWindow(Customer customer)
        {
            InitializeComponent();
            Util.FullScreen(this);
            callCustomer = customer;
        }
        /// <summary>
        /// Window opened with a caller's phone number, which is passed to each booking dialog when
        /// no customer object was given.
        /// </summary>
        public AppointmentWindow(string phoneNum)
        {
            InitializeComponent();
            Util.FullScreen(this);
            callPhoneNumber = phoneNum;
        }

        /// <summary>
        /// Sets the per-render layout values from the current weekday's WorkTime. Find returns null
        /// when workTimeList is empty, so SetWorkTime must have succeeded first. cntTimeslot is in
        /// fractional hours, and heightPerHour spreads grdTimeslotPanel's height over it. For a
        /// store open from 9:00 to 18:30 with a 950-pixel panel, cntTimeslot is 9.5, heightPerHour
        /// is 100 and heightPerMinute is about 1.67.
        /// </summary>
        private void initGlobalValue()
        {
            openTime = workTimeList.Find(x => x.DayOfWeek == currentDate.DayOfWeek).OpenTime;
            closeTime = workTimeList.Find(x => x.DayOfWeek == currentDate.DayOfWeek).CloseTime;
            cntTimeslot = getTimeslotHours(openTime, closeTime);
            // Column limit and booking granularity come from the POS configuration.
            // MaxHorizontalCell caps how narrow a day column may get, and timePerHour is passed on
            // to the booking dialog.
            MaxHorizontalCell = pos.posSystemConfig.employees_of_appointment;
            timePerHour = pos.posSystemConfig.time_per_hour;
            heightPerHour = Convert.ToDouble(grdTimeslotPanel.ActualHeight / cntTimeslot);
            heightPerMinute = heightPerHour / 60;
        }

        /// <summary>
        /// Rebuilds workTimeList from the company's per-weekday settings and returns false after
        /// showing a warning if reading them throws. All times share one date, so only the time of
        /// day matters. Opening times keep only their hour, so the grid always starts on a full
        /// hour. Closing times keep hour, minute and second.
        /// </summary>
        private bool SetWorkTime()
        {
            bool bSuccess = false;
            try
            {
                // Cleared first so a second call does not leave fourteen entries, where Find would
                // always return the first set.
                workTimeList.Clear();
                // Opening minutes are dropped, so a company opening at 9:30 is drawn from 9:00. A
                // day counts as open only when its flag is exactly "Open".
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
                bSuccess = true;
            }
            catch (Exception ex)
            {
                // Any failure, such as missing company data, is reported here and turned into a
                // false return. Window_Loaded then stops before rendering.
                MyMessageBox.Show(ex.Message, "Error : SetWorkTime", MessageBoxButton.OK, MessageBoxImage.Warning);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Startup sequence. The order matters: work times must exist before SetTimeslotPanel and
        /// the render, and the render must finish before ScrollHorizontalOffset reads the scroll
        /// viewer's width. Any exception along the way is shown in one error box, and the rest of
        /// the sequence is skipped.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Legend swatches use the same brush strings as the status colors in
                // RenderOnBodyOfTimeItem, so a status color has to be changed in both places.
                BrushConverter bc = new BrushConverter();
                rectAppointment.Fill = (Brush)bc.ConvertFrom("#FF1afe6a");
                rectWaiting.Fill = (Brush)bc.ConvertFrom("#FFfd1dfd");
                rectEntry.Fill = (Brush)bc.ConvertFrom("#FF00fcff");
                rectDone.Fill = (Brush)bc.ConvertFrom("#FFff0000");
                rectPaid.Fill = (Brush)bc.ConvertFrom("YELLOW");

                serviceList = pos.serviceList;
                employeeList = pos.employeeList;
                customerList = pos.customerList;

                // With the reload flag set to "True", appointments are read again through
                // GetAppointmentInfo for today at midnight plus day_of_appointment days. The
                // result is written back to pos.appointmentList, so a later opening with the flag
                // off reuses it. With day_of_appointment set to 30, the date passed is 30 days
                // after today at 0:00.
                if (DBGlobal.ReloadAppointment == "True")
                {
                    // This instance only serves to call GetAppointmentInfo.
                    Appointment app = new Appointment();
                    appointmentList = new List<Appointment>();

                    DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).Add(TimeSpan.FromDays(PosSystemConfig.day_of_appointment));
                    appointmentList = app.GetAppointmentInfo(date);
                    pos.appointmentList = appointmentList;
                }
                else
                {
                    appointmentList = pos.appointmentList;
                }

                // Rendering needs workTimeList, so a failed load ends the startup here and leaves
                // the grid empty.
                if (!SetWorkTime())
                {
                    MyMessageBox.Show("Not load work time", "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Must run before the first render. It fixes the view type to Day and puts the
                // shared panel into the tree. Running it a second time would add the same panel
                // twice.
                SetTimeslotPanel();
                RenderOnBodyOfTimeItem();
                // One viewport width per step, so the left and right timeslot buttons page by a
                // whole screen of columns.
                ScrollHorizontalOffset = scViewerEmployeeTimeSlot.ActualWidth;
                // The count area is shown only when the business type is "Nail".
                if (DBGlobal.sBusinessType == "Nail")
                {
                    grdCount.Visibility = Visibility.Visible;
                }
                else
                {
                    grdCount.Visibility = Visibility.Collapsed;
                }

                // The clock label is refreshed once a second on the UI thread.
                System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick); dispatcherTimer.Interval = new TimeSpan(0, 0, 1); dispatcherTimer.Start();
                Closed += (s2, e2) => dispatcherTimer.Stop();

                // Filled at once so the label is not blank during the first second.
                lbl_Current_Time.Content = DateTime.Now.ToString();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #region -------------- Main Function --------------
        /// <summary>
        /// Pixel scale of one hour and one minute. initGlobalValue sets both on every render, and
        /// selectHourSlot later overwrites heightPerHour from the clicked button's height.
        /// </summary>
        double heightPerHour, heightPerMinute;

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            lbl_Current_Time.Content = DateTime.Now.ToString();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Rebuilds the whole time table for currentDate: layout values, waiting list, hour ledger,
        /// column width, then the Day or Week body, and finally the header. It is called after
        /// every date change, view switch and closed booking dialog, and it discards everything
        /// drawn before.
        /// </summary>
        public void RenderOnBodyOfTimeItem()
        {
            initGlobalValue();
            // Waiting entries are collected by comparing the date of the start time with today's,
            // not with currentDate's. The waiting list therefore follows the real
            // calendar day while the grid pages through other dates.
            waitingList.Clear();
            foreach (Appointment app in appointmentList)
            {
                string status = app.Appointment_status;
                if (status == "Waiting")
                {
                    DateTime currDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                    if (app.Appointment_startTime.Date == currDay.Date)
                        waitingList.Add(app);
                }
            }

            // Headers and columns are cleared together. Both are added in the same employee loop,
            // so header i always sits above column i.
            stkPanCalendarDay.Children.Clear();
            stkHorizontal.Children.Clear();
            BrushConverter bc = new BrushConverter();

            try
            {
                stkPanCalendarLedger.Children.Clear();

                // Draws one ledger row per hour from the opening hour. The bound is inclusive and
                // may be fractional, so 9:00 to 18:30 (cntTimeslot 9.5) gives rows 9 through 18. A
                // closing time of exactly 18:00 also gives ten rows, one more than the nine hours,
                // which labels the closing hour.
                for (int i = openTime.Hour; i <= openTime.Hour + cntTimeslot; i++)
                {
                    TextBlock tbHour = new TextBlock();
                    tbHour.Foreground = (Brush)bc.ConvertFrom(ForegroundColor);
                    tbHour.HorizontalAlignment = HorizontalAlignment.Right;
                    tbHour.Margin = new Thickness(0, 0, 5, 0);
                    tbHour.FontSize = 12;
                    // 12-hour labels: 15 becomes "3:00", while 12 stays "12:00". The second line
                    // then adds PM for 12 and later, AM before that.
                    if (i >= 13)
                    {
                        tbHour.Text = (i - 12).ToString() + ":00";
                    }
                    else
                    {
                        tbHour.Text = i.ToString() + ":00";
                    }

                    TextBlock tbAmPm = new TextBlock();
                    tbAmPm.Foreground = (Brush)bc.ConvertFrom(ForegroundColor);
                    tbAmPm.HorizontalAlignment = HorizontalAlignment.Right;
                    tbAmPm.Margin = new Thickness(0, 0, 5, 0);
                    tbAmPm.FontSize = 12;
                    if (i >= 12)
                    {
                        tbAmPm.Text = "PM";
                    }
                    else
                    {
                        tbAmPm.Text = "AM";
                    }

                    StackPanel sp = new StackPanel();
                    sp.VerticalAlignment = VerticalAlignment.Top;
                    sp.HorizontalAlignment = HorizontalAlignment.Right;
                    sp.Orientation = Orientation.Vertical;
                    sp.Children.Add(tbHour);
                    sp.Children.Add(tbAmPm);

                    Border b = new Border();
                    b.BorderThickness = new Thickness(0, 0, 1, 1);
                    b.BorderBrush = (Brush)bc.ConvertFrom(BorderColor);
                    b.CornerRadius = new CornerRadius(0);
                    b.Margin = new Thickness(0);
                    // Each row is exactly heightPerHour tall, so the labels line up with the
                    // column buttons and appointments, which use the same scale.
                    b.Height = heightPerHour;
                    b.Child = sp;
                    stkPanCalendarLedger.Children.Add(b);
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves the ledger partly drawn but lets the columns still render.
                MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Column width is the area divided by CntHorizontalCell. Day view then clamps it
            // between the Max and Min cell widths. With a 1200-pixel area, 10 employees and
            // MaxHorizontalCell 6, 120 is raised to 200 and the extra columns are reached by
            // horizontal scrolling. With zero employees, the division gives Infinity, which is cut
            // to ActualWidth / MinHorizontalCell.
            double width = Convert.ToDouble(CalendarDay.ActualWidth / CntHorizontalCell);
            if (currentViewType == DBGlobal.eViewType.Day)
            {
                if (width < Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell))
                    width = Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell);
                else if (width > Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell))
                    width = Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell);
            }

            // Background brush string for every column button in both views.
            string bgColor = "#FFffffff";

            #region ------------------ 일별 ------------------
            if (currentViewType == DBGlobal.eViewType.Day)
            {
                try
                {
                    stkTimeslotPanel.Visibility = Visibility.Visible;

                    // Stays empty when the company is closed that weekday, so no columns are drawn
                    // while the ledger and header still are. Otherwise it holds the employees
                    // whose flag for the weekday is exactly "Work".
                    List<Employee> checkEmployeeList = new List<Employee>();
                    switch (CurrentDate.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            if (pos.company.Company_mon == "Open")
                            {
                                checkEmployeeList = employeeList.FindAll(x => x.Employee_work_mon == "Work");
                            }
                            break;

                        case DayOfWeek.Tuesday:
                            if (pos.company.Company_tue == "Open")
                            {
                                checkEmployeeList = employeeList.FindAll(x => x.Employee_work_tue == "Work");
                            }
                            break;

                        case DayOfWeek.Wednesday:
                            if (pos.company.Company_wed == "Open")
                            {
                                checkEmployeeList = employeeList.FindAll(x => x.Employee_work_wed == "Work");
                            }
                            break;

                        case DayOfWeek.Thursday:
                            if (pos.company.Company_thu == "Open")
                            {
                                checkEmployeeList = employeeList.FindAll(x => x.Employee_work_thu == "Work");
                            }
                            break;

                        case DayOfWeek.Friday:
                            if (pos.company.Company_fri == "Open")
                            {
                                checkEmployeeList = employeeList.FindAll(x => x.Employee_work_fri == "Work");
                            }
                            break;

                        case DayOfWeek.Saturday:
                            if (pos.company.Company_sat == "Open")
                            {
                                checkEmployeeList = employeeList.FindAll(x => x.Employee_work_sat == "Work");
                            }
                            break;

                        case DayOfWeek.Sunday:
                            if (pos.company.Company_sun == "Open")
                            {
                                checkEmployeeList = employeeList.FindAll(x => x.Employee_work_sun == "Work");
                            }
                            break;
                    }

                    // Each working employee gets a 40-pixel header in stkHorizontal and a Grid in
                    // stkPanCalendarDay. That Grid holds a background button covering the
                    // employee's shift and, on top of it, a TimeslotPanel with the employee's
                    // appointments.
                    foreach (Employee emp in checkEmployeeList)
                    {
                        TextBlock tb = new TextBlock();
                        tb.VerticalAlignment = VerticalAlignment.Center;
                        tb.HorizontalAlignment = HorizontalAlignment.Center;
                        tb.FontSize = 13;
                        if (currentViewType == DBGlobal.eViewType.Day)
                        {
                            // In day view the shared panel is hidden, and appointments appear only
                            // in the per-employee panels built below.
                            timeslotPanel.ShowGridLines = true;
                            timeslotPanel.Visibility = Visibility.Hidden;
                            tb.Text = emp.Employee_name;
                            tb.TextWrapping = TextWrapping.Wrap;
                        }

                        // Height 40 matches the header row height in the XAML, so the columns
                        // start right under their names.
                        var b = new Border
                        {
                            Height = 40,
                            Width = width,
                            Margin = new Thickness(0),
                            Padding = new Thickness(0),
                            BorderThickness = new Thickness(0, 0, 1, 1),
                            BorderBrush = (Brush)bc.ConvertFrom(BorderColor),
                            Child = tb,
                        };

                        stkHorizontal.Children.Add(b);

                        Grid grd = new Grid();
                        grd.Width = width;
                        stkPanCalendarDay.Children.Add(grd);

                        // Button height is taken from stkPanCalendarDay's last layout pass. The
                        // Tag packs first name, last name and id between underscores.
                        // AddAppointment splits it on '_' and reads the id at index 3, so names
                        // must not contain '_'.
                        var button = new Button
                        {
                            Height = Convert.ToDouble(stkPanCalendarDay.ActualHeight),
                            Width = width,
                            Background = (Brush)bc.ConvertFrom(bgColor),
                            Focusable = false,
                            Tag = "btn_" + emp.Employee_first_name + "_" + emp.Employee_last_name + "_" + emp.Employee_id,
                        };

                        if (this.FindResource("CalendarButton") is Style)
                        {
                            button.Style = this.FindResource("CalendarButton") as Style;
                        }
                        // The Preview handler fires on mouse down and records the click's Y. Click
                        // fires afterward, so AddAppointment reads that position.
                        button.Click += new RoutedEventHandler(AddAppointment);
                        button.PreviewMouseLeftButtonDown += PreviewMouseLeftButtonDown;

                        // Both stay at zero when the employee has no start or end time for the
                        // weekday, and they enter the margin arithmetic below as midnight.
                        TimeSpan startTimeOfEmployee = new TimeSpan();
                        TimeSpan endTimeOfEmployee = new TimeSpan();

                        TimeSpan openTimeOfStore = new TimeSpan();
                        TimeSpan closeTimeOfStore = new TimeSpan();

                        // Store hours for the same weekday are needed to convert the shift into
                        // top and bottom margins.
                        WorkTime workTime = new WorkTime();
                        switch (currentDate.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                if (emp.Employee_work_mon_start != default(DateTime) && emp.Employee_work_mon_end != default(DateTime))
                                {
                                    startTimeOfEmployee = new TimeSpan(emp.Employee_work_mon_start.Hour, emp.Employee_work_mon_start.Minute, emp.Employee_work_mon_start.Second);
                                    endTimeOfEmployee = new TimeSpan(emp.Employee_work_mon_end.Hour, emp.Employee_work_mon_end.Minute, emp.Employee_work_mon_end.Second);
                                }
                                TimeSpan elapsedTimeOfEmployee = endTimeOfEmployee.Subtract(startTimeOfEmployee);
                                workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Monday);
                                break;

                            case DayOfWeek.Tuesday:
                                if (emp.Employee_work_tue_start != default(DateTime) && emp.Employee_work_tue_end != default(DateTime))
                                {
                                    startTimeOfEmployee = new TimeSpan(emp.Employee_work_tue_start.Hour, emp.Employee_work_tue_start.Minute, emp.Employee_work_tue_start.Second);
                                    endTimeOfEmployee = new TimeSpan(emp.Employee_work_tue_end.Hour, emp.Employee_work_tue_end.Minute, emp.Employee_work_tue_end.Second);
                                }
                                elapsedTimeOfEmployee = endTimeOfEmployee.Subtract(startTimeOfEmployee);
                                workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Tuesday);
                                break;

                            case DayOfWeek.Wednesday:
                                if (emp.Employee_work_wed_start != default(DateTime) && emp.Employee_work_wed_end != default(DateTime))
                                {
                                    startTimeOfEmployee = new TimeSpan(emp.Employee_work_wed_start.Hour, emp.Employee_work_wed_start.Minute, emp.Employee_work_wed_start.Second);
                                    endTimeOfEmployee = new TimeSpan(emp.Employee_work_wed_end.Hour, emp.Employee_work_wed_end.Minute, emp.Employee_work_wed_end.Second);
                                }
                                elapsedTimeOfEmployee = endTimeOfEmployee.Subtract(startTimeOfEmployee);
                                workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Wednesday);
                                break;

                            case DayOfWeek.Thursday:
                                if (emp.Employee_work_thu_start != default(DateTime) && emp.Employee_work_thu_end != default(DateTime))
                                {
                                    startTimeOfEmployee = new TimeSpan(emp.Employee_work_thu_start.Hour, emp.Employee_work_thu_start.Minute, emp.Employee_work_thu_start.Second);
                                    endTimeOfEmployee = new TimeSpan(emp.Employee_work_thu_end.Hour, emp.Employee_work_thu_end.Minute, emp.Employee_work_thu_end.Second);
                                }
                                elapsedTimeOfEmployee = endTimeOfEmployee.Subtract(startTimeOfEmployee);
                                workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Thursday);
                                break;

                            case DayOfWeek.Friday:
                                if (emp.Employee_work_fri_start != default(DateTime) && emp.Employee_work_fri_end != default(DateTime))
                                {
                                    startTimeOfEmployee = new TimeSpan(emp.Employee_work_fri_start.Hour, emp.Employee_work_fri_start.Minute, emp.Employee_work_fri_start.Second);
                                    endTimeOfEmployee = new TimeSpan(emp.Employee_work_fri_end.Hour, emp.Employee_work_fri_end.Minute, emp.Employee_work_fri_end.Second);
                                }
                                elapsedTimeOfEmployee = endTimeOfEmployee.Subtract(startTimeOfEmployee);
                                workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Friday);
                                break;

                            case DayOfWeek.Saturday:
                                if (emp.Employee_work_sat_start != default(DateTime) && emp.Employee_work_sat_end != default(DateTime))
                                {
                                    startTimeOfEmployee = new TimeSpan(emp.Employee_work_sat_start.Hour, emp.Employee_work_sat_start.Minute, emp.Employee_work_sat_start.Second);
                                    endTimeOfEmployee = new TimeSpan(emp.Employee_work_sat_end.Hour, emp.Employee_work_sat_end.Minute, emp.Employee_work_sat_end.Second);
                                }
                                elapsedTimeOfEmployee = endTimeOfEmployee.Subtract(startTimeOfEmployee);
                                workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Saturday);
                                break;

                            case DayOfWeek.Sunday:
                                if (emp.Employee_work_sun_start != default(DateTime) && emp.Employee_work_sun_end != default(DateTime))
                                {
                                    startTimeOfEmployee = new TimeSpan(emp.Employee_work_sun_start.Hour, emp.Employee_work_sun_start.Minute, emp.Employee_work_sun_start.Second);
                                    endTimeOfEmployee = new TimeSpan(emp.Employee_work_sun_end.Hour, emp.Employee_work_sun_end.Minute, emp.Employee_work_sun_end.Second);
                                }
                                elapsedTimeOfEmployee = endTimeOfEmployee.Subtract(startTimeOfEmployee);
                                workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Sunday);
                                break;
                        }

                        // The store's opening is reduced to its hour, as in SetWorkTime, and
                        // closing keeps hour and minute, so these match the grid's edges.
                        openTimeOfStore = new TimeSpan(workTime.OpenTime.Hour, 0, 0);
                        closeTimeOfStore = new TimeSpan(workTime.CloseTime.Hour, workTime.CloseTime.Minute, 0);

                        double heightOfMinute = heightPerHour / 60;

                        // Margins shrink the background button to the employee's shift. Only the
                        // Hours and Minutes parts are used, and seconds are ignored. For store
                        // hours 9:00 to 18:30, heightPerHour 100 and a shift from 10:15 to 17:00,
                        // the top gap is 1h15m, giving 100 + 15 × 1.67 = 125, and the bottom gap
                        // is 1h30m, giving 150.
                        TimeSpan differenceOfTopTimeInTimeslot = startTimeOfEmployee.Subtract(openTimeOfStore);
                        TimeSpan differenceOfBottomTimeInTimeslot = closeTimeOfStore.Subtract(endTimeOfEmployee);

                        double topMargin = (differenceOfTopTimeInTimeslot.Hours * heightPerHour) + (differenceOfTopTimeInTimeslot.Minutes * heightOfMinute);
                        double bottomMargin = (differenceOfBottomTimeInTimeslot.Hours * heightPerHour) + (differenceOfBottomTimeInTimeslot.Minutes * heightOfMinute);

                        button.Margin = new Thickness(0, topMargin, 0, bottomMargin);
                        grd.Children.Add(button);

                        // Per-employee panel framed to the current day and the store's hours. Each
                        // appointment button below carries TimeslotPanel start and end values
                        // against these ranges.
                        TimeslotPanel empTimeslotPanel = new TimeslotPanel() { Name = "EmpTimeslotPanel" + emp.Employee_id };
                        empTimeslotPanel.ShowGridLines = false;
                        empTimeslotPanel.DateRange.Start = GetCurrentDay();
                        empTimeslotPanel.DateRange.End = GetCurrentDay().Add(TimeSpan.FromDays(1));
                        empTimeslotPanel.TimeRange.Start = openTimeOfStore;
                        empTimeslotPanel.TimeRange.End = closeTimeOfStore;

                        // Every loaded appointment is matched by employee id alone. No date test
                        // is made here.
                        foreach (Appointment app in appointmentList)
                        {
                            if (emp.Employee_id == app.Appointment_employee_id)
                            {
                                try
                                {
                                    var apmButton = new Button();
                                    // The status picks the fill and border. These fills match the
                                    // legend set in Window_Loaded. An unrecognised status keeps
                                    // the button's default brushes.
                                    switch (app.Appointment_status)
                                    {
                                        case "Appointment":
                                            apmButton.Background = (Brush)bc.ConvertFrom("#FF1afe6a");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Blue");
                                            break;

                                        case "Waiting":
                                            apmButton.Background = (Brush)bc.ConvertFrom("#FFfd1dfd");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Cyan");
                                            break;

                                        case "Entry":
                                            apmButton.Background = (Brush)bc.ConvertFrom("#FF00fcff");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Green");
                                            break;

                                        case "Done":
                                            apmButton.Background = (Brush)bc.ConvertFrom("#FFff0000");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Black");
                                            break;

                                        case "Paid":
                                            apmButton.Background = (Brush)bc.ConvertFrom("YELLOW");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Black");
                                            break;
                                    }

                                    // Times become fractional hours, so 10:45 is 10.75. An
                                    // appointment from 10:45 to 12:15 lasts 1.5 hours. With a
                                    // 950-pixel body and cntTimeslot 9.5, the height is 950 × 1.5
                                    // / 9.5 = 150 pixels.
                                    double StartTime = Convert.ToDouble(app.Appointment_startTime.Hour) + Convert.ToDouble(app.Appointment_startTime.Minute * (Convert.ToDouble(1) / 60));
                                    double periodTime = Convert.ToDouble(app.Appointment_endTime.Hour) + Convert.ToDouble(app.Appointment_endTime.Minute * (Convert.ToDouble(1) / 60)) - StartTime;

                                    double height = stkPanCalendarDay.ActualHeight * periodTime / cntTimeslot;

                                    apmButton.HorizontalContentAlignment = HorizontalAlignment.Left;
                                    apmButton.VerticalContentAlignment = VerticalAlignment.Top;
                                    apmButton.BorderThickness = new Thickness(1);
                                    apmButton.Margin = new Thickness(1, 1, 1, 1);
                                    apmButton.Padding = new Thickness(0);
                                    // Two pixels less than the column and the slot, matching the
                                    // 1-pixel margin on each side.
                                    apmButton.Width = width - 2;
                                    apmButton.Height = height - 2;
                                    apmButton.SetValue(TimeslotPanel.StartTimeProperty, app.Appointment_startTime);
                                    // The Name "empID_" + id and the Tag holding the start time
                                    // form the key SelectAppointment_Click uses to find this
                                    // appointment again. Two appointments of one employee with the
                                    // same start resolve to the first.
                                    apmButton.Name = "empID_" + emp.Employee_id.ToString();
                                    apmButton.Tag = app.Appointment_startTime;

                                    // An end past the store's closing time is cut to closing on
                                    // the appointment's date: ending at 19:00 with closing at
                                    // 18:30 gives 18:30. The height computed above still uses the
                                    // uncut period.
                                    if (closeTimeOfStore < new TimeSpan(app.Appointment_endTime.Hour, app.Appointment_endTime.Minute, 0))
                                    {
                                        apmButton.SetValue(TimeslotPanel.EndTimeProperty, new DateTime(app.Appointment_endTime.Year, app.Appointment_endTime.Month, app.Appointment_endTime.Day, closeTimeOfStore.Hours, closeTimeOfStore.Minutes, 0));
                                    }
                                    else
                                    {
                                        apmButton.SetValue(TimeslotPanel.EndTimeProperty, app.Appointment_endTime);
                                    }
                                    apmButton.Click += new RoutedEventHandler(SelectAppointment_Click);

                                    TextBlock txtCustomerName = new TextBlock();
                                    txtCustomerName.Text = app.Appointment_customer_name;
                                    txtCustomerName.TextWrapping = TextWrapping.Wrap;
                                    txtCustomerName.FontWeight = FontWeights.Bold;
                                    txtCustomerName.FontSize = 12;
                                    txtCustomerName.Padding = new Thickness(2, 0, 0, 0);
                                    txtCustomerName.TextTrimming = TextTrimming.CharacterEllipsis;
                                    // Measured at unlimited size before layout so its one-line
                                    // height is known while the button is built.
                                    txtCustomerName.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                                    txtCustomerName.Height = txtCustomerName.DesiredSize.Height;

                                    TextBlock txtServices = new TextBlock();
                                    txtServices.FontSize = 12;
                                    txtServices.Margin = new Thickness(5, 0, 1, 1);
                                    // When the appointment is no taller than the name line minus 2
                                    // pixels, the services line is given zero height and only the
                                    // name shows.
                                    if (height <= (txtCustomerName.DesiredSize.Height - 2))
                                    {
                                        txtServices.Height = 0;
                                    }
                                    // Names of details belonging to this appointment, each
                                    // followed by ", ", including after the last one.
                                    string serviceNames = "";
                                    foreach (AppointmentDetail detail in app.AppointmentDetailList)
                                    {
                                        if (detail.Appointment_id == app.Appointment_id)
                                        {
                                            serviceNames += detail.Service_name + ", ";
                                        }
                                    }
                                    txtServices.Text += serviceNames;
                                    txtServices.TextWrapping = TextWrapping.WrapWithOverflow;
                                    txtServices.TextTrimming = TextTrimming.CharacterEllipsis;

                                    StackPanel sp = new StackPanel();
                                    sp.Height = height;
                                    sp.Children.Add(txtCustomerName);
                                    sp.Children.Add(txtServices);

                                    apmButton.Content = sp;
                                    empTimeslotPanel.Children.Add(apmButton);
                                }
                                catch (Exception ex)
                                {
                                    // Caught per appointment, so one bad record shows its ids
                                    // while the rest of the column still renders.
                                    string appid = app.Appointment_id.ToString();
                                    string empid = app.Appointment_employee_id.ToString();
                                    string cusid = app.Appointment_customer_id.ToString();
                                    MyMessageBox.Show(string.Format("appointment_id : {0} \nemployee_id : {1} \ncustomer_id : {2}\n\n{3}", appid, empid, cusid, ex.Message), "Error : Display Appointments on Panel", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }

                        }
                        // Added after the background button, so the Grid draws the appointments
                        // above it and they receive their own clicks.
                        grd.Children.Add(empTimeslotPanel);
                    }
                    // Cleared and set again because waitingList is the same List instance with no
                    // change notifications. Rebinding makes the list box read the new contents,
                    // which are then sorted by waiting time, earliest first.
                    lstBoxWaitingList.ItemsSource = null;
                    lstBoxWaitingList.ItemsSource = waitingList;
                    lstBoxWaitingList.Items.SortDescriptions.Add(new SortDescription("Appointment_waiting_time", ListSortDirection.Ascending));
                    lblCountWaitingList.Content = string.Format("({0})", lstBoxWaitingList.Items.Count);
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            #endregion

            #region ------------- 주별 처리 -----------------
            else if (currentViewType == DBGlobal.eViewType.Week)
            {
                // Week view hides the per-employee area and draws one blank header and one
                // full-height button per open day.
                stkTimeslotPanel.Visibility = Visibility.Hidden;
                for (int i = 0; i < CntHorizontalCell; i++)
                {
                    var control = new Label
                    {
                        Width = width,
                        Background = null,
                        BorderThickness = new Thickness(1, 0, 0, 0),//좌
                        BorderBrush = (Brush)bc.ConvertFrom(BorderColor),
                        VerticalContentAlignment = VerticalAlignment.Center,
                        HorizontalContentAlignment = HorizontalAlignment.Center,
                    };

                    if (currentViewType == DBGlobal.eViewType.Week)
                    {
                        // The shared panel is shown with grid lines in week view.
                        timeslotPanel.Visibility = Visibility.Visible;
                        timeslotPanel.ShowGridLines = true;
                        control.Content = "";
                    }

                    stkHorizontal.Children.Add(control);

                    StackPanel sp = new StackPanel(); ;

                    var button = new Button
                    {
                        Height = Convert.ToDouble(stkPanCalendarDay.ActualHeight),
                        Width = width,
                        Background = (Brush)bc.ConvertFrom(bgColor),
                        Name = "btn_" + i,
                        Content = "btn_" + i,
                        FontSize = 5
                    };

                    if (this.FindResource("CalendarButton") is Style)
                    {
                        button.Style = this.FindResource("CalendarButton") as Style;
                    }
                    button.Click += new RoutedEventHandler(AddAppointment);
                    sp.Children.Add(button);
                    stkPanCalendarDay.Children.Add(sp);
                }
            }
            #endregion
            // The header is written last so it shows currentDate after any changes made during the
            // render.
            PutOnHeader();
        }

        /// <summary>
        /// Opens the detail dialog for a clicked appointment button. The employee id comes from the
        /// button's Name and the start time from its Tag. Both are matched against appointmentList,
        /// and the dialog gets the appointment, its details and their service names joined by line
        /// breaks. A button without a Name is ignored.
        /// </summary>
        private void SelectAppointment_Click(object sender, RoutedEventArgs e)
        {
            var btn = e.Source as FrameworkElement;
            if (string.IsNullOrEmpty(btn.Name))
                return;

            try
            {
                // TrimStart removes any leading characters from the set e, m, p, I, D and '_', so
                // "empID_12" becomes "12".
                int empID = Convert.ToInt32(btn.Name.TrimStart('e', 'm', 'p', 'I', 'D', '_'));
                DateTime startTime = Convert.ToDateTime(btn.Tag);

                Employee emp = employeeList.Find(x => x.Employee_id == empID);

                // Exact match on employee and start time. If nothing matches, reading
                // selectedAppointment's fields throws, and the generic error box reports it.
                Appointment selectedAppointment = appointmentList.Find(x => x.Appointment_employee_id == empID && x.Appointment_startTime == startTime);
                Customer customer = customerList.Find(x => x.Customer_id == selectedAppointment.Appointment_customer_id);

                AppointmentInformationWindow am = new AppointmentInformationWindow();
                am.Owner = this;
                am.pos = pos;
                am.selectedAppointment = selectedAppointment;
                string serviceNames = "";
                foreach (AppointmentDetail detail in selectedAppointment.AppointmentDetailList)
                {
                    if (detail.Appointment_id == selectedAppointment.Appointment_id)
                    {
                        serviceNames += detail.Service_name + "\r\n";
                    }
                }
                am.servicesName = serviceNames;
                am.appointmentDetailList = selectedAppointment.AppointmentDetailList;
                am.ShowDialog();
            }
            catch (Exception e1)
            {
                // Only an exception whose message is exactly this text gets the friendly warning.
                // Every other failure shows its own message.
                if (e1.Message == "Input string was not in a correct format.")
                {
                    MyMessageBox.Show("Data has been entered incorrectly. Input information correctly.", "Warning", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MyMessageBox.Show(e1.Message, "Error : SelectAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Forces Day view and spans the shared panel from the first day of the week over
        /// CntHorizontalCell days, which in Day view is the employee count. The panel then goes
        /// into grdTimeslotPanel. A UIElement can have only one parent, so this must run once.
        /// </summary>
        private void SetTimeslotPanel()
        {
            currentViewType = DBGlobal.eViewType.Day;
            timeslotPanel.DateRange.Start = GetFirstDayOfWeek();
            timeslotPanel.DateRange.End = GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell));

            grdTimeslotPanel.Children.Add(timeslotPanel);
        }

        /// <summary>
        /// Marks a booked span with a red block on the shared panel. AddAppointment calls it with
        /// the times composed in the booking dialog.
        /// </summary>
        private void addCalendarViewItems(DateTime startDateTime, DateTime endDateTime)
        {
            Border border = new Border
            {
                Background = System.Windows.Media.Brushes.Red,
            };

            border.SetValue(TimeslotPanel.StartTimeProperty, startDateTime);
            border.SetValue(TimeslotPanel.EndTimeProperty, endDateTime);

            timeslotPanel.Children.Add(border);
        }

        /// <summary>
        /// Opening to closing in fractional hours: 9:00 to 18:30 gives 18.5 − 9 = 9.5. A closing
        /// time before opening gives a negative count.
        /// </summary>
        private double getTimeslotHours(DateTime openTime, DateTime closeTime)
        {
            return (closeTime.Hour + closeTime.Minute / 60.0) - (openTime.Hour + openTime.Minute / 60.0);
        }

        /// <summary>
        /// A whole-hour count that rounds up when closing has minutes: 9:00 to 18:30 gives 10, and
        /// 9:00 to 18:00 gives 9.
        /// </summary>
        private int getTimeslotWholeHours(DateTime openTime, DateTime closeTime)
        {
            int diffHours;
            if (closeTime.Minute > 0)
            {
                diffHours = closeTime.Hour - openTime.Hour + 1;
            }
            else
            {
                diffHours = closeTime.Hour - openTime.Hour;
            }
            return diffHours;
        }
        #endregion

        #region ------------ BTN EVENT HANDLER -------------
        /// <summary>
        /// Midnight of CurrentDate, dropping the time of day that DateTime.Now carries in.
        /// </summary>
        private DateTime GetCurrentDay()
        {
            return new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day);
        }

        /// <summary>
        /// Steps back to the culture's first weekday. Under a Sunday-first culture a Wednesday
        /// gives 3 − 0 = 3 days back. Under a Monday-first culture a Sunday gives 0 − 1 = −1,
        /// corrected to 6 days back to the previous Monday.
        /// </summary>
        private DateTime GetFirstDayOfWeek()
        {
            var dayDiff = (int)CurrentDate.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            if (dayDiff < 0)
                dayDiff += 7;

            DateTime startDate = CurrentDate.AddDays(-1 * dayDiff).Date;
            return new DateTime(startDate.Year, startDate.Month, startDate.Day);
        }
        #endregion

        #region ------------ 선택일자/ 화살표-------------
        /// <summary>
        /// The header and the grid are redrawn for the new date, and the side calendar is moved to
        /// match. calendar_SelectedDatesChanged itself assigns CurrentDate, whose setter runs this
        /// method.
        /// </summary>
        private void renderDate()
        {
            PutOnHeader();
            RenderOnBodyOfTimeItem();
            calendar.SelectedDate = currentDate;
        }

        /// <summary>
        /// Starts at the moment the window is created, including the time of day. Every assignment
        /// to CurrentDate, including +=, re-renders and moves focus to the grid.
        /// </summary>
        private DateTime currentDate = DateTime.Now;
        public DateTime CurrentDate
        {
            get { return currentDate; }
            set { currentDate = value; renderDate(); CalendarDay.Focus(); }
        }
        /// <summary>
        /// The setter already renders. ExecuteNextPrevButton then calls PutOnHeader and
        /// RenderOnBodyOfTimeItem once more after this returns.
        /// </summary>
        public void OnExecutedNextDay()
        {
            CurrentDate += TimeSpan.FromDays(1);
        }
        public void OnExecutedPrevDay()
        {
            CurrentDate += TimeSpan.FromDays(-1);
        }

        /// <summary>
        /// The shared panel's range is reset after the date moves, because GetFirstDayOfWeek reads
        /// the new CurrentDate.
        /// </summary>
        public void OnExecutedNextWeek()
        {
            CurrentDate += TimeSpan.FromDays(7);
            setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
        }
        public void OnExecutedPrevWeek()
        {
            CurrentDate += TimeSpan.FromDays(-7);
            setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
        }

        /// <summary>
        /// Abbreviated month, two-digit day and four-digit year, followed by the weekday's enum
        /// name in parentheses.
        /// </summary>
        public void PutOnHeader()
        {
            txtBlkCurrentDay.Text = string.Format("{0:MMM dd, yyyy} ({1})", CurrentDate, CurrentDate.DayOfWeek);
        }
        #endregion

        #region -------------- 좌측 시간 칸 클릭시 -------------
        /// <summary>
        /// Turns the recorded click height into an hour offset from opening. heightPerHour is
        /// recalculated from the button height, and the Y is truncated. With a 950-pixel button,
        /// 9.5 hours and a click at Y 345, the offset is 345 / 100 = 3, so 9:00 opening gives
        /// 12:00.
        /// </summary>
        private int selectHourSlot(double buttonHeight)
        {
            heightPerHour = Convert.ToDouble(buttonHeight / cntTimeslot);
            return (int)(posYInButton / heightPerHour);
        }

        #endregion

        #region ------------ Add Appointment ---------------
        /// <summary>
        /// Written on mouse down and read when the following Click runs AddAppointment. The Y is
        /// measured from grdTimeslotPanel's top, which shares a row with the column buttons, so it
        /// counts from the opening hour and not from a shift's top margin.
        /// </summary>
        Point referencePoint;
        double posYInButton;

        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            referencePoint = e.GetPosition(grdTimeslotPanel);
            posYInButton = referencePoint.Y;
        }

        /// <summary>
        /// Books a new appointment in the clicked column. The hour comes from the recorded click,
        /// and the employee comes from the button's Tag. Past hours are refused. The booking dialog
        /// gets the employee, start time, store hours and any caller context. After it closes, the
        /// grid is redrawn and the composed span is marked, whatever the dialog's outcome.
        /// </summary>
        private void AddAppointment(object sender, RoutedEventArgs e)
        {
            Appointment appt = new Appointment();

            var clickedElement = e.Source as FrameworkElement;
            if (clickedElement.Tag == null)
                return;
            appt.Appointment_subject = "Subject  " + clickedElement.Name + "  " + clickedElement.Tag;

            double btnHeight = Convert.ToDouble(((Button)sender).Height);

            int clickedHourSlot = openTime.Hour + selectHourSlot(btnHeight);
            string[] tagName = null;
            char[] delimiters = { '_' };
            tagName = clickedElement.Tag.ToString().Split(delimiters);
            // The Tag "btn_first_last_id" splits into four parts, with the id at index 3 and the
            // names at 1 and 2.
            int employeeID = Convert.ToInt32(tagName[3]);
            string employeeFirstName = tagName[1];
            string employeeLastName = tagName[2];

            appt.Appointment_startTime = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, clickedHourSlot, 0, 0);
            // Compared with the current hour truncated: at 14:40 a click on 14:00 is accepted,
            // while 13:00 is refused.
            if (appt.Appointment_startTime < new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0))
            {
                MyMessageBox.Show("Reservations cannot be made.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            AppointmentNewWindow ani;
            if (callCustomer != null)
            {
                ani = new AppointmentNewWindow(callCustomer);
            }
            else if (!string.IsNullOrEmpty(callPhoneNumber))
            {
                ani = new AppointmentNewWindow(callPhoneNumber);
            }
            else
            {
                ani = new AppointmentNewWindow();
            }

            ani.pos = pos;
            ani.selectedEmployee = employeeList.Find(x => x.Employee_id == employeeID);
            ani.startTime = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, clickedHourSlot, 0, 0);
            ani.timePerHour = timePerHour;

            ani.openTime = openTime;
            ani.closeTime = closeTime;
            // The appointment's end time is never set in this method, so its default value is
            // passed alongside the start.
            ani.BuildTimeComboBox(appt.Appointment_startTime, appt.Appointment_endTime);

            ani.ShowDialog();
            RenderOnBodyOfTimeItem();
            addCalendarViewItems(ani.ComposeStartTime(), ani.ComposeEndTime());
        }
        #endregion

        /// <summary>
        /// Replaces the whole DateRange object rather than changing the existing one's bounds.
        /// </summary>
        private void setDateRangeOfTimeslotPanel(DateTime startDate, DateTime endDate)
        {
            timeslotPanel.DateRange = new DateRange() { Start = startDate, End = endDate };
        }

        private void setDateOfTimeslotPanel(TimeslotPanel empTimeslotPanel, DateTime theDate)
        {
            empTimeslotPanel.DateRange = new DateRange() { Start = theDate, End = theDate.AddDays(1) };
        }
        #region ------------ BUTTON EVENT -------------
        /// <summary>
        /// Switches between Day and Week view from the pressed button's Name. Any other name keeps
        /// the current view. Day view spans the shared panel over one day, and Week view spans it
        /// over the open-day count, both from the first day of the week. The header and grid are
        /// then redrawn, and the event is marked handled.
        /// </summary>
        private void ExecuteDayWeekButton(object sender, RoutedEventArgs e)
        {
            switch ((e.Source as FrameworkElement).Name)
            {
                case "btnDay":
                    currentViewType = DBGlobal.eViewType.Day;
                    break;

                case "btnWeek":
                    currentViewType = DBGlobal.eViewType.Week;
                    break;
            }

            if (currentViewType == DBGlobal.eViewType.Day)
            {
                setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().AddDays(1));
            }
            else
            {
                setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
            }

            PutOnHeader();
            RenderOnBodyOfTimeItem();
            e.Handled = true;
        }

        /// <summary>
        /// Moves one day or one week depending on the view, through the CurrentDate setter, which
        /// already renders. The header and grid are then drawn once more, and the event is marked
        /// handled.
        /// </summary>
        private void ExecuteNextPrevButton(object sender, RoutedEventArgs e)
        {
            switch ((e.Source as FrameworkElement).Name)
            {
                case "btnPrev":
                    if (currentViewType == DBGlobal.eViewType.Week)
                    {
                        this.OnExecutedPrevWeek();
                    }
                    else if (currentViewType == DBGlobal.eViewType.Day)
                    {
                        this.OnExecutedPrevDay();
                    }

                    SkipHolidayInStore("btnPrev");

                    break;

                case "btnNext":
                    if (currentViewType == DBGlobal.eViewType.Week)
                    {
                        this.OnExecutedNextWeek();
                    }
                    else if (currentViewType == DBGlobal.eViewType.Day)
                    {
                        this.OnExecutedNextDay();
                    }

                    SkipHolidayInStore("btnNext");

                    break;
            }
            PutOnHeader();
            RenderOnBodyOfTimeItem();
            e.Handled = true;
        }

        private void SkipHolidayInStore(string buttonName)
        {
        }



        /// <summary>
        /// Assumes a date is selected. When the selection is cleared, SelectedDate has no value and
        /// .Value throws.
        /// </summary>
        private void calendar_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CurrentDate = calendar.SelectedDate.Value;
        }

        /// <summary>
        /// Scroll position kept by this code instead of read from the viewer, clamped between 0 and
        /// ScrollableWidth. With an 800-pixel step and 1000 scrollable: right goes to 800, right
        /// again is clamped to 1000, and left goes to 200.
        /// </summary>
        double currentHorizontal = 0;
        double ScrollHorizontalOffset;
        private void btnLeftTimeslot_Click(object sender, RoutedEventArgs e)
        {
            currentHorizontal -= ScrollHorizontalOffset;
            if (currentHorizontal < 0)
            {
                currentHorizontal = 0;
            }
            scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
        }

        private void btnRightTimeslot_Click(object sender, RoutedEventArgs e)
        {
            currentHorizontal += ScrollHorizontalOffset;
            if (currentHorizontal > scViewerEmployeeTimeSlot.ScrollableWidth)
            {
                currentHorizontal = scViewerEmployeeTimeSlot.ScrollableWidth;
            }
            scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
        }

        /// <summary>
        /// Jumps to the leftmost column and resets the tracked offset so later steps start from 0.
        /// </summary>
        private void btnPrevTimeslot_Click(object sender, RoutedEventArgs e)
        {
            scViewerEmployeeTimeSlot.ScrollToLeftEnd();
            currentHorizontal = 0;
        }

        /// <summary>
        /// Jumps to the rightmost column and records that offset, so a following left step starts
        /// from the end.
        /// </summary>
        private void btnNextTimeslot_Click(object sender, RoutedEventArgs e)
        {
            scViewerEmployeeTimeSlot.ScrollToRightEnd();
            currentHorizontal = scViewerEmployeeTimeSlot.ScrollableWidth;
        }

        #endregion
        #region ------------ WAITING LIST Event ------------

        private void lstBoxWaitingList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstBoxWaitingList.Items.Count > 0)
            {
                if (lstBoxWaitingList.SelectedIndex >= 0)
                {
                    int selectedIndex = lstBoxWaitingList.SelectedIndex;
                    Appointment selectedItem = (Appointment)lstBoxWaitingList.SelectedItem;
                }
            }
        }

        /// <summary>
        /// Opens the detail dialog for a double-clicked waiting-list entry, built the same way as
        /// for a clicked appointment button.
        /// </summary>
        private void listViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Appointment appt = (Appointment)(sender as ListViewItem).Content;

            AppointmentInformationWindow am = new AppointmentInformationWindow();
            am.Owner = this;
            am.pos = pos;
            am.selectedAppointment = appt;
            string serviceNames = "";
            foreach (AppointmentDetail detail in appt.AppointmentDetailList)
            {
                if (detail.Appointment_id == appt.Appointment_id)
                {
                    serviceNames += detail.Service_name + "\r\n";
                }
            }
            am.servicesName = serviceNames;
            am.appointmentDetailList = appt.AppointmentDetailList;
            am.ShowDialog();
        }

        /// <summary>
        /// Moves the selection one row up and scrolls it into view. Nothing happens when no row is
        /// selected or the first row is already selected.
        /// </summary>
        private void btnWaitingListUp_Click(object sender, RoutedEventArgs e)
        {
            int itemSelAt = lstBoxWaitingList.SelectedIndex; // current selected item index
            if (itemSelAt < 0) // valid nothing has been selected yet
            {
                itemSelAt = 0;
                return;
            }
            else
            {
                int itemSelAtNew = itemSelAt - 1; // deduct 1 to move up
                if (itemSelAtNew >= 0) // if the new selection is not out of bounds
                {
                    lstBoxWaitingList.SelectedIndex = itemSelAtNew; // update new selection
                    itemSelAt = itemSelAtNew; // track new cur selections

                    // Force update on visual
                    lstBoxWaitingList.UpdateLayout(); // update list to force item (UI) to update?
                    lstBoxWaitingList.ScrollIntoView(lstBoxWaitingList.SelectedItem); // ensure new selection in view
                }
                else
                {
                    itemSelAt = 0; // reset count to 0 to prevent negative count in other events
                }
            }
        }

        /// <summary>
        /// Moves the selection one row down and scrolls it into view. With nothing selected,
        /// SelectedIndex is −1, so the first row becomes selected. On the last row nothing changes.
        /// </summary>
        private void btnWaitingListDown_Click(object sender, RoutedEventArgs e)
        {
            int itemSelAt = lstBoxWaitingList.SelectedIndex; // current selected item index

            if (itemSelAt == lstBoxWaitingList.Items.Count)
            {
                itemSelAt = lstBoxWaitingList.Items.Count;
                return;
            }
            else
            {
                int itemSelAtNew = itemSelAt + 1; // add 1 to move down
                if (itemSelAtNew < lstBoxWaitingList.Items.Count) // if the new selection is not out of bounds
                {
                    lstBoxWaitingList.SelectedIndex = itemSelAtNew; // update new selection
                    itemSelAt = itemSelAtNew; // track new cur selections

                    // Force update on visual
                    lstBoxWaitingList.UpdateLayout(); // update list to force item (UI) to update?
                    lstBoxWaitingList.ScrollIntoView(lstBoxWaitingList.SelectedItem); // ensure new selection in view
                }
                else
                {
                    itemSelAt = lstBoxWaitingList.Items.Count; // reset count to prevent going out of bounds in other events
                }
            }
        }
        #endregion

        /// <summary>
        /// Opens a new SalesWindow sharing pos, or focuses the open window titled "Sales Window".
        /// This window closes in either case.
        /// </summary>
        private void btnSales_Click(object sender, RoutedEventArgs e)
        {
            if (!Util.IsWindowOpen<SalesWindow>())
            {
                SalesWindow salesWindow = new SalesWindow();
                salesWindow.pos = this.pos;
                salesWindow.Show();
            }
            else
            {
                foreach (Window item in Application.Current.Windows)
                {
                    if (item.Title == "Sales Window")
                    {
                        item.Focus();
                        break;
                    }
                }
            }
            this.Close();
        }

        /// <summary>
        /// Goes back to the present moment through the CurrentDate setter, which redraws the grid.
        /// </summary>
        private void btnGoToday_Click(object sender, RoutedEventArgs e)
        {
            this.CurrentDate = DateTime.Now;
        }

        /// <summary>
        /// The status dialog gets pos and runs modally over this window.
        /// </summary>
        private void btnStatus_Click(object sender, RoutedEventArgs e)
        {
            AppointmentStatusWindow status = new AppointmentStatusWindow();
            status.Owner = this;
            status.pos = pos;
            status.ShowDialog();
        }

        /// <summary>
        /// Sends the whole time table border, with its ledger and columns as currently drawn, to
        /// the printer chosen in the dialog.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();

            if (printDialog.ShowDialog() == true)
            {
                printDialog.PrintVisual(brdTimeTable, "My Canvas");
            }
        }
    }
}
