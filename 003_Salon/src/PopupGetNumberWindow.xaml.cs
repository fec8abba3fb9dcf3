/*
 * Collects a number typed on an on-screen keypad. The caller sets titleName, shows the dialog, and
 * reads returnValue when DialogResult is true. The keypad buttons are not focusable, so focus
 * stays in txtBoxValue. btnKey_Click feeds digits or Backspace to the focused element as if they
 * had been typed, and ENT checks the text through Util before accepting it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Salon;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// PopupGetNumberWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetNumberWindow : Window
    {
        public Pos pos;
        public string titleName;
        /// <summary>
        /// Set only when ENT accepts the text; after Cancel it stays null.
        /// </summary>
        public string returnValue;

        public PopupGetNumberWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            titleWindow.Content = titleName;
            // btnKey_Click sends its input to Keyboard.FocusedElement, so the text box has to hold
            // focus from the start.
            txtBoxValue.Focus();
        }

        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
            Key k;
            KeyEventArgs myEventArgs;

            // The Back button is recognised by its Name, and every other button types its Content.
            if (((Button)sender).Name.ToString() == "btnBackSpace")
            {
                k = Key.Back;
                myEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, k)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };
                // ProcessInput routes a synthetic KeyDown through the input system, so the focused
                // TextBox deletes the character before the caret as it would for a physical
                // Backspace.
                InputManager.Current.ProcessInput(myEventArgs);
            }
            else
            {
                string pressedButtonContent = ((Button)sender).Content.ToString();

                IInputElement focusedElement = Keyboard.FocusedElement;

                // With nothing focused, a digit press is ignored.
                if (focusedElement != null)
                {
                    var textInputEvent = TextCompositionManager.TextInputEvent;
                    // Raising TextInput on the focused element inserts the button's text at the
                    // caret; pressing "7" types 7.
                    focusedElement.RaiseEvent(
                        new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
                                                        new TextComposition(InputManager.Current, focusedElement, pressedButtonContent)) 
                    { RoutedEvent = textInputEvent });
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            if (Util.checkNumericNumber(txtBoxValue.Text))
            {
                returnValue = Util.getNumeric(txtBoxValue.Text);
                // Setting DialogResult on a modal window closes it, so no Close call follows.
                this.DialogResult = true;
            }
            else
            {
                // The window stays open, so the user can correct the entry.
                MyMessageBox.Show("It's not numeric.", "Error :", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
