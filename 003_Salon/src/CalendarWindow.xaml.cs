/*
 * Full-screen date picker dialog: the opener may set selectedDate to choose which month is shown.
 * The first date the user clicks is stored in returnDate and closes the window with a true result,
 * while the close button returns false.
 */
namespace Salon
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CalendarWindow.xaml
    /// </summary>
    public partial class CalendarWindow : Window
    {
        public Pos pos;
        public CalendarMode DispalyMode;
        public DateTime selectedDate;
        public DateTime returnDate;

        public CalendarWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Convert.ToDateTime(null) gives DateTime.MinValue, so the display date moves only
            // when the opener set selectedDate.
            if (this.selectedDate != Convert.ToDateTime(null))
            {
                this.selectCalendar.DisplayDate = this.selectedDate;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Fires on the first selection, so a single click ends the dialog.
        /// </summary>
        private void selectCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.selectCalendar.SelectedDate.HasValue)
            {
                this.returnDate = this.selectCalendar.SelectedDate.Value;
                this.DialogResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// Returns the parsed date, or null when the text cannot be read as a date.
        /// </summary>
        private DateTime? ParseText(string text)
        {
            var datetime = DateTime.Today;

            try
            {
                if (DateTime.TryParse(text, out datetime))
                {
                    return datetime;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

    }
}
