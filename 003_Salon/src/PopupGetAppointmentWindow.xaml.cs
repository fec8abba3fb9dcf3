/*
 * Shows the appointments passed in as a list of tickable rows and hands back the ones the staff
 * ticked. The caller sets inAppointmentList, and optionally selectedAppointment, before showing
 * the window. Window_Loaded builds one horizontal row per appointment, with a checkbox whose name
 * carries the appointment id. The select-all box ticks or clears every row. On OK, checkbox names
 * are matched back to appointments to fill outAppointmentList, and DialogResult tells the caller
 * whether to read it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Salon;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// PopupGetAppointmentWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetAppointmentWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// Must be set before the window loads, because Window_Loaded and btnOK_Click both iterate
        /// it and a null list would throw.
        /// </summary>
        public List<Appointment> inAppointmentList;
        /// <summary>
        /// Starts empty and is only appended to in btnOK_Click, so it stays empty after Close or
        /// when nothing is ticked.
        /// </summary>
        public List<Appointment> outAppointmentList = new List<Appointment>();
        /// <summary>
        /// Compared by reference in Window_Loaded, so a row is pre-ticked only when this is the
        /// same instance held in inAppointmentList.
        /// </summary>
        public Appointment selectedAppointment;

        public PopupGetAppointmentWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (var appointment in inAppointmentList)
            {
                TextBlock tbName = new TextBlock();
                tbName.Width = 200;
                tbName.VerticalAlignment = VerticalAlignment.Center;
                tbName.TextWrapping = TextWrapping.Wrap;
                tbName.Text = appointment.Appointment_employee_name;

                Label lblTime = new Label();
                lblTime.Width = 220;
                lblTime.Height = 50;
                lblTime.VerticalContentAlignment = VerticalAlignment.Center;
                // hh is the 12-hour clock and tt the AM/PM marker, so 13:30 to 14:00 shows as
                // "01:30 PM - 02:00 PM".
                lblTime.Content = string.Format("{0:hh:mm tt} - {1:hh:mm tt}", appointment.Appointment_startTime, appointment.Appointment_endTime);

                TextBlock tbService = new TextBlock();
                tbService.Width = 280;
                tbService.VerticalAlignment = VerticalAlignment.Center;
                tbService.TextWrapping = TextWrapping.Wrap;

                // numDet puts a comma before every service but the first, so services A, B and C
                // read "A, B, C"; an appointment with no details leaves the text empty.
                int numDet = 0;
                foreach (var appointmentDetail in appointment.AppointmentDetailList)
                {
                    if (numDet > 0) tbService.Text += ", ";
                    tbService.Text += appointmentDetail.Service_description;
                    numDet++;
                }

                CheckBox chkBox = new CheckBox();
                // btnOK_Click finds a ticked box's appointment through this name, so the id
                // embedded here is the only link between a row and its appointment.
                chkBox.Name = "chkBox" + appointment.Appointment_id;
                if (selectedAppointment == appointment) chkBox.IsChecked = true;
                // The Viewbox scales the checkbox up to 35x35; the select-all and OK handlers find
                // the checkbox by looking for a Viewbox and casting its Child.
                Viewbox vbox = new Viewbox();
                vbox.Width = 35;
                vbox.Height = 35;
                vbox.Margin = new Thickness(0, 0, 10, 0);
                vbox.VerticalAlignment = VerticalAlignment.Center;
                vbox.Child = chkBox;

                StackPanel sp = new StackPanel();
                sp.Orientation = Orientation.Horizontal;
                sp.Children.Add(vbox);
                sp.Children.Add(tbName);
                sp.Children.Add(lblTime);
                sp.Children.Add(tbService);

                lstBoxAppointment.Items.Add(sp);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void chkBoxAll_Checked(object sender, RoutedEventArgs e)
        {
            // Every item is a StackPanel built in Window_Loaded; only the child whose type name is
            // Viewbox is treated as holding the checkbox.
            foreach (StackPanel sp in lstBoxAppointment.Items)
            {
                foreach (var ch in sp.Children)
                {
                    if (ch.GetType().Name.ToString() == "Viewbox")
                    {
                        var vb = (Viewbox)ch;
                        var chk = (CheckBox)vb.Child;
                        chk.IsChecked = true;
                    }
                }
            }
            lstBoxAppointment.Items.Refresh();
        }

        /// <summary>
        /// Clears every row, including rows ticked one by one before select-all was used.
        /// </summary>
        private void chkBoxAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (StackPanel sp in lstBoxAppointment.Items)
            {
                foreach (var ch in sp.Children)
                {
                    if (ch.GetType().Name.ToString() == "Viewbox")
                    {
                        var vb = (Viewbox)ch;
                        var chk = (CheckBox)vb.Child;
                        chk.IsChecked = false;
                    }
                }
            }
            lstBoxAppointment.Items.Refresh();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Looping over inAppointmentList first keeps outAppointmentList in input order,
            // whatever order the rows are in; every row is scanned for each appointment.
            foreach (var appointment in inAppointmentList)
            {
                string strName = "chkBox" + appointment.Appointment_id;
                foreach (StackPanel sp in lstBoxAppointment.Items)
                {
                    foreach (var ch in sp.Children)
                    {
                        if (ch.GetType().Name.ToString() == "Viewbox")
                        {
                            var vb = (Viewbox)ch;
                            var chk = (CheckBox)vb.Child;
                            // IsChecked is a nullable bool, so comparing with true leaves out both
                            // unchecked and indeterminate boxes.
                            if (strName == chk.Name && chk.IsChecked == true)
                            {
                                outAppointmentList.Add(appointment);
                            }
                        }
                    }
                }
            }
            // A true result with an empty outAppointmentList means OK was pressed with nothing
            // ticked, which the caller can tell apart from Close.
            this.DialogResult = true;
            this.Close();
        }
    }
}
