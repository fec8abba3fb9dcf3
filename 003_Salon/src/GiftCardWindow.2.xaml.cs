/*
 * Lets staff browse, search, edit, delete and refund gift cards held in the shared
 * pos.giftcardList, which the grid shows either directly or through a filtered list holding the
 * same objects. Selecting a row copies that card into the detail fields. Update, Delete and Return
 * read those fields or the selected card, confirm with the user, and write to the database through
 * the card, order and history objects. Only after a write succeeds do they change the in-memory
 * list and call Items.Refresh so the grid redraws. The refund path chains dialogs in a fixed
 * order: order number, card swipe, employee choice and password, then database changes and a
 * receipt. pos must be set before the window loads, because Window_Loaded binds the grid to its
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using System.Collections.ObjectModel;

namespace Salon
{
    /// <summary>
    /// Interaction logic for GiftCardWindow.xaml
    /// </summary>
    public partial class GiftCardWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale context that supplies the gift card, history and employee lists and
        /// the receipt printer, and is handed on to the child dialogs that take it; the caller must
        /// set it before Window_Loaded runs.
        /// </summary>
        public Pos pos = null;

        /// <summary>
        /// Card behind the grid's current row, set in dgGiftCard_SelectionChanged. It is the same
        /// object that sits in pos.giftcardList, so btnUpdate_Click edits the listed card in place.
        /// </summary>
        private SalonDB.GiftCard selectedGiftCard = null;

        /// <summary>
        /// Results of the last keyword search, cleared and refilled on each search; it holds
        /// references to the cards in pos.giftcardList, not separate card objects.
        /// </summary>
        List<SalonDB.GiftCard> filteredGiftCardList = new List<SalonDB.GiftCard>();

        public GiftCardWindow()
        {
            this.InitializeComponent();

            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Binds the grid to the shared list object itself, so later adds and removes on
        /// pos.giftcardList appear after Items.Refresh. Selecting the first row then raises
        /// SelectionChanged, which fills the detail panel.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dgGiftCards.ItemsSource = pos.giftcardList;

            selectFirstCell();
        }

        /// <summary>
        /// Empties the detail panel after a delete, after a refund, or when the selection index is
        /// past the end of the grid; the status box falls back to its first entry rather than going
        /// blank.
        /// </summary>
        private void clearAllFiled()
        {
            txtBoxGiftCardID.Clear();
            txtBoxGiftCardAmount.Clear();
            txtBoxGiftCardStatus.SelectedIndex = 0;
            txtBoxGiftCardRegDate.Content = "";
            txtBoxGiftCardLastUseDate.Content = "";
        }

        /// <summary>
        /// Copies one card into the detail panel. The amount uses a currency pattern, so 1234.5
        /// shows as $1,234.50 and 0 shows as $0.00; btnUpdate_Click strips the dollar sign and
        /// spaces from this text before parsing it.
        /// </summary>
        private void fillGiftCardInfo(SalonDB.GiftCard giftcard)
        {
            txtBoxGiftCardID.Text = String.Format("{0}", giftcard.GiftCard_id);
            txtBoxGiftCardAmount.Text = String.Format("{0:$#,###,##0.00}", giftcard.GiftCard_amount);
            txtBoxGiftCardStatus.Text = giftcard.GiftCard_status;
            txtBoxGiftCardRegDate.Content = String.Format("{0:MM-dd-yyyy hh:mm:ss tt}", giftcard.GiftCard_reg_date);
            // A last-use date is shown only for a card marked used; any other card shows its raw
            // used-flag value in that label instead of a date.
            if (giftcard.GiftCard_used == SalonDB.Global.GIFTCARD_USED_USED)
            {
                // Convert.ToDateTime(null) yields DateTime.MinValue, which is treated here as no
                // recorded last use, so the label is left blank.
                txtBoxGiftCardLastUseDate.Content = (giftcard.GiftCard_last_use_date == Convert.ToDateTime(null)) 
                                                         ? "" 
                                                         : String.Format("{0:MM-dd-yyyy hh:mm:ss tt}", giftcard.GiftCard_last_use_date);
            }
            else
            {
                txtBoxGiftCardLastUseDate.Content = giftcard.GiftCard_used;
            }
        }

        #region KEYBOARD

        /// <summary>
        /// Focus handler for text boxes. It opens the pop-up keyboard with the box's current text
        /// and writes the result back after removing carriage returns, line feeds and every %GIFT-1
        /// marker; for example "%GIFT-1123456\r\n" comes back as "123456".
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string tmpText = ((TextBox)sender).Text;

            PopupKeyboardWindow popupWindow = new PopupKeyboardWindow();
            popupWindow.pos = this.pos;
            popupWindow.threadMSR = true;
            popupWindow.inputText = tmpText;
            popupWindow.ShowDialog();

            ((TextBox)sender).Text = popupWindow.inputText.ToString().Replace("\r", "").Replace("\n", "").Replace("%GIFT-1", "");
            // Focus is moved onto the close button, which is made focusable first because WPF's
            // Focus has no effect on an element whose Focusable is false.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        #endregion

        /// <summary>
        /// Opens the new-card dialog. On success the grid is rebound to the full list, which drops
        /// any search filter, and the new card is selected by its ID. This method never adds to
        /// pos.giftcardList itself, so if the ID is not found there, Find returns null and no row
        /// ends up selected.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            GiftCardNewWindow newWindow = new GiftCardNewWindow();

            newWindow.pos = pos;
            newWindow.ShowDialog();

            if (newWindow.DialogResult == true)
            {
                dgGiftCards.ItemsSource = pos.giftcardList;
                dgGiftCards.Items.Refresh();

                dgGiftCards.SelectedItem = pos.giftcardList.Find(x => x.GiftCard_id == newWindow.newGiftCard.GiftCard_id);
                dgGiftCards.ScrollIntoView(dgGiftCards.SelectedItem);
            }
        }

        /// <summary>
        /// Validates the detail fields, asks for confirmation, then writes the values into
        /// selectedGiftCard and saves it. When a check fails, it shows a warning, focuses the field
        /// at fault and returns without touching the card.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            bool bIsGoodData = true;
            String newGiftCardId = null;
            double newGiftCardAmount = 0;

            if (selectedGiftCard == null)
            {
                SalonDB.MyMessageBox.Show("Select a Gift Card from the list.",
                              SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The ID is checked only after dashes and spaces are removed. For example, "1234-5678
            // 90" becomes "1234567890", which is ten characters and passes, while eleven
            // characters are rejected. An empty box also passes this test.
            if (txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "").Length <= 10)
            {
                // Each field is held locally once its check passes and written into the shared
                // card object only after the save prompt below.
                newGiftCardId = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "");
            }
            else
            {
                SalonDB.MyMessageBox.Show("Check the Gift Card ID.",
                              SalonDB.MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtBoxGiftCardID.Focus();
                return;
            }
            
            // An empty amount is refused. Otherwise the dollar sign and spaces are removed and the
            // rest is parsed, so "$1,250.00" as shown by fillGiftCardInfo reads back as 1250 under
            // a culture that uses comma grouping.
            if (txtBoxGiftCardAmount.Text.Length > 0) {
                try
                {
                    newGiftCardAmount = Convert.ToDouble(txtBoxGiftCardAmount.Text.Replace("$", "").Replace(" ", ""));
                }
                catch
                {
                    SalonDB.MyMessageBox.Show("Invalid Point", SalonDB.MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtBoxGiftCardAmount.Focus();
                    bIsGoodData = false;
                    
                    return;
                }
            }
            else
            {
                SalonDB.MyMessageBox.Show("Check the points on the Gift Card.",
                              SalonDB.MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtBoxGiftCardAmount.Focus();
                return;
            }

            // This prompt appears only after every check has passed; answering No leaves both the
            // card and the grid unchanged.
            MessageBoxResult ret = SalonDB.MyMessageBox.Show("Do you want to save the information on this gift card?",
                                                     SalonDB.MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (bIsGoodData && ret == MessageBoxResult.Yes)
            {
                // The new values go into the shared card object before the save is attempted, and
                // they stay there whatever updateGiftCardToDB returns or throws.
                selectedGiftCard.GiftCard_id = newGiftCardId;
                selectedGiftCard.GiftCard_amount = newGiftCardAmount;
                selectedGiftCard.GiftCard_status = txtBoxGiftCardStatus.Text;

                try
                {
                    if (selectedGiftCard.updateGiftCardToDB())
                    {
                        // Rebinding to the full list also ends any search filter; the card is then
                        // reselected by its ID, which may have just changed.
                        dgGiftCards.ItemsSource = pos.giftcardList;
                        dgGiftCards.Items.Refresh();

                        dgGiftCards.SelectedItem = pos.giftcardList.Find(x => x.GiftCard_id == selectedGiftCard.GiftCard_id);
                        dgGiftCards.ScrollIntoView(dgGiftCards.SelectedItem);
                    }
                }
                catch (Exception exp)
                {
                    SalonDB.MyMessageBox.Show(exp.Message, "Error : Update a Gift Card", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Deletes the card whose ID is currently in the detail field, which is not necessarily
        /// selectedGiftCard if the field was edited. The steps are a yes/no prompt, a password
        /// dialog, and a second prompt showing that card's number, balance and registration date.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (SalonDB.MyMessageBox.Show("Are you sure you want to remove this gift card?",
                              SalonDB.MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            
            PasswordWindow popupWindow = new PasswordWindow();

            popupWindow.pos = this.pos;
            popupWindow.ShowDialog();

            // DialogResult is nullable, so any value other than true, including a dialog closed
            // without a result, cancels the delete.
            if (popupWindow.DialogResult != true)
            {
                return;
            }

            // The lookup uses the field's text with dashes and spaces removed, the same form
            // btnUpdate_Click stores as the ID.
            String giftcard_id = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "");

            try
            {
                // If no card has this ID, Find returns null and the next statement throws; the
                // catch below shows that exception's message.
                SalonDB.GiftCard giftcard = pos.giftcardList.Find(x => x.GiftCard_id == giftcard_id);

                if (SalonDB.MyMessageBox.Show("Are you sure you want to remove this card?" + 
                                        "\n" +
                                        "\nGift Card # : " + giftcard.GiftCard_id +
                                        "\nBalance : " + String.Format("{0:$#,##0.00}", giftcard.GiftCard_amount) + 
                                        "\nReg. Date : " + giftcard.GiftCard_reg_date,
                                        SalonDB.MyMessageBox.STR_CONFIRM, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }

                // The list and grid change only after the database delete reports success.
                // RemoveAll drops every listed entry with this ID, and rebinding shows the full
                // list again.
                if (giftcard.deleteGiftCardToDB())
                {
                    pos.giftcardList.RemoveAll(x => x.GiftCard_id == giftcard_id);

                    dgGiftCards.ItemsSource = pos.giftcardList;
                    dgGiftCards.Items.Refresh();

                    clearAllFiled();
                }
            }
            catch (Exception exp)
            {
                SalonDB.MyMessageBox.Show(exp.Message, "btnDelete_Click",
                                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Refunds an unused gift card against the paid order that sold it. The steps run in order:
        /// confirm, look the card up by the field's ID, refuse a used card, ask for the order
        /// number, require a swipe of the same card, load the order, and check that it was paid and
        /// has a Giftcard line for this card. Then an employee is chosen and their password checked
        /// before the database changes and the receipt. An early return before the matching loop
        /// leaves nothing changed; inside the loop, a failure keeps the writes already made.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {


            if (SalonDB.MyMessageBox.Show("Do you want to return this gift card?",
                                      SalonDB.MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            String giftcard_id = txtBoxGiftCardID.Text.Replace("-", "").Replace(" ", "");

            try
            {
                SalonDB.GiftCard giftcard = pos.giftcardList.Find(x => x.GiftCard_id == giftcard_id);

                // Only the used flag decides whether a card may be returned; its balance is not
                // checked here.
                if (giftcard.GiftCard_used == SalonDB.Global.GIFTCARD_USED_USED)
                {
                    SalonDB.MyMessageBox.Show("This card was used. You cannot return this card.",
                                      SalonDB.MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Enter Order No
                PopupGetNumberWindow popupGetNumber = new PopupGetNumberWindow();
                popupGetNumber.pos = this.pos;
                popupGetNumber.titleName = "Enter Order #";
                popupGetNumber.ShowDialog();

                if (popupGetNumber.DialogResult != true)
                {
                    return;
                }
                // The order number is kept as text and converted later; a non-numeric entry makes
                // Convert.ToUInt64 throw, and the catch below shows the error.
                string strOrderNo = popupGetNumber.returnValue;

                PopupSwipeCardWindow popupWindow = new PopupSwipeCardWindow();
                popupWindow.pos = this.pos;
                popupWindow.title = "SWIPE GIFT CARD";
                popupWindow.message = "Please swipe the Gift Card.";
                popupWindow.ShowDialog();

                // If the swipe dialog yields no card, the return is cancelled without a message.
                if(popupWindow.newCard == null)
                    return;

                // Both lookups search the same list by ID, so they find the same card only when
                // the swiped account number equals the field's ID. A swipe of an unknown card
                // yields null and fails the match.
                SalonDB.GiftCard swipedGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == popupWindow.newCard.CardAccountNumber);

                if (giftcard != swipedGiftCard)
                {
                    SalonDB.MyMessageBox.Show("Card number does not match.",
                                      SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }                

                SalonDB.Order order = new SalonDB.Order();

                order.GetOneOrderFromOrderID(Convert.ToUInt64(strOrderNo));

                // An Order_id of 0 or a payment time of DateTime.MinValue, the value
                // Convert.ToDateTime(null) gives, is treated as an order that was not found or
                // never paid.
                if (order.Order_id == 0 || order.DateTime_payment == Convert.ToDateTime(null))
                {
                    SalonDB.MyMessageBox.Show("Order number does not exist.",
                                      SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Counts the order lines that sold this card, matched by order ID, the item type
                // text "Giftcard" and the card ID. The count only decides whether to go on; the
                // loop further down repeats the same test.
                int orderExistGiftCard = 0;
                foreach (SalonDB.OrderDetail ordObj in order.OrderDetail )
                {
                    if (ordObj.Order_id == Convert.ToInt64(strOrderNo) && 
                        ordObj.Item_type == "Giftcard" && 
                        ordObj.GiftCard_id == swipedGiftCard.GiftCard_id)
                    {
                        orderExistGiftCard++;
                    }
                }

                if (orderExistGiftCard == 0)
                {
                    SalonDB.MyMessageBox.Show("Gift card cannot be found in the \"order list\".\n" +
                                              "Gift Card # : " + swipedGiftCard.GiftCard_id + 
                                              "\nOrder # : " + order.Order_id, 
                                              SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The chosen employee must then pass a password check bound to that employee
                // through checkEmployee. A cancelled choice, a null selection or a failed password
                // each return before anything is written.
                SalonDB.Employee selectedEmployee = new SalonDB.Employee();
                EmployeeSelectWindow windowEmployee = new EmployeeSelectWindow();
                windowEmployee.employeeList = this.pos.employeeList;
                windowEmployee.title = "SELECT EMPLOYEE";
                windowEmployee.ShowDialog();

                if (windowEmployee.DialogResult.HasValue && windowEmployee.DialogResult.Value == true)
                {
                    selectedEmployee = windowEmployee.selectedEmployee;

                    if (selectedEmployee != null)
                    {
                        PasswordWindow popupWindow1 = new PasswordWindow();

                        popupWindow1.pos = this.pos;
                        popupWindow1.checkEmployee = selectedEmployee;
                        popupWindow1.ShowDialog();

                        if (popupWindow1.DialogResult != true)
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                // Collects the reversing lines written below so that the receipt lists exactly
                // what was undone.
                ObservableCollection<SalonDB.OrderDetail> OrdList = new ObservableCollection<SalonDB.OrderDetail>();

                // Every line matching the same test as the count above is reversed. If the order
                // sold this card on more than one line, the whole sequence of prompts and writes
                // runs once per line.
                foreach (SalonDB.OrderDetail ordObj in order.OrderDetail)
                {
                    if (ordObj.Order_id == Convert.ToInt64(strOrderNo) && 
                        ordObj.Item_type == "Giftcard" && 
                        ordObj.GiftCard_id == swipedGiftCard.GiftCard_id)
                    {
                        if (SalonDB.MyMessageBox.Show("Are you sure you want to remove this card?" +
                                        "\n" +
                                        "\nGift Card : " + swipedGiftCard.GiftCard_id +
                                        "\nBalance : " + String.Format("{0:$#,##0.00}", swipedGiftCard.GiftCard_amount) +
                                        "\nReg. Date : " + swipedGiftCard.GiftCard_reg_date,
                                        SalonDB.MyMessageBox.STR_CONFIRM, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // Either the cash payment or the credit-card payment must cover the card's
                        // current balance on its own. For example, a $50 card on an order paid $30
                        // cash and $30 credit is refused, even though the two together cover it.
                        if (order.Payment_method_cash >= swipedGiftCard.GiftCard_amount ||
                            order.Payment_method_creditcard >= swipedGiftCard.GiftCard_amount)
                        {

                        }
                        else
                        {
                            SalonDB.MyMessageBox.Show("It can't void gift card. Because it isn't enough paid cash or credit card amount.",
                                              SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // Writes happen in this order: delete the card, add the history row, add
                        // the reversing order line, then save the order totals. Each step runs
                        // only if the one before succeeded, and a later failure does not undo an
                        // earlier write.
                        if (swipedGiftCard.deleteGiftCardToDB())
                        {
                            pos.giftcardList.Remove(swipedGiftCard);
                        }
                        else
                        {
                            SalonDB.MyMessageBox.Show("It can't refund gift card. Because it is failed to remove a gift card in DB.",
                                                      SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // The history row records a refund with the card's balance at this moment,
                        // the approving employee, and the customer from the original order line.
                        SalonDB.GiftCardHistory ghist = new SalonDB.GiftCardHistory();
                        ghist.GiftCard_id = swipedGiftCard.GiftCard_id;
                        ghist.GiftCard_action = SalonDB.Global.GIFTCARD_PROCESS_REFUND;
                        ghist.GiftCard_use_date = DateTime.Now;
                        ghist.GiftCard_remained_amount = swipedGiftCard.GiftCard_amount;
                        ghist.GiftCard_use_employee_id = selectedEmployee.Employee_id;
                        ghist.GiftCard_use_customer_id = ordObj.Customer_id;
                        if (ghist.addGiftCardHistoryToDB())
                        {
                            pos.giftcardhistoryList.Add(ghist);
                        }
                        else
                        {
                            SalonDB.MyMessageBox.Show("Gift Card History cannot be deleted from the database. Check the database.",
                                              SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // The reversing line copies the original line with price and quantity both
                        // negated, so price 50 and quantity 1 become -50 and -1. The approving
                        // employee is recorded as the controlling employee.
                        SalonDB.OrderDetail orderDetail = new SalonDB.OrderDetail();

                        orderDetail.Order_id = ordObj.Order_id;
                        orderDetail.Item_id = ordObj.Item_id;
                        orderDetail.Item_price = ordObj.Item_price * -1;
                        orderDetail.Item_qty = ordObj.Item_qty * -1;
                        orderDetail.Item_type = ordObj.Item_type;
                        orderDetail.Employee_id = ordObj.Employee_id;
                        orderDetail.Customer_id = ordObj.Customer_id;
                        orderDetail.Item_description = ordObj.Item_description;
                        orderDetail.GiftCard_id = swipedGiftCard.GiftCard_id;
                        orderDetail.GiftCard = swipedGiftCard;
                        orderDetail.Item_description = ordObj.Item_description;
                        orderDetail.Control_employee_id = selectedEmployee.Employee_id;
                        orderDetail.Control_employee_name = selectedEmployee.Employee_name;
                        orderDetail.Item_description = ordObj.Item_description;

                        if (orderDetail.addOrderDetailToDB() == false)
                        {
                            SalonDB.MyMessageBox.Show("It can't refund gift card. Because it is failed to add order detail information.",
                                                      SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }


                        // Each total drops by the card's current balance rather than the line's
                        // sale price, and the gift card count drops by one. For example, refunding
                        // a $50 card on a $120 order leaves subtotal, total, payment total and
                        // tendered each at $70.
                        order.Order_giftcard_qty--;
                        order.Order_giftcard_subtotal -= swipedGiftCard.GiftCard_amount;
                        order.Order_subtotal -= swipedGiftCard.GiftCard_amount;
                        order.Order_total -= swipedGiftCard.GiftCard_amount;
                        order.Payment_total_amount -= swipedGiftCard.GiftCard_amount;
                        order.Tendered -= swipedGiftCard.GiftCard_amount;

                        // Only one payment method is reduced: cash when it covers the balance,
                        // otherwise credit card. The check at the top of this iteration ensures
                        // one of them does.
                        if (order.Payment_method_cash >= swipedGiftCard.GiftCard_amount ||
                            order.Payment_method_creditcard >= swipedGiftCard.GiftCard_amount)
                        {
                            if (order.Payment_method_cash >= swipedGiftCard.GiftCard_amount)
                            {
                                order.Payment_method_cash -= swipedGiftCard.GiftCard_amount;
                            }
                            else if (order.Payment_method_creditcard >= swipedGiftCard.GiftCard_amount)
                            {
                                order.Payment_method_creditcard -= swipedGiftCard.GiftCard_amount;
                            }
                        }

                        // The order row is saved last; the grid refresh, panel clearing and
                        // receipt line below happen only if this save succeeds.
                        if (order.updateOrderToDB() == false)
                        {
                            SalonDB.MyMessageBox.Show("Failed update order DB", SalonDB.MyMessageBox.STR_ERROR,
                                                       MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        dgGiftCards.ItemsSource = pos.giftcardList;
                        dgGiftCards.Items.Refresh();

                        clearAllFiled();

                        OrdList.Add(orderDetail);
                    }
                }

                
                SalonDB.Order void_order = new SalonDB.Order();
                void_order.GetLastOrderInfo();

                // The receipt is printed only when pos has a receipt printer, and only after every
                // matching line has gone through without an early return. It receives the
                // reversing lines and the adjusted order.
                if (this.pos.receiptPrint != null)
                {
                    this.pos.receiptPrint.printReceipt(OrdList, order, OposReceiptPrint.ACTION.VOID_GIFTCARD_CUSTOMER);
                }
            }
            catch (Exception exp)
            {
                SalonDB.MyMessageBox.Show(exp.Message, "btnDelete_Click",
                                  MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// With no selection, SelectedIndex is -1, which is below Count, so this first branch still
        /// runs: selectedGiftCard becomes null and the panel keeps its previous text. The else
        /// branch is reached only when the index is at or beyond Count.
        /// </summary>
        private void dgGiftCard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((DataGrid)sender).SelectedIndex < dgGiftCards.Items.Count)
            {
                selectedGiftCard = (SalonDB.GiftCard)((DataGrid)sender).SelectedItem;

                if (selectedGiftCard != null)
                    fillGiftCardInfo(selectedGiftCard);

                // SelectionChanged is a bubbling routed event; marking it handled stops it from
                // reaching parent elements.
                e.Handled = true;
            }

            else
            {
                selectedGiftCard = null;
                clearAllFiled();
            }
        }

        /// <summary>
        /// Removes the %GIFT1 marker from the keyword box itself, then strips dashes, parentheses,
        /// spaces and dots from the keyword, so "1234-5678" finds IDs that contain "12345678". The
        /// keyword is escaped before the case-insensitive regex test, so characters such as + or *
        /// match literally. An empty keyword restores the full list.
        /// </summary>
        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            txtBoxKeyword.Text = txtBoxKeyword.Text.Replace("%GIFT1", "");
            String keyword = txtBoxKeyword.Text.ToLower();
            keyword = keyword.Replace("-", "")
                             .Replace("(", "")
                             .Replace(")", "")
                             .Replace(" ", "")
                             .Replace(".", "");
                             
            filteredGiftCardList.Clear();

            if (!String.IsNullOrEmpty(keyword))
            {
                foreach (SalonDB.GiftCard entity in pos.giftcardList)
                {
                    if (Regex.IsMatch(entity.GiftCard_id.ToString() , Regex.Escape(keyword), RegexOptions.IgnoreCase))
                    {
                        filteredGiftCardList.Add(entity);
                    }
                }
                // The grid now shows the filtered list. Add, update, delete and view-all each
                // rebind to the full list, which ends the filter.
                dgGiftCards.ItemsSource = filteredGiftCardList;
            }
            else
            {
                dgGiftCards.ItemsSource = pos.giftcardList;
            }

            this.dgGiftCards.Items.Refresh();
        }

        /// <summary>
        /// Does nothing when no card is selected; otherwise it opens the history dialog for the
        /// selected card.
        /// </summary>
        private void btnViewGiftCardHistory_Click(object sender, RoutedEventArgs e)
        {
            if (selectedGiftCard == null)
            {
                return;
            }

            GiftCardHistoryWindow wind = new GiftCardHistoryWindow();
            wind.pos = this.pos;
            wind.selectedGiftCard = selectedGiftCard;

            wind.ShowDialog();
        }

        /// <summary>
        /// Sends a synthetic Up key-down through the WPF input manager, so the element with
        /// keyboard focus reacts as if the key had been pressed.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            var e1 = new System.Windows.Input.KeyEventArgs(Keyboard.PrimaryDevice,
                  Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up)
                       { RoutedEvent = Keyboard.KeyDownEvent };
            InputManager.Current.ProcessInput(e1);
            e.Handled = true;
        }

        /// <summary>
        /// Same as btnArrowUp_Click, but with the Down key.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            var e2 = new System.Windows.Input.KeyEventArgs(Keyboard.PrimaryDevice,
                Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down)
                { RoutedEvent = Keyboard.KeyDownEvent };
            InputManager.Current.ProcessInput(e2);
            e.Handled = true;
        }

        /// <summary>
        /// Focuses the grid and makes the first selected cell current before sending Page Down, so
        /// the key moves from the selected row. With no selection, SelectedCells[0] throws, and the
        /// error is shown in a message box.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                dgGiftCards.Focus();
                dgGiftCards.CurrentCell = dgGiftCards.SelectedCells[0];
                var e1 = new System.Windows.Input.KeyEventArgs(Keyboard.PrimaryDevice,
                                        Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next)
                                        {RoutedEvent = Keyboard.KeyDownEvent};
                InputManager.Current.ProcessInput(e1);                
            }
            catch (Exception exp)
            {
                SalonDB.MyMessageBox.Show(exp.Message,
                        SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Page Up counterpart of btnArrowPageDown_Click; it likewise needs a selected cell.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                dgGiftCards.Focus();
                dgGiftCards.CurrentCell = dgGiftCards.SelectedCells[0];
                var e1 = new System.Windows.Input.KeyEventArgs(Keyboard.PrimaryDevice,
                                        Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior)
                                        {RoutedEvent = Keyboard.KeyDownEvent};
                InputManager.Current.ProcessInput(e1);                
            }
            catch (Exception exp)
            {
                SalonDB.MyMessageBox.Show(exp.Message,
                        SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Selects row 0 and makes it the current cell so the arrow and page buttons have a
        /// starting point; on an empty grid it does nothing.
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

        /// <summary>
        /// Ends any search by rebinding to the full list and selecting its first row; the keyword
        /// box keeps its text.
        /// </summary>
        private void btnViewAll_Click(object sender, RoutedEventArgs e)
        {
            dgGiftCards.ItemsSource = pos.giftcardList;
            dgGiftCards.Items.Refresh();

            selectFirstCell();
        }
    }
}
