/*
 * Shows a full-screen prompt for a credit, gift or reward card and hands the result back through
 * newCard, ReturnValue and DialogResult. The caller fills the public fields before showing it, and
 * Window_Loaded uses them to pick the buttons and icon. When an OPOS reader is present,
 * Window_Loaded also starts a BackgroundWorker that enables the reader and spins until a read ends
 * the data event. A card can also arrive as keystrokes ending in CR LF in TxtBoxSwipedCard, or be
 * typed into PopupManualCardWindow. The buttons, manual entry and TxtBoxCardId_Changed disable the
 * reader and stop the worker before ending the prompt, so the completion handler does not restart
 * polling.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SalonDB;
using Microsoft.PointOfService;
namespace Salon {
    /// <summary>
    /// PopupSwipeCardWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupSwipeCardWindow : Window {
        /// <summary>
        /// Reader holder and data source. Every MSR step here is guarded by pos.MSR != null
        /// together with Global.AvailOposSwipeCard, and pos also supplies rewardcardList and
        /// posSystemConfig.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Shown as the heading. btnManul_Click also compares it with "SWIPE " + reward_card_name +
        /// " CARD" to decide whether a typed card is checked against the reward list.
        /// </summary>
        public string title;
        public string message;
        /// <summary>
        /// Null or empty hides the whole amount grid.
        /// </summary>
        public string amount;
        /// <summary>
        /// Read only in non-credit mode, where it decides whether btnNotHave is shown.
        /// </summary>
        public bool askHavingCard;
        /// <summary>
        /// Picks the credit layout. A credit keyboard swipe keeps the fully parsed card, while
        /// other swipes are checked against the reward list.
        /// </summary>
        public bool isCreditCard;
        /// <summary>
        /// When true, the cancel button is disabled on load.
        /// </summary>
        public bool pushedCreditAtPayment = false;

        /// <summary>
        /// Set to "NoCard", "Cancel", or the card text from a keyboard swipe or a manual gift or
        /// reward entry. A manual credit entry and an OPOS read leave it unchanged.
        /// </summary>
        public string ReturnValue = string.Empty;

        /// <summary>
        /// Null until a path fills it. The OPOS path closes without setting DialogResult, so
        /// ShowDialog returns false there and the card is only visible here.
        /// </summary>
        public Card newCard;
        /// <summary>
        /// Written on the UI thread by stopBackGroundThread and read by the polling loop on the
        /// worker thread. Volatile makes the loop see the change.
        /// </summary>
        private volatile bool _shouldStop;

        /// <summary>
        /// Replaced by each enableSwipeCard call, so stopBackGroundThread acts only on the most
        /// recent worker.
        /// </summary>
        BackgroundWorker backWorker;

        public PopupSwipeCardWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            lblTitle.Content = title;
            lblMessage.Text = message;

            if (!string.IsNullOrEmpty(amount)) {
                lblAmount.Content = amount;
            } else {
                grdAmount.Visibility = Visibility.Collapsed;
            }
            // Credit mode offers no "no card" choice and shows the credit icon and the amount
            // label.
            if (isCreditCard) {
                btnNotHave.Visibility = Visibility.Collapsed;
                btnManual.Visibility = Visibility.Visible;
                iconCreditCard.Visibility = Visibility.Visible;
                lblAmount.Visibility = Visibility.Visible;
            } else {
                if (askHavingCard) {
                    btnNotHave.Visibility = Visibility.Visible;
                } else {
                    btnNotHave.Visibility = Visibility.Collapsed;
                }
                btnManual.Visibility = Visibility.Visible;
                iconVIPCard.Visibility = Visibility.Visible;
                lblAmount.Visibility = Visibility.Collapsed;
            }
            if(pushedCreditAtPayment) {
                btnCancel.IsEnabled = false;
            }

            // The same two-part guard protects every reader call in this class.
            if (Global.AvailOposSwipeCard && pos.MSR != null) {
                enableSwipeCard();
            }
            // Focus lets a keyboard-wedge reader's keystrokes land in the box that
            // TxtBoxCardId_Changed watches.
            TxtBoxSwipedCard.Focus();
        }

        /// <summary>
        /// One handler serves several buttons, told apart by Name; any other name leaves
        /// ReturnValue as it is. It closes without setting DialogResult, so ShowDialog returns
        /// false.
        /// </summary>
        private void btnExcute_Click(object sender, RoutedEventArgs e) {
            Button btn = sender as Button;
            switch (btn.Name) {
                case "btnNotHave":
                    ReturnValue = "NoCard";
                    break;
                case "btnCancel":
                    ReturnValue = "Cancel";
                    break;
            }

            if (Global.AvailOposSwipeCard && pos.MSR != null) {
                disableMSR();
                stopBackGroundThread();
            }

            Close();
        }

        /// <summary>
        /// Does nothing when no worker is running.
        /// </summary>
        private void stopBackGroundThread() {
            if (backWorker.IsBusy) {
                _shouldStop = true;
                backWorker.CancelAsync();
                // Unhooking RunWorkerCompleted matters: otherwise the ending worker would find no
                // account number and call enableSwipeCard, which restarts polling after the prompt
                // is gone.
                backWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                backWorker.DoWork -= new DoWorkEventHandler(worker_DoWork);
                backWorker.Dispose();
            }
            GC.Collect();
        }

        /// <summary>
        /// Builds a new worker on every call, including each restart from
        /// worker_RunWorkerCompleted.
        /// </summary>
        private void enableSwipeCard() {

            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            backWorker.WorkerSupportsCancellation = true;
            backWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread. Errors inside the loop are shown from processCardAccount
        /// itself, so only a failure in its final disableMSR reaches e.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e) {
            processCardAccount();

        }
        /// <summary>
        /// Runs on the UI thread after the polling loop ends. A worker that ended with an error shows
        /// it and starts no new one. If no account number was read, a fresh worker starts, so
        /// polling repeats until a swipe arrives or the worker is stopped.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Error != null) {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // A fresh Card on each completion replaces any card held before.
            newCard = new Card();

            Util.getCardInfoFromMSR(newCard, pos);

            if (!string.IsNullOrEmpty(newCard.CardAccountNumber)) {
                pos.MSR.clearData();
                // Closes without setting DialogResult, so the caller must read newCard.
                Close();
            } else {
                enableSwipeCard();

            }
        }
        /// <summary>
        /// Both properties must be true for the reader to raise data events. The polling loop then
        /// watches DataEventEnabled.
        /// </summary>
        private void enableMSR() {
            pos.MSR.activeMsr.DeviceEnabled = true;
            pos.MSR.activeMsr.DataEventEnabled = true;

        }
        /// <summary>
        /// Called from both the UI thread and the worker thread.
        /// </summary>
        private void disableMSR() {
            pos.MSR.activeMsr.DeviceEnabled = false;
            pos.MSR.activeMsr.DataEventEnabled = false;
        }
        private void processCardAccount() {
            try {

                if (Global.AvailOposSwipeCard && pos.MSR != null) {
                    enableMSR();
                }

                // Busy-waits until DataEventEnabled turns false or _shouldStop is set. Under UPOS,
                // delivering a data event sets DataEventEnabled back to false, which ends the wait
                // after a swipe.
                while (pos.MSR.activeMsr.DataEventEnabled && !_shouldStop) {
                    if (!pos.MSR.activeMsr.DataEventEnabled && !string.IsNullOrEmpty(pos.MSR.accountNumber)) {

                        break;
                    }
                }
            }
            catch (Exception err) {
                // Dispatcher.Invoke marshals the message box onto the UI thread and blocks the
                // worker until it is dismissed.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(err.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // Runs whether or not the loop threw, so no further data events arrive until the next
            // worker enables the reader.
            if (Global.AvailOposSwipeCard && pos.MSR != null) {
                disableMSR();
            }
        }

        /// <summary>
        /// Ends the prompt without setting ReturnValue or DialogResult.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            if (Global.AvailOposSwipeCard && pos.MSR != null) {
                disableMSR();
                stopBackGroundThread();
            }

            Close();
        }

        private void btnManul_Click(object sender, RoutedEventArgs e) {

            try {
                PopupManualCardWindow NewWindow = new PopupManualCardWindow();
                NewWindow.Owner = this;
                NewWindow.pos = pos;

                // For credit the manual dialog must return true. Cancelling it returns at once and
                // leaves this prompt open with polling still running.
                if (isCreditCard) {
                    if (NewWindow.ShowDialog() == true) {
                        // If either field is empty, no card is built, yet execution still reaches
                        // DialogResult = true below.
                        if (!string.IsNullOrEmpty(NewWindow.cardID) && !string.IsNullOrEmpty(NewWindow.cardExpDate)) {
                            newCard = new Card();
                            newCard.CardAccountNumber = NewWindow.cardID;
                            newCard.CardExpDate = NewWindow.cardExpDate;
                            if (Global.AvailOposSwipeCard && pos.MSR != null) {
                                disableMSR();
                                stopBackGroundThread();
                            }
                        }
                    } else {
                        return;
                    }
                } else {
                    //Gift Card, reward card 등록시
                    NewWindow.IsGiftOrReward = true;
                    // The dialog result is ignored; only cardID decides what happens next.
                    NewWindow.ShowDialog();

                    // For example, with reward_card_name "VIP" the title must be exactly "SWIPE
                    // VIP CARD". Any other title skips the reward lookup.
                    if (title == "SWIPE " + pos.posSystemConfig.reward_card_name + " CARD") {
                        RewardCard payCard = pos.rewardcardList.Find(x => x.RewardCard_id == NewWindow.cardID);
                        // Both failure branches return before DialogResult is set, so the prompt
                        // stays open.
                        if (payCard == null) {
                            MyMessageBox.Show("The reward card does not exist.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        } else {
                            if (payCard.RewardCard_status == "Not Available") {
                                MyMessageBox.Show("This card is not available.\n", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                payCard = null;
                                return;
                            }
                        }
                    }


                    // An empty ID builds no card and leaves ReturnValue unchanged, but
                    // DialogResult is still set to true.
                    if (!string.IsNullOrEmpty(NewWindow.cardID)) {
                        newCard = new Card();
                        newCard.CardAccountNumber = NewWindow.cardID;
                        ReturnValue = NewWindow.cardID;
                        if (Global.AvailOposSwipeCard && pos.MSR != null) {
                            disableMSR();
                            stopBackGroundThread();
                        }
                    }
                }

                // Also reached on paths that built no card, so the reader is stopped whenever the
                // prompt ends here.
                if (Global.AvailOposSwipeCard && pos.MSR != null) {
                    disableMSR();
                    stopBackGroundThread();
                }
                // Setting DialogResult on a modal window closes it and makes ShowDialog return
                // true.
                DialogResult = true;
            }
            catch (Exception err) {
                MyMessageBox.Show(err.Message, "Error : btnManul_Click", MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }

        /// <summary>
        /// Handles a keyboard swipe by copying the account, expiry and holder name that
        /// CardTrackParsing produced, with no reward check and no reader shutdown.
        /// </summary>
        private void TxtBoxCardId_Changed_OLD(object sender, TextChangedEventArgs e) {
            try {
                TextBox TxtBox = sender as TextBox;
                string CardInfo = TxtBox.Text;
                if (CardInfo.Contains('\r') && CardInfo.Contains('\n')) {
                    char[] chars = new char[CardInfo.Length];
                    chars = CardInfo.ToCharArray(0, CardInfo.Length);
                    // Requiring more than two characters ignores a bare CR LF, while "1\r\n"
                    // qualifies.
                    if (chars.Length > 2) {
                        if (chars[CardInfo.Length - 2] == '\r' && chars[CardInfo.Length - 1] == '\n') {
                            Card card = new Card();
                            card.CardTrackParsing(CardInfo);

                            newCard = new Card();
                            newCard.CardAccountNumber = card.CardAccountNumber;
                            newCard.CardExpDate = card.CardExpDate;
                            newCard.CardHolderName = card.CardHolderName;

                            GrdSwipedCard.Visibility = Visibility.Collapsed;

                            DialogResult = true;
                        }
                    }
                }
            } catch (Exception) {
                // Rethrows the exception unchanged.
                throw;
            }
        }

        /// <summary>
        /// Each keystroke from a keyboard-wedge reader fires this handler, and it acts only once
        /// the text ends with CR LF.
        /// </summary>
        private void TxtBoxCardId_Changed(object sender, TextChangedEventArgs e) {
            // %GIFT-1?\r\n
            TextBox TxtBox = sender as TextBox;

            // %GIFT-1?를 drop하는 것은 사실 잘못된 방법이다. POS에서는 원래 %GIFT-1?를 읽기 때문에 문제는 없지만
            // 기프트 카드를 관리하는 기프트 클럽 POS에서 기프트 카드 번호가 제대로 적용되지 않는다. 하지만 어떤 형식으로 대응해야하는지
            // 몰라 우선 확인후 %GIFT-1?를 drop함
            TxtBox.Text = TxtBox.Text.ToString().Replace("%GIFT-1?\r\n", "");

            // When the gift prefix was present, assigning Text above raises TextChanged again with
            // the stripped text. For example, "%GIFT-1?\r\n;12345?\r\n" becomes ";12345?\r\n".
            try {
                string inData = TxtBox.Text;
                // Input that begins with CR LF is cleared. This covers
                // what remains when only the terminator of a stripped gift prefix is left, and a
                // stray Enter.
                if (inData.Length >= 2)
                    if (inData.Substring(0, 1) == "\r" && inData.Substring(1, 1) == "\n") {
                        TxtBox.Clear();
                        return;
                    }
                if (inData.Contains('\r') && inData.Contains('\n')) {
                    char[] chars = new char[inData.Length];
                    chars = inData.ToCharArray(0, inData.Length);
                    if (chars.Length > 2) {
                        // For example, ";12345?\r\n" ends in CR LF and is processed, while ";123"
                        // keeps waiting for more keystrokes.
                        if (chars[inData.Length - 2] == '\r' && chars[inData.Length - 1] == '\n') {
                            Card parsedCard = new Card();
                            // The parsed card is used only by the credit branch. All other paths
                            // use just the stripped text.
                            parsedCard.CardTrackParsing(inData);
                            // Strips the track sentinels and the terminator, so ";12345?\r\n"
                            // becomes "12345". That bare text is both the account number and the
                            // reward-list key; a credit swipe keeps the parsed card instead.
                            inData = inData.Replace(";", "");
                            inData = inData.Replace("?", "");
                            inData = inData.Replace("\n", "");
                            inData = inData.Replace("\r", "");

                            newCard = new Card();
                            newCard.CardAccountNumber = inData;
                            newCard.CardExpDate = "";
                            newCard.CardHolderName = "";

                            GrdSwipedCard.Visibility = Visibility.Collapsed;
                            // Every completed keyboard swipe that is not a credit card must match
                            // the reward card list and must not be "Not Available". Otherwise the
                            // popup stays open, ReturnValue is unchanged, no DialogResult is set
                            // and the box is cleared for the next swipe.
                            if (isCreditCard) {
                                newCard = parsedCard;
                            }
                            else {
                                // Requires an exact match of the stripped text against
                                // RewardCard_id.
                                RewardCard rewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == inData);
                                if (rewardCard == null) {
                                    MyMessageBox.Show("The reward card does not exist.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    TxtBox.Clear();
                                    return;
                                }
                                else {
                                    if(rewardCard.RewardCard_status == "Not Available") {
                                        MyMessageBox.Show("This card is not available.\n", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        rewardCard = null;
                                        TxtBox.Clear();
                                        return;
                                    }
                                }
                            }

                            // Also reached for a credit swipe, so ReturnValue then holds the
                            // stripped swipe text.
                            ReturnValue = inData;
                            if (Global.AvailOposSwipeCard && pos.MSR != null) {
                                disableMSR();
                                stopBackGroundThread();
                            }
                            // Closes the modal window, and ShowDialog returns true.
                            DialogResult = true;
                        }
                    }
                }
            } catch (Exception) {
                // Rethrows the exception unchanged.
                throw;
            }
        }
    }
}
