/*
 * Full-screen dialog for editing the card tip of one order detail. The caller sets the
 * description, employee, tip and OrderDetailsID properties before showing it, and Window_Loaded
 * copies them into the text boxes. OK reloads the order detail by ID, sets Card_tip and saves it;
 * the window closes only while BoOK is still true. Cancel sets BoOK to false. On-screen digit and
 * backspace buttons raise synthetic input on the focused element. The card-reader helpers enable
 * the pos reader and poll it until it stops delivering data or a stop is requested.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using SalonDB;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Media.Animation;
using System.ComponentModel;
using File = System.IO.File;
using POSLink;
using System.Windows.Threading;

namespace Salon
{
    /// <summary>
    /// Interaction logic for TipSplitWindow.xaml
    /// </summary>
    public partial class TipSplitWindow : System.Windows.Window
    {
        public Pos pos;

        public string ServiceDescription { get; set; }
        public string EmployeeName { get; set; }
        public string OrderNumber { get; set; }
        public string OrderDetailsID { get; set; }
        public string TipAmount { get; set; }

        public bool BoOK { get; set; }

        private volatile bool _shouldStop;
        private BackgroundWorker backWorker;


        public TipSplitWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog already closes it.
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtServiceName.Text = ServiceDescription;
            this.txtEmpName.Text = EmployeeName;
            this.txtTipAmount.Text = TipAmount;
            // Selecting the prefilled amount lets the first keypad digit replace it rather than
            // append to it.
            this.txtTipAmount.SelectAll();
            this.txtTipAmount.Focus();
        }
        #region Keyboard
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string ControlName = ((Control)sender).Name;
            string OriText = ((TextBox)sender).Text;
            // The popup keyboard starts with the box's current text, and its inputText is written
            // back after it closes.
            PopupKeyboardWindow window = new PopupKeyboardWindow();
            window.pos = this.pos;
            window.inputText = OriText;
            window.ShowDialog();
            ((TextBox)sender).Text = window.inputText;
            btnCancel.Focusable = true;
            btnCancel.Focus();
        }
        #endregion


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.BoOK = true;

                // updateTipAmount may set BoOK to false on a failed save or an exception, which
                // keeps the window open.
                updateTipAmount();
                if (this.BoOK)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnOK_Click",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void updateTipAmount()
        {
            try
            {
                if (this.txtTipAmount.Text == "")
                {
                    this.txtTipAmount.Text = "0";
                }


                OrderDetail tipUpdateOrderDetail = new OrderDetail();
                // If no detail matches the ID, BoOK keeps the true set by btnOK_Click, so the
                // window closes without a save. A non-numeric ID throws and is caught below.
                if (tipUpdateOrderDetail.GetOneOrderDetailFromOrderDetailID(Convert.ToUInt64(this.OrderDetailsID)))
                {
                    tipUpdateOrderDetail.Card_tip = Convert.ToDouble(this.txtTipAmount.Text);
                    // BoOK takes the save result, so a failed update leaves the dialog open.
                    this.BoOK = tipUpdateOrderDetail.updateOrderDetailToDB();
                }
            }
            catch (Exception ex)
            {
                this.BoOK = false;
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : updateTipAmount",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        #region "Keyboard function"
        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string controlName = ((Control)sender).Name;
            string inputString = ((Button)sender).Content.ToString();

            IInputElement focusedElement = System.Windows.Input.Keyboard.FocusedElement;
            // Raises a TextInput event on the focused element, as if the button's text were typed.
            // For example, a button showing "5" inserts "5" at the caret of the focused TextBox.
            focusedElement.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, focusedElement, inputString)) { RoutedEvent = TextCompositionManager.TextInputEvent });
        }
        #endregion


        #region Backspace
        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            // Builds a Back key-down event with timestamp 0 and routes it through the input
            // manager, so the focused control handles it as a real Backspace.
            KeyEventArgs eBack = new KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Back) { RoutedEvent = UIElement.KeyDownEvent };
            InputManager.Current.ProcessInput(eBack);
        }


        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool isInputBox = false;

            // Only the box with this name accepts keypad edits through processAddKey and
            // processDeleteKey.
            if (targetTxtBox.Name == "txtBoxGiftCardID")
            {
                isInputBox = true;
            }

            return isInputBox;
        }

        private void processAddKey(string inputString)
        {
            TextBox targetTxtBox = new TextBox();

            targetTxtBox = getFocusedTextbox();

            if (!isInputTextBox(targetTxtBox))
            {
                return;
            }

            if (targetTxtBox != null)
            {
                // Appends, then moves the caret to the end so the next key follows the new
                // character.
                targetTxtBox.Text += (inputString);
                targetTxtBox.Select(targetTxtBox.Text.Length, 0);
            }
        }

        private void processDeleteKey()
        {
            TextBox targetTxtBox = new TextBox();

            targetTxtBox = getFocusedTextbox();
            if (!isInputTextBox(targetTxtBox))
            {
                return;
            }

            string oldStr = targetTxtBox.Text;
            if (oldStr.Length > 0)
            {
                // Drops the last character: "12.5" becomes "12.", and an empty box stays empty.
                targetTxtBox.Text = oldStr.Substring(0, oldStr.Length - 1);
            }
            targetTxtBox.Select(targetTxtBox.Text.Length, 0);
        }

        private TextBox getFocusedTextbox()
        {
            // If focus is not on a TextBox, a new detached TextBox is returned instead of null.
            // Its empty name then fails isInputTextBox, so callers do nothing.
            TextBox targetTxtBox = new TextBox();

            FrameworkElement focusedControl = FocusManager.GetFocusedElement(this) as FrameworkElement;
            // Compares full type names, so only an exact TextBox matches and subclasses do not.
            if ((focusedControl != null) && (focusedControl.GetType().ToString() == targetTxtBox.GetType().ToString()))
            {
                targetTxtBox = (TextBox)focusedControl;
            }

            return targetTxtBox;
        }

        private void txtName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        #endregion

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }


        private void enableMSR()
        {
            // Both flags change together. The reader must be enabled, and data events enabled,
            // before a swipe is reported.
            this.pos.MSR.activeMsr.DeviceEnabled = true;
            this.pos.MSR.activeMsr.DataEventEnabled = true;
        }

        private void disableMSR()
        {
            this.pos.MSR.activeMsr.DeviceEnabled = false;
            this.pos.MSR.activeMsr.DataEventEnabled = false;
        }

        private void processCardAccount()
        {
            if (Global.AvailOposSwipeCard)
            {
                if (this.pos.MSR != null)
                {
                    enableMSR();
                }
            }
            try
            {
                // _shouldStop is volatile, so a stop set from another thread is seen by this loop.
                // Under the UnifiedPOS model, delivering a data event resets DataEventEnabled to
                // false, which also ends the loop after a swipe. The inner break can fire only if
                // the flag turns false between the two reads and an account number is present.
                while (this.pos.MSR.activeMsr.DataEventEnabled && !_shouldStop)
                {
                    if (!this.pos.MSR.activeMsr.DataEventEnabled)
                    {
                        if (!string.IsNullOrEmpty(this.pos.MSR.activeMsr.AccountNumber))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error",
                                          MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Disabling uses the same conditions as enabling, so the reader is only turned off
            // here if this method turned it on.
            if (Global.AvailOposSwipeCard)
            {
                if (this.pos.MSR != null)
                {
                    this.disableMSR();
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.BoOK = false;
            this.Close();
        }

    }
}
