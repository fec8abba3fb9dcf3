/*
 * Sorts the shared category list, splits it into top-level entries (parent id 0) and sub entries,
 * and builds a button for each in two scrolling stack panels. Clicking a sub category fills a
 * fixed five-by-eight grid of service buttons: a service is placed on the button named "btnSvc"
 * plus its X and Y digits. A grid click opens the service editor, or, while Move or Copy is
 * toggled, takes two clicks, first a filled source button and then an empty target, and then
 * updates or clones the service in the database. Category editors open without blocking, and
 * closing one re-runs classifyCategory and putButtons to rebuild everything. The pos field must be
 * set before the window loads, because Window_Loaded reads its lists right away.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Salon
{
    /// <summary>
    /// ManagementServiceWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementServiceWindow : Window
    {
        /// <summary>
        /// Shared state from the caller, which must be set before Show. Its categoryList,
        /// serviceList and posSystemConfig are read throughout, and it is handed to both editor
        /// windows, so their changes to its lists show up here on refresh.
        /// </summary>
        public Pos pos = null;

        /// <summary>
        /// Scroll step, reset on each arrow click to the visible height of the scroll viewer, so
        /// one click moves one page.
        /// </summary>
        double ScrollVerticalOffset = 0;
        /// <summary>
        /// The handlers keep their own offsets and add or subtract from these rather than reading
        /// the viewer's position. Each is clamped to the range 0 to ScrollableHeight before
        /// scrolling.
        /// </summary>
        double currentSubVertical = 0;
        double currentTopVertical = 0;

        // Resize and Copy
        Service sourceService = null;
        Service destService = null;

        /// <summary>
        /// When any of these three flags is true, a category click opens the category editor
        /// instead of selecting the category. Every path that opens the editor sets all three back
        /// to false afterwards.
        /// </summary>
        bool pushedBtnAdd = false;
        bool pushedBtnEdit = false;
        bool pushedBtnDelete = false;
        /// <summary>
        /// Passed to the category editor as pushedButtonName ("btnAdd" or "btnEdit"). It must be
        /// set before ProcessCategoryModify runs, because the value is copied when the editor is
        /// built.
        /// </summary>
        string pushedBtnName = string.Empty;

        /// <summary>
        /// Set by the Move and Copy toggle handlers. The grid click handler decides its mode from
        /// the toggles' IsChecked values.
        /// </summary>
        bool pushedMoveButton = false;
        bool pushedCopyButton = false;
        
        /// <summary>
        /// Rebuilt by classifyCategory in sort order and passed by reference to every category
        /// editor that opens.
        /// </summary>
        public List<Category> subCategoryList = new List<Category>();
        public List<Category> topCategoryList = new List<Category>();

        /// <summary>
        /// The category whose services the grid shows. getTopCategoryBySortId treats a category
        /// with id 0, a null name or a null status as no selection and falls back to the first top
        /// category.
        /// </summary>
        Category selectedCategory = new Category();

        /// <summary>
        /// Recorded by putButtons. -1 means no matching category exists.
        /// </summary>
        int defaultTopCategoryId = -1;
        int defaultSubCategoryId = -1;

        /// <summary>
        /// Current top and sub selection. selectedTopCategoryId must be assigned before
        /// getSubCategoryBySortId runs, because that method filters on it.
        /// </summary>
        int selectedTopCategoryId = -1;
        int selectedSubCategoryId = -1;                 // object, button, ...

        public ManagementServiceWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Order matters: classifyCategory must fill topCategoryList before putButtons builds
        /// buttons from it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            classifyCategory();
            putButtons();
        }

        #region Category

        /// <summary>
        /// 카테고리를 Top과 Sub로 분류
        /// </summary>
        private void classifyCategory()
        {
            // Both lists are cleared first, because this method runs again each time a category
            // editor closes. Without the clear, every category would be listed twice.
            topCategoryList.Clear();
            subCategoryList.Clear();

            #region 기본을 정렬후에
            // Sorting
            pos.categoryList = pos.categoryList.OrderBy(x => x.Sort_order).ToList();

            // A Parent_id of 0 marks a top category, and any other value marks a sub category.
            // LINQ OrderBy is stable, so both lists follow Sort_order, and entries with equal
            // Sort_order keep their earlier order.
            foreach (Category c in pos.categoryList)
            {
                // Top
                if (c.Parent_id == 0)
                {
                    topCategoryList.Add(c);
                }
                // Sub
                else
                {
                    subCategoryList.Add(c);
                }
            }
            #endregion
        }

        /// <summary>
        /// 카테고리 버튼 매칭 함수
        /// </summary>
        private void putButtons()
        {
            //Clear
            stkTopCategory.Children.Clear();
            // Both panels are emptied before rebuilding, so generated button names such as
            // "btnTopCategory5" never appear twice.
            stkSubCategory.Children.Clear();

            // Also builds the sub buttons for the default top category. Then, in order, it picks
            // the top id, picks the first sub id under that top, and repaints the grid from
            // selectedCategory.
            createTopCategoryButtons();

            // Top Category 자동 선택 되도록
            defaultTopCategoryId = selectedTopCategoryId = getTopCategoryBySortId();

            // Sub Category 자동 선택 되도록
            defaultSubCategoryId = selectedSubCategoryId = getSubCategoryBySortId();

            // Service 버튼에 서비스 업데이트
            putServiceToButton();
        }

        /// <summary>
        /// Category Rename
        /// </summary>
        private void BtnCategory_DoubleClick(object sender, RoutedEventArgs e)
        {
            // Finds the double-clicked category by rebuilding each category's button name and
            // comparing. For example, a sub category with id 12 matches "btnSubCategory12". It
            // then opens that category in the editor in edit mode.
            FrameworkElement feSource = e.Source as FrameworkElement;

            foreach (Category c in pos.categoryList)
            {
                #region 상위 카테고리 버튼 검색
                // Top(상위 카테고리)
                if (c.Parent_id == 0)
                {
                    if (feSource.Name.ToString() == "btnTopCategory" + c.Category_id.ToString())
                    {
                        // Set before ProcessCategoryModify, because the editor copies
                        // pushedBtnName when it is constructed.
                        pushedBtnName = "btnEdit";
                        ProcessCategoryModify(category: c);
                        // Set default
                        pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                    }
                }
                else
                {
                    if (feSource.Name.ToString() == "btnSubCategory" + c.Category_id.ToString())
                    {
                        // Only the sub-category branch updates selectedSubCategoryId before the
                        // editor opens.
                        selectedSubCategoryId = c.Category_id;

                        pushedBtnName = "btnEdit";
                        ProcessCategoryModify(category: c);
                        // Set default
                        pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                    }
                }
                #endregion

                // Runs on every pass of the loop, which has the same effect as setting it once. It
                // stops the event from bubbling further.
                e.Handled = true;
            }
        }

        #region 버튼 클릭 이벤트
        /// <summary>
        /// 서브 또는 타입 카테고리 버튼 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            // Single-click handler for every generated category button. The button is identified
            // by matching its name against each category's generated name.
            FrameworkElement feSource = e.Source as FrameworkElement;


            foreach (Category c in pos.categoryList)
            {
                #region 상위 또는 하위 카테고리 버튼 검색
                // 상위 카테고리 버튼 검색
                if (c.Parent_id == 0)
                {
                    // 상위 카테고리 버튼을 찾았다면
                    if (feSource.Name.ToString() == "btnTopCategory" + c.Category_id.ToString())
                    {
                        // In normal mode, a top click rebuilds the sub panel for that top and
                        // makes the top the selected category. putServiceToButton then hides the
                        // grid, because a top category has Parent_id 0.
                        if (!pushedBtnAdd && !pushedBtnEdit && !pushedBtnDelete)
                        {
                            stkSubCategory.Children.Clear();
                            createSubCategoryButtons(c.Category_id);

                            selectedCategory = c;
                            putServiceToButton();
                        }
                        else
                        {
                            // If an add, edit or delete flag is set, the click is routed to the
                            // editor for this category, and the flags are cleared afterwards.
                            ProcessCategoryModify(c);
                            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                        }
                    }
                }
                // 하위 카테고리 버튼 검색
                else
                {
                    // 하위 카테고리 버튼을 찾았다면
                    if (feSource.Name.ToString() == "btnSubCategory" + c.Category_id.ToString())
                    {
                        // Recorded before the mode check, so the sub id changes even when the
                        // click opens the editor.
                        selectedSubCategoryId = c.Category_id;

                        if (!pushedBtnAdd && !pushedBtnEdit && !pushedBtnDelete)
                        {
                            // A sub category becomes the selected category, and the grid is filled
                            // with its services and shown.
                            selectedCategory = c;
                            putServiceToButton();
                        }
                        else
                        {
                            ProcessCategoryModify(c);
                            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
                        }
                    }
                }
                #endregion

                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// 최상위 카테고리 버튼 생성
        /// </summary>
        private void createTopCategoryButtons()
        {
            // The name encodes the category id, and both click handlers depend on that because
            // they find the category again by rebuilding the name.
            foreach (Category c in topCategoryList)
            {
                if (c.Parent_id == 0)
                {
                    Button newBtnCategory = new Button();
                    newBtnCategory.Name = "btnTopCategory" + c.Category_id.ToString();
                    newBtnCategory.Width = 100;
                    newBtnCategory.Height = 60;
                    newBtnCategory.Content = new TextBlock() { Text = c.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                    newBtnCategory.FontSize = 15;
                    newBtnCategory.FontWeight = FontWeights.Bold;
                    newBtnCategory.Margin = new Thickness(2);
                    newBtnCategory.Padding = new Thickness(2, 0, 2, 0);

                    // Color strings go through BrushConverter. An empty or null string leaves the
                    // default color in place, a string that does not parse throws, and the "as"
                    // cast gives null for anything other than a solid brush.
                    BrushConverter conv = new BrushConverter();
                    if (!string.IsNullOrEmpty(c.Category_backgroundcolor))
                    {
                        newBtnCategory.Background = conv.ConvertFromString(c.Category_backgroundcolor) as SolidColorBrush;
                    }
                    if (!string.IsNullOrEmpty(c.Category_fontcolor))
                    {
                        newBtnCategory.Foreground = conv.ConvertFromString(c.Category_fontcolor) as SolidColorBrush;
                    }

                    // Style is applied after the colors. Values set directly on the button still
                    // take precedence over the style's setters.
                    newBtnCategory.Style = FindResource(Global.StyleCategory) as Style;
                    newBtnCategory.BorderBrush = (SolidColorBrush)FindResource("SC_DarkGray");
                    newBtnCategory.BorderThickness = new Thickness(1);

                    // Both handlers are attached: a click selects or edits, and a double-click
                    // always opens the editor.
                    newBtnCategory.Click += btnCategoryExcute;
                    newBtnCategory.MouseDoubleClick += BtnCategory_DoubleClick;

                    stkTopCategory.Children.Add(newBtnCategory);
                }
            }

            // Builds sub buttons for the default top category. putButtons empties stkSubCategory
            // before this runs, so only one set of sub buttons is shown.
            createSubCategoryButtons(getTopCategoryBySortId());
        }

        /// <summary>
        /// 하위 레벨 카테고리 버튼 생성
        /// </summary>
        /// <param name="selectedTopCategoryId"></param>
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            // Scans the full sorted list and keeps children of the given top id, so the buttons
            // follow Sort_order. An id of -1 matches nothing and leaves the panel empty.
            foreach (Category c in pos.categoryList)
            {
                if (c.Parent_id == selectedTopCategoryId)
                {
                    Button newBtnCategory = new Button();
                    newBtnCategory.Name = "btnSubCategory" + c.Category_id.ToString();
                    newBtnCategory.Width = 100;
                    newBtnCategory.Height = 60;
                    newBtnCategory.Content = new TextBlock() { Text = c.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                    newBtnCategory.FontSize = 15;
                    newBtnCategory.FontWeight = FontWeights.Bold;
                    newBtnCategory.Margin = new Thickness(2);
                    newBtnCategory.Padding = new Thickness(2, 0, 2, 0);

                    BrushConverter conv = new BrushConverter();
                    if (!string.IsNullOrEmpty(c.Category_backgroundcolor))
                    {
                        newBtnCategory.Background = conv.ConvertFromString(c.Category_backgroundcolor) as SolidColorBrush;
                    }
                    if (!string.IsNullOrEmpty(c.Category_fontcolor))
                    {
                        newBtnCategory.Foreground = conv.ConvertFromString(c.Category_fontcolor) as SolidColorBrush;
                    }

                    newBtnCategory.Style = FindResource(Global.StyleCategory) as Style;
                    newBtnCategory.BorderBrush = (SolidColorBrush)FindResource("SC_DarkGray");
                    newBtnCategory.BorderThickness = new Thickness(1);

                    newBtnCategory.Click += btnCategoryExcute;
                    newBtnCategory.MouseDoubleClick += BtnCategory_DoubleClick;

                    stkSubCategory.Children.Add(newBtnCategory);
                }
            }
        }
        #endregion

        #region UI Resizing
        /// <summary>
        /// 서비스 버튼 생성
        /// </summary>
        /// <returns></returns>
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            // Hides all forty grid buttons first. The second loop then shows only the buttons that
            // checkInServiceList finds a service for in the given category.
            foreach (Button btn in grdServices.Children)
            {
                btn.Visibility = Visibility.Hidden;
            }

            // Copies the name, text and colors from the template button that checkInServiceList
            // returns. Buttons with no service stay hidden.
            foreach (Button btnOnUI in grdServices.Children)
            {
                Button bnInServiceList = checkInServiceList(btnOnUI, selectedSubCategoryId);
                if (bnInServiceList.Visibility == Visibility.Visible)
                {
                    btnOnUI.Name = bnInServiceList.Name;
                    btnOnUI.Content = new TextBlock() { Text = bnInServiceList.Content.ToString(), TextWrapping = TextWrapping.Wrap };
                    btnOnUI.Visibility = bnInServiceList.Visibility;

                    if (bnInServiceList.Background != null)
                        btnOnUI.Background = bnInServiceList.Background;
                    if (bnInServiceList.Foreground != null)
                        btnOnUI.Foreground = bnInServiceList.Foreground;

                    btnOnUI.Padding = new Thickness(2, 0, 2, 0);
                }
            }

            return true;
        }

        /// <summary>
        /// 서비스 목록에 있는지 확인
        /// </summary>
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            // The new Button only carries a result. Hidden means no service in the given category
            // sits at this grid button.
            Button result = new Button();
            result.Visibility = Visibility.Hidden;

            foreach (Service svc in pos.serviceList)
            {
                // The name is built from the service's X and Y. For example, X=3 and Y=5 give
                // "btnSvc35", which is column index 2, row index 4 in the XAML grid. A two-digit
                // position would give a name that no grid button has.
                result.Name = "btnSvc" + svc.Service_Pos_X.ToString() + svc.Service_Pos_Y.ToString();

                // The first service that matches both slot and category wins, and the method
                // returns at once.
                if (ButtonOnUI.Name == result.Name && svc.Service_Category_Id == selectedSubCategoryId)
                {
                    result.Visibility = Visibility.Visible;
                    result.Content = svc.Service_Name;

                    BrushConverter conv = new BrushConverter();
                    if (svc.Service_Btn_Color != string.Empty)
                    {
                        result.Background = conv.ConvertFromString(svc.Service_Btn_Color) as SolidColorBrush;
                    }
                    if (svc.Service_Font_Color != string.Empty)
                    {
                        result.Foreground = conv.ConvertFromString(svc.Service_Font_Color) as SolidColorBrush;
                    }

                    return result;
                }
            }

            return result;
        }
        #endregion

        #region Category Button

        /// <summary>
        /// 기본으로 선택할 상위 카테고리 ID
        /// </summary>
        private int getTopCategoryBySortId()
        {
            // If selectedCategory is a real category, returns its own id when it is a top category
            // or its parent id when it is a sub category. This keeps the same top selected after a
            // rebuild. Otherwise returns the first top in sort order, or -1 if there is none.
            int result = -1;

            if (selectedCategory.Category_id != 0 && selectedCategory.Category_name != null && selectedCategory.Category_status != null)
            {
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
                foreach (Category c in pos.categoryList)
                {
                    if (c.Parent_id == 0)
                    {
                        result = c.Category_id;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 기본으로 선택할 하위 카테고리 ID
        /// </summary>
        private int getSubCategoryBySortId()
        {
            // Returns the first child of selectedTopCategoryId in sort order. The Parent_id != 0
            // test keeps top categories out when the selected top id is 0, and -1 comes back when
            // nothing matches.
            int result = -1;

            foreach (Category c in pos.categoryList)
            {
                if (c.Parent_id != 0 && c.Parent_id == selectedTopCategoryId)
                {
                    result = c.Category_id;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// [BIG] 대분류별 카테고리 버튼에 서비스 대입
        /// </summary>
        private void putServiceToButton()
        {
            //Clear
            foreach (Button btnClear in grdServices.Children)
            {
                // Every button is reset to the configured default text and colors. loadButtons
                // only paints the slots that have a service, so without this reset a slot would
                // keep the previous category's service.
                btnClear.Content = string.Empty;

                BrushConverter conv = new BrushConverter();
                btnClear.Background = conv.ConvertFromString(pos.posSystemConfig.BtnBgColor) as SolidColorBrush;

                conv = new BrushConverter();
                btnClear.Foreground = conv.ConvertFromString(pos.posSystemConfig.BtnFtColor) as SolidColorBrush;
            }

            // Sub 카테고리에만 버튼 표시
            if (selectedCategory != null)
            {
                // Paints the selected category's services onto the grid before visibility is
                // decided.
                loadButtons(selectedCategory.Category_id);
            }

            // The grid is shown only for a sub category. Top categories hold no services on this
            // screen.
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
        /// Service 버튼 배치
        /// </summary>
        /// <param name="selectedCategoryId"></param>
        private void loadButtons(int selectedCategoryId)
        {
            // For each service in the category, scans all forty buttons for the one named from its
            // X and Y digits. Any exception, such as from a bad color string, shows a message box.
            // Slots painted before the failure keep their new content.
            try
            {
                foreach (Service s in pos.serviceList)
                {
                    if (s.Service_Category_Id == selectedCategoryId)
                    {
                        foreach (Button button in grdServices.Children)
                        {
                            string serviceBtnName = "btnSvc" + s.Service_Pos_X.ToString() + s.Service_Pos_Y.ToString();
                            string text = s.Service_Name.ToString();

                            if (button.Name == serviceBtnName)
                            {
                                button.Content = new TextBlock() { Text = text, TextWrapping = TextWrapping.Wrap };

                                BrushConverter conv = new BrushConverter();
                                if (s.Service_Btn_Color != string.Empty)
                                {
                                    button.Background = conv.ConvertFromString(s.Service_Btn_Color) as SolidColorBrush;
                                }
                                if (s.Service_Font_Color != string.Empty)
                                {
                                    button.Foreground = conv.ConvertFromString(s.Service_Font_Color) as SolidColorBrush;
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MyMessageBox.Show("Error : Loading Buttons\r\n\r\n" + e.Message, "Alert: loadButton", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion

        #region 스크롤 이벤트
        private void btnArrowUpTop_Click(object sender, RoutedEventArgs e)
        {
            // Moves up one visible page. For example, a 300-high viewer at offset 450 goes to 150,
            // and at offset 200 it would go to -100 and is clamped to 0.
            ScrollVerticalOffset = scViewerTopCategory.ActualHeight;
            currentTopVertical -= ScrollVerticalOffset;

            if (currentTopVertical < 0)
            {
                currentTopVertical = 0;
            }

            scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);
            // Logs the offsets to the console for each scroll.
            Console.WriteLine("TopUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentTopVertical, scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        private void btnArrowDownTop_Click(object sender, RoutedEventArgs e)
        {
            // Moves down one page, clamped to ScrollableHeight so the stored offset never goes
            // past the end of the content.
            ScrollVerticalOffset = scViewerTopCategory.ActualHeight;
            currentTopVertical += ScrollVerticalOffset;

            if (currentTopVertical > scViewerTopCategory.ScrollableHeight)
            {
                currentTopVertical = scViewerTopCategory.ScrollableHeight;
            }

            scViewerTopCategory.ScrollToVerticalOffset(currentTopVertical);
            Console.WriteLine("TopDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentTopVertical, scViewerTopCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        private void btnArrowUpSub_Click(object sender, RoutedEventArgs e)
        {
            // Same paging as the top panel, but for the sub panel, with its own stored offset.
            ScrollVerticalOffset = scViewerSubCategory.ActualHeight;
            currentSubVertical -= ScrollVerticalOffset;

            if (currentSubVertical < 0)
            {
                currentSubVertical = 0;
            }

            scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);
            Console.WriteLine("SubUp currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentSubVertical, scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }

        private void btnArrowDownSub_Click(object sender, RoutedEventArgs e)
        {
            // Moves the sub panel down one page, clamped to its ScrollableHeight.
            ScrollVerticalOffset = scViewerSubCategory.ActualHeight;
            currentSubVertical += ScrollVerticalOffset;

            if (currentSubVertical > scViewerSubCategory.ScrollableHeight)
            {
                currentSubVertical = scViewerSubCategory.ScrollableHeight;
            }

            scViewerSubCategory.ScrollToVerticalOffset(currentSubVertical);
            Console.WriteLine("SubDown currentVertical:{0}, ScrollableHeight:{1}, ScrollVerticalOffset:{2}", currentSubVertical, scViewerSubCategory.ScrollableHeight, ScrollVerticalOffset);
        }
        #endregion

        #region Service Button
        /// <summary>
        /// Returns the service in pos.serviceList whose generated button name and category id both
        /// match the clicked button. It returns the list's own object, not a copy, and null means
        /// the slot is empty for that category.
        /// </summary>
        private Service getSelectedService(RoutedEventArgs e, int selectedCategoryId)
        {
            Service result = null;

            FrameworkElement feSource = e.Source as FrameworkElement;

            foreach (Service s in pos.serviceList)
            {
                string selectedServiceBtnName = "btnSvc" + s.Service_Pos_X.ToString() + s.Service_Pos_Y.ToString();

                if (feSource.Name.ToString() == selectedServiceBtnName && s.Service_Category_Id == selectedCategoryId)
                {
                    result = s;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 서비스 버튼 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnServiceExcute_Click(object sender, RoutedEventArgs e)
        {
            // Handles grid clicks in three modes: move (Move toggle on), copy (Copy toggle on), or
            // opening the service editor. Move and copy keep the first click's service in
            // sourceService until a second click on an empty slot finishes the action.
            try
            {
                Category category = selectedCategory;

                Service selectedService = getSelectedService(e, category.Category_id);

                #region 선택한 버튼이동, 버튼복제
                //
                // 서비스 버튼 이동
                //
                if (BtnMoveItem.IsChecked == true)                                                         // Move processing
                {
                    // Check source position
                    if (sourceService == null)
                    {
                        // First click of a move: the source must be a filled slot in the current
                        // category, or nothing is kept.
                        sourceService = selectedService;

                        // selectedService was not on the selectedSubCategoryId
                        if (sourceService == null)
                        {
                            MyMessageBox.Show("Please, select correct button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            sourceService = null;
                            return;
                        }
                    }
                    else
                    {
                        // Second click of a move: the target must be empty. The source stays
                        // pending, so the user can still pick another target.
                        if (selectedService != null)
                        {
                            MyMessageBox.Show("Select a blank/empty button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                        else
                        {
                            // destService
                            string[] result = (e.Source as FrameworkElement).Name.Replace("btnSvc", "").ToArray().Select(x => x.ToString()).ToArray();
                            // The digits come from the button name. "btnSvc35" becomes "35", then
                            // the characters "3" and "5", then X=3 and Y=5. Only single-digit
                            // positions fit this parse.
                            sourceService.Service_Pos_X = Convert.ToInt32(result[0]);
                            sourceService.Service_Pos_Y = Convert.ToInt32(result[1]);

                            // update
                            sourceService.Service_Category_Id = category.Category_id;
                            // The target category is whatever is selected at the second click.
                            // Switching sub categories between the two clicks therefore moves the
                            // service to the other category. sourceService is the same object held
                            // in pos.serviceList, so the refresh shows the change without
                            // reloading.
                            sourceService.updateServiceToDB();

                            // refresh button
                            refreshServiceData();

                            sourceService = null;
                            // Clears the pending source and turns the toggle off, so the next
                            // click opens the editor again.
                            BtnMoveItem.IsChecked = false;
                        }
                    }
                }
                //
                // 버튼 복제
                //
                else if (BtnCopyItem.IsChecked == true)                                                    // Copy processing
                {
                    // Check source position
                    if (sourceService == null)
                    {
                        // First click of a copy. It follows the same rules as a move: a filled
                        // slot is required.
                        sourceService = selectedService;

                        // selectedService was not on the selectedSubCategoryId
                        if (sourceService == null)
                        {
                            MyMessageBox.Show("Select the button you would like to \"copy\".", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            sourceService = null;
                            return;
                        }
                    }
                    else
                    {
                        if (selectedService != null)
                        {
                            MyMessageBox.Show("Select a blank/empty button.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                        else
                        {
                            // Destination
                            string[] result = (e.Source as FrameworkElement).Name.Replace("btnSvc", "").ToArray().Select(x => x.ToString()).ToArray();

                            // Clone a object
                            Service cloneSvc = new Service();
                            // Clone copies the source, and only position, category and added date
                            // are changed afterwards. The original service is left as it was.
                            cloneSvc = (Service)sourceService.Clone();

                            // destination position
                            cloneSvc.Service_Pos_X = Convert.ToInt32(result[0]);
                            cloneSvc.Service_Pos_Y = Convert.ToInt32(result[1]);

                            // update
                            cloneSvc.Service_Category_Id = category.Category_id;
                            cloneSvc.Service_added_date = DateTime.Now;

                            // Add
                            cloneSvc.addServiceToDB();
                            // Added to the in-memory list as well as the database, so loadButtons
                            // can show it at once.
                            pos.serviceList.Add(cloneSvc);

                            // refresh button
                            refreshServiceData();

                            sourceService = null;
                            BtnCopyItem.IsChecked = false;
                        }
                    }
                }
                #endregion
                else                                                                                       // selectedService processing
                {
                    // Editor mode: an existing service is edited in place, or an empty slot starts
                    // a new service at that position.
                    if (category != null)
                    {
                        ManagementServiceEditWindow serviceEditWindow = new ManagementServiceEditWindow();
                        serviceEditWindow.pos = pos;
                                                
                        // service
                        if (selectedService != null)
                        {
                            // For a filled slot, the position comes from the service itself.
                            serviceEditWindow.selectedService = selectedService;
                            serviceEditWindow.servicePositionX = selectedService.Service_Pos_X;
                            serviceEditWindow.servicePositionY = selectedService.Service_Pos_Y;
                        }
                        else
                        {
                            // button position, (x, y)
                            string[] result = (e.Source as FrameworkElement).Name.ToArray().Select(x => x.ToString()).ToArray();
                            // Walks the name one character at a time, keeping the last two
                            // character codes. For "btnSvc35" it ends with posX='3' and posY='5',
                            // and subtracting '0' gives posX=3 and posY=5, so servicePositionX
                            // gets 3, the column digit, matching how names are built elsewhere.
                            int posX = -1, posY = -1;

                            foreach (string c in result)
                            {
                                posX = posY;
                                posY = char.Parse(c);
                            }

                            posY -= '0';
                            posX -= '0';

                            serviceEditWindow.servicePositionX = posX;
                            serviceEditWindow.servicePositionY = posY;
                        }
                                                
                        // category id
                        serviceEditWindow.category_id = category.Category_id;

                        // Format : Top Category > Sub Category
                        serviceEditWindow.topCategoryName = pos.categoryList.Find(x => x.Category_id == category.Parent_id).Category_name;
                        // The editor header is built as "Top > Sub": the top name is found by
                        // looking up the selected category's parent id.
                        serviceEditWindow.subCategoryName = category.Category_name;
                        
                        // Shown modally. DialogResult true means the editor saved a change, and
                        // the grid is repainted.
                        serviceEditWindow.ShowDialog();

                        // Service Edit
                        if (serviceEditWindow.DialogResult == true)
                        {
                            refreshServiceData();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the three modes is reported in a message box instead of closing
                // the window.
                MyMessageBox.Show(ex.Message, (MyMessageBox.STR_ERROR + " : " + "btnServiceExcute_Click"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// 서비스 화면 리셋
        /// </summary>
        private void refreshServiceData()
        {
            // Repaints the grid from selectedCategory and clears any pending category-edit flags
            // and button name.
            putServiceToButton();
            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
            pushedBtnName = string.Empty;
        }

        #endregion

        #region Category Button
        private void BtnAddTopCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Marks add mode before the editor opens. No category is passed, so the editor
                // starts blank.
                pushedBtnName = "btnAdd";
                pushedBtnAdd = true;

                ProcessCategoryModify();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, (MyMessageBox.STR_ERROR + " : " + "BtnAddTopCategory_Click"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void BtnAddSubCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the same add state as the top add button. The editor receives no hint about
                // which panel the request came from.
                pushedBtnName = "btnAdd";
                pushedBtnAdd = true;

                ProcessCategoryModify();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, (MyMessageBox.STR_ERROR + " : " + "BtnAddSubCategory_Click"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Category 변경
        /// </summary>
        /// <param name="category"></param>
        private void ProcessCategoryModify(Category category = null)
        {
            try
            {
                // Opened with Show, not ShowDialog, so this window stays usable. The rebuild
                // instead runs from the Closed event. Callers clear the pushed flags right after
                // this returns, and that is safe only because pushedBtnName has already been
                // copied into the editor.
                ManagementCategoryEditWindow newWindow = new ManagementCategoryEditWindow();

                newWindow.pos = pos;                                                              // Need posid
                newWindow.pushedButtonName = pushedBtnName;
                // Both lists are passed by reference. classifyCategory later clears and refills
                // these same list objects.
                newWindow.subCategoryList = subCategoryList;                                      // to sortorder
                newWindow.topCategoryList = topCategoryList;                                      // to sortorder
                newWindow.Closed += refreshCategoryData;

                if (category != null)
                {
                    newWindow.category_id = category.Category_id;
                    newWindow.selectedCategory = category;
                }

                newWindow.Show();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, (MyMessageBox.STR_ERROR + " : " + "ProcessCategoryModify"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// 서비스 화면 리셋
        /// </summary>
        private void refreshCategoryData(object sender, EventArgs e)
        {
            // Re-sorts and re-splits pos.categoryList, since the editor may have added or renamed
            // entries, then rebuilds all buttons. Because selectedCategory is kept, the same top
            // category stays selected.
            classifyCategory();
            putButtons();
            pushedBtnAdd = pushedBtnEdit = pushedBtnDelete = false;
        }
        #endregion

        #region Button Action (Move, Copy)
        /// <summary>
        /// 버튼 이동 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMoveItem_Click(object sender, RoutedEventArgs e)
        {
            // Only one of Move and Copy may be active at a time, so switching Move clears the Copy
            // toggle. The grid handler reads IsChecked to choose its mode.
            if (BtnMoveItem.IsPressed == true) pushedMoveButton = true;
            else pushedMoveButton = false;

            BtnCopyItem.IsChecked = false;
            pushedCopyButton = false;
            sourceService = null;
        }

        /// <summary>
        /// 버튼 복제 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCopyItem_Click(object sender, RoutedEventArgs e)
        {
            // Switching Copy clears the Move toggle, for the same one-mode-at-a-time rule.
            if (BtnCopyItem.IsPressed == true) pushedCopyButton = true;
            else pushedCopyButton = false;

            // Set MoveItem false value
            BtnMoveItem.IsChecked = false;
            pushedMoveButton = false;
            sourceService = null;
        }

        #endregion
    }
}
