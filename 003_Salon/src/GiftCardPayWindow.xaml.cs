/*
 * Lets a clerk pay a sale total with one or more prepaid gift cards from pos.giftcardList. A card
 * number reaches txtBoxGiftCardID by typing, the on-screen digit pad, the swipe dialog, or a
 * background worker that polls the MSR and refills the box after each read. Enter or Return
 * removes ';' and '?' and runs checkGiftCard, which stores the card in selectedGiftCard and its
 * balance in decGiftCardAmt. In multiple mode btnAdd moves each checked card into one of four
 * read-only slots and adds its balance to decAccumulatedGiftcardAmt until the total is covered. OK
 * turns the slots into selectedGiftcards, Cancel nulls both results, and both stop the MSR worker
 * first; callers must set pos and TotalAmount before showing the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using SalonDB;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Threading;

namespace Salon
{
    /// <summary>
    /// GiftCardPayWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GiftCardPayWindow : Window
    {

        public string TotalAmount { get; set; }
        /// <summary>
        /// Balance of the card last checked. The Enter and Return paths set it to 0 before
        /// checking, so a rejected card leaves 0 and btnAdd_Click does not place it in a slot.
        /// </summary>
        private Double decGiftCardAmt;
        /// <summary>
        /// Running sum of the balances added in multiple mode. Window_Loaded resets it, and
        /// btnAdd_Click compares it with TotalAmount.
        /// </summary>
        private Double decAccumulatedGiftcardAmt;
        public Pos pos = null;
        /// <summary>
        /// Set only when checkGiftCard succeeds, and nulled by Cancel; it is the single-card
        /// result.
        /// </summary>
        public GiftCard selectedGiftCard = null;
        public Card newCard = null;
        /// <summary>
        /// Built by setReturnCards in slot order 1 to 4 when OK is pressed, and nulled by Cancel.
        /// </summary>
        public List<GiftCard> selectedGiftcards = null;
        public bool MultiGiftcard { get; set; }
        public Dictionary<string, string> DC_Giftcard { get; set; }

        /// <summary>
        /// Volatile because the UI thread sets it in stopBackGroundThread while the worker thread
        /// reads it in the polling loop of processCardAccount.
        /// </summary>
        private volatile bool _shouldStop;
        /// <summary>
        /// Becomes true once the added balances reach TotalAmount, and then blocks further adds.
        /// Only enableMultiGift sets it back to false.
        /// </summary>
        private bool boEnough = false;
        /// <summary>
        /// Created only when a swipe reader is available, and replaced by a new worker after each
        /// completed read.
        /// </summary>
        BackgroundWorker backWorker;

        public GiftCardPayWindow()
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
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Appends the total to the title and starts MSR polling only when OPOS swiping is enabled
        /// and pos.MSR exists. The window opens in single-card mode with the slots hidden.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblTitle.Content = lblTitle.Content + "  " + TotalAmount;
            decAccumulatedGiftcardAmt = 0;
            txtBoxGiftCardID.Focus();

            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableSwipeCard();
            }

            disbleMultiGift();
        }

        /// <summary>
        /// Shows the four number and amount slots and the total. The "ADD" caption is what
        /// btnAdd_Click tests to tell that multiple mode is on.
        /// </summary>
        private void enableMultiGift()
        {
            txtGiftCardNo1.Visibility = Visibility.Visible;
            txtGiftCardNo2.Visibility = Visibility.Visible;
            txtGiftCardNo3.Visibility = Visibility.Visible;
            txtGiftCardNo4.Visibility = Visibility.Visible;

            txtGiftCardAmt1.Visibility = Visibility.Visible;
            txtGiftCardAmt2.Visibility = Visibility.Visible;
            txtGiftCardAmt3.Visibility = Visibility.Visible;
            txtGiftCardAmt4.Visibility = Visibility.Visible;
            txtGiftTotal.Visibility = Visibility.Visible;

            btnAdd.Content = "ADD";
            boEnough = false;
        }

        /// <summary>
        /// Hides the slots and sets the caption to "Multiple". btnAdd_Click compares against this
        /// exact text, so changing the caption changes which branch runs.
        /// </summary>
        private void disbleMultiGift()
        {
            txtGiftCardNo1.Visibility = Visibility.Collapsed;
            txtGiftCardNo2.Visibility = Visibility.Collapsed;
            txtGiftCardNo3.Visibility = Visibility.Collapsed;
            txtGiftCardNo4.Visibility = Visibility.Collapsed;

            txtGiftCardAmt1.Visibility = Visibility.Collapsed;
            txtGiftCardAmt2.Visibility = Visibility.Collapsed;
            txtGiftCardAmt3.Visibility = Visibility.Collapsed;
            txtGiftCardAmt4.Visibility = Visibility.Collapsed;
            txtGiftTotal.Visibility = Visibility.Collapsed;

            btnAdd.Content = "Multiple";
        }

        /// <summary>
        /// Shows the modal swipe dialog. The window closes only when the swiped number passes
        /// checkGiftCard, and then selectedGiftCard is the result; setReturnCards is not run on
        /// this path.
        /// </summary>
        private void btnSwipe_Click(object sender, RoutedEventArgs e)
        {
            if (pos.MSR == null)
            {
                MyMessageBox.Show("MSR driver is not available.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            PopupSwipeCardWindow dlg = new PopupSwipeCardWindow();

            dlg.pos = pos;
            dlg.title = "SWIPE GIFT CARD";
            dlg.message = "Please swipe the Gift Card.";
            dlg.ShowDialog();

            if (dlg.newCard == null)
            {
                return;
            }

            Card card = dlg.newCard;
            card.CardAccountNumber = card.CardAccountNumber;
            if (!checkGiftCard(card.CardAccountNumber))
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

        /// <summary>
        /// Opens the popup keyboard with the box's current text, then writes the edited text back
        /// into the same box.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string clickedtextboxname = ((TextBox)sender).Name;
            string entrytext = ((TextBox)sender).Text;

            PopupKeyboardWindow dlg = new PopupKeyboardWindow();
            dlg.pos = pos;
            dlg.inputText = entrytext;
            dlg.ShowDialog();

            ((TextBox)sender).Text = dlg.inputText;

            btnCancel.Focusable = true;
            btnCancel.Focus();
        }

        /// <summary>
        /// Returns false with no message for null or empty input. The lookup and the length check
        /// use Util.getNumeric's result, not the raw text. On success it shows the balance and
        /// stores the card and its balance; on failure it changes neither.
        /// </summary>
        private bool checkGiftCard(string inputGiftCardID)
        {
            if (string.IsNullOrEmpty(inputGiftCardID))
            {
                return false;
            }

            string giftcardID = Util.getNumeric(inputGiftCardID);

            GiftCard selectedGC = pos.giftcardList.Find(x => x.GiftCard_id == giftcardID);

            // This check runs after the lookup but before the existence test, so an 11-digit id is
            // rejected with the length message even if a matching card exists.
            if( giftcardID.ToString().Length > Global.GIFTCARD_ID_LENGTH)
            {
                MyMessageBox.Show("Gift Card ID should be  "+Global.GIFTCARD_ID_LENGTH+" digits.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (selectedGC == null)
            {
                MyMessageBox.Show("Gift Card ID does not exist.", "", MessageBoxButton.OK, MessageBoxImage.Information);

                return false;
            }
          
            if (selectedGC.GiftCard_status == "Not Available")
            {
                MyMessageBox.Show("This Gift Card is not available.\r\n", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            selectedGiftCard = selectedGC;
            // The balance is shown with two decimals in invariant culture, so 25.5 appears as
            // "25.50".
            txtGiftBalance.Text = Convert.ToDecimal(selectedGC.GiftCard_amount).ToString("0.00", CultureInfo.InvariantCulture);
            decGiftCardAmt = selectedGC.GiftCard_amount;

            return true;
        }

        /// <summary>
        /// Stays open only when the entry box fails checkGiftCard and no multi total exists. Once
        /// any card has been added, OK goes on even if the entry box is empty, though checkGiftCard
        /// may still show its message.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!checkGiftCard(txtBoxGiftCardID.Text) && txtGiftTotal.Text == "")
                {
                    return;
                }

                // The reader is turned off and the worker stopped before closing, under the same
                // condition that started them in Window_Loaded.
                if (Global.AvailOposSwipeCard && pos.MSR != null)
                {
                    disableMSR();
                    stopBackGroundThread();
                }
                // btnAdd_Click always writes the total with two decimals, so any added total, even
                // "0.00" with 4 characters, passes this test and the slot list is built.
                if (txtGiftTotal.Text.ToString().Length >= 3 ) {
                    setReturnCards();
                }

                this.Close();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnOK_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds a new list each time. Each slot holding at least 3 characters is looked up by
        /// exact id match against the digits of its text and appended. List.Find returns null when nothing
        /// matches, and that null is added as it is.
        /// </summary>
        private void setReturnCards()
        {
            try
            {
                GiftCard selectedGC = null;
                selectedGiftcards = new List<GiftCard>();
                if (txtGiftCardNo1.Text.ToString().Length >= 3)
                {                  
                    MultiGiftcard = true;
                    selectedGC = pos.giftcardList.Find(x => x.GiftCard_id == Util.getNumeric(txtGiftCardNo1.Text));
                    selectedGiftcards.Add(selectedGC);
                }
                if (txtGiftCardNo2.Text.ToString().Length >= 3)
                {
                    MultiGiftcard = true;
                    selectedGC = pos.giftcardList.Find(x => x.GiftCard_id == Util.getNumeric(txtGiftCardNo2.Text));
                    selectedGiftcards.Add(selectedGC);
                }
                if (txtGiftCardNo3.Text.ToString().Length >= 3)
                {
                    MultiGiftcard = true;
                    selectedGC = pos.giftcardList.Find(x => x.GiftCard_id == Util.getNumeric(txtGiftCardNo3.Text));
                    selectedGiftcards.Add(selectedGC);
                }
                if (txtGiftCardNo4.Text.ToString().Length >= 3)
                {
                    MultiGiftcard = true;
                    selectedGC = pos.giftcardList.Find(x => x.GiftCard_id == Util.getNumeric(txtGiftCardNo4.Text));
                    selectedGiftcards.Add(selectedGC);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : setReturnDictionary", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Raises a TextInput event with the button's caption on the focused element, so the digit
        /// goes in at the caret as if typed. The pad buttons are not focusable, so focus stays on
        /// the text box.
        /// </summary>
        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string clickedbuttonname = ((Button)sender).Name;

            String entryText = ((Button)sender).Content.ToString();

            IInputElement target;
            RoutedEvent routedEvent;

            target = Keyboard.FocusedElement;
            routedEvent = TextCompositionManager.TextInputEvent;

            target.RaiseEvent(new TextCompositionEventArgs(
                InputManager.Current.PrimaryKeyboardDevice,
                new TextComposition(InputManager.Current, target, entryText))
            { RoutedEvent = routedEvent });
        }

        /// <summary>
        /// Sends a synthetic Back key-down through the InputManager, so the focused box deletes as
        /// it would for a real key. Because it is a RepeatButton, deleting repeats while the button
        /// is held.
        /// </summary>
        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {

            KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Back);
            keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;

            InputManager.Current.ProcessInput(keyEventArgs);
        }

        /// <summary>
        /// Only the entry box counts as an input target for processAddKey and processDeleteKey.
        /// </summary>
        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool rtnval = false;

            if (targetTxtBox.Name == "txtBoxGiftCardID")
            {
                rtnval = true;
            }

            return rtnval;
        }

        /// <summary>
        /// Appends to the end of the entry box and moves the caret there. When focus is not on a
        /// TextBox, getFocusedTextbox returns a detached box whose name fails isInputTextBox, so
        /// nothing happens.
        /// </summary>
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
                targetTxtBox.Text = targetTxtBox.Text + inputString;
                targetTxtBox.Select(targetTxtBox.Text.Length, 0);
            }
        }

        /// <summary>
        /// Removes the last character. An empty box stays empty, and the caret still moves to the
        /// end.
        /// </summary>
        private void processDeleteKey()
        {
            TextBox targetTxtBox = new TextBox();

            targetTxtBox = getFocusedTextbox();

            if (!isInputTextBox(targetTxtBox))
            {
                return;
            }

            string s = targetTxtBox.Text;
            if (s.Length > 0)
            {
                targetTxtBox.Text = s.Substring(0, s.Length - 1);
            }

            targetTxtBox.Select(targetTxtBox.Text.Length, 0);
        }

        /// <summary>
        /// Never returns null: it returns the focused element only if its runtime type name is
        /// exactly TextBox, so derived types are not matched; otherwise it returns a new unattached
        /// TextBox.
        /// </summary>
        private TextBox getFocusedTextbox()
        {
            TextBox targetTxtBox = new TextBox();

            FrameworkElement focusedElement = FocusManager.GetFocusedElement(this) as System.Windows.FrameworkElement;

            if (focusedElement != null && focusedElement.GetType().ToString() == targetTxtBox.GetType().ToString())
            {
                targetTxtBox = (TextBox)focusedElement;
            }

            return targetTxtBox;
        }

        private void txtBoxGiftCardID_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Callers use the same condition that made Window_Loaded create backWorker. The stop flag
        /// ends the polling loop, and the handlers are unhooked so a completion cannot fill the box
        /// or start a new worker after the window closes.
        /// </summary>
        private void stopBackGroundThread()
        {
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

        /// <summary>
        /// Each call makes a new worker that runs processCardAccount on a pool thread, with
        /// cancellation enabled.
        /// </summary>
        private void enableSwipeCard()
        {
            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            backWorker.WorkerSupportsCancellation = true;
            backWorker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }

        /// <summary>
        /// Runs on the UI thread after the polling loop ends. It reads the card into a new Card,
        /// puts its account number in the entry box unchecked (the clerk still presses Enter), and
        /// starts polling again, so reads repeat until stopBackGroundThread. A worker that ended with
        /// an error shows it and starts no new one.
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
            txtBoxGiftCardID.Text = newCard.CardAccountNumber;

            enableSwipeCard();

        }

        /// <summary>
        /// Both flags must be true for the reader to accept swipes and deliver data.
        /// </summary>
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

        /// <summary>
        /// Runs on the worker thread. It enables the reader and then spins while DataEventEnabled
        /// stays true, ending when the flag is cleared or _shouldStop is set. The reader is
        /// disabled again on every exit path, including after an exception.
        /// </summary>
        private void processCardAccount()
        {
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableMSR();
            }
            try
            {
                while (pos.MSR.activeMsr.DataEventEnabled)
                {
                    if (_shouldStop)
                    {
                        break;
                    }

                    if (pos.MSR.activeMsr.DataEventEnabled == false && !string.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => MyMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }

        /// <summary>
        /// Stops the reader the same way as OK, then nulls both results so the caller sees no card
        /// chosen, and closes.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
            selectedGiftCard = null;
            selectedGiftcards = null;
            this.Close();
        }

        /// <summary>
        /// On Return, text containing "GIFT" is cleared instead of checked. Otherwise the balance
        /// is reset first and the ';' and '?' sentinel characters of magnetic track data are
        /// removed before the check.
        /// </summary>
        private void txtBoxGiftCardID_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (txtBoxGiftCardID.Text.ToString().Contains("GIFT")) { 
                    txtBoxGiftCardID.Text = "";
                    return;
                }
                decGiftCardAmt = 0;
                txtBoxGiftCardID.Text = txtBoxGiftCardID.Text.Replace(";", "").Replace("?", "");
                checkGiftCard(txtBoxGiftCardID.Text);
            }
        }

        /// <summary>
        /// The first press switches to multiple mode and, if a card was already checked, puts it in
        /// slot 1. Later presses refuse a number already in a slot and place the card after the
        /// highest filled slot. The balance is then added, the total is shown, and the entry is
        /// cleared.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (boEnough)
            {
                MyMessageBox.Show("You don't need more giftcards. ENOUGH!");
                clearEntryBox();
                return;
            }

            if (btnAdd.Content.ToString() == "Multiple")
            {
                enableMultiGift();

                if (txtBoxGiftCardID.Text.ToString().Length >= 3 && decGiftCardAmt > 0)
                {
                    txtGiftCardNo1.Text = txtBoxGiftCardID.Text;
                    txtGiftCardAmt1.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", CultureInfo.InvariantCulture);
                }
                
            }
            else
            {
                if (txtBoxGiftCardID.Text.ToString().Length >= 3 && decGiftCardAmt > 0)
                {
                    if (txtBoxGiftCardID.Text == txtGiftCardNo4.Text ||
                        txtBoxGiftCardID.Text == txtGiftCardNo3.Text ||
                        txtBoxGiftCardID.Text == txtGiftCardNo2.Text ||
                        txtBoxGiftCardID.Text == txtGiftCardNo1.Text )
                    {
                        MyMessageBox.Show("You've already used this number.", "Invalid Card Number", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // The chain picks the slot after the highest filled one. For example, with
                    // slots 1 and 2 filled the card goes to slot 3, and with slot 3 filled it is
                    // written to slot 4.
                    if (txtGiftCardNo4.Text.ToString().Length < 3)
                    {
                        if (txtGiftCardNo3.Text.ToString().Length >= 3 )
                        {
                            txtGiftCardNo4.Text = txtBoxGiftCardID.Text;
                            txtGiftCardAmt4.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", CultureInfo.InvariantCulture);
                        } else if(txtGiftCardNo2.Text.ToString().Length >= 3)
                        {
                            txtGiftCardNo3.Text = txtBoxGiftCardID.Text;
                            txtGiftCardAmt3.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", CultureInfo.InvariantCulture);
                        } else if (txtGiftCardNo1.Text.ToString().Length >= 3)
                        {
                            txtGiftCardNo2.Text = txtBoxGiftCardID.Text;
                            txtGiftCardAmt2.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", CultureInfo.InvariantCulture);
                        }
                        else if (txtGiftCardNo1.Text.ToString().Length >= 3)
                        {
                            txtGiftCardNo2.Text = txtBoxGiftCardID.Text;
                            txtGiftCardAmt2.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", CultureInfo.InvariantCulture);
                        } else {
                            txtGiftCardNo1.Text = txtBoxGiftCardID.Text;
                            txtGiftCardAmt1.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", CultureInfo.InvariantCulture);
                        }                       
                    } 
                }
                
            }

            // With TotalAmount "$50.00", adding cards worth 30 and 25 gives 30 and then 55; 55 >=
            // 50 sets boEnough, and the total shows "55.00".
            if (txtBoxGiftCardID.Text.ToString().Length >= 3 &&
                (txtBoxGiftCardID.Text == txtGiftCardNo1.Text || txtBoxGiftCardID.Text == txtGiftCardNo2.Text ||
                 txtBoxGiftCardID.Text == txtGiftCardNo3.Text || txtBoxGiftCardID.Text == txtGiftCardNo4.Text))
            {
                decAccumulatedGiftcardAmt = decAccumulatedGiftcardAmt + (decGiftCardAmt);
            }
            if (decAccumulatedGiftcardAmt >= Convert.ToDouble(TotalAmount.Replace("$",""))) {
                boEnough = true;
            }
            
            txtGiftTotal.Text = Convert.ToDecimal(decAccumulatedGiftcardAmt).ToString("0.00", CultureInfo.InvariantCulture);

            clearEntryBox();
        }

        /// <summary>
        /// Clears the number and the balance display and returns focus to the entry box for the
        /// next card.
        /// </summary>
        private void clearEntryBox()
        {
            txtBoxGiftCardID.Text = "";
            txtGiftBalance.Text = "";
            txtBoxGiftCardID.Focus();
        }

        /// <summary>
        /// Works the same as pressing Return in the entry box.
        /// </summary>
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            if (txtBoxGiftCardID.Text.ToString().Contains("GIFT"))
            {
                txtBoxGiftCardID.Text = "";
                return;
            }
            decGiftCardAmt = 0;
            txtBoxGiftCardID.Text = txtBoxGiftCardID.Text.Replace(";", "").Replace("?", "");
            checkGiftCard(txtBoxGiftCardID.Text);
        }
    }
}
