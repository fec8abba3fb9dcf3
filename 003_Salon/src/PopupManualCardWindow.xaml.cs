/*
 * Collects a card number on a touch screen, plus an expiry date for credit cards. Window_Loaded
 * hides the expiry field in gift or reward mode. btnOK_Click validates the input, stores it in
 * cardID and cardExpDate, and closes with DialogResult true only when the checks pass. Text comes
 * from on-screen digit and backspace buttons that inject input into the focused box, or from a
 * full keyboard popup handled by ExcuteFocused.
 */
using System;
using SalonDB;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// popupmanualcardwindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupManualCardWindow : Window
    {
        public Pos pos;
        public string cardID;
        public string cardExpDate;
        /// <summary>
        /// Read in Window_Loaded and btnOK_Click, so it has to be set before the window is shown.
        /// </summary>
        public bool IsGiftOrReward;

        public PopupManualCardWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtBoxCardID.Focus();

            if (IsGiftOrReward)
            {
                TopTitle.Content = "Enter Card Number";
                GrdExpDate.Visibility = Visibility.Collapsed;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both fields are filled before validation, so they hold the trimmed text even
                // when a check fails. They are meaningful to the caller only when DialogResult is
                // true.
                cardID = txtBoxCardID.Text.Trim();
                cardExpDate = txtBoxCardExpDate.Text.Trim();

                if (!IsGiftOrReward)
                {
                    if (cardID.Length == 0)
                    {
                        MyMessageBox.Show("Enter credit card number.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxCardID.Focus();
                        return;
                    }
                    // Only the length is checked: a 15- or 16-character entry passes and a
                    // 14-character one is rejected, whatever the characters are.
                    if (cardID.Length != 15 && cardID.Length != 16)
                    {
                        MyMessageBox.Show("Enter correct credit card number.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxCardID.Focus();
                        return;
                    }
                    // The expiry must be exactly four characters, such as 0927, with no format or
                    // date check.
                    if (cardExpDate.Length != 4)
                    {
                        MyMessageBox.Show("Enter expiration date.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxCardExpDate.Focus();
                        return;
                    }
                }
                else
                {
                    //Gift card 또는 Reward card인 경우에는 14 또는 15자리 kiosk card 등록이므로 카드 자리수를 확인하지 않는다.
                    //그리고 expiration date는 확인하지 않는다. 

                    if (cardID.Length == 0)
                    {
                        MyMessageBox.Show("Enter card number.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxCardID.Focus();
                        return;
                    }
                }
                
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnOK_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            DialogResult = true;
            this.Close();
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)sender).Name;
            string inputText = ((TextBox)sender).Text;

            PopupKeyboardWindow keyboardWindow = new PopupKeyboardWindow();
            keyboardWindow.pos = pos;
            keyboardWindow.inputText = inputText;

            // The keyboard popup starts with the box's current text, and once it closes its
            // inputText replaces the box's text.
            keyboardWindow.ShowDialog();

            ((TextBox)sender).Text = keyboardWindow.inputText;

            //키보드 창이 닫히고나서 포커스를 주지 않으면 키보드가 지워지지 않는 문제발생.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).Name;
            string strButtonValue = ((Button)sender).Content.ToString();

            IInputElement target = Keyboard.FocusedElement;

            RoutedEvent routedEvent = TextCompositionManager.TextInputEvent;

            // The button caption is raised as a TextInput event on the focused element, so a
            // focused TextBox inserts it at the caret as if it were typed.
            target.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, target, strButtonValue)) { RoutedEvent = routedEvent });
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key key = Key.Back;

            // A synthetic Back key-down with timestamp 0 is pushed through the input manager, so
            // the focused TextBox deletes the character before the caret.
            var keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice,Keyboard.PrimaryDevice.ActiveSource, 0, key)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
            InputManager.Current.ProcessInput(keyEventArgs);
        }
    }
}
