/*
 * Lets the user pick an appointment start hour and minute and, given a duration, works out an end
 * time that it writes into the end hour and minute lists. Before showing the window, the caller
 * fills the public source combo boxes, startTime and pos. On load, their items are copied into the
 * window's own lists. Each selection change and the OK button run calculateServiceTime. It
 * rebuilds startTime from the selections on startTime's existing date, derives endTime from the
 * duration, and either shows it as is or, depending on a company setting, holds it to that
 * weekday's closing time. OK gives a true result only if its own calculation did not fail, and the
 * caller then reads startTime, endTime and duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Salon
{
    /// <summary>
    /// Interaction logic for PopupGetHoursWindow.xaml
    /// </summary>
    public partial class PopupGetHoursWindow : Window
    {
        /// <summary>
        /// calculateServiceTime reads its system config and company settings once a duration is
        /// selected, so it must be set before then.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Source lists set by the caller. Window_Loaded reads comboStartHour for both hour lists
        /// and comboEndMin for both minute lists, casting every entry to ComboBoxItem, so any other
        /// entry type throws.
        /// </summary>
        public ComboBox comboStartHour { get; set; }
        public ComboBox comboStartMin { get; set; }
        public ComboBox comboEndHour { get; set; }
        public ComboBox comboEndMin { get; set; }
       
        public PopupGetHoursWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //--------------- set combobox items ----------------------------------------
                for (int i = 0; i < comboStartHour.Items.Count; i++)
                {
                    // New items are built instead of reusing the source items because a
                    // ComboBoxItem can belong to only one items control at a time. The start and
                    // end lists each need their own copy as well.
                    ComboBoxItem startItem = new ComboBoxItem();
                    ComboBoxItem endItem = new ComboBoxItem();

                    startItem.HorizontalAlignment = ((ComboBoxItem)comboStartHour.Items[i]).HorizontalAlignment;
                    startItem.Padding = ((ComboBoxItem)comboStartHour.Items[i]).Padding;
                    startItem.FontSize = ((ComboBoxItem)comboStartHour.Items[i]).FontSize;
                    startItem.Content = ((ComboBoxItem)comboStartHour.Items[i]).Content;

                    endItem.HorizontalAlignment = ((ComboBoxItem)comboStartHour.Items[i]).HorizontalAlignment;
                    endItem.Padding = ((ComboBoxItem)comboStartHour.Items[i]).Padding;
                    endItem.FontSize = ((ComboBoxItem)comboStartHour.Items[i]).FontSize;
                    endItem.Content = ((ComboBoxItem)comboStartHour.Items[i]).Content;


                    this.comBoxStartHour.Items.Add(startItem);
                    this.comBoxEndHour.Items.Add(endItem);
                }
                // Same copy for minutes: each source minute item becomes one new item in the start
                // list and one in the end list.
                for (int i = 0; i < comboEndMin.Items.Count; i++)
                {
                    ComboBoxItem startItem = new ComboBoxItem();
                    ComboBoxItem endItem = new ComboBoxItem();

                    startItem.HorizontalAlignment = ((ComboBoxItem)comboEndMin.Items[i]).HorizontalAlignment;
                    startItem.Padding = ((ComboBoxItem)comboEndMin.Items[i]).Padding;
                    startItem.FontSize = ((ComboBoxItem)comboEndMin.Items[i]).FontSize;
                    startItem.Content = ((ComboBoxItem)comboEndMin.Items[i]).Content;

                    endItem.HorizontalAlignment = ((ComboBoxItem)comboEndMin.Items[i]).HorizontalAlignment;
                    endItem.Padding = ((ComboBoxItem)comboEndMin.Items[i]).Padding;
                    endItem.FontSize = ((ComboBoxItem)comboEndMin.Items[i]).FontSize;
                    endItem.Content = ((ComboBoxItem)comboEndMin.Items[i]).Content;

                    this.comBoxStartMinute.Items.Add(startItem);
                    this.comBoxEndMinute.Items.Add(endItem);
                }
                // Setting Text picks the start minute item whose content matches startTime's
                // minute, such as "05". The start hour gets no selection here, so nothing is
                // calculated until the user picks one.
                this.comBoxStartMinute.Text = string.Format("{0:mm}", this.startTime);

                // These controls are hidden, but calculateServiceTime still reads the duration
                // selection and sets the end selections.
                comBoxDuration.Visibility = Visibility.Hidden;
                comBoxEndHour.Visibility = Visibility.Hidden;
                comBoxEndMinute.Visibility = Visibility.Hidden;
                lblDuration.Visibility = Visibility.Hidden;
                lblEnd.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Any failure while filling the lists is shown in full and leaves the window open
                // with whatever was added so far.
                MessageBox.Show(ex.ToString());
            }
        }

        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Recalculates with the current selections. On failure the error has already been shown
        /// and the dialog stays open; otherwise setting DialogResult closes the modal dialog with a
        /// true result.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            calculateServiceTime();
            if (calculationFailed) return;
            this.DialogResult = true;

        }
        /// <summary>
        /// Setting DialogResult to false closes the modal dialog with a false result and runs no
        /// calculation.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {

            this.DialogResult = false;
        }


        
        
        /// <summary>
        /// Carries the appointment date in and the chosen start out: calculateServiceTime keeps its
        /// year, month and day and replaces only the hour and minute.
        /// </summary>
        public DateTime startTime { get; set; }
        /// <summary>
        /// Updated only when a duration is selected; otherwise it keeps its earlier value.
        /// </summary>
        public DateTime endTime { get; set; }
        public DateTime Appointment_startTime { get; set; }
        /// <summary>
        /// Hours, taken from the Tag of the selected duration item.
        /// </summary>
        public double duration { get; set; }
        /// <summary>
        /// Cleared at the start of each calculateServiceTime run and set when it catches an
        /// exception; btnOK_Click reads it right after its own call.
        /// </summary>
        private bool calculationFailed;



        /// <summary>
        /// Recalculates on each start hour change; errors go to the salon message box.
        /// </summary>
        private void comBoxStartHour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                calculateServiceTime();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message,
                                                      SalonDB.MyMessageBox.STR_ERROR + " : comBoxStartMinute_SelectionChanged",
                                                      MessageBoxButton.OK,
                                                      MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Any selection change wired to this handler recalculates the same way as the start hour
        /// handler.
        /// </summary>
        private void comBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                calculateServiceTime();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message,
                                                      SalonDB.MyMessageBox.STR_ERROR + " : comBoxStartMinute_SelectionChanged",
                                                      MessageBoxButton.OK,
                                                      MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Rebuilds startTime from the hour and minute selections. When a duration is selected, it
        /// then derives endTime and puts it in the end lists, either by text or by choosing their
        /// last entries. Any exception, such as a FormatException from non-numeric item content, is
        /// shown and sets calculationFailed.
        /// </summary>
        private void calculateServiceTime()
        {
            try
            {
                calculationFailed = false;
                // Nothing is calculated while the start hour or minute list has no selection, which
                // is common while the lists are being filled; without a duration only the start is set.
                if (comBoxStartHour.SelectedItem == null) return;
                if (comBoxStartMinute.SelectedItem == null) return;

             
                //  ------------------------------------- calculate Start time -----------------------------
                string sTime = ((ComboBoxItem)comBoxStartHour.SelectedItem).Content.ToString();
                int nMin;
                if (sTime.Contains("PM"))
                {
                    sTime = sTime.Replace("PM ", "");
                    int nHour = Convert.ToInt16(sTime);
                    // PM adds 12 to every hour except 12 itself: "PM 03" gives 15, and "PM 12"
                    // stays 12, which is noon.
                    if (nHour < 12)
                    {
                        nHour = nHour + 12;
                    }
                    startTime = new DateTime(this.startTime.Year, this.startTime.Month, this.startTime.Day, nHour, this.startTime.Minute, 0);


                }
                else
                {
                    sTime = sTime.Replace("AM ", "");
                    int nHour = Convert.ToInt16(sTime);
                    // AM 12 is midnight: "AM 12" gives 0, while "AM 09" stays 9.
                    if (nHour == 12)
                    {
                        nHour = 0;
                    }
                    startTime = new DateTime(this.startTime.Year, this.startTime.Month, this.startTime.Day, nHour, this.startTime.Minute, 0);
                }

                // The minute is applied in a second step that keeps the hour just set: hour 15
                // with minute item "30" gives 15:30 on startTime's date.
                nMin = Convert.ToInt32(((ComboBoxItem)comBoxStartMinute.SelectedItem).Content);
                startTime = new DateTime(this.startTime.Year, this.startTime.Month, this.startTime.Day, this.startTime.Hour, nMin, 0);
                // Without a duration, startTime is updated but endTime and the end lists keep
                // their previous values.
                if (comBoxDuration.SelectedItem == null) return;

                duration = Convert.ToDouble(((ComboBoxItem)comBoxDuration.SelectedItem).Tag);
                // The Tag is read as hours: Tag "1.5" with a 14:30 start gives 16:00. A sum that
                // passes midnight lands on the next date, which the closing check below tests for.
                endTime = startTime + TimeSpan.FromHours(this.duration);

                // When the configured time_per_hour is 12, the end moves one minute later, so
                // 16:00 becomes 16:01.
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    endTime = endTime.AddMinutes(1);
                }


                // ------------------------------- Calculate End Time -------------------------------
                if (pos.company.Company_allow_beyond_hours == "0")
                {
                    comBoxEndHour.Text = string.Format("{0:tt hh}", endTime);
                    comBoxEndMinute.Text = string.Format("{0:mm}", endTime);
                }
                else
                {
                    DateTime today = DateTime.Now;
                    SalonDB.WorkTime workTimeToday = new SalonDB.WorkTime();

                    List<SalonDB.WorkTime> WorkingHours = new List<SalonDB.WorkTime>();
                    WorkingHours.Clear();

                    // One entry per weekday, built from the company settings. The open time keeps
                    // only the hour, while the close time keeps hour, minute and second.
                    WorkingHours.Add(new SalonDB.WorkTime { DayOfWeek = DayOfWeek.Monday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_mon_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_mon_close.Hour, pos.company.Company_mon_close.Minute, pos.company.Company_mon_close.Second), OpenOrClose = (pos.company.Company_mon == "Open") ? true : false });
                    WorkingHours.Add(new SalonDB.WorkTime { DayOfWeek = DayOfWeek.Tuesday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_tue_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_tue_close.Hour, pos.company.Company_tue_close.Minute, pos.company.Company_tue_close.Second), OpenOrClose = (pos.company.Company_tue == "Open") ? true : false });
                    WorkingHours.Add(new SalonDB.WorkTime { DayOfWeek = DayOfWeek.Wednesday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_wed_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_wed_close.Hour, pos.company.Company_wed_close.Minute, pos.company.Company_wed_close.Second), OpenOrClose = (pos.company.Company_wed == "Open") ? true : false });
                    WorkingHours.Add(new SalonDB.WorkTime { DayOfWeek = DayOfWeek.Thursday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_thu_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_thu_close.Hour,pos.company.Company_thu_close.Minute,pos.company.Company_thu_close.Second), OpenOrClose = (pos.company.Company_thu == "Open") ? true : false });
                    WorkingHours.Add(new SalonDB.WorkTime { DayOfWeek = DayOfWeek.Friday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_fri_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_fri_close.Hour, pos.company.Company_fri_close.Minute, pos.company.Company_fri_close.Second), OpenOrClose = (pos.company.Company_fri == "Open") ? true : false });
                    WorkingHours.Add(new SalonDB.WorkTime { DayOfWeek = DayOfWeek.Saturday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_sat_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_sat_close.Hour, pos.company.Company_sat_close.Minute, pos.company.Company_sat_close.Second), OpenOrClose = (pos.company.Company_sat == "Open") ? true : false });
                    WorkingHours.Add(new SalonDB.WorkTime { DayOfWeek = DayOfWeek.Sunday, OpenTime = new DateTime(1, 1, 1, pos.company.Company_sun_open.Hour, 0, 0), CloseTime = new DateTime(1, 1, 1, pos.company.Company_sun_close.Hour, pos.company.Company_sun_close.Minute, pos.company.Company_sun_close.Second), OpenOrClose = (pos.company.Company_sun == "Open") ? true : false });

             
                    // Chooses the entry for the weekday of the appointment's start date, not of
                    // the current date, and only its close time is used below.
                    switch (startTime.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            workTimeToday = WorkingHours.Find(x => x.DayOfWeek == DayOfWeek.Monday);
                            break;
                        case DayOfWeek.Tuesday:
                            workTimeToday = WorkingHours.Find(x => x.DayOfWeek == DayOfWeek.Tuesday);
                            break;
                        case DayOfWeek.Wednesday:
                            workTimeToday = WorkingHours.Find(x => x.DayOfWeek == DayOfWeek.Wednesday);
                            break;
                        case DayOfWeek.Thursday:
                            workTimeToday = WorkingHours.Find(x => x.DayOfWeek == DayOfWeek.Thursday);
                            break;
                        case DayOfWeek.Friday:
                            workTimeToday = WorkingHours.Find(x => x.DayOfWeek == DayOfWeek.Friday);
                            break;
                        case DayOfWeek.Saturday:
                            workTimeToday = WorkingHours.Find(x => x.DayOfWeek == DayOfWeek.Saturday);
                            break;
                        case DayOfWeek.Sunday:
                            workTimeToday = WorkingHours.Find(x => x.DayOfWeek == DayOfWeek.Sunday);
                            break;
                    }
                    // Closing time and end time are compared as hour and minute of day only, with
                    // seconds dropped.
                    TimeSpan dtWorkEnd = new TimeSpan(workTimeToday.CloseTime.Hour, workTimeToday.CloseTime.Minute, 0);
 
                    TimeSpan endTimeOfDay;
                    endTimeOfDay = default(TimeSpan);
                    endTimeOfDay = new TimeSpan(endTime.Hour, endTime.Minute, 0);
                    TimeSpan comparedEndTime = endTimeOfDay;
                    // An end on a later day than the start, or of exactly 00:00, has run past
                    // midnight, so it is treated as the latest possible time and always counts as past closing.
                    if(endTimeOfDay.TotalDays==0 || endTime.Date > startTime.Date)
                    {
                        comparedEndTime = TimeSpan.MaxValue;
                    }
                    // Negative when the end falls after closing: with a 19:00 close, an end of
                    // 19:30 gives -0:30 and 18:45 gives +0:15. Subtracting TimeSpan.MaxValue from
                    // a non-negative span stays in range, so the past-midnight case yields a large
                    // negative gap.
                    TimeSpan gapToClose = dtWorkEnd - comparedEndTime;

                    // Past closing, and only if the hour list has entries, both end lists select
                    // their last entry. An end exactly at closing has a zero gap and is shown as
                    // calculated.
                    if (comBoxEndHour.Items.Count>0 && gapToClose.TotalDays < 0)
                    {
                        comBoxEndHour.SelectedIndex = comBoxEndHour.Items.Count - 1;
                        comBoxEndMinute.SelectedIndex = comBoxEndMinute.Items.Count - 1;
                    }
                    else
                    {
                        comBoxEndHour.Text = string.Format("{0:tt hh}", endTime);
                        comBoxEndMinute.Text = string.Format("{0:mm}", endTime);
                    }

                }

            }
            catch (Exception ex)
            {
                // The flag stops btnOK_Click from closing the dialog after a run that threw
                // partway through.
                calculationFailed = true;
                MessageBox.Show(ex.Message, "Error : calculateServiceTime", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
       
        
    }
}
