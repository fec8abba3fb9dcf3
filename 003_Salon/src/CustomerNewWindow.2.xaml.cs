/*
 * Shows the point-of-sale's shared customer list in a full-screen grid and lets staff view, edit,
 * delete, search and page through customers. It also handles reward cards, saved points and
 * customer pictures. Choosing a grid row fills the form through putFiledInfo. The save, delete,
 * point and picture handlers then act on that selected customer, or on the id shown in txtBoxID,
 * and write through the data objects' DB methods before changing the in-memory lists held by pos.
 * The caller must set pos, and optionally prevWindowName, before the window loads, because
 * Window_Loaded reads them at once. Searching fills a separate list that temporarily replaces the
 * full list as the grid's source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SalonDB;
using Adastra.ViewerFramework.Reporting;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using CrystalDecisions.Windows.Forms;
using System.Windows.Interop;
using ActivationDB;
using System.Net.Mail;
using System.Data.SqlClient;
using Twilio;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using CrystalDecisions.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Media.Effects;
namespace Salon
{
    /// <summary>
    /// CustomerNewWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomerNewWindow : Window
    {


        /// <summary>
        /// Supplies the customer, carrier, appointment and reward card lists plus the system
        /// config. It must be assigned before the window loads, because Window_Loaded dereferences
        /// it with no null check.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// When this equals "SalesWindow", the delete and edit-point buttons are hidden on load.
        /// Any other value, including null, leaves them as designed.
        /// </summary>
        public string prevWindowName;

        /// <summary>
        /// Reused for every search: it is cleared and refilled, and it is the grid's source only
        /// while the keyword is non-empty.
        /// </summary>
        List <Customer> filteredCustomerList = new List<Customer>();
        /// <summary>
        /// Set to the same List object as pos.customerList. Adds, removes, replacements and sorts
        /// made here are therefore seen everywhere that list is used.
        /// </summary>
        List<Customer> customerList;
        /// <summary>
        /// The customer from the grid row last selected. It is null when the selected item is null
        /// or the selection falls outside the list. btnUpdate_Click replaces it with the saved
        /// copy.
        /// </summary>
        Customer selectedCustomer = null;
        
        public CustomerNewWindow()
        {
            // Public fields such as pos are not used here. They only need to be set before Show or
            // ShowDialog raises Loaded.
            InitializeComponent();
            Util.FullScreen(this);
        }
          
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

      

        /// <summary>
        /// Binds the grid to the full list, adjusts the buttons and labels from the config, selects
        /// the first row and binds the carrier choices. Any exception is shown in a message box,
        /// and the window stays open.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                customerList = pos.customerList;
                dgCustomers.ItemsSource = customerList;
                
                if (prevWindowName == "SalesWindow")
                {
                    btnDelete.Visibility = Visibility.Hidden;
                    BtnEditPoint.Visibility = Visibility.Hidden;
                }

                // When reward_card_name is null or empty, both labels keep their XAML text. For
                // example, the name "VIP" turns the labels into "VIP Point :" and "VIP Card :".
                if (!String.IsNullOrEmpty(pos.posSystemConfig.reward_card_name))
                {
                    lblSavedPoint.Content = pos.posSystemConfig.reward_card_name + " Point :";
                }
                if (!String.IsNullOrEmpty(pos.posSystemConfig.reward_card_name))
                {
                    lblRewardCardID.Content = pos.posSystemConfig.reward_card_name + " Card :";
                }

              

              

                // The comparison is exact and case-sensitive. Only the string "Enable" shows the
                // PIN grid; any other value, including null, hides it.
                if (pos.posSystemConfig.check_reward_card == "Enable")
                {
                    grdPIN.Visibility = Visibility.Visible;
                }
                else
                {
                    grdPIN.Visibility = Visibility.Hidden;
                }

              



                // Selecting row 0 raises DataGrid_SelectionChanged, which fills the form. With an
                // empty list nothing is selected and the form keeps its designed contents.
                SelectFirstCell();
                this.ComBoxCarrier.ItemsSource = pos.carrierList;



            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies one customer into every form control and picture box. It is used on each
        /// selection change and after a reward card is attached. The other handlers read several of
        /// these controls back, so the formats chosen here matter.
        /// </summary>
        private void putFiledInfo(Customer customer)
        {
            try
            {
                this.TxtBoxFirstName.Text = customer.Customer_first_name;
                this.TxtBoxLastName.Text = customer.Customer_last_name;
                this.txtBoxID.Text = customer.Customer_id.ToString();
                // A customer without a card id gets an empty box. That empty text is what decides
                // the visibility of the add-card button further down.
                if (customer.Customer_reward_card_id != null)
                {
                    this.txtBoxRewardCardID.Text = customer.Customer_reward_card_id.ToString();
                }
                else
                {
                    this.txtBoxRewardCardID.Text = string.Empty;
                }
               

                // DateTime.MinValue means no date of birth is stored. Such a customer gets an
                // empty box, and btnUpdate_Click turns an empty box back into MinValue.
                this.TxtBoxDOB.Text = (customer.Customer_dob == DateTime.MinValue) ? null : customer.Customer_dob.ToShortDateString();
                // The stored mobile is read as a number and reformatted for display. Example:
                // "5551234567" becomes "(555) 123-4567". A stored value that is not numeric is
                // shown as stored.
                double mobileNumber;
                this.TxtBoxMobile.Text = (string.IsNullOrEmpty(customer.Customer_mobile)) ? "" : double.TryParse(customer.Customer_mobile, out mobileNumber) ? mobileNumber.ToString("(###) ###-####") : customer.Customer_mobile;
                this.TxtBoxEmail.Text = customer.Customer_email;
                this.TxtBoxAddress1.Text = customer.Customer_address1;
                this.TxtBoxAddress2.Text = customer.Customer_address2;
                this.TxtBoxCity.Text = customer.Customer_city;
                this.TxtBoxState.Text = customer.Customer_state;
                this.TxtBoxZip.Text = customer.Customer_zip;
                this.TxtBoxMemo.Text = customer.Customer_memo;
                // The 12-hour format with an AM/PM marker is parsed back by Convert.ToDateTime in
                // btnUpdate_Click. Here too, MinValue is shown as empty.
                this.txtBoxRegDate.Text = (customer.Customer_regDate == DateTime.MinValue) ? null : customer.Customer_regDate.ToString("yyyy/MM/dd hh:mm:ss tt");
                this.txtBoxLastVisitDate.Text = (customer.Customer_lastVisitDate == DateTime.MinValue) ? null : customer.Customer_lastVisitDate.ToString("yyyy/MM/dd hh:mm:ss tt");
                this.txtBoxSavedPoint.Text = (customer.Customer_saved_point == 0) ? "" : string.Format("{0:#,##0.00}", customer.Customer_saved_point);

                // The add-card button appears only when the customer has no card and the id is not
                // 0, the walk-in id used throughout this window.
                if (string.IsNullOrEmpty(txtBoxRewardCardID.Text))
                {
                    btnAddRewardCard.Visibility = Visibility.Visible;
                    if (customer.Customer_id == 0)
                    {
                        btnAddRewardCard.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    btnAddRewardCard.Visibility = Visibility.Hidden;
                }

                // With cloud reporting on ("1"), the combo shows a fixed label in place of the
                // customer's carrier. Update keeps the stored carrier while the label is shown.
                if(Global.UseCloudingReport == "1")
                {
                    ComBoxCarrier.Text = "Cloud Enabled";
                }
                else
                {
                    ComBoxCarrier.Text = customer.MobileCarrierName;
                }

                // All four pictures are cleared first, so a customer with fewer picture paths
                // never shows the previous customer's images.
                this.Picture1.Source = null;
                this.Picture2.Source = null;
                this.Picture3.Source = null;
                this.Picture4.Source = null;
                var BitMapImage1 = new BitmapImage();
                var BitMapImage2 = new BitmapImage();
                var BitMapImage3 = new BitmapImage();
                var BitMapImage4 = new BitmapImage();

                // Each non-empty path becomes an absolute Uri. A path that Uri cannot parse
                // throws, the catch below reports it, and the pictures after that one stay empty.
                if (!string.IsNullOrEmpty(customer.Customer_picture1))
                {
                    BitMapImage1.BeginInit();
                    BitMapImage1.UriSource = new Uri(customer.Customer_picture1);
                    BitMapImage1.EndInit();
                    this.Picture1.Source = BitMapImage1;
                }

                if (!string.IsNullOrEmpty(customer.Customer_picture2))
                {
                    BitMapImage2.BeginInit();
                    BitMapImage2.UriSource = new Uri(customer.Customer_picture2);
                    BitMapImage2.EndInit();
                    this.Picture2.Source = BitMapImage2;
                }
                if (!string.IsNullOrEmpty(customer.Customer_picture3))
                {
                    BitMapImage3.BeginInit();
                    BitMapImage3.UriSource = new Uri(customer.Customer_picture3);
                    BitMapImage3.EndInit();
                    this.Picture3.Source = BitMapImage3;
                }
                if (!string.IsNullOrEmpty(customer.Customer_picture4))
                {
                    BitMapImage4.BeginInit();
                    BitMapImage4.UriSource = new Uri(customer.Customer_picture4);
                    BitMapImage4.EndInit();
                    this.Picture4.Source = BitMapImage4;
                }
            }
            catch (Exception ex)
            {
                // Controls filled before the exception keep their new values, and the rest keep
                // the previous customer's values.
                MyMessageBox.Show(ex.Message, "Error : putFiledInfo Customer Window", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Opens the add dialog with the shared pos. On OK it refreshes the grid and selects the
        /// customer whose id matches the dialog's addedCustomer, found in customerList.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Global.TrialLimitItems)
                {
                    // The limit applies only when Global.TrialLimitItems is on and the run mode is
                    // Trial. Because the test is >=, with a limit of 50 an add is refused once the
                    // list already holds 50 entries.
                    if (ActivationDB.Global.RunMode == TrialMaker.RunModes.Trial && customerList.Count >= Global.TrialCustomers)
                    {
                        MyMessageBox.Show("Customers can't be same or more than " + Global.TrialCustomers + ".", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                        return; 
                    }
                }


                CustomerAddWindow newWindow = new CustomerAddWindow();
                newWindow.pos = pos;
                newWindow.ShowDialog();
                if (newWindow.DialogResult == true)
                {
                    dgCustomers.ItemsSource = customerList;
                    // The grid is bound to a plain List, which raises no change notifications, so
                    // an explicit Refresh is needed to show the added row.
                    dgCustomers.Items.Refresh();
                    dgCustomers.SelectedItem = customerList.Find(delegate(Customer x) { return x.Customer_id == newWindow.addedCustomer.Customer_id; });
                    dgCustomers.ScrollIntoView(dgCustomers.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAdd_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Validates the form field by field into a clone of the selected customer. Each failure
        /// shows a message and returns before anything is saved. After a Yes answer and a
        /// successful DB update, the clone replaces the original in the shared list.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool result = true;
                // The edits go to a copy, which takes the listed customer's place only once it is saved.
                Customer selectedCustomer = (Customer)this.selectedCustomer?.Clone();

                // The local variable named selectedCustomer hides the field. this.selectedCustomer
                // still refers to the original listed object. When no customer is selected, the
                // null-conditional Clone gives null and the method stops here.
                if (selectedCustomer == null)
                {
                    MyMessageBox.Show("Select a customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The id comes from the text box, not from the selected object. Empty or
                // non-numeric text makes Convert.ToInt32 throw, and the outer catch reports it.
                selectedCustomer.Customer_id = Convert.ToInt32(this.txtBoxID.Text);

                if (selectedCustomer.Customer_id == 0)
                {
                    MyMessageBox.Show("\"Walk-in\" customer cannot be updated.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (TxtBoxFirstName.Text.Length > 0)
                {
                    // A non-empty name must also pass Util.checkKoreanName. On failure the field
                    // gets focus and nothing is saved.
                    if (!Util.checkKoreanName(TxtBoxFirstName.Text))
                    {
                        MyMessageBox.Show("Please enter the first name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        TxtBoxFirstName.Focus();
                        return;
                    }
                    selectedCustomer.Customer_first_name = this.TxtBoxFirstName.Text;
                }
                else
                {
                    MyMessageBox.Show("Please enter the first name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxFirstName.Focus();
                    return;
                }
                if (this.TxtBoxLastName.Text.Length > 0)
                {
                    if (!Util.checkKoreanName(this.TxtBoxLastName.Text))
                    {
                        MyMessageBox.Show("Please enter the last name correctly.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                        TxtBoxLastName.Focus();
                        return;
                    }
                    selectedCustomer.Customer_last_name = this.TxtBoxLastName.Text;
                }
                else
                {
                    MyMessageBox.Show("Please enter the last name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxLastName.Focus();
                    return;
                }
                if (this.TxtBoxDOB.Text.Length > 0)
                {
                    try
                    {
                        // The date is parsed with the current culture. Text that does not parse is
                        // reported as a DOB format error.
                        selectedCustomer.Customer_dob = Convert.ToDateTime(TxtBoxDOB.Text);
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show("DOB format is incorrect.\n\n", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        TxtBoxDOB.Focus();
                        result = false;
                        return;
                    }
                }
                else
                {
                    // Convert.ToDateTime(null) returns DateTime.MinValue, the value putFiledInfo
                    // shows as an empty box.
                    selectedCustomer.Customer_dob = Convert.ToDateTime(null);
                }
                selectedCustomer.Customer_address1 = this.TxtBoxAddress1.Text;
                selectedCustomer.Customer_address2 = this.TxtBoxAddress2.Text;
                selectedCustomer.Customer_city = this.TxtBoxCity.Text;
                selectedCustomer.Customer_state = this.TxtBoxState.Text;
                selectedCustomer.Customer_zip = this.TxtBoxZip.Text;
                selectedCustomer.Customer_email = this.TxtBoxEmail.Text;
                // Brackets, dashes, spaces and dots are stripped only to test whether any digits
                // or other characters remain. For example, "() -" counts as empty and clears the
                // stored mobile. The stored value comes from Util.getPhoneNumber.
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

                // A customer with a mobile number must also have a carrier whose name exactly
                // matches the combo text, unless the cloud label is shown. First() throws when no
                // name matches, and that is reported as a carrier format error.
                if (!String.IsNullOrEmpty(selectedCustomer.Customer_mobile) && ComBoxCarrier.Text != "Cloud Enabled")
                {
                    if (!String.IsNullOrEmpty(ComBoxCarrier.Text))
                    {
                        try
                        {
                            Carrier selectedObj;
                            selectedObj = pos.carrierList.First(x => x.Name == ComBoxCarrier.Text);

                            if (selectedObj != null)
                            {
                                // The matched carrier's id, name and URL are all copied, so the
                                // customer never ends up with mismatched carrier fields.
                                selectedCustomer.MobileCarrierId = selectedObj.Id;
                                selectedCustomer.MobileCarrierName = selectedObj.Name;
                                selectedCustomer.MobileCarrierUrl = selectedObj.Url;
                            }
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show("Carrier format is incorrect.\n\n", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                            result = false;
                            return;
                        }

                    }
                    else
                    {
                        // No carrier is chosen: the profile tab is brought up and the carrier
                        // drop-down is opened so a carrier can be picked.
                        MyMessageBox.Show("The mobile carrier has not been selected. Please choose a mobile carrier.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        dgCustomers.Focus();
                        TabItemProfile.IsSelected = true;
                        this.ComBoxCarrier.IsDropDownOpen = true;
                        result = false;
                        return;
                    }
                }

                
                // An empty memo box leaves the memo cloned from the listed customer unchanged, so
                // the stored memo is kept.
                if (TxtBoxMemo.Text.Length > 0)
                {
                    selectedCustomer.Customer_memo = this.TxtBoxMemo.Text;
                }

                // These three fields are read back from the text putFiledInfo wrote. When a box is
                // empty, the copy keeps its cloned value.
                if (txtBoxRegDate.Text.Length > 0)
                {
                    selectedCustomer.Customer_regDate = Convert.ToDateTime(this.txtBoxRegDate.Text);
                }

                if (txtBoxLastVisitDate.Text.Length > 0)
                {
                    selectedCustomer.Customer_lastVisitDate = Convert.ToDateTime(this.txtBoxLastVisitDate.Text);
                }

                if (txtBoxSavedPoint.Text.Length > 0)
                {
                    selectedCustomer.Customer_saved_point = Convert.ToDouble(this.txtBoxSavedPoint.Text);
                }

                // The confirmation is asked after all the fields above have been written to the
                // copy, so answering No leaves the shared list as it was.
                MessageBoxResult rlt = MyMessageBox.Show("Would you like to register this customer?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (selectedCustomer.Customer_id == 0)
                {
                    MyMessageBox.Show("A \"walk-in\" Customer cannot be removed.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (result == true)
                {
                    if (rlt == MessageBoxResult.Yes)
                    {
                        try
                        {
                            // When updateCustomerToDB returns false, the list and the grid stay
                            // unchanged and no message is shown.
                            if (selectedCustomer.updateCustomerToDB())
                            {
                                // IndexOf finds the original object that was cloned. The saved
                                // copy takes its slot, so other holders of pos.customerList see
                                // the new data.
                                customerList[customerList.IndexOf(this.selectedCustomer)] = selectedCustomer;
                                this.selectedCustomer = selectedCustomer;
                                // The list is kept ordered by customer id. Because the sort can
                                // move the row, the selection is found again by id instead of by
                                // its old index.
                                customerList.Sort(new Customer.SortByCustomerId());
                                dgCustomers.ItemsSource = customerList;
                                dgCustomers.Items.Refresh();
                                dgCustomers.SelectedIndex = customerList.FindIndex(delegate(Customer x) { return x.Customer_id == selectedCustomer.Customer_id; });
                                MyMessageBox.Show("Complete.", MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.None);
                            }
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show(ex.Message, "Error : Update an Customer", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnUpdate_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Empties every form control and picture box. selectedCustomer and the grid are left
        /// unchanged.
        /// </summary>
        private void clearAllFiled()
        {
            try
            {
                this.txtBoxID.Text = string.Empty;
                TxtBoxFirstName.Clear();
                TxtBoxLastName.Clear();
                TxtBoxAddress1.Clear();
                TxtBoxAddress2.Clear();
                TxtBoxCity.Clear();
                TxtBoxState.Clear();
                TxtBoxZip.Clear();
                TxtBoxEmail.Clear();
                TxtBoxMobile.Clear();
                this.txtBoxRegDate.Text = "";
                this.txtBoxLastVisitDate.Text = "";
                this.txtBoxSavedPoint.Text = "";
                TxtBoxDOB.Clear();
                TxtBoxMemo.Clear();
                txtBoxRewardCardID.Text = string.Empty;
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
        /// Deletes the customer whose id is shown in the form. A walk-in customer, or a customer
        /// with an appointment, is refused. A linked reward card is deleted or detached first, then
        /// the customer is deleted from the DB and from the shared list.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(txtBoxID.Text))
                {
                    MyMessageBox.Show("Select a customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
         
                MessageBoxResult result = MyMessageBox.Show("Are you sure you want to delete this customer from the system?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
                // The id is parsed only after the Yes answer, so the walk-in warning comes after
                // the confirmation.
                int customer_id = Convert.ToInt32(this.txtBoxID.Text);

                if (customer_id == 0)
                {
                    MyMessageBox.Show("A walk-in customer cannot be removed.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // When the id is not in customerList, the result is null. The appointment lookup
                // then throws, and the catch below reports the error.
                Customer objCustomer = customerList.Find(delegate(Customer x) { return x.Customer_id == customer_id; });

                Appointment objAppointment = new Appointment();
                // Any appointment in pos.appointmentList for this customer blocks the delete.
                objAppointment = pos.appointmentList.Find(delegate(Appointment x) { return x.Appointment_customer_id == objCustomer.Customer_id; });

                if (objAppointment != null)
                {
                    MyMessageBox.Show("A customer cannot be deleted if s/he is listed on the Appointment List. Please delete the appointment to remove the customer from the system.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Whatever the answer, the customer is still deleted afterwards. Yes removes the
                // card from the DB and from pos.rewardcardList and writes a "Remove" history
                // record that holds the card's remaining amount. No detaches the card and marks it
                // unavailable.
                if (objCustomer.Customer_reward_card_id != null && !String.IsNullOrEmpty(objCustomer.Customer_reward_card_id))
                {
                    string message = string.Empty;
                    MessageBoxResult result2 = MyMessageBox.Show("This customer has " + pos.posSystemConfig.reward_card_name + " a reward card. " +
                                                                "If you remove this " + objCustomer.Customer_reward_card_id + " card, you can Re-Use this card number for a different customer.\n" +
                                                                 "Would you like to remove the reward card?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);

                    // When no card with this id is in pos.rewardcardList, neither branch changes
                    // anything.
                    RewardCard objRewardCard = pos.rewardcardList.Find(delegate(RewardCard x) { return x.RewardCard_id == objCustomer.Customer_reward_card_id; });
                    if (result2 == MessageBoxResult.Yes)
                    {

                        if (objRewardCard != null)
                        {
                            if (objRewardCard.deleteRewardCardToDB())
                            {
                                pos.rewardcardList.Remove(objRewardCard);

                                RewardCardHistory rewardcardhistory = new RewardCardHistory();

                                rewardcardhistory.RewardCard_id = objRewardCard.RewardCard_id;
                                rewardcardhistory.Customer_id = objRewardCard.RewardCard_customer_id;
                                rewardcardhistory.Customer_Name = objRewardCard.RewardCard_customer_name;
                                rewardcardhistory.RewardCard_use_date = DateTime.Now;
                                rewardcardhistory.RewardCard_remained_point = objRewardCard.RewardCard_amount;
                                rewardcardhistory.Process_type = "Remove";

                                if (rewardcardhistory.addRewardCardHistoryToDB())
                                {
                                    // The history record joins the in-memory list only when its DB
                                    // insert succeeds.
                                    pos.rewardcardhistoryList.Add(rewardcardhistory);
                                }

                                message = string.Empty + "This reward card is removed.\n" +
                                             "Card Number is \"" + objCustomer.Customer_reward_card_id + "\".";
                                MyMessageBox.Show(message, "Success", MessageBoxButton.OK, MessageBoxImage.None);
                            }
                        }
                    }
                    else
                    {
                        if (objRewardCard != null)
                        {
                            //나중에 선물카드 등으로 사용하기 위해서 기록 가지고 있음
                            objRewardCard.RewardCard_customer_id = Global.CARD_REMOVED_CUSTOMERID;
                            // With the customer name cleared and the status set to "Not
                            // Available", the card record no longer points at the deleted
                            // customer.
                            objRewardCard.RewardCard_customer_name = string.Empty;
                            objRewardCard.RewardCard_status = "Not Available";
                            objRewardCard.updateRewardCardToDB();
                        }
                    }
                }

                if (objCustomer.deleteCustomerToDB())
                {
                    // Rows are removed by id after the DB delete succeeds. Setting ItemsSource to
                    // null and back makes the grid rebuild its rows. The grid then shows the full
                    // list even if a search was active.
                    customerList.RemoveAll(delegate(Customer x) { return x.Customer_id == customer_id; });
                    dgCustomers.ItemsSource = null;
                    dgCustomers.ItemsSource = customerList;
                    clearAllFiled();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Delete an Customer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps selectedCustomer and the form in step with the grid's selection.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when no row is selected, which still takes this branch. In
                // that case selectedCustomer becomes null and the form keeps its previous text.
                if (dgCustomers.SelectedIndex < customerList.Count)
                {
                    // The cast works for both grid sources, because the full list and the filtered
                    // list both hold Customer objects.
                    selectedCustomer = (Customer)dgCustomers.SelectedItem;
                    if (selectedCustomer != null)
                    {
                        putFiledInfo(selectedCustomer);
                    }
                    e.Handled = true;
                }
                else
                {
                    selectedCustomer = null;
                    clearAllFiled();
                }
             
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : dgCustomers_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            // The search box is edited through the same on-screen keyboard as the form fields.
            ExcuteFocused(txtBoxKeyword, e);
        }

        /// <summary>
        /// Shows the on-screen keyboard popup with the text box's current text, then writes the
        /// popup's inputText back into the box. Focus then moves to the close button. sender must
        /// be a TextBox, or the cast throws and the error is reported.
        /// </summary>
        private void ExcuteFocused(Object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                string text = ((TextBox)sender).Text;
                PopupKeyboardWindow popUp = new PopupKeyboardWindow();
                popUp.pos = this.pos;
                popUp.threadMSR = true;
                popUp.inputText = text;
                popUp.ShowDialog();
                ((TextBox)sender).Text = popUp.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Works like ExcuteFocused, but sets Options to 2 on the popup before showing it.
        /// BtnKeyDOB_Click uses it for the date-of-birth box.
        /// </summary>
        private void PopCalendar(Object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                string text = ((TextBox)sender).Text;
                PopupKeyboardWindow popUp = new PopupKeyboardWindow();
                popUp.pos = this.pos;
                popUp.Options = 2;
                popUp.threadMSR = true;
                popUp.inputText = text;
                popUp.ShowDialog();
                ((TextBox)sender).Text = popUp.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Opens CalendarWindow in decade view, starting from the box's current date when that date
        /// parses. On OK, the chosen date goes into TxtBoxDOB, whichever text box was passed in.
        /// </summary>
        private void PopCalendar_OLD(Object sender, RoutedEventArgs e)
        {
            try
            {
                string text = ((TextBox)sender).Text;

                CalendarWindow newWindow = new CalendarWindow();
                newWindow.DispalyMode = CalendarMode.Decade;

                if (!String.IsNullOrEmpty(text))
                {
                    // DateTime.Parse throws on text it cannot read, and the catch below reports
                    // it.
                    newWindow.selectedDate = DateTime.Parse(text);
                }



                newWindow.ShowDialog();
                if (newWindow.DialogResult == true)
                {
                    DateTime returnDT = newWindow.returnDate;
                    TxtBoxDOB.Text = newWindow.returnDate.ToShortDateString();
                }

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void txtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The list is filtered again on every keystroke.
            FilterMembers();
        }


        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            FilterMembers();
        }
        /// <summary>
        /// Rebuilds filteredCustomerList from pos.customerList, using a case-insensitive substring
        /// match on the keyword. A customer matches on id, first name, last name, mobile, reward
        /// card id or date of birth, and is added once at the first field that matches. An empty
        /// keyword restores the full list. Either way, the first row is then selected.
        /// </summary>
        private void FilterMembers()
        {
            try
            {
                // Escaping makes the keyword match literally. For example, "555" matches a stored
                // mobile "5551234567", and "." matches only a real dot.
                string keyword = Regex.Escape(txtBoxKeyword.Text.ToLower());
                filteredCustomerList.Clear();
                if (!String.IsNullOrEmpty(keyword))
                {

                    foreach (var item in pos.customerList)
                    {
                        if (Regex.IsMatch(item.Customer_id.ToString(), keyword, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(item);
                        }
                        else if (Regex.IsMatch(item.Customer_first_name, keyword, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(item);
                        }
                        else if (Regex.IsMatch(item.Customer_last_name, keyword, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(item);
                        }
                        else if (!String.IsNullOrEmpty(item.Customer_mobile) && Regex.IsMatch(item.Customer_mobile, keyword, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(item);
                        }
                        else if (!String.IsNullOrEmpty(item.Customer_reward_card_id) && Regex.IsMatch(item.Customer_reward_card_id, keyword, RegexOptions.IgnoreCase))
                        {
                            filteredCustomerList.Add(item);
                        }
                        else if (item.Customer_dob != DateTime.MinValue)
                        {
                            if (Regex.IsMatch(string.Format("{0:yyyy-MM-dd}", item.Customer_dob).ToUpper(), keyword.ToUpper(), RegexOptions.IgnoreCase) ||
                                Regex.IsMatch(string.Format("{0:yyyy/MM/dd}", item.Customer_dob).ToUpper(), keyword.ToUpper(), RegexOptions.IgnoreCase) ||
                                Regex.IsMatch(string.Format("{0:yyyy MM dd}", item.Customer_dob).ToUpper(), keyword.ToUpper(), RegexOptions.IgnoreCase) ||
                                Regex.IsMatch(string.Format("{0:MM/dd/yyyy}", item.Customer_dob).ToUpper(), keyword.ToUpper(), RegexOptions.IgnoreCase))
                            {
                                filteredCustomerList.Add(item);
                            }
                        }
                    }
                    // The same filteredCustomerList object is assigned every time, so the Refresh
                    // below is what makes the grid show the new contents.
                    dgCustomers.ItemsSource = filteredCustomerList;
                }
                else
                {
                    dgCustomers.ItemsSource = customerList;
                }

                dgCustomers.Items.Refresh();

                if (dgCustomers.Items.Count > 0)
                {
                    dgCustomers.SelectedIndex = 0;
                    // The current cell is set to the first selected cell, so the page buttons,
                    // which simulate key presses, start from the selected row.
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
        /// Changing SelectedIndex also refills the form through DataGrid_SelectionChanged.
        /// </summary>
        private void btnArrowUp_Click(object sender, System.Windows.RoutedEventArgs e)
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

        private void btnArrowDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                dgCustomers.Focus();
                // The selection stops at the last row: the index rises only while it is below
                // Items.Count - 1.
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
        /// Pages the grid by sending a simulated PageDown (Key.Next) to the focused grid through
        /// the input manager. With no row selected, SelectedCells[0] throws and the error is
        /// reported.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                var eventArg = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(eventArg);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                dgCustomers.Focus();
                dgCustomers.CurrentCell = dgCustomers.SelectedCells[0];
                // Key.Prior is the PageUp key. Otherwise this works like the page-down handler.
                var eventArg = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent };
                InputManager.Current.ProcessInput(eventArg);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

       

        /// <summary>
        /// Opens the reward card dialog for the selected customer. On OK it stores the new card's
        /// id on the customer held in pos.customerList and saves it. The grid and form are
        /// refreshed only when the save succeeds.
        /// </summary>
        private void btnAddRewardCard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RewardCardNewWindow newWindow = new RewardCardNewWindow();
                newWindow.pos = pos;
                newWindow.selectedCustomer = selectedCustomer;
                newWindow.ShowDialog();
                if (newWindow.DialogResult == true)
                {
                    RewardCard rewardcard = new RewardCard();
                    rewardcard = newWindow.newRewardCard;

                    // The customer is found again by id in the shared list, so the card id is set
                    // on the listed object and not on a stale reference.
                    selectedCustomer = pos.customerList.Find(delegate(Customer x) { return x.Customer_id == selectedCustomer.Customer_id; });
                    selectedCustomer.Customer_reward_card_id = rewardcard.RewardCard_id;

                    if (selectedCustomer.updateCustomerToDB())
                    {
                        dgCustomers.Items.Refresh();
                        btnAddRewardCard.Visibility = Visibility.Hidden;
                        putFiledInfo(selectedCustomer);
                    }
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAddRewardCard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }

        /// <summary>
        /// Selects the first row and focuses the grid. An empty grid is left unchanged.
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

        private void btnViewAllCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Restores the full list without clearing the keyword box, so the old keyword can
                // stay visible over an unfiltered grid.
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
        /// Sets a customer's saved points after a password check and a reason prompt. The customer
        /// is saved first, then a point-change history record is added. When card checking is on,
        /// the card's amount is synced and a card history record is added. Each step returns on
        /// failure, so the steps already done stay saved.
        /// </summary>
        private void BtnEditPoint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // One timestamp is shared by the point history record and the card history record.
                DateTime occuredDate = DateTime.Now;
                double beforePoint = 0;
                string message = string.Empty;

                // With nothing selected, selectedCustomer is null, and the outer catch reports the
                // resulting exception.
                if (selectedCustomer.Customer_id == 0)
                {
                    MyMessageBox.Show("You cannot change the points on a \"Walk-In\" cutomer's card.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                PasswordWindow pwdInput = new PasswordWindow();
                pwdInput.pos = this.pos;

                pwdInput.ShowDialog();
                if (pwdInput.DialogResult == true)
                {
                    PopupGetAmountWindow popUp = new PopupGetAmountWindow();
                    popUp.titleName = "Enter Point";
                    popUp.ShowDialog();
                    if (popUp.DialogResult != true)
                    {
                        return;
                    }

                    PopupGetMessageWindow popUpGeMessage = new PopupGetMessageWindow();
                    popUpGeMessage.titleName = "Enter Change Reason";
                    popUpGeMessage.ShowDialog();
                    if (popUpGeMessage.DialogResult != true)
                    {
                        return;
                    }


                    message = popUpGeMessage.returnValue;

                    beforePoint = selectedCustomer.Customer_saved_point;

                    // Unlike btnUpdate_Click, this changes the listed customer object directly.
                    // For example, with 120 points stored and 80 entered, BeforePoint is 120 and
                    // AfterPoint is 80. The new value stays in memory even when the save below
                    // fails.
                    selectedCustomer.Customer_saved_point = Convert.ToDouble(popUp.returnValue);

                    // The box uses the same display rule as putFiledInfo: zero shows as empty,
                    // otherwise the number is shown with two decimals.
                    this.txtBoxSavedPoint.Text = (selectedCustomer.Customer_saved_point == 0) ? "" : string.Format("{0:#,##0.00}", selectedCustomer.Customer_saved_point);
                    try
                    {
                        if (selectedCustomer.updateCustomerToDB())
                        {
                            customerList.Sort(new Customer.SortByCustomerId());
                            dgCustomers.ItemsSource = customerList;
                            dgCustomers.Items.Refresh();
                            dgCustomers.SelectedIndex = customerList.FindIndex(delegate(Customer x) { return x.Customer_id == selectedCustomer.Customer_id; });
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

                    #region Add to the Reward Point Change History

                    try
                    {
                        RewardPointChangeHistory rewardPointChangeHistory = new RewardPointChangeHistory();

                        rewardPointChangeHistory.CustomerID =selectedCustomer.Customer_id;
                        rewardPointChangeHistory.CustomerName = selectedCustomer.Customer_name;
                        // When the password window reports no employee, the change is recorded
                        // under employee id 0 with the name "Admin".
                        if (pwdInput.InputedPwdEmployee != null)
                        {
                            rewardPointChangeHistory.EmployeeID = pwdInput.InputedPwdEmployee.Employee_id;
                            rewardPointChangeHistory.EmployeeName = pwdInput.InputedPwdEmployee.Employee_name;
                        }
                        else
                        {
                            rewardPointChangeHistory.EmployeeID = 0;
                            rewardPointChangeHistory.EmployeeName = "Admin";
                        }

                        rewardPointChangeHistory.BeforePoint = beforePoint;
                        rewardPointChangeHistory.AfterPoint = selectedCustomer.Customer_saved_point;
                        rewardPointChangeHistory.Reason = message;
                       
                        rewardPointChangeHistory.AddedDate = occuredDate;
                        rewardPointChangeHistory.RewardCardID = this.selectedCustomer.Customer_reward_card_id;

                        // When the history insert returns false, the method stops silently, and
                        // the card amount is not synced.
                        if (!rewardPointChangeHistory.AddRewardPointHistoryToDB())
                        {
                            return;
                        }

                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show("Changing reward point history method is failed to add to database . \n\n" + ex.Message, "Error : BtnEditPoint_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

               

                    #endregion


                    // Card syncing happens only when check_reward_card is exactly "Enable". The
                    // card is looked up by the customer's reward card id in pos.rewardcardList.
                    if (pos.posSystemConfig.check_reward_card == "Enable")
                    {
                        RewardCard objRewardCard = pos.rewardcardList.Find(delegate(RewardCard x) { return x.RewardCard_id == selectedCustomer.Customer_reward_card_id; });
                        if (objRewardCard == null)
                        {
                            MyMessageBox.Show("This reward card is not registered.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        try
                        {
                            objRewardCard.RewardCard_amount = selectedCustomer.Customer_saved_point;

                            if (objRewardCard.updateRewardCardToDB())
                            {
                                RewardCardHistory rewardCardHistory = new RewardCardHistory();

                                rewardCardHistory.RewardCard_id = objRewardCard.RewardCard_id;
                                rewardCardHistory.Customer_id = objRewardCard.RewardCard_customer_id;
                                rewardCardHistory.Customer_Name = objRewardCard.RewardCard_customer_name;
                                rewardCardHistory.RewardCard_use_date = occuredDate;
                                rewardCardHistory.Process_type = "Edit";
                                // Both the used and the remaining point fields of the "Edit"
                                // record hold the new card amount.
                                rewardCardHistory.RewardCard_used_point = objRewardCard.RewardCard_amount;
                                rewardCardHistory.RewardCard_remained_point = objRewardCard.RewardCard_amount;

                                if (rewardCardHistory.addRewardCardHistoryToDB())
                                {
                                    pos.rewardcardhistoryList.Add(rewardCardHistory);
                                }
                                else
                                {
                                    MyMessageBox.Show("Failed to save reward card history information to database.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }
                            }
                            else
                            {
                                MyMessageBox.Show("Failed to save reward card information to database.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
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
        /// Opens the memo list for the customer in the grid's selected row, not for the form's id.
        /// Walk-in customers are refused. The chosen customer also becomes selectedCustomer.
        /// </summary>
        private void btnViewMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int selectedID = dgCustomers.SelectedIndex;

                if (dgCustomers.SelectedItem as Customer != null)
                {
                    Customer customer = dgCustomers.SelectedItem as Customer;

                    if (customer.Customer_id == 0)
                    {
                        MyMessageBox.Show("This is a \"walk-in\" customer. Please select another customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    else
                    {
                        selectedCustomer = customer;
                    }
                }
                else
                {
                    return;
                }

                if (dgCustomers.SelectedItem == null)
                {
                    return;
                }

                CustomerMemoListWindow customerMemoWindow = new CustomerMemoListWindow();
                customerMemoWindow.pos = this.pos;
                customerMemoWindow.selectedCustomer = selectedCustomer;
                customerMemoWindow.ShowDialog();

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnViewMemo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnKeyFirstName_Click(object sender, RoutedEventArgs e)
        {
            // Each of these buttons routes one form text box to the on-screen keyboard.
            ExcuteFocused(TxtBoxFirstName, e);
        }

        private void BtnKeyLastName_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxLastName, e);
        }

        private void BtnKeyDOB_Click(object sender, RoutedEventArgs e)
        {
            // The date-of-birth box goes through PopCalendar instead of ExcuteFocused.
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

        private void TxtBoxMemo_Scroll(object sender, ScrollEventArgs e)
        {

        }

        /// <summary>
        /// Clearing the text raises TextChanged, which already restores the full list through
        /// FilterMembers. The grid is then rebound and its first row selected.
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

        private void btnViewPics_Click(object sender, RoutedEventArgs e)
        {
            // selectedCustomer is passed as it stands, and it can be null when no row is selected.
            CustomerPictureWindow win = new CustomerPictureWindow();
            win.selectedCustomer = selectedCustomer;
            win.ShowDialog();
        }

        /// <summary>
        /// Picks an image file for one of the four picture slots of the selected customer. The slot
        /// depends on the name of the clicked button. The image is shown, its path is stored on the
        /// customer, and only that column is updated in the DB. When the dialog is cancelled or the
        /// file cannot load, nothing is changed.
        /// </summary>
        private void Picture_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (selectedCustomer == null)
            {
                MyMessageBox.Show("Select a customer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // sender must be a Button. Any other element makes this cast throw, with no catch
            // around it.
            Button btn = (Button)sender;

            string strFilePath = "";
            string strFields = "";
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();


            dialog.InitialDirectory = Global.CustomerPictureFolder;

            if (dialog.ShowDialog() == true)
            {
                strFilePath = dialog.FileName;
            }
            else
            {
                return;
            }

            BitmapImage bitMapImage = new BitmapImage();
            try
            {
                bitMapImage.BeginInit();
                bitMapImage.UriSource = new Uri(strFilePath);
                bitMapImage.EndInit();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Picture_MouseDoubleClick", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Button names btnPic1 to btnPic4 choose the slot. Any other name leaves the pictures
            // and the customer unchanged, and strFields stays empty.
            switch (btn.Name)
            {
                case "btnPic1":
                    this.Picture1.Source = bitMapImage;
                    strFields = " Pic_Path1 = ";
                    // The path is set on the listed customer object before the DB call, whatever
                    // that call returns.
                    selectedCustomer.Customer_picture1 = strFilePath;
                    break;
                case "btnPic2":
                    this.Picture2.Source = bitMapImage;
                    strFields = " Pic_Path2 = ";
                    selectedCustomer.Customer_picture2 = strFilePath;
                    break;
                case "btnPic3":
                    this.Picture3.Source = bitMapImage;
                    strFields = " Pic_Path3 = ";
                    selectedCustomer.Customer_picture3 = strFilePath;
                    break;
                case "btnPic4":
                    this.Picture4.Source = bitMapImage;
                    strFields = " Pic_Path4 = ";
                    selectedCustomer.Customer_picture4 = strFilePath;
                    break;
            }


            // Single quotes in the path are doubled inside the quoted value. For example, the slot
            // 1 button with the file C:\pics\a'b.jpg gives " Pic_Path1 = 'C:\pics\a''b.jpg' ".
            strFields = strFields + "'" + strFilePath.Replace("'", "''") + "' ";


            selectedCustomer.updateCustomerToDBwString(strFields);
        }
 }







}
