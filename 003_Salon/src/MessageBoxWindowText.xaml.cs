/*
 * Shows a full-screen prompt with a title, a message and a phone-number box prefilled from the
 * selected customer, and reports the pressed button in ReturnValue and the box text in
 * TextMobilePhoneNo. When the second-display setting is on, more than one screen exists and text
 * receipts are enabled, Window_Loaded opens a MessageBoxWindowText2 on the second screen. That
 * window's IdentityUpdated event copies its choice into txtInput2, and btnExcute_Click closes it
 * under the same condition. Both text-box handlers edit values through a modal PopupKeyboardWindow
 * and show any exception in a message box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SalonDB;
using WpfScreenHelper;


namespace Salon
{
    /// <summary>
    /// MessageBoxWindowText.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MessageBoxWindowText : Window
    {
        /// <summary>
        /// Set from txtInput on every button click, before the button name is examined, so a
        /// refused text-receipt click still updates it.
        /// </summary>
        public string TextMobilePhoneNo
        {
            get;
            set;
        }
        public Pos pos;
        public SalonDB.Customer selectedCustomer;
        public string title;
        public string message;
        public MessageBoxButton msgButton;
        public MessageBoxImage msgImage;

        /// <summary>
        /// Created only under the second-display condition in Window_Loaded and null otherwise;
        /// btnExcute_Click checks for null before closing it.
        /// </summary>
        private MessageBoxWindowText2 secondWindowforText;
        /// <summary>
        /// Holds "OK", "Yes", "No", "Cancel" or "Text" after a recognised button, and stays empty
        /// for any other button name.
        /// </summary>
        public string ReturnValue = string.Empty;
        public string strFrom2ndDisp = string.Empty;

        public MessageBoxWindowText()
        {
            InitializeComponent();

            Util.FullScreen(this);
        }

        

        /// <summary>
        /// Marks the event handled, then replaces the sender text box's text with whatever the
        /// modal keyboard returns; only a box named txtReportTime gets Options set to 3.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string sName = ((TextBox)sender).Name;
                string pText = ((TextBox)sender).Text;

                e.Handled = true;

                PopupKeyboardWindow popupWin = new PopupKeyboardWindow();
                popupWin.pos = pos;
                popupWin.inputText = pText;

                if(sName == "txtReportTime")
                    popupWin.Options = 3;

                popupWin.ShowDialog();

                ((TextBox)sender).Text = popupWin.inputText;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblTitle.Content = title;
            txtMsg.Text = message;
            // selectedCustomer must be assigned before the window loads; a null mobile number
            // shows as an empty box.
            if(((selectedCustomer).Customer_mobile) == null)
            {
                txtInput.Text = "";
                
            }
            else
            {
                txtInput.Text = selectedCustomer.Customer_mobile;


            }

            
            

            if (Global.SecondDisplay && System.Windows.Forms.Screen.AllScreens.Count() > 1 && Global.UseTextReceipt == "1")
            {
                  secondWindowforText = new MessageBoxWindowText2 { message = "Which receipt type do you want? ", title = "Receipt" };
                  secondWindowforText.pos = pos;
                  secondWindowforText.selectedCustomer = selectedCustomer;
                // The receipt window covers the second entry of the screen list by copying its
                // bounds.
                Screen Secondmonitor = Screen.AllScreens.ToList()[1];


                secondWindowforText.Left = Secondmonitor.Bounds.Left;
                secondWindowforText.Top = Secondmonitor.Bounds.Top;
                secondWindowforText.Width = Secondmonitor.Bounds.Width;
                secondWindowforText.Height = Secondmonitor.Bounds.Height;
                txtInput2.Text = secondWindowforText.strFrom2ndDisp;
                if (txtInput2.Text.Contains("Text Receipt"))
                {
                    txtInput.Text = secondWindowforText.strMobileNo;
                }
                
                // Subscribes before Show so every choice raised by the second window is written
                // into txtInput2.
                secondWindowforText.IdentityUpdated += new MessageBoxWindowText2.IdentityUpdateHandler(Text2_ButtonClicked);
                secondWindowforText.Show();
            }
        }
        /// <summary>
        /// ChosedButton carries the second window's summary text, for example "Print ", "No Receipt
        /// " or "Text Receipt , " followed by the number.
        /// </summary>
        void Text2_ButtonClicked(object sender, IdentityUpdateEventArgs e)
        {
              txtInput2.Text = e.ChosedButton;
            

        }
        private void btnExcute_Click(object sender, RoutedEventArgs e)
        {
            TextMobilePhoneNo = txtInput.Text;
            if (Global.SecondDisplay && System.Windows.Forms.Screen.AllScreens.Count() > 1 && Global.UseTextReceipt == "1")
            {
                if(secondWindowforText != null)
                {
                    secondWindowforText.Close();
                }
            }
            
            string sName = ((Button)sender).Name;

            switch (sName)
            {
                case "btnOK":
                    ReturnValue = "OK";
                    
                    break;
                case "btnYes":
                    ReturnValue = "Yes";
                    break;
                case "btnNo":
                    ReturnValue = "No";
                    break;
                case "btnCancel":
                    ReturnValue = "Cancel";
                    break;
                case "btnTextReceipt":
                    // An empty number shows a notice and returns without closing this window, so
                    // the user can enter one and press again.
                    if (txtInput.Text == "")
                    {
                        MyMessageBox.Show("Please enter your cellular phone No.");
                        return;
                    }
                    ReturnValue = "Text";
                    break;
            }

            this.Close();
        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                PopupKeyboardWindow popupWin = new PopupKeyboardWindow();
         
          
                popupWin.pos = pos;
                popupWin.inputText = txtInput.Text;
                popupWin.ShowDialog();

                txtInput.Text = popupWin.inputText;
                // Strips dashes and spaces from the keyboard result, so "010-1234 5678" becomes
                // "01012345678".
                txtInput.Text = txtInput.Text.Replace("-", "").Replace(" ", "");


            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
