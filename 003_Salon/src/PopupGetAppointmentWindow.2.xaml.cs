/*
 * Shows a full-screen checklist of appointments and returns the ones the user ticks. Window_Loaded
 * builds one horizontal row per entry of inAppointmentList. Each row holds a checkbox inside a
 * Viewbox, the employee name, the time range and the service list, and each checkbox is named
 * "chkBox" plus the appointment id. The select-all handlers and btnOK_Click find those checkboxes
 * again by walking each row's children. btnOK_Click matches them back to appointments by name and
 * fills outAppointmentList.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon {
    /// <summary>
    /// PopupGetAppointmentWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetAppointmentWindow : Window {
        public Pos pos;
        /// <summary>
        /// Must be assigned before the window loads, because Window_Loaded enumerates it without a
        /// null check.
        /// </summary>
        public List<Appointment> inAppointmentList;                 // In Appointment list
        /// <summary>
        /// Filled only by btnOK_Click, in the order of inAppointmentList.
        /// </summary>
        public List<Appointment> outAppointmentList = new List<Appointment>();   // Out Appointment list
        /// <summary>
        /// The row whose appointment equals this one (compared with ==) starts pre-checked.
        /// </summary>
        public Appointment selectedAppointment;

        public PopupGetAppointmentWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            foreach (Appointment app in inAppointmentList) {
                // 직원 이름
                TextBlock emplyeeTextBlock = new TextBlock();
                emplyeeTextBlock.Width = 200.0;
                emplyeeTextBlock.VerticalAlignment = VerticalAlignment.Center;
                emplyeeTextBlock.TextWrapping = TextWrapping.Wrap;
                emplyeeTextBlock.Text = app.Appointment_employee_name;

                // 예약 시간
                Label timeLabel = new Label();
                timeLabel.Width = 220.0;
                timeLabel.Height = 50.0;
                timeLabel.VerticalContentAlignment = VerticalAlignment.Center;
                // hh is the 12-hour clock, so a 9:30 to 14:15 booking shows as "09:30 AM - 02:15
                // PM".
                timeLabel.Content = string.Format("{0:hh:mm tt} - {1:hh:mm tt}", app.Appointment_startTime, app.Appointment_endTime);

                // 서비스 목록
                TextBlock serviceTextBlock = new TextBlock();
                serviceTextBlock.Width = 280;
                serviceTextBlock.VerticalAlignment = VerticalAlignment.Center;
                serviceTextBlock.TextWrapping = TextWrapping.Wrap;
                // cnt puts a separator before every service but the first. Services "Cut" and
                // "Color" give "Cut, Color", and no details leave the text empty.
                int cnt = 0;
                foreach (var appDt in app.AppointmentDetailList) {
                    if (cnt > 0) {
                        serviceTextBlock.Text += ", ";
                    }
                    serviceTextBlock.Text += appDt.Service_description ;
                    ++cnt;
                }

                // checkbox
                CheckBox chkBox = new CheckBox();
                // The name is the only link from a checkbox back to its appointment. btnOK_Click
                // rebuilds the same string to find it.
                chkBox.Name = "chkBox" + app.Appointment_id;
                if (selectedAppointment == app) {
                    chkBox.IsChecked = true;
                }

                // The Viewbox scales the checkbox up to 35 by 35 so it can be tapped. The other
                // handlers identify the checkbox by finding this Viewbox in a row.
                Viewbox viewBox = new Viewbox {
                    Width = 35.0,
                    Height = 35.0,
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalAlignment = VerticalAlignment.Center,
                    Child = chkBox       
                };

                // Stack Panel
                StackPanel stackPanel = new StackPanel();
                stackPanel.Orientation = Orientation.Horizontal;
                stackPanel.Children.Add(viewBox);
                stackPanel.Children.Add(emplyeeTextBlock);
                stackPanel.Children.Add(timeLabel);
                stackPanel.Children.Add(serviceTextBlock);

                // List Box
                lstBoxAppointment.Items.Add(stackPanel);

            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            this.Close();
        }

        private void chkBoxAll_Checked(object sender, RoutedEventArgs e) {
            foreach (StackPanel stackPanel in lstBoxAppointment.Items) {
                foreach (var ctrl in stackPanel.Children) {
                    // Rows are recognised by the runtime type name "Viewbox". Only the Viewbox
                    // holds a CheckBox, and the text block and label are skipped.
                    if (ctrl.GetType().Name.ToString() == "Viewbox") {
                        var checkbox = ((ctrl as Viewbox).Child) as CheckBox;
                        checkbox.IsChecked = true;
                    }
                }
            }
            // Refresh redraws the list after the checkbox states change.
            lstBoxAppointment.Items.Refresh();
        }

        private void chkBoxAll_Unchecked(object sender, RoutedEventArgs e) {
            foreach (StackPanel stackPanel in lstBoxAppointment.Items) {
                foreach (var ctrl in stackPanel.Children) {
                    if (ctrl.GetType().Name.ToString() == "Viewbox") {
                        var checkbox = ((ctrl as Viewbox).Child) as CheckBox;
                        checkbox.IsChecked = false;
                    }
                }
            }
            lstBoxAppointment.Items.Refresh();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            // Iterating inAppointmentList on the outside keeps outAppointmentList in input order.
            // Each appointment scans every row for the checkbox with its name.
            foreach (Appointment app in inAppointmentList) {
                string chkBoxId = "chkBox" + app.Appointment_id;
                foreach (StackPanel stackPanel in lstBoxAppointment.Items) {
                    foreach (var ctrl in stackPanel.Children) {
                        if (ctrl.GetType().Name.ToString() == "Viewbox") {
                            var checkbox = ((ctrl as Viewbox).Child) as CheckBox;
                            if (chkBoxId == checkbox.Name) {
                                if (checkbox.IsChecked == true) {
                                    outAppointmentList.Add(app);
                                }
                            }
                        }
                    }
                }
            }
            DialogResult = true;
            this.Close();
        }
    }
}
