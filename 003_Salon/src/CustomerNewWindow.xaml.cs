/*
 * Shows the customer list in a data grid bound to the shared pos.customerList, or to a
 * keyword-filtered copy, next to a form that shows and edits the selected customer. Selecting a
 * row stores it in selectedCustomer and fills the form through putFieldInfo; the update, reward
 * card, point edit, memo and picture actions then act on that customer. Changes are saved through
 * the Customer, RewardCard and history objects' own database methods and then mirrored into the
 * lists held by pos, which this window shares by reference. The caller must set pos, and may set
 * prevWindowName, before the window loads. The walk-in customer is refused by update, delete,
 * point edit and memo view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for CustomerNewWindow.xaml
    /// </summary>
    public partial class CustomerNewWindow : Window
    {
        /// <summary>
        /// Result list reused by FilterMembers. It is cleared and refilled on every search and
        /// bound to the grid only while the keyword is not empty. Each customer is added at most
        /// once, so it is never longer than customerList.
        /// </summary>
        List<Customer> filteredCustomerList = new List<Customer>();
        /// <summary>
        /// Shared application state. It must be assigned before the window is shown, because
        /// Window_Loaded reads its customer, carrier and config data and most handlers reach into
        /// its lists.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// The same List object as pos.customerList, taken by reference in Window_Loaded, so adds,
        /// replacements and removals made here are seen through pos as well.
        /// </summary>
        List<Customer> customerList;
        /// <summary>
        /// Customer behind the current grid row, set by DataGrid_SelectionChanged. btnUpdate_Click
        /// swaps it for the saved copy, and it becomes null when the grid's selected item is null.
        /// </summary>
        Customer selectedCustomer;
        /// <summary>
        /// Name of the opening window. The value "SalesWindow" hides the delete and point-edit
        /// buttons, so it must be set before the window loads.
        /// </summary>
        public string prevWindowName;

        /// <summary>
        /// Only builds the XAML and sizes the window. No data is read until Window_Loaded, so pos
        /// can still be assigned after construction.
        /// </summary>
        public CustomerNewWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Binds the grid to the shared list and adapts the buttons and labels to the caller and
        /// config. It then selects the first row, so the form is filled before the user acts.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.customerList = pos.customerList;
                dgCustomers.ItemsSource = this.customerList;

                if (prevWindowName == "SalesWindow")
                {
                    btnDelete.Visibility = Visibility.Hidden;
                    BtnEditPoint.Visibility = Visibility.Hidden;
                }

                // The reward card name from config prefixes both the point label and the card
                // label; an empty name leaves the XAML text as designed.
                if (!string.IsNullOrEmpty(pos.posSystemConfig.reward_card_name))
                {
                    lblSavedPoint.Content = pos.posSystemConfig.reward_card_name + " Point :";
                }

                if (!string.IsNullOrEmpty(pos.posSystemConfig.reward_card_name))
                {
                    lblRewardCardID.Content = pos.posSystemConfig.reward_card_name + " Card :";
                }

                // Only the exact string "Enable" shows the PIN grid; any other value, including
                // null, hides it.
                if (pos.posSystemConfig.check_reward_card == "Enable")
                {
                    grdPIN.Visibility = Visibility.Visible;
                }
                else
                {
                    grdPIN.Visibility = Visibility.Hidden;
                }

                // Setting SelectedIndex raises SelectionChanged, which fills the form through
                // putFieldInfo.
                this.SelectFirstCell();
                this.ComBoxCarrier.ItemsSource = pos.carrierList;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies one customer into every form field, works out the reward card dates, sets the
        /// add-card button and loads up to four pictures from disk. It runs on each selection
        /// change and after a reward card is added. Any exception stops it partway and is reported.
        /// </summary>
        private void putFieldInfo(Customer customer)
        {
            try
            {
                TxtBoxFirstName.Text = customer.Customer_first_name;
                TxtBoxLastName.Text = customer.Customer_last_name;
                txtBoxID.Text = customer.Customer_id.ToString();

                // txtRewardID and txtBoxRewardCardID both show the card id; only
                // txtBoxRewardCardID drives the date lookup and the add-card button below.
                if (customer.Customer_reward_card_id == null)
                {
                    txtRewardID.Text = "";
                }
                else
                {
                    txtRewardID.Text = customer.Customer_reward_card_id.ToString();
                }

                if (((customer.Customer_reward_card_id == null)) || (customer.Customer_reward_card_id == ""))
                {
                    txtBoxRewardCardID.Text = string.Empty;
                    txtRewardActivatedDate.Text = "";
                    txtRewardExpiredDate.Text = "";
                }
                else
                {
                    txtBoxRewardCardID.Text = customer.Customer_reward_card_id.ToString();

                    // The card must match both the customer id and the card id. When none matches,
                    // the date boxes keep whatever text they had before.
                    RewardCard rewardCard = pos.rewardcardList.Find(x => ((x.RewardCard_customer_id == customer.Customer_id) && (x.RewardCard_id == txtBoxRewardCardID.Text)));

                    if (rewardCard != null)
                    {
                        // The later of the registration and renewal dates counts as activation,
                        // and expiry is that date plus reward_expire_years whole years. With a
                        // value of 2, a card renewed after it was registered expires two years
                        // after the renewal. A non-numeric or out-of-range config value makes
                        // Convert.ToInt16 throw, which ends the method in its catch.
                        if (rewardCard.RewardCard_reg_date >= rewardCard.RewardCard_renew_date)
                        {
                            txtRewardActivatedDate.Text = rewardCard.RewardCard_reg_date.ToShortDateString();
                            txtRewardExpiredDate.Text = rewardCard.RewardCard_reg_date.AddYears(Convert.ToInt16(pos.posSystemConfig.reward_expire_years)).ToShortDateString();
                        }
                        else
                        {

                            txtRewardActivatedDate.Text = rewardCard.RewardCard_renew_date.ToShortDateString();
                            txtRewardExpiredDate.Text = rewardCard.RewardCard_renew_date.AddYears(Convert.ToInt16(pos.posSystemConfig.reward_expire_years)).ToShortDateString();
                        }
                    }
                }

                // The default DateTime marks a missing birth date and is shown blank.
                TxtBoxDOB.Text = (customer.Customer_dob == null || customer.Customer_dob == default(DateTime)) ? null : customer.Customer_dob.ToShortDateString();
                // Mobile numbers are stored as bare digits and shown through a numeric mask, so
                // "1234567890" becomes "(123) 456-7890". A stored value that is not a number is
                // shown as stored.
                double mobileNumber;
                TxtBoxMobile.Text = string.IsNullOrEmpty(customer.Customer_mobile) ? "" : double.TryParse(customer.Customer_mobile, out mobileNumber) ? mobileNumber.ToString("(###) ###-####") : customer.Customer_mobile;

                TxtBoxEmail.Text = customer.Customer_email;
                TxtBoxAddress1.Text = customer.Customer_address1;
                TxtBoxAddress2.Text = customer.Customer_address2;
                TxtBoxCity.Text = customer.Customer_city;
                TxtBoxState.Text = customer.Customer_state;
                TxtBoxZip.Text = customer.Customer_zip;
                TxtBoxMemo.Text = customer.Customer_memo;
                // Dates use a 12-hour clock with AM/PM. btnUpdate_Click reads these boxes back
                // with Convert.ToDateTime, so the format must stay parseable in the current
                // culture.
                txtBoxRegDate.Text = (customer.Customer_regDate == null || customer.Customer_regDate == default(DateTime)) ? null : customer.Customer_regDate.ToString("yyyy/MM/dd hh:mm:ss tt");
                txtBoxLastVisitDate.Text = (customer.Customer_lastVisitDate == null || customer.Customer_lastVisitDate == default(DateTime)) ? null : customer.Customer_lastVisitDate.ToString("yyyy/MM/dd hh:mm:ss tt");
                txtBoxSavedPoint.Text = customer.Customer_saved_point == 0 ? "" : string.Format("{0:#,##0.00}", customer.Customer_saved_point);

                // Adding a card is offered only when the customer has no card and is not the
                // walk-in customer.
                if (string.IsNullOrEmpty(txtBoxRewardCardID.Text))
                {
                    btnAddRewardCard.Visibility = Visibility.Visible;
                    if (customer.Customer_id == SalonDB.Global.CUSTOMER_WALKIN_ID)
                    {
                        btnAddRewardCard.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    btnAddRewardCard.Visibility = Visibility.Hidden;
                }

                // With UseCloudingReport set to "1", the box shows "Cloud Enabled" instead of the
                // customer's carrier, and btnUpdate_Click keeps the stored carrier. Any other box
                // text is looked up by name in pos.carrierList.
                if (SalonDB.Global.UseCloudingReport == "1")
                    ComBoxCarrier.Text = "Cloud Enabled";
                else
                    ComBoxCarrier.Text = customer.MobileCarrierName;
                #region "Picture Handle"

                // Cleared first so that a picture from the previously shown customer never stays
                // in a slot this customer has no file for.
                Picture1.Source = null;
                Picture2.Source = null;
                Picture3.Source = null;
                Picture4.Source = null;

                BitmapImage bi1 = new BitmapImage();
                BitmapImage bi2 = new BitmapImage();
                BitmapImage bi3 = new BitmapImage();
                BitmapImage bi4 = new BitmapImage();

                // Each slot loads only when a path is stored and the file exists; a missing file
                // just leaves the slot empty. new Uri needs an absolute path here, and a relative
                // one throws into the catch.
                if ((!string.IsNullOrEmpty(customer.Customer_picture1)) && (File.Exists(customer.Customer_picture1)))
                {
                    bi1.BeginInit();
                    bi1.UriSource = new Uri(customer.Customer_picture1);
                    bi1.EndInit();
                    Picture1.Source = bi1;
                }

                if ((!string.IsNullOrEmpty(customer.Customer_picture2)) && (File.Exists(customer.Customer_picture2)))
                {
                    bi2.BeginInit();
                    bi2.UriSource = new Uri(customer.Customer_picture2);
                    bi2.EndInit();
                    Picture2.Source = bi2;
                }

                if ((!string.IsNullOrEmpty(customer.Customer_picture3)) && (File.Exists(customer.Customer_picture3)))
                {
                    bi3.BeginInit();
                    bi3.UriSource = new Uri(customer.Customer_picture3);
                    bi3.EndInit();
                    Picture3.Source = bi3;
                }

                if ((!string.IsNullOrEmpty(customer.Customer_picture4)) && (File.Exists(customer.Customer_picture4)))
                {
                    bi4.BeginInit();
                    bi4.UriSource = new Uri(customer.Customer_picture4);
                    bi4.EndInit();
                    Picture4.Source = bi4;
                }
                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : putFiledInfo Customer Window", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Opens CustomerAddWindow with the shared pos. When the dialog returns true, the grid is
        /// refreshed and the new customer is selected by id.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // In trial run mode with item limits on, adding is refused once customerList holds
                // TrialCustomers or more entries. With a limit of 10, the tenth customer can still
                // be added but the eleventh cannot.
                if ((SalonDB.Global.TrialLimitItems) &&
                    (ActivationDB.Global.RunMode == ActivationDB.TrialMaker.RunModes.Trial) &&
                    (customerList.Count >= SalonDB.Global.TrialCustomers))
                {
                    MyMessageBox.Show("Customers can't be same or more than " + SalonDB.Global.TrialCustomers + ".", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                CustomerAddWindow newWindow = new CustomerAddWindow();

                newWindow.pos = pos;
                newWindow.ShowDialog();

                if (newWindow.DialogResult == true)
                {
                    // Rebinding to the full list also ends any keyword filter on screen.
                    // customerList is the same object as the pos.customerList given to the dialog,
                    // so Find searches whatever that list holds now; if no id matches, the
                    // selection becomes null.
                    dgCustomers.ItemsSource = customerList;
                    dgCustomers.Items.Refresh();
                    dgCustomers.SelectedItem = customerList.Find(x => (x.Customer_id == newWindow.addedCustomer.Customer_id));
                    dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAdd_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Validates the form into a clone of the selected customer, asks for confirmation, saves
        /// the clone and only then puts it into customerList in place of the original. Every
        /// validation failure shows a message, focuses the field and returns without saving.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool result = true;
                // The edits go to a copy, which takes the listed customer's place only once it is saved.
                Customer selectedCustomer = (Customer)this.selectedCustomer?.Clone();
                MessageBoxResult confirmation;
                if (selectedCustomer == null)
                {
                    MyMessageBox.Show("Select a customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The id is taken from the form box that putFieldInfo filled, not from the
                // selected object.
                selectedCustomer.Customer_id = Convert.ToInt32(txtBoxID.Text);

                if (selectedCustomer.Customer_id == SalonDB.Global.CUSTOMER_WALKIN_ID)
                {
                    MyMessageBox.Show("\"Walk-in\" customer cannot be updated.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Both names are required and must pass Util.checkKoreanName. The first failure
                // focuses its box and stops the update.
                if (TxtBoxFirstName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(TxtBoxFirstName.Text))
                    {
                        MyMessageBox.Show("Please enter the first name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        TxtBoxFirstName.Focus();
                        return;
                    }
                    selectedCustomer.Customer_first_name = TxtBoxFirstName.Text;
                }
                else
                {
                    MyMessageBox.Show("Please enter the first name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxFirstName.Focus();
                    return;
                }

                if (TxtBoxLastName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(TxtBoxLastName.Text))
                    {
                        MyMessageBox.Show("Please enter the last name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        TxtBoxLastName.Focus();
                        return;
                    }
                    selectedCustomer.Customer_last_name = TxtBoxLastName.Text;
                }
                else
                {
                    MyMessageBox.Show("Please enter the last name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxLastName.Focus();
                    return;
                }

                // Any text that Convert.ToDateTime cannot parse in the current culture is rejected
                // here, and the focus returns to the DOB box.
                if (TxtBoxDOB.Text.Length > 0)
                {
                    try
                    {
                        selectedCustomer.Customer_dob = Convert.ToDateTime(TxtBoxDOB.Text);
                    }
                    catch (Exception)
                    {
                        MyMessageBox.Show("DOB format is incorrect.\n\n", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        TxtBoxDOB.Focus();
                        result = false;
                        return;
                    }
                }
                else
                {
                    // Convert.ToDateTime(null) gives DateTime.MinValue, which equals
                    // default(DateTime). That is the no-birth-date value that putFieldInfo shows
                    // blank and FilterMembers skips.
                    selectedCustomer.Customer_dob = Convert.ToDateTime(null);
                }


                selectedCustomer.Customer_address1 = TxtBoxAddress1.Text;
                selectedCustomer.Customer_address2 = TxtBoxAddress2.Text;
                selectedCustomer.Customer_city = TxtBoxCity.Text;
                selectedCustomer.Customer_state = TxtBoxState.Text;
                selectedCustomer.Customer_zip = TxtBoxZip.Text;

                selectedCustomer.Customer_email = TxtBoxEmail.Text;

                // The box counts as empty when nothing but brackets, dashes, spaces and dots
                // remain, so a bare mask such as "(   )    -" clears the stored mobile. Otherwise
                // Util.checkPhoneNumber must accept the text, and the value stored is whatever
                // Util.getPhoneNumber returns.
                if (TxtBoxMobile.Text.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "").Replace(".", "").Length > 0)
                {
                    if (Util.checkPhoneNumber(TxtBoxMobile.Text))
                    {
                        selectedCustomer.Customer_mobile = Util.getPhoneNumber(TxtBoxMobile.Text);
                    }
                    else
                    {
                        MyMessageBox.Show("Phone number format is incorrect.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        TxtBoxMobile.Focus();
                        result = false;
                        return;
                    }
                }
                else
                {
                    selectedCustomer.Customer_mobile = string.Empty;
                }

                // A carrier is required only when a mobile number is kept and the cloud label is not
                // shown.
                if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile) && ComBoxCarrier.Text != "Cloud Enabled")
                {
                    // Carrier names are matched exactly against pos.carrierList. First throws when
                    // none matches, and the catch reports that as a carrier format error.
                    if (!string.IsNullOrEmpty(ComBoxCarrier.Text))
                    {

                        try
                        {
                            Carrier selectedCarrier = pos.carrierList.First(x => (x.Name == ComBoxCarrier.Text));
                            if (selectedCarrier != null)
                            {
                                selectedCustomer.MobileCarrierId = selectedCarrier.Id;
                                selectedCustomer.MobileCarrierName = selectedCarrier.Name;
                                selectedCustomer.MobileCarrierUrl = selectedCarrier.Url;
                            }
                        }
                        catch (Exception)
                        {
                            MyMessageBox.Show("Carrier format is incorrect.\n\n", MyMessageBox.STR_WARNING , MessageBoxButton.OK, MessageBoxImage.Warning);
                            result = false;
                            return;
                        }

                    }
                    else
                    {
                        // With no carrier chosen, the profile tab is selected and the carrier
                        // drop-down is opened so the user can pick one right away.
                        MyMessageBox.Show("The mobile carrier has not been selected. Please choose a mobile carrier.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        dgCustomers.Focus();
                        this.TabItemProfile.IsSelected = true;
                        this.ComBoxCarrier.IsDropDownOpen = true;
                        result = false;
                        return;
                    }
                }

                // These four boxes overwrite the clone only when they hold text; an empty box
                // leaves the value copied from the original customer.
                if (TxtBoxMemo.Text.Length > 0)
                    selectedCustomer.Customer_memo = TxtBoxMemo.Text;
                if (txtBoxRegDate.Text.Length > 0)
                    selectedCustomer.Customer_regDate = Convert.ToDateTime(txtBoxRegDate.Text);
                if (txtBoxLastVisitDate.Text.Length > 0)
                    selectedCustomer.Customer_lastVisitDate = Convert.ToDateTime(txtBoxLastVisitDate.Text);
                if (txtBoxSavedPoint.Text.Length > 0)
                    selectedCustomer.Customer_saved_point = Convert.ToDouble(txtBoxSavedPoint.Text);

                // The question is asked before the save, and only a Yes answer reaches the
                // database call below.
                confirmation = MyMessageBox.Show("Would you like to register this customer?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (selectedCustomer.Customer_id == SalonDB.Global.CUSTOMER_WALKIN_ID)
                {
                    MyMessageBox.Show("A \"walk-in\" Customer cannot be removed.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if ((result == true && confirmation == MessageBoxResult.Yes))
                {
                    try
                    {
                        // A false return leaves customerList and the grid unchanged and shows no
                        // message.
                        if (selectedCustomer.updateCustomerToDB() == true)
                        {
                            // IndexOf finds the original object the form was showing, and the
                            // saved clone takes its slot. The field then points at the clone, so
                            // later actions use the saved data. Rebinding to customerList drops
                            // any keyword filter, and the row is reselected by id.
                            customerList[customerList.IndexOf(this.selectedCustomer)] = selectedCustomer;
                            this.selectedCustomer = selectedCustomer;
                            dgCustomers.ItemsSource = customerList;
                            dgCustomers.Items.Refresh();
                            dgCustomers.SelectedIndex = customerList.FindIndex(x => (x.Customer_id == selectedCustomer.Customer_id));
                            MyMessageBox.Show("Complete.", MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.None);
                        }
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, "Error : Update an Customer", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnUpdate_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Blanks every form field and picture but leaves selectedCustomer and the grid selection
        /// as they are.
        /// </summary>
        private void clearAllFields()
        {
            try
            {
                txtBoxID.Text = string.Empty;
                TxtBoxFirstName.Clear();
                TxtBoxLastName.Clear();
                TxtBoxAddress1.Clear();
                TxtBoxAddress2.Clear();
                TxtBoxCity.Clear();
                TxtBoxState.Clear();
                TxtBoxZip.Clear();
                TxtBoxEmail.Clear();
                TxtBoxMobile.Clear();

                txtBoxRegDate.Text = "";
                txtBoxLastVisitDate.Text = "";
                txtBoxSavedPoint.Text = "";
                TxtBoxDOB.Clear();
                TxtBoxMemo.Clear();
                txtRewardID.Text = "";
                txtBoxRewardCardID.Text = string.Empty;
                txtRewardActivatedDate.Text = "";
                txtRewardExpiredDate.Text = "";
                ComBoxCarrier.Text = "";
                Picture1.Source = null;
                Picture2.Source = null;
                Picture3.Source = null;
                Picture4.Source = null;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : clearAllFiled", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Deletes the customer whose id is in the form after confirmation, unless it is the
        /// walk-in customer or has an appointment. A reward card is either deleted or detached
        /// before the customer row is removed.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtBoxID.Text))
                {
                    MyMessageBox.Show("Select a customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The Yes/No question comes before the walk-in and appointment checks, so those
                // messages appear only after the user has agreed.
                if (MyMessageBox.Show("Are you sure you want to delete this customer from the system?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                int customer_id = Convert.ToInt32(txtBoxID.Text);

                if (customer_id == SalonDB.Global.CUSTOMER_WALKIN_ID)
                {
                    MyMessageBox.Show("A walk-in customer cannot be removed.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                Customer customerToBeDelete = customerList.Find(x => (x.Customer_id == customer_id));

                Appointment appointment = new Appointment();
                // Any appointment in pos.appointmentList that names this customer blocks the
                // delete, whatever its date or status.
                Appointment foundAppointment = pos.appointmentList.Find(x => (x.Appointment_customer_id == customerToBeDelete.Customer_id));

                if (foundAppointment != null)
                {
                    MyMessageBox.Show("A customer cannot be deleted if s/he is listed on the Appointment List. Please delete the appointment to remove the customer from the system.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // A null or empty card id means no card, and this block is skipped.
                if (!((customerToBeDelete.Customer_reward_card_id == null) || (customerToBeDelete.Customer_reward_card_id == "")))
                {
                    string returnrewardstring = string.Empty;

                    //If customer has a reward card, confirm and process.
                    MessageBoxResult rewardResult = MyMessageBox.Show("This customer has "+pos.posSystemConfig.reward_card_name+" a reward card. " +
                                                                            "If you remove this " + customerToBeDelete.Customer_reward_card_id + " card, you can Re-Use this card number for a different customer.\n" +
                                                                            "Would you like to remove the reward card?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);

                    // The card is looked up by card id only, not by customer.
                    RewardCard selectedRewardCard = pos.rewardcardList.Find(x=> (x.RewardCard_id == customerToBeDelete.Customer_reward_card_id));

                    // Yes deletes the card record, drops it from pos.rewardcardList and logs a
                    // "Remove" history entry with the card's remaining amount. That entry joins
                    // pos.rewardcardhistoryList only if its own insert succeeds.
                    if (rewardResult == MessageBoxResult.Yes)
                    {
                        //add rewardcard return log
                        if ((selectedRewardCard != null) && (selectedRewardCard.deleteRewardCardToDB() == true))
                        {
                            pos.rewardcardList.Remove(selectedRewardCard);
                            RewardCardHistory rewardCardHistory = new RewardCardHistory();
                            rewardCardHistory.RewardCard_id = selectedRewardCard.RewardCard_id;
                            rewardCardHistory.Customer_id = selectedRewardCard.RewardCard_customer_id;
                            rewardCardHistory.Customer_Name = selectedRewardCard.RewardCard_customer_name;
                            rewardCardHistory.RewardCard_use_date = DateTime.Now;
                            rewardCardHistory.RewardCard_remained_point = selectedRewardCard.RewardCard_amount;
                            rewardCardHistory.Process_type = "Remove";

                            if (rewardCardHistory.addRewardCardHistoryToDB() == true)
                                pos.rewardcardhistoryList.Add(rewardCardHistory);

                            MyMessageBox.Show(string.Empty + "This reward card is removed.\n" + "Card Number is " + "\"" + customerToBeDelete.Customer_reward_card_id + "\".", "Success", MessageBoxButton.OK, MessageBoxImage.None);
                        }
                    }
                    else if (selectedRewardCard != null)
                    {
                        // No keeps the card record but detaches it: its owner becomes
                        // CARD_REMOVED_CUSTOMERID, the name is cleared and the status is set to
                        // "Not Available".
                        selectedRewardCard.RewardCard_customer_id = SalonDB.Global.CARD_REMOVED_CUSTOMERID;
                        selectedRewardCard.RewardCard_customer_name = string.Empty;
                        selectedRewardCard.RewardCard_status = "Not Available";
                        selectedRewardCard.updateRewardCardToDB();
                    }
                }

                //Delete Customer from DB
                if (customerToBeDelete.deleteCustomerToDB() == true)
                {
                    // The customer is deleted whichever reward card choice was made. RemoveAll on
                    // the shared list also removes the customer from pos.customerList. Setting
                    // ItemsSource to null first makes the grid rebuild its rows from the shortened
                    // list.
                    customerList.RemoveAll(x => (x.Customer_id == customer_id));

                    dgCustomers.ItemsSource = null;
                    dgCustomers.ItemsSource = customerList;

                    clearAllFields();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Delete an Customer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps selectedCustomer in step with the grid row and fills or clears the form.
        /// customerList.Count is the bound even while the grid shows the filtered list, which is
        /// never longer.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With no selection the index is -1, which passes this test. SelectedItem is then
                // null, so selectedCustomer becomes null and the form keeps its last values. An
                // index at or past customerList.Count has no customer, so the form is emptied.
                if (((DataGrid)sender).SelectedIndex < customerList.Count)
                {
                    selectedCustomer = (Customer)((DataGrid)sender).SelectedItem;

                    if (selectedCustomer != null)
                    {
                        putFieldInfo(selectedCustomer);
                    }
                    e.Handled = true;
                }
                else
                {
                    selectedCustomer = null;
                    clearAllFields();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : dgCustomers_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Edits the search keyword through the popup keyboard. When the text written back differs,
        /// it raises TextChanged, which runs FilterMembers.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(txtBoxKeyword, e);
        }

        /// <summary>
        /// Opens the popup keyboard with the text box's current text. After the popup closes, its
        /// inputText is written back into that box, however the popup was closed, and focus moves
        /// to btnClose. The sender must be a TextBox, or the cast throws into the catch.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {

                string senderTextBoxName = ((TextBox)sender).Name;

                string strTexBoxValue = ((TextBox)sender).Text;

                PopupKeyboardWindow popupWindow = new PopupKeyboardWindow();
                popupWindow.pos = pos;
                popupWindow.threadMSR = true;                       //MSR Read_Thread is tepmorily disabled.
                popupWindow.inputText = strTexBoxValue;
                popupWindow.ShowDialog();

                ((TextBox)sender).Text = popupWindow.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        /// <summary>
        /// Does the same round trip as ExcuteFocused, but with Options set to the calendar, so the
        /// date text returned replaces the box's text.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                string senderTextBoxName = ((TextBox)sender).Name;

                string strTexBoxValue = ((TextBox)sender).Text;

                PopupKeyboardWindow popupWindow = new PopupKeyboardWindow();
                popupWindow.pos = pos;
                popupWindow.Options = 2;    // 1:Keyboard 2:Calendar
                popupWindow.threadMSR = true; //MSR Read_Thread is tepmorily disabled.
                popupWindow.inputText = strTexBoxValue;
                popupWindow.ShowDialog();

                ((TextBox)sender).Text = popupWindow.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// Opens CalendarWindow in decade view, preselecting the box's date when the text parses.
        /// On OK it always writes the result to TxtBoxDOB rather than to the sender. Text that
        /// DateTime.Parse cannot read throws into the catch before the window opens.
        /// </summary>
        private void PopCalendar_OLD(object sender, RoutedEventArgs e)
        {
            try
            {
                string strTexBoxValue = ((TextBox)sender).Text;

                CalendarWindow popupWindow = new CalendarWindow();
                popupWindow.DispalyMode = CalendarMode.Decade;

                if (!string.IsNullOrEmpty(strTexBoxValue))
                    popupWindow.selectedDate = DateTime.Parse(strTexBoxValue);
                popupWindow.ShowDialog();

                if (popupWindow.DialogResult == true)
                {
                    TxtBoxDOB.Text = popupWindow.returnDate.ToShortDateString();
                }

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// Runs the search on every keystroke, and on every change written in by the popup
        /// keyboard.
        /// </summary>
        private void txtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.FilterMembers();
        }

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            this.FilterMembers();
        }

        /// <summary>
        /// Rebuilds filteredCustomerList from pos.customerList and binds the grid to it, or to the
        /// full list when the keyword is empty, then selects the first row. A customer is added
        /// once, at the first test that matches, tried in this order: first name, last name, mobile
        /// tail, reward card id, birth date.
        /// </summary>
        private void FilterMembers()
        {
            try
            {
                // The keyword is used as a regular expression for names and birth dates, so
                // characters such as "." or "*" act as pattern syntax, and a pattern Regex cannot
                // parse throws into the catch below. Lowercasing has no effect on those tests,
                // which ignore case, but it does affect the exact card id test.
                string findKeyword = txtBoxKeyword.Text.ToLower();
                filteredCustomerList.Clear();

                // The form is emptied first; selecting row 0 below refills it whenever the result
                // has any rows.
                clearAllFields();
                if (findKeyword.Length > 0)
                {
                    foreach (Customer customer in pos.customerList)
                    {
                        if (Regex.IsMatch(customer.Customer_first_name, findKeyword, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                            continue;
                        }
                        else if (Regex.IsMatch(customer.Customer_last_name, findKeyword, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(customer);
                            continue;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(customer.Customer_mobile) == false)
                            {
                                // Only keywords of 4, 7 or 10 characters are compared with the
                                // mobile. For a stored "1234567890", Substring(6) is "7890",
                                // Substring(3) is "4567890" and Substring(0) is the whole number,
                                // so the last four digits, the last seven or all ten can match.
                                // The comparison is exact string equality, so any punctuation in
                                // the keyword prevents a match.
                                if ((findKeyword.Length == 4) || (findKeyword.Length == 7) || (findKeyword.Length == 10))
                                {
                                    if ((customer.Customer_mobile.Substring(6) == findKeyword) ||
                                            (customer.Customer_mobile.Substring(3) == findKeyword) ||
                                            (customer.Customer_mobile.Substring(0) == findKeyword))
                                    {
                                        filteredCustomerList.Add(customer);
                                        continue;
                                    }
                                }
                            }

                            // The card id must equal the lowercased keyword exactly.
                            if ((string.IsNullOrEmpty(customer.Customer_reward_card_id) == false) && (customer.Customer_reward_card_id == findKeyword))
                            {
                                filteredCustomerList.Add(customer);
                            }
                            else
                            {
                                // A default birth date means none and is skipped. The date is
                                // tried in four layouts: year-month-day with dashes, with "/" or
                                // with spaces, and month/day/year. In these patterns "/" is the
                                // current culture's date separator. A year alone, or any piece
                                // written in one of those layouts, finds the customer.
                                if (customer.Customer_dob != default(DateTime))
                                {
                                    if ((Regex.IsMatch(String.Format("{0:yyyy-MM-dd}", customer.Customer_dob).ToUpper(), findKeyword.ToUpper(), RegexOptions.IgnoreCase)) ||
                                        (Regex.IsMatch(String.Format("{0:yyyy/MM/dd}", customer.Customer_dob).ToUpper(), findKeyword.ToUpper(), RegexOptions.IgnoreCase)) ||
                                        (Regex.IsMatch(String.Format("{0:yyyy MM dd}", customer.Customer_dob).ToUpper(), findKeyword.ToUpper(), RegexOptions.IgnoreCase)) ||
                                        (Regex.IsMatch(String.Format("{0:MM/dd/yyyy}", customer.Customer_dob).ToUpper(), findKeyword.ToUpper(), RegexOptions.IgnoreCase)))
                                    {
                                        filteredCustomerList.Add(customer);
                                    }
                                }
                            }
                        }
                    }

                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }

                dgCustomers.Items.Refresh();
                // CurrentCell is taken from SelectedCells after row 0 is selected, so keyboard
                // navigation starts on that row.
                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : FilterMembers", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Moves the selection one row up, stopping at the first row, and scrolls it into view.
        /// Focusing the grid first keeps keyboard focus on it.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgCustomers.Focus();

                if (dgCustomers.SelectedIndex > 0)
                {
                    dgCustomers.SelectedIndex--;
                }
                if (dgCustomers.SelectedItem != null) dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgCustomers.Focus();

                // The selection stops at the last row, Items.Count - 1.
                if (dgCustomers.SelectedIndex < dgCustomers.Items.Count - 1)
                {
                    dgCustomers.SelectedIndex++;
                }
                if (dgCustomers.SelectedItem != null) dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Pages the grid by feeding a PageDown key press into the WPF input pipeline, so the grid
        /// moves just as if the key were pressed. The grid needs focus and a current cell first;
        /// with no selected cell, SelectedCells[0] throws into the catch.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.PageDown) { RoutedEvent = Keyboard.KeyDownEvent });
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Works the same way as btnArrowPageDown_Click, but with PageUp.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.PageUp) { RoutedEvent = Keyboard.KeyDownEvent });
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens RewardCardNewWindow for the selected customer. On OK, the new card's id is stored
        /// on that customer's entry in pos.customerList and saved, and then the grid and form are
        /// refreshed.
        /// </summary>
        private void btnAddRewardCard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RewardCardNewWindow addRewardCardWindow = new RewardCardNewWindow();
                addRewardCardWindow.pos = pos;
                addRewardCardWindow.selectedCustomer = selectedCustomer;
                addRewardCardWindow.ShowDialog();

                if (addRewardCardWindow.DialogResult == true)
                {
                    RewardCard newRewardcard = new RewardCard();
                    newRewardcard = addRewardCardWindow.newRewardCard;

                    // The customer is fetched from pos.customerList by id, so the change lands on
                    // the listed object the grid shows.
                    selectedCustomer = pos.customerList.Find(x => (x.Customer_id == selectedCustomer.Customer_id));
                    selectedCustomer.Customer_reward_card_id = newRewardcard.RewardCard_id;

                    if (selectedCustomer.updateCustomerToDB() == true)
                    {
                        dgCustomers.Items.Refresh();

                        btnAddRewardCard.Visibility = Visibility.Hidden;
                        putFieldInfo(selectedCustomer);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAddRewardCard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Selecting row 0 raises SelectionChanged and so fills the form, and focus goes to the
        /// grid for keyboard use. An empty grid is left unselected.
        /// </summary>
        private void SelectFirstCell()
        {
            try
            {
                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    dgCustomers.Focusable = true;
                    dgCustomers.Focus();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SelectFirstCell", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the full list again but leaves the keyword box text as it is.
        /// </summary>
        private void btnViewAllCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgCustomers.ItemsSource = customerList;
                dgCustomers.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnViewAllCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// After a password check, an amount and a reason, replaces the customer's saved points
        /// with the new figure. It then writes, in order, the customer, a point change history row
        /// and, when reward cards are enabled, the card amount and a card history row. Cancelling
        /// any dialog stops the process before anything is changed. A failing step stops the rest,
        /// and the earlier steps stay saved.
        /// </summary>
        private void BtnEditPoint_Click(object sender, RoutedEventArgs e)
        {
            // One timestamp is taken up front, so the point history and card history entries share
            // the same time.
            DateTime editDate = DateTime.Now;
            double beforePoint=0;
            string changeReason = string.Empty;
            try
            {
                // selectedCustomer must be set; a null one throws here and is reported by the
                // outer catch.
                if (selectedCustomer.Customer_id == SalonDB.Global.CUSTOMER_WALKIN_ID)
                {
                    MyMessageBox.Show("You cannot change the points on a \"Walk-In\" cutomer's card.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                PasswordWindow pwdWindow = new PasswordWindow();
                pwdWindow.pos = pos;
                pwdWindow.ShowDialog();
                if (pwdWindow.DialogResult == true)
                {
                    PopupGetAmountWindow amountWindow = new PopupGetAmountWindow();
                    amountWindow.titleName = "Enter Point";
                    amountWindow.ShowDialog();
                    if (!(amountWindow.DialogResult == true))
                        return;

                    PopupGetMessageWindow msgWindow = new PopupGetMessageWindow();
                    msgWindow.titleName = "Enter Change Reason";
                    msgWindow.ShowDialog();
                    if (!(msgWindow.DialogResult == true))
                        return;
                    changeReason = msgWindow.returnValue;
                    beforePoint = selectedCustomer.Customer_saved_point;
                    // The entered amount replaces the balance rather than adding to it. A customer
                    // with 120 points who is given 50 ends with 50, logged as before 120 and after
                    // 50.
                    selectedCustomer.Customer_saved_point = Convert.ToDouble(amountWindow.returnValue);
                    txtBoxSavedPoint.Text = selectedCustomer.Customer_saved_point == 0 ? "" : string.Format("{0:#,##0.00}", selectedCustomer.Customer_saved_point);
                    try
                    {
                        if (selectedCustomer.updateCustomerToDB() == true)
                        {
                            // The list is sorted by customer id, and the row is reselected by id
                            // because sorting can move it.
                            this.customerList.Sort(new Customer.SortByCustomerId());

                            dgCustomers.ItemsSource = customerList;
                            dgCustomers.Items.Refresh();
                            dgCustomers.SelectedIndex = customerList.FindIndex(x => (x.Customer_id == selectedCustomer.Customer_id));
                        }
                        else
                        {
                            MyMessageBox.Show("Failed to save customer information to database.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, "Error : BtnEditPoint_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    try
                    {
                        RewardPointChangeHistory rewardPointChangeHistory = new RewardPointChangeHistory();
                        rewardPointChangeHistory.CustomerID = this.selectedCustomer.Customer_id;
                        rewardPointChangeHistory.CustomerName = selectedCustomer.Customer_name;
                        // When the password window reports no employee, the change is logged as
                        // employee 0 with the name "Admin".
                        if (pwdWindow.InputedPwdEmployee != null)
                        {
                            rewardPointChangeHistory.EmployeeID = pwdWindow.InputedPwdEmployee.Employee_id;
                            rewardPointChangeHistory.EmployeeName = pwdWindow.InputedPwdEmployee.Employee_name;
                        }
                        else
                        {
                            rewardPointChangeHistory.EmployeeID = 0;
                            rewardPointChangeHistory.EmployeeName = "Admin";
                        }
                        rewardPointChangeHistory.BeforePoint = beforePoint;
                        rewardPointChangeHistory.AfterPoint = selectedCustomer.Customer_saved_point;
                        rewardPointChangeHistory.Reason = changeReason;
                        rewardPointChangeHistory.AddedDate = editDate;
                        rewardPointChangeHistory.RewardCardID = selectedCustomer.Customer_reward_card_id;
                        // A false return stops here with no message, so the reward card is not
                        // updated.
                        if (rewardPointChangeHistory.AddRewardPointHistoryToDB() == false)
                        { 
                            return; 
                        }
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show("Changing reward point history method is failed to add to database . \n\n" + ex.Message, "Error : BtnEditPoint_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // With reward cards enabled, the card named by the customer's card id takes
                    // the new points as its amount. An "Edit" history row then records that amount
                    // as both used and remaining.
                    if (pos.posSystemConfig.check_reward_card == "Enable")
                    {
                        RewardCard selectedRewardCard = pos.rewardcardList.Find(x => (x.RewardCard_id == selectedCustomer.Customer_reward_card_id));

                        if (selectedRewardCard == null)
                        {
                            MyMessageBox.Show("This reward card is not registered.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        try
                        {
                            selectedRewardCard.RewardCard_amount = selectedCustomer.Customer_saved_point;
                            if (selectedRewardCard.updateRewardCardToDB() == false)
                            {
                                MyMessageBox.Show("Failed to save reward card information to database.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                            RewardCardHistory rewardCardHistory = new RewardCardHistory();
                            rewardCardHistory.RewardCard_id = selectedRewardCard.RewardCard_id;
                            rewardCardHistory.Customer_id = selectedRewardCard.RewardCard_customer_id;
                            rewardCardHistory.Customer_Name = selectedRewardCard.RewardCard_customer_name;
                            rewardCardHistory.RewardCard_use_date = editDate;
                            rewardCardHistory.Process_type = "Edit";
                            rewardCardHistory.RewardCard_used_point = selectedRewardCard.RewardCard_amount;
                            rewardCardHistory.RewardCard_remained_point = selectedRewardCard.RewardCard_amount;
                            if (rewardCardHistory.addRewardCardHistoryToDB() == false)
                            {
                                MyMessageBox.Show("Failed to save reward card history information to database.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                            // The history row joins the shared list only after its insert
                            // succeeds.
                            pos.rewardcardhistoryList.Add(rewardCardHistory);
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show(ex.Message, "Error : UpdateRewardCardToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnEditPoint_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the memo list for the grid's selected customer and refuses the walk-in customer.
        /// It also makes that customer the selectedCustomer field.
        /// </summary>
        private void btnViewMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int rowIndex = dgCustomers.SelectedIndex;

                Customer selectedCustomer = dgCustomers.SelectedItem as Customer;
                if (selectedCustomer != null)
                {
                    if (selectedCustomer.Customer_id == SalonDB.Global.CUSTOMER_WALKIN_ID)
                    {
                        MyMessageBox.Show("This is a \"walk-in\" customer. Please select another customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    else
                    {
                        this.selectedCustomer = selectedCustomer;
                    }
                }
                else
                {
                    return;
                }
                if(dgCustomers.SelectedItem == null)
                {
                    return;
                }

                CustomerMemoListWindow customerMemoListWindow = new CustomerMemoListWindow();
                customerMemoListWindow.pos = this.pos;
                customerMemoListWindow.selectedCustomer = this.selectedCustomer;
                customerMemoListWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnViewMemo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each field's key button opens the popup keyboard for its own text box.
        /// </summary>
        private void BtnKeyFirstName_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxFirstName, e);
        }

        private void BtnKeyLastName_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxLastName, e);
        }

        /// <summary>
        /// The birth date opens the calendar popup instead of the keyboard.
        /// </summary>
        private void BtnKeyDOB_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(TxtBoxDOB, e);
        }

        private void BtnKeyMobile_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxMobile, e);
        }

        private void BtnKeyEmail_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxEmail, e);
        }

        private void BtnKeyMemo_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxMemo, e);
        }

        private void BtnKeyAddr1_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxAddress1, e);
        }

        private void BtnKeyAddr2_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxAddress2, e);
        }

        private void BtnKeyCity_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxCity, e);
        }

        private void BtnKeyState_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxState, e);
        }

        private void BtnKeyZip_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxZip, e);
        }

        private void TxtBoxMemo_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {

        }

        /// <summary>
        /// Clearing the keyword already raises TextChanged and runs FilterMembers, which binds the
        /// full list. The lines after it rebind the list and select the first row again.
        /// </summary>
        private void BtnClearKeyword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtBoxKeyword.Text = string.Empty;
                dgCustomers.ItemsSource = customerList;
                dgCustomers.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnClearKeyword_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Passes the current selectedCustomer, which is null when nothing is selected.
        /// </summary>
        private void btnViewPics_Click(object sender, RoutedEventArgs e)
        {
            CustomerPictureWindow cpw = new CustomerPictureWindow();
            cpw.selectedCustomer = this.selectedCustomer;
            cpw.ShowDialog();
        }

        /// <summary>
        /// Lets the user pick an image file for one of four picture slots, chosen by the sender
        /// button's name. The image is shown, its path is stored on selectedCustomer, and that one
        /// column is written through updateCustomerToDBwString.
        /// </summary>
        private void Picture_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The sender must be a Button named btnPic1 to btnPic4, because the name picks both
            // the slot and the database column.
            Button btn = (Button)sender;
            string filePath = "";
            string dbFieldName = "";
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.InitialDirectory = SalonDB.Global.CustomerPictureFolder;

            if (openFileDialog.ShowDialog() == true)
            {
                filePath = openFileDialog.FileName;
            }
            else return;

            // The image is loaded before anything is assigned, so a path that new Uri or
            // BitmapImage rejects shows an error and leaves the customer unchanged.
            BitmapImage bi = new BitmapImage();
            try
            {
                bi.BeginInit();
                bi.UriSource = new Uri(filePath);
                bi.EndInit();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Picture_MouseDoubleClick", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            switch (btn.Name)
            {
                case "btnPic1":
                    Picture1.Source = bi;
                    dbFieldName = " Pic_Path1 = ";
                    selectedCustomer.Customer_picture1 = filePath;
                    break;
                case "btnPic2":
                    Picture2.Source = bi;
                    dbFieldName = " Pic_Path2 = ";
                    selectedCustomer.Customer_picture2 = filePath;
                    break;
                case "btnPic3":
                    Picture3.Source = bi;
                    dbFieldName = " Pic_Path3 = ";
                    selectedCustomer.Customer_picture3 = filePath;
                    break;
                case "btnPic4":
                    Picture4.Source = bi;
                    dbFieldName = " Pic_Path4 = ";
                    selectedCustomer.Customer_picture4 = filePath;
                    break;
            }
            // Single quotes in the path are doubled so the SQL string literal stays intact. A file
            // named it's.jpg gives a fragment such as " Pic_Path1 = 'C:\pics\it''s.jpg' ".
            dbFieldName += "'" + filePath.Replace("'", "''") + "' ";

            // Only the one column assignment built above is passed; the path on the in-memory
            // customer was already set in the switch.
            selectedCustomer.updateCustomerToDBwString(dbFieldName);
        }

        private void btnPic1_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
