/*
 * Collects a new customer's details in a full-screen dialog, checks them field by field, saves the
 * customer through Customer.addCustomerToDB and adds it to the shared pos.customerList. The caller
 * must set pos, and ShowRewardIDField if wanted, before the window loads, because Window_Loaded
 * reads the carrier list from pos and shows or hides the reward-card area. btnAdd_Click stops at
 * the first bad field and uses checkIfExisted to warn about a duplicate phone number. After a
 * successful save it may call addRewardCard, which writes the card, a history row and the updated
 * customer in that order. The text-box handlers open PopupKeyboardWindow for touch input and write
 * its result back.
 */
using Salon;
using SalonDB;
using System;
using System.Linq;
using System.Windows;

namespace Salon
{
    public partial class CustomerAddWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale state: its carrierList, customerList, rewardcardList and
        /// giftcardList are read and extended here, so it must be assigned before the window is
        /// shown.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Set only after the customer has been saved, just before DialogResult becomes true, so
        /// the caller can read it once ShowDialog returns true.
        /// </summary>
        public Customer addedCustomer;
        /// <summary>
        /// Read once in Window_Loaded, so setting it after the window has loaded does not change
        /// whether the reward-card area is visible.
        /// </summary>
        public bool ShowRewardIDField { get; set; }
        /// <summary>
        /// Raw number passed to the second constructor; it is only formatted into the mobile box
        /// when the window loads.
        /// </summary>
        private string callPhoneNum;
        private string ErrorMessage = "";

        public CustomerAddWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Used when a phone number is already known; the number is stored here and applied in
        /// Window_Loaded rather than written to the text box now.
        /// </summary>
        public CustomerAddWindow(string callPhoneNum)
        {
            InitializeComponent();
            Util.FullScreen(this);
            this.callPhoneNum = callPhoneNum;
        }
        /// <summary>
        /// Cancelling sets DialogResult to false, so the caller can tell that no customer was
        /// added.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The number is parsed as a double and reformatted, so "2135550123" becomes "(213)
                // 555-0123". A non-numeric value throws here, and the catch below then skips both
                // the carrier list and the reward-card visibility setup.
                txtBoxMobile.Text = (string.IsNullOrEmpty(callPhoneNum)) ? "" : Convert.ToDouble(callPhoneNum).ToString("(###) ###-####");
                ComBoxCarrier.ItemsSource = pos.carrierList;

                // The flag is compared with the string "1"; any other value leaves the combo empty
                // for the user to pick a carrier.
                if (Global.UseCloudingReport == "1")
                {
                    // While this label is shown, saving with a mobile number asks for no carrier.
                    ComBoxCarrier.Text = "Cloud Enabled";
                }

                if (ShowRewardIDField)
                {
                    grdRewardCardOption.Visibility = Visibility.Visible;
                }
                else
                {
                    grdRewardCardOption.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds a Customer from the form in field order. Each failing check shows a message,
        /// focuses the offending control and returns without saving, so only the first problem is
        /// reported per click.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isValid = true;

                Customer newCustomer = new Customer();

                #region --> First Name

                // First and last names are both required and must pass Util.checkKoreanName; an
                // empty box and a rejected one get different messages.
                if (txtBoxFirstName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(txtBoxFirstName.Text))
                    {
                        MyMessageBox.Show("Please enter the first name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxFirstName.Focus();
                        return;
                    }
                    else
                    {
                        newCustomer.Customer_first_name = txtBoxFirstName.Text;
                    }
                }
                else
                {
                    MyMessageBox.Show("Please enter the first name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxFirstName.Focus();
                    return;
                }
                #endregion

                #region --> LAST NAME

                if (txtBoxLastName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(txtBoxLastName.Text))
                    {
                        MyMessageBox.Show("Please enter the last name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBoxLastName.Focus();
                        return;
                    }
                    else
                    {
                        newCustomer.Customer_last_name = txtBoxLastName.Text;
                    }
                }
                else
                {
                    MyMessageBox.Show("Please enter the last name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    txtBoxLastName.Focus();
                    return;
                }
                #endregion

                #region --> ADDRESS

                // Address, email and memo fields are optional; an empty box leaves the matching
                // property at its default instead of storing an empty string.
                if (txtBoxAddress1.Text.Length > 0)
                {
                    newCustomer.Customer_address1 = txtBoxAddress1.Text;
                }



                if (txtBoxAddress2.Text.Length > 0)
                {
                    newCustomer.Customer_address2 = txtBoxAddress2.Text;
                }

                if (txtBoxCity.Text.Length > 0)
                {
                    newCustomer.Customer_city = txtBoxCity.Text;
                }

                if (txtBoxState.Text.Length > 0)
                {
                    newCustomer.Customer_state = txtBoxState.Text;
                }

                if (txtBoxZip.Text.Length > 0)
                {
                    newCustomer.Customer_zip = txtBoxZip.Text;
                }

                if (txtBoxEmail.Text.Length > 0)
                {
                    newCustomer.Customer_email = txtBoxEmail.Text;
                }
                #endregion

                #region --> Phone
                // An empty mobile box is allowed. A filled one must pass Util.checkPhoneNumber,
                // and the value stored is what Util.getPhoneNumber returns, not the displayed
                // text.
                if (txtBoxMobile.Text.Length > 0)
                {
                    if (Util.checkPhoneNumber(txtBoxMobile.Text))
                    {
                        newCustomer.Customer_mobile = Util.getPhoneNumber(txtBoxMobile.Text);
                    }
                    else
                    {
                        MyMessageBox.Show("Phone number format is incorrect.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxMobile.Focus();
                        isValid = false;
                        return;
                    }
                }

                // A carrier is required only when a mobile number was given and the cloud label is
                // not shown; otherwise the combo is ignored.
                if (!string.IsNullOrEmpty(newCustomer.Customer_mobile) && ComBoxCarrier.Text != "Cloud Enabled")
                {
                    // An empty combo text means no carrier was picked, so the drop-down is opened
                    // to prompt a choice.
                    if (!string.IsNullOrEmpty(ComBoxCarrier.Text))
                    {
                        try
                        {
                            // First throws when no carrier has exactly this name, for example text
                            // typed into the combo that matches no list entry, and the catch below
                            // reports it as an incorrect carrier. On a match, the carrier's id,
                            // name and url are copied onto the customer.
                            Carrier selectedCarrier = pos.carrierList.First(x => x.Name == ComBoxCarrier.Text);

                            if (selectedCarrier != null)
                            {
                                newCustomer.MobileCarrierId = selectedCarrier.Id;
                                newCustomer.MobileCarrierName = selectedCarrier.Name;
                                newCustomer.MobileCarrierUrl = selectedCarrier.Url;
                            }
                        }
                        catch (Exception)
                        {
                            MyMessageBox.Show("Carrier is incorrect.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                            ComBoxCarrier.Focus();
                            isValid = false;
                            return;
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("The mobile carrier has not been selected. Please choose a mobile carrier.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        ComBoxCarrier.Focus();
                        ComBoxCarrier.IsDropDownOpen = true;
                        isValid = false;
                        return;
                    }
                }
                #endregion

                #region --> DOB

                // Convert.ToDateTime parses with the current culture. An empty box leaves the
                // birth date unset, and unparseable text is rejected.
                if (!string.IsNullOrEmpty(txtBoxDOB.Text))
                {
                    try
                    {
                        newCustomer.Customer_dob = Convert.ToDateTime(txtBoxDOB.Text);
                    }
                    catch (Exception)
                    {
                        MyMessageBox.Show("DOB format is incorrect.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        txtBoxDOB.Focus();
                        isValid = false;
                        return;
                    }
                }
                #endregion

                #region --> Memo
                if (!string.IsNullOrEmpty(txtBoxMemo.Text))
                {
                    newCustomer.Customer_memo = txtBoxMemo.Text;
                }
                #endregion


                // The registration time is stamped only after every field has passed validation.
                newCustomer.Customer_regDate = DateTime.Now;

                if (isValid)
                {
                    bool hasExisted = false;

                    try
                    {
                        // A matching phone number only prompts the user: Yes saves the customer
                        // anyway, and No returns with the window still open.
                        hasExisted = checkIfExisted();
                        if (hasExisted)
                        {
                            if (MyMessageBox.Show("Customer already exists who has same phone number. \nDo you want to Continue?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }

                        // The customer is written to the database before the in-memory list, so a
                        // failed save leaves pos.customerList unchanged.
                        if (newCustomer.addCustomerToDB())
                        {
                            pos.customerList.Add(newCustomer);
                            // Re-sorted after the append so the shared list stays in
                            // SortByCustomerId order.
                            pos.customerList.Sort(new Customer.SortByCustomerId());
                            MyMessageBox.Show("Success.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);

                            addedCustomer = newCustomer;
                            // The reward card is tried only after the customer is saved and only
                            // when more than five characters were entered. The customer is already
                            // stored at this point, so a card failure shows its own warning and
                            // the window still closes with a true result.
                            if (txtRewardCardNo.Text.Length > 5)
                            {
                                addRewardCard(addedCustomer);
                            }

                            DialogResult = true;
                            Close();
                        }
                        else
                        {
                            MyMessageBox.Show("Failed.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AddCustomerToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAdd_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Scans the cached pos.customerList, not the database, for a customer whose phone or
        /// mobile equals the mobile box text once dashes are removed from both sides; a stored
        /// "555-0123" matches a typed "5550123". An exception is shown and counted as a match, so
        /// the caller asks for confirmation instead of saving silently.
        /// </summary>
        private bool checkIfExisted()
        {
            bool returnValue = false;

            try
            {
                ErrorMessage = "";

                if (pos.customerList.Any(x => (x.Customer_phone != null && x.Customer_phone.Replace("-", "") == txtBoxMobile.Text.Replace("-", "")) || (x.Customer_mobile != null && x.Customer_mobile.Replace("-", "") == txtBoxMobile.Text.Replace("-", ""))))
                {
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : checkIfExisted", MessageBoxButton.OK, MessageBoxImage.Error);
                ErrorMessage = "Error";
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Links a new reward card to a just-saved customer. It strips dashes, spaces, semicolons
        /// and question marks from the card box and writes the result back, so ";1234-5678?"
        /// becomes "12345678". The cleaned id must be 1 to 10 characters long and not used by any
        /// reward card or gift card, and the customer must not already own a reward card. Each
        /// failure shows a warning and returns false.
        /// </summary>
        private bool addRewardCard(Customer parAddedCustomer)
        {
            bool result = true;
            bool allPass = true;

            RewardCard newRewardCard = new RewardCard();
            txtRewardCardNo.Text = txtRewardCardNo.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "");

            if (string.IsNullOrEmpty(txtRewardCardNo.Text))
            {
                MyMessageBox.Show("Enter card number.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (parAddedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (txtRewardCardNo.Text.Replace("-", "").Replace(" ", "").Replace(";", "").Replace("?", "").Length <= 10)
            {
                try
                {
                    newRewardCard.RewardCard_id = txtRewardCardNo.Text.Replace("-", "").Replace(" ", "");
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Invalid Card ID", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtRewardCardNo.Focus();
                    allPass = false;
                    return false;
                }

                if (pos.rewardcardList.Find(x => x.RewardCard_id == newRewardCard.RewardCard_id) != null)
                {
                    MyMessageBox.Show("The card number already exists..", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // Matches on the Customer_id of the customer just saved, so one customer cannot
                // hold two reward cards in the cached list.
                if (pos.rewardcardList.Find(x => x.RewardCard_customer_id == parAddedCustomer.Customer_id) != null)
                {
                    MyMessageBox.Show("This customer already has a card.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // Reward card and gift card ids share one number space here, so an id already used
                // by a gift card is refused.
                if (pos.giftcardList.Find(x => x.GiftCard_id == newRewardCard.RewardCard_id) != null)
                {
                    MyMessageBox.Show("The gift card number already exists.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else
            {
                MyMessageBox.Show("Check the Reward Card ID.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtRewardCardNo.Focus();
                return false;
            }

            newRewardCard.RewardCard_customer_id = parAddedCustomer.Customer_id;
            newRewardCard.RewardCard_customer_name = parAddedCustomer.Customer_name;
            // The card starts with the customer's current saved points as its amount, and its
            // registration and renewal dates are both set to now.
            newRewardCard.RewardCard_amount = parAddedCustomer.Customer_saved_point;
            newRewardCard.RewardCard_status = "Available";
            newRewardCard.RewardCard_reg_date = DateTime.Now;
            newRewardCard.RewardCard_renew_date = DateTime.Now;

            if (allPass)
            {
                try
                {
                    // Three writes happen in order: the card row, then a history row with
                    // Process_type "New", then the customer updated with Customer_reward_card_id.
                    // The card joins pos.rewardcardList right after the first write, so if a later
                    // step fails, the card is still in the list and the database.
                    if (newRewardCard.addRewardCardToDB())
                    {
                        pos.rewardcardList.Add(newRewardCard);

                        RewardCardHistory rewardCardHistory = new RewardCardHistory()
                        {
                            RewardCard_id = newRewardCard.RewardCard_id,
                            Customer_id = newRewardCard.RewardCard_customer_id,
                            Customer_Name = newRewardCard.RewardCard_customer_name,
                            RewardCard_use_date = newRewardCard.RewardCard_reg_date,
                            Process_type = "New",
                        };

                        if (rewardCardHistory.addRewardCardHistoryToDB())
                        {
                            parAddedCustomer.Customer_reward_card_id = newRewardCard.RewardCard_id;
                            if (parAddedCustomer.updateCustomerToDB())
                            {
                                result = true;
                                return result;
                            }
                            else
                            {
                                MyMessageBox.Show("This reward card cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }
                        }
                        else
                        {
                            MyMessageBox.Show("This reward card cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("This reward card cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Error : Add new Reward Card", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }


            return result;
        }

        #region ---> 키보드 POPUP
        /// <summary>
        /// Opens the touch keyboard preloaded with the focused text box's text and writes the
        /// edited text back when the dialog closes. For the reward-card box, a trailing carriage
        /// return or newline is trimmed. Focus then moves to the close button, off the text box, so
        /// the box can receive focus again.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string senderName = ((System.Windows.Controls.TextBox)sender).Name;
                string senderText = ((System.Windows.Controls.TextBox)sender).Text;

                PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
                popupKeyboardWindow.pos = pos;
                popupKeyboardWindow.inputText = senderText;
                popupKeyboardWindow.ShowDialog();
                ((System.Windows.Controls.TextBox)sender).Text = popupKeyboardWindow.inputText;

                if (((System.Windows.Controls.TextBox)sender).Name == txtRewardCardNo.Name) txtRewardCardNo.Text = txtRewardCardNo.Text.TrimEnd('\r', '\n');

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Follows the same flow as ExcuteFocused but sets the keyboard's Options to 2 and skips
        /// the newline trim. The result goes back to whichever text box raised the event.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                string senderName = ((System.Windows.Controls.TextBox)sender).Name;
                string senderText = ((System.Windows.Controls.TextBox)sender).Text;

                PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
                popupKeyboardWindow.pos = pos;
                popupKeyboardWindow.Options = 2;
                popupKeyboardWindow.inputText = senderText;
                popupKeyboardWindow.ShowDialog();
                ((System.Windows.Controls.TextBox)sender).Text = popupKeyboardWindow.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        /// <summary>
        /// Opens CalendarWindow in decade view and preselects the box's current date when it has
        /// one. On a true DialogResult, it writes the chosen date as a short date string into
        /// txtBoxDOB, whichever box raised the event. DateTime.Parse throws on unreadable text, and
        /// the catch reports it.
        /// </summary>
        private void PopCalendar_OLD(object sender, RoutedEventArgs e)
        {
            try
            {
                string senderText = ((System.Windows.Controls.TextBox)sender).Text;

                CalendarWindow popupWindow = new CalendarWindow();
                popupWindow.DispalyMode = System.Windows.Controls.CalendarMode.Decade;

                if (!string.IsNullOrEmpty(senderText))
                {
                    popupWindow.selectedDate = DateTime.Parse(senderText);
                }

                popupWindow.ShowDialog();

                if (popupWindow.DialogResult == true)
                {
                    DateTime retDateStr = popupWindow.returnDate;

                    txtBoxDOB.Text = popupWindow.returnDate.ToShortDateString();
                }

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Button route to the same keyboard for the reward-card box. A null Text is treated as
        /// empty before the keyboard opens, and the trailing newline is trimmed just as
        /// ExcuteFocused does.
        /// </summary>
        private void BtnKeyRewardCardNo_Click(object sender, RoutedEventArgs e)
        {
            string cardNoText = (txtRewardCardNo.Text == null) ? "" : txtRewardCardNo.Text;

            PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
            popupKeyboardWindow.pos = pos;
            popupKeyboardWindow.inputText = cardNoText;
            popupKeyboardWindow.ShowDialog();
            txtRewardCardNo.Text = popupKeyboardWindow.inputText;

            txtRewardCardNo.Text = txtRewardCardNo.Text.TrimEnd('\r', '\n');

            btnClose.Focusable = true;
            btnClose.Focus();

        }
    }
}
