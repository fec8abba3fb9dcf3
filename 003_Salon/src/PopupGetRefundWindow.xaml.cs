/*
 * Collects a positive refund amount from staff, entered with an on-screen keypad, and returns it
 * through cardRefundAmount with DialogResult true. The amount box gets focus on load, and the
 * keypad buttons are not focusable, so the box keeps focus while they are pressed. Each key press
 * becomes synthetic text or Backspace input sent to whichever element has keyboard focus. Closing
 * with the close button leaves DialogResult unset, so ShowDialog returns false.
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

        public string cardID;
        public string cardExpDate;
        /// <summary>
        /// Set by btnOK_Click; the caller should read it only when ShowDialog returned true.
        /// </summary>
        public double cardRefundAmount;

        public PopupGetRefundWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focusing the amount box first means keypad presses land there without a tap.
            this.txtBoxAmount.Focus();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    cardRefundAmount = Convert.ToDouble(txtBoxAmount.Text.Trim());
                }
                catch
                {
                    MyMessageBox.Show("Enter the refund amount.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Zero and negative values such as 0.00 or -5 are rejected, and focus returns to
                // the box for another try.
                if (cardRefundAmount <= 0)
                {
                    MyMessageBox.Show("Enter the refund amount.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxAmount.Focus();
                    return;
                }
            }
            catch (Exception err)
            {
                MyMessageBox.Show("Error : btnOK_Click()\n\n" + err.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);                       
                return;
            }


            // Reached only with a parsed amount greater than zero.
            this.DialogResult = true;
            this.Close();
        }


        /// <summary>
        /// Same keyboard-popup flow as the refund information window: seed with current text, write
        /// back the result, then move focus to the close button.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            String name = ((TextBox)sender).Name;
            String value = ((TextBox)sender).Text;
            PopupKeyboardWindow win = new PopupKeyboardWindow();
            win.pos = pos;
            win.inputText = value;
            win.ShowDialog();
            ((TextBox)sender).Text = win.inputText;

            btnClose.Focusable = true;
            btnClose.Focus();
        }


        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            String btnName = ((Button)sender).Name;
            String inputChar = ((Button)sender).Content.ToString();

            // Text goes to whatever element has keyboard focus, normally txtBoxAmount; pressing 5
            // inserts 5 at its caret as if it were typed.
            IInputElement focusedControl = Keyboard.FocusedElement;
            RoutedEvent textInputEvent = TextCompositionManager.TextInputEvent;

            // Create the event arguments to raise the event with                                   
            TextCompositionEventArgs tea = new TextCompositionEventArgs
                (InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, focusedControl, inputChar));
            tea.RoutedEvent = textInputEvent;

            // Raise an event to alert the focused element that text has been input.
            focusedControl.RaiseEvent(tea);
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key keyToPress = Key.Back;

            // A Back key-down is pushed through the input manager, so the focused text box deletes
            // the character before its caret.
            KeyEventArgs keyArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, keyToPress);
            keyArgs.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(keyArgs);
        }

    }
}
