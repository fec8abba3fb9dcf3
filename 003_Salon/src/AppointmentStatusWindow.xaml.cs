/*
 * Counts today's waiting and in-progress ("Entry") service items in each of five categories and
 * shows the counts beside actions for one selected appointment. The caller must set pos, and for
 * delete or edit also selectedAppoitment and Owner, before showing the window, because
 * Window_Loaded reads pos.appointmentList and pos.serviceList. Delete removes the appointment from
 * the database first, then from the shared pos list, and asks the owning AppointmentWindow to
 * redraw. Edit closes this window and opens AppointmentEditWindow modally with the same pos,
 * appointment and owner.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Salon
{
    /// <summary>
    /// AppointmentStatusWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointmentStatusWindow : Window
    {
        /// <summary>
        /// Supplies the appointment and service lists; it is dereferenced on load, so it must be
        /// assigned before the window is shown.
        /// </summary>
        public Pos pos;
        public List<SalonDB.AppointmentDetail> appointmentDetailList = new List<SalonDB.AppointmentDetail>();
        public Appointment selectedAppoitment;
        public string servicesName;
        /// <summary>
        /// Becomes true only after a successful delete; nothing in this class resets it.
        /// </summary>
        public bool changedList;

        public AppointmentStatusWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // There is one counter per category for each tracked status, and each counts detail
            // lines rather than appointments, so an appointment with two manicure services adds 2
            // to the manicure count.
            int manicureWatingNos = 0;
            int pedicureWatingNos = 0;
            int facialWatingNos = 0;
            int massageWatingNos = 0;
            int waxWatingNos = 0;
            int manicureEntryNos = 0;
            int pedicureEntryNos = 0;
            int facialEntryNos = 0;
            int massageEntryNos = 0;
            int waxEntryNos = 0;

            lblWating.Background = (Brush)new BrushConverter().ConvertFrom("#FFfd1dfd");
            lblEntry.Background = (Brush)new BrushConverter().ConvertFrom("#FF00fcff");

            // Only appointments whose start date equals today's local date are counted.
            // Appointment, Paid, Done and any unlisted status add nothing.
            foreach (Appointment apt in pos.appointmentList)
            {
                if (apt.Appointment_startTime.Date == DateTime.Now.Date)
                {
                    switch (apt.Appointment_status)
                    {
                        case "Appointment":
                            break;
                        case "Paid":
                            break;
                        case "Done":
                            break;
                        case "Waiting":
                            foreach (AppointmentDetail aptDetail in apt.AppointmentDetailList)
                            {
                                // A detail line is counted only when its Appointment_id matches
                                // its parent appointment.
                                if (aptDetail.Appointment_id == apt.Appointment_id)
                                {
                                    string group = string.Empty;
                                    // The service's Item_type picks the category. An unknown
                                    // Service_id yields null through ?., and the IsNullOrEmpty
                                    // check then skips that line.
                                    group = pos.serviceList.Find(x => x.Service_Id == aptDetail.Service_id)?.Item_type;

                                    if (!string.IsNullOrEmpty(group))
                                    {
                                        // These are independent, case-sensitive substring checks,
                                        // so a type containing both "MANICURE" and "PEDICURE"
                                        // counts once in each, while "Manicure" counts in none.
                                        if (group.Contains("MANICURE"))
                                            manicureWatingNos += 1;
                                        if (group.Contains("PEDICURE"))
                                            pedicureWatingNos += 1;
                                        if (group.Contains("MASSAGE"))
                                            massageWatingNos += 1;
                                        if (group.Contains("FACIAL"))
                                            facialWatingNos += 1;
                                        if (group.Contains("WAX"))
                                            waxWatingNos += 1;
                                    }
                                }
                            }
                            break;
                        case "Entry":
                            // This mirrors the Waiting branch but feeds the Entry counters.
                            foreach (AppointmentDetail aptDetail in apt.AppointmentDetailList)
                            {
                                if (aptDetail.Appointment_id == apt.Appointment_id)
                                {
                                    string group = string.Empty;
                                    group = pos.serviceList.Find(x => x.Service_Id == aptDetail.Service_id)?.Item_type;

                                    if (!string.IsNullOrEmpty(group))
                                    {
                                        if (group.Contains("MANICURE"))
                                            manicureEntryNos += 1;
                                        if (group.Contains("PEDICURE"))
                                            pedicureEntryNos += 1;
                                        if (group.Contains("MASSAGE"))
                                            massageEntryNos += 1;
                                        if (group.Contains("FACIAL"))
                                            facialEntryNos += 1;
                                        if (group.Contains("WAX"))
                                            waxEntryNos += 1;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            // Each label shows its count as a plain integer, e.g. 3 becomes "3".
            this.lblWaitingManicure.Content = string.Format("{0}", manicureWatingNos);
            this.lblEntryManicure.Content = string.Format("{0}", manicureEntryNos);
            this.lblWaitingPedicure.Content = string.Format("{0}", pedicureWatingNos);
            this.lblEntryPedicure.Content = string.Format("{0}", pedicureEntryNos);
            this.lblWaitingMassage.Content = string.Format("{0}", massageWatingNos);
            this.lblEntryMassage.Content = string.Format("{0}", massageEntryNos);
            this.lblWaitingFacial.Content = string.Format("{0}", facialWatingNos);
            this.lblEntryFacial.Content = string.Format("{0}", facialEntryNos);
            this.lblWaitingWax.Content = string.Format("{0}", waxWatingNos);
            this.lblEntryWax.Content = string.Format("{0}", waxEntryNos);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Any answer other than Yes, including dismissing the box, leaves the appointment
            // untouched.
            if (SalonDB.MyMessageBox.Show("Are you sure you want to delete this appointment?", "Waring", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            // The shared list, the flag and the owner's view change only when the database delete
            // returns true; otherwise the window stays open. Owner must be an AppointmentWindow,
            // because the as-cast is dereferenced directly.
            if (this.selectedAppoitment.deleteAppointmentToDB())
            {
                this.pos.appointmentList.Remove(this.selectedAppoitment);
                this.changedList = true;
                (this.Owner as AppointmentWindow).RenderOnBodyOfTimeItem();
                this.Close();
            }
        }

        private void executeButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (SalonDB.MyMessageBox.Show("Would you like to update this appointment?", SalonDB.MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // This window closes first, so the edit dialog is parented to this window's Owner.
            // ShowDialog then blocks until editing ends.
            this.Close();
            //자기 자신인 Appointmentstatus는 닫고 edit로 넘어간다
            AppointmentEditWindow appointmentEditWindow = new AppointmentEditWindow();
            appointmentEditWindow.pos = this.pos;
            appointmentEditWindow.selectedAppointment = this.selectedAppoitment;
            appointmentEditWindow.Owner = this.Owner;
            appointmentEditWindow.ShowDialog();
        }
    }
}
