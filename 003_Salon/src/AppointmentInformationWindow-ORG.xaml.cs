/*
 * Shows one appointment's details full screen and drives its status through Waiting, Entry and
 * Done, then into payment. The caller sets pos, selectedAppointment and servicesName before
 * showing the window, and the Owner must be an AppointmentWindow. On load, the status string picks
 * a background colour and which buttons are visible. The status buttons share one handler, which
 * saves the new status and, for Done or Pay, gathers the customer's other unpaid appointments that
 * day so they can be combined into one sale. Delete and a completed change both ask the owner to
 * redraw its time grid before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// AppointmentInformationWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointmentInformationWindow_ORG : Window
    {
        /// <summary>
        /// Holds appointmentList, which the owner also draws from; delete removes from it and the
        /// Done/Pay path searches it.
        /// </summary>
        public Pos pos;
        
        public Appointment selectedAppointment;

        public String servicesName;
        /// <summary>
        /// Set to true only after a successful delete.
        /// </summary>
        public bool changedList;

        public List<AppointmentDetail> appointmentDetailList = new List<AppointmentDetail>();

        public AppointmentInformationWindow_ORG()
        {
            // Construction errors are shown in a message box instead of being thrown, so the
            // window can still open in a partial state.
            try
            {
                InitializeComponent();
                Util.FullScreen(this);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentInformationWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null selectedAppointment throws here, and the catch below reports it.
                txtBlkAptIDContent.Text = selectedAppointment.Appointment_id.ToString();
                txtBlkDateContent.Text = selectedAppointment.Appointment_startTime.ToShortDateString();
                txtBlkTimeContent.Text = selectedAppointment.Appointment_startTime.ToShortTimeString() + " - " + selectedAppointment.Appointment_endTime.ToShortTimeString();
                txtBlkStatusContent.Text = selectedAppointment.Appointment_status.ToString();
                txtBlkEmployeeContent.Text = selectedAppointment.Appointment_employee_name + " (" + selectedAppointment.Appointment_employee_id.ToString() + ")";
                txtBlkCustomerContent.Text = selectedAppointment.Appointment_customer_name + " (" + selectedAppointment.Appointment_customer_id.ToString() + ")";


                //to get Color string in BrushConverter - ex ) "#FF112255", "Red", "Blue"
                BrushConverter converter = new BrushConverter();

                // The match is on exact, case-sensitive strings; any other status keeps the
                // visibilities set in the XAML.
                switch (selectedAppointment.Appointment_status)
                {
                    case "Appointment":
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFrom("#FF1afe6a");
                        // The state buttons are offered only for an appointment dated today. For a
                        // later or earlier day the whole status box is hidden, and only Edit
                        // stays.
                        if (selectedAppointment.Appointment_startTime.Date == DateTime.Now.Date)
                        {
                            btnWaiting.Visibility = System.Windows.Visibility.Visible;
                            btnEntry.Visibility = System.Windows.Visibility.Visible;
                            btnDone.Visibility = System.Windows.Visibility.Visible;
                            btnPay.Visibility = System.Windows.Visibility.Hidden;
                            txtBlkComeInTime.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            grdBoxStatus.Visibility = System.Windows.Visibility.Hidden;
                        }
                        btnEdit.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "Waiting":
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFrom("#FFfd1dfd");
                        btnWaiting.Visibility = System.Windows.Visibility.Hidden;
                        btnEntry.Visibility = System.Windows.Visibility.Visible;
                        btnDone.Visibility = System.Windows.Visibility.Visible;
                        btnPay.Visibility = System.Windows.Visibility.Hidden;

                        txtBlkComeInTime.Visibility = System.Windows.Visibility.Visible;
                        // Shows the time stamped when Waiting was pressed.
                        txtBlkComeInTime.Text = selectedAppointment.Appointment_waiting_time.ToShortTimeString();

                        btnDelete.Visibility = System.Windows.Visibility.Visible;
                        btnEdit.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "Entry":
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFrom("#FF00fcff");
                        // From Entry only Waiting and Done are offered, and both Edit and Delete
                        // are hidden.
                        btnWaiting.Visibility = System.Windows.Visibility.Visible;
                        btnEntry.Visibility = System.Windows.Visibility.Hidden;
                        btnDone.Visibility = System.Windows.Visibility.Visible;
                        btnPay.Visibility = System.Windows.Visibility.Hidden;

                        txtBlkComeInTime.Visibility = System.Windows.Visibility.Hidden;
                        btnDelete.Visibility = System.Windows.Visibility.Hidden;
                        btnEdit.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case "Done":
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFrom("#FFff0000");
                        // From Done only the Pay button is offered.
                        btnWaiting.Visibility = System.Windows.Visibility.Hidden;
                        btnEntry.Visibility = System.Windows.Visibility.Hidden;
                        btnDone.Visibility = System.Windows.Visibility.Hidden;
                        btnPay.Visibility = System.Windows.Visibility.Visible;

                        txtBlkComeInTime.Visibility = System.Windows.Visibility.Hidden;
                        btnDelete.Visibility = System.Windows.Visibility.Hidden;
                        btnEdit.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case "Paid":
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFrom("YELLOW");
                        // A paid appointment has no status buttons at all.
                        grdBoxStatus.Visibility = System.Windows.Visibility.Hidden;
                        btnDelete.Visibility = System.Windows.Visibility.Hidden;

                        txtBlkComeInTime.Visibility = System.Windows.Visibility.Hidden;
                        btnEdit.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    default:
                        break;
                }

                txtBlkServiceContent.Text = servicesName;

                // Each button gets the same colour that its status shows as a background above.
                btnWaiting.Background = (Brush)converter.ConvertFrom("#FFfd1dfd");
                btnEntry.Background = (Brush)converter.ConvertFrom("#FF00fcff");
                btnDone.Background = (Brush)converter.ConvertFrom("#FFff0000");
                btnPay.Background = (Brush)converter.ConvertFrom("YELLOW");
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The appointment is removed from the shared list only if the database delete
                // returns true. On false the window stays open with no message.
                if (MyMessageBox.Show("Are you sure you want to delete this appointment?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (selectedAppointment.deleteAppointmentToDB())
                    {
                        // Owner is cast to AppointmentWindow just after this, so any other owner
                        // type throws, and the catch reports it.
                        pos.appointmentList.Remove(selectedAppointment);
                        changedList = true;
                        ((AppointmentWindow)Owner).RenderOnBodyOfTimeItem();
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void executeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var duppAptList = new List<Appointment>();
                var combinedAppList = new List<Appointment>();

                // The button's Name selects the action. btnPay matches no case, so it changes no
                // field but still passes through the status write below.
                string senderName = ((Button)sender).Name;

                
                switch (senderName)
                {
                    case "btnWaiting":
                        selectedAppointment.Appointment_waiting_time = DateTime.Now;
                        selectedAppointment.Appointment_status = "Waiting";
                        break;
                    
                    case "btnEntry":
                        selectedAppointment.Appointment_status = "Entry";
                        break;
                    case "btnDone":
                        selectedAppointment.Appointment_status = "Done";
                        break;
                }

                // The status is saved before the payment flow, so a Done status persists even if
                // the combine or sale dialog is cancelled afterwards.
                selectedAppointment.updateAppointmentStatusToDB();

                if (senderName == "btnDone" || senderName == "btnPay")
                {
                    // Collects every appointment on the same calendar date for the same customer
                    // that is not yet paid. The selected appointment counts too when it is in the
                    // list. For example, a 10:00 Done and a 14:00 Appointment for one customer
                    // give a count of 2.
                    foreach (Appointment appointment in pos.appointmentList)
                    {
                        if (selectedAppointment.Appointment_startTime.Date == appointment.Appointment_startTime.Date &&
                           selectedAppointment.Appointment_customer_id == appointment.Appointment_customer_id )
                        {
                            if (appointment.Appointment_status == "Appointment" ||
                                appointment.Appointment_status == "Entry" ||
                                appointment.Appointment_status == "Waiting" ||
                                appointment.Appointment_status == "Done")
                            {
                                duppAptList.Add(appointment);
                            }

                        }
                    }

                    // With fewer than 2 matches there is nothing to combine, so only the selected
                    // appointment goes to the sale.
                    if (duppAptList.Count >= 2)      // 2개이상 있을때만 
                    {

                        if (MyMessageBox.Show("This customer has other appointments listed. \n\nWould you like to combine the services and make one payment?",
                            MyMessageBox.STR_QUESTION,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            var showDupAppWindow = new PopupGetAppointmentWindow();
                            showDupAppWindow.pos = pos;

                            showDupAppWindow.inAppointmentList = duppAptList;
                            showDupAppWindow.selectedAppointment = selectedAppointment;
                            showDupAppWindow.ShowDialog();
                            // Cancelling the popup returns with the window still open and the
                            // owner not redrawn, although the status is already saved.
                            if (showDupAppWindow.DialogResult == true)
                            {
                                foreach (Appointment appointment in showDupAppWindow.outAppointmentList)
                                {
                                    combinedAppList.Add(appointment);
                                }
                             
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            // Declining to combine still opens the sale for the selected
                            // appointment alone.
                            combinedAppList.Add(selectedAppointment);
                        }
                    }
                    else
                    {
                        combinedAppList.Add(selectedAppointment);
                    }

                    SalesWindow salesWindow = new SalesWindow();
                    salesWindow.pos = pos;
                    salesWindow.selectedAppointmentList = combinedAppList;
                    
                    salesWindow.ShowDialog();
                    // A cancelled sale also returns without a redraw or close.
                    if (salesWindow.DialogResult != true)
                    {
                        return;
                    }
                }

              
                ((AppointmentWindow)Owner).RenderOnBodyOfTimeItem();

                // Reached after a status change without payment, or after a completed sale.
                Close();




            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : executeButton_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Asks for confirmation before anything changes; answering No leaves the window
                // open.
                if (MyMessageBox.Show("Would you like to update this appointment?",
                    MyMessageBox.STR_QUESTION,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }

                // Close does not end this method, so the edit window still opens after this window
                // is closed.
                this.Close();
                var aptEdit = new AppointmentEditWindow();
                aptEdit.pos = this.pos;
                aptEdit.selectedAppointment = selectedAppointment;
                // The edit window takes this window's owner, because this window is already
                // closed.
                aptEdit.Owner = this.Owner;
                aptEdit.ShowDialog();

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnEdit_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
