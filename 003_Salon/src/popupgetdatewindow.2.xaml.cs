/*
 * Collects a report date range in a full-screen dialog. The user fills two text boxes either
 * through a calendar popup opened by the From and To buttons or through preset buttons that fill
 * both boxes with a range ending today. On OK the text is parsed, the end is pushed to 23:59:59 so
 * the whole last day counts, the order is checked, and dateFrom, dateTo and DialogResult are set
 * for the caller to read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SalonDB;


namespace Salon
{
    /// <summary>
    /// PopupGetDateWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetDateWindow : Window
    {
        public Pos pos = null;
        public Global.eReportType WhichReport;
        public DateTime dateFrom = new DateTime();
        public DateTime dateTo = new DateTime();

        /// <summary>
        /// Captured when the dialog is built; btnDuration_Click trims it to midnight, so presets
        /// count from the day the dialog opened.
        /// </summary>
        DateTime today = DateTime.Now;

        public PopupGetDateWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Empty boxes and a reversed range return early, keeping the dialog open so the
                // user can correct the input.
                if (string.IsNullOrEmpty(datePickerFrom.Text))
                {
                    SalonDB.MyMessageBox.Show("Select the \"Start Date\".", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    datePickerFrom.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(datePickerTo.Text))
                {
                    SalonDB.MyMessageBox.Show("Select the \"End Date\".", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    datePickerTo.Focus();
                    return;
                }


                // The boxes hold short-date strings in the current culture, which DateTime.Parse
                // reads back; unparsable text falls to the catch, which closes with DialogResult
                // false.
                this.dateFrom = DateTime.Parse(datePickerFrom.Text);
                this.dateTo = DateTime.Parse(datePickerTo.Text);
                // 23:59:59 로 설정.
                this.dateTo = this.dateTo.AddHours(23);
                this.dateTo = this.dateTo.AddMinutes(59);
                this.dateTo = this.dateTo.AddSeconds(59);

                // 시작,종료 날짜 비교
                if (this.dateFrom > this.dateTo)
                {
                    SalonDB.MyMessageBox.Show("Check the Start/End Date. The \"End Date\" cannot be earlier than the \"Start Date\".", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                this.DialogResult = false;
            }
            this.Close();
        }

        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            string btnName = (sender as Button).Name;
            

            // Only the text boxes carry the range on to btnOK_Click, which re-parses them and
            // overwrites dateFrom and dateTo; ToShortDateString drops the time set here.
            switch (btnName)
            {
                case "btnToday":
                    dateFrom = today;
                    dateTo = today.AddHours(23);
                    dateTo = dateTo.AddMinutes(59);
                    dateTo = dateTo.AddSeconds(59);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();
                    break;
                case "btnDay":
                    break;
                case "btnWeek":
                    // AddDays(-6) gives seven days counting today, so a range ending on a Friday
                    // starts on the Saturday before.
                    dateFrom = today.AddDays(-6);
                    dateTo = today.AddHours(23);
                    dateTo = dateTo.AddMinutes(59);
                    dateTo = dateTo.AddSeconds(59);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();
                    break;
                case "btnMonth":
                    // AddMonths and AddYears clamp to the last valid day, so the 31st goes back to
                    // the 30th or earlier in a shorter month, and a leap day goes back to February
                    // 28.
                    dateFrom = today.AddMonths(-1);
                    dateTo = today.AddHours(23);
                    dateTo = dateTo.AddMinutes(59);
                    dateTo = dateTo.AddSeconds(59);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();
                    break;
                case "btnYear":
                    dateFrom = today.AddYears(-1);
                    dateTo = today.AddHours(23);
                    dateTo = dateTo.AddMinutes(59);
                    dateTo = dateTo.AddSeconds(59);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();
                    break;
            }
        }

        // 달력 팝업
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                // This local named DateTime hides the type, which is why the code below writes
                // System.DateTime.
                string DateTime = (sender as TextBox).Text;

                CalendarWindow popup = new CalendarWindow();
                popup.DispalyMode = CalendarMode.Month;
                if (!string.IsNullOrEmpty(DateTime))
                {
                    popup.selectedDate = System.DateTime.Parse(DateTime);
                }
                popup.ShowDialog();
                // The box changes only when the calendar closes with a true result, so cancelling
                // keeps the previous text.
                if (popup.DialogResult == true)
                {
                    System.DateTime returnDate = popup.returnDate;
                    (sender as TextBox).Text = popup.returnDate.ToShortDateString();
                }
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            // Passes the text box, not the button, as sender so PopCalendar reads and writes that
            // box's text.
            PopCalendar(datePickerFrom, e);
        }

        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerTo, e);
        }
    }




}
