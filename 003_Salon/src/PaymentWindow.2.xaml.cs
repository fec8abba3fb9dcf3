/*
 * Runs checkout for an order: totals the lines with or without tax, splits payment over cash, card
 * and check (each with a tip), reward points and gift cards, and redraws balance, tendered and
 * change as amount boxes change. The paid* fields are refilled from the boxes by
 * getSumPaidTendered, which must run before they are read. OK refuses a shortfall, resolves a
 * reward card and may charge through PCCharge; then AddPaymentInfoToDB stores the order, debits
 * points and gift cards and accrues points, and AddNewGiftCardInfoToDB stores cards sold. Receipts
 * and the cash drawer run on background workers built in Window_Loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Printing;
using POSLink;
using SalonDB;
using Microsoft.PointOfService;
using System.Windows.Input;
using System.ComponentModel;
using System.Threading;
using System.IO.Ports;
using Telerik.Windows.Controls.Input;
using System.Collections.ObjectModel;
using System.Windows.Documents;


namespace Salon {
    /// <summary>
    /// PaymentWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PaymentWindow : Window {

        /// <summary>
        /// Mobile number captured when the cashier picks the Text option in the receipt dialog of
        /// btnOk_Click_1; ExcuteBgWorkReceiptText passes it on to ReceiptText.PrintReceipt.
        /// </summary>
        public String TextMobilePhoneNo { get ; set; }


        /// <summary>
        /// Set to true when the S80/S300 SALE dialog in btnCardStep1_Click returns OK; the tip step
        /// sets boCCStep2_Processed the same way after its ADJUST dialog returns OK.
        /// </summary>
        private bool boCCStep1_Processed = false;
        private bool boCCStep2_Processed = false;

        /// <summary>
        /// Shared point-of-sale context: cached customers, employees, services, gift cards, reward
        /// cards and their histories, the system configuration and the attached devices. It must be
        /// assigned before the window is shown, because the handlers dereference it without a null
        /// check, and the cached lists are updated here as records are written.
        /// </summary>
        public Pos pos;


        /// <summary>
        /// Order amounts recomputed by calcBalTaxTotalWithTax or calcBalTaxTotalWithOutTax: balance
        /// is the sum of line prices, discount is dcAmount plus every line discount, tax is zero in
        /// the no-tax variant, and total comes from Util.calTotal on balance minus discount and
        /// tax. They hold whatever the last recompute left, and getPaidBalance is what refreshes
        /// them.
        /// </summary>
        private double total;
        private double tax;
        private double balance;
        private double discount;
        /// <summary>
        /// Order-level discount chosen in PaymentDiscountWindow. It is folded into discount on
        /// every recompute and set back to 0 once the order has been inserted.
        /// </summary>
        private double dcAmount = 0;
        /// <summary>
        /// Read only when check_control_employee is "True": a value of 1 then keeps btnOk_Click_1
        /// from opening the Windows cash drawer.
        /// </summary>
        public int Emp_NoOpenDrawer { get; set; }


        /// <summary>
        /// selectedEmployee is overwritten in AddPaymentInfoToDB by the employee of each Service or
        /// Product line whose commission comes from EmployeeRate, so code after that loop sees the
        /// last such employee rather than the one assigned by the caller.
        /// </summary>
        public Employee selectedEmployee = null;
        public Employee controlEmployee = null;
        /// <summary>
        /// A walk-in customer is recognised by Customer_id 0 together with first name "Walk";
        /// SwipeRewardCard replaces such a customer with the holder of the swiped reward card so
        /// points land on a real account.
        /// </summary>
        public Customer selectedCustomer = null;
        /// <summary>
        /// Owner of the chosen reward card when it is not selectedCustomer's own card; in the
        /// StatusRewardCard_Different_Customer case points are capped, debited and credited on this
        /// customer instead.
        /// </summary>
        private Customer rewardCardHolder = null;


        /// <summary>
        /// Lines of the order being paid. Item_type "Service", "Product" or "Giftcard" chooses the
        /// tax rate, the commission rule and whether a line earns points.
        /// </summary>
        public ObservableCollection<OrderDetail> OrderDetailList = new ObservableCollection<OrderDetail>();
        /// <summary>
        /// Becomes true only when PaymentConfirmWindow returns true after the order has been
        /// stored.
        /// </summary>
        public bool resultPayment = false;

        /// <summary>
        /// One of StatusRewardCard_Same_Customer, StatusRewardCard_Different_Customer or
        /// StatusRewardCard_NotUSe_Card, set by btnPoint_Click and again by AddPaymentInfoToDB; it
        /// picks whose balance is capped, debited and credited. While it is still empty,
        /// txtBoxPoint_TextChanged applies no cap at all.
        /// </summary>
        private string statusRewardCard = string.Empty;
        /// <summary>
        /// Order record filled in by AddPaymentInfoToDB; the receipt workers read it after it has
        /// been stored.
        /// </summary>
        private Order order = new Order();

        /// <summary>
        /// Gift card source for a gift card payment: when selectedGiftCards is not null, the
        /// handlers and AddPaymentInfoToDB take the multi-card list, otherwise selectedGiftCard
        /// alone.
        /// </summary>
        private GiftCard selectedGiftCard = null;
        private RewardCard selectedRewardCard = null;
        private List<GiftCard> selectedGiftCards = null;
        /// <summary>
        /// Reference and transaction id returned by the S80/S300 SALE in btnCardStep1_Click and
        /// sent back with the ADJUST in btnCardStep2_Click; CCTransactionID is -1 until a SALE
        /// dialog returns OK.
        /// </summary>
        private string refNumForCreditCard = "";
        private int CCTransactionID = -1;

        /// <summary>
        /// Snapshot written only by calculatePaidAmount; the boxes on screen are filled straight
        /// from the get* methods instead.
        /// </summary>
        private double paidBalance = 0;
        private double paidTendered = 0;
        private double paidChange = 0;
        /// <summary>
        /// Created in Window_Loaded only when the matching device flag or option is on, so each
        /// stays null otherwise; btnOk_Click_1 starts them under the same flags.
        /// </summary>
        private BackgroundWorker _bgWorkerReceiptPrinter;
        private BackgroundWorker _bgWorkerCashDrawer;
        private BackgroundWorker _bgWorkerReceiptText;

        /// <summary>
        /// Created for each charge in btnOk_Click_1 when bPC_Use is set; its authCode, troutDCode
        /// and issuer are copied onto the order and card afterwards.
        /// </summary>
        PCCharge pccharge;
        string CreditCardAccountNumber;
        string GiftCardAccountNumber;

        /// <summary>
        /// Toggle state of the payment buttons: each click flips its flag, and the handler then
        /// fills or clears the matching amount box.
        /// </summary>
        bool pushedBtnCreditCard = false,
            pushedBtnPoint = false,
            pushedBtnGiftCard = false,
            pushedBtnCash = false,
            pushedBtnCheck = false;

        /// <summary>
        /// Amounts parsed from the boxes by getSumPaidTendered. The *TotalWithTip values add the
        /// card or check tip to the base amount; tips are not part of the tendered sum, so tip
        /// money never reduces the balance due.
        /// </summary>
        double paidCash = 0,
            paidCreditCard = 0,
            paidCreditCardTip = 0,
            paidCreditCardTotalWithTip = 0,

            paidCheck = 0,
            paidCheckTip = 0,
            paidCheckTotalWithTip = 0,

            paidPoint = 0,
            paidGiftCard = 0;

        /// <summary>
        /// Builds the XAML controls, then sizes the window to the full screen.
        /// </summary>
        public PaymentWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Shows the starting balance and change, creates the background workers for the available
        /// devices and puts the starting total on the pole display. The card step buttons start
        /// disabled; btnCreditCard_Click enables Step1 under the S80/S300 integration and a
        /// successful Step1 enables Step2.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                setPaidBalance();
                putPaidChange(getPaidChange());

                // Windows and OPOS flags share one worker and one handler; the Windows flag is
                // tested first here and again inside the handler and in btnOk_Click_1, so when
                // both are set only the Windows device is used.
                if (Global.AvailWinCashDrawer) {
                    _bgWorkerCashDrawer = new BackgroundWorker();
                    _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                } else if (Global.AvailOposCashDrawer) {
                    _bgWorkerCashDrawer = new BackgroundWorker();
                    _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                }

                if (Global.AvailWinReceiptPrinter) {
                    _bgWorkerReceiptPrinter = new BackgroundWorker();
                    _bgWorkerReceiptPrinter.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                } else if (Global.AvailOposReceiptPrinter) {
                    _bgWorkerReceiptPrinter = new BackgroundWorker();
                    _bgWorkerReceiptPrinter.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                }

                // The text receipt worker exists only when UseTextReceipt is "1"; btnOk_Click_1
                // starts it only after the receipt dialog returns the Text choice.
                if (Global.UseTextReceipt == "1") {
                    _bgWorkerReceiptText = new BackgroundWorker();
                    _bgWorkerReceiptText.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptText);
                    
                }

                


                // Same format as the tax checkbox handlers use, e.g. a balance of 1234.5 shows
                // "Total : $1,234.50".
                if (Global.UseLineDisplay == "On" && pos.lineDisplay != null) {
                    string paidTotal = string.Format("Total : ${0:#,##0.00}", getPaidBalance());
                    pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, HorizontalAlignment.Center, paidTotal, HorizontalAlignment.Center, string.Empty, 0);
                }




                btnCardStep1.IsEnabled = false;
                btnCardStep2.IsEnabled = false;
                btnCardStep2.Visibility = Visibility.Hidden;
                txtBoxCardTipNew.Visibility = Visibility.Hidden;








            }
            catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Leaves without storing anything, so resultPayment stays false. The pole display goes
        /// back to its idle rows and, on a multi-monitor setup, any text receipt form is closed and
        /// the second-screen form is reopened maximised on screen index 1 when it is not already
        /// open.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            if (Global.UseLineDisplay == "On" && pos.lineDisplay != null) {
                pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, HorizontalAlignment.Center, Global.LineDisplayRow0, HorizontalAlignment.Center, Global.LineDisplayRow1, 0);
            }

            System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
            if (Global.SecondDisplay && screens.Count() > 1) {

                if (Global.UseTextReceipt == "1")
                {
                    frmSDReceipt1 frmSR = (frmSDReceipt1)System.Windows.Forms.Application.OpenForms["frmSDReceipt1"];
                    if (frmSR != null)
                    {
                        frmSR.Close();
                    }
                }
                if ((frmSecondScreen)System.Windows.Forms.Application.OpenForms["frmSecondScreen"] == null) {
                    var frmss = new frmSecondScreen();
                    frmss.Show();
                    frmss.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                    frmss.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                
            }

            this.Close();
        }
        /// <summary>
        /// Called from btnOk_Click_1 before any charge; false stops the payment. A card chosen
        /// earlier with the point button skips the prompt and only replaces a walk-in customer with
        /// its holder. With no card yet and reward card checking enabled, the cashier is asked for
        /// a card when the order holds a Service or Product line; gift-card-only orders and
        /// disabled checking go straight through with true.
        /// </summary>
        private bool SwipeRewardCard() {
            try {
                if (selectedRewardCard != null) {
                    Customer rewardCardCustomer = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);
                    if (selectedCustomer.Customer_id == 0 && selectedCustomer.Customer_first_name == "Walk") {
                        selectedCustomer = rewardCardCustomer;
                    }
                } else {
                    if (pos.posSystemConfig.check_reward_card == Global.ENABLE) {
                        Boolean existDetail = false;
                        // existDetail ends true if any line is a Service or Product; lines of
                        // other types never trigger the prompt.
                        foreach (var detailInfo in OrderDetailList) {
                            if (detailInfo.Item_type == "Service" || detailInfo.Item_type == "Product") {
                                existDetail = true;
                            }
                        }

                        if (existDetail) {
                            PopupSwipeCardWindow popupWindow = new PopupSwipeCardWindow();
                            popupWindow.pos = pos;
                            popupWindow.askHavingCard = true;
                            popupWindow.title = "SWIPE " + pos.posSystemConfig.reward_card_name + " CARD";
                            popupWindow.message = "Swipe a card";
                            popupWindow.ShowDialog();
                            // "Cancel" stops the payment. "NoCard" falls back to the customer's
                            // own registered card when the customer is not a walk-in and has one;
                            // any other value is treated as a swiped card.
                            if (popupWindow.ReturnValue == "Cancel") {
                                return false;
                            } else {
                                if (popupWindow.ReturnValue == "NoCard")
                                {
                                    if (selectedCustomer.Customer_id != 0 && selectedCustomer.Customer_first_name != "Walk" && !string.IsNullOrEmpty(selectedCustomer.Customer_reward_card_id))
                                    {
                                        selectedRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == selectedCustomer.Customer_reward_card_id);
                                    }
                                }
                                else
                                {
                                    // The swiped account number is matched against RewardCard_id.
                                    // A card that is not cached, is "Not Available" or has no
                                    // customer holding it stops the payment; an unavailable card
                                    // is also cleared so a retry starts without it.
                                    selectedRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == popupWindow.newCard.CardAccountNumber);
                                    if (selectedRewardCard == null)
                                    {
                                        MyMessageBox.Show("The reward card does not exist.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                                        return false;
                                    }
                                    else if (selectedRewardCard.RewardCard_status == "Not Available")
                                    {
                                        MyMessageBox.Show("This card is not available.\n", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                                        selectedRewardCard = null;
                                        return false;
                                    }
                                    Customer rewardCardCustomer = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);
                                    if (rewardCardCustomer == null)
                                    {
                                        MyMessageBox.Show("Card holder does not exist.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                                        return false;
                                    }
                                    // Only a walk-in is replaced; a named customer keeps the
                                    // order, and AddPaymentInfoToDB then classifies the card as
                                    // Different_Customer so earned points go to the holder.
                                    if (selectedCustomer.Customer_id == 0 && selectedCustomer.Customer_first_name == "Walk")
                                    {
                                        selectedCustomer = rewardCardCustomer;
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : SwipeRewardCard", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Prints receipts from the worker thread. The Windows path runs the whole job through a
        /// synchronous Dispatcher.Invoke, so the worker waits while the printer and chkBox2Copies
        /// are used on the UI thread; the OPOS path prints on the worker. Global.PrintReceipts
        /// customer copies come first, then a store copy for a PCCharge card sale that has both a
        /// troutd and an auth code, then a store copy when the two-copies box is checked: with
        /// PrintReceipts 1, an approved card and the box checked, three receipts print.
        /// </summary>
        private void ExcuteBgWorkReceiptPrint(object sender, DoWorkEventArgs e) {
            try {
                if (Global.AvailWinReceiptPrinter) {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new ThreadStart(() => {
                            ReceiptPrinter receiptPrinter = new ReceiptPrinter(Global.ReceiptPrinterName);
                            receiptPrinter.pos = pos;

                            for (int i = 0; i < Global.PrintReceipts; i++) {
                                receiptPrinter.PrintReceipt(order.OrderDetail, order, ReceiptPrinter.Action.SALE_CUSTOMER);
                            }

                            if (Global.bPC_Use && (order.Payment_method_creditcard + order.Order_tip) > 0 && !String.IsNullOrEmpty(order.Card_troutd) && !String.IsNullOrEmpty(order.Card_auth_code)) {
                                receiptPrinter.PrintReceipt(order.OrderDetail, order, ReceiptPrinter.Action.SALE_STORE);
                            }

                            if (chkBox2Copies.IsChecked == true) {
                                receiptPrinter.PrintReceipt(order.OrderDetail, order, ReceiptPrinter.Action.SALE_STORE);
                            }
                        })
                    );
                } else if (Global.AvailOposReceiptPrinter) {

                    if (pos.receiptPrint != null) {
                        for (int i = 0; i < Global.PrintReceipts; i++) {
                            pos.receiptPrint.printReceipt(order.OrderDetail, order, OposReceiptPrint.ACTION.SALE_CUSTOMER);
                        }
                    }

                    if (Global.bPC_Use && (order.Payment_method_creditcard + order.Order_tip) > 0 && !String.IsNullOrEmpty(order.Card_troutd) && !String.IsNullOrEmpty(order.Card_auth_code)) {
                        pos.receiptPrint.printReceipt(order.OrderDetail, order, OposReceiptPrint.ACTION.SALE_STORE);
                    }

                    // The checkbox belongs to the UI thread, so its value is read through its
                    // Dispatcher.
                    if ((bool?)chkBox2Copies.Dispatcher.Invoke(new Func<bool?>(() => chkBox2Copies.IsChecked)) == true) {
                        pos.receiptPrint.printReceipt(order.OrderDetail, order, OposReceiptPrint.ACTION.SALE_STORE);
                    }
                }
            }
            catch (Exception ex) {
                // Errors from either path are shown through the window's Dispatcher because this
                // runs on the worker thread.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Information)));
            }
        }


        /// <summary>
        /// Sends the text receipt to TextMobilePhoneNo through ReceiptText, on the UI dispatcher.
        /// It does nothing unless the Windows receipt printer flag is set, which is also the only
        /// branch of btnOk_Click_1 that starts this worker.
        /// </summary>
        private void ExcuteBgWorkReceiptText(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (Global.AvailWinReceiptPrinter)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new ThreadStart(() =>
                        {
                            ReceiptText rt = new ReceiptText();
                            rt.pos= pos;
                            rt.PrintReceipt(order.OrderDetail, order, ReceiptText.Action.SALE_CUSTOMER, TextMobilePhoneNo);
                        })
                    );
                }
                
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Opens the cash drawer from the worker. The Windows drawer is driven through the receipt
        /// printer's name with open device, open drawer and close device in that order; the OPOS
        /// drawer uses pos.cashDrawer, and when that is null the cashier is told to check the
        /// hardware.
        /// </summary>
        private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e) {
            try {
                if (Global.AvailWinCashDrawer) {
                    // With no printer name configured, the print dialog's queue name is stored in
                    // Global.ReceiptPrinterName, so later calls skip this lookup.
                    if (string.IsNullOrEmpty(Global.ReceiptPrinterName)) {
                        Global.ReceiptPrinterName = new ReceiptPrinter(Global.ReceiptPrinterName).ReceiptPrintDialog.PrintQueue.FullName;
                    }
                    UsbCashDrawer usbCashDrawer = new UsbCashDrawer(Global.ReceiptPrinterName);
                    usbCashDrawer.OpenDevice();
                    usbCashDrawer.OpenCashDrawer();
                    usbCashDrawer.CloseDevice();

                } else if (Global.AvailOposCashDrawer) {
                    if (pos.cashDrawer != null) {
                        pos.cashDrawer.openCashDrawer();
                    } else {
                        MyMessageBox.Show("It can't open cash drawer.\nPlease, check cash drawer & receipt printer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Stores gift cards sold or refilled in this order. btnOk_Click_1 calls it after
        /// AddPaymentInfoToDB, so order.DateTime_payment is already set and dates the history rows.
        /// Each "Giftcard" line is handled by its Giftcard_action and other actions do nothing;
        /// false stops btnOk_Click_1 before receipts and the drawer, with the order itself already
        /// stored.
        /// </summary>
        private bool AddNewGiftCardInfoToDB() {
            bool result = true;

            try {
                foreach (OrderDetail detailInfo in OrderDetailList) {
                    if (detailInfo.Item_type == "Giftcard") {
                        GiftCard gc = new GiftCard();
                        gc = detailInfo.GiftCard;
                        switch (gc.Giftcard_action) {
                            // A new card whose insert fails is skipped without a message or
                            // history; only a failed history insert ends the method with false.
                            // The history row records a use of 0 and the face value as the
                            // remaining amount.
                            case "New": {
                                    if (gc.addGiftCardToDB() == false)
                                        continue;

                                    pos.giftcardList.Add(gc);

                                    var tempGiftCardHistory = new GiftCardHistory();
                                    tempGiftCardHistory.GiftCard_id = gc.GiftCard_id;
                                    tempGiftCardHistory.GiftCard_action = "New";
                                    tempGiftCardHistory.GiftCard_use_date = order.DateTime_payment;
                                    tempGiftCardHistory.GiftCard_use_amount = 0;
                                    tempGiftCardHistory.GiftCard_remained_amount = gc.GiftCard_amount;

                                    if (selectedEmployee != null) {
                                        tempGiftCardHistory.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                                    }
                                    if (selectedCustomer != null) {
                                        tempGiftCardHistory.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                                    }

                                    if (tempGiftCardHistory.addGiftCardHistoryToDB() == false) {
                                        MyMessageBox.Show("It can't add new gift card. Because it is failed to add a gift card history in DB.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                        return false;
                                    }
                                    pos.giftcardhistoryList.Add(tempGiftCardHistory);
                                }
                                break;
                            // The refill adds to the cached card's current amount: 50 on file plus
                            // a refill of 25 gives 75, and the history row records use 25 and
                            // remaining 75. A failed card update or history insert returns false.
                            case "Refill": {
                                    GiftCard tempGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == gc.GiftCard_id);

                                    var prevAmount = tempGiftCard.GiftCard_amount;
                                    var refillAmount = gc.Giftcard_refill_amount;
                                    var nextAmount = prevAmount + refillAmount;

                                    gc.GiftCard_amount = nextAmount;
                                    gc.GiftCard_last_use_date = order.DateTime_payment;

                                    try {
                                        gc.updateGiftCardToDB();
                                    }
                                    catch (Exception exception) {
                                        MyMessageBox.Show("Refill Gift Card \r\n\r\n" + exception.Message, "Error : addNewGiftCardInfoToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return false;
                                    }

                                    // 기프트카드 히스토리 추가 Update

                                    var tempGiftCardHistory = new GiftCardHistory();
                                    tempGiftCardHistory.GiftCard_id = gc.GiftCard_id;
                                    tempGiftCardHistory.GiftCard_action = "Refill";
                                    tempGiftCardHistory.GiftCard_use_amount = refillAmount;
                                    tempGiftCardHistory.GiftCard_remained_amount = nextAmount;
                                    if (selectedCustomer != null) {
                                        tempGiftCardHistory.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                                    }
                                    tempGiftCardHistory.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                                    tempGiftCardHistory.GiftCard_use_date = order.DateTime_payment;
                                    if (tempGiftCardHistory.addGiftCardHistoryToDB() == false) {
                                        MyMessageBox.Show("Can not add Gift Card History Information", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return false;
                                    }
                                    pos.giftcardhistoryList.Add(tempGiftCardHistory);
                                }
                                break;
                        }
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, "Error : addNewGiftCardInfoToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Builds and stores the order and applies every tender, in this order: totals and people,
        /// one Payment row per method, reward point debit, gift card debit, per-line tax and
        /// commission, discount, the order insert, point accrual and a final order update. It
        /// returns true only when all of these finish; each early return gives false, and writes
        /// already made, such as point or gift card debits, stay in place.
        /// </summary>
        private bool AddPaymentInfoToDB(Card creditCard) {
            bool result = false;
            try {
                DateTime dtNow = DateTime.Now;
                // Subtotal and Order_total add the discount back to total, so both are stored
                // before discount, and subtotal also removes tax. total and tax come from the last
                // recompute, which the getPaidChange check in btnOk_Click_1 just ran, so with
                // chkBoxTax checked tax is 0 and the order is stored without tax.
                order.Order_subtotal = total + discount - tax;
                order.Order_tax = tax;
                order.Order_total = total + discount;
                order.DateTime_payment = dtNow;
                foreach (OrderDetail detailInfo in OrderDetailList) {
                    detailInfo.DateTime_payment = order.DateTime_payment;
                }
                // getSumPaidTendered also refreshes every paid* field from the boxes, so the
                // payment rows below use the amounts on screen when OK was pressed.
                order.Tendered = getSumPaidTendered();
                order.Payment_total_amount = getPaidBalance();
                order.Change = getPaidChange();
                order.Card_status = "SALE";
                if (selectedEmployee != null) {
                    order.Employee_id = selectedEmployee.Employee_id;
                    order.Employee_name = selectedEmployee.Employee_name;
                }
                if (controlEmployee != null) {
                    order.Control_employee_id = controlEmployee.Employee_id;

                    Employee conEmp = pos.employeeList.Find(x => x.Employee_id == controlEmployee.Employee_id);
                    order.Control_employee_name = conEmp.Employee_name;
                }

                // The customer is swapped for the instance in pos.customerList with the same id,
                // so point and visit changes below land on the cached object that other screens
                // read.
                selectedCustomer = pos.customerList.Find(x => x.Customer_id == selectedCustomer.Customer_id);
                if (selectedCustomer != null) {
                    order.Customer_id = selectedCustomer.Customer_id;
                    order.Customer_name = selectedCustomer.Customer_name;

                    foreach (OrderDetail detailInfo in OrderDetailList) {
                        detailInfo.Customer_id = order.Customer_id;
                        detailInfo.Customer_name = order.Customer_name;
                    }
                }

                try {
                    // Card row amounts include the tip. A tip is added to Order_tip and copied to
                    // Card_tip of the first line served by selectedEmployee; the check block does
                    // the same with the running Order_tip, so from a starting Order_tip of 0 a
                    // card tip of 5 and a check tip of 3 leave Order_tip 8 and that line's
                    // Card_tip 8.
                    if (paidCreditCardTotalWithTip != 0) {
                        var tempPayment = new Payment();
                        tempPayment.Payment_method = Convert.ToInt32(Pos.PaymentMethod.CreditCard);
                        tempPayment.Payment_amount = paidCreditCardTotalWithTip;
                        tempPayment.Payment_tip = paidCreditCardTip;
                        order.PaymentMethods.Add(tempPayment);
                        if(paidCreditCardTip>0)
                        {
                            order.Order_tip = order.Order_tip + paidCreditCardTip;
                            foreach (OrderDetail detailInfo in OrderDetailList)
                            {

                                if (selectedEmployee.Employee_id == detailInfo.Employee_id)
                                {
                                    detailInfo.Card_tip = order.Order_tip;
                                    break;
                                }
                            }
                        }
                        order.Payment_method_creditcard = paidCreditCard;

                        // With bPC_Use, the swiped card's issuer, truncated number, expiry and
                        // holder plus the PCCharge auth and troutd codes are stored, and status
                        // becomes ACTIVE. Without it the status stays SALE and any auth code
                        // stored by btnCardStep1_Click is kept.
                        if (Global.bPC_Use)  // 신용카드 연결 사용
                        {
                            if (creditCard != null)  // 신용카드 스와이프 하였을 때
                            {
                                order.Card_type = creditCard.CardIssuer;
                                order.Card_last_code = creditCard.CardAccountNumberTruncation;
                                order.Card_exp_date = creditCard.CardExpDate;
                                order.Card_holder = creditCard.CardHolderName;
                            }
                            order.Card_auth_code = pccharge.authCode;
                            order.Card_troutd = pccharge.troutDCode;
                            order.Card_status = "ACTIVE";
                        } else {
                            order.Card_status = "SALE";
                        }
                    }
                }
                catch (Exception ex) {
                    MyMessageBox.Show(ex.Message, "Paid Credit Card", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                try {

                    if (paidCheckTotalWithTip != 0) {     
                        var tempPayment = new Payment();
                        tempPayment.Payment_method = Convert.ToInt32(Pos.PaymentMethod.Check);
                        tempPayment.Payment_amount = paidCheckTotalWithTip;
                        tempPayment.Payment_tip = paidCheckTip;
                        order.PaymentMethods.Add(tempPayment);
                        if(paidCheckTip>0)
                        {
                            order.Order_tip = order.Order_tip + paidCheckTip;
                            foreach (OrderDetail detailInfo in OrderDetailList)
                            {
                                if (selectedEmployee.Employee_id == detailInfo.Employee_id)
                                {
                                    detailInfo.Card_tip = order.Order_tip;
                                    break;
                                }
                            }
                        }
                        order.Payment_method_check = paidCheck;
                    }
                }
                catch (Exception ex) {
                    MyMessageBox.Show(ex.Message, "Paid Check", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // The cash row records the cash kept, not the cash handed over: with 42.50 due and
                // 50 in cash the change is 7.50 and the row is 42.50, while Payment_method_cash
                // keeps the 50 tendered.
                if (paidCash != 0) { 
                    var tempPayment = new Payment();
                    tempPayment.Payment_method = Convert.ToInt32(Pos.PaymentMethod.Cash);
                    tempPayment.Payment_amount = paidCash - getPaidChange();
                    tempPayment.Payment_tip = 0;
                    order.PaymentMethods.Add(tempPayment);
                    order.Payment_method_cash = paidCash;
                }






                // Filled by the point debit below and written again after the order insert with
                // the order id, so it lives outside the point branch.
                var rewardCardHistory = new RewardCardHistory();
                try {
                    // The card status is worked out the same way whether or not points are paid:
                    // an Available card that is the customer's own gives Same_Customer, another
                    // Available card gives Different_Customer, and an unavailable card, no card or
                    // disabled reward features give NotUSe_Card.
                    if (paidPoint != 0) {
                        var tempPayment = new Payment();
                        tempPayment.Payment_method = Convert.ToInt32(Pos.PaymentMethod.Point);
                        tempPayment.Payment_amount = paidPoint;
                        order.PaymentMethods.Add(tempPayment);
                        order.Payment_method_savedpoint = paidPoint;

                        double tempTtlRwdPoint = 0;
                        double tempCsReward = 0;
                        // Last visit date before any change, kept so a failed history insert can
                        // put it back.
                        DateTime dtmDummy = selectedCustomer.Customer_lastVisitDate;
                        if (selectedRewardCard != null) {
                            if (Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == Global.ENABLE) {
                                if (selectedRewardCard != null && selectedRewardCard.RewardCard_status == "Available") {
                                    if (selectedRewardCard.RewardCard_id == selectedCustomer.Customer_reward_card_id) {
                                        statusRewardCard = "StatusRewardCard_Same_Customer";
                                    } else {
                                        statusRewardCard = "StatusRewardCard_Different_Customer";
                                    }
                                } else {
                                    statusRewardCard = "StatusRewardCard_NotUSe_Card";
                                }
                            } else {
                                statusRewardCard = "StatusRewardCard_NotUSe_Card";
                            }
                        } else {
                            statusRewardCard = "StatusRewardCard_NotUSe_Card";
                        }
                        switch (statusRewardCard) {
                            case "StatusRewardCard_Different_Customer": {
                                    // Different_Customer debits the card holder: with 30 points on
                                    // the holder and 12 paid, the holder keeps 18 and the history
                                    // records -12 used and 18 remaining. selectedCustomer only
                                    // gets its last visit date stamped, and the card gets its last
                                    // use date.
                                    if (rewardCardHolder.Customer_saved_point < paidPoint) {
                                        MyMessageBox.Show("Not enough " + pos.posSystemConfig.reward_card_name + " Point.\nYour balance is " + string.Format("{0:##0.00}", selectedCustomer.Customer_saved_point) + ".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                                        return result;
                                    }
                                    tempTtlRwdPoint = rewardCardHolder.Customer_saved_point;
                                    tempCsReward = tempTtlRwdPoint - paidPoint;
                                    rewardCardHolder.Customer_saved_point = tempCsReward;
                                    if (rewardCardHolder.updateCustomerToDB() == false) {
                                        MyMessageBox.Show("Saved Point Information cannot be updated.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return result;
                                    }
                                    if (selectedCustomer != null) {
                                        rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                                    }
                                    selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                                    selectedCustomer.updateCustomerToDB();

                                    rewardCardHistory.RewardCard_id = selectedRewardCard.RewardCard_id;
                                    rewardCardHistory.RewardCard_used_point = paidPoint * -1;
                                    rewardCardHistory.RewardCard_remained_point = tempCsReward;
                                    rewardCardHistory.Process_type = "Use";
                                    rewardCardHistory.RewardCard_use_date = order.DateTime_payment;
                                    selectedRewardCard.RewardCard_last_use_date = order.DateTime_payment;
                                    selectedRewardCard.updateRewardCardToDB();
                                    break;
                                }
                            case "StatusRewardCard_Same_Customer":
                            case "StatusRewardCard_NotUSe_Card": {
                                    // Same_Customer and NotUSe_Card debit selectedCustomer. A
                                    // walk-in's balance changes only in memory because the update
                                    // is skipped for Customer_id 0, and the history takes the
                                    // customer's registered card id rather than the selected
                                    // card's.
                                    if (selectedCustomer.Customer_saved_point < paidPoint)
                                    {
                                        MyMessageBox.Show("Not enough " + pos.posSystemConfig.reward_card_name + " Point.\nYour balance is " + string.Format("{0:##0.00}", selectedCustomer.Customer_saved_point) + ".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                                        return result;
                                    }
                                    tempTtlRwdPoint = selectedCustomer.Customer_saved_point;
                                    tempCsReward = tempTtlRwdPoint - paidPoint;
                                    selectedCustomer.Customer_saved_point = tempCsReward;

                                    rewardCardHistory.RewardCard_id = selectedCustomer.Customer_reward_card_id;

                                    rewardCardHistory.RewardCard_used_point = paidPoint * -1;
                                    rewardCardHistory.RewardCard_remained_point = tempCsReward;
                                    rewardCardHistory.Process_type = "Use";
                                    if (selectedCustomer != null) {
                                        rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                                        rewardCardHistory.Customer_Name = selectedCustomer.Customer_name;
                                    }
                                    rewardCardHistory.RewardCard_use_date = order.DateTime_payment;
                                    selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                                    if (selectedCustomer.Customer_id != 0 && selectedCustomer.updateCustomerToDB() == false) {
                                        MyMessageBox.Show("Saved Point Information cannot be updated.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return result;
                                    }

                                    if (selectedRewardCard != null)
                                    {
                                        selectedRewardCard.RewardCard_last_use_date = order.DateTime_payment;
                                        selectedRewardCard.updateRewardCardToDB();
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                        // When the history insert fails, the balance is put back to the value read
                        // before the debit, and the last visit date to the one read before it.
                        // Any other field written above is not restored.
                        if ((Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == Global.ENABLE) && selectedRewardCard != null) {
                            if (rewardCardHistory.addRewardCardHistoryToDB() == false) {
                                switch (statusRewardCard)
                                {
                                    case "StatusRewardCard_Different_Customer":
                                        rewardCardHolder.Customer_saved_point = tempTtlRwdPoint;
                                        rewardCardHolder.updateCustomerToDB();
                                        selectedCustomer.Customer_lastVisitDate = dtmDummy;
                                        selectedCustomer.updateCustomerToDB();
                                        break;
                                    case "StatusRewardCard_Same_Customer":
                                    case "StatusRewardCard_NotUSe_Card":
                                        selectedCustomer.Customer_saved_point = tempTtlRwdPoint;
                                        selectedCustomer.Customer_lastVisitDate = dtmDummy;
                                        selectedCustomer.updateCustomerToDB();
                                        break;
                                }
                               
                                MyMessageBox.Show("Can not add " + pos.posSystemConfig.reward_card_name + " Point History Information", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
                            } else {
                                pos.rewardcardhistoryList.Add(rewardCardHistory);
                            }
                        }
                    } else {
                        // With no points paid the status is still worked out, because the accrual
                        // after the order insert picks whose balance to credit from it.
                        if (selectedRewardCard != null) {
                            if (Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == Global.ENABLE) {
                                if (selectedRewardCard != null && selectedRewardCard.RewardCard_status == "Available") {
                                    if (selectedRewardCard.RewardCard_id == selectedCustomer.Customer_reward_card_id) {
                                        statusRewardCard = "StatusRewardCard_Same_Customer";
                                    } else {
                                        statusRewardCard = "StatusRewardCard_Different_Customer";
                                    }
                                } else {
                                    statusRewardCard = "StatusRewardCard_NotUSe_Card";
                                }
                            } else {
                                statusRewardCard = "StatusRewardCard_NotUSe_Card";
                            }
                        } else {
                            statusRewardCard = "StatusRewardCard_NotUSe_Card";
                        }
                    }
                }
                catch (Exception ex) {
                    MyMessageBox.Show(ex.Message, "Paid Reward Point", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // Single-card gift payment: an amount above the card's balance is refused;
                // otherwise the balance is lowered, the card marked used and written before its
                // history. When the history insert fails, amount and last use date are written
                // back and the method stops. With a card at 40 and 25 paid, the card keeps 15 and
                // the order records before 40 and after 15.
                if (paidGiftCard != 0) {
                    if (selectedGiftCards == null) {        //Based on single selected gift card
                        var tempPayment = new Payment();
                        tempPayment.Payment_method = Convert.ToInt32(Pos.PaymentMethod.GiftCard);
                        tempPayment.Payment_amount = paidGiftCard;
                        order.PaymentMethods.Add(tempPayment);
                        order.Payment_method_giftcard = paidGiftCard;

                        if (selectedGiftCard.GiftCard_amount < paidGiftCard) {
                            MyMessageBox.Show("Not enough Gift Card amount.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                            return result;
                        }

                        var tmpGCBefore = selectedGiftCard.GiftCard_amount;
                        var tmpGCAfter = tmpGCBefore - paidGiftCard;
                        var tmpGCLastUseDate = selectedGiftCard.GiftCard_last_use_date;

                        selectedGiftCard.GiftCard_amount = tmpGCAfter;
                        selectedGiftCard.GiftCard_last_use_date = order.DateTime_payment;

                        selectedGiftCard.GiftCard_used = Global.GIFTCARD_USED_USED;
                        var tempGiftCardHistory = new GiftCardHistory();
                        tempGiftCardHistory.GiftCard_id = selectedGiftCard.GiftCard_id;
                        tempGiftCardHistory.GiftCard_action = "Use";
                        tempGiftCardHistory.GiftCard_use_amount = paidGiftCard;
                        tempGiftCardHistory.GiftCard_remained_amount = tmpGCAfter;
                        if (selectedCustomer != null) {
                            tempGiftCardHistory.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                        }
                        tempGiftCardHistory.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                        tempGiftCardHistory.GiftCard_use_date = order.DateTime_payment;

                        if (selectedGiftCard.updateGiftCardToDB() == false) {
                            MyMessageBox.Show("Gift Card Information cannot be updated.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                            return result;
                        }
                        if (tempGiftCardHistory.addGiftCardHistoryToDB() == false) {
                            selectedGiftCard.GiftCard_amount = tmpGCBefore;
                            selectedGiftCard.GiftCard_last_use_date = tmpGCLastUseDate;
                            selectedGiftCard.updateGiftCardToDB();
                            MyMessageBox.Show("Can not add Gift Card History Information", "", MessageBoxButton.OK, MessageBoxImage.Error);
                            return result;
                        }
                        pos.giftcardhistoryList.Add(tempGiftCardHistory);

                        order.Paid_giftcard_before = tmpGCBefore;
                        order.Paid_giftcard_after = tmpGCAfter;
                        order.Paid_giftcard_id = selectedGiftCard.GiftCard_id;
                    } else {                                //Based on multi selected gift card
                        // Multi-card payment: the checked cards together must cover the amount,
                        // and then they are drained in list order.
                        var tempPayment = new Payment();
                        tempPayment.Payment_method = Convert.ToInt32(Pos.PaymentMethod.GiftCard);
                        tempPayment.Payment_amount = paidGiftCard;
                        order.PaymentMethods.Add(tempPayment);
                        order.Payment_method_giftcard = paidGiftCard;

                        if (selectedGiftCards.Sum(x => x.GiftCard_amount) < paidGiftCard) {
                            MyMessageBox.Show("Not enough Gift Card amount.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                            return result;
                        }

                        var paidGcTemp = paidGiftCard; //지불 총액
                        double tmpGCBefore = 0;
                        double tmpGCAfter = 0;
                        string tmpSingleGCId = "";
                        string tmpMultiGCId = ""; //선택된 기프트카드가 여러개일 경우 

                        // Each card gives up to what is still owed: cards of 20 and 30 with 35
                        // paid go 20 to 0, leaving 15, then 30 to 15. Cards reached after the debt
                        // is 0 are still written, with a use of 0, a new last use date and the
                        // used mark. A failure stops at that card, and cards already processed
                        // keep their debit and history.
                        for (int i=0; i<selectedGiftCards.Count; i++)
                        {
                            GiftCard gc = selectedGiftCards[i];

                            tmpGCBefore = gc.GiftCard_amount;
                            if (tmpGCBefore >= paidGcTemp) //처리할때마다 총금액에서 차감한다
                            {
                                tmpGCAfter = tmpGCBefore - paidGcTemp;  //처리후 잔액
                                paidGcTemp = 0;
                            }
                            else
                            {
                                tmpGCAfter = 0;
                                paidGcTemp = paidGcTemp - tmpGCBefore;
                            }

                            tmpSingleGCId = gc.GiftCard_id;
                            if (tmpMultiGCId=="")
                            {
                                tmpMultiGCId = gc.GiftCard_id;
                            } else
                            {
                                tmpMultiGCId = tmpMultiGCId + ',' + gc.GiftCard_id;
                            }

                            var tmpGCLastUseDate = gc.GiftCard_last_use_date;

                            gc.GiftCard_amount = tmpGCAfter;
                            gc.GiftCard_last_use_date = order.DateTime_payment;

                            gc.GiftCard_used = Global.GIFTCARD_USED_USED;
                            var tempGiftCardHistory = new GiftCardHistory();
                            tempGiftCardHistory.GiftCard_id = gc.GiftCard_id;
                            tempGiftCardHistory.GiftCard_action = "Use";
                            tempGiftCardHistory.GiftCard_use_amount = tmpGCBefore - tmpGCAfter;  //사용된 금액
                            tempGiftCardHistory.GiftCard_remained_amount = tmpGCAfter;  //기프트카드 잔액
                            if (selectedCustomer != null)
                            {
                                tempGiftCardHistory.GiftCard_use_customer_id = selectedCustomer.Customer_id;
                            }
                            tempGiftCardHistory.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                            tempGiftCardHistory.GiftCard_use_date = order.DateTime_payment;

                            if (gc.updateGiftCardToDB() == false)  //사용할때 그 차감된금액을 기프트카드에 업데이트
                            {
                                MyMessageBox.Show("Gift Card Information cannot be updated.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                return result;
                            }
                            if (tempGiftCardHistory.addGiftCardHistoryToDB() == false) //사용될때마다 히스토리 저장
                            {
                                gc.GiftCard_amount = tmpGCBefore;           //원래의 잔액수로 업데이트
                                gc.GiftCard_last_use_date = tmpGCLastUseDate;  //원래의 마지막 사용일로 업데이트
                                gc.updateGiftCardToDB();

                                MyMessageBox.Show("Can not add Gift Card History Information", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                return result;
                            }

                            pos.giftcardhistoryList.Add(tempGiftCardHistory);
                        }

                        //마지막으로 처리된 잔액수와 그 기프트카드 아이디를 보여준다. 
                        order.Paid_giftcard_before = tmpGCBefore;                                    //선택된 기프트카드사용 전 원래의 잔액수
                        // The before, after and id fields describe only the last card in the list,
                        // which may be one that paid nothing; Paid_multi_giftcard_ids lists every
                        // card, comma separated, such as "A,B".
                        order.Paid_giftcard_after = tmpGCAfter;                                      //선택된 기프트카드사용 후의 잔액수
                        order.Paid_giftcard_id = tmpSingleGCId;                                      //선택된 기프트카드 아이디
                        order.Paid_multi_giftcard_ids = tmpMultiGCId;                                //선택된 기프트카드 아이디
                    }
                }

                // Per-type counts and price sums plus commission totals, filled by the loop below
                // and copied onto the order.
                int countserviceQty = 0, countEmpProductQty = 0, countGiftcardQty = 0;
                double serviceQty = 0, empProductQty = 0, giftcardQty = 0;
                double serviceCommission = 0, productCommission = 0;

                //To calculate all values related to order item
                foreach (OrderDetail orderDetailTemp in OrderDetailList) {
                    // Every line, products and gift cards included, must match a cached service by
                    // Item_id; a removed item stops the payment before the order insert. This also
                    // guarantees the service lookup in the accrual loop finds a match.
                    Service serviceTemp = pos.serviceList.Find(x => x.Service_Id == orderDetailTemp.Item_id);
                    if (serviceTemp == null) {
                        MyMessageBox.Show(string.Format("'{0}' was removed on item list.\nYou have to remove this on order list.", orderDetailTemp.Item_name), "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                    if (controlEmployee != null) {
                        orderDetailTemp.Control_employee_id = controlEmployee.Employee_id;

                        Employee conEmp = pos.employeeList.Find(x => x.Employee_id == controlEmployee.Employee_id);
                        orderDetailTemp.Control_employee_name = conEmp.Employee_name;
                        orderDetailTemp.Employee_FirstName = conEmp.Employee_first_name;
                        orderDetailTemp.Employee_LastName = conEmp.Employee_last_name;
                    }

                    // Line tax is taken on the full Item_price at the rate for the line's type,
                    // with gift cards at a 0 rate.
                    if (orderDetailTemp.Item_type == "Service") {
                        orderDetailTemp.Tax_rate = pos.posSystemConfig.ServiceTaxRate;
                    } else if (orderDetailTemp.Item_type == "Product") {
                        orderDetailTemp.Tax_rate = pos.posSystemConfig.ProductTaxRate;

                    } else if (orderDetailTemp.Item_type == "Giftcard") {
                        orderDetailTemp.Tax_rate = 0.0;
                    }

                    orderDetailTemp.Tax_amount = Util.calTax(orderDetailTemp.Item_price, orderDetailTemp.Tax_rate);


                    switch (orderDetailTemp.Item_type) {
                        case "Service":
                            {
                                countserviceQty++;
                                serviceQty = serviceQty + orderDetailTemp.Item_price;
                                // EmployeeRate takes the line employee's service rate on price
                                // minus discount and is skipped when any points pay the order;
                                // ServiceRate uses the service's own rate the same way;
                                // ServiceAmount adds a flat amount and leaves Commission_rate
                                // untouched. A 60 service with a 10 discount at rate 40 earns (50
                                // × 40) / 100 = 20.
                                if (serviceTemp.Service_commission_from == "EmployeeRate") {
                                    selectedEmployee = pos.employeeList.Find(x => x.Employee_id == orderDetailTemp.Employee_id);
                                    if (paidPoint == 0)
                                    {
                                        orderDetailTemp.Commission_rate = selectedEmployee.Employee_commission_rate_service;
                                        orderDetailTemp.Commission_amount = ((orderDetailTemp.Item_price - orderDetailTemp.Discount) * orderDetailTemp.Commission_rate) / 100;

                                        serviceCommission = serviceCommission + orderDetailTemp.Commission_amount;
                                    }
                                } else if (serviceTemp.Service_commission_from == "ServiceRate") {
                                    orderDetailTemp.Commission_rate = serviceTemp.Service_commission_rate_or_amount;
                                    orderDetailTemp.Commission_amount = ((orderDetailTemp.Item_price - orderDetailTemp.Discount) * orderDetailTemp.Commission_rate) / 100;

                                    serviceCommission = serviceCommission + orderDetailTemp.Commission_amount;
                                } else if (serviceTemp.Service_commission_from == "ServiceAmount") {
                                    orderDetailTemp.Commission_amount = serviceTemp.Service_commission_rate_or_amount;
                                    serviceCommission = serviceCommission + orderDetailTemp.Commission_amount;
                                }
                                break;
                            }
                        case "Product":
                            {
                                countEmpProductQty++;
                                empProductQty = empProductQty + orderDetailTemp.Item_price;
                                // Product commission follows the same three rules but on the
                                // undiscounted price and whether or not points are paid: a 25
                                // product at rate 10 earns 2.5.
                                if (serviceTemp.Service_commission_from == "EmployeeRate") {
                                    selectedEmployee = pos.employeeList.Find(x => x.Employee_id == orderDetailTemp.Employee_id);
                                    orderDetailTemp.Commission_rate = selectedEmployee.Employee_commission_rate_product;
                                    orderDetailTemp.Commission_amount = (orderDetailTemp.Item_price * orderDetailTemp.Commission_rate) / 100;
                                    productCommission = productCommission + orderDetailTemp.Commission_amount;
                                } else if (serviceTemp.Service_commission_from == "ServiceRate") {
                                    orderDetailTemp.Commission_rate = serviceTemp.Service_commission_rate_or_amount;
                                    orderDetailTemp.Commission_amount = (orderDetailTemp.Item_price * orderDetailTemp.Commission_rate) / 100;
                                    productCommission = productCommission + orderDetailTemp.Commission_amount;
                                } else if (serviceTemp.Service_commission_from == "ServiceAmount") {
                                    orderDetailTemp.Commission_amount = serviceTemp.Service_commission_rate_or_amount;
                                    productCommission = productCommission + orderDetailTemp.Commission_amount;
                                }
                                break;
                            }
                        // Gift card lines are only counted and summed; they earn no commission.
                        case "Giftcard":
                            {
                                countGiftcardQty++;
                                giftcardQty = giftcardQty + orderDetailTemp.Item_price;
                                break;
                            }

                        default:
                            break;
                    }
                }

                order.Commission_amount_service = serviceCommission;
                order.Commission_amount_product = productCommission;

                order.Order_service_qty = countserviceQty;
                order.Order_service_subtotal = serviceQty;

                order.Order_product_qty = countEmpProductQty;
                order.Order_product_subtotal = empProductQty;

                order.Order_giftcard_qty = countGiftcardQty;
                order.Order_giftcard_subtotal = giftcardQty;

                // When the order discount equals dcAmount, meaning the line discounts add nothing,
                // it is also put on the first line served by selectedEmployee, which by now may be
                // the employee of the last EmployeeRate line. This happens after commissions but
                // before accrual, so it lowers that line's points. With dcAmount 5 and a line
                // discount of 2 the discount is 7, so only the order records it.
                if (dcAmount > 0 && discount == dcAmount) {
                    order.Discount_amount = dcAmount;

                    foreach (OrderDetail detailInfo in OrderDetailList)
                    {
                        if (selectedEmployee.Employee_id == detailInfo.Employee_id)
                        {
                            detailInfo.Discount = order.Discount_amount;
                            break;
                        }
                    }
                } else if (discount > 0) {
                    order.Discount_amount = discount;
                }

                order.Tax_rate_service = pos.posSystemConfig.ServiceTaxRate;
                order.Tax_rate_product = pos.posSystemConfig.ProductTaxRate;

                // Copy of the points paid, used up line by line in the accrual loop so that spent
                // points earn nothing back.
                double paidPointTemp = paidPoint;
                order.OrderDetail = OrderDetailList;

                // Nothing after this runs when the insert fails; the method returns false with the
                // point and gift card debits above already written.
                if (order.addOrderToDB()) {
                    if (Global.UseCloudingReport == "1")
                    {
                        // A copy goes to the cloud report store only when UseCloudingReport is
                        // "1".
                        order.addOrderToCloudDB(0);
                    }
    

                    // The order discount has been applied, so later recomputes no longer include
                    // it.
                    dcAmount = 0;
                    double tempCSRewardPoint = 0;
                    double tempRDRewardPoint = 0;

                    // Lines are visited from the highest price down, so points paid are absorbed
                    // by the most expensive lines first. With undiscounted lines of 80 and 20, 30
                    // points paid and a SystemRate of 5, the 80 line earns on 50 and the 20 line
                    // on 20, giving 2.5 + 1.0 = 3.5 points.
                    ObservableCollection<OrderDetail> orderDetailIl = new ObservableCollection<OrderDetail>(OrderDetailList.OrderByDescending(p => p.Item_price));

                    foreach (OrderDetail orderDetailTemp in orderDetailIl) {

                        Service tmpSerivce = pos.serviceList.Find(x => x.Service_Id == orderDetailTemp.Item_id);

                        double itemPointRate = 0.00;

                        switch (orderDetailTemp.Item_type) {
                            case "Service":
                            case "Product":
                                {
                                    // SystemRate and ItemRate earn a percentage of what remains of
                                    // the line after discount and points; when the points exceed
                                    // the line, the line earns nothing and the rest of the points
                                    // carry to the next line.
                                    if (tmpSerivce.Service_point_from == "SystemRate") {
                                        if ((orderDetailTemp.Item_price) - orderDetailTemp.Discount >= paidPointTemp) {
                                            tempRDRewardPoint = orderDetailTemp.Item_price - orderDetailTemp.Discount - paidPointTemp;
                                            paidPointTemp = 0;
                                        } else {
                                            tempRDRewardPoint = 0;
                                            paidPointTemp = paidPointTemp - (orderDetailTemp.Item_price - orderDetailTemp.Discount);
                                        }

                                        itemPointRate = pos.posSystemConfig.SavedPointRate / 100;

                                        tempCSRewardPoint = tempCSRewardPoint + (tempRDRewardPoint * itemPointRate);
                                    } else if (tmpSerivce.Service_point_from == "ItemRate") {
                                        if ((orderDetailTemp.Item_price - orderDetailTemp.Discount) >= paidPointTemp) {
                                            tempRDRewardPoint = (orderDetailTemp.Item_price - orderDetailTemp.Discount) - paidPointTemp;
                                            paidPointTemp = 0;
                                        } else {
                                            tempRDRewardPoint = 0;
                                            paidPointTemp = paidPointTemp - (orderDetailTemp.Item_price - orderDetailTemp.Discount);

                                        }

                                        itemPointRate = tmpSerivce.Service_point_rate_or_amount / 100;


                                        tempCSRewardPoint = tempCSRewardPoint + (tempRDRewardPoint * itemPointRate);


                                    } else if (tmpSerivce.Service_point_from == "ItemAmount") {
                                        // ItemAmount adds its flat amount for the line even when
                                        // points covered it fully, though the line still uses up
                                        // points so later lines earn less.
                                        if ((orderDetailTemp.Item_price - orderDetailTemp.Discount) >= paidPointTemp) {
                                            tempRDRewardPoint = (orderDetailTemp.Item_price - orderDetailTemp.Discount) - paidPointTemp;
                                            paidPointTemp = 0;
                                        } else {
                                            tempRDRewardPoint = 0;
                                            paidPointTemp = paidPointTemp - (orderDetailTemp.Item_price - orderDetailTemp.Discount);

                                        }

                                        itemPointRate = tmpSerivce.Service_point_rate_or_amount;

                                        tempCSRewardPoint = tempCSRewardPoint + itemPointRate;
                                    }
                                    break;

                                }
                            default:
                                break;

                        }

                    }

                    double resultTemp = 0;
                    tempCSRewardPoint = tempCSRewardPoint - dcAmount;

                    try {
                        // Points are credited after the order exists. With a selected card and
                        // reward features on, the holder is found again by card id;
                        // Different_Customer credits that holder, the other statuses credit
                        // selectedCustomer and stamp its visit date, and the card keeps the new
                        // balance as RewardCard_amount. For example, 18 points left after a debit
                        // plus 3.5 earned gives 21.5.
                        if (selectedRewardCard != null && (Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == Global.ENABLE)) {
                            rewardCardHolder = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);
                            rewardCardHistory.RewardCard_id = selectedRewardCard.RewardCard_id;
                            switch (statusRewardCard) {
                                case "StatusRewardCard_Different_Customer": {
                                    resultTemp = rewardCardHolder.Customer_saved_point + tempCSRewardPoint;
                                    rewardCardHolder.Customer_saved_point = resultTemp;
                                    if (rewardCardHolder.updateCustomerToDB() == false) {
                                        MyMessageBox.Show("Saved Point Information cannot be updated.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return result;
                                    }
                                    rewardCardHistory.Customer_id = rewardCardHolder.Customer_id;
                                    rewardCardHistory.Customer_Name = rewardCardHolder.Customer_name;
                                    break;
                                }
                                case "StatusRewardCard_Same_Customer":
                                case "StatusRewardCard_NotUSe_Card":
                                  {
                                    resultTemp = selectedCustomer.Customer_saved_point + tempCSRewardPoint;
                                    selectedCustomer.Customer_saved_point = resultTemp;
                                    selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                                    if (selectedCustomer.updateCustomerToDB() == false)
                                    {
                                        MyMessageBox.Show("Saved Point Information cannot be updated.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                        return result;
                                    }
                                    rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                                    rewardCardHistory.Customer_Name = selectedCustomer.Customer_name;
                                    break;
                                }
                            }
                            selectedRewardCard.RewardCard_last_use_date = order.DateTime_payment;
                            selectedRewardCard.RewardCard_amount = resultTemp;
                            selectedRewardCard.updateRewardCardToDB();
                        } else {
                            // Without a card, a named customer is credited and stamped, while a
                            // walk-in's saved points are set to 0 and the update still runs.
                            resultTemp = selectedCustomer.Customer_saved_point + tempCSRewardPoint;
                            if (selectedCustomer.Customer_id != 0) {
                                selectedCustomer.Customer_saved_point = resultTemp;
                                selectedCustomer.Customer_lastVisitDate = order.DateTime_payment;
                            } else {
                                selectedCustomer.Customer_saved_point = 0;
                            }
                            if (selectedCustomer.updateCustomerToDB() == false) {
                                MyMessageBox.Show("Saved Point Information cannot be updated.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                                return result;
                            }
                            rewardCardHistory.Customer_id = selectedCustomer.Customer_id;
                            rewardCardHistory.Customer_Name = selectedCustomer.Customer_name;
                        }
                    }
                    catch (Exception ex) {
                        MyMessageBox.Show(ex.Message, "Accumulate Reward Point", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }

                    // The debit history is tied to the new order id and payment date and written
                    // back; a separate Accumulate record below carries the earned points.
                    rewardCardHistory.Order_id = order.Order_id;
                    rewardCardHistory.RewardCard_use_date = order.DateTime_payment;

                    rewardCardHistory.updateRewardCardHistoryToDB();
                    // The Accumulate record copies card, customer, date and order from the debit
                    // record and stores the earned points as a positive amount.
                    var rewardCardHistoryTemp = new RewardCardHistory();
                    rewardCardHistoryTemp.RewardCard_id = rewardCardHistory.RewardCard_id;
                    rewardCardHistoryTemp.Customer_id = rewardCardHistory.Customer_id;
                    rewardCardHistoryTemp.Customer_Name = rewardCardHistory.Customer_Name;
                    rewardCardHistoryTemp.RewardCard_use_date = rewardCardHistory.RewardCard_use_date;
                    rewardCardHistoryTemp.Order_id = rewardCardHistory.Order_id;
                    rewardCardHistoryTemp.Process_type = "Accumulate";
                    rewardCardHistoryTemp.RewardCard_used_point = tempCSRewardPoint;
                    // A known customer, or a walk-in with a card, gets the new balance on the
                    // history and on the order; a walk-in without a card gets zeros.
                    if (order.Customer_id != 0) {
                        rewardCardHistoryTemp.RewardCard_remained_point = resultTemp;
                        order.Current_saved_point = resultTemp;
                        order.Saving_point = tempCSRewardPoint;
                    } else if (selectedRewardCard == null) {
                        rewardCardHistoryTemp.RewardCard_remained_point = 0;
                        rewardCardHistoryTemp.RewardCard_used_point = 0;
                        order.Current_saved_point = 0;
                        order.Saving_point = 0;

                    } else {
                        rewardCardHistoryTemp.RewardCard_remained_point = resultTemp;
                        order.Current_saved_point = resultTemp;
                        order.Saving_point = tempCSRewardPoint;
                    }




                    // Inserted only with a selected card and reward features on; the order carries
                    // Current_saved_point and Saving_point either way.
                    if (selectedRewardCard != null)
                    {
                        if (Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == Global.ENABLE)
                        {
                            if (rewardCardHistoryTemp.addRewardCardHistoryToDB() != false)
                            {
                                pos.rewardcardhistoryList.Add(rewardCardHistoryTemp);
                            }
                        }
                    }

                    // Second write so the point fields set after the insert reach the stored
                    // order.
                    order.updateOrderToDB();
                    result = true;
                }

            }
            catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AddPaymentInfoToDB", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return result;
        }
        /// <summary>
        /// Checked means no tax: getPaidBalance takes the no-tax recompute while the box is
        /// checked. Balance, change and the pole display total are redrawn, and the Unchecked
        /// handler below does the same.
        /// </summary>
        private void chkBoxTax_Checked(object sender, RoutedEventArgs e) {
            setPaidBalance();
            putPaidChange(getPaidChange());

            if (Global.UseLineDisplay == "On" && pos.lineDisplay != null) {
                string paidTotal = string.Format("Total : ${0:#,##0.00}", getPaidBalance());
                pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, HorizontalAlignment.Center, paidTotal, HorizontalAlignment.Center, string.Empty, 0);
            }
        }
        private void chkBoxTax_Unchecked(object sender, RoutedEventArgs e) {
            setPaidBalance();
            putPaidChange(getPaidChange());

            if (Global.UseLineDisplay == "On" && pos.lineDisplay != null) {
                string paidTotal = string.Format("Total : ${0:#,##0.00}", getPaidBalance());
                pos.lineDisplay.WriteOnLineDisplay(OposLineDisplay.eDisplayMode.Normal, HorizontalAlignment.Center, paidTotal, HorizontalAlignment.Center, string.Empty, 0);
            }

        }

        /// <summary>
        /// Toggles card payment. Turning it on fills the card box with what is still owed, e.g. 30
        /// when 50 is due and 20 is in cash, narrows the box and shows the tip input; turning it
        /// off clears amount and tip.
        /// </summary>
        private void btnCreditCard_Click(object sender, RoutedEventArgs e) {

            pushedBtnCreditCard = pushedBtnCreditCard ? false : true;

            if (pushedBtnCreditCard) {
                txtBoxCard.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                txtBoxCard.Margin = new Thickness(0, 2, 170, 0);
                lblTip.Visibility = Visibility.Visible;
                txtBoxCardTip.Visibility = Visibility.Visible;
            } else {
                txtBoxCard.Text = string.Empty;
                txtBoxCardTip.Text = string.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                txtBoxCard.Margin = new Thickness(0, 2, 0, 0);
                lblTip.Visibility = Visibility.Hidden;
                txtBoxCardTip.Visibility = Visibility.Hidden;
            }

            // Under the S80 or S300 integration this runs on every click, on or off: Step1 is
            // enabled, the tip input is hidden and OK stays disabled until Step1 succeeds or the
            // cash button re-enables it with no card amount.
            if (Global.CreditCardIntegration == true)
            {
                if (Global.CreditCardIntegrationOption == "S80"  || Global.CreditCardIntegrationOption == "S300") 
                {
                    btnCardStep1.IsEnabled = true; 
                    
                    lblTip.Visibility = Visibility.Hidden;
                    txtBoxCardTip.Visibility = Visibility.Hidden;

                    btnOk.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Toggles gift card payment and opens GiftCardPayWindow with the balance text. Closing it
        /// with nothing picked returns with the toggle left on, so the next click turns it off and
        /// clears the box.
        /// </summary>
        private void btnGiftCard_Click(object sender, RoutedEventArgs e) {

            pushedBtnGiftCard = pushedBtnGiftCard ? false : true;

            if (pushedBtnGiftCard) {
                GiftCardPayWindow giftCardWindow = new GiftCardPayWindow();
                giftCardWindow.TotalAmount = txtBoxBalance.Text;
                giftCardWindow.pos = pos;
                giftCardWindow.ShowDialog();

                //체크된 giftcard를 selectedGiftCard 또는 selectedGiftCards에 리턴됨
                if (giftCardWindow.selectedGiftCard == null && giftCardWindow.selectedGiftcards == null) {
                    return;
                }

                double tmpCheckedGCAmountTotal = 0;
                if (giftCardWindow.selectedGiftcards != null)
                {
                    tmpCheckedGCAmountTotal = giftCardWindow.selectedGiftcards.Sum(x => x.GiftCard_amount);
                }


                // A positive checked total means several cards were picked. The box is prefilled
                // with what is still owed when the full balance is below the cards' total,
                // otherwise with that total; setting the text runs txtBoxGift_TextChanged, which
                // caps it again. Balance 60, 20 in cash and cards of 100 prefill 40.
                if (tmpCheckedGCAmountTotal > 0)             //체크된 총금액이 0보다 크면  무조건 다중이라봐야함
                {
                    txtBoxGiftCard.IsReadOnly = false;

                    selectedGiftCards = giftCardWindow.selectedGiftcards;               //리스트로 선언된 selectedGiftCards에 기프트카드들을 리턴

                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();

                    if (getPaidBalance() < tmpCheckedGCAmountTotal)                   //계산할 금액이 체크된 기프트카드들의 총합보다 적을때
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                    }
                    else
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", tmpCheckedGCAmountTotal);     //체크된 기프트카드 총합 표시    
                    }

                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());

                    return;

                } else
                {
                    txtBoxGiftCard.IsReadOnly = false;
                    selectedGiftCard = giftCardWindow.selectedGiftCard;

                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();

                    // Single card: same prefill rule against that card's amount, e.g. balance 60
                    // and a 45 card prefill 45, which txtBoxGift_TextChanged lowers to 40 when 20
                    // is already in cash.
                    if (getPaidBalance() < selectedGiftCard.GiftCard_amount)  //계산할 금액이 선택한 기프트카드 총합보다 적은 경우
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                    }
                    else
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", selectedGiftCard.GiftCard_amount);     //선택한 기프트카드 총합 표시    
                    }

                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());


                }


            } else {
                txtBoxGiftCard.Text = string.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());
            }
        }

        private void btnGiftCard_Click_OLD(object sender, RoutedEventArgs e) {

            pushedBtnGiftCard = pushedBtnGiftCard ? false : true;


            if (pushedBtnGiftCard) {
                GiftCardPayWindow giftCardWindow = new GiftCardPayWindow();
                giftCardWindow.TotalAmount = txtBoxBalance.Text;
                giftCardWindow.pos = pos;
                giftCardWindow.ShowDialog();

                if (giftCardWindow.selectedGiftCard == null) {
                    return;
                }

                txtBoxGiftCard.IsReadOnly = false;
                selectedGiftCard = giftCardWindow.selectedGiftCard;

                txtBoxGiftCard.Focus();
                txtBoxGiftCard.SelectAll();

                if (getPaidBalance() < selectedGiftCard.GiftCard_amount) {
                    txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                } else {
                    txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", selectedGiftCard.GiftCard_amount.ToString());
                }
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());
            } else {
                txtBoxGiftCard.Text = string.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());
            }
        }

        /// <summary>
        /// Toggles point payment. With reward card checking enabled, a card is picked in
        /// RewardCardPayWindow and classified as AddPaymentInfoToDB does; the box is prefilled with
        /// the holder's or customer's full balance when the order balance is at least that,
        /// otherwise with what is still owed. With checking off, only a named customer's own points
        /// can be used.
        /// </summary>
        private void btnPoint_Click(object sender, RoutedEventArgs e) {

            pushedBtnPoint = pushedBtnPoint ? false : true;

            try {
                if (pushedBtnPoint) {
                    if (pos.posSystemConfig.check_reward_card == Global.ENABLE) {
                        RewardCardPayWindow rewardcardWindow = new RewardCardPayWindow();
                        rewardcardWindow.pos = pos;
                        rewardcardWindow.ShowDialog();

                        if (rewardcardWindow.selectedRewardCard == null) {
                            return;
                        }

                        txtBoxPoint.IsReadOnly = false;
                        selectedRewardCard = rewardcardWindow.selectedRewardCard;

                        txtBoxPoint.Focus();
                        txtBoxPoint.SelectAll();
                        //To apply selected reward card infomation
                        if (Global.AvailOposSwipeCard || pos.posSystemConfig.check_reward_card == Global.ENABLE) {
                            // A card that is not Available leaves statusRewardCard as it was.
                            if (selectedRewardCard != null && selectedRewardCard.RewardCard_status == "Available") {
                                if (selectedRewardCard.RewardCard_id == selectedCustomer.Customer_reward_card_id) {
                                    statusRewardCard = "StatusRewardCard_Same_Customer";
                                } else {
                                    statusRewardCard = "StatusRewardCard_Different_Customer";
                                }
                            }
                        } else {
                            statusRewardCard = "StatusRewardCard_NotUSe_Card";
                        }
                        switch (statusRewardCard) {
                            case "StatusRewardCard_Different_Customer": {
                                    rewardCardHolder = pos.customerList.Find(x => x.Customer_reward_card_id == selectedRewardCard.RewardCard_id);
                                    if (rewardCardHolder == null)
                                    {
                                        MyMessageBox.Show("No card holders.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                                        return;
                                    }
                                    // A 40 balance and a holder with 25 points prefill 25; with 60
                                    // points the 40 still owed is prefilled.
                                    if (getPaidBalance() < rewardCardHolder.Customer_saved_point) {
                                        txtBoxPoint.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                                    } else {
                                        txtBoxPoint.Text = string.Format("{0:$#,##0.00}", rewardCardHolder.Customer_saved_point);
                                    }
                                    break;
                                }
                            case "StatusRewardCard_Same_Customer":
                            case "StatusRewardCard_NotUSe_Card": {
                                    if (getPaidBalance() < selectedCustomer.Customer_saved_point) {
                                        txtBoxPoint.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                                    } else {
                                        txtBoxPoint.Text = string.Format("{0:$#,##0.00}", selectedCustomer.Customer_saved_point);
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                        putSumPaidTendered(getSumPaidTendered());
                        putPaidChange(getPaidChange());
                    } else if (pushedBtnPoint) {
                        if (selectedCustomer != null && selectedCustomer.Customer_id != 0) {
                            if (getPaidBalance() < selectedCustomer.Customer_saved_point) {
                                txtBoxPoint.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                            } else {
                                txtBoxPoint.Text = string.Format("{0:$#,##0.00}", selectedCustomer.Customer_saved_point);
                            }
                            putSumPaidTendered(getSumPaidTendered());
                            putPaidChange(getPaidChange());
                        } else {
                            MyMessageBox.Show("None a selected customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    } else {
                        txtBoxPoint.Text = string.Empty;
                        putSumPaidTendered(getSumPaidTendered());
                        putPaidChange(getPaidChange());
                    }
                } else {
                    // Turning points off clears the box and forgets the card and holder, so a
                    // later point payment starts without a card.
                    txtBoxPoint.Text = string.Empty;
                    putSumPaidTendered(getSumPaidTendered());
                    putPaidChange(getPaidChange());

                    selectedRewardCard = null;
                    rewardCardHolder = null;
                }
                // Every path that does not return ends with the point box editable and focused for
                // the keypad.
                txtBoxPoint.IsReadOnly = false;
                txtBoxPoint.Focus();
                txtBoxPoint.SelectAll();
            } catch (Exception exception) {
                MyMessageBox.Show(exception.Message, "btnPoint_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same toggle as the card button, with the check tip input shown beside the check box.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e) {

            pushedBtnCheck = pushedBtnCheck ? false : true;

            if (pushedBtnCheck) {
                txtBoxCheck.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                txtBoxCheck.Margin = new Thickness(0, 2, 170, 0);
                lblTipCheck.Visibility = Visibility.Visible;
                txtBoxCheckTip.Visibility = Visibility.Visible;
            }
            else
            {
                txtBoxCheck.Text = string.Empty;
                txtBoxCheckTip.Text = string.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());

                txtBoxCheck.Margin = new Thickness(0, 2, 0, 0);
                lblTipCheck.Visibility = Visibility.Hidden;
                txtBoxCheckTip.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Toggles cash, prefilled with what is still owed. OK is re-enabled when no card amount is
        /// entered, which also releases the S80/S300 lock set by btnCreditCard_Click.
        /// </summary>
        private void btnCash_Click(object sender, RoutedEventArgs e) {

            pushedBtnCash = pushedBtnCash ? false : true;

            if (pushedBtnCash) {
                txtBoxCash.Text = string.Format("{0:$#,##0.00}", getRemainPaidAmount());
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());
            } else {
                txtBoxCash.Text = string.Empty;
                putSumPaidTendered(getSumPaidTendered());
                putPaidChange(getPaidChange());
            }
            if (paidCreditCard == 0)
            {
                btnOk.IsEnabled = true;
            }

        }
        /// <summary>
        /// Stores the current balance, tendered and change in the snapshot fields; each getter
        /// re-reads the boxes and recomputes.
        /// </summary>
        private void calculatePaidAmount() {
            paidBalance = getPaidBalance();
            paidTendered = getSumPaidTendered();
            paidChange = getPaidChange();
        }
        /// <summary>
        /// Redraws balance, tendered and change; the amount box handlers call this so the totals
        /// follow each keystroke.
        /// </summary>
        private void calculatePaidAmountPutTextBox() {
            putPaidBalance(getPaidBalance());
            putSumPaidTendered(getSumPaidTendered());
            putPaidChange(getPaidChange());
        }
        /// <summary>
        /// Recomputes the amounts with tax. discount starts at dcAmount and adds each line
        /// discount; each line is taxed on price minus its discount at the service or product rate,
        /// gift cards at 0, and a line of any other type reuses the previous line's rate. Lines of
        /// 50 and 30 with a 5 line discount and dcAmount 10 give balance 80, discount 15 and total
        /// from Util.calTotal(65, tax).
        /// </summary>
        private void calcBalTaxTotalWithTax() {
            balance = 0;
            total = 0;
            tax = 0;
            discount = 0;
            discount = dcAmount;
            //To calculate all values related to order item
            double taxRate = 0.0;
            foreach (OrderDetail detailInfo in OrderDetailList) {
                if (detailInfo.Item_type == "Service") {
                    taxRate = pos.posSystemConfig.ServiceTaxRate;
                } else if (detailInfo.Item_type == "Product") {
                    taxRate = pos.posSystemConfig.ProductTaxRate;
                } else if (detailInfo.Item_type == "Giftcard") {
                    taxRate = 0.0;
                }
                balance = balance + detailInfo.Item_price;
                tax = tax + Util.calTax(detailInfo.Item_price - detailInfo.Discount, taxRate);
                discount = discount + detailInfo.Discount;
            }

            balance = Util.roundBalance(balance);
            discount = Util.roundBalance(discount);
            total = Util.calTotal(balance - discount, tax);
        }
        /// <summary>
        /// Same totals with tax fixed at 0, used while chkBoxTax is checked.
        /// </summary>
        private void calcBalTaxTotalWithOutTax() {
            balance = 0;
            total = 0;
            tax = 0;
            discount = 0;
            discount = dcAmount;

            //To calculate all values related to order item
            foreach (OrderDetail detailInfo in OrderDetailList) {
                balance = balance + detailInfo.Item_price;
                discount = discount + detailInfo.Discount;
            }

            balance = Util.roundBalance(balance);
            discount = Util.roundBalance(discount);
            total = Util.calTotal(balance - discount, tax);
        }

        //To get a total amount
        private void setPaidBalance() {
            // The first recompute is always with tax, but getPaidBalance recomputes by the
            // checkbox, so the box shows the right mode.
            calcBalTaxTotalWithTax();
            putPaidBalance(getPaidBalance());
        }
        private void putPaidBalance(double amount) {
            txtBoxBalance.Text = string.Format("{0:$#,##0.00}", amount);
        }
        /// <summary>
        /// Refreshes balance, tax, discount and total as a side effect, then returns total rounded
        /// to 2 places with midpoints away from zero.
        /// </summary>
        private double getPaidBalance() {
            if (chkBoxTax.IsChecked == true) {
                calcBalTaxTotalWithOutTax();
            } else {
                calcBalTaxTotalWithTax();
            }
            return Util.MyRound(total, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Re-reads every amount box, so the paid* fields match the screen after each call. A box
        /// counts only when non-empty and accepted by Util.isAllowedChar, and is then parsed from
        /// Util.getNumeric's output; otherwise its amount is 0.
        /// </summary>
        private double getSumPaidTendered() {

            paidCash = 0;
            paidCreditCard = 0;
            paidCreditCardTip = 0;
            paidCheck = 0;
            paidPoint = 0;
            paidGiftCard = 0;

            if (txtBoxCash.Text != string.Empty && Util.isAllowedChar(txtBoxCash.Text)) {
                paidCash = double.Parse(Util.getNumeric(txtBoxCash.Text));
            }
            if (txtBoxCard.Text != string.Empty && Util.isAllowedChar(txtBoxCard.Text)) {
                paidCreditCard = double.Parse(Util.getNumeric(txtBoxCard.Text));
            }
            // The card tip and check tip are re-parsed only when their boxes hold text. The check
            // tip is never reset to 0 here, so an emptied check tip box keeps the last parsed tip.
            if (txtBoxCardTip.Text != string.Empty && Util.isAllowedChar(txtBoxCardTip.Text)) {
                paidCreditCardTip = double.Parse(Util.getNumeric(txtBoxCardTip.Text));
            }
            if (txtBoxCheck.Text != string.Empty && Util.isAllowedChar(txtBoxCheck.Text)) {
                paidCheck = double.Parse(Util.getNumeric(txtBoxCheck.Text));
            }
            if (txtBoxCheckTip.Text != string.Empty && Util.isAllowedChar(txtBoxCheckTip.Text)) {
                paidCheckTip = double.Parse(Util.getNumeric(txtBoxCheckTip.Text));
            }


            // Card 30 with a tip of 5 gives 35 to charge, while only 30 counts toward tendered.
            paidCreditCardTotalWithTip = paidCreditCard + paidCreditCardTip;
            paidCheckTotalWithTip = paidCheck + paidCheckTip;
            if (txtBoxPoint.Text != string.Empty && Util.isAllowedChar(txtBoxPoint.Text)) {
                paidPoint = double.Parse(Util.getNumeric(txtBoxPoint.Text));
            }
            if (txtBoxGiftCard.Text != string.Empty && Util.isAllowedChar(txtBoxGiftCard.Text)) {
                paidGiftCard = double.Parse(Util.getNumeric(txtBoxGiftCard.Text));
            }

            // Tendered excludes tips: 20 cash, 30 card and a 5 tip tender 50.00.
            double amountTendered = Util.MyRound(paidCash + paidCreditCard + paidCheck + paidPoint + paidGiftCard, 2, MidpointRounding.AwayFromZero);

            // Writes the parsed amounts to the console on every call.
            Console.WriteLine("Cash:{0}, Card:{1}, Check:{2}, Point:{3}, Gift:{4}, amountTendered:{5}", paidCash, paidCreditCard, paidCheck, paidPoint, paidGiftCard, amountTendered);

            return amountTendered;
        }
        private void putSumPaidTendered(double amount) {
            txtBoxTendered.Text = string.Format("{0:$#,##0.00}", amount);
        }
        /// <summary>
        /// Tendered minus balance: with 42.50 due, 50 tendered gives 7.50 change and 30 gives
        /// -12.50, a shortfall that btnOk_Click_1 refuses.
        /// </summary>
        private double getPaidChange() {
            double tempPaidTendered = getSumPaidTendered();
            double tempPaidbalance = getPaidBalance();

            return tempPaidTendered - tempPaidbalance;
        }
        private void putPaidChange(double amount) {
            txtBoxChange.Text = string.Format("{0:$#,##0.00}", amount);
        }
        /// <summary>
        /// What is still owed as a positive number, 0 when fully paid: a change of -12.50 gives
        /// 12.50 and 7.50 gives 0. The payment buttons prefill their boxes with it.
        /// </summary>
        private double getRemainPaidAmount() {
            double paidChange = getPaidChange();
            double returnValue = 0;
            if (paidChange < 0) {
                returnValue = Math.Abs(paidChange);
            }

            return returnValue;
        }
        private void txtBoxCard_TextChanged(object sender, TextChangedEventArgs e) {
            calculatePaidAmountPutTextBox();
        }
        /// <summary>
        /// Only the tip field is updated; tips do not affect tendered or change, so the totals are
        /// not redrawn.
        /// </summary>
        private void txtBoxCardTip_TextChanged(object sender, TextChangedEventArgs e) {
            if (txtBoxCardTip.Text != string.Empty && Util.isAllowedChar(txtBoxCardTip.Text)) {
                paidCreditCardTip = double.Parse(Util.getNumeric(txtBoxCardTip.Text));
            }
        }
        private void txtBoxCheck_TextChanged(object sender, TextChangedEventArgs e) {
            calculatePaidAmountPutTextBox();
        }
        private void txtBoxCheckTip_TextChanged(object sender, TextChangedEventArgs e) {
            if (txtBoxCheckTip.Text != string.Empty && Util.isAllowedChar(txtBoxCheckTip.Text)) {
                paidCheckTip = double.Parse(Util.getNumeric(txtBoxCheckTip.Text));
            }
        }

        /// <summary>
        /// Caps the point amount at the available balance. Rewriting the box raises this handler
        /// again with the capped value, which then passes and redraws the totals.
        /// </summary>
        private void txtBoxPoint_TextChanged(object sender, TextChangedEventArgs e) {
            //To apply correct point balance of selected customer
            if (selectedCustomer == null) {
                // Without a customer the totals are not redrawn.
                MyMessageBox.Show("Not select a Customer.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            } 
             switch (statusRewardCard) {
                case "StatusRewardCard_Different_Customer": {
                        // The Different_Customer limit and reset value are the card holder's
                        // balance, while the message uses selectedCustomer's balance.
                        if (!string.IsNullOrEmpty(txtBoxPoint.Text) && Convert.ToDouble(Util.getNumeric(txtBoxPoint.Text)) > rewardCardHolder.Customer_saved_point) {
                            MyMessageBox.Show("Point balance is not enough.\r\n\r\n" + "You have " + selectedCustomer.Customer_saved_point + " point(s).", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                            txtBoxPoint.Text = string.Format("{0:$#,##0.00}", rewardCardHolder.Customer_saved_point);
                            txtBoxPoint.Focus();
                            txtBoxPoint.SelectAll();
                            return;
                        }
                        break;
                    }
                case "StatusRewardCard_Same_Customer":
                case "StatusRewardCard_NotUSe_Card": {
                        // Same_Customer and NotUSe_Card cap at selectedCustomer's balance: typing
                        // 50 with 30 points rewrites the box to $30.00.
                        if (!string.IsNullOrEmpty(txtBoxPoint.Text) && Convert.ToDouble(Util.getNumeric(txtBoxPoint.Text)) > selectedCustomer.Customer_saved_point) {
                            MyMessageBox.Show("Point balance is not enough.\r\n\r\n" + "You have " + selectedCustomer.Customer_saved_point + " point(s).", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                            txtBoxPoint.Text = string.Format("{0:$#,##0.00}", selectedCustomer.Customer_saved_point);
                            txtBoxPoint.Focus();
                            txtBoxPoint.SelectAll();
                            return;
                        }
                        break;
                    }
            }
            calculatePaidAmountPutTextBox();
        }
        private void txtBoxCash_TextChanged(object sender, TextChangedEventArgs e) {
            calculatePaidAmountPutTextBox();
        }
        /// <summary>
        /// Caps the gift card amount at the card balance, or the checked cards' sum, and at what
        /// the other tenders leave of total. That remainder uses the last parsed cash, card and
        /// point amounts and leaves out check; total 100 with 30 cash and 40 card leaves 30.
        /// </summary>
        private void txtBoxGift_TextChanged(object sender, TextChangedEventArgs e) {
            if (selectedGiftCard == null && selectedGiftCards == null) {
                MyMessageBox.Show("GIFT CARD is not certificated .\r\nPlease, push 'GIFT CARD' button.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (selectedGiftCards == null)
            {
                //To ajust to founded amount of gift card
                if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text)) > selectedGiftCard.GiftCard_amount)
                {
                    // Over the card balance, the box becomes the smaller of the balance and the
                    // remainder and the handler returns; the rewrite re-enters this handler.
                    MyMessageBox.Show("GIFT CARD Amount is not enough.\r\n" + "This Card has $" + selectedGiftCard.GiftCard_amount + ".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    if ((total - (paidCreditCard + paidPoint + paidCash)) > selectedGiftCard.GiftCard_amount)
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", selectedGiftCard.GiftCard_amount);
                    }
                    else
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", total - (paidCreditCard + paidPoint + paidCash));
                    }
                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();
                    return;
                }
                else {
                    // Within the card balance but above the remainder, the box is lowered to the
                    // remainder: entering 35 with a 50 card and 30 remaining gives 30.
                    if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && (Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text))) > (total - (paidCreditCard + paidPoint + paidCash))) {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", total - (paidCreditCard + paidPoint + paidCash));
                        txtBoxGiftCard.Focus();
                        txtBoxGiftCard.SelectAll();
                    }
                }
            }
            else
            {
                //To ajust to founded amount of gift card, for multi select of giftcard

                double tmpCheckedGCAmountTotal = selectedGiftCards.Sum(x => x.GiftCard_amount);

                // Multi-card path: the same two caps, measured against the checked cards' total.
                if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text)) > tmpCheckedGCAmountTotal)
                {
                    MyMessageBox.Show("GIFT CARD Amount is not enough.\r\n" + "This Card has $" + tmpCheckedGCAmountTotal + ".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    if ((total - (paidCreditCard + paidPoint + paidCash)) > tmpCheckedGCAmountTotal)
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", tmpCheckedGCAmountTotal);
                    }
                    else
                    {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", total - (paidCreditCard + paidPoint + paidCash));
                    }
                    txtBoxGiftCard.Focus();
                    txtBoxGiftCard.SelectAll();
                    return;
                }
                else {
                    if (!string.IsNullOrEmpty(txtBoxGiftCard.Text) && (Convert.ToDouble(Util.getNumeric(txtBoxGiftCard.Text))) > (total - (paidCreditCard + paidPoint + paidCash))) {
                        txtBoxGiftCard.Text = string.Format("{0:$#,##0.00}", total - (paidCreditCard + paidPoint + paidCash));
                        txtBoxGiftCard.Focus();
                        txtBoxGiftCard.SelectAll();
                    }
                }


            }



            calculatePaidAmountPutTextBox();
        }
        /// <summary>
        /// On-screen keypad: the button named btnbackspace deletes the last character of the
        /// focused amount box; any other button appends its caption.
        /// </summary>
        private void executeDigitButton_Click(object sender, RoutedEventArgs e) {
            if (((Button)sender).Name == "btnbackspace") {
                processDeleteKey();
                return;
            }
            processAddKey(((Button)sender).Content.ToString());
        }
        /// <summary>
        /// Only these named payment boxes take keypad input.
        /// </summary>
        private bool isInputTextBox(TextBox targetTxtBox) {
            bool result = false;
            if (targetTxtBox.Name == "txtBoxCard" || targetTxtBox.Name == "txtBoxCash" || targetTxtBox.Name == "txtBoxGiftCard" || targetTxtBox.Name == "txtBoxPoint" || targetTxtBox.Name == "txtBoxCardTip" || targetTxtBox.Name == "txtBoxCheck" || targetTxtBox.Name == "txtBoxCheckTip" || targetTxtBox.Name == "txtBoxCardTipNew") {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Appends to the focused box and moves the caret to the end; the box's TextChanged handler
        /// then updates the totals.
        /// </summary>
        private void processAddKey(string inputString) {
            TextBox targetTxtBox = new TextBox();
            targetTxtBox = getFocusedTextbox();
            if (!isInputTextBox(targetTxtBox)) {
                return;
            }
            if (targetTxtBox != null) {
                targetTxtBox.Text = targetTxtBox.Text + inputString;
                targetTxtBox.Select(targetTxtBox.Text.Length, 0);
            }
        }
        /// <summary>
        /// Removes the last character when there is one and leaves the caret at the end.
        /// </summary>
        private void processDeleteKey() {
            TextBox targetTxtBox = new TextBox();
            targetTxtBox = getFocusedTextbox();
            if (!isInputTextBox(targetTxtBox)) {
                return;
            }
            var o = targetTxtBox.Text;

            if (o.Length > 0) {
                targetTxtBox.Text = o.Substring(0, o.Length - 1);
            }
            targetTxtBox.Select(targetTxtBox.Text.Length, 0);

        }
        /// <summary>
        /// When focus is not exactly a TextBox, an unattached new TextBox is returned; its name is
        /// not in isInputTextBox's list, so the key is ignored. Comparing type names means a
        /// subclass of TextBox is not matched.
        /// </summary>
        private TextBox getFocusedTextbox() {
            TextBox targetTxtBox = new TextBox();
            var focusObj = FocusManager.GetFocusedElement(this) as FrameworkElement;
            if (focusObj != null && focusObj.GetType().ToString() == targetTxtBox.GetType().ToString()) {
                targetTxtBox = (TextBox)focusObj;
            }
            return targetTxtBox;
        }
        /// <summary>
        /// Asks for an order discount against the current balance. Only an OK result stores
        /// dcAmount and redraws the totals; a cancelled or closed dialog keeps the previous
        /// discount.
        /// </summary>
        private void btnDiscount_Click(object sender, RoutedEventArgs e) {
            PaymentDiscountWindow dcWindow = new PaymentDiscountWindow();
            dcWindow.pos = pos;
            dcWindow.inBalance = getPaidBalance();
            dcWindow.ShowDialog();
            if (dcWindow.DialogResult != null) {
                if (dcWindow.DialogResult == true) {
                    dcAmount = dcWindow.dcAmount;
                    calculatePaidAmountPutTextBox();
                }
            }
        }

        private void ExcuteBgWorkProcessing(object sender, DoWorkEventArgs e) {
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() => {
                    new ProcessbarWindow();
                    ProcessbarWindow processbarWin = new ProcessbarWindow();
                    processbarWin.ShowDialog();
                }));
        }
        /// <summary>
        /// Body of the progress thread started by btnOk_Click_1: the modal progress window blocks
        /// this thread until btnOk_Click_1 ends the thread after the PCCharge call returns.
        /// </summary>
        private void TreadProcessing() {
            ProcessbarWindow processbarWin = new ProcessbarWindow();
            try {
                processbarWin = new ProcessbarWindow();
                processbarWin.ShowDialog();
            }
            catch (ThreadInterruptedException) {
                processbarWin.Close();
            }
        }
        /// <summary>
        /// Completes the payment: refuses a shortfall, resolves the reward card, charges through
        /// PCCharge when bPC_Use is set, stores the order and sold gift cards, shows the change,
        /// prints, opens the drawer and asks for confirmation. Any exception is shown and the
        /// window stays open.
        /// </summary>
        private void btnOk_Click_1(object sender, RoutedEventArgs e) {
            try {
                //To check enough paid amount
                if (getPaidChange() < 0) {
                    MyMessageBox.Show("Tendered amount is not enough.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (!SwipeRewardCard()) {
                    return;
                }

                Card creditCard = new Card();

                //For payment by credit card
                if (paidCreditCardTotalWithTip > 0) {
                    // The PCCharge charge runs before anything is stored: the swipe popup must
                    // return an account number, a progress window runs on its own STA background
                    // thread, and the charge covers amount plus tip.
                    if (Global.bPC_Use) {

                        PopupSwipeCardWindow popupWindow = new PopupSwipeCardWindow();
                        popupWindow.pos = pos;
                        popupWindow.title = "SWIPE CREDIT CARD";
                        popupWindow.isCreditCard = true;
                        popupWindow.amount = string.Format("{0:$#,##0.00}", paidCreditCard + paidCreditCardTip);
                        popupWindow.ShowDialog();

                        if (popupWindow.newCard == null || string.IsNullOrEmpty(popupWindow.newCard.CardAccountNumber)) {
                            return;
                        }

                        creditCard = popupWindow.newCard;

                        Thread pcProgressThread = new Thread(TreadProcessing);
                        pcProgressThread.Name = "Popup Card Processing Window";
                        //set the priority of the thread
                        pcProgressThread.Priority = ThreadPriority.Highest;
                        //set the thread as background thread
                        pcProgressThread.IsBackground = true;
                        pcProgressThread.SetApartmentState(ApartmentState.STA);
                        pcProgressThread.Start();
                        pccharge = new PCCharge();
                        pccharge.cardNumber = creditCard.CardAccountNumber;
                        pccharge.cardExpDate = creditCard.CardExpDate;
                        pccharge.TrackData = creditCard.Track2Data;
                        pccharge.member = creditCard.CardHolderName;
                        // Formatted with the invariant culture and no thousands separator, e.g.
                        // 1234.5 becomes "1234.50".
                        pccharge.cardAmount = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:##0.00}", paidCreditCardTotalWithTip);
                        // Approved, approved-void, void and processed results fall through to
                        // storing the order; every other result ends the progress thread, shows a
                        // message and returns without storing anything.
                        switch (pccharge.StartPCCharge(PCCharge.TRANSACTION.SALE)) {
                            case PCCharge.PCResult.PC_APPROVED:
                                pcProgressThread.Abort();
                                this.Activate();
                                break;
                            case PCCharge.PCResult.PC_APPROVED_VOID:
                                MyMessageBox.Show("Approved Complete!");
                                pcProgressThread.Abort();
                                this.Activate();
                                break;
                            case PCCharge.PCResult.PC_VOID:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("Voided Complete!");
                                break;
                            case PCCharge.PCResult.PC_PROCESSED:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("Processed Complete!");
                                break;
                            case PCCharge.PCResult.PC_CARD_ERROR:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("Card Error. Please check if the credit card number is correct.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            case PCCharge.PCResult.PC_DECLINED:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("Declined.");
                                return;
                            case PCCharge.PCResult.PC_CANCELED:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("CANCELED Complete!");
                                return;
                            case PCCharge.PCResult.PC_NOT_FOUND:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("SALE_NOT_FOUND Complete!");
                                return;
                            case PCCharge.PCResult.PC_NOT_RUNNING:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("PcCharge must be running to swipe a card.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            case PCCharge.PCResult.PC_INVALID_CARD:
                                pcProgressThread.Abort();
                                this.Activate();
                                MyMessageBox.Show("Invalid Card. Process cannot be completed.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            // Unknown results show authCode as the error text, or a gateway
                            // message when authCode is null.
                            default:
                                pcProgressThread.Abort();
                                this.Activate();
                                if (pccharge.authCode == null) {
                                    MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                                } else {
                                    MyMessageBox.Show(pccharge.authCode, "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                return;
                        }
                        creditCard.CardIssuer = pccharge.issuer;
                    } else if (Global.CreditCardIntegration == false) {

                        // Without any card integration the cashier runs the amount on an external
                        // terminal, and the order is then stored with status SALE.
                        MyMessageBox.Show("The amount due is " + string.Format("{0:$#,##0.00}", paidCreditCardTotalWithTip) + ".\nPlease use external credit card terminal.", "Payment Processing", MessageBoxButton.OK, MessageBoxImage.None);
                    }
                }

                //To add paid amount value to db
                if (AddPaymentInfoToDB(creditCard) == false) {
                    // A failed store stops here, before gift card sales, receipts and the drawer.
                    return;
                }
                //With 'GiftCard' payment
                if (AddNewGiftCardInfoToDB() == false) {
                    // Gift card sales are stored second because they are dated with
                    // order.DateTime_payment, which AddPaymentInfoToDB sets.
                    return;
                }

                // The pole display shows the change for LineDisplayTime on its own thread.
                string lineDisplayText;
                if (Global.UseLineDisplay == "On" && pos.lineDisplay != null) {
                    lineDisplayText = string.Format("Change : ${0:#,##0.00}", getPaidChange());
                    pos.lineDisplay.WriteLineDisplayOnThread(OposLineDisplay.eDisplayMode.Normal, HorizontalAlignment.Center, Global.LineDisplayAfterMsg, HorizontalAlignment.Center, lineDisplayText, Global.LineDisplayTime, OposLineDisplay.eDisplayType.None);
                }

                MessageBoxResult result;

                // With a Windows printer, option "0" prints automatically and "1" asks. Only an OK
                // answer prints: in the text receipt dialog Yes, No and Cancel print nothing and
                // Text sends a text receipt instead, while the plain question maps Yes to OK.
                // Other option values print nothing, and an OPOS printer always prints. The 5000
                // argument reaches the workers as e.Argument, which their handlers do not read.
                if (Global.AvailWinReceiptPrinter) {
                    if (PosSystemConfig.PrintReceiptOption == "0") {    //자동
                        _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                    } else if (PosSystemConfig.PrintReceiptOption == "1") { //선택
                        

                        if (Global.UseTextReceipt == "1") {
                            MessageBoxWindowText mbw = new MessageBoxWindowText();
                            mbw.message = "Which receipt type do you want? ";
                            mbw.title = "Receipt";
                            mbw.pos = pos;
                            mbw.selectedCustomer = this.selectedCustomer;
                            mbw.ShowDialog();
                            switch (mbw.ReturnValue) {
                                case "OK": result = MessageBoxResult.OK; break;
                                case "Yes": result = MessageBoxResult.Yes; break;
                                case "No": result = MessageBoxResult.No; break;
                                case "Cancel": result = MessageBoxResult.Cancel; break;
                                case "Text": result = MessageBoxResult.None; TextMobilePhoneNo = mbw.TextMobilePhoneNo; break;
                                default: result = MessageBoxResult.OK; break;
                            };
                        } else {
                            result = MyMessageBox.Show("Do you want to Print Receipt?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes ? MessageBoxResult.OK : MessageBoxResult.No;
                        }


                        if (result == MessageBoxResult.OK) {
                            _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                        }

                        if (result == MessageBoxResult.None) {
                            _bgWorkerReceiptText.RunWorkerAsync(5000);
                        }
                    }
                } else if (Global.AvailOposReceiptPrinter) {
                    _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                }

                if (Global.AvailWinCashDrawer) {
                    // The Windows drawer opens when AvailCashDrawerForCD is set, or for any
                    // payment that is not card-only: card 40 with no cash and no check keeps it
                    // closed unless that flag is set. With control employee checking on,
                    // Emp_NoOpenDrawer 1 also keeps it closed; the OPOS drawer always opens.
                    if (Global.AvailCashDrawerForCD == true || (order.Payment_method_creditcard > 0 && order.Payment_method_cash==0 && order.Payment_method_check==0) == false) {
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
                } else if (Global.AvailOposCashDrawer) {
                    _bgWorkerCashDrawer.RunWorkerAsync(5000);
                }

                // The confirmation shows the change; its result becomes this window's
                // DialogResult, and only true sets resultPayment and clears the account number and
                // holder name held by pos.MSR.
                var pConfirmWindow = new PaymentConfirmWindow();
                pConfirmWindow.pos = pos;
                pConfirmWindow.paidChange = getPaidChange();
                if (selectedCustomer != null) {
                    pConfirmWindow.selectedCustomer = selectedCustomer;
                }


                DialogResult = pConfirmWindow.ShowDialog();
                if (DialogResult == true) {
                    resultPayment = true;
                    if (pos.MSR != null) {
                        pos.MSR.accountNumber = "";
                        pos.MSR.cardHolderName = "";
                    }
                }
                this.Close();
                System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
                // Same second-screen restore as btnCancel_Click.
                if (Global.SecondDisplay && screens.Count() > 1) {

                    if (Global.UseTextReceipt == "1")
                    {
                        frmSDReceipt1 frmSR = (frmSDReceipt1)System.Windows.Forms.Application.OpenForms["frmSDReceipt1"];
                        if (frmSR != null)
                        {
                            frmSR.Close();
                        }
                    }
                    if ((frmSecondScreen)System.Windows.Forms.Application.OpenForms["frmSecondScreen"] == null) {
                        var frmss = new frmSecondScreen();
                        frmss.Show();
                        frmss.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                        frmss.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, "Error: btnOk_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Tip step of the S80/S300 flow. It needs a tip, sends an ADJUST for Step1's reference and
        /// transaction id with the tip text as Total, and on OK copies the tip into txtBoxCardTip,
        /// so it counts in paidCreditCardTotalWithTip and is stored with the order.
        /// </summary>
        private void btnCardStep2_Click(object sender, RoutedEventArgs e)
        {
            if (txtBoxCardTipNew.Text == "")
            {
                MyMessageBox.Show("Please enter tip.");
                return;
            }

            Card creditCard = new Card();

            dlgPaymentSP30 dlg = new dlgPaymentSP30(); 
            dlg.TokenNo = "111";
            dlg.TransType = "ADJUST"; 
            dlg.CCTransactionsID = this.CCTransactionID;
            dlg.RefNum = this.refNumForCreditCard;    
            dlg.Total = txtBoxCardTipNew.Text;
            dlg.PickupAmt = 0;
            dlg.PrepayOrPickup = 1;
            dlg.CustomerName = selectedCustomer.Customer_last_name + ", " + selectedCustomer.Customer_first_name;
            dlg.CustomerID = selectedCustomer.Customer_id;
            dlg.AccountInfo = "";
            dlg.AddressZipcode = "";
            //마지막 OrderNo를 Request.InvoiceNo으로 보낸다
            Order odr = new Order();
            // The ADJUST carries the last stored order id as its invoice number.
            dlg.InvoiceNos = odr.GetLastOrderID().ToString();
            dlg.ShowDialog();

            if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK) //소켓 커넥션 받으면 OK값
            {
                MyMessageBox.Show("Tip Processed Sucessfully!");    
                boCCStep2_Processed = true;

                txtBoxCardTip.Text = txtBoxCardTipNew.Text;
                // Raising the click runs btnOk_Click_1 with the tip now included; the order is
                // stored there.
                btnOk.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                
            }

        }

        /// <summary>
        /// First step of the S80/S300 flow: charges card amount plus tip as a SALE through
        /// dlgPaymentSP30. It needs a card amount above 0 from the last parse, the integration flag
        /// and a registered EDC license, and sends the last stored order id plus 1 as the invoice
        /// number.
        /// </summary>
        private void btnCardStep1_Click(object sender, RoutedEventArgs e)
        {
            Card creditCard = new Card();

            if (paidCreditCardTotalWithTip > 0 && Global.CreditCardIntegration == true)
            {
                if (Global.edcLicense == false)
                {
                    MyMessageBox.Show("EDC License is not registered.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }     
                if (Global.CreditCardIntegrationOption == "S80" || Global.CreditCardIntegrationOption == "S300")
                {
                    dlgPaymentSP30 dlg = new dlgPaymentSP30(); 
                    refNumForCreditCard = "";
                    dlg.TokenNo = "111";
                    dlg.TransType = "SALE";  
                    // Formatted with the current culture and thousands separators, e.g. 1234.5
                    // becomes "1,234.50".
                    dlg.Total = string.Format("{0:#,##0.00}", paidCreditCard + paidCreditCardTip);
                    dlg.PickupAmt = 0;
                    dlg.PrepayOrPickup = 1;
                    dlg.CustomerName = selectedCustomer.Customer_last_name + ", " + selectedCustomer.Customer_first_name;
                    dlg.CustomerID = selectedCustomer.Customer_id;
                    dlg.AccountInfo = "";
                    dlg.AddressZipcode = "";
                    Order odr = new Order();
                    dlg.InvoiceNos = (odr.GetLastOrderID()+1).ToString();
                    dlg.ShowDialog();

                    // Reset before the result is read, so a failed SALE leaves -1 and an empty
                    // reference for Step2.
                    CCTransactionID = -1;

                    if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK) //소켓 커넥션 받으면 OK값
                    {
                        // Once the charge is approved Cancel is disabled, Step1 is disabled, and
                        // Step2 and OK are enabled.
                        btnCancel.IsEnabled = false;

                        MyMessageBox.Show("Processed Sucessfully!");
                        boCCStep1_Processed = true;
                        refNumForCreditCard = dlg.RefNum; 
                        CCTransactionID = dlg.CCTransactionsID;

                        creditCard.CardHolderName = this.selectedCustomer.Customer_name;
                        creditCard.CardIssuer = dlg.CardType;
                        if (dlg.CardType == "AMEX")
                        { 
                            creditCard.CardAccountNumber = "00000000000" + dlg.Last4;
                        }
                        else
                        {
                            creditCard.CardAccountNumber = "000000000000" + dlg.Last4;
                        }
                        creditCard.CardExpDate = "";

                        // The auth code is put on the order now; AddPaymentInfoToDB keeps it when
                        // bPC_Use is off.
                        order.Card_auth_code = dlg.AuthCode;
                        order.Card_troutd = "";
                        order.Card_status = "Active";

                        btnCardStep1.IsEnabled = false;          //Step1에서 Send 결과 OK가 되면 
                        btnCardStep2.IsEnabled = true;           //Step2 Button이 Enable된다.
                        btnOk.IsEnabled = true;                  //OK 버튼도 Enable된다.

                    }

                }
            }
        }

        private void chkBox2Copies_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void chkBox2Copies_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void btnGiftCard_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
