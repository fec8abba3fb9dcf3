/*
 * Runs a full-screen editor for the layout of the POS category and service buttons, and reads all
 * of its data through the shared pos object. On load it sorts the categories and splits them into
 * top and sub lists. It then builds the top and sub category buttons into two panels and paints
 * the fixed grid of service buttons from pos.serviceList for selectedCategory; each grid button is
 * named "btnSvc" plus its X and Y. A category click either navigates or opens a non-modal category
 * edit window, whose Closed event rebuilds every button. A service click opens a modal service
 * edit dialog; with the Move or Copy toggle checked, it instead takes two clicks, first on a
 * filled source and then on an empty target, and writes the result to the database. The handlers
 * share selectedCategory, sourceService and the pushed-button flags.
 */
using Salon.Properties;
using SalonDB;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Salon
{
    public partial class ManagementServiceWindowFHD : Window
    {
        /// <summary>
        /// Shared POS data source: categoryList, serviceList and posSystemConfig are all read
        /// through it, so the caller has to assign it before the window loads. Move, copy and the
        /// edit windows also change serviceList and the database through this object.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Page size for the arrow buttons. It is read again from the relevant ScrollViewer's
        /// ActualHeight on every click, so one press scrolls one visible screen.
        /// </summary>
        double ScrollVerticalOffset;
        /// <summary>
        /// Offsets tracked by this code rather than read back from the viewers. The arrow handlers
        /// keep each one between 0 and that viewer's ScrollableHeight.
        /// </summary>
        double currentSubVertical;
        double currentTopVertical;
        /// <summary>
        /// Rebuilt by classifyCategory from pos.categoryList: Parent_id 0 goes to the top list and
        /// any other value to the sub list. Both lists are also handed by reference to the category
        /// edit window.
        /// </summary>
        public List<SalonDB.Category> subCategoryList = new List<SalonDB.Category>();
        public List<SalonDB.Category> topCategoryList = new List<SalonDB.Category>();
        /// <summary>
        /// The category whose services the grid shows. It starts as a new object, and
        /// getTopCategoryBySortId treats any object with Category_id 0 or a null name or status as
        /// no selection.
        /// </summary>
        private SalonDB.Category selectedCategory = new SalonDB.Category();

        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;
        /// <summary>
        /// selectedTopCategoryId is read by getSubCategoryBySortId, which is why putButtons sets it
        /// first. selectedSubCategoryId is updated whenever a sub category button is clicked or
        /// double-clicked.
        /// </summary>
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;

        /// <summary>
        /// The first pick of a two-click move or copy. It is set by the first click on a filled
        /// service button and cleared once the second click completes, or whenever the Move or Copy
        /// toggle is clicked.
        /// </summary>
        private Service sourceService;
        private Service destService;

        /// <summary>
        /// While any of these three is true, a category click opens the edit window instead of
        /// navigating. In this class only the Add buttons set pushedBtnAdd to true, and every edit
        /// path resets all three.
        /// </summary>
        private bool pushedBtnAdd = false;
        private bool pushedBtnEdit = false;
        private bool pushedBtnDelete = false;
        /// <summary>
        /// Passed to the category edit window as pushedButtonName: "btnAdd" from the Add buttons
        /// and "btnEdit" from a double-click.
        /// </summary>
        private string pushedBtnName;
        private bool pushedMoveButton = false;
        private bool pushedCopyButton = false;

        public ManagementServiceWindowFHD()
        {
            InitializeComponent();
            Util.FullScreen(this); // for full screen
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// classifyCategory must run before putButtons, because the button builders read
        /// topCategoryList and the sorted pos.categoryList that it produces.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            classifyCategory();
            putButtons();
        }

        #region Buttons management
        /// <summary>
        /// Reassigning pos.categoryList to its sorted copy makes every later loop in this class see
        /// categories in Sort_order. So "first" in getTopCategoryBySortId and
        /// getSubCategoryBySortId means lowest Sort_order; OrderBy is stable, so ties keep their
        /// previous order.
        /// </summary>
        private void classifyCategory()
        {
            topCategoryList.Clear();
            subCategoryList.Clear();

            pos.categoryList = pos.categoryList.OrderBy(x => x.Sort_order).ToList();
            foreach (SalonDB.Category category in pos.categoryList)
            {
                if (category.Parent_id == 0)
                {
                    topCategoryList.Add(category);
                }
                else
                {
                    subCategoryList.Add(category);
                }
            }
        }

        /// <summary>
        /// Both panels are cleared first because new buttons are created every time; without this,
        /// the buttons would be duplicated after a category edit. Services are painted last, for
        /// selectedCategory.
        /// </summary>
        private void putButtons()
        {
            stkTopCategory.Children.Clear();
            stkSubCategory.Children.Clear();

            createTopCategoryButtons();

            // The top id is assigned before getSubCategoryBySortId runs, because that method reads
            // selectedTopCategoryId.
            defaultTopCategoryId = selectedTopCategoryId = getTopCategoryBySortId();
            defaultSubCategoryId = selectedSubCategoryId = getSubCategoryBySortId();

            putServiceToButton();
        }

        /// <summary>
        /// A double-click always opens the category edit window in "btnEdit" mode for the matched
        /// button, whatever the add, edit and delete flags hold. The button is found by rebuilding
        /// each category's button name ("btnTopCategory" or "btnSubCategory" plus Category_id) and
        /// comparing it with the source's Name.
        /// </summary>
        private void BtnCategory_DoubleClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = e.Source as FrameworkElement;

            foreach (SalonDB.Category category in pos.categoryList)
            {
                if (category.Parent_id == 0)
                {
                    if (fe.Name.ToString() == "btnTopCategory" + category.Category_id.ToString())
                    {
                        pushedBtnName = "btnEdit";

                        ProcessCategoryModify(category);

                        pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                    }
                }
                else if (category.Parent_id != 0)
                {
                    if (fe.Name.ToString() == "btnSubCategory" + category.Category_id.ToString())
                    {
                        selectedSubCategoryId = category.Category_id;
                        pushedBtnName = "btnEdit";

                        ProcessCategoryModify(category);

                        pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                    }
                }
                // e.Handled is set on every pass of the loop, matched or not, so it ends true
                // whenever categoryList has any entry.
                e.Handled = true;
            }
        }

        /// <summary>
        /// In normal browsing (no flag set), a top button rebuilds the sub panel for that category
        /// and selects it, which hides the service grid because its Parent_id is 0. A sub button
        /// selects that sub category and shows its services. If a flag is set, for example
        /// pushedBtnAdd while an Add window opened with Show is still open, the click instead opens
        /// the edit window for this category and clears the flags.
        /// </summary>
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = e.Source as FrameworkElement;

            foreach (SalonDB.Category category in pos.categoryList)
            {
                if (category.Parent_id == 0)
                {
                    if (fe.Name.ToString() == "btnTopCategory" + category.Category_id.ToString()) // Buttons for categorys
                    {
                        if (pushedBtnAdd == false && pushedBtnEdit == false && pushedBtnDelete == false)
                        {
                            // Only the sub panel is rebuilt; the top panel keeps its buttons and
                            // its scroll position.
                            this.stkSubCategory.Children.Clear();
                            createSubCategoryButtons(category.Category_id);

                            selectedCategory = category;
                            putServiceToButton();
                        }
                        else
                        {
                            ProcessCategoryModify(category);

                            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                        }
                    }
                }
                else if (category.Parent_id != 0)
                {
                    if (fe.Name.ToString() == "btnSubCategory" + category.Category_id.ToString())
                    {
                        // The id is recorded before the mode check, so it changes even when the
                        // click opens the edit window.
                        selectedSubCategoryId = category.Category_id;
                        if (pushedBtnAdd == false && pushedBtnEdit == false && pushedBtnDelete == false)
                        {
                            selectedCategory = category;
                            putServiceToButton();
                        }
                        else
                        {
                            ProcessCategoryModify(category);

                            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                        }
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// The buttons are tied back to their data only by name: the click handlers recover the
        /// category by comparing "btnTopCategory" + Category_id with the clicked button's Name, so
        /// this naming and theirs must match. Colours come from the category's stored strings and
        /// are skipped when empty, which leaves whatever the style supplies.
        /// </summary>
        private void createTopCategoryButtons()
        {
            foreach (SalonDB.Category category in topCategoryList)
            {
                if (category.Parent_id == 0)
                {
                    Button btnTopCategory = new Button();
                    btnTopCategory.Name = "btnTopCategory" + category.Category_id.ToString();
                    btnTopCategory.Width = 160;
                    btnTopCategory.Height = 75;
                    btnTopCategory.Content = new TextBlock
                    {
                        Text = category.Category_name.ToString(),
                        TextWrapping = TextWrapping.Wrap
                    };
                    btnTopCategory.FontSize = 15;
                    btnTopCategory.FontWeight = FontWeights.Bold;
                    btnTopCategory.Margin = new System.Windows.Thickness(2);
                    btnTopCategory.Padding = new Thickness(2, 0, 2, 0);

                    BrushConverter bc = new BrushConverter();
                    SolidColorBrush scb;
                    if (!string.IsNullOrEmpty(category.Category_backgroundcolor))
                    {
                        scb = bc.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                        btnTopCategory.Background = scb;
                    }
                    if (!string.IsNullOrEmpty(category.Category_fontcolor))
                    {
                        scb = bc.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                        btnTopCategory.Foreground = scb;
                    }

                    btnTopCategory.Style = (Style)this.FindResource(Global.StyleCategory);
                    btnTopCategory.BorderBrush = (System.Windows.Media.Brush)this.FindResource("SC_DarkGray");
                    btnTopCategory.BorderThickness = new System.Windows.Thickness(1);
                    btnTopCategory.Click += new RoutedEventHandler(btnCategoryExcute);
                    btnTopCategory.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(BtnCategory_DoubleClick);
                    stkTopCategory.Children.Add(btnTopCategory);
                }
            }
            // Fills the sub panel for the selected category's top category, or for the
            // lowest-sorted top category when nothing is selected. The id is -1 when there are no
            // top categories.
            createSubCategoryButtons(getTopCategoryBySortId());
        }

        /// <summary>
        /// Scans the sorted pos.categoryList rather than subCategoryList, so the sub buttons also
        /// appear in Sort_order. The parameter hides the field of the same name, and that field is
        /// not changed here.
        /// </summary>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            foreach (SalonDB.Category category in pos.categoryList)
            {
                if (category.Parent_id == selectedTopCategoryId)
                {
                    Button btnSubCategory = new Button();
                    btnSubCategory.Name = "btnSubCategory" + category.Category_id.ToString();
                    btnSubCategory.Width = 160;
                    btnSubCategory.Height = 75;
                    btnSubCategory.Content = new TextBlock
                    {
                        Text = category.Category_name.ToString(),
                        TextWrapping = TextWrapping.Wrap
                    };
                    btnSubCategory.FontSize = 15;
                    btnSubCategory.FontWeight = FontWeights.Bold;
                    btnSubCategory.Margin = new System.Windows.Thickness(2);
                    btnSubCategory.Padding = new Thickness(2, 0, 2, 0);

                    BrushConverter bc = new BrushConverter();
                    SolidColorBrush scb;
                    if (!string.IsNullOrEmpty(category.Category_backgroundcolor))
                    {
                        scb = bc.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                        btnSubCategory.Background = scb;
                    }
                    if (!string.IsNullOrEmpty(category.Category_fontcolor))
                    {
                        scb = bc.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                        btnSubCategory.Foreground = scb;
                    }

                    btnSubCategory.Style = (Style)this.FindResource(Global.StyleCategory);
                    btnSubCategory.BorderBrush = (System.Windows.Media.Brush)this.FindResource("SC_DarkGray");
                    btnSubCategory.BorderThickness = new System.Windows.Thickness(1);
                    btnSubCategory.Click += new RoutedEventHandler(btnCategoryExcute);
                    btnSubCategory.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(BtnCategory_DoubleClick);
                    stkSubCategory.Children.Add(btnSubCategory);
                }
            }
        }

        /// <summary>
        /// Paints the grid a different way: every button is hidden first, then each button that
        /// checkInServiceList reports as holding a service in the given category receives that
        /// service's name, colours and visibility. Empty slots therefore stay hidden rather than
        /// blank. The method returns true in every case.
        /// </summary>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            foreach (Button button in this.btnServices.Children)
            {
                button.Visibility = System.Windows.Visibility.Hidden;
            }

            foreach (Button button in this.btnServices.Children)
            {
                // The returned button is a throwaway; only its Name, Content, colours and
                // Visibility are copied onto the real grid button.
                Button srcButton = checkInServiceList(button, selectedSubCategoryId);
                if (srcButton.Visibility == System.Windows.Visibility.Visible) 
                {
                    button.Name = srcButton.Name;
                    button.Content = new TextBlock
                    {
                        Text = srcButton.Content.ToString(), 
                        TextWrapping = TextWrapping.Wrap
                    };
                    button.Visibility = srcButton.Visibility;
                    if (srcButton.Background != null)
                    {
                        button.Background = srcButton.Background;
                    }
                    if (srcButton.Foreground != null)
                    {
                        button.Foreground = srcButton.Foreground;
                    }
                    button.Padding = new Thickness(2, 0, 2, 0);
                }
            }
            return true;
        }

        /// <summary>
        /// Looks for a service in the given category whose grid name "btnSvc" + X + Y equals the UI
        /// button's Name. On a match it returns a new visible button carrying the service's name
        /// and colours. Otherwise it returns a hidden button whose Name is whatever the last loop
        /// pass set, which createServiceButtons ignores because it checks Visibility first.
        /// </summary>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            Button newButton = new Button();
            newButton.Visibility = System.Windows.Visibility.Hidden;
            foreach (SalonDB.Service service in pos.serviceList)
            {
                // The coordinates are joined without a separator: X 3 and Y 5 give "btnSvc35". The
                // move and copy code reads them back one character each, so the layout relies on
                // single-digit positions.
                newButton.Name = "btnSvc" + service.Service_Pos_X.ToString() + service.Service_Pos_Y.ToString();
                if (ButtonOnUI.Name == newButton.Name && service.Service_Category_Id == selectedSubCategoryId)
                {
                    newButton.Visibility = System.Windows.Visibility.Visible;
                    newButton.Content = service.Service_Name;

                    BrushConverter bc = new BrushConverter();
                    SolidColorBrush scb;
                    // An empty colour string leaves the placeholder button's default brush.
                    if (service.Service_Btn_Color != string.Empty)
                    {
                        scb = bc.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                        newButton.Background = scb;
                    }
                    if (service.Service_Font_Color != string.Empty)
                    {
                        scb = bc.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                        newButton.Foreground = scb;
                    }

                    return newButton;
                }
            }
            return newButton;
        }

        /// <summary>
        /// When something is selected, a top category returns its own id and a sub category returns
        /// its Parent_id. Otherwise it returns the first Parent_id-0 entry in the sorted list, or
        /// -1 when there is none.
        /// </summary>
        private int getTopCategoryBySortId()
        {
            int id = -1;
            if (selectedCategory.Category_id != 0 && selectedCategory.Category_name != null && selectedCategory.Category_status != null)
            {
                if (selectedCategory.Parent_id == 0)
                {
                    id = selectedCategory.Category_id;
                }
                else
                {
                    id = selectedCategory.Parent_id;
                }
            }
            else
            {
                foreach (SalonDB.Category category in pos.categoryList)
                {
                    if (category.Parent_id == 0)
                    {
                        id = category.Category_id;
                        break;
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Returns the first (lowest Sort_order) child of selectedTopCategoryId, or -1 when it has
        /// none. The Parent_id != 0 test keeps top categories out even if selectedTopCategoryId
        /// were 0.
        /// </summary>
        private int getSubCategoryBySortId()
        {
            int id = -1;
            foreach (SalonDB.Category category in pos.categoryList)
            {
                if (category.Parent_id != 0)
                {
                    if (category.Parent_id == selectedTopCategoryId)
                    {
                        id = category.Category_id;
                        break;
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Every grid button is first reset to empty content and to the default colours from
        /// posSystemConfig. This blanks slots that held the previous category's services, or a
        /// service just moved away, before loadButtons paints only the slots the selected category
        /// uses.
        /// </summary>
        private void putServiceToButton()
        {
            foreach (Button button in btnServices.Children)
            {
                button.Content = string.Empty;
                
                BrushConverter bc = new BrushConverter();
                SolidColorBrush scb = bc.ConvertFromString(pos.posSystemConfig.BtnBgColor) as SolidColorBrush;
                button.Background = scb;


                BrushConverter bc1 = new BrushConverter();
                SolidColorBrush scb1 = bc1.ConvertFromString(pos.posSystemConfig.BtnFtColor) as SolidColorBrush;
                button.Foreground = scb1;
            }

            if (selectedCategory != null)
            {
                loadButtons(selectedCategory.Category_id);
            }

            // The grid is hidden while a top category (Parent_id 0) is selected and shown for a
            // sub category.
            if (selectedCategory.Parent_id == 0)
            {
                btnServices.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                btnServices.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// For each service in the category, scans all grid buttons for the one named "btnSvc"+X+Y
        /// and writes the service's name, in a wrapping TextBlock, and its colours. If two services
        /// share a position, the later one in serviceList wins. Any exception is shown in a message
        /// box and not rethrown, so buttons painted before the failure keep their new content.
        /// </summary>
        private void loadButtons(int selectedCategoryId)
        {
            try
            {
                foreach (SalonDB.Service service in pos.serviceList)
                {
                    if (service.Service_Category_Id == selectedCategoryId)
                    {
                        foreach (Button btn in this.btnServices.Children)
                        {
                            int PosX = service.Service_Pos_X;
                            int PosY = service.Service_Pos_Y;
                            string btnName = "btnSvc" + PosX.ToString() + PosY.ToString();
                            string btnText = service.Service_Name.ToString();

                            if (btn.Name == btnName)
                            {
                                btn.Content = new TextBlock { Text = btnText, TextWrapping = TextWrapping.Wrap };

                                BrushConverter bc = new BrushConverter();
                                if (service.Service_Btn_Color != string.Empty)
                                {
                                    SolidColorBrush scb = bc.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                                    btn.Background = scb;
                                }
                                if (service.Service_Font_Color != string.Empty)
                                {
                                    SolidColorBrush scb = bc.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                                    btn.Foreground = scb;
                                }
                                
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error : Loading Buttons\r\n\r\n" + ex.Message, "Alert: loadButton", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Buttons click event
        /// <summary>
        /// Pages up by one visible height. With ActualHeight 300 and an offset of 500, one press
        /// moves to 200 and the next press to 0 rather than -100.
        /// </summary>
        private void btnArrowUpTop_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = this.scViewerTopCategory.ActualHeight;
            currentTopVertical = currentTopVertical - ScrollVerticalOffset;
            if (currentTopVertical < 0)
            {
                currentTopVertical = 0;
            }
            this.scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);
            Console.WriteLine("TopUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentTopVertical, this.scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// Pages down with a clamp at the end: with ScrollableHeight 450, an offset of 300 plus 300
        /// gives 600, which is clamped to 450.
        /// </summary>
        private void btnArrowDownTop_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = this.scViewerTopCategory.ActualHeight;
            currentTopVertical += ScrollVerticalOffset;
            if (this.scViewerTopCategory.ScrollableHeight < currentTopVertical)
            {
                currentTopVertical = scViewerTopCategory.ScrollableHeight;
            }
            this.scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);
            Console.WriteLine("TopDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentTopVertical, this.scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// Same paging as the top panel, but with its own offset, so the two panels scroll
        /// independently.
        /// </summary>
        private void btnArrowUpSub_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = this.scViewerSubCategory.ActualHeight;
            currentSubVertical = currentSubVertical - ScrollVerticalOffset;
            if (currentSubVertical < 0)
            {
                currentSubVertical = 0;
            }
            this.scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);
            Console.WriteLine("SubUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentSubVertical, this.scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        private void btnArrowDownSub_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = this.scViewerSubCategory.ActualHeight;
            currentSubVertical += ScrollVerticalOffset;
            if (this.scViewerSubCategory.ScrollableHeight < currentSubVertical)
            {
                currentSubVertical = scViewerSubCategory.ScrollableHeight;
            }

            this.scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);
            Console.WriteLine("SubDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentSubVertical, this.scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// Maps the clicked grid button back to a service by rebuilding each service's "btnSvc"+X+Y
        /// name and checking the category. It returns the first match, or null for an empty slot;
        /// callers use that null to tell filled buttons from blank ones.
        /// </summary>
        private Service getSelectedService(RoutedEventArgs e, int selectedCategoryId)
        {
            Service retService = null;
            FrameworkElement fe = e.Source as FrameworkElement;
            foreach (SalonDB.Service service in pos.serviceList)
            {
                string buttonName = "btnSvc" + service.Service_Pos_X.ToString() + service.Service_Pos_Y.ToString();
                if (fe.Name.ToString() == buttonName && service.Service_Category_Id == selectedCategoryId)
                {
                    retService = service;
                    break;
                }
            }
            return retService;
        }

        /// <summary>
        /// The mode comes from the toggles: Move, Copy, or otherwise the edit dialog. Move and Copy
        /// each take two clicks: the first, on a filled button, stores sourceService and the
        /// second, on an empty button, finishes. selectedCategory is read on each click, so the
        /// target may be in a different sub category.
        /// </summary>
        private void btnServiceExcute_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SalonDB.Category category = selectedCategory;
                Service service = null;
                service = getSelectedService(e, category.Category_id);

                if (BtnMoveItem.IsChecked == true)
                {
                    if (sourceService == null)
                    {
                        sourceService = service;
                        if (sourceService == null)
                        {
                            MyMessageBox.Show("Please, select correct button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else
                    {
                        // A filled target is refused, but sourceService is kept so the user can
                        // pick another slot.
                        if (service != null)
                        {
                            MyMessageBox.Show("Select a blank/empty button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }

                        // After "btnSvc" is stripped, each digit character minus 48 (the character
                        // code of '0') gives a coordinate: for "btnSvc35", '3' (51) - 48 = 3 and
                        // '5' (53) - 48 = 5.
                        string strLocation = (e.Source as FrameworkElement).Name;
                        strLocation = strLocation.Replace("btnSvc", "");
                        sourceService.Service_Pos_X = (int)strLocation[0] - 48;
                        sourceService.Service_Pos_Y = (int)strLocation[1] - 48;
                        // sourceService is the same object held in pos.serviceList, since
                        // getSelectedService returns list entries. Changing it here therefore also
                        // moves it in the list that refreshServiceData repaints from.
                        sourceService.Service_Category_Id = category.Category_id;

                        sourceService.updateServiceToDB();
                        
                        refreshServiceData();

                        // Clearing the source and unchecking Move ends the operation; the next
                        // grid click starts in edit mode again.
                        sourceService = null;
                        BtnMoveItem.IsChecked = false;
                    }
                    
                }
                else if (BtnCopyItem.IsChecked == true)
                {
                    if (sourceService == null)
                    {
                        sourceService = service;
                        if (sourceService == null)
                        {
                            MyMessageBox.Show("Select the button you would like to \"copy\".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else
                    {
                        if (service != null)
                        {
                            MyMessageBox.Show("Select a blank/empty button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }

                        string strLocation = (e.Source as FrameworkElement).Name;
                        strLocation = strLocation.Replace("btnSvc", "");

                        // The clone gets the target position and category and a new added date. It
                        // is inserted into the database and appended to pos.serviceList so that
                        // the repaint shows it, while the source service stays where it was.
                        Service serviceSrc = new Service();
                        serviceSrc = (Service)sourceService.Clone();
                        serviceSrc.Service_Pos_X = (int)strLocation[0] - 48;
                        serviceSrc.Service_Pos_Y = (int)strLocation[1] - 48;
                        serviceSrc.Service_Category_Id = category.Category_id;
                        serviceSrc.Service_added_date = DateTime.Now;
                        
                        serviceSrc.addServiceToDB();

                        pos.serviceList.Add(serviceSrc);

                        refreshServiceData();

                        sourceService = null;
                        BtnCopyItem.IsChecked = false;
                    }
                }
                else
                {
                    // Edit mode opens ManagementServiceEditWindow modally for the clicked slot,
                    // passing either the existing service or, for an empty slot, only its
                    // coordinates.
                    if (category != null)
                    {
                        ManagementServiceEditWindow serviceModifyWindow = new ManagementServiceEditWindow();
                        serviceModifyWindow.pos = pos;
                        if (service != null)
                        {
                            serviceModifyWindow.selectedService = service;
                            serviceModifyWindow.servicePositionX = service.Service_Pos_X;
                            serviceModifyWindow.servicePositionY = service.Service_Pos_Y;
                        }
                        else
                        {
                            string str = (e.Source as FrameworkElement).Name;
                            int posX = -1;
                            int posY = -1;

                            // The loop leaves the last two characters of the name in posX and posY
                            // as character codes. For "btnSvc35", posX ends at 51 and posY at 53,
                            // and subtracting 48 gives 3 and 5.
                            foreach (char c in str)
                            {
                                posX = posY;
                                posY = char.Parse(c.ToString());
                            }
                            posY = posY - 48;
                            posX = posX - 48;

                            serviceModifyWindow.servicePositionX = posX;
                            serviceModifyWindow.servicePositionY = posY;
                        }
                        serviceModifyWindow.category_id = category.Category_id;
                        // Looks up the parent category's name. The grid is visible only for a sub
                        // category, whose Parent_id is expected to be in categoryList; any
                        // exception here lands in the catch below.
                        serviceModifyWindow.topCategoryName = pos.categoryList.Find(x => x.Category_id == category.Parent_id).Category_name;
                        serviceModifyWindow.subCategoryName = category.Category_name;
                        serviceModifyWindow.ShowDialog();
                        // The grid is repainted only when the dialog returns true; a cancel leaves
                        // it as it was.
                        if (serviceModifyWindow.DialogResult == true)
                        {
                            refreshServiceData();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnServiceExcute_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Repaints the grid for selectedCategory from pos.serviceList, then clears the category
        /// edit flags and pushedBtnName.
        /// </summary>
        private void refreshServiceData()
        {
            putServiceToButton();

            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
            pushedBtnName = string.Empty;
        }

        /// <summary>
        /// Both Add handlers do the same thing: they mark Add mode and open the category edit
        /// window with no category. pushedBtnAdd stays true until that window closes, which changes
        /// what btnCategoryExcute does in the meantime.
        /// </summary>
        private void BtnAddTopCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pushedBtnName = "btnAdd";
                pushedBtnAdd = true;

                ProcessCategoryModify();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnAddTopCategory_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnAddSubCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pushedBtnName = "btnAdd";
                pushedBtnAdd = true;

                ProcessCategoryModify();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnAddSubCategory_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The edit window is opened non-modally with Show, so this method returns at once; the
        /// rebuild happens in refreshCategoryData when the window's Closed event fires. When no
        /// category is passed, category_id and selectedCategory are left unset on the window.
        /// </summary>
        private void ProcessCategoryModify(SalonDB.Category category = null)
        {
            try
            {
                ManagementCategoryEditWindow categoryModifyWindow = new ManagementCategoryEditWindow();
                categoryModifyWindow.pos = pos;

                categoryModifyWindow.pushedButtonName = pushedBtnName;
                categoryModifyWindow.subCategoryList = subCategoryList;
                categoryModifyWindow.topCategoryList = topCategoryList;
                categoryModifyWindow.Closed += new EventHandler(refreshCategoryData);

                if (category != null)
                {
                    categoryModifyWindow.category_id = category.Category_id;
                    categoryModifyWindow.selectedCategory = category;
                }
                categoryModifyWindow.Show();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ProcessCategoryModify", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reclassifies and rebuilds all category buttons and the grid from pos.categoryList,
        /// keeping the current selectedCategory so the sub panel is rebuilt for its top category.
        /// The flags are then cleared so that later clicks navigate again.
        /// </summary>
        private void refreshCategoryData(object sender, EventArgs e)
        {
            classifyCategory();
            putButtons();

            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
        }

        /// <summary>
        /// Move and Copy are mutually exclusive: clicking one unchecks the other and drops any
        /// picked sourceService, so a pick made in one mode is never finished in the other.
        /// </summary>
        private void BtnMoveItem_Click(object sender, RoutedEventArgs e)
        {
            if (BtnMoveItem.IsPressed) pushedMoveButton = true;
            else pushedMoveButton = false;
            
            BtnCopyItem.IsChecked = false;
            pushedCopyButton = false;
            sourceService = null;
        }

        /// <summary>
        /// Mirror of BtnMoveItem_Click with the roles of Move and Copy swapped.
        /// </summary>
        private void BtnCopyItem_Click(object sender, RoutedEventArgs e)
        {
            if (BtnCopyItem.IsPressed) pushedCopyButton = true;
            else pushedCopyButton = false;

            BtnMoveItem.IsChecked = false;
            pushedMoveButton = false;
            sourceService = null;
        }
        #endregion
    }
}
