/*
 * Runs the dialog that issues a reward card to one customer, using the shared pos object's card,
 * gift card and customer lists and its card reader. A card number arrives in txtBoxRewardCardID
 * from the on-screen keypad, the keyboard or a swipe, and the TextChanged handler strips it, trims
 * it to 10 characters and checks it against existing reward cards. On a swipe-enabled reader, a
 * BackgroundWorker polls the reader and, on completion, writes the account number into the box and
 * starts a new worker for the next swipe. btnAdd_Click validates the number and the customer
 * again, then saves the card, its "New" history row and the customer link in that order. Callers
 * must set pos before showing the window.
 */
using Microsoft.PointOfService;
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.Timers;

namespace Salon
{
    public partial class RewardCardNewWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale state; Window_Loaded and every handler read it, so it must be
        /// assigned before Show or ShowDialog.
        /// </summary>
        public Pos pos;
        public Double GCAmount;
        /// <summary>
        /// Built up across the dialog: btnCustomer_Click sets the customer id and btnAdd_Click
        /// fills the rest, then adds this same instance to pos.rewardcardList.
        /// </summary>
        public RewardCard newRewardCard = new RewardCard();
        /// <summary>
        /// May be set by the caller to preselect a customer; otherwise btnCustomer_Click fills it
        /// from pos.customerList.
        /// </summary>
        public Customer selectedCustomer;
        List<RewardCard> rewardcardList;
        /// <summary>
        /// Written on the UI thread by stopBackGroundThread and read by the worker's polling loop,
        /// so volatile keeps the loop from using a stale cached value.
        /// </summary>
        private volatile bool _shouldStop = false;
        private BackgroundWorker backWorker;

        public RewardCardNewWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.rewardcardList = pos.rewardcardList;
            // Focus starts on the card box so keypad digits and swipe text land there.
            txtBoxRewardCardID.Focus();

            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableSwipeCard();
            }

            if (selectedCustomer != null)
            {
                txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
            }

        }

        /// <summary>
        /// Each check returns early with a message. The saves run in a fixed order, and
        /// DialogResult is true only when the card insert, the history insert and the customer
        /// update all report success.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {

            Boolean checkResult = true;
            txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "");

            //폼 체크
            if (string.IsNullOrEmpty(txtBoxRewardCardID.Text)) {
                MyMessageBox.Show("Enter card number.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The limit applies to the number after dashes, spaces, semicolons and question marks
            // are removed: "123-456-7890" becomes "1234567890", which has 10 characters and
            // passes, while 11 digits go to the "Check the Reward Card ID" branch.
            if (txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "").Length <= 10)
            {
                try
                {
                    newRewardCard.RewardCard_id = txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "");
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Invalid Card ID", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    txtBoxRewardCardID.Focus();
                    checkResult = false;
                    return;
                }

                //사용가능한 카드 번호인지 체크
                if (pos.rewardcardList.Find(x => x.RewardCard_id == newRewardCard.RewardCard_id) != null)
                {
                    MyMessageBox.Show("The card number already exists..", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //이미 카드가 할당된 고객인지 체크
                if (pos.rewardcardList.Find(x => x.RewardCard_customer_id == selectedCustomer.Customer_id) != null)
                {
                    MyMessageBox.Show("This customer already has a card.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //기프트카드 번호와 중복될시 체크
                if (pos.giftcardList.Find(x => x.GiftCard_id == newRewardCard.RewardCard_id) != null)
                {
                    MyMessageBox.Show("The gift card number already exists.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            } else
            {
                MyMessageBox.Show("Check the Reward Card ID.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtBoxRewardCardID.Focus();
                return;
            }

            newRewardCard.RewardCard_customer_id = selectedCustomer.Customer_id;
            newRewardCard.RewardCard_customer_name = selectedCustomer.Customer_name;
            // The new card starts with the customer's saved points as its balance.
            newRewardCard.RewardCard_amount = selectedCustomer.Customer_saved_point;
            newRewardCard.RewardCard_status = "Available";
            newRewardCard.RewardCard_reg_date = System.DateTime.Now;
            newRewardCard.RewardCard_renew_date = System.DateTime.Now;

            if (checkResult)
            {
                try
                {
                    if (newRewardCard.addRewardCardToDB())
                    {
                        // The in-memory list is updated only after the database insert succeeds,
                        // so later duplicate checks see the new card.
                        pos.rewardcardList.Add(newRewardCard);
                        RewardCardHistory rewardCardHistory = new RewardCardHistory();
                        rewardCardHistory.RewardCard_id = newRewardCard.RewardCard_id;
                        rewardCardHistory.Customer_id = newRewardCard.RewardCard_customer_id;
                        rewardCardHistory.Customer_Name = newRewardCard.RewardCard_customer_name;
                        rewardCardHistory.RewardCard_use_date = newRewardCard.RewardCard_reg_date;
                        rewardCardHistory.Process_type = "New";
                        if (rewardCardHistory.addRewardCardHistoryToDB())
                        {
                            selectedCustomer.Customer_reward_card_id = newRewardCard.RewardCard_id;
                            // The customer is linked last. If this update returns false, a
                            // message is shown and the window stays open.
                            if (selectedCustomer.updateCustomerToDB())
                            {
                                DialogResult = true;
                                Close();
                            }
                            else
                            {
                                MyMessageBox.Show("The reward card was saved, but the customer could not be updated.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                return;
                            }
                        }
                        else
                        {
                            MyMessageBox.Show("This reward card cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("This reward card cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Add new Reward Card", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // Reader teardown runs only after a successful Close, so the polling worker and the
            // device keep running while the window stays open.
            if (DialogResult == true && Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                this.stopBackGroundThread();
            }
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)sender).Name;
            string currentText = ((TextBox)sender).Text;

            PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
            popupKeyboardWindow.pos = pos;
            popupKeyboardWindow.inputText = currentText;
            popupKeyboardWindow.ShowDialog();
            ((TextBox)sender).Text = popupKeyboardWindow.inputText;

            btnClose.Focusable = true;
            btnClose.Focus();

        }

        /// <summary>
        /// First and last name boxes share this handler, but it always works on the card box, so
        /// filling in a customer rechecks the card number.
        /// </summary>
        private void txtBoxRewardCardID_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                String rewardCardID;
                // Reassigning Text raises this handler again with the cleaned value; swipe text
                // such as ";1234?" becomes "1234".
                txtBoxRewardCardID.Text = txtBoxRewardCardID.Text.Replace("?", "").Replace(";", "").Replace(" ", "");

                if (txtBoxRewardCardID.Text.Replace("-", "").Length > 10)
                {
                    // Dashes are not counted, as btnAdd_Click drops them. Drops only the last
                    // character, but the assignment re-enters the handler, so 12 pasted digits
                    // shrink to 11 and then to 10.
                    txtBoxRewardCardID.Text = txtBoxRewardCardID.Text.Substring(0, txtBoxRewardCardID.Text.Length - 1);
                    txtBoxRewardCardID.Select(txtBoxRewardCardID.Text.Length, 0);
                    return;
                }

                try
                {
                    rewardCardID = txtBoxRewardCardID.Text;
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show("Please enter the correct card number.\n\n" + ex.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // A match hides Add until the number is edited to one that is not taken.
                if (this.pos.rewardcardList.Find(x => x.RewardCard_id == rewardCardID) != null)
                {
                    btnAdd.Visibility = Visibility.Hidden;
                    MyMessageBox.Show("This card ID already exists.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                btnAdd.Visibility = Visibility.Visible;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error :  txtBoxRewardCardID_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// The keypad buttons are not focusable, so focus stays in the text box and the digit is
        /// raised as TextInput on it, as if it had been typed.
        /// </summary>
        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).Name;
            string digitText = ((Button)sender).Content.ToString();

            IInputElement target = Keyboard.FocusedElement;
            RoutedEvent routedEvent = TextCompositionManager.TextInputEvent;

            target.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, target, digitText))
            {
                RoutedEvent = routedEvent
            });

        }

        /// <summary>
        /// Sends a simulated Back key through the input manager, so the focused text box deletes as
        /// it would for a real key press.
        /// </summary>
        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {

            KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Back)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };

            InputManager.Current.ProcessInput(keyEventArgs);
        }

        /// <summary>
        /// Only the card box accepts keypad edits; the name boxes are read-only.
        /// </summary>
        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool result = false;

            if (targetTxtBox.Name == "txtBoxRewardCardID")
            {
                result = true;
            }

            return result;

        }

        //각 펑션키 버튼별 처리 케이스
        private void processAddKey(string inputString)
        {

            // getFocusedTextbox never returns null: when focus is not on a TextBox, it returns a
            // new unnamed TextBox, which isInputTextBox rejects.
            TextBox targetTxbox = new TextBox();
            targetTxbox = getFocusedTextbox();

            if (!isInputTextBox(targetTxbox))
            {
                return;
            }

            if (targetTxbox != null)
            {
                targetTxbox.Text += inputString;
                targetTxbox.Select(targetTxbox.Text.Length, 0);
            }


        }

        private void processDeleteKey()
        {

            TextBox targetTxbox = new TextBox();
            targetTxbox = getFocusedTextbox();

            if (!isInputTextBox(targetTxbox))
            {
                return;
            }

            String str = targetTxbox.Text;

            // Guards the empty case, since Substring with length -1 would throw.
            if (str.Length > 0)
                targetTxbox.Text = str.Substring(0, str.Length - 1);

            targetTxbox.Select(targetTxbox.Text.Length, 0);

        }

        private TextBox getFocusedTextbox()
        {
            TextBox targetTxbx = new TextBox();

            FrameworkElement focusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement;
            if (focusedElement != null)
            {
                // Compares exact type names, so a subclass of TextBox is not treated as a text box
                // and the empty placeholder is returned.
                if (focusedElement.GetType().ToString() == targetTxbx.GetType().ToString())
                {
                    targetTxbx = (TextBox)focusedElement;
                }
            }

            return targetTxbx;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                this.stopBackGroundThread();
            }

            this.Close();
        }

        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            CustomerListWindow newWindow = new CustomerListWindow();
            newWindow.pos = this.pos;
            newWindow.ShowDialog(); //모달창 여부

            // Closing the list without a choice leaves DialogResult false or null, and the current
            // customer is kept.
            if (newWindow.DialogResult.HasValue)
            {
                if (newWindow.DialogResult.Value)
                {
                    // The returned customer is looked up again in pos.customerList, so later edits
                    // such as the reward card id land on the shared list instance.
                    selectedCustomer = pos.customerList.Find(x => x.Customer_id == newWindow.selectedCustomer.Customer_id);
                    if ((selectedCustomer.Customer_id >= 0) && (selectedCustomer.Customer_first_name != null) && (selectedCustomer.Customer_last_name != null))
                    {
                        newRewardCard.RewardCard_customer_id = selectedCustomer.Customer_id;
                        txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                        txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                    }
                }
            }
        }

        /// <summary>
        /// Removing the handlers before disposing keeps worker_RunWorkerCompleted from starting
        /// another worker after the window is closing.
        /// </summary>
        private void stopBackGroundThread()
        {
            // When no worker is running, nothing is cancelled and the handlers stay attached.
            if (backWorker.IsBusy)
            {
                _shouldStop = true;
                backWorker.CancelAsync();
                backWorker.RunWorkerCompleted -= worker_RunWorkerCompleted;
                backWorker.DoWork -= worker_DoWork;
                backWorker.Dispose();
            }
            GC.Collect();
        }



        private void enableSwipeCard()
        {
            // A new worker is created for each swipe, because worker_RunWorkerCompleted calls this
            // method again after handling a read.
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

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so the
        /// text box can be set directly; setting Text passes the number through the TextChanged
        /// cleanup and duplicate check. A worker that ended with an error shows it and starts no new one.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            Card card = new Card();
            Util.getCardInfoFromMSR(card, pos);
            txtBoxRewardCardID.Text = card.CardAccountNumber;
            enableSwipeCard();

        }

        private void enableMSR()
        {
            // Both flags are needed: DeviceEnabled turns the reader on, and DataEventEnabled lets
            // it deliver swiped data.
            pos.MSR.activeMsr.DeviceEnabled = true;
            pos.MSR.activeMsr.DataEventEnabled = true;
        }

        private void disableMSR()
        {
            pos.MSR.activeMsr.DeviceEnabled = false;
            pos.MSR.activeMsr.DataEventEnabled = false;
        }

        /// <summary>
        /// Runs on the worker thread. It enables the reader, then spins until DataEventEnabled
        /// turns false or _shouldStop is set; in OPOS the reader clears DataEventEnabled itself
        /// when it delivers a swipe.
        /// </summary>
        private void processCardAccount()
        {
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableMSR();
            }

            try
            {
                while (pos.MSR.activeMsr.DataEventEnabled && !_shouldStop)
                {
                    if (!pos.MSR.activeMsr.DataEventEnabled && !string.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // The reader is switched off before the worker finishes, so a second swipe is not
            // taken until enableSwipeCard starts the next worker.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }

    }
}
