/*
 * Lists the employees held in pos.employeeList in a DataGrid and hands the picked row back through
 * selectedEmployee, selectedEmployee_Id and selectedEmployee_Name, with DialogResult true. pos
 * must be set before the window loads.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Media;

namespace Salon
{
    /// <summary>
    /// EmployeeListWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EmployeeListWindow : Window
    {
        List<Employee> empList = new List<Employee>();
        public Pos pos;

        public Employee selectedEmployee;
        public int selectedEmployee_Id;
        public string selectedEmployee_Name;

        public EmployeeListWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // empList refers to the same list as pos.employeeList, so the grid shows the caller's
            // own Employee objects.
            empList = pos.employeeList;

            dataGrid1.ItemsSource = empList;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int index = dataGrid1.SelectedIndex;
            if (index < 0)
            {
                return;
            }


            int next = index - 1;
            if (next >= 0)
            {
                dataGrid1.SelectedIndex = next;
                // Forces a layout pass so the new selection is in place before ScrollIntoView
                // brings it on screen.
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
            }

        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int index = dataGrid1.SelectedIndex;
            if (index == dataGrid1.Items.Count)
            {
                return;
            }

            // With no selection, the index is -1, so the first press selects row 0.
            int next = index + 1;
            if (next < dataGrid1.Items.Count)
            {
                dataGrid1.SelectedIndex = next;
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);

            }
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {

            Employee source = dataGrid1.SelectedItem as Employee;

            if (source != null)
            {
                selectedEmployee_Id = source.Employee_id;
                selectedEmployee_Name = source.Employee_first_name;
                selectedEmployee = source;

                // Set only when a row is selected. Closing without one leaves the three selected
                // fields unchanged.
                this.DialogResult = true;
            }
            this.Close();
        }
    }
}
