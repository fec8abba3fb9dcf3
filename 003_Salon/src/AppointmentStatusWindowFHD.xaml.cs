/*
 * Summarises today's appointments from a shared Pos object and lets the user delete or edit one
 * selected appointment. The caller must set pos before the window loads, because Window_Loaded
 * reads pos.appointmentList straight away. The delete and edit buttons also need
 * selectedAppoitment to be set. Loading tallies today's appointments by status and by origin, then
 * writes five totals into labels. Delete removes the appointment from the database and the shared
 * list, then has the owning AppointmentWindow redraw. Edit closes this window and opens an editor
 * that shares the same pos, appointment and owner.
 */
using Salon;
using SalonDB;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Salon
{
    /// <summary>
    /// Interaction logic for AppointmentStatusWindowFHD.xaml
    /// </summary>
    public partial class AppointmentStatusWindowFHD : Window
    {
        /// <summary>
        /// Shared state owned by the caller; the appointment and service lists read and changed
        /// here belong to it.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Target of the delete and edit buttons; it must be an element of pos.appointmentList for
        /// the Remove call to take it out of the list.
        /// </summary>
        public Appointment selectedAppoitment;
        public List<AppointmentDetail> appointmentDetailList = new List<AppointmentDetail>();
        public string servicesName;
        /// <summary>
        /// Becomes true only after a successful delete, so the caller can tell the shared list was
        /// changed.
        /// </summary>
        public bool changedList = false;
        public AppointmentStatusWindowFHD()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)

        {
            // The plain *Count tallies collect services of Waiting appointments, and the
            // *ServiceCount tallies collect services of Entry appointments.
            int manicureCount = 0;
            int pedicureCount = 0;
            int facialCount = 0;
            int waxCount = 0;
            int manicureServiceCount = 0;
            int pedicureServiceCount = 0;
            int facialServiceCount = 0;
            int waxServiceCount = 0;
            int massageCount = 0;
            int massageServiceCount = 0;
            // In every counted status, Status 1 or 2 counts as online and any other value counts
            // as local.
            int onlineCountAppoitment = 0;
            int localCountAppoitment = 0;
            int waitingCount = 0;
            int entryCount = 0;
            int paidCount = 0;

            var bc = new BrushConverter();
            foreach (Appointment appointment in pos.appointmentList)
            {
                // Only the date parts are compared, using local time, so 23:30 today is counted
                // but 00:10 tomorrow is not.
                if(appointment.Appointment_startTime.Date == DateTime.Now.Date)
                {
                    // Status strings must match exactly, case included; any other status hits
                    // default and is counted nowhere, not even as online or local.
                    switch (appointment.Appointment_status)
                    {
                        case "Appointment":
                            if (appointment.Status == 1)
                                onlineCountAppoitment++;
                            else if (appointment.Status == 2)
                                onlineCountAppoitment++;
                            else
                                localCountAppoitment++;
                            break;
                        case "Waiting":
                            if (appointment.Status == 1)
                                onlineCountAppoitment++;
                            else if (appointment.Status == 2)
                                onlineCountAppoitment++;
                            else
                                localCountAppoitment++;
                            foreach (AppointmentDetail aptDetail in appointment.AppointmentDetailList)
                            {
                                // Only detail rows whose appointment id matches the owning
                                // appointment are tallied.
                                if (aptDetail.Appointment_id == appointment.Appointment_id)
                                {
                                    string item_type = String.Empty;
                                    // If no service has this id, Find returns null and ?. yields
                                    // null, so the IsNullOrEmpty check skips the row.
                                    item_type = pos.serviceList.Find(x => x.Service_Id == aptDetail.Service_id)?.Item_type;
                                    if (!String.IsNullOrEmpty(item_type))
                                    {
                                        // The checks are independent substring tests, so an item
                                        // type such as "MANICURE PEDICURE" raises both the
                                        // manicure and pedicure tallies.
                                        if (item_type.Contains("MANICURE"))
                                            manicureCount++;
                                        if (item_type.Contains("PEDICURE"))
                                            pedicureCount++;
                                        if (item_type.Contains("MASSAGE"))
                                            massageCount++;
                                        if (item_type.Contains("FACIAL"))
                                            facialCount++;
                                        if (item_type.Contains("WAX"))
                                            waxCount++;
                                    }
                                }
                            }

                            // Counts appointments, not services: a waiting appointment with three
                            // services adds one here and three to the type tallies.
                            waitingCount++;
                            break;
                        case "Entry":
                            if (appointment.Status == 1)
                                onlineCountAppoitment++;
                            else if (appointment.Status == 2)
                                onlineCountAppoitment++;
                            else
                                localCountAppoitment++;
                            foreach (AppointmentDetail aptDetail in appointment.AppointmentDetailList)
                            {
                                if (aptDetail.Appointment_id == appointment.Appointment_id)
                                {
                                    string item_type = String.Empty;
                                    item_type = pos.serviceList.Find(x => x.Service_Id == aptDetail.Service_id)?.Item_type;
                                    if (!String.IsNullOrEmpty(item_type))
                                    {
                                        if (item_type.Contains("MANICURE"))
                                            manicureServiceCount++;
                                        if (item_type.Contains("PEDICURE"))
                                            pedicureServiceCount++;
                                        if (item_type.Contains("MASSAGE"))
                                            massageServiceCount++;
                                        if (item_type.Contains("FACIAL"))
                                            facialServiceCount++;
                                        if (item_type.Contains("WAX"))
                                            waxServiceCount++;
                                    }
                                }
                            }

                            entryCount++;
                            break;
                        case "Paid":
                            if (appointment.Status == 1)
                                onlineCountAppoitment++;
                            else if (appointment.Status == 2)
                                onlineCountAppoitment++;
                            else
                                localCountAppoitment++;
                            paidCount++;
                            break;
                        // Done appointments count only toward the online and local totals and have
                        // no total of their own.
                        case "Done":
                            if (appointment.Status == 1)
                                onlineCountAppoitment++;
                            else if (appointment.Status == 2)
                                onlineCountAppoitment++;
                            else
                                localCountAppoitment++;
                            break;
                        default:
                            break;
                    }

                }
            }


            // Local plus online equals the number of today's appointments whose status is one of
            // the five handled cases.
            lblLocalApptCount.Content = localCountAppoitment.ToString();
            lblOnlineApptCount.Content = onlineCountAppoitment.ToString();
            lblWaitingCount.Content = waitingCount.ToString();
            lblEntryCount.Content = entryCount.ToString();
            lblPaidCount.Content = paidCount.ToString();
          

        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Any answer other than Yes, including closing the box, cancels the delete.
            if (MyMessageBox.Show("Are you sure you want to delete this appointment?", "Waring", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            // The shared list and the owner's view change only when the database delete reports
            // success; otherwise the window stays open and nothing changes.
            if (selectedAppoitment.deleteAppointmentToDB())
            {
                pos.appointmentList.Remove(selectedAppoitment);
                changedList = true;
                (Owner as AppointmentWindow).RenderOnBodyOfTimeItem();
                Close();
            }

        }
        private void executeButton_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MyMessageBox.Show("Would you like to update this appointment?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            // This window closes before the editor opens, so the edit path never sets changedList.
            // The editor inherits this window's owner, and ShowDialog blocks until the editor
            // closes.
            this.Close();
            AppointmentEditWindow appointmentEditWindow = new AppointmentEditWindow();
            appointmentEditWindow.pos = pos;
            appointmentEditWindow.selectedAppointment = selectedAppoitment;
            appointmentEditWindow.Owner = this.Owner;
            appointmentEditWindow.ShowDialog();
        }
    }
}
