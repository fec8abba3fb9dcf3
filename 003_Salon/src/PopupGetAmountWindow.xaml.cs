/*
 * Collects an amount from an on-screen keypad: the digit, dot and Back buttons feed the focused
 * text box as if typed, and ENT checks the text and returns it through returnValue with
 * DialogResult true. Callers set titleName before showing the window and read returnValue only
 * after a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    public partial class PopupGetAmountWindow : Window
    {
        public Pos pos;
        public string titleName;
        /// <summary>
        /// Stays null unless ENT accepts the entry, so Cancel leaves it null.
        /// </summary>
        public string returnValue = null;

        public PopupGetAmountWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            titleWindow.Content = titleName;
            txtBoxValue.Focus();
        }

        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
            // Back is sent as a synthetic KeyDown through the input manager, so the focused
            // control deletes text exactly as it would for a physical Back key.
            if (((Button)sender).Name == "btnBackSpace")
            {
                KeyEventArgs keyArgs = new KeyEventArgs(Keyboard.PrimaryDevice,
                        Keyboard.PrimaryDevice.ActiveSource, 0, Key.Back);
                keyArgs.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(keyArgs);
            }
            else
            {
                // Other keys raise TextInput with the button's caption as the text, so pressing 1,
                // then the dot, then 5 inserts "1.5" at the caret; if nothing has focus, the ?.
                // skips the event.
                string pressedButtonContent = ((Button)sender).Content.ToString();
                IInputElement keyboardFocus = Keyboard.FocusedElement;
                RoutedEvent textCompositionEvent = TextCompositionManager.TextInputEvent;
                keyboardFocus?.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, keyboardFocus, pressedButtonContent))
                {
                    RoutedEvent = textCompositionEvent
                });
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            if (!Util.checkCurrencyNumber(txtBoxValue.Text))
            {
                MyMessageBox.Show("It must be numeric.", "Error :", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // The stored value comes from Util.getNumeric rather than the raw text; setting
                // DialogResult closes a window opened with ShowDialog.
                returnValue = Util.getNumeric(txtBoxValue.Text);
                this.DialogResult = true;
            }
        }
    }
}
