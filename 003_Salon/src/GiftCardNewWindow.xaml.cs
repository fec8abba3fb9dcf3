/*
 * Shows a full-screen dialog for issuing a new gift card or topping up an existing one, and hands
 * the result back through the public newGiftCard field with DialogResult set to true. The caller
 * must set pos and OrderDetailList before the window loads, and may preset GCAmount. Each edit of
 * the card ID is cleaned and checked against the order lines, reward cards and stored gift cards,
 * and that check decides whether Add or Refill is shown. When an OPOS card reader is available, a
 * BackgroundWorker waits for a swipe, writes the account number into the ID box and then starts a
 * new worker, until Add, Refill or Close disables the reader and stops the worker.
 */
using Microsoft.PointOfService;
using SalonDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;

namespace Salon
{
    /// <summary>
    /// Interaction logic for GiftCardNewWindow.xaml
    /// </summary>
    public partial class GiftCardNewWindow : Window
    {
        /// <summary>
        /// Must be assigned before the window loads, because Window_Loaded and every validation
        /// read its gift card, reward card and reader members.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Running amount of the preset buttons; a value set by the caller before loading is shown
        /// as the starting amount.
        /// </summary>
        public double GCAmount = 0;
        private List<GiftCard> giftcardList = null;

        /// <summary>
        /// Result object the caller reads after DialogResult is true: a fresh card for "New", or
        /// the matching entry from pos.giftcardList for "Refill".
        /// </summary>
        public GiftCard newGiftCard = new GiftCard();
        /// <summary>
        /// Gift card IDs already on the current order; an ID found here is rejected as a duplicate.
        /// </summary>
        public ObservableCollection<OrderDetail> OrderDetailList;
        /// <summary>
        /// Set by each ID edit that gets past the order-line check; while it is non-null, Add and
        /// Refill both refuse to proceed.
        /// </summary>
        private RewardCard rewardcard = null;
        // background thread
        private BackgroundWorker backWorker;
        /// <summary>
        /// Written on the UI thread and polled by the worker loop, so it is volatile to make the
        /// change visible across threads.
        /// </summary>
        private volatile Boolean _shouldStop;

        public GiftCardNewWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            giftcardList = this.pos.giftcardList;
            this.txtBoxGiftCardID.Focus();

            putGCAmount(GCAmount);

            // Swipe listening starts only when OPOS swipe support is on and a reader object
            // exists; the same two checks guard every later stopBackGroundThread call, so
            // backWorker is set whenever it is stopped.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableSwipeCard();
            }
        }

        /// <summary>
        /// Can run on the background worker through processCardAccount, so errors go through
        /// Dispatcher.Invoke to reach the UI thread.
        /// </summary>
        private void enableMSR()
        {
            try
            {
                pos.MSR.activeMsr.DeviceEnabled = true;
                pos.MSR.activeMsr.DataEventEnabled = true;
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, "Error : enable MSR ", MessageBoxButton.OK, MessageBoxImage.Error)));
            }
        }

        private void disableMSR()
        {
            try
            {
                pos.MSR.activeMsr.DeviceEnabled = false;
                pos.MSR.activeMsr.DataEventEnabled = false;
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, "Error : disable MSR ", MessageBoxButton.OK, MessageBoxImage.Error)));
            }
        }

        /// <summary>
        /// Validates the ID and amount for a new card, fills newGiftCard and closes with
        /// DialogResult true. Each failed check returns early, so the reader keeps listening while
        /// the window stays open.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            bool isValid = true;

            // An ID matching a reward card was recorded by the TextChanged handler and cannot
            // become a gift card.
            if (rewardcard != null)
            {
                MyMessageBox.Show("This card is already registered in the system.\n" +
                    "Card Number" + " : " + pos.posSystemConfig.reward_card_name + ".", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);

                return;
            }

            if (!string.IsNullOrEmpty(this.txtBoxGiftCardID.Text))
            {

                // Strips dashes, spaces and the reader's ';' and '?' characters, so "1234-5678"
                // becomes "12345678" before the order-line comparison.
                string inputGiftCardID = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "");

                foreach(OrderDetail od in this.OrderDetailList)
                {
                    if (od.GiftCard_id == inputGiftCardID)
                    {
                        MyMessageBox.Show("The gift card ID already exists.");
                        return;
                    }
                }


                // The length limit is checked on the cleaned ID; an ID longer than
                // Global.GIFTCARD_ID_LENGTH is sent back for correction.
                if (txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "").Length <= Global.GIFTCARD_ID_LENGTH)
                {
                    try
                    {
                        // After a refill attempt, newGiftCard may still point at a card stored in
                        // pos.giftcardList; swapping in a new object keeps the edits below off
                        // that stored card.
                        if (pos.giftcardList.Exists(x => ReferenceEquals(x, newGiftCard))) newGiftCard = new GiftCard();
                        newGiftCard.GiftCard_id = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "");
                    }
                    catch (Exception)
                    {
                        MyMessageBox.Show("Invalid Gift Card ID", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxGiftCardID.Focus();
                        isValid = false;
                        return;
                    }

                    //Card is already exist on the list
                    if (pos.giftcardList.Find(x => x.GiftCard_id == newGiftCard.GiftCard_id) != null)
                    {
                        MyMessageBox.Show("The gift card ID already exists.");
                        return;
                    }
                }
                else
                {
                    MyMessageBox.Show("Check the Gift Card ID.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtBoxGiftCardID.Focus();
                    return;
                }

                double addPoint;
                if (!double.TryParse(txtBoxGiftCardPoint.Text.Replace("$", "").Replace(" ", ""), out addPoint) || addPoint > 0)
                {
                    try
                    {
                        newGiftCard.GiftCard_amount = Convert.ToDouble(txtBoxGiftCardPoint.Text.Replace("$", "").Replace(" ", ""));
                    }
                    catch 
                    {
                        MyMessageBox.Show("Invalid Point", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxGiftCardPoint.Focus();
                        isValid = false;
                        return;
                    }
                }
                else
                {
                    MyMessageBox.Show("Check the points on the Gift Card.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtBoxGiftCardPoint.Focus();
                    return;
                }

                // Status, registration time, action and used flag are set only after both ID and
                // amount have passed, so the caller always receives a complete record.
                newGiftCard.GiftCard_status = "Available";
                newGiftCard.GiftCard_reg_date = DateTime.Now;
                if(isValid)
                {
                    try
                    {
                        // New, Refill
                        newGiftCard.Giftcard_action = "New";
                        newGiftCard.GiftCard_used = Global.GIFTCARD_USED_NOTUSED;

                        // Setting DialogResult on a window opened with ShowDialog ends the dialog,
                        // and the caller reads newGiftCard afterwards.
                        DialogResult = true;
                        this.Close();
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, "Error : Add new Gift Card", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else
            {
                MyMessageBox.Show("Enter the Card Number.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Reached only after a successful add, because every failed check returns earlier; the
            // reader is released so the next window can claim it.
            if (Global.AvailOposSwipeCard && this.pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
        }

        /// <summary>
        /// Stops the swipe worker: the stop flag ends the polling loop, and removing the handlers
        /// keeps a late completion from filling the ID box or restarting the worker.
        /// </summary>
        private void stopBackGroundThread()
        {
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
        
        /// <summary>
        /// Refill flow: looks up an existing card by the cleaned ID and stores the top-up amount on
        /// that same object, which the caller receives through newGiftCard.
        /// </summary>
        private void btnRefill_Click(object sender, RoutedEventArgs e)
        {
            bool isValid = true;

            if (string.IsNullOrEmpty(this.txtBoxGiftCardID.Text))
            {
                return;
            }
            // A reward card ID recorded by the TextChanged handler blocks refills too.
            if (rewardcard != null)
            {
                MyMessageBox.Show("This card already exists so it cannot be refilled.\n" +
                    "Card Number" + " : " + pos.posSystemConfig.reward_card_name + ".", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "").Length <= Global.GIFTCARD_ID_LENGTH)
            {
                // Find returns the stored list entry itself, so the refill amount set below is
                // written onto the card held in pos.giftcardList.
                this.newGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", ""));

                if (this.newGiftCard == null)
                {
                    MyMessageBox.Show("The Gift Card ID does not exist.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return; 
                }
            }
            else
            {
                MyMessageBox.Show("Check the Gift Card ID.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                txtBoxGiftCardID.Focus();
                return;
            }

            double refillPoint;
            // Same rule as for a new card: the amount must parse and be greater than zero, and
            // text that does not parse is reported as "Invalid Point".
            if (!double.TryParse(txtBoxGiftCardPoint.Text.Replace("$", "").Replace(" ", ""), out refillPoint) || refillPoint > 0)
            {
                try
                {
                    this.newGiftCard.Giftcard_refill_amount = Convert.ToDouble(txtBoxGiftCardPoint.Text.Replace("$", "").Replace(" ", ""));
                }
                catch
                {
                    MyMessageBox.Show("Invalid Point", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtBoxGiftCardPoint.Focus();
                    isValid = false;
                    return; 
                }
            }
            else
            {
                MyMessageBox.Show("Check the points on the Gift Card.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                txtBoxGiftCardPoint.Focus();
                return;
            }
            if (isValid)
            {
                try
                {
                    // The action tells the caller to treat Giftcard_refill_amount as a top-up
                    // rather than a new card.
                    this.newGiftCard.Giftcard_action = "Refill";

                    DialogResult = true;
                    this.Close();
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Refill amount of Gift Card", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // As in btnAdd_Click, the reader is released only when the refill passed every check.
            if (Global.AvailOposSwipeCard && this.pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
        }

        /// <summary>
        /// Opens the on-screen keyboard with the box's current text and writes the edited text back
        /// into the box that raised the event.
        /// </summary>
        private void ExcuteFocused(object sender, System.Windows.RoutedEventArgs e)
        {
            var textBoxName = ((System.Windows.Controls.TextBox)sender).Name;
            var inputText = ((System.Windows.Controls.TextBox)sender).Text;

            PopupKeyboardWindow popkkeyBoardForm = new PopupKeyboardWindow();
            popkkeyBoardForm.pos = this.pos;
            popkkeyBoardForm.inputText = inputText;
            popkkeyBoardForm.ShowDialog();
            ((System.Windows.Controls.TextBox)sender).Text = popkkeyBoardForm.inputText;

            // Moving focus to the close button takes it off the text box.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        //=========================================
        private void btnGC_Click(object sender, RoutedEventArgs e)
        {
            // Each preset button adds to the running total instead of replacing it; two taps on
            // $20 and one on $5 give 45, shown as "$45.00".
            switch (((Button)sender).Name)
            {
                case "btnGC5Dollar":
                    GCAmount = GCAmount + 5;
                    break;
                case "btnGC10Dollar":
                    GCAmount = GCAmount + 10;
                    break;
                case "btnGC20Dollar":
                    GCAmount = GCAmount + 20;
                    break;
                case "btnGC50Dollar":
                    GCAmount = GCAmount + 50;
                    break;
                case "btnGC100Dollar":
                    GCAmount = GCAmount + 100;
                    break;
            }

            putGCAmount(GCAmount);

        }

        private void putGCAmount(double amount)
        {
            // The format puts a dollar sign and group separators on the amount, so 1234.5 shows as
            // "$1,234.50"; the validators strip "$" and spaces before parsing.
            txtBoxGiftCardPoint.Text = string.Format("{0:$#,##0.00}", amount);
        }

        /// <summary>
        /// Resets both the running total and the shown amount to zero.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            GCAmount = 0;
            putGCAmount(GCAmount);
        }

        private void txtBoxGiftCardID_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Removes the reader's framing characters and the "%GIFT-1" prefix, so a swiped
                // "%GIFT-1;1234?" first becomes "%GIFT-11234" and then "1234".
                this.txtBoxGiftCardID.Text = this.txtBoxGiftCardID.Text.Replace("?", "").Replace(";", "").Replace(" ", "");
                this.txtBoxGiftCardID.Text = this.txtBoxGiftCardID.Text.Replace("%GIFT-1", "");
                String giftCardID;
                try
                {
                    giftCardID = txtBoxGiftCardID.Text;
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show("Please enter the correct card number.\n\n" + ex.Message, "Warning", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                    return;
                }

                //To check the local variable first
                foreach (OrderDetail od in this.OrderDetailList)
                {
                    // An ID already on this order stops the checks here, leaving rewardcard and
                    // the button choice as they were.
                    if (od.GiftCard_id == giftCardID)
                    {
                        MyMessageBox.Show("The Gift Card ID already exists.", MyMessageBox.STR_INFORMATION,
                                                         MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                // Records any reward card with this ID; Add and Refill both test this field before
                // doing anything.
                rewardcard = pos.rewardcardList.Find(item => item.RewardCard_id == giftCardID);

                if (rewardcard != null)
                {
                    MyMessageBox.Show("The Gift Card ID already exists.\nCard Number"  + " : " + pos.posSystemConfig.reward_card_name + ".",
                                        MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // A known gift card ID shows only Refill and any other ID shows only Add, so the
                // button the user sees matches the lookup.
                if (pos.giftcardList.Find(item => item.GiftCard_id == giftCardID) != null)
                {
                    this.btnAdd.Visibility = Visibility.Collapsed;
                    this.btnRefill.Visibility = Visibility.Visible;
                }
                else
                {
                    this.btnAdd.Visibility = Visibility.Visible;
                    this.btnRefill.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error :  txtBoxGiftCardID_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region Input Key
        //====================================  KeyPad Button ==========================
        private void executeDigitButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            string btnName = "";
            string buttonContent = "";
            btnName = ((System.Windows.Controls.Button)sender).Name;
            buttonContent = ((System.Windows.Controls.Button)sender).Content.ToString();
            var focusedElement = Keyboard.FocusedElement;

            // Sends the button's caption to the focused element as a text input event, so a text
            // box inserts it at the caret just as typed text would be.
            var routedEvent = TextCompositionManager.TextInputEvent;
            focusedElement.RaiseEvent(new TextCompositionEventArgs(
                InputManager.Current.PrimaryKeyboardDevice,
                new TextComposition(InputManager.Current,
                                    focusedElement,
                                    buttonContent))
            { RoutedEvent = routedEvent });
        }

        private void btnBackSpace_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //====================================DELETE button ========================

            var backKeyEvnet = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Back) { RoutedEvent = Keyboard.KeyDownEvent };
            // Sends a Backspace key-down through the input manager to the active input source, so
            // the focused text box deletes as it would for a real key.
            InputManager.Current.ProcessInput(backKeyEvnet);
        }

        /// <summary>
        /// Only the gift card ID box counts as a target for processAddKey and processDeleteKey.
        /// </summary>
        private Boolean isInputTextBox(System.Windows.Controls.TextBox targetTxtBox)
        {
            Boolean bRes = false;
            if (targetTxtBox.Name == "txtBoxGiftCardID")
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// Appends the string to the focused ID box and moves the caret to the end; any other focus
        /// makes the call do nothing.
        /// </summary>
        private void processAddKey(String inputString)
        {
            TextBox focusTextBox = new TextBox();

            focusTextBox = getFocusedTextbox();
            if (!isInputTextBox(focusTextBox))
            {
                return;
            }

            if (focusTextBox != null)
            {
                focusTextBox.Text = focusTextBox.Text + inputString;
                focusTextBox.Select(focusTextBox.Text.Length, 0);
            }

        }

        private void processDeleteKey()
        {
            TextBox focusTextBox = new TextBox();

            focusTextBox = getFocusedTextbox();
            if (!isInputTextBox(focusTextBox))
            {
                return;
            }

            String tBoxText = focusTextBox.Text;
            // An empty box stays empty; otherwise only the last character is removed.
            if (tBoxText.Length > 0)
            {
                focusTextBox.Text = tBoxText.Substring(0, tBoxText.Length - 1);
            }

            focusTextBox.Select(focusTextBox.Text.Length, 0);
            
        }

        /// <summary>
        /// Never returns null: when focus is not on a TextBox, an unnamed new TextBox comes back,
        /// which isInputTextBox rejects.
        /// </summary>
        private TextBox getFocusedTextbox()
        {
            TextBox result = new TextBox();
            FrameworkElement focusedControl = FocusManager.GetFocusedElement(this) as FrameworkElement;
            if (focusedControl != null)
            {
                // The type names are compared as strings, so only an exact TextBox matches and a
                // subclass of TextBox does not.
                if (focusedControl.GetType().ToString().Equals(result.GetType().ToString()))
                {
                    result = (TextBox)focusedControl;
                }
            }

            return result;
        }

        #endregion Input Key
        #region Swipe Card
        /// <summary>
        /// Each call builds a new worker with cancellation enabled; worker_RunWorkerCompleted calls
        /// it again, so listening goes on swipe after swipe until stopBackGroundThread removes the
        /// handlers.
        /// </summary>
        private void enableSwipeCard()
        {
            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            backWorker.WorkerSupportsCancellation = true;
            backWorker.RunWorkerAsync();
        }
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }

        /// <summary>
        /// Runs on the UI thread after the polling loop ends: reads the swiped card into a Card,
        /// writes its account number into the ID box, which raises the ID checks, and starts
        /// listening again.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Card card = new Card();
            Util.getCardInfoFromMSR(card, pos);
                    
            txtBoxGiftCardID.Text = card.CardAccountNumber;

            enableSwipeCard();
        }
        /// <summary>
        /// Runs on the worker thread: turns the reader on, waits for a swipe or a stop request,
        /// then turns the reader off again.
        /// </summary>
        private void processCardAccount()
        {
            // if in the sleep mode, re-enable the card reader
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableMSR();
            }

            // The loop polls until DataEventEnabled turns false, which the reader does once it has
            // delivered swiped data, or until _shouldStop is set by stopBackGroundThread.
            try
            {
                // Wait until device data is sent to application.
                while (pos.MSR.activeMsr.DataEventEnabled && !_shouldStop)
                {
                    if (!pos.MSR.activeMsr.DataEventEnabled && !String.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // This runs on the worker thread, so the message is shown through the UI thread.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // The reader is turned off whether the loop ended by a swipe, a stop request or an
            // exception.
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }
        #endregion
        /// <summary>
        /// Cancels the dialog; DialogResult false tells the caller to ignore newGiftCard.
        /// </summary>
        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The result is set before the reader and worker are shut down and the window is
            // closed.
            DialogResult = false;
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
            this.Close();
        }

    }
}
