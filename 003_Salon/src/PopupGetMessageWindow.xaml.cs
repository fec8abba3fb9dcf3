/*
 * Shows a full-screen text entry dialog that opens an on-screen keyboard popup, takes its title
 * from titleName, and returns the typed text in returnValue when Enter is pressed. Key buttons
 * inject input into whichever element has keyboard focus, and Window_Loaded gives that focus to
 * the text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for PopupGetMessageWindow.xaml
    /// </summary>
    public partial class PopupGetMessageWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// Read once in Window_Loaded, so it must be set before the window is shown.
        /// </summary>
        public string titleName;
        public string returnValue;

        public PopupGetMessageWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);

		    PopKeyboard.IsOpen = true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.titleWindow.Content = titleName;
            this.txtBoxValue.Focus();
		}
        /// <summary>
        /// Backspace is sent as a synthesized KeyDown of Key.Back through the input manager, so the
        /// focused text box deletes as if a real key were pressed. Any other button's content is
        /// raised as a TextInput event on the focused element, and nothing happens if no element
        /// has focus.
        /// </summary>
        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Name == "btnBackSpace")
            {
                Key key = Key.Back;

                KeyEventArgs ke = new KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice,
                    System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, key);
                ke.RoutedEvent = Keyboard.KeyDownEvent;

                InputManager.Current.ProcessInput(ke);

                return;
            }

            String keyText = (sender as Button).Content.ToString();

            IInputElement target = Keyboard.FocusedElement;

            if (target != null)
            {
                RoutedEvent myEvent = TextCompositionManager.TextInputEvent;

                target.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
                    new TextComposition(InputManager.Current, target, keyText)) { RoutedEvent = myEvent }
                );
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close() ;
           
        }

        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
             // returnValue is written only here, so after a cancel it keeps whatever it held
             // before.
             returnValue = this.txtBoxValue.Text;
             DialogResult = true;
            
        }

        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
