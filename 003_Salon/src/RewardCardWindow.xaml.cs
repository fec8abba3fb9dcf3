/*
 * Shows the POS's reward cards in a grid and lets staff add, edit, remove and search them, view
 * their history, filter them by expiry month and email the customers shown. Window_Loaded copies
 * each linked customer's saved points into the card amounts before binding pos.rewardcardList.
 * Selecting a row fills the editor through fillRewardCardInfo, which also records
 * originalRewardCardAmount for the update handler. Update and delete write to the database first
 * and change the in-memory lists, customers and history only after that succeeds. The grid's
 * ItemsSource is switched between the full list, search results and expiry filters, and email uses
 * whichever rows are showing.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace Salon
{
    /// <summary>
    /// RewardCardWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RewardCardWindow : Window
    {
        /// <summary>
        /// Shared POS state holding the card, customer and history lists and the config. The caller
        /// must set it before the window loads, because every handler reads from it.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Card bound to the current grid row. The update and history buttons do nothing useful
        /// while it is null.
        /// </summary>
        private RewardCard selectedRewardCard;
        /// <summary>
        /// Customer's saved points when the row was selected. btnUpdate_Click subtracts it from the
        /// entered amount to log the change.
        /// </summary>
        private double originalRewardCardAmount;
        /// <summary>
        /// Reused by every search: it is cleared and refilled each time, so the grid shows only the
        /// latest matches.
        /// </summary>
        private List<RewardCard> filteredRewardCardList = new List<RewardCard>();

        public RewardCardWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Card amounts are refreshed from the customers' saved points, which are what the
            // window treats as a card's balance. A card that no customer points to keeps its
            // stored amount.
            foreach (RewardCard rc in pos.rewardcardList)
            {
                // The match is on the customer's reward card ID, whereas fillRewardCardInfo looks
                // the customer up by the card's customer ID.
                Customer c = pos.customerList.Find(x => x.Customer_reward_card_id == rc.RewardCard_id);
                if (rc != null && c != null)
                {
                    rc.RewardCard_amount = c.Customer_saved_point;
                }
            }
            dgCards.ItemsSource = pos.rewardcardList;
            // Selecting the first row raises SelectionChanged, which fills the detail fields.
            selectFirstCell();
        }

        private void clearAllFields()
        {
            txtBoxRewardCardID.Text = string.Empty;
            txtBoxCustomerID.Text = string.Empty;
            txtBoxCustomerName.Text = string.Empty;
            txtBoxRewardCardAmount.Clear();
            // The status combo is reset to its first entry rather than left blank.
            txtBoxRewardCardStatus.SelectedIndex = 0;
            txtBoxRewardCardRegDate.Content = "";
            txtBoxRewardCardLastUseDate.Content = "";
            txtBoxRewardCardRenewedDate.Content = "";
            txtBoxRewardCardExpireDate.Content = "";
        }

        private void fillRewardCardInfo(RewardCard rewardcard)
        {
            txtBoxRewardCardID.Text = string.Format("{0}", rewardcard.RewardCard_id);
            // A card whose customer ID is the removed-card marker shows an empty customer ID
            // instead of the marker value.
            if (rewardcard.RewardCard_customer_id == Global.CARD_REMOVED_CUSTOMERID)
            {
                txtBoxCustomerID.Text = string.Empty;
            }
            else
            {
                txtBoxCustomerID.Text = rewardcard.RewardCard_customer_id.ToString();
            }


            // Points come from the customer found by the card's customer ID. With no customer, the
            // amount box is left empty, and an update then stops at the "Check the points"
            // message.
            Customer c = pos.customerList.Find(x => x.Customer_id == rewardcard.RewardCard_customer_id);
            if (c != null)
            {
                txtBoxCustomerName.Text = string.Format("{0}", c.Customer_name);
                txtBoxRewardCardAmount.Text = string.Format("{0:#,###,##0.00}", c.Customer_saved_point);
                // This is the baseline for the Edit history amount in btnUpdate_Click. It is 0
                // when no customer is found for the card.
                originalRewardCardAmount = c.Customer_saved_point;
            }
            else
            {
                txtBoxCustomerName.Text = string.Empty;
                txtBoxRewardCardAmount.Text = string.Empty;
                originalRewardCardAmount = 0;
            }
            txtBoxRewardCardStatus.Text = rewardcard.RewardCard_status;

            txtBoxRewardCardRegDate.Content = string.Format("{0:MM/dd/yyyy hh:mm tt}", rewardcard.RewardCard_reg_date);
            // Convert.ToDateTime(null) gives DateTime.MinValue, so an unset last-use or renew date
            // shows as blank.
            txtBoxRewardCardLastUseDate.Content = rewardcard.RewardCard_last_use_date == Convert.ToDateTime(null) ? "" : string.Format("{0:MM/dd/yyyy hh:mm tt}", rewardcard.RewardCard_last_use_date);
            txtBoxRewardCardRenewedDate.Content = rewardcard.RewardCard_renew_date == Convert.ToDateTime(null) ? "" : string.Format("{0:MM/dd/yyyy hh:mm tt}", rewardcard.RewardCard_renew_date);

            // Expiry counts from the later of the registration and renew dates. For example,
            // registered 03/01/2020, renewed 05/10/2022 and reward_expire_years 2 give 05/10/2024.
            // When the dates are equal, the registration date is used.
            if (rewardcard.RewardCard_reg_date >= rewardcard.RewardCard_renew_date)
            {
                txtBoxRewardCardExpireDate.Content = string.Format("{0:MM/dd/yyyy hh:mm tt}", rewardcard.RewardCard_reg_date.AddYears(pos.posSystemConfig.reward_expire_years));
            }
            else
            {
                txtBoxRewardCardExpireDate.Content = string.Format("{0:MM/dd/yyyy hh:mm tt}", rewardcard.RewardCard_renew_date.AddYears(pos.posSystemConfig.reward_expire_years));
            }

        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The new-card window gets the same pos. This handler adds nothing itself: it
            // refreshes the grid and looks up w.newRewardCard's ID in pos.rewardcardList, so
            // SelectedItem is null if that ID is not there.
            RewardCardNewWindow w = new RewardCardNewWindow();
            w.pos = this.pos;
            w.ShowDialog();
            if (w.DialogResult == true)
            {
                dgCards.ItemsSource = pos.rewardcardList;
                dgCards.Items.Refresh();
                dgCards.SelectedItem= pos.rewardcardList.Find(x => x.RewardCard_id == w.newRewardCard.RewardCard_id);
                dgCards.ScrollIntoView(dgCards.SelectedItem);
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            bool isValid;
            if (selectedRewardCard == null)
            {
                MyMessageBox.Show("Select a Reward Card from the list.", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            isValid = true;
            string newRewardCardID = string.Empty;
            double newRewardCardAmount = 0;
            // Dashes and spaces are removed before the length check. "1234-5678 90" becomes
            // "1234567890" (10 characters) and passes, while an 11-character result is rejected.
            if ((txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "").Length <= 10))
                newRewardCardID = txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "");
            else
            {
                MyMessageBox.Show("Check the Reward Card ID.", "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtBoxRewardCardID.Focus();
                return;
            }

            if (txtBoxRewardCardAmount.Text.Length > 0)
            {
                try
                {
                    newRewardCardAmount = Convert.ToDouble(txtBoxRewardCardAmount.Text);
                }
                catch
                {
                    MyMessageBox.Show("Invalid Point", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    txtBoxRewardCardAmount.Focus();
                    isValid = false;
                    return;
                }
            }
            else
            {
                MyMessageBox.Show("Check the points on the card.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtBoxRewardCardAmount.Focus();
                return;
            }

            MessageBoxResult result = MyMessageBox.Show("Do you want to save the information on this reward card?", MyMessageBox.STR_CONFIRM, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (isValid && result == MessageBoxResult.Yes)
            {
                // The card ID can be changed here, since the edited text box value replaces it
                // before the database update.
                selectedRewardCard.RewardCard_id = newRewardCardID;
                selectedRewardCard.RewardCard_amount = newRewardCardAmount;
                selectedRewardCard.RewardCard_status = txtBoxRewardCardStatus.Text;
                // Saving stamps the renew date as now. This restarts the expiry computed in
                // fillRewardCardInfo and filterExpiredData.
                selectedRewardCard.RewardCard_renew_date = DateTime.Now;
                selectedRewardCard.RewardCard_amount = 0;

                try
                {
                    // The customer points, history and grid refresh run only when the card update
                    // returns true. A false return ends without a message.
                    if (selectedRewardCard.updateRewardCardToDB())
                    {
                        Customer customer = pos.customerList.Find(x => x.Customer_id == selectedRewardCard.RewardCard_customer_id);
                        if (customer != null)
                        {
                            // The new points are stored on the customer record, which the resync
                            // loop below copies back into the card amounts.
                            customer.Customer_saved_point = Convert.ToDouble(txtBoxRewardCardAmount.Text);
                            customer.updateRewardCardToDB();
                        }

                        //Add History
                        RewardCardHistory history = new RewardCardHistory();
                        history.RewardCard_id = selectedRewardCard.RewardCard_id;
                        history.Customer_id = selectedRewardCard.RewardCard_customer_id;
                        history.Customer_Name = selectedRewardCard.RewardCard_customer_name;
                        history.RewardCard_use_date = DateTime.Now;
                        // The logged change is the new amount minus the amount at selection. For
                        // example, 120.00 edited to 150.00 logs 30 used and 150 remaining, and a
                        // lowered amount logs a negative value.
                        history.RewardCard_used_point = Convert.ToDouble(txtBoxRewardCardAmount.Text) - originalRewardCardAmount; 
                        history.RewardCard_remained_point = Convert.ToDouble(txtBoxRewardCardAmount.Text);
                        history.Process_type = "Edit";
                        if (history.addRewardCardHistoryToDB())
                        {
                            // The history entry joins the in-memory list only after its database
                            // insert succeeds.
                            pos.rewardcardhistoryList.Add(history);
                        }

                        // This is the same customer-to-card resync as Window_Loaded, so the grid
                        // shows the new points.
                        foreach (RewardCard rc in pos.rewardcardList)
                        {
                            Customer c = pos.customerList.Find(x => x.Customer_reward_card_id == rc.RewardCard_id);
                            if (rc != null && c != null)
                            {
                                rc.RewardCard_amount = c.Customer_saved_point;
                            }
                        }

                        dgCards.ItemsSource = pos.rewardcardList;
                        dgCards.Items.Refresh();
                        // The row is reselected by the card's current ID, which may have just been
                        // edited, to keep it visible.
                        dgCards.SelectedItem = pos.rewardcardList.Find(x => x.RewardCard_id == selectedRewardCard.RewardCard_id);
                        dgCards.ScrollIntoView(dgCards.SelectedItem);
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Update Card", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is read or changed unless the user confirms.
            if (MyMessageBox.Show("Do you want to remove this card number?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // The card to remove is taken from the ID text box, normalised as in the update, not
            // from selectedRewardCard.
            string rewardcard_id = txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "");

            try
            {
                RewardCard rewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == rewardcard_id);
                if (rewardCard.deleteRewardCardToDB())
                {
                    // RemoveAll drops every in-memory entry with that ID, not only the first.
                    pos.rewardcardList.RemoveAll(x => x.RewardCard_id == rewardcard_id);

                    dgCards.ItemsSource = pos.rewardcardList;
                    dgCards.Items.Refresh();
                    clearAllFields();

                    RewardCardHistory history = new RewardCardHistory();
                    history.RewardCard_id = rewardCard.RewardCard_id;
                    history.Customer_id = rewardCard.RewardCard_customer_id;
                    history.Customer_Name = rewardCard.RewardCard_customer_name;
                    history.RewardCard_use_date = DateTime.Now;
                    // The remaining point is the card amount as last synced from the customer.
                    history.RewardCard_remained_point = rewardCard.RewardCard_amount;
                    history.Process_type = "Remove";
                    // The customer is unlinked from the card only if the history insert succeeds.
                    if (history.addRewardCardHistoryToDB())
                    {
                        pos.rewardcardhistoryList.Add(history);
                        Customer customer = pos.customerList.Find(x => x.Customer_id == history.Customer_id);
                        if (customer != null)
                        {
                            // Emptying the customer's reward card ID means the amount resync no
                            // longer matches this customer to any card.
                            customer.Customer_reward_card_id = string.Empty;
                            customer.updateCustomerToDB();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "btnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }
        private void dgRewardCard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid dg = ((DataGrid)sender);
            if (dg.SelectedIndex < dgCards.Items.Count)
            {
                // SelectedItem is cast straight to RewardCard, so the grid must only ever be bound
                // to RewardCard lists, as every ItemsSource assignment here is.
                selectedRewardCard = (RewardCard)((DataGrid)sender).SelectedItem;
                if (selectedRewardCard != null)
                {
                    fillRewardCardInfo(selectedRewardCard);
                }
                // Marking the event handled stops the routed SelectionChanged from bubbling to
                // parent elements.
                e.Handled = true;
            }
            else
            {
                // Out of range, the editor is cleared and the update and history buttons have no
                // card to act on.
                selectedRewardCard = null;
                clearAllFields();
            }
        }

        /// <summary>
        /// Opens the popup keyboard with the text box's current text and writes the result back.
        /// Line breaks are stripped from the result, so the box always holds a single line. The
        /// sender is cast to TextBox, so it may only be attached to text boxes.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)sender).Name;
            string text = ((TextBox)sender).Text;

            PopupKeyboardWindow w = new PopupKeyboardWindow();
            w.pos = pos;
            w.threadMSR = true;
            w.Options = 4;
            w.inputText = text;
            w.ShowDialog();

            ((TextBox)sender).Text = w.inputText.ToString().Replace("\r", "").Replace("\n", "");


            // Moving focus to the Close button takes it off the text box, so the user has to focus
            // the box again to reopen the keyboard.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            string strFind = txtBoxKeyword.Text.ToLower();
            // Punctuation is stripped so a keyword typed as "123-456" matches a stored "123456".
            // The rest is matched as literal text, case-insensitively, anywhere in the ID.
            strFind = strFind.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Replace(".", "");

            // An empty keyword skips the loop and restores the full list.
            filteredRewardCardList.Clear();
            if (!string.IsNullOrEmpty(strFind))
            {
                foreach (RewardCard r in pos.rewardcardList)
                {
                    // Regex.Escape makes the keyword literal, so characters such as "+" or "*"
                    // that survive the stripping match themselves rather than acting as patterns.
                    if (Regex.IsMatch(r.RewardCard_id.ToString(), Regex.Escape(strFind), RegexOptions.IgnoreCase))
                    {
                        filteredRewardCardList.Add(r);
                    }
                }
                dgCards.ItemsSource = filteredRewardCardList;
            }
            else
            {
                dgCards.ItemsSource = pos.rewardcardList;
            }
            dgCards.Items.Refresh();
        }

        private void btnViewRewardCardHistory_Click(object sender, RoutedEventArgs e)
        {
            if (selectedRewardCard == null)
                return;
            RewardCardHistoryWindow w = new RewardCardHistoryWindow();
            w.pos = this.pos;
            w.selectedRewardCard = selectedRewardCard;
            w.ShowDialog();
        }

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // The synthesised Up key goes to whatever element currently has keyboard focus, which
            // moves the grid row when the grid is focused.
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;

                dgCards.Focus();
                // Focus and CurrentCell are set first so the synthesised key acts on the grid.
                // With no selected cell, index 0 throws and the catch shows the message.
                dgCards.CurrentCell = dgCards.SelectedCells[0];
                // Key.Next is the Page Down key.
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent });
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;

                dgCards.Focus();
                dgCards.CurrentCell = dgCards.SelectedCells[0];
                // Key.Prior is the Page Up key.
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent });
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void selectFirstCell()
        {
            // On an empty list, nothing is selected and focus is left where it is.
            if (dgCards.Items.Count > 0)
            {
                dgCards.SelectedIndex = 0;
                dgCards.Focusable = true;
                dgCards.Focus();
                // Setting CurrentCell gives keyboard navigation and the page buttons a starting
                // cell.
                dgCards.CurrentCell = dgCards.SelectedCells[0];
            }
        }

        /// <summary>
        /// Shows the full list again after a search or month filter, though the month combo keeps
        /// its selection.
        /// </summary>
        private void btnViewAll_Click(object sender, RoutedEventArgs e)
        {
            dgCards.ItemsSource = pos.rewardcardList;
            dgCards.Items.Refresh();
            selectFirstCell();
        }

        private void cboMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            filterExpiredData();
        }

        private void filterExpiredData()
        {
            // 0 means the full list, 100 means cards whose status is "Expired", and 1–12 means
            // cards expiring in that month of the current year.
            int intFilterMonth = 0;
            int intFilterYear = DateTime.Today.Year;

            try
            {
                if (cboMonth.SelectedIndex < 0)
                    return;

                // The item text must match a case exactly. Any other text leaves 0, which shows
                // the full list.
                switch (((ComboBoxItem)cboMonth.SelectedItem).Content.ToString())
                {
                    case "All":
                        intFilterMonth = 100;
                        break;
                    case "Jan":
                        intFilterMonth = 1;
                        break;
                    case "Feb":
                        intFilterMonth = 2;
                        break;
                    case "Mar":
                        intFilterMonth = 3;
                        break;
                    case "Apr":
                        intFilterMonth = 4;
                        break;
                    case "May":
                        intFilterMonth = 5;
                        break;
                    case "Jun":
                        intFilterMonth = 6;
                        break;
                    case "Jul":
                        intFilterMonth = 7;
                        break;
                    case "Aug":
                        intFilterMonth = 8;
                        break;
                    case "Sep":
                        intFilterMonth = 9;
                        break;
                    case "Oct":
                        intFilterMonth = 10;
                        break;
                    case "Nov":
                        intFilterMonth = 11;
                        break;
                    case "Dec":
                        intFilterMonth = 12;
                        break;
                    case "Clear":
                        intFilterMonth = 0;
                        break;
                }

                // The month filter recomputes expiry as fillRewardCardInfo does and matches it
                // against the current year and the chosen month. For example, in 2024 with "Jun"
                // and reward_expire_years 2, it shows cards whose later registration or renew date
                // falls in June 2022.
                if (intFilterMonth == 0)
                    dgCards.ItemsSource = pos.rewardcardList;
                else if (intFilterMonth == 100)
                {
                    // "All" filters on the stored status text, not on dates.
                    dgCards.ItemsSource = pos.rewardcardList.FindAll(x => x.RewardCard_status == "Expired");
                }
                else
                    dgCards.ItemsSource = pos.rewardcardList.FindAll(x => (x.RewardCard_reg_date >= x.RewardCard_renew_date ? x.RewardCard_reg_date : x.RewardCard_renew_date).AddYears(pos.posSystemConfig.reward_expire_years).Year == intFilterYear && (x.RewardCard_reg_date >= x.RewardCard_renew_date ? x.RewardCard_reg_date : x.RewardCard_renew_date).AddYears(pos.posSystemConfig.reward_expire_years).Month == intFilterMonth);
            }
            catch (Exception ex)
            {
                // Any exception from the cast or the filter is shown in a plain message box, and
                // the grid keeps its previous source.
                MessageBox.Show("SendTextReady-getReadyDataFromDB() : " + ex.Message.ToString());
            }

        }


        /// <summary>
        /// Emails the customers of the rows currently in the grid, so the recipients follow
        /// whatever search or filter set ItemsSource. A month item other than "Clear" must be
        /// selected.
        /// </summary>
        private void btnEmail_Click(object sender, RoutedEventArgs e)
        {
            if (dgCards.Items.Count == 0)
                return;

            ComboBoxItem typeItem = (ComboBoxItem)this.cboMonth.SelectedItem;
            if (typeItem == null)
                return;

            if (typeItem.Content.ToString() == "")
                return;

            if (typeItem.Content.ToString() == "Clear")
            {
                return;
            }


            try
            {
                List<Customer> customers = new List<Customer>();
                for (int row = 0; row < dgCards.Items.Count; row++)
                {
                    RewardCard rc = (RewardCard)dgCards.Items[row];
                    // A row whose customer ID matches no customer is skipped. A customer linked to
                    // several shown cards is added once per card.
                    Customer c = pos.customerList.Find(x => x.Customer_id == rc.RewardCard_customer_id);
                    if (c != null)
                        customers.Add(c);
                }

                // No email window opens when no shown card has a customer.
                if (customers.Count > 0) 
                {
                    EmailWindowRichEx w = new EmailWindowRichEx(pos);
                    w.EmailKinds = "RewardExpired";
                    w.Customers = customers;
                    w.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void dgCards_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {

        }
    }
}
