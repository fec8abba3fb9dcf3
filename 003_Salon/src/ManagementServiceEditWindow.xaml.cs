/*
 * Edits one sellable item (a service, product or gift card) of a category and keeps both the
 * database and the shared list pos.serviceList in step with it. The public fields are read when
 * the window loads and when it saves, so they must be set before it is shown; a null
 * selectedService means a new item. Window_Loaded fills the controls from selectedService, or with
 * defaults for a new item. btnClickExcute sends the Add, Update and Delete buttons to AddService,
 * UpdateService and DeleteService, and the first two read the same controls into a Service. The
 * inventory buttons write movement records through ProductInventory, and the colour boxes, colour
 * pickers and sample button are kept matching by their TextChanged handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Media;
using SalonDB;
using Telerik.Windows.Controls;


namespace Salon
{
    /// <summary>
    /// ManagementServiceEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementServiceEditWindow : Window
    {
        /// <summary>
        /// Shared state holder. Its serviceList is used for the duplicate-name and trial-count
        /// checks and is changed on every successful add, update rollback and delete. Its
        /// appointmentList is scanned before a delete, and it is handed on to the popup keyboard.
        /// </summary>
        public Pos pos;
        
        /// <summary>
        /// Null means a new item. After a successful AddService it is set to the new object, so
        /// later Update, Delete and inventory clicks act on the saved item.
        /// </summary>
        public Service selectedService; // Service to edit
        
        /// <summary>
        /// Written into Service_Category_Id by both AddService and UpdateService.
        /// </summary>
        public int category_id;
        /// <summary>
        /// The two category names are only shown in labels at load time.
        /// </summary>
        public string topCategoryName;
        public string subCategoryName;
        /// <summary>
        /// The grid position is stored only when a new item is added; UpdateService leaves the
        /// position of an existing item unchanged.
        /// </summary>
        public int servicePositionX;
        public int servicePositionY;

        /// <summary>
        /// Receives the Service_Id read from the new object right after addServiceToDB succeeds.
        /// </summary>
        private int newService_ID = -1;
        /// <summary>
        /// Right margins captured at load time. Rate mode sets the margin to this base plus 35 to
        /// leave room for the percent label, and Amount mode sets it back to the base. Because both
        /// start from the captured value, switching modes does not keep adding 35.
        /// </summary>
        private double txtBoxCommission_Margin_Right;
        private double txtBoxPoint_Margin_Right;


        public ManagementServiceEditWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);

        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The caller gets DialogResult true on close whether or not anything was saved.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Service window opening
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception in the load, for example from BrushConverter when a stored colour
            // string cannot be parsed, shows a message and skips every control set after the
            // failing line.
            try
            {
                lblTopCategoryNameValue.Content = topCategoryName;
                lblSubCategoryNameValue.Content = subCategoryName;

                // The margins are read before either branch below can change them.
                txtBoxCommission_Margin_Right = txtBoxCommission.Margin.Right;
                txtBoxPoint_Margin_Right = txtBoxPoint.Margin.Right;

                // New-item defaults: only Add stays visible, and employee commission and system
                // points are preselected. Setting the colour texts raises the TextChanged
                // handlers, which paint the picker buttons and the sample. Duration starts at 30,
                // and the layout is set to the Service layout.
                if (selectedService == null) // button controller
                {
                    btnUpdate.Visibility = Visibility.Collapsed;
                    btnDelete.Visibility = Visibility.Collapsed;
                    radBtnEmployee.IsChecked = true;
                    radBtnPointSystem.IsChecked = true;
                    TxtBoxBGColor.Text = "White";
                    TxtBoxFGColor.Text = "Black";
                    txtBoxDuration.Text = "30";

                    inventoryButtonFamily(0); // service type line
                }
                else
                {
                    txtBoxServiceName.Text = selectedService.Service_Name;
                    txtBoxServicePrice.Text = string.Format("{0:#,##0.00}", selectedService.Service_Price);
                    txtBoxServiceDescription.Text = selectedService.Service_Description;
                    txtBoxDuration.Text = selectedService.Service_Duration;
                    txtReorderLevel.Text = selectedService.Reorder_Level.ToString();
                    txtProductCode.Text = selectedService.Product_Code;
                    var bc = new BrushConverter();

                    // The stored colour string goes through BrushConverter, and the normalized
                    // form from Color.ToString is written back, so "White" shows as "#FFFFFFFF".
                    // Writing the text box also raises TxtBoxBGColor_TextChanged, which paints the
                    // same colour again.
                    if (selectedService.Service_Btn_Color != string.Empty && selectedService.Service_Btn_Color != null)
                    {
                        System.Windows.Media.SolidColorBrush sc;
                        sc = bc.ConvertFromString(selectedService.Service_Btn_Color) as SolidColorBrush;
                        this.BtnBGColor.Background = new SolidColorBrush(sc.Color);
                        this.TxtBoxBGColor.Text = sc.Color.ToString();
                        this.btnServiceSample.Background = new SolidColorBrush(sc.Color);
                    }

                    if (selectedService.Service_Font_Color != string.Empty && selectedService.Service_Font_Color != null)
                    {
                        System.Windows.Media.SolidColorBrush sc;
                        sc = bc.ConvertFromString(selectedService.Service_Font_Color) as SolidColorBrush;
                        this.BtnFGColor.Background = new SolidColorBrush(sc.Color);
                        this.TxtBoxFGColor.Text = sc.Color.ToString();
                        this.btnServiceSample.Foreground = new SolidColorBrush(sc.Color);
                    }

                    // A wrapping TextBlock lets long names break across lines on the sample, as
                    // txtBoxServiceName_TextChanged also does.
                    this.btnServiceSample.Content = new TextBlock()
                    {
                        Text = selectedService.Service_Name,
                        TextWrapping = TextWrapping.Wrap
                    };

                    // The name box was filled from Service_Name a moment earlier, so it is empty
                    // only when the stored name is null or empty; such an item shows as active.
                    if (selectedService.Service_Status == "Y" || txtBoxServiceName.Text == string.Empty)
                    {
                        radBtnYes.IsChecked = true;
                    }
                    else
                    {
                        radBtnNo.IsChecked = true;
                    }

                    // Checking a radio here also raises radBtnServiceType_Checked. A type string
                    // other than the three cases leaves every type radio unchecked and the layout
                    // unchanged.
                    switch (selectedService.Service_Type)
                    {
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

                    // A non-null name marks a saved item, which shows Update and Delete only. A
                    // Service object with a null name is treated like a new one and shows Add
                    // only.
                    if(selectedService.Service_Name != null)
                    {
                        btnAdd.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        btnUpdate.Visibility = Visibility.Collapsed;
                        btnDelete.Visibility = Visibility.Collapsed;
                    }
                   
                       

                    // Checking the radio first raises radBtnCommission_Checked, which writes the
                    // same text; the margin and percent label are set here. For example, rate 12.5
                    // shows as "12.50" with the label, and amount 1250 shows as "$1,250.00"
                    // without it.
                    if (selectedService.Service_commission_from == "ServiceRate")
                    {
                        radBtnServiceRate.IsChecked = true;
                        txtBoxCommission.Text = string.Format("{0:#0.00}", selectedService.Service_commission_rate_or_amount); ;
                        txtBoxCommission.Margin = new Thickness(txtBoxCommission.Margin.Left, 0, (txtBoxCommission_Margin_Right + 35), 0);
                        lblPercent.Visibility = Visibility.Visible;
                    }
                    else if (selectedService.Service_commission_from == "ServiceAmount")
                    {
                        radBtnServiceAmount.IsChecked = true;
                        txtBoxCommission.Text = string.Format("{0:$#,##0.00}", selectedService.Service_commission_rate_or_amount); ;
                        txtBoxCommission.Margin = new Thickness(txtBoxCommission.Margin.Left, 0, (txtBoxCommission_Margin_Right), 0);
                        lblPercent.Visibility = Visibility.Hidden;
                    }
                    else if (selectedService.Service_commission_from == "EmployeeRate")
                    {
                        // EmployeeRate only checks the radio, and its handler hides the commission
                        // box.
                        radBtnEmployee.IsChecked = true;
                    }

                    // Points follow the same pattern as commission, using the ItemRate, ItemAmount
                    // and SystemRate strings.
                    if (selectedService.Service_point_from == "ItemRate")
                    {
                        radBtnPointServiceRate.IsChecked = true;
                        txtBoxPoint.Text = string.Format("{0:#0.00}", selectedService.Service_point_rate_or_amount); ;
                        txtBoxPoint.Margin = new Thickness(txtBoxPoint.Margin.Left, 0, (txtBoxPoint_Margin_Right + 35), 0);
                        lblPointPercent.Visibility = Visibility.Visible;
                    }
                    else if (selectedService.Service_point_from == "ItemAmount")
                    {
                        radBtnPointServiceAmount.IsChecked = true;
                        txtBoxPoint.Text = string.Format("{0:$#,##0.00}", selectedService.Service_point_rate_or_amount); ;
                        txtBoxPoint.Margin = new Thickness(txtBoxPoint.Margin.Left, 0, (txtBoxPoint_Margin_Right), 0);
                        lblPointPercent.Visibility = Visibility.Hidden;
                    }
                    else if (selectedService.Service_point_from == "SystemRate")
                    {
                        radBtnPointSystem.IsChecked = true;
                    }

                    // The commission and point radios are already set at this point. If either
                    // amount option is checked, radBtnManualPriceYes_Checked shows a message and
                    // switches this choice to No.
                    if (selectedService.Service_manual_price == "Yes" || txtBoxServiceName.Text == string.Empty)
                    {
                        radBtnManualPriceYes.IsChecked = true;
                    }
                    else
                    {
                        radBtnManualPriceNo.IsChecked = true;
                    }

                    // Any value other than "Y" shows as No.
                    if (selectedService.Service_cloud == "Y")
                    {
                        radBtnShowYes.IsChecked = true;
                    }
                    else
                    {
                        radBtnShowNo.IsChecked = true;
                    }
                }

                // For the Nail business type, the item-type boxes show for Service items and for
                // new items, and stay hidden for Product and Giftcard items. Each box is checked
                // by a substring match on Item_type, which the save methods build as text like
                // "MANICURE , WAX , ".
                if (SalonDB.Global.sBusinessType == "Nail")
                {
                    if (selectedService != null)
                    {
                        if (selectedService.Service_Type == "Product")
                        {
                        }
                        else if (selectedService.Service_Type == "Service")
                        {
                            grdItemType.Visibility = Visibility.Visible;

                            if (selectedService.Item_type != null)
                            {
                                if (selectedService.Item_type.Contains("MANICURE"))
                                {
                                    chkBoxManicure.IsChecked = true;
                                }
                                if (selectedService.Item_type.Contains("PEDICURE"))
                                {
                                    chkBoxPedicure.IsChecked = true;
                                }
                                if (selectedService.Item_type.Contains("FACIAL"))
                                {
                                    chkBoxFacial.IsChecked = true;
                                }
                                if (selectedService.Item_type.Contains("MASSAGE"))
                                {
                                    chkBoxMassage.IsChecked = true;
                                }
                                if (selectedService.Item_type.Contains("WAX"))
                                {
                                    chkBoxWax.IsChecked = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        grdItemType.Visibility = Visibility.Visible;
                    }
                }

                // For a saved item the count is read from the database and cached on the object.
                // The inventory buttons later use the displayed text as the starting quantity.
                if(selectedService != null)
                {
                    selectedService.Current_Inventory = getCurrentInventoryCount();
                    txtinventory.Text = selectedService.Current_Inventory.ToString();
                }
                else
                {
                    txtinventory.Text = "0";
                }

                // The width comes from the WinForms Screen class. At 1600 pixels or wider, the
                // sample button uses font size 9.
                var sysWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;

                if(sysWidth >= 1600)
                {
                    btnServiceSample.FontSize = 9;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Load", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
      
        /// <summary>
        /// Get current inventory count 
        /// </summary>
        /// <returns></returns>
        private long getCurrentInventoryCount()
        {
            // This returns 0 for a new item, and the cached count when the lookup throws, after
            // the error is shown.
            long inventoryCount = 0;

            try
            {
                // Returning early here means the catch block, which reads selectedService, never
                // runs while it is null.
                if(selectedService == null)
                {
                    inventoryCount = 0;
                    return inventoryCount;
                }

                SalonDB.Model.ProductInventory productInventory = new SalonDB.Model.ProductInventory();
              
                // The count is looked up by Service_Id only, not by product code.
                inventoryCount = productInventory.GetCurrentInventoryByServiceID(selectedService.Service_Id);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "getCurrentInventoryCount", MessageBoxButton.OK, MessageBoxImage.Error);
                inventoryCount = selectedService.Current_Inventory;
            }

            return inventoryCount;
        }

        private void btnClickExcute(object sender, RoutedEventArgs e)
        {
            // e.Source is the element that raised the routed Click, so one handler serves all
            // three buttons and tells them apart by x:Name.
            FrameworkElement fe = e.Source as FrameworkElement;

            // If description is empty, Description value will be name;
            if (this.txtBoxServiceDescription.Text == "")
            {
                // This runs before the switch, for Delete too, so the description box may change
                // even when nothing is saved.
                this.txtBoxServiceDescription.Text = this.txtBoxServiceName.Text;
            }


            switch (fe.Name)
            {
                // Service DB new add
                case "btnAdd":
                    // After a successful add, the window switches to edit mode. AddService has set
                    // selectedService to the new object, so Update and Delete now act on it.
                    if (AddService() == true)
                    {
                        this.btnAdd.Visibility = Visibility.Collapsed;
                        this.btnUpdate.Visibility = Visibility.Visible;
                        this.btnDelete.Visibility = Visibility.Visible;
                        MyMessageBox.Show("Saved!",
                            MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                    }
                    break;
                // Service DB modify
                case "btnUpdate":
                    if (UpdateService() == true)
                    {
                        MyMessageBox.Show("Updated!",
                            MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                    }
                    break;
                // Service DB delete
                case "btnDelete":
                    // DeleteService's return value is not checked, so the window closes with
                    // DialogResult true whether it deleted the item or returned false.
                    DeleteService();
                    this.DialogResult = true;
                    this.Close();
                    break;

            }
        }
     
        private bool AddService()
        {
            bool bResult = false;

            // The comparison ignores case through ToUpper on both sides, so "Gel Nails" clashes
            // with "GEL NAILS". It runs before ValidServiceTextBox, so an empty name is compared
            // against the list too.
            if (pos.serviceList.FindLast(x => x.Service_Name.ToUpper() == this.txtBoxServiceName.Text.ToUpper()) != null)
            {
                MyMessageBox.Show("Duplicated service name!");
                return false;
            }

            // validate if the button Name, Barcode or Price are not empty  
            if (ValidServiceTextBox() == false)
            {
                return bResult;
            }

            try
            {
                // This local variable hides the field of the same name. The field is set only at
                // the end, after the database insert succeeds, so a failed add leaves the window
                // in new-item state.
                Service selectedService = new Service();

                // Add New Service into the category
                selectedService.Service_Name = this.txtBoxServiceName.Text;
                // Text that is not a number throws FormatException here; the catch below shows it
                // and the method returns false.
                selectedService.Service_Price = Convert.ToDouble(this.txtBoxServicePrice.Text);

                if (!string.IsNullOrEmpty(this.txtBoxServiceDescription.Text))
                {
                    selectedService.Service_Description = this.txtBoxServiceDescription.Text;
                }
                else
                {
                    selectedService.Service_Description = this.txtBoxServiceName.Text;
                }

                // The colour strings are stored exactly as the boxes show them, such as
                // "#FFFFFFFF" or a name typed by hand.
                if (this.TxtBoxFGColor.Text != string.Empty)
                {
                    selectedService.Service_Font_Color = this.TxtBoxFGColor.Text;
                }

                if (this.TxtBoxBGColor.Text != string.Empty)
                {
                    selectedService.Service_Btn_Color = this.TxtBoxBGColor.Text;
                }


                // Status is "Y" only when Yes is checked and No is not; every other combination
                // stores "N".
                if ((bool)this.radBtnYes.IsChecked && !(bool)this.radBtnNo.IsChecked)
                {
                    selectedService.Service_Status = "Y";
                }
                else
                {
                    selectedService.Service_Status = "N";
                }

                if ((bool)this.radBtnShowYes.IsChecked && !(bool)this.radBtnShowNo.IsChecked)
                {
                    selectedService.Service_cloud = "Y";
                }
                else
                {
                    selectedService.Service_cloud = "N";
                }

                // If no type radio is checked, Service_Type keeps whatever value a new Service
                // starts with.
                if ((bool)this.radBtnService.IsChecked)
                {
                    selectedService.Service_Type = "Service";
                }
                else if ((bool)this.radBtnProduct.IsChecked)
                {
                    selectedService.Service_Type = "Product";
                }
                else if ((bool)this.radBtnGiftCard.IsChecked)
                {
                    selectedService.Service_Type = "Giftcard";
                }

                // Check trial items.
                if (SalonDB.Global.TrialLimitItems && ActivationDB.Global.RunMode == ActivationDB.TrialMaker.RunModes.Trial)
                {
                    switch (selectedService.Service_Type)
                    {
                        case "Service":
                        case "Product":
                            if (pos.serviceList.Count >= SalonDB.Global.TrialServices)
                            {
                                MyMessageBox.Show($"Services can't be same or more than {SalonDB.Global.TrialServices}.", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                                return false;
                            }
                            break;
                    }
                }

                // Rate text has spaces and commas removed, so "12.50" gives 12.5. Amount text also
                // has "$" removed, so "$1,250.00" gives 1250. The employee and system choices
                // store 0.
                if ((bool)this.radBtnService.IsChecked || (bool)this.radBtnProduct.IsChecked)
                {
                    //Employee commission
                    if ((bool)this.radBtnEmployee.IsChecked)
                    {
                        selectedService.Service_commission_from = "EmployeeRate";
                        selectedService.Service_commission_rate_or_amount = 0;
                    }
                    // Add item's commission
                    else if ((bool)this.radBtnServiceRate.IsChecked)
                    {
                        selectedService.Service_commission_from = "ServiceRate";
                        selectedService.Service_commission_rate_or_amount = Convert.ToDouble(this.txtBoxCommission.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if ((bool)this.radBtnServiceAmount.IsChecked)
                    {
                        selectedService.Service_commission_from = "ServiceAmount";
                        selectedService.Service_commission_rate_or_amount = Convert.ToDouble(this.txtBoxCommission.Text.Replace(" ", "").Replace(",", "").Replace("$", ""));
                    }

                    //Service point
                    if ((bool)this.radBtnPointSystem.IsChecked)
                    {
                        selectedService.Service_point_from = "SystemRate";
                        selectedService.Service_point_rate_or_amount = 0;
                    }
                    else if ((bool)this.radBtnPointServiceRate.IsChecked)
                    {
                        selectedService.Service_point_from = "ItemRate";
                        selectedService.Service_point_rate_or_amount = Convert.ToDouble(this.txtBoxPoint.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if ((bool)this.radBtnPointServiceAmount.IsChecked)
                    {
                        selectedService.Service_point_from = "ItemAmount";
                        selectedService.Service_point_rate_or_amount = Convert.ToDouble(this.txtBoxPoint.Text.Replace(" ", "").Replace(",", "").Replace("$", ""));
                    }
                }

                else if ((bool)this.radBtnGiftCard.IsChecked)
                {
                    // Gift cards get fixed "No Commission" and "No Point" markers with zero
                    // values, whatever the hidden radios show.
                    selectedService.Service_commission_from = "No Commission";
                    selectedService.Service_commission_rate_or_amount = 0;
                    selectedService.Service_point_from = "No Point";
                    selectedService.Service_point_rate_or_amount = 0;
                }


                // The text is built with a " , " after each checked kind, and the trailing
                // separator is kept. Manicure plus Wax gives "MANICURE , WAX , ". Non-Service
                // items store an empty string.
                selectedService.Item_type = string.Empty;
                if ((bool)this.radBtnService.IsChecked)
                {
                    if ((bool)chkBoxManicure.IsChecked)
                    {
                        selectedService.Item_type = "MANICURE , ";
                    }
                    if ((bool)chkBoxPedicure.IsChecked)
                    {
                        selectedService.Item_type += "PEDICURE , ";
                    }
                    if ((bool)chkBoxFacial.IsChecked)
                    {
                        selectedService.Item_type += "FACIAL , ";
                    }
                    if ((bool)chkBoxMassage.IsChecked)
                    {
                        selectedService.Item_type += "MASSAGE , ";
                    }
                    if ((bool)chkBoxWax.IsChecked)
                    {
                        selectedService.Item_type += "WAX , ";
                    }
                }

                selectedService.Service_Category_Id = category_id;
                selectedService.Service_Pos_X = servicePositionX;
                selectedService.Service_Pos_Y = servicePositionY;
                // The added date is local time, and only AddService sets it.
                selectedService.Service_added_date = DateTime.Now;

                // An empty reorder box stores 0. Any other text must parse as an Int32, or the
                // catch reports the error.
                if (this.txtReorderLevel.Text == "")
                {
                    selectedService.Reorder_Level = 0;
                }
                else
                {
                    selectedService.Reorder_Level = Convert.ToInt32(this.txtReorderLevel.Text);
                }

                if ((bool)this.radBtnManualPriceYes.IsChecked && !(bool)this.radBtnManualPriceNo.IsChecked)
                {
                    selectedService.Service_manual_price = "Yes";
                }
                else
                {
                    selectedService.Service_manual_price = "No";
                }

                selectedService.Product_Code = txtProductCode.Text;

                // Duration is stored as text; an empty box stores "0".
                if (txtBoxDuration.Text != "")
                {
                    selectedService.Service_Duration = txtBoxDuration.Text;
                }
                else
                {
                    selectedService.Service_Duration = "0";
                }

                // A false result returns without a message here and leaves pos.serviceList
                // unchanged.
                if (selectedService.addServiceToDB() == false)
                {
                    return false;
                }

                // The list is changed only after the insert succeeds, and Service_Id is read from
                // the object after addServiceToDB, so it reflects the insert.
                pos.serviceList.Add(selectedService);
                newService_ID = selectedService.Service_Id;
                this.selectedService = selectedService;

                bResult = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Add a Service", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return bResult;
        }
   
        private bool UpdateService()
        {
            bool bResult = false;

            // The item's own Service_Id is excluded, so keeping the name, or changing only its
            // case, passes. Any other item with the same name in any case blocks the update.
            if(pos.serviceList.FindLast(x => x.Service_Name.ToUpper() == this.txtBoxServiceName.Text.ToUpper() && x.Service_Id != this.selectedService.Service_Id) != null)
            {
                MyMessageBox.Show("Duplicated service name!");
                return false;
            }

            // validate if the button Name, Barcode or Price are not empty  
            if (ValidServiceTextBox() == false)
            {
                return bResult;
            }

            // This snapshot of the item before editing is used to put the item back in
            // pos.serviceList if the database update fails or anything throws.
            Service keepModify = null;
            try
            {
                // keeping the existing modify
                keepModify = new Service();
                keepModify = (Service)selectedService.Clone();

                // Update the service with the entered values
                selectedService.Service_Name = this.txtBoxServiceName.Text;
                // The fields below change selectedService in place. If a later step fails, the
                // rollback swaps this object for the snapshot.
                selectedService.Service_Price = Convert.ToDouble(this.txtBoxServicePrice.Text);
                selectedService.Service_Description = this.txtBoxServiceDescription.Text;

                if (this.TxtBoxFGColor.Text != string.Empty)
                {
                    var bc = new BrushConverter();
                    // The converted brush is discarded. An unparsable colour string throws here,
                    // before it is stored, and the catch restores the snapshot.
                    bc.ConvertFromString(this.TxtBoxFGColor.Text);
                    selectedService.Service_Font_Color = this.TxtBoxFGColor.Text;
                }

                if (this.TxtBoxBGColor.Text != string.Empty)
                {
                    var bc = new BrushConverter();
                    bc.ConvertFromString(this.TxtBoxBGColor.Text);
                    selectedService.Service_Btn_Color = this.TxtBoxBGColor.Text;
                }

                if ((bool)this.radBtnYes.IsChecked && !(bool)this.radBtnNo.IsChecked)
                {
                    selectedService.Service_Status = "Y";
                }
                else
                {
                    selectedService.Service_Status = "N";
                }

                if ((bool)this.radBtnService.IsChecked)
                {
                    selectedService.Service_Type = "Service";
                }
                else if ((bool)this.radBtnProduct.IsChecked)
                {
                    selectedService.Service_Type = "Product";
                }
                else if ((bool)this.radBtnGiftCard.IsChecked)
                {
                    selectedService.Service_Type = "Giftcard";
                }

                // This follows the same rate and amount parsing as AddService: rate text loses
                // spaces and commas, amount text also loses "$", and gift cards get the fixed
                // no-commission and no-point markers.
                if ((bool)this.radBtnService.IsChecked || (bool)this.radBtnProduct.IsChecked)
                {
                    //Employee commission
                    if ((bool)this.radBtnEmployee.IsChecked)
                    {
                        selectedService.Service_commission_from = "EmployeeRate";
                        selectedService.Service_commission_rate_or_amount = 0;
                    }
                    // Add item's amount
                    else if ((bool)this.radBtnServiceRate.IsChecked)
                    {
                        selectedService.Service_commission_from = "ServiceRate";
                        selectedService.Service_commission_rate_or_amount = Convert.ToDouble(this.txtBoxCommission.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if ((bool)this.radBtnServiceAmount.IsChecked)
                    {
                        selectedService.Service_commission_from = "ServiceAmount";
                        selectedService.Service_commission_rate_or_amount = Convert.ToDouble(this.txtBoxCommission.Text.Replace(" ", "").Replace(",", "").Replace("$", ""));
                    }

                    //Service point
                    if ((bool)this.radBtnPointSystem.IsChecked)
                    {
                        selectedService.Service_point_from = "SystemRate";
                        selectedService.Service_point_rate_or_amount = 0;
                    }
                    else if ((bool)this.radBtnPointServiceRate.IsChecked)
                    {
                        selectedService.Service_point_from = "ItemRate";
                        selectedService.Service_point_rate_or_amount = Convert.ToDouble(this.txtBoxPoint.Text.Replace(" ", "").Replace(",", ""));
                    }
                    else if ((bool)this.radBtnPointServiceAmount.IsChecked)
                    {
                        selectedService.Service_point_from = "ItemAmount";
                        selectedService.Service_point_rate_or_amount = Convert.ToDouble(this.txtBoxPoint.Text.Replace(" ", "").Replace(",", "").Replace("$", ""));
                    }
                }

                else if ((bool)this.radBtnGiftCard.IsChecked)
                {
                    selectedService.Service_commission_from = "No Commission";
                    selectedService.Service_commission_rate_or_amount = 0;
                    selectedService.Service_point_from = "No Point";
                    selectedService.Service_point_rate_or_amount = 0;
                }
 


                //Item Type
                if ((bool)this.radBtnService.IsChecked)
                {
                    selectedService.Item_type = string.Empty;
                    if ((bool)chkBoxManicure.IsChecked)
                    {
                        selectedService.Item_type = "MANICURE , ";
                    }
                    if ((bool)chkBoxPedicure.IsChecked)
                    {
                        selectedService.Item_type += "PEDICURE , ";
                    }
                    if ((bool)chkBoxFacial.IsChecked)
                    {
                        selectedService.Item_type += "FACIAL , ";
                    }
                    if ((bool)chkBoxMassage.IsChecked)
                    {
                        selectedService.Item_type += "MASSAGE , ";
                    }
                    if ((bool)chkBoxWax.IsChecked)
                    {
                        selectedService.Item_type += "WAX , ";
                    }
                }
                else
                {
                    selectedService.Item_type = string.Empty;
                }

                // The category may change on update, but the stored grid position and added date
                // are not touched.
                selectedService.Service_Category_Id = category_id;

                if ((bool)this.radBtnManualPriceYes.IsChecked && !(bool)this.radBtnManualPriceNo.IsChecked)
                {
                    selectedService.Service_manual_price = "Yes";
                }
                else
                {
                    selectedService.Service_manual_price = "No";
                }
               

                // Empty reorder text stores 0; other text must be an Int32.
                if (this.txtReorderLevel.Text == string.Empty)
                {
                    selectedService.Reorder_Level = 0;
                }
                else
                {
                    selectedService.Reorder_Level = Convert.ToInt32(this.txtReorderLevel.Text);
                }

                selectedService.Product_Code = txtProductCode.Text;

                if ((bool)this.radBtnShowYes.IsChecked && !(bool)this.radBtnShowNo.IsChecked)
                {
                    selectedService.Service_cloud = "Y";
                }
                else
                {
                    selectedService.Service_cloud = "N";
                }

                // update service duration
                if (txtBoxDuration.Text != "")
                {
                    selectedService.Service_Duration = txtBoxDuration.Text;
                }
                else
                {
                    selectedService.Service_Duration = "0";
                }

                // On a false result, the edited object is removed and the snapshot is added back.
                // Add places it at the end, so the list order can change. The controls still show
                // the edited values.
                if (!selectedService.updateServiceToDB())
                {
                    pos.serviceList.Remove(selectedService);
                    pos.serviceList.Add(keepModify);
                    selectedService = keepModify;
                    return false;
                }
                else
                {
                    // The snapshot is cleared once the database has the update. An exception from
                    // the cloud calls below then reports an error without rolling back the
                    // in-memory item.
                    keepModify = null;
                    //Product Reorder Level
                    if(SalonDB.Global.UseCloudingReport == "1")
                    {
                        if ((bool)this.radBtnProduct.IsChecked)
                        {
                            selectedService.updateCloudProductReorder(this.txtReorderLevel.Text, this.txtinventory.Text, selectedService.Service_Id);
                            selectedService.updateCloudProductTotal(new List<Service> { selectedService });
                        }
                    }
                }

                bResult = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Update a Service", MessageBoxButton.OK, MessageBoxImage.Error);
                // Rollback happens only while the snapshot is still held, which means the failure
                // came before the database update succeeded.
                if (keepModify != null)
                {
                    pos.serviceList.Remove(selectedService);
                    pos.serviceList.Add(keepModify);
                    selectedService = keepModify;
                }
            }

            return bResult;
        }

        private bool DeleteService()
        {
            bool bResult = false;

            /* Check if item is on appointment list. */
            List<Appointment> aptList = new List<Appointment>();
            // Each appointment is listed once, even when several of its detail lines use this
            // Service_Id.
            foreach (Appointment apt in pos.appointmentList)
            {
                if (apt.AppointmentDetailList.Find(x => x.Service_id == this.selectedService.Service_Id) != null)
                {
                    aptList.Add(apt);
                }
            }
            if (aptList.Count > 0)
            {
                string appointmentList = string.Empty;

                foreach (Appointment apt in aptList)
                {
                    // The date uses a 12-hour clock with AM or PM, and each block ends with a
                    // blank line.
                    appointmentList += string.Format("Date : {0:yyyy/MM/dd hh:mm tt}\n", apt.Appointment_startTime);
                    appointmentList += string.Format("Employee : {0}\n", apt.Appointment_employee_name);
                    appointmentList += string.Format("Customer : {0}\n", apt.Appointment_customer_name);
                    appointmentList += "\n";
                }

                // No stops the delete. Yes goes on to the general confirmation below, so an item
                // that is in use needs two confirmations.
                if (MyMessageBox.Show(
                        string.Format("This service item is on the appointment list {0} times.\nDeleting the item will cause errors. Do you wish to proceed?", aptList.Count) + "\n\n" + appointmentList,
                        "Warning",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Warning) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            // Only OK continues; Cancel or closing the box returns false.
            if (MyMessageBox.Show("Are you sure you want to remove this item? It will be deleted from the database.",
                 MyMessageBox.STR_QUESTION, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
            {
                return bResult;
            }

            try
            {
                // The database delete runs first. Every list entry with the same Service_Id is
                // then removed, and the cloud copy is deleted last when cloud reporting is on. An
                // exception from the database call leaves the list untouched.
                selectedService.deleteServiceToDB();
                pos.serviceList.RemoveAll(x => x.Service_Id == this.selectedService.Service_Id);

                if (SalonDB.Global.UseCloudingReport == "1")
                {
                    selectedService.deleteServiceToCloud(selectedService.Service_Id);
                }

                bResult = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Delete a Service", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return bResult;
        }

        // validate if the button Name, Barcode or Price are not empty
        private bool ValidServiceTextBox()
        {
            if (txtBoxServiceName.Text.Length == 0)
            {
                MyMessageBox.Show("Service name is empty.");
                txtBoxServiceName.Focus();
                return false;
            }

            if (txtBoxServiceName.Text.Length > SalonDB.Global.ServiceNameLength)
            {
                MyMessageBox.Show("Service name cannot be more than " + SalonDB.Global.ServiceNameLength.ToString() + " characters long.");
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
            // Every sender is cast to TextBox, so this handler only works when attached to text
            // boxes.
            string name = ((TextBox)sender).Name;
            string input_Text = ((TextBox)sender).Text;

            // An empty description is filled from the name before the keyboard opens, so the user
            // starts editing from the name.
            if(name == this.txtBoxServiceDescription.Name && string.IsNullOrEmpty(this.txtBoxServiceDescription.Text))
            {
                this.txtBoxServiceDescription.Text = this.txtBoxServiceName.Text;
                input_Text = this.txtBoxServiceDescription.Text;
            }

            PopupKeyboardWindow inputDlg = new PopupKeyboardWindow();
            inputDlg.pos = pos;
            inputDlg.inputText = input_Text;

            // show input message box for type name
            inputDlg.Options = 1;   // for small numeric input
            // ShowDialog blocks until the keyboard closes, and inputText then holds the edited
            // text.
            inputDlg.ShowDialog();

            ((TextBox)sender).Text = Regex.Replace(inputDlg.inputText, @"\t|\n|\r", "");

            // Moving focus to btnClose takes it off the text box, so focusing the box again raises
            // this handler again.
            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void BtnFGColor_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow colorGetter = new PopupGetColorWindow();
            // The picker is modal. The colour is applied only when it closes with DialogResult
            // true.
            colorGetter.ShowDialog();

            if (colorGetter.DialogResult == true)
            {
                this.btnServiceSample.Foreground = new SolidColorBrush(colorGetter.selectedColor);
                this.BtnFGColor.Background = new SolidColorBrush(colorGetter.selectedColor);
                // SolidColorBrush.ToString gives the "#AARRGGBB" form, such as "#FFFF0000".
                // Writing the box raises TxtBoxFGColor_TextChanged, which applies the same colour
                // again.
                this.TxtBoxFGColor.Text = new SolidColorBrush(colorGetter.selectedColor).ToString();
            }
        }

        private void BtnBGColor_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow colorGetter = new PopupGetColorWindow();
            colorGetter.ShowDialog();

            if (colorGetter.DialogResult == true)
            {
                this.btnServiceSample.Background = new SolidColorBrush(colorGetter.selectedColor);
                this.BtnBGColor.Background = new SolidColorBrush(colorGetter.selectedColor);
                // The background picker works the same way: writing the box raises
                // TxtBoxBGColor_TextChanged with a valid colour string.
                this.TxtBoxBGColor.Text = new SolidColorBrush(colorGetter.selectedColor).ToString();
            }
        }

        private void TxtBoxFGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            var bc = new BrushConverter();
            try
            {
                SolidColorBrush sc;
                // This runs on every change, including single keystrokes. Partial text such as
                // "#FF" is not a valid colour, so it throws.
                sc = bc.ConvertFromString(((TextBox)sender).Text) as SolidColorBrush;
                this.BtnFGColor.Background = new SolidColorBrush(sc.Color);

                this.btnServiceSample.Foreground = new SolidColorBrush(sc.Color);
            }
            catch (Exception ex)
            {
                // On failure, the box is reset to the current brush text. That raises TextChanged
                // again with a string that parses, so the reset does not fail again.
                MyMessageBox.Show(ex.Message, "Error : TxtBoxFGColor_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
                ((TextBox)sender).Text = this.BtnFGColor.Background.ToString();
            }
        }

        private void TxtBoxBGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            var bc = new BrushConverter();
            try
            {
                SolidColorBrush sc;
                // The background box works like the foreground box: valid text repaints the picker
                // button and the sample background.
                sc = bc.ConvertFromString(((TextBox)sender).Text) as SolidColorBrush;
                this.BtnBGColor.Background = new SolidColorBrush(sc.Color);

                this.btnServiceSample.Background = new SolidColorBrush(sc.Color);
            }
            catch (Exception ex)
            {
                // Invalid text is replaced with the current background brush string, which parses
                // on the next TextChanged.
                MyMessageBox.Show(ex.Message, "Error : TxtBoxBGColor_TextChanged", MessageBoxButton.OK, MessageBoxImage.Error);
                ((TextBox)sender).Text = this.BtnBGColor.Background.ToString();
            }
        }

        private void txtBoxServiceName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The sample caption follows the name box as the user types, with wrapping for long
            // names.
            this.btnServiceSample.Content = new TextBlock()
            {
                Text = this.txtBoxServiceName.Text,
                TextWrapping = TextWrapping.Wrap
            };
        }

        /// <summary>
        /// 0 gives the Service layout, 1 the Product layout and 2 the Gift card layout. Any other
        /// value changes nothing. Hidden keeps each control's layout space, so the grid does not
        /// shift when the type changes.
        /// </summary>
        private void inventoryButtonFamily(int parKinds)
        {
            switch(parKinds)
            {
                // Service
                case 0:
                    // A service shows only the duration field. Inventory, reorder level and
                    // product code are hidden.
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
                // Product
                case 1:
                    // A product shows inventory with its add and remove buttons, reorder level and
                    // product code, and hides the duration.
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
                // GiftCard
                case 2:
                    // A gift card hides every field that this method controls.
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
            }
        }

        private void radBtnServiceType_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can be raised while InitializeComponent is still building the tree, before
            // grdCommPoint is assigned. The null check skips that case.
            if (grdCommPoint != null)
            {
                switch (((RadioButton)sender).Name)
                {
                    case "radBtnService":
                        this.grdCommPoint.Visibility = Visibility.Visible;
                        this.inventoryButtonFamily(0);
                        break;
                    case "radBtnProduct":
                        this.grdCommPoint.Visibility = Visibility.Visible;
                        this.inventoryButtonFamily(1);
                        break;
                    case "radBtnGiftCard":
                        this.grdCommPoint.Visibility = Visibility.Collapsed;
                        this.inventoryButtonFamily(2);
                        break;

                    default:
                        break;
                }
            }

            // For Nail businesses, choosing Service shows the item-type boxes. Choosing Product or
            // Gift card does not hide them here.
            if (SalonDB.Global.sBusinessType == "Nail")
            {
                if (grdItemType != null)
                {
                    switch (((RadioButton)sender).Name)
                    {
                        case "radBtnService":
                            this.grdItemType.Visibility = Visibility.Visible;
                            
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void radBtnItem_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void radBtnCommission_Checked(object sender, RoutedEventArgs e)
        {
            // Employee rate needs no value, so the box and percent label are hidden.
            if ((bool)this.radBtnEmployee.IsChecked)
            {
                this.txtBoxCommission.Visibility = Visibility.Hidden;
                lblPercent.Visibility = Visibility.Hidden;
            }
            else if ((bool)this.radBtnServiceRate.IsChecked)
            {
                // For a saved item, switching mode replaces any typed value with the stored value
                // in that mode's format, for example "12.50" for a rate or "$12.50" for an amount.
                // For a new item, the typed text is kept.
                if (selectedService != null)
                {
                    this.txtBoxCommission.Text = string.Format("{0:#0.00}", selectedService.Service_commission_rate_or_amount);
                }
                this.txtBoxCommission.Visibility = Visibility.Visible;
                lblPercent.Visibility = Visibility.Visible;
            }
            else if ((bool)this.radBtnServiceAmount.IsChecked)
            {
                if (selectedService != null)
                {
                    this.txtBoxCommission.Text = string.Format("{0:$#,##0.00}", selectedService.Service_commission_rate_or_amount);
                }
                this.txtBoxCommission.Visibility = Visibility.Visible;
                lblPercent.Visibility = Visibility.Hidden;
            }
        }

        private void radBtnPoint_Checked(object sender, RoutedEventArgs e)
        {
            // This mirrors radBtnCommission_Checked for points. System rate hides the box, and
            // item rate or item amount shows it with the stored value when the item is saved.
            if ((bool)this.radBtnPointSystem.IsChecked)
            {
                this.txtBoxPoint.Visibility = Visibility.Hidden;
                lblPointPercent.Visibility = Visibility.Hidden;
            }
            else if ((bool)this.radBtnPointServiceRate.IsChecked)
            {
                if (selectedService != null)
                {
                    this.txtBoxPoint.Text = string.Format("{0:#0.00}", selectedService.Service_point_rate_or_amount);
                }
                this.txtBoxPoint.Visibility = Visibility.Visible;
                lblPointPercent.Visibility = Visibility.Visible;
            }
            else if ((bool)this.radBtnPointServiceAmount.IsChecked)
            {
                if (selectedService != null)
                {
                    this.txtBoxPoint.Text = string.Format("{0:$#,##0.00}", selectedService.Service_point_rate_or_amount);
                }
                this.txtBoxPoint.Visibility = Visibility.Visible;
                lblPointPercent.Visibility = Visibility.Hidden;
            }
        }

       
        private void radBtnManualPriceYes_Checked(object sender, RoutedEventArgs e)
        {
            // A manual price cannot be combined with an amount-based commission or point. The
            // choice is switched back to No, which raises radBtnManualPriceNo_Checked and shows
            // the amount options again.
            if ((bool)this.radBtnServiceAmount.IsChecked)
            {
                MyMessageBox.Show("Please, uncheck a item's amount button in the commission box.",
                    MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                this.radBtnManualPriceNo.IsChecked = true;
                return;
            }
            if ((bool)this.radBtnPointServiceAmount.IsChecked)
            {
                MyMessageBox.Show("Please, uncheck a item's amount button in the point box.",
                    MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                this.radBtnManualPriceNo.IsChecked = true;
                return;
            }

            // While manual price is Yes, the amount options for both commission and points stay
            // collapsed.
            viewCommssionAmount.Visibility = Visibility.Collapsed;
            viewPointAmount.Visibility = Visibility.Collapsed;
        }

        private void radBtnManualPriceNo_Checked(object sender, RoutedEventArgs e)
        {
            // Choosing No brings back both amount options that Yes collapsed.
            this.viewCommssionAmount.Visibility = Visibility.Visible;
            this.viewPointAmount.Visibility = Visibility.Visible;
        }
   

        private void btnAddInventory_Click(object sender, RoutedEventArgs e)
        {
            // Inventory records need a Service_Id, so an unsaved item is refused.
            if (selectedService == null)
            {
                MyMessageBox.Show("You can't add(remove) counts before saving", "Not allowed", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            InventoryAdd inventoryAddWindow = new InventoryAdd();
            inventoryAddWindow.ShowDialog();

            // DialogResult is null when the dialog closes without setting it, so only an explicit
            // true records a movement.
            if (inventoryAddWindow.DialogResult != null)
            {
                if ((bool)inventoryAddWindow.DialogResult == true)
                {
                    SalonDB.Model.ProductInventory iInventory = new SalonDB.Model.ProductInventory();

                    iInventory.Service_id       = selectedService.Service_Id;
                    iInventory.Product_code     = txtProductCode.Text;
                    // The order fields are set to -1 instead of the ids of an order.
                    iInventory.Order_id         = -1;
                    iInventory.OrderDetail_id   = -1;
                    iInventory.Tr_date          = System.DateTime.Now.ToString();
                    iInventory.Tr_type          = inventoryAddWindow.ServiceCode;
                    // The starting quantity comes from the displayed count, not from a new
                    // database read. For example, with a display of 12 and a quantity of 5,
                    // Qty_after is 17.
                    iInventory.Qty_before       = Convert.ToInt32(txtinventory.Text);
                    iInventory.Qty_transaction  = inventoryAddWindow.Quantity;
                    iInventory.Qty_after        = iInventory.Qty_before + iInventory.Qty_transaction; 
                    iInventory.Active           = true;

                    // The object and the display are updated only after the movement record is
                    // written.
                    if (!iInventory.addProductInventoryToDB())
                        return;

                    selectedService.Current_Inventory = iInventory.Qty_after;
                    this.txtinventory.Text = iInventory.Qty_after.ToString();
                }
             }
        }

        private void btnRemoveInventory_Click(object sender, RoutedEventArgs e)
        {
            if (selectedService == null)
            {
                MyMessageBox.Show("You can't add(remove) counts before saving", "Not allowed", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            InventoryRemove inventoryRemoveWindow = new InventoryRemove();
            inventoryRemoveWindow.ShowDialog();

            // Like the add path, only an explicit true result from the remove dialog records a
            // movement.
            if (inventoryRemoveWindow.DialogResult != null)
            {
                if ((bool)inventoryRemoveWindow.DialogResult == true)
                {
                    SalonDB.Model.ProductInventory iInventory = new SalonDB.Model.ProductInventory();

                    iInventory.Service_id       = selectedService.Service_Id;
                    iInventory.Product_code     = txtProductCode.Text;
                    iInventory.Order_id         = -1;
                    iInventory.OrderDetail_id   = -1;
                    iInventory.Tr_date          = System.DateTime.Now.ToString();
                    iInventory.Tr_type          = inventoryRemoveWindow.ServiceCode;
                    iInventory.Qty_before       = Convert.ToInt32(txtinventory.Text);
                    iInventory.Qty_transaction  = inventoryRemoveWindow.Quantity;
                    // The quantity is subtracted with no lower bound. For example, 12 minus 5
                    // gives 7, and 3 minus 5 gives -2, which is stored and shown.
                    iInventory.Qty_after        = iInventory.Qty_before - iInventory.Qty_transaction;
                    iInventory.Active           = true;

                    // A failed write returns before the cached count and the display change, so
                    // both keep the previous quantity.
                    if (!iInventory.addProductInventoryToDB())
                        return;

                    selectedService.Current_Inventory = iInventory.Qty_after;
                    this.txtinventory.Text = iInventory.Qty_after.ToString();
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
