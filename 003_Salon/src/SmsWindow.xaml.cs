/*
 * Sends a subject and message to the comma-separated recipients in the To box.
 * Global.UsePremiumSMS picks the route: with "1" each recipient gets its own Twilio message to a
 * +1 number, and otherwise a single email is sent over the configured SMTP server to
 * "mobile@carrierurl" addresses. The To picker builds its list in the form the current flag
 * expects, so the flag must be the same when recipients are picked and when the message is sent. A
 * keyboard popup opens under the main grid, and the grid's bottom margin is changed while it is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;

using Microsoft.Win32;
using SalonDB;
using System.Net.Mail;
using System.Net.Mime;
using System.Net;
using System.IO;
using Twilio;
using Twilio.Clients;
using Twilio.Http;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace Salon {
    public partial class SmsWindow : Window {
        private Pos pos;

        public SmsWindow(Pos pos) {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
        }


        /// <summary>
        /// Sets TLS 1.2 as the process-wide protocol for outgoing HTTPS, then initializes the
        /// Twilio client with the account credentials held in Global.
        /// </summary>
        private void premiumSMS() {
            try {
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                TwilioClient.Init(SalonDB.Global.SMS_SID, SalonDB.Global.SMS_AuthToken);

                // Entries are split on commas, trimmed and get "+1" prepended, so each must be
                // bare national digits, e.g. "5551234567, 5559876543" sends two messages, to
                // +15551234567 and +15559876543.
                string[] tolist = TxtBoxTo.Text.ToString().Split(new char[] { ',' });

                for (int i = 0; i < tolist.Length; i++) {
                    // Every recipient gets the same body: the subject, the message and the
                    // business name on separate lines.
                    string message = TxtBoxSubject.Text + "\n" + TextMsg.Text + "\n" + SalonDB.Global.BusinessName;
                    var twilioNumber = new Twilio.Types.PhoneNumber("+1" + SalonDB.Global.SMS_SenderPhoneNo);

                    var msg = MessageResource.Create(
                        to: new Twilio.Types.PhoneNumber("+1" + tolist[i].Trim()),
                        from: twilioNumber,
                        body: message);
                }
            } catch (Exception ex) {
                // The first failure ends the loop, and recipients before it have already been sent
                // their messages.
                MessageBox.Show(ex.ToString());
                throw;
            }
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e) {
            try {
                // On the premium route the field checks below do not run and the fields are not
                // cleared.
                if (SalonDB.Global.UsePremiumSMS == "1") {
                    premiumSMS();
                    MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
                    return;
                }

                string smtpId = SalonDB.PosSystemConfig.SmtpId;
                string smtpPwd = SalonDB.PosSystemConfig.SmtpPwd;
                string smtp = SalonDB.PosSystemConfig.Smtp;
                // A non-numeric port throws, and the exception is caught and reported below; only
                // the exact string "Yes" turns SSL on.
                int smtpPort = Convert.ToInt32(SalonDB.PosSystemConfig.SmtpPort);
                bool smtpSSL = SalonDB.PosSystemConfig.SmtpSsl == "Yes" ? true : false;

                string to = TxtBoxTo.Text;
                // The SMTP login id is also used as the sender address.
                string from = SalonDB.PosSystemConfig.SmtpId;
                string subject = TxtBoxSubject.Text;
                string msg = TextMsg.Text;

                // SMTP settings are checked before the To and message fields are.
                if (string.IsNullOrEmpty(smtpId) || string.IsNullOrEmpty(smtpPwd) || string.IsNullOrEmpty(smtp)) {
                    MyMessageBox.Show("Setup SMTP.", MyMessageBox.STR_INFORMATION + " : BtnSend_Click", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                if (string.IsNullOrEmpty(to)) {
                    MyMessageBox.Show("Enter mobile phone number.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (string.IsNullOrEmpty(msg)) {
                    MyMessageBox.Show("Enter message.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                Email objEmail = new Email(smtpId, smtpPwd, smtp, to, from, subject, msg, smtpPort, smtpSSL);
                // On a false result the method returns without clearing the fields, so the same
                // message can be sent again.
                if (objEmail.SendEmail() == false) return;

                MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
                Clear();
            } catch (Exception error) {
                MyMessageBox.Show(error.Message, "Error : BtnSend_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Clear() {
            TxtBoxTo.Text = string.Empty;
            TxtBoxSubject.Text = string.Empty;
            TextMsg.Text = string.Empty;
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e) {
            var name = ((TextBox)sender).Name;
            string selectedText = ((TextBox)sender).Text;

            PopupKeyboardWindow popupKeyboard = new PopupKeyboardWindow();
            popupKeyboard.inputText = selectedText;
            popupKeyboard.ShowDialog();
            ((TextBox)sender).Text = popupKeyboard.inputText;

            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private enum BoxStatus { Editor, Browser, Code };

        /// <summary>
        /// Closes the keyboard popup and resets the margin before the picker opens. With the flag
        /// "0" a customer is included only if both mobile and carrier url are set, giving
        /// "mobile@url"; with "1" only the mobile is used; any other value leaves To empty.
        /// </summary>
        private void BtnSelect_Click(object sender, RoutedEventArgs e) {
            try {
                CloseKeyBoard();

                CustomerListEmailWindow customerListWindow = new CustomerListEmailWindow(pos);
                customerListWindow.ShowDialog();

                if (customerListWindow.DialogResult != true) return;

                List<Customer> selectedCustomers = customerListWindow.SelectedCustomers;

                string customerMobiles = string.Empty;
                for (int i = 0; i < selectedCustomers.Count; i++) {
                    if (SalonDB.Global.UsePremiumSMS == "0") {
                        if (!string.IsNullOrEmpty(selectedCustomers[i].Customer_mobile) && !string.IsNullOrEmpty(selectedCustomers[i].MobileCarrierUrl)) {
                            if (customerMobiles.Length > 0) {
                                customerMobiles += ",";
                            }

                            customerMobiles += selectedCustomers[i].Customer_mobile + "@" + selectedCustomers[i].MobileCarrierUrl;
                        }
                    } else if (SalonDB.Global.UsePremiumSMS == "1" && !string.IsNullOrEmpty(selectedCustomers[i].Customer_mobile)) {
                        if (customerMobiles.Length > 0) {
                            customerMobiles += ",";
                        }

                        customerMobiles += selectedCustomers[i].Customer_mobile;
                    }
                }
                TxtBoxTo.Text = customerMobiles;
            } catch (Exception error) {
                MyMessageBox.Show(error.Message, "Error : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e) {
            try {
                OpenKeyBoard();
            } catch (Exception error) {
                MyMessageBox.Show(error.Message, "Error : BtnKeyboard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e) {
            CloseKeyBoard();
        }

        /// <summary>
        /// The bottom margin becomes the popup height minus PopTarget's measured height, e.g. with
        /// Height 300 and a PopTarget not yet laid out (ActualHeight 0) it is 300.
        /// </summary>
        private void OpenKeyBoard() {
            PopKeyboard.IsOpen = true;
            GrdMain.Margin = new Thickness(GrdMain.Margin.Left, GrdMain.Margin.Top, GrdMain.Margin.Right, PopKeyboard.Height - PopTarget.ActualHeight);
        }

        private void CloseKeyBoard() {
            PopKeyboard.IsOpen = false;
            GrdMain.Margin = new Thickness(GrdMain.Margin.Left, GrdMain.Margin.Top, GrdMain.Margin.Right, 0);
        }
    }
}
