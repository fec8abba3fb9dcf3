/*
 * Provides a full-screen HTML editor window for composing an email with To, CC, BCC and subject
 * fields, then sends the editor's HTML through the Email class over SMTP. Window_Loaded seeds the
 * editor with starter HTML, and the send button gathers the fields and sends in one step.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using SalonDB;

namespace Salon {
    public partial class EmailWindowSmith : Window {
        
        /// <summary>
        /// Set by the caller after construction and handed to the popup keyboard by ExcuteFocused.
        /// </summary>
        public Pos pos;

        public EmailWindowSmith() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Replaces whatever the editor holds with fixed starter HTML each time the window
            // loads.
            Editor.ContentHtml = "<p><b>Smith Html Editor</b></p><p><a href=\"http://smithhtmleditor.codeplex.com\">http://smithhtmleditor.codeplex.com/</a></p>";
            
        }

        /// <summary>
        /// Edits a text box through the modal popup keyboard, writes the result back, then moves
        /// focus to the close button.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e) {

            var xName = ((TextBox)sender).Name;
            var text = ((TextBox)sender).Text;

            PopupKeyboardWindow inputKeyboard = new PopupKeyboardWindow();
            inputKeyboard.pos = pos;
            inputKeyboard.inputText = text;
            inputKeyboard.ShowDialog();
            ((TextBox)sender).Text = inputKeyboard.inputText;
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        /// <summary>
        /// Sends over SMTP on port 587 with the secure flag set. CC and BCC are added only when
        /// their boxes are non-empty, and the body is the editor's current HTML.
        /// </summary>
        private void BtnConvertHtml_Click(object sender, RoutedEventArgs e)
        {
            string smtpUsername = "";
            string smtpPassword = "";
            // smtp setting are for gmail only
            string smtpHost = "smtp.gmail.com";
            int smtpPort = 587;
            bool smtpIsSecure = true;

            String emailTo = TxtBoxTo.Text;
            String emailCC = TxtBoxCC.Text;
            String emailBCC = TxtBoxBCC.Text;
            String emailFrom = "test@test.com";
            String emailSubject = TxtBoxSubject.Text;
            String emailBody = Editor.ContentHtml;

            Email email = new Email(smtpUsername, smtpPassword, smtpHost, emailTo, emailFrom, emailSubject, emailBody, smtpPort, smtpIsSecure);
            if(!string.IsNullOrEmpty(emailCC))
                email.AddCc(emailCC);

            if (!string.IsNullOrEmpty(emailBCC))
                email.AddBcc(emailBCC);

            email.SendEmailHtml();
        }

        private void BtnSearchAttachFile_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
