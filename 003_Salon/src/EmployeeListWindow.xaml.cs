/*
 * Lists the employees from pos.employeeList in a grid, lets the user step through the rows, and
 * returns the chosen employee to the caller. pos must be set before the window loads. The caller
 * reads selectedEmployee, its id and its first name when DialogResult is true.
 */
using System.Collections.Generic;
using System.Windows;

namespace Salon
{
    /// <summary>
    /// Interaction logic for EmployeeListWindow.xaml
    /// </summary>
    public partial class EmployeeListWindow : Window
    {
        public Pos pos;
        public SalonDB.Employee selectedEmployee;
        public int selectedEmployee_Id;
        public string selectedEmployee_Name;

        /// <summary>
        /// After loading, this refers to the same list instance as pos.employeeList.
        /// </summary>
        List<SalonDB.Employee> empList = new List<SalonDB.Employee>();

        public EmployeeListWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            empList = pos.employeeList;
            dgEmployees.ItemsSource = empList;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int index = dgEmployees.SelectedIndex;
            // With no selection (-1), Up does nothing.
            if (index < 0)
            {
                index = 0;
                return;
            }

            int newindex = index - 1;

            if (newindex >= 0)
            {
                dgEmployees.SelectedIndex = newindex;
                index = newindex;
                // Updates the layout first so the newly selected row is in place before it is
                // scrolled into view.
                dgEmployees.UpdateLayout();
                dgEmployees.ScrollIntoView(dgEmployees.SelectedItem);
            }
            else
            {
                index = 0;
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int index = dgEmployees.SelectedIndex;

            // From -1 (no selection), Down selects row 0. On the last row, newindex is out of
            // range and nothing changes.
            if (index == dgEmployees.Items.Count)
            {
                index = dgEmployees.Items.Count;
                return;
            }

            int newindex = index + 1;

            if (newindex < dgEmployees.Items.Count)
            {
                dgEmployees.SelectedIndex = newindex;
                index = newindex;
                dgEmployees.UpdateLayout();
                dgEmployees.ScrollIntoView(dgEmployees.SelectedItem);
            }
            else
            {
                index = dgEmployees.Items.Count;
            }
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            var SelectedIndex = dgEmployees.SelectedIndex;
            SalonDB.Employee selectedItem = dgEmployees.SelectedItem as SalonDB.Employee;
            if (selectedItem != null)
            {
                // Copies the id and first name into separate fields alongside the employee object,
                // for callers that read only those.
                selectedEmployee_Id = selectedItem.Employee_id;
                selectedEmployee_Name = selectedItem.Employee_first_name;
                selectedEmployee = selectedItem;
                this.DialogResult = true;
            }

            // Closes whether or not an employee row was selected; without one, DialogResult is not
            // set to true.
            Close();

        }
    }
}
