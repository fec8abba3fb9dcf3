/*
 * A full-screen dialog that changes the admin password. It checks the typed current password
 * against SalonDB.Global.AdminPwd and requires a non-empty new password typed twice the same way.
 * It writes the new value through the Pos system config first, and only after that write succeeds
 * does it update the in-memory value. On-screen digit and backspace buttons send their input to
 * whichever password box has keyboard focus, so focus decides where typed characters land.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// Interaction logic for PopupChangePasswordWindow.xaml
    /// </summary>
    public partial class PopupChangePasswordWindow : Window
    {
        private Pos pos;
        public PopupChangePasswordWindow(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focusing the current-password box on load gives the on-screen digit buttons a target
            // before the user taps any box.
            PwdCurrent.Focus();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A mismatch clears the box and refocuses it, so the keypad types straight into it
                // again.
                if (SalonDB.Global.AdminPwd != PwdCurrent.Password)
                {
                    SalonDB.MyMessageBox.Show("Enter correct current password.", "Not Match", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.PwdCurrent.Password = string.Empty;
                    this.PwdCurrent.Focus();
                    return;
                }
                if (string.IsNullOrEmpty(PwdNew.Password))
                {
                    SalonDB.MyMessageBox.Show("Enter new password.", "Not Match", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.PwdNew.Focus();
                    return;
                }
                if (PwdNew.Password != PwdNewConfirm.Password || string.IsNullOrEmpty(PwdNewConfirm.Password))
                {
                    SalonDB.MyMessageBox.Show("Enter correct new password.", "Not Match", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.PwdNewConfirm.Password = string.Empty;
                    this.PwdNewConfirm.Focus();
                    return;
                }

                // The database write comes before the in-memory update, so a failed write leaves
                // the old password in effect.
                if (!pos.posSystemConfig.UpdatePosSystemConfigToDB("AdminPwd", PwdNewConfirm.Password))
                {
                    SalonDB.MyMessageBox.Show("Failed!", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                SalonDB.Global.AdminPwd = PwdNewConfirm.Password;
                DialogResult = true;

            }
            catch (Exception ex)
            {
                // After an exception the method returns before Close, so the window stays open for
                // another try.
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : BtnOK_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.Close();
        }

        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string buttonName = ((System.Windows.Controls.Button)sender).Name;
            // The button's caption becomes the typed text, so a digit button's Content must be
            // exactly the characters to insert.
            string buttonKey = ((System.Windows.Controls.Button)sender).Content.ToString();

            System.Windows.IInputElement target = System.Windows.Input.Keyboard.FocusedElement;
            if (target == null)
            {
                SalonDB.MyMessageBox.Show("Select Target.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            System.Windows.RoutedEvent routedEvent = System.Windows.Input.TextCompositionManager.TextInputEvent;
            // Raising TextInput on the focused element makes the password box take the caption as
            // if it were typed.
            target.RaiseEvent(new System.Windows.Input.TextCompositionEventArgs(System.Windows.Input.InputManager.Current.PrimaryKeyboardDevice,
                        new System.Windows.Input.TextComposition(System.Windows.Input.InputManager.Current, target, buttonKey))
            { RoutedEvent = routedEvent });
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key key = Key.Back;
            // The Back key-down goes through InputManager, so it reaches the focused password box
            // as a real key press would.
            var e1 = new System.Windows.Input.KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key);
            e1.RoutedEvent = Keyboard.KeyDownEvent;
            System.Windows.Input.InputManager.Current.ProcessInput(e1);
        }
    }
}
