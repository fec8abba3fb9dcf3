/*
 * Drives a full-screen appointment board for the date held in currentDate: an hour ledger on the
 * left, one column per employee working that weekday, and one button per appointment, placed on
 * that employee's TimeslotPanel by its start and end time. Window_Loaded takes the shared lists
 * from pos, selects the day view and reloads appointments through displayAppointment, then counts
 * overlapping bookings. displayAppointment rebuilds workTimeList with SetWorkTime before
 * RenderOnBodyOfTimeItem reads it through initGlobalValue. When Global.UseCloudingReport is "1", a
 * 50-second timer repeats that reload, and every third tick a background worker pushes future
 * local appointments that are absent from the cloud table. A click on an empty column carries the
 * pointer position stored by PreviewMouseLeftButtonDown into AddAppointment, which turns it into
 * an hour and half hour using the shared heightPerHour and openTime.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using static SalonDB.MyMessageBox;

namespace Salon
{
    /// <summary>
    /// AppointWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointWindowFHD : Window
    {
        /// <summary>
        /// Supplies the company settings, the config and the shared appointment, employee,
        /// customer, service and category lists; the caller must assign it before the window loads,
        /// because Window_Loaded and every render read it directly.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Today's appointments with status "Waiting"; each render clears and refills this same
        /// instance, which is then bound to lstBoxWaitingList.
        /// </summary>
        List<Appointment> waitingList = new List<Appointment>();
        /// <summary>
        /// Holds seven entries, Monday through Sunday, rebuilt by SetWorkTime; initGlobalValue, the
        /// week-view column count and each employee column look up a weekday here.
        /// </summary>
        List<WorkTime> workTimeList = new List<WorkTime>();

        /// <summary>
        /// One-second clock that only updates lbl_Current_Time.
        /// </summary>
        private DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Refresh timer; it ticks every 50 seconds and does work only when cloud reporting is on.
        /// </summary>
        private DispatcherTimer dt1Min;

        /// <summary>
        /// Number of refresh ticks since load; on every third tick, roughly every 150 seconds, the
        /// missing-appointment worker is also started.
        /// </summary>
        private long lTimerTotalCount = 0;

        /// <summary>
        /// Created only when Global.UseCloudingReport is "1" and stays null otherwise; dt1Min_Tick
        /// returns under the same condition before it touches the worker.
        /// </summary>
        private BackgroundWorker _bgWorkerCheckMissingAppoint;

        /// <summary>
        /// Appointments loaded by displayAppointment and drawn into the employee columns; the same
        /// list object is also stored in pos.appointmentList.
        /// </summary>
        private List<Appointment> appointmentList;
        private List<Employee> employeeList;
        private List<Customer> customerList;
        private List<Service> serviceList;
        private List<Holiday> holidayList;

        /// <summary>
        /// Set by the customer constructor; when present, AddAppointment opens the new-appointment
        /// window with this customer and ignores callPhoneNumber.
        /// </summary>
        private Customer callCustomer;
        private string callPhoneNumber;

        /// <summary>
        /// Today's store hours taken from workTimeList; the date part is 1/1/1, and openTime's
        /// minute is 0 because SetWorkTime keeps only the opening hour.
        /// </summary>
        private DateTime openTime;
        private DateTime closeTime;

        private Global.eViewType currentViewType;

        /// <summary>
        /// Open span in fractional hours, e.g. 9:00 to 20:30 gives 11.5; it is the divisor in every
        /// height calculation.
        /// </summary>
        private double cntTimeslot;

        private int cntHorizontalCell;

        private int timePerHour;

        /// <summary>
        /// Upper bound on how many employee columns share the visible width; it starts from config
        /// in initGlobalValue and is recalculated on each day-view render.
        /// </summary>
        private int MaxHorizontalCell;

        /// <summary>
        /// Pixels per hour of the time grid; initGlobalValue sets it from grdTimeslotPanel, and
        /// selectHourSlot and selectMinSlot overwrite it from the clicked button's height.
        /// </summary>
        private double heightPerHour;
        private double heightPerMinute;

        /// <summary>
        /// Last left press inside an empty slot, relative to grdTimeslotPanel;
        /// PreviewMouseLeftButtonDown fills it before the Click handler AddAppointment reads
        /// posYInButton.
        /// </summary>
        private Point referencePoint;
        private double posYInButton;

        /// <summary>
        /// Size of one horizontal scroll step, taken from the scroll viewer's width at load;
        /// currentHorizontal is the offset the scroll buttons track, kept between 0 and
        /// ScrollableWidth.
        /// </summary>
        private double ScrollHorizontalOffset;
        private double currentHorizontal;

        /// <summary>
        /// Lower bound on columns per width, so one employee column is at most half of
        /// CalendarDay.ActualWidth.
        /// </summary>
        private int MinHorizontalCell = 2;

        string ForegroundColor = "#FF9493CF";

        string BorderColor = "#FF6593CF";

        /// <summary>
        /// Appointments that the last checkDuplicatedAppoint run found overlapping; handed to the
        /// duplicate list window.
        /// </summary>
        private List<Appointment> doubleListBuffer = new List<Appointment>();

        /// <summary>
        /// Shared panel attached to grdTimeslotPanel by SetTimeslotPanel. The day view hides it and
        /// draws per-employee panels instead. The week view shows it, and addCalendarViewItems
        /// draws onto it.
        /// </summary>
        private TimeslotPanel timeslotPanel = new TimeslotPanel();

        /// <summary>
        /// Backing field of CurrentDate; assign through the property when the board should redraw,
        /// because setting the field alone renders nothing.
        /// </summary>
        private DateTime currentDate = DateTime.Now;

        public AppointWindowFHD()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Used when opening the board for a known customer; the customer is only remembered for
        /// AddAppointment.
        /// </summary>
        public AppointWindowFHD(Customer customer)
        {
            InitializeComponent();
            Util.FullScreen(this);
            callCustomer = customer;
        }

        /// <summary>
        /// Used when opening the board with a phone number; the number is passed to each
        /// new-appointment window opened from an empty slot, unless a customer was also given.
        /// </summary>
        public AppointWindowFHD(string phoneNum)
        {
            InitializeComponent();
            Util.FullScreen(this);
            callPhoneNumber = phoneNum;
        }

        /// <summary>
        /// The getter recomputes the count on every read and caches it in the field. The day view
        /// counts every employee in employeeList, not just those working today. The week view
        /// counts the days flagged open. Any other view returns the last stored value. With 8
        /// employees and 6 open days, it gives 8 in the day view and 6 in the week view.
        /// </summary>
        public int CntHorizontalCell
        {
            get
            {
                if (currentViewType == Global.eViewType.DAY)
                {
                    cntHorizontalCell = employeeList.Count;
                }
                else if (currentViewType == Global.eViewType.WEEK)
                {
                    cntHorizontalCell = workTimeList.FindAll(x => x.OpenOrClose).Count();
                }

                return cntHorizontalCell;
            }
            set
            {
                cntHorizontalCell = value;
            }
        }

        /// <summary>
        /// 새로 고침 할 때
        /// </summary>
        private void initGlobalValue()
        {
            // Requires SetWorkTime to have filled workTimeList first; without an entry for the
            // weekday, Find returns null and this line throws.
            openTime = workTimeList.Find(x => x.DayOfWeek == currentDate.DayOfWeek).OpenTime;
            closeTime = workTimeList.Find(x => x.DayOfWeek == currentDate.DayOfWeek).CloseTime;
            cntTimeslot = getTimeslotHours(openTime, closeTime);
            // These config values are read on each refresh; the day branch of
            // RenderOnBodyOfTimeItem overrides MaxHorizontalCell again.
            MaxHorizontalCell = pos.posSystemConfig.employees_of_appointment;
            timePerHour = pos.posSystemConfig.time_per_hour;
            // The scale comes from the panel's rendered height, which is 0 before layout. For
            // example, 690 px over 11.5 hours gives 60 px per hour and 1 px per minute.
            heightPerHour = Convert.ToDouble(this.grdTimeslotPanel.ActualHeight / this.cntTimeslot);
            heightPerMinute = heightPerHour / 60;
        }

        /// <summary>
        /// Rebuilds workTimeList from the company's per-day settings. When any read throws, for
        /// example because pos.company is null, it shows the error and returns false, and
        /// displayAppointment then stops before rendering.
        /// </summary>
        private bool SetWorkTime()
        {
            bool result = false;
            try
            {
                // Clearing first keeps exactly seven entries however often this runs, so a lookup
                // by weekday never meets a stale duplicate.
                workTimeList.Clear();

                // 1 - Monday
                workTimeList.Add(new WorkTime { DayOfWeek = System.DayOfWeek.Monday });
                // Only the opening hour is kept, so an opening at 9:30 is treated as 9:00; the
                // closing time keeps hours, minutes and seconds.
                workTimeList.Last().OpenTime = new DateTime(1, 1, 1, pos.company.Company_mon_open.Hour, 0, 0);
                workTimeList.Last().CloseTime = new DateTime(
                    1, 1, 1, pos.company.Company_mon_close.Hour, pos.company.Company_mon_close.Minute,
                    pos.company.Company_mon_close.Second);
                // A day counts as open only when the stored text equals "Open" exactly; any other
                // text, including a different casing, marks it closed.
                workTimeList.Last().OpenOrClose = pos.company.Company_mon == "Open" ? true : false;

                // 2 - Tuesday
                workTimeList.Add(new WorkTime { DayOfWeek = System.DayOfWeek.Tuesday });
                workTimeList.Last().OpenTime = new DateTime(1, 1, 1, pos.company.Company_tue_open.Hour, 0, 0);
                workTimeList.Last().CloseTime = new DateTime(
                    1, 1, 1, pos.company.Company_tue_close.Hour, pos.company.Company_tue_close.Minute,
                    pos.company.Company_tue_close.Second);
                workTimeList.Last().OpenOrClose = pos.company.Company_tue == "Open" ? true : false;

                // 3 - Wednesday
                workTimeList.Add(new WorkTime { DayOfWeek = System.DayOfWeek.Wednesday });
                workTimeList.Last().OpenTime = new DateTime(1, 1, 1, pos.company.Company_wed_open.Hour, 0, 0);
                workTimeList.Last().CloseTime = new DateTime(
                    1, 1, 1, pos.company.Company_wed_close.Hour, pos.company.Company_wed_close.Minute,
                    pos.company.Company_wed_close.Second);
                workTimeList.Last().OpenOrClose = pos.company.Company_wed == "Open" ? true : false;

                // 4 - Thursday
                workTimeList.Add(new WorkTime { DayOfWeek = System.DayOfWeek.Thursday });
                workTimeList.Last().OpenTime = new DateTime(1, 1, 1, pos.company.Company_thu_open.Hour, 0, 0);
                workTimeList.Last().CloseTime = new DateTime(
                    1, 1, 1, pos.company.Company_thu_close.Hour, pos.company.Company_thu_close.Minute,
                    pos.company.Company_thu_close.Second);
                workTimeList.Last().OpenOrClose = pos.company.Company_thu == "Open" ? true : false;

                // 5 - Friday
                workTimeList.Add(new WorkTime { DayOfWeek = System.DayOfWeek.Friday });
                workTimeList.Last().OpenTime = new DateTime(1, 1, 1, pos.company.Company_fri_open.Hour, 0, 0);
                workTimeList.Last().CloseTime = new DateTime(
                    1, 1, 1, pos.company.Company_fri_close.Hour, pos.company.Company_fri_close.Minute,
                    pos.company.Company_fri_close.Second);
                workTimeList.Last().OpenOrClose = pos.company.Company_fri == "Open" ? true : false;

                // 6 - Saturday
                workTimeList.Add(new WorkTime { DayOfWeek = System.DayOfWeek.Saturday });
                workTimeList.Last().OpenTime = new DateTime(1, 1, 1, pos.company.Company_sat_open.Hour, 0, 0);
                workTimeList.Last().CloseTime = new DateTime(
                    1, 1, 1, pos.company.Company_sat_close.Hour, pos.company.Company_sat_close.Minute,
                    pos.company.Company_sat_close.Second);
                workTimeList.Last().OpenOrClose = pos.company.Company_sat == "Open" ? true : false;

                // 0 - Sunday
                workTimeList.Add(new WorkTime { DayOfWeek = System.DayOfWeek.Sunday });
                workTimeList.Last().OpenTime = new DateTime(1, 1, 1, pos.company.Company_sun_open.Hour, 0, 0);
                workTimeList.Last().CloseTime = new DateTime(
                    1, 1, 1, pos.company.Company_sun_close.Hour, pos.company.Company_sun_close.Minute,
                    pos.company.Company_sun_close.Second);
                workTimeList.Last().OpenOrClose = pos.company.Company_sun == "Open" ? true : false;

                result = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : SetWorkTime", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Order matters here. The lists are taken from pos before SetTimeslotPanel reads
        /// CntHorizontalCell. displayAppointment refreshes pos.appointmentList before
        /// checkDuplicatedAppoint scans it. Any exception skips the remaining steps and is only
        /// shown in a message box.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resetting the tick counter means the first worker run happens on the third
                // refresh after load.
                lTimerTotalCount = 0;

                BrushConverter bc = new BrushConverter();

                // The legend uses the same fills as the day view's appointment buttons for each
                // status, so a change to one should be made in both places.
                this.rectAppointment.Fill = (Brush)bc.ConvertFrom("#FF1afe6a");
                this.rectWaiting.Fill     = (Brush)bc.ConvertFrom("#FFfd1dfd");
                this.rectEntry.Fill       = (Brush)bc.ConvertFrom("#FF00fcff");
                this.rectDone.Fill        = (Brush)bc.ConvertFrom("#FFff0000");
                this.rectPaid.Fill        = (Brush)bc.ConvertFrom("YELLOW");

                // These assignments share the pos list objects rather than copying them, so
                // customers that getOnlineAppointment later appends to pos.customerList are also
                // seen through customerList.
                serviceList = pos.serviceList;
                employeeList = pos.employeeList;
                customerList = pos.customerList;

                // Selects the day view and attaches the shared panel before the first render,
                // which branches on currentViewType.
                SetTimeslotPanel();

                getOnlineAppointment();
                displayAppointment();

                // One scroll step equals the viewport width, so the left and right buttons move by
                // one page.
                ScrollHorizontalOffset = scViewerEmployeeTimeSlot.ActualWidth;

                // The count panel is shown only when the business type is exactly "Nail".
                if (Global.sBusinessType == "Nail")
                {
                    grdCount.Visibility = Visibility.Visible;
                }
                else
                {
                    grdCount.Visibility = Visibility.Collapsed;
                }

                dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
                // Sets the clock text at once instead of waiting a second for the first tick.
                lbl_Current_Time.Content = DateTime.Now.ToString();

                dt1Min = new DispatcherTimer();
                dt1Min.Tick += new EventHandler(dt1Min_Tick);
                // The interval is 50 seconds despite the timer's name.
                dt1Min.Interval = TimeSpan.FromSeconds(50);
                dt1Min.Start();
                lbl_Current_Time.Content = DateTime.Now.ToString();

                if (Global.UseCloudingReport == "1")
                {
                    _bgWorkerCheckMissingAppoint = new BackgroundWorker();
                    // Only DoWork is wired, so the worker reports nothing back to the window; its
                    // results appear only in the log file.
                    _bgWorkerCheckMissingAppoint.DoWork += new DoWorkEventHandler(this.ExcuteBgWorkMissingAppoint);
                }

                // Runs after displayAppointment so the overlap count uses the freshly loaded
                // pos.appointmentList.
                checkDuplicatedAppoint();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error: Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread through the BackgroundWorker. It collects future local
        /// appointments with Status 0 or 3 and fetches the cloud table once. Each appointment with
        /// no row whose Local_ID equals its Appointment_id is posted to the cloud and logged. When
        /// the cloud table is null, nothing is posted and each candidate is only logged.
        /// </summary>
        private void ExcuteBgWorkMissingAppoint(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (Global.UseCloudingReport != "1")
                {
                    return;
                }

                // 앞으로 타임아웃될 Appointment
                List<Appointment> TimeoutApptList = pos.appointmentList
                    .Where(x => x.Appointment_startTime > DateTime.Now
                        && (x.Status == 0 || x.Status == 3))
                    .ToList();

                // 클라우드 DB에 있는 미래의 Appointment
                DataTable cloudAppointDT = null;
                // Fetched once before the loop, so every candidate is compared against the same
                // snapshot.
                cloudAppointDT = new Appointment().getLocalAppointmentFromCloudDB();

                foreach (Appointment localAppointment in TimeoutApptList)
                {
                    if (cloudAppointDT == null) // 클라우드 DB에 없음
                    {
                        // The start time is checked again because DateTime.Now has moved on since
                        // the filter ran; an appointment that has started in the meantime is
                        // skipped.
                        if (localAppointment.Appointment_startTime > DateTime.Now)
                        {
                            // Logs the start time and customer name with a "cloud null" suffix;
                            // nothing is sent.
                            writeMessageToFile(localAppointment.Appointment_startTime.ToString() + " "
                                + localAppointment.Appointment_customer_name + " - cloud null");
                        }
                    }
                    // 로컬 DB의 Appointment가 클라우드 DB에 없는 경우, 클라우드 DB에 등록함
                    // check whether appointment_id from cloudDB is equal appointment_id from localDB
                    else if (localAppointment.Appointment_startTime > DateTime.Now
                        && !Util.getRows(cloudAppointDT)
                        .Any(row => (row["Local_ID"] != DBNull.Value) && (System.Convert.ToInt32(row["Local_ID"]) == localAppointment.Appointment_id)))
                    {
                        // The match above ignores rows whose Local_ID is DBNull, so such rows
                        // never count as the cloud copy of a local appointment. The phone number,
                        // start time, local id and service list are sent.
                        localAppointment.addAppointmentToCloudDB(
                            localAppointment.Appointment_customer_phone,
                            "",
                            localAppointment.Appointment_startTime,
                            localAppointment.Appointment_id,
                            pos.serviceList);
                        // Writes one log line per appointment pushed.
                        writeMessageToFile(localAppointment.Appointment_startTime.ToString() + " "
                            + localAppointment.Appointment_customer_name);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, STR_ERROR + " : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Appends one timestamped line to a daily text file under a logs folder in the current
        /// working directory, creating the folder when it is absent. Any exception is swallowed, so
        /// logging never stops the sync loop.
        /// </summary>
        private void writeMessageToFile(string parMessage)
        {
            try
            {
                // Resolved against the process's current directory, which can differ from the
                // executable's folder.
                string workingDir = System.IO.Directory.GetCurrentDirectory() + "\\logs";
                if (!System.IO.Directory.Exists(workingDir))
                {
                    System.IO.Directory.CreateDirectory(workingDir);
                }
                // The name joins month, day and year without separators or zero padding.
                string fileName = DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + DateTime.Now.Year + "-Appointment.txt";
                string filePath = System.IO.Path.Combine(workingDir, fileName);
                // Append mode adds to an existing file; the using block closes the file after each
                // line.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, true))
                {
                    sw.Write(DateTime.Now + "  ");
                    sw.WriteLine(parMessage);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Keeps each appointment starting after midnight today that overlaps another appointment
        /// of the same employee with a different id, checked against all of pos.appointmentList
        /// including past entries. Six tests cover equal start, equal end, the other starting
        /// inside this one, the other lying inside it, the other ending inside it and the other
        /// covering it. For one employee, 10:00-11:00 and 10:30-11:30 are both kept, the first by
        /// the starts-inside test and the second by the ends-inside test, giving a count of 2.
        /// </summary>
        private void checkDuplicatedAppoint()
        {
            // There are two identical snapshots. candidateList is enumerated while items are removed
            // from dupList, because removing from the list being enumerated would throw.
            List<Appointment> candidateList = new List<Appointment>(
                pos.appointmentList.ToList()
                    .Where(x => x.Appointment_startTime > DateTime.Today)
                    .ToList()
                );

            List<Appointment> dupList = new List<Appointment>(
                pos.appointmentList.ToList()
                    .Where(x => x.Appointment_startTime > DateTime.Today)
                    .ToList()
                );

            foreach (Appointment apt1 in candidateList)
            {
                // ix1 matches another appointment of this employee that starts at the same moment.
                int ix1 = pos.appointmentList.FindIndex(x => x.Appointment_startTime == apt1.Appointment_startTime
                                                      && x.Appointment_id != apt1.Appointment_id
                                                      && x.Appointment_employee_id == apt1.Appointment_employee_id);

                // ix2 matches another that ends at the same moment; like ix1, it needs no date
                // test because equal DateTimes share a date.
                int ix2 = pos.appointmentList.FindIndex(x => x.Appointment_endTime == apt1.Appointment_endTime
                                                      && x.Appointment_id != apt1.Appointment_id
                                                      && x.Appointment_employee_id == apt1.Appointment_employee_id);
                // ix3 matches another that starts inside this span; the end bound is exclusive, so
                // a booking that starts exactly when this one ends does not count. Dates are
                // compared as short date strings in the current culture, which limits the match to
                // the same calendar day.
                int ix3 = pos.appointmentList.FindIndex(x => x.Appointment_startTime.ToShortDateString() == apt1.Appointment_startTime.ToShortDateString()
                    && x.Appointment_employee_id == apt1.Appointment_employee_id
                    && x.Appointment_id != apt1.Appointment_id
                    && (x.Appointment_startTime < apt1.Appointment_endTime && x.Appointment_startTime >= apt1.Appointment_startTime));
                // ix4 matches another that starts and ends within this one, e.g. 10:15-10:45
                // inside 10:00-11:00.
                int ix4 = pos.appointmentList.FindIndex(x => x.Appointment_startTime.ToShortDateString() == apt1.Appointment_startTime.ToShortDateString()
                    && x.Appointment_employee_id == apt1.Appointment_employee_id
                    && x.Appointment_id != apt1.Appointment_id
                    && (x.Appointment_startTime >= apt1.Appointment_startTime && x.Appointment_endTime <= apt1.Appointment_endTime));
                // ix5 matches another that starts at or before this one and ends inside it, e.g.
                // 9:30-10:30 against 10:00-11:00.
                int ix5 = pos.appointmentList.FindIndex(x => x.Appointment_startTime.ToShortDateString() == apt1.Appointment_startTime.ToShortDateString()
                    && x.Appointment_employee_id == apt1.Appointment_employee_id
                    && x.Appointment_id != apt1.Appointment_id
                    && (x.Appointment_startTime <= apt1.Appointment_startTime && x.Appointment_endTime > apt1.Appointment_startTime && x.Appointment_endTime <= apt1.Appointment_endTime));
                // ix6 matches another that covers this one entirely, e.g. 9:00-12:00 against
                // 10:00-11:00.
                int ix6 = pos.appointmentList.FindIndex(x => x.Appointment_startTime.ToShortDateString() == apt1.Appointment_startTime.ToShortDateString()
                    && x.Appointment_employee_id == apt1.Appointment_employee_id
                    && x.Appointment_id != apt1.Appointment_id
                    && (x.Appointment_startTime <= apt1.Appointment_startTime && x.Appointment_endTime >= apt1.Appointment_endTime));

                // An appointment is dropped only when it fails all six tests, so any single match
                // keeps it. Back-to-back bookings such as 10:00-11:00 and 11:00-12:00 fail every
                // test and are not counted.
                if (ix1 <= -1 && ix2 <= -1 && ix3 <= -1 && ix4 <= -1 && ix5 <= -1 && ix6 <= -1)
                {
                    dupList.Remove(apt1);
                }
            }

            // lblDup shows how many appointments were kept.
            lblDup.Content = dupList.Count();

            // The buffer refers to dupList itself, not a copy, and btnDup_Click passes it on.
            doubleListBuffer = dupList;
        }
        /// <summary>
        /// Reloads appointments, shares them through pos.appointmentList, rebuilds the weekly hours
        /// and redraws; every dialog that can change data is followed by a call to this. The limit
        /// passed to GetAppointmentInfo is midnight today plus PosSystemConfig.day_of_appointment
        /// days, e.g. 30 days after today's midnight for a value of 30.
        /// </summary>
        private void displayAppointment()
        {
            Appointment appointment = new Appointment();
            appointmentList = new List<Appointment>();

            DateTime dateAfterAppointmentDays = new DateTime(
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)
                + TimeSpan.FromDays(PosSystemConfig.day_of_appointment);

            appointmentList = appointment.GetAppointmentInfo(dateAfterAppointmentDays);

            // After this assignment, the worker and checkDuplicatedAppoint both read this load.
            pos.appointmentList = appointmentList;

            // 요일별 영업시간 설정
            if (!SetWorkTime())
            {
                MyMessageBox.Show("Not load work time", "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Rendering needs workTimeList filled, so it runs only after SetWorkTime succeeds.
            RenderOnBodyOfTimeItem();
        }
        #region Dispatcher Timer
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            this.lbl_Current_Time.Content = DateTime.Now.ToString();
        }
        /// <summary>
        /// Refresh cycle: pull cloud appointments, reload and redraw, recount overlaps, and on
        /// every third tick start the worker unless it is still running. RunWorkerAsync on a busy
        /// BackgroundWorker throws InvalidOperationException, which the IsBusy check prevents. The
        /// worker starts when the counter reaches 3, 6, 9 and so on.
        /// </summary>
        private void dt1Min_Tick(object sender, EventArgs e)
        {
            if (Global.UseCloudingReport != "1")
            {
                return;
            }

            // The counter grows only on ticks that pass the cloud check.
            lTimerTotalCount += 1;
            getOnlineAppointment();
            displayAppointment();

            checkDuplicatedAppoint();

            if (!_bgWorkerCheckMissingAppoint.IsBusy && (lTimerTotalCount % 3 == 0))
            {
                _bgWorkerCheckMissingAppoint.RunWorkerAsync();
            }
        }


        #endregion
        /// <summary>
        /// Asks the cloud for online bookings, using the service and category lists, and appends
        /// each customer that the call collected to pos.customerList as is. Does nothing unless
        /// cloud reporting is on.
        /// </summary>
        private void getOnlineAppointment()
        {
            if (Global.UseCloudingReport != "1")
            {
                return;
            }

            Appointment cloudAppointment = new Appointment();
            cloudAppointment.getOnlineAppointFromCloudDB(serviceList, pos.categoryList);

            // Appending to the shared list, which customerList has referred to since load, lets
            // SelectAppointment_Click find these customers.
            if (cloudAppointment.CustomerList.Count > 0)
            {
                foreach (Customer newCustomer in cloudAppointment.CustomerList)
                {
                    pos.customerList.Add(newCustomer);
                }
            }
        }

        /// <summary>
        /// Both timers are stopped before closing, because a started DispatcherTimer is held by the
        /// dispatcher and would keep ticking, and refreshing, after the window has closed.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Stop();
            dt1Min.Stop();

            Close();
        }

        /**
         * This doesn't just rendering a panel.
         * Even though it includes a block which is used for rendering time item,
         * its main purpose is adjusting height of employee time slot panel.
         * 
         * 패널을 렌더링하는 것만 있지 않습니다. 
         * 시간 항목을 렌더링하는 데 사용되는 블록이 포함되어 있지만 
         * 기본 목적은 직원 시간 슬롯 패널의 높이를 조정하는 것입니다.
         */
        public void RenderOnBodyOfTimeItem()
        {
            // Recomputes store hours, slot count and pixel scale for currentDate before anything
            // is drawn; every position below depends on these values.
            initGlobalValue();

            // The waiting list is rebuilt from appointmentList on each render; only entries with
            // status "Waiting" that start today qualify.
            waitingList.Clear();
            foreach (var item in appointmentList)
            {
                string status = item.Appointment_status;

                switch (status)
                {
                    case "Waiting":
                        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                        // Only the date is compared with today's.
                        if (item.Appointment_startTime.Date == today)
                        {
                            waitingList.Add(item);
                        }
                        break;

                    default:
                        break;
                }
            }

            // The employee columns and their headers are both cleared, so repeated renders do not
            // stack columns.
            stkPanCalendarDay.Children.Clear();
            stkHorizontal.Children.Clear();

            BrushConverter bc = new BrushConverter();

            /**
             * Ledger length
             */
            #region SHOW_THE_LEDGER_SIDE_OF_HOURS
            try
            {
                stkPanCalendarLedger.Children.Clear();
                // The loop runs from the opening hour through the opening hour plus the fractional
                // slot count. So 9:00 with 11.5 hours draws rows 9 to 20, twelve rows, and 9:00
                // with 11 hours also draws twelve, the last labelled 8:00 PM.
                for (int iOpen = openTime.Hour; iOpen <= openTime.Hour + cntTimeslot; iOpen++)
                {
                    TextBlock tbHour = new TextBlock();
                    tbHour.Foreground = (Brush)bc.ConvertFrom(ForegroundColor);
                    tbHour.HorizontalAlignment = HorizontalAlignment.Right;
                    tbHour.Margin = new Thickness(0, 0, 5, 0);
                    tbHour.FontSize = 12;
                    // 12-hour labels: 13 becomes 1:00 and 12 stays 12:00; hours of 12 and above
                    // get PM, so noon reads 12:00 PM.
                    if (iOpen >= 13)
                    {
                        tbHour.Text = (iOpen - 12).ToString() + ":00";
                    }
                    else
                    {
                        tbHour.Text = iOpen.ToString() + ":00";
                    }

                    TextBlock tbAmPm = new TextBlock();
                    tbAmPm.Foreground = (Brush)bc.ConvertFrom(ForegroundColor);
                    tbAmPm.HorizontalAlignment = HorizontalAlignment.Right;
                    tbAmPm.Margin = new Thickness(0, 0, 5, 0);
                    tbAmPm.FontSize = 12;
                    if (iOpen >= 12)
                        tbAmPm.Text = "PM";
                    else
                        tbAmPm.Text = "AM";

                    StackPanel spHour = new StackPanel();
                    spHour.VerticalAlignment = VerticalAlignment.Top;
                    spHour.HorizontalAlignment = HorizontalAlignment.Right;
                    spHour.Orientation = Orientation.Vertical;
                    spHour.Children.Add(tbHour);
                    spHour.Children.Add(tbAmPm);

                    Border brdHour = new Border();
                    brdHour.BorderThickness = new Thickness(0, 0, 1, 1);
                    brdHour.BorderBrush = (Brush)bc.ConvertFrom(BorderColor);
                    brdHour.CornerRadius = new CornerRadius(0);
                    brdHour.Margin = new Thickness(0);
                    // Each ledger row is exactly heightPerHour tall, so the rows line up with the
                    // scale used for appointment heights.
                    brdHour.Height = heightPerHour;
                    brdHour.Child = spHour;

                    stkPanCalendarLedger.Children.Add(brdHour);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            #endregion SHOW_THE_LEDGER_SIDE_OF_HOURS

            /**
             * This is the width of a single button.
             * It will be divided by the total count of employees as horizontal.
             */
            double calendarWidthPerEmployee = System.Convert.ToDouble(CalendarDay.ActualWidth / CntHorizontalCell);

            // Set the btn default color
            string btnDefaultColor = "#FFffffff";

            #region BELOW BLOCK IS A BODY PART OF TIME SLOT PANEL, WHICH COMPRISES OF EMPLOYEE PANEL.
            // The column width starts as CalendarDay's width divided by CntHorizontalCell, which
            // in day view counts all employees; the day branch below clamps it.
            if (currentViewType == Global.eViewType.DAY)
            {
                stkTimeslotPanel.Visibility = Visibility.Visible;

                #region WHY IT HAS BLOCK IN BLOCK...

                try
                {
                    #region SHOW_THE_BODY_PART_OF_TIME_SLOT_PANEL_AS_DAY_BOARD_OF_EMPLOYEES
                    List<Employee> empWorkingList = new List<Employee>();
                    // When the company is closed on this weekday, the list stays empty and no
                    // columns are drawn; otherwise employees whose day flag equals "Work" get a
                    // column.
                    switch (this.currentDate.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            if (pos.company.Company_mon == "Open") empWorkingList = employeeList.FindAll(x => x.Employee_work_mon == "Work");
                            break;

                        case DayOfWeek.Tuesday:
                            if (pos.company.Company_tue == "Open") empWorkingList = employeeList.FindAll(x => x.Employee_work_tue == "Work");
                            break;

                        case DayOfWeek.Wednesday:
                            if (pos.company.Company_wed == "Open") empWorkingList = employeeList.FindAll(x => x.Employee_work_wed == "Work");
                            break;

                        case DayOfWeek.Thursday:
                            if (pos.company.Company_thu == "Open") empWorkingList = employeeList.FindAll(x => x.Employee_work_thu == "Work");
                            break;

                        case DayOfWeek.Friday:
                            if (pos.company.Company_fri == "Open") empWorkingList = employeeList.FindAll(x => x.Employee_work_fri == "Work");
                            break;

                        case DayOfWeek.Saturday:
                            if (pos.company.Company_sat == "Open") empWorkingList = employeeList.FindAll(x => x.Employee_work_sat == "Work");
                            break;

                        case DayOfWeek.Sunday:
                            if (pos.company.Company_sun == "Open") empWorkingList = employeeList.FindAll(x => x.Employee_work_sun == "Work");
                            break;
                    }

                    /*
                     * MaxHorizontalCell = 6 if the count is 1, 2, 3, 4, 5, 6
                     * MaxHorizontalCell = 9 if the count is 7, 8, 9
                     * MaxHorizontalCell = count if the count is 10, 11, 12
                     */
                    /**
                     * This is the maxmum count of a cell(Button) of employee horizontal layer by time.
                     */
                    switch (empWorkingList.Count)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            MaxHorizontalCell = 6;
                            break;
                        case 7:
                        case 8:
                        case 9:
                            MaxHorizontalCell = 9;
                            break;
                        case 10:
                            MaxHorizontalCell = 10;
                            break;
                        case 11:
                            MaxHorizontalCell = 11;
                            break;
                        case 12:
                            MaxHorizontalCell = 12;
                            break;
                        // A count of 0 or above 12 leaves MaxHorizontalCell at the config value
                        // set in initGlobalValue.
                        default:
                            break;
                    }

                    // When btnView reads "Default", every working employee gets a column sized to
                    // fit the width, replacing the bucket chosen above.
                    if (this.btnView.Content.ToString().Contains("Default"))
                    {
                        MaxHorizontalCell = empWorkingList.Count;
                    }

                    // The config value is a hard ceiling: 4 working employees bucket to 6, but a
                    // config value of 5 lowers it to 5.
                    if (this.pos.posSystemConfig.employees_of_appointment < MaxHorizontalCell)
                    {
                        MaxHorizontalCell = this.pos.posSystemConfig.employees_of_appointment;
                    }

                    if (currentViewType == Global.eViewType.DAY)
                    {
                        // The width is clamped between ActualWidth / MaxHorizontalCell and
                        // ActualWidth / MinHorizontalCell. With 1200 px, 10 employees and
                        // MaxHorizontalCell 6, 120 px rises to 200 px, so six columns fit and the
                        // rest scroll. With a single employee, 1200 px falls to the 600 px cap.
                        if (calendarWidthPerEmployee < System.Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell))
                        {
                            calendarWidthPerEmployee = System.Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell);
                        }
                        else if (calendarWidthPerEmployee > System.Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell))
                        {
                            calendarWidthPerEmployee = System.Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell);
                        }
                    }

                    // Headers and bodies are added in the same order, so stkHorizontal and
                    // stkPanCalendarDay stay aligned column by column.
                    foreach (Employee employee in empWorkingList)
                    {
                        /**
                         * The cell of header of employee panel includes a textblock which is displayed with the employee's name.
                         */
                        TextBlock tb = new TextBlock();
                        tb.VerticalAlignment = VerticalAlignment.Center;
                        tb.HorizontalAlignment = HorizontalAlignment.Center;
                        tb.FontSize = 13;

                        if (currentViewType == Global.eViewType.DAY)
                        {
                            // The shared panel is hidden in the day view because each employee
                            // gets its own TimeslotPanel below.
                            this.timeslotPanel.ShowGridLines = true;

                            this.timeslotPanel.Visibility = Visibility.Hidden;

                            tb.Text = employee.Employee_name;
                            tb.TextWrapping = TextWrapping.Wrap;
                        }

                        Border headerBorderBlock = new Border();
                        // Headers have a fixed height of 40 px; only their width follows the
                        // column width.
                        headerBorderBlock.Height = 40;
                        headerBorderBlock.Width = calendarWidthPerEmployee;
                        headerBorderBlock.Margin = new Thickness(0);
                        headerBorderBlock.Padding = new Thickness(0);
                        headerBorderBlock.BorderThickness = new Thickness(0, 0, 1, 1);
                        headerBorderBlock.BorderBrush = (Brush)bc.ConvertFrom(BorderColor);
                        headerBorderBlock.Child = tb;

                        this.stkHorizontal.Children.Add(headerBorderBlock);    // 헤더에 텍스트박스 렌더하여 추가시키기

                        #region STARTED_TO_RENDER_ALL_OF_THE_SLOT_PANEL_OF_EACH_EMPLOYEES_PANEL
                        Grid grdEmployee = new Grid();
                        grdEmployee.Width = calendarWidthPerEmployee;
                        // The Grid stacks the background button and the employee panel in one
                        // cell, and the panel, added later, is drawn on top.
                        stkPanCalendarDay.Children.Add(grdEmployee);

                        /**
                         * The cell of body part of employee panel which has the slots available for appointment.
                         */
                        Button emptyTimeSlot = new Button();
                        // The clickable background starts at the full column height, and the
                        // margins set below trim it to the employee's shift.
                        emptyTimeSlot.Height = Convert.ToDouble(stkPanCalendarDay.ActualHeight);
                        emptyTimeSlot.Width = calendarWidthPerEmployee;
                        emptyTimeSlot.Background = (Brush)bc.ConvertFrom(btnDefaultColor);
                        emptyTimeSlot.Focusable = false;
                        // AddAppointment splits this tag on '_' and reads the fourth field as the
                        // employee id, e.g. "btn_First_Last_7" gives 7.
                        emptyTimeSlot.Tag = "btn_" + employee.Employee_first_name + "_" + employee.Employee_last_name + "_" + employee.Employee_id;
                        if (this.FindResource("CalendarButton") is Style style)
                        {
                            emptyTimeSlot.Style = style;
                        }
                        emptyTimeSlot.Click += new RoutedEventHandler(AddAppointment);
                        // PreviewMouseLeftButtonDown fires before Click, so the press position is
                        // stored before AddAppointment turns it into a time.
                        emptyTimeSlot.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.PreviewMouseLeftButtonDown);

                        TimeSpan TS_employeeStartTime, TS_employeeEndTime, TS_StoreStartTime, TS_StoreEndTime;
                        TS_employeeStartTime = new TimeSpan();
                        TS_employeeEndTime = new TimeSpan();
                        TS_StoreStartTime = new TimeSpan();
                        TS_StoreEndTime = new TimeSpan();

                        WorkTime todayWorkTime = new WorkTime();
                        // Shift spans stay zero when the employee's start or end for the day is
                        // DateTime.MinValue; the day's store hours are taken from workTimeList
                        // either way.
                        switch (this.currentDate.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                if (employee.Employee_work_mon_start != DateTime.MinValue
                                    && employee.Employee_work_mon_end != DateTime.MinValue)
                                {
                                    TS_employeeStartTime = new TimeSpan(
                                        employee.Employee_work_mon_start.Hour,
                                        employee.Employee_work_mon_start.Minute, employee.Employee_work_mon_start.Second);
                                    TS_employeeEndTime = new TimeSpan(
                                        employee.Employee_work_mon_end.Hour,
                                        employee.Employee_work_mon_end.Minute, employee.Employee_work_mon_end.Second);
                                }
                                todayWorkTime = this.workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Monday);
                                break;

                            case DayOfWeek.Tuesday:
                                if (employee.Employee_work_tue_start != DateTime.MinValue
                                    && employee.Employee_work_tue_end != DateTime.MinValue)
                                {
                                    TS_employeeStartTime = new TimeSpan(
                                        employee.Employee_work_tue_start.Hour,
                                        employee.Employee_work_tue_start.Minute, employee.Employee_work_tue_start.Second);
                                    TS_employeeEndTime = new TimeSpan(
                                        employee.Employee_work_tue_end.Hour,
                                        employee.Employee_work_tue_end.Minute, employee.Employee_work_tue_end.Second);
                                }
                                todayWorkTime = this.workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Tuesday);
                                break;

                            case DayOfWeek.Wednesday:
                                if (employee.Employee_work_wed_start != DateTime.MinValue
                                    && employee.Employee_work_wed_end != DateTime.MinValue)
                                {
                                    TS_employeeStartTime = new TimeSpan(
                                        employee.Employee_work_wed_start.Hour, employee.Employee_work_wed_start.Minute,
                                        employee.Employee_work_wed_start.Second);
                                    TS_employeeEndTime = new TimeSpan(
                                        employee.Employee_work_wed_end.Hour,
                                        employee.Employee_work_wed_end.Minute, employee.Employee_work_wed_end.Second);
                                }
                                todayWorkTime = this.workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Wednesday);
                                break;

                            case DayOfWeek.Thursday:
                                if (employee.Employee_work_thu_start != DateTime.MinValue
                                    && employee.Employee_work_thu_end != DateTime.MinValue)
                                {
                                    TS_employeeStartTime = new TimeSpan(
                                        employee.Employee_work_thu_start.Hour,
                                        employee.Employee_work_thu_start.Minute, employee.Employee_work_thu_start.Second);
                                    TS_employeeEndTime = new TimeSpan(
                                        employee.Employee_work_thu_end.Hour,
                                        employee.Employee_work_thu_end.Minute, employee.Employee_work_thu_end.Second);
                                }
                                todayWorkTime = this.workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Thursday);
                                break;

                            case DayOfWeek.Friday:
                                if (employee.Employee_work_fri_start != DateTime.MinValue
                                    && employee.Employee_work_fri_end != DateTime.MinValue)
                                {
                                    TS_employeeStartTime = new TimeSpan(
                                        employee.Employee_work_fri_start.Hour,
                                        employee.Employee_work_fri_start.Minute, employee.Employee_work_fri_start.Second);
                                    TS_employeeEndTime = new TimeSpan(
                                        employee.Employee_work_fri_end.Hour,
                                        employee.Employee_work_fri_end.Minute, employee.Employee_work_fri_end.Second);
                                }
                                todayWorkTime = this.workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Friday);
                                break;

                            case DayOfWeek.Saturday:
                                if (employee.Employee_work_sat_start != DateTime.MinValue
                                    && employee.Employee_work_sat_end != DateTime.MinValue)
                                {
                                    TS_employeeStartTime = new TimeSpan(
                                        employee.Employee_work_sat_start.Hour,
                                        employee.Employee_work_sat_start.Minute, employee.Employee_work_sat_start.Second);
                                    TS_employeeEndTime = new TimeSpan(
                                        employee.Employee_work_sat_end.Hour,
                                        employee.Employee_work_sat_end.Minute, employee.Employee_work_sat_end.Second);
                                }
                                todayWorkTime = this.workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Saturday);
                                break;

                            case DayOfWeek.Sunday:
                                if (employee.Employee_work_sun_start != DateTime.MinValue
                                    && employee.Employee_work_sun_end != DateTime.MinValue)
                                {
                                    TS_employeeStartTime = new TimeSpan(
                                        employee.Employee_work_sun_start.Hour,
                                        employee.Employee_work_sun_start.Minute, employee.Employee_work_sun_start.Second);
                                    TS_employeeEndTime = new TimeSpan(
                                        employee.Employee_work_sun_end.Hour,
                                        employee.Employee_work_sun_end.Minute, employee.Employee_work_sun_end.Second);
                                }
                                todayWorkTime = this.workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Sunday);
                                break;
                        }

                        // The store start uses only the hour, matching openTime, while the end
                        // keeps its minutes, e.g. 9:00 and 20:30.
                        TS_StoreStartTime = new TimeSpan(todayWorkTime.OpenTime.Hour, 0, 0);
                        TS_StoreEndTime = new TimeSpan(todayWorkTime.CloseTime.Hour, todayWorkTime.CloseTime.Minute, 0);

                        // This local hides the field of the same name and holds the same value.
                        double heightPerMinute = heightPerHour / 60;
                        // The margins turn the gap between store and shift times into pixels from
                        // the hours and minutes of each difference. With 60 px per hour, store
                        // hours 9:00-20:30 and a shift of 10:30-18:00, the top margin is 1 h 30 m
                        // = 90 px and the bottom margin 2 h 30 m = 150 px.
                        double topMargin = TS_employeeStartTime.Subtract(TS_StoreStartTime).Hours * heightPerHour +
                                                   TS_employeeStartTime.Subtract(TS_StoreStartTime).Minutes * heightPerMinute;
                        double bottomMargin = TS_StoreEndTime.Subtract(TS_employeeEndTime).Hours * heightPerHour +
                                                   TS_StoreEndTime.Subtract(TS_employeeEndTime).Minutes * heightPerMinute;
                        emptyTimeSlot.Margin = new Thickness(0, topMargin, 0, bottomMargin);

                        // Added before the employee panel, so appointment buttons are drawn above
                        // the background.
                        grdEmployee.Children.Add(emptyTimeSlot);

                        /**
                         * The body part of employee panel, which is used for being marked by mouse event, and displaying all of the appointments of each employees.
                         */
                        TimeslotPanel empTimeslotPanel = new TimeslotPanel();
                        empTimeslotPanel.Name = "EmpTimeslotPanel" + employee.Employee_id;
                        empTimeslotPanel.ShowGridLines = false;
                        // The panel is bounded to the selected day and to store hours, and
                        // appointments are placed on it through the start and end attached values
                        // set below.
                        empTimeslotPanel.DateRange.Start = GetCurrentDay();
                        empTimeslotPanel.DateRange.End = GetCurrentDay().Add(TimeSpan.FromDays(1));
                        empTimeslotPanel.TimeRange.Start = TS_StoreStartTime;
                        empTimeslotPanel.TimeRange.End = TS_StoreEndTime;

                        #region STARTED_TO_RENDER_APPOINTMENTS_WITH_THEIR_DURATION_ON_THE_PROPER_PLACE_IN_THE_EMPLOYEE_SLOT_PANEL
                        // The loop filters only by employee id, not by date.
                        foreach (Appointment appointment in appointmentList)
                        {
                            if (employee.Employee_id != appointment.Appointment_employee_id)
                            {
                                continue;
                            }

                            try
                            {
                                Button apmButton = new Button();
                                // Colours follow Appointment_status. For "Appointment", Status 1
                                // and 2 get their own colours and any other Status uses the legend
                                // colour. Unknown statuses keep the default button look.
                                switch (appointment.Appointment_status)
                                {
                                    case "Appointment":
                                        if (appointment.Status == 1)
                                        {
                                            // 회색(#FFDDE2DD)
                                            apmButton.Background = (Brush)bc.ConvertFrom("#FFDDE2DD");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Red");
                                        }
                                        else if (appointment.Status == 2)
                                        {
                                            apmButton.Background = (Brush)bc.ConvertFrom("#FF0CAA22");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Black");
                                        }
                                        else
                                        {
                                            apmButton.Background = (Brush)bc.ConvertFrom("#FF1afe6a");
                                            apmButton.BorderBrush = (Brush)bc.ConvertFrom("Blue");
                                        }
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
                                    default:
                                        break;
                                }

                                Double hourPart = Convert.ToDouble(appointment.Appointment_startTime.Hour);
                                Double minutePart = Convert.ToDouble(appointment.Appointment_startTime.Minute);
                                // Times become fractional hours: 10:15 is 10.25 and 11:45 is
                                // 11.75, a 1.5-hour span. With a 690 px column and 11.5 slot
                                // hours, the button is 690 × 1.5 / 11.5 = 90 px, drawn at 88 px to
                                // leave room for the margins.
                                Double startHours = hourPart + (minutePart * 1 / 60);

                                hourPart = Convert.ToDouble(appointment.Appointment_endTime.Hour);
                                minutePart = Convert.ToDouble(appointment.Appointment_endTime.Minute);
                                Double endHours = hourPart + (minutePart * 1 / 60);

                                Double durationHours = endHours - startHours;
                                double size = stkPanCalendarDay.ActualHeight * durationHours / cntTimeslot;

                                // A negative span means the end's time of day is earlier than the
                                // start, e.g. a start of 19:00 and an end of 0:30. The height then
                                // runs from the start to store closing instead: with closing at
                                // 20:30, that is 1.5 hours.
                                if (durationHours < 0)
                                {
                                    durationHours = TS_StoreEndTime.Subtract(appointment.Appointment_startTime.TimeOfDay).TotalHours;
                                    size = stkPanCalendarDay.ActualHeight * durationHours / cntTimeslot;
                                }
                                else
                                {
                                    size = stkPanCalendarDay.ActualHeight * durationHours / cntTimeslot;
                                }
                                apmButton.HorizontalContentAlignment = HorizontalAlignment.Left;
                                apmButton.VerticalContentAlignment = VerticalAlignment.Top;
                                apmButton.BorderThickness = new Thickness(1);
                                apmButton.Margin = new Thickness(1, 1, 1, 1);
                                apmButton.Padding = new Thickness(0);
                                // Width and height each leave 2 px for the 1 px margin on both
                                // sides.
                                apmButton.Width = calendarWidthPerEmployee - 2;
                                apmButton.Height = size - 2;
                                // The start time goes onto the button as a TimeslotPanel attached
                                // value.
                                apmButton.SetValue(TimeslotPanel.StartTimeProperty, appointment.Appointment_startTime);

                                apmButton.Name = "empID_" + employee.Employee_id;
                                
                                // Name carries the employee id and Tag the start time;
                                // SelectAppointment_Click uses both to find this appointment
                                // again.
                                apmButton.Tag = appointment.Appointment_startTime;

                                // The end attached to the panel is cut at store closing. An end
                                // after closing moves to closing on the end's date. A reversed
                                // span gets closing on the start's date. Otherwise the real end is
                                // kept.
                                if (TS_StoreEndTime < new TimeSpan(appointment.Appointment_endTime.Hour, appointment.Appointment_endTime.Minute, 0))
                                {
                                    apmButton.SetValue(TimeslotPanel.EndTimeProperty, new DateTime(
                                                                                        appointment.Appointment_endTime.Year,
                                                                                        appointment.Appointment_endTime.Month,
                                                                                        appointment.Appointment_endTime.Day,
                                                                                        TS_StoreEndTime.Hours,
                                                                                        TS_StoreEndTime.Minutes,
                                                                                        0));
                                }
                                else if (endHours - startHours < 0)
                                {
                                    apmButton.SetValue(TimeslotPanel.EndTimeProperty, new DateTime(
                                                                                        appointment.Appointment_startTime.Year,
                                                                                        appointment.Appointment_startTime.Month,
                                                                                        appointment.Appointment_startTime.Day,
                                                                                        TS_StoreEndTime.Hours,
                                                                                        TS_StoreEndTime.Minutes,
                                                                                        0));
                                }
                                else
                                {
                                    apmButton.SetValue(TimeslotPanel.EndTimeProperty, appointment.Appointment_endTime);                                    
                                }

                                // Clicking an appointment opens its information window through
                                // SelectAppointment_Click.
                                apmButton.Click += new RoutedEventHandler(SelectAppointment_Click);

                                TextBlock customerNameText = new TextBlock();
                                customerNameText.Text = appointment.Appointment_customer_name;
                                customerNameText.TextWrapping = TextWrapping.Wrap;
                                customerNameText.FontWeight = FontWeights.Bold;
                                customerNameText.FontSize = 12;
                                customerNameText.Padding = new Thickness(2, 0, 0, 0);
                                customerNameText.TextTrimming = TextTrimming.CharacterEllipsis;
                                // Measuring with unlimited space gives the name's one-line height,
                                // which fixes its row and is compared with the button height
                                // below.
                                customerNameText.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                                customerNameText.Height = customerNameText.DesiredSize.Height;

                                TextBlock detailText = new TextBlock();
                                // Longer opening spans shrink the detail font: up to 10 whole
                                // hours gives 12, 11 gives 11, 12 gives 10, and more gives 9. Only
                                // whole hours count, so 11.5 hours counts as 11.
                                TimeSpan timeOpen = this.closeTime.Subtract(this.openTime);
                                if (timeOpen.Hours <= 10)
                                {
                                    detailText.FontSize = 12;
                                }
                                else if (timeOpen.Hours > 10 && timeOpen.Hours <= 11)
                                {
                                    detailText.FontSize = 11;
                                }
                                else if (timeOpen.Hours > 11 && timeOpen.Hours <= 12)
                                {
                                    detailText.FontSize = 10;
                                }
                                else if (timeOpen.Hours > 12)
                                {
                                    detailText.FontSize = 09;
                                }
                                detailText.FontFamily = new System.Windows.Media.FontFamily("Tahoma");
                                detailText.Margin = new Thickness(5, -3, 1, 1);
                                // When the button is no taller than the name line, the detail text
                                // gets zero height and only the name shows.
                                if (size <= (customerNameText.DesiredSize.Height - 2))
                                {
                                    detailText.Height = 0;
                                }

                                string serviceTime = "";
                                // With view_appoint_hours "0", the detail lists the names of
                                // services whose detail row belongs to this appointment. Any other
                                // value shows the start time in short format.
                                if (pos.posSystemConfig.view_appoint_hours == "0")
                                {
                                    foreach (var DetailItem in appointment.AppointmentDetailList)
                                    {
                                        if (DetailItem.Appointment_id == appointment.Appointment_id)
                                            serviceTime = serviceTime + DetailItem.Service_name + ", ";
                                    }
                                }
                                else
                                {
                                    serviceTime = serviceTime + appointment.Appointment_startTime.ToShortTimeString();
                                }
                                // In the service form, each name is followed by ", ", including
                                // the last one.
                                detailText.Text += serviceTime;
                                detailText.TextWrapping = TextWrapping.WrapWithOverflow;
                                detailText.TextTrimming = TextTrimming.CharacterEllipsis;

                                StackPanel sp_customerNameText = new StackPanel();
                                // The content stack matches the full computed height, so the
                                // detail text wraps within the button.
                                sp_customerNameText.Height = size;
                                sp_customerNameText.Children.Add(customerNameText);
                                sp_customerNameText.Children.Add(detailText);
                                
                                apmButton.Content = sp_customerNameText;
                                
                                empTimeslotPanel.Children.Add(apmButton);
                            }
                            catch (Exception ex)
                            {
                                // The message names the appointment, employee and customer ids so
                                // a bad record can be found, and the loop goes on with the next
                                // appointment.
                                string strAppointmentId = appointment.Appointment_id.ToString();
                                string strEmployeeId = appointment.Appointment_employee_id.ToString();
                                string strCustomerId = appointment.Appointment_customer_id.ToString();

                                MyMessageBox.Show(string.Format("appointment_id : {0} \nemployee_id : {1} \ncustomer_id : {2}\n\n", strAppointmentId, strEmployeeId, strCustomerId) + ex.Message, "Error : Display Appointments on Panel", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        #endregion

                        // Added after the background button, so the appointments lie on top of the
                        // clickable slot area.
                        grdEmployee.Children.Add(empTimeslotPanel);
                        
                    }
                    #endregion

                    // Setting ItemsSource to null first makes the list box read waitingList again;
                    // the list is the same instance refilled in place and raises no change
                    // notifications.
                    this.lstBoxWaitingList.ItemsSource = null;
                    this.lstBoxWaitingList.ItemsSource = this.waitingList;
                    this.lstBoxWaitingList.Items.SortDescriptions.Add(new SortDescription("Appointment_waiting_time", ListSortDirection.Ascending));
                    // The label shows the number of waiting entries in brackets, e.g. "(3)".
                    this.lblCountWaitingList.Content = string.Format("({0})", this.lstBoxWaitingList.Items.Count);
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                #endregion
            }
            else if (this.currentViewType == Global.eViewType.WEEK)
            {
                this.stkTimeslotPanel.Visibility = Visibility.Hidden;

                #region SHOW_THE_BODY_PART_OF_TIME_SLOT_PANEL_AS_CLOSING_DAYS
                // One column per open weekday, each with an empty button. These buttons have no
                // Tag, so AddAppointment returns at once for them, and this view draws no
                // appointments.
                for (int i = 0; i < CntHorizontalCell; i++)
                {
                    Label span = new Label();
                    span.Width = calendarWidthPerEmployee;
                    span.Background = null;
                    span.BorderThickness = new Thickness(1, 0, 0, 0);
                    span.BorderBrush = (Brush)bc.ConvertFrom(BorderColor);
                    span.VerticalContentAlignment = VerticalAlignment.Center;
                    span.HorizontalContentAlignment = HorizontalAlignment.Center;
                    if (currentViewType == Global.eViewType.WEEK)
                    {
                        this.timeslotPanel.Visibility = Visibility.Visible;
                        this.timeslotPanel.ShowGridLines = true;

                        span.Content = "";
                    }
                    this.stkHorizontal.Children.Add(span);

                    StackPanel sp = new StackPanel();
                    Button emptyTimeslot = new Button();
                    emptyTimeslot.Height = Convert.ToDouble(stkPanCalendarDay.ActualHeight);
                    emptyTimeslot.Width = calendarWidthPerEmployee;
                    emptyTimeslot.Background = (Brush)bc.ConvertFrom(btnDefaultColor);
                    emptyTimeslot.Name = "btn_" + i;
                    // Each week cell shows its own name, btn_0 and so on, at font size 5.
                    emptyTimeslot.Content = emptyTimeslot.Name;
                    emptyTimeslot.FontSize = 5;
                    if (this.FindResource("CalendarButton") is Style style)
                    {
                        emptyTimeslot.Style = style;
                    }
                    emptyTimeslot.Click += new RoutedEventHandler(AddAppointment);

                    sp.Children.Add(emptyTimeslot);

                    // Each week cell is a StackPanel holding one button, added to the same host as
                    // the day-view columns.
                    stkPanCalendarDay.Children.Add(sp);
                }
                #endregion
            }
            #endregion
            #endregion

            // render header : "Year + Day + (Day of Week)"
            PutOnHeader();
        }

        /// <summary>
        /// Rebuilds the employee id from the button's Name and finds the appointment by that id and
        /// the start time in Tag. If two appointments of one employee share a start time, the first
        /// one in the list opens. After the modal information window closes, the data is reloaded.
        /// </summary>
        private void SelectAppointment_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.FrameworkElement button = e.Source as System.Windows.FrameworkElement;

            if (string.IsNullOrEmpty(button.Name))
            {
                return;
            }

            try
            {
                // TrimStart removes any leading run of these characters, not a fixed prefix;
                // "empID_12" becomes "12" because digits are not in the set.
                int empID = Convert.ToInt32(button.Name.TrimStart(new char[] { 'e', 'm', 'p', 'I', 'D', '_' }));

                // Tag holds the start DateTime stored at render, converted back here.
                DateTime startTime = Convert.ToDateTime(button.Tag);

                Employee selectedEmployee = employeeList.Find(x => x.Employee_id == empID);

                Appointment selectedAppointment = appointmentList.Find(x => x.Appointment_employee_id == empID && x.Appointment_startTime == startTime);

                Customer selectedCustomer = customerList.Find(x => x.Customer_id == selectedAppointment.Appointment_customer_id);

                AppointmentInformationWindow appointInfoWindow = new AppointmentInformationWindow();

                appointInfoWindow.Owner = this;
                appointInfoWindow.pos = this.pos;
                appointInfoWindow.selectedAppointment = selectedAppointment;
                string strService = "";
                foreach (var DetailItem in selectedAppointment.AppointmentDetailList)
                {
                    if (DetailItem.Appointment_id == selectedAppointment.Appointment_id)
                        strService = strService + DetailItem.Service_name + "\r\n";
                }
                appointInfoWindow.servicesName = strService; // appointment and appointment_service table  join modified 
                appointInfoWindow.appointmentDetailList = selectedAppointment.AppointmentDetailList; // appointment and appointment_service table  join modified 

                appointInfoWindow.ShowDialog();
                // Reloading after the modal window closes picks up whatever the information window
                // saved.
                displayAppointment();
            }
            catch (Exception ex)
            {
                // A format error from the id conversion is recognised by its English message text
                // and shown as an input warning.
                if (ex.Message == "Input string was not in a correct format.")
                {
                    MyMessageBox.Show("Data has been entered incorrectly. Input information correctly.", "Warning", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MyMessageBox.Show(ex.Message, "Error : SelectAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Must run before the first render, and only once: it sets the day view and attaches the
        /// shared panel, and an element can have only one parent.
        /// </summary>
        private void SetTimeslotPanel()
        {
            this.currentViewType = Global.eViewType.DAY;

            this.timeslotPanel.DateRange.Start = GetFirstDayOfWeek();
            // The range starts on the first day of this week and spans CntHorizontalCell days,
            // which in the day view is the employee count.
            this.timeslotPanel.DateRange.End = GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell));

            // Attached once; renders only change its visibility and grid lines.
            this.grdTimeslotPanel.Children.Add(timeslotPanel);
        }

        /// <summary>
        /// Draws a red block on the shared panel for the given span; AddAppointment calls it with
        /// the times composed by the new-appointment window.
        /// </summary>
        private void addCalendarViewItems(DateTime startDateTime, DateTime endDateTime)
        {
            Border border = new Border() { Background = Brushes.Red };
            border.SetValue(TimeslotPanel.StartTimeProperty, startDateTime);
            border.SetValue(TimeslotPanel.EndTimeProperty, endDateTime);

            this.timeslotPanel.Children.Add(border);
        }

        /// <summary>
        /// openTime : 09:30
        /// closeTime : 20:40
        /// 
        /// return (20 + 40/60) - (9 + 30/60) = 11.17
        /// </summary>
        /// <param name="openTime"></param>
        /// <param name="closeTime"></param>
        /// <returns></returns>
        private double getTimeslotHours(DateTime openTime, DateTime closeTime)
        {
            // Dividing by 60.0 keeps the minutes as a fraction; integer division would drop them.
            return (closeTime.Hour + (closeTime.Minute / 60.0)) - (openTime.Hour + (openTime.Minute / 60.0));
        }

        /// <summary>
        /// Rounds a partial closing hour up, using the opening hour only: 9:00 to 20:30 gives 12
        /// and 9:00 to 20:00 gives 11.
        /// </summary>
        private int getTimeslotWholeHours(DateTime openTime, DateTime closeTime)
        {
            int total_hours;
            if (closeTime.Minute > 0)
                total_hours = closeTime.Hour - openTime.Hour + 1;
            else
                total_hours = closeTime.Hour - openTime.Hour;

            return total_hours;
        }

        /// <summary>
        /// 선택된 날짜만 돌려줫
        /// </summary>
        /// <returns></returns>
        private DateTime GetCurrentDay()
        {
            // Drops the time of day, giving midnight of the selected date.
            return new DateTime(this.CurrentDate.Year, this.CurrentDate.Month, this.CurrentDate.Day);
        }

        /// <summary>
        /// 이번 주의 첫째 날 날짜를 돌려줌
        /// </summary>
        /// <returns></returns>
        private DateTime GetFirstDayOfWeek()
        {
            /*
             * current date - ((current date's day of week) - (current culture's First day of Week))
             */
            int dayDiff = (int)CurrentDate.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

            // A negative difference wraps around by a week. A Monday-first culture on a Sunday
            // gives 0 - 1 = -1, which becomes 6, so the start is the previous Monday. With Sunday
            // first, a Wednesday gives 3 days back.
            if (dayDiff < 0)
            {
                dayDiff = 7 + dayDiff;
            }

            DateTime startDate = CurrentDate.AddDays(-dayDiff);

            // Returns midnight of that first day.
            return new DateTime(startDate.Year, startDate.Month, startDate.Day);
        }

        /// <summary>
        /// Redraws the header and the board for currentDate, then sets the calendar control to the
        /// same date.
        /// </summary>
        private void renderDate()
        {
            this.PutOnHeader();

            this.RenderOnBodyOfTimeItem();

            this.calendar.SelectedDate = this.currentDate;
        }

        /// <summary>
        /// Each assignment redraws the board and returns focus to CalendarDay, so the navigation
        /// methods only need to set this property.
        /// </summary>
        public DateTime CurrentDate
        {
            get
            {
                return this.currentDate;
            }
            set
            {
                this.currentDate = value;
                this.renderDate();
                this.CalendarDay.Focus();
            }
        }

        /// <summary>
        /// 하루 이동
        /// </summary>
        public void OnExecutedNextDay()
        {
            // Moving by a day goes through the setter, which redraws.
            this.CurrentDate = this.CurrentDate + TimeSpan.FromDays(1);
        }

        /// <summary>
        /// 하루 이동
        /// </summary>
        public void OnExecutedPrevDay()
        {
            this.CurrentDate = this.CurrentDate + TimeSpan.FromDays(-1);
        }

        /// <summary>
        /// 일주일 이동
        /// </summary>
        public void OnExecutedNextWeek()
        {
            // The setter has already redrawn; this line moves the shared panel's range to the new
            // week.
            this.CurrentDate = this.CurrentDate + TimeSpan.FromDays(7);
            setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
        }

        /// <summary>
        /// 일주일 이동
        /// </summary>
        public void OnExecutedPrevWeek()
        {
            this.CurrentDate = this.CurrentDate + TimeSpan.FromDays(-7);
            // Same as the next-week step, seven days back.
            setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
        }

        public void PutOnHeader()
        {
            // Shows the abbreviated month, two-digit day and year, followed by the weekday name in
            // brackets.
            this.txtBlkCurrentDay.Text = string.Format("{0:MMM dd, yyyy} ({1})", this.CurrentDate, this.CurrentDate.DayOfWeek);
        }

        /// <summary>
        /// Turns the stored press height into whole hours from opening. For example, 690 px over
        /// 11.5 hours is 60 px per hour, so y = 150 gives slot 2. It also overwrites the shared
        /// heightPerHour.
        /// </summary>
        private int selectHourSlot(double buttonHeight)
        {
            heightPerHour = Convert.ToDouble(buttonHeight / this.cntTimeslot);

            return (int)(posYInButton / heightPerHour);
        }

        /// <summary>
        /// Returns the pixels past the top of the clicked hour; y = 155 at 60 px per hour leaves
        /// 35, which AddAppointment rounds up to :30.
        /// </summary>
        private double selectMinSlot(double buttonHeight)
        {
            heightPerHour = Convert.ToDouble(buttonHeight / this.cntTimeslot);
            return posYInButton % heightPerHour;
        }

        /// <summary>
        /// The y value is taken relative to grdTimeslotPanel, the element whose height set the
        /// scale in initGlobalValue.
        /// </summary>
        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            referencePoint = e.GetPosition(this.grdTimeslotPanel);
            posYInButton = referencePoint.Y;
        }

        /// <summary>
        /// Turns a click on an empty employee column into a start time on the selected date and
        /// opens the new-appointment dialog, preset with the employee, time, store hours and the
        /// customer or phone number the window was opened with. Times before the start of the
        /// current hour are refused. Afterwards the board is redrawn from the list in memory, and
        /// the composed span is drawn on the shared panel.
        /// </summary>
        private void AddAppointment(object sender, RoutedEventArgs e)
        {
            Appointment app = new Appointment();

            System.Windows.FrameworkElement button = e.Source as System.Windows.FrameworkElement;
            if (button.Tag == null)
                return;
            app.Appointment_subject = "Subject  " + button.Name + "  " + button.Tag;

            // Uses the Height assigned to the background button at render.
            double selectedButtonHeight = Convert.ToDouble(((Button)sender).Height);

            string[] tagData = null;
            char[] delimiters = { '_' };
            tagData = button.Tag.ToString().Split(delimiters);
            // The fourth '_' field of the tag is the employee id.
            int empID = Convert.ToInt32(tagData[3]);

            // Opening hour plus slot index: a 9:00 opening with slot 2 gives 11.
            int clickedHour = openTime.Hour + selectHourSlot(selectedButtonHeight);
            int clickedMinute = 0;
            // The cut-off is half the hour height. At 90 px per hour, a remainder of 60 gives :30
            // and a remainder of 40 gives :00.
            if (selectMinSlot(selectedButtonHeight) > heightPerHour / 2)
                clickedMinute = 30;
            else
                clickedMinute = 0;

            app.Appointment_startTime = new DateTime(this.CurrentDate.Year, this.CurrentDate.Month, this.CurrentDate.Day, clickedHour, clickedMinute, 0);

            if (app.Appointment_startTime <
                new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                DateTime.Now.Hour, 0, 0))
            {
                MyMessageBox.Show("Reservations cannot be made.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            AppointmentNewWindowFHD appointAddWindow;
            // A customer passed to the constructor wins, then a phone number, and otherwise the
            // dialog opens blank.
            if (callCustomer != null)
            {
                appointAddWindow = new AppointmentNewWindowFHD(callCustomer);
            }
            else if (!string.IsNullOrEmpty(callPhoneNumber))
            {
                appointAddWindow = new AppointmentNewWindowFHD(callPhoneNumber);
            }
            else
            {
                appointAddWindow = new AppointmentNewWindowFHD();
            }
            appointAddWindow.pos = pos;
            // Find returns null when no employee has the parsed id.
            appointAddWindow.selectedEmployee = employeeList.Find(x => x.Employee_id == empID);

            appointAddWindow.startTime = new DateTime(this.CurrentDate.Year, this.CurrentDate.Month, this.CurrentDate.Day, clickedHour, clickedMinute, 0);

            appointAddWindow.timePerHour = timePerHour;

            appointAddWindow.openTime = this.openTime;
            appointAddWindow.closeTime = this.closeTime;
            appointAddWindow.BuildTimeComboBox(app.Appointment_startTime, app.Appointment_endTime);
            appointAddWindow.Appointment_startTime = app.Appointment_startTime;

            appointAddWindow.ShowDialog();

            // Redraws from appointmentList without reloading it.
            RenderOnBodyOfTimeItem();
            // The span comes from the times composed in the dialog after it closes.
            addCalendarViewItems(appointAddWindow.ComposeStartTime(), appointAddWindow.ComposeEndTime());
        }

        /**
         * This method sets the start-date and end-date of the time slot panel.
         */
        private void setDateRangeOfTimeslotPanel(DateTime startDate, DateTime endDate)
        {
            // Replaces the shared panel's range with a new DateRange object.
            timeslotPanel.DateRange = new DateRange() { Start = startDate, End = endDate };
        }

        /// <summary>
        /// Limits one employee panel to a single day, from theDate to the same time on the next
        /// day.
        /// </summary>
        private void setDateOfTimeslotPanel(TimeslotPanel empTimeslotPanel, DateTime theDate)
        {
            empTimeslotPanel.DateRange = new DateRange() { Start = theDate, End = theDate.AddDays(1) };
        }

        /**
         * This is button event of day and week board.
         */
        private void ExecuteDayWeekButton(object sender, RoutedEventArgs e)
        {
            System.Windows.FrameworkElement button = e.Source as System.Windows.FrameworkElement;

            switch (button.Name)
            {
                case "btnDay":
                    currentViewType = Global.eViewType.DAY;
                    break;
                case "btnWeek":
                    currentViewType = Global.eViewType.WEEK;
                    break;
            }

            if (currentViewType == Global.eViewType.DAY)
            {
                setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().AddDays(1));
            }
            else
            {
                setDateRangeOfTimeslotPanel(GetFirstDayOfWeek(), GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell)));
            }

            this.PutOnHeader();

            this.RenderOnBodyOfTimeItem();
            e.Handled = true;
        }

        /// <summary>
        /// Moves by a week or by a day, depending on the view. The CurrentDate setter already
        /// redraws, and the header and board are then drawn once more here.
        /// </summary>
        private void ExecuteNextPrevButton(object sender, RoutedEventArgs e)
        {
            System.Windows.FrameworkElement button = e.Source as System.Windows.FrameworkElement;

            switch (button.Name)
            {
                case "btnPrev":
                    if (currentViewType == Global.eViewType.WEEK)
                    {
                        OnExecutedPrevWeek();
                    }
                    else if (currentViewType == Global.eViewType.DAY)
                    {
                        OnExecutedPrevDay();
                    }
                    SkipHolidayInStore("btnPrev");
                    break;

                case "btnNext":
                    if (currentViewType == Global.eViewType.WEEK)
                    {
                        OnExecutedNextWeek();
                    }
                    else if (currentViewType == Global.eViewType.DAY)
                    {
                        OnExecutedNextDay();
                    }
                    SkipHolidayInStore("btnNext");
                    break;
            }

            this.PutOnHeader();

            this.RenderOnBodyOfTimeItem();

            e.Handled = true;
        }

        private void SkipHolidayInStore(string buttonName)
        {
        }

        /// <summary>
        /// Picking a date goes through CurrentDate, so the board redraws for it.
        /// </summary>
        private void calendar_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.CurrentDate = this.calendar.SelectedDate.Value;
        }

        /// <summary>
        /// One page to the left, stopping at 0.
        /// </summary>
        private void btnLeftTimeslot_Click(object sender, RoutedEventArgs e)
        {
            currentHorizontal = currentHorizontal - ScrollHorizontalOffset;
            if (currentHorizontal < 0) currentHorizontal = 0;
            scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
        }

        /// <summary>
        /// One page to the right, stopping at ScrollableWidth. With a 1000 px viewport and 1400 px
        /// scrollable, right goes to 1000, right again stops at 1400, and left returns to 400.
        /// </summary>
        private void btnRightTimeslot_Click(object sender, RoutedEventArgs e)
        {
            currentHorizontal = currentHorizontal + ScrollHorizontalOffset;
            if (currentHorizontal > scViewerEmployeeTimeSlot.ScrollableWidth)
                currentHorizontal = scViewerEmployeeTimeSlot.ScrollableWidth;
            scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(currentHorizontal);
        }

        /// <summary>
        /// Jumping to an end also resets currentHorizontal, so later page steps start from there.
        /// </summary>
        private void btnPrevTimeslot_Click(object sender, RoutedEventArgs e)
        {
            scViewerEmployeeTimeSlot.ScrollToLeftEnd();
            currentHorizontal = 0;
        }

        private void btnNextTimeslot_Click(object sender, RoutedEventArgs e)
        {
            scViewerEmployeeTimeSlot.ScrollToRightEnd();
            currentHorizontal = scViewerEmployeeTimeSlot.ScrollableWidth;
        }

        private void lstBoxWaitingList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.lstBoxWaitingList.Items.Count > 0)
            {
                if (this.lstBoxWaitingList.SelectedIndex >= 0)
                {
                    int idx = this.lstBoxWaitingList.SelectedIndex;
                    Appointment SelectedAppointment = (Appointment)this.lstBoxWaitingList.SelectedItem;
                }
            }
        }

        /// <summary>
        /// Opens the information window for the double-clicked waiting entry, listing its services
        /// one per line, and reloads everything after the modal window closes.
        /// </summary>
        private void listViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Appointment SelectedAppointment = (Appointment)(sender as System.Windows.Controls.ListViewItem).Content;
            AppointmentInformationWindow appointInfoWindow = new AppointmentInformationWindow();
            appointInfoWindow.Owner = this;
            appointInfoWindow.pos = this.pos;
            appointInfoWindow.selectedAppointment = SelectedAppointment;
            string strService = "";
            foreach (var DetailItem in SelectedAppointment.AppointmentDetailList)
            {
                if (DetailItem.Appointment_id == SelectedAppointment.Appointment_id)
                    strService = strService + DetailItem.Service_name + "\r\n";
            }
            appointInfoWindow.servicesName = strService; // appointment and appointment_service table  join modified 
            appointInfoWindow.appointmentDetailList = SelectedAppointment.AppointmentDetailList; // appointment and appointment_service table  join modified 

            appointInfoWindow.ShowDialog();
            displayAppointment();
        }

        /// <summary>
        /// Moves the selection up one entry and scrolls it into view; with nothing selected, or
        /// with the first entry selected, nothing changes.
        /// </summary>
        private void btnWaitingListUp_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = this.lstBoxWaitingList.SelectedIndex;
            if (selectedIndex < 0)
            {
                selectedIndex = 0;
                return;
            }

            int prevIndex = --selectedIndex;

            if (prevIndex >= 0)
            {
                this.lstBoxWaitingList.SelectedIndex = prevIndex;
                selectedIndex = prevIndex;

                this.lstBoxWaitingList.UpdateLayout();
                this.lstBoxWaitingList.ScrollIntoView(this.lstBoxWaitingList.SelectedItem);
            }
            else
            {
                selectedIndex = 0;
            }
        }

        /// <summary>
        /// Moves the selection down one entry; with nothing selected it picks the first entry, and
        /// at the last entry the selection stays.
        /// </summary>
        private void btnWaitingListDown_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = this.lstBoxWaitingList.SelectedIndex;
            if (selectedIndex == this.lstBoxWaitingList.Items.Count)
            {
                selectedIndex = this.lstBoxWaitingList.Items.Count;
                return;
            }

            int nextIndex = ++selectedIndex;
            if (nextIndex < this.lstBoxWaitingList.Items.Count)
            {
                this.lstBoxWaitingList.SelectedIndex = nextIndex;
                selectedIndex = nextIndex;

                this.lstBoxWaitingList.UpdateLayout();
                this.lstBoxWaitingList.ScrollIntoView(this.lstBoxWaitingList.SelectedItem);
            }
            else
            {
                selectedIndex = this.lstBoxWaitingList.Items.Count;
            }
        }

        /// <summary>
        /// Opens a new sales window with the same pos, or focuses the open one whose Title is
        /// "Sales Window", then stops both timers and closes this board.
        /// </summary>
        private void btnSales_Click(object sender, RoutedEventArgs e)
        {
            if (!Util.IsWindowOpen<SalesWindowFHD>(string.Empty))
            {
                new SalesWindowFHD() { pos = this.pos }.Show();
            }
            else
            {
                foreach (Window window in Application.Current.Windows)
                {
                    if (window.Title == "Sales Window")
                    {
                        window.Focus();
                        break;
                    }
                }
            }

            // The timers are stopped for the same reason as in btnClose_Click.
            dispatcherTimer.Stop();
            dt1Min.Stop();
            this.Close();
        }

        private void btnGoToday_Click(object sender, RoutedEventArgs e)
        {
            // Goes through CurrentDate, so the board redraws for today.
            this.CurrentDate = DateTime.Now;
        }

        /// <summary>
        /// Shows the status window modally; the board is not reloaded afterwards.
        /// </summary>
        private void btnStatus_Click(object sender, RoutedEventArgs e)
        {
            AppointmentStatusWindowFHD asw = new AppointmentStatusWindowFHD();
            asw.Owner = this;
            asw.pos = this.pos;
            asw.ShowDialog();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Prints brdTimeTable as it is laid out on screen, under the job description "My
            // Canvas".
            PrintDialog pd = new PrintDialog();
            if (pd.ShowDialog() == true)
            {
                pd.PrintVisual(this.brdTimeTable, "My Canvas");
            }
        }

        /// <summary>
        /// Toggles the label between "View All" and "View Default" and redraws;
        /// RenderOnBodyOfTimeItem looks for "Default" in this label to fit all working employees
        /// into the width.
        /// </summary>
        private void btnView_Click(object sender, RoutedEventArgs e)
        {
            if (btnView.Content.ToString().Contains("All"))
            {
                btnView.Content = "  View" + Environment.NewLine + "Default";
                RenderOnBodyOfTimeItem();
            }
            else
            {
                btnView.Content = "View" + Environment.NewLine + "  All";
                RenderOnBodyOfTimeItem();
            }
        }

        /// <summary>
        /// Shows the overlap list modally; only when it closes with DialogResult true are
        /// appointments reloaded and overlaps counted again.
        /// </summary>
        private void btnDup_Click(object sender, RoutedEventArgs e)
        {
            AppointmentDupListFHD dupWindow = new AppointmentDupListFHD();
            dupWindow.DoubleAppListFinal = doubleListBuffer;
            dupWindow.pos = pos;
            dupWindow.Owner = this;
            dupWindow.ShowDialog();

            if (dupWindow.DialogResult ==  true)
            {
                displayAppointment();
                checkDuplicatedAppoint();
            }
        }

        private void btnWeek_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the customer window without blocking the board, passing "SalesWindow" as its
        /// previous window name.
        /// </summary>
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            new CustomerNewWindow()
            {
                pos = this.pos,
                prevWindowName = "SalesWindow"
            }.Show();
        }
    }
}
