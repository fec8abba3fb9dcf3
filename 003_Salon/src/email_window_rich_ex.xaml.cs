/*
 * Runs a full-screen window for writing and sending HTML email to salon customers. The message can
 * be shown in one of three views (rich editor, rendered browser preview, raw HTML code), and
 * BtnBoxStatus_Click keeps the editor's HTML and the code box in step when the view changes.
 * BtnSend_Click reads SMTP settings from PosSystemConfig and takes the body from whichever view is
 * current. Recipients are typed in, picked from a customer dialog, or filled in on load from
 * Customers for reward-expired mail, as comma-joined addresses. A popup keyboard can be opened,
 * and while it is open the main grid's bottom margin is enlarged.
 */
using Adastra.RichEditorLibrary;
using SalonDB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Salon
{
    public partial class EmailWindowRichEx : Window
    {
        public string EmailKinds { get; set; }
        public List<Customer> Customers { get; set; }

        /// <summary>
        /// Passed on to CustomerListEmailWindow when recipients are picked.
        /// </summary>
        private Pos pos;

        /// <summary>
        /// Both views start as Code. Each handled view click sets them to the same value, so inside
        /// a click prevBoxStatus still holds the view being left.
        /// </summary>
        private BoxStatus prevBoxStatus = BoxStatus.Code;
        private BoxStatus curBoxStatus = BoxStatus.Code;
        enum BoxStatus
        {
            Editor = 0,
            Browser = 1,
            Code = 2
        }

        /// <summary>
        /// Opens full screen, then gives the editor ten insertable items, with keys _itemKey_0 to
        /// _itemKey_9 mapped to labels Item Label 0 to Item Label 9.
        /// </summary>
        public EmailWindowRichEx(Pos pos)
        {
            this.InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;

            //Custom Format call sample
            Dictionary<string, string> customDict = new Dictionary<string, string>();
            for (int i = 0; i < 10; i++)
            {
                customDict.Add($"_itemKey_{i}", $"Item Label {i}");
            }
            m_richTextEditor.InsertCustomTextItems = customDict;
        }



        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // For reward-expired mail the recipients come from Customers, which must be set before
            // the window loads because the loop reads Customers.Count. The pick button is
            // disabled, so this list cannot be replaced from the dialog.
            if (this.EmailKinds == "RewardExpired")
            {
                this.BtnTo.IsEnabled = false;

                string mails = string.Empty;
                // Customers with a null or empty email are skipped, and a comma is added only
                // before the second and later addresses. For example, three customers where the
                // second has no email give two addresses with one comma.
                for (int i = 0; i < this.Customers.Count; i++)
                {
                    if (!string.IsNullOrEmpty(this.Customers[i].Customer_email))
                    {
                        if (mails.Length != 0) mails += ",";
                        mails += this.Customers[i].Customer_email;
                    }
                }
                this.TxtBoxTo.Text = mails;
            }
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string smtpId = PosSystemConfig.SmtpId;
                string smtpPw = PosSystemConfig.SmtpPwd;
                string smtp = PosSystemConfig.Smtp;
                // Convert.ToInt32 throws on a non-numeric port, and the catch below shows that
                // message. SSL is on only when the setting is exactly "Yes".
                int smtpPort = Convert.ToInt32(PosSystemConfig.SmtpPort);
                bool isSsl = PosSystemConfig.SmtpSsl == "Yes" ? true : false;
                string to = this.TxtBoxTo.Text;
                string from = "test@test.com";
                string subject = this.TxtBoxSubject.Text;

                if (string.IsNullOrEmpty(to))
                {
                    MyMessageBox.Show("Enter 'to' address.");
                    return;
                }

                if(string.IsNullOrEmpty(subject))
                {
                    MyMessageBox.Show("Enter subject.");
                    return;
                }

                string contents = string.Empty;
                // Editor and Browser both read the editor's HTML. Entering Browser from Code
                // copies the code text into the editor first, so the editor holds the shown
                // content.
                switch (this.curBoxStatus)
                {
                    case BoxStatus.Editor:
                        contents = m_richTextEditor.HTML;
                        break;
                    case BoxStatus.Browser:
                        contents = m_richTextEditor.HTML;
                        break;
                    case BoxStatus.Code:
                        contents = m_htmlCode.Text;
                        break;
                }

                Email email = new Email(smtpId, smtpPw, smtp, to, from, subject, contents, smtpPort, isSsl);
                // Code view sends with SendEmail, while Editor and Browser send with
                // SendEmailHtml. If a send returns false the method exits before Clear, so the
                // recipients, subject and body stay for another try.
                switch (this.curBoxStatus)
                {
                    case BoxStatus.Editor:
                        if (!email.SendEmailHtml())
                            return;
                        break;
                    case BoxStatus.Browser:
                        if (!email.SendEmailHtml())
                            return;
                        break;
                    case BoxStatus.Code:
                        if (!email.SendEmail())
                            return;
                        break;
                }

                MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);

                Clear();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnConvertHtml_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Empties the recipient box, the subject box and both body holders, so no view keeps the
        /// sent body.
        /// </summary>
        private void Clear()
        {
            this.TxtBoxTo.Text = string.Empty;
            this.TxtBoxSubject.Text = string.Empty;
            m_richTextEditor.HTML = string.Empty;
            m_htmlCode.Text = string.Empty;
        }

        /// <summary>
        /// Shows a modal popup keyboard loaded with the sender TextBox's text, and copies whatever
        /// it holds on close back into that box. Focus then moves to btnClose, which is made
        /// focusable first. Errors go to Util.TraceErrMsg, not to a message box.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string controlName = (sender as TextBox).Name;
                string inputText = (sender as TextBox).Text;
                PopupKeyboardWindow popupKbd = new PopupKeyboardWindow();
                popupKbd.inputText = inputText;
                popupKbd.ShowDialog();

                (sender as TextBox).Text = popupKbd.inputText;

                this.btnClose.Focusable = true;
                this.btnClose.Focus();

            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex, "Error : ExcuteFocused");

            }
        }

        private void BtnBoxStatus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The view is chosen by the clicked button's Name. Any other name falls to default
                // and changes nothing.
                switch ((sender as Button).Name)
                {
                    case "BtnEditor":
                        this.curBoxStatus = BoxStatus.Editor;
                        // Only coming from Code needs a copy, because the code box may have been
                        // edited by hand. Editor and Browser share the editor's HTML already.
                        switch (this.prevBoxStatus)
                        {
                            case BoxStatus.Editor:
                                break;
                            case BoxStatus.Browser:
                                break;
                            case BoxStatus.Code:
                                m_richTextEditor.HTML = m_htmlCode.Text;
                                break;
                        }
                        m_richTextEditor.Visibility = Visibility.Visible;
                        m_webBrowser.Visibility = Visibility.Hidden;
                        m_htmlCode.Visibility = Visibility.Hidden;
                        this.BtnEditor.Visibility = Visibility.Visible;
                        this.BtnBrowser.Visibility = Visibility.Visible;
                        this.prevBoxStatus = BoxStatus.Editor;
                        break;
                    case "BtnBrowser":
                        this.curBoxStatus = BoxStatus.Browser;
                        switch (this.prevBoxStatus)
                        {
                            case BoxStatus.Editor:
                                break;
                            case BoxStatus.Browser:
                                break;
                            case BoxStatus.Code:
                                m_richTextEditor.HTML = m_htmlCode.Text;
                                break;
                        }
                        // The preview renders the editor's HTML, after any copy from the code box
                        // above.
                        this.m_webBrowser.NavigateToString(m_richTextEditor.HTML);
                        m_richTextEditor.Visibility = Visibility.Hidden;
                        m_webBrowser.Visibility = Visibility.Visible;
                        m_htmlCode.Visibility = Visibility.Hidden;
                        this.TxtBoxSubject.Focus();
                        this.prevBoxStatus = BoxStatus.Browser;
                        break;
                    case "BtnCode":
                        this.curBoxStatus = BoxStatus.Code;
                        // Code view always reloads from the editor's HTML, so the code box shows
                        // the latest rich edits.
                        m_htmlCode.Text = (this.m_richTextEditor.HTML);
                        m_richTextEditor.Visibility = Visibility.Hidden;
                        m_webBrowser.Visibility = Visibility.Hidden;
                        m_htmlCode.Visibility = Visibility.Visible;
                        this.prevBoxStatus = BoxStatus.Code;
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnBoxStatus_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The popup keyboard is closed before the modal customer picker opens, which also
                // resets the grid margin.
                CloseKeyBoard();
                CustomerListEmailWindow customerListEmailWin = new CustomerListEmailWindow(pos);
                customerListEmailWin.ShowDialog();

                // Cancelling or closing the picker leaves the recipient box unchanged.
                if (customerListEmailWin.DialogResult != true) return;

                List<Customer> customers = customerListEmailWin.SelectedCustomers;
                string mails = string.Empty;
                for (int i = 0; i < customers.Count; i++)
                {
                    if (!string.IsNullOrEmpty(customers[i].Customer_email))
                    {
                        if (mails.Length != 0) mails += ",";
                        mails += customers[i].Customer_email;
                    }
                }

                // Only a sender named BtnTo writes the joined list. A sender with another name
                // builds the list and then drops it.
                switch ((sender as Button).Name)
                {
                    case "BtnTo":
                        this.TxtBoxTo.Text = mails;
                        break;
                }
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
            this.PopKeyboard.IsOpen = true;
            // Raises the main grid's bottom margin to the popup height minus PopTarget's actual
            // height, keeping the other sides. For example, a 300-high popup over a 50-high target
            // gives a bottom margin of 250.
            this.GrdMain.Margin = new Thickness(this.GrdMain.Margin.Left, this.GrdMain.Margin.Top, this.GrdMain.Margin.Right, this.PopKeyboard.Height - this.PopTarget.ActualHeight);
        }

        private void CloseKeyBoard()
        {
            this.PopKeyboard.IsOpen = false;
            // Puts the bottom margin back to 0 and keeps the left, top and right margins.
            this.GrdMain.Margin = new Thickness(this.GrdMain.Margin.Left, this.GrdMain.Margin.Top, this.GrdMain.Margin.Right, 0);
        }

        private void TxtBoxTo_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
