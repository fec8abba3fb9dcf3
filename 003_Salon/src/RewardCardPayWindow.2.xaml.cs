/*
 * Lets the user pick a reward card by typing, by tapping digit buttons or by swiping it on the
 * card reader, and hands the card back in selectedRewardCard. When Global.AvailOposSwipeCard is on
 * and pos.MSR is set, loading starts a BackgroundWorker that enables the reader and waits. Its
 * completion handler, on the UI thread, fills the ID box from the swiped data and starts the next
 * wait. OK checks the ID against pos.rewardcardList before closing, and each closing button, under
 * the same condition, disables the reader and stops the worker first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SalonDB;
using Microsoft.PointOfService;
using System.Management;

namespace Salon
{
    /// <summary>
    /// RewardCardPayWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RewardCardPayWindow : Window
    {
        public Pos pos;
        public RewardCard selectedRewardCard;
        public Card newCard;

        /// <summary>
        /// volatile so the worker's wait loop sees a stop request made on the UI thread.
        /// </summary>
        private volatile bool _shouldStop;
        /// <summary>
        /// Replaced by each enableSwipeCard call; stopBackGroundThread acts on the current one.
        /// </summary>
        private BackgroundWorker backWorker;

        public RewardCardPayWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as Window_Loaded, so backWorker exists whenever this branch runs. Only
            // this button sets DialogResult; OK and Cancel just close.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }

            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtBoxRewardCardID.Focus();
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableSwipeCard();
            }
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)sender).Name;
            string inputText = ((TextBox)sender).Text;

            // The popup works on a copy of the box's text, and its result replaces the text only
            // after the popup closes.
            PopupKeyboardWindow win = new PopupKeyboardWindow();
            win.pos = this.pos;
            win.inputText = inputText;
            win.ShowDialog();

            ((TextBox)sender).Text = win.inputText;
            btnCancel.Focusable = true;
            btnCancel.Focus();
        }

        private bool checkRewardCard(string inputRewardCardID)
        {
            // Null or empty input fails silently, with no message.
            if (string.IsNullOrEmpty(inputRewardCardID))
                return false;

            // The card is found by exact string match on RewardCard_id against the value from
            // Util.getNumeric; an ID longer than 16 is rejected before the not-found message.
            string rewardcardID = Util.getNumeric(inputRewardCardID);
            RewardCard retReawrdCard = pos.rewardcardList.Find(x => x.RewardCard_id == (rewardcardID));
            if (rewardcardID.ToString().Length > 16)
            {
                MyMessageBox.Show("Reward Card ID should be " + 16 + " digits.", "",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            if (retReawrdCard == null)
            {
                MyMessageBox.Show("Reward Card ID does not exist.",
                    MyMessageBox.STR_INFORMATION,
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // A card whose status is "Not Available" gets the same answer as a missing one.
            if (retReawrdCard.RewardCard_status == "Not Available")
            {
                MyMessageBox.Show("Reward Card ID does not exist..\r\n",
                    MyMessageBox.STR_INFORMATION,
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Only a passing card is stored; after a failed check selectedRewardCard keeps
            // whatever it held.
            selectedRewardCard = retReawrdCard;
            return true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // OK closes without setting DialogResult; the caller gets the chosen card through
            // selectedRewardCard.
            if (!checkRewardCard(txtBoxRewardCardID.Text))
            {
                return;
            }

            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }

            this.Close();
        }

        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).Name;
            string value = ((Button)sender).Content.ToString();
            IInputElement target = Keyboard.FocusedElement;
            RoutedEvent routedEvent = TextCompositionManager.TextInputEvent;

            // Raises TextInput on the focused element as if the button's caption were typed, so a
            // TextBox inserts it at the caret; some element must hold keyboard focus.
            target.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, target, value)) { RoutedEvent = routedEvent });
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key key = System.Windows.Input.Key.Back;
            KeyEventArgs eventArgs = new KeyEventArgs(
                                      Keyboard.PrimaryDevice,
                                            Keyboard.PrimaryDevice.ActiveSource,
                                       0,
                                      key)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
            // Backspace goes through the input pipeline, so the focused box deletes the character
            // before its caret.
            var inputManager = InputManager.Current.ProcessInput(eventArgs);
        }

        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool retStatus = false;
            if (targetTxtBox.Name == "txtBoxRewardCardID")
            {
                retStatus = true;
            }

            return retStatus;
        }

        private void processAddKey(string inputString)
        {
            // getFocusedTextbox returns a new unnamed TextBox when focus is elsewhere, and
            // isInputTextBox rejects it, so only the ID box is changed.
            TextBox selectedTextBox = new TextBox();
            selectedTextBox = getFocusedTextbox();

            // TextBox만 추가 입력. for문 방지
            if (!isInputTextBox(selectedTextBox))
            {
                return;
            }

            if (selectedTextBox != null)
            {
                selectedTextBox.Text += inputString;
                selectedTextBox.Select(selectedTextBox.Text.Length, 0);
            }
        }

        private void processDeleteKey()
        {
            TextBox selectedTextBox = new TextBox();
            selectedTextBox = getFocusedTextbox();

            // TextBox만 추가 입력. for문 방지
            if (!isInputTextBox(selectedTextBox))
            {
                return;
            }

            string tmpString = selectedTextBox.Text;
            if (tmpString.Length > 0)
            {
                // Drops the last character, so 1234 becomes 123; the caret then moves to the end.
                selectedTextBox.Text = tmpString.Substring(0, tmpString.Length - 1);
            }

            selectedTextBox.Select(selectedTextBox.Text.Length, 0);
        }

        private TextBox getFocusedTextbox()
        {
            TextBox returnTextBox = new TextBox();

            FrameworkElement focusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement;

            if (focusedElement != null)
            {
                // Type names are compared, so only an exact TextBox matches; a derived control
                // falls back to the detached empty box.
                if (focusedElement.GetType().ToString() == returnTextBox.GetType().ToString())
                {
                    returnTextBox = (TextBox)focusedElement;
                }
            }

            return returnTextBox;
        }
        private void txtBoxRewardCardID_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Strips ';', '?' and spaces, the sentinels around magnetic track data, so a
                // swiped card leaves only its number. Assigning Text here fires this handler
                // again, and the second pass finds nothing left to change.
                txtBoxRewardCardID.Text = txtBoxRewardCardID.Text.Replace("?", "").Replace(";", "").Replace(" ", "");
                // Each pass cuts one character from the end, and the assignment fires the handler
                // again, so an 18-character paste goes 18, 17, 16 and keeps the first 16.
                if (txtBoxRewardCardID.Text.Length > 16)
                {
                    txtBoxRewardCardID.Text =
                        txtBoxRewardCardID.Text.Substring(0, txtBoxRewardCardID.Text.Length - 1);

                    txtBoxRewardCardID.Select(txtBoxRewardCardID.Text.Length, 0);

                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : txtBoxRewardCardID_TextChanged",
                                                     MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void stopBackGroundThread()
        {
            // Setting _shouldStop ends the wait loop. The handlers are unhooked so a finishing
            // worker neither fills the box nor starts another wait.
            if (backWorker.IsBusy)
            {
                _shouldStop = true;

                backWorker.CancelAsync();
                backWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                backWorker.DoWork -= new DoWorkEventHandler(worker_DoWork);
                backWorker.Dispose();
            }

            //cleanup memory. 
            GC.Collect();
        }

        private void enableSwipeCard()
        {
            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // CancelAsync in stopBackGroundThread throws unless cancellation support is turned on
            // here.
            backWorker.WorkerSupportsCancellation = true;
            backWorker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }

        /// <summary>
        /// Runs on the UI thread. It copies the swiped account number into the box, which triggers
        /// the TextChanged cleanup, and then starts the next poll. A worker that ended with an error
        /// shows it and starts no new one.
        /// </summary>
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

            enableSwipeCard();
        }

        private void enableMSR()
        {
            // The reader delivers swipes as data events only while both flags are true.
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
                // Spins on the worker thread until DataEventEnabled turns false or _shouldStop is
                // set; the completion handler then reads the card.
                while (pos.MSR.activeMsr.DataEventEnabled && !_shouldStop)
                {
                    if ((pos.MSR.activeMsr.DataEventEnabled == false)
                        && (!string.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber)))
                    {
                        break;
                    }
                }
            }
            catch (Exception exEx)
            {
                // The worker thread cannot show a window, so the message is marshalled to the UI
                // thread.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(exEx.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // Runs after a swipe, a stop request or an error, so the reader stays disabled until
            // the next wait enables it.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Same cleanup as btnClose, but DialogResult is left unset.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }

            this.Close();
        }

    }
}
