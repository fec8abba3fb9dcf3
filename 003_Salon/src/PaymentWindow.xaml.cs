/*
 * Runs the checkout step of a salon sale: the cashier splits the balance across cash, card, check,
 * reward points and gift cards, and on OK the order, its payments, card and point balances and
 * their histories are written through the SalonDB objects. Balance, tax, discount and total live
 * in fields that getPaidBalance recomputes from OrderDetailList on every call, while
 * getSumPaidTendered re-reads each tender text box into the paid* fields, so each handler
 * refreshes both before comparing them. btnOk_Click_1 asks for a reward card, charges a card if
 * set up, then runs AddPaymentInfoToDB and AddNewGiftCardInfoToDB in that order. After that it
 * starts receipt and drawer background workers and shows the confirmation window. The caller must
 * set pos, OrderDetailList, selectedCustomer and selectedEmployee before the window loads, and
 * must show it with ShowDialog because the OK path assigns DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SalonDB;
using System.Threading;
using System.Linq;
using System.Windows.Threading;

namespace Salon
{
    public partial class PaymentWindow : Window
    {
        /// <summary>
        /// Makes btnCardStep1 flash while a terminal card sale is waiting for its first step.
        /// Window_Loaded attaches timer_Tick and a 700 ms interval; btnCreditCard_Click starts it
        /// only when the S80 or S300 integration option is set, and un-pressing the card button, a
        /// partial approval or unloading the window stops it.
        /// </summary>
        DispatcherTimer timerCardProcess = new DispatcherTimer();
        /// <summary>
        /// Reference number returned by a successful terminal SALE in btnCardStep1_Click;
        /// btnCardStep2_Click sends it back with the ADJUST request so the tip lands on the same
        /// transaction.
        /// </summary>
        string refNumForCreditCard = "";
        /// <summary>
        /// Stays -1 until the step-one dialog returns OK; btnCardStep1_Click resets it to -1 before
        /// each attempt and then stores the dialog's transaction id, which step two passes on.
        /// </summary>
        int CCTransactionID = -1;
        /// <summary>
        /// Set to true when the terminal SALE of step one is fully approved.
        /// </summary>
        bool boCCStep1_Processed = false;
        /// <summary>
        /// Set to true once the step-two tip adjustment dialog returns OK.
        /// </summary>
        bool boCCStep2_Processed = false;
        /// <summary>
        /// Phone number picked in the text-receipt dialog of the OK handler;
        /// ExcuteBgWorkReceiptText hands it to ReceiptText.PrintReceipt.
        /// </summary>
        public string TextMobilePhoneNo { get; set; }
        /// <summary>
        /// Read only when the control-employee config is "True": a value of 1 keeps the Windows
        /// cash drawer shut after payment, any other value opens it.
        /// </summary>
        public int Emp_NoOpenDrawer { get; set; }
        /// <summary>
        /// Terminal transaction from the step-one or step-two dialog; the Windows receipt worker
        /// passes it to each customer copy, and it stays null when no terminal sale ran.
        /// </summary>
        CCTransaction cCardTransaction = null;
        #region Fields
        /// <summary>
        /// Shared POS state set by the caller before the window loads: customer, employee, service,
        /// gift card and reward card lists plus the line display, receipt printer, cash drawer and
        /// card reader devices. List instances are updated in place here, so other screens see new
        /// history rows and balances.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// total, tax, balance and discount are outputs of calcBalTaxTotalWithTax or
        /// calcBalTaxTotalWithOutTax and are overwritten each time getPaidBalance runs; read them
        /// only right after such a call.
        /// </summary>
        private double total;
        private double tax;
        private double balance;
        private double discount;
        /// <summary>
        /// Card surcharge figured in btnCreditCard_Click from the configured rate; it is saved as
        /// Order_zeropay and sent to the terminal dialogs.
        /// </summary>
        private double zeropay;
        /// <summary>
        /// Amount a terminal already approved in a partial approval. calcBalTaxTotal* subtract it
        /// from total so only the rest is owed, and AddPaymentInfoToDB adds it back so the order
        /// records the full sale.
        /// </summary>
        private double depositAmount;
        /// <summary>
        /// Order-level discount that is not tied to a line: set by the discount dialog and raised
        /// or lowered by the cash discount in btnCash_Click. calcBalTaxTotal* start the discount
        /// sum from it.
        /// </summary>
        private double dcAmount;
        /// <summary>
        /// Order lines supplied by the caller. Payment processing writes payment time, customer,
        /// tax, commission, tip and discount into these same objects before the order is saved.
        /// </summary>
        public ObservableCollection<OrderDetail> OrderDetailList = new ObservableCollection<OrderDetail>();
        /// <summary>
        /// Employee for the sale. AddPaymentInfoToDB reassigns it inside its commission loop to the
        /// employee of each "EmployeeRate" line, so later tip and discount placement uses whichever
        /// employee that loop left here.
        /// </summary>
        public Employee selectedEmployee = null;
        public Employee controlEmployee = null;
        /// <summary>
        /// Customer for the sale, which may be the walk-in record; SwipeRewardCard swaps the
        /// walk-in for the holder of a swiped card, and AddPaymentInfoToDB replaces it with the
        /// instance from pos.customerList.
        /// </summary>
        public Customer selectedCustomer = null;
        /// <summary>
        /// Owner of a reward card that belongs to someone other than selectedCustomer;
        /// btnPoint_Click looks it up, and points are then taken from and added to this customer.
        /// </summary>
        private Customer rewardCardHolder = null;
        /// <summary>
        ///     If 'resultPayment' is true, the result of payment is normal status.
        /// </summary>
        public bool resultPayment;
        /// <summary>
        /// A single gift card picked in the gift card dialog; selectedGiftCards holds a multi-card
        /// pick. Payment code uses the list whenever it is not null and falls back to this single
        /// card otherwise.
        /// </summary>
        GiftCard selectedGiftCard = null;
        RewardCard selectedRewardCard = null;
        List<GiftCard> selectedGiftCards = null;
        // Order.
        string statusRewardCard = string.Empty;
        /// <summary>
        /// The order being built; reward, card and cash-discount fields are filled before
        /// AddPaymentInfoToDB, which then inserts and later updates it.
        /// </summary>
        Order order = new Order();
        // Paid Amount
        private double paidBalance;
        /// <summary>
        /// Along with paidBalance above and paidChange below, written only by calculatePaidAmount
        /// as a snapshot; the live figures come from the get* methods.
        /// </summary>
        private double paidTendered;
        private double paidChange;
        // Thread & BackWorker
        private BackgroundWorker _bgWorkerReceiptPrinter;
        /// <summary>
        /// Receipt, cash drawer and text receipt workers are created in Window_Loaded only when the
        /// matching device or setting is available, and btnOk_Click_1 starts them after the order
        /// is saved.
        /// </summary>
        private BackgroundWorker _bgWorkerCashDrawer;
        private BackgroundWorker _bgWorkerReceiptText;
        /// <summary>
        /// Card charge handler created in btnOk_Click_1 when bPC_Use is set; AddPaymentInfoToDB
        /// reads its authCode and troutDCode into the order.
        /// </summary>
        private PCCharge pccharge;
        private string CreditCardAccountNumber = null;
        private string GiftCardAccountNumber = null;
        /// <summary>
        /// Flip every tick so the blink handlers alternate two colors.
        /// </summary>
        private bool BlinkOn = false;
        private bool BlinkOnOk = false;

        // PushedButton Status
        private bool pushedBtnCreditCard = false;
        /// <summary>
        /// Toggle state of each tender button; each click flips its flag first, and the handler
        /// fills or clears the matching text box from the new value.
        /// </summary>
        private bool pushedBtnPoint = false;
        private bool pushedBtnGiftCard = false;
        private bool pushedBtnCash = false;
        private bool pushedBtnCheck = false;
        // Paid Amount
        private double paidCash = 0;
        /// <summary>
        /// Parsed from the tender text boxes by getSumPaidTendered, which zeroes cash, card, check,
        /// point and gift card first on every call. The tip fields are left out of that reset, so
        /// paidCheckTip keeps its last parsed value.
        /// </summary>
        private double paidCreditCard = 0;
        private double paidCreditCardTip = 0;
        private double paidCreditCardTotalWithTip = 0;
        private double paidCheck = 0;
        private double paidCheckTip = 0;
        private double paidCheckTotalWithTip = 0;
        private double paidPoint = 0;
        private double paidGiftCard = 0;
        #endregion

        #region Load & Button Events Handler

        /// <summary>
        /// Loads the XAML controls and then sizes the window through Util.FullScreen.
        /// </summary>
        public PaymentWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Sets up the screen once pos and the order lines are in place: balance and change boxes,
        /// background workers for the available devices, the line display total, disabled card
        /// steps, zeropay rates and the blink timer. Any exception is shown in a message box and
        /// the window stays open.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // '1. Calculate balance amount first.
                setPaidBalance();
                putPaidChange(getPaidChange());

               

                // The Windows and OPOS cases attach the same handler; ExcuteBgWorkCashDrawer
                // checks the same flags again to pick the device.
                if (Global.AvailWinCashDrawer)
                {
                    _bgWorkerCashDrawer = new BackgroundWorker();
                    _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                }
                else if (Global.AvailOposCashDrawer)
                {
                    // Cash Drawer Open can be choiced.
                    _bgWorkerCashDrawer = new BackgroundWorker();
                    _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                }

                if (Global.AvailWinReceiptPrinter)
                {
                    _bgWorkerReceiptPrinter = new BackgroundWorker();
                    _bgWorkerReceiptPrinter.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                }
                else if (Global.AvailOposReceiptPrinter)
                {
                    _bgWorkerReceiptPrinter = new BackgroundWorker();
                    _bgWorkerReceiptPrinter.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                }
                // The text receipt worker exists only when UseTextReceipt is "1", which is also
                // the only case in which the OK handler can ask for a text receipt.
                if(Global.UseTextReceipt == "1")
                {
                    _bgWorkerReceiptText = new BackgroundWorker();
                    _bgWorkerReceiptText.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptText);

                }

                // Shows the amount due on the customer pole display when it is turned on and open.
                if (Global.UseLineDisplay == "On" && pos.lineDisplay != null)
                {
                    string strText = string.Format("Total : ${0:#,##0.00}", getPaidBalance());
                    pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, System.Windows.HorizontalAlignment.Center, strText, HorizontalAlignment.Center, string.Empty, 0);
                }

                //Credit Card Process
                btnCardStep1.IsEnabled = false;
                btnCardStep2.IsEnabled = false;

                btnCardStep2.Visibility = Visibility.Collapsed;
                txtBoxCardTipNew.Visibility = Visibility.Collapsed;
                // Copied into fields so the zeropay buttons can set them to "0" for one
                // recalculation and then restore them.
                _zeropayRate = PosSystemConfig.ZeropayRate;
                _zeropayCashDCRate = PosSystemConfig.ZeropayCashDCRate;
                zeropay = 0.0;
                

                // The timer is set up here but only started when the card button is pressed under
                // terminal integration.
                timerCardProcess.Tick += new EventHandler(timer_Tick);
                timerCardProcess.Interval = new TimeSpan(0, 0, 0, 0, 700);
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message,
                    MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }


        /// <summary>
        /// Alternates btnCardStep1 between black-on-white and white-on-pink on each tick, so with
        /// the 700 ms interval the button flashes until the timer stops.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (BlinkOn)
            {
                btnCardStep1.Foreground = Brushes.Black;
                btnCardStep1.Background = Brushes.White;
            }
            else 
            {
                btnCardStep1.Foreground = Brushes.White;
                btnCardStep1.Background = Brushes.LightPink;
            }
            BlinkOn = !BlinkOn;
        }
        /// <summary>
        /// Switches btnOk between a white and a pink background on each call, in the same way as
        /// timer_Tick.
        /// </summary>
        private void timerOK_Tick(object sender, EventArgs e)
        {
            if (BlinkOnOk)
            {
                btnOk.Background = Brushes.White;
            }
            else
            {
                btnOk.Background = Brushes.LightPink;
            }
            BlinkOnOk = !BlinkOnOk;
        }
        /// <summary>
        /// Leaves without saving: puts the idle rows back on the pole display, restores the
        /// customer-facing second screen and closes. DialogResult and resultPayment are not set
        /// here, so the caller sees the payment as not done.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Line Display
            if (Global.UseLineDisplay == "On" && pos.lineDisplay != null)
            {
                pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, System.Windows.HorizontalAlignment.Center, Global.LineDisplayRow0, HorizontalAlignment.Center, Global.LineDisplayRow1, 0);
            }
            // Duel Display
            var screens = System.Windows.Forms.Screen.AllScreens;
            if (Global.SecondDisplay && screens.Count() > 1)
            {

                if (Global.UseTextReceipt == "1")
                {
                    System.Windows.Forms.Form frm1 = System.Windows.Forms.Application.OpenForms["frmSDReceipt1"] as frmSDReceipt1;
                    if (frm1 != null)
                    {
                        frm1.Close();
                    }
                }
                frmSecondScreen frm = System.Windows.Forms.Application.OpenForms["frmSecondScreen"] as frmSecondScreen;
                if (frm == null)
                {
                    frm = new frmSecondScreen();
                    frm.Show();
                    frm.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                    frm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
            }

            Close();
        }

        /// <summary>
        ///  Reward Card Swiping.
        /// </summary>
        /// <returns></returns>
        private bool SwipeRewardCard()
        {
            // Decides the reward card for the sale and returns false to stop the payment. A card
            // already chosen through the point button only swaps a walk-in customer for its
            // holder. Otherwise, when reward cards are enabled and any line is a service or
            // product, the swipe popup runs. Every path that is not cancelled or rejected returns
            // true, including when reward cards are off.
            try
            {
                #region Swiping Card
                if (selectedRewardCard != null)
                {
                    // Finds the customer whose reward card id matches the card chosen on the point
                    // button.
                    Customer customer = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);

                    // The walk-in customer is recognised by both the walk-in id and the first name
                    // "Walk"; a named customer is never replaced.
                    if (selectedCustomer.Customer_id == Global.CUSTOMER_WALKIN_ID && selectedCustomer.Customer_first_name == "Walk")
                    {
                        selectedCustomer = customer;
                    }
                }
                else
                {
                    if (pos.posSystemConfig.check_reward_card == "Enable")
                    {
                        // It gets a card info through OPOS.
                        // 1. Check the current order items means whether a necessarily to swipe a card is or isn't.
                        bool bCheckRewardCardOfProduct = false;
                        // Lines without an Item_type get it from the matching service so the check
                        // below can see them; only "Service" or "Product" lines make the swipe
                        // prompt appear, so an order of gift cards alone skips it.
                        foreach (OrderDetail detail in OrderDetailList)
                        {
                            if (detail.Item_type == null)
                            {
                                Service service = pos.serviceList.Find(x => x.Service_Id == detail.Item_id);
                                if (service != null)
                                {
                                    detail.Item_type = service.Service_Type;
                                }
                            }
                            if (detail.Item_type == "Service" || detail.Item_type == "Product")
                            {
                                bCheckRewardCardOfProduct = true;
                            }
                        }

                        // 2. Swipe a card card & find out card holder means customer id.
                        if (bCheckRewardCardOfProduct == true)
                        {


                            PopupSwipeCardWindow popupWindow = new PopupSwipeCardWindow();
                            popupWindow.pos = pos;
                            popupWindow.Owner = this;
                            popupWindow.askHavingCard = true;
                            popupWindow.title = "SWIPE " + pos.posSystemConfig.reward_card_name + " CARD";
                            popupWindow.message = "Swipe a card";
							// Tells the popup a credit card is part of the tender, so it can
							// behave differently for that case.
							if (pushedBtnCreditCard)
                            {
                                popupWindow.pushedCreditAtPayment = true;
							
							}
                            popupWindow.ShowDialog();

                            // An empty ReturnValue means the popup was closed with its X, which
                            // counts as a cancel.
                            if (popupWindow.ReturnValue == "Cancel" || popupWindow.ReturnValue == "")
                            {
                                //  Cancel or  Close Window(X).
                                return false;
                            }
                            else if (popupWindow.ReturnValue == "NoCard")
                            {
                                // Even without a swipe, a named customer who has a reward card id
                                // on file gets that card selected so points are tracked against
                                // it.
                                if (selectedCustomer.Customer_id != Global.CUSTOMER_WALKIN_ID && selectedCustomer.Customer_first_name != "Walk" && !string.IsNullOrEmpty(selectedCustomer.Customer_reward_card_id))
                                {
                                    selectedRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == selectedCustomer.Customer_reward_card_id);
                                }
                            }
                            else
                            {
                                // The swiped account number is matched against RewardCard_id in
                                // the cached card list.
                                selectedRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == popupWindow.newCard.CardAccountNumber);

                                // 2.5 Answer is YES.
                                // 2.5.1 Checking card.
                                if (selectedRewardCard == null)
                                {
                                    MyMessageBox.Show("The reward card does not exist.", MyMessageBox.STR_INFORMATION,
                                       MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    return false;
                                }
                                else if (selectedRewardCard.RewardCard_status == "Not Available")
                                {
                                    MyMessageBox.Show("This card is not available.\n", MyMessageBox.STR_INFORMATION,
                                       MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    selectedRewardCard = null;
                                    return false;
                                }

                                // A card with no customer holding it is rejected, because points
                                // must be booked to a customer record.
                                Customer customer = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);
                                if (customer == null)
                                {
                                    MyMessageBox.Show("Card holder does not exist.", MyMessageBox.STR_WARNING,
                                      MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                    return false;
                                }

                                // 2.5.2 Card checked.
                                if (selectedCustomer.Customer_id == Global.CUSTOMER_WALKIN_ID && selectedCustomer.Customer_first_name == "Walk")
                                {
                                    selectedCustomer = customer;
                                }
                            }
                        }
                    }

                }
                #endregion
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, MyMessageBox.STR_ERROR + " : SwipeRewardCard", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            return true;
        }

        #endregion

        #region Thread Methods.
        /// <summary>
        /// Runs on a BackgroundWorker thread after the order is saved. A printer name of "" or "RC"
        /// prints nothing. The Windows printer path runs the whole job on the UI dispatcher through
        /// a synchronous Invoke, because it reads WPF controls. The OPOS path prints on the worker
        /// and only reads the checkbox through the dispatcher.
        /// </summary>
        private void ExcuteBgWorkReceiptPrint(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (Global.ReceiptPrinterName == "" || Global.ReceiptPrinterName == "RC")
                {
                    return;
                }
                else

                {

                    if (Global.AvailWinReceiptPrinter)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                   new System.Threading.ThreadStart(() =>
                                   {
                                       ReceiptPrinter printer = new ReceiptPrinter(Global.ReceiptPrinterName);
                                       printer.pos = this.pos;
                                       // Global.PrintReceipts sets how many customer copies print;
                                       // with 0 none print.
                                       for (int i = 0; i < Global.PrintReceipts; i++)
                                       {
                                           printer.PrintReceipt(order.OrderDetail, order, ReceiptPrinter.Action.SALE_CUSTOMER, cCardTransaction);
                                       }

                                       // Print Copy for Store.
                                       if (Global.bPC_Use && ((order.Payment_method_creditcard + order.Order_tip) > 0) &&
                                           !string.IsNullOrEmpty(order.Card_troutd) && !string.IsNullOrEmpty(order.Card_auth_code))
                                       {
                                           printer.PrintReceipt(order.OrderDetail, order, ReceiptPrinter.Action.SALE_STORE, null);
                                       }

                                       // An extra store copy when the two-copies box is ticked;
                                       // this is in addition to any store copy printed just above.
                                       if (chkBox2Copies.IsChecked == true)
                                       {
                                           printer.PrintReceipt(order.OrderDetail, order, ReceiptPrinter.Action.SALE_STORE, null);
                                       }
                                   }));
                    }
                    else if (Global.AvailOposReceiptPrinter)
                    {
                        // Receipt Printing.
                        if (pos.receiptPrint != null)
                        {
                            for (int i = 0; i < Global.PrintReceipts; i++)
                            {
                                pos.receiptPrint.printReceipt(order.OrderDetail, order, OposReceiptPrint.ACTION.SALE_CUSTOMER);

                            }
                        }

                        // Print Copy for Store.
                        if (Global.bPC_Use && ((order.Payment_method_creditcard + order.Order_tip) > 0) &&
                            !string.IsNullOrEmpty(order.Card_troutd) && !string.IsNullOrEmpty(order.Card_auth_code))
                        {
                            pos.receiptPrint.printReceipt(order.OrderDetail, order, OposReceiptPrint.ACTION.SALE_STORE);
                        }

                        // WPF controls can only be read on their own thread, so IsChecked is
                        // fetched through Dispatcher.Invoke and cast back from object.
                        if ((bool)Dispatcher.Invoke(DispatcherPriority.Normal, new Func<bool>(() => chkBox2Copies.IsChecked == true)))
                        {
                            pos.receiptPrint.printReceipt(order.OrderDetail, order, OposReceiptPrint.ACTION.SALE_STORE);
                        }
                    }
                }
               
            }
            catch (Exception exc)
            {
                // Errors are shown through the dispatcher so the message box opens on the UI
                // thread.
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => MyMessageBox.Show(exc.Message,
                      MyMessageBox.STR_ERROR + " : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Asterisk)));
            }
        }

        /// <summary>
        /// Sends a text receipt to TextMobilePhoneNo through ReceiptText, run on the UI dispatcher;
        /// it does nothing when no Windows receipt printer is available.
        /// </summary>
        private void ExcuteBgWorkReceiptText(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (Global.AvailWinReceiptPrinter)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                               new System.Threading.ThreadStart(() =>
                               {
                                   ReceiptText printer = new ReceiptText();
                                   printer.pos = this.pos;
                                   printer.PrintReceipt(order.OrderDetail, order, ReceiptText.Action.SALE_CUSTOMER, TextMobilePhoneNo);

                               }));
                }


            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message,
                      MyMessageBox.STR_ERROR + " : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Opens the cash drawer on the worker thread. The Windows drawer is driven through the
        /// receipt printer's port, so the printer name is needed; OPOS uses the shared
        /// pos.cashDrawer and shows a message when it is missing.
        /// </summary>
        private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (Global.AvailWinCashDrawer)
                {
                    // With no printer name saved, a ReceiptPrinter is built just to read the queue
                    // name from its print dialog, and that name is stored globally so later calls
                    // skip this step.
                    if (string.IsNullOrEmpty(Global.ReceiptPrinterName))
                    {
                        ReceiptPrinter printer = new ReceiptPrinter(Global.ReceiptPrinterName);
                        Global.ReceiptPrinterName = printer.ReceiptPrintDialog.PrintQueue.FullName;
                    }
                    // Opens the device, sends the kick and closes it again in one go.
                    UsbCashDrawer cashDrawer = new UsbCashDrawer(Global.ReceiptPrinterName);
                    cashDrawer.OpenDevice();
                    cashDrawer.OpenCashDrawer();
                    cashDrawer.CloseDevice();
                }
                else if (Global.AvailOposCashDrawer)
                {
                    if (pos.cashDrawer != null)
                    {
                        pos.cashDrawer.openCashDrawer();
                    }
                    else
                    {
                        MyMessageBox.Show("It can't open cash drawer.\nPlease, check cash drawer & receipt printer.",
                            MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
               
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message,
                    MyMessageBox.STR_ERROR + " : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion

        #region Add New GiftCard Info
        /// <summary>
        /// New Gift Card info.
        /// </summary>
        /// <returns></returns>
        private bool AddNewGiftCardInfoToDB()
        {
            // Saves gift cards sold or refilled by this order; btnOk_Click_1 calls it only after
            // AddPaymentInfoToDB succeeds, so order.DateTime_payment is already set for the
            // history dates. It stops at the first failing card and returns false, and cards
            // written before that stay in the database.
            bool bAddComplete = true;

            try
            {
                // Check 'GiftCard' type.
                foreach (OrderDetail orderDetail in OrderDetailList)
                {
                    // Only lines of type "Giftcard" are handled; their GiftCard carries the action
                    // chosen when the line was added, and actions other than "New" and "Refill"
                    // are ignored.
                    if (orderDetail.Item_type == "Giftcard")
                    {
                        GiftCard newGiftCard = new GiftCard();

                        newGiftCard = orderDetail.GiftCard;
                        switch (newGiftCard.Giftcard_action)
                        {
                            case "New":

                                // If the insert reports false, the history row and list update are
                                // skipped without a message and the loop goes on.
                                if (newGiftCard.addGiftCardToDB())
                                {
                                    Util.logMessageToFile(@"giftcard.txt", "02 - PaymentWindows(giftcards db) - " +
                                        newGiftCard.GiftCard_id);
                                    pos.giftcardList.Add(newGiftCard);

                                    //GiftCard History
                                    GiftCardHistory giftCardHistory = new GiftCardHistory();
                                    // A new card's first history row records zero used and the
                                    // full starting amount as its balance.
                                    giftCardHistory.GiftCard_id = newGiftCard.GiftCard_id;
                                    giftCardHistory.GiftCard_action = "New";
                                    giftCardHistory.GiftCard_use_date = order.DateTime_payment;
                                    giftCardHistory.GiftCard_use_amount = 0;
                                    giftCardHistory.GiftCard_remained_amount = newGiftCard.GiftCard_amount;

                                    if (selectedEmployee != null)
                                    {
                                        giftCardHistory.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                                    }

                                    if (selectedCustomer != null)
                                    {
                                        giftCardHistory.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                                    }

                                    // A failed history insert returns false right away, though the
                                    // card row itself was already added above.
                                    if (giftCardHistory.addGiftCardHistoryToDB() == false)
                                    {
                                        MyMessageBox.Show("It can't add new gift card. Because it is failed to add a gift card history in DB.",
                                            MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                                        return false;
                                    }

                                    pos.giftcardhistoryList.Add(giftCardHistory);
                                }
                                break;
                            case "Refill":

                                // The current balance comes from pos.giftcardList; if the card is
                                // not in that list the dereference throws and the outer catch
                                // returns false. Example: 20.00 on file plus a 30.00 refill gives
                                // 50.00.
                                double currentGiftCardAmount = pos.giftcardList.Find(x => x.GiftCard_id == newGiftCard.GiftCard_id).GiftCard_amount;

                                double refillAmount = newGiftCard.Giftcard_refill_amount;
                                double totalAmount = currentGiftCardAmount + refillAmount;

                                // Update newGiftCard
                                newGiftCard.GiftCard_amount = totalAmount;
                                newGiftCard.GiftCard_last_use_date = order.DateTime_payment;


                                try
                                {

                                    
                                    // Gift Card Info Up to Date.
                                    newGiftCard.updateGiftCardToDB();
                                }
                                catch (Exception exc)
                                {
                                    MyMessageBox.Show("Refill Gift Card \r\n\r\n" + exc.Message, "Error : addNewGiftCardInfoToDB",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return false;
                                }

                                // Customer Saved Point History.
                                GiftCardHistory giftCardHistoryTemp = new GiftCardHistory();
                                giftCardHistoryTemp.GiftCard_id = newGiftCard.GiftCard_id;
                                giftCardHistoryTemp.GiftCard_action = "Refill";
                                giftCardHistoryTemp.GiftCard_use_amount = refillAmount;
                                giftCardHistoryTemp.GiftCard_remained_amount = totalAmount;
                                if (selectedCustomer != null)
                                {
                                    giftCardHistoryTemp.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                                }
                                giftCardHistoryTemp.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                                giftCardHistoryTemp.GiftCard_use_date = order.DateTime_payment;
                                if (giftCardHistoryTemp.addGiftCardHistoryToDB() == false)
                                {
                                    MyMessageBox.Show("Can not add Gift Card History Information", "", MessageBoxButton.OK,
                                     MessageBoxImage.Hand);
                                    return false;
                                }
                                pos.giftcardhistoryList.Add(giftCardHistoryTemp);
                                break;
                        }

                    }
                }
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, "Error : addNewGiftCardInfoToDB", MessageBoxButton.OK, MessageBoxImage.Hand);
                bAddComplete = false;
            }

            return bAddComplete;
        }
        #endregion

        #region Add New Payment Info To DB
        /// <summary>
        /// New Payment Information in DB.
        /// </summary>
        /// <returns></returns>
        private bool AddPaymentInfoToDB(Card creditCard)
        {
            // Writes the whole sale: order totals, one Payment per tender, point and gift card
            // debits with their history rows, per-line tax and commission, the order row, earned
            // points and a final order update. It returns true only after addOrderToDB succeeds
            // and the later point steps pass. Many early exits come after some rows or balances
            // are already saved; only the point history and gift card history failures restore
            // balances first.
            bool bPaid = false;
            try
            {
                // One timestamp is shared by the order, its lines and every history row. total
                // already has discount and deposit taken off, so the next lines add them back:
                // with total 90, discount 10, deposit 0 and tax 8, Order_subtotal is 92 and
                // Order_total is 100.
                DateTime paymentTime = DateTime.Now;
                // 1. Order Information
                order.Order_subtotal = total + discount + depositAmount - tax;
                order.Order_tax = tax;
                order.Order_total = total + discount + depositAmount;
                order.DateTime_payment = paymentTime;
                

                // 1.1 Order Detail
                foreach (OrderDetail o in OrderDetailList)
                {
                    // Every line gets the same payment time as the order.
                    o.DateTime_payment = order.DateTime_payment;
                }

                // The deposit was charged earlier and is not in any tender box, so it is added
                // back to make tendered and payment total cover the whole sale.
                order.Tendered = getSumPaidTendered()+ depositAmount;
                order.Payment_total_amount = getPaidBalance() + depositAmount;
                order.Change = getPaidChange();
                order.Card_status = "SALE";

                if (selectedEmployee != null)
                {
                    order.Employee_id = selectedEmployee.Employee_id;
                    order.Employee_name = selectedEmployee.Employee_name;
                }

                // The control employee's name comes from pos.employeeList, so that employee must
                // be in the list.
                if (controlEmployee != null)
                {
                    order.Control_employee_id = controlEmployee.Employee_id;
                    Employee empTemp = pos.employeeList.Find(x => x.Employee_id == controlEmployee.Employee_id);
                    order.Control_employee_name = empTemp.Employee_name;
                }

                // Even though it isn't select a customer, Walk-In customer is default customer.
                selectedCustomer = pos.customerList.Find(x => x.Customer_id == selectedCustomer.Customer_id);
                if (selectedCustomer != null)
                {
                    order.Customer_id = selectedCustomer.Customer_id;
                    order.Customer_name = selectedCustomer.Customer_name;
                    foreach (OrderDetail o in OrderDetailList)
                    {
                        o.Customer_id = order.Customer_id;
                        o.Customer_name = order.Customer_name;
                    }
                }

                // 2. Credit Card.
                try
                {
                    // A card Payment is written when card plus tip plus deposit is not zero, so a
                    // partial approval alone still gets a card row.
                    if ((paidCreditCardTotalWithTip + depositAmount) != 0)
                    {
                        Payment pay = new Payment();
                        pay.Payment_method = Convert.ToInt32(Pos.PaymentMethod.CreditCard);
                        pay.Payment_amount = paidCreditCardTotalWithTip+ depositAmount;
                        pay.Payment_tip = paidCreditCardTip;
                        order.PaymentMethods.Add(pay);

                        // A positive tip is added to the order and copied onto the first line
                        // served by selectedEmployee; later lines of that employee get none.
                        if (paidCreditCardTip > 0)
                        {
                            order.Order_tip += paidCreditCardTip;

                            // Change Employee's Tip.
                            foreach (OrderDetail o in OrderDetailList)
                            {
                                if (selectedEmployee.Employee_id == o.Employee_id)
                                {
                                    // Card_tip receives the running order tip, not just the card
                                    // tip, so a check tip added before would be included.
                                    o.Card_tip = order.Order_tip;
                                    break;
                                }
                            }
                        }

                        // The card method amount excludes the tip but includes the deposit; the
                        // Payment row above includes both.
                        order.Payment_method_creditcard = paidCreditCard+depositAmount;

                        // Credit Card PC Charge Process.
                        if (Global.bPC_Use)
                        {
                            // Under bPC_Use, swipe details come from the Card filled in
                            // btnOk_Click_1 and the codes from the pccharge result, and the status
                            // becomes "ACTIVE"; otherwise it stays "SALE".
                            if (creditCard != null)
                            {
                                order.Card_type = creditCard.CardIssuer;
                                order.Card_last_code = creditCard.CardAccountNumberTruncation;
                                order.Card_exp_date = creditCard.CardExpDate;
                                order.Card_holder = creditCard.CardHolderName;
                            }
                            order.Card_auth_code = pccharge.authCode;
                            order.Card_troutd = pccharge.troutDCode;
                            order.Card_status = "ACTIVE";
                        }
                        else
                        {
                            order.Card_status = "SALE";
                        }
                    }
                }
                catch (Exception exc)
                {
                    MyMessageBox.Show(exc.Message, "Paid Credit Card", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // 2.1 Paid Check.
                try
                {
                    // A check Payment is written when check plus tip is not zero; the check method
                    // amount excludes the tip.
                    if (paidCheckTotalWithTip != 0)
                    {
                        Payment pay = new Payment();
                        pay.Payment_method = Convert.ToInt32(Pos.PaymentMethod.Check);
                        pay.Payment_amount = paidCheckTotalWithTip;
                        pay.Payment_tip = paidCheckTip;
                        order.PaymentMethods.Add(pay);

                        if (paidCheckTip > 0)
                        {
                            order.Order_tip += paidCheckTip;

                            // Change Employee's Tip.
                            foreach (OrderDetail o in OrderDetailList)
                            {
                                if (selectedEmployee.Employee_id == o.Employee_id)
                                {
                                    o.Card_tip = order.Order_tip;
                                    break;
                                }
                            }
                        }

                        order.Payment_method_check = paidCheck;

                    }
                }
                catch (Exception exc)
                {
                    MyMessageBox.Show(exc.Message, "Paid Check", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // 3. Cash.
                if (paidCash != 0)
                {
                    // The cash Payment is net of change. Example: 50.00 cash on a 42.50 balance
                    // gives 7.50 change and a 42.50 payment row, while Payment_method_cash keeps
                    // the 50.00 handed over.
                    Payment pay = new Payment();
                    pay.Payment_method = Convert.ToInt32(Pos.PaymentMethod.Cash);
                    pay.Payment_amount = paidCash - getPaidChange();
                    pay.Payment_tip = 0;
                    order.PaymentMethods.Add(pay);

                    order.Payment_method_cash = paidCash;
                }

                // One history object serves both the point "Use" row here and the order link set
                // after the order is saved, where it is updated by Order_id.
                RewardCardHistory rewardCardHistory = new RewardCardHistory();

                // 4. Reward Point
                // 4.1 Use Saved Point
                try
                {
                    // When points pay part of the sale, statusRewardCard decides whose balance
                    // pays: the holder of a different customer's card, or the selected customer.
                    if (paidPoint != 0)
                    {
                        Payment pay = new Payment();
                        pay.Payment_method = Convert.ToInt32(Pos.PaymentMethod.Point);
                        pay.Payment_amount = paidPoint;
                        order.PaymentMethods.Add(pay);

                        order.Payment_method_savedpoint = paidPoint;

                        double paidRewardPoint = 0;
                        double remainedRewardPoint = 0;

                        // If select reward card to pay
                        // If use reward card
                        DateTime currentRewardCardUseDate = selectedCustomer.Customer_lastVisitDate;
                        // A card counts only when swipe cards or the reward card check are on and
                        // the card is "Available"; its id matching the customer's card gives
                        // "Same_Customer", any other id "Different_Customer", and every other case
                        // "NotUSe_Card".
                        if (null != selectedRewardCard)
                        {
                            if (SalonDB.Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == "Enable")
                            {
                                if (selectedRewardCard != null && selectedRewardCard.RewardCard_status == "Available")
                                {
                                    if (selectedRewardCard.RewardCard_id == selectedCustomer.Customer_reward_card_id)
                                        statusRewardCard = "StatusRewardCard_Same_Customer";
                                    else
                                        statusRewardCard = "StatusRewardCard_Different_Customer";

                                }
                                else
                                    statusRewardCard= "StatusRewardCard_NotUSe_Card";

                            }
                            else
                            {
                                statusRewardCard = "StatusRewardCard_NotUSe_Card";
                            }
                        }
                        else
                        {
                            statusRewardCard = "StatusRewardCard_NotUSe_Card";
                        }
                        switch (statusRewardCard)
                        {
                            case "StatusRewardCard_Different_Customer":
                                // rewardCardHolder was looked up when the point button was used,
                                // so this case needs that lookup to have run.
                                if (rewardCardHolder.Customer_saved_point < paidPoint)
                                {
                                    MyMessageBox.Show("Not enough " + pos.posSystemConfig.reward_card_name + " Point.\nYour balance is " + String.Format("{0:##0.00}", rewardCardHolder.Customer_saved_point) + ".",
                                        MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    return bPaid;
                                }

                                // Example: the holder has 30 points and pays 12, so 18 remain; the
                                // old 30 is kept in paidRewardPoint for the rollback further down.
                                paidRewardPoint = rewardCardHolder.Customer_saved_point;
                                remainedRewardPoint = paidRewardPoint - paidPoint;
                                rewardCardHolder.Customer_saved_point = remainedRewardPoint;


                                if (rewardCardHolder.updateCustomerToDB() == false)
                                {
                                    MyMessageBox.Show("Saved Point Information cannot be updated.",
                                       "", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return bPaid;
                                }

                                if (selectedCustomer != null)
                                {
                                    rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                                }
                                // The selected customer gets a new last-visit date, while the
                                // points come off the card holder's record.
                                selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                                selectedCustomer.updateCustomerToDB();


                                // New Saved Point History.
                                rewardCardHistory.RewardCard_id = selectedRewardCard.RewardCard_id;
                                // Points used are stored negative, so paying 12 is recorded as
                                // -12.
                                rewardCardHistory.RewardCard_used_point = paidPoint * (-1);
                                rewardCardHistory.RewardCard_remained_point = remainedRewardPoint;
                                rewardCardHistory.Process_type = "Use";
                                rewardCardHistory.RewardCard_use_date = order.DateTime_payment;
                                selectedRewardCard.RewardCard_last_use_date = order.DateTime_payment;
                                selectedRewardCard.updateRewardCardToDB();
                                break;
                            case "StatusRewardCard_Same_Customer":
                            case "StatusRewardCard_NotUSe_Card":
                                // The same-customer and no-card cases both draw from the selected
                                // customer's own balance.
                                if (selectedCustomer.Customer_saved_point < paidPoint)
                                {
                                    MyMessageBox.Show("Not enough " + pos.posSystemConfig.reward_card_name + " Point.\nYour balance is " + String.Format("{0:##0.00}", selectedCustomer.Customer_saved_point) + ".",
                                       MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    return bPaid;
                                }

                                paidRewardPoint = selectedCustomer.Customer_saved_point;
                                remainedRewardPoint = paidRewardPoint - paidPoint;
                                selectedCustomer.Customer_saved_point = remainedRewardPoint;

                                // New Saved Point History.
                                rewardCardHistory.RewardCard_id = selectedCustomer.Customer_reward_card_id;
                                rewardCardHistory.RewardCard_used_point = paidPoint * (-1);
                                rewardCardHistory.RewardCard_remained_point = remainedRewardPoint;
                                rewardCardHistory.Process_type = "Use";
                                if (selectedCustomer != null)
                                {
                                    rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                                    rewardCardHistory.Customer_Name = selectedCustomer.Customer_name;
                                }
                                rewardCardHistory.RewardCard_use_date = order.DateTime_payment;
                                selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                                // The walk-in record is never written back here, so its point
                                // balance is not saved.
                                if (selectedCustomer.Customer_id != Global.CUSTOMER_WALKIN_ID && selectedCustomer.updateCustomerToDB() == false)
                                {
                                    MyMessageBox.Show("Saved Point Information cannot be updated.",
                                  "", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    return bPaid;
                                }
                                if (selectedRewardCard != null)
                                { 
                                selectedRewardCard.RewardCard_last_use_date = order.DateTime_payment;
                                    selectedRewardCard.updateRewardCardToDB();
                                }
                                break;
                        }
                        // The history row is written only when a card is involved and card
                        // features are on. If that insert fails, each balance goes back to its
                        // pre-payment value and the last-visit date is restored before returning
                        // false, which happens before the order row exists.
                        if (selectedRewardCard != null && (SalonDB.Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == "Enable"))
                        {

                            // New Saved Point History.
                            if (rewardCardHistory.addRewardCardHistoryToDB() == true)
                            {
                                pos.rewardcardhistoryList.Add(rewardCardHistory);
                            }
                            // If it fails to add history, go back to previous data.
                            else
                            {

                                switch (statusRewardCard)
                                {
                                case "StatusRewardCard_Different_Customer":
                                    rewardCardHolder.Customer_saved_point = paidRewardPoint;
                                    rewardCardHolder.updateCustomerToDB();
                                    selectedCustomer.Customer_lastVisitDate = currentRewardCardUseDate;
                                    selectedCustomer.updateCustomerToDB();
                                    break;
                                case "StatusRewardCard_Same_Customer":
                                case "StatusRewardCard_NotUSe_Card":
                                    selectedCustomer.Customer_saved_point = paidRewardPoint;
                                    selectedCustomer.Customer_lastVisitDate = currentRewardCardUseDate;
                                    selectedCustomer.updateCustomerToDB();
                                    break;
                                }
                                MyMessageBox.Show("Can not add " + pos.posSystemConfig.reward_card_name + " Point History Information", "", MessageBoxButton.OK,
                              MessageBoxImage.Hand);
                                return false;
                            }
                        }
                    }




                    else
                    {
                        // With no points paid, the card status is still worked out, because the
                        // point crediting after the order is saved uses it.
                        if (selectedRewardCard != null)
                        {
                            if (SalonDB.Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == "Enable")
                            {
                                if (selectedRewardCard != null && selectedRewardCard.RewardCard_status == "Available")
                                {
                                    if (selectedRewardCard.RewardCard_id == selectedCustomer.Customer_reward_card_id)
                                        statusRewardCard = "StatusRewardCard_Same_Customer";
                                    else
                                        statusRewardCard = "StatusRewardCard_Different_Customer";

                                }
                                else
                                    statusRewardCard = "StatusRewardCard_NotUSe_Card";

                            }
                            else
                            {
                                statusRewardCard = "StatusRewardCard_NotUSe_Card";
                            }

                        }
                        else
                        {
                            statusRewardCard = "StatusRewardCard_NotUSe_Card";

                        }

                    }

                }
                catch (Exception exc)
                {
                    MyMessageBox.Show(exc.Message, "Paid Reward Point", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // 4.2 Use Gift Card
               
                if (paidGiftCard != 0)
                {
                    // A null list means the single-card path; the Payment row and method amount
                    // are set before the balance check, and a shortfall returns false.
                    if (selectedGiftCards == null)
                    {


                        Payment pay = new Payment();
                        pay.Payment_method = Convert.ToInt32(Pos.PaymentMethod.GiftCard);
                        pay.Payment_amount = paidGiftCard;
                        order.PaymentMethods.Add(pay);

                        order.Payment_method_giftcard = paidGiftCard;
                        // Check gift card balance.
                        if (selectedGiftCard.GiftCard_amount < paidGiftCard)
                        {
                            // Nothing has been written to the card yet at this point, so no
                            // rollback is needed.
                            MyMessageBox.Show("Not enough Gift Card amount.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return bPaid;
                        }
                        // Change Gift card balance.
                        double currentGiftCardAmount = selectedGiftCard.GiftCard_amount;
                        // Example: a 50.00 card paying 30.00 keeps 20.00.
                        double remainedGiftCardAmount = currentGiftCardAmount - paidGiftCard;

                        // The old use date is kept so a failed history insert can restore it along
                        // with the amount.
                        DateTime currentGiftCardUseDate = selectedGiftCard.GiftCard_last_use_date;
                        selectedGiftCard.GiftCard_amount = remainedGiftCardAmount;
                        selectedGiftCard.GiftCard_last_use_date = order.DateTime_payment;
                        selectedGiftCard.GiftCard_used = Global.GIFTCARD_USED_USED;

                        GiftCardHistory giftCardHistory = new GiftCardHistory();
                        giftCardHistory.GiftCard_id = selectedGiftCard.GiftCard_id;
                        giftCardHistory.GiftCard_action = "Use";

                        giftCardHistory.GiftCard_use_amount = paidGiftCard;
                        giftCardHistory.GiftCard_remained_amount = remainedGiftCardAmount;
                        if (selectedCustomer != null)
                        {
                            giftCardHistory.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                        }
                        giftCardHistory.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                        giftCardHistory.GiftCard_use_date = order.DateTime_payment;

                        // The card row is updated first, then its history; if the history fails,
                        // the amount and date are put back and saved again before returning false.
                        if (selectedGiftCard.updateGiftCardToDB() == false)
                        {
                            MyMessageBox.Show("Gift Card Information cannot be updated.",
                                   "", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return bPaid;
                        }

                        if (giftCardHistory.addGiftCardHistoryToDB() == false)
                        {
                            selectedGiftCard.GiftCard_amount = currentGiftCardAmount;
                            selectedGiftCard.GiftCard_last_use_date = currentGiftCardUseDate;
                            selectedGiftCard.updateGiftCardToDB();

                            MyMessageBox.Show("Can not add Gift Card History Information", "", MessageBoxButton.OK,
                                   MessageBoxImage.Hand);
                            return bPaid;
                        }

                        pos.giftcardhistoryList.Add(giftCardHistory);

                        // The order keeps the card's balance before and after, and its id, for the
                        // receipt.
                        order.Paid_giftcard_before = currentGiftCardAmount;
                        order.Paid_giftcard_after = remainedGiftCardAmount;
                        order.Paid_giftcard_id = selectedGiftCard.GiftCard_id;
                    }
                    else // multi gift cards
                    {
                        Payment pay = new Payment();
                        pay.Payment_method = Convert.ToInt32(Pos.PaymentMethod.GiftCard);
                        pay.Payment_amount = paidGiftCard;
                        order.PaymentMethods.Add(pay);

                        order.Payment_method_giftcard = paidGiftCard;
                        // Check gift card balance.
                        if (selectedGiftCards.Sum(x=>x.GiftCard_amount ) < paidGiftCard)
                        {
                            // The combined balance of all selected cards must cover the gift card
                            // amount.
                            MyMessageBox.Show("Not enough Gift Card amount.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return bPaid;
                        }
                        // Change Gift card balance.

                        double amtToUse = paidGiftCard;
                        // These hold the values of the card handled last, which is what the order
                        // fields record after the loop.
                        double currentGiftCardAmount = 0;
                        double remainedGiftCardAmount = 0;
                        string strGiftCardIdUsed = "";
                        string strGiftCardIds = "";

                        // Cards are drained in list order. Example: cards of 15 and 40 paying 30:
                        // the first drops to 0 leaving 15 to pay, the second drops to 25. Cards
                        // after the amount is covered still pass through with 0 to pay, so each
                        // gets an update and a history row with 0 used.
                        for (int i = 0; i < selectedGiftCards.Count;i++)
                        {
                        
                            GiftCard gc = selectedGiftCards[i];
                            currentGiftCardAmount = gc.GiftCard_amount;
                            
                            if (currentGiftCardAmount >= amtToUse)
                            {
                                remainedGiftCardAmount = currentGiftCardAmount - amtToUse;
                                amtToUse = 0;

                            } else 
                            {
                                remainedGiftCardAmount = 0;
                                amtToUse = amtToUse - currentGiftCardAmount;

                            }
                            // Paid_giftcard_id ends up as the last card in the list, and all ids
                            // are joined with commas for Paid_multi_giftcard_ids.
                            strGiftCardIdUsed = gc.GiftCard_id;

                            if (strGiftCardIds == "")
                                strGiftCardIds = gc.GiftCard_id;
                            else
                                strGiftCardIds += "," + gc.GiftCard_id;

                            DateTime currentGiftCardUseDate = gc.GiftCard_last_use_date;
                            gc.GiftCard_amount = remainedGiftCardAmount;
                            gc.GiftCard_last_use_date = order.DateTime_payment;
                            gc.GiftCard_used = Global.GIFTCARD_USED_USED;

                            GiftCardHistory giftCardHistory = new GiftCardHistory();
                            giftCardHistory.GiftCard_id = gc.GiftCard_id;
                            giftCardHistory.GiftCard_action = "Use";

                            // The amount used on this card is its old balance minus its new one.
                            giftCardHistory.GiftCard_use_amount = currentGiftCardAmount - remainedGiftCardAmount;
                            giftCardHistory.GiftCard_remained_amount = remainedGiftCardAmount;
                            if (selectedCustomer != null)
                            {
                                giftCardHistory.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                            }
                            giftCardHistory.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                            giftCardHistory.GiftCard_use_date = order.DateTime_payment;

                            // A failure on a later card returns false, while earlier cards in the
                            // list stay debited.
                            if (gc.updateGiftCardToDB() == false)
                            {
                                MyMessageBox.Show("Gift Card Information cannot be updated.",
                                       "", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return bPaid;
                            }

                            if (giftCardHistory.addGiftCardHistoryToDB() == false)
                            {
                                gc.GiftCard_amount = currentGiftCardAmount;
                                gc.GiftCard_last_use_date = currentGiftCardUseDate;
                                gc.updateGiftCardToDB();

                                MyMessageBox.Show("Can not add Gift Card History Information", "", MessageBoxButton.OK,
                                       MessageBoxImage.Hand);
                                return bPaid;
                            }

                            pos.giftcardhistoryList.Add(giftCardHistory);

                        }

                            // Before and after amounts come from the last card in the loop only,
                            // not a sum over the cards.
                            order.Paid_giftcard_before = currentGiftCardAmount;
                        order.Paid_giftcard_after = remainedGiftCardAmount;
                        order.Paid_giftcard_id = strGiftCardIdUsed;
                        order.Paid_multi_giftcard_ids = strGiftCardIds;
                    }
                }

                // 5. Search Order Detail.
                int ServiceQTY = 0;
                // Counts, subtotals and commissions per item type, filled by the loop below.
                int ProductQTY = 0;
                int GiftCardQTY = 0;
                double ServiceSubTotal = 0;
                double ProductSubTotal = 0;
                double GiftCardSubTotal = 0;
                double commissionByService = 0;
                double commissionByProduct = 0;

                // Every line, products and gift cards included, must still match a service by
                // Item_id; a missing one stops the sale with a message. This check runs after the
                // point and gift card updates above.
                foreach (OrderDetail orderDetailTemp in OrderDetailList)
                {
                   Service service = pos.serviceList.Find(x => x.Service_Id == orderDetailTemp.Item_id);
                    if(service == null){
                        MyMessageBox.Show(String.Format("'{0}' was removed on item list.\nYou have to remove this on order list.",orderDetailTemp.Item_name), "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;                            
                    }

                    // 6-0. (Control) Employee Info.
                    if (controlEmployee != null)
                    {
                        // The control employee's id, name and first and last names are copied onto
                        // every line.
                        orderDetailTemp.Control_employee_id = controlEmployee.Employee_id;
                        Employee empTemp = pos.employeeList.Find(x => x.Employee_id == controlEmployee.Employee_id);
                        orderDetailTemp.Control_employee_name = empTemp.Employee_name;

                        orderDetailTemp.Employee_FirstName = empTemp.Employee_first_name;
                        orderDetailTemp.Employee_LastName = empTemp.Employee_last_name;
                    }

                    // 6-1. Tax
                    if (orderDetailTemp.Item_type == "Service")
                        orderDetailTemp.Tax_rate = pos.posSystemConfig.ServiceTaxRate;
                    else if (orderDetailTemp.Item_type == "Product")
                        orderDetailTemp.Tax_rate = pos.posSystemConfig.ProductTaxRate;
                    else if (orderDetailTemp.Item_type == "Giftcard")
                        orderDetailTemp.Tax_rate = 0;

                    // Line tax here uses Item_price without the line discount, unlike
                    // calcBalTaxTotalWithTax; a line of another type keeps whatever Tax_rate it
                    // had.
                    orderDetailTemp.Tax_amount = Util.calTax(orderDetailTemp.Item_price, orderDetailTemp.Tax_rate);

                    // 6-2. Commission Amount.
                    switch (orderDetailTemp.Item_type)
                    {
                        // A service's commission source decides the amount; each branch ends with
                        // continue so the switch never falls through.
                        case "Service":
                            ServiceQTY += 1;
                            ServiceSubTotal += orderDetailTemp.Item_price;

                            if (service.Service_commission_from == "EmployeeRate")
                            {
                                // selectedEmployee becomes this line's employee, and it stays that
                                // way after the loop.
                                selectedEmployee = pos.employeeList.Find(x => x.Employee_id == orderDetailTemp.Employee_id);

                                // With points in the tender, "EmployeeRate" service lines get no
                                // commission. Example otherwise: a 60.00 service with 10.00 off at
                                // a 40 % rate earns 20.00.
                                if (paidPoint == 0)
                                {
                                    orderDetailTemp.Commission_rate = selectedEmployee.Employee_commission_rate_service;
                                    orderDetailTemp.Commission_amount =
                                    (orderDetailTemp.Item_price - orderDetailTemp.Discount) * orderDetailTemp.Commission_rate / 100;

                                    commissionByService += orderDetailTemp.Commission_amount;
                                }
                                continue;
                            }
                            else if (service.Service_commission_from == "ServiceRate")
                            {
                                // "ServiceRate" uses the service's own percentage on the price
                                // after the line discount, whether or not points were paid.
                                orderDetailTemp.Commission_rate = service.Service_commission_rate_or_amount;
                                orderDetailTemp.Commission_amount =
                                (orderDetailTemp.Item_price - orderDetailTemp.Discount) * orderDetailTemp.Commission_rate / 100;

                                commissionByService += orderDetailTemp.Commission_amount;
                                continue;
                            }
                            else if (service.Service_commission_from == "ServiceAmount")
                            {
                                // "ServiceAmount" is a flat amount per line, whatever the price.
                                orderDetailTemp.Commission_amount = service.Service_commission_rate_or_amount;

                                commissionByService += orderDetailTemp.Commission_amount;
                                continue;
                            }
                            else
                            {
                                continue;
                            }
                        // Product commission uses the full Item_price with no discount, and
                        // applies even when points were paid. Example: a 25.00 product at 10 %
                        // earns 2.50.
                        case "Product":
                            ProductQTY += 1;
                            ProductSubTotal += orderDetailTemp.Item_price;

                            if (service.Service_commission_from == "EmployeeRate")
                            {
                                selectedEmployee = pos.employeeList.Find(x => x.Employee_id == orderDetailTemp.Employee_id);
                                orderDetailTemp.Commission_rate = selectedEmployee.Employee_commission_rate_product;
                                orderDetailTemp.Commission_amount =
                                (orderDetailTemp.Item_price) * orderDetailTemp.Commission_rate / 100;

                                commissionByProduct += orderDetailTemp.Commission_amount;
                                continue;
                            }
                            else if (service.Service_commission_from == "ServiceRate")
                            {
                                orderDetailTemp.Commission_rate = service.Service_commission_rate_or_amount;
                                orderDetailTemp.Commission_amount =
                                (orderDetailTemp.Item_price) * orderDetailTemp.Commission_rate / 100;

                                commissionByProduct += orderDetailTemp.Commission_amount;
                                continue;
                            }
                            else if (service.Service_commission_from == "ServiceAmount")
                            {
                                orderDetailTemp.Commission_amount = service.Service_commission_rate_or_amount;

                                commissionByProduct += orderDetailTemp.Commission_amount;
                                continue;
                            }
                            else
                            {
                                continue;
                            }

                        // Gift card lines are only counted and summed; they earn no commission.
                        case "Giftcard":
                            {
                                GiftCardQTY = GiftCardQTY + 1;
                                GiftCardSubTotal += orderDetailTemp.Item_price;
                            }
                            break;
                    }
                }

                order.Commission_amount_service = commissionByService;
                order.Commission_amount_product = commissionByProduct;

                order.Order_service_qty = ServiceQTY;
                order.Order_service_subtotal = ServiceSubTotal;
                order.Order_product_qty = ProductQTY;
                order.Order_product_subtotal = ProductSubTotal;
                order.Order_giftcard_qty = GiftCardQTY;
                order.Order_giftcard_subtotal = GiftCardSubTotal;

                // Discount Amount. 
                // Put the whole discount on a single order detail.
                if (dcAmount > 0 && discount == dcAmount)
                {
                    // When the whole discount is the order-level dcAmount, it is written onto the
                    // first line of selectedEmployee, which the commission loop may have changed;
                    // otherwise only the order gets the discount.
                    order.Discount_amount = dcAmount;

                    foreach (OrderDetail o in OrderDetailList)
                    {
                        if (selectedEmployee.Employee_id == o.Employee_id)
                        {
                            o.Discount = order.Discount_amount;
                            break;
                        }
                    }
                }
                else if (discount > 0)
                {
                    order.Discount_amount = discount;
                }

                order.Tax_rate_service = pos.posSystemConfig.ServiceTaxRate;
                order.Tax_rate_product = pos.posSystemConfig.ProductTaxRate;
                // The card surcharge from btnCreditCard_Click, or 0.0 when none was added.
                order.Order_zeropay = zeropay;

                // 8. Reward Point
                double unappliedPoint = paidPoint;

                // Lines are attached just before the insert; a false result from addOrderToDB
                // leaves bPaid false and ends the method with no message.
                order.OrderDetail = OrderDetailList;
                if (order.addOrderToDB())
                {

                    // Update invoice number in credit card transactions.
                    if (Global.CreditCardIntegrationOption == "S80" || Global.CreditCardIntegrationOption == "S300")
                    {
                        // For S80 or S300 card sales, the terminal transaction rows get this
                        // order's invoice number.
                        if (order.Payment_method_creditcard > 0)
                        {
                            order.updateInvoiceNoInCCTrTB();
                        }

                    }

                    // Clouding.
                    if (Global.UseCloudingReport == "1")
                    {
                        // Copies the order to the cloud report store when that option is "1".
                        order.addOrderToCloudDB(0);
                    }

                    // 7. Give Reward.
                    dcAmount = 0;
                    // dcAmount was cleared just above, once the order is saved; the subtraction
                    // from the earned points below reads this cleared value.
                    double giveRewardPoint = 0;
                    double earningAmount = 0;

                    // Points paid are set against the highest-priced lines first, so points are
                    // earned only on what points did not cover. Example: 30 points over lines of
                    // 50 and 20 at a 5 % system rate: the 50 line earns on 20, the 20 line on 20,
                    // so 40 earns 2 points.
                    ObservableCollection<OrderDetail> detailsByPrice = new ObservableCollection<OrderDetail>(OrderDetailList.OrderByDescending(p => p.Item_price));
                    foreach (OrderDetail orderDetailTemp in detailsByPrice)
                    {
                        Service service = pos.serviceList.Find(x => x.Service_Id == orderDetailTemp.Item_id);

                        double rate;

                        // Only "Service" and "Product" lines earn points or use up unappliedPoint;
                        // anything else goes to the next line.
                        switch (orderDetailTemp.Item_type)
                        {
                            // Calculate point only service and product.
                            case "Service": case "Product":
                                {
                                    rate = 0;
                                    // "SystemRate" uses the config's SavedPointRate as a
                                    // percentage; a service whose source is none of the three
                                    // earns nothing and leaves unappliedPoint unchanged.
                                    if (service.Service_point_from == "SystemRate")
                                    {    
                                        { 
                                            // When the line is worth less than the points left to
                                            // place, it earns nothing and reduces those points by
                                            // its net price.
                                            if ((orderDetailTemp.Item_price - orderDetailTemp.Discount) >= unappliedPoint)
                                            {
                                                earningAmount = orderDetailTemp.Item_price - orderDetailTemp.Discount - unappliedPoint;
                                                unappliedPoint = 0;
                                            }
                                            else
                                            {
                                                earningAmount = 0;
                                                unappliedPoint = unappliedPoint - (orderDetailTemp.Item_price - orderDetailTemp.Discount);

                                            }
                                            rate = pos.posSystemConfig.SavedPointRate / 100.0;

                                            giveRewardPoint += earningAmount * rate;
                                        }                                        
                                    }
                                    else if (service.Service_point_from == "ItemRate")
                                    {
                                        // "ItemRate" follows the same placement but uses the
                                        // service's own percentage.
                                        if (orderDetailTemp.Item_price - orderDetailTemp.Discount >= unappliedPoint)
                                        {
                                            earningAmount = orderDetailTemp.Item_price - orderDetailTemp.Discount - unappliedPoint;
                                            unappliedPoint = 0;
                                        }
                                        else
                                        {
                                            earningAmount =0;
                                            unappliedPoint = unappliedPoint - (orderDetailTemp.Item_price - orderDetailTemp.Discount);

                                        }
                                        rate = service.Service_point_rate_or_amount / 100.0;
                                        giveRewardPoint += earningAmount * rate;

                                    }
                                    else if (service.Service_point_from == "ItemAmount")
                                    {
                                        
                                        if (orderDetailTemp.Item_price - orderDetailTemp.Discount >= unappliedPoint)
                                        {
                                            earningAmount = orderDetailTemp.Item_price - orderDetailTemp.Discount - unappliedPoint;
                                            unappliedPoint = 0;
                                        }
                                        else
                                        {
                                            earningAmount = 0;
                                            unappliedPoint = unappliedPoint - (orderDetailTemp.Item_price - orderDetailTemp.Discount);

                                        }
                                        // ItemAmount adds a flat amount per line even when points
                                        // covered that line, though the line still uses up
                                        // unappliedPoint.
                                        rate = service.Service_point_rate_or_amount;
                                        giveRewardPoint += rate;
                                        
                                    }
                                    break;
                                }
                            default:
                                {
                                    continue;
                                }
                        }
                    }

                    // Saved Point Info Up to Date.
                    double totalSavedRewardPoint = 0;
                    giveRewardPoint = giveRewardPoint - dcAmount;
                    try
                    {
                        // With a card in play, the new points go to the holder or the selected
                        // customer according to the status found earlier, and the card's amount
                        // mirrors the new total.
                        if (null != selectedRewardCard && (SalonDB.Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == "Enable"))
                        {
                            // The holder is looked up again by card id, since this also covers
                            // cards chosen through the swipe prompt.
                            rewardCardHolder = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);
                            rewardCardHistory.RewardCard_id = selectedRewardCard.RewardCard_id;
                            switch (statusRewardCard)
                            {
                                case "StatusRewardCard_Different_Customer":
                                    // Example: a holder with 18 points earning 2 ends at 20.
                                    totalSavedRewardPoint = rewardCardHolder.Customer_saved_point + giveRewardPoint;
                                    rewardCardHolder.Customer_saved_point = totalSavedRewardPoint;
                                    if (rewardCardHolder.updateCustomerToDB() == false)
                                    {
                                        MyMessageBox.Show("Saved Point Information cannot be updated.",
                                  "", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        return bPaid;
                                    }
                                    rewardCardHistory.Customer_id = rewardCardHolder.Customer_id;
                                    rewardCardHistory.Customer_Name = rewardCardHolder.Customer_name;
                                    break;
                                case "StatusRewardCard_Same_Customer":
                                case "StatusRewardCard_NotUSe_Card":
                                    totalSavedRewardPoint = selectedCustomer.Customer_saved_point;
                                    totalSavedRewardPoint = totalSavedRewardPoint + giveRewardPoint;
                                    selectedCustomer.Customer_saved_point = totalSavedRewardPoint;
                                    selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                                    if (selectedCustomer.updateCustomerToDB() == false)
                                    {
                                        MyMessageBox.Show("Saved Point Information cannot be updated.",
                                  "", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        return bPaid;
                                    }
                                    rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                                    rewardCardHistory.Customer_Name = selectedCustomer.Customer_name;
                                    break;
                            }
                            // Reward Card History
                            selectedRewardCard.RewardCard_last_use_date = order.DateTime_payment;
                            // The card row stores the same total as its holder's saved points.
                            selectedRewardCard.RewardCard_amount = totalSavedRewardPoint;
                            selectedRewardCard.updateRewardCardToDB();
                        }
                        else
                        {
                            // Without a card, a named customer gets the points and a new
                            // last-visit date, while the walk-in record has its balance forced to
                            // 0.
                            totalSavedRewardPoint = selectedCustomer.Customer_saved_point;
                            totalSavedRewardPoint = totalSavedRewardPoint + giveRewardPoint;
                            if (selectedCustomer.Customer_id != Global.CUSTOMER_WALKIN_ID)
                            {
                                selectedCustomer.Customer_saved_point = totalSavedRewardPoint;
                                selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                            }
                            else
                            {
                                selectedCustomer.Customer_saved_point = 0;
                            }

                            if (selectedCustomer.updateCustomerToDB() == false)
                            {
                                MyMessageBox.Show("Saved Point Information cannot be updated.",
                          "", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return bPaid;
                            }
                            rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                            rewardCardHistory.Customer_Name = selectedCustomer.Customer_name;
                        }
                    }
                    catch (Exception exc)
                    {
                        MyMessageBox.Show(exc.Message, "Accumulate Reward Point", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }

                    // New Saved Point History.(Accumulate)
                    rewardCardHistory.Order_id = order.Order_id;
                    // The earlier history object gets the order id and payment time and is updated
                    // in the database; a separate "Accumulate" row then records the points earned.
                    rewardCardHistory.RewardCard_use_date = order.DateTime_payment;
                    rewardCardHistory.updateRewardCardHistoryToDB();
                    RewardCardHistory accumulateHistory = new RewardCardHistory();
                    accumulateHistory.RewardCard_id = rewardCardHistory.RewardCard_id;
                    accumulateHistory.Customer_id = rewardCardHistory.Customer_id;
                    accumulateHistory.Customer_Name = rewardCardHistory.Customer_Name;
                    accumulateHistory.RewardCard_use_date = rewardCardHistory.RewardCard_use_date;
                    accumulateHistory.Order_id = rewardCardHistory.Order_id;
                    accumulateHistory.Process_type = "Accumulate";
                    accumulateHistory.RewardCard_used_point = giveRewardPoint;
                    // A named customer's order shows the new total and the points earned; a
                    // walk-in without a card shows zeros; a walk-in with a card shows the card
                    // totals.
                    if (order.Customer_id != Global.CUSTOMER_WALKIN_ID)
                    {
                        accumulateHistory.RewardCard_remained_point = totalSavedRewardPoint;

                        order.Current_saved_point = totalSavedRewardPoint;
                        order.Saving_point = giveRewardPoint;
                    }
                    else if (selectedRewardCard==null)
                    {
                        accumulateHistory.RewardCard_remained_point = 0;
                        accumulateHistory.RewardCard_used_point = 0;
                        order.Current_saved_point = 0;
                        order.Saving_point = 0;
                    }
                    else
                    {
                        accumulateHistory.RewardCard_remained_point = totalSavedRewardPoint;

                        order.Current_saved_point = totalSavedRewardPoint;
                        order.Saving_point = giveRewardPoint;
                    }

                    // The accumulate row is stored only when a card is selected and card features
                    // are on.
                    if (selectedRewardCard != null)
                    {
                        if (SalonDB.Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == "Enable")
                        {
                            if (accumulateHistory.addRewardCardHistoryToDB() == true)
                            {
                                pos.rewardcardhistoryList.Add(accumulateHistory);
                            }
                        }
                    }

                    // Order Info.
                    order.updateOrderToDB();

                    // Reached only after addOrderToDB succeeded and the point crediting passed;
                    // the updateOrderToDB call just above saves the point fields set after the
                    // insert.
                    bPaid = true;
                }
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message,
                      MyMessageBox.STR_ERROR + " : AddPaymentInfoToDB", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            return bPaid;
        }
        #endregion
        /// <summary>
        /// Ticking chkBoxTax makes getPaidBalance leave tax out, so the balance, change and pole
        /// display are refreshed for the tax-free amount.
        /// </summary>
        private void chkBoxTax_Checked(object sender, RoutedEventArgs e)
        {
            setPaidBalance();
            putPaidChange(getPaidChange());
            if (Global.UseLineDisplay == "On" && pos.lineDisplay != null)
            {
                string strText = string.Format("Total : ${0:#,##0.00}", getPaidBalance());
                pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, System.Windows.HorizontalAlignment.Center, strText, HorizontalAlignment.Center, string.Empty, 0);
            }
        }

        /// <summary>
        /// Unticking brings tax back into the balance with the same refresh.
        /// </summary>
        private void chkBoxTax_Unchecked(object sender, RoutedEventArgs e)
        {
            setPaidBalance();
            putPaidChange(getPaidChange());
            if (Global.UseLineDisplay == "On" && pos.lineDisplay != null)
            {
                string strText = string.Format("Total : ${0:#,##0.00}", getPaidBalance());
                pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, System.Windows.HorizontalAlignment.Center, strText, HorizontalAlignment.Center, string.Empty, 0);
            }
        }

        /// <summary>
        /// Toggles the card tender. Pressing it fills the card box with what is still owed, plus a
        /// surcharge when zeropay is on, and under S80 or S300 integration locks OK until the
        /// terminal steps run. Releasing it clears the boxes and stops the blinking.
        /// </summary>
        private void btnCreditCard_Click(object sender, RoutedEventArgs e)
        {
            pushedBtnCreditCard = !pushedBtnCreditCard;

            if (pushedBtnCreditCard)
            {


                // Remaining is worked out before the card box is filled, so it does not count the
                // card amount itself.
                double paidAmount = getRemainPaidAmount();
                double zeropayAmount = getZeropayAmount(paidAmount);
                // Any value other than "False" takes the surcharge branch, while getZeropayAmount
                // only charges for "True", so another value shows a $0.00 surcharge.
                if (PosSystemConfig.Zeropay == "False")
                {
                    txtBoxCard.Text = String.Format("{0:$#,##0.00}", paidAmount);
                    txtBoxCardOriginal.Text = String.Format("{0:$#,##0.00}", paidAmount);
                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());
                }
                else
                {
                    // The surcharge sits in txtBoxCardTip because getPaidChange subtracts that
                    // box. Example: 100.00 remaining at a rate of 3 puts 3.00 there and 103.00 in
                    // the card box, and the change works out to 0.
                    txtBoxCardTip.Text = String.Format("{0:$#,##0.00}", zeropayAmount);
                    // Parsed back from the formatted text, so zeropay keeps the two-decimal value
                    // shown.
                    zeropay = Convert.ToDouble(txtBoxCardTip.Text.Replace("$", ""));

                    txtBoxCard.Text = String.Format("{0:$#,##0.00}", paidAmount + zeropay);
                    txtBoxCardOriginal.Text = String.Format("{0:$#,##0.00}", paidAmount);

                    btnZeropay.Content = PosSystemConfig.ZeropayDescription;

                    putSumPaidTendered(getSumPaidTendered());
                    // The balance box shows the amount with the surcharge added.
                    putPaidBalance(getPaidBalance() + zeropay);
                    putPaidChange(getPaidChange());
                }

                // Button State Change zeropay
                btnZeropay.Visibility = Visibility.Visible;
                txtBoxCardTip.Visibility = Visibility.Visible;
                

                // Terminal integration sends the card through btnCardStep1, so OK stays disabled
                // and the step button flashes until it runs.
                if (SalonDB.Global.CreditCardIntegration && (SalonDB.Global.CreditCardIntegrationOption == "S80"
               || SalonDB.Global.CreditCardIntegrationOption == "S300")
               )
                {
                    btnCardStep1.IsEnabled = true;
                    if (PosSystemConfig.Zeropay == "False"){
                        btnZeropay.Visibility = Visibility.Collapsed;
                        txtBoxCardTip.Visibility = Visibility.Collapsed;
                    }

                    btnOk.IsEnabled = false;
                    timerCardProcess.Start();
                }

            }
            else
            {
                txtBoxCard.Text = String.Empty;
                txtBoxCardOriginal.Text = "";
                // Reset to "$0.00" rather than emptied, because getPaidChange converts this box to
                // a number.
                txtBoxCardTip.Text = "$0.00";

                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                // Restores the card box margin to its default.
                txtBoxCard.Margin = new Thickness(0, 2, 0,0);


                btnZeropay.Visibility = Visibility.Collapsed;
                txtBoxCardTip.Visibility = Visibility.Collapsed;
                timerCardProcess.Stop();
                btnCardStep1.Background = Brushes.White;
            }

        }

        /// <summary>
        /// Toggles the gift card tender through GiftCardPayWindow. A multi-card pick with a
        /// positive total sets selectedGiftCards, and any other pick sets selectedGiftCard. The box
        /// is filled with the card value, capped at what is still owed. Closing the dialog without
        /// a pick leaves the button flag pressed with an empty box.
        /// </summary>
        private void btnGiftCard_Click(object sender, RoutedEventArgs e)
        {
            pushedBtnGiftCard = !pushedBtnGiftCard;

            if (pushedBtnGiftCard)
            {
                GiftCardPayWindow payWindow = new GiftCardPayWindow();
                payWindow.TotalAmount = txtBoxBalance.Text;

                payWindow.pos = pos;
                payWindow.ShowDialog();

                if (payWindow.selectedGiftCard == null && payWindow.selectedGiftcards == null)
                {
                    return;
                }
                else
                {
                    double totalSelectedGiftCardAmt = 0;
                    if (payWindow.selectedGiftcards != null)
                        totalSelectedGiftCardAmt = payWindow.selectedGiftcards.Sum(x => x.GiftCard_amount);

                    // The card selection is stored before the box is filled, because setting Text
                    // runs txtBoxGift_TextChanged, which checks against that selection.
                    if (totalSelectedGiftCardAmt > 0)
                    {
                        txtBoxGiftCard.IsReadOnly = false;

                        //Gift Card Info.
                        selectedGiftCards = payWindow.selectedGiftcards;

                        // Default Text
                        txtBoxGiftCard.Focus();
                        txtBoxGiftCard.SelectAll();
                        // The balance is compared with the card value: if the card covers it, the
                        // box gets what is still owed, else the full card value. Example: 80.00
                        // owed and a 50.00 card gives 50.00.
                        if (getPaidBalance() < totalSelectedGiftCardAmt)
                        {
                            txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                        }
                        else
                        {
                            txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", totalSelectedGiftCardAmt);
                        }

                        putSumPaidTendered(getSumPaidTendered());
                        putPaidChange(getPaidChange());
                    }
                    else
                    {
                        txtBoxGiftCard.IsReadOnly = false;

                        //Gift Card Info.
                        selectedGiftCard = payWindow.selectedGiftCard;

                        // Default Text
                        txtBoxGiftCard.Focus();
                        txtBoxGiftCard.SelectAll();
                        if (getPaidBalance() < selectedGiftCard.GiftCard_amount)
                        {
                            txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                        }
                        else
                        {
                            txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", selectedGiftCard.GiftCard_amount);
                        }

                        putSumPaidTendered(getSumPaidTendered());
                        putPaidChange(getPaidChange());
                    }
                }
            }
            else
            {
                // Releasing the button clears the box and tender total, but the chosen card or
                // cards stay selected.
                txtBoxGiftCard.Text = String.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());
            }
        }

        /// <summary>
        /// Single-card form of btnGiftCard_Click without the multi-card branch.
        /// </summary>
        private void btnGiftCard_Click_OLD(object sender, RoutedEventArgs e)
        {
            pushedBtnGiftCard = !pushedBtnGiftCard;

            if (pushedBtnGiftCard)
            {
                GiftCardPayWindow payWindow = new GiftCardPayWindow();
                payWindow.TotalAmount = txtBoxBalance.Text;

                payWindow.pos = pos;
                payWindow.ShowDialog();

                if (payWindow.selectedGiftCard == null)
                {
                    return;
                }
                else
                {
                    txtBoxGiftCard.IsReadOnly = false;

                    //Gift Card Info.
                    selectedGiftCard = payWindow.selectedGiftCard;

                    // Default Text
                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();
                    if (getPaidBalance() < selectedGiftCard.GiftCard_amount)
                    {
                        txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                    }
                    else
                    {
                        txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", selectedGiftCard.GiftCard_amount.ToString());
                    }

                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());
                }
            }
            else
            {
                txtBoxGiftCard.Text = String.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());
            }
        }

        /// <summary>
        /// Toggles the reward point tender. With reward cards enabled, a card is picked, its expiry
        /// checked and its status worked out before the box is filled. Otherwise a named customer's
        /// saved points are used. Early returns leave the button flag pressed.
        /// </summary>
        private void btnPoint_Click(object sender, RoutedEventArgs e)
        {
            pushedBtnPoint = !pushedBtnPoint;

            try
            {
                if (pushedBtnPoint)
                {
                    // New Reward Card Process.
                    if (pos.posSystemConfig.check_reward_card == "Enable")
                    {
                        RewardCardPayWindow rewardPayWindow = new RewardCardPayWindow();
                        rewardPayWindow.pos = pos;
                        rewardPayWindow.ShowDialog();

                        // Closing the picker without a card returns with nothing filled.
                        if (rewardPayWindow.selectedRewardCard == null)
                        {
                            return;
                        }
                        else
                        {
                            txtBoxPoint.IsReadOnly = false;
                            selectedRewardCard = rewardPayWindow.selectedRewardCard;

                            // Default Text
                            txtBoxPoint.Focus();
                            txtBoxPoint.SelectAll();
                            if (SalonDB.Global.AvailOposSwipeCard == true || pos.posSystemConfig.check_reward_card == "Enable")
                            {
                                // Use activated date rather than reg date
                                DateTime activeDate;
                                // A card's active date is the later of its registration and
                                // renewal dates.
                                if (selectedRewardCard.RewardCard_reg_date >= selectedRewardCard.RewardCard_renew_date)
                                    activeDate = selectedRewardCard.RewardCard_reg_date;    // activated after expiration
                                else
                                    activeDate = selectedRewardCard.RewardCard_renew_date;  // if it had expired then activated, use activated date

                                // It counts as expired once reward_expire_years have passed since
                                // that date; with a setting of 2, a card activated three years ago
                                // is expired, and the cashier may still allow it.
                                if (activeDate.AddYears(pos.posSystemConfig.reward_expire_years) < DateTime.Now)
                                {
                                    if (MyMessageBox.Show("Activated Date : " + activeDate.ToShortDateString() + "\nThis card has been EXPIRED.\nDo you want to ALLOW using this card?",
                                        MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                                    {
                                        return;
                                    }
                                }

                                // An unavailable card leaves statusRewardCard as it was, so the
                                // switch below may fill nothing.
                                if (selectedRewardCard != null && selectedRewardCard.RewardCard_status == "Available")
                                {
                                    if (selectedRewardCard.RewardCard_id == selectedCustomer.Customer_reward_card_id)
                                        statusRewardCard = "StatusRewardCard_Same_Customer";
                                    else
                                        statusRewardCard = "StatusRewardCard_Different_Customer";
                                }
                            }
                            else
                            {
                                statusRewardCard = "StatusRewardCard_NotUSe_Card";
                            }

                            // statusRewardCard and rewardCardHolder are set before the box is
                            // filled, because setting Text runs txtBoxPoint_TextChanged, which
                            // checks the amount against that holder or customer.
                            switch (statusRewardCard)
                            {
                                case "StatusRewardCard_Different_Customer":
                                    rewardCardHolder = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);
                                    if (rewardCardHolder == null)
                                    {
                                        MyMessageBox.Show("No card holders.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        return;
                                    }

                                    // As with gift cards: if the points cover the balance, the box
                                    // gets what is still owed, else the whole point balance.
                                    if (getPaidBalance() < rewardCardHolder.Customer_saved_point)
                                    {
                                        txtBoxPoint.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                                    }
                                    else
                                    {
                                        txtBoxPoint.Text = String.Format("{0:$#,##0.00}", rewardCardHolder.Customer_saved_point);

                                    }
                                    break;

                                case "StatusRewardCard_Same_Customer":
                                case "StatusRewardCard_NotUSe_Card":
                                    if (getPaidBalance() < selectedCustomer.Customer_saved_point)
                                    {
                                        txtBoxPoint.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                                    }
                                    else
                                    {
                                        txtBoxPoint.Text = String.Format("{0:$#,##0.00}", selectedCustomer.Customer_saved_point);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            putSumPaidTendered(getSumPaidTendered());
                            putPaidChange(getPaidChange());
                        }
                    }
                    // Old Saved Point Process.
                    else if (pushedBtnPoint == true)
                    {
                        // The old point flow needs a named customer; the walk-in gets a message.
                        if (selectedCustomer != null && selectedCustomer.Customer_id != Global.CUSTOMER_WALKIN_ID)
                        {
                            if (getPaidBalance() < selectedCustomer.Customer_saved_point)
                            {
                                txtBoxPoint.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                            }
                            else
                            {
                                txtBoxPoint.Text = String.Format("{0:$#,##0.00}", selectedCustomer.Customer_saved_point);
                            }
                            putSumPaidTendered(getSumPaidTendered());
                            putPaidChange(getPaidChange());
                        }
                        else
                        {
                            MyMessageBox.Show("None a selected customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    else
                    {
                        txtBoxPoint.Text = String.Empty;
                        putSumPaidTendered(getSumPaidTendered());
                        putPaidChange(getPaidChange());
                    }
                }
                else
                {
                    txtBoxPoint.Text = String.Empty;
                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());
                    // Releasing the button also drops the chosen card and its holder so payment
                    // will not use them.
                    selectedRewardCard = null;
                    rewardCardHolder = null;
                }

                // The point box ends up writable and focused with its text selected, so typing
                // replaces it.
                txtBoxPoint.IsReadOnly = false;
                // Default Text
                txtBoxPoint.Focus();
                txtBoxPoint.SelectAll();
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, "btnPoint_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Toggles the check tender, filling what is still owed and showing the tip field;
        /// releasing clears the check and tip boxes.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            pushedBtnCheck = !pushedBtnCheck;

            if (pushedBtnCheck)
            {
                txtBoxCheck.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                // A wider right margin leaves room for the tip label and box shown next to it.
                txtBoxCheck.Margin = new Thickness(0, 2, 170, 0);

                lblTipCheck.Visibility = Visibility.Visible;
                txtBoxCheckTip.Visibility = Visibility.Visible;
            }
            else
            {
                txtBoxCheck.Text = String.Empty;
                txtBoxCheckTip.Text = String.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                txtBoxCheck.Margin = new Thickness(0, 2, 0, 0);

                lblTipCheck.Visibility = Visibility.Collapsed;
                txtBoxCheckTip.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// Percentage or amount strings read from config in Window_Loaded and turned into numbers
        /// only when used; the zeropay buttons set them to "0" for a moment.
        /// </summary>
        private string _zeropayRate = "$0.00";
        private string _zeropayCashDCRate = "$0.00";


        /// <summary>
        /// Toggles cash. When the cash discount is on, pressing adds it to dcAmount and stores it
        /// on the order, and releasing takes the stored amount back out. The cash box always gets
        /// what is still owed after the discount.
        /// </summary>
        private void btnCash_Click(object sender, RoutedEventArgs e)
        {
            pushedBtnCash = !pushedBtnCash;

            // Both figures are worked out before the branch; releasing the button uses neither.
            double paidAmount = getRemainPaidAmount();
            double zeropayAmount = getZeropayCashDCAmount(paidAmount);
            if (pushedBtnCash)
            {
                if (PosSystemConfig.ZeropayCashDC == "False")
                {
                    txtBoxCash.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());
                }
                else
                {
                    btnZeropayCashDC.Content = PosSystemConfig.ZeropayCashDCDescription;
                    txtBoxZeropayCashDC.Text = String.Format("{0:$#,##0.00}", zeropayAmount);
                    // Example: 100.00 owed at a 5 % cash discount adds 5.00 to dcAmount, the
                    // balance drops to 95.00, and the cash box is filled with 95.00.
                    dcAmount += zeropayAmount;
                    calculatePaidAmountPutTextBox();
                    // The order keeps the discount given so releasing the button can remove
                    // exactly that amount.
                    order.Order_zeropayCashDC = zeropayAmount;

                    btnZeropayCashDC.Visibility = Visibility.Visible;
                    txtBoxZeropayCashDC.Visibility = Visibility.Visible;

                    txtBoxCash.Text = String.Format("{0:$#,##0.00}", getRemainPaidAmount());
                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());
                }

            }
            else
            {
                txtBoxCash.Text = String.Empty;

                if (order.Order_zeropayCashDC > 0)
                {
                    dcAmount -= order.Order_zeropayCashDC;
                    zeropayAmount = 0;
                    calculatePaidAmountPutTextBox();
                    order.Order_zeropayCashDC = 0;
                }

                txtBoxZeropayCashDC.Text = "$0.00";

                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                btnZeropayCashDC.Visibility = Visibility.Collapsed;
                txtBoxZeropayCashDC.Visibility = Visibility.Collapsed;
            }



            // Cash with no card amount re-enables OK, which card integration may have turned off.
            if (paidCreditCard == 0)
            {
                btnOk.IsEnabled = true;
            }
        }

        /// <summary>
        /// Takes a snapshot of balance, tendered and change into fields.
        /// </summary>
        private void calculatePaidAmount()
        {
            paidBalance = getPaidBalance();
            paidTendered = getSumPaidTendered();
            paidChange = getPaidChange();
        }

        /// <summary>
        /// Refreshes the balance, tendered and change boxes; each getter works from scratch, so the
        /// order of calls does not matter.
        /// </summary>
        private void calculatePaidAmountPutTextBox()
        {
            putPaidBalance(getPaidBalance());
            putSumPaidTendered(getSumPaidTendered());
            putPaidChange(getPaidChange());
        }

        #region Tax, Discount Calculation Methods
        /// <summary>
        /// Works out the amounts with tax. balance sums the prices, discount sums dcAmount and the
        /// line discounts, and tax is figured per line on price minus discount. total comes from
        /// Util.calTotal on the net amount and tax, less any deposit already approved.
        /// </summary>
        private void calcBalTaxTotalWithTax()
        {
            balance = 0;
            total = 0;
            tax = 0;
            discount = 0;
            discount = dcAmount;

            // taxRate is not reset per line. A line whose type is none of the three keeps the
            // rate of the line before it, or 0 when it comes first.
            double taxRate = 0;

            // An empty order gives zero balance, discount and tax, so total is only Util.calTotal
            // of the order-level discount taken off zero, less the deposit.
            foreach (OrderDetail orderDetailTemp in OrderDetailList)
            {
                // Apply Tax Rate
                if (orderDetailTemp.Item_type == "Service")
                {
                    taxRate = pos.posSystemConfig.ServiceTaxRate;
                }
                else if (orderDetailTemp.Item_type == "Product")
                {
                    taxRate = pos.posSystemConfig.ProductTaxRate;
                }
                else if (orderDetailTemp.Item_type == "Giftcard")
                {
                    taxRate = 0;
                }

                // Balance is the gross price; line discounts are subtracted once, through
                // discount, when total is formed.
                balance += orderDetailTemp.Item_price;
                tax += Util.calTax((orderDetailTemp.Item_price - orderDetailTemp.Discount), taxRate);
                discount += orderDetailTemp.Discount;
            }

            balance = Util.roundBalance(balance);
            discount = Util.roundBalance(discount);
            // With a 30.00 deposit, total drops by 30.00, which is why AddPaymentInfoToDB adds the
            // deposit back.
            total = Util.calTotal(balance - discount, tax);
            total -= depositAmount;

        }

        /// <summary>
        /// Same sums as calcBalTaxTotalWithTax with no tax; tax stays 0 when passed to
        /// Util.calTotal.
        /// </summary>
        private void calcBalTaxTotalWithOutTax()
        {
            balance = 0;
            total = 0;
            tax = 0;
            discount = 0;
            discount = dcAmount;

            foreach (OrderDetail orderDetailTemp in OrderDetailList)
            {
                balance += orderDetailTemp.Item_price;
                discount += orderDetailTemp.Discount;
            }

            balance = Util.roundBalance(balance);
            discount = Util.roundBalance(discount);
            total = Util.calTotal(balance - discount, tax);
            total -= depositAmount;

        }
        #endregion

        #region Balance Amount
        /// <summary>
        /// Recomputes the amounts and shows the balance, with or without tax according to
        /// chkBoxTax.
        /// </summary>
        private void setPaidBalance()
        {
            // Needs to be calculated correctly for total calculation
            calcBalTaxTotalWithTax();
            putPaidBalance(getPaidBalance());
        }

        /// <summary>
        /// Shows an amount in the balance box with a dollar sign, thousands separators and two
        /// decimals.
        /// </summary>
        private void putPaidBalance(double amount)
        {
            txtBoxBalance.Text = String.Format("{0:$#,##0.00}", amount);

        }

        /// <summary>
        /// Recomputes all the amount fields as a side effect, with no tax when chkBoxTax is ticked,
        /// then returns total rounded to cents with midpoints rounded away from zero.
        /// </summary>
        private double getPaidBalance()
        {
            if (chkBoxTax.IsChecked == true)
            {
                calcBalTaxTotalWithOutTax();
            }
            else
            {
                calcBalTaxTotalWithTax();
            }

            return Util.MyRound(total, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Takes depositAmount off total and rounds the result to cents.
        /// </summary>
        private double getPaidBalancePartial()
        {
            return Util.MyRound(total - depositAmount, 2, MidpointRounding.AwayFromZero);
        }

        #endregion

        #region Sum(Tendered) Amount
        /// <summary>
        /// Re-reads every tender box into its field and returns their sum rounded to cents. A box
        /// is read only when it is not empty and Util.isAllowedChar accepts it, so an empty or
        /// rejected box counts as 0. Tips are kept in separate totals and left out of the sum.
        /// </summary>
        private double getSumPaidTendered()
        {
            paidCash = paidCreditCard = paidCheck = paidPoint = paidGiftCard = 0;

            if (txtBoxCash.Text != String.Empty && Util.isAllowedChar(txtBoxCash.Text))
            {
                paidCash = double.Parse(Util.getNumeric(txtBoxCash.Text));
            }
            if (txtBoxCard.Text != String.Empty && Util.isAllowedChar(txtBoxCard.Text))
            {
                paidCreditCard = double.Parse(Util.getNumeric(txtBoxCard.Text));
            }
            if (txtBoxCheck.Text != String.Empty && Util.isAllowedChar(txtBoxCheck.Text))
            {
                paidCheck = double.Parse(Util.getNumeric(txtBoxCheck.Text));
            }
            // The check tip keeps its last parsed value when its box is empty.
            if (txtBoxCheckTip.Text != String.Empty && Util.isAllowedChar(txtBoxCheckTip.Text))
            {
                paidCheckTip = double.Parse(Util.getNumeric(txtBoxCheckTip.Text));
            }

            // The with-tip totals feed the Payment rows and the card charge amount.
            paidCreditCardTotalWithTip = paidCreditCard + paidCreditCardTip;
            paidCheckTotalWithTip = paidCheck + paidCheckTip;

            if (txtBoxPoint.Text != String.Empty && Util.isAllowedChar(txtBoxPoint.Text))
            {
                paidPoint = double.Parse(Util.getNumeric(txtBoxPoint.Text));
            }
            if (txtBoxGiftCard.Text != String.Empty && Util.isAllowedChar(txtBoxGiftCard.Text))
            {
                paidGiftCard = double.Parse(Util.getNumeric(txtBoxGiftCard.Text));

            }

            // Example: 20.00 cash plus 30.00 card and nothing else returns 50.00.
            double amountTendered = Util.MyRound(paidCash + paidCreditCard + paidCheck + paidPoint + paidGiftCard, 2, MidpointRounding.AwayFromZero);
            System.Console.WriteLine("Cash:{0}, Card:{1}, Check:{2}, Point:{3}, Gift:{4}, amountTendered:{5}", paidCash, paidCreditCard, paidCheck, paidPoint, paidGiftCard, amountTendered);
            return amountTendered;
        }

        /// <summary>
        /// Shows the tendered amount as currency.
        /// </summary>
        private void putSumPaidTendered(double amount)
        {
            txtBoxTendered.Text = String.Format("{0:$#,##0.00}", amount);
        }
        #endregion

        #region Change Amount
        /// <summary>
        /// Returns tendered minus balance minus the card tip box; a negative result is the amount
        /// still owed. Example: 50.00 tendered on 42.50 with $0.00 tip gives 7.50. The tip box must
        /// hold a number, which is why it is reset to "$0.00" and not emptied.
        /// </summary>
        private double getPaidChange()
        {
            //pay money
            double amount = getSumPaidTendered();

            //remain need to pay
            double balance = getPaidBalance();

            //card tip
            double tip = (double)Convert.ToDecimal(txtBoxCardTip.Text.Replace("$", ""));
            // The sum is done in decimal so binary double leftovers do not appear in cents.
            return (double) ((decimal)amount - (decimal)balance - (decimal)tip);
        }

        /// <summary>
        /// Shows the change, which may be negative while money is still owed.
        /// </summary>
        private void putPaidChange(double amount)
        {
            txtBoxChange.Text = String.Format("{0:$#,##0.00}", amount);

        }
        #endregion

        #region Remained Amount.

        /// <summary>
        ///     Get a remained amount.
        /// </summary>
        /// <returns></returns>
        private double getRemainPaidAmount()
        {
            // Turns the change into the amount still owed: -12.50 change gives 12.50, and zero or
            // positive change gives 0. An exception is shown and 0 returned.
            double paidChange;
            double remainedPaidAmount = 0;
            try
            {
                paidChange = getPaidChange();
                if (paidChange < 0.0)
                {
                    remainedPaidAmount = Math.Abs(paidChange);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            return remainedPaidAmount;
        }

        /// <summary>
        /// Card surcharge as a percentage of the amount given; config must say "True", otherwise it
        /// is 0. Example: 100.00 at a rate of "3" gives 3.00.
        /// </summary>
        private double getZeropayAmount(double parPaidAmount)
        {
            double zeropayAmount = 0;

            try
            {

                if (PosSystemConfig.Zeropay == "True")
                {


                    zeropayAmount = parPaidAmount * (Convert.ToDouble(_zeropayRate) * 0.01);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            return zeropayAmount;
        }

        /// <summary>
        /// CASH DISCOUNt
        /// </summary>
        /// <param name="parPaidAmount"></param>
        /// <returns></returns>
        private double getZeropayCashDCAmount(double parPaidAmount)
        {
            // Cash discount for the amount given, 0 unless config says "True". "%" applies the
            // rate as a percentage (100.00 at "5" gives 5.00); "$" uses the rate as a flat amount
            // whatever the amount given; any other kind gives 0.
            double cashDCAmount = 0;
            try
            {
                if (PosSystemConfig.ZeropayCashDC == "True")
                {
                    if (PosSystemConfig.ZeropayCashDCRateKinds == "%")
                    {
                        cashDCAmount = parPaidAmount * (Convert.ToDouble(_zeropayCashDCRate) * 0.01);

                    }
                    else if (PosSystemConfig.ZeropayCashDCRateKinds == "$")
                    {

                        cashDCAmount = Convert.ToDouble(_zeropayCashDCRate);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            return cashDCAmount;
        }

        /// <summary>
        /// Same as getRemainPaidAmount without the exception handling.
        /// </summary>
        private double getRemainPaidAmount_OLD()
        {
            double paidChange;
            double remainedPaidAmount = 0;

            paidChange = getPaidChange();
            if (paidChange < 0.0)
            {
                remainedPaidAmount = Math.Abs(paidChange);

            }
            return remainedPaidAmount;
        }
        #endregion

        // Textbox's Event Handler.
        #region Event Handler Methods
        private void txtBoxCard_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Any typed card amount refreshes balance, tendered and change.
            calculatePaidAmountPutTextBox();
        }
        private void txtBoxCardTip_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Check amount edits refresh the totals; check tip edits only update paidCheckTip.
        /// </summary>
        private void txtBoxCheck_TextChanged(object sender, TextChangedEventArgs e)
        {

            calculatePaidAmountPutTextBox();
        }
        private void txtBoxCheckTip_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty or rejected tip leaves paidCheckTip unchanged.
            if (txtBoxCheckTip.Text != String.Empty && Util.isAllowedChar(txtBoxCheckTip.Text))
            {
                paidCheckTip = double.Parse(Util.getNumeric(txtBoxCheckTip.Text));
            }
        }

        /// <summary>
        /// Stops typed points from going over the balance of whoever pays them, according to
        /// statusRewardCard; with no status set, no limit is checked.
        /// </summary>
        private void txtBoxPoint_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Not select a Customer.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            switch (statusRewardCard)
            {
                case "StatusRewardCard_Different_Customer":
                    if (!string.IsNullOrEmpty(txtBoxPoint.Text) && Convert.ToDouble(Util.getNumeric(txtBoxPoint.Text)) > rewardCardHolder.Customer_saved_point)
                    {
                        MyMessageBox.Show("Point balance is not enough.\r\n\r\nYou have " + rewardCardHolder.Customer_saved_point + " point(s).",
                            MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // Setting Text runs this handler again; the capped value then passes and
                        // the totals are refreshed on that second run.
                        txtBoxPoint.Text = String.Format("{0:$#,##0.00}", rewardCardHolder.Customer_saved_point);
                        txtBoxPoint.Focus();
                        txtBoxPoint.SelectAll();
                        return;
                    }
                    break;
                case "StatusRewardCard_Same_Customer":
                case "StatusRewardCard_NotUSe_Card":
                    if (!string.IsNullOrEmpty(txtBoxPoint.Text) && Convert.ToDouble(Util.getNumeric(txtBoxPoint.Text)) > selectedCustomer.Customer_saved_point)
                    {
                        MyMessageBox.Show("Point balance is not enough.\r\n\r\nYou have " + selectedCustomer.Customer_saved_point + " point(s).",
                                      MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        txtBoxPoint.Text = String.Format("{0:$#,##0.00}", selectedCustomer.Customer_saved_point);
                        txtBoxPoint.Focus();
                        txtBoxPoint.SelectAll();
                        return;
                    }
                    break;
            }

            calculatePaidAmountPutTextBox();
        }

        private void txtBoxCash_TextChanged(object sender, TextChangedEventArgs e)
        {
            calculatePaidAmountPutTextBox();
        }

        /// <summary>
        /// Limits a typed gift card amount to the cards' balance and to what remains after card,
        /// point and cash tenders. It uses total and the paid* fields as last computed, and check
        /// tenders are not part of that remainder. Setting Text here runs the handler again with
        /// the capped value.
        /// </summary>
        private void txtBoxGift_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (selectedGiftCard == null && selectedGiftCards == null)
            {
                MyMessageBox.Show("GIFT CARD is not certificated .\r\nPlease, push 'GIFT CARD' button.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (selectedGiftCards == null)
            {
                if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text)) > selectedGiftCard.GiftCard_amount)
                {
                    MyMessageBox.Show("GIFT CARD Amount is not enough.\r\nThis Card has $" + selectedGiftCard.GiftCard_amount + ".",
                        MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    // Example: total 80.00, 30.00 already on card, a 100.00 gift card and 70.00
                    // typed: the remainder is 50.00, so the box becomes 50.00.
                    if (total - (paidCreditCard + paidPoint + paidCash) > selectedGiftCard.GiftCard_amount)
                    {
                        txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", selectedGiftCard.GiftCard_amount);
                    }
                    else
                    {
                        txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", (total - (paidCreditCard + paidPoint + paidCash)));
                    }
                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();
                    return;
                }

                if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text)) > total - (paidCreditCard + paidPoint + paidCash))
                {
                    txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", (total - (paidCreditCard + paidPoint + paidCash)));
                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();
                }
            }
            else
            {
                // In the multi-card case the limit is the combined balance of all selected cards.
                double totalAmt = selectedGiftCards.Sum(x =>x.GiftCard_amount);

                if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text)) > totalAmt)
                {
                    MyMessageBox.Show("GIFT CARD Amount is not enough.\r\nThis Card has $" + totalAmt + ".",
                        MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    if (total - (paidCreditCard + paidPoint + paidCash) > totalAmt)
                    {
                        txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", totalAmt);
                    }
                    else
                    {
                        txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", (total - (paidCreditCard + paidPoint + paidCash)));
                    }
                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();
                    return;
                }

                if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text)) > total - (paidCreditCard + paidPoint + paidCash))
                {
                    txtBoxGiftCard.Text = String.Format("{0:$#,##0.00}", (total - (paidCreditCard + paidPoint + paidCash)));
                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();
                }
            }
            calculatePaidAmountPutTextBox();
        }
        #endregion

        // Keypad Numeric.
        #region Keypad Numeric
        private void executeDigitButton_Click(object sender, RoutedEventArgs e)
        {
       
            // The on-screen keypad: the backspace button deletes one character and every other
            // button appends its caption.
            if (((Button)sender).Name == "btnbackspace")
            {
                processDeleteKey();
            }
            else
            {
                processAddKey(((Button)sender).Content.ToString());

            }
        }

        /// <summary>
        /// Only these named tender and tip boxes take keypad input.
        /// </summary>
        private bool isInputTextBox(TextBox targetTxtBox)
        {
            bool bTextBox = false;
            if ((targetTxtBox.Name == "txtBoxCard") ||
                (targetTxtBox.Name == "txtBoxCash") ||
                (targetTxtBox.Name == "txtBoxGiftCard") ||
                (targetTxtBox.Name == "txtBoxPoint") ||
            (targetTxtBox.Name == "txtBoxCardTip") ||
                (targetTxtBox.Name == "txtBoxCheck") ||
                (targetTxtBox.Name == "txtBoxCheckTip")
                 || (targetTxtBox.Name == "txtBoxCardTipNew")
                )
            {
                bTextBox = true;
            }

            return bTextBox;
        }
        private void processAddKey(string inputString)
        {
            TextBox txtBox = new TextBox();
            // When nothing suitable has focus this is a new unnamed TextBox, which fails the name
            // check, so the key is ignored.
            txtBox = getFocusedTextbox();

            if (isInputTextBox(txtBox) == false)
                return;

            if (!(txtBox == null))
            {
                // Appends and moves the caret to the end so the next key also appends.
                txtBox.Text = txtBox.Text + inputString;
                txtBox.Select(txtBox.Text.Length, 0);
            }
        }

        private void processDeleteKey()
        {
            TextBox txtBox = new TextBox();
            txtBox = getFocusedTextbox();

            if (isInputTextBox(txtBox) == false)
                return;

            string currentText = txtBox.Text;



            // An empty box stays empty on backspace.
            if (currentText.Length > 0)
            {
                txtBox.Text = currentText.Substring(0, currentText.Length - 1);
            }

            txtBox.Select(txtBox.Text.Length, 0);
        }

        /// <summary>
        /// Returns the focused TextBox, or a new unattached TextBox when focus is elsewhere, so
        /// callers never get null.
        /// </summary>
        private TextBox getFocusedTextbox()
        {
            TextBox txtBox = new TextBox();

            FrameworkElement focusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement;

            // Matching by the full type name means a control of a type derived from TextBox is not
            // picked up.
            if (!(focusedElement == null) && (focusedElement).GetType().ToString() == txtBox.GetType().ToString())
                txtBox = (TextBox)focusedElement;


            return txtBox;
        }
        #endregion
        #region Discount
        /// <summary>
        /// Opens the discount dialog on the current balance and, on OK, replaces dcAmount with its
        /// amount, replacing any cash discount added before.
        /// </summary>
        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            PaymentDiscountWindow discWindow = new PaymentDiscountWindow();
            discWindow.pos = pos;
            discWindow.inBalance = getPaidBalance();
            discWindow.ShowDialog();

            if (discWindow.DialogResult.HasValue)
            {
                if (discWindow.DialogResult.Value)
                {

                    dcAmount = discWindow.dcAmount;


                    calculatePaidAmountPutTextBox();

                }
            }



        }
        #endregion

        #region Thread Methods.
        /// <summary>
        /// Posts a modal progress window to the UI dispatcher from a worker thread.
        /// </summary>
        private void ExcuteBgWorkProcessing(object sender, DoWorkEventArgs e)
        {

            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                ProcessbarWindow pWindow = new ProcessbarWindow();
                pWindow = new ProcessbarWindow();
                pWindow.ShowDialog();

            }));


        }

        /// <summary>
        /// Thread body for the progress window started in btnOk_Click_1; it blocks on ShowDialog
        /// until the OK handler aborts the thread or an interrupt closes the window.
        /// </summary>
        private void ThreadProcessing()
        {
            ProcessbarWindow pWindow = new ProcessbarWindow();
            try 
            { 
                pWindow = new ProcessbarWindow();
            pWindow.ShowDialog();
            }
            catch (ThreadInterruptedException)
            {
                pWindow.Close();
            }
        }


        #endregion

        /// <summary>
        /// Finishes the sale. It stops on money still owed, runs the reward card prompt, and
        /// charges a swiped card when bPC_Use is set. Then it saves payment and gift card data,
        /// runs the receipt and drawer workers and shows the confirmation. Any earlier return
        /// leaves the window open for another try.
        /// </summary>
        private void btnOk_Click_1(object sender, RoutedEventArgs e)
         {
            try
            {
                // Negative change means the tenders do not cover the balance.
                if (getPaidChange() < 0)
                {
                    MyMessageBox.Show("Tendered amount is not enough.",
                       MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                else
               {
                    DateTime activeDate;
                    // The customer's own reward card decides whether to prompt: a card still
                    // inside its active period gets the swipe prompt, an expired one skips it, and
                    // a customer without a card is always prompted.
                    RewardCard rewardCardByCustomer = pos.rewardcardList.Find(x => x.RewardCard_id == selectedCustomer.Customer_reward_card_id);
                    if ( rewardCardByCustomer != null)
                    {
                        if (rewardCardByCustomer != null && rewardCardByCustomer.RewardCard_reg_date >= rewardCardByCustomer.RewardCard_renew_date)
                            activeDate = rewardCardByCustomer.RewardCard_reg_date;    // activated after expiration
                        else
                            activeDate = rewardCardByCustomer.RewardCard_renew_date;  // if it had expired then activated, use activated date

                        if ((activeDate.AddYears(pos.posSystemConfig.reward_expire_years) >=  DateTime.Now)
                            && SwipeRewardCard() == false)
                        {
                            return;
                        }
                    }
                    else if (SwipeRewardCard() == false)
                    {
                        return;
                    }
                }

                Card creditCard = new Card();

                // The card charge runs here only when card plus tip is above zero.
                if (paidCreditCardTotalWithTip > 0)
                {
                    if (Global.bPC_Use)
                    {
                        PopupSwipeCardWindow popupCardWindow = new PopupSwipeCardWindow();
                        popupCardWindow.pos = pos;
                        popupCardWindow.title = "SWIPE CREDIT CARD";
                        popupCardWindow.isCreditCard = true;
                        // The popup shows the card amount with the tip.
                        popupCardWindow.amount = String.Format("{0:$#,##0.00}", paidCreditCard + paidCreditCardTip);

                        popupCardWindow.ShowDialog();
                        // A cancelled swipe or one with no account number stops the sale before
                        // anything is saved.
                        if (popupCardWindow.newCard == null || string.IsNullOrEmpty(popupCardWindow.newCard.CardAccountNumber))
                            return;

                        creditCard = popupCardWindow.newCard;

                        // A separate STA thread is needed because a WPF window can only run on an
                        // STA thread, and it keeps the progress window alive while the charge
                        // blocks this one.
                        Thread progressThread = new Thread(ThreadProcessing);
                        progressThread.Name = "Popup Card Processing Window";
                        progressThread.Priority = ThreadPriority.Highest;
                        progressThread.IsBackground = true;
                        progressThread.SetApartmentState(ApartmentState.STA);
                        progressThread.Start();

                        pccharge = new PCCharge();
                        pccharge.cardNumber = creditCard.CardAccountNumber;
                        pccharge.cardExpDate = creditCard.CardExpDate;
                        pccharge.TrackData = creditCard.Track2Data;
                        pccharge.member = creditCard.CardHolderName;
                        // Invariant culture keeps a dot as the decimal mark for the charge amount
                        // whatever the machine's locale.
                        pccharge.cardAmount = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:##0.00}", paidCreditCardTotalWithTip);

                        // CAPTURED, APPROVED, VOIDED and PROCESSED go on to saving; every other
                        // result stops with a message and nothing saved.
                        switch (pccharge.StartPCCharge(PCCharge.TRANSACTION.SALE))
                        {
                            case PCCharge.PCResult.CAPTURED:
                                progressThread.Abort();
                                Activate();
                                break;
                            case PCCharge.PCResult.APPROVED:
                                MyMessageBox.Show("Approved Complete!");
                                progressThread.Abort();
                                Activate();
                                break;
                            case PCCharge.PCResult.VOIDED:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("Voided Complete!");
                                break;
                            case PCCharge.PCResult.PROCESSED:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("Processed Complete!");
                                break;
                            case PCCharge.PCResult.NOT_CAPTURED:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("Card Error. Please check if the credit card number is correct.",
                                    "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;

                            case PCCharge.PCResult.NOT_APPROVED:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("Declined.");
                                return;
                            case PCCharge.PCResult.CANCELED:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("CANCELED Complete!");
                                return;
                            case PCCharge.PCResult.SALE_NOT_FOUND:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("SALE_NOT_FOUND Complete!");
                                return;


                            case PCCharge.PCResult.NOT_RUN_SERVER:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("PcCharge must be running to swipe a card.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;


                            case PCCharge.PCResult.INVALID_CARD:
                                progressThread.Abort();
                                Activate();
                                MyMessageBox.Show("Invalid Card. Process cannot be completed.",
                                    "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;

                            default:
                                progressThread.Abort();
                                Activate();
                                if (pccharge.authCode == null)
                                    MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                                else
                                    MyMessageBox.Show(pccharge.authCode, "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;

                        }
                        // The issuer reported by the charge becomes the card type on the order.
                        creditCard.CardIssuer = pccharge.issuer;
                    }
                    else if (!Global.CreditCardIntegration)
                    {
                        // With no card integration, the cashier is told to charge the amount on a
                        // separate terminal and the sale then goes on.
                        MyMessageBox.Show("The amount due is " + String.Format("{0:$#,##0.00}", paidCreditCardTotalWithTip) + ".\nPlease use external credit card terminal.",
                                   "Payment Processing", MessageBoxButton.OK, MessageBoxImage.None);
                    }
                }

                // DB Saving.
                if (AddPaymentInfoToDB(creditCard) == false)
                    return;

                // Gift card sales and refills are saved only after the order saved, so their
                // history can use the payment time.
                if (AddNewGiftCardInfoToDB() != true)
                    return;

                string strText;

                // Line Display
                if (Global.UseLineDisplay == "On" && pos.lineDisplay != null)
                {
                    // The change shown on the pole display is recomputed after saving.
                    strText = string.Format("Change : ${0:#,##0.00}", getPaidChange());

                    pos.lineDisplay.WriteLineDisplayOnThread(OposLineDisplay.eDisplayMode.Normal, System.Windows.HorizontalAlignment.Center, Global.LineDisplayAfterMsg, HorizontalAlignment.Center, strText, Global.LineDisplayTime, OposLineDisplay.eDisplayType.None);

                }


                // Receipt and Cash Drawer
                MessageBoxResult result;

                // Receipt option "0" prints without asking; "1" asks, with a text receipt choice
                // when that is enabled.
                if (Global.AvailWinReceiptPrinter)
                {
                    if (PosSystemConfig.PrintReceiptOption == "0")
                    {
                        _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                    }
                    else if (PosSystemConfig.PrintReceiptOption == "1")
                    {
                        if (Global.UseTextReceipt == "1")
                        {
                            MessageBoxWindowText messageBoxOK = new MessageBoxWindowText();
                            messageBoxOK.message = "Which receipt type do you want? ";
                            messageBoxOK.title = "Receipt";
                            messageBoxOK.pos = pos;
                            messageBoxOK.selectedCustomer = selectedCustomer;
                            messageBoxOK.ShowDialog();
                            // Only a result of Yes prints and only None sends the text receipt;
                            // other answers print nothing.
                            switch (messageBoxOK.ReturnValue)
                            {
                                case "OK":
                                    // "OK" is the Print button, so it maps to Yes, which prints.
                                    result = MessageBoxResult.Yes;
                                    break;
                                case "Yes":
                                    result = MessageBoxResult.Yes;
                                    break;
                                case "No":
                                    result = MessageBoxResult.No;
                                    break;
                                case "Cancel":
                                    result = MessageBoxResult.Cancel;
                                    break;
                                case "Text":
                                    // "Text" maps to None, which runs the text receipt worker.
                                    // Only Yes (Print or Yes) prints; No, Cancel or anything
                                    // else print nothing.
                                    result = MessageBoxResult.None;
                                    TextMobilePhoneNo = messageBoxOK.TextMobilePhoneNo;
                                    break;
                                default:
                                    result = MessageBoxResult.OK;
                                    break;
                            }
                        }
                        else
                        {

                            result = MyMessageBox.Show("Do you want to Print Receipt?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
                        }
                        if (result == MessageBoxResult.Yes)
                        {
                            _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                        }

                        if (result == MessageBoxResult.None)
                        {
                            _bgWorkerReceiptText.RunWorkerAsync(5000);
                        }
                    }

                }
                else if (Global.AvailOposReceiptPrinter)
                {
                    // OPOS printers print without asking.
                    _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                }

                if (Global.AvailWinCashDrawer)
                {
                    // The Windows drawer opens when AvailCashDrawerForCD is set or the sale is not
                    // card-only. Example: with that flag off, a sale paid fully by card with no
                    // cash or check keeps the drawer shut.
                    if (Global.AvailCashDrawerForCD || (order.Payment_method_creditcard <= 0 || order.Payment_method_cash != 0 || order.Payment_method_check != 0))
                    {
                        // With the control-employee check on, Emp_NoOpenDrawer equal to 1 keeps
                        // the drawer shut.
                        if (pos.posSystemConfig.check_control_employee == "True")
                        {
                            if (Emp_NoOpenDrawer != 1)
                            {
                                _bgWorkerCashDrawer.RunWorkerAsync(5000);

                            }
                            
                        }
                        else
                        {
                            _bgWorkerCashDrawer.RunWorkerAsync(5000);
                        }
                    }
                    
                }
                else if (Global.AvailOposCashDrawer)
                {
                    // The OPOS drawer opens after every saved sale.
                    _bgWorkerCashDrawer.RunWorkerAsync(5000);
                }
                PaymentConfirmWindow confirmWindow = new PaymentConfirmWindow();
                confirmWindow.pos = pos;
                confirmWindow.Owner = this;
                // The confirm window gets the change recomputed at this point.
                confirmWindow.paidChange = getPaidChange();
                if (selectedCustomer != null)
                {
                    confirmWindow.selectedCustomer = selectedCustomer;
                }

                // Setting DialogResult closes this window and is only allowed because it was
                // opened with ShowDialog.
                DialogResult = confirmWindow.ShowDialog();
                if (DialogResult == true)
                {
                    resultPayment = true;

                    // The card reader's last account number and holder name are cleared after a
                    // confirmed sale.
                    if (pos.MSR != null)
                    {
                        pos.MSR.accountNumber = "";
                        pos.MSR.cardHolderName = "";
                    }
                }

                Close();

                // Duel Display Process.
                var screens = System.Windows.Forms.Screen.AllScreens;
                // Restores the customer-facing second screen in the same way as btnCancel_Click.
                if (Global.SecondDisplay && screens.Count() > 1)
                {

                    if (Global.UseTextReceipt == "1")
                    {
                        System.Windows.Forms.Form frm1 = System.Windows.Forms.Application.OpenForms["frmSDReceipt1"] as frmSDReceipt1;
                        if (frm1 != null)
                        {
                            frm1.Close();
                        }
                    }
                    frmSecondScreen frm = System.Windows.Forms.Application.OpenForms["frmSecondScreen"] as frmSecondScreen;
                    if (frm == null)
                    {
                        frm = new frmSecondScreen();
                        frm.Show();
                        frm.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                        frm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    }
                }               
            }
            catch (Exception exc)
            {
                MyMessageBox.Show(exc.Message, "Error: btnOk_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Second terminal step: sends an ADJUST with the tip against the step-one transaction. On
        /// OK, the tip goes into txtBoxCardTip and OK is clicked again to finish the sale.
        /// </summary>
        private void btnCardStep2_Click(object sender, RoutedEventArgs e)
        {
            // A tip must be typed before the adjust request is sent.
            if (txtBoxCardTipNew.Text == "")
            {
                MyMessageBox.Show("Please enter tip.");
                return;
            }
            Card cardInfo = new Card();

            dlgPaymentSP30 dlg = new dlgPaymentSP30();
            dlg.TokenNo = "111";
            dlg.TransType = "ADJUST";
            // Step one's transaction id and reference number tie the adjustment to that sale.
            dlg.CCTransactionsID = CCTransactionID;
            dlg.RefNum = refNumForCreditCard;
            // The tip text as typed is sent as the adjust total.
            dlg.Total = txtBoxCardTipNew.Text;
            dlg.ZeroPay = Convert.ToDecimal(zeropay);
            // Pickup
            dlg.PickupAmt = 0;
            dlg.PrepayOrPickup = 1;
            //Additional Info for Data Analysis
            dlg.CustomerName = selectedCustomer.Customer_last_name + ", " + selectedCustomer.Customer_first_name;
            dlg.CustomerID = selectedCustomer.Customer_id;
            dlg.AccountInfo = "";
            dlg.AddressZipcode = "";
            // This local is used only to read the last order id, with no +1 as step 1 adds.
            Order orderLookup = new Order();
            dlg.InvoiceNos = orderLookup.GetLastOrderID().ToString();

            dlg.ShowDialog();

            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                cCardTransaction = dlg.CCardTransaction;

                dlgOK dlgOK = new dlgOK();
                dlgOK.StrInformation = "Tip Processed Successfully";
                dlgOK.ShowDialog();
                boCCStep2_Processed = true;
                // Copying the tip into txtBoxCardTip makes getPaidChange subtract it when OK runs.
                this.txtBoxCardTip.Text = this.txtBoxCardTipNew.Text;
                btnOk.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                return;
            }
        }

        /// <summary>
        /// First terminal step: charges the card amount without tip on the S80 or S300 terminal. A
        /// partial approval becomes a deposit and the rest stays to pay. A full approval fills the
        /// card details on the order and clicks OK to finish the sale.
        /// </summary>
        private void btnCardStep1_Click(object sender, RoutedEventArgs e)
        {
            Card cardInfo = new Card();


            if ((paidCreditCardTotalWithTip > 0) && SalonDB.Global.CreditCardIntegration == true)
            {
                Global.edcLicense = true;
                if (Global.edcLicense == false)
                {
                    MyMessageBox.Show("EDC License is not registered.",
                        MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                if (Global.CreditCardIntegrationOption == "S80"
                    || Global.CreditCardIntegrationOption == "S300")
                {
                    // The reference number is cleared before each attempt so a failed one does not
                    // keep an old value.
                    dlgPaymentSP30 dlg = new dlgPaymentSP30();
                    refNumForCreditCard = "";
                    dlg.TokenNo = "111";
                    dlg.TransType = "SALE";
                    // The charge uses paidCreditCard as last read from the card box, without the
                    // tip.
                    dlg.Total = String.Format("{0:#,##0.00}", paidCreditCard);

                    // Pickup
                    dlg.PickupAmt = 0;
                    dlg.PrepayOrPickup = 1;
                    //Additional Info for Data Analysis
                    dlg.CustomerName = selectedCustomer.Customer_last_name+", "+selectedCustomer.Customer_first_name;
               
                    dlg.CustomerID =  selectedCustomer.Customer_id;

                    dlg.AccountInfo = "" ;
                    dlg.AddressZipcode = "";
                    
                    // balance, discount, tax and total are the values left by the last balance
                    // calculation.
                    dlg.OriginalTotal = Convert.ToDecimal(balance);
                    dlg.Discount = Convert.ToDecimal(discount);
                    dlg.Tax = Convert.ToDecimal(tax);
                    dlg.ZeroPay = Convert.ToDecimal(zeropay);
                    dlg.FinalCardAmountDue = Convert.ToDecimal(total);
                    //Invoice Id
                    Order orderLookup = new Order();
                    // The invoice number sent is the last saved order id plus 1, the id the order
                    // about to be saved is expected to get.
                    dlg.InvoiceNos = (orderLookup.GetLastOrderID() + 1).ToString();

                    dlg.ShowDialog();
                    CCTransactionID = -1;
                    if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        if (dlg.BPartialApproved == true)
                        {
                            MyMessageBox.Show("Insufficient Balance : $" + dlg.PartialApprovedAmount + System.Environment.NewLine + System.Environment.NewLine + "Please Pay the Rest Amount." );
                            // Example: on a 100.00 total with 60.00 approved, depositAmount
                            // becomes 60.00, the label shows 40.00 left, and later balance
                            // calculations take the 60.00 off total.
                            depositAmount = Convert.ToDouble(dlg.ApprovedAmount);
                            lblMessage.Content = "Total: " + String.Format("{0:$#,##0.00}", total) + "     Paid: " + String.Format("{0:$#,##0.00}", depositAmount) + "     Balance: " + String.Format("{0:$#,##0.00}", total - depositAmount);
                            txtBoxBalance.Text = "";
                            txtBoxTendered.Text = "";
                            txtBoxChange.Text = "";
                            // The deposit is also stored on pos for other screens.
                            pos.prepaidDeposit = depositAmount;
                            txtBoxCardOriginal.Text = "";
                            txtBoxCard.Text = "";
                            txtBoxTendered.Text = "";
                            // The card button is released and its blinking stopped so another
                            // tender can cover the rest.
                            btnCreditCard.IsChecked = false;
                            pushedBtnCreditCard = false;
                            timerCardProcess.Stop();
                            return;
                        }
                        else
                        {
                            cCardTransaction = new CCTransaction();
                            cCardTransaction = dlg.CCardTransaction;

                            // Cancel is turned off once the card is charged, so the sale cannot be
                            // dropped from this window.
                            btnCancel.IsEnabled = false;

                            boCCStep1_Processed = true;

                            refNumForCreditCard = dlg.RefNum;
                            cardInfo.CardHolderName = selectedCustomer.Customer_name;
                            cardInfo.CardIssuer = dlg.CardType;
                            // The number is padded with zeros in front of the last four digits the
                            // terminal returned, with one zero fewer for AMEX.
                            if (dlg.CardType == "AMEX")
                                cardInfo.CardAccountNumber = "00000000000"+dlg.Last4;
                            else
                                cardInfo.CardAccountNumber = "000000000000" + dlg.Last4;
                            cardInfo.CardExpDate = "";
                            // The terminal's auth code and the deposit go on the order before OK
                            // saves it.
                            order.Card_auth_code = dlg.AuthCode;
                            order.Card_troutd = "";
                            order.Card_status = "Active";
                            order.PartialApprovedDeposit = depositAmount;
                            CCTransactionID = dlg.CCTransactionsID;
                            
                            btnCardStep1.IsEnabled = false;
                            btnCardStep2.IsEnabled = true;

                            // Raising the click runs btnOk_Click_1 right away, which saves the
                            // order and closes the window when it succeeds.
                            btnOk.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                            return;
                                 
                            
                        }
                        
                    }
                }

            }
            
        }

        
        /// <summary>
        /// No action; the receipt worker reads the checkbox directly when it prints.
        /// </summary>
        private void chkBox2Copies_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void chkBox2Copies_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void btnGiftCard_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void btnCreditCard_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Removes the card surcharge: it releases and presses the card button again with the rate
        /// set to "0", then restores the configured rate. Example: 103.00 with a 3.00 surcharge
        /// becomes 100.00 with $0.00.
        /// </summary>
        private void btnZeropay_Click(object sender, RoutedEventArgs e)
        {
            if (!pushedBtnCreditCard)
                return;

            btnCreditCard.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)); 
            string configuredRate = PosSystemConfig.ZeropayRate;
            _zeropayRate = "0";
            btnCreditCard.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)); 
            _zeropayRate = configuredRate;
        }

        /// <summary>
        /// Stops the blink timer so it no longer ticks after the window unloads.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            timerCardProcess.Stop();
        }

        /// <summary>
        /// Removes the cash discount the same way: releasing takes the stored discount out of
        /// dcAmount, and pressing again with the rate "0" adds nothing.
        /// </summary>
        private void btnZeropayCashDC_Click(object sender, RoutedEventArgs e)
        {
            if (!pushedBtnCash)
                return;

            btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            string configuredRate = PosSystemConfig.ZeropayCashDCRate;
            _zeropayCashDCRate = "0";
            btnCash.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            _zeropayCashDCRate = configuredRate;
        }

        /// <summary>
        /// Clears and focuses the cash box when cash is pressed, so keypad input starts fresh
        /// there; it does nothing otherwise.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {

            if (pushedBtnCash)
            {
                txtBoxCash.Text = "";
                txtBoxCash.Focus();
            }
        }
    }
}
