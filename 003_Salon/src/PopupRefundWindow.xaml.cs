/*
 * Full-screen dialog that asks for a refund amount. The caller reads cardRefundAmount once
 * ShowDialog returns true. OK sets DialogResult only after the amount parses as a positive number,
 * and Close shuts the dialog without setting it. On-screen digit and backspace buttons feed the
 * focused control as if keys had been pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for PopupGetRefundWindow.xaml
    /// </summary>
    public partial class PopupGetRefundWindow : Window
    {
        public Pos pos;
        public String cardID;
        public String cardExpDate;
        public double cardRefundAmount;
        

        public PopupGetRefundWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The amount box gets focus on load so the digit buttons type into it straight away.
            txtBoxAmount.Focus();
        }

        /// <summary>
        /// No DialogResult is set here, so ShowDialog returns false and the caller should ignore
        /// cardRefundAmount.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try {
                    cardRefundAmount = Convert.ToDouble(txtBoxAmount.Text.Trim());
                } catch {
                    MyMessageBox.Show("Enter the refund amount.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // Zero and negative values such as "0" or "-5" parse but are refused, and focus
                // goes back to the box.
                if (cardRefundAmount <= 0) {
                    MyMessageBox.Show("Enter the refund amount.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxAmount.Focus();
                    return;
                }                
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error : btnOK_Click()\n\n" + ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.DialogResult = true;
            this.Close();
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            String btnName = ((TextBox)sender).Name;
            String currestText = ((TextBox)sender).Text;

            PopupKeyboardWindow window = new PopupKeyboardWindow();
            window.pos = this.pos;
            window.inputText = currestText;
            window.ShowDialog();
            ((TextBox)sender).Text = window.inputText;

            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }



        //타자기 관련구현 
        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            String btnName = ((Button)sender).Name;
            String number = ((Button)sender).Content.ToString();

            var i = Keyboard.FocusedElement;
            RoutedEvent request = TextCompositionManager.TextInputEvent;

            var args = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
                new TextComposition(InputManager.Current, i, number));
            args.RoutedEvent = request;
            i.RaiseEvent(args);

        }

        /// <summary>
        /// Pushes a Backspace key-down through the input manager, so the focused text box deletes
        /// the character before its caret just as a real key press would.
        /// </summary>
        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            var key = Key.Back;
            var routedEvent = Keyboard.KeyDownEvent;
            var target = Keyboard.PrimaryDevice;
            var source = Keyboard.PrimaryDevice.ActiveSource;
            var keyargs = new KeyEventArgs(target, source, 0, key) { RoutedEvent = routedEvent };
            InputManager.Current.ProcessInput(keyargs);

        }
    }
}
