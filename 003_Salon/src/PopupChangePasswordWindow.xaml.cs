/*
 * Shows a full-screen dialog that changes the admin password. The current password must equal
 * Global.AdminPwd, and the new password must be non-empty and match its confirmation. The new
 * value is written through pos.posSystemConfig, and only after that write succeeds is it copied
 * into Global.AdminPwd. On-screen digit and backspace buttons type into whichever password box has
 * keyboard focus by raising synthetic input events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    public partial class PopupChangePasswordWindow : Window
    {
        /// <summary>
        /// Gives access to the config store that persists the new password; set once in the
        /// constructor.
        /// </summary>
        private Pos pos;

        public PopupChangePasswordWindow(Pos pos)
        {
            InitializeComponent();

            Util.FullScreen(this);

            this.pos = pos;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts initial focus on the current-password box so the on-screen digit buttons type
            // there first.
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
                // Plain string comparison against the password held in memory; on a mismatch only
                // the current-password box is cleared.
                if (Global.AdminPwd != PwdCurrent.Password)
                {
                    MyMessageBox.Show("Enter correct current password.", "Not Match", MessageBoxButton.OK, MessageBoxImage.Warning);
                    PwdCurrent.Password = string.Empty;
                    PwdCurrent.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(PwdNew.Password))
                {
                    MyMessageBox.Show("Enter new password.", "Not Match", MessageBoxButton.OK, MessageBoxImage.Warning);
                    PwdNew.Focus();
                    return;
                }

                if (PwdNew.Password != PwdNewConfirm.Password || string.IsNullOrEmpty(PwdNewConfirm.Password))
                {
                    MyMessageBox.Show("Enter correct new password.", "Not Match", MessageBoxButton.OK, MessageBoxImage.Warning);
                    PwdNewConfirm.Password = string.Empty;
                    PwdNewConfirm.Focus();
                    return;
                }

                //Update to admin password.
                if(pos.posSystemConfig.UpdatePosSystemConfigToDB("AdminPwd", PwdNewConfirm.Password) == false)
                {
                    MyMessageBox.Show("Failed!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                // Updated only after the database write succeeds, so a failed write leaves the old
                // password in effect both in memory and in storage.
                Global.AdminPwd = PwdNewConfirm.Password;

                // Tells the ShowDialog caller that the change succeeded.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                // Any exception shows its message and returns before Close, so the dialog stays
                // open.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnOK_Click", MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }

            this.Close();
        }

        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).Name;
            // The button's caption becomes the typed text, so a button showing "7" types 7.
            string digit = ((Button)sender).Content.ToString();

            //get the element that has keyboard focus
            IInputElement focusedControl = Keyboard.FocusedElement;
            if (focusedControl == null)
            {
                MyMessageBox.Show("Select Target.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            RoutedEvent routedEvent = TextCompositionManager.TextInputEvent;
            // Raising TextInput on the focused element makes a password box insert the digit as if
            // it had been typed.
            focusedControl.RaiseEvent(new TextCompositionEventArgs
                    (
                        InputManager.Current.PrimaryKeyboardDevice,
                        new TextComposition(InputManager.Current, focusedControl, digit))
                    { RoutedEvent = routedEvent });
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            var key = Key.Back;
            // Builds a Backspace key-down with timestamp 0, then runs it through the input manager
            // so the focused box deletes one character.
            var keyArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key) { RoutedEvent = Keyboard.KeyDownEvent };
            InputManager.Current.ProcessInput(keyArgs);
        }
    }
}
