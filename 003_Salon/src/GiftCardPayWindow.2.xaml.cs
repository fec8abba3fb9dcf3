/*
 * Runs a full-screen dialog where a cashier chooses one or more gift cards to pay TotalAmount. A
 * card number comes from typing, the on-screen keypad, a swipe popup, or a BackgroundWorker that
 * polls the OPOS MSR and writes each read into the ID box. Enter or Return then looks the number
 * up in pos.giftcardList through checkGiftCard, which records the card and its balance. In
 * multiple mode, Add copies each checked card into one of four slots and keeps a running total
 * until it covers TotalAmount. When swipe support is on, OK, Cancel, Close and a successful swipe
 * first stop the MSR worker. Callers then read selectedGiftCard, or the selectedGiftcards list
 * that OK builds from the slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;
using Microsoft.PointOfService;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for GiftCardPayWindow.xaml
    /// </summary>
    public partial class GiftCardPayWindow : Window
    {
        /// <summary>
        /// decGiftCardAmt holds the balance of the card that checkGiftCard last accepted, and
        /// btnAdd adds it to decAccumulatedGiftcardAmt. The Enter paths and clearEntryBox zero it,
        /// and btnAdd places nothing while it is 0.
        /// </summary>
        private double decGiftCardAmt = 0, decAccumulatedGiftcardAmt = 0;
        /// <summary>
        /// Set once the running total reaches TotalAmount; while it is true, btnAdd refuses more
        /// cards and only clears the entry box.
        /// </summary>
        private bool boEnough = false;
        /// <summary>
        /// Supplies giftcardList for every lookup and the MSR device used by the swipe popup and
        /// the polling worker.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Result for a single card: checkGiftCard sets it, and btnCancel clears it to null.
        /// </summary>
        public GiftCard selectedGiftCard;
        /// <summary>
        /// Filled by worker_RunWorkerCompleted from the MSR read; its account number is copied into
        /// the ID box.
        /// </summary>
        public Card newCard;
        /// <summary>
        /// Result for several cards: setReturnCards rebuilds it from the slots, and btnCancel
        /// clears it to null.
        /// </summary>
        public List<GiftCard> selectedGiftcards;

        public string TotalAmount { get; set; }
        public bool MultiGiftcard { get; set; }
        public Dictionary<string, string> DC_Giftcard 
        {
            get;
            set;
        }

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

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The total is appended on each load, after the title text set in XAML.
            this.lblTitle.Content = lblTitle.Content + "  " + TotalAmount;

            decAccumulatedGiftcardAmt = 0;

            txtBoxGiftCardID.Focus();

            // This is the same guard the close paths use before stopBackGroundThread, which relies
            // on the backWorker created by enableSwipeCard.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableSwipeCard();
            }


            // The window opens in single-card mode, with the caption "Multiple" on btnAdd that
            // btnAdd_Click reads as its mode flag.
            disbleMultiGift();
        }

        private void enableMultiGift() 
        {
            this.txtGiftCardNo1.Visibility = Visibility.Visible;
            this.txtGiftCardNo2.Visibility = Visibility.Visible;
            this.txtGiftCardNo3.Visibility = Visibility.Visible;
            this.txtGiftCardNo4.Visibility = Visibility.Visible;

            this.txtGiftCardAmt1.Visibility = Visibility.Visible;
            this.txtGiftCardAmt2.Visibility = Visibility.Visible;
            this.txtGiftCardAmt3.Visibility = Visibility.Visible;
            this.txtGiftCardAmt4.Visibility = Visibility.Visible;

            this.txtGiftTotal.Visibility = Visibility.Visible;
            // The caption doubles as state: btnAdd_Click compares it with "Multiple", so changing
            // this text changes what Add does.
            this.btnAdd.Content = "ADD";

            // Only the ENOUGH flag is cleared here; decAccumulatedGiftcardAmt keeps whatever total
            // it already holds.
            this.boEnough = false;
        }

        private void disbleMultiGift() 
        {
            this.txtGiftCardNo1.Visibility = Visibility.Hidden;
            this.txtGiftCardNo2.Visibility = Visibility.Hidden;
            this.txtGiftCardNo3.Visibility = Visibility.Hidden;
            this.txtGiftCardNo4.Visibility = Visibility.Hidden;

            this.txtGiftCardAmt1.Visibility = Visibility.Hidden;
            this.txtGiftCardAmt2.Visibility = Visibility.Hidden;
            this.txtGiftCardAmt3.Visibility = Visibility.Hidden;
            this.txtGiftCardAmt4.Visibility = Visibility.Hidden;

            this.txtGiftTotal.Visibility = Visibility.Hidden;
            // This caption is the one that btnAdd_Click tests to switch into multiple mode.
            this.btnAdd.Content = "Multiple";
        
        
        }

        private void btnSwipe_Click(object sender, RoutedEventArgs e)
        {
            if (pos.MSR == null)
            {
                MyMessageBox.Show("MSR driver is not available.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            PopupSwipeCardWindow popupSwipeCard = new PopupSwipeCardWindow();
            popupSwipeCard.pos = this.pos;
            popupSwipeCard.title = "SWIPE GIFT CARD";
            popupSwipeCard.message = "Please swipe the Gift Card.";
            popupSwipeCard.ShowDialog();

            // The popup leaves newCard null when no card was read, and the window then stays open
            // unchanged.
            if (popupSwipeCard.newCard == null)
            {
                return;
            }

            Card card = popupSwipeCard.newCard;

            string cardNo = card.CardAccountNumber;

            // A valid swipe closes the window straight away with selectedGiftCard set, without
            // going through OK. An invalid one leaves it open after checkGiftCard has shown its
            // message.
            if(checkGiftCard(cardNo))
            {
                if (Global.AvailOposSwipeCard && pos.MSR != null)
                {
                    disableMSR();
                    stopBackGroundThread();
                }
                this.Close();
            }
        }

        void ExcuteFocused(object sender, RoutedEventArgs e)
        {

            string name = ((TextBox)sender).Name;
            string inText = ((TextBox)sender).Text;
            // Opens the popup keyboard seeded with the box's current text, then writes whatever
            // the popup returns back into the same box.
            PopupKeyboardWindow popupWin = new PopupKeyboardWindow();
            popupWin.pos = this.pos;
            popupWin.inputText = inText;
            popupWin.ShowDialog();

            ((TextBox)sender).Text = popupWin.inputText;

            // After the popup closes, focus moves to btnCancel so the text box no longer holds it.
            btnCancel.Focusable = true;
            btnCancel.Focus();
        }

        /// <summary>
        /// Check GiftCard on Database exist validation.
        /// </summary>
        /// <param name="inputGiftCardID">inputted GiftCard ID</param>
        /// <returns>This gift card exist or not.</returns>
        private bool checkGiftCard(string inputGiftCardID)
        {
            // Empty input is rejected silently, with no message, so OK with an empty entry box in
            // multiple mode shows nothing.
            if (String.IsNullOrEmpty(inputGiftCardID))
            {
                return false;
            }

            // The lookup uses the value that Util.getNumeric returns, so the typed text and the
            // stored GiftCard_id can differ in their other characters.
            string giftcardID = Util.getNumeric(inputGiftCardID);

            GiftCard giftCard = pos.giftcardList.Find(
                    delegate(GiftCard s)
                    {
                        return s.GiftCard_id == (giftcardID);
                    });

            // Only IDs longer than 10 characters are rejected. Shorter ones go on to the lookup
            // and pass if an exact match exists.
            if (giftcardID.ToString().Length > 10)
            {
                MyMessageBox.Show("Gift Card ID should be  " + 10 + " digits.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            else if (giftCard == null)
            {
                MyMessageBox.Show("Gift Card ID does not exist.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            else 
            { 
               // Only the exact status string "Not Available" blocks a card. Any other status is
               // accepted.
               if(giftCard.GiftCard_status == "Not Available")
               {
                    MyMessageBox.Show("This Gift Card is not available.\r\n", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
               }
            }

            // On any failure above, selectedGiftCard and decGiftCardAmt keep their earlier values.
            // This is why the Enter paths zero decGiftCardAmt before calling.
            this.selectedGiftCard = giftCard;
            
            this.txtGiftBalance.Text = Convert.ToDecimal(giftCard.GiftCard_amount).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            // The card's whole balance becomes the amount that btnAdd later adds to the running
            // total.
            decGiftCardAmt = giftCard.GiftCard_amount;
            return true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Continues when the entry box holds a valid card or when the multi total box has
                // any text. checkGiftCard runs either way, so its messages and side effects still
                // happen.
                if (!checkGiftCard(this.txtBoxGiftCardID.Text) && this.txtGiftTotal.Text == "")
                {
                    return;
                }

                if (Global.AvailOposSwipeCard && pos.MSR != null)
                {
                    disableMSR();
                    stopBackGroundThread();
                }

                // Any total that btnAdd has formatted, even "0.00" (four characters), passes this
                // test. An empty total box, meaning multiple mode was never used, skips the list.
                if (this.txtGiftTotal.Text.ToString().Length > 3)
                {

                    setReturnCards();
                }

                // DialogResult is not set here; callers tell OK apart from Cancel by whether the
                // selection fields are null.
                this.Close();
            }
            catch (Exception theException)
            {
                MyMessageBox.Show(theException.Message, MyMessageBox.STR_ERROR + " : btnOK_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        
        /// <summary>
        /// Builds selectedGiftcards from slots 1 to 4 in order. It sets MultiGiftcard whenever at
        /// least one slot holds a number longer than 3 characters. The lookup uses the digits of
        /// the slot text, as checkGiftCard does; a card that is not found adds a null entry to the list.
        /// </summary>
        private void setReturnCards() 
        {
             

            try
            {
                GiftCard giftcardTemp = null;
                selectedGiftcards = new List<GiftCard>();
                
                if (this.txtGiftCardNo1.Text.ToString().Length > 3)
                {
                    this.MultiGiftcard = true;
                    giftcardTemp = pos.giftcardList.Find(
                            delegate(GiftCard s)
                            {
                                return s.GiftCard_id == Util.getNumeric(this.txtGiftCardNo1.Text);
                            });
                    selectedGiftcards.Add(giftcardTemp);
                }

                if (this.txtGiftCardNo2.Text.ToString().Length > 3)
                {
                    this.MultiGiftcard = true;
                    giftcardTemp = pos.giftcardList.Find(
                            delegate(GiftCard s)
                            {
                                return s.GiftCard_id == Util.getNumeric(this.txtGiftCardNo2.Text);
                            });
                    selectedGiftcards.Add(giftcardTemp);
                }

                if (this.txtGiftCardNo3.Text.ToString().Length > 3)
                {
                    this.MultiGiftcard = true;
                    giftcardTemp = pos.giftcardList.Find(
                            delegate(GiftCard s)
                            {
                                return s.GiftCard_id == Util.getNumeric(this.txtGiftCardNo3.Text);
                            });
                    selectedGiftcards.Add(giftcardTemp);
                }

                if (this.txtGiftCardNo4.Text.ToString().Length > 3)
                {
                    this.MultiGiftcard = true;
                    giftcardTemp = pos.giftcardList.Find(
                            delegate(GiftCard s)
                            {
                                return s.GiftCard_id == Util.getNumeric(this.txtGiftCardNo4.Text);
                            });
                    selectedGiftcards.Add(giftcardTemp);
                }
            }
            catch (Exception theException)
            {
                MyMessageBox.Show(theException.Message, MyMessageBox.STR_ERROR + " : setReturnDictionary", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }


        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).Name;
            string content = ((Button)sender).Content.ToString();

            IInputElement target = Keyboard.FocusedElement;
            RoutedEvent eventTextInput = TextCompositionManager.TextInputEvent;

            // Raises a TextInput event on whatever element has keyboard focus, so the button's
            // caption is inserted as if typed, at the caret.
            target.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, target, content)) { RoutedEvent = eventTextInput });
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key backSpace = Key.Back;

            // A Back key-down is built on the primary keyboard's active source (timestamp 0) and
            // sent through the input pipeline, so the focused control deletes as it would for a
            // real key.
            KeyEventArgs backSpaceButtonDown = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, backSpace)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };

            InputManager.Current.ProcessInput(backSpaceButtonDown);
        }

        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool boResult = false;

            // Only the ID entry box accepts keypad edits through processAddKey and
            // processDeleteKey.
            if (targetTxtBox.Name == "txtBoxGiftCardID")
            {
                boResult = true;
            }

            return boResult;
        }

        private void processAddKey(string inputString)
        {
            TextBox targetTxtBox = new TextBox();
            targetTxtBox =  this.getFocusedTextbox();

            if (this.isInputTextBox(targetTxtBox) == false)
                return;

            if (targetTxtBox != null)
            {
                targetTxtBox.Text += inputString;
                // The caret is moved to the end so further input keeps appending.
                targetTxtBox.Select(targetTxtBox.Text.Length, 0);
            }

        }

        private void processDeleteKey()
        {
            TextBox targetTxtBox = new TextBox();
            targetTxtBox = this.getFocusedTextbox();

            if (this.isInputTextBox(targetTxtBox) == false)
                return;

            string tempString = targetTxtBox.Text;

            if (tempString.Length > 0)
                targetTxtBox.Text = tempString.Substring(0, tempString.Length - 1);

            targetTxtBox.Select(targetTxtBox.Text.Length, 0);

        }

        /// <summary>
        /// Never returns null. When focus is not on a TextBox it returns a new unattached TextBox,
        /// whose empty Name makes isInputTextBox reject it.
        /// </summary>
        private TextBox getFocusedTextbox()
        {
            TextBox targetTxtBox = new TextBox();
            FrameworkElement focusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement;

            if (focusedElement != null)
            {
                // The comparison uses type names, so only an exact TextBox matches and subclasses
                // fall back to the empty box.
                if (focusedElement.GetType().ToString() == targetTxtBox.GetType().ToString())
                {
                    targetTxtBox = (TextBox)focusedElement;
                }
            }

            return targetTxtBox;

        }

        private volatile bool _shouldStop;
        private BackgroundWorker backWorker;
        #region Swipe Card
        private void txtBoxGiftCardID_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void stopBackGroundThread()
        {
            // The handlers are detached before disposal so that a worker ending after cancellation
            // does not reach worker_RunWorkerCompleted, which would read the MSR and start a new
            // worker.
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
            // A new worker is made on each call, because worker_RunWorkerCompleted calls this
            // again after every read to keep listening.
            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            backWorker.WorkerSupportsCancellation = true;

            backWorker.RunWorkerAsync();
        }

        // This event handler is where the actual,  
        // potentially time-consuming work is done.  
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.processCardAccount();
        }  
  
        // This event handler deals with the results of the  
        // background operation.  
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After an error the worker is not restarted, so swipe listening stays off until the
            // window is loaded again.
            if (e.Error != null)
            {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Runs on the UI thread that started the worker, so it can set the text box directly.
            // The number is only shown; Enter or OK still has to validate it.
            newCard = new Card();
            Util.getCardInfoFromMSR(newCard, pos);
            txtBoxGiftCardID.Text = newCard.CardAccountNumber;

            enableSwipeCard();
        }

        private void enableMSR()
        {
            // DeviceEnabled turns the reader on, and DataEventEnabled lets it deliver a read.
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
            if (SalonDB.Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableMSR();
            }

            try
            {
                // Polls until DataEventEnabled turns false, which the POS for .NET device does
                // once it delivers a read, or until stopBackGroundThread sets _shouldStop.
                while (pos.MSR.activeMsr.DataEventEnabled && !_shouldStop)
                {
                    if (!pos.MSR.activeMsr.DataEventEnabled && !string.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber))
                        break;
                }
            }
            catch (Exception theException)
            {
                // This runs on the worker thread, so the message is shown through the UI thread.
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => MyMessageBox.Show(theException.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // The reader is switched off again once the loop ends, whether it ended by a read, a
            // stop or an exception.
            if (SalonDB.Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
            
        }
        #endregion

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {


            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }


            // Both results are nulled so the caller sees no gift card chosen.
            this.selectedGiftCard = null;
            this.selectedGiftcards = null;

            this.Close();
        }

        private void txtBoxGiftCardID_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {

                // Text containing "GIFT" is wiped and not looked up.
                if (this.txtBoxGiftCardID.Text.ToString().Contains("GIFT"))
                {
                    this.txtBoxGiftCardID.Text = "";
                    return;
                }
                this.decGiftCardAmt = 0;
                // ';' and '?' are the track 2 start and end sentinels, so wedge input such as
                // ";1234567890?" becomes "1234567890" before the lookup.
                this.txtBoxGiftCardID.Text = this.txtBoxGiftCardID.Text.Replace(";", "");
                this.txtBoxGiftCardID.Text = this.txtBoxGiftCardID.Text.Replace("?", "");
                checkGiftCard(this.txtBoxGiftCardID.Text);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Once the total is covered, each further Add only warns and clears the entry box.
            if (this.boEnough == true)
            {
                MyMessageBox.Show("You don't need more giftcards. ENOUGH!");
                clearEntryBox();
                return;

            }

            if (this.btnAdd.Content.ToString() == "Multiple")
            {

                enableMultiGift();

                // When switching modes, a card that has already been checked (balance above 0)
                // goes straight into slot 1.
                if (this.txtBoxGiftCardID.Text.ToString().Length > 3 && decGiftCardAmt > 0)
                {
                    this.txtGiftCardNo1.Text = this.txtBoxGiftCardID.Text;
                    this.txtGiftCardAmt1.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }

            }
            else
            {
                if (this.txtBoxGiftCardID.Text.ToString().Length > 3 && decGiftCardAmt > 0)
                {

                    // The duplicate test compares raw text, so the same card entered as "123456"
                    // and "0123456" counts as two cards.
                    if (this.txtBoxGiftCardID.Text == this.txtGiftCardNo4.Text || this.txtBoxGiftCardID.Text == this.txtGiftCardNo3.Text || this.txtBoxGiftCardID.Text == this.txtGiftCardNo2.Text || this.txtBoxGiftCardID.Text == this.txtGiftCardNo1.Text)
                    {
                        MyMessageBox.Show("You've already used this number.", "Invalid Card Number", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // The new card goes into the slot after the highest filled one. For example,
                    // with slots 1 and 2 filled and slot 3 empty, the card lands in slot 3; with
                    // slot 4 filled, Add is refused.
                    if (this.txtGiftCardNo4.Text.ToString().Length <= 3)
                    {

                        if (this.txtGiftCardNo3.Text.ToString().Length > 3)
                        {
                            this.txtGiftCardNo4.Text = this.txtBoxGiftCardID.Text;
                            this.txtGiftCardAmt4.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (this.txtGiftCardNo2.Text.ToString().Length > 3)
                        {
                            this.txtGiftCardNo3.Text = this.txtBoxGiftCardID.Text;
                            this.txtGiftCardAmt3.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (this.txtGiftCardNo1.Text.ToString().Length > 3)
                        {
                            this.txtGiftCardNo2.Text = this.txtBoxGiftCardID.Text;
                            this.txtGiftCardAmt2.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (this.txtGiftCardNo1.Text.ToString().Length > 3)
                        {
                            this.txtGiftCardNo2.Text = this.txtBoxGiftCardID.Text;
                            this.txtGiftCardAmt2.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            this.txtGiftCardNo1.Text = this.txtBoxGiftCardID.Text;
                            this.txtGiftCardAmt1.Text = Convert.ToDecimal(decGiftCardAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("All four gift card slots are in use.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
            }


            // This runs after both branches. It adds decGiftCardAmt, which is 0 when nothing was
            // placed because clearEntryBox zeroed it. For example, with TotalAmount "$45.00",
            // cards of 30 and then 20 give totals of 30 and 50, and the second Add sets boEnough.
            this.decAccumulatedGiftcardAmt += decGiftCardAmt;
            if (this.decAccumulatedGiftcardAmt >= Convert.ToDouble(this.TotalAmount.Replace("$", "")))
            {
                this.boEnough = true;
            }

            // The box is formatted with the invariant culture as "0.00" text, which btnOK_Click's
            // length test depends on.
            this.txtGiftTotal.Text = Convert.ToDecimal(decAccumulatedGiftcardAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

            clearEntryBox();


        }

        private void clearEntryBox() 
        {
            // Zeroing decGiftCardAmt here stops a second Add from counting the same card's balance
            // again.
            this.txtBoxGiftCardID.Text = "";
            this.txtGiftBalance.Text = "";
            this.decGiftCardAmt = 0;
            // Focus goes back to the ID box so the next typed or wedge-swiped number lands there.
            this.txtBoxGiftCardID.Focus();
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
        

            // Does the same as pressing Return in the ID box: ignores "GIFT" text, strips the
            // swipe sentinels, and looks the card up with its amount cleared first.
            if (this.txtBoxGiftCardID.Text.ToString().Contains("GIFT"))
            {
                this.txtBoxGiftCardID.Text = "";
                return;
            }
            this.decGiftCardAmt = 0;
            this.txtBoxGiftCardID.Text = this.txtBoxGiftCardID.Text.Replace(";", "");
            this.txtBoxGiftCardID.Text = this.txtBoxGiftCardID.Text.Replace("?", "");
            checkGiftCard(this.txtBoxGiftCardID.Text);

        }

    

    
    }
}
