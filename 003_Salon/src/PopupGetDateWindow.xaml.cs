/*
 * Lets the user choose a report date range, either by typing or picking dates in two text boxes or
 * by a preset button, and hands the range back through the public dateFrom and dateTo fields. The
 * preset buttons and the calendar popup only fill the two text boxes, and btnOK_Click re-parses
 * that text, so the text is what finally counts. On OK the start date is kept at midnight and the
 * end date is pushed to 23:59:59, so both days are included. The caller should read dateFrom and
 * dateTo only after the dialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for PopupGetDateWindow.xaml
    /// </summary>
    public partial class PopupGetDateWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// Captured once when the window is built, so presets measure from the moment the window
        /// opened, not from the click.
        /// </summary>
        private DateTime today = DateTime.Now;

        public Global.eReportType WhichReport;
        /// <summary>
        /// The results read by the caller. OK overwrites them from the text boxes, so values left
        /// by a preset button do not count on their own.
        /// </summary>
        public DateTime dateFrom;
        public DateTime dateTo;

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
                // An empty box stops the dialog with focus on that box. DialogResult is not set
                // and the window stays open.
                if (string.IsNullOrEmpty(datePickerFrom.Text))
                {
                    SalonDB.MyMessageBox.Show("Select the \"Start Date\".", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    datePickerFrom.Focus();

                    return;
                }
                if (string.IsNullOrEmpty(datePickerTo.Text))
                {
                    SalonDB.MyMessageBox.Show("Select the \"End Date\".", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    datePickerTo.Focus();

                    return;
                }

                // Both boxes are parsed with the current culture. This matches ToShortDateString,
                // which the presets and the calendar use to write into them.
                dateFrom = DateTime.Parse(datePickerFrom.Text);
                // Adding 23:59:59 makes the end day inclusive: an end date of the 15th becomes the
                // 15th at 23:59:59.
                dateTo = DateTime.Parse(datePickerTo.Text).AddHours(23).AddMinutes(59).AddSeconds(59);

                // A one-day range passes this check. With start and end both on the 15th, the
                // range runs from 00:00:00 to 23:59:59.
                if (dateFrom > dateTo)
                {
                    SalonDB.MyMessageBox.Show("Check the Start/End Date. The \"End Date\" cannot be earlier than the \"Start Date\".", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);

                    
                    return;

                }

                // The caller sees true only when both dates parsed and are in order.
                this.DialogResult = true;

            }
            catch (Exception ex)
            {
                // Unparseable text lands here, and the dialog closes with false.
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                this.DialogResult = false;
            }

            this.Close();
        }

        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {
            // Cuts the stored time down to midnight so that every preset below starts on a day
            // boundary.
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            DateTime now;

            // The clicked button is identified by its Name. A name that no case matches changes
            // nothing.
            String duration = ((Button)sender).Name;
            switch (duration)
            {
                case "btnToday":
                    dateFrom = today;
                    dateTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();

                    break;
                case "btnWeek":
                    // Minus six days, not seven, so today is the seventh day: on the 15th the
                    // range is the 9th to the 15th.
                    dateFrom = today.AddDays(-6);
                    dateTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();

                    break;
                case "btnMonth":
                    // Goes back one calendar month to the same day number, so on the 15th the
                    // range starts on the 15th of the previous month.
                    dateFrom = today.AddMonths(-1);
                    dateTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();

                    break;
                case "btnYear":
                    dateFrom = today.AddYears(-1);
                    dateTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();

                    break;
                case "btnThisMonth":
                    // Reads the clock again instead of using the stored field, but only its year
                    // and month are used.
                    now = System.DateTime.Now;
                    dateFrom = new DateTime(now.Year, now.Month, 1);
                    // The first of the next month minus one second is the last second of this
                    // month, for example the 30th at 23:59:59 in a 30-day month.
                    dateTo = dateFrom.AddMonths(1).AddSeconds(-1);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();

                    break;
                case "btnThisYear":
                    now = System.DateTime.Now;
                    dateFrom = new DateTime(now.Year, 1, 1);
                    // The same trick gives the end of the year, 31 December at 23:59:59.
                    dateTo = dateFrom.AddYears(1).AddSeconds(-1);

                    datePickerFrom.Text = dateFrom.ToShortDateString();
                    datePickerTo.Text = dateTo.ToShortDateString();

                    break;
            }
        }

        //달력 팝업
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                // sender must be a TextBox. The date buttons pass the matching box so the picked
                // date is written back into it.
                String curText = ((TextBox)sender).Text;
                CalendarWindow calendarWindow = new CalendarWindow();
                calendarWindow.Topmost = true;
                calendarWindow.DispalyMode = CalendarMode.Month;
                if (!String.IsNullOrEmpty(curText))
                {
                    // The calendar opens on the date already typed. Text that will not parse
                    // throws and goes to the catch below.
                    calendarWindow.selectedDate = DateTime.Parse(curText);
                }
                calendarWindow.ShowDialog();
                // Only a confirmed pick overwrites the box, and only its date part is written.
                // Cancelling leaves the text as it was.
                if (calendarWindow.DialogResult == true)
                {
                    DateTime selectedDate = calendarWindow.returnDate;
                    ((TextBox)sender).Text = calendarWindow.returnDate.ToShortDateString();
                }
                // Moves keyboard focus off the date box once the popup closes.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                // The title gets a suffix that names this method.
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            // The text box, not the button, is passed as sender so PopCalendar knows which box to
            // fill.
            PopCalendar(datePickerFrom, e);
        }

        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerTo, e);
        }

    }
}
