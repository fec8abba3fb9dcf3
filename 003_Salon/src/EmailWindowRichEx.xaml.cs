/*
 * Sends an e-mail whose body is written in one of three panes: a rich text editor, a web browser
 * preview or a raw HTML text box. A pane-switch handler keeps the editor and the raw box in step,
 * using the previously shown pane to decide which way to copy. The send handler checks the
 * recipient and subject, picks the body and send method by the current pane, and clears every
 * input only after a successful send. Recipients can be typed with a modal keyboard or filled from
 * a customer picker, and a docked popup keyboard shrinks the main grid while it is open.
 */
using Adastra.RichEditorLibrary;
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Salon
{
    /// <summary>
    /// EmailWindowRichEx.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EmailWindowRichEx : Window
    {
        /// <summary>
        /// Shop context handed on to the customer picker window.
        /// </summary>
        Pos pos;

        /// <summary>
        /// The three body panes: rich editor, browser preview of the editor's HTML, and raw HTML
        /// text box.
        /// </summary>
        enum BoxStatus
        {
            Editor, Browser, Code,
        };

        /// <summary>
        /// Both states start at Code, so the first switch to Editor or Browser loads the editor
        /// from the raw HTML box.
        /// </summary>
        BoxStatus prevBoxStatus = BoxStatus.Code;
        BoxStatus curBoxStatus = BoxStatus.Code;

        public EmailWindowRichEx(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);

            this.pos = pos;

            // Builds ten entries, keys "_itemKey_0" to "_itemKey_9" mapped to "Item Label 0" to
            // "Item Label 9", and hands them to the editor's InsertCustomTextItems property.
            Dictionary<string, string> dicInsetTextItem = new Dictionary<string, string>();

            for (int i = 0; i < 10; ++i)
                dicInsetTextItem.Add("_itemKey_" + i.ToString(), "Item Label " + i.ToString());

            m_richTextEditor.InsertCustomTextItems = dicInsetTextItem;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void BtnConvertHtml_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SMTP settings are read from the configuration on every send; a non-numeric port
                // makes Convert.ToInt32 throw, which the catch below shows as a message.
                string smtps = PosSystemConfig.SmtpId;                  // email smtp string                    
                string passwds = PosSystemConfig.SmtpPwd;               // email certification key                    
                string smtp = PosSystemConfig.Smtp;                     // smtp domain string                    
                int port = Convert.ToInt32(PosSystemConfig.SmtpPort);   // smtp port
                // SSL is on only when the setting is exactly "Yes"; any other text, including
                // "yes", turns it off.
                bool ssl = (PosSystemConfig.SmtpSsl == "Yes") ? true : false;                   // smtp ssl true / false
                string to = TxtBoxTo.Text;                              // mail recipient string                    
                string from = "test@test.com";                          // mail sender string                    
                string subject = TxtBoxSubject.Text;                    // mail subject string                    
                string body = string.Empty;                             // mail body string                               
                // check
                if (string.IsNullOrEmpty(to))
                {
                    MyMessageBox.Show("Enter 'to' address.");
                    return;

                }

                if (string.IsNullOrEmpty(subject))
                {
                    MyMessageBox.Show("Enter subject.");
                    return;
                }

                // Body source follows the pane in use: Code sends the raw box text, while Editor
                // and Browser both send the editor's HTML, because the browser only previews it.
                switch (curBoxStatus)
                {
                    case BoxStatus.Code: body = m_htmlCode.Text; break;
                    case BoxStatus.Editor:
                    case BoxStatus.Browser: body = m_richTextEditor.HTML; break;
                }

                Email email = new Email(smtps, passwds, smtp,
                                            to, from, subject, body, port, ssl);

                // Code pane text goes through SendEmail and editor HTML through SendEmailHtml; a
                // false result returns before the success message and Clear, so the inputs stay
                // for another try.
                switch (curBoxStatus)
                {
                    case BoxStatus.Editor:
                    case BoxStatus.Browser: if (!email.SendEmailHtml()) return; break;
                    case BoxStatus.Code: if (!email.SendEmail()) return; break;
                }

                MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);

                Clear();
            }
            catch (Exception er)
            {
                MyMessageBox.Show(er.Message, "Error : BtnConvertHtml_Click");
            }
        }

        /// <summary>
        /// Empties the recipient, subject, editor HTML and raw HTML box; the browser preview and
        /// the pane state are left as they are.
        /// </summary>
        private void Clear()
        {
            TxtBoxTo.Text = string.Empty;
            // set text field to empty
            TxtBoxSubject.Text = string.Empty;
            // set text field to empty
            m_richTextEditor.HTML = string.Empty;
            // set Editor to empty
            m_htmlCode.Text = string.Empty;
            // set html code to empty
        }

        /// <summary>
        /// Edits the sender TextBox through a modal keyboard window, writing its result back into
        /// the box when the window closes.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                object text = ((TextBox)sender).Text;

                PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
                keyboard.inputText = text as string;
                keyboard.ShowDialog();

                ((TextBox)sender).Text = keyboard.inputText;

                // Focus is moved onto btnClose, which is made focusable first so that Focus can
                // take it.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception er)
            {
                Util.TraceErrMsg(er, "Error : ExcuteFocused");
            }
        }

        private void BtnBoxStatus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Dispatches on the clicked button's name; a sender that is not a Button makes
                // Name throw, and the catch shows the message.
                string btnClickName = (sender as Button).Name;

                switch (btnClickName)
                {
                    case "BtnEditor":
                        {
                            curBoxStatus = BoxStatus.Editor;

                            // Only a switch from Code copies the raw box into the editor; after
                            // Editor or Browser the editor already holds the current HTML.
                            switch (prevBoxStatus)
                            {
                                case BoxStatus.Editor: break;
                                case BoxStatus.Browser: break;
                                case BoxStatus.Code:
                                    m_richTextEditor.HTML = m_htmlCode.Text;
                                    break;
                            }

                            m_richTextEditor.Visibility = Visibility.Visible;
                            m_webBrowser.Visibility = Visibility.Collapsed;
                            m_htmlCode.Visibility = Visibility.Collapsed;

                            // These two buttons are made visible only in the Editor case.
                            BtnEditor.Visibility = Visibility.Visible;
                            BtnBrowser.Visibility = Visibility.Visible;

                            prevBoxStatus = BoxStatus.Editor;
                        }
                        break;

                    case "BtnBrowser":
                        {
                            curBoxStatus = BoxStatus.Browser;

                            switch (prevBoxStatus)
                            {
                                case BoxStatus.Editor: break;
                                case BoxStatus.Browser: break;
                                case BoxStatus.Code:
                                    m_richTextEditor.HTML = m_htmlCode.Text;
                                    break;
                            }
                            // The preview is rendered from the editor's HTML after any copy from
                            // the raw box, so it shows what an Editor or Browser send would use.
                            m_webBrowser.NavigateToString(m_richTextEditor.HTML);                                
                            
                            m_richTextEditor.Visibility = Visibility.Collapsed;
                            m_webBrowser.Visibility = Visibility.Visible;
                            m_htmlCode.Visibility = Visibility.Collapsed;

                            TxtBoxSubject.Focus();

                            prevBoxStatus = BoxStatus.Browser;
                        }
                        break;

                    case "BtnCode":
                        {
                            curBoxStatus = BoxStatus.Code;

                            switch (prevBoxStatus)
                            {
                                case BoxStatus.Editor: break;
                                case BoxStatus.Browser: break;
                                case BoxStatus.Code: break;
                            }
                            // Going to Code overwrites the raw box from the editor when another
                            // pane was shown before.
                            if (prevBoxStatus != BoxStatus.Code)
                                m_htmlCode.Text = m_richTextEditor.HTML;

                            m_richTextEditor.Visibility = Visibility.Collapsed;
                            m_webBrowser.Visibility = Visibility.Collapsed;
                            m_htmlCode.Visibility = Visibility.Visible;

                            prevBoxStatus = BoxStatus.Code;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnBoxStatus_Click");
            }
        }


        /// <summary>
        /// Closes the docked keyboard, opens the customer picker modally and, on OK, joins the
        /// selected customers' e-mail addresses into one list.
        /// </summary>
        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseKeyBoard();

                CustomerListEmailWindow CLWindow = new CustomerListEmailWindow(this.pos);

                CLWindow.ShowDialog();
                if (CLWindow.DialogResult == true)
                {

                    // For example, picked customers with addresses "a@x", none and "b@y" give
                    // "a@x,b@y".
                    List<Customer> customerList = CLWindow.SelectedCustomers;

                    string tempStr = string.Empty;

                    // Customers without an e-mail address are skipped, and the comma is added
                    // before every address after the first one added.
                    for (int i = 0; i < customerList.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(customerList[i].Customer_email))
                        {
                            if (tempStr.Length != 0)
                                tempStr += ",";

                            tempStr += customerList[i].Customer_email;

                        }
                    }

                    // Only BtnTo writes the list, replacing any text already in the To box; any
                    // other button name builds the list and discards it.
                    string btnClickName = (sender as Button).Name;
                    switch (btnClickName)
                    {
                        case "BtnTo":
                            TxtBoxTo.Text = tempStr;
                            break;
                    }
 
                }
            }
            catch (Exception er)
            {
                MyMessageBox.Show(er.Message, "Error : BtnSelect_Click");
            }
        }
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenKeyBoard();
            }
            catch (Exception er)
            {
                MyMessageBox.Show(er.Message, "Error : BtnKeyboard_Click");
            }
        }
        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e)
        {
            CloseKeyBoard();
        }


        /// <summary>
        /// Opens the popup keyboard and raises the main grid's bottom margin to the popup height
        /// minus PopTarget's actual height, e.g. 300 - 50 = 250, so the grid shrinks to make room.
        /// </summary>
        private void OpenKeyBoard()
        {
            PopKeyboard.IsOpen = true;

            GrdMain.Margin = new Thickness(GrdMain.Margin.Left, GrdMain.Margin.Top, GrdMain.Margin.Right, (PopKeyboard.Height - PopTarget.ActualHeight));
        }

        /// <summary>
        /// Closes the popup and puts the bottom margin back to 0, keeping the other three sides.
        /// </summary>
        private void CloseKeyBoard()
        {
            PopKeyboard.IsOpen = false;

            GrdMain.Margin = new Thickness(GrdMain.Margin.Left, GrdMain.Margin.Top, GrdMain.Margin.Right, 0);
        }

        private void TxtBoxTo_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
