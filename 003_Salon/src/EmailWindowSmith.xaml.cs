/*
 * Composes an HTML email: the To, CC, BCC, subject and attachment boxes are edited through a popup
 * keyboard that opens when a box gets focus, and the body is written in the HTML editor. Pressing
 * Send passes these to SalonDB.Email. The caller must assign pos before any box gets focus,
 * because the popup receives it.
 */
using SalonDB;
using System.Windows;
using System.Windows.Controls;

namespace Salon
{
    public partial class EmailWindowSmith : Window
    {
        public Pos pos;

        // 생성자(Constructor)
        public EmailWindowSmith()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }


        // 메소드(Method)
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Seeds the editor with sample HTML each time the window loads.
            Editor.ContentHtml = "<p><b>Smith Html Editor</b></p><p><a href=\"http://smithhtmleditor.codeplex.com\">http://smithhtmleditor.codeplex.com/</a></p>";
        }

        /// <summary>
        /// Every box opens the keyboard on GotFocus. Moving focus to Close afterwards lets the same
        /// box raise GotFocus again on the next tap.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string value = (sender as TextBox).Text;

            PopupKeyboardWindow popup = new PopupKeyboardWindow();
            popup.pos = this.pos;
            popup.inputText = value;
            popup.ShowDialog();

            (sender as TextBox).Text = popup.inputText;
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        /// <summary>
        /// Reads the boxes and the editor at the moment of the press. Uses a fixed SMTP server,
        /// port 587 and SSL.
        /// </summary>
        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            var smtpId = "";
            string password = "";
            string smtpServer = "smtp.gmail.com";
            int portNum = 587;
            bool ssl = true;
            string strToAddresses = TxtBoxTo.Text;
            string strCcAddresses = TxtBoxCC.Text;
            string strBccAddresses = TxtBoxBCC.Text;
            string strFromAddress = "test@test.com";
            string subject = TxtBoxSubject.Text;
            string body = Editor.ContentHtml;


            
            Email email = new SalonDB.Email(smtpId, password, smtpServer, strToAddresses,
                                            strFromAddress,
                                            subject, 
                                            body,
                                            portNum, 
                                            ssl);
            // CC and BCC are added only when their boxes are non-empty.
            if (string.IsNullOrEmpty(strCcAddresses) != true)
                email.AddCc(strCcAddresses);
            if (string.IsNullOrEmpty(strBccAddresses) != true)
                email.AddBcc(strBccAddresses);
         
            email.SendEmailHtml();
        }

        private void BtnSearchAttachFile_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
