/*
 * Shows a full-screen dialog that collects filter conditions for a customer list and returns them
 * through public fields, which the caller reads after the dialog closes. The conditions are a
 * top-10 toggle, a birth month, a birthday period (a preset or typed month/day values) and a
 * last-visit date range (a preset or typed dates). Preset radio buttons write into the birthday
 * text boxes or straight into LastVistFrom/LastVistTo, and switching between the preset and manual
 * panels clears the other panel's input. btnOK_Click reads the checked buttons and the text boxes
 * into the fields, sets the Use flags, checks the range and sets DialogResult. BirthdayMonth_Click
 * and CustomerVisited_Click submit by raising btnOK's Click event, and a popup calendar and an
 * on-screen keyboard help with entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// CustomerListConditionWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomerListConditionWindow : Window
    {
        /// <summary>
        /// Stored from the constructor for the caller; nothing in this class reads it.
        /// </summary>
        public Salon.Pos pos;

        public CustomerListConditionWindow(Salon.Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
        }

        /// <summary>
        /// Set true by chkBoxYear_Checked and false by chkBox6Mon_Checked, which also checks
        /// btnTop10; btnOK_Click does not read it.
        /// </summary>
        public bool UseOneYear = true;

        /// <summary>
        /// Birthday window as month/day numbers with no year; 0 means the part was never filled,
        /// because btnOK_Click parses only non-empty text boxes.
        /// </summary>
        public bool UseBirthday = false;
        public int BirthMonthFrom = 0;
        public int BirthDayFrom = 0;
        public int BirthMonthTo = 0;
        public int BirthDayTo = 0;
       
        /// <summary>
        /// BirthMonth holds 1 to 12 from GetBirthMonth, or 0 when the checked month button's name
        /// matches no case.
        /// </summary>
        public bool UseMonth = false;
        public int BirthMonth = 0;

        /// <summary>
        /// When set, btnOK_Click skips every other condition and leaves the other fields as they
        /// were.
        /// </summary>
        public bool UseTop10 = false;

        /// <summary>
        /// LastVistFrom and LastVistTo start as DateTime.MinValue, and btnOK_Click treats MinValue
        /// as "not set" in both its range check and its empty-condition check.
        /// </summary>
        public bool UseLastVisitDate = false;
        public DateTime LastVistFrom;
        public DateTime LastVistTo;

        /// <summary>
        /// Shared by GetBirthDuration and GetLastVisitDuration; each of them captures the current
        /// time into it again before use.
        /// </summary>
        DateTime Now;
        

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Raising ClickEvent runs rbMonth's Click handlers at load time; unlike a real click,
            // RaiseEvent does not toggle IsChecked.
            this.rbMonth.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void PopCalendarLastFrom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hides the on-screen keyboard and re-centres GrdMain before the modal calendar
                // opens.
                CloseKeyBoard();

                // The current text seeds the calendar; after a pick it is replaced with
                // ToShortDateString, which btnOK_Click later reads back with Convert.ToDateTime in
                // the same current culture.
                string input_date = DtPkLastVisitFromDate.Text;

                CalendarWindow popup = new CalendarWindow();
                // Opens the calendar in its month view.
                popup.DispalyMode = CalendarMode.Month;

                try
                {
                    // Empty text leaves the calendar's own default date; text that cannot be
                    // parsed throws into the catch below.
                    if(!String.IsNullOrEmpty(input_date))
                        popup.selectedDate = DateTime.Parse(input_date);
                }
                catch (Exception ex)
                {
                    // On an unparseable date the dialog is not opened; the box is focused so the
                    // user can correct it.
                    MyMessageBox.Show("날짜를 올바르게 입력해 주세요.", MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    DtPkLastVisitFromDate.Focus();
                    return;
                }

                popup.ShowDialog();

                // DialogResult is a nullable bool, so only an explicit true (a confirmed pick)
                // writes the date back.
                if (popup.DialogResult == true)
                {
                    DateTime selectedDate = popup.returnDate;
                    DtPkLastVisitFromDate.Text = popup.returnDate.ToShortDateString();
                }

            }
            catch (Exception ex)
            {
                // Anything else that fails while the calendar is shown is only traced, and the
                // text box keeps its previous value.
                Util.TraceErrMsg(ex, MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click");
            }
        }

        /// <summary>
        /// Works the same way as PopCalendarLastFrom_Click but for the End date box; the time of
        /// day is added later, when btnOK_Click extends the date to 23:59:59.
        /// </summary>
        private void PopCalendarLastTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseKeyBoard();

                string input_date = DtPkLastVisitToDate.Text;
                               
                CalendarWindow popup = new CalendarWindow();
                popup.DispalyMode = CalendarMode.Month;

                try
                {
                    if (!String.IsNullOrEmpty(input_date))
                        popup.selectedDate = DateTime.Parse(input_date);
                
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show("날짜를 올바르게 입력해 주세요.", MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    DtPkLastVisitToDate.Focus();
                    return;
                }

                popup.ShowDialog();

                if (popup.DialogResult == true)
                {
                    DateTime selectedDate = popup.returnDate;
                    // Only the date part is written; btnOK_Click adds the end-of-day time.
                    DtPkLastVisitToDate.Text = popup.returnDate.ToShortDateString();
                }

            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex, MyMessageBox.STR_ERROR + " : PopCalendarLastTo_Click");
            }
        }

        //=====================================================
        // Keyboard Control
        //=====================================================
        #region KEYBOARD CONTROL

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure opening the keyboard popup is shown to the user instead of being
                // thrown.
                OpenKeyBoard();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnKeyboard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e)
        {
            CloseKeyBoard();
        }

        /// <summary>
        /// Moves GrdMain to the top while the keyboard popup is open; CloseKeyBoard puts it back in
        /// the centre.
        /// </summary>
        private void OpenKeyBoard()
        {
            PopKeyboard.IsOpen = true;
            GrdMain.VerticalAlignment = VerticalAlignment.Top;
        }

        private void CloseKeyBoard()
        {
            PopKeyboard.IsOpen = false;
            GrdMain.VerticalAlignment = VerticalAlignment.Center;
        }

        #endregion

        //=====================================================
        // Birthday
        //=====================================================
        #region Birthday

        private void BtnDuration_Click(object sender, RoutedEventArgs e)
        {
            // Unchecks the month buttons because btnOK_Click checks the month first, so a month
            // left checked would override the chosen period.
            ClearMonthRadioButton();
        }

        private void BtnMonth_Click(object sender, RoutedEventArgs e)
        {
        }

        
        /// <summary>
        /// Returns the first checked RadioButton among GridMonth's direct children, or null if none
        /// is checked. The exact type test skips subclasses and any button nested deeper in the
        /// tree.
        /// </summary>
        private RadioButton GetSelected_BirthdayMonthButton()
        {
            foreach (object obj in GridMonth.Children)
            {
                if (obj.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)obj).IsChecked == true)
                    {
                        return (RadioButton)obj;
                    }
                }
            }
            return null;
        }

        private RadioButton GetSelected_BirthdayDurationButton()
        {
            foreach (object obj in GridSelectDuration.Children)
            {
                if (obj.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)obj).IsChecked == true)
                    {
                        return (RadioButton)obj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unchecks every direct RadioButton child of GridMonth; always returns true.
        /// </summary>
        private bool ClearMonthRadioButton()
        {
            foreach (object obj in GridMonth.Children)
            {
                if (obj.GetType() == typeof(RadioButton))
                {
                    ((RadioButton)obj).IsChecked = false;
                }
            }
            return true;
        }

        private bool ClearGridSelectDurationRadioButton()
        {
            foreach (object obj in GridSelectDuration.Children)
            {
                if (obj.GetType() == typeof(RadioButton))
                {
                    ((RadioButton)obj).IsChecked = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Emptying the boxes makes btnOK_Click skip parsing them, so the Birth fields keep their
        /// previous values (0 on a fresh window).
        /// </summary>
        private bool ClearSelectDurationTextBox()
        {
            DtPkBirthFromMonth.Text = string.Empty;
            DtPkBirthFromDay.Text = string.Empty;
            DtPkBirthToMonth.Text = string.Empty;
            DtPkBirthToDay.Text = string.Empty;
            return true;
        }

        /// <summary>
        /// Switching to manual entry unchecks the presets, so GetSelected_BirthdayDurationButton
        /// returns null and only the typed values count.
        /// </summary>
        private void BtnInputDuration_Click(object sender, RoutedEventArgs e)
        {
            this.GridSelectDuration.Visibility = Visibility.Collapsed;
            this.GridInputDuration.Visibility = Visibility.Visible;
            ClearGridSelectDurationRadioButton();
        }

        /// <summary>
        /// Switching back to presets clears the typed values so they cannot mix with a preset's
        /// result.
        /// </summary>
        private void BtnSelectDuration_Click(object sender, RoutedEventArgs e)
        {
            this.GridSelectDuration.Visibility = Visibility.Visible;
            this.GridInputDuration.Visibility = Visibility.Collapsed;
            ClearSelectDurationTextBox();
        }

        /// <summary>
        /// Maps a month button's name to its month number; a null button or an unknown name yields
        /// 0.
        /// </summary>
        private int GetBirthMonth(RadioButton radionButton)
        {
            int birthmonth = 0;

            if (radionButton == null)
                return birthmonth;

            switch (radionButton.Name)
            {
                case "BtnJan": birthmonth = 1; break;
                case "BtnFeb": birthmonth = 2; break;
                case "BtnMar": birthmonth = 3; break;
                case "BtnApr": birthmonth = 4; break;
                case "BtnMay": birthmonth = 5; break;
                case "BtnJun": birthmonth = 6; break;
                case "BtnJul": birthmonth = 7; break;
                case "BtnAug": birthmonth = 8; break;
                case "BtnSep": birthmonth = 9; break;
                case "BtnOct": birthmonth = 10; break;
                case "BtnNov": birthmonth = 11; break;
                case "BtnDec": birthmonth = 12; break;
                default: break;
            }
            return birthmonth;
        }

        /// <summary>
        /// Writes a preset birthday window into the four month/day text boxes, which btnOK_Click
        /// parses right after this call. Every date is counted from midnight today.
        /// </summary>
        private void GetBirthDuration(RadioButton radionButton)
        {
            if (radionButton == null)
                return;

            Now = DateTime.Now;
            // Dropping the time part keeps all the day arithmetic on whole days.
            DateTime today = new DateTime(Now.Year, Now.Month, Now.Day, 0, 0, 0);
            // The week's start comes from SalonDB.Util.StartOfWeek, and the week ends six days
            // later.
            DateTime thisWeekStart = SalonDB.Util.StartOfWeek(today);
            DateTime thisWeekEnd = thisWeekStart.AddDays(6);

            DateTime thisMonthEnd;

            DateTime nextMonthStart = new DateTime(today.Year, today.Month, 1);
            nextMonthStart = nextMonthStart.AddMonths(1);
            // The first of next month minus one day gives the last day of this month, for example
            // day 30 in a 30-day month.
            thisMonthEnd = nextMonthStart.AddDays(-1);

            // Only the month and day are kept, so a window can cross a year boundary and end with
            // a smaller month than it starts. AddMonths clamps the day: from the 31st,
            // AddMonths(1) into a 30-day month gives the 30th, and AddDays(-1) then gives the
            // 29th.
            switch (radionButton.Name)
            {
                case "BtnThisMonth":
                    DtPkBirthFromMonth.Text = Now.Month.ToString();
                    DtPkBirthFromDay.Text = "1";
                    DtPkBirthToMonth.Text = Now.Month.ToString();
                    DtPkBirthToDay.Text = thisMonthEnd.Day.ToString();
                    break;
                case "BtnNextMonth":
                    // Starts today and ends one day short of the same day next month; from the
                    // 15th it ends on the 14th of next month.
                    DtPkBirthFromMonth.Text = today.Month.ToString();
                    DtPkBirthFromDay.Text = today.Day.ToString();
                    DtPkBirthToMonth.Text = today.AddMonths(1).AddDays(-1).Month.ToString();
                    DtPkBirthToDay.Text = today.AddMonths(1).AddDays(-1).Day.ToString();
                    break;
                case "Btn2Months":
                    // Btn2Months and Btn3Months start on today's day number in the month one or
                    // two ahead and end one day short of the following month.
                    DtPkBirthFromMonth.Text = today.AddMonths(1).Month.ToString();
                    DtPkBirthFromDay.Text = today.Day.ToString();
                    DtPkBirthToMonth.Text = today.AddMonths(2).AddDays(-1).Month.ToString();
                    DtPkBirthToDay.Text = today.AddMonths(2).AddDays(-1).Day.ToString();
                    break;
                case "Btn3Months":
                    DtPkBirthFromMonth.Text = today.AddMonths(2).Month.ToString();
                    DtPkBirthFromDay.Text = today.Day.ToString();
                    DtPkBirthToMonth.Text = today.AddMonths(3).AddDays(-1).Month.ToString();
                    DtPkBirthToDay.Text = today.AddMonths(3).AddDays(-1).Day.ToString();
                    break;
                case "BtnThisWeek":
                    // This week runs from today, not from the week's start, to thisWeekEnd.
                    DtPkBirthFromMonth.Text = today.Month.ToString();
                    DtPkBirthFromDay.Text = today.Day.ToString();
                    DtPkBirthToMonth.Text = thisWeekEnd.Month.ToString();
                    DtPkBirthToDay.Text = thisWeekEnd.Day.ToString();
                    break;
                case "BtnNextWeek":
                    DtPkBirthFromMonth.Text = today.Month.ToString();
                    DtPkBirthFromDay.Text = today.Day.ToString();
                    DtPkBirthToMonth.Text = today.AddDays(7).AddDays(-1).Month.ToString();
                    DtPkBirthToDay.Text = today.AddDays(7).AddDays(-1).Day.ToString();
                    break;
                case "Btn2Weeks":
                    // The two-week and three-week presets cover the seven days that begin 7 or 14
                    // days from today, for example days +7 to +13.
                    DtPkBirthFromMonth.Text = today.AddDays(7).Month.ToString();
                    DtPkBirthFromDay.Text = today.AddDays(7).Day.ToString();
                    DtPkBirthToMonth.Text = today.AddDays(14).AddDays(-1).Month.ToString();
                    DtPkBirthToDay.Text = today.AddDays(14).AddDays(-1).Day.ToString();
                    break;
                case "Btn3Weeks":
                    DtPkBirthFromMonth.Text = today.AddDays(14).Month.ToString();
                    DtPkBirthFromDay.Text = today.AddDays(14).Day.ToString();
                    DtPkBirthToMonth.Text = today.AddDays(21).AddDays(-1).Month.ToString();
                    DtPkBirthToDay.Text = today.AddDays(21).AddDays(-1).Day.ToString();
                    break;
                case "BtnToday":
                    DtPkBirthFromMonth.Text = today.Month.ToString();
                    DtPkBirthFromDay.Text = today.Day.ToString();
                    DtPkBirthToMonth.Text = today.Month.ToString();
                    DtPkBirthToDay.Text = today.Day.ToString();
                    break;
                case "BtnTomorrow":
                    DtPkBirthFromMonth.Text = today.AddDays(1).Month.ToString();
                    DtPkBirthFromDay.Text = today.AddDays(1).Day.ToString();
                    DtPkBirthToMonth.Text = today.AddDays(1).Month.ToString();
                    DtPkBirthToDay.Text = today.AddDays(1).Day.ToString();
                    break;
                case "Btn2Days":
                    DtPkBirthFromMonth.Text = today.AddDays(2).Month.ToString();
                    DtPkBirthFromDay.Text = today.AddDays(2).Day.ToString();
                    DtPkBirthToMonth.Text = today.AddDays(2).Month.ToString();
                    DtPkBirthToDay.Text = today.AddDays(2).Day.ToString();
                    break;
                default:
                    break;
            }

            // Shows the computed window to the user before btnOK_Click goes on to parse it.
            MyMessageBox.Show(String.Format("From : {0}/{1}\nTo      : {2}/{3}", DtPkBirthFromMonth.Text, DtPkBirthFromDay.Text, DtPkBirthToMonth.Text, DtPkBirthToDay.Text));
        }
        #endregion

        //=====================================================
        // Customer Visited
        //=====================================================
        #region Last_Visit

        private RadioButton GetSelected_LastVisitButton()
        {
            // Returns the first checked direct RadioButton child of LastVisit_GridSelectDuration,
            // or null if none is checked.
            foreach (object obj in this.LastVisit_GridSelectDuration.Children)
            {
                if (obj.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)obj).IsChecked == true)
                    {
                        return (RadioButton)obj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unchecks every direct RadioButton child of LastVisit_GridSelectDuration; always returns
        /// true.
        /// </summary>
        private bool LastVisit_ClearGridSelectDurationRadioButton()
        {
            foreach (object obj in this.LastVisit_GridSelectDuration.Children)
            {
                if (obj.GetType() == typeof(RadioButton))
                {
                    ((RadioButton)obj).IsChecked = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the typed Start and End dates; btnOK_Click then skips them and keeps whatever
        /// values the fields already hold.
        /// </summary>
        private bool LastVisit_ClearSelectDurationTextBox()
        {
            DtPkLastVisitFromDate.Text = string.Empty;
            DtPkLastVisitToDate.Text = string.Empty;
            return true;
        }

        /// <summary>
        /// Manual entry unchecks the presets, so btnOK_Click resets the range to MinValue and only
        /// the typed dates apply.
        /// </summary>
        private void BtnLastVisitManualDuration_Click(object sender, RoutedEventArgs e)
        {
            this.LastVisit_GridSelectDuration.Visibility = Visibility.Collapsed;
            this.LastVisit_GridInputDuration.Visibility = Visibility.Visible;
            LastVisit_ClearGridSelectDurationRadioButton();
        }

        /// <summary>
        /// Going back to presets clears the typed dates so they cannot override a preset's range.
        /// </summary>
        private void BtnLastVisitSelectDuration_Click(object sender, RoutedEventArgs e)
        {
            this.LastVisit_GridSelectDuration.Visibility = Visibility.Visible;
            this.LastVisit_GridInputDuration.Visibility = Visibility.Collapsed;
            LastVisit_ClearSelectDurationTextBox();
        }

        /// <summary>
        /// Writes a preset range straight into LastVistFrom and LastVistTo. Every case ends at the
        /// current moment and starts at midnight of an offset day; for example, BtnVisit2Week
        /// starts at midnight 14 days back.
        /// </summary>
        private void GetLastVisitDuration(RadioButton radionButton)
        {
            if (radionButton == null)
                return;
            
            Now = System.DateTime.Now;
            DateTime today = new DateTime(Now.Year, Now.Month, Now.Day, 0, 0, 0);
            
            switch (radionButton.Name)
            {
                case "BtnVisitThisMonth":
                    // This month starts at midnight on day 1.
                    LastVistFrom = new DateTime(today.Year, today.Month, 1, 0, 0, 0);
                    LastVistTo = Now;
                    break;
                case "BtnVisitLastMonth":
                    // BtnVisitLastMonth goes back one calendar month, with the day clamped by
                    // AddMonths.
                    LastVistFrom = today.AddMonths(-1);
                    LastVistTo = Now;
                    break;
                case "BtnVisit2Month":
                    LastVistFrom = today.AddMonths(-2);
                    LastVistTo = Now;
                    break;
                case "BtnVisit3Month":
                    LastVistFrom = today.AddMonths(-3);
                    LastVistTo = Now;
                    break;
                case "BtnVisitThisWeek":
                    // This week starts at SalonDB.Util.StartOfWeek of today.
                    DateTime thisWeekStart = SalonDB.Util.StartOfWeek(today);
                    LastVistFrom = thisWeekStart;
                    LastVistTo = Now;
                    break;
                case "BtnVisitLastWeek":
                    LastVistFrom = today.AddDays(-7);
                    LastVistTo = Now;
                    break;
                case "BtnVisit2Week":
                    LastVistFrom = today.AddDays(-14);
                    LastVistTo = Now;
                    break;
                case "BtnVisit3Week":
                    LastVistFrom = today.AddDays(-21);
                    LastVistTo = Now;
                    break;
                case "BtnVisitToday":
                    LastVistFrom = today;
                    LastVistTo = Now;
                    break;
                case "BtnVisitYesterday":
                    LastVistFrom = today.AddDays(-1);
                    LastVistTo = Now;
                    break;
                case "BtnVisit1Year":
                    LastVistFrom = today.AddYears(-1);
                    LastVistTo = Now;
                    break;
                default: break;
            }

            // Shows the range to the user before CustomerVisited_Click submits it.
            MyMessageBox.Show(String.Format("From : {0}\nTo      : {1}", LastVistFrom, LastVistTo));
        }
        #endregion 

        //=====================================================
        // OK
        //=====================================================
        #region OK
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Top 10 short-circuits the whole form: only UseTop10 is set, and the dialog is
                // accepted with no validation.
                if (this.btnTop10.IsChecked == true)
                {
                    UseTop10 = true;
                }
                else
                {
                    RadioButton radiobtnMonth = GetSelected_BirthdayMonthButton();
                    RadioButton radiobtnDuration = GetSelected_BirthdayDurationButton();
                    RadioButton radiobtnLastVisit = GetSelected_LastVisitButton();

                    // A checked month button takes precedence over a period preset, so at most one
                    // of them is applied.
                    if (radiobtnMonth != null)
                    {
                        UseMonth = true;
                        BirthMonth = GetBirthMonth(radiobtnMonth);
                    }
                    else if (radiobtnDuration != null)
                    {
                        UseBirthday = true;
                        // Must run before the parsing below, because it fills the very text boxes
                        // that are read next.
                        GetBirthDuration(radiobtnDuration);
                    }

                    // Empty boxes are skipped. Non-numeric text makes Convert.ToInt32 throw, which
                    // the catch turns into an error message and DialogResult false.
                    if (!String.IsNullOrEmpty(this.DtPkBirthFromMonth.Text)) { BirthMonthFrom = Convert.ToInt32(this.DtPkBirthFromMonth.Text); }
                    if (!String.IsNullOrEmpty(this.DtPkBirthFromDay.Text)) { BirthDayFrom = Convert.ToInt32(this.DtPkBirthFromDay.Text); }
                    if (!String.IsNullOrEmpty(this.DtPkBirthToMonth.Text)) { BirthMonthTo = Convert.ToInt32(this.DtPkBirthToMonth.Text); }
                    if (!String.IsNullOrEmpty(this.DtPkBirthToDay.Text)) { BirthDayTo = Convert.ToInt32(this.DtPkBirthToDay.Text); }

                    if (radiobtnLastVisit != null)
                    {
                        UseLastVisitDate = true;
                    }
                    else
                    {
                        // No preset: only the typed dates below count, not those of an earlier OK.
                        LastVistFrom = LastVistTo = DateTime.MinValue;
                    }

                    // Typed dates override any preset value; text that cannot be parsed throws
                    // into the catch below.
                    if (!String.IsNullOrEmpty(this.DtPkLastVisitFromDate.Text)) { LastVistFrom = Convert.ToDateTime(this.DtPkLastVisitFromDate.Text); }
                    if (!String.IsNullOrEmpty(this.DtPkLastVisitToDate.Text))
                    {
                        LastVistTo = Convert.ToDateTime(this.DtPkLastVisitToDate.Text);
                        // Makes the End date inclusive: a date read as midnight becomes 23:59:59
                        // of that same day.
                        LastVistTo = LastVistTo.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }

                    //==========================================================
                    // Check From/To Date
                    //==========================================================
                    // A Start date without an End date runs up to now, as the presets do.
                    if ((LastVistTo == DateTime.MinValue) && (LastVistFrom != DateTime.MinValue)) { LastVistTo = DateTime.Now; }
                    // Returns without closing, so the user can correct the range. A To with no
                    // From passes, because MinValue is earlier than any date.
                    if(LastVistFrom > LastVistTo)
                    {
                        MyMessageBox.Show("Check the Start/End Date. The \"End Date\" cannot be earlier than the \"Start Date\".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // The form stays open when no birthday or last-visit condition was given by
                    // any path.
                    if ((radiobtnMonth == null) && (radiobtnDuration == null) && (radiobtnLastVisit == null) && (BirthMonthFrom == 0) && (BirthDayFrom == 0) && (BirthMonthTo == 0) && (BirthDayTo == 0) && (LastVistFrom == DateTime.MinValue) && (LastVistTo == DateTime.MinValue))
                    {
                        MyMessageBox.Show("Enter the seek condition.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // Typed month/day values turn on the birthday filter even when no preset was
                    // chosen.
                    if ((BirthMonthFrom != 0) || (BirthDayFrom != 0) || (BirthMonthTo != 0) || (BirthDayTo != 0))
                    {
                        this.UseBirthday = true;
                    }

                    // Any start or end value, whether from a preset or typed, turns on the
                    // last-visit filter.
                    if ((LastVistFrom != DateTime.MinValue) || (LastVistTo != DateTime.MinValue))
                    {
                        this.UseLastVisitDate = true;
                    }
                    
                }

                // On a window shown with ShowDialog, setting DialogResult ends the dialog and
                // becomes ShowDialog's return value.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // Errors from parsing or from the helpers reject the dialog after showing the
                // message.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                DialogResult = false;
            }
            

            // Reached only on the accept and error paths; the two validation returns above keep
            // the window open.
            this.Close();
        }

        #endregion

        private void chkBoxYear_Checked(object sender, RoutedEventArgs e)
        {
            UseOneYear = true;
        }

        /// <summary>
        /// Choosing the six-month option also checks btnTop10, so a later OK submits Top 10 only.
        /// </summary>
        private void chkBox6Mon_Checked(object sender, RoutedEventArgs e)
        {
            UseOneYear = false;
            this.btnTop10.IsChecked = true;
        }

        private void btnTop10_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Both checking and unchecking rbMonth clear the period presets and the typed month/day
        /// values, and re-enable both condition groups.
        /// </summary>
        private void rbMonth_Checked(object sender, RoutedEventArgs e)
        {
            ClearGridSelectDurationRadioButton();
            ClearSelectDurationTextBox();
            gbDuration.IsEnabled = true;
            gbLastVisit.IsEnabled = true;              
        }

        private void rbMonth_Unchecked(object sender, RoutedEventArgs e)
        {
            ClearGridSelectDurationRadioButton();
            ClearSelectDurationTextBox();
            gbDuration.IsEnabled = true;
            gbLastVisit.IsEnabled = true;
        }

        /// <summary>
        /// Choosing a month submits at once through btnOK_Click's logic.
        /// </summary>
        private void BirthdayMonth_Click(object sender, RoutedEventArgs e)
        {
            btnOK.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        /// <summary>
        /// Computes the preset range before submitting, so btnOK_Click sees a checked last-visit
        /// button and keeps LastVistFrom and LastVistTo instead of resetting them to MinValue.
        /// </summary>
        private void CustomerVisited_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radiobtnLastVisit = GetSelected_LastVisitButton();

            if (radiobtnLastVisit != null)
            {
                UseLastVisitDate = true;
                GetLastVisitDuration(radiobtnLastVisit);
            }

            btnOK.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        private void btnTop10_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Toggles btnTop10 by hand and marks the mouse-down handled, so the button's own click
        /// handling does not run as well.
        /// </summary>
        private void btnTop10_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.btnTop10.IsChecked == true)
                this.btnTop10.IsChecked = false;
            else
                this.btnTop10.IsChecked = true;
            e.Handled = true;
        }
    }
}
