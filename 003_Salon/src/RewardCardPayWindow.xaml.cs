/*
 * Runs a full-screen dialog that reads a reward card number and accepts it only if it matches a
 * usable card in pos.rewardcardList. The number comes from the on-screen digit buttons, which send
 * simulated keystrokes to the focused element, or from a magnetic stripe reader. For the reader, a
 * BackgroundWorker polls until a swipe arrives, and its completion handler copies the account
 * number into the text box and starts a new worker. OK and Cancel must disable the reader and
 * unhook that worker before closing, or it would restart itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Linq;

namespace Salon
{
    public partial class RewardCardPayWindow
    {
        public Pos pos;
        /// <summary>
        /// Assigned only by a successful checkRewardCard. The caller reads it after the dialog
        /// closes. Cancel never assigns it.
        /// </summary>
        public RewardCard selectedRewardCard;
        public Card newCard;

        /// <summary>
        /// Written on the UI thread and read by the polling loop on the worker thread, so volatile
        /// is needed for the loop to see the write. Nothing here resets it, so any later worker
        /// would leave its loop at once.
        /// </summary>
        private volatile bool _shouldStop;

        public RewardCardPayWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
            DialogResult = false;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtBoxRewardCardID.Focus();
            // The same guard appears in OK and Cancel. backWorker exists only when this condition
            // holds, so stopBackGroundThread is called only under it.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableSwipeCard();
            }
        }

        private void ExcuteFocused(Object sender, RoutedEventArgs e)
        {
            var objectName = ((TextBox)sender).Name;
            var inputText = ((TextBox)sender).Text;
            PopupKeyboardWindow wind = new PopupKeyboardWindow();
            wind.pos = this.pos;
            wind.inputText = inputText;
            wind.ShowDialog();
            ((TextBox)sender).Text = wind.inputText;
            btnCancel.Focusable = true;
            btnCancel.Focus();
        }
        /// <summary>
        /// Returns true and stores the match in selectedRewardCard only when the ID is non-empty,
        /// at most 16 characters after Util.getNumeric, found in the list by exact string match,
        /// and not "Not Available". Every failure shows its own message and returns false.
        /// </summary>
        private bool checkRewardCard(string inputRewardCardID)
        {
            if (string.IsNullOrEmpty(inputRewardCardID))
            {
                return false;
            }
            string rewardcardID = Util.getNumeric(inputRewardCardID);
            // The lookup runs before the length check. An over-long ID is still rejected by the
            // next step, whether or not it was found.
            RewardCard matchedRewardcard = pos.rewardcardList.Find(x => x.RewardCard_id == rewardcardID);

            if (rewardcardID.ToString().Length > Global.REWARDCARD_ID_LENGTH)
            {
                MyMessageBox.Show("Reward Card ID should be " + Global.REWARDCARD_ID_LENGTH + " digits.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (matchedRewardcard == null)
            {
                MyMessageBox.Show("Reward Card ID does not exist.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // An unusable card gets the same "does not exist" wording as a missing one.
            if ((matchedRewardcard.RewardCard_status == "Not Available"))
            {
                MyMessageBox.Show("Reward Card ID does not exist..\r\n", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            selectedRewardCard = matchedRewardcard;
            return true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!checkRewardCard(txtBoxRewardCardID.Text))
            {
                return;
            }
            // Stops the reader and its worker before closing, so no later swipe writes into a
            // closed window.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }

            Close();
        }

        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            var objectName = ((Button)sender).Name;
            var inputText = ((Button)sender).Content.ToString();

            var focusedElement = Keyboard.FocusedElement;
            var routedEvent = TextCompositionManager.TextInputEvent;

            // Raises TextInput on whatever element has keyboard focus, as if the digit were typed.
            // The TextBox then inserts it at the caret, and TextChanged applies the filtering
            // below.
            focusedElement.RaiseEvent(
                new TextCompositionEventArgs(
                    InputManager.Current.PrimaryKeyboardDevice,
                    new TextComposition(InputManager.Current, focusedElement, inputText))
                { RoutedEvent = routedEvent, });
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            // Pushes a Backspace key-down through the input system to the focused element. Because
            // the button is a RepeatButton, holding it deletes repeatedly.
            var keyEventArgs = new KeyEventArgs(
                Keyboard.PrimaryDevice,
                Keyboard.PrimaryDevice.ActiveSource, 0, Key.Back)
                { RoutedEvent = Keyboard.KeyDownEvent };

            InputManager.Current.ProcessInput(keyEventArgs);
        }
        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool retValue = false;

            if (targetTxtBox.Name == "txtBoxRewardCardID")
            {
                retValue = true;
            }

            return retValue;
        }
        private void processAddKey(string inputString)
        {
            TextBox focusedTxtBox = new TextBox();
            focusedTxtBox = getFocusedTextbox();

            // getFocusedTextbox returns a fresh, unnamed TextBox when focus is elsewhere, so this
            // check makes the method do nothing in that case.
            if (!isInputTextBox(focusedTxtBox)) return;

            if (focusedTxtBox != null)
            {
                focusedTxtBox.Text += inputString;
                focusedTxtBox.Select(focusedTxtBox.Text.Length, 0);

            }
        }
        private void processDeleteKey()
        {
            TextBox focusedTxtBox = new TextBox();
            focusedTxtBox = getFocusedTextbox();

            if (!isInputTextBox(focusedTxtBox)) return;

            string current = focusedTxtBox.Text;

            if (current.Length > 0)
            {
                focusedTxtBox.Text = current.Substring(0, current.Length - 1);
            }
            focusedTxtBox.Select(focusedTxtBox.Text.Length, 0);
        }
        private TextBox getFocusedTextbox()
        {
            TextBox focusedTxtBox = new TextBox();
            var focusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement;

            // The match is on the exact type name, so a subclass of TextBox is not treated as a
            // TextBox.
            if (focusedElement != null && focusedElement.GetType().ToString() == focusedTxtBox.GetType().ToString())
            {
                focusedTxtBox = focusedElement as TextBox;
            }
            return focusedTxtBox;
        }

        private void txtBoxRewardCardID_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Removes every '?', ';' and space, whether typed or left by a swipe.
                txtBoxRewardCardID.Text = txtBoxRewardCardID.Text.Replace("?", "").Replace(";", "").Replace(" ", "");

                // Only one character is dropped per call. Each assignment that changes Text raises
                // TextChanged again, so pasting 18 characters trims to 17, then to 16, then stops.
                if (txtBoxRewardCardID.Text.Length > Global.REWARDCARD_ID_LENGTH)
                {
                    txtBoxRewardCardID.Text = txtBoxRewardCardID.Text.Substring(0, txtBoxRewardCardID.Text.Length - 1);
                    txtBoxRewardCardID.Select(txtBoxRewardCardID.Text.Length, 0);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : txtBoxRewardCardID_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void stopBackGroundThread()
        {
            // Acts only while a worker is running. _shouldStop is what ends the polling loop,
            // since that loop never checks CancellationPending.
            if (backWorker.IsBusy)
            {
                _shouldStop = true;
                backWorker.CancelAsync();
                // Unhooking the completion handler matters here. Without it, the finishing worker
                // would read the reader again and call enableSwipeCard, starting a new worker
                // after the dialog closed.
                backWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                backWorker.DoWork -= new DoWorkEventHandler(worker_DoWork);
                backWorker.Dispose();
            }
            GC.Collect();
        }

        BackgroundWorker backWorker;
        /// <summary>
        /// Each swipe cycle uses a new worker. RunWorkerAsync is called from the UI thread, so
        /// RunWorkerCompleted runs back on that thread and may touch the text box.
        /// </summary>
        private void enableSwipeCard()
        {
            backWorker = new BackgroundWorker();
            backWorker.DoWork += worker_DoWork;
            backWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            backWorker.WorkerSupportsCancellation = true;
            backWorker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            newCard = new Card();
            Util.getCardInfoFromMSR(newCard, pos);
            txtBoxRewardCardID.Text = newCard.CardAccountNumber;
            // Re-arms the reader for the next swipe. The loop continues until stopBackGroundThread
            // unhooks this handler.
            enableSwipeCard();
        }

        private void enableMSR()
        {
            pos.MSR.activeMsr.DeviceEnabled = true;
            pos.MSR.activeMsr.DataEventEnabled = true;
        }
        private void disableMSR()
        {
            pos.MSR.activeMsr.DeviceEnabled = false;
            pos.MSR.activeMsr.DataEventEnabled = false;
        }

        private void processCardAccount()
        {
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableMSR();
            }

            try
            {
                // Busy-waits on the worker thread. Under OPOS the control sets DataEventEnabled to
                // false after it delivers a data event, which ends the loop when a card is swiped.
                // Setting _shouldStop also ends it.
                while (pos.MSR.activeMsr.DataEventEnabled && !_shouldStop)
                {


                    if ((pos.MSR.activeMsr.DataEventEnabled == false) && (string.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber) == false))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // Leaves the reader disabled between swipes. The completion handler reads the stored
            // data and enableMSR turns the reader on again.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors OK without validating, and closes the window.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
            Close();
        }
    }
}
