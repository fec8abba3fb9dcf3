/*
 * An on-screen keyboard control that sends text and key presses to whichever element has keyboard
 * focus, by pushing synthetic input through the WPF InputManager. Shift and Caps Lock state live
 * in two bool dependency properties, and SetKey relabels the buttons between a shifted and an
 * unshifted layout. WriteText types the clicked button's current label, so the layout SetKey last
 * applied decides which character comes out. Shift lasts for one character and then the layout
 * reverts, while Caps Lock stays until it is pressed again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Belrolix.Keyboard
{
    /// <summary>
    /// Logic for VirtualKeyboard.xaml
    /// </summary>
    public partial class VirtualKeyboard : UserControl
    {
        /// <summary>
        /// One-shot shift flag, stored as a dependency property defaulting to false so XAML can
        /// bind to it; it is only true while Caps Lock is off.
        /// </summary>
        public bool IsShiftPressed
        {
            get => (bool)this.GetValue(IsShiftPressedProperty);
            set => this.SetValue(IsShiftPressedProperty, value);
        }
        public static readonly DependencyProperty IsShiftPressedProperty = DependencyProperty.Register(
            nameof(IsShiftPressed), typeof(bool), typeof(VirtualKeyboard), new PropertyMetadata(false));

        /// <summary>
        /// Caps Lock flag, also a dependency property defaulting to false; while it is true,
        /// PressShift does nothing.
        /// </summary>
        public bool IsCapsLockPressed
        {
            get => (bool)this.GetValue(IsCapsLockPressedProperty);
            set => this.SetValue(IsCapsLockPressedProperty, value);
        }
        public static readonly DependencyProperty IsCapsLockPressedProperty = DependencyProperty.Register(
            nameof(IsCapsLockPressed), typeof(bool), typeof(VirtualKeyboard), new PropertyMetadata(false));

        public VirtualKeyboard()
        {
            InitializeComponent();
        }

        private void WriteText(object sender, RoutedEventArgs e)
        {
            // The character is the button's displayed label, so shifted symbols come from the
            // label SetKey set, with no case conversion done here.
            string character = ((Button)sender).Content.ToString();


            // The label was read above before the layout is reset, so this key still types its
            // shifted form; only the next key returns to the unshifted layout.
            if (IsShiftPressed)
            {
                IsShiftPressed = false;
                SetKey(IsShiftPressed);
            }
            else if (!IsCapsLockPressed)
            {
                character = ((Button)sender).Content.ToString();
            }

            //Write with the primary device
            var e1 = new TextCompositionEventArgs(System.Windows.Input.Keyboard.PrimaryDevice,
                new TextComposition(InputManager.Current, System.Windows.Input.Keyboard.FocusedElement, character))
            {
                RoutedEvent = TextInputEvent,

            };
            // ProcessInput raises TextInput against Keyboard.FocusedElement as if the text came
            // from the physical keyboard; if nothing has focus, the composition has no target.
            InputManager.Current.ProcessInput(e1);
        }

        private void PressSpecialKey(object sender, RoutedEventArgs e)
        {
            // The button's Tag must carry the Key to send; a null Tag makes the unboxing cast
            // throw.
            Key key = (Key)((Button)sender).Tag;
            // Only a KeyDown with timestamp 0 is raised, with no matching KeyUp; this suits keys
            // such as Backspace or Enter that act on key-down.
            var e1 = new KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, key)
            {
                RoutedEvent = KeyDownEvent,

            };
            InputManager.Current.ProcessInput(e1);
        }

        private void PressShift(object sender, RoutedEventArgs e)
        {
            // Shift is ignored while Caps Lock is on, so the two flags are never both true and
            // WriteText never has to clear Shift under Caps Lock.
            if (!IsCapsLockPressed)
            {
                IsShiftPressed = !IsShiftPressed;
                SetKey(IsShiftPressed);
            }
        }

        private void PressCapsLock(object sender, RoutedEventArgs e)
        {
            // Toggling Caps Lock also cancels a pending Shift, and the layout then follows Caps
            // Lock alone. For example, with Shift on, pressing Caps Lock gives Caps true, Shift
            // false and the upper layout, and pressing it again gives the lower layout.
            IsCapsLockPressed = !IsCapsLockPressed;
            IsShiftPressed = false;
            SetKey(IsCapsLockPressed);
        }

        /// <summary>
        /// When up is true, every key gets its shifted label: capitals plus the symbols above
        /// digits and punctuation. When it is false, every key gets its base label, so Caps Lock
        /// here also shifts digits and punctuation, not only letters.
        /// </summary>
        private void SetKey(bool up)
        {
            if (up)
            {
                BtnBackQuote.Content = "~";
                Btn1.Content = "!";
                Btn2.Content = "@";
                Btn3.Content = "#";
                Btn4.Content = "$";
                Btn5.Content = "%";
                Btn6.Content = "^";
                Btn7.Content = "&";
                Btn8.Content = "*";
                Btn9.Content = "(";
                Btn0.Content = ")";
                BtnMinus.Content = "_";
                BtnEqual.Content = "+";
                BtnQ.Content = "Q";
                BtnW.Content = "W";
                BtnE.Content = "E";
                BtnR.Content = "R";
                BtnT.Content = "T";
                BtnY.Content = "Y";
                BtnU.Content = "U";
                BtnI.Content = "I";
                BtnO.Content = "O";
                BtnP.Content = "P";
                BtnLeftBox.Content = "{";
                BtnRightBox.Content = "}";
                BtnRightBackSlash.Content = "|";

                BtnA.Content = "A";
                BtnS.Content = "S";
                BtnD.Content = "D";
                BtnF.Content = "F";
                BtnG.Content = "G";
                BtnH.Content = "H";
                BtnJ.Content = "J";
                BtnK.Content = "K";
                BtnL.Content = "L";
                BtnSemiColon.Content = ":";
                BtnSingleQuote.Content = "\"";

                BtnZ.Content = "Z";
                BtnX.Content = "X";
                BtnC.Content = "C";
                BtnV.Content = "V";
                BtnB.Content = "B";
                BtnN.Content = "N";
                BtnM.Content = "M";
                BtnComma.Content = "<";
                BtnDot.Content = ">";
                BtnSlash.Content = "?";
            }
            else
            {
                BtnBackQuote.Content = "`";
                Btn1.Content = "1";
                Btn2.Content = "2";
                Btn3.Content = "3";
                Btn4.Content = "4";
                Btn5.Content = "5";
                Btn6.Content = "6";
                Btn7.Content = "7";
                Btn8.Content = "8";
                Btn9.Content = "9";
                Btn0.Content = "0";
                BtnMinus.Content = "-";
                BtnEqual.Content = "=";
                BtnQ.Content = "q";
                BtnW.Content = "w";
                BtnE.Content = "e";
                BtnR.Content = "r";
                BtnT.Content = "t";
                BtnY.Content = "y";
                BtnU.Content = "u";
                BtnI.Content = "i";
                BtnO.Content = "o";
                BtnP.Content = "p";
                BtnLeftBox.Content = "[";
                BtnRightBox.Content = "]";
                BtnRightBackSlash.Content = "\\";

                BtnA.Content = "a";
                BtnS.Content = "s";
                BtnD.Content = "d";
                BtnF.Content = "f";
                BtnG.Content = "g";
                BtnH.Content = "h";
                BtnJ.Content = "j";
                BtnK.Content = "k";
                BtnL.Content = "l";
                BtnSemiColon.Content = ";";
                BtnSingleQuote.Content = "'";

                BtnZ.Content = "z";
                BtnX.Content = "x";
                BtnC.Content = "c";
                BtnV.Content = "v";
                BtnB.Content = "b";
                BtnN.Content = "n";
                BtnM.Content = "m";
                BtnComma.Content = ",";
                BtnDot.Content = ".";
                BtnSlash.Content = "/";
            }
        }
    }
}
