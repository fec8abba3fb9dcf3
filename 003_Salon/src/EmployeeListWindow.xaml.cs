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

        List<SalonDB.Employee> empList = new List<SalonDB.Employee>();

        public EmployeeListWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// The grid shows pos.employeeList itself, so pos must be assigned before the window is
        /// shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            empList = pos.employeeList;
            dataGrid1.ItemsSource = empList;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With nothing selected (-1), nothing is selected afterwards either. On the first row the
        /// selection stays.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int index = dataGrid1.SelectedIndex;
            if (index < 0)
            {
                index = 0;
                return;
            }

            int newindex = index - 1;

            if (newindex >= 0)
            {
                dataGrid1.SelectedIndex = newindex;
                index = newindex;
                // The new selection is laid out before ScrollIntoView brings it into view.
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
            }
            else
            {
                index = 0;
            }
        }

        /// <summary>
        /// With nothing selected, this moves to row 0. On the last row newindex equals Items.Count
        /// and the selection stays.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int index = dataGrid1.SelectedIndex;

            if (index == dataGrid1.Items.Count)
            {
                index = dataGrid1.Items.Count;
                return;
            }

            int newindex = index + 1;

            if (newindex < dataGrid1.Items.Count)
            {
                dataGrid1.SelectedIndex = newindex;
                index = newindex;
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem);
            }
            else
            {
                index = dataGrid1.Items.Count;
            }
        }

        /// <summary>
        /// The id, name and employee are set together, and only when a row is selected. Otherwise
        /// the dialog closes without a result.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            var SelectedIndex = dataGrid1.SelectedIndex;
            SalonDB.Employee selectedItem = dataGrid1.SelectedItem as SalonDB.Employee;
            if (selectedItem != null)
            {
                selectedEmployee_Id = selectedItem.Employee_id;
                selectedEmployee_Name = selectedItem.Employee_first_name;
                selectedEmployee = selectedItem;
                this.DialogResult = true;
            }

            Close();

        }
    }
}
