/*
 * Builds a touch-driven editor for the service grid. When the window loads, it splits the shared
 * category list into top and sub categories. It then fills the two side columns with generated
 * category buttons and paints the 5 by 8 grid with the services of the selected sub category. The
 * grid buttons are named btnSvc plus a one-digit column and a one-digit row, and that name is the
 * only link between a button and a Service's Pos_X/Pos_Y. Clicks either open the category or
 * service editors, or, when the Move or Copy toggle is on, take two clicks (source, then an empty
 * target) that write the new position to the database. Every change ends in a redraw from pos, so
 * pos must be assigned before the window is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using SalonDB;

namespace Salon
{
    public partial class ManagementServiceWindowFHD : Window
    {
        /// <summary>
        /// Shared data set supplied by the caller; its categoryList, serviceList and
        /// posSystemConfig are read on load and edited in place by move and copy.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Rebuilt by classifyCategory from pos.categoryList. Handed by reference to the category
        /// editor, so the editor sees the same list instances.
        /// </summary>
        public List<Category> subCategoryList = new List<Category>();
        public List<Category> topCategoryList = new List<Category>();

        /// <summary>
        /// Last page size used by the arrow buttons; it is recalculated from the viewer's
        /// ActualHeight on every arrow click.
        /// </summary>
        private double ScrollVerticalOffset;
        /// <summary>
        /// Scroll position of the sub category column, tracked here instead of read back from the
        /// ScrollViewer and kept within 0..ScrollableHeight.
        /// </summary>
        private double currentSubVertical;
        private double currentTopVertical;

        /// <summary>
        /// Service picked by the first click of a move or copy. It stays set across category
        /// changes, so a service can be moved or copied into another sub category.
        /// </summary>
        private Service sourceService;
        private Service destService;

        /// <summary>
        /// Starts as an empty Category so member access works before any category is clicked. After
        /// that it holds the last clicked top or sub category, and the service grid shows its
        /// services.
        /// </summary>
        private Category selectedCategory = new Category();
        private int defaultTopCategoryId  = -1;
        private int defaultSubCategoryId  = -1;
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;
        /// <summary>
        /// Mode flags: while any is true, clicking a category button opens the category editor for
        /// it instead of navigating. They are cleared after each editor launch and refresh.
        /// </summary>
        private bool pushedBtnAdd = false;
        private bool pushedBtnEdit = false;
        private bool pushedBtnDelete = false;
        /// <summary>
        /// Tells the category editor whether it was opened to add ("btnAdd") or edit ("btnEdit").
        /// </summary>
        private string pushedBtnName;

        private bool pushedMoveButton = false;
        private bool pushedCopyButton = false;

        /// <summary>
        /// Sizes the window to the whole screen after the XAML tree is built.
        /// </summary>
        public ManagementServiceWindowFHD()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs once on load: categories are split first because putButtons reads the split lists.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            classifyCategory();
            putButtons();
        }

        /// <summary>
        /// Rebuilds both category lists from pos.categoryList, reordered by Sort_order, so buttons
        /// and first-item defaults follow that order. OrderBy is stable, so equal Sort_order values
        /// keep their previous relative order. A Parent_id of 0 marks a top category.
        /// </summary>
        private void classifyCategory()
        {
            topCategoryList.Clear();
            subCategoryList.Clear();

            // sort id asc.
            pos.categoryList = pos.categoryList.OrderBy(x => x.Sort_order).ToList();

            // Each category goes into exactly one list, so the two lists together always hold
            // every category.
            foreach (Category category in pos.categoryList)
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
        /// Redraws both category columns, recomputes the selected top and sub ids, and repaints the
        /// grid.
        /// </summary>
        private void putButtons()
        {
            stkTopCategory.Children.Clear();
            stkSubCategory.Children.Clear();
            createTopCategoryButtons();

            // Order matters: getSubCategoryBySortId reads the selectedTopCategoryId field, so the
            // top id must be stored first. Example: if the first top category by Sort_order has id
            // 3 and its first child has id 7, both fields become 3 and 7.
            defaultTopCategoryId = selectedTopCategoryId = getTopCategoryBySortId();
            defaultSubCategoryId = selectedSubCategoryId = getSubCategoryBySortId();

            putServiceToButton();
        }

        /// <summary>
        /// A double click edits the category under the pointer. The Click handler also fires for
        /// the clicks that make up the double click, so the category is selected as well.
        /// </summary>
        private void BtnCategory_DoubleClick(object sender, RoutedEventArgs e)
        {
            // Matches the clicked element by its generated name, "btnTopCategory" or
            // "btnSubCategory" followed by the id.
            FrameworkElement element = e.Source as FrameworkElement;

            foreach (Category category in pos.categoryList)
            {
                if (category.Parent_id == 0)
                {
                    if (element.Name.ToString() == "btnTopCategory" + category.Category_id)
                    {
                        pushedBtnName = "btnEdit";
                        // The editor is opened modelessly, so the flags are reset right away; the
                        // refresh happens later, when the editor closes.
                        ProcessCategoryModify(category);
                        pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                    }
                }
                else if (category.Parent_id != 0)
                {
                    if (element.Name.ToString() == "btnSubCategory" + category.Category_id)
                    {
                        selectedSubCategoryId = category.Category_id;
                        pushedBtnName = "btnEdit";
                        ProcessCategoryModify(category);
                        pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                    }
                }
                // Marks the routed event handled so it does not bubble on to the containing
                // panels.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Button Click event Excute.
        /// </summary>
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            // Finds the category whose generated button name matches the clicked element; names
            // are unique per id, so at most one category matches.
            FrameworkElement element = e.Source as FrameworkElement;

            foreach (Category category in pos.categoryList)
            {
                if (category.Parent_id == 0)
                {
                    if (element.Name.ToString() == "btnTopCategory" + category.Category_id)
                    {
                        // Default case
                        if (!pushedBtnAdd && !pushedBtnEdit && !pushedBtnDelete)
                        {
                            // A top category click rebuilds the sub category column for that
                            // parent. It also selects the top category itself, which makes
                            // putServiceToButton hide the service grid until a sub category is
                            // chosen.
                            stkSubCategory.Children.Clear();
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
                    if (element.Name.ToString() == "btnSubCategory" + category.Category_id)
                    {
                        // The sub id is recorded even in edit mode, so the edited sub category
                        // stays the current one.
                        selectedSubCategoryId = category.Category_id;

                        // Default case
                        if (!pushedBtnAdd && !pushedBtnEdit && !pushedBtnDelete)
                        {
                            // Selecting a sub category shows the grid and paints that category's
                            // services.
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
        /// Creates one button per top category with the category's colours when they are given. It
        /// then builds the sub column for the current top category, or for the first one when
        /// nothing is selected yet.
        /// </summary>
        private void createTopCategoryButtons()
        {
            foreach (Category category in topCategoryList)
            {
                if (category.Parent_id == 0)
                {
                    Button categoryBtn = new Button();
                    categoryBtn.Name = "btnTopCategory" + category.Category_id;
                    categoryBtn.Width = 160;
                    categoryBtn.Height = 75;
                    // A wrapping TextBlock lets long names break across lines inside the fixed
                    // 160-wide button.
                    categoryBtn.Content = new TextBlock() { Text = category.Category_name.ToString(), TextWrapping = System.Windows.TextWrapping.Wrap };
                    categoryBtn.FontSize = 15;
                    categoryBtn.FontWeight = FontWeights.Bold;
                    categoryBtn.Margin = new Thickness(2);
                    categoryBtn.Padding = new Thickness(2, 0, 2, 0);

                    // BrushConverter accepts colour names or hex strings and throws on text it
                    // cannot parse; empty or null colours keep the style's default.
                    if (!string.IsNullOrEmpty(category.Category_backgroundcolor))
                    {
                        var bc1 = new BrushConverter();
                        categoryBtn.Background = bc1.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                    }
                    if (!string.IsNullOrEmpty(category.Category_fontcolor))
                    {
                        var bc2 = new BrushConverter();
                        categoryBtn.Foreground = bc2.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                    }
                    // FindResource throws if the style or brush key is not in the resource tree.
                    categoryBtn.Style = (Style)FindResource(Global.StyleCategory);
                    categoryBtn.BorderBrush = (Brush)FindResource("SC_DarkGray");
                    categoryBtn.BorderThickness = new Thickness(1.0);

                    // Every generated button shares the two handlers below, which tell buttons
                    // apart only by Name.
                    categoryBtn.Click += btnCategoryExcute;
                    categoryBtn.MouseDoubleClick += BtnCategory_DoubleClick;
                    stkTopCategory.Children.Add(categoryBtn);
                }
            }

            createSubCategoryButtons(getTopCategoryBySortId());
        }

        /// <summary>
        /// Adds a button for each category whose Parent_id equals the given id. Passing -1, when
        /// there are no top categories, adds nothing. The caller must clear stkSubCategory first,
        /// or buttons pile up.
        /// </summary>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            foreach (Category category in pos.categoryList)
            {
                if (category.Parent_id == selectedTopCategoryId)
                {
                    Button categoryBtn = new Button();
                    categoryBtn.Name = "btnSubCategory" + category.Category_id;
                    categoryBtn.Width = 160;
                    categoryBtn.Height = 75;
                    categoryBtn.Content = new TextBlock() { Text = category.Category_name.ToString(), TextWrapping = System.Windows.TextWrapping.Wrap };
                    categoryBtn.FontSize = 15;
                    categoryBtn.FontWeight = FontWeights.Bold;
                    categoryBtn.Margin = new Thickness(2);
                    categoryBtn.Padding = new Thickness(2, 0, 2, 0);

                    if (!string.IsNullOrEmpty(category.Category_backgroundcolor))
                    {
                        var bc1 = new BrushConverter();
                        categoryBtn.Background = bc1.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                    }
                    if (!string.IsNullOrEmpty(category.Category_fontcolor))
                    {
                        var bc2 = new BrushConverter();
                        categoryBtn.Foreground = bc2.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                    }
                    categoryBtn.Style = (Style)FindResource(Global.StyleCategory);
                    categoryBtn.BorderBrush = (Brush)FindResource("SC_DarkGray");
                    categoryBtn.BorderThickness = new Thickness(1.0);

                    categoryBtn.Click += btnCategoryExcute;
                    categoryBtn.MouseDoubleClick += BtnCategory_DoubleClick;
                    stkSubCategory.Children.Add(categoryBtn);
                }
            }
        }

        /// <summary>
        /// Hides every grid button, then shows only the slots that hold a service of the given
        /// category. It copies text and colours from the detached button that checkInServiceList
        /// builds. Always returns true.
        /// </summary>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            // Initial All buttons to Hidden.
            foreach (var child in grdServices.Children)
            {
                // The cast assumes every child of grdServices is a Button, as the XAML declares.
                var btn = child as System.Windows.Controls.Button;
                btn.Visibility = Visibility.Hidden;
            }

            // Put assigned Service to Buttons if Service does not exist, return hidden ButtonObject.
            foreach (Button btnOnUI in grdServices.Children)
            {
                Button btnInServiceList = checkInServiceList(btnOnUI, selectedSubCategoryId);

                // Slots with no service stay hidden, so only occupied positions are visible.
                if (btnInServiceList.Visibility == Visibility.Visible)
                {
                    btnOnUI.Name = btnInServiceList.Name;
                    btnOnUI.Content = new TextBlock() { Text = btnInServiceList.Content.ToString(), TextWrapping = System.Windows.TextWrapping.Wrap };
                    btnOnUI.Visibility = btnInServiceList.Visibility;
                    if (btnInServiceList.Background != null)
                    {
                        btnOnUI.Background = btnInServiceList.Background;
                    }
                    if (btnInServiceList.Foreground != null)
                    {
                        btnOnUI.Foreground = btnInServiceList.Foreground;
                    }
                    btnOnUI.Padding = new Thickness(2, 0, 2, 0);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a new, detached Button rather than changing the grid. It is made Visible with
        /// the service's name and colours when a service of that category sits at the slot named by
        /// ButtonOnUI; otherwise it stays Hidden.
        /// </summary>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            Button btnService = new Button();
            btnService.Visibility = Visibility.Hidden;

            foreach (Service service in pos.serviceList)
            {
                // Rebuilds the slot name from each service's position, for example X 2 and Y 6
                // give "btnSvc26".
                btnService.Name = "btnSvc" + service.Service_Pos_X + service.Service_Pos_Y;

                if (ButtonOnUI.Name == btnService.Name && service.Service_Category_Id == selectedSubCategoryId)
                {
                    btnService.Visibility = Visibility.Visible;
                    btnService.Content = service.Service_Name;

                    var bc1 = new BrushConverter();
                    if (service.Service_Btn_Color != string.Empty)
                    {
                        btnService.Background = bc1.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                    }

                    var bc2 = new BrushConverter();
                    if (service.Service_Font_Color != string.Empty)
                    {
                        btnService.Foreground = bc2.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                    }
                    return btnService;
                }
            }
            return btnService;
        }

        /// <summary>
        /// Picks the top category to show. When selectedCategory is filled in, the result is its
        /// own id if it is a top category, or its parent's id if it is a sub category. Otherwise it
        /// is the first top category in Sort_order, or -1 when there are none. The local variable
        /// hides the field of the same name, which this method does not change.
        /// </summary>
        private int getTopCategoryBySortId()
        {
            int selectedTopCategoryId = -1;

            if (selectedCategory.Category_id != 0 &&
                selectedCategory.Category_name != null &&
                selectedCategory.Category_status != null)
            {
                if (selectedCategory.Parent_id == 0)
                {
                    selectedTopCategoryId = selectedCategory.Category_id;
                }
                else
                {
                    selectedTopCategoryId = selectedCategory.Parent_id;
                }
            }
            else // when selectedCategory was empty, assign the first topCategory Id.
            {
                foreach (Category category in pos.categoryList)
                {
                    if (category.Parent_id == 0)
                    {
                        selectedTopCategoryId = category.Category_id;
                        break;
                    }
                }
            }

            return selectedTopCategoryId;
        }

        /// <summary>
        /// Returns the first child, in Sort_order, of the top category stored in the field, or -1
        /// when that top category has no children.
        /// </summary>
        private int getSubCategoryBySortId()
        {
            int selectedSubCategoryId = -1;

            foreach (Category category in pos.categoryList)
            {
                if (category.Parent_id != 0 && category.Parent_id == selectedTopCategoryId)
                {
                    selectedSubCategoryId = category.Category_id;
                    break;
                }
            }
            return selectedSubCategoryId;
        }

        /// <summary>
        /// Repaints the grid for selectedCategory. Every button is first reset to the configured
        /// default colours and blank text, so nothing from the previous category remains. Occupied
        /// slots are then painted.
        /// </summary>
        private void putServiceToButton()
        {
            // Clear All of Buttons
            foreach (Button btnOnUI in grdServices.Children)
            {
                btnOnUI.Content = string.Empty;
                var bc1 = new BrushConverter();
                // BtnBgColor and BtnFtColor from posSystemConfig must be valid colour strings, or
                // the conversion throws before any service is drawn.
                btnOnUI.Background = bc1.ConvertFromString(pos.posSystemConfig.BtnBgColor) as SolidColorBrush;
                var bc2 = new BrushConverter();
                btnOnUI.Foreground = bc2.ConvertFromString(pos.posSystemConfig.BtnFtColor) as SolidColorBrush;
            }

            if (selectedCategory != null)
            {
                loadButtons(selectedCategory.Category_id);
            }

            // The grid is shown only when a sub category is selected; top categories hold no
            // service slots here.
            if (selectedCategory.Parent_id == 0)
            {
                grdServices.Visibility = Visibility.Hidden;
            }
            else
            {
                grdServices.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Paints each service of the given category onto the button whose name matches its
        /// position; services in other categories are skipped.
        /// </summary>
        private void loadButtons(int selectedCategoryId)
        {
            try
            {
                foreach (Service service in pos.serviceList)
                {
                    if (service.Service_Category_Id == selectedCategoryId)
                    {
                        foreach (Button btnOnUI in grdServices.Children)
                        {
                            int col = service.Service_Pos_X;
                            int row = service.Service_Pos_Y;
                            // Example: Service_Pos_X 3 and Service_Pos_Y 1 name the slot
                            // "btnSvc31", which the XAML places in grid column 2, row 0 (both
                            // zero-based).
                            string menuBtnName = "btnSvc" + col + row;

                            string txt = service.Service_Name.ToString();

                            if (btnOnUI.Name == menuBtnName)
                            {
                                btnOnUI.Content = new TextBlock() { Text = txt, TextWrapping = System.Windows.TextWrapping.Wrap };

                                var bc1 = new BrushConverter();
                                // An empty colour string keeps the default colour set in
                                // putServiceToButton.
                                if (service.Service_Btn_Color != string.Empty)
                                {
                                    btnOnUI.Background = bc1.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                                }

                                var bc2 = new BrushConverter();
                                if (service.Service_Font_Color != string.Empty)
                                {
                                    btnOnUI.Foreground = bc2.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad colour string, stops painting at that service.
                // Buttons painted so far keep their content, and the rest stay blank.
                MyMessageBox.Show("Error : Loading Buttons" + "\r\n\r\n" + ex.Message, "Alert: loadButton", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scrolls one visible page up. Example: with ActualHeight 400 and an offset of 300, the
        /// offset becomes -100, which is clamped to 0.
        /// </summary>
        private void btnArrowUpTop_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = scViewerTopCategory.ActualHeight;
            currentTopVertical = currentTopVertical - ScrollVerticalOffset;
            if (currentTopVertical < 0) { currentTopVertical = 0; }
            scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);
            Console.WriteLine("TopUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentTopVertical, scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// Scrolls one visible page down, clamped to ScrollableHeight. Example: with a 400 page and
        /// ScrollableHeight 700, the offset goes 0, 400, then 700 instead of 800.
        /// </summary>
        private void btnArrowDownTop_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = scViewerTopCategory.ActualHeight;
            currentTopVertical = currentTopVertical + ScrollVerticalOffset;
            if (currentTopVertical > scViewerTopCategory.ScrollableHeight) { currentTopVertical = scViewerTopCategory.ScrollableHeight; }
            scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);
            Console.WriteLine("TopDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentTopVertical, scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// Same paging as the top column, but on the sub category viewer and its own offset field.
        /// </summary>
        private void btnArrowUpSub_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = scViewerSubCategory.ActualHeight;
            currentSubVertical = currentSubVertical - ScrollVerticalOffset;
            if (currentSubVertical < 0) { currentSubVertical = 0; }
            scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);
            Console.WriteLine("SubUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentSubVertical, scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        private void btnArrowDownSub_Click(object sender, RoutedEventArgs e)
        {
            ScrollVerticalOffset = scViewerSubCategory.ActualHeight;
            currentSubVertical = currentSubVertical + ScrollVerticalOffset;
            if (currentSubVertical > scViewerSubCategory.ScrollableHeight) { currentSubVertical = scViewerSubCategory.ScrollableHeight; }
            scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);
            Console.WriteLine("SubDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentSubVertical, scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// Returns the service of the given category whose position name matches the clicked
        /// button, or null for an empty slot; the first match wins.
        /// </summary>
        private Service getSelectedService(RoutedEventArgs e, int selectedCategoryId)
        {
            Service selectedService = null;
            FrameworkElement element = e.Source as FrameworkElement;
            foreach (Service service in pos.serviceList)
            {
                string menuBtnName = "btnSvc" + service.Service_Pos_X + service.Service_Pos_Y;
                if (element.Name.ToString() == menuBtnName && service.Service_Category_Id == selectedCategoryId)
                {
                    selectedService = service;
                    break;
                }
            }
            return selectedService;
        }

        /// <summary>
        /// Handles a grid click in one of three modes, chosen by the toggle states. In Move and
        /// Copy, a first click on an occupied slot picks the source, and a second click on an empty
        /// slot completes the action. Otherwise the click opens the service editor for that slot.
        /// </summary>
        private void btnServiceExcute_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Category currentCategory = selectedCategory;
                Service selectedService = getSelectedService(e, currentCategory.Category_id);

                if (BtnMoveItem.IsChecked == true)
                {
                    // The first click must land on an occupied slot; an empty one leaves the move
                    // waiting for a valid source.
                    if (sourceService == null)
                    {
                        sourceService = selectedService;
                        if (sourceService == null)
                        {
                            MyMessageBox.Show("Please, select correct button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else
                    {
                        // The target must be empty, so a move never overwrites another service.
                        if (selectedService != null)
                        {
                            MyMessageBox.Show("Select a blank/empty button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        else
                        {
                            // Strips the prefix to leave the two position digits. Subtracting 48,
                            // the ASCII code of '0', turns each digit into its number: "btnSvc42"
                            // gives "42", so X = 52 - 48 = 4 and Y = 50 - 48 = 2.
                            string moveToBtn_ = (e.Source as FrameworkElement).Name.Replace("btnSvc", "");
                            sourceService.Service_Pos_X = (int)moveToBtn_[0] - 48;
                            sourceService.Service_Pos_Y = (int)moveToBtn_[1] - 48;
                            // The service is edited in place. Because it is the same object held
                            // in pos.serviceList, the redraw shows the new slot without re-adding
                            // it.
                            sourceService.Service_Category_Id = currentCategory.Category_id;
                            sourceService.updateServiceToDB();  // Update DB

                            refreshServiceData();
                            // Clearing the source and unchecking the toggle ends the two-click
                            // sequence, so the next click starts fresh.
                            sourceService = null;
                            BtnMoveItem.IsChecked = false;
                        }
                    }
                }
                else if (BtnCopyItem.IsChecked == true)
                {
                    if (sourceService == null)
                    {
                        sourceService = selectedService;
                        if (sourceService == null)
                        {
                            MyMessageBox.Show("Select the button you would like to \"copy\".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else
                    {
                        if (selectedService != null)
                        {
                            MyMessageBox.Show("Select a blank/empty button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        else
                        {
                            // Same digit parsing as a move: each of the two remaining characters
                            // minus 48 gives the target column and row.
                            string copyToBtn_ = (e.Source as FrameworkElement).Name.Replace("btnSvc", "");

                            Service copy_sourceService = new Service();
                            copy_sourceService = (Service)sourceService.Clone();    // Clone object.
                            copy_sourceService.Service_Pos_X = (int)copyToBtn_[0] - 48;
                            copy_sourceService.Service_Pos_Y = (int)copyToBtn_[1] - 48;
                            copy_sourceService.Service_Category_Id = currentCategory.Category_id;
                            // The copy gets its own slot, category and added date; every other
                            // field comes from the cloned source.
                            copy_sourceService.Service_added_date = DateTime.Now;

                            copy_sourceService.addServiceToDB();    // Add DB

                            // add list.
                            pos.serviceList.Add(copy_sourceService);

                            refreshServiceData();
                            sourceService = null;
                            BtnCopyItem.IsChecked = false;
                        }
                    }
                }
                else
                {
                    if (currentCategory != null)
                    {
                        ManagementServiceEditWindow serviceEditWindow = new ManagementServiceEditWindow();
                        serviceEditWindow.pos = this.pos;

                        if (selectedService != null)
                        {
                            serviceEditWindow.selectedService = selectedService;
                            serviceEditWindow.servicePositionX = selectedService.Service_Pos_X;
                            serviceEditWindow.servicePositionY = selectedService.Service_Pos_Y;
                        }
                        else
                        {
                            // For an empty slot, the loop keeps the last two characters of the
                            // button name as character codes. For "btnSvc25" the loop ends with
                            // n_x = 50 and n_y = 53; subtracting 48 gives column 2 and row 5.
                            string newServiceName = (e.Source as FrameworkElement).Name;
                            int n_x = -1;
                            int n_y = -1;
                            foreach (char c in newServiceName)
                            {
                                n_x = n_y;
                                n_y = char.Parse(c.ToString());
                            }
                            n_y = n_y - 48;
                            n_x = n_x - 48;

                            serviceEditWindow.servicePositionX = n_x;
                            serviceEditWindow.servicePositionY = n_y;
                        }

                        serviceEditWindow.category_id = currentCategory.Category_id;
                        // Looks up the parent's name. If no category has
                        // currentCategory.Parent_id, Find returns null, the access throws, and the
                        // catch below reports it.
                        serviceEditWindow.topCategoryName = pos.categoryList.Find(x => x.Category_id == currentCategory.Parent_id).Category_name;
                        serviceEditWindow.subCategoryName = currentCategory.Category_name;

                        // The editor is modal, so the grid is redrawn only after it closes, and
                        // only when it reports success.
                        serviceEditWindow.ShowDialog();

                        if (serviceEditWindow.DialogResult == true)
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
        /// Repaints the grid from pos.serviceList and clears the category-editor mode flags and
        /// button name.
        /// </summary>
        private void refreshServiceData()
        {
            putServiceToButton();
            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
            pushedBtnName = string.Empty;
        }

        /// <summary>
        /// Opens the category editor in add mode with no category attached; the sub category button
        /// below takes the same path.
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
        /// Opens the category editor modelessly and passes it the shared lists, the current mode
        /// and, when editing, the category. When the editor window closes, refreshCategoryData
        /// rebuilds the whole screen.
        /// </summary>
        private void ProcessCategoryModify(Category category = null)
        {
            try
            {
                ManagementCategoryEditWindow serviceCategoryWindow = new ManagementCategoryEditWindow();
                serviceCategoryWindow.pos = this.pos;
                serviceCategoryWindow.pushedButtonName = this.pushedBtnName;
                serviceCategoryWindow.subCategoryList = this.subCategoryList;
                serviceCategoryWindow.topCategoryList = this.topCategoryList;
                serviceCategoryWindow.Closed += refreshCategoryData;

                if (category != null)
                {
                    serviceCategoryWindow.category_id = category.Category_id;
                    serviceCategoryWindow.selectedCategory = category;
                }
                serviceCategoryWindow.Show();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ProcessCategoryModify", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs when the category editor closes, so it picks up any changes the editor made to
        /// pos.categoryList. It re-splits the list and redraws both columns and the grid.
        /// </summary>
        private void refreshCategoryData(object sender, EventArgs e)
        {
            classifyCategory();
            putButtons();
            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
        }

        /// <summary>
        /// Keeps Move and Copy exclusive: switching Move on or off always unchecks Copy.
        /// </summary>
        private void BtnMoveItem_Click(object sender, RoutedEventArgs e)
        {
            if (BtnMoveItem.IsPressed)
            {
                pushedMoveButton = true;
            }
            else
            {
                pushedMoveButton = false;
            }
            BtnCopyItem.IsChecked = false;
            pushedCopyButton = false;
            sourceService = null;
        }

        /// <summary>
        /// The mirror of the Move handler: any Copy click unchecks Move.
        /// </summary>
        private void BtnCopyItem_Click(object sender, RoutedEventArgs e)
        {
            if (BtnCopyItem.IsPressed)
            {
                pushedCopyButton = true;
            }
            else
            {
                pushedCopyButton = false;
            }
            BtnMoveItem.IsChecked = false;
            pushedMoveButton = false;
            sourceService = null;
        }
    }
}
