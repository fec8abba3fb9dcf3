/*
 * An on-screen keypad dialog for entering an amount. The caller sets titleName, which is shown on
 * load, and reads returnValue after the dialog returns true. Keypad buttons inject keystrokes into
 * whichever element has keyboard focus, normally txtBoxValue, which is focused at load. Enter
 * accepts the text only if Util.checkCurrencyNumber passes, and stores Util.getNumeric of it.
 */
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// PopupGetAmountWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetAmountWindow
    {
        #region < variables >

        public Pos pos;
        public string titleName;
        public string returnValue;

        #endregion

        public PopupGetAmountWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        // initialize window
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            titleWindow.Content = titleName;
            txtBoxValue.Focus();
        }

        #region <button event>

        /// <summary>
        /// Backspace is simulated as a KeyDown of Key.Back through InputManager, so the focused
        /// text box deletes at its caret; every other button sends its Content text as a TextInput
        /// event, inserting it as if typed. With nothing focused, the digit is dropped.
        /// </summary>
        private void btnKey_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (((System.Windows.Controls.Button)sender).Name == "btnBackSpace")
            {
                var key = Key.Back;

                InputManager.Current.ProcessInput(
                    new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key) { RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent });
                return;
            }
            else
            {
                string value = ((System.Windows.Controls.Button)sender).Content.ToString();
                var target = Keyboard.FocusedElement;
                var routedEvent = System.Windows.Input.TextCompositionManager.TextInputEvent;
                if (target != null)
                    target.RaiseEvent(
                        new System.Windows.Input.TextCompositionEventArgs
                            (InputManager.Current.PrimaryKeyboardDevice,
                            new TextComposition(InputManager.Current, target, value)) { RoutedEvent = routedEvent });
            }
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting DialogResult to false tells a ShowDialog caller that no amount was entered.
            DialogResult = false;
            this.Close();
        }

        private void btnENT_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Util.checkCurrencyNumber(txtBoxValue.Text))
            {
                returnValue = Util.getNumeric(txtBoxValue.Text);
                // On a window shown with ShowDialog, setting DialogResult closes it, so no Close
                // call is needed here.
                DialogResult = true;
                return;
            }
            else
            {
                // Invalid text keeps the dialog open so the user can correct it.
                MyMessageBox.Show("It must be numeric.", "Error :",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        #endregion
    }
}
