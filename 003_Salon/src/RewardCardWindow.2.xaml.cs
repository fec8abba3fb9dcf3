/*
 * A full-screen WPF window for viewing, searching, editing and removing reward cards, all held in
 * the shared lists of the `pos` object that the caller must assign before the window loads.
 * Picking a row in the grid copies that card and its linked customer's points into the edit
 * fields. Update and delete write to the database first and then change the in-memory lists only
 * when those writes succeed. Each edit or removal also adds a history record, which is kept in
 * `pos.rewardcardhistoryList`. The on-screen arrow and page buttons send simulated key presses, so
 * a touch screen can move through the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using SalonDB;
using System.Drawing;
using System.Drawing.Printing;

namespace Salon
{
    /// <summary>
    /// Interaction logic for RewardCardWindow.xaml
    /// </summary>
    public partial class RewardCardWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale state: the card, customer and history lists are read from here and
        /// changed in place. Window_Loaded reads it right away, so it must be set before the window
        /// is shown.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Holds the search results. It is cleared and refilled on every search, and it becomes the
        /// grid source only while a keyword is active.
        /// </summary>
        List<RewardCard> filteredRewardCardList = new List<RewardCard>();
        /// <summary>
        /// Card from the current grid row, or null. Update and View History do nothing useful while
        /// it is null.
        /// </summary>
        RewardCard selectedRewardCard;
        /// <summary>
        /// Customer's point balance as it was when the card was last shown. Update logs the change
        /// against this value. When no linked customer is found, the card's own amount is used.
        /// </summary>
        double originalRewardCardAmount;
        public RewardCardWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid is bound straight to the shared list, so other code that changes that list
            // only shows up after Items.Refresh.
            dgCards.ItemsSource = pos.rewardcardList;
            selectFirstCell();
        }

        private void clearAllFiled()
        {
            txtBoxRewardCardID.Text = string.Empty;
            txtBoxCustomerID.Text = string.Empty;
            txtBoxCustomerName.Text = string.Empty;
            txtBoxRewardCardAmount.Clear();
            // Status goes back to its first entry rather than to a blank.
            txtBoxRewardCardStatus.SelectedIndex = 0;
            txtBoxRewardCardRegDate.Content = "";
            txtBoxRewardCardLastUseDate.Content = "";
        }

        private void fillRewardCardInfo(RewardCard rewardcard)
        {
            txtBoxRewardCardID.Text = string.Format("{0}", rewardcard.RewardCard_id);
            // A card marked with the removed-customer ID shows an empty customer box. The customer
            // lookup below still runs with that ID.
            if (rewardcard.RewardCard_customer_id == Global.CARD_REMOVED_CUSTOMERID)
            {
                txtBoxCustomerID.Text = string.Empty;
            }
            else
            {
                txtBoxCustomerID.Text = rewardcard.RewardCard_customer_id.ToString();
            }

            Customer customer = pos.customerList.Find(x => x.Customer_id == rewardcard.RewardCard_customer_id);
            if (customer != null)
            {
                txtBoxCustomerName.Text = string.Format("{0}", customer.Customer_name);
                txtBoxRewardCardAmount.Text = string.Format("{0:#,###,##0.00}", customer.Customer_saved_point);
                // The balance is remembered so that Update can log the change as a difference.
                // Without a matching customer, the card's own amount is used while the points box
                // stays blank.
                originalRewardCardAmount = customer.Customer_saved_point;
            }
            else
            {
                txtBoxCustomerName.Text = string.Empty;
                txtBoxRewardCardAmount.Text = string.Empty;
                originalRewardCardAmount = rewardcard.RewardCard_amount;
            }

            txtBoxRewardCardStatus.Text = rewardcard.RewardCard_status;
            txtBoxRewardCardRegDate.Content = string.Format("{0:MM-dd-yyyy hh:mm:ss tt}", rewardcard.RewardCard_reg_date);
            // Convert.ToDateTime(null) gives DateTime.MinValue, so a card that has never been used
            // shows an empty last-use label instead of year 0001.
            txtBoxRewardCardLastUseDate.Content = rewardcard.RewardCard_last_use_date == Convert.ToDateTime(null) ? "" : string.Format("{0:MM-dd-yyyy hh:mm:ss tt}", rewardcard.RewardCard_last_use_date);
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            RewardCardNewWindow newWindow = new RewardCardNewWindow();
            newWindow.pos = pos;
            newWindow.ShowDialog();
            // The dialog adds the card to pos.rewardcardList itself. This window only refreshes
            // the grid and selects the new row by its ID.
            if (newWindow.DialogResult == true)
            {
                dgCards.ItemsSource = pos.rewardcardList;
                dgCards.Items.Refresh();
                dgCards.SelectedItem = pos.rewardcardList.Find(x => x.RewardCard_id == newWindow.newRewardCard.RewardCard_id);
                dgCards.ScrollIntoView(dgCards.SelectedItem);
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            bool bValid = true;
            string newRewardCardID = null;
            double newRewardCardAmount = 0;

            if (selectedRewardCard == null)
            {
                MyMessageBox.Show("Select a Reward Card from the list.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Dashes and spaces are stripped before the length check, so "1234-5678 90" becomes
            // "1234567890" (10 characters) and is accepted. Any stripped length from 0 to 10
            // passes.
            if (txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "").Length <= 10)
            {
                newRewardCardID = txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "");
            }
            else
            {
                MyMessageBox.Show("Check the Reward Card ID.", "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                txtBoxRewardCardID.Focus();
                return;
            }

            if (txtBoxRewardCardAmount.Text.Length > 0)
            {
                try
                {
                    // A value that cannot be parsed throws here, and the catch turns that into a
                    // warning. An empty box is handled separately below.
                    newRewardCardAmount = Convert.ToDouble(txtBoxRewardCardAmount.Text);
                }
                catch
                {
                    MyMessageBox.Show("Invalid Point", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtBoxRewardCardAmount.Focus();
                    bValid = false;
                    return;
                }
            }
            else
            {
                MyMessageBox.Show("Check the points on the card.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                txtBoxRewardCardAmount.Focus();
                return;
            }

            MessageBoxResult response = MyMessageBox.Show("Do you want to save the information on this reward card?", MyMessageBox.STR_CONFIRM, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (bValid == true && response == MessageBoxResult.Yes)
            {
                selectedRewardCard.RewardCard_id = newRewardCardID;
                selectedRewardCard.RewardCard_amount = newRewardCardAmount;
                selectedRewardCard.RewardCard_status = txtBoxRewardCardStatus.Text;
                try
                {
                    // The card row is saved first. The customer balance and the history entry are
                    // written only after it reports success.
                    if (selectedRewardCard.updateRewardCardToDB())
                    {
                        Customer customer = pos.customerList.Find(x => x.Customer_id == selectedRewardCard.RewardCard_customer_id);
                        if (customer != null)
                        {
                            // The balance is taken from the text box again instead of from
                            // newRewardCardAmount. Both come from the same text.
                            customer.Customer_saved_point = Convert.ToDouble(txtBoxRewardCardAmount.Text);
                            customer.updateRewardCardToDB();
                        }

                        RewardCardHistory rewardCardHistory = new RewardCardHistory();

                        rewardCardHistory.RewardCard_id = selectedRewardCard.RewardCard_id;
                        rewardCardHistory.Customer_id = selectedRewardCard.RewardCard_customer_id;
                        rewardCardHistory.Customer_Name = selectedRewardCard.RewardCard_customer_name;
                        rewardCardHistory.RewardCard_use_date = DateTime.Now;
                        // The history stores the change, not the new total. For example, an
                        // original balance of 120 edited to 150 logs 30, and 150 edited to 100
                        // logs -50.
                        rewardCardHistory.RewardCard_used_point = Convert.ToDouble(txtBoxRewardCardAmount.Text) - originalRewardCardAmount;
                        rewardCardHistory.RewardCard_remained_point = Convert.ToDouble(txtBoxRewardCardAmount.Text);
                        rewardCardHistory.Process_type = "Edit";

                        if(rewardCardHistory.addRewardCardHistoryToDB())
                        {
                            // The in-memory history grows only when the database insert succeeds,
                            // which keeps the two in step.
                            pos.rewardcardhistoryList.Add(rewardCardHistory);
                        }

                        dgCards.ItemsSource = pos.rewardcardList;
                        dgCards.Items.Refresh();
                        // The row is found again by its possibly edited ID, so the selection stays
                        // on the same card after the refresh.
                        dgCards.SelectedItem = pos.rewardcardList.Find(x => x.RewardCard_id == selectedRewardCard.RewardCard_id);
                        dgCards.ScrollIntoView(dgCards.SelectedItem);

                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Update Card", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (MyMessageBox.Show("Do you want to remove this card number?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // The card to delete is found from the ID text box, not from selectedRewardCard, with
            // the same dash and space stripping that Update uses.
            string rewardcard_id = txtBoxRewardCardID.Text.Replace("-", "").Replace(" ", "");

            try
            {
                RewardCard rewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == rewardcard_id);

                // Only a successful database delete removes the card from memory and clears the
                // form.
                if (rewardCard.deleteRewardCardToDB())
                {
                    pos.rewardcardList.RemoveAll(x => x.RewardCard_id == rewardcard_id);
                    dgCards.ItemsSource = pos.rewardcardList;
                    dgCards.Items.Refresh();
                    clearAllFiled();

                    RewardCardHistory rewardCardHistory = new RewardCardHistory();
                    rewardCardHistory.RewardCard_id = rewardCard.RewardCard_id;
                    rewardCardHistory.Customer_id = rewardCard.RewardCard_customer_id;
                    rewardCardHistory.Customer_Name = rewardCard.RewardCard_customer_name;
                    rewardCardHistory.RewardCard_use_date = DateTime.Now;
                    // A removal entry records the card's own amount as the remaining points and
                    // sets no used points.
                    rewardCardHistory.RewardCard_remained_point = rewardCard.RewardCard_amount;
                    rewardCardHistory.Process_type = "Remove";

                    if (rewardCardHistory.addRewardCardHistoryToDB())
                    {
                        pos.rewardcardhistoryList.Add(rewardCardHistory);

                        // The customer's link to the card is cleared only after the history insert
                        // succeeds.
                        Customer customer = pos.customerList.Find(x => x.Customer_id == rewardCardHistory.Customer_id);

                        if (customer != null)
                        {
                            customer.Customer_reward_card_id = string.Empty;
                            customer.updateCustomerToDB();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "btnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void dgRewardCard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With nothing selected, SelectedIndex is -1, so this branch still runs. SelectedItem
            // is then null and the form keeps its old values.
            if (((DataGrid)sender).SelectedIndex < dgCards.Items.Count)
            {
                selectedRewardCard = (RewardCard)((DataGrid)sender).SelectedItem;
                if ((selectedRewardCard) != null)
                {
                    fillRewardCardInfo(selectedRewardCard);
                }
                // Marks the event handled so the selection change does not bubble further up the
                // element tree.
                e.Handled = true;
            }
            else
            {
                // Reached only when the index is at or past the item count. The current card is
                // dropped and the form is blanked.
                selectedRewardCard = null;
                clearAllFiled();
            }
        }

        /// <summary>
        /// Opens the popup keyboard with the box's current text, so the user edits that text
        /// instead of starting over.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string inputrawText = ((TextBox)sender).Text;

            PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
            keyboard.pos = pos;
            // Passed to the popup keyboard as a flag. Its meaning is defined by that window.
            keyboard.threadMSR = true;
            keyboard.inputText = inputrawText;

            keyboard.ShowDialog();

            ((TextBox)sender).Text = keyboard.inputText.ToString().Replace("\r", "").Replace("\n", "");

            btnClose.Focusable = true;
            // Focus is moved off the text box and onto the close button once input is finished.
            btnClose.Focus();
        }

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            // The keyword is lower-cased and cleaned of dashes, brackets, spaces and dots, so
            // "12-34" and "(12) 34" both search for "1234".
            string keyworkd = txtBoxKeyword.Text.ToLower();
            keyworkd = keyworkd.Replace("-", "");
            keyworkd = keyworkd.Replace("(", "");
            keyworkd = keyworkd.Replace(")", "");
            keyworkd = keyworkd.Replace(" ", "");
            keyworkd = keyworkd.Replace(".", "");
            filteredRewardCardList.Clear();

            // An empty keyword after cleaning shows the full list again instead of an empty
            // result.
            if (!string.IsNullOrEmpty(keyworkd))
            {
                foreach (RewardCard rewardCard in pos.rewardcardList)
                {
                    // The keyword is matched as literal text anywhere inside the card ID.
                    if (Regex.IsMatch(rewardCard.RewardCard_id.ToString(),
                        Regex.Escape(keyworkd) , RegexOptions.IgnoreCase))
                    {
                        filteredRewardCardList.Add(rewardCard);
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

            RewardCardHistoryWindow wind = new RewardCardHistoryWindow();
            wind.pos = pos;
            wind.selectedRewardCard = selectedRewardCard;
            wind.ShowDialog();
        }

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // Builds a synthetic Up key press and sends it through the input manager, so whatever
            // has focus, usually the grid, moves up one row.
            KeyEventArgs evc = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = Keyboard.KeyDownEvent };
            InputManager.Current.ProcessInput(evc);
            e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            // Same as the up button, but with Down.
            KeyEventArgs evc = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down) { RoutedEvent = Keyboard.KeyDownEvent };
            InputManager.Current.ProcessInput(evc);
            e.Handled = true;
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;

                dgCards.Focus();
                // Setting the current cell from the selection makes Page Down start from the
                // selected row. With no selection, SelectedCells[0] throws, and the catch shows
                // the message.
                dgCards.CurrentCell = dgCards.SelectedCells[0];

                // Key.Next is the Page Down key.
                KeyEventArgs evc = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(evc);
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
                // Same setup as the page-down button, so paging starts at the selected row and an
                // empty selection ends in the error box.
                dgCards.CurrentCell = dgCards.SelectedCells[0];

                // Key.Prior is the Page Up key.
                KeyEventArgs evc = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(evc);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void selectFirstCell()
        {
            // Does nothing on an empty grid, because SelectedCells[0] below needs at least one
            // row.
            if (dgCards.Items.Count > 0)
            {
                dgCards.SelectedIndex = 0;
                dgCards.Focusable = true;
                dgCards.Focus();
                // Gives the grid a current cell so that the arrow and page key presses work from
                // the first row.
                dgCards.CurrentCell = dgCards.SelectedCells[0];
            }
        }

        private void btnViewAll_Click(object sender, RoutedEventArgs e)
        {
            // Clears any search filter by rebinding to the full shared list, then moves back to
            // the first row.
            dgCards.ItemsSource = pos.rewardcardList;
            dgCards.Items.Refresh();
            selectFirstCell();
        }
    }
}
