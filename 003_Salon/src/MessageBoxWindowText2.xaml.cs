/*
 * Runs the customer-facing copy of the receipt prompt on the second screen, showing a title, a
 * message and the customer's mobile number. Choices that matter to the cashier window are turned
 * into a summary string and pushed out through IdentityUpdated, and for a text receipt the number
 * is also kept in strMobileNo. Editing the box through the keyboard writes the number back into
 * selectedCustomer.Customer_mobile as well. IdentityUpdateEventArgs carries the summary to
 * subscribers.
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
    /// MessageBoxWindowText2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MessageBoxWindowText2 : Window
    {
        /// <summary>
        /// Signature of IdentityUpdated handlers; the opening window attaches Text2_ButtonClicked
        /// through it.
        /// </summary>
        public delegate void IdentityUpdateHandler(object sender, IdentityUpdateEventArgs e);

        public Pos pos;
        public SalonDB.Customer selectedCustomer;
        public string title;
        public string message;
        public MessageBoxButton msgButton;
        public MessageBoxImage msgImage;

        public event IdentityUpdateHandler IdentityUpdated;

        public string ReturnValue = string.Empty;
        public string strFrom2ndDisp = string.Empty;
        /// <summary>
        /// Set only by a successful text-receipt click; the opening window reads it when its
        /// summary text contains "Text Receipt".
        /// </summary>
        public string strMobileNo = string.Empty;

        public MessageBoxWindowText2()
        {
            InitializeComponent();
        }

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

                if (sName == "txtReportTime")
                    popupWin.Options = 3;

                popupWin.ShowDialog();

                ((TextBox)sender).Text = popupWin.inputText;
                // Also stores the keyboard result as the customer's mobile number, so the customer
                // object carries the edited number even if no button is pressed afterwards.
                selectedCustomer.Customer_mobile = popupWin.inputText;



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
            
            if(selectedCustomer.Customer_mobile == null)
            {
                txtInput.Text = "";

            }
            else
            {
                txtInput.Text = selectedCustomer.Customer_mobile;


            }

            
            btnChange.Visibility = Visibility.Hidden;


        }

        /// <summary>
        /// Maps the button name to ReturnValue and, for OK, No and text receipt, raises
        /// IdentityUpdated with the summary as the second argument and an empty first argument. Yes
        /// and Cancel close without raising anything. The event is invoked without a null check, so
        /// a handler must be attached before these buttons are clicked.
        /// </summary>
        private void btnExcute_Click(object sender, RoutedEventArgs e)
        {
            string sName = ((Button)sender).Name;

            switch (sName)
            {
                case "btnOK":
                    ReturnValue = "OK";
                    strFrom2ndDisp = "Print ";
                    IdentityUpdated(this, new IdentityUpdateEventArgs("", strFrom2ndDisp));
                    break;
                case "btnYes":
                    ReturnValue = "Yes";
                    break;
                case "btnNo":
                    ReturnValue = "No";
                    strFrom2ndDisp = "No Receipt ";
                    IdentityUpdated(this, new IdentityUpdateEventArgs("", strFrom2ndDisp));
                    break;
                case "btnCancel":
                    ReturnValue = "Cancel";
                    break;
                case "btnTextReceipt":
                    if(txtInput.Text == "")
                    {
                        MyMessageBox.Show("Please enter your cellular phone No.");
                        return;
                    }
                    ReturnValue = "Text";
                    // For the number 01012345678 the summary becomes "Text Receipt , 01012345678",
                    // which the opening window tests with Contains("Text Receipt").
                    strFrom2ndDisp = "Text Receipt , " + txtInput.Text;
                    strMobileNo = txtInput.Text;
                    IdentityUpdated(this, new IdentityUpdateEventArgs("", strFrom2ndDisp));
                    break;
            }

            this.Close();
        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {


            try
            {
 
              

                // Places the keyboard over the second screen's bounds; with only one screen the
                // index lookup throws and the catch shows the message.
                PopupKeyboardWindow popupWin = new PopupKeyboardWindow(1);
          
          
                popupWin.pos = pos;
                popupWin.inputText = txtInput.Text;
                

                Screen Secondmonitor = Screen.AllScreens.ToList()[1];
                popupWin.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                popupWin.Left = Secondmonitor.Bounds.Left;
                popupWin.Top = Secondmonitor.Bounds.Top;
                popupWin.Width = Secondmonitor.Bounds.Width;
                popupWin.Height = Secondmonitor.Bounds.Height;
              



                popupWin.ShowDialog();

                txtInput.Text = popupWin.inputText;


            }
            catch (Exception ex)
            {
               System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }


    /// <summary>
    /// Immutable pair of strings passed with IdentityUpdated; ChosedButton holds the summary, and
    /// CellPhoneNo is empty for every raise in this document.
    /// </summary>
    public class IdentityUpdateEventArgs : EventArgs
    {
        private string mCellPhoneNo;
        private string mChosedButton;

        public IdentityUpdateEventArgs(string parCellPhoneNo, string parChosedButton)
        {
            mCellPhoneNo = parCellPhoneNo;
            mChosedButton = parChosedButton;
        }

        public string CellPhoneNo
        {
            get { return mCellPhoneNo; }
        }
        public string ChosedButton
        {
            get { return mChosedButton; }
        }
    }
}
