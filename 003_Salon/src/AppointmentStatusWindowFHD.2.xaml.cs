/*
 * Builds a status summary of today's appointments from the shared `pos.appointmentList` and offers
 * delete and edit actions for one selected appointment. On load, each appointment starting today
 * is counted once into a local or online tally based on its numeric `Status`, and once more into a
 * per-stage tally based on its `Appointment_status` text. The totals are written into five labels.
 * The caller must assign `pos` before the window loads, and `selectedAppoitment` before the delete
 * or edit buttons are used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for AppointmentStatusWindowFHD.xaml
    /// </summary>
    public partial class AppointmentStatusWindowFHD : Window
    {
        /// <summary>
        /// Shared point-of-sale state; both the load handler and the delete handler read its lists,
        /// so it must be set before the window is shown.
        /// </summary>
        public Pos pos;
        public Appointment selectedAppoitment;
        public string servicesName;
        /// <summary>
        /// Set to true only after a successful delete, so whoever opened the window can check it
        /// after the window closes.
        /// </summary>
        public bool changedList = false;
        public List<AppointmentDetail> appointmentDetailList = new List<AppointmentDetail>();

        public AppointmentStatusWindowFHD()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int manicureCount = 0;
            int pedicureCount = 0;
            int massageCount = 0;
            int facialCount = 0;
            int waxCount = 0;

            int manicureDoneCount = 0;
            int pedicureDoneCount = 0;
            int massageDoneCount = 0;
            int facialDoneCount = 0;
            int waxDoneCount = 0;

            // `lb1` feeds the local label and `lb1C` the online label, while `lb2C`, `lb3C` and
            // `lb4C` feed the Waiting, Entry and Paid labels.
            int lb1 = 0;
            int lb1C = 0;
            int lb2C = 0;
            int lb3C = 0;
            int lb4C = 0;

           var c = new System.Windows.Media.BrushConverter();
            foreach (Appointment ap in pos.appointmentList)
            {
                // Only the date parts are compared, so an appointment at any time of the current
                // local day is counted.
                if (ap.Appointment_startTime.Date != DateTime.Now.Date) continue;

                // Appointments whose status text matches none of these five cases are not counted
                // in any label.
                switch (ap.Appointment_status)
                {
                    case "Appointment":
                        // A `Status` of 1 or 2 counts as online and any other value counts as
                        // local. For example, a Waiting appointment with `Status` 2 adds one to
                        // `lb1C` and one to `lb2C`, whereas with `Status` 0 it adds one to `lb1`
                        // and one to `lb2C`.
                        if (ap.Status == 1)
                            lb1C++;
                        else
                        {
                            if (ap.Status == 2)
                                lb1C++;
                            else
                                lb1++;
                        }
                        break;
                    case "Waiting":
                        if (ap.Status == 1)
                            lb1C++;
                        else
                        {
                            if (ap.Status == 2)
                                lb1C++;
                            else
                                lb1++;
                        }

                        foreach (var aptDetail in ap.AppointmentDetailList)
                        {
                            // Detail rows that belong to a different appointment id are skipped.
                            if (aptDetail.Appointment_id != ap.Appointment_id) continue;

                            var itemType = String.Empty;
                            // `Find` returns null when no service has this id, and `?.` turns that
                            // into a null item type, which the next line skips.
                            itemType = pos.serviceList.Find(x => x.Service_Id == aptDetail.Service_id)?.Item_type;
                            if (string.IsNullOrEmpty(itemType)) continue;

                            // The matches are substring checks that do not exclude each other, so
                            // an item type containing two keywords raises both counters.
                            if (itemType.Contains("MANICURE")) manicureCount++;
                            if (itemType.Contains("PEDICURE")) pedicureCount++;
                            if (itemType.Contains("MASSAGE")) massageCount++;
                            if (itemType.Contains("FACIAL")) facialCount++;
                            if (itemType.Contains("WAX")) waxCount++;
                        }

                        lb2C++;
                        break;
                    case "Entry":
                        if (ap.Status == 1)
                            lb1C++;
                        else
                        {
                            if (ap.Status == 2)
                                lb1C++;
                            else
                                lb1++;
                        }


                        foreach (var aptDetail in ap.AppointmentDetailList)
                        {
                            if (aptDetail.Appointment_id != ap.Appointment_id) continue;

                            var itemType = String.Empty;
                            itemType = pos.serviceList.Find(x => x.Service_Id == aptDetail.Service_id)?.Item_type;
                            if (string.IsNullOrEmpty(itemType)) continue;

                            if (itemType.Contains("MANICURE")) manicureDoneCount++;
                            if (itemType.Contains("PEDICURE")) pedicureDoneCount++;
                            if (itemType.Contains("MASSAGE")) massageDoneCount++;
                            if (itemType.Contains("FACIAL")) facialDoneCount++;
                            if (itemType.Contains("WAX")) waxDoneCount++;
                        }

                        lb3C++;
                        break;
                    case "Paid":
                        if (ap.Status == 1)
                            lb1C++;
                        else
                        {
                            if (ap.Status == 2)
                                lb1C++;
                            else
                                lb1++;
                        }
                        lb4C++;
                        break;
                    // Done appointments add only to the local or online tally and have no stage
                    // label of their own.
                    case "Done":
                        if (ap.Status == 1)
                            lb1C++;
                        else
                        {
                            if (ap.Status == 2)
                                lb1C++;
                            else
                                lb1++;
                        }
                        break;
                }


            }
            
            lblLocalApptCount.Content = lb1.ToString();
            lblOnlineApptCount.Content = lb1C.ToString();
            lblWaitingCount.Content = lb2C.ToString();
            lblEntryCount.Content = lb3C.ToString();
            lblPaidCount.Content = lb4C.ToString();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (MyMessageBox.Show("Are you sure you want to delete this appointment?", "Waring", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

            // If the database delete reports failure, the in-memory list and the owner's view are
            // left unchanged.
            if (!selectedAppoitment.deleteAppointmentToDB()) return;

            // The appointment is removed from the shared list only after the database delete
            // succeeds, so the list does not drift from the stored data.
            pos.appointmentList.Remove(selectedAppoitment);
            changedList = true;

            (this.Owner as AppointmentWindow).RenderOnBodyOfTimeItem();

            Close();
        }

        private void executeButton_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MyMessageBox.Show("Would you like to update this appointment?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            // This window closes before the edit dialog opens, and the dialog takes over this
            // window's `Owner`, which keeps it attached to the same parent.
            Close();
            AppointmentEditWindow dlg = new AppointmentEditWindow();
            dlg.pos = this.pos;
            dlg.selectedAppointment = this.selectedAppoitment;
            dlg.Owner = this.Owner;
            dlg.ShowDialog();
        }
    }
}
