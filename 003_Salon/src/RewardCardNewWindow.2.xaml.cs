/*
 * A dialog for registering a new reward card to a customer, with the card ID entered by typing, an
 * on-screen keyboard or numpad, or a magnetic stripe reader. `pos` must be assigned before the
 * window loads, because the load handler and nearly every other handler read its lists and reader.
 * Pressing Add checks the ID and the customer against the in-memory card, gift card and customer
 * data. It then runs three database writes in order: the card, a "New" history row, and the
 * customer's card ID. When the reader is available, a BackgroundWorker polls it, writes each
 * swiped account number into the ID box and starts a new worker, until the dialog closes.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.PointOfService;
using System.ComponentModel;

namespace Salon
{
    /// <summary>
    /// RewardCardNewWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RewardCardNewWindow : Window
    {
        /// <summary>
        /// Filled in by btnAdd_Click (btnCustomer_Click also sets its customer id), and added to
        /// pos.rewardcardList only after its database insert returns true.
        /// </summary>
        public RewardCard newRewardCard = new RewardCard();
        /// <summary>
        /// Shared application state; the caller must set it before showing the window, since its
        /// lists and reader are dereferenced without null checks.
        /// </summary>
        public Pos pos;
        public double GCAmount;
        /// <summary>
        /// May be preset by the caller, in which case Window_Loaded shows its names;
        /// btnCustomer_Click replaces it with the shared instance from pos.customerList.
        /// </summary>
        public Customer selectedCustomer;

        private List<RewardCard> rewardcardList;

        // swipe card
        private volatile bool _shouldStop;
        /// <summary>
        /// A fresh instance is created on every enableSwipeCard call, so this always refers to the
        /// worker started most recently.
        /// </summary>
        private BackgroundWorker backWorker;

        public RewardCardNewWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }


        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            rewardcardList = pos.rewardcardList;
            txtBoxRewardCardID.Focus();

            // swipe card
            if(Global.AvailOposSwipeCard && pos.MSR !=null )
            {
                // Reader polling starts only when the swipe-card setting is on and a reader object
                // exists; the close and add paths check the same condition before stopping it.
                enableSwipeCard();
            }

            if(this.selectedCustomer != null)
            {
                txtBoxCustomerFirstName.Text = this.selectedCustomer.Customer_first_name;
                txtBoxCustomerLastName.Text = this.selectedCustomer.Customer_last_name;
            }
        }

        /// <summary>
        /// Checks run in this order: non-empty text, a chosen customer, an ID of at most 10
        /// characters once separators are stripped, an ID not already a reward card, a customer
        /// without a card, and an ID not already a gift card. The first failure shows a message and
        /// returns with the dialog still open.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            bool isValidInfo = true;

            String barcodeCardNumber = txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "");

            // Checks the raw text, so an empty box stops here before the customer check.
            if (String.IsNullOrEmpty(txtBoxRewardCardID.Text))
            {
                MyMessageBox.Show("Enter card number.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);

                return;
            }

            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

           


            /*Validation Process*/
            if (txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "").Length <= 10)
            {
                try
                {
                    // Stores the ID without dashes or spaces; for example "12-345-6789" becomes
                    // "123456789". The TextChanged handler has already removed ";" and "?".
                    newRewardCard.RewardCard_id = txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "");
                }
                catch (Exception dd)
                {
                    MyMessageBox.Show(dd.Message, "Invalid Card ID", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtBoxRewardCardID.Focus();
                    isValidInfo = false;
                    return;
                }

                // The cleaned ID must not match any reward card already in the in-memory list.
                RewardCard aRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == newRewardCard.RewardCard_id);
                if (aRewardCard != null)
                {
                    MyMessageBox.Show("The card number already exists..", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Only one reward card per customer: any card already tied to this customer id
                // blocks the add.
                RewardCard aRewardCard2 = pos.rewardcardList.Find(x => x.RewardCard_customer_id == selectedCustomer.Customer_id);
                if (aRewardCard2 != null)
                {
                    MyMessageBox.Show("This customer already has a card.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                //GiftCard 비교
                GiftCard aGiftcard =  pos.giftcardList.Find(x => x.GiftCard_id == newRewardCard.RewardCard_id);
                // Reward and gift cards share an ID space here, so an ID already used by a gift
                // card is refused too.
                if (aGiftcard != null)
                {
                    MyMessageBox.Show("The gift card number already exists.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                MyMessageBox.Show("Check the Reward Card ID.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtBoxRewardCardID.Focus();
                return;
            }


            newRewardCard.RewardCard_customer_id = selectedCustomer.Customer_id;
            newRewardCard.RewardCard_customer_name = selectedCustomer.Customer_name;
            // The new card starts with the customer's saved points as its balance.
            newRewardCard.RewardCard_amount = selectedCustomer.Customer_saved_point;
            newRewardCard.RewardCard_status = "Available";
            newRewardCard.RewardCard_reg_date = DateTime.Now;


            if (isValidInfo)
            {
                try
                {
                    if (newRewardCard.addRewardCardToDB())  //Step 1 : RewardCard
                    {
                        // The in-memory list gets the card only after the insert reports success.
                        pos.rewardcardList.Add(newRewardCard);

                        // Step 2 : RewardCardHistory
                        RewardCardHistory newRewardCardHistory = new RewardCardHistory();
                        newRewardCardHistory.RewardCard_id = newRewardCard.RewardCard_id;
                        newRewardCardHistory.Customer_id = newRewardCard.RewardCard_customer_id;
                        newRewardCardHistory.Customer_Name =  newRewardCard.RewardCard_customer_name;
                        newRewardCardHistory.RewardCard_use_date = newRewardCard.RewardCard_reg_date;
                        newRewardCardHistory.Process_type = "New";

                        // When this insert returns false, the card row from step 1 is already
                        // written and already in pos.rewardcardList; only a message is shown.
                        if (newRewardCardHistory.addRewardCardHistoryToDB())
                        {
                            // Step 3 : Customer // update CustomerRewardCardNumber
                            selectedCustomer.Customer_reward_card_id = newRewardCard.RewardCard_id;

                            // If the client update fails, a message is shown and the dialog stays
                            // open.
                            if (selectedCustomer.updateCustomerToDB())
                            {
                                // Setting DialogResult to true makes the caller's ShowDialog
                                // return true.
                                DialogResult = true;
                                this.Close();
                            }
                            else
                            {
                                MyMessageBox.Show("The customer's reward card could not be updated.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                        }
                        else
                        {
                            MyMessageBox.Show("This reward card cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("This reward card cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // An exception thrown in any of the three steps is shown here, and the dialog
                    // stays open with whatever steps already completed.
                    MyMessageBox.Show(ex.Message, "Error : Add new Reward Card", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // swipe card: the reader is stopped only once the dialog has closed.
            if (DialogResult == true && Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
        }


        /// <summary>
        /// Opens the popup keyboard preloaded with the box's current text, then writes the
        /// keyboard's result back into the box that raised the event. Focus is then parked on the
        /// close button instead of being left on that box.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {

            var senderName = ((TextBox)sender).Name;
            var inputText = ((TextBox)sender).Text;

            PopupKeyboardWindow inputPopupWindow = new PopupKeyboardWindow();
            inputPopupWindow.pos = pos;
            inputPopupWindow.inputText = inputText;
            inputPopupWindow.ShowDialog();

            ((TextBox)sender).Text = inputPopupWindow.inputText;


            btnClose.Focusable = true;
            btnClose.Focus();

        }

        #region Numpad and Keyboard events

        /// <summary>
        /// Assigning Text inside this handler raises TextChanged again, so the method runs a second
        /// time on the cleaned text. For example, a swipe that yields "1234;?" is reduced to
        /// "1234", and the second pass finds nothing more to change.
        /// </summary>
        private void txtBoxRewardCardID_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                txtBoxRewardCardID.Text = txtBoxRewardCardID.Text.Replace("?", "").Replace(";", "").Replace(" ", "");

                // Keeps the ID at 10 characters or fewer, dashes not counted, by dropping the last
                // character typed, so an eleventh key press has no effect; the caret is moved to
                // the end because replacing Text resets it.
                if (txtBoxRewardCardID.Text.Replace("-", "").Length > 10)
                {
                    txtBoxRewardCardID.Text = txtBoxRewardCardID.Text.Substring(0, txtBoxRewardCardID.Text.Length - 1);
                    txtBoxRewardCardID.Select(txtBoxRewardCardID.Text.Length, 0);
                    return;
                }


                String ulRewardCardID;

                try
                {
                    ulRewardCardID = txtBoxRewardCardID.Text;
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show("Please enter the correct card number.\n\n" + ex.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }


                // The lookup compares the box text exactly as shown, dashes included. While it
                // matches an existing card, the Add button stays hidden.
                RewardCard aRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == ulRewardCardID);

                if (aRewardCard != null)
                {
                    btnAdd.Visibility = Visibility.Hidden;
                    MyMessageBox.Show("This card ID already exists.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else
                {
                    btnAdd.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error :  txtBoxRewardCardID_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // simulate a key event from the current on-screen numpad button
        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
            var senderName = ((Button)sender).Name;
            var inputText = ((Button)sender).Content.ToString();

            // The digit is raised as a text-input event on whichever element has focus. It is
            // handled as though it were typed, so it passes through the TextChanged filtering
            // above.
            IInputElement target = Keyboard.FocusedElement;
            RoutedEvent previewEvent = TextCompositionManager.TextInputEvent;
            target.RaiseEvent(new TextCompositionEventArgs(
                    InputManager.Current.PrimaryKeyboardDevice,
                    new TextComposition(InputManager.Current, target, inputText))
            { RoutedEvent = previewEvent }
            );
        }

        // keyboard win 에서 backspace 가 안먹혀서 추가함.
        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key key = Key.Back;
            // The Back key-down is pushed through the input manager, so the focused control
            // handles it as a real backspace at the caret.
            KeyEventArgs e1 = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key) { RoutedEvent = Keyboard.KeyDownEvent };
            InputManager.Current.ProcessInput(e1);
        }

        /// <summary>
        /// Only the card ID box accepts numpad input; the customer name boxes are filled from the
        /// customer picker instead.
        /// </summary>
        private Boolean isInputTextBox(TextBox targetTxtBox)
        {
            Boolean isInputTextBox = false;

            if (targetTxtBox.Name == "txtBoxRewardCardID")
            {
                isInputTextBox = true;
            }

            return isInputTextBox;
        }

        /// <summary>
        /// getFocusedTextbox never returns null; with nothing suitable focused it returns an
        /// unattached TextBox whose empty Name makes isInputTextBox reject it.
        /// </summary>
        private void processAddKey(string inputString)
        {
            TextBox thisTextBox = new TextBox();
            thisTextBox = getFocusedTextbox();

            if (!isInputTextBox(thisTextBox))
            {
                return;
            }

            if (thisTextBox != null)
            {
                thisTextBox.Text += inputString;
                thisTextBox.Select(thisTextBox.Text.Length, 0);
            }
        }

        /// <summary>
        /// Removes the last character of the card ID box, does nothing to an empty box, and leaves
        /// the caret at the end.
        /// </summary>
        private void processDeleteKey()
        {
            TextBox thisTextBox = new TextBox();
            thisTextBox = getFocusedTextbox();

            if (!isInputTextBox(thisTextBox))
            {
                return;
            }

            var undatedString = thisTextBox.Text;
            if (undatedString.Length > 0)
            {
                thisTextBox.Text = undatedString.Substring(0, undatedString.Length - 1);
            }

            thisTextBox.Select(thisTextBox.Text.Length, 0);
        }

        /// <summary>
        /// Compares exact runtime type names, so only an element whose type is exactly TextBox is
        /// returned. Anything else yields the blank placeholder created at the start.
        /// </summary>
        private TextBox getFocusedTextbox()
        {
            var inputTextBox = new TextBox();

            // Gets the Textbox with focus.
            FrameworkElement focusedTxtBox = FocusManager.GetFocusedElement(this) as FrameworkElement;

            // Checks if TextBox is null and check if the object if of Textbox type.
            if (focusedTxtBox != null && focusedTxtBox.GetType().ToString() == inputTextBox.GetType().ToString())
            {
                inputTextBox = (TextBox)focusedTxtBox;
            }

            return inputTextBox;
        }



        #endregion


        #region Normal Buttons
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog makes the caller's ShowDialog
            // return false; the reader is shut down before the explicit Close.
            DialogResult = false;

            // swipe card
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }


            this.Close();
        }


        //Customer list window
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            // Opens the customer picker modally; a null or false result leaves the current
            // customer unchanged.
            CustomerListWindow customerListWindow = new CustomerListWindow();
            customerListWindow.pos = pos;
            customerListWindow.ShowDialog();

            //파라미터를 받아옴
            if (customerListWindow.DialogResult != null)
            {
                if ((bool)customerListWindow.DialogResult == true)
                {
                    // Looks the picked customer up by id in pos.customerList, so the later update
                    // in btnAdd_Click changes the shared instance rather than the picker's copy.
                    selectedCustomer = pos.customerList.Find(x => x.Customer_id == customerListWindow.selectedCustomer.Customer_id);
                    // The names are shown only when the id is non-negative and both names are
                    // non-null. Otherwise selectedCustomer is still replaced, but the boxes keep
                    // their old text.
                    if ((selectedCustomer.Customer_id >= 0) && (selectedCustomer.Customer_first_name != null) && (selectedCustomer.Customer_last_name != null))
                    {
                        newRewardCard.RewardCard_customer_id = selectedCustomer.Customer_id;
                        txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                        txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                    }
                }
            }

        }

        #endregion


        #endregion

        #region "Swipe Card Methods"

        /// <summary>
        /// Only a running worker is stopped. Setting _shouldStop ends the polling loop, and
        /// removing the completed handler keeps worker_RunWorkerCompleted from starting a
        /// replacement worker when this one finishes.
        /// </summary>
        private void stopBackGroundThread()
        {
            if (backWorker.IsBusy == true)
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
        /// Each call builds, wires and starts a new worker that supports cancellation;
        /// worker_RunWorkerCompleted calls this again after every read.
        /// </summary>
        private void enableSwipeCard()
        {
            backWorker = new BackgroundWorker();
            backWorker.DoWork += worker_DoWork;
            backWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            backWorker.WorkerSupportsCancellation = true;
            backWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so processCardAccount must not touch UI elements directly.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }

        /// <summary>
        /// Runs on the UI thread after the polling loop ends, which is why it can write to the text
        /// box directly. A worker that ended with an error shows it and starts no new one.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Fills a new Card from the reader's data.
            Card aCard = new Card();
            Util.getCardInfoFromMSR(aCard, pos);

            // Assigning the account number to the box runs the same filtering and duplicate check
            // as manual typing.
            txtBoxRewardCardID.Text = aCard.CardAccountNumber;

            // A new worker is started after each read, so the reader keeps listening until
            // stopBackGroundThread unhooks this handler.
            enableSwipeCard();


        }

        /// <summary>
        /// Turns on the active reader and its data events so that a swipe is delivered.
        /// </summary>
        private void enableMSR()
        {
            pos.MSR.activeMsr.DeviceEnabled = true;
            pos.MSR.activeMsr.DataEventEnabled = true;
        }

        /// <summary>
        /// Turns the active reader and its data events off; it is called on close, after a
        /// successful add, and at the end of every polling pass.
        /// </summary>
        private void disableMSR()
        {
            pos.MSR.activeMsr.DeviceEnabled = false;
            pos.MSR.activeMsr.DataEventEnabled = false;
        }

        /// <summary>
        /// Runs on the worker thread. It enables the reader, then spins until the device clears
        /// DataEventEnabled after delivering data, or until _shouldStop is set. It then disables
        /// the reader again.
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
                    if (pos.MSR.activeMsr.DataEventEnabled == false && !String.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber)) //카드로부터 데이터를 읽음.
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is marshalled to the UI thread with Dispatcher.Invoke. Because the
                // exception is caught here, the completed handler sees no error and still reads
                // card info and restarts polling.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }


        #endregion
    }
}
