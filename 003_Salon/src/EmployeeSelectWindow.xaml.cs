/*
 * Shows one large button per employee in employeeList and returns the clicked employee in
 * selectedEmployee with DialogResult true. A button is painted red when isEmpOff finds that
 * employee marked off today or outside today's working hours. Each button's Name is "btn" plus the
 * employee id, and that name is the only link from a button back to its Employee. employeeList
 * must be set before the window loads. The up and down buttons scroll the panel by one viewport
 * height, tracked in currentVertical.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Media;

namespace Salon
{
    /// <summary>
    /// EmployeeSelectWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EmployeeSelectWindow : Window
    {
        public Pos pos;
        public List<Employee> employeeList;
        public Employee selectedEmployee;
        public String title;
        /// <summary>
        /// Scroll step for the up and down buttons, equal to the scroll viewer's height once the
        /// window has loaded.
        /// </summary>
        double ScrollVerticalOffset;
        /// <summary>
        /// Offset last scrolled to, kept between 0 and ScrollableHeight; Prev and Next reset it to
        /// either end.
        /// </summary>
        private double currentVertical;

        public EmployeeSelectWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Cancel makes ShowDialog return false.
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            loadEmployeeButtons();
            checkEmployeesSchedule();
            // Read after the buttons are added. E.g. with a 600-unit viewer and a ScrollableHeight
            // of 1000, Down goes to 600, then is clamped to 1000, and Up from there goes to 400.
            ScrollVerticalOffset = scViewerEmployeeSelect.ActualHeight;
            if (title != null)
            {
                this.lblTitle.Content = title;
            }
        }

        private void loadEmployeeButtons()
        {
            foreach (Employee emp in employeeList)
            {
                Button btnEmployee = new Button();
                // The id in the Name is how the click handler finds the Employee again. With
                // duplicate ids, the last matching employee in the list wins.
                btnEmployee.Name = "btn" + emp.Employee_id.ToString();
                btnEmployee.Width = 150;
                btnEmployee.Height = 90;
                btnEmployee.Margin = new Thickness(5, 5, 5, 5);
                btnEmployee.FontSize = 20;
                btnEmployee.FontWeight = FontWeights.Bold;
                btnEmployee.Style = (Style)this.FindResource("SimpleButton");
                btnEmployee.Content = new TextBlock() { Text = emp.Employee_name, TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
                btnEmployee.Padding = new Thickness(2, 0, 2, 0);
                btnEmployee.Background = Brushes.WhiteSmoke;
                btnEmployee.Foreground = Brushes.Black;

                //Employee Off Check
                if (isEmpOff(emp.Employee_id.ToString()))
                    btnEmployee.Background = Brushes.Red;

                btnEmployee.Click += new RoutedEventHandler(btnEmployeeClickExcute);

                this.wrapPanEmployeeSelect.Children.Add(btnEmployee);
            }
        }

        private void checkEmployeesSchedule()
        {
            try
            {
                if (this.wrapPanEmployeeSelect.Children.Count < 1)
                {
                    return;
                }

                for (int i = 0; i < wrapPanEmployeeSelect.Children.Count; i++)
                {
                    // Substring(3) drops the "btn" prefix, e.g. "btn12" gives "12".
                    string empId = ((Button)wrapPanEmployeeSelect.Children[i]).Name.Substring(3);

                    isEmpOff(empId);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Returns true when today's schedule entry is "Off", or when the current time of day lies
        /// before the start or after the end. Only the time parts are compared, so the stored dates
        /// do not matter. E.g. start 09:00 and end 18:00 at 19:30 gives true. If no employee has
        /// the id, the null lookup throws inside the try, the exception text is shown, and false is
        /// returned.
        /// </summary>
        private bool isEmpOff(string parEmpID)
        {

            Boolean result = false;
            try
            {

                DateTime start = System.DateTime.Now;
                DateTime end = System.DateTime.Now;

                //Check Employee On and Off
                DayOfWeek weekday = System.DateTime.Now.DayOfWeek;

                Employee emp = employeeList.Find(x => x.Employee_id == Convert.ToInt32(parEmpID));

                switch (weekday)
                {
                    case DayOfWeek.Monday:
                        result = emp.Employee_work_mon == "Off" ? true : false;
                        start = emp.Employee_work_mon_start;
                        end = emp.Employee_work_mon_end;
                        break;
                    case DayOfWeek.Tuesday:
                        result = emp.Employee_work_tue == "Off" ? true : false;
                        start = emp.Employee_work_tue_start;
                        end = emp.Employee_work_tue_end;
                        break;
                    case DayOfWeek.Wednesday:
                        result = emp.Employee_work_wed == "Off" ? true : false;
                        start = emp.Employee_work_wed_start;
                        end = emp.Employee_work_wed_end;
                        break;
                    case DayOfWeek.Thursday:
                        result = emp.Employee_work_thu == "Off" ? true : false;
                        start = emp.Employee_work_thu_start;
                        end = emp.Employee_work_thu_end;
                        break;
                    case DayOfWeek.Friday:
                        result = emp.Employee_work_fri == "Off" ? true : false;
                        start = emp.Employee_work_fri_start;
                        end = emp.Employee_work_fri_end;
                        break;
                    case DayOfWeek.Saturday:
                        result = emp.Employee_work_sat == "Off" ? true : false;
                        start = emp.Employee_work_sat_start;
                        end = emp.Employee_work_sat_end;
                        break;
                    case DayOfWeek.Sunday:
                        result = emp.Employee_work_sun == "Off" ? true : false;
                        start = emp.Employee_work_sun_start;
                        end = emp.Employee_work_sun_end;
                        break;
                }

                if (result == true)
                {//If it is off then return true;
                    return result;
                }

                // Boundary times count as working: at exactly 09:00 or 18:00, neither comparison
                // is true.
                if (DateTime.Now.TimeOfDay < start.TimeOfDay || DateTime.Now.TimeOfDay > end.TimeOfDay)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return result;
        }

        private void btnEmployeeClickExcute(object sender, RoutedEventArgs e)
        {
            // For a Button's Click, the source is the button itself, whose Name carries the
            // employee id.
            FrameworkElement source = e.Source as FrameworkElement;

            foreach (Employee item in employeeList)
            {
                if (source.Name.ToString() == "btn" + item.Employee_id.ToString())
                {
                    selectedEmployee = item;
                    this.DialogResult = true;
                }
            }
            e.Handled = true;
            // Closes even when no name matched; DialogResult is then not true and selectedEmployee
            // is unchanged.
            this.Close();

        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            currentVertical -= ScrollVerticalOffset;

            // Clamped at 0 so repeated Up presses cannot push the tracked offset below the top.
            if (currentVertical < 0)
            {
                currentVertical = 0;
            }

            this.scViewerEmployeeSelect.ScrollToVerticalOffset(currentVertical);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            currentVertical += ScrollVerticalOffset;

            // Clamped to ScrollableHeight so the tracked offset matches what the viewer can reach,
            // and the next Up moves back from the real bottom.
            if (currentVertical > this.scViewerEmployeeSelect.ScrollableHeight)
            {
                currentVertical = this.scViewerEmployeeSelect.ScrollableHeight;
            }

            this.scViewerEmployeeSelect.ScrollToVerticalOffset(currentVertical);
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Jumps to the top and resets the tracked offset to match.
            scViewerEmployeeSelect.ScrollToTop();
            currentVertical = 0;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            this.scViewerEmployeeSelect.ScrollToBottom();
            currentVertical = this.scViewerEmployeeSelect.ScrollableHeight;
        }
    }
}
