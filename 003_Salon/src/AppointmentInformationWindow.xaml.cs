/*
 * Shows one appointment in a full-screen dialog and moves it through its status workflow. The
 * caller sets pos, selectedAppointment and servicesName before showing the window. Window_Loaded
 * fills the text blocks, colours the status and chooses which buttons are visible from
 * Appointment_status. The status buttons save a new status to the DB. Done and Pay also collect
 * the customer's unpaid same-day appointments, may let the user combine them, and open
 * SalesWindow. Delete and Edit act on the same shared appointment object.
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
    public partial class AppointmentInformationWindow : Window
    {
        /// <summary>
        /// Shared application state. Its appointmentList is scanned for the customer's other
        /// appointments and shrunk on delete, so it must be set before Done, Pay or Delete is used.
        /// </summary>
        public Pos pos = null;
        /// <summary>
        /// Must be set before the window loads, because Window_Loaded reads it immediately. If it
        /// is null, the resulting exception is caught and shown in a message box, leaving the
        /// fields empty.
        /// </summary>
        public Appointment selectedAppointment = null;
        public List<AppointmentDetail> appointmentDetailList = new List<AppointmentDetail>();
        /// <summary>
        /// Shown as-is in the service text block; the caller builds this text.
        /// </summary>
        public string servicesName = "";
        /// <summary>
        /// Becomes true only after a successful delete, so the caller can tell that
        /// pos.appointmentList lost an entry.
        /// </summary>
        public bool changedList = false;

        public AppointmentInformationWindow()
        {
            try
            {
                // A failure here is reported in a message box instead of being thrown, so the
                // window object is still created.
                InitializeComponent();
                Util.FullScreen(this); // Window의 사이즈를 화면 최대로 하기.
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, (MyMessageBox.STR_ERROR + " : AppointmentInformationWindow"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // 예약 번호
                txtBlkAptIDContent.Text = selectedAppointment.Appointment_id.ToString();

                // 예약 날짜
                txtBlkDateContent.Text = selectedAppointment.Appointment_startTime.ToShortDateString();

                // 예약 시간
                txtBlkTimeContent.Text = selectedAppointment.Appointment_startTime.ToShortTimeString() + " - " + selectedAppointment.Appointment_endTime.ToShortTimeString();

                // 예약 진행 상태
                txtBlkStatusContent.Text = selectedAppointment.Appointment_status.ToString();

                // 선택한 직원 이름
                txtBlkEmployeeContent.Text = selectedAppointment.Appointment_employee_name + " (" + selectedAppointment.Appointment_employee_id.ToString() + ")";

                // 선택한 고객 이름
                txtBlkCustomerContent.Text = selectedAppointment.Appointment_customer_name + " (" + selectedAppointment.Appointment_customer_id.ToString() + ")";

                // 예약 진행 상태 컬러 표시
                BrushConverter converter = new BrushConverter();
                // Picks colours and button visibility per status; a status matching none of the
                // five cases keeps the XAML defaults. For example, a booked appointment dated
                // today shows Waiting, Entry and Done and hides Pay. The same appointment dated
                // tomorrow hides the whole status box but keeps Edit.
                switch (selectedAppointment.Appointment_status)
                {
                    case Appointment.APT_STATUS_APT:
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFromString("#FF1afe6a");
                        // Only appointments dated today can be checked in, so only they get the
                        // status buttons.
                        if (selectedAppointment.Appointment_startTime.Date == DateTime.Now.Date)
                        {
                            //Show 대기BTN if 오늘 예약은
                            btnWaiting.Visibility = Visibility.Visible;
                            btnEntry.Visibility = Visibility.Visible;
                            btnDone.Visibility = Visibility.Visible;
                            btnPay.Visibility = Visibility.Collapsed;
                            txtBlkComeInTime.Visibility = Visibility.Collapsed;
                            //upper status 버튼 선택하면, AppointmentInformationWindow 창 닫히고
                            //DB에 해당 Appointment Status칼럼 값 변경(Update) --> then event refreshes Appointment page.
                        }
                        else
                        {
                            // Appointments on other days cannot change status from here, so the
                            // whole button group is hidden.
                            grdBoxStatus.Visibility = Visibility.Collapsed;
                        }

                        //show 수정버튼
                        btnEdit.Visibility = Visibility.Visible;
                        break;

                    //대기
                    case Appointment.APT_STATUS_WAIT:
                        // Waiting: the customer has arrived, so the arrival time is shown and
                        // Delete and Edit stay available.
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFromString("#FFfd1dfd");
                        //대기버튼은 hide. 다른 버튼들 보여주기.
                        btnWaiting.Visibility = Visibility.Collapsed;
                        btnEntry.Visibility = Visibility.Visible;
                        btnDone.Visibility = Visibility.Visible;
                        btnPay.Visibility = Visibility.Collapsed;
                        txtBlkComeInTime.Visibility = Visibility.Visible;
                        // This value was stored when btnWaiting was clicked in
                        // executeButton_Click.
                        txtBlkComeInTime.Text = selectedAppointment.Appointment_waiting_time.ToShortTimeString();
                        btnDelete.Visibility = Visibility.Visible;
                        btnEdit.Visibility = Visibility.Visible;
                        break;

                    //입장(손님이 샵 안으로 들어와 작업 준비(앞치마, 재료 등등) 위해 직원 옆 고객 대기)
                    case Appointment.APT_STATUS_ENTRY:
                        // Entry: the customer is with the employee, so Delete and Edit are hidden
                        // and only Waiting or Done can follow.
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFromString("#FF00fcff");// CYAN:"#FF00fcff"
                        //입장버튼은 hide. 다른 버튼들 보여주기.
                        btnWaiting.Visibility = Visibility.Visible;
                        btnEntry.Visibility = Visibility.Collapsed;
                        btnDone.Visibility = Visibility.Visible;
                        btnPay.Visibility = Visibility.Collapsed;
                        txtBlkComeInTime.Visibility = Visibility.Collapsed;
                        btnDelete.Visibility = Visibility.Collapsed;
                        btnEdit.Visibility = Visibility.Collapsed;
                        break;

                    //일 완료
                    case Appointment.APT_STATUS_DONE:
                        // Done: the work is finished, so Pay is the only status action left.
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFromString("#FFff0000");//RED
                        //진행완료 버튼은 hide. 다른 버튼들 보여주기.
                        btnWaiting.Visibility = Visibility.Collapsed;
                        btnEntry.Visibility = Visibility.Collapsed;
                        btnDone.Visibility = Visibility.Collapsed;
                        btnPay.Visibility = Visibility.Visible;
                        txtBlkComeInTime.Visibility = Visibility.Collapsed;
                        btnDelete.Visibility = Visibility.Collapsed;
                        btnEdit.Visibility = Visibility.Collapsed;
                        break;

                    //결제 완료
                    case Appointment.APT_STATUS_PAID:
                        // Paid: the status box, Delete and Edit are all hidden, which leaves the
                        // appointment read-only.
                        txtBlkStatusContent.Background = (Brush)converter.ConvertFromString("YELLOW");
                        grdBoxStatus.Visibility = Visibility.Collapsed;
                        btnDelete.Visibility = Visibility.Collapsed;
                        txtBlkComeInTime.Visibility = Visibility.Collapsed;
                        btnEdit.Visibility = Visibility.Collapsed;
                        break;
                }

                // 선택한 서비스들 이름
                txtBlkServiceContent.Text = servicesName;

                //대기 #FFfd1dfd //btnWaiting
                //입장 #FF00fcff //btnEntry :CYAN
                //진행 완료 #FFff0000 //btnDone :RED
                //결제 YELLOW color //btnPay
                btnWaiting.Background = (Brush)converter.ConvertFromString("#FFfd1dfd");
                // Each button uses the colour of the status it sets, matching the status colours
                // chosen above.
                btnEntry.Background = (Brush)converter.ConvertFromString("#FF00fcff");
                btnDone.Background = (Brush)converter.ConvertFromString("#FFff0000");
                btnPay.Background = (Brush)converter.ConvertFromString("YELLOW");
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, (MyMessageBox.STR_ERROR + " : Window_Loaded"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //상태 버튼 클릭
        private void executeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // foundAppointmentList holds the customer's unpaid same-day appointments;
                // outAppointmentList is what is finally handed to SalesWindow.
                List<Appointment> foundAppointmentList = new List<Appointment>();
                List<Appointment> outAppointmentList = new List<Appointment>();

                // Dispatches on the button's Name. A sender named btnPay matches no case, so the
                // status is left unchanged but is still written below.
                switch (((Button)sender).Name)
                {
                    case "btnWaiting":
                        selectedAppointment.Appointment_waiting_time = DateTime.Now; //대기 시간을 현재 시각으로 저장
                        selectedAppointment.Appointment_status = "Waiting";
                        break;
                    case "btnEntry": //입장시 대기 시간을 따로 저장하지 않음. 입장-> 진행 완료 후에 보여줄 항목이 없음.
                        selectedAppointment.Appointment_status = "Entry";
                        break;
                    case "btnDone":
                        selectedAppointment.Appointment_status = "Done";
                        break;
                }

                // The status is saved before any payment step. If the sales dialog is later
                // cancelled, a status such as Done stays saved while this window stays open.
                selectedAppointment.updateAppointmentStatusToDB();

                //예약 리스트에서 지금 서비스 받는 고객의 또다른 예약이 있는지 확인
                if (((Button)sender).Name == "btnDone" || ((Button)sender).Name == "btnPay")
                {
                    // Matches the same calendar day and customer with any status other than paid.
                    foreach (Appointment appointment in pos.appointmentList)
                    {
                        // if the date of the appointment is the same as the date of selected appointment and the status is not 'Paid'
                        if (selectedAppointment.Appointment_startTime.Date == appointment.Appointment_startTime.Date
                            && selectedAppointment.Appointment_customer_id == appointment.Appointment_customer_id
                            && (appointment.Appointment_status == Appointment.APT_STATUS_APT || appointment.Appointment_status == Appointment.APT_STATUS_ENTRY
                            || appointment.Appointment_status == Appointment.APT_STATUS_WAIT || appointment.Appointment_status == Appointment.APT_STATUS_DONE))
                        {
                            foundAppointmentList.Add(appointment);
                        }
                    }

                    // When the selected appointment is in pos.appointmentList, it matches itself,
                    // so two or more matches means at least one other. Example: the same customer
                    // has a 10:00 Done and a 14:00 booking that day, giving a count of 2 and a
                    // prompt to combine.
                    if (foundAppointmentList.Count >= 2)
                    {
                        
                        if (MyMessageBox.Show(("This customer has other appointments listed. \n\nWould you like to combine the services and make one payment?"), MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            //가져 온 모든 예약에 대한 목록이 있는 팝업 창 호출
                            PopupGetAppointmentWindow appointmentPopup = new PopupGetAppointmentWindow();
                            // The popup gets the candidates plus the current appointment and
                            // returns the user's choice in outAppointmentList.
                            appointmentPopup.pos = pos;
                            appointmentPopup.inAppointmentList = foundAppointmentList;
                            appointmentPopup.selectedAppointment = selectedAppointment;
                            appointmentPopup.ShowDialog();
                            // If the popup is cancelled, the method returns without opening
                            // SalesWindow or closing this window.
                            if (appointmentPopup.DialogResult == true)
                            {
                                foreach (Appointment appointment in appointmentPopup.outAppointmentList)
                                {
                                    outAppointmentList.Add(appointment);
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            // The user declined to combine, so only the current appointment is
                            // charged.
                            outAppointmentList.Add(selectedAppointment);
                        }
                    }
                    else
                    {
                        outAppointmentList.Add(selectedAppointment);
                    }

                    // SalesWindow is opened modally with the list of appointments to charge; one
                    // or several are paid in a single sale.
                    SalesWindow salesWin = new SalesWindow();
                    salesWin.pos = pos;
                    salesWin.selectedAppointmentList = outAppointmentList;
                    salesWin.ShowDialog();
                    // If the sale is not completed, the window is not refreshed or closed, so the
                    // user can try again.
                    if (salesWin.DialogResult != true)
                    {
                        return;
                    }
                }

                (Owner as AppointmentWindow)?.RenderOnBodyOfTimeItem();

                // An AppointmentWindow owner is redrawn here; AppointWindowFHD reloads its board
                // itself once this window has closed.
                this.Close();
            }
            catch (Exception ex)
            {
                // Any failure in the DB update or the dialogs is reported here, and the window
                // stays open.
                MyMessageBox.Show(ex.Message, (MyMessageBox.STR_ERROR + " : executeButton_Click"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving anything; status changes are written only by the button
            // handlers.
            this.Close();
        }
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is deleted unless the user confirms.
                if (MyMessageBox.Show("Are you sure you want to delete this appointment?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The in-memory list is updated only when the DB delete reports success; on
                    // false, nothing changes and no message is shown.
                    if (selectedAppointment.deleteAppointmentToDB())
                    {
                        // Removes the same object from the shared list so other windows reading
                        // pos.appointmentList stop showing it.
                        pos.appointmentList.Remove(selectedAppointment);
                        changedList = true;
                        (Owner as AppointmentWindow)?.RenderOnBodyOfTimeItem();
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(MyMessageBox.Show("Would you like to update this appointment?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // This window closes first so it is not left open behind the editor.
                    this.Close();
                    AppointmentEditWindow appointmentEditWin = new AppointmentEditWindow();
                    appointmentEditWin.pos = pos;
                    appointmentEditWin.selectedAppointment = selectedAppointment;
                    // The editor is given this window's owner, so it opens over the same parent
                    // window.
                    appointmentEditWin.Owner = Owner;

                    // Modal, so this handler returns only after editing ends.
                    appointmentEditWin.ShowDialog();

                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnEdit_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
