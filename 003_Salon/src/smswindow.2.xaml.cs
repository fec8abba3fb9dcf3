/*
 * Sends a text message to one or more recipients, either through the Twilio API or as e-mail
 * through the configured SMTP server. Global.UsePremiumSMS chooses the path for sending. "1" sends
 * each comma-separated number through Twilio, and any other value uses SMTP. When customers are
 * picked from the selection dialog, "0" fills the recipient box with mobile@carrier gateway
 * addresses. The recipient box can also be typed in directly. While the docked keyboard popup is
 * open, the main grid's bottom margin grows so the form stays above it.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;


namespace Salon
{
    public partial class SmsWindow : Window
    {
        private enum BoxStatus { Editor, Browser, Code }

        /// <summary>
        /// Shared point-of-sale object, passed to the customer selection dialog.
        /// </summary>
        private Pos pos;

        public SmsWindow(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);

            this.pos = pos;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void premiumSMS()
        {
            try
            {
                // Credentials come from Global settings and are set on every send, before any
                // message is created.
                TwilioClient.Init(Global.SMS_SID, Global.SMS_AuthToken);

                // Entries are split on commas and trimmed before sending. An empty box gives one
                // empty entry.
                string[] arrTo = TxtBoxTo.Text.ToString().Split(',');
                string failed = string.Empty;

                for (int i = 0; i < arrTo.Length; i++)
                {
                    // Every recipient gets the same body: subject, message and business name on
                    // separate lines.
                    string body = TxtBoxSubject.Text + "\n" + TextMsg.Text + "\n" + Global.BusinessName;
                    // Sender and recipient numbers both get the "+1" country prefix put in front
                    // of the stored digits.
                    var from = new PhoneNumber("+1" + Global.SMS_SenderPhoneNo);

                    // A failed send is recorded and the remaining numbers are still tried; the
                    // failures are reported to the caller after the loop.
                    try
                    {
                        var message = MessageResource.Create(new PhoneNumber("+1" + arrTo[i].Trim()), null, from, null, body);
                    }
                    catch (Exception sendEx)
                    {
                        // Builds text such as "x (err1), y (err2)" from each failed entry and its
                        // exception message.
                        failed += (failed.Length > 0 ? ", " : "") + arrTo[i].Trim() + " (" + sendEx.Message + ")";
                    }
                }

                if (failed.Length > 0)
                {
                    // Thrown after all attempts, so BtnSend_Click shows one error that lists every
                    // failure instead of the success message. Messages that did go out stay sent.
                    throw new Exception("Failed to send to: " + failed);
                }

            } catch (Exception)
            { throw; }
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Twilio path skips the SMTP and empty-field checks below and does not clear
                // the form. An empty To box reaches Twilio as a bare "+1" and is reported as a
                // failure.
                if(Global.UsePremiumSMS == "1")
                {
                    premiumSMS();
                    MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
                    return;
                }

                string fromUserId = PosSystemConfig.SmtpId;
                string fromUserPassword = PosSystemConfig.SmtpPwd;
                string mailHost = PosSystemConfig.Smtp;
                // A non-numeric port throws here and is reported by the catch below; SSL is on
                // only when the setting is exactly "Yes".
                int port = Convert.ToInt32(PosSystemConfig.SmtpPort);
                bool ssl = PosSystemConfig.SmtpSsl == "Yes" ? true : false;

                string mailTo = TxtBoxTo.Text;
                string mailFrom = PosSystemConfig.SmtpId;
                string mailSubject = TxtBoxSubject.Text;
                string strBody = TextMsg.Text;

                // Checks run in order (SMTP settings, recipients, body) and stop at the first
                // missing item; an empty subject is allowed.
                if (string.IsNullOrEmpty(fromUserId) || string.IsNullOrEmpty(fromUserPassword) || string.IsNullOrEmpty(mailHost))
                {
                    MyMessageBox.Show("Setup SMTP.", MyMessageBox.STR_INFORMATION + " : BtnSend_Click", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                } else if (string.IsNullOrEmpty(mailTo))
                {
                    MyMessageBox.Show("Enter mobile phone number.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                } else if (string.IsNullOrEmpty(strBody))
                {
                    MyMessageBox.Show("Enter message.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Recipients are passed as the raw box text, such as the comma-joined gateway
                // addresses built by BtnSelect_Click.
                Email mail = new Email(fromUserId, fromUserPassword, mailHost, mailTo, mailFrom, mailSubject, strBody, port, ssl);
                
                // On a false result, the form keeps its text and no success message is shown.
                if(!mail.SendEmail()) { return; }

                MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
                Clear();
                return;
            }

            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnSend_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        
        private void Clear()
        {
            TxtBoxTo.Text = string.Empty;
            TxtBoxSubject.Text = string.Empty;
            TextMsg.Text = string.Empty;
        }

        /// <summary>
        /// Edits a text box through the modal popup keyboard, copies popup.inputText back into it,
        /// then moves focus to the close button.
        /// </summary>
        void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)(sender)).Name;
            string inputText = ((TextBox)(sender)).Text;

            PopupKeyboardWindow popup = new PopupKeyboardWindow();
            popup.inputText = inputText;
            popup.ShowDialog();

            ((TextBox)(sender)).Text = popup.inputText;

            btnClose.Focusable = true;
            btnClose.Focus();
        }
        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The docked keyboard is closed first, so the grid margin is reset before the
                // dialog opens.
                CloseKeyBoard();
                CustomerListEmailWindow window = new CustomerListEmailWindow(pos);
                window.ShowDialog();
                if (window.DialogResult != true) { return; }

                List<Customer> customers = window.SelectedCustomers;
                string mailTo = string.Empty;

                for (int i = 0; i < customers.Count; i++)
                {
                    // With "0", a customer needs both a mobile number and a carrier URL and
                    // becomes mobile@url. With "1", only the bare number is used. Any other
                    // setting leaves the box empty. For example, numbers n1 and n2 with URL u give
                    // "n1@u,n2@u".
                    if (Global.UsePremiumSMS == "0")
                    {
                        if (!string.IsNullOrEmpty(customers[i].Customer_mobile) && !string.IsNullOrEmpty(customers[i].MobileCarrierUrl))
                        {
                            if (mailTo.Length > 0)
                            {
                                mailTo += ",";
                            }
                            mailTo += customers[i].Customer_mobile + "@" + customers[i].MobileCarrierUrl;
                        }
                    } else if (Global.UsePremiumSMS == "1")
                    {
                        if (!string.IsNullOrEmpty(customers[i].Customer_mobile))
                        {
                            if (mailTo.Length > 0)
                            {
                                mailTo += ",";
                            }
                            mailTo += customers[i].Customer_mobile;
                        }
                    }
                    
                }

                TxtBoxTo.Text = mailTo;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenKeyBoard();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnKeyboard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e)
        {
            CloseKeyBoard();
        }

        private void OpenKeyBoard()
        {
            PopKeyboard.IsOpen = true;
            // Sets GrdMain's bottom margin to the popup height minus the anchor's actual height so
            // the content sits above the keyboard; for example, a 300-high popup over a 40-high
            // target gives a margin of 260.
            GrdMain.Margin = new Thickness(GrdMain.Margin.Left, GrdMain.Margin.Top, GrdMain.Margin.Right, (PopKeyboard.Height - PopTarget.ActualHeight));
        }

        private void CloseKeyBoard()
        {
            PopKeyboard.IsOpen = false;
            // Resets the bottom margin to zero, not to whatever value GrdMain had before the
            // keyboard opened.
            GrdMain.Margin = new Thickness(GrdMain.Margin.Left, GrdMain.Margin.Top, GrdMain.Margin.Right, 0);
        }


}
}
