/*
 * Lets the user pick a single date. The caller can set selectedDate to choose the month the
 * calendar opens on, and reads returnDate when DialogResult is true. Picking a date accepts it and
 * closes the dialog at once, and Close returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// CalendarWindowOrg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CalendarWindowOrg : Window
    {
        public Pos pos;
        public CalendarMode DispalyMode;
        public DateTime selectedDate;
        public DateTime returnDate;

        public CalendarWindowOrg()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Convert.ToDateTime(null) gives DateTime.MinValue, the default of an unset field.
            // Only DisplayDate is moved, so no date is preselected and the selection handler does
            // not fire.
            if (selectedDate != Convert.ToDateTime(null))
            {
                this.selectCalendar.DisplayDate = selectedDate;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void selectCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection also raises this event with no value, and that case is
            // ignored.
            if (selectCalendar.SelectedDate.HasValue)
            {
                returnDate = selectCalendar.SelectedDate.Value;
                this.DialogResult = true;
                this.Close();
            }
        }

        #region Parse Text

        /// <summary>
        /// The parse text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>A DateTime? </returns>
        private DateTime? ParseText(string text)
        {
            // TryParse uses the current culture and does not throw on bad text, so text that is
            // not a date returns null through the final return.
            try
            {
                DateTime dateTime;
                if (DateTime.TryParse(text, out dateTime))
                {
                    return dateTime;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }
        #endregion

    }
}
