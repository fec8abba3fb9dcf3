/*
 * Collects customer-list filter choices from touch controls and hands them back to the caller
 * through public fields once OK is pressed. Preset radio buttons are turned into ranges by
 * GetBirthDuration and GetLastVisitDuration, and typed or calendar-picked dates go into the same
 * text boxes or fields. btnOK_Click then reads the selected buttons and those text boxes, checks
 * the result and sets the Use* flags. Paired mode handlers swap grids and clear whichever input
 * was hidden, so normally only one source feeds each range.
 */
using SalonDB;
using SalonDB.SqlQuery;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Salon
{
    /// <summary>
    /// CustomerListConditionWindowCopy.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomerListConditionWindowCopy : Window
    {
        /// <summary>
        /// Declare Variables
        /// </summary>
        public Pos pos;

        // memeber variables - 반환용으로 사용
        public bool UseBirthday = false;
        /// <summary>
        /// Birthday range as month/day numbers, read from the four DtPkBirth text boxes on OK; 0
        /// means the box was empty.
        /// </summary>
        public int BirthMonthFrom = 0;
        public int BirthDayFrom = 0;
        public int BirthMonthTo = 0;
        public int BirthDayTo = 0;

        /// <summary>
        /// Set when one of the twelve GridMonth buttons is checked; BirthMonth then holds 1 to 12,
        /// from GetBirthMonth.
        /// </summary>
        public bool UseMonth = false;
        public int BirthMonth = 0;

        /// <summary>
        /// When true on OK, every other filter is skipped and only this flag is returned.
        /// </summary>
        public bool UseTop10 = false;

        /// <summary>
        /// Starts true and is changed only by the Year and 6 months handlers; nothing in this class
        /// reads it.
        /// </summary>
        public bool UseOneYear = true;

        /// <summary>
        /// Last-visit bounds come from a preset (To is the moment of computing) or from the typed
        /// date boxes (To is pushed to 23:59:59). Both stay default(DateTime) when unused, which is
        /// what the empty-input check looks for.
        /// </summary>
        public bool UseLastVisitDate = false;
        public DateTime LastVistFrom;
        public DateTime LastVistTo;
        /// <summary>
        /// Shared by both range calculators, each of which overwrites it with the current time
        /// before use.
        /// </summary>
        DateTime Now;


        /// <summary>
        /// Keeps the Pos reference it is given; nothing in this class uses it after that.
        /// </summary>
        public CustomerListConditionWindowCopy(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
        }

        /// <summary>
        /// Routing a Click event to rbMonth runs BtnMonth_Click, so the window opens in month mode
        /// with the duration presets and text boxes cleared.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 기본 선택 체크 박스 (월별)
            rbMonth.RaiseEvent(new RoutedEventArgs(RadioButton.ClickEvent));
        }

        /// <summary>
        /// Closes without setting DialogResult, so the caller gets no accepted result.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //////////////////////////////////////////////////////////////////////////////////

        #region Duration - Birthday 설정
        // Duration - Birthday
        // 입력 기간

        #region 달력 팝업
        // Last Visit - From : 달력 팝업
        private void PopCalendarLastFrom_Click(object sender, RoutedEventArgs e)
        {
            // The outer catch only logs, so a failure in the dialog itself never reaches the user
            // as a message box.
            try
            {
                // The keyboard popup is hidden first so the main grid goes back to the centre
                // before the modal calendar opens.
                CloseKeyBoard();

                String strDate = DtPkLastVisitFromDate.Text;

                CalendarWindow dialog = new CalendarWindow();
                dialog.DispalyMode = System.Windows.Controls.CalendarMode.Month;

                try
                {
                    // An empty box leaves the calendar on its own default date. Otherwise
                    // DateTime.Parse reads the text in the current culture, and a FormatException
                    // lands in the inner catch.
                    if (!string.IsNullOrEmpty(strDate))
                    {
                        dialog.selectedDate = DateTime.Parse(strDate);
                    }
                }
                catch (Exception)
                {
                    // 메시지 박스 출력
                    MyMessageBox.Show("날짜를 올바르게 입력해 주세요.",
                        MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    // After a bad date the calendar is not shown and the box keeps its text.
                    DtPkLastVisitFromDate.Focus();

                    return;
                }

                dialog.ShowDialog();

                // ShowDialog blocks until the calendar closes. Only an accepted pick, DialogResult
                // true, writes back, so cancelling keeps the old text.
                if (dialog.DialogResult == true)
                {
                    DateTime returnedDate = dialog.returnDate;


                    // ToShortDateString writes in the current culture, the same culture
                    // Convert.ToDateTime reads in btnOK_Click.
                    DtPkLastVisitFromDate.Text = dialog.returnDate.ToShortDateString();
                }

            }
            catch (Exception error)
            {
                Util.TraceErrMsg(error, MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click");
            }
        }

        // Last Visit - To : 달력 팝업
        private void PopCalendarLastTo_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the From handler, but it reads and writes DtPkLastVisitToDate.
            try
            {
                CloseKeyBoard();

                String strDate = DtPkLastVisitToDate.Text;

                CalendarWindow dialog = new CalendarWindow();
                dialog.DispalyMode = System.Windows.Controls.CalendarMode.Month;

                try
                {
                    if (!string.IsNullOrEmpty(strDate))
                    {
                        dialog.selectedDate = DateTime.Parse(strDate);
                    }
                }
                catch (Exception)
                {
                    // 메시지 박스 출력
                    MyMessageBox.Show("날짜를 올바르게 입력해 주세요.",
                        MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    DtPkLastVisitToDate.Focus();

                    return;
                }

                dialog.ShowDialog();

                if (dialog.DialogResult == true)
                {
                    DateTime returnedDate = dialog.returnDate;


                    DtPkLastVisitToDate.Text = dialog.returnDate.ToShortDateString();
                }

            }
            catch (Exception error)
            {
                Util.TraceErrMsg(error, MyMessageBox.STR_ERROR + " : PopCalendarLastTo_Click");
            }
        }
        #endregion

        #region Keyboard
        /// <summary>
        /// Any exception from opening the popup is shown to the user instead of being logged.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenKeyBoard();
            }
            catch (Exception error)
            {
                MyMessageBox.Show(error.Message, "Error : BtnKeyboard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e)
        {
            CloseKeyBoard();
        }

        /// <summary>
        /// Pinning GrdMain to the top leaves room for the popup keyboard placed below PopTarget.
        /// CloseKeyBoard reverses both steps.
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

        #region Birthday

        #region 년이내 || 직접입력 | 월별
        // Duration - Birthday
        // Year, 6 months, Month 체크박스 (기간 - 생일)
        private void BtnDuration_Click(object sender, RoutedEventArgs e)
        {
            // Shows the duration presets in place of the month grid and unchecks any month, so the
            // month and duration choices never both reach OK.
            this.GridDuration.Visibility = Visibility.Visible;
            this.GridMonth.Visibility = Visibility.Hidden;

            // 월별 라디오 버튼 선택 해제
            this.ClearMonthRadioButton();
        }

        // Duration - Birthday
        // 월별
        private void BtnMonth_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of BtnDuration_Click. It also empties the typed birthday boxes, because
            // btnOK_Click would read them even in month mode, and it re-enables both group boxes.
            this.GridDuration.Visibility = Visibility.Hidden;
            this.GridMonth.Visibility = Visibility.Visible;

            // 분기별 라디오 버튼 선택 해제
            this.ClearGridSelectDurationRadioButton();

            this.ClearSelectDurationTextBox();
            gbDuration.IsEnabled = true;
            gbLastVisit.IsEnabled = true;


        }
        #endregion

        #region 월
        // Duration - Birthday
        // Month
        // 월별 - Month RadioButton 반환
        private RadioButton GetSelected_BirthdayMonthButton()
        {
            // Only objects whose exact type is RadioButton count, and the first checked one is
            // returned. The twelve buttons share one GroupName, so at most one can be checked;
            // null means no month chosen.
            foreach (object checkBoxItem in GridMonth.Children)
            {
                if (checkBoxItem.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)checkBoxItem).IsChecked == true)
                    {
                        return (RadioButton)checkBoxItem;
                    }
                }
            }

            return null;
        }

        // Duration - Birthday
        // Duration
        // 기간별 - Month RadioButton 반환
        private RadioButton GetSelected_BirthdayDurationButton()
        {
            // The Input Button in this grid fails the type test and is skipped. These presets
            // share gbDurationBirthday with rbMonth, btnTop10 and the Year and 6 months buttons,
            // so checking one unchecks those.
            foreach (object checkBoxItem in GridSelectDuration.Children)
            {
                if (checkBoxItem.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)checkBoxItem).IsChecked == true)
                    {
                        return (RadioButton)checkBoxItem;
                    }
                }
            }

            return null;
        }

        // Duration - Birthday
        // Month
        // Duration - Birthday 월별 Radiobutton 해제
        private bool ClearMonthRadioButton()
        {
            // Always returns true; callers ignore the value.
            foreach (Object checkBoxItem in GridMonth.Children)
            {
                if (checkBoxItem.GetType() == typeof(RadioButton))
                {
                    ((RadioButton)checkBoxItem).IsChecked = false;
                }
            }

            return true;
        }

        // Duration - Birthday
        // Duration
        // Duration - Birthday 분기별 Radiobutton 해제
        private bool ClearGridSelectDurationRadioButton()
        {
            // Unchecks the birthday presets so GetSelected_BirthdayDurationButton returns null
            // afterwards.
            foreach (Object checkBoxItem in GridSelectDuration.Children)
            {
                if (checkBoxItem.GetType() == typeof(RadioButton))
                {
                    ((RadioButton)checkBoxItem).IsChecked = false;
                }
            }

            return true;
        }

        // Duration - Birthday
        // Duration - Birthday textbox clear
        private bool ClearSelectDurationTextBox()
        {
            // Empty text makes btnOK_Click skip parsing, so the matching Birth* field keeps its 0.
            DtPkBirthFromMonth.Text = string.Empty;
            DtPkBirthFromDay.Text = string.Empty;
            DtPkBirthToMonth.Text = string.Empty;
            DtPkBirthToDay.Text = string.Empty;

            return true;
        }
        #endregion

        #region 입력 - 선택/입력
        // Duration - Birthday
        // 직접입력
        private void BtnInputDuration_Click(object sender, RoutedEventArgs e)
        {
            // Switches to typed entry and drops any checked preset, so only the text boxes feed
            // the birthday range.
            this.GridSelectDuration.Visibility = Visibility.Collapsed;
            this.GridInputDuration.Visibility = Visibility.Visible;
            ClearGridSelectDurationRadioButton();
        }

        // Duration - Birthday
        // 선택
        private void BtnSelectDuration_Click(object sender, RoutedEventArgs e)
        {
            // Back to presets; typed values are erased so they cannot override the preset range on
            // OK.
            this.GridSelectDuration.Visibility = Visibility.Visible;
            this.GridInputDuration.Visibility = Visibility.Collapsed;
            ClearSelectDurationTextBox();

        }
        #endregion

        #endregion

        #region Last Visit

        #region 월

        // Last visit
        // Duration - Last Visit 기간별 RadioButton 반환
        private RadioButton GetSelected_LastVisitButton()
        {
            // Same exact-type scan as the birthday grids. A null result means no last-visit
            // preset, and OK then relies only on the typed dates.
            foreach (object checkBoxItem in LastVisit_GridSelectDuration.Children)
            {
                if (checkBoxItem.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)checkBoxItem).IsChecked == true)
                    {
                        return (RadioButton)checkBoxItem;
                    }
                }
            }

            return null;
        }

        // Last visit
        // Last Visit - 기간별 Radiobutton 해제
        private bool LastVisit_ClearGridSelectDurationRadioButton()
        {
            // Called when switching to typed dates, so the preset and the typed range are never
            // both active.
            foreach (Object checkBoxItem in LastVisit_GridSelectDuration.Children)
            {
                if (checkBoxItem.GetType() == typeof(RadioButton))
                {
                    ((RadioButton)checkBoxItem).IsChecked = false;
                }
            }

            return true;
        }

        // Last visit
        // Last visit textbox clear
        private bool LastVisit_ClearSelectDurationTextBox()
        {
            // Emptying both boxes stops btnOK_Click from overwriting a preset's From/To with stale
            // typed dates.
            DtPkLastVisitFromDate.Text = string.Empty;
            DtPkLastVisitToDate.Text = string.Empty;

            return true;
        }
        #endregion

        #region 입력 - 선택/입력
        // Last visit
        // 직접입력
        private void BtnLastVisitManualDuration_Click(object sender, RoutedEventArgs e)
        {
            // The input grid sits over the same column as gbLastVisit and replaces the presets
            // visually.
            this.LastVisit_GridSelectDuration.Visibility = Visibility.Collapsed;
            this.LastVisit_GridInputDuration.Visibility = Visibility.Visible;
            LastVisit_ClearGridSelectDurationRadioButton();
        }

        // Last visit
        // 선택
        private void BtnLastVisitSelectDuration_Click(object sender, RoutedEventArgs e)
        {
            // Restores the presets and clears the typed dates, the opposite of
            // BtnLastVisitManualDuration_Click.
            this.LastVisit_GridSelectDuration.Visibility = Visibility.Visible;
            this.LastVisit_GridInputDuration.Visibility = Visibility.Collapsed;
            LastVisit_ClearSelectDurationTextBox();
        } 
        #endregion

        #endregion

        #endregion


        // 월이 반환(Int) - Birthday : Month
        private int GetBirthMonth(RadioButton radionButton)
        {
            // Maps the button's x:Name to a month number, so renaming a month button in the XAML
            // breaks the match. Null or an unknown name yields 0, which OK treats as no month.
            int iMonth = 0;
            if (radionButton == null)
            {
                return iMonth;
            }

            switch (radionButton.Name)
            {
                case "BtnJan":
                    iMonth = 1;
                    break;
                case "BtnFeb":
                    iMonth = 2;
                    break;
                case "BtnMar":
                    iMonth = 3;
                    break;
                case "BtnApr":
                    iMonth = 4;
                    break;
                case "BtnMay":
                    iMonth = 5;
                    break;
                case "BtnJun":
                    iMonth = 6;
                    break;
                case "BtnJul":
                    iMonth = 7;
                    break;
                case "BtnAug":
                    iMonth = 8;
                    break;
                case "BtnSep":
                    iMonth = 9;
                    break;
                case "BtnOct":
                    iMonth = 10;
                    break;
                case "BtnNov":
                    iMonth = 11;
                    break;
                case "BtnDec":
                    iMonth = 12;
                    break;

            }

            return iMonth;
        }

        // Duration - Birthday
        // Feature 기간에 대한 계산 을 함
        // 각 라디오버튼 이벤트 함수에서 기간을 계산하여 텍스트 박스로 출력함 (테스트 : 메세지 박스)
        private void GetBirthDuration(RadioButton radionButton)
        {
            // With no preset the text boxes are left as they are, so typed values go through
            // unchanged.
            if (radionButton == null)
            {
                return;
            }


            Now = DateTime.Now;
            // Today at midnight is the base of every range. All bounds are whole days written as
            // month and day text, and the year is dropped.
            DateTime choiceDay = new DateTime(Now.Year, Now.Month, Now.Day, 0, 0, 0);
            // SalonDB.Util.StartOfWeek sets where the week begins, and the week's end is that day
            // plus 6.
            DateTime startOftheWeek = SalonDB.Util.StartOfWeek(choiceDay);
            DateTime endOftheWeek = startOftheWeek.AddDays(6);
            DateTime endOftheMonth;
            // Last day of the month comes from going to the 1st, adding a month and stepping back
            // a day. In a 30-day month: day 1, then the 1st of the next month, then day 30.
            endOftheMonth = new DateTime(choiceDay.Year, choiceDay.Month, 1);
            endOftheMonth = endOftheMonth.AddMonths(1);
            endOftheMonth = endOftheMonth.AddDays(-1);


            #region 라디오 버튼 이름 설명
            // BtnThisMonth : This Month
            // BtnNextMonth : Next Month
            // Btn2Months : 2 month
            // Btn3Months : 3 months

            // BtnThisWeek : This week
            // BtnNextWeek : Next week
            // Btn2Weeks : 2 weeks
            // Btn3Weeks : 3 weeks

            // BtnToday : Today
            // BtnTomorrow : Tomorrow
            // Btn2Days : 2 days

            #endregion

            switch (radionButton.Name)
            {
                #region 달
                // Covers the whole current month, from day 1 to the computed last day.
                case "BtnThisMonth":
                    // This Month : This Month ~ endOftheMonth
                    this.DtPkBirthFromMonth.Text = Now.Month.ToString();
                    this.DtPkBirthFromDay.Text = "1";

                    this.DtPkBirthToMonth.Text = Now.Month.ToString();
                    this.DtPkBirthToDay.Text = endOftheMonth.Day.ToString();

                    break;
                // Runs from today to the day before the same date next month. On the 15th of month
                // 5 that gives From 5/15, To 6/14. AddMonths wraps month 12 to 1. On the 1st,
                // the To day is the last day of the current month.
                case "BtnNextMonth":
                    // Next Month : Today ~ next month
                    this.DtPkBirthFromMonth.Text = choiceDay.Month.ToString();
                    this.DtPkBirthFromDay.Text = choiceDay.Day.ToString();

                    this.DtPkBirthToMonth.Text = choiceDay.AddMonths(1).AddDays(-1).Month.ToString();
                    this.DtPkBirthToDay.Text = choiceDay.AddMonths(1).AddDays(-1).Day.ToString();
                    break;
                // Same pattern shifted one month ahead: on the 15th of month 5 it gives 6/15 to
                // 7/14.
                case "Btn2Months":
                    // 2 Months : Now + 1 month ~ Now + 2 month
                    this.DtPkBirthFromMonth.Text = (choiceDay.AddMonths(1)).Month.ToString();
                    this.DtPkBirthFromDay.Text = choiceDay.Day.ToString();

                    this.DtPkBirthToMonth.Text = (choiceDay.AddMonths(2).AddDays(-1)).Month.ToString();
                    this.DtPkBirthToDay.Text = (choiceDay.AddMonths(2).AddDays(-1)).Day.ToString();
                    break;
                // Two months ahead: on the 15th of month 5 it gives 7/15 to 8/14.
                case "Btn3Months":
                    // 3 Months : Now + 2 month ~ Now + 3 month
                    this.DtPkBirthFromMonth.Text = (choiceDay.AddMonths(2)).Month.ToString();
                    this.DtPkBirthFromDay.Text = choiceDay.Day.ToString();

                    this.DtPkBirthToMonth.Text = (choiceDay.AddMonths(3).AddDays(-1)).Month.ToString();
                    this.DtPkBirthToDay.Text = (choiceDay.AddMonths(3).AddDays(-1)).Day.ToString();
                    break;
                #endregion

                #region 주
                // Runs from today, not from the week's start, through the last day of the current
                // week.
                case "BtnThisWeek":
                    // This week : This Week ~ This Week EndDay
                    this.DtPkBirthFromMonth.Text = choiceDay.Month.ToString();
                    this.DtPkBirthFromDay.Text = choiceDay.Day.ToString();

                    this.DtPkBirthToMonth.Text = endOftheWeek.Month.ToString();
                    this.DtPkBirthToDay.Text = endOftheWeek.Day.ToString();
                    break;
                // Seven days counted from today. On the 28th of a 31-day month: From 28, To the
                // 3rd of the next month, since DateTime carries the month over.
                case "BtnNextWeek":
                    // Next week : Today ~ Today + 6 days
                    this.DtPkBirthFromMonth.Text = choiceDay.Month.ToString();
                    this.DtPkBirthFromDay.Text = choiceDay.Day.ToString();

                    this.DtPkBirthToMonth.Text = (choiceDay.AddDays(7).AddDays(-1)).Month.ToString();
                    this.DtPkBirthToDay.Text = (choiceDay.AddDays(7).AddDays(-1)).Day.ToString();
                    break;
                // The second seven-day block: today+7 through today+13.
                case "Btn2Weeks":
                    // 2 weeks : 1 week after ~ 2 weeks after
                    this.DtPkBirthFromMonth.Text = (choiceDay.AddDays(7)).Month.ToString();
                    this.DtPkBirthFromDay.Text = (choiceDay.AddDays(7)).Day.ToString();

                    this.DtPkBirthToMonth.Text = (choiceDay.AddDays(14).AddDays(-1)).Month.ToString();
                    this.DtPkBirthToDay.Text = (choiceDay.AddDays(14).AddDays(-1)).Day.ToString();
                    break;
                // The third seven-day block: today+14 through today+20.
                case "Btn3Weeks":
                    // 3 week : 2 weeks after ~ 3 weeks after
                    this.DtPkBirthFromMonth.Text = (choiceDay.AddDays(14)).Month.ToString();
                    this.DtPkBirthFromDay.Text = (choiceDay.AddDays(14)).Day.ToString();

                    this.DtPkBirthToMonth.Text = (choiceDay.AddDays(21).AddDays(-1)).Month.ToString();
                    this.DtPkBirthToDay.Text = (choiceDay.AddDays(21).AddDays(-1)).Day.ToString();
                    break;
                #endregion

                #region 일
                // A single-day range, with From and To identical.
                case "BtnToday":
                    // Today : Today all day
                    this.DtPkBirthFromMonth.Text = choiceDay.Month.ToString();
                    this.DtPkBirthFromDay.Text = choiceDay.Day.ToString();

                    this.DtPkBirthToMonth.Text = choiceDay.Month.ToString();
                    this.DtPkBirthToDay.Text = choiceDay.Day.ToString();
                    break;
                // A single day, tomorrow. AddDays rolls month end into the next month.
                case "BtnTomorrow":
                    // Tomorrow : day after Today all day
                    this.DtPkBirthFromMonth.Text = (choiceDay.AddDays(1)).Month.ToString();
                    this.DtPkBirthFromDay.Text = (choiceDay.AddDays(1)).Day.ToString();

                    this.DtPkBirthToMonth.Text = (choiceDay.AddDays(1)).Month.ToString();
                    this.DtPkBirthToDay.Text = (choiceDay.AddDays(1)).Day.ToString();
                    break;
                // A single day two days ahead.
                case "Btn2Days":
                    // 2 days : 2 days after Today all day
                    this.DtPkBirthFromMonth.Text = (choiceDay.AddDays(2)).Month.ToString();
                    this.DtPkBirthFromDay.Text = (choiceDay.AddDays(2)).Day.ToString();

                    this.DtPkBirthToMonth.Text = (choiceDay.AddDays(2)).Month.ToString();
                    this.DtPkBirthToDay.Text = (choiceDay.AddDays(2)).Day.ToString();
                    break;
                    #endregion
            }

            // Echoes the final range to the user. The text boxes are the only output here, and
            // btnOK_Click parses them right after this returns.
            SalonDB.MyMessageBox.Show(string.Format("From : {0}/{1}\nTo : {2}/{3}", DtPkBirthFromMonth.Text, DtPkBirthFromDay.Text, DtPkBirthToMonth.Text, DtPkBirthToDay.Text));
        }

        // Last visit
        // Feature 기간에 대한 계산 을 함
        // 각 라디오버튼 이벤트 함수에서 기간을 계산하여 출력함 (테스트 : 메세지 박스)
        private void GetLastVisitDuration(RadioButton radionButton)
        {
            // Without a preset, LastVistFrom/To keep their values, which are default or set from
            // the typed boxes later in OK.
            if (radionButton == null)
            {
                return;
            }


            // Start bounds are midnight-based, while every To is the current moment with its time,
            // not the end of the day.
            Now = DateTime.Now;
            DateTime choiceDay = new DateTime(Now.Year, Now.Month, Now.Day, 0, 0, 0);

            #region 라디오 버튼 이름 설명
            // BtnVisitThisMonth : This Month
            // BtnVisitLastMonth : Last Month
            // BtnVisit2Month : 2 month
            // BtnVisit3Month : 3 months

            // BtnVisitThisWeek : This week
            // BtnVisitLastWeek : Last week
            // BtnVisit2Week : 2 weeks
            // BtnVisit3Week : 3 weeks

            // BtnVisitToday : Today
            // BtnVisitYesterday : Yesterday

            #endregion

            switch (radionButton.Name)
            {
                #region 이번달 ~ 3 달
                // From is the 1st of the current month at 00:00.
                case "BtnVisitThisMonth":
                    // This Month :
                    // ~ Now
                    LastVistFrom = new DateTime(choiceDay.Year, choiceDay.Month, 1, 0, 0, 0);
                    LastVistTo = Now;
                    break;
                // Counts back one calendar month from today, for example from the 15th of month 5
                // back to the 15th of month 4 at midnight.
                case "BtnVisitLastMonth":
                    // Last Month
                    LastVistFrom = (choiceDay.AddMonths(-1));
                    LastVistTo = Now;
                    break;
                // Two and three months back work the same way through AddMonths with a negative
                // count.
                case "BtnVisit2Month":
                    // 2 Months
                    LastVistFrom = (choiceDay.AddMonths(-2));
                    LastVistTo = Now;
                    break;
                case "BtnVisit3Month":
                    // 3 Months
                    LastVistFrom = (choiceDay.AddMonths(-3));
                    LastVistTo = Now;
                    break;
                #endregion

                #region 주
                // Starts at whatever day SalonDB.Util.StartOfWeek returns for today.
                case "BtnVisitThisWeek":
                    // This week

                    DateTime startOftheWeek = SalonDB.Util.StartOfWeek(choiceDay);

                    LastVistFrom = startOftheWeek;
                    LastVistTo = Now;
                    break;
                // Seven, 14 and 21 days back from today's midnight, not aligned to week starts.
                case "BtnVisitLastWeek":
                    // Last week
                    LastVistFrom = choiceDay.AddDays(-7);
                    LastVistTo = Now;
                    break;
                case "BtnVisit2Week":
                    // 2 weeks
                    LastVistFrom = choiceDay.AddDays(-14);
                    LastVistTo = Now;
                    break;
                case "BtnVisit3Week":
                    // 3 week
                    LastVistFrom = choiceDay.AddDays(-21);
                    LastVistTo = Now;
                    break;
                #endregion

                #region 오늘 / 어제
                // From today's midnight until now.
                case "BtnVisitToday":
                    // Today 
                    LastVistFrom = choiceDay;
                    LastVistTo = Now;
                    break;
                // From yesterday's midnight until now, so today's visits are included too.
                case "BtnVisitYesterday":
                    // Yesterday
                    LastVistFrom = choiceDay.AddDays(-1);
                    LastVistTo = Now;
                    break;
                #endregion

                // BtnVisit1Year counts back one year with AddYears; any name not listed leaves
                // both fields unchanged.
                case "BtnVisit1Year":
                    // 1년
                    LastVistFrom = choiceDay.AddYears(-1);
                    LastVistTo = Now;
                    break;
            }

            // Shows the full date-times with their times, unlike the birthday message.
            SalonDB.MyMessageBox.Show(string.Format("From : {0}\nTo : {1}", LastVistFrom, LastVistTo));
        }

        #region OK
        /// <summary>
        /// 생일 - 달, 기간, 직접 입력한 날짜 반환
        /// 체크 박스(기간) - 1년, 3개월, 1년이상 반환
        /// OK 버튼 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult needs the window to be shown with ShowDialog, since WPF throws
            // otherwise. Exceptions from the parsing below land in the catch.
            try
            {
                // Top 10 short-circuits everything, and no range fields are read or checked.
                // Because btnTop10 shares a GroupName with the birthday presets, it cannot be
                // checked together with one of them.
                if (btnTop10.IsChecked == true)
                {
                    UseTop10 = true;
                }
                else
                {
                    // All three lookups run before anything is written, so the later empty-input
                    // check can test them.
                    RadioButton radioButtonMonth = GetSelected_BirthdayMonthButton();
                    RadioButton radioButtonDuration = GetSelected_BirthdayDurationButton();
                    RadioButton radioButtonLastVisit = GetSelected_LastVisitButton();

                    // A checked month wins over a duration preset because of the else-if. The
                    // duration preset path writes the text boxes, which the parsing below then
                    // reads.
                    if (radioButtonMonth != null)
                    {
                        UseMonth = true;
                        BirthMonth = GetBirthMonth(radioButtonMonth);
                    }
                    else if (radioButtonDuration != null)
                    {
                        UseBirthday = true;
                        GetBirthDuration(radioButtonDuration);

                    }

                    // Preset and typed values both arrive here as text. Convert.ToInt32 throws on
                    // non-numeric text, which ends in the catch with DialogResult false.
                    if (!string.IsNullOrEmpty(DtPkBirthFromMonth.Text))
                    {
                        BirthMonthFrom = Convert.ToInt32(DtPkBirthFromMonth.Text);
                    }

                    if (!string.IsNullOrEmpty(DtPkBirthFromDay.Text))
                    {
                        BirthDayFrom = Convert.ToInt32(DtPkBirthFromDay.Text);

                    }

                    if (!string.IsNullOrEmpty(DtPkBirthToMonth.Text))
                    {
                        BirthMonthTo = Convert.ToInt32(DtPkBirthToMonth.Text);
                    }

                    if (!string.IsNullOrEmpty(DtPkBirthToDay.Text))
                    {
                        BirthDayTo = Convert.ToInt32(DtPkBirthToDay.Text);
                    }
                    LastVistFrom = default(DateTime);
                    LastVistTo = default(DateTime);
                    // 마지막 방문
                    if (radioButtonLastVisit != null)
                    {
                        // Also flags the filter as used before validation; like the other flags
                        // set here, it is not cleared if a later check returns.
                        UseLastVisitDate = true;
                        GetLastVisitDuration(radioButtonLastVisit);
                    }

                    // A non-empty typed date overrides any preset From. The text is read in the
                    // current culture.
                    if (!string.IsNullOrEmpty(DtPkLastVisitFromDate.Text))
                    {
                        LastVistFrom = Convert.ToDateTime(DtPkLastVisitFromDate.Text);
                    }

                    if (!string.IsNullOrEmpty(DtPkLastVisitToDate.Text))
                    {
                        // 23:59:59 까지로 처리함
                        LastVistTo = Convert.ToDateTime(DtPkLastVisitToDate.Text);
                        // Makes the typed end date inclusive: a box showing a date becomes that
                        // date at 23:59:59.
                        LastVistTo = LastVistTo.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }


                    // If only a start date is typed, the range runs up to now, as the presets do.
                    // Returning keeps the window open for correction.
                    if (LastVistTo == default(DateTime) && LastVistFrom != default(DateTime)) { LastVistTo = DateTime.Now; }
                    if (LastVistFrom > LastVistTo)
                    {
                        // 시작일이 종료일 보다 뒤에 오는 상황을 방지한다.
                        MyMessageBox.Show("Check the Start/End Date. The \"End Date\" cannot be earlier than the \"Start Date\".",
                            MyMessageBox.STR_INFORMATION,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);

                        return;
                    }

                    // 입력되지 않은 경우에 대한 확인 필요
                    if (radioButtonMonth == null && radioButtonDuration == null && radioButtonLastVisit == null &&
                        BirthMonthFrom == 0 && BirthDayFrom == 0 && BirthMonthTo == 0 && BirthDayTo == 0 &&
                        LastVistFrom == default(DateTime) && LastVistTo == default(DateTime))
                    {
                        // Reached only when no button is checked, every birthday part is 0 and
                        // both visit bounds are default, so a pressed OK with nothing chosen never
                        // closes the window.
                        MyMessageBox.Show("Enter the seek condition.",
                            MyMessageBox.STR_INFORMATION,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);

                        return;
                    }
                    // Typed birthday numbers turn on the birthday filter even when no duration
                    // preset was checked.
                    if (BirthMonthFrom != 0 || BirthDayFrom != 0 || BirthMonthTo != 0 || BirthDayTo != 0)
                    {
                        UseBirthday = true;
                    }

                    // Either bound being set is enough, so a typed To alone gives a range starting
                    // at DateTime.MinValue.
                    if (LastVistFrom != default(DateTime) || LastVistTo != default(DateTime))
                    {
                        UseLastVisitDate = true;
                    }
                }

                // With ShowDialog this closes the window and makes ShowDialog return true; the
                // caller then reads the public fields.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                // Any parse or conversion failure is shown and reported as a rejected dialog
                // rather than left open.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                this.DialogResult = false;
            }

            // Runs after both outcomes, except the early validation returns, which skip it and
            // leave the window open.
            this.Close();
        }
        #endregion


        private void btnTop10_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Only sets the flag; choosing Year also unchecks btnTop10 and the birthday presets that
        /// share its GroupName.
        /// </summary>
        private void chkBoxYear_Checked(object sender, RoutedEventArgs e)
        {
            UseOneYear = true;
        }

        /// <summary>
        /// Clears UseOneYear and then checks btnTop10. Because both share gbDurationBirthday,
        /// checking btnTop10 unchecks chkBox6Mon, so OK then takes the Top 10 path.
        /// </summary>
        private void chkBox6Mon_Checked(object sender, RoutedEventArgs e)
        {
            UseOneYear = false;

            // 라디오 버튼 Top10 으로 선택 되게 변경
            btnTop10.IsChecked = true;
        }

        private void btnTop10_Checked(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
