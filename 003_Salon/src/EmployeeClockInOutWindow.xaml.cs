/*
 * Shows which employees are clocked in today and opens the clock-in/out dialog for a chosen
 * employee. On load, the window filters pos.employeeList to those whose field for today's weekday
 * equals "Work". It also collects every employee whose today record has status "Clock In" into
 * ObsCollection and binds that list to the list view. It then builds one button per scheduled
 * employee, blue if the employee is in ObsCollection. A button click or a row double-click opens
 * EmployeeClockInOutAddWindow, and a true result rebuilds the list and the buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using SalonDB;

namespace Salon
{
    public partial class EmployeeClockInOutWindow : Window
    {
        /// <summary>
        /// Must be set by the caller before the window loads, because Window_Loaded reads
        /// pos.employeeList straight away.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// The employee handed to EmployeeClockInOutAddWindow, set by a button click or a row
        /// double-click.
        /// </summary>
        Employee selectedEmployee;
        /// <summary>
        /// Filled once on load and never cleared, so loadEmployeeListToday must run only once or
        /// employees would repeat.
        /// </summary>
        List<Employee> employeeWorkTodayList = new List<Employee>();
        /// <summary>
        /// Rebuilt by loadClockIn, then read by loadEmployeeButtons to pick each button's colour,
        /// so it must be loaded first.
        /// </summary>
        public List<EmployeeClockInOut> ObsCollection = new List<EmployeeClockInOut>();
        /// <summary>
        /// Page step for the Up and Down buttons, fixed at the viewport height seen when the window
        /// loaded.
        /// </summary>
        private double ScrollVerticalOffset;
        /// <summary>
        /// The offset the Up and Down buttons last scrolled to, kept between 0 and
        /// ScrollableHeight.
        /// </summary>
        private double currentVertical;
        private ListView listView;

        public EmployeeClockInOutWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            listView = ClockInOutListView;

            // Read once here, so if the window is resized later the paging step keeps this first
            // height.
            ScrollVerticalOffset = scViewerEmployeeSelect.ViewportHeight;

            loadEmployeeListToday();

            // Runs before loadEmployeeButtons because the button colours depend on the freshly
            // loaded ObsCollection.
            loadClockIn();

            loadEmployeeButtons();
        }

        private void loadEmployeeListToday()
        {
            // Only the field for the current weekday is tested, and the match is exact: on a
            // Tuesday only Employee_work_tue == "Work" adds the employee.
            foreach (Employee employee in pos.employeeList)
            {
                switch (DateTime.Now.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        if (employee.Employee_work_mon == "Work")
                        {
                            employeeWorkTodayList.Add(employee);
                        }
                        break;
                    case DayOfWeek.Tuesday:
                        if (employee.Employee_work_tue == "Work")
                        {
                            employeeWorkTodayList.Add(employee);
                        }
                        break;
                    case DayOfWeek.Wednesday:
                        if (employee.Employee_work_wed == "Work")
                        {
                            employeeWorkTodayList.Add(employee);
                        }
                        break;
                    case DayOfWeek.Thursday:
                        if (employee.Employee_work_thu == "Work")
                        {
                            employeeWorkTodayList.Add(employee);
                        }
                        break;
                    case DayOfWeek.Friday:
                        if (employee.Employee_work_fri == "Work")
                        {
                            employeeWorkTodayList.Add(employee);
                        }
                        break;
                    case DayOfWeek.Saturday:
                        if (employee.Employee_work_sat == "Work")
                        {
                            employeeWorkTodayList.Add(employee);
                        }
                        break;
                    case DayOfWeek.Sunday:
                        if (employee.Employee_work_sun == "Work")
                        {
                            employeeWorkTodayList.Add(employee);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void loadClockIn()
        {
            // Cleared first, so repeated calls after a dialog closes do not duplicate rows.
            ObsCollection.Clear();
            // Walks the full employee list, not just today's schedule, so an unscheduled employee
            // who clocked in still appears.
            foreach (Employee employee in pos.employeeList)
            {
                EmployeeClockInOut employeeClockInOut = new EmployeeClockInOut();
                if (employeeClockInOut.GetEmployeeClockInOutInfo(employee, DateTime.Now.Date, "Clock In", "LastValue"))
                {
                    // A record is kept only when the lookup succeeds and the loaded status is
                    // still "Clock In".
                    if (employeeClockInOut.Employee_clockinout_status == "Clock In")
                    { 
                        ObsCollection.Add(employeeClockInOut);
                    }
                }
            }

            // OrderBy returns a new list, so ItemsSource is reassigned to it and the list is shown
            // earliest clock-in first.
            ObsCollection = ObsCollection.OrderBy(x => x.Employee_clockin_time).ToList();
            ClockInOutListView.ItemsSource = ObsCollection;
            ClockInOutListView.Items.Refresh();
        }

        private void loadEmployeeButtons()
        {
            // Cleared so that rebuilding after a dialog does not stack a second set of buttons.
            wrapPanEmployeeSelect.Children.Clear();

            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();

            foreach (Employee employee in employeeWorkTodayList)
            {
                Button btn = new Button();
                // The name is the only link back to the employee: id 12 gives "btn12", which
                // btnEmployeeClickExcute compares against.
                btn.Name = "btn" + employee.Employee_id.ToString();
                btn.Width = 150;
                btn.Height = 90;
                btn.Margin = new Thickness(5, 5, 5, 5);
                btn.FontSize = 20;
                btn.FontWeight = FontWeights.Bold;

                btn.Content = new TextBlock() { Text = employee.Employee_name, TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };

                btn.Padding = new Thickness(2, 0, 2, 0);
                // A match in ObsCollection means the employee is currently clocked in, shown as
                // SC_Blue with white text; everyone else gets WhiteSmoke with black text.
                if (ObsCollection.Find(x => x.Employee_id == employee.Employee_id) != null)
                {
                    btn.Background = (Brush)this.FindResource("SC_Blue");
                    btn.Foreground = (bc.ConvertFromString("White") as SolidColorBrush); 
                }
                else
                {
                    btn.Background = Brushes.WhiteSmoke;
                    btn.Foreground = Brushes.Black;
                }
                // Background and Foreground are set locally, and WPF gives local values priority
                // over style setters, so the colours survive this style.
                btn.Style = (Style)this.FindResource(Global.StyleCategory);
                btn.BorderBrush = (Brush)this.FindResource("SC_DarkGray");

                btn.BorderThickness = new Thickness(1);

                btn.Click += new RoutedEventHandler(btnEmployeeClickExcute);
                wrapPanEmployeeSelect.Children.Add(btn);
            }
        }

        private void btnEmployeeClickExcute(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = e.Source as FrameworkElement;

            // If no button name matches, selectedEmployee keeps whatever value it held before.
            foreach (Employee employee in employeeWorkTodayList)
            {
                if (fe.Name.ToString() == "btn"+employee.Employee_id)
                {
                    selectedEmployee = employee;
                }
            }
            EmployeeClockInOutAddWindow clockInOutAddWindow = new EmployeeClockInOutAddWindow() { pos = this.pos, selectedEmployee = selectedEmployee };
            clockInOutAddWindow.ShowDialog();
            // The list and buttons are rebuilt only when the dialog reports a saved change.
            if (clockInOutAddWindow.DialogResult == true)
            {
                loadClockIn();
                loadEmployeeButtons();                                  
            }
        }

        private void listViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem listViewItem = sender as ListViewItem;
            // The row's Content is the EmployeeClockInOut bound to it. The employee is then found
            // by id in the full list, not only today's schedule.
            EmployeeClockInOut employeeClockInOut = (EmployeeClockInOut)listViewItem.Content;
            selectedEmployee = pos.employeeList.Find(x => x.Employee_id == employeeClockInOut.Employee_id);

            EmployeeClockInOutAddWindow clockInOutAddWindow = new EmployeeClockInOutAddWindow() { pos = this.pos, selectedEmployee = selectedEmployee };
            clockInOutAddWindow.ShowDialog();
            if (clockInOutAddWindow.DialogResult == true)
            {
                loadClockIn();
                loadEmployeeButtons();
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Example: with a 400 step at offset 300, one press gives -100, which is clamped to 0.
            currentVertical -= ScrollVerticalOffset;
            if (currentVertical < 0)
                currentVertical = 0;
            scViewerEmployeeSelect.ScrollToVerticalOffset(currentVertical);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // Example: with ScrollableHeight 700, a 400 step from offset 400 gives 800, which is
            // clamped to 700.
            currentVertical += ScrollVerticalOffset;
            if (currentVertical > scViewerEmployeeSelect.ScrollableHeight)
                currentVertical = scViewerEmployeeSelect.ScrollableHeight;
            scViewerEmployeeSelect.ScrollToVerticalOffset(currentVertical);
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            scViewerEmployeeSelect.ScrollToTop();
            // Keeps the tracked offset in step with the jump, so the next Up or Down starts from
            // the top.
            currentVertical = 0;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            scViewerEmployeeSelect.ScrollToBottom();
            // Keeps the tracked offset at the bottom, so the next Up starts one page above the
            // end.
            currentVertical = scViewerEmployeeSelect.ScrollableHeight;
        }

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            int index = this.listView.SelectedIndex;

            // With no selection (-1), the button does nothing rather than selecting a row.
            if (index < 0)
            {
                index = 0;
                return;
            }

            int newIndex = index - 1;
            // At index 0 there is no row above, so the selection stays on the first row.
            if (newIndex >= 0)
            {
                this.listView.SelectedIndex = newIndex;
                index = newIndex;

                // Refreshes the layout before ScrollIntoView so item positions reflect the new
                // selection.
                this.listView.UpdateLayout();
                this.listView.ScrollIntoView(this.listView.SelectedItem);
            }
            else
            {
                index = 0;
            }
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            int index = this.listView.SelectedIndex;

            if (index == this.listView.Items.Count)
            {
                index = this.listView.Items.Count;
                return;
            }

            // With no selection (-1), newIndex becomes 0, so the first press selects the first
            // row.
            int newIndex = index + 1;
            // On the last row, newIndex equals Count, so the selection does not move.
            if (newIndex < this.listView.Items.Count)
            {
                this.listView.SelectedIndex = newIndex;
                index = newIndex;

                this.listView.UpdateLayout();
                this.listView.ScrollIntoView(this.listView.SelectedItem);
            }
            else
            {
                index = this.listView.Items.Count;
            }
        }
    }
}
