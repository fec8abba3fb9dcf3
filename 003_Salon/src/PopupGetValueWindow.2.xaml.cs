/*
 * A modal text-entry popup: the caller sets lblTitle, shows the window, and then reads
 * returnValue, which holds the text only after OK with non-empty input and otherwise stays null.
 * On-screen digit and backspace buttons inject text-input and Back key events into the focused
 * element, and tapping the text box opens a popup keyboard. The TextChanged handler strips '?',
 * ';' and spaces and trims the text to at most 10 characters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// PopupGetValueWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetValueWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// Null unless OK was pressed with non-empty text.
        /// </summary>
        public string returnValue;
        public PopupGetValueWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sets DialogResult to false, while OK closes without setting it, so callers
            // rely on returnValue.
            this.DialogResult = false;
            this.Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The text box takes focus on load so the digit buttons type into it.
            txtBoxGiftCardID.Focus();
        }
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)sender).Name;
            string inputText = ((TextBox)sender).Text;
            PopupKeyboardWindow popwindow = new PopupKeyboardWindow();
            popwindow.pos = pos;
            popwindow.inputText = inputText;
            popwindow.ShowDialog();
            ((TextBox)sender).Text = popwindow.inputText;
            btnCancel.Focusable = true;
            // Focus moves to the Cancel button after the keyboard popup returns, away from the
            // text box.
            btnCancel.Focus();
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Empty input is refused and the popup stays open.
            if (String.IsNullOrEmpty(txtBoxGiftCardID.Text))
            {
                MessageBox.Show("Textbox is empty.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            returnValue = txtBoxGiftCardID.Text;
            this.Close();
        }
        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).Name;
            string content = (((Button)sender).Content).ToString();
            var focusedElement = Keyboard.FocusedElement;
            var routedEvent = TextCompositionManager.TextInputEvent;
            // The button's caption becomes a TextInput event raised directly on the focused
            // element, as if that text were typed.
            TextCompositionEventArgs args = new TextCompositionEventArgs
                (InputManager.Current.PrimaryKeyboardDevice,
                new TextComposition(InputManager.Current, focusedElement, content));
            args.RoutedEvent = routedEvent;
            focusedElement.RaiseEvent(args);
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key key = Key.Back;
            // A synthetic Back key is sent through InputManager to the focused element.
            KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key);
            args.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(args);
        }

        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool retVal = false;

            // Only the text box named txtBoxGiftCardID counts as an input box.
            if (targetTxtBox.Name == "txtBoxGiftCardID")
            {
                retVal = true;
            }
            return retVal;
        }


        private void processAddKey(string inputString)
        {
            TextBox focusTextBox = new TextBox();
            // getFocusedTextbox returns a fresh, unnamed TextBox when focus is not on a TextBox,
            // so the name check below rejects it.
            focusTextBox = getFocusedTextbox();

            if (!isInputTextBox(focusTextBox))
            {
                return;
            }


            if (focusTextBox != null)
            {
                focusTextBox.Text = focusTextBox.Text + inputString;
                focusTextBox.Select(focusTextBox.Text.Length, 0);
            }
        }

        private void processDeleteKey()
        {
            TextBox focusTextBox = new TextBox();
            focusTextBox = getFocusedTextbox();

            if (!isInputTextBox(focusTextBox))
            {
                return;
            }
            string inputString = focusTextBox.Text;
            if (inputString.Length > 0)
            {
                // One character is dropped from the end; empty text is left as it is.
                focusTextBox.Text = inputString.Substring(0, inputString.Length - 1);
            }
            focusTextBox.Select(focusTextBox.Text.Length, 0);
        }

        private TextBox getFocusedTextbox()
        {
            TextBox retVal = new TextBox();
            FrameworkElement focusedControl = FocusManager.GetFocusedElement(this) as FrameworkElement;

            // The type names are compared as strings, so only an exact TextBox matches, not a
            // subclass.
            if (focusedControl != null && focusedControl.GetType().ToString() == retVal.GetType().ToString())
            {
                retVal = focusedControl as TextBox;
            }
            return retVal;
        }

        private void txtBoxGiftCardID_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Assigning Text inside this handler raises TextChanged again, so the cleanup repeats
            // until the text no longer changes.
            txtBoxGiftCardID.Text = txtBoxGiftCardID.Text.Replace("?", "").Replace(";", "").Replace(" ", "");
            if (txtBoxGiftCardID.Text.Length > 10)
            {
                // Each pass removes only the last character, and the re-raised event keeps
                // trimming: 12 characters become 11, then 10, and the caret is moved to the end.
                txtBoxGiftCardID.Text = txtBoxGiftCardID.Text.Substring(0, txtBoxGiftCardID.Text.Length - 1);
                txtBoxGiftCardID.Select(txtBoxGiftCardID.Text.Length, 0);
                return;
            }
        }
    }
}
