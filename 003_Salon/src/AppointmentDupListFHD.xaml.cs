/*
 * Shows a caller-supplied list of appointments in a full-screen grid, lets the user step the
 * selection up or down one row at a time, and opens the edit window for the chosen row. The caller
 * must assign DoubleAppListFinal and pos before the window loads, because the grid is bound once
 * in Window_Loaded. Selecting a row sets DialogResult to true after the edit dialog closes;
 * closing with no row selected leaves DialogResult unset.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using SalonDB;

namespace Salon
{
    public partial class AppointmentDupListFHD : Window
    {
        List<Employee> empList = new List<Employee>();

        public Pos pos;
        /// <summary>
        /// Read only once, in Window_Loaded, so assigning a different list after loading does not
        /// reach the grid.
        /// </summary>
        public List<Appointment> DoubleAppListFinal { get; set; }
        public Employee selectedEmployee;
        public int selectedEmployee_Id;
        public string selectedEmployee_Name;

        public AppointmentDupListFHD()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dgAppointments.ItemsSource = DoubleAppListFinal;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int currentRowIndex = dgAppointments.SelectedIndex;
 
            // With no selected row, SelectedIndex is -1 and the button does nothing.
            if (currentRowIndex < 0)
            {
                currentRowIndex = 0;
                return;
            }

            int newRowIndex = currentRowIndex - 1;

            // At the first row, index 0 gives -1, so the selection stays where it is.
            if (newRowIndex < 0)
            {
                currentRowIndex = 0;
                return;
            }

            if (newRowIndex >= 0)
            {
                dgAppointments.SelectedIndex = newRowIndex;
                currentRowIndex = newRowIndex;

                // The layout is updated before scrolling so the grid's rows are current when
                // ScrollIntoView looks for the new item.
                dgAppointments.UpdateLayout();
                dgAppointments.ScrollIntoView(dgAppointments.SelectedItem);
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int currentRowIndex = dgAppointments.SelectedIndex;

            // An empty grid gives Count - 1 = -1, which equals the -1 index of no selection, so
            // nothing happens. With 5 rows, index 4 returns here and index 2 moves to 3. With rows
            // present and no selection, -1 + 1 selects the first row.
            if (currentRowIndex == (dgAppointments.Items.Count - 1))
            {

                currentRowIndex = (dgAppointments.Items.Count - 1);
                return;
            }

            int newRowIndex = currentRowIndex + 1;

            if (newRowIndex > dgAppointments.Items.Count - 1)
            {
                currentRowIndex = (dgAppointments.Items.Count - 1);
                return;
            }

            if (newRowIndex <= dgAppointments.Items.Count - 1)
            {
                dgAppointments.SelectedIndex = newRowIndex;
                currentRowIndex = newRowIndex;

                dgAppointments.UpdateLayout();
                dgAppointments.ScrollIntoView(dgAppointments.SelectedItem);
            }
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
           var currentRowIndex = dgAppointments.SelectedIndex;

           Appointment selected = dgAppointments.SelectedItem as Appointment;

            if (selected != null)
            {
                AppointmentEditWindow editWindow = new AppointmentEditWindow();
                editWindow.pos = pos;
                editWindow.selectedAppointment = selected;
                editWindow.Owner = this.Owner;

                editWindow.ShowDialog();

                // Set after the edit dialog closes, whatever the user did there.
                DialogResult = true;
            }

            // Runs on both paths, so pressing Select with no row selected simply closes the
            // window.
            Close();
        }

    }

  

}
