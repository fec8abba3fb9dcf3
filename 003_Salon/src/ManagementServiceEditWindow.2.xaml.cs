/*
 * Runs a full-screen WPF dialog that adds, edits or deletes one sellable item (a service, product
 * or gift card) in a category, and keeps the caller's in-memory pos.serviceList in step with the
 * database. The caller sets pos, category_id, the two category names and the grid position. It
 * then either leaves selectedService null for a new item or assigns an existing one before the
 * window loads. Window_Loaded fills the form from selectedService and shows or hides sections by
 * item type. btnClickExcute then sends Add, Update and Delete clicks to AddService, UpdateService
 * and DeleteService, which read every control back into a Service object and save it. For
 * products, the inventory buttons write stock transactions and update the shown count, and they
 * refuse to run until the item has been saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using System.Windows.Forms;


using SalonDB;

namespace Salon
{
    /// <summary>
    /// ManagementServiceEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementServiceEditWindow : Window
    {
        /// <summary>
        /// Shared state owned by the caller. Its serviceList is searched for duplicate names and is
        /// changed in place by add, update and delete. Its appointmentList is scanned before a
        /// delete, and the whole object is passed on to the popup keyboard.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Starts at -1 and receives the new item's database id once AddService has saved it.
        /// </summary>
        int newService_ID = -1;

        /// <summary>
        /// Null means the window opens in add mode. Otherwise the form edits this object, which is
        /// the same reference held in pos.serviceList, so edits change the list entry directly.
        /// After a successful add it points at the newly created object, which turns the window
        /// into edit mode.
        /// </summary>
        public SalonDB.Service selectedService;
        /// <summary>
        /// Written into Service_Category_Id on both add and update, so an update also reassigns the
        /// item to this category.
        /// </summary>
        public int category_id = 0;
        /// <summary>
        /// The two names are only shown in the header labels on load and are never saved.
        /// </summary>
        public string topCategoryName;
        public string subCategoryName;

        /// <summary>
        /// Grid slot for a new item's button. Only AddService stores these values, so an update
        /// never moves an existing item.
        /// </summary>
        public int servicePositionX = 0;
        public int servicePositionY = 0;

        /// <summary>
        /// Builds the XAML controls, then makes the window fill the screen.
        /// </summary>
        public ManagementServiceEditWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close always reports DialogResult true, so the caller gets the same result whether
            // or not anything was saved.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Right margins of the commission and point boxes as laid out in XAML. They are captured
        /// on load so that the rate layout can add 35 to make room for the percent label, and the
        /// amount layout can return to the original value.
        /// </summary>
        double txtBoxCommission_Margin_Right;
        double txtBoxPoint_Margin_Right;

        /// <summary>
        /// Fills the form from selectedService, or from defaults in add mode. It then applies the
        /// type-specific layout, the Nail item-type boxes and the current stock count.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                lblTopCategoryNameValue.Content = topCategoryName;
                lblSubCategoryNameValue.Content = subCategoryName;

                // Captured before any branch changes the margins, so the +35 is always added to
                // the XAML value and never to a margin that has already been widened.
                txtBoxCommission_Margin_Right = txtBoxCommission.Margin.Right;
                txtBoxPoint_Margin_Right = txtBoxPoint.Margin.Right;

                // Add mode: only Add stays visible, and the defaults are employee commission,
                // system points, white background, black text, 30 minutes and the service layout
                // of the inventory fields.
                if (selectedService == null)
                {
                    btnUpdate.Visibility = Visibility.Collapsed;
                    btnDelete.Visibility = Visibility.Collapsed;

                    radBtnEmployee.IsChecked = true;
                    radBtnPointSystem.IsChecked = true;

                    TxtBoxBGColor.Text = "White";
                    TxtBoxFGColor.Text = "Black";

                    txtBoxDuration.Text = "30";
                    inventoryButtonFamily(0);                    
                }
                else
                {
                    txtBoxServiceName.Text = selectedService.Service_Name;
                    // A zero price is shown as an empty box rather than 0.00. Otherwise it is
                    // grouped to two decimals, so for example 1234.5 displays as 1,234.50.
                    txtBoxServicePrice.Text = (selectedService.Service_Price == 0) ? "" : String.Format("{0:#,##0.00}", selectedService.Service_Price);
                    txtBoxServiceDescription.Text = selectedService.Service_Description;
                    txtBoxDuration.Text = selectedService.Service_Duration;

                    // Shown even for services and gift cards, although the box is visible only for
                    // products.
                    txtReorderLevel.Text = selectedService.Reorder_Level.ToString();

                    txtProductCode.Text = selectedService.Product_Code;

                    // Color
                    System.Windows.Media.BrushConverter brushConvertor = new System.Windows.Media.BrushConverter();
                    System.Windows.Media.SolidColorBrush solidBrush;

                    // Stored colours are strings that BrushConverter parses, such as a colour name
                    // or a hex value. An empty or null value leaves the XAML colours in place. A
                    // value that does not parse throws, and the load catch reports it.
                    if (selectedService.Service_Btn_Color != string.Empty && selectedService.Service_Btn_Color != null)
                    {
                        solidBrush = brushConvertor.ConvertFromString(selectedService.Service_Btn_Color) as SolidColorBrush;
                        BtnBGColor.Background = new SolidColorBrush(solidBrush.Color);
                        // The text box gets the #AARRGGBB form of the colour, so a stored name
                        // such as White is shown as #FFFFFFFF.
                        TxtBoxBGColor.Text = solidBrush.Color.ToString();
                        btnServiceSample.Background = new SolidColorBrush(solidBrush.Color);
                    }

                    if (selectedService.Service_Font_Color != string.Empty && selectedService.Service_Font_Color != null)
                    {
                        solidBrush = brushConvertor.ConvertFromString(selectedService.Service_Font_Color) as SolidColorBrush;
                        BtnFGColor.Background = new SolidColorBrush(solidBrush.Color);
                        TxtBoxFGColor.Text = solidBrush.Color.ToString();
                        btnServiceSample.Foreground = new SolidColorBrush(solidBrush.Color);
                    }

                    // The sample button shows the name wrapped inside a TextBlock, so long names
                    // break over lines instead of being cut off.
                    btnServiceSample.Content = new TextBlock
                    {
                        Text = selectedService.Service_Name,
                        TextWrapping = TextWrapping.Wrap

                    };

                    // Status
                    if (selectedService.Service_Status == "Y" || txtBoxServiceName.Text == string.Empty)//전산화 서비스가 아니고 item이 새로 입력 될때는 무조건 enable 시키기 위해 추가
                        radBtnYes.IsChecked = true;
                    else
                        radBtnNo.IsChecked = true;

                    // Service Type
                    switch (selectedService.Service_Type)
                    {
                        // Each type selects a layout. Products show the inventory, reorder and
                        // code fields. Services show the duration. Gift cards hide both and also
                        // collapse the commission and point grid. A type string that matches no
                        // case leaves the XAML layout unchanged.
                        case "Product":
                            radBtnProduct.IsChecked = true;
                            grdCommPoint.Visibility = Visibility.Visible;
                            inventoryButtonFamily(1);
                            break;
                        case "Service":
                            radBtnService.IsChecked = true;
                            grdCommPoint.Visibility = Visibility.Visible;
                            inventoryButtonFamily(0);
                            break;
                        case "Giftcard":
                            radBtnGiftCard.IsChecked = true;
                            grdCommPoint.Visibility = Visibility.Collapsed;
                            inventoryButtonFamily(2);
                            break;
                    }

                    // Button Update
                    if (selectedService.Service_Name != null)
                        btnAdd.Visibility = Visibility.Collapsed;
                    else
                    {
                        btnUpdate.Visibility = Visibility.Collapsed;
                        btnDelete.Visibility = Visibility.Collapsed;
                    }

                    // Commission
                    if (selectedService.Service_commission_from == "ServiceRate")
                    {
                        radBtnServiceRate.IsChecked = true;
                        txtBoxCommission.Text = string.Format("{0:#0.00}", selectedService.Service_commission_rate_or_amount);                        
                        // Top and bottom margins are forced to 0 here, whatever the XAML set.
                        txtBoxCommission.Margin = new Thickness(txtBoxCommission.Margin.Left, 0, txtBoxCommission_Margin_Right + 35, 0);
                        lblPercent.Visibility = Visibility.Visible;
                    }
                    else if (selectedService.Service_commission_from == "ServiceAmount")
                    {
                        radBtnServiceAmount.IsChecked = true;
                        txtBoxCommission.Text = string.Format("{0:$#,##0.00}", selectedService.Service_commission_rate_or_amount);
                        txtBoxCommission.Margin = new Thickness(txtBoxCommission.Margin.Left, 0, txtBoxCommission_Margin_Right, 0);
                        lblPercent.Visibility = Visibility.Hidden;
                    }
                    else if (selectedService.Service_commission_from == "EmployeeRate")
                    {
                        radBtnEmployee.IsChecked = true;
                    }

                    // Point
                    if (selectedService.Service_point_from == "ItemRate")
                    {
                        radBtnPointServiceRate.IsChecked = true;
                        txtBoxPoint.Text = string.Format("{0:#0.00}", selectedService.Service_point_rate_or_amount);
                        txtBoxPoint.Margin = new Thickness(txtBoxPoint.Margin.Left, 0, txtBoxPoint_Margin_Right + 35, 0);
                        lblPointPercent.Visibility = Visibility.Visible;
                    }
                    else if (selectedService.Service_point_from == "ItemAmount")
                    {
                        radBtnPointServiceAmount.IsChecked = true;
                        txtBoxPoint.Text = string.Format("{0:$#,##0.00}", selectedService.Service_point_rate_or_amount);
                        txtBoxPoint.Margin = new Thickness(txtBoxPoint.Margin.Left, 0, txtBoxPoint_Margin_Right, 0);
                        lblPointPercent.Visibility = Visibility.Hidden;
                    }
                    else if (selectedService.Service_point_from == "SystemRate")
                    {
                        radBtnPointSystem.IsChecked = true;
                    }

                    // Manual Price
                    if (selectedService.Service_manual_price == "Yes" || txtBoxServiceName.Text == string.Empty)
                    {
                        radBtnManualPriceYes.IsChecked = true;
                    }
                    else
                    {
                        radBtnManualPriceNo.IsChecked = true;
                    }

                    // Only Y selects Show Yes. Any other value, including null, selects No.
                    if (selectedService.Service_cloud == "Y")
                        radBtnShowYes.IsChecked = true;
                    else
                        radBtnShowNo.IsChecked = true;


                }

                // Item-type check boxes are used only for the Nail business type. They are shown
                // for new items and for services. Each box is ticked when the stored Item_type
                // contains its keyword, so MANICURE , WAX ,  ticks Manicure and Wax.
                if (SalonDB.Global.sBusinessType == "Nail")
                {
                    
                    if (selectedService != null)
                    {
                        switch (selectedService.Service_Type)
                        {
                            case "Product":

                                break;
                            case "Service":

                                grdItemType.Visibility = Visibility.Visible;
                                if (selectedService.Item_type != null)
                                {
                                    if (selectedService.Item_type.Contains("MANICURE"))
                                        chkBoxManicure.IsChecked = true;

                                    if (selectedService.Item_type.Contains("PEDICURE"))
                                        chkBoxPedicure.IsChecked = true;

                                    if (selectedService.Item_type.Contains("FACIAL"))
                                        chkBoxFacial.IsChecked = true;

                                    if (selectedService.Item_type.Contains("MASSAGE"))
                                        chkBoxMassage.IsChecked = true;

                                    if (selectedService.Item_type.Contains("WAX"))
                                        chkBoxWax.IsChecked = true;
                                    
                                }

                                break;
                            case "Giftcard":

                                break;
                        }
                    }
                    else
                        grdItemType.Visibility = Visibility.Visible;
                }

                // The count is read from the inventory records rather than from the cached
                // property. It is written back into selectedService so the list entry matches the
                // screen.
                if (selectedService != null)
                {
                    selectedService.Current_Inventory = getCurrentInventoryCount();
                    txtinventory.Text = selectedService.Current_Inventory.ToString();
                }
                else
                {
                    txtinventory.Text = "0";
                }
 
                // On a primary screen at least 1600 pixels wide, the sample button's font is set
                // to 9.
                if ( Screen.PrimaryScreen.Bounds.Width >= 1600)
                {
                    btnServiceSample.FontSize = 9;
                }
            }
            catch (Exception exp)
            {
                // Any load failure is shown in a message, and the form stays open with whatever
                // had been filled before the exception.
                MyMessageBox.Show(exp.Message, "Error : Load", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //获取该物资库存
        private long getCurrentInventoryCount()
        {
            // Returns the stock count for the saved item from ProductInventory, and 0 in add mode.
            // If the query throws, the error is shown and the count cached on selectedService is
            // returned instead, converted to long.
            long result = 0;
            try
            {

                if (selectedService == null)
                {
                    result = 0;
                }
                else
                {
                    result = new SalonDB.Model.ProductInventory().GetCurrentInventoryServeID(selectedService.Service_Id);
                }

            }
            catch (Exception exp)
            {
                MyMessageBox.Show(exp.Message, "getCurrentInventoryCount", MessageBoxButton.OK, MessageBoxImage.Error);
                result = Convert.ToInt64(selectedService.Current_Inventory);
            }

            return result;
        }

        /// <summary>
        /// Shared click handler for Add, Update and Delete, chosen by the name of e.Source. Any
        /// other source falls to the default case and does nothing.
        /// </summary>
        private void btnClickExcute(object sender, RoutedEventArgs e)
        {            
            FrameworkElement btn = e.Source as FrameworkElement;

            // An empty description is filled with the name before dispatch, so both save paths
            // store a description. This happens even when validation later rejects the save, and
            // even for Delete.
            if (txtBoxServiceDescription.Text == "")
                txtBoxServiceDescription.Text = txtBoxServiceName.Text;

            switch (btn.Name)
            {
                case "btnAdd":

                    if (!AddService()) // 성공하면 true
                        break;

                    // After a successful add the window switches to edit mode, so pressing again
                    // updates the new item instead of inserting a second copy.
                    btnAdd.Visibility = Visibility.Collapsed;
                    btnUpdate.Visibility = Visibility.Visible;
                    btnDelete.Visibility = Visibility.Visible;

                    MyMessageBox.Show("Saved!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                    break;

                case "btnUpdate":

                    if (!UpdateService()) // 성공하면 true
                        break;

                    MyMessageBox.Show("Updated!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                    break;

                case "btnDelete":

                    // The window closes with DialogResult true once DeleteService returns,
                    // whatever it returned.
                    DeleteService();

                    this.DialogResult = true;
                    this.Close();

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a new Service from the form, saves it, then appends it to pos.serviceList and
        /// makes it the selected item. Returns false without touching the list on a duplicate name,
        /// failed validation, the trial limit, a failed database write, or any exception, such as a
        /// price or reorder level that does not parse.
        /// </summary>
        private bool AddService()
        {
            bool result = false;

            // Names are compared after ToUpper, so Haircut and HAIRCUT collide. This check runs
            // before validation, so an empty name is compared as well.
            if (pos.serviceList.FindLast(x => x.Service_Name.ToUpper() == txtBoxServiceName.Text.ToUpper()) != null)
            {
                MyMessageBox.Show("Duplicated service name!");
                return false;
            }

            if (!ValidServiceTextBox())
                return result;

            try
            {
                SalonDB.Service addService = new SalonDB.Service();
                addService.Service_Name = txtBoxServiceName.Text;
                addService.Service_Price = Convert.ToDouble(txtBoxServicePrice.Text);

                if (txtBoxServiceDescription.Text != string.Empty)
                    addService.Service_Description = txtBoxServiceDescription.Text;
                else
                    addService.Service_Description = txtBoxServiceName.Text;

                // Colours are stored exactly as typed or picked, without normalising them to hex.
                if (TxtBoxFGColor.Text != string.Empty)
                {
                    addService.Service_Font_Color = TxtBoxFGColor.Text;
                }
                if (TxtBoxBGColor.Text != string.Empty)
                {
                    addService.Service_Btn_Color = TxtBoxBGColor.Text;
                }

                // Each Yes/No pair is read from both buttons. Anything other than Yes checked and
                // No unchecked saves N.
                if (radBtnYes.IsChecked == true && radBtnNo.IsChecked == false)
                    addService.Service_Status = "Y";
                else
                    addService.Service_Status = "N";

                if (radBtnShowYes.IsChecked == true && radBtnShowNo.IsChecked == false)
                    addService.Service_cloud = "Y";
                else
                    addService.Service_cloud = "N";

                // If no type button is checked, Service_Type stays unset.
                if (radBtnService.IsChecked == true)
                    addService.Service_Type = "Service";
                else if (radBtnProduct.IsChecked == true)
                    addService.Service_Type = "Product";
                else if (radBtnGiftCard.IsChecked == true)
                    addService.Service_Type = "Giftcard";

                // In demo mode with item limits on, a service or product is refused once
                // serviceList already holds TrialServices entries. For example, with a limit of 10
                // and 10 items in the list, the eleventh is refused. Gift cards skip this check,
                // but they count towards the list total.
                if (SalonDB.Global.TrialLimitItems && ActivationDB.Global.RunMode == ActivationDB.TrialMaker.RunModes.Demo)
                {
                    switch (addService.Service_Type)
                    {
                        case "Service":
                        case "Product":
                            if (pos.serviceList.Count >= SalonDB.Global.TrialServices)
                            {
                                MyMessageBox.Show("Services can't be same or more than " + SalonDB.Global.TrialServices + ".", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);                               
                                return false;
                            }
                            break;
                    }
                }

                // Commission and points apply only to services and products. Spaces and commas are
                // stripped before parsing, and for amounts the dollar sign too, so $1,250.00
                // becomes 1250. Gift cards get the fixed No Commission and No Point settings with
                // zero values.
                if (radBtnService.IsChecked == true || radBtnProduct.IsChecked == true)
                {
                    if (radBtnEmployee.IsChecked == true)
                    {
                        addService.Service_commission_from = "EmployeeRate";
                        addService.Service_commission_rate_or_amount = 0;
                    }
                    else if (radBtnServiceRate.IsChecked == true)
                    {
                        addService.Service_commission_from = "ServiceRate";
                        addService.Service_commission_rate_or_amount = Convert.ToDouble(txtBoxCommission.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if (radBtnServiceAmount.IsChecked == true)
                    {
                        addService.Service_commission_from = "ServiceAmount";
                        addService.Service_commission_rate_or_amount = Convert.ToDouble(txtBoxCommission.Text.Replace(" ", "").Replace(",", "").Replace("$",""));
                    }

                    if (radBtnPointSystem.IsChecked == true)
                    {
                        addService.Service_point_from = "SystemRate";
                        addService.Service_point_rate_or_amount = 0;
                    }
                    else if (radBtnPointServiceRate.IsChecked == true)
                    {
                        addService.Service_point_from = "ItemRate";
                        addService.Service_point_rate_or_amount = Convert.ToDouble(txtBoxPoint.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if (radBtnPointServiceAmount.IsChecked == true)
                    {
                        addService.Service_point_from = "ItemAmount";
                        addService.Service_point_rate_or_amount = Convert.ToDouble(txtBoxPoint.Text.Replace(" ", "").Replace(",", "").Replace("$", ""));
                    }
                }
                else if (radBtnGiftCard.IsChecked == true)
                {
                    addService.Service_commission_from = "No Commission";
                    addService.Service_commission_rate_or_amount = 0;
                    addService.Service_point_from = "No Point";
                    addService.Service_point_rate_or_amount = 0;
                }

                // Item_type joins the ticked keywords, each followed by " , ", in the form the
                // Contains checks in Window_Loaded read back. Products and gift cards keep the
                // empty string.
                addService.Item_type = string.Empty;

                if (radBtnService.IsChecked == true)
                {
                    // Manicure uses plain assignment because Item_type was just set to empty. The
                    // boxes after it append.
                    if (chkBoxManicure.IsChecked == true)
                        addService.Item_type = "MANICURE , ";
                    if (chkBoxPedicure.IsChecked == true)
                        addService.Item_type += "PEDICURE , ";
                    if (chkBoxFacial.IsChecked == true)
                        addService.Item_type += "FACIAL , ";
                    if (chkBoxMassage.IsChecked == true)
                        addService.Item_type += "MASSAGE , ";
                    if (chkBoxWax.IsChecked == true)
                        addService.Item_type += "WAX , ";
                }

                addService.Service_Category_Id = category_id;
                // The grid position and added date are set only here, at creation.
                addService.Service_Pos_X = servicePositionX;
                addService.Service_Pos_Y = servicePositionY;
                addService.Service_added_date = DateTime.Now;

                // An empty reorder level saves 0. Non-numeric text throws and is reported by the
                // catch below.
                if (txtReorderLevel.Text == "")
                    addService.Reorder_Level = 0;
                else
                    addService.Reorder_Level = Convert.ToInt32(txtReorderLevel.Text);
                
                if (radBtnManualPriceYes.IsChecked == true && radBtnManualPriceNo.IsChecked == false)
                {
                    addService.Service_manual_price = "Yes";
                }
                else
                {
                    addService.Service_manual_price = "No";
                }

                addService.Product_Code = txtProductCode.Text;

                // Duration is kept as text, and an empty box saves 0.
                if (txtBoxDuration.Text != "")
                    addService.Service_Duration = txtBoxDuration.Text;                
                else
                    addService.Service_Duration = "0";
 
                // The object joins serviceList only after the database write succeeds, so a failed
                // write leaves the list unchanged.
                if (!addService.addServiceToDB())
                    return false;

                pos.serviceList.Add(addService);
                newService_ID = addService.Service_Id; // newService_ID == selectedService.Service_Id
                // Pointing selectedService at the new object lets Update, Delete and the inventory
                // buttons act on it without reopening the window.
                selectedService = addService;

                result = true;
            }
            catch (Exception exp)
            {
                MyMessageBox.Show(exp.Message, "Add a Service", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return result;
        }

        /// <summary>
        /// Writes the form back onto the selectedService object held in serviceList, then saves it.
        /// If the save fails, the edited object is swapped in the list for a clone taken before
        /// editing, and selectedService then refers to that clone.
        /// </summary>
        private bool UpdateService()
        {
            bool result = false;

            // The duplicate check skips the item's own id, so saving without a rename, or with a
            // change only in letter case, is allowed.
            if (pos.serviceList.FindLast(x => x.Service_Name.ToUpper() == txtBoxServiceName.Text.ToUpper() && !(x.Service_Id == selectedService.Service_Id)) != null)
            {
                MyMessageBox.Show("Duplicated service name!");
                return false;
            }

            if (!ValidServiceTextBox())
                return result;

            // Declared outside the try so the catch can see it. While it is null, the catch has
            // nothing to roll back to.
            SalonDB.Service backupSelectedService = null;
            try
            {
                backupSelectedService = new SalonDB.Service();
                backupSelectedService = (SalonDB.Service)selectedService.Clone();

                selectedService.Service_Name = txtBoxServiceName.Text;
                selectedService.Service_Price = Convert.ToDouble(txtBoxServicePrice.Text);
                selectedService.Service_Description = txtBoxServiceDescription.Text;

                // The converter parses the typed colour before it is stored. Text it cannot parse
                // throws, and the catch restores the clone.
                if (TxtBoxFGColor.Text != string.Empty)
                {
                    System.Windows.Media.BrushConverter brushConvertor = new System.Windows.Media.BrushConverter();
                    System.Windows.Media.SolidColorBrush solidBrush = brushConvertor.ConvertFromString(TxtBoxFGColor.Text) as SolidColorBrush;
                    selectedService.Service_Font_Color = TxtBoxFGColor.Text;
                }
                if (TxtBoxBGColor.Text != string.Empty)
                {
                    System.Windows.Media.BrushConverter brushConvertor = new System.Windows.Media.BrushConverter();
                    System.Windows.Media.SolidColorBrush solidBrush = brushConvertor.ConvertFromString(TxtBoxBGColor.Text) as SolidColorBrush;
                    selectedService.Service_Btn_Color = TxtBoxBGColor.Text;
                }

                if (radBtnYes.IsChecked == true && radBtnNo.IsChecked == false)
                    selectedService.Service_Status = "Y";
                else
                    selectedService.Service_Status = "N";


                // If no type button is checked, the old Service_Type is kept.
                if (radBtnService.IsChecked == true)
                    selectedService.Service_Type = "Service";
                else if (radBtnProduct.IsChecked == true)
                    selectedService.Service_Type = "Product";
                else if (radBtnGiftCard.IsChecked == true)
                    selectedService.Service_Type = "Giftcard";

                if (radBtnService.IsChecked == true || radBtnProduct.IsChecked == true)
                {
                    if (radBtnEmployee.IsChecked == true)
                    {
                        selectedService.Service_commission_from = "EmployeeRate";
                        selectedService.Service_commission_rate_or_amount = 0;
                    }
                    else if (radBtnServiceRate.IsChecked == true)
                    {
                        selectedService.Service_commission_from = "ServiceRate";
                        selectedService.Service_commission_rate_or_amount = Convert.ToDouble(txtBoxCommission.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if (radBtnServiceAmount.IsChecked == true)
                    {
                        selectedService.Service_commission_from = "ServiceAmount";
                        selectedService.Service_commission_rate_or_amount = Convert.ToDouble(txtBoxCommission.Text.Replace(" ", "").Replace(",", "").Replace("$",""));
                    }

                    if (radBtnPointSystem.IsChecked == true)
                    {
                        selectedService.Service_point_from = "SystemRate";
                        selectedService.Service_point_rate_or_amount = 0;
                    }
                    else if (radBtnPointServiceRate.IsChecked == true)
                    {
                        selectedService.Service_point_from = "ItemRate";
                        selectedService.Service_point_rate_or_amount = Convert.ToDouble(txtBoxPoint.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if (radBtnPointServiceAmount.IsChecked == true)
                    {
                        selectedService.Service_point_from = "ItemAmount";
                        selectedService.Service_point_rate_or_amount = Convert.ToDouble(txtBoxPoint.Text.Replace(" ", "").Replace(",", "").Replace("$", ""));
                    }
                }
                else if (radBtnGiftCard.IsChecked == true)
                {
                    selectedService.Service_commission_from = "No Commission";
                    selectedService.Service_commission_rate_or_amount = 0;
                    selectedService.Service_point_from = "No Point";
                    selectedService.Service_point_rate_or_amount = 0;
                }

                // Unlike AddService, Item_type is reset here in both branches, so a product or
                // gift card always saves an empty item type.
                if (radBtnService.IsChecked == true)
                {
                    selectedService.Item_type = string.Empty;

                    if (chkBoxManicure.IsChecked == true)
                        selectedService.Item_type = "MANICURE , ";
                    if (chkBoxPedicure.IsChecked == true)
                        selectedService.Item_type += "PEDICURE , ";
                    if (chkBoxFacial.IsChecked == true)
                        selectedService.Item_type += "FACIAL , ";
                    if (chkBoxMassage.IsChecked == true)
                        selectedService.Item_type += "MASSAGE , ";
                    if (chkBoxWax.IsChecked == true)
                        selectedService.Item_type += "WAX , ";
                }
                else
                {
                    selectedService.Item_type = string.Empty;
                }

                // The category is rewritten from category_id, while the grid position and added
                // date keep their old values.
                selectedService.Service_Category_Id = category_id;

                if (radBtnManualPriceYes.IsChecked == true && radBtnManualPriceNo.IsChecked == false)
                {
                    selectedService.Service_manual_price = "Yes";
                }
                else
                {
                    selectedService.Service_manual_price = "No";
                }

                if (txtReorderLevel.Text == string.Empty)
                    selectedService.Reorder_Level = 0;
                else
                    selectedService.Reorder_Level = Convert.ToInt32(txtReorderLevel.Text);

                selectedService.Product_Code = txtProductCode.Text;

                if (radBtnShowYes.IsChecked == true && radBtnShowNo.IsChecked == false)
                    selectedService.Service_cloud = "Y";
                else
                    selectedService.Service_cloud = "N";

                if (txtBoxDuration.Text != "")
                    selectedService.Service_Duration = txtBoxDuration.Text;
                else
                    selectedService.Service_Duration = "0";
 
                // On a failed save, the clone replaces the edited object in the list. Because the
                // clone is appended, the item moves to the end of serviceList.
                if (!selectedService.updateServiceToDB())
                {
                    pos.serviceList.Remove(selectedService);
                    pos.serviceList.Add(backupSelectedService);
                    selectedService = backupSelectedService;
                    return false;
                }
                // Cleared once the save succeeds, so an exception from the cloud calls below is
                // reported without putting the old clone back over data already saved.
                backupSelectedService = null;

                //재고 종류가 물품이면,
                if (SalonDB.Global.UseCloudingReport == "1")
                {
                    if (radBtnProduct.IsChecked == true)
                    {
                        selectedService.updateCloudProductReorder(txtReorderLevel.Text, txtinventory.Text, selectedService.Service_Id);
                        selectedService.updateCloudProductTotal(selectedService.Service_Id);
                    }
                }

                result = true;
            }
            catch (Exception exp)
            {
                MyMessageBox.Show(exp.Message, "Update a Service", MessageBoxButton.OK, MessageBoxImage.Error);
                // The rollback in the catch follows the same steps as the failed-save path above.
                if (backupSelectedService != null)
                {
                    pos.serviceList.Remove(selectedService);
                    pos.serviceList.Add(backupSelectedService);
                    selectedService = backupSelectedService;
                }
            }

            return result;
        }

        /// <summary>
        /// Warns when any loaded appointment uses the item, asks for a final confirmation, then
        /// deletes the item from the database, from pos.serviceList by id, and from the cloud when
        /// cloud reporting is on. Returns false when the user backs out or an exception is thrown.
        /// </summary>
        private bool DeleteService()
        {
            bool result = false;

            // Only appointments already held in pos.appointmentList are checked. An appointment is
            // listed once, even if several of its details use this item.
            List<Appointment> tempAORDList = new List<Appointment>();
            foreach (SalonDB.Appointment item in pos.appointmentList)
                if (item.AppointmentDetailList.Find(x => x.Service_id == selectedService.Service_Id) != null)
                    tempAORDList.Add(item);

            if (tempAORDList.Count > 0)
            {
                string tempStr = string.Empty;
                foreach (SalonDB.Appointment item in tempAORDList)
                {
                    // Each match adds the start time in 12-hour format with AM/PM, then the
                    // employee and customer names, then a blank line.
                    tempStr += string.Format("Date : {0:yyyy/MM/dd hh:mm tt}\n", item.Appointment_startTime);
                    tempStr += string.Format("Employee : {0}\n", item.Appointment_employee_name);
                    tempStr += string.Format("Customer : {0}\n", item.Appointment_customer_name);
                    tempStr += "\n";
                }

                // Answering No stops the delete. Yes moves on to the general confirmation, so the
                // user confirms twice.
                if (MyMessageBox.Show(string.Format("This service item is on the appointment list {0} times.\nDeleting the item will cause errors. Do you wish to proceed?", tempAORDList.Count) + "\n\n" + tempStr, "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return false;
            }

            if (MyMessageBox.Show("Are you sure you want to remove this item? It will be deleted from the database.", MyMessageBox.STR_QUESTION, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                return result;

            try
            {
                selectedService.deleteServiceToDB();
                // RemoveAll matches by id, so every list entry with this id is removed, not only
                // the selectedService reference.
                pos.serviceList.RemoveAll(x => x.Service_Id == selectedService.Service_Id);

                if (SalonDB.Global.UseCloudingReport == "1")
                {
                    // The cloud delete runs after the local delete and list removal. If it throws,
                    // result stays false although the item is already gone locally.
                    selectedService.deleteServiceToCloud(selectedService.Service_Id);
                }

                result = true;
            }
            catch (Exception exp)
            {
                MyMessageBox.Show(exp.Message, MyMessageBox.STR_ERROR + " : Delete a Service", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return result;
        }

        private bool ValidServiceTextBox()
        {
            if (txtBoxServiceName.Text.Length == 0)
            {
                MyMessageBox.Show("Service name is empty.");
                txtBoxServiceName.Focus();
                return false;
            }

            if (txtBoxServiceName.Text.Length > 20)
            {
                MyMessageBox.Show("Service name cannot be more than " + 20.ToString() + " characters long.");
                txtBoxServiceName.Focus();
                return false;
            }

            if (txtBoxServicePrice.Text.Length == 0)
            {
                MyMessageBox.Show("Service price is empty.");
                txtBoxServicePrice.Focus();
                return false;
            }

            return true;
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            // The cast means this handler can only be attached to TextBox controls.
            string sendername = ((System.Windows.Controls.TextBox)(sender)).Name;
            string a = ((System.Windows.Controls.TextBox)(sender)).Text;

            // An empty description is filled with the name, so the keyboard opens with that text.
            if (sendername == txtBoxServiceDescription.Name)
            {
                if (String.IsNullOrEmpty(txtBoxServiceDescription.Text))
                {
                    txtBoxServiceDescription.Text = txtBoxServiceName.Text;
                    a = txtBoxServiceDescription.Text;
                }
            }

            PopupKeyboardWindow popupdlg = new PopupKeyboardWindow();
            popupdlg.pos = pos;
            popupdlg.inputText = a;
            popupdlg.Options = 1;
            // ShowDialog blocks until the keyboard closes. Its inputText is then written back with
            // tabs, line feeds and carriage returns removed, so the text boxes stay on one line.
            popupdlg.ShowDialog();
            ((System.Windows.Controls.TextBox)(sender)).Text = System.Text.RegularExpressions.Regex.Replace(popupdlg.inputText, @"\t|\n|\r", "");

            // Focus moves to the Close button, which is made focusable first, so the text box no
            // longer holds focus after editing.
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        private void BtnFGColor_Click(object sender, RoutedEventArgs e)
        {
            // Opens the colour picker. Only when it returns true is the chosen colour applied to
            // the sample text, the picker button and the text box, with the text in #AARRGGBB
            // form.
            PopupGetColorWindow pp = new PopupGetColorWindow();
            pp.ShowDialog();

            if (pp.DialogResult == true)
            {
                btnServiceSample.Foreground = new SolidColorBrush(pp.selectedColor);
                BtnFGColor.Background = new SolidColorBrush(pp.selectedColor);
                TxtBoxFGColor.Text = new SolidColorBrush(pp.selectedColor).ToString();
            }
        }

        private void BtnBGColor_Click(object sender, RoutedEventArgs e)
        {
            // Same as the foreground picker, but sets the sample's background.
            PopupGetColorWindow pp = new PopupGetColorWindow();
            pp.ShowDialog();

            if (pp.DialogResult == true)
            {
                btnServiceSample.Background = new SolidColorBrush(pp.selectedColor);
                BtnBGColor.Background = new SolidColorBrush(pp.selectedColor);
                TxtBoxBGColor.Text = new SolidColorBrush(pp.selectedColor).ToString();
            }
        }

        private void TxtBoxFGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-parses the typed text on every change and repaints the picker button and the
            // sample's text. Text that does not parse, such as partial input, shows an error and
            // puts back the picker button's current background as text.
            System.Windows.Media.BrushConverter brushConvertor = new System.Windows.Media.BrushConverter();

            try
            {
                System.Windows.Media.SolidColorBrush solidBrush = brushConvertor.ConvertFromString(((System.Windows.Controls.TextBox)sender)
                    .Text) as SolidColorBrush;
                BtnFGColor.Background = new SolidColorBrush(solidBrush.Color);
                btnServiceSample.Foreground = new SolidColorBrush(solidBrush.Color);

            }
            catch (Exception exp)
            {
                MyMessageBox.Show(exp.Message, "Error : TxtBoxFGColor_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
                ((System.Windows.Controls.TextBox)sender).Text = BtnFGColor.Background.ToString();
            }
        }

        private void TxtBoxBGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Background counterpart of the foreground handler: valid text repaints the picker
            // button and the sample's background, and invalid text restores the previous colour
            // string.
            System.Windows.Media.BrushConverter brushConvertor = new System.Windows.Media.BrushConverter();

            try
            {
                System.Windows.Media.SolidColorBrush solidBrush = brushConvertor.ConvertFromString(((System.Windows.Controls.TextBox)sender)
                    .Text) as SolidColorBrush;
                BtnBGColor.Background = new SolidColorBrush(solidBrush.Color);
                btnServiceSample.Background = new SolidColorBrush(solidBrush.Color);
            }
            catch (Exception exp)
            {
                MyMessageBox.Show(exp.Message, "Error : TxtBoxBGColor_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
                ((System.Windows.Controls.TextBox)sender).Text = BtnBGColor.Background.ToString();
            }
        }

        private void txtBoxServiceName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the sample button's caption in step with the name as it is typed, wrapped the
            // same way as on load.
            btnServiceSample.Content = new TextBlock
            {
                Text = txtBoxServiceName.Text,
                TextWrapping = TextWrapping.Wrap
            };
        }

        /// <summary>
        /// Shows or hides the stock and duration fields for an item kind: 0 for service, 1 for
        /// product and 2 for gift card, as the callers use them. Hidden keeps each control's layout
        /// space. Any other value changes nothing.
        /// </summary>
        private void inventoryButtonFamily (int parKinds)
        {
            switch (parKinds)
            {
                case 0:
                    lblInventory.Visibility = Visibility.Hidden;
                    txtinventory.Visibility = Visibility.Hidden;
                    btnAddInventory.Visibility = Visibility.Hidden;
                    btnRemoveInventory.Visibility = Visibility.Hidden;
                    lblReorderLevel.Visibility = Visibility.Hidden;
                    txtReorderLevel.Visibility = Visibility.Hidden;
                    lblProductCode.Visibility = Visibility.Hidden;
                    txtProductCode.Visibility = Visibility.Hidden;

                    lblDuration.Visibility = Visibility.Visible;
                    txtBoxDuration.Visibility = Visibility.Visible;
                    break;
                case 1:
                    lblInventory.Visibility = Visibility.Visible;
                    txtinventory.Visibility = Visibility.Visible;
                    btnAddInventory.Visibility = Visibility.Visible;
                    btnRemoveInventory.Visibility = Visibility.Visible;
                    lblReorderLevel.Visibility = Visibility.Visible;
                    txtReorderLevel.Visibility = Visibility.Visible;
                    lblProductCode.Visibility = Visibility.Visible;
                    txtProductCode.Visibility = Visibility.Visible;

                    lblDuration.Visibility = Visibility.Hidden;
                    txtBoxDuration.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    lblInventory.Visibility = Visibility.Hidden;
                    txtinventory.Visibility = Visibility.Hidden;
                    btnAddInventory.Visibility = Visibility.Hidden;
                    btnRemoveInventory.Visibility = Visibility.Hidden;
                    lblReorderLevel.Visibility = Visibility.Hidden;
                    txtReorderLevel.Visibility = Visibility.Hidden;
                    lblProductCode.Visibility = Visibility.Hidden;
                    txtProductCode.Visibility = Visibility.Hidden;

                    lblDuration.Visibility = Visibility.Hidden;
                    txtBoxDuration.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }                
        }
        /// <summary>
        /// Checked handler for the three type buttons, chosen by the sender's name. The null checks
        /// cover the event firing while InitializeComponent is still building the window, before
        /// grdCommPoint or grdItemType exist.
        /// </summary>
        private void radBtnServiceType_Checked(object sender, RoutedEventArgs e)
        {
            if (grdCommPoint != null)
            {
                switch (((System.Windows.Controls.RadioButton)sender).Name)
                {
                    case "radBtnService":
                        grdCommPoint.Visibility = Visibility.Visible;
                        inventoryButtonFamily(0);
                        break;
                    case "radBtnProduct":
                        grdCommPoint.Visibility = Visibility.Visible;
                        inventoryButtonFamily(1);
                        break;
                    case "radBtnGiftCard":
                        grdCommPoint.Visibility = Visibility.Collapsed;
                        inventoryButtonFamily(2);
                        break;
                }
            }

            // For Nail businesses, choosing Service shows the item-type grid. Product and Gift
            // card leave it as it is, so once shown it stays visible here.
            if (SalonDB.Global.sBusinessType == "Nail")
            {
                if (grdItemType != null)
                {
                    switch (((System.Windows.Controls.RadioButton)sender).Name)
                    {
                        // item type check box
                        case "radBtnService":
                            grdItemType.Visibility = Visibility.Visible;
                            break;
                        case "radBtnProduct":
                            break;
                        case "radBtnGiftCard":
                            break;
                    }
                }
            }

            
        }

        private void radBtnItem_Checked(object sender, RoutedEventArgs e)
        {           
        }

        /// <summary>
        /// Choosing rate or amount reloads the stored value from selectedService in that choice's
        /// format, replacing what was typed. In add mode the typed text is kept. Unlike
        /// Window_Loaded, this handler does not change the right margin.
        /// </summary>
        private void radBtnCommission_Checked(object sender, RoutedEventArgs e)
        {          
            if (radBtnEmployee.IsChecked == true)
            {
                txtBoxCommission.Visibility = Visibility.Hidden;
                lblPercent.Visibility = Visibility.Hidden;
            }
            else if(radBtnServiceRate.IsChecked == true)
            {
                if(selectedService != null)
                    txtBoxCommission.Text = string.Format("{0:#0.00}",selectedService.Service_commission_rate_or_amount);

                txtBoxCommission.Visibility = Visibility.Visible;
                lblPercent.Visibility = Visibility.Visible;
            }            
            else if (radBtnServiceAmount.IsChecked == true)
            {
                if(selectedService != null)
                    txtBoxCommission.Text = string.Format("{0:$#,##0.00}",selectedService.Service_commission_rate_or_amount);

                txtBoxCommission.Visibility = Visibility.Visible;
                lblPercent.Visibility = Visibility.Hidden;
            }            
        }

        /// <summary>
        /// Same rules as the commission handler, applied to the point box and its percent label.
        /// </summary>
        private void radBtnPoint_Checked(object sender, RoutedEventArgs e)
        {
            if (radBtnPointSystem.IsChecked == true)
            {
                txtBoxPoint.Visibility = Visibility.Hidden;
                lblPointPercent.Visibility = Visibility.Hidden;
            }
            else if(radBtnPointServiceRate.IsChecked == true)
            {
                if(selectedService != null)
                    txtBoxPoint.Text = string.Format("{0:#0.00}",selectedService.Service_point_rate_or_amount);

                txtBoxPoint.Visibility = Visibility.Visible;
                lblPointPercent.Visibility = Visibility.Visible;
            }            
            else if (radBtnPointServiceAmount.IsChecked == true)
            {
                if(selectedService != null)
                    txtBoxPoint.Text = string.Format("{0:$#,##0.00}",selectedService.Service_point_rate_or_amount);

                txtBoxPoint.Visibility = Visibility.Visible;
                lblPointPercent.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Manual pricing cannot be combined with a fixed commission or point amount. If either
        /// amount button is checked, a message asks the user to change it and No is checked
        /// instead. Otherwise viewCommssionAmount and viewPointAmount are collapsed.
        /// </summary>
        private void radBtnManualPriceYes_Checked(object sender, RoutedEventArgs e)
        {
            if (radBtnServiceAmount.IsChecked == true)
            {
                MyMessageBox.Show("Please, uncheck a item's amount button in the commission box.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                radBtnManualPriceNo.IsChecked = true;
            }
            else if (radBtnPointServiceAmount.IsChecked == true)
            {
                MyMessageBox.Show("Please, uncheck a item's amount button in the point box.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                radBtnManualPriceNo.IsChecked = true;
            }
            else
            {
                viewCommssionAmount.Visibility = Visibility.Collapsed;
                viewPointAmount.Visibility = Visibility.Collapsed;
            }
        }

        private void radBtnManualPriceNo_Checked(object sender, RoutedEventArgs e)
        {
            // Turning manual pricing off makes the two amount choices visible again.
            viewCommssionAmount.Visibility = Visibility.Visible;
            viewPointAmount.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Records a stock-in transaction for a saved item, using the quantity and ServiceCode
        /// returned by InventoryAdd, then updates the shown count. The before-quantity is parsed
        /// from the on-screen count, so it relies on txtinventory holding an integer.
        /// </summary>
        private void btnAddInventory_Click(object sender, RoutedEventArgs e)
        {
            if (selectedService == null)
            {
                MyMessageBox.Show("You can't add(remove) counts before saving", "Not allowed", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            InventoryAdd ia = new InventoryAdd();
            ia.ShowDialog();
            // Nothing is written unless the dialog closed with true. Cancel and a null result both
            // skip it.
            if (ia.DialogResult.HasValue)
            {
                if (ia.DialogResult.Value)
                {
                    SalonDB.Model.ProductInventory pi = new SalonDB.Model.ProductInventory();

                    pi.Service_id = selectedService.Service_Id;
                    pi.Product_code = txtProductCode.Text;
                    pi.Order_id = -1;
                    pi.OrderDetail_id = -1;
                    // The date is stored as the current-culture string of local time.
                    pi.Tr_date = DateTime.Now.ToString();
                    pi.Tr_type = ia.ServiceCode;
                    pi.Qty_before = Convert.ToInt32(txtinventory.Text);
                    pi.Qty_transaction = ia.Quantity;
                    // For example, a count of 12 with 5 added gives 17. The screen is updated
                    // after the database write, so a failed write still shows 12.
                    pi.Qty_after = pi.Qty_before + pi.Qty_transaction;
                    pi.Active = true;

                    if (!pi.addProductInventoryToDB())
                        return;

                    selectedService.Current_Inventory = pi.Qty_after;
                    txtinventory.Text = pi.Qty_after.ToString();
                }
            }
        }

        /// <summary>
        /// Same steps as adding stock, but the quantity is subtracted. Nothing here blocks a result
        /// below zero, so 3 on hand minus 5 records -2.
        /// </summary>
        private void btnRemoveInventory_Click(object sender, RoutedEventArgs e)
        {
            if (selectedService == null)
            {
                MyMessageBox.Show("You can't add(remove) counts before saving", "Not allowed", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            InventoryRemove ir = new InventoryRemove();
            ir.ShowDialog();
            if (ir.DialogResult.HasValue)
            {
                if (ir.DialogResult.Value)
                {
                    SalonDB.Model.ProductInventory pi = new SalonDB.Model.ProductInventory();

                    pi.Service_id = selectedService.Service_Id;
                    pi.Product_code = txtProductCode.Text;
                    pi.Order_id = -1;
                    pi.OrderDetail_id = -1;
                    pi.Tr_date = DateTime.Now.ToString();
                    pi.Tr_type = ir.ServiceCode;
                    pi.Qty_before = Convert.ToInt32(txtinventory.Text);
                    pi.Qty_transaction = ir.Quantity;
                    pi.Qty_after = pi.Qty_before - pi.Qty_transaction;
                    pi.Active = true;

                    // The count on screen and in selectedService changes only after the
                    // transaction is saved.
                    if (!pi.addProductInventoryToDB())
                        return;

                    selectedService.Current_Inventory = pi.Qty_after;
                    txtinventory.Text = pi.Qty_after.ToString();
                }
            }
        }

        private void txtReorderLevel_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void radBtnShowYes_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void radBtnShowNo_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
