/*
 * Drives a full-screen editor for the POS service-button grid. It splits pos.categoryList into
 * top-level categories (Parent_id 0) and child categories, builds a button for each in two
 * scrollable panels, and fills the fixed grid of service slots from pos.serviceList for the chosen
 * child category. Buttons are matched to data purely by generated names: "btnTopCategory" or
 * "btnSubCategory" plus Category_id, and "btnSvc" plus the X and Y position digits. A slot click
 * either opens the service edit dialog or, with the Move or Copy toggle checked, runs a two-click
 * sequence (pick a source, then pick an empty slot) held in sourceService. Category add and edit
 * open a non-modal editor whose Closed event reclassifies the categories and rebuilds every panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// ManagementServiceWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ManagementServiceWindow : Window
    {
        /// <summary>
        /// Public, so the category editor receives these same list instances; classifyCategory
        /// clears and refills them in place, so references held elsewhere see each refresh.
        /// </summary>
        public List<Category> subCategoryList = new List<Category>();
        public List<Category> topCategoryList = new List<Category>();
        /// <summary>
        /// Shared POS data: categories, services and system colors. It must be assigned before
        /// Loaded fires, because Window_Loaded reads pos.categoryList at once.
        /// </summary>
        public Pos pos;

        /**
         * ScrollVerticalOffset 為移動距離, currentVertical 覆蓋前手法,覆蓋於 currentVertical 讓指位於 top/bottom 端
         */
        double ScrollVerticalOffset;
        /// <summary>
        /// Offsets tracked by this window for the two category viewers. The arrow handlers move
        /// them by a page and clamp them, rather than reading the viewer's current offset back.
        /// </summary>
        double currentSubVertical = 0;
        double currentTopVertical = 0;

        /// <summary>
        /// Category whose services are shown. It starts as an empty Category, which
        /// getTopCategoryBySortId treats as no selection, so it falls back to the first top
        /// category.
        /// </summary>
        private Category selectedCategory = new Category();
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;
        /// <summary>
        /// Service picked by the first click in Move or Copy mode. Null means the next slot click
        /// picks the source; non-null means the next click must hit an empty slot.
        /// </summary>
        private SalonDB.Service sourceService;
        private SalonDB.Service destService;

        /// <summary>
        /// While any of these is true, a category button click opens the category editor instead of
        /// selecting the category; every path that opens the editor resets all three.
        /// </summary>
        private bool pushedBtnAdd = false, pushedBtnEdit = false, pushedBtnDelete = false;
        /// <summary>
        /// Mode string handed to the category editor as pushedButtonName: "btnAdd" from the add
        /// buttons, "btnEdit" from a double-click.
        /// </summary>
        private string pushedBtnName;
        private bool pushedMoveButton = false;
        private bool pushedCopyButton = false;
        
        #region Close/Initialize

        public ManagementServiceWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// close MainWindow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 함수- 로드액션
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: the lists must be classified before putButtons builds buttons from
            // them.
            classifyCategory();
            putButtons();
        }

        /// <summary>
        /// category 리스트를 분류
        /// </summary>
        private void classifyCategory()
        {
            // Cleared first because this also runs after every editor close; otherwise each
            // refresh would append duplicates.
            topCategoryList.Clear();
            subCategoryList.Clear();

            // The sorted list is written back to pos, so every later walk of pos.categoryList
            // follows Sort_order. That covers the first top category, the first child, and the
            // order of buttons in the sub panel.
            pos.categoryList = pos.categoryList.OrderBy(x => x.Sort_order).ToList();

            foreach (Category item in pos.categoryList) 
            {
                // Parent_id 0 marks a top-level category; any other value is the Category_id of
                // its parent.
                if (item.Parent_id == 0)
                {
                    topCategoryList.Add(item);
                }
                else 
                {
                    subCategoryList.Add(item);
                }
            }
        }

        /// <summary>
        /// 버튼분류
        /// </summary>
        private void putButtons()
        {
            // Both panels are emptied because createTopCategoryButtons only appends, and it also
            // adds the child buttons of the chosen top category.
            stkTopCategory.Children.Clear();
            stkSubCategory.Children.Clear();

            createTopCategoryButtons();

            // The top id must be set before getSubCategoryBySortId runs, since that method
            // searches for children of selectedTopCategoryId. Example: with no selection and top
            // categories sorted as ids 4 then 2, the top id becomes 4, and the sub id becomes the
            // first child of 4, or -1 if 4 has none.
            defaultTopCategoryId = selectedTopCategoryId = getTopCategoryBySortId();
            defaultSubCategoryId = selectedSubCategoryId = getSubCategoryBySortId();

            // Redraws the service grid for the current selectedCategory.
            putServiceToButton();
        }

        #endregion

        #region Category

        /// <summary>
        /// Category DoubleClick : 관리화면 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCategory_DoubleClick(object sender, RoutedEventArgs e)
        {
            // The clicked button is identified only by its Name, which is rebuilt from each
            // category's id to find the matching record.
            FrameworkElement fe = e.Source as FrameworkElement;

            foreach (Category item in pos.categoryList)
            {
                if (item.Parent_id == 0)
                {
                    // For example, top category 7 owns the button named "btnTopCategory7".
                    if (fe.Name.ToString() == "btnTopCategory" + item.Category_id)
                    {
                        pushedBtnName = "btnEdit";
                        // Opens the editor in edit mode. Show is non-modal and returns at once, so
                        // the flags below are cleared while the editor is still open.
                        ProcessCategoryModify(item);

                        pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                    }
                }
                else 
                { 
                    if(item.Parent_id != 0)
                    {
                        if (fe.Name.ToString() == "btnSubCategory" + item.Category_id)
                        {
                            // The child id is recorded before the editor opens.
                            selectedSubCategoryId = item.Category_id;

                            pushedBtnName = "btnEdit";
                            ProcessCategoryModify(item);

                            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                        }
                    }
                }
                // Stops the routed click from bubbling on to parent elements.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 함수버튼/카테고리버튼 씽글클릭 - 화면호출
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            // Single-click handler shared by both panels. It selects the clicked category, or
            // opens the editor for it when an add, edit or delete flag is pending.
            FrameworkElement fe = e.Source as FrameworkElement;

            foreach (Category item in pos.categoryList)
            {
                if (item.Parent_id == 0)
                {
                    if (fe.Name.ToString() == "btnTopCategory" + item.Category_id)
                    {
                        // Normal mode: selecting a top category rebuilds the child panel for it.
                        // selectedCategory then has Parent_id 0, so putServiceToButton hides the
                        // service grid until a child is clicked.
                        if (!pushedBtnAdd && !pushedBtnEdit && !pushedBtnDelete)
                        {
                            stkSubCategory.Children.Clear();
                            createSubCategoryButtons(item.Category_id);

                            selectedCategory = item;
                            putServiceToButton();
                        }
                        else 
                        {
                            // A pending flag diverts the click to the editor with this category,
                            // then the flags drop back so the next click selects again.
                            ProcessCategoryModify(item);
                            
                            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                        }
                    }
                }
                else 
                { 
                    if(item.Parent_id != 0)
                    {
                        if (fe.Name.ToString() == "btnSubCategory" + item.Category_id)
                        {
                            // Set before the mode check, so it changes in both modes.
                            selectedSubCategoryId = item.Category_id;
                            
                            if (!pushedBtnAdd && !pushedBtnEdit && !pushedBtnDelete)
                            {
                                // For a child category, putServiceToButton fills and shows the
                                // grid with its services.
                                selectedCategory = item;
                                putServiceToButton();
                            }
                            else
                            {
                                ProcessCategoryModify(item);
                                
                                pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                            }
                        }
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// TopCategory Button 생성
        /// </summary>
        private void createTopCategoryButtons() 
        {
            // Builds one button per top category in Sort_order; the Parent_id test repeats the
            // split already made by classifyCategory.
            foreach (Category item in topCategoryList)
            {
                if (item.Parent_id == 0)
                {
                    Button btn = new Button();
                    // The name encodes Category_id. The click handlers find the record by
                    // rebuilding this exact string, so its format must match theirs.
                    btn.Name = "btnTopCategory" + item.Category_id;
                    btn.Width = 100;
                    btn.Height = 60;
                    // Wrapping TextBlock content lets long names wrap inside the fixed 100 by 60
                    // size.
                    btn.Content = new TextBlock { Text = item.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                    btn.FontSize = 15;
                    btn.FontWeight = FontWeights.Bold;
                    btn.Margin = new Thickness(2);
                    btn.Padding = new Thickness(2, 0, 2, 0);

                    BrushConverter bc = new BrushConverter();
                    SolidColorBrush bgColor;
                    // A null or empty color leaves the button to its style. A non-empty one must
                    // be a string BrushConverter can parse, such as a named or hex color, or the
                    // conversion throws.
                    if (string.IsNullOrEmpty(item.Category_backgroundcolor) == false)
                    {
                        bgColor = bc.ConvertFromString(item.Category_backgroundcolor) as SolidColorBrush;
                        btn.Background = bgColor;
                    }
                    SolidColorBrush ftColor;
                    if (string.IsNullOrEmpty(item.Category_fontcolor) == false)
                    {
                        ftColor = bc.ConvertFromString(item.Category_fontcolor) as SolidColorBrush;
                        btn.Foreground = ftColor;
                    }

                    // The style is set after Background and Foreground, but in WPF locally set
                    // values outrank style setters, so per-category colors still show.
                    btn.Style = (Style)FindResource(Global.StyleCategory);
                    btn.BorderBrush = (Brush)FindResource("SC_DarkGray");
                    btn.BorderThickness = new Thickness(1);

                    // Every category button gets the same two handlers, which tell top from child
                    // by the name prefix.
                    btn.Click += new RoutedEventHandler(btnCategoryExcute);
                    btn.MouseDoubleClick += new MouseButtonEventHandler(BtnCategory_DoubleClick);

                    this.stkTopCategory.Children.Add(btn);
                }
            } //--end-of-foreach 

            // Fills the child panel for the top category chosen by getTopCategoryBySortId: the
            // current selection's top category, or else the first one.
            createSubCategoryButtons(getTopCategoryBySortId());
        }

        /// <summary>
        /// SubCategory Button 생성
        /// </summary>
        /// <param name="selectedTopCategoryId"></param>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            // Walks the full sorted list, not subCategoryList, keeping only direct children of the
            // given id; -1 matches none and leaves the panel empty.
            foreach (Category item in pos.categoryList)
            {
                if (item.Parent_id == selectedTopCategoryId)
                {
                    Button btn = new Button();
                    btn.Name = "btnSubCategory" + item.Category_id;
                    btn.Width = 100;
                    btn.Height = 60;
                    btn.Content = new TextBlock { Text = item.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                    btn.FontSize = 15;
                    btn.FontWeight = FontWeights.Bold;
                    btn.Margin = new Thickness(2);
                    btn.Padding = new Thickness(2, 0, 2, 0);

                    BrushConverter bc = new BrushConverter();
                    SolidColorBrush bgColor;
                    if (string.IsNullOrEmpty(item.Category_backgroundcolor) == false)
                    {
                        bgColor = bc.ConvertFromString(item.Category_backgroundcolor) as SolidColorBrush;
                        btn.Background = bgColor;
                    }
                    SolidColorBrush ftColor;
                    if (string.IsNullOrEmpty(item.Category_fontcolor) == false)
                    {
                        ftColor = bc.ConvertFromString(item.Category_fontcolor) as SolidColorBrush;
                        btn.Foreground = ftColor;
                    }

                    btn.Style = (Style)FindResource(Global.StyleCategory);
                    btn.BorderBrush = (Brush)FindResource("SC_DarkGray");
                    btn.BorderThickness = new Thickness(1);

                    btn.Click += new RoutedEventHandler(btnCategoryExcute);
                    btn.MouseDoubleClick += new MouseButtonEventHandler(BtnCategory_DoubleClick);

                    this.stkSubCategory.Children.Add(btn);
                }
            } //--end-of-foreach 
        }

        #endregion

        #region Service

        /// <summary>
        /// 특정 그룹의 Service 만 화면에 출력
        /// </summary>
        /// <param name="selectedSubCategoryId"></param>
        /// <returns></returns>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            // The first pass hides every slot, so slots without a service in this category stay
            // hidden.
            foreach (Button btn in btnServices.Children)
            {
                btn.Visibility = Visibility.Hidden;
            }

            foreach (Button btnControl in btnServices.Children)
            {
                // checkInServiceList returns a scratch button that carries the service's name,
                // text and colors, or a hidden one when no service sits in this slot.
                Button btnList = checkInServiceList(btnControl, selectedSubCategoryId);
                if (btnList.Visibility == Visibility.Visible)
                {
                    // Copies the scratch button's look onto the real slot; a null brush leaves the
                    // slot's current color.
                    btnControl.Name = btnList.Name;
                    btnControl.Content = new TextBlock { Text = btnList.Content.ToString(), TextWrapping = TextWrapping.Wrap };
                    btnControl.Visibility = btnList.Visibility;
                    if (btnList.Background != null)
                    {
                        btnControl.Background = btnList.Background;
                    }
                    if (btnList.Foreground != null)
                    {
                        btnControl.Foreground = btnList.Foreground;
                    }
                    btnControl.Padding = new Thickness(2,0,2,0);
                }
            }
            // Returns true whatever was found.
            return true;
        }

        /// <summary>
        /// 버튼 리스트에서 선택된 서브카테고리에 해당하는 버튼만 Visible
        /// </summary>
        /// <param name="ButtonOnUI"></param>
        /// <param name="selectedSubCategoryId"></param>
        /// <returns></returns>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            // Scratch button that only carries the result; it is never added to the UI.
            Button btn = new Button();

            btn.Visibility = Visibility.Hidden;

            foreach (SalonDB.Service item in pos.serviceList)
            {
                // Slot name built from the position digits, for example X 1 and Y 4 give
                // "btnSvc14".
                btn.Name = "btnSvc" + item.Service_Pos_X + item.Service_Pos_Y;

                // Both the slot and the category must match, because every category reuses the
                // same slot names.
                if (ButtonOnUI.Name == btn.Name && item.Service_Category_Id == selectedSubCategoryId)
                {
                    btn.Visibility = Visibility.Visible;
                    btn.Content = item.Service_Name;
                    BrushConverter bc = new BrushConverter();
                    SolidColorBrush bgColor;
                    // An empty color string keeps the scratch button's default brush.
                    if (item.Service_Btn_Color != string.Empty)
                    {
                        bgColor = bc.ConvertFromString(item.Service_Btn_Color) as SolidColorBrush;
                        btn.Background = bgColor;
                    }
                    SolidColorBrush ftColor;
                    if (item.Service_Font_Color != string.Empty)
                    {
                        ftColor = bc.ConvertFromString(item.Service_Font_Color) as SolidColorBrush;
                        btn.Foreground = ftColor;
                    }
                    
                    // The first matching service wins.
                    return btn;
                }
            }
            return btn;
        }

        /// <summary>
        /// 선택된 Category 의 Top Category_id 를 구함, 선택이 없으면 첫 Top Category
        /// </summary>
        /// <returns></returns>
        private int getTopCategoryBySortId()
        {
            int result = -1;
            // selectedCategory counts as real only when its id is non-zero and its name and status
            // are non-null; the initial blank Category fails this test.
            if (selectedCategory.Category_id != 0 && selectedCategory.Category_name != null && selectedCategory.Category_status != null)
            {
                // A child selection resolves to its parent, for example child 12 with Parent_id 3
                // yields 3.
                if (selectedCategory.Parent_id == 0)
                {
                    result = selectedCategory.Category_id;
                }
                else
                {
                    result = selectedCategory.Parent_id;
                }
            }
            else 
            {
                // Fallback: the first top-level category in Sort_order, or -1 when there is none.
                foreach (Category item in pos.categoryList)
                {
                    if (item.Parent_id == 0)
                    {
                        result = item.Category_id;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 선택된 Top Category 의 첫 Sub Category_id 를 구함
        /// </summary>
        /// <returns></returns>
        private int getSubCategoryBySortId()
        {
            int result = -1;
            foreach (Category item in pos.categoryList)
            {
                // Returns the first child of selectedTopCategoryId in sort order, or -1 if it has
                // none or no top id is set.
                if (item.Parent_id != 0 && item.Parent_id == selectedTopCategoryId)
                {
                    result = item.Category_id;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 카테고리 선택시 Service 버튼 출력
        /// </summary>
        private void putServiceToButton()
        {
            // Every slot is reset to blank text and the configured default colors, so slots from
            // the previously shown category keep no stale labels.
            foreach (Button btnService in btnServices.Children)
            {
                btnService.Content = string.Empty;
                BrushConverter bc = new BrushConverter();
                // BtnBgColor and BtnFtColor from posSystemConfig must be color strings
                // BrushConverter can parse.
                SolidColorBrush bgColor = bc.ConvertFromString(pos.posSystemConfig.BtnBgColor) as SolidColorBrush;
                btnService.Background = bgColor;
                BrushConverter bd = new BrushConverter();
                SolidColorBrush fgColor = bd.ConvertFromString(pos.posSystemConfig.BtnFtColor) as SolidColorBrush;
                btnService.Foreground = fgColor;
            }

            if (selectedCategory != null)
            {
                // Fills the slots that have a service in this category.
                loadButtons(selectedCategory.Category_id);
            }

            // The grid is shown only when the selection is a child category; a top-level selection
            // hides it.
            if(selectedCategory.Parent_id == 0)
                this.btnServices.Visibility = Visibility.Hidden;
            else
                this.btnServices.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 서비스 버튼 채우기
        /// </summary>
        /// <param name="selectedCategoryId"></param>
        private void loadButtons(int selectedCategoryId)
        {
            try
            {
                // For each service in the category, every slot is scanned for the one named after
                // its position, so the cost grows with services times slots.
                foreach (SalonDB.Service item in pos.serviceList)
                {
                    if (item.Service_Category_Id == selectedCategoryId)
                    {
                        foreach (Button btn in btnServices.Children)
                        {
                            string nameID = "btnSvc" + item.Service_Pos_X + item.Service_Pos_Y;
                            string contents = item.Service_Name.ToString();

                            if (btn.Name == nameID)
                            {
                                btn.Content = new TextBlock { Text = contents, TextWrapping = TextWrapping.Wrap };
                                
                                BrushConverter btc = new BrushConverter();
                                // An empty color keeps the defaults applied by putServiceToButton.
                                if (item.Service_Btn_Color != string.Empty)
                                {
                                    SolidColorBrush btnCCol = btc.ConvertFromString(item.Service_Btn_Color) as SolidColorBrush;
                                    btn.Background = btnCCol;
                                }

                                if (item.Service_Font_Color != string.Empty)
                                {
                                    SolidColorBrush btnFCol = btc.ConvertFromString(item.Service_Font_Color) as SolidColorBrush;
                                    btn.Foreground = btnFCol;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception lex)
            {
                // Any exception, such as an unparsable color, stops the fill midway and is shown
                // in a message box; slots filled before it keep their new content.
                MyMessageBox.Show("Error : Loading Buttons\r\n\r\n" + lex.Message, "Alert: loadButton",
                                        MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region View Controll - Scroll

        /// <summary>
        /// 위로(TOP) 이동 클릭
        /// </summary>
        private void btnArrowUpTop_Click(object sender, RoutedEventArgs e)
        {
            // One page equals the viewer's visible height. Example: ActualHeight 300 and offset
            // 700 give 400, then 100, then a clamp to 0.
            ScrollVerticalOffset = scViewerTopCategory.ActualHeight;

            currentTopVertical -= ScrollVerticalOffset;
            if (currentTopVertical < 0)
            {
                currentTopVertical = 0;
            }
            scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);

            // Trace output to the console only; it has no effect on the UI.
            Console.WriteLine("TopUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", 
                                currentTopVertical, scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// 아래로(TOP) 이동 클릭
        /// </summary>
        private void btnArrowDownTop_Click(object sender, RoutedEventArgs e)
        {
            // Example: ActualHeight 300 and ScrollableHeight 700, starting at 0, give 300, then
            // 600, then a clamp to 700, so the last page ends flush with the bottom.
            ScrollVerticalOffset = scViewerTopCategory.ActualHeight;

            currentTopVertical += ScrollVerticalOffset;
            if (currentTopVertical > scViewerTopCategory.ScrollableHeight)
            {
                currentTopVertical = scViewerTopCategory.ScrollableHeight;
            }
            scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);

            Console.WriteLine("TopDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", 
                                currentTopVertical, scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// 위로(SUB) 이동 클릭
        /// </summary>
        private void btnArrowUpSub_Click(object sender, RoutedEventArgs e)
        {
            // Same paging as the top panel, but on the child viewer's own tracked offset, so one
            // panel's arrows never move the other.
            ScrollVerticalOffset = scViewerSubCategory.ActualHeight;
            
            currentSubVertical -= ScrollVerticalOffset;
            if (currentSubVertical < 0)
            {
                currentSubVertical = 0;
            }
            scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);

            Console.WriteLine("SubUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", 
                                currentSubVertical, scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        /// <summary>
        /// 아래로(SUB) 이동 클릭
        /// </summary>
        private void btnArrowDownSub_Click(object sender, RoutedEventArgs e)
        {
            // ScrollableHeight is 0 when the content fits, so the clamp keeps the offset at 0 and
            // the down arrow does nothing then.
            ScrollVerticalOffset = scViewerSubCategory.ActualHeight;
            
            currentSubVertical += ScrollVerticalOffset;
            if (currentSubVertical > scViewerSubCategory.ScrollableHeight)
            {
                currentSubVertical = scViewerSubCategory.ScrollableHeight;
            }
            scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);

            Console.WriteLine("SubDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", 
                        currentSubVertical, scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }
        #endregion

        #region Click Service Controll 
        /// <summary>
        /// Service Button 클릭 ->
        /// </summary>
        /// <param name="e"></param>
        /// <param name="selectedCategoryId"></param>
        private SalonDB.Service getSelectedService(RoutedEventArgs e, int selectedCategoryId) 
        {
            // Stays null when the clicked slot has no service in this category.
            SalonDB.Service result = null;
            FrameworkElement fe = e.Source as FrameworkElement;

            foreach (SalonDB.Service item in pos.serviceList)
            {
                string nameID = "btnSvc" + item.Service_Pos_X + item.Service_Pos_Y;
                // Both name and category must match, because slot names repeat across categories.
                if (fe.Name.ToString() == nameID && item.Service_Category_Id == selectedCategoryId)
                {
                    return result = item;
                }
            }
            return result;
        }

        /// <summary>
        /// 서비스버튼 클릭(복사,이동,추가,편집)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnServiceExcute_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Works on the category shown now. The user can switch child categories between
                // the two Move or Copy clicks, so the target category may differ from the
                // source's.
                Category category = selectedCategory;
                SalonDB.Service selectedService = getSelectedService(e, category.Category_id);
                
                // The toggle states pick the mode; Move is checked first, so it wins if both
                // toggles are on.
                if (BtnMoveItem.IsChecked == true)
                {
                    // The first click picks the source; an empty slot is rejected and the mode
                    // stays armed.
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
                        // The second click must hit an empty slot in the current category; an
                        // occupied slot is rejected and the source stays picked.
                        if (selectedService != null)
                        {
                            MyMessageBox.Show("Select a blank/empty button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        // The target position is read from the slot's name: "btnSvc35" becomes
                        // "35", and subtracting the character '0' from its first two characters
                        // gives X 3 and Y 5.
                        string moveVal = (e.Source as FrameworkElement).Name.Replace("btnSvc", "");
                        sourceService.Service_Pos_X = moveVal[0] - '0';
                        sourceService.Service_Pos_Y = moveVal[1] - '0';
                        // sourceService is an item of pos.serviceList, since getSelectedService
                        // returns list items, so changing it in place updates the in-memory list
                        // without re-adding it.
                        sourceService.Service_Category_Id = category.Category_id;
                        
                        // Persists the move, then redraws; clearing sourceService and unchecking
                        // the toggle makes the next click a normal one.
                        sourceService.updateServiceToDB();
                        refreshServiceData();
                        sourceService = null;
                        BtnMoveItem.IsChecked = false;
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
                        string copyVal = (e.Source as FrameworkElement).Name.Replace("btnSvc", "");

                        SalonDB.Service dummyService = new SalonDB.Service();
                        // The clone, not the source, receives the new position, category and date,
                        // so the source record keeps its slot.
                        dummyService = (SalonDB.Service)sourceService.Clone();
                        dummyService.Service_Pos_X = copyVal[0] - '0';
                        dummyService.Service_Pos_Y = copyVal[1] - '0';
                        dummyService.Service_Category_Id = category.Category_id;
                        dummyService.Service_added_date = DateTime.Now;

                        // A copy is a new record, so it is inserted into the database and also
                        // appended to pos.serviceList, where the redraw will find it.
                        dummyService.addServiceToDB();
                        pos.serviceList.Add(dummyService);
                        
                        refreshServiceData();
                        sourceService = null;
                        BtnCopyItem.IsChecked = false;
                    }
                }
                else 
                {
                    if (category != null)
                    {
                        // Normal mode opens the service editor for the clicked slot: with its
                        // service when the slot is occupied, or with only a position when it is
                        // empty.
                        ManagementServiceEditWindow serviceEdit = new ManagementServiceEditWindow();
                        serviceEdit.pos = pos;
                        if (selectedService != null)
                        {
                            serviceEdit.selectedService = selectedService;
                            serviceEdit.servicePositionX = selectedService.Service_Pos_X;
                            serviceEdit.servicePositionY = selectedService.Service_Pos_Y;
                        }
                        else 
                        {
                            // For an empty slot the position comes from the last two characters of
                            // the name. Each character shifts the previous y into x, so "btnSvc23"
                            // ends with x as '2' and y as '3' in character codes, and subtracting
                            // '0' gives 2 and 3.
                            string t = (e.Source as FrameworkElement).Name;
                            int x = -1, y = -1;
                            foreach (char value in t)
                            {
                                var tmp = char.Parse(value.ToString());
                                x = y;
                                y = tmp;
                            }
                            y = y - '0';
                            x = x - '0';
                            serviceEdit.servicePositionX = x;
                            serviceEdit.servicePositionY = y;
                        }
                        
                        serviceEdit.category_id = category.Category_id;
                        // Looks up the parent of the shown category to pass the top category's
                        // display name.
                        serviceEdit.topCategoryName = pos.categoryList.Find(x => x.Category_id == category.Parent_id).Category_name;
                        serviceEdit.subCategoryName = category.Category_name;
                        // ShowDialog blocks until the editor closes, and the grid is redrawn only
                        // when it closes with DialogResult true.
                        serviceEdit.ShowDialog();

                        if (serviceEdit.DialogResult == true)
                        {
                            refreshServiceData();
                        }
                    }     
                }
            }
            catch (Exception lex)
            {
                // An error in any mode, including the database writes, is shown in a message box;
                // sourceService and the toggles keep their state.
                MyMessageBox.Show(lex.Message, MyMessageBox.STR_ERROR + " : btnServiceExcute_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void refreshServiceData()
        {
            // Redraws the grid, then clears the category-mode flags and the mode string.
            putServiceToButton();
            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
            pushedBtnName = string.Empty;
        }
        #endregion

        #region Category modify

        /// <summary>
        /// Category 추가 버튼 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddTopCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // No category is passed, so the editor opens to add one.
                pushedBtnName = "btnAdd";
                pushedBtnAdd = true;

                ProcessCategoryModify();
            }
            catch (Exception lex)
            {
                MyMessageBox.Show(lex.Message, MyMessageBox.STR_ERROR + " : BtnAddTopCategory_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// SubCategory 추가 버튼 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddSubCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passes exactly the same state as the top-category add; nothing here tells a
                // child add from a top add.
                pushedBtnName = "btnAdd";
                pushedBtnAdd = true;

                ProcessCategoryModify();
            }
            catch (Exception lex)
            {
                MyMessageBox.Show(lex.Message, MyMessageBox.STR_ERROR + " : BtnAddSubCategory_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Category 추가, 수정 POP-UP 을 호출
        /// </summary>
        /// <param name="category"></param>
        private void ProcessCategoryModify(Category category = null)
        {
            try
            {
                // A new editor is created on each call and shares pos and both category lists by
                // reference.
                ManagementCategoryEditWindow cateditorWindow = new ManagementCategoryEditWindow();
                cateditorWindow.pos = this.pos;
                cateditorWindow.pushedButtonName = pushedBtnName;
                cateditorWindow.subCategoryList = this.subCategoryList;
                cateditorWindow.topCategoryList = this.topCategoryList;
                // The panels are rebuilt from the Closed handler when the editor closes, not when
                // Show returns.
                cateditorWindow.Closed += refreshCategoryData;
                if (category != null)
                {
                    cateditorWindow.category_id = category.Category_id;
                    cateditorWindow.selectedCategory = category;
                }
                // Show is non-modal and returns at once, so the calling handlers reset their flags
                // while the editor is still open.
                cateditorWindow.Show();
            }
            catch (Exception lex)
            {
                MyMessageBox.Show(lex.Message, MyMessageBox.STR_ERROR + " : ProcessCategoryModify", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void refreshCategoryData(object sender, EventArgs e)
        {
            // Reclassifies, then rebuilds in the same order as Window_Loaded. selectedCategory is
            // kept, so the rebuilt panels open on its top category.
            classifyCategory();
            putButtons();
            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
        }
        #endregion

        #region Service Move
        private void BtnMoveItem_Click(object sender, RoutedEventArgs e)
        {
            // pushedMoveButton follows IsPressed at the moment Click fires.
            if (BtnMoveItem.IsPressed == true)
            {
                pushedMoveButton = true;
            }
            else 
            {
                pushedMoveButton = false;    
            }
            // Move and Copy exclude each other: this unchecks Copy and drops any picked source, so
            // a half-finished sequence cannot complete in the other mode.
            BtnCopyItem.IsChecked = false;
            pushedCopyButton = false;
            sourceService = null;
        }

        private void BtnCopyItem_Click(object sender, RoutedEventArgs e)
        {
            if (BtnCopyItem.IsPressed == true)
            {
                pushedCopyButton = true;
            }
            else 
            {
                pushedCopyButton = false;
            }
            // Mirrors the Move handler: Move is unchecked and any picked source is dropped.
            BtnMoveItem.IsChecked = false;
            pushedMoveButton = false;
            sourceService = null;
        }
        #endregion
    }
}
