/*
 * Modal prompt that gets a credit or VIP card and returns it in newCard, or "NoCard" or "Cancel"
 * in ReturnValue. The caller sets pos, title, message, amount, askHavingCard and isCreditCard
 * before showing it. A card can arrive three ways. If Global.AvailOposSwipeCard is set and pos.MSR
 * exists, a BackgroundWorker enables the reader and spins until a data event arrives, and its
 * completion reads the card through Util.getCardInfoFromMSR or restarts when nothing was read.
 * Swiped text can also be typed into TxtBoxSwipedCard, or entered in PopupManualCardWindow. The
 * buttons, manual entry and typed swipe disable the reader and stop the worker before closing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.ComponentModel;

using SalonDB;
using Microsoft.PointOfService;

namespace Salon
{
    public partial class PopupSwipeCardWindow : Window
    {
        public Pos pos;
        public string title;
        public string message;
        /// <summary>
        /// When null or empty, the whole amount grid is collapsed.
        /// </summary>
        public string amount;
        /// <summary>
        /// Consulted only for non-credit cards, where it decides whether btnNotHave is shown.
        /// </summary>
        public bool askHavingCard;
        public bool isCreditCard;
        /// <summary>
        /// The resulting card, filled by the reader completion, the manual window, or parsed swipe
        /// text.
        /// </summary>
        public Card newCard;

        /// <summary>
        /// Stays empty unless btnExcute_Click handles btnNotHave or btnCancel.
        /// </summary>
        public string ReturnValue = string.Empty;

        /// <summary>
        /// Written on the UI thread and read in the worker's spin loop; volatile so the loop sees
        /// the change. It is never reset.
        /// </summary>
        private volatile bool _shouldStop;
        /// <summary>
        /// Replaced by a new instance on every enableSwipeCard call.
        /// </summary>
        BackgroundWorker backWorker;

        public PopupSwipeCardWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblTitle.Content = title;
            lblMessage.Text = message;
            if (!string.IsNullOrEmpty(amount))
            {
                lblAmount.Content = amount;
            }
            else
            {
                grdAmount.Visibility = Visibility.Collapsed;
            }

            // Credit cards always offer manual entry and never offer "no card"; VIP cards hide the
            // amount.
            if (isCreditCard)
            {
                btnNotHave.Visibility = Visibility.Collapsed;
                btnManual.Visibility = Visibility.Visible;
                iconCreditCard.Visibility = Visibility.Visible;
                lblAmount.Visibility = Visibility.Visible;
            }
            else
            {
                if (askHavingCard)
                {
                    btnNotHave.Visibility = Visibility.Visible;
                }
                else
                {
                    btnNotHave.Visibility = Visibility.Collapsed;
                }
                btnManual.Visibility = Visibility.Visible;
                iconVIPCard.Visibility = Visibility.Visible;
                lblAmount.Visibility = Visibility.Collapsed;
            }

            if (Global.AvailOposSwipeCard)
            {
                if (pos.MSR != null)
                {
                    enableSwipeCard();
                }
            }

            // Focus goes to the text box so characters from a keyboard-style reader land there.
            TxtBoxSwipedCard.Focus();
        }

        private void btnExcute_Click(object sender, RoutedEventArgs e)
        {
            string name = (sender as Button).Name;
            // Buttons with any other name close the window with ReturnValue still empty.
            switch (name)
            {
                case "btnNotHave":
                    ReturnValue = "NoCard";
                    break;
                case "btnCancel":
                    ReturnValue = "Cancel";
                    break;
                default:
                    break;
            }

            if (Global.AvailOposSwipeCard)
            {
                if (pos.MSR != null)
                {
                    disableMSR();
                    stopBackGroundThread();
                }
            }
            this.Close();
        }

        private void stopBackGroundThread()
        {
            // The worker is stopped only while it is busy. DoWork never reads CancellationPending,
            // so setting _shouldStop is what actually ends the loop. Removing the completion
            // handler keeps the finishing worker from restarting polling or closing the window.
            if (backWorker.IsBusy)
            {
                _shouldStop = true;
                backWorker.CancelAsync();
                backWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                backWorker.DoWork -= new DoWorkEventHandler(worker_DoWork);
                backWorker.Dispose();
            }
            GC.Collect();
        }

        private void enableSwipeCard()
        {
            // A fresh worker is created each time, since worker_RunWorkerCompleted calls this
            // again to keep polling.
            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            backWorker.WorkerSupportsCancellation = true;
            backWorker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, so UI work inside processCardAccount has to go through
            // the Dispatcher.
            processCardAccount();
        }

        /// <summary>
        /// Runs on the UI thread. When no account number was captured, polling restarts, so the
        /// window keeps listening until a card is read or it is closed. A worker that ended with an
        /// error shows it and starts no new one.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // A new Card replaces any earlier one on every completion.
            newCard = new Card();
            Util.getCardInfoFromMSR(newCard, pos);
            
            if (string.IsNullOrEmpty(newCard.CardAccountNumber))
            {
                enableSwipeCard();
            }
            else
            {
                // The reader's stored data is cleared after a successful read, so the next use
                // does not see this account number.
                pos.MSR.clearData();
                Close();
            }
        }

        private void enableMSR()
        {
            ((PosCommon)pos.MSR.activeMsr).DeviceEnabled = true;
            pos.MSR.activeMsr.DataEventEnabled = true;
        }

        private void disableMSR()
        {
            ((PosCommon)pos.MSR.activeMsr).DeviceEnabled = false;
            pos.MSR.activeMsr.DataEventEnabled = false;
        }

        private void processCardAccount()
        {
            try
            {
                if (Global.AvailOposSwipeCard && pos.MSR != null)
                {
                    enableMSR();
                }
                // Busy-waits until the reader turns DataEventEnabled off after a swipe, or until
                // _shouldStop is set.
                while (pos.MSR.activeMsr.DataEventEnabled && !_shouldStop)
                {
                    if (!pos.MSR.activeMsr.DataEventEnabled && !string.IsNullOrEmpty(pos.MSR.accountNumber))
                    {
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                // The message box must be shown on the UI thread, so it goes through
                // Dispatcher.Invoke. Execution then continues on to disable the reader.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // Runs after both normal exit and an exception, so the reader is disabled before the
            // worker completes.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (Global.AvailOposSwipeCard)
            {
                if (pos.MSR != null)
                {
                    disableMSR();
                    stopBackGroundThread();
                }
            }

            Close();
        }

        private void btnManul_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PopupManualCardWindow popupManualCardWin = new PopupManualCardWindow();
                popupManualCardWin.pos = pos;
                if (isCreditCard)
                {
                    // A cancelled manual dialog returns here, leaving this popup open and any
                    // polling worker running.
                    if (!popupManualCardWin.ShowDialog().Value)
                        return;

                    // A credit card needs both a number and an expiry date; otherwise newCard is
                    // left unchanged.
                    if (!string.IsNullOrEmpty(popupManualCardWin.cardID) &&
                        !string.IsNullOrEmpty(popupManualCardWin.cardExpDate) )
                    {
                        newCard = new Card();
                        newCard.CardAccountNumber = popupManualCardWin.cardID;
                        newCard.CardExpDate = popupManualCardWin.cardExpDate;
                        if (Global.AvailOposSwipeCard)
                        {
                            if (pos.MSR != null)
                            {
                                disableMSR();
                                stopBackGroundThread();
                            }
                        }
                    }
                }
                else
                {
                    popupManualCardWin.IsGiftOrReward = true;
                    // For gift or reward cards the dialog result is ignored and only cardID is
                    // checked.
                    popupManualCardWin.ShowDialog();
                    if (!string.IsNullOrEmpty(popupManualCardWin.cardID) )
                    {
                        newCard = new Card();
                        newCard.CardAccountNumber = popupManualCardWin.cardID;
                        if (Global.AvailOposSwipeCard)
                        {
                            if (pos.MSR != null)
                            {
                                disableMSR();
                                stopBackGroundThread();
                            }
                        }
                    }
                }

                if (Global.AvailOposSwipeCard)
                {
                    if (pos.MSR != null)
                    {
                        disableMSR();
                        stopBackGroundThread();
                    }
                }
                // Closes this window with true even when no card was entered, so newCard may be
                // null or an earlier value.
                this.DialogResult = true;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnManul_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TxtBoxCardId_Changed_OLD(object sender, TextChangedEventArgs e)
        {
            try
            {
                string str = (sender as TextBox).Text;
                if (str.Contains('\r') && str.Contains('\n'))
                {
                    char[] chArray = new char[str.Length];
                    chArray = str.ToCharArray(0, str.Length);
                    // The swipe is treated as complete only when the text ends with CR LF:
                    // ";12345?\r\n" has '\r' and '\n' in its last two positions.
                    if (chArray.Length > 2 && (chArray[str.Length - 2] == '\r' && chArray[str.Length - 1] == '\n'))
                    {
                        Card card = new Card();
                        card.CardTrackParsing(str);

                        newCard = new Card();
                        newCard.CardAccountNumber = card.CardAccountNumber;
                        newCard.CardExpDate = card.CardExpDate;
                        newCard.CardHolderName = card.CardHolderName;

                        GrdSwipedCard.Visibility = System.Windows.Visibility.Collapsed;
                        this.DialogResult = true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void TxtBoxCardId_Changed(object sender, TextChangedEventArgs e)
        {
            (sender as TextBox).Text = (sender as TextBox).Text.ToString().Replace("%GIFT-1?\r\n", "");
            try
            {
                string str = (sender as TextBox).Text;
                if (str.Contains('\r') && str.Contains('\n'))
                {
                    char[] chArray = new char[str.Length];
                    chArray = str.ToCharArray(0, str.Length);
                    if (chArray.Length > 2 && (chArray[str.Length - 2] == '\r' && chArray[str.Length - 1] == '\n'))
                    {
                        Card temp = new Card();
                        temp.CardTrackParsing(str);

                        // Strips the sentinel and line-end characters, so ";12345?\r\n" becomes
                        // the account number "12345".
                        str = str.Replace(";", "").Replace("?", "").Replace("\n", "").Replace("\r", "");
                        newCard = new Card();
                        newCard.CardAccountNumber = str;
                        // Typed swipes give only an account number, so expiry and holder name are
                        // blanked.
                        newCard.CardExpDate = "";
                        newCard.CardHolderName = "";

                        GrdSwipedCard.Visibility = System.Windows.Visibility.Collapsed;
                        if (Global.AvailOposSwipeCard)
                        {
                            if (pos.MSR != null)
                            {
                                disableMSR();
                                stopBackGroundThread();
                            }
                        }
                        // Setting DialogResult closes the modal window and hands newCard back to
                        // the caller.
                        this.DialogResult = true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
