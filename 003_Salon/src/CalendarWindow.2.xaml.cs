/*
 * Modal date picker: it opens on a preset date when the caller gave one. As soon as the user picks
 * a date, it stores the date in returnDate and closes with DialogResult true; the close button
 * closes with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SalonDB;
using Telerik.Windows.Controls;

namespace Salon
{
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
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Convert.ToDateTime(null) gives DateTime.MinValue, which is the field's default, so
            // the calendar moves only when the caller set selectedDate.
            if (selectedDate != Convert.ToDateTime(null))
            {
                this.selectCalendar.DisplayDate = selectedDate;
            }
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void selectCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection also raises this event; with no date selected, the window
            // stays open.
            if (selectCalendar.SelectedDate.HasValue)
            {
                returnDate = selectCalendar.SelectedDate.Value;
                DialogResult = true;
                this.Close();
                
            }
            
        }

        /// <summary>
        /// Returns null for any text that TryParse rejects, such as null or empty text.
        /// </summary>
        private DateTime? ParseText(String text)
        {
            try
            {
                DateTime d;
                if (DateTime.TryParse(text, out d))
                {
                    return d;
                }
            }
            catch (Exception ex)
            { }
            return null;
        }
    }
}
