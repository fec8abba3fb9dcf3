/*
 * Lets staff override a service's price before it is charged. The caller sets selectedService,
 * shows the dialog, and reads outPrice when DialogResult is true. Window_Loaded fills the labels
 * and the formatted price. The non-focusable keypad injects digits, the dot and Backspace into the
 * focused box. Reset restores the service price, and OK accepts only a positive number.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Salon;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// SalesPriceWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SalesPriceWindow : Window
    {
        public Pos pos;
        public Service selectedService;
        public double outPrice;

        public SalesPriceWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblName.Content = selectedService.Service_Name;
            lblDesc.Content = selectedService.Service_Description;
            // "#,##0.00" adds group separators and two decimals in the current culture, so 1234.5
            // shows as "1,234.50".
            txtBoxPrice.Text = string.Format("{0:#,##0.00}", selectedService.Service_Price);
            txtBoxPrice.Focus();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                outPrice = Convert.ToDouble(txtBoxPrice.Text.Trim());
                // Zero and negative values are refused and the dialog stays open, although
                // outPrice already holds the refused value.
                if (outPrice <= 0)
                {
                    MyMessageBox.Show("Enter the correct price.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxPrice.Focus();
                    return;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error : btnOK_Click()" + "\n\n" + ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            this.DialogResult = true;
            this.Close();
        }

        #region Keyboard

        /// <summary>
        /// Opens PopupKeyboardWindow seeded with the box's text and writes back its inputText once
        /// it closes; btnClose is made focusable first so Focus can move focus off the box.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string txtName = ((TextBox)sender).Name.ToString();
            string txtValue = ((TextBox)sender).Text.ToString();

            PopupKeyboardWindow dlg = new PopupKeyboardWindow();
            dlg.pos = pos;
            dlg.inputText = txtValue;
            dlg.ShowDialog();
            ((TextBox)sender).Text = dlg.inputText;

            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void executeDigitButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string btnName = ((Button)sender).Name.ToString();
            string digitButtonText = ((Button)sender).Content.ToString();

            // The text goes to whatever holds keyboard focus, normally txtBoxPrice, which
            // Window_Loaded focuses and the non-focusable keypad buttons never take.
            IInputElement ie = Keyboard.FocusedElement;
            var routedEvent = TextCompositionManager.TextInputEvent;
            ie.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, ie, digitButtonText)) { RoutedEvent = routedEvent });
        }

        private void btnBackSpace_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Key key = Key.Back;
            var myEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
            // A synthetic KeyDown for Back deletes the character before the caret in the focused
            // box.
            InputManager.Current.ProcessInput(myEventArgs);
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Puts back the service's own price in the same format as Window_Loaded, dropping any
            // edits.
            txtBoxPrice.Text = string.Format("{0:#,##0.00}", selectedService.Service_Price);
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // OK on the empty box then reports a conversion error rather than a price.
            txtBoxPrice.Text = string.Empty;
        }

        #endregion
    }
}
