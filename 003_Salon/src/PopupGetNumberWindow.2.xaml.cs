/*
 * A numeric entry dialog driven by on-screen keys. Digit buttons send their caption as text input
 * to the focused element, normally txtBoxValue. The backspace button sends a synthetic Back key
 * press. Enter accepts the text only if Util.checkNumericNumber passes, and it stores
 * Util.getNumeric's result in returnValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;

namespace Salon {
    /// <summary>
    /// PopupGetNumberWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetNumberWindow : Window {
        public Pos pos;
        public string titleName;
        public string returnValue;

        public PopupGetNumberWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            titleWindow.Content = titleName;
            txtBoxValue.Focus();
        }

        private void btnKey_Click(object sender, RoutedEventArgs e) {
            // The key is pushed through InputManager as a real KeyDown, so the focused text box
            // deletes at its caret the same way as for a physical key.
            if ((sender as Button).Name == "btnBackSpace") {
                // Back Space
                Key key = Key.Back;
                KeyEventArgs args = new KeyEventArgs(
                     Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };
                InputManager.Current.ProcessInput(args);
            } else {
                // Number
                string inputKey = "";
                // The button caption, such as "7", is the text that gets inserted.
                inputKey = (sender as Button).Content.ToString();
                IInputElement keyTarget = Keyboard.FocusedElement;
                // With nothing focused, the press is ignored.
                if (keyTarget != null) {
                    TextCompositionEventArgs te = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
                    new TextComposition(InputManager.Current, keyTarget, inputKey))
                    {
                        RoutedEvent = TextCompositionManager.TextInputEvent
                    };
                    keyTarget.RaiseEvent(te);
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            this.Close();
        }

        private void btnENT_Click(object sender, RoutedEventArgs e) {
            if (Util.checkNumericNumber(txtBoxValue.Text)) {
                returnValue = Util.getNumeric(txtBoxValue.Text);
                // Setting DialogResult on a modal window closes it. On invalid input the window
                // stays open for correction.
                DialogResult = true;
            } else {
                MyMessageBox.Show("It's not numeric.", "Error :", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
