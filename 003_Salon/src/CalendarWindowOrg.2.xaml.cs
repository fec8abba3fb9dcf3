/*
 * Lets the user pick a date from a full-screen calendar dialog. A caller can preset selectedDate,
 * and the calendar opens showing that month. The first date the user selects is copied to
 * returnDate and closes the dialog with DialogResult true. The close button returns false and
 * leaves returnDate untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Salon {
    /// <summary>
    /// CalendarWindowOrg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CalendarWindowOrg : Window {
        public Pos pos;
        public CalendarMode DispalyMode;
        public DateTime selectedDate;
        public DateTime returnDate;

        public CalendarWindowOrg() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Convert.ToDateTime(null) yields DateTime.MinValue, the same as an unset field, so
            // the display date is only moved when the caller assigned one.
            if (selectedDate != Convert.ToDateTime(null)) {
                selectCalendar.DisplayDate = selectedDate;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            this.Close();
        }

        private void selectCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e) {
            if (selectCalendar.SelectedDate.HasValue) {
                // SelectedDatesChanged also fires when a selection is cleared, so the HasValue
                // check keeps the dialog open in that case.
                returnDate = (DateTime)selectCalendar.SelectedDate;
                DialogResult = true;
                this.Close();
            }
        }

        #region ParseText
        /// <summary>
        /// Returns the parsed date, or null when TryParse fails, for example on "abc" or an empty
        /// string.
        /// </summary>
        private DateTime? ParseText(string text) {
            try {
                DateTime result;
                if (DateTime.TryParse(text, out result)) {
                    return result;
                }
            } catch (Exception) {
                return null;
            }
            return null;
        }
        #endregion

    }
}
