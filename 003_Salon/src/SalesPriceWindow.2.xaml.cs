/*
 * Lets the user override the price of a selected service before it is sold. The text box is seeded
 * with the service's price and can be edited with on-screen digits, backspace, reset, clear, or a
 * popup keyboard. OK converts the text to a double and returns it in outPrice only when it is
 * greater than zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;


namespace Salon {
    /// <summary>
    /// SalesPriceWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SalesPriceWindow : Window {
        public Pos pos;
        public SalonDB.Service selectedService;
        /// <summary>
        /// Valid only when the dialog returns true; otherwise it may hold a rejected value.
        /// </summary>
        public double outPrice;

        public SalesPriceWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            lblName.Content = selectedService.Service_Name;
            lblDesc.Content = selectedService.Service_Description;
            txtBoxPrice.Text = String.Format("{0:#,##0.00}", selectedService.Service_Price);
            txtBoxPrice.Focus();
            
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            try {
                // Empty or non-numeric text throws a FormatException, which is reported below.
                outPrice = Convert.ToDouble(txtBoxPrice.Text.Trim());
                // Zero and negative prices are rejected, and the dialog stays open with the box
                // focused.
                if (outPrice <= 0.0) {
                    SalonDB.MyMessageBox.Show("Enter the correct price.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxPrice.Focus();
                    return;
                }
            } catch (Exception ex) {
                SalonDB.MyMessageBox.Show("Error : btnOK_Click()\n\n" + ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// The text box is edited through a modal popup keyboard, and its result replaces the box's
        /// text.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e) {
            string name = (sender as TextBox).Name;
            string valueText = (sender as TextBox).Text;
            PopupKeyboardWindow popup = new PopupKeyboardWindow();
            popup.pos = pos;
            popup.inputText = valueText;
            popup.ShowDialog();

            (sender as TextBox).Text = popup.inputText;
            // Moving focus to btnClose means the text box has to gain focus again to reopen the
            // popup.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void executeDigitButton_Click(object sender, RoutedEventArgs e)  {
            string name = (sender as Button).Name;
            string txt = (sender as Button).Content.ToString();
            IInputElement target = Keyboard.FocusedElement;
            RoutedEvent routedEvent = TextCompositionManager.TextInputEvent;
            // The caption is delivered as TextInput to whatever element has keyboard focus.
            target.RaiseEvent(new TextCompositionEventArgs( InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, target, txt)){ RoutedEvent=routedEvent});
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e) {
            Key key = Key.Back;
            KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
            InputManager.Current.ProcessInput(args);
        }

        private void btnReset_Click(object sender, RoutedEventArgs e) {
            // Restores the service's original price in the same format as on load.
            txtBoxPrice.Text = String.Format("{0:#,##0.00}", selectedService.Service_Price);
        }

        private void btnClear_Click(object sender, RoutedEventArgs e) {
            // Leaves the box empty, so OK fails conversion until a value is entered.
            txtBoxPrice.Text = String.Empty;
        }



    }
}
