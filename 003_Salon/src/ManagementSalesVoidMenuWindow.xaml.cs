/*
 * Lets staff void a finished sale and undo its payments. Each search handler finds an order by
 * number, transaction code, authorization code, customer, payment date range or swiped card, and
 * passes it to VoidOrder. VoidOrder reverses the card charge, gives back the gift-card payment,
 * removes points earned and restores points spent, and deletes gift cards sold on the order. It
 * then saves the original order with a void status and inserts a cancelled copy. currentTime,
 * pccharge, CCardTransaction and PrintingOrder carry values from one step to the next, and
 * Window_Loaded must build the background workers before a receipt can print. After a successful
 * void, a handler closes this window and then its owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SalonDB;
using S = global::SalonDB;

namespace Salon {
    /// <summary>
    /// managementsalesvoidmenuwindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementSalesVoidMenuWindow : Window {

        
        /// <summary>
        /// Shared POS state set by the caller before showing the window. The void helpers search
        /// and change its in-memory lists (gift cards, customers, reward cards and their histories)
        /// next to each database write, and the print and drawer workers use its device objects.
        /// Handlers pass it on to each popup they open.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// One list object, created with the window, is handed to QueryGetOrderInfo by both the
        /// customer search and the card search, and then to the selection window as its list of
        /// candidates.
        /// </summary>
        private List<S.Order> orderList = new List<S.Order>();


        public S.PCCharge.TRANSACTION pcTrans;
        /// <summary>
        /// Created in Window_Loaded only when a Windows or OPOS receipt printer is available,
        /// otherwise left null. PrintReceiptOpenCashDrawer checks the same two flags before
        /// starting it.
        /// </summary>
        private BackgroundWorker _bgWorkerReceiptPrinter;
        /// <summary>
        /// Created in Window_Loaded only when a Windows or OPOS cash drawer is available, otherwise
        /// null. PrintReceiptOpenCashDrawer starts it under the same two flags.
        /// </summary>
        private BackgroundWorker _bgWorkerCashDrawer;
        /// <summary>
        /// Created new by voidCreditCardByPaymentGateway for each gateway void. VoidOrder later
        /// copies its sequenceCode onto the cancelled order. It stays null until a gateway void has
        /// run, and VoidOrder checks for that before reading it.
        /// </summary>
        private S.PCCharge pccharge;
        /// <summary>
        /// Set once at the start of VoidOrder. The gift-card last-use date, every history row
        /// written by the helpers, and the cancelled order's payment time all share this one
        /// timestamp for a void.
        /// </summary>
        private DateTime currentTime;
        /// <summary>
        /// Filled by btnDate_Click from the first matching CCTransactions row when the integration
        /// option is S80 or S300. The receipt worker reads it when combined card receipts are on.
        /// The other search paths never assign it, so it may be null or left over from an earlier
        /// date search.
        /// </summary>
        private S.CCTransaction CCardTransaction;
        /// <summary>
        /// The order the background workers print. DoWork handlers receive no order, so
        /// PrintReceiptOpenCashDrawer stores it here before starting them.
        /// </summary>
        private S.Order PrintingOrder;
        /// <summary>
        /// Builds the XAML controls, then switches the window to full screen through
        /// Util.FullScreen. Fields such as pos are left for the caller to set before ShowDialog.
        /// </summary>
        public ManagementSalesVoidMenuWindow()
        {
            InitializeComponent();
            // 전체화면으로 변경
            Util.FullScreen(this);
        }

        /// <summary>
        /// Lays out the screen from the device flags and prepares the print and drawer workers. It
        /// runs before any button can be pressed, so the workers exist before VoidOrder can ask to
        /// print.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                // The credit-card panel appears only when card swiping and PCCharge use are both
                // on. With either flag off, the row holding it shrinks to nothing.
                if(Global.AvailOposSwipeCard && Global.bPC_Use) {
                    this.grdCreditCard.Visibility = Visibility.Visible;
                    this.rowDefMainBody.Height = new GridLength(1, GridUnitType.Star);
                } else {
                    this.grdCreditCard.Visibility = Visibility.Collapsed;
                    // The row gets zero star height, and the main body takes a 180-unit bottom
                    // margin in its place.
                    this.rowDefMainBody.Height = new GridLength(0, GridUnitType.Star);
                    this.grdMainBody.Margin = new Thickness(0, 0, 0, 180);
                }

                // With neither printer flag set, the field stays null. This is harmless because
                // the starter checks the same flags.
                if(Global.AvailWinReceiptPrinter || Global.AvailOposReceiptPrinter) {
                    this._bgWorkerReceiptPrinter = new BackgroundWorker();
                    this._bgWorkerReceiptPrinter.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                }

                if(Global.AvailWinCashDrawer || Global.AvailOposCashDrawer) {
                    this._bgWorkerCashDrawer = new BackgroundWorker();
                    this._bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                }

            } catch (Exception ex) {
                // Any layout or setup exception is shown and the window stays open. A worker that
                // was not reached stays null.
                S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        
        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Gives the order's gift-card payment back to the card. For example, a balance of 20 and a
        /// payment of 15 become 35, and a "Void" history row records use 15 and remaining 35. The
        /// card must be saved before the history row is written. It returns true when the card is
        /// missing so the void can go on, and false on a database failure or an exception.
        /// </summary>
        private Boolean voidGiftCard(S.Order selectedOrder, S.GiftCard giftcard) {


            try {
                double tmpGiftcardPayment = selectedOrder.Payment_method_giftcard;

                // A null card (no longer in pos.giftcardList) only brings a warning. The method
                // still returns true, so VoidOrder continues without restoring any balance.
                if (giftcard == null) {
                    MyMessageBox.Show("Gift card has been removed.\nGift Card # : " + selectedOrder.Paid_giftcard_id,
                        MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                } else {
                    // The balance and last-use date are changed in memory first and then saved by
                    // updateGiftCardToDB. A false result returns without lowering the in-memory
                    // amount again.
                    giftcard.GiftCard_amount += tmpGiftcardPayment;
                    giftcard.GiftCard_last_use_date = currentTime;
                    if (giftcard.updateGiftCardToDB()) {
                        S.GiftCardHistory giftcardHistory = new S.GiftCardHistory();
                        giftcardHistory.GiftCard_id = giftcard.GiftCard_id;
                        giftcardHistory.GiftCard_action = "Void";
                        giftcardHistory.GiftCard_use_amount = tmpGiftcardPayment;
                        giftcardHistory.GiftCard_remained_amount = giftcard.GiftCard_amount;
                        giftcardHistory.GiftCard_use_date = currentTime;

                        // The history row goes into pos.giftcardhistoryList only after its insert
                        // succeeds, so the list matches the database rows.
                        if(giftcardHistory.addGiftCardHistoryToDB()) {
                            pos.giftcardhistoryList.Add(giftcardHistory);
                        } else {
                            MyMessageBox.Show("Gift card history cannot be saved. Check the database.",
                                MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return false;
                        }
                    } else {
                        MyMessageBox.Show("Gift card cannot be updated. Check the database.",
                            MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show("Gift card cannot be voided. Check the database.\n\n" + ex.Message,
                    MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;

        }
    


    /// <summary>
    /// Restores points a customer spent on this order. It finds the order's "Use" history row, adds
    /// the order's saved-point payment back to the customer and, when enabled, sets the reward card
    /// to match. It then writes a "VOID_Use" row that refers to the original. With no "Use" row, or
    /// with a missing customer (warning only), it returns true and changes nothing.
    /// </summary>
    private Boolean voidRewardPoint(S.Order selectedOrder) {
        try {
            double tmpSavedPointPayment = selectedOrder.Payment_method_savedpoint;
            // List.Find returns the first match, so only the first "Use" row for the order is
            // reversed.
            S.RewardCardHistory selectedRewardCardHistory = pos.rewardcardhistoryList.Find(x => x.Order_id == selectedOrder.Order_id && x.Process_type == "Use");
            if (selectedRewardCardHistory != null) {
                S.Customer customer = pos.customerList.Find(x => x.Customer_id == selectedRewardCardHistory.Customer_id);
                S.Customer foundCustomer = pos.customerList.Find(x => x.Customer_id == selectedRewardCardHistory.Customer_id);
                if (customer == null) {
                    MyMessageBox.Show("Selected customer is not exist.\n" + "Customer ID : " + selectedRewardCardHistory.Customer_id,
                        MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                } else {
                    // The amount restored is the order's Payment_method_savedpoint, not the
                    // history row's point count. For example, 100 saved points plus a 30-point
                    // payment become 130.
                    customer.Customer_saved_point = customer.Customer_saved_point + tmpSavedPointPayment;
                    // The customer row must save before the card or the history row is touched. A
                    // failed save returns false after the in-memory total has already been raised.
                    if (customer.updateCustomerToDB()) {
                        if (Global.AvailOposSwipeCard && pos.posSystemConfig.check_reward_card == "Enable") {
                            S.RewardCard updatedRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == selectedRewardCardHistory.RewardCard_id);
                            if (updatedRewardCard != null) {
                                // The card amount is set to the customer's new total rather than
                                // increased, so both hold the same figure. The result of
                                // updateRewardCardToDB does not stop the void.
                                updatedRewardCard.RewardCard_amount = customer.Customer_saved_point;
                                updatedRewardCard.updateRewardCardToDB();
                            }
                        }

                        S.RewardCardHistory newRewardCardHistory = new S.RewardCardHistory();
                        newRewardCardHistory.RewardCard_id = selectedRewardCardHistory.RewardCard_id;
                        newRewardCardHistory.Customer_id = selectedRewardCardHistory.Customer_id;
                        newRewardCardHistory.Customer_Name = selectedRewardCardHistory.Customer_Name;
                        // The reversal row copies the card, customer and order of the original,
                        // negates its point count and stores the original row's history id in
                        // Ref_id.
                        newRewardCardHistory.RewardCard_used_point = selectedRewardCardHistory.RewardCard_used_point * -1;
                        newRewardCardHistory.RewardCard_remained_point = selectedRewardCardHistory.RewardCard_remained_point + newRewardCardHistory.RewardCard_used_point;
                        newRewardCardHistory.Order_id = selectedRewardCardHistory.Order_id;
                        newRewardCardHistory.Process_type = "VOID_Use";
                        newRewardCardHistory.Ref_id = selectedRewardCardHistory.RewardCard_history_id;
                        newRewardCardHistory.RewardCard_use_date = currentTime;
                        // A failed history insert is not reported. The row is simply not added to
                        // pos.rewardcardhistoryList, and the method still returns true.
                        if (newRewardCardHistory.addRewardCardHistoryToDB()) {
                            pos.rewardcardhistoryList.Add(newRewardCardHistory);
                        }
                    } else {
                        MyMessageBox.Show("Can't update customers to DB.",
                            MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }
                }
            }
        } catch (Exception ex) {
            MyMessageBox.Show("Can't void reward point to DB.\n\n" + ex.Message,
                MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
            return false;
        }
        return true;

    }

    /// <summary>
    /// Takes back points the order earned. It acts only when Saving_point is above zero and an
    /// "Accumulate" row exists for the order. It subtracts that row's point count from the customer
    /// and, when enabled, from the reward card, then writes a "VOID_Accumulate" row. Unlike
    /// voidRewardPoint, a missing customer is an error and returns false.
    /// </summary>
    private Boolean voidRewardPointAccu(S.Order selectedOrder) {
        try {
            // A zero or negative Saving_point skips everything and returns true.
            if (selectedOrder.Saving_point > 0) {
                S.RewardCardHistory selectedRewardCardHistory = pos.rewardcardhistoryList.Find(x => x.Order_id == selectedOrder.Order_id && x.Process_type == "Accumulate");
                if (selectedRewardCardHistory != null) {
                    S.Customer selectedCustomer = pos.customerList.Find(x => x.Customer_id == selectedRewardCardHistory.Customer_id);
                    if (selectedCustomer != null) {
                        // The amount removed comes from the history row, not from the order. For
                        // example, a customer with 130 points who earned 10 drops to 120.
                        selectedCustomer.Customer_saved_point = selectedCustomer.Customer_saved_point - selectedRewardCardHistory.RewardCard_used_point;
                        if (selectedCustomer.updateCustomerToDB()) {
                            if (Global.AvailOposSwipeCard && pos.posSystemConfig.check_reward_card == "Enable") {
                                S.RewardCard selectedRewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == selectedRewardCardHistory.RewardCard_id);
                                if (selectedRewardCard != null) {
                                    // The card is lowered by the same count rather than set to the
                                    // customer total as in voidRewardPoint. Its update result is
                                    // not checked.
                                    selectedRewardCard.RewardCard_amount = selectedRewardCard.RewardCard_amount - selectedRewardCardHistory.RewardCard_used_point;
                                    selectedRewardCard.updateRewardCardToDB();
                                }
                            }
                            S.RewardCardHistory newRewardcardHistory = new S.RewardCardHistory();
                            newRewardcardHistory.RewardCard_id = selectedRewardCardHistory.RewardCard_id;
                            newRewardcardHistory.Customer_id = selectedRewardCardHistory.Customer_id;
                            newRewardcardHistory.Customer_Name = selectedRewardCardHistory.Customer_Name;
                            newRewardcardHistory.RewardCard_used_point = selectedRewardCardHistory.RewardCard_used_point * -1;
                            newRewardcardHistory.RewardCard_remained_point = selectedRewardCardHistory.RewardCard_remained_point + newRewardcardHistory.RewardCard_used_point;
                            newRewardcardHistory.Order_id = selectedRewardCardHistory.Order_id;
                            // An Accumulate entry is reversed as VOID_Accumulate, not VOID_Use.
                            newRewardcardHistory.Process_type = "VOID_Accumulate";
                            newRewardcardHistory.Ref_id = selectedRewardCardHistory.RewardCard_history_id;
                            newRewardcardHistory.RewardCard_use_date = currentTime;
                            // As in the spend reversal, a failed insert only keeps the row out of
                            // pos.rewardcardhistoryList.
                            if (newRewardcardHistory.addRewardCardHistoryToDB()) {
                                pos.rewardcardhistoryList.Add(newRewardcardHistory);
                            }
                        } else {
                            MyMessageBox.Show("Can't update customers to DB.",
                            MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return false;
                        }

                    } else {
                        MyMessageBox.Show("The customer does not exist.",
                        MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return false;
                    }
                }
            }
        } catch (Exception ex) {
            MyMessageBox.Show("Saved Reward Point cannot be changed.\n" + ex.Message,
                MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
            return false;
        }
        return true;

    }

    /// <summary>
    /// Voids the card charge through S.PCCharge when bPC_Use is on. The operator must swipe the
    /// same card, and it must match the order's stored last code. A processing popup shows on its
    /// own thread while StartPCCharge runs the VOID against the order's Card_troutd. Success-type
    /// results return true and every other result returns false after a message. With bPC_Use off
    /// it returns true without any card action.
    /// </summary>
    private Boolean voidCreditCardByPaymentGateway(S.Order selectedOrder) {

        try {
            S.Card card = new S.Card();

            if (Global.bPC_Use) {


                PopupSwipeCardWindow popupSwipwCardWindow = new PopupSwipeCardWindow();
                popupSwipwCardWindow.pos = this.pos;
                popupSwipwCardWindow.title = "SWIPE CREDIT CARD";
                popupSwipwCardWindow.isCreditCard = true;
                popupSwipwCardWindow.message = "Swipe same CREDIT CARD";
                popupSwipwCardWindow.ShowDialog();

                // A cancelled swipe (no card, or an empty account number) returns false with no
                // message, so VoidOrder stops before changing anything.
                if (popupSwipwCardWindow.newCard == null || string.IsNullOrEmpty(popupSwipwCardWindow.newCard.CardAccountNumber)) {
                    return false;
                }

                // Cards are matched only on the truncated account number against Card_last_code.
                if (popupSwipwCardWindow.newCard.CardAccountNumberTruncation != selectedOrder.Card_last_code) {
                    S.MyMessageBox.Show("There ware no matches for this credit card.", S.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }


                // The popup needs its own STA thread because WPF windows must run on one. It is a
                // background thread, so it cannot keep the process alive, and it stays visible
                // while StartPCCharge runs on this UI thread. Every result branch below aborts it
                // and reactivates this window.
                var threadProcessing = new System.Threading.Thread(Util.ThreadProcessing);
                threadProcessing.Name = "Popup Card Processing Window";
                threadProcessing.Priority = System.Threading.ThreadPriority.Highest;
                threadProcessing.IsBackground = true;
                threadProcessing.SetApartmentState(System.Threading.ApartmentState.STA);
                threadProcessing.Start();

                pccharge = new S.PCCharge();
                // Card_troutd identifies the original charge the gateway is asked to void.
                pccharge.troutDCode = selectedOrder.Card_troutd;
                // PC_SUCCESS, PC_SUBMIT, PC_SUBMITTER and PC_SETTLE fall out of the switch to the
                // final return true. Every other result returns false.
                switch (pccharge.StartPCCharge(S.PCCharge.TRANSACTION.VOID)) {
                    case S.PCCharge.PCResult.PC_SUCCESS:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case S.PCCharge.PCResult.PC_SUBMIT:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case S.PCCharge.PCResult.PC_SUBMITTER:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case S.PCCharge.PCResult.PC_SETTLE:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case S.PCCharge.PCResult.PC_CARD_ERROR:
                        threadProcessing.Abort();
                        this.Activate();
                        S.MyMessageBox.Show("Card Error. Please check if the credit card number is correct.", "PCCharge Server",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    case S.PCCharge.PCResult.PC_DECLINED:
                        threadProcessing.Abort();
                        this.Activate();
                        S.MyMessageBox.Show("Declined.");
                        return false;
                    case S.PCCharge.PCResult.PC_CANCEL:
                        threadProcessing.Abort();
                        this.Activate();
                        S.MyMessageBox.Show("CANCELED!");
                        return false;
                    case S.PCCharge.PCResult.PC_ERROR:
                        threadProcessing.Abort();
                        this.Activate();
                        S.MyMessageBox.Show("This order cannot be voided. It may have settled already.", "PCCharge Server",
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    case S.PCCharge.PCResult.PC_DISCONNECT:
                        threadProcessing.Abort();
                        this.Activate();
                        S.MyMessageBox.Show("PcCharge must be running to swipe a card.", "PCCharge Server",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    case S.PCCharge.PCResult.PC_INVALID_CARD:
                        threadProcessing.Abort();
                        this.Activate();
                        S.MyMessageBox.Show("Invalid Card. Process cannot be completed.", "PCCharge Server",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    case S.PCCharge.PCResult.PC_INVALID_TRANS:
                        threadProcessing.Abort();
                        this.Activate();
                        S.MyMessageBox.Show("Invalid Transaction. Process cannot be completed.", "PCCharge Server",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    default:
                        threadProcessing.Abort();
                        this.Activate();
                        // With no authCode the gateway is reported as not running. Otherwise the
                        // authCode text itself is shown as the error.
                        if (pccharge.authCode == null)
                            S.MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                        else
                            S.MyMessageBox.Show(pccharge.authCode, "PCCharge Server",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                }
            }
        } catch (Exception ex) {
            MyMessageBox.Show("Can't void this order by credit card.\n\n" + ex.Message,
                MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Does the whole void in a fixed order. It checks the order, clones a cancelled copy, refuses
    /// if a gift card sold on the order was used, reverses the card, then the gift-card payment,
    /// earned points and spent points. It then deletes the sold gift cards, saves the original, and
    /// inserts the copy. The steps are separate database writes, so a false return partway leaves
    /// earlier steps in place. It returns true only after the copy is inserted.
    /// </summary>
    private Boolean VoidOrder(S.Order selectedOrder) {
        try {
            this.currentTime = DateTime.Now;
            // An Order_id of 0 is treated as "no order", for example when a lookup filled nothing
            // in.
            if (selectedOrder.Order_id == 0) {
                S.MyMessageBox.Show("No order.", S.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            S.Order voidOrder = new S.Order();
            // CloneAndCancel returns the copy that becomes the void record. The original
            // selectedOrder keeps its own fields and is updated separately below.
            voidOrder = selectedOrder.CloneAndCancel() as S.Order;

            // This check runs before any money is reversed, so a used gift card stops the void
            // with nothing changed. The deletion loop below repeats it.
            foreach (S.OrderDetail ordDetail in voidOrder.OrderDetail) {
                S.GiftCard soldGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == ordDetail.GiftCard_id);
                if (soldGiftCard != null && soldGiftCard.GiftCard_used == Global.GIFTCARD_USED_USED) {
                    MyMessageBox.Show("This card was used. You cannot return this card.",
                        MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // The payment amounts are read from the original before the helpers run, for use in
            // the branches below.
            double tmpCashPayment = selectedOrder.Payment_method_cash;
            double tmpSavedPointPayment = selectedOrder.Payment_method_savedpoint;
            double tmpGiftcardPayment = selectedOrder.Payment_method_giftcard;
            double tmpCreditCardPayment = selectedOrder.Payment_method_creditcard;
            double dTemp_tips = selectedOrder.Order_tip;

            // Card reversal runs when card payment plus tip is above zero. A card payment of 0
            // with a 5 tip still enters this branch.
            if ((tmpCreditCardPayment + dTemp_tips) > 0) {
                if (Global.CreditCardIntegration) {
                    // btnDate_Click reverses the card itself and passes VOID SALE or REFUND SALE; for the other searches it is reversed here.
                    if ((Global.CreditCardIntegrationOption == "S80" || Global.CreditCardIntegrationOption == "S300") && selectedOrder.Card_status != "VOID SALE" && selectedOrder.Card_status != "REFUND SALE") {
                        // Reads approved transactions for this invoice (Status 1, AuthCode not
                        // '-1') in date order, and uses only the first row. With no rows, no
                        // dialog opens and the status becomes VOID SALE below.
                        SqlCommand cmd = new SqlCommand(" select * from CCTransactions where InvoiceNos = @InvoiceNos and Status = 1 and AuthCode != '-1' order by TrDate", new SqlConnection(Global.DB_REMOTE_CONNECT_INFO));
                        cmd.Parameters.AddWithValue("@InvoiceNos", Convert.ToString(selectedOrder.Order_id));
                        DataSet ds = new DataSet();
                        new SqlDataAdapter(cmd).Fill(ds);
                        if (ds.Tables[0].Rows.Count > 0) {
                            dlgPaymentSP30Void dlg = new dlgPaymentSP30Void();
                            dlg.Total = (Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]) + Convert.ToDecimal(ds.Tables[0].Rows[0]["Tip"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            dlg.CustomerName = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
                            dlg.InvoiceNos = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNos"]);
                            dlg.RefNum = Convert.ToString(ds.Tables[0].Rows[0]["RefNum"]);
                            dlg.Type = Convert.ToString(ds.Tables[0].Rows[0]["BatchNum"]) == "-1" ? 1 : 2; // 1 void a sale, 2 refund a settled one
                            dlg.ShowDialog();
                            // Cancelling the device dialog returns false before any record has
                            // changed.
                            if (dlg.DialogResult != System.Windows.Forms.DialogResult.OK) {
                                return false;
                            }
                            selectedOrder.Card_status = dlg.Type == 1 ? "VOID SALE" : "REFUND SALE";
                        }
                    }
                } else {
                    // A gateway void is tried only when last code, auth code and troutd are all
                    // present. Otherwise no card action is taken, and the status becomes VOID SALE
                    // below.
                    if (!string.IsNullOrEmpty(selectedOrder.Card_last_code) && !string.IsNullOrEmpty(selectedOrder.Card_auth_code) && !string.IsNullOrEmpty(selectedOrder.Card_troutd)) {
                        if (!voidCreditCardByPaymentGateway(selectedOrder)) {
                            return false;
                        }
                        selectedOrder.Card_status = "VOID ACTIVE";
                    }
                }
            }
            // Only btnDate_Click marks the order before this; the other searches pass it as sold.
            if (selectedOrder.Card_status != "VOID ACTIVE" && selectedOrder.Card_status != "REFUND SALE") {
                // VOID ACTIVE and REFUND SALE are kept. Any other status, including an empty one,
                // becomes VOID SALE, and this choice decides the copy's status later.
                selectedOrder.Card_status = "VOID SALE";
            }

            // The gift-card balance before and after restoring is stored on the copy. For example,
            // 20 before and a 15 payment give 35 after. A missing card records 0 and 0.
            if (tmpGiftcardPayment > 0) {
                S.GiftCard giftcard = pos.giftcardList.Find(x => x.GiftCard_id == selectedOrder.Paid_giftcard_id);

                double beforeGiftcardAmt = giftcard != null ? giftcard.GiftCard_amount : 0;

                if (!voidGiftCard(selectedOrder, giftcard)) {
                    return false;
                }

                double afterGiftcardAmt = giftcard != null ? giftcard.GiftCard_amount : 0;

                voidOrder.Paid_giftcard_before = beforeGiftcardAmt;
                voidOrder.Paid_giftcard_after = afterGiftcardAmt;
            }

            // 누적된 포인트도 같이 삭제해야함.
            if (!voidRewardPointAccu(selectedOrder)) {
                return false;
            }
            // The copy carries the earned points negated and a balance without them. For example,
            // a balance of 130 with 10 earned gives 120; if 30 points were spent, the next step
            // raises it to 150.
            voidOrder.Saving_point = selectedOrder.Saving_point * -1;
            voidOrder.Current_saved_point = selectedOrder.Current_saved_point - selectedOrder.Saving_point;


            if (tmpSavedPointPayment > 0) {
                if (!voidRewardPoint(selectedOrder)) {
                    return false;
                }
                voidOrder.Current_saved_point += tmpSavedPointPayment;
            }

            // Gift cards sold on this order are removed. Each one is deleted from the database and
            // from pos.giftcardList, and a refund history row records minus its balance and 0
            // remaining. For example, a sold card holding 50 logs -50.
            foreach (S.OrderDetail ordDetail in voidOrder.OrderDetail) {
                S.GiftCard selectedGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == ordDetail.GiftCard_id);
                if (selectedGiftCard != null) {
                    if (selectedGiftCard.GiftCard_used == Global.GIFTCARD_USED_USED) {
                        MyMessageBox.Show("This card was used. You cannot return this card.",
                            MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    } else {
                        // The card is deleted before its history row is written. If the history
                        // insert then fails, the card is already gone.
                        if (selectedGiftCard.deleteGiftCardToDB()) {
                            pos.giftcardList.Remove(selectedGiftCard);
                        } else {
                            MyMessageBox.Show("Gift Card cannot be deleted from the database. Check the database.",
                                MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return false;
                        }

                        S.GiftCardHistory newGiftCardHistory = new S.GiftCardHistory();
                        newGiftCardHistory.GiftCard_id = selectedGiftCard.GiftCard_id;
                        newGiftCardHistory.GiftCard_action = Global.GIFTCARD_PROCESS_REFUND;
                        newGiftCardHistory.GiftCard_use_date = currentTime;
                        newGiftCardHistory.GiftCard_use_amount = selectedGiftCard.GiftCard_amount * -1;
                        newGiftCardHistory.GiftCard_remained_amount = 0;
                        newGiftCardHistory.GiftCard_use_customer_id = voidOrder.Customer_id;
                        if(newGiftCardHistory.addGiftCardHistoryToDB()) {
                            pos.giftcardhistoryList.Add(newGiftCardHistory);
                        } else {
                            MyMessageBox.Show("Gift Card History cannot be deleted from the database. Check the database.",
                                MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                            return false;
                        }
                    }
                }
            }

            // The original is saved with its new Card_status before the copy is inserted. A
            // failure here returns false after all the reversals above have been done.
            if (!selectedOrder.updateOrderToDB()) {
                MyMessageBox.Show("Failed update Order.",
                    MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            // The copy gets the void time, a Ref_id pointing at the original order and a blank
            // auth code.
            voidOrder.DateTime_payment = currentTime;
            voidOrder.Ref_id = selectedOrder.Order_id;
            voidOrder.Card_auth_code = string.Empty;

            // Each void status of the original maps to a "VOIDED"/"REFUNDED" status on the copy.
            // Other values leave the copy's status as CloneAndCancel set it.
            if (selectedOrder.Card_status == "VOID ACTIVE") {
                voidOrder.Card_status = "VOIDED ACTIVE";
            } else if (selectedOrder.Card_status == "VOID SALE") {
                voidOrder.Card_status = "VOIDED SALE";
            } else if (selectedOrder.Card_status == "VOID REFUND") {
                voidOrder.Card_status = "VOIDED REFUND";
            } else if (selectedOrder.Card_status == "REFUND SALE") {
                voidOrder.Card_status = "REFUNDED SALE";
            }

            // The gateway's sequence code goes onto the copy only when a gateway object exists and
            // the order carried card codes. The copy's troutd is then blanked.
            if (Global.bPC_Use && !string.IsNullOrEmpty(selectedOrder.Card_last_code) && !string.IsNullOrEmpty(selectedOrder.Card_auth_code) && pccharge != null) {
                voidOrder.Card_sequence = pccharge.sequenceCode;
                voidOrder.Card_troutd = string.Empty;
            }

            if (!voidOrder.addOrderToDB()) {
                MyMessageBox.Show("Failed void Order.", S.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            // The copy is also sent to the cloud report only when UseCloudingReport is "1". Its
            // result is not checked.
            if (Global.UseCloudingReport == "1") {
                voidOrder.addOrderToCloudDB(1);
            }

            // Printing runs on the background workers, so the confirmation below may appear while
            // the receipt is still printing.
            if (MyMessageBox.Show("Do you want to print a receipt?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                PrintReceiptOpenCashDrawer(voidOrder);
            }
        
            string msg = "Voided.\n";
            msg += "Order # : " + selectedOrder.Order_id + "\n";
            MyMessageBox.Show(msg, S.MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.None);
        }
        catch(Exception ex) {
            MyMessageBox.Show(ex.Message, "ERROR : btnOrderID_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Asks for an order number, confirms with the operator, loads that order and voids it. On
    /// success it closes this window and its owner.
    /// </summary>
    private void btnOrderID_Click(object sender, RoutedEventArgs e) {
        try {
            PopupGetValueWindow getValueWindow = new PopupGetValueWindow();
            getValueWindow.pos = this.pos;
            getValueWindow.lblTitle.Content = "Order #";
            getValueWindow.ShowDialog();
            if (String.IsNullOrEmpty(getValueWindow.returnValue)) {
                return;
            }
            ulong orderID;
            try {
                // Input that is not a whole number of zero or more, such as "12a" or "-5", throws
                // and is reported. The operator then has to press the button again.
                orderID = Convert.ToUInt64(getValueWindow.returnValue);
            }
            catch (Exception ex) {
                S.MyMessageBox.Show("Enter the correct order number.\n\n" + ex.Message
                    , S.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (S.MyMessageBox.Show("Would you like to cancel this order?\n" +
                "Order # : " + getValueWindow.returnValue, S.MyMessageBox.STR_QUESTION,
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
                ==
            System.Windows.MessageBoxResult.No) {
                return;
            }
            
            S.Order voidOrder = new S.Order();
            // The loaded order goes straight to VoidOrder, which refuses it if its Order_id is
            // still 0.
            voidOrder.GetOneOrderFromOrderID(orderID);
            if(!VoidOrder(voidOrder)) {
                return;
            }

            this.Close();
            // Window.GetWindow(Owner) gives the owner window itself, which is closed too. A null
            // Owner throws after this window has closed, and the catch reports it.
            Window.GetWindow(this.Owner).Close();
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : btnOrderID_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    /// <summary>
    /// Same flow as the order-number search, but the order is loaded by the transaction code typed
    /// in.
    /// </summary>
    private void btnTransCode_Click(object sender, RoutedEventArgs e) {
        try {
            PopupGetValueWindow getValueWindow = new PopupGetValueWindow();
            getValueWindow.pos = this.pos;
            getValueWindow.lblTitle.Content = "Trans. Code";
            getValueWindow.ShowDialog();
            if (String.IsNullOrEmpty(getValueWindow.returnValue)) {
                return;
            }
            string transCode;
            try {
                // Assigning the string cannot fail, so any text that is not empty is passed on.
                transCode = getValueWindow.returnValue;
            } catch (Exception ex) {
                S.MyMessageBox.Show("Enter the correct value.\n\n" + ex.Message
                    , S.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (S.MyMessageBox.Show("Are you sure you want to cancel this order?\n" +
                "Transaction Code : " + getValueWindow.returnValue, S.MyMessageBox.STR_QUESTION,
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
                ==
            System.Windows.MessageBoxResult.No) {
                return;
            }

            S.Order voidOrder = new S.Order();
            // GetOneOrderFromTroutD fills the order from the code. VoidOrder rejects it when
            // Order_id stays 0.
            voidOrder.GetOneOrderFromTroutD(transCode);
            if (!VoidOrder(voidOrder)) {
                return;
            }

            this.Close();
            Window.GetWindow(this.Owner).Close();
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : btnOrderID_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    /// <summary>
    /// Same flow again, loading the order by the authorization code entered.
    /// </summary>
    private void btnAuthCode_Click(object sender, RoutedEventArgs e) {
        try {
            PopupGetValueWindow getValueWindow = new PopupGetValueWindow();
            getValueWindow.pos = this.pos;
            getValueWindow.lblTitle.Content = "Auth. Code";
            getValueWindow.ShowDialog();
            if (String.IsNullOrEmpty(getValueWindow.returnValue)) {
                return;
            }
            string authCode;
            try {
                authCode = getValueWindow.returnValue;
            } catch (Exception ex) {
                S.MyMessageBox.Show("Enter the correct value.\n\n" + ex.Message
                    , S.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (S.MyMessageBox.Show("Are you sure you want to cancel this order?\n" +
                "Authorization Code : " + getValueWindow.returnValue, S.MyMessageBox.STR_QUESTION,
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
                ==
            System.Windows.MessageBoxResult.No) {
                return;
            }

            S.Order voidOrder = new S.Order();
            // VoidOrder handles the case where no order matched, through its zero-id check.
            voidOrder.GetOneOrderFromAuthCode(authCode);
            if (!VoidOrder(voidOrder)) {
                return;
            }

            this.Close();
            Window.GetWindow(this.Owner).Close();
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : btnOrderID_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    /// <summary>
    /// Lets the operator choose a customer, loads that customer's orders with status ACTIVE or SALE
    /// into orderList, and offers them in the selection window. The chosen order is voided, then
    /// this window and its owner close.
    /// </summary>
    private void btnCustomer_Click(object sender, RoutedEventArgs e) {
        try {
            CustomerListWindow customerListWindow = new CustomerListWindow();
            customerListWindow.pos = this.pos;
            customerListWindow.Owner = this;
            customerListWindow.ShowDialog();
            // A dialog closed without a result, or with false, ends the search with nothing
            // changed.
            if (!customerListWindow.DialogResult.HasValue) {
                return;
            }
            if (customerListWindow.DialogResult.Value == false) {
                return;
            }
            S.Customer customer = customerListWindow.selectedCustomer;
            // The query runs only for a customer with a non-negative id and both names set.
            // Otherwise the selection window still opens with orderList as it already is.
            if (customer.Customer_id >= 0 && customer.Customer_first_name != null && customer.Customer_last_name != null) {
                S.Order order = new S.Order();
                string strQuery = string.Empty;
                strQuery += "SELECT * ";
                strQuery += "FROM orders ";
                // SQL gives AND priority over OR, so the filter reads as (this customer AND
                // ACTIVE) OR (this customer AND SALE).
                strQuery += "WHERE customer_id = " + customer.Customer_id + " AND card_status = 'ACTIVE' ";
                strQuery += "OR customer_id = " + customer.Customer_id + " AND card_status = 'SALE' ";

                order.QueryGetOrderInfo(orderList, strQuery);//1.selected customer's order using 'orderList'
            }

            ManagementSalesVoidWindow selectOrderWindow = new ManagementSalesVoidWindow();
            selectOrderWindow.pos = this.pos;
            selectOrderWindow.orderList = this.orderList;//2.using 'orderList', filtering order in ManagementSalesVoidWindow at OnActivated method
            selectOrderWindow.ShowDialog();

            // Closing the selection window without choosing returns, and this window stays open.
            if (selectOrderWindow.selectedOrder == null) {
                return;
            }
            if(!VoidOrder(selectOrderWindow.selectedOrder)) {
                return;
            }

            this.Close();
            Window.GetWindow(this.Owner).Close();
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : btnOrderID_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    /// <summary>
    /// Searches orders by payment date range. For S80 or S300 card integration with a card payment,
    /// it first reverses the card through the device dialog. It sets Card_status to VOID SALE or
    /// REFUND SALE, then calls VoidOrder. All other orders go to VoidOrder as VOID SALE. Cancelling
    /// the selection closes this window.
    /// </summary>
    private void btnDate_Click(object sender, RoutedEventArgs e) {
        try {
            PopupGetDateWindow popupGetDateWindow = new PopupGetDateWindow();
            popupGetDateWindow.ShowDialog();
            // Convert.ToDateTime(null) is DateTime.MinValue, which here means a date was not
            // picked. A missing start or end date ends the search.
            if (popupGetDateWindow.dateFrom == Convert.ToDateTime(null) || popupGetDateWindow.dateTo == Convert.ToDateTime(null)) {
                return;
            }
            // This window drops Topmost so the selection window, set Topmost below, shows above
            // it.
            this.Topmost = false;
            S.Order searchedOrder = new S.Order();

            List<S.Order> searchedOrderList = new List<S.Order>();

            string strQuery = string.Empty;
            strQuery += "SELECT * ";
            strQuery += "FROM orders ";
            strQuery += "WHERE ";

            if (popupGetDateWindow.dateFrom != Convert.ToDateTime(null)) {
                // The "s" format gives the sortable ISO form under the invariant culture, so SQL
                // Server reads it the same way whatever the regional settings.
                strQuery += "orders.datetime_payment >= '" + popupGetDateWindow.dateFrom.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
            }

            // Both dates are known to be set at this point, so the AND is always added.
            if (popupGetDateWindow.dateFrom != Convert.ToDateTime(null) && popupGetDateWindow.dateTo != Convert.ToDateTime(null)) {
                strQuery += "AND ";
            }

            if (popupGetDateWindow.dateFrom != Convert.ToDateTime(null)) {
                strQuery += "orders.datetime_payment <= '" + popupGetDateWindow.dateTo.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
            }

            searchedOrder.QueryGetOrderInfo(searchedOrderList, strQuery);



            ManagementSalesVoidWindow selectOrderWindow = new ManagementSalesVoidWindow();

            selectOrderWindow.pos = this.pos;
            selectOrderWindow.orderList = searchedOrderList;
            selectOrderWindow.Topmost = true;
            selectOrderWindow.ShowDialog();

            // Cancelling or choosing nothing closes only this window. The owner stays open.
            if (selectOrderWindow.DialogResult == false || selectOrderWindow.selectedOrder == null) {
                this.Close();
                return;
            }

            #region CreditCard Void
            // Orders with no card payment, or any order when card integration is off, go to the
            // else branch and are voided as VOID SALE.
            if (Global.CreditCardIntegration && selectOrderWindow.selectedOrder.Payment_method_creditcard > 0) {
                if (Global.CreditCardIntegrationOption == "S80" || Global.CreditCardIntegrationOption == "S300") { 
                    SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                    SqlCommand cmd = new SqlCommand(" select * from CCTransactions "
                                                    + " where InvoiceNos = @InvoiceNos"
                                                    + " and Status = 1 and AuthCode != '-1' " // Refund , void 시 authcode 가 -1 인 트랜잭션은 void 되지 않도록 막기 위해.
                                                    + " order by  TrDate", conn)
                                                    {
                                                        CommandType = CommandType.Text
                                                    };
                    cmd.Parameters.AddWithValue("@InvoiceNos", Convert.ToString(selectOrderWindow.selectedOrder.Order_id));
                    SqlDataAdapter adap = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adap.Fill(ds);

                    // CCardTransaction is built from the first approved row for the receipt.
                    // Amount is the charge plus tip, so 40.00 with a 6.00 tip gives 46.00. Most
                    // other fields are blank or fixed.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        CCardTransaction = new S.CCTransaction();
						CCardTransaction.AID = "";
						CCardTransaction.Amount = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]) + Convert.ToDecimal(ds.Tables[0].Rows[0]["Tip"]); //Amount + Tip
						CCardTransaction.AuthCode = "";
						CCardTransaction.BatchNum = "-1";
						CCardTransaction.BogusNum = Convert.ToString(ds.Tables[0].Rows[0]["BogusNum"]); //디비에서 돌려 받기
						CCardTransaction.CardType = Convert.ToString(ds.Tables[0].Rows[0]["CardType"]); //디비에서 돌려 받기
						CCardTransaction.Comment = "";
						CCardTransaction.EntryMode = "";
						CCardTransaction.ExpDate = "";
						CCardTransaction.ID = -1;
						CCardTransaction.InvoiceNo = "";
						CCardTransaction.Kinds = 1;
						CCardTransaction.Message = "";
						CCardTransaction.Name = Convert.ToString(ds.Tables[0].Rows[0]["Name"]); //디비에서 돌려 받기
						CCardTransaction.NameOnCard = Convert.ToString(ds.Tables[0].Rows[0]["NameOnCard"]); //디비에서 돌려 받기
						CCardTransaction.RefNum = Convert.ToString(ds.Tables[0].Rows[0]["RefNum"]);
				CCardTransaction.Status = 1;
						CCardTransaction.StrExt1 = "";
						CCardTransaction.StrExt2 = "";
						CCardTransaction.TC = "";
						CCardTransaction.Tip = Convert.ToDecimal(ds.Tables[0].Rows[0]["Tip"]);
						CCardTransaction.TrDate = DateTime.Now;
						CCardTransaction.Zeropay = Convert.ToDecimal(ds.Tables[0].Rows[0]["Zeropay"]);
						int type = 0;
						// A BatchNum of "-1" opens the dialog as a void of type 1. Any other batch
						// opens it as a refund of type 2.
						if (Convert.ToString(ds.Tables[0].Rows[0]["BatchNum"]) == "-1") //sale
						{
							type = 1;
							dlgPaymentSP30Void dlg = new dlgPaymentSP30Void();
							dlg.Total = (Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]) + Convert.ToDecimal(ds.Tables[0].Rows[0]["Tip"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
							dlg.CustomerName = Convert.ToString(ds.Tables[0].Rows[0]["Name"]) ?? "";
							dlg.InvoiceNos = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNos"]);
							dlg.RefNum = Convert.ToString(ds.Tables[0].Rows[0]["RefNum"]);
							dlg.Type = type;

							dlg.ShowDialog();
							// Setting VOID SALE before VoidOrder makes its S80/S300 branch skip a
							// second dialog. The copy then gets VOIDED SALE.
							if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK) //완료
							{
								selectOrderWindow.selectedOrder.Card_status = "VOID SALE";
								if (!VoidOrder(selectOrderWindow.selectedOrder)) {
									return;
							}
								
							}
						}
						else //refund
						{
							type = 2;
							dlgPaymentSP30Void dlg = new dlgPaymentSP30Void();
							dlg.Total = (Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]) + Convert.ToDecimal(ds.Tables[0].Rows[0]["Tip"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
							dlg.CustomerName = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
							dlg.InvoiceNos = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNos"]);
							dlg.RefNum = Convert.ToString(ds.Tables[0].Rows[0]["RefNum"]);
							dlg.Type = type;

							dlg.ShowDialog();
							if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)//환불
							{
								// REFUND SALE is kept by VoidOrder, and the copy is stored as
								// REFUNDED SALE.
								selectOrderWindow.selectedOrder.Card_status = "REFUND SALE";                                
                                if (!VoidOrder(selectOrderWindow.selectedOrder)) {
									return;
								}
							}
						}
					}
                }
            } else {
                // VoidOrder still reverses the card itself here when integration is off and
                // gateway codes exist, and the status then becomes VOID ACTIVE.
                selectOrderWindow.selectedOrder.Card_status = "VOID SALE";
                if(!VoidOrder(selectOrderWindow.selectedOrder)) {
                    return;
                }
            }
            #endregion
            

            this.Close();
            Window.GetWindow(this.Owner).Close();

        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : btnDate_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    /// <summary>
    /// Has the operator swipe a card and lists ACTIVE orders whose stored last code and expiry date
    /// match it. The chosen order is voided, and on success this window and its owner close.
    /// </summary>
    private void btnCreditCard_Click(object sender, RoutedEventArgs e) {
        try {
            PopupSwipeCardWindow popupSwipwCardWindow = new PopupSwipeCardWindow();
            popupSwipwCardWindow.pos = this.pos;
            popupSwipwCardWindow.title = "SWIPE CREDIT CARD";
            popupSwipwCardWindow.isCreditCard = true;
            popupSwipwCardWindow.message = "Swipe a credit card.";
            popupSwipwCardWindow.amount = string.Empty;

            popupSwipwCardWindow.ShowDialog();

            // A cancelled swipe, or one with an empty account number, ends the search with no
            // message.
            if(popupSwipwCardWindow.newCard == null || string.IsNullOrEmpty(popupSwipwCardWindow.newCard.CardAccountNumber)) {
                return;
            }


            S.Card card = popupSwipwCardWindow.newCard;
            S.Order searchedOrder = new S.Order();

            string strQuery = string.Empty;
            strQuery += "SELECT * ";
            strQuery += "FROM orders ";
            strQuery += "WHERE ";
            // The truncated number and the expiry date are written into the query text as quoted
            // strings.
            strQuery += "card_last_code = '" + card.CardAccountNumberTruncation + "' AND card_status = 'ACTIVE' ";
            strQuery += "AND card_exp_date = '" + card.CardExpDate + "' ";
            searchedOrder.QueryGetOrderInfo(orderList, strQuery);

            ManagementSalesVoidWindow selectOrderWindow = new ManagementSalesVoidWindow();
            selectOrderWindow.pos = this.pos;
            selectOrderWindow.orderList = orderList;
            selectOrderWindow.ShowDialog();

            if (selectOrderWindow.selectedOrder == null) {
                return;
            }
            if(!VoidOrder(selectOrderWindow.selectedOrder)) {
                return;
            }

            this.Close();
            Window.GetWindow(this.Owner).Close();
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : btnCreditCard_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    private void btnCard_Click(object sender, RoutedEventArgs e) {

    }

    /// <summary>
    /// Stores the order for the workers and starts each one whose device flag is on. Both then run
    /// at the same time off the UI thread. A worker still busy from an earlier void throws
    /// InvalidOperationException when started again, and the catch reports it and returns false.
    /// </summary>
    private Boolean PrintReceiptOpenCashDrawer(S.Order order) {
        try {
            PrintingOrder = order;

            if (Global.AvailWinReceiptPrinter || Global.AvailOposReceiptPrinter) {
                _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
            }

            if (Global.AvailWinCashDrawer || Global.AvailOposCashDrawer) {
                _bgWorkerCashDrawer.RunWorkerAsync(5000);
            }
            
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : PrintReceiptOpenCashDrawer", MessageBoxButton.OK, MessageBoxImage.Hand);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Prints the void receipts for PrintingOrder. On the Windows printer path the work is
    /// marshalled back to the UI thread with Dispatcher.Invoke, so the printer objects are created
    /// and used there. On the OPOS path it prints a customer copy and a store copy directly on the
    /// worker thread through pos.receiptPrint.
    /// </summary>
    private void ExcuteBgWorkReceiptPrint(object sender, DoWorkEventArgs e) {
        try {
            if (Global.AvailWinReceiptPrinter) {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new System.Threading.ThreadStart(() => {
                        ReceiptPrinter receiptPrinter = new ReceiptPrinter(Global.ReceiptPrinterName);
                        receiptPrinter.pos = this.pos;
                        // With combined card receipts on and a non-zero card payment, one customer
                        // receipt is printed, including CCardTransaction. Otherwise a customer
                        // receipt and a store receipt are printed without card details.
                        if (S.PosSystemConfig.CombineCCReceipt == "True" && PrintingOrder.Payment_method_creditcard != 0)
                        {
                            receiptPrinter.PrintReceipt(PrintingOrder.OrderDetail, PrintingOrder, Salon.ReceiptPrinter.Action.VOID_CUSTOMER, CCardTransaction);
                        }
						else
						{
                            receiptPrinter.PrintReceipt(PrintingOrder.OrderDetail, PrintingOrder, Salon.ReceiptPrinter.Action.VOID_CUSTOMER, null);
                            receiptPrinter.PrintReceipt(PrintingOrder.OrderDetail, PrintingOrder, Salon.ReceiptPrinter.Action.VOID_STORE, null);
                        }
                    }));

            } else if (Global.AvailOposReceiptPrinter) {
                // Without an OPOS receipt device in pos, nothing prints and the operator is told
                // it is not set up.
                if (this.pos.receiptPrint != null) {
                    this.pos.receiptPrint.printReceipt(PrintingOrder.OrderDetail, PrintingOrder, OposReceiptPrint.ACTION.VOID_CUSTOMER);
                    this.pos.receiptPrint.printReceipt(PrintingOrder.OrderDetail, PrintingOrder, OposReceiptPrint.ACTION.VOID_STORE);
                } else {
                    S.MyMessageBox.Show("Receipt Printer is not set up.", S.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }                        
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    /// <summary>
    /// Opens the cash drawer for the void. On the Windows path the drawer is reached through the
    /// receipt printer's name: it opens the device, kicks the drawer and closes the device. On the
    /// OPOS path it uses pos.cashDrawer.
    /// </summary>
    private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e) {
        try {
            if (Global.AvailWinCashDrawer) {
                if(string.IsNullOrEmpty(Global.ReceiptPrinterName)) {
                    // With no printer name configured, the name is taken from a new
                    // ReceiptPrinter's print dialog queue and written back to
                    // Global.ReceiptPrinterName, so later calls reuse it.
                    Global.ReceiptPrinterName = new ReceiptPrinter(Global.ReceiptPrinterName).ReceiptPrintDialog.PrintQueue.FullName;
                }
                UsbCashDrawer usbCashDrawer = new UsbCashDrawer(Global.ReceiptPrinterName);

                usbCashDrawer.OpenDevice();
                usbCashDrawer.OpenCashDrawer();
                usbCashDrawer.CloseDevice();

            } else if (Global.AvailOposCashDrawer) {
                // The "not set up" message depends on pos.receiptPrint. When that is present but
                // pos.cashDrawer is null, nothing happens and no message is shown.
                if (this.pos.receiptPrint != null) {
                    if (this.pos.cashDrawer != null && Global.AvailOposCashDrawer) {
                        this.pos.cashDrawer.openCashDrawer();
                    }
                } else {
                    S.MyMessageBox.Show("Cash Drawer is not set up.", S.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
                        
        } catch (Exception ex) {
            S.MyMessageBox.Show(ex.Message, S.MyMessageBox.STR_ERROR + " : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}
}
