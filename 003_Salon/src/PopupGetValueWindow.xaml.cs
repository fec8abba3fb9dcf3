/*
 * Collects a short value for a caller through a full-screen popup, with on-screen digit and
 * backspace buttons and a keyboard popup for the text box. OK requires non-empty text, stores it
 * in returnValue and closes without setting DialogResult, so ShowDialog returns false on both OK
 * and Cancel. Callers tell the two apart by whether returnValue is null. Every edit passes through
 * the TextChanged handler, which strips some characters and keeps the text at ten characters or
 * fewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SalonDB;

namespace Salon {
    /// <summary>
    /// PopupGetValueWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetValueWindow : Window {
        public PopupGetValueWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }
        public Pos pos;
        /// <summary>
        /// Stays null unless OK is pressed with non-empty text.
        /// </summary>
        public string returnValue;

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Focusing the text box on load gives the digit and backspace buttons a target, since
            // they act on the focused element.
            txtBoxValue.Focus();
        }


        /// <summary>
        /// Exucute Popup Keyboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExcuteFocused(object sender, RoutedEventArgs e) {
            // Same keyboard round trip as elsewhere: the current text goes in, inputText is
            // written back, and then focus moves to Cancel.
            string targetTextbox = ((TextBox)sender).Name;
            string content = ((TextBox)sender).Text;

            PopupKeyboardWindow newWindow = new PopupKeyboardWindow();
            newWindow.pos = pos;
            newWindow.inputText = content;
            newWindow.ShowDialog();
            ((TextBox)sender).Text = newWindow.inputText;

            btnCancel.Focusable = true;
            btnCancel.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            if (string.IsNullOrEmpty(txtBoxValue.Text)) {
                MessageBox.Show("Textbox is empty.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            returnValue = txtBoxValue.Text;
            this.Close();
        }

        #region Add or delete number to textbox
        private void executeDigitButton_Click(object sender, RoutedEventArgs e) {
            string targetButton = ((Button)sender).Name;
            // The button's caption is the text to insert.
            string content = ((Button)sender).Content.ToString();

            IInputElement element = Keyboard.FocusedElement;
            RoutedEvent eventPress = TextCompositionManager.TextInputEvent;
            // A text composition raised at the focused element is handled as typed text, so the
            // TextChanged filtering and the ten-character cap apply to the digit buttons too.
            var textInput = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, element, content));
            textInput.RoutedEvent = eventPress;
            element.RaiseEvent(textInput);
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e) {
            // Backspace is simulated as a key-down through the input manager, so it acts on
            // whichever element has keyboard focus.
            var key = Key.Back;
            var arg = new KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, key);
            arg.RoutedEvent = Keyboard.KeyDownEvent;
            System.Windows.Input.InputManager.Current.ProcessInput(arg);
        }

        private bool isInputTextBox(TextBox targetTxtBox) {
            bool isInputBox = false;

            // Only the text box named txtBoxValue accepts added or deleted keys.
            if (targetTxtBox.Name == "txtBoxValue") {
                isInputBox = true;
            }

            return isInputBox;
        }

        private void processAddKey(string inputString) {
            TextBox txtBox = new TextBox();
            // A detached TextBox comes back when focus is elsewhere; it fails the name test below,
            // so nothing is appended.
            txtBox = getFocusedTextbox();

            if (isInputTextBox(txtBox) == false) {
                return;
            }

            if (txtBox != null) {
                txtBox.Text += inputString;
                txtBox.Select(txtBox.Text.Length, 0);
                // 캐럿이 txtBox의 제일 마지막에 위치함
            }
        }

        private void processDeleteKey() {
            TextBox txtBox = new TextBox();
            txtBox = getFocusedTextbox();

            if (isInputTextBox(txtBox) == false) {
                return;
            }
            
            string txtValue = txtBox.Text;

            // An empty box stays empty, and 1234 becomes 123.
            if (txtValue.Length > 0) {
                txtBox.Text = txtValue.Substring(0, txtValue.Length - 1);
            }
            txtBox.Select(txtBox.Text.Length, 0);
            // 캐럿이 txtBox의 제일 마지막에 위치함
        }

        #endregion

        /// <summary>
        /// method
        /// </summary>
        #region Methods
        private TextBox getFocusedTextbox() {
            TextBox textBox = new TextBox();
            // When focus is not on a TextBox, a new detached TextBox is returned instead of null.
            // The type test compares full type names, so only an exact TextBox qualifies, not a
            // subclass.
            FrameworkElement focusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement; // FrameworkElement 부모요소
            if (focusedElement != null && focusedElement.GetType().ToString() == textBox.GetType().ToString()) {
                textBox = (TextBox)focusedElement;
            }

            return textBox;
        }
        #endregion

        private void txtBoxValue_TextChanged(object sender, TextChangedEventArgs e) {
            // Assigning Text here raises TextChanged again, and the recursion stops once a pass
            // changes nothing.
            txtBoxValue.Text = txtBoxValue.Text.Replace("?", "").Replace(";", "").Replace(" ", "");

            // Each pass drops only the last character, so pasting 13 characters re-enters this
            // handler until the text is cut back to 10. The caret is then placed at the end.
            if (txtBoxValue.Text.Length > 10) {
                txtBoxValue.Text = txtBoxValue.Text.Substring(0, txtBoxValue.Text.Length - 1);
                txtBoxValue.Select(txtBoxValue.Text.Length, 0);
            }
        }
    }
}
