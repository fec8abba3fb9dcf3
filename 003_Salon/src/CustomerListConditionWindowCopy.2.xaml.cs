/*
 * Collects customer-list search conditions in a full-screen dialog and publishes them through
 * public fields. The user picks either a Top 10 flag, or birthday and last-visit filters. Birthday
 * filters come from a month radio button, a preset range radio button or typed month/day boxes;
 * last-visit filters come from a preset radio button or two dates chosen in a calendar popup.
 * Presets become concrete values only when OK is pressed: btnOK_Click finds the checked radio
 * buttons, GetBirthDuration writes the birthday range into the same boxes used for typed input,
 * and then every box is parsed together. Switching modes clears the other mode's radio buttons or
 * boxes, and zero or the default DateTime means "not set" throughout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// CustomerListConditionWindowCopy에 대한 상호 작용 논리
    /// </summary>
	public partial class CustomerListConditionWindowCopy : Window
	{
        public Pos pos;
		/// <summary>
		/// UseTop10 is set when btnTop10 is checked at OK, and then no other condition is read.
		/// UseBirthday is set when a preset range is picked or when any birthday field ends up
		/// non-zero.
		/// </summary>
		public bool UseBirthday, UseTop10;
		/// <summary>
		/// Birthday range as month and day numbers, where 0 means the bound was not given.
		/// btnOK_Click assigns these only from non-empty text boxes, so an empty box leaves the
		/// value the field already held.
		/// </summary>
		public int BirthMonthFrom;
		public int BirthDayFrom;
		public int BirthMonthTo;
		public int BirthDayTo;
        /// <summary>
        /// Set together with BirthMonth when a month radio button is checked at OK. BirthMonth is 1
        /// to 12, or 0 when no button or an unrecognised name was found.
        /// </summary>
        public bool UseMonth = false;
		public int BirthMonth = 0;
		
        /// <summary>
        /// Starts true. chkBoxYear_Checked sets it to true and chkBox6Mon_Checked sets it to false.
        /// </summary>
        public bool UseOneYear = true;
        public bool UseLastVisitDate = false;
        /// <summary>
        /// Last-visit range, where new DateTime() (the minimum value) means unset, and the checks
        /// in btnOK_Click rely on that. Presets end at the current time; a typed "To" date ends at
        /// 23:59:59 of that day.
        /// </summary>
        public DateTime LastVistFrom;
        public DateTime LastVistTo;
        /// <summary>
        /// Captured at the start of each range calculation, so every bound in one call uses the
        /// same instant.
        /// </summary>
        private DateTime Now;

        public CustomerListConditionWindowCopy(Pos pos)
		{
			InitializeComponent();
			Util.FullScreen(this);
            this.pos = pos;
		}

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Raises a Click routed event on rbMonth at load, so whatever handler is wired to it
            // runs as if the user had pressed it.
            rbMonth.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
			this.Close();
        }

        #region 마지막 방문 시작일, 끝자 선택 윈도우 열기

        /// <summary>
        /// Opens a calendar for the last-visit start date, preselecting what is already in the box.
        /// The result goes back as a short date string in the current culture, and btnOK_Click
        /// later parses it with Convert.ToDateTime, so one culture serves both directions.
        /// </summary>
        private void PopCalendarLastFrom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shuts the on-screen keyboard popup and restores the centred layout before the
                // modal calendar opens.
                CloseKeyBoard();

                string tempDate = this.DtPkLastVisitFromDate.Text;
                CalendarWindow popupWindow = new CalendarWindow();
                popupWindow.DispalyMode = System.Windows.Controls.CalendarMode.Month;
                DateTime selectedDate;
                // Text that cannot be parsed stops here with a message and focus back on the box,
                // and the calendar does not open. Empty text leaves the calendar at its own
                // default selection.
                try
                {
                    if (!string.IsNullOrEmpty(tempDate))
                    {
                        popupWindow.selectedDate = Convert.ToDateTime(tempDate);
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show("날짜를 올바르게 입력해 주세요.", MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    this.DtPkLastVisitFromDate.Focus();
                    return;
                }

                popupWindow.ShowDialog();
                // Cancelling the calendar leaves the box unchanged.
                if (popupWindow.DialogResult == true)
                {
                    selectedDate = popupWindow.returnDate;
                    DtPkLastVisitFromDate.Text = popupWindow.returnDate.ToShortDateString();
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex, MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click");
            }
        }

        /// <summary>
        /// Same flow as PopCalendarLastFrom_Click, for the end date. The end-of-day time is added
        /// later in btnOK_Click, not here.
        /// </summary>
        private void PopCalendarLastTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseKeyBoard();


                string tempDate = this.DtPkLastVisitToDate.Text;
                CalendarWindow popupWindow = new CalendarWindow();
                popupWindow.DispalyMode = System.Windows.Controls.CalendarMode.Month;
                DateTime selectedDate;
                try
                {
                    if (!string.IsNullOrEmpty(tempDate))
                    {
                        popupWindow.selectedDate = Convert.ToDateTime(tempDate);
                    }

                }
                catch (Exception ex)
                {
                    MyMessageBox.Show("날짜를 올바르게 입력해 주세요.", MyMessageBox.STR_ERROR + " : PopCalendarLastFrom_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                    this.DtPkLastVisitToDate.Focus();
                    return;
                }

                popupWindow.ShowDialog();
                if (popupWindow.DialogResult == true)
                {
                    selectedDate = popupWindow.returnDate;
                    DtPkLastVisitToDate.Text = popupWindow.returnDate.ToShortDateString();
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex, MyMessageBox.STR_ERROR + " : PopCalendarLastTo_Click");
            }
        }
        #endregion
        

        #region 키보드
        /// <summary>
        /// A failure while opening the popup is shown to the user and not passed on.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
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
        /// Opening pins GrdMain to the top and CloseKeyBoard puts it back to centre, so the two
        /// keep the layout consistent only when used in pairs.
        /// </summary>
        private void OpenKeyBoard()
        {
            this.PopKeyboard.IsOpen = true;

            this.GrdMain.VerticalAlignment = VerticalAlignment.Top;
        }

        private void CloseKeyBoard()
        {
            this.PopKeyboard.IsOpen = false;
            this.GrdMain.VerticalAlignment = VerticalAlignment.Center;
        }
        #endregion

        #region Birthday
       
        /// <summary>
        /// Switches to the range view. The month radios are unchecked because btnOK_Click tests the
        /// month selection before the range one, so a hidden month choice would otherwise win.
        /// </summary>
        private void BtnDuration_Click(object sender, RoutedEventArgs e)
        {
            this.GridDuration.Visibility = Visibility.Visible;
            this.GridMonth.Visibility = Visibility.Hidden;
            ClearMonthRadioButton();
        }

        /// <summary>
        /// Switches to the single-month view and clears both kinds of range input, the preset
        /// radios and the typed boxes, so btnOK_Click finds no leftover range.
        /// </summary>
        private void BtnMonth_Click(object sender, RoutedEventArgs e)
        {
            this.GridDuration.Visibility = Visibility.Hidden;
            this.GridMonth.Visibility = Visibility.Visible;
            // Clear GridSelectDuration group - radio button
            // Clear GridSelectDuration group - text box       
            ClearGridSelectDurationRadioButton();
            ClearSelectDurationTextBox();
    
            gbDuration.IsEnabled = true;
            gbLastVisit.IsEnabled = true;
        }
               
        /// <summary>
        /// Returns the first checked RadioButton among GridMonth's direct children, or null if none
        /// is checked. The exact type test skips subclasses of RadioButton and any controls nested
        /// deeper.
        /// </summary>
        private RadioButton GetSelected_BirthdayMonthButton()
        {
            foreach (Object childControl in this.GridMonth.Children)
            {
                if (childControl.GetType() == typeof(System.Windows.Controls.RadioButton))
                {
                    if (((RadioButton)childControl).IsChecked == true)
                    {
                        return (RadioButton)childControl;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search over GridSelectDuration, giving the checked preset birthday range button or
        /// null.
        /// </summary>
        private RadioButton GetSelected_BirthdayDurationButton() 
        {
            foreach (Object childControl in this.GridSelectDuration.Children)
            {
                if (childControl.GetType() == typeof(System.Windows.Controls.RadioButton))
                {
                    if (((RadioButton)childControl).IsChecked == true)
                    {
                        return (RadioButton)childControl;
                    }
                }
            }

            return null;
        }

 
        /// <summary>
        /// Unchecks every direct RadioButton child of GridMonth and always returns true.
        /// </summary>
        private bool ClearMonthRadioButton()
        {
            foreach (Object childControl in this.GridMonth.Children)
            {
                if (childControl.GetType() == typeof(System.Windows.Controls.RadioButton))
                {
                    ((RadioButton)childControl).IsChecked = false;
                }
            }

            return true;
        }

        private bool ClearGridSelectDurationRadioButton()
        {
            foreach (Object childControl in this.GridSelectDuration.Children)
            {
                if (childControl.GetType() == typeof(System.Windows.Controls.RadioButton))
                {
                    ((RadioButton)childControl).IsChecked = false;
                }
            }

            return true;
        }
        /// <summary>
        /// Empties the four birthday boxes. btnOK_Click treats an empty box as "not given" and does
        /// not parse it.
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
        /// Shows the typed-input grid and collapses the presets so they take no layout space. The
        /// preset radios are cleared because GetBirthDuration would otherwise overwrite the typed
        /// boxes at OK.
        /// </summary>
        private void BtnInputDuration_Click(object sender, RoutedEventArgs e)
        {
            this.GridSelectDuration.Visibility = Visibility.Collapsed;
            this.GridInputDuration.Visibility = Visibility.Visible;
            ClearGridSelectDurationRadioButton();
        }

        /// <summary>
        /// Returns to presets and empties the typed boxes, so they cannot be mixed with a preset
        /// range.
        /// </summary>
        private void BtnSelectDuration_Click(object sender, RoutedEventArgs e)
        {
            this.GridSelectDuration.Visibility = Visibility.Visible;
            this.GridInputDuration.Visibility = Visibility.Collapsed;
            ClearSelectDurationTextBox();
        }

        #endregion

        #region Last Visit Date


        /// <summary>
        /// Returns the first checked RadioButton directly inside LastVisit_GridSelectDuration, or
        /// null.
        /// </summary>
        private RadioButton GetSelected_LastVisitButton()
        {
            foreach (Object childControl in this.LastVisit_GridSelectDuration.Children)
            {
                if (childControl.GetType() == typeof(System.Windows.Controls.RadioButton))
                {
                    if (((RadioButton)childControl).IsChecked == true)
                    {
                        return (RadioButton)childControl;
                    }
                }
            }

            return null;
        }
        
        private bool LastVisit_ClearGridSelectDurationRadioButton()
        {
            foreach (Object childControl in this.LastVisit_GridSelectDuration.Children)
            {
                if (childControl.GetType() == typeof(System.Windows.Controls.RadioButton))
                {
                    ((RadioButton)childControl).IsChecked = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Empties both last-visit date boxes; the calendar popups fill them again.
        /// </summary>
        private bool LastVisit_ClearSelectDurationTextBox()
        {
            DtPkLastVisitFromDate.Text = string.Empty;
            DtPkLastVisitToDate.Text = string.Empty;

            return true;
        }

        


        /// <summary>
        /// Manual last-visit mode. Clearing the preset radios keeps btnOK_Click from using a preset
        /// range when the boxes are left empty.
        /// </summary>
        private void BtnLastVisitManualDuration_Click(object sender, RoutedEventArgs e)
        {
            this.LastVisit_GridSelectDuration.Visibility = Visibility.Collapsed;
            this.LastVisit_GridInputDuration.Visibility = Visibility.Visible;
            LastVisit_ClearGridSelectDurationRadioButton();
        }

        /// <summary>
        /// Preset last-visit mode. The boxes are emptied because btnOK_Click lets any non-empty box
        /// override what a preset computed.
        /// </summary>
        private void BtnLastVisitSelectDuration_Click(object sender, RoutedEventArgs e)
        {
            this.LastVisit_GridSelectDuration.Visibility = Visibility.Visible;
            this.LastVisit_GridInputDuration.Visibility = Visibility.Collapsed;
            LastVisit_ClearSelectDurationTextBox();
        }



        #endregion

        /// <summary>
        /// Maps a month button's Name to 1..12 by exact string match. A null button or any other
        /// name gives 0, which is indistinguishable from "no month".
        /// </summary>
        private int GetBirthMonth(RadioButton radionButton) 
        {
            int retVal = 0;

            if (radionButton == null)
            {
                return retVal;
            }

            switch (radionButton.Name) 
            {
                case "BtnJan":
                    retVal = 1;
                    break;
                case "BtnFeb":
                    retVal = 2;
                    break;
                case "BtnMar":
                    retVal = 3;
                    break;
                case "BtnApr":
                    retVal = 4;
                    break;
                case "BtnMay":
                    retVal = 5;
                    break;
                case "BtnJun":
                    retVal = 6;
                    break;
                case "BtnJul":
                    retVal = 7;
                    break;
                case "BtnAug":
                    retVal = 8;
                    break;
                case "BtnSep":
                    retVal = 9;
                    break;
                case "BtnOct":
                    retVal = 10;
                    break;
                case "BtnNov":
                    retVal = 11;
                    break;
                case "BtnDec":
                    retVal = 12;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Turns a preset birthday button into month/day text in the four birthday boxes, which
        /// btnOK_Click parses straight afterwards. Only month and day are kept, so a range can
        /// cross the year end: on 20 December, Btn3Weeks gives 1/3 to 1/9. An unknown name leaves
        /// the boxes as they were, and for any non-null button the result is shown in a message
        /// box.
        /// </summary>
        private void GetBirthDuration(RadioButton radionButton) 
        {
            if (radionButton == null)
            {
                return;
            }

            Now = DateTime.Now;
            // Midnight today, so AddDays and AddMonths land on whole dates.
            DateTime nowDate = new DateTime(this.Now.Year, this.Now.Month,this.Now.Day, 0, 0, 0);
            // endOfWeek is six days after whatever SalonDB.Util.StartOfWeek returns, giving a
            // seven-day week.
            DateTime startOfWeek = SalonDB.Util.StartOfWeek(nowDate);
            DateTime endOfWeek = startOfWeek.AddDays(6);

            // Last day of this month
            DateTime firstDayOfMonth = new DateTime(nowDate.Year, nowDate.Month, 1);
            DateTime lastDayOfMonth;
            // The first of next month minus one day is this month's last day: in April, 1 May back
            // one day gives 30.
            firstDayOfMonth = firstDayOfMonth.AddMonths(1);
            lastDayOfMonth = firstDayOfMonth.AddDays(-1);
                
            switch (radionButton.Name)
	        {
                // Covers the whole current month, from day 1 to its last day, whatever today's
                // date is.
                case "BtnThisMonth":
                    this.DtPkBirthFromMonth.Text = this.Now.Month.ToString();
                    this.DtPkBirthFromDay.Text = "1";
                    this.DtPkBirthToMonth.Text = this.Now.Month.ToString();
                    this.DtPkBirthToDay.Text = lastDayOfMonth.Day.ToString();
                    break;
                // For example, on 15 March this gives 3/15 to 4/14: the end is one month ahead,
                // less one day.
                case "BtnNextMonth":
                    this.DtPkBirthFromMonth.Text = nowDate.Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddMonths(1).AddDays(-1).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddMonths(1).AddDays(-1).Day.ToString();
                    break;
                // Starts a month ahead: on 15 March this gives 4/15 to 5/14.
                case "Btn2Months":
                    this.DtPkBirthFromMonth.Text = nowDate.AddMonths(1).Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddMonths(2).AddDays(-1).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddMonths(2).AddDays(-1).Day.ToString();
                    break;
                // Starts two months ahead: on 15 March this gives 5/15 to 6/14.
                case "Btn3Months":
                    this.DtPkBirthFromMonth.Text = nowDate.AddMonths(2).Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddMonths(3).AddDays(-1).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddMonths(3).AddDays(-1).Day.ToString();
                    break;
                // Runs from today, not from the start of the week, to the week's last day.
                case "BtnThisWeek":
                    this.DtPkBirthFromMonth.Text = nowDate.Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.Day.ToString();
                    this.DtPkBirthToMonth.Text = endOfWeek.Month.ToString();
                    this.DtPkBirthToDay.Text = endOfWeek.Day.ToString();
                    break;
                // Seven days including today, from today to today plus 6.
                case "BtnNextWeek":
                    this.DtPkBirthFromMonth.Text = nowDate.Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddDays(7).AddDays(-1).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddDays(7).AddDays(-1).Day.ToString();
                    break;
                // The second seven-day block, from today plus 7 to today plus 13. Btn3Weeks
                // continues with today plus 14 to today plus 20.
                case "Btn2Weeks":
                    this.DtPkBirthFromMonth.Text = nowDate.AddDays(7).Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.AddDays(7).Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddDays(14).AddDays(-1).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddDays(14).AddDays(-1).Day.ToString();
                    break;
                case "Btn3Weeks":
                    this.DtPkBirthFromMonth.Text = nowDate.AddDays(14).Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.AddDays(14).Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddDays(21).AddDays(-1).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddDays(21).AddDays(-1).Day.ToString();
                    break;
                // Single-day ranges, where From and To are the same day: today, tomorrow or the
                // day after.
                case "BtnToday":
                    this.DtPkBirthFromMonth.Text = nowDate.Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.Day.ToString();
                    break;
                case "BtnTomorrow":
                    this.DtPkBirthFromMonth.Text = nowDate.AddDays(1).Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.AddDays(1).Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddDays(1).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddDays(1).Day.ToString();
                    break;
                case "Btn2Days":
                    this.DtPkBirthFromMonth.Text = nowDate.AddDays(2).Month.ToString();
                    this.DtPkBirthFromDay.Text = nowDate.AddDays(2).Day.ToString();
                    this.DtPkBirthToMonth.Text = nowDate.AddDays(2).Month.ToString();
                    this.DtPkBirthToDay.Text = nowDate.AddDays(2).Day.ToString();
                    break;
            }

            MyMessageBox.Show(string.Format("From : {0}/{1}\nTo : {2}/{3}", DtPkBirthFromMonth.Text,DtPkBirthFromDay.Text, DtPkBirthToMonth.Text,DtPkBirthToDay.Text ));
        }

        /// <summary>
        /// Sets LastVistFrom to a start reached by counting back from today and LastVistTo to the
        /// current time, so each preset means "from then until now". On 15 March, BtnVisit2Month
        /// gives 15 January at midnight up to now. An unknown name leaves both fields as
        /// btnOK_Click reset them.
        /// </summary>
        private void GetLastVisitDuration(RadioButton radionButton)
        {
            if (radionButton == null)
            {
                return;
            }

            Now = DateTime.Now;
            DateTime nowDate = new DateTime(this.Now.Year, this.Now.Month, this.Now.Day, 0, 0, 0);
            string name = radionButton.Name;
            switch (name)
            {
                case "BtnVisitThisMonth":
                    // From the first of this month at midnight.
                    LastVistFrom = new DateTime(nowDate.Year, nowDate.Month, 1, 0, 0, 0);
                    LastVistTo = Now;
                    break;
                case "BtnVisitLastMonth":
                    LastVistFrom = nowDate.AddMonths(-1);
                    LastVistTo = Now;
                    break;
                case "BtnVisit2Month":
                    LastVistFrom = nowDate.AddMonths(-2);
                    LastVistTo = Now;
                    break;
                case "BtnVisit3Month":
                    LastVistFrom = nowDate.AddMonths(-3);
                    LastVistTo = Now;
                    break;
                case "BtnVisitThisWeek":
                    // The start depends on SalonDB.Util.StartOfWeek; the end is still now.
                    DateTime startOfWeek = SalonDB.Util.StartOfWeek(nowDate);
                    LastVistFrom = startOfWeek;
                    LastVistTo = Now;
                    break;
                case "BtnVisitLastWeek":
                    LastVistFrom = nowDate.AddDays(-7);
                    LastVistTo = Now;
                    break;
                case "BtnVisit2Week":
                    LastVistFrom = nowDate.AddDays(-14);
                    LastVistTo = Now;
                    break;
                case "BtnVisit3Week":
                    LastVistFrom = nowDate.AddDays(-21);
                    LastVistTo = Now;
                    break;
                case "BtnVisitToday":
                    LastVistFrom = nowDate;
                    LastVistTo = Now;
                    break;
                // Runs from yesterday at midnight until now, so it also covers today.
                case "BtnVisitYesterday":
                    LastVistFrom = nowDate.AddDays(-1);
                    LastVistTo = Now;
                    break;
                case "BtnVisit1Year":
                    LastVistFrom = nowDate.AddYears(-1);
                    LastVistTo = Now;
                    break;
            }
            MyMessageBox.Show(string.Format("From : {0}\nTo : {1}", LastVistFrom, LastVistTo));
        }
        /// <summary>
        /// Validates the conditions and publishes them. Top 10 bypasses everything else. Otherwise
        /// a month button wins over a range button, birthday values come from the boxes after
        /// GetBirthDuration has filled them, and typed last-visit dates override a preset. A failed
        /// check shows a message and returns with the window still open; a parse error shows the
        /// exception text, sets DialogResult to false and closes.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (btnTop10.IsChecked == true)
                {
                    UseTop10 = true;
                }
                else 
                {
                    // Each lookup returns null when nothing in its grid is checked.
                    RadioButton seletedBirthMonthButton = GetSelected_BirthdayMonthButton();
                    RadioButton seletedBirthDurationButton = GetSelected_BirthdayDurationButton();
                    RadioButton seletedLastVisitButton = GetSelected_LastVisitButton();
                 
                    if (seletedBirthMonthButton != null)
                    {
                        this.UseMonth = true;
                        this.BirthMonth = GetBirthMonth(seletedBirthMonthButton);
                    }
                    else if (seletedBirthDurationButton != null)
                    {
                        this.UseBirthday = true;
                        // Writes the preset into the birthday boxes that are parsed just below.
                        GetBirthDuration(seletedBirthDurationButton);
                    }

                    // Convert.ToInt32 throws on non-numeric text, and that exception lands in the
                    // catch below.
                    if (!string.IsNullOrEmpty(this.DtPkBirthFromMonth.Text)) {
                        this.BirthMonthFrom = Convert.ToInt32(this.DtPkBirthFromMonth.Text);
                    }

                    if (!string.IsNullOrEmpty(this.DtPkBirthFromDay.Text))
                    {
                        this.BirthDayFrom = Convert.ToInt32(this.DtPkBirthFromDay.Text);
                    }

                    if (!string.IsNullOrEmpty(this.DtPkBirthToMonth.Text))
                    {
                        this.BirthMonthTo = Convert.ToInt32(this.DtPkBirthToMonth.Text);
                    }

                    if (!string.IsNullOrEmpty(this.DtPkBirthToDay.Text))
                    {
                        this.BirthDayTo = Convert.ToInt32(this.DtPkBirthToDay.Text);
                    }
                    // Reset to the default DateTime, the "unset" marker that the checks below
                    // compare against.
                    this.LastVistFrom = new DateTime();
                    this.LastVistTo = new DateTime();
                    if (seletedLastVisitButton != null)
                    {
                        this.UseLastVisitDate = true;
                        GetLastVisitDuration(seletedLastVisitButton);
                    }

                    // A typed start date replaces any preset start.
                    if (!string.IsNullOrEmpty(this.DtPkLastVisitFromDate.Text))
                    {
                        this.LastVistFrom = Convert.ToDateTime(this.DtPkLastVisitFromDate.Text);
                    }

                    if (!string.IsNullOrEmpty(this.DtPkLastVisitToDate.Text))
                    {
                        this.LastVistTo = Convert.ToDateTime(this.DtPkLastVisitToDate.Text);
                        // Moves a typed end date to 23:59:59, so visits during that day fall in
                        // range: a typed 10th becomes the 10th at 23:59:59.
                        this.LastVistTo = this.LastVistTo.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }

                    // A "From" date without a "To" date runs up to now, as the presets do.
                    if (this.LastVistTo == new DateTime() && this.LastVistFrom != new DateTime()) { this.LastVistTo = DateTime.Now; }
                    // Above, only a start without an end was filled in. An end without a start
                    // keeps the minimum DateTime as its start and passes this check.
                    if (this.LastVistFrom > this.LastVistTo)
                    {
                        MyMessageBox.Show("Check the Start/End Date. The \"End Date\" cannot be earlier than the \"Start Date\".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // Nothing was chosen anywhere, so ask for a condition and keep the dialog
                    // open.
                    if (
                        seletedBirthMonthButton == null &&
                        seletedBirthDurationButton == null &&
                        seletedLastVisitButton == null &&
                        this.BirthMonthFrom == 0 &&
                        this.BirthDayFrom == 0 &&
                        this.BirthMonthTo == 0 &&
                        this.BirthDayTo == 0 &&
                        this.LastVistFrom == new DateTime() &&
                        this.LastVistTo == new DateTime()
                       )
                    {
                        MyMessageBox.Show("Enter the seek condition.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    else 
                    {
                        // Typed values alone, with no radio button checked, still switch the
                        // birthday and last-visit filters on here.
                        if (this.BirthMonthFrom != 0 ||
                            this.BirthDayFrom != 0 ||
                            this.BirthMonthTo != 0 ||
                            this.BirthDayTo != 0
                           )
                        {
                            this.UseBirthday = true;
                        }

                        if (this.LastVistFrom != new DateTime() || this.LastVistTo != new DateTime())
                        {
                            this.UseLastVisitDate = true;
                        }
                    }
                }

                // Reached for Top 10, or after every check above has passed.
                this.DialogResult = true;
            }
            catch (Exception ex) 
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                this.DialogResult = false;
            }

			this.Close();
        }

      

        private void btnTop10_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Only these two handlers change UseOneYear. Choosing six months also checks btnTop10,
        /// which sends btnOK_Click down the Top 10 path.
        /// </summary>
        private void chkBoxYear_Checked(object sender, RoutedEventArgs e)
        {
            UseOneYear = true;
        }

        private void chkBox6Mon_Checked(object sender, RoutedEventArgs e)
        {
            UseOneYear = false;
            btnTop10.IsChecked = true;
        }

        private void btnTop10_Checked(object sender, RoutedEventArgs e)
        {
            Grid testGrid = GridDuration;


        }

       
    }
}
