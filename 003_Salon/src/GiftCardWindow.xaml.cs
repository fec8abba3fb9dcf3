/*
 * Lets staff browse, search, edit, delete and refund the gift cards held in the shared
 * pos.giftcardList, and tie e-gift web orders to physical card numbers. On load the grid is bound
 * to that shared list. When the e-gift setting is "1", web orders fetched from the cloud are also
 * merged into local storage and pos.eGiftcardList is reloaded. Picking a grid row sets
 * selectedGiftCard and fills the detail fields, which Update, Delete and Return read back. The
 * e-gift section first looks up a transaction ID, then Assign creates a card for it, marks the web
 * order and sends the card number to the cloud. The caller must set pos before the window loads,
 * because every path reads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for GiftCardWindow.xaml
    /// </summary>
    public partial class GiftCardWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale state holding the card, e-gift, history and employee lists and the
        /// receipt printer; Window_Loaded reads it right away.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Reused by every search: it is cleared first, and the grid stays bound to it for as long
        /// as a keyword is in effect.
        /// </summary>
        List<GiftCard> filteredGiftCardList = new List<GiftCard>();
        /// <summary>
        /// Set from the grid selection; it refers to the same object held in pos.giftcardList, so
        /// Update changes the shared card in place.
        /// </summary>
        GiftCard selectedGiftCard;
        /// <summary>
        /// Web order found by findEgiftcardID; the Assign path reads it and sets it back to null
        /// after a successful assign.
        /// </summary>
        GiftCardWeborder selectedGiftCardWeborder;
        /// <summary>
        /// Holds the matched web order's Egiftcard_id after a successful lookup and -1 after a
        /// failed one.
        /// </summary>
        int intEgiftcard_ID_AtCloud = -1;

        public GiftCardWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the window's XAML content exists before it is
            // resized.
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid shows the shared list directly, so later changes to that list appear once
            // Items.Refresh is called.
            dgGiftCards.ItemsSource = pos.giftcardList;
            // The setting is compared as the string "1"; any other value disables the whole e-gift
            // group box.
            if (Global.UseEgiftCard == "1")
            {
                getEgiftInfoFromCloud();
            }
            else
            {
                gbEgift.IsEnabled = false;
            }
            // Selecting row 0 raises the selection-changed handler, which fills the detail fields.
            selectFirstCell();
        }

        /// <summary>
        /// Fetches web orders from the cloud into a temporary list and applies cloud-side deletions
        /// locally. Each fetched order whose TransactioniID is not yet in pos.eGiftcardList is
        /// saved locally and reported back to the cloud. Finally pos.eGiftcardList is reloaded from
        /// the local store.
        /// </summary>
        private void getEgiftInfoFromCloud()
        {

            GiftCardWeborder egiftcard = new GiftCardWeborder();
            List<GiftCardWeborder> eGiftcardList = new List<GiftCardWeborder>();

            try
            {

                // The 0 argument is passed through as given; the fetched orders land in
                // eGiftcardList.
                egiftcard.GetGiftcardInfoFromCloud(eGiftcardList, 0);
                egiftcard.updateLocalDeleteInfoFromCloud();

                foreach (GiftCardWeborder data in eGiftcardList)
                {
                    // Matching is against the list as it stood before this sync, so orders already
                    // known locally are neither re-added nor re-reported.
                    GiftCardWeborder giftCardWeborder = pos.eGiftcardList.Find(x => x.TransactioniID == data.TransactioniID);
                    if (giftCardWeborder == null)
                    {
                        data.addEGiftCardToDB();
                        // Reports the newly stored order with an empty card number; the same 9 is
                        // later written as SyncStatus when a card is assigned.
                        data.updateCloudGiftcardInfo(data.TransactioniID, "", -1, 9, "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during fetch, save or report ends the loop early and only shows a
                // message; the window keeps loading.
                MessageBox.Show("syncCategoryDBToLocal - " + ex.Message);
            }

            // Sits outside the try, so pos.eGiftcardList is reloaded even when the cloud sync
            // failed part-way.
            egiftcard.GetEGiftCardInfo(pos.eGiftcardList);


        }

        private void clearAllFields()
        {
            txtBoxGiftCardID.Clear();
            txtBoxGiftCardAmount.Clear();
            // Index 0 is the status combo's first entry, whatever that entry is in the XAML.
            txtBoxGiftCardStatus.SelectedIndex = 0;
            txtBoxGiftCardRegDate.Content = "";
            txtBoxGiftCardLastUseDate.Content = "";
        }

        /// <summary>
        /// Copies one card into the detail controls; Update and Delete later read those controls,
        /// not the card object.
        /// </summary>
        private void fillGiftCardInfo(GiftCard giftcard)
        {

            txtBoxGiftCardID.Text = string.Format("{0}", giftcard.GiftCard_id);
            // The amount is shown with a dollar sign and thousands grouping, so 1234.5 becomes
            // "$1,234.50"; btnUpdate_Click strips the "$" again when parsing.
            txtBoxGiftCardAmount.Text = string.Format("{0:$#,###,##0.00}", giftcard.GiftCard_amount);
            txtBoxGiftCardStatus.Text = giftcard.GiftCard_status;
            // The date is shown month-day-year with a 12-hour clock and AM/PM.
            txtBoxGiftCardRegDate.Content = string.Format("{0:MM-dd-yyyy hh:mm:ss tt}", giftcard.GiftCard_reg_date);
            // Only a card marked as used shows a last-use date; for any other state the label
            // shows the GiftCard_used value itself.
            if (giftcard.GiftCard_used == Global.GIFTCARD_USED_USED)
            {
                // Convert.ToDateTime(null) gives DateTime.MinValue, so a card with no recorded
                // last-use date shows a blank label.
                txtBoxGiftCardLastUseDate.Content = (giftcard.GiftCard_last_use_date == Convert.ToDateTime(null)) ? "" : string.Format("{0:MM-dd-yyyy hh:mm:ss tt}", giftcard.GiftCard_last_use_date);
            }
            else
            {
                txtBoxGiftCardLastUseDate.Content = giftcard.GiftCard_used;
            }
        }

        /// <summary>
        /// Opens the new-card dialog with the shared pos. On OK it rebinds the grid to the full
        /// list, which drops any search filter, and selects the new card by its ID.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            GiftCardNewWindow giftcardnewWindow = new GiftCardNewWindow();
            giftcardnewWindow.pos = this.pos;
            giftcardnewWindow.ShowDialog();

            if (giftcardnewWindow.DialogResult == true)
            {
                dgGiftCards.ItemsSource = pos.giftcardList;
                dgGiftCards.Items.Refresh();
                // If no card in the list has the new ID, SelectedItem becomes null and
                // ScrollIntoView has nothing to scroll to.
                dgGiftCards.SelectedItem = pos.giftcardList.Find(x => x.GiftCard_id == giftcardnewWindow.newGiftCard.GiftCard_id);
                dgGiftCards.ScrollIntoView(dgGiftCards.SelectedItem);
            }
        }

        /// <summary>
        /// Checks the selection, then the ID, then the amount, returning on the first failure; only
        /// after a Yes answer does it write the new values into the selected card and save it.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            Boolean updateGood = true;
            string newGiftCardId = null;
            double newGiftCardAmount = 0;

            // selected 된 GC 가 없음
            if (selectedGiftCard == null)
            {
                // Nothing is selected, or the grid selection was cleared.
                MyMessageBox.Show("Select a Gift Card from the list.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // GC ID 체크
            if (txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "").Length <= Global.GIFTCARD_ID_LENGTH)
            {
                // The new values are held here and written into the selected card only after the
                // save question below is answered Yes.
                newGiftCardId = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "");
            }
            else
            {
                // Reached when the ID, with dashes and spaces removed, is longer than
                // GIFTCARD_ID_LENGTH; for example "1234-5678" counts as 8 characters. An empty ID
                // passes this check.
                MyMessageBox.Show("Check the Gift Card ID.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtBoxGiftCardID.Focus();
                return;
            }

            // GC 금액 체크

            if (txtBoxGiftCardAmount.Text.Length > 0)
            {
                try
                {
                    newGiftCardAmount = Convert.ToDouble(txtBoxGiftCardAmount.Text.Replace("$", "").Replace(" ", ""));
                }
                catch
                {
                    MyMessageBox.Show("Invalid Point", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    txtBoxGiftCardAmount.Focus();
                    updateGood = false;
                    return;
                }
            }
            else
            {
                MyMessageBox.Show("Check the points on the Gift Card.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtBoxGiftCardAmount.Focus();
                return;
            }

            // Answering No leaves the selected card untouched, because nothing has been written to
            // it yet.
            var result = MyMessageBox.Show("Do you want to save the information on this gift card?",
                MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (updateGood && result == MessageBoxResult.Yes)
            {
                // The shared object is changed before the database call, so these values stay in
                // memory whatever updateGiftCardToDB returns.
                selectedGiftCard.GiftCard_id = newGiftCardId;
                selectedGiftCard.GiftCard_amount = newGiftCardAmount;
                // GC status
                selectedGiftCard.GiftCard_status = txtBoxGiftCardStatus.Text;

                try
                {
                    if (selectedGiftCard.updateGiftCardToDB())
                    {
                        // A successful save rebinds to the full list, clearing any search filter,
                        // and reselects the card under its possibly changed ID.
                        dgGiftCards.ItemsSource = pos.giftcardList;
                        dgGiftCards.Items.Refresh();
                        dgGiftCards.SelectedItem = pos.giftcardList.Find(x => x.GiftCard_id == selectedGiftCard.GiftCard_id);
                        dgGiftCards.ScrollIntoView(dgGiftCards.SelectedItem);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by the database update are shown with this caption; the
                    // in-memory changes are kept.
                    MyMessageBox.Show(ex.Message, "Error : Update a Gift Card", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Asks once for intent, then for a password, then again showing the card details. It
        /// deletes the card from the database before dropping it from the shared list. If the card
        /// carries an e-gift link, it also removes the matching web order locally and reports the
        /// removal to the cloud.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (MyMessageBox.Show("Are you sure you want to remove this gift card?",
                MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            //Check Permission
            PasswordWindow passwordWindow = new PasswordWindow();
            passwordWindow.pos = this.pos;
            // Unlike the refund path, no checkEmployee is set on the password window here.
            passwordWindow.ShowDialog();
            if (passwordWindow.DialogResult != true)
            {
                return;
            }

            // remove the selected gift card from list and also database
            string giftcard_id = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "");
            // The card is found from the ID text box, not from selectedGiftCard, so edited but
            // unsaved text decides which card is deleted.
            try
            {
                GiftCard giftcard = pos.giftcardList.Find(x => x.GiftCard_id == giftcard_id);

                // If no card matches the typed ID, giftcard is null, this line throws, and the
                // catch shows the error.
                var result = MyMessageBox.Show("Are you sure you want to remove this card?\n"
                    + "\nGift Card # : " + giftcard.GiftCard_id
                    + "\nBalance : " + string.Format("{0:$#,##0.00}", giftcard.GiftCard_amount)
                    + "\nReg. Date : " + giftcard.GiftCard_reg_date,
                    MyMessageBox.STR_CONFIRM, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                if (giftcard.deleteGiftCardToDB())
                {
                    // RemoveAll drops every entry with this ID, so duplicate IDs in the list all
                    // disappear together.
                    pos.giftcardList.RemoveAll(x => x.GiftCard_id == giftcard_id);
                    dgGiftCards.ItemsSource = pos.giftcardList;
                    dgGiftCards.Items.Refresh();

                    clearAllFields();

                    //Egiftcard_id

                    if (Global.UseEgiftCard == "1")
                    {
                        // A non-empty Egiftcard_id means the card was created from a web order by
                        // the Assign path.
                        if(giftcard.Egiftcard_id.Length > 0)
                        {
                            GiftCardWeborder giftcardEGift = pos.eGiftcardList.Find(x => x.TransactioniID == giftcard.Egiftcard_id);
                            giftcardEGift.deleteEGiftCardFromDB();
                            // Tells the cloud about the removal, sending the card number with the
                            // values 1, 9 and "2" passed through as given.
                            giftcardEGift.updateCloudGiftcardInfo(giftcard.Egiftcard_id, giftcard_id, 1, 9, "2");
                            // Drops the web order from the in-memory list so a later lookup of
                            // that transaction ID reports it as unknown.
                            pos.eGiftcardList.RemoveAll(x => x.TransactioniID == giftcard.Egiftcard_id);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "btnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 도박, 손실, 기타 이유로 게스트에게 돈을 돌려주는 경우

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Refunds an unused card that was sold in an order. It checks the order number, a card
            // swipe and an approving employee with a password. For each matching order line it
            // then deletes the card, writes a refund history entry, adds a negative order line,
            // lowers the order totals and payment, and finally prints a void receipt.
            if (MyMessageBox.Show("Do you want to return this gift card?",
                MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // remove the selected gift card from list and also database
            string giftcard_id = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "");
            try
            {
                GiftCard giftcard = pos.giftcardList.Find(x => x.GiftCard_id == giftcard_id);

                // Check this gift card was used.
                // if gift card was used, do not refund.
                if (giftcard.GiftCard_used == Global.GIFTCARD_USED_USED)
                {
                    // A card marked as used cannot be refunded, whatever its remaining balance.
                    MyMessageBox.Show("This card was used. You cannot return this card.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //Input order # (주문번호)
                PopupGetNumberWindow popupWindow = new PopupGetNumberWindow();
                popupWindow.pos = pos;
                popupWindow.titleName = "Enter Order #";
                popupWindow.ShowDialog();

                if (popupWindow.DialogResult != true)
                {
                    return;
                }

                // Kept as text; Convert.ToUInt64 below throws on non-numeric input, and the outer
                // catch reports it.
                string order_id = popupWindow.returnValue;

                PopupSwipeCardWindow popupSwipeWindow = new PopupSwipeCardWindow();
                popupSwipeWindow.pos = pos;
                popupSwipeWindow.title = "SWIPE GIFT CARD";
                popupSwipeWindow.message = "Please swipe the Gift Card.";
                // Cancelling the swipe leaves newCard null, which ends the refund below.
                popupSwipeWindow.ShowDialog();

                //SWIPE GIFT CARD
                if (popupSwipeWindow.newCard == null)
                {
                    return;
                }

                // The swiped account number is looked up in the same list, so the swipe must
                // resolve to the very object already chosen; an unknown number yields null and
                // fails the comparison.
                GiftCard swipeCard = pos.giftcardList.Find(x => x.GiftCard_id == popupSwipeWindow.newCard.CardAccountNumber);

                if (giftcard != swipeCard)
                {
                    MyMessageBox.Show("Card number does not match.", MyMessageBox.STR_INFORMATION,
                         MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                //Order id 체크
                Order order = new Order();
                order.GetOneOrderFromOrderID(Convert.ToUInt64(order_id));

                // An Order_id of 0 or a payment time equal to DateTime.MinValue is treated as no
                // paid order under that number.
                if (order.Order_id == 0 || order.DateTime_payment == Convert.ToDateTime(null))
                {
                    MyMessageBox.Show("Order number does not exist.", MyMessageBox.STR_INFORMATION,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Counts order lines that belong to this order, have the type "Giftcard" and carry
                // this card's ID; at least one is required.
                int item_inCardOrder = 0;

                foreach (OrderDetail item in order.OrderDetail)
                {
                    if (item.Order_id == Convert.ToInt64(order_id) && item.Item_type == "Giftcard" && item.GiftCard_id == giftcard.GiftCard_id)
                    {
                        item_inCardOrder += 1;
                    }
                }

                if (item_inCardOrder == 0)
                {
                    MyMessageBox.Show("Gift card cannot be found in the \"order list\".\nGift Card # : " + giftcard.GiftCard_id + "\nOrder # : " + order.Order_id,
                        MyMessageBox.STR_INFORMATION,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                //Input approved employee info
                Employee control_employee = new Employee();
                EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
                employeeSelectWindow.employeeList = pos.employeeList;
                employeeSelectWindow.title = "SELECT EMPLOYEE";
                // Cancelling the employee picker ends the refund before anything is changed.
                employeeSelectWindow.ShowDialog();
                if (employeeSelectWindow.DialogResult == true)
                {
                    control_employee = employeeSelectWindow.selectedEmployee;

                    if (control_employee != null)
                    {
                        PasswordWindow passwordWindow = new PasswordWindow();
                        passwordWindow.pos = this.pos;
                        // The password window receives the chosen employee through checkEmployee,
                        // and that employee is recorded as the controlling employee on the history
                        // entry and the new order line.
                        passwordWindow.checkEmployee = control_employee;
                        passwordWindow.ShowDialog();

                        if (passwordWindow.DialogResult != true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }

                //new order
                ObservableCollection<OrderDetail> newOrderDetailList = new ObservableCollection<OrderDetail>();

                //Order처리
                foreach (OrderDetail item in order.OrderDetail)
                {
                    // Uses the same match as the count above; each matching line runs the whole
                    // refund sequence and adds one entry to newOrderDetailList.
                    if (item.Order_id == Convert.ToInt64(order_id) && item.Item_type == "Giftcard" && item.GiftCard_id == giftcard.GiftCard_id)
                    {
                        var deleteChoice = MyMessageBox.Show("Are you sure you want to remove this card?\n"
                                        + "\nGift Card : " + giftcard.GiftCard_id
                                        + "\nBalance : " + string.Format("{0:$#,##0.00}", giftcard.GiftCard_amount)
                                        + "\nReg. Date : " + giftcard.GiftCard_reg_date,
                                        MyMessageBox.STR_CONFIRM, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                        if (deleteChoice != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // Either the cash or the credit-card payment on its own must cover the
                        // card amount; with a 50.00 card, 30.00 cash and 40.00 credit, the refund
                        // is refused.
                        if (order.Payment_method_cash >= giftcard.GiftCard_amount ||
                            order.Payment_method_creditcard >= giftcard.GiftCard_amount)
                        {
                        }
                        else
                        {
                            MyMessageBox.Show("It can't void gift card. Because it isn't enough paid cash or credit card amount.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // delete gift card
                        if (giftcard.deleteGiftCardToDB())
                        {
                            pos.giftcardList.Remove(giftcard);
                        }
                        else
                        {
                            MyMessageBox.Show("It can't refund gift card. Because it is failed to remove a gift card in DB.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // add gift card history
                        GiftCardHistory giftCardHistory = new GiftCardHistory();
                        giftCardHistory.GiftCard_id = giftcard.GiftCard_id;
                        giftCardHistory.GiftCard_action = Global.GIFTCARD_PROCESS_REFUND;
                        giftCardHistory.GiftCard_use_date = DateTime.Now;
                        // Records the card's full amount at the time of refund as the remaining
                        // amount.
                        giftCardHistory.GiftCard_remained_amount = giftcard.GiftCard_amount;
                        giftCardHistory.GiftCard_use_employee_id = control_employee.Employee_id;
                        giftCardHistory.GiftCard_use_customer_id = item.Customer_id;
                        if (giftCardHistory.addGiftCardHistoryToDB())
                        {
                            pos.giftcardhistoryList.Add(giftCardHistory);
                        }
                        else
                        {
                            MyMessageBox.Show("Gift Card History cannot be deleted from the database. Check the database.",
                                MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // add order detail
                        OrderDetail newOrderItem = new OrderDetail();
                        newOrderItem.Order_id = item.Order_id;
                        newOrderItem.Item_id = item.Item_id;
                        // Negating both price and quantity turns a 50.00 x 1 sale into a -50.00 x
                        // -1 line that offsets the original.
                        newOrderItem.Item_price = item.Item_price * -1;
                        newOrderItem.Item_qty = item.Item_qty * -1;
                        newOrderItem.Item_type = item.Item_type;
                        newOrderItem.Employee_id = item.Employee_id;
                        newOrderItem.Customer_id = item.Customer_id;
                        newOrderItem.Item_description = item.Item_description;
                        newOrderItem.GiftCard_id = giftcard.GiftCard_id;
                        newOrderItem.GiftCard = giftcard;
                        newOrderItem.Item_description = item.Item_description;
                        newOrderItem.Control_employee_id = control_employee.Employee_id;
                        newOrderItem.Control_employee_name = control_employee.Employee_name;
                        newOrderItem.Item_description = item.Item_description;

                        if (newOrderItem.addOrderDetailToDB())
                        {

                        }
                        else
                        {
                            MyMessageBox.Show("It can't refund gift card. Because it is failed to add order detail information.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // update order
                        order.Order_giftcard_qty = order.Order_giftcard_qty - 1;
                        order.Order_giftcard_subtotal = order.Order_giftcard_subtotal - giftcard.GiftCard_amount;
                        order.Order_subtotal = order.Order_subtotal - giftcard.GiftCard_amount;
                        order.Order_total = order.Order_total - giftcard.GiftCard_amount;
                        order.Payment_total_amount = order.Payment_total_amount - giftcard.GiftCard_amount;
                        order.Tendered = order.Tendered - giftcard.GiftCard_amount;

                        // Cash is reduced first when it covers the amount, otherwise credit card;
                        // with 60.00 cash and a 50.00 card, cash becomes 10.00.
                        if (order.Payment_method_cash >= giftcard.GiftCard_amount ||
                                order.Payment_method_creditcard >= giftcard.GiftCard_amount)
                        {
                            if (order.Payment_method_cash >= giftcard.GiftCard_amount)
                            {
                                order.Payment_method_cash = order.Payment_method_cash - giftcard.GiftCard_amount;

                            }
                            else if (order.Payment_method_creditcard >= giftcard.GiftCard_amount)
                            {
                                order.Payment_method_creditcard = order.Payment_method_creditcard - giftcard.GiftCard_amount;
                            }
                        }

                        // The order update comes after the history entry and the negative line
                        // have been saved.
                        if (!order.updateOrderToDB())
                        {
                            MyMessageBox.Show("Failed update order DB", MyMessageBox.STR_ERROR,
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // Rebinds to the full list so the removed card disappears even while a
                        // search filter was active.
                        dgGiftCards.ItemsSource = pos.giftcardList;
                        dgGiftCards.Items.Refresh();
                        clearAllFields();
                        newOrderDetailList.Add(newOrderItem);
                    }
                }

                // Receipt
                Order lastOrder = new Order();
                lastOrder.GetLastOrderInfo();

                // The receipt gets the negative lines and the order with its lowered totals;
                // nothing is printed when no printer is set up.
                if (pos.receiptPrint != null)
                {
                    pos.receiptPrint.printReceipt(newOrderDetailList, order, OposReceiptPrint.ACTION.VOID_GIFTCARD_CUSTOMER);
                }
            }
            catch (Exception ex)
            {
                // Catches the parse failure, a null card and any exception from the database
                // calls.
                MyMessageBox.Show(ex.Message, "btnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps selectedGiftCard and the detail fields in step with the grid. When SelectedIndex
        /// is -1, SelectedItem is null, so selectedGiftCard becomes null but the fields keep their
        /// last values.
        /// </summary>
        private void dgGiftCard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((DataGrid)sender).SelectedIndex < dgGiftCards.Items.Count)
            {
                selectedGiftCard = (GiftCard)((DataGrid)sender).SelectedItem;
                if (selectedGiftCard != null)
                {
                    fillGiftCardInfo(selectedGiftCard);
                }
                e.Handled = true;
            }
            else
            {
                selectedGiftCard = null;
                clearAllFields();
            }
        }

        /// <summary>
        /// Opens the on-screen keyboard for the sender text box and writes the result back,
        /// stripped of carriage returns, line feeds and the literal "%GIFT-1".
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            String name = ((TextBox)sender).Name;
            String input = ((TextBox)sender).Text;

            PopupKeyboardWindow popupWindow = new PopupKeyboardWindow();
            popupWindow.pos = this.pos;
            popupWindow.threadMSR = true;
            popupWindow.Options = 4;
            popupWindow.inputText = input;
            popupWindow.ShowDialog();

            ((TextBox)sender).Text = popupWindow.inputText.ToString()
                                        .Replace("\r", "")
                                        .Replace("\n", "")
                                        .Replace("%GIFT-1", "");
            // Focusable is set first because Focus does nothing on an element that cannot take
            // focus; focus then moves from the text box to the Close button.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        #region Arrow Button UI
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // Sends a synthetic Up key press through the input manager to whatever element has
            // keyboard focus, normally the grid.
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        /// <summary>
        /// Focuses the grid and sets its current cell to the selected one, so Page Down moves on
        /// from the selection. With nothing selected, SelectedCells[0] throws, and the catch shows
        /// the error.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                dgGiftCards.Focus();
                dgGiftCards.CurrentCell = dgGiftCards.SelectedCells[0];

                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent });
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same as Page Down but sends the Prior (Page Up) key.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                dgGiftCards.Focus();
                dgGiftCards.CurrentCell = dgGiftCards.SelectedCells[0];

                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent });
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Does nothing on an empty grid; otherwise it selects row 0 and makes that row's first
        /// cell current so the arrow buttons start there.
        /// </summary>
        private void selectFirstCell()
        {
            if (dgGiftCards.Items.Count > 0)
            {
                dgGiftCards.SelectedIndex = 0;
                dgGiftCards.Focusable = true;
                dgGiftCards.Focus();
                dgGiftCards.CurrentCell = dgGiftCards.SelectedCells[0];
            }
        }
        #endregion

        /// <summary>
        /// Strips the literal "%GIFT1" from the keyword box itself, then lowercases the keyword and
        /// removes dashes, brackets, spaces and periods. For example, "1234-5678" becomes
        /// "12345678" and matches any card ID that contains it. An empty keyword shows the full
        /// list.
        /// </summary>
        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            txtBoxKeyword.Text = txtBoxKeyword.Text.Replace("%GIFT1", "");
            String keyword = txtBoxKeyword.Text.ToLower();
            keyword = keyword.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");

            filteredGiftCardList.Clear();

            if (!string.IsNullOrEmpty(keyword))
            {
                foreach (GiftCard giftcard in pos.giftcardList)
                {
                    // The keyword is matched as literal text, not as a regular expression pattern.
                    if (Regex.IsMatch(giftcard.GiftCard_id.ToString(), Regex.Escape(keyword), RegexOptions.IgnoreCase))
                    {
                        filteredGiftCardList.Add(giftcard);
                    }
                }
                dgGiftCards.ItemsSource = filteredGiftCardList;
            }
            else
            {
                dgGiftCards.ItemsSource = pos.giftcardList;
            }
            dgGiftCards.Items.Refresh();
        }

        /// <summary>
        /// Does nothing when no card is selected; otherwise it shows that card's history in a modal
        /// window.
        /// </summary>
        private void btnViewGiftCardHistory_Click(object sender, RoutedEventArgs e)
        {
            if (selectedGiftCard == null)
                return;

            GiftCardHistoryWindow giftcardWindow = new GiftCardHistoryWindow();
            giftcardWindow.pos = this.pos;
            giftcardWindow.selectedGiftCard = selectedGiftCard;
            giftcardWindow.ShowDialog();
        }

        private void btnViewAll_Click(object sender, RoutedEventArgs e)
        {
            // Rebinds to the full list, clearing the search, and reselects the first row.
            dgGiftCards.ItemsSource = pos.giftcardList;
            dgGiftCards.Items.Refresh();

            selectFirstCell();
        }

        /// <summary>
        /// Needs a web order found by findEgiftcardID and both IDs filled in. The card number must
        /// not belong to a card that is still Available. The new card is saved first, then the web
        /// order is marked, the cloud is told, and pos.giftcardList is reloaded.
        /// </summary>
        private void btnAssignEgift_Click(object sender, RoutedEventArgs e)
        {


            try
            {
                 // A non-empty amount label is what the successful lookup leaves behind;
                 // btnClear_Click empties it.
                 if (selectedGiftCardWeborder == null || txtEgiftAmount.Content == null || txtEgiftAmount.Content.ToString() == "" || txtETransactionID.Text == "" || txtGiftcardID.Text == "")
                {
                    MyMessageBox.Show("Please enter correct giftcard's information.",
                                    MyMessageBox.STR_INFORMATION,
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


                if (!checkGiftcardAvailable())
                {
                    MyMessageBox.Show("Giftcard is already used.",
                                    MyMessageBox.STR_INFORMATION,
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (AddNewGiftCardInfoToDB())
                {

                    // Runs only after the new card row was written, so a web order is marked only
                    // when its card exists.
                    UpdateGiftCardWeborderToDB();

                    UpdateGiftCardNoToGiftcardWeborders();

                    GiftCard giftcard = new GiftCard();
                    // Reloads pos.giftcardList from the store, so the rebinding below shows the
                    // newly added card.
                    giftcard.GetGiftCardInfo(pos.giftcardList);

                    selectedGiftCardWeborder = null;

                    // Refresh
                    dgGiftCards.ItemsSource = pos.giftcardList;
                    dgGiftCards.Items.Refresh();
                    MyMessageBox.Show("Complete!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                }
            }
            catch (Exception)
            {
                // Any exception, such as an amount that will not parse, ends in this same message.
                MyMessageBox.Show("Please enter correct giftcard's information.",
                                    MyMessageBox.STR_INFORMATION,
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                
            }
        }
        /// <summary>
        /// Writes the card number as typed, including any dashes or spaces, and SyncStatus 9 into
        /// the selected web order, then saves it locally.
        /// </summary>
        private void UpdateGiftCardWeborderToDB()
        {
            selectedGiftCardWeborder.GiftcardNumber   = txtGiftcardID.Text;
            selectedGiftCardWeborder.SyncStatus = 9;
            selectedGiftCardWeborder.updateGiftCardToDB();
        }

        private void UpdateGiftCardNoToGiftcardWeborders()
        {
            try
            {
                GiftCardWeborder giftcardWeborder = new GiftCardWeborder();
                // Sends the transaction ID and card number exactly as typed, with the values 1, 9
                // and "" passed through; a failure only shows the exception text.
                giftcardWeborder.updateCloudGiftcardInfo(txtETransactionID.Text, txtGiftcardID.Text, 1, 9, "");
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtETransactionID.Text = "";
            txtGiftcardID.Text = "";
            txtEgiftAmount.Content = "";

        }

        /// <summary>
        /// Builds a new Available, unused card from the e-gift fields and returns whatever
        /// addGiftCardToDB reports.
        /// </summary>
        private bool AddNewGiftCardInfoToDB()
        {
            GiftCard newGiftCard = new GiftCard();

            newGiftCard.Egiftcard_id = txtETransactionID.Text;
            // The stored ID has dashes and spaces removed, the same normalisation used by Update
            // and Delete.
            newGiftCard.GiftCard_id = txtGiftcardID.Text.Replace("-", "").Replace(" ", "");
            // Parsed with the invariant culture to match how findEgiftcardID wrote the label, so
            // "25.00" becomes 25.0.
            newGiftCard.GiftCard_amount = Convert.ToDouble(txtEgiftAmount.Content.ToString().Replace("$", "").Replace(" ", ""), System.Globalization.CultureInfo.InvariantCulture);
            newGiftCard.GiftCard_status = "Available";
            newGiftCard.GiftCard_reg_date = DateTime.Now;
            newGiftCard.Giftcard_action = "New";
            newGiftCard.GiftCard_used = Global.GIFTCARD_USED_NOTUSED;

            return newGiftCard.addGiftCardToDB();
        }

        /// <summary>
        /// Returns true when no card has this number. When cards with this number exist, only the
        /// newest by registration date counts: status "Available" returns false and any other
        /// status returns true. Any exception returns false.
        /// </summary>
        private bool checkGiftcardAvailable()
        {
            bool valid = false;
            try
            {
                var list = pos.giftcardList.FindAll(x => x.GiftCard_id == txtGiftcardID.Text.Replace("-", "").Replace(" ", ""));
                if (list.Count == 0)
                {
                    return true;
                }
                else
                {
                    // OrderByDescending then First picks the most recently registered card when
                    // the same number has been issued more than once.
                    GiftCard giftcard =  list.OrderByDescending(gc => gc.GiftCard_reg_date).First();
                    if( giftcard.GiftCard_status == "Available")
                    {
                        return false;
                    }
                    else
                    {
                        valid = true; // New GC
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                valid = false;
            }
            return valid;
        }

        private void txtETransactionID_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Only the Return key starts the lookup; other keys are ignored.
            if(e.Key == Key.Return)
            {
                findEgiftcardID();
            }
        }

        /// <summary>
        /// Looks up the typed transaction ID among pos.eGiftcardList by exact string match. A blank
        /// ID, an unknown ID or an order that already has a card number resets
        /// intEgiftcard_ID_AtCloud to -1 and leaves the previous selection in place. A match
        /// selects the order and shows its value.
        /// </summary>
        private void findEgiftcardID()
        {
            if (string.IsNullOrEmpty(txtETransactionID.Text))
            {
                MyMessageBox.Show("Enter the E-Giftcard ID.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                intEgiftcard_ID_AtCloud = -1;
                return;
            }

            GiftCardWeborder giftcardWeborder = pos.eGiftcardList.Find(x => x.TransactioniID.ToString() == txtETransactionID.Text);


            if (giftcardWeborder == null)
            {
                MyMessageBox.Show("This E-Giftcard ID does not exist.");
                intEgiftcard_ID_AtCloud = -1;
                return;
            }

            // A non-empty GiftcardNumber means a card was already assigned to this web order.
            if (giftcardWeborder.GiftcardNumber.Length > 0)
            {
                MyMessageBox.Show("This E-Giftcard ID already has been used.");
                intEgiftcard_ID_AtCloud = -1;
                return;
            }
            selectedGiftCardWeborder = giftcardWeborder;
            // Written with two decimals in the invariant culture, so a value of 25 shows as
            // "25.00", which AddNewGiftCardInfoToDB parses back.
            txtEgiftAmount.Content = giftcardWeborder.Cardvalue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            intEgiftcard_ID_AtCloud = giftcardWeborder.Egiftcard_id;
            // Moves focus off the transaction ID box once a web order has been selected.
            lblGiftcardID.Focus();
        }

        private void txtGiftcardID_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void ETransactionID_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the on-screen keyboard with the same options as ExcuteFocused, applies the same
        /// clean-up, and then runs the lookup straight away, so a tap replaces pressing Return.
        /// </summary>
        private void txtETransactionID_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            String name = ((TextBox)sender).Name;
            String input = ((TextBox)sender).Text;

            PopupKeyboardWindow popupWindow = new PopupKeyboardWindow();
            popupWindow.pos = this.pos;
            popupWindow.threadMSR = true;
            popupWindow.Options = 4;
            popupWindow.inputText = input;
            popupWindow.ShowDialog();

            ((TextBox)sender).Text = popupWindow.inputText.ToString()
                                        .Replace("\r", "")
                                        .Replace("\n", "")
                                        .Replace("%GIFT-1", "");

            findEgiftcardID();
        }
    }
}
