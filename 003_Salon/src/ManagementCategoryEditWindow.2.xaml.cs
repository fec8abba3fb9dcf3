/*
 * Code-behind for a window that adds, edits or deletes a sales category, either top-level
 * (Parent_id 0) or a subcategory under a parent, working on the shared list in pos.categoryList.
 * Before showing the window, the caller sets pos, category_id, selectedCategory, pushedButtonName
 * and topCategoryList. On load, setDataLayout chooses which controls are visible from
 * pushedButtonName, the category's Parent_id and the radio buttons, and records the choice in
 * currentStatus. addCategory and updateCategory later read currentStatus to decide which name box
 * to use. btnClickExcute sends each action button to its operation, which writes to the database
 * through Category methods, keeps pos.categoryList in step, and closes the window on success. The
 * color text boxes, the color pickers and the preview button stay in sync through the TextChanged
 * handlers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for ManagementCategoryEditWindow.xaml
    /// </summary>
    public partial class ManagementCategoryEditWindow : Window
    {
        /// <summary>
        /// Shared model. categoryList and serviceList are read here, and categoryList is changed in
        /// place: entries are added, edited and removed, so the caller sees the changes after the
        /// window closes.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Id of the category being edited or deleted. setDataLayout, updateCategory and
        /// deleteCategory each look it up again in pos.categoryList.
        /// </summary>
        public int category_id;

        /// <summary>
        /// dataLoad previews this category when it is not null and otherwise sets default colors.
        /// updateCategory excludes its id from the duplicate-name check.
        /// </summary>
        public Category selectedCategory;
        /// <summary>
        /// "btnAdd" puts the window in add mode. Any other value means edit mode, where category_id
        /// must match an entry in pos.categoryList.
        /// </summary>
        public String pushedButtonName;

        /// <summary>
        /// Items for the parent combo box. addCategory casts the selected item back to Category to
        /// read the new subcategory's Parent_id.
        /// </summary>
        public List<Category> topCategoryList;
        public List<Category> subCategoryList;

        /// <summary>
        /// Layout mode chosen by setDataLayout: 1 adds a top category, 2 adds a subcategory, 3
        /// edits a top category, 10 edits a subcategory. It is -1 when no branch applies, and in
        /// that case neither addCategory nor updateCategory reads a name box.
        /// </summary>
        private int currentStatus = -1;

        public ManagementCategoryEditWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// setDataLayout runs first so that edit mode fills the name, color and sort fields.
        /// dataLoad then binds the parent combo box and applies the preview colors.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            setDataLayout();
            dataLoad();
        }

        private void dataLoad()
        {
            try
            {
                comBoxTopCategoryName.ItemsSource = topCategoryList;
                comBoxTopCategoryName.DisplayMemberPath = "Category_name";

                var bc = new BrushConverter();

                // The choice depends on whether selectedCategory is null, not on pushedButtonName,
                // so an add-mode caller is expected to leave it null to get the default colors.
                if (selectedCategory != null)
                {
                    if (!string.IsNullOrEmpty(selectedCategory.Category_backgroundcolor)  && !string.IsNullOrEmpty(selectedCategory.Category_backgroundcolor))
                    {
                        // BrushConverter accepts named colors such as "Red" as well as hex
                        // strings. A value it cannot parse throws and ends in the catch below,
                        // which leaves the rest of the preview unset.
                        var bgColor = bc.ConvertFromString(selectedCategory.Category_backgroundcolor) as SolidColorBrush;
                        BtnPreview.Background = new SolidColorBrush(bgColor.Color);
                    }

                    if (!string.IsNullOrEmpty(selectedCategory.Category_fontcolor) && !string.IsNullOrEmpty(selectedCategory.Category_fontcolor))
                    {
                        var fontColor = bc.ConvertFromString(selectedCategory.Category_fontcolor) as SolidColorBrush;
                        BtnPreview.Foreground = new SolidColorBrush(fontColor.Color);
                    }

                    BtnPreview.Content = new TextBlock { Text = selectedCategory.Category_name, TextWrapping = TextWrapping.Wrap };
                }
                else
                {
                    // Setting these texts raises the color TextChanged handlers, which paint the
                    // swatch buttons and the preview white on black.
                    TxtBoxBGColor.Text = "White";
                    TxtBoxFGColor.Text = "Black";
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : dataLoad");
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //gridSelectCategory : 1st, 2nd category
        //grid1stCategory    : 1st category
        //grid2ndCategory    : sub category

        private void setDataLayout()
        {
            // Rebuilds visibility and currentStatus from scratch on every call: at load, and again
            // whenever a category radio button is checked. In edit mode it also copies the stored
            // category into the fields. Any exception, for example an edit-mode category_id with
            // no match, is shown in a message box instead of propagating.
            try
            {
                currentStatus = -1;

                // In add mode category_ may be null. Only the edit-mode branches dereference it.
                Category category_ = pos.categoryList.Find(x => x.Category_id == this.category_id);

                string category_Layout_status = "";

                if (pushedButtonName == "btnAdd")
                {
                    category_Layout_status = "";
                }
                                                            
                else
                {
                    // A Parent_id of 0 marks a top-level category. Any other value is the id of
                    // its parent.
                    if (category_.Parent_id == 0)
                    {
                        category_Layout_status = "topCategory";
                    }
                    else
                    {
                        category_Layout_status = "subCategory";
                    }
                }

                if (pushedButtonName == "btnAdd")
                {
                    // If neither radio button is checked, currentStatus stays -1 and the
                    // visibility is left as it was.
                    if (radBtnTopCategory.IsChecked == true)
                    {
                        currentStatus = 1; //add 1st category
                        gridSelectCategory.Visibility = Visibility.Visible;

                        grid1stCategory.Visibility = Visibility.Visible;
                        txtBoxTopCategoryName.Visibility = Visibility.Visible;
                        lblContTopCategoryName.Visibility = Visibility.Hidden;
                        comBoxTopCategoryName.Visibility = Visibility.Hidden;

                        grid2ndCategory.Visibility = Visibility.Collapsed;
                    }
                    else if (radBtnSubCategory.IsChecked == true)
                    {
                        currentStatus = 2; // add sub category
                        gridSelectCategory.Visibility = Visibility.Visible;

                        grid1stCategory.Visibility = Visibility.Visible;
                        txtBoxTopCategoryName.Visibility = Visibility.Hidden;
                        lblContTopCategoryName.Visibility = Visibility.Hidden;
                        comBoxTopCategoryName.Visibility = Visibility.Visible;

                        grid2ndCategory.Visibility = Visibility.Visible;
                        txtBoxSubCategoryName.Visibility = Visibility.Visible;
                        comBoxSubCategoryName.Visibility = Visibility.Hidden;
                    }
                }
                if (pushedButtonName != "btnAdd")
                {

                    // A top category shows its edit layout only while radBtnTopCategory is
                    // checked. Otherwise currentStatus stays -1.
                    if (category_Layout_status == "topCategory")
                    {
                        if (radBtnTopCategory.IsChecked == true)
                        {
                            currentStatus = 3;
                            gridSelectCategory.Visibility = Visibility.Collapsed;

                            grid1stCategory.Visibility = Visibility.Visible;
                            txtBoxTopCategoryName.Visibility = Visibility.Visible;
                            comBoxTopCategoryName.Visibility = Visibility.Hidden;
                            lblContTopCategoryName.Visibility = Visibility.Hidden;

                            grid2ndCategory.Visibility = Visibility.Collapsed;
                        }

                    }

                    if (category_Layout_status == "subCategory")
                    {

                        currentStatus = 10;
                        // Forces the subcategory radio button to match the stored record. If this
                        // changes its state, the Checked event calls setDataLayout once more. The
                        // nested call finds the button already checked, so it does not recurse
                        // again.
                        radBtnSubCategory.IsChecked = true;
                        gridSelectCategory.Visibility = Visibility.Collapsed;

                        grid1stCategory.Visibility = Visibility.Visible;
                        txtBoxTopCategoryName.Visibility = Visibility.Hidden;
                        lblContTopCategoryName.Visibility = Visibility.Visible;
                        comBoxTopCategoryName.Visibility = Visibility.Hidden;

                        grid2ndCategory.Visibility = Visibility.Visible;
                        txtBoxSubCategoryName.Visibility = Visibility.Visible;
                        comBoxSubCategoryName.Visibility = Visibility.Hidden;

                    }

                }

                if (pushedButtonName != "btnAdd")
                {
                    if (category_Layout_status == "topCategory")
                    {
                        txtBoxTopCategoryName.Text = category_.Category_name;

                    }
                    else if (category_Layout_status == "subCategory")
                    {
                        // Shows the parent's name as a read-only label, so editing never moves a
                        // subcategory to another parent.
                        lblContTopCategoryName.Content = pos.categoryList.Find(x => x.Category_id == category_.Parent_id).Category_name;
                        txtBoxSubCategoryName.Text = category_.Category_name;
                    }
                  
                    BrushConverter bc = new BrushConverter();

                    if (category_.Category_backgroundcolor != string.Empty && category_.Category_backgroundcolor != null)
                    {
                        SolidColorBrush bgColor = bc.ConvertFromString(category_.Category_backgroundcolor) as SolidColorBrush;
                        BtnBGColor.Background = new SolidColorBrush(bgColor.Color);
                        // Color.ToString writes the hex #AARRGGBB form, so a stored "White" is
                        // shown as "#FFFFFFFF". That hex form is what gets saved on update.
                        TxtBoxBGColor.Text = bgColor.Color.ToString();
                        BtnPreview.Background = new SolidColorBrush(bgColor.Color);
                    }

                    if (category_.Category_fontcolor != string.Empty && category_.Category_fontcolor != null)
                    {
                        SolidColorBrush fontColor = bc.ConvertFromString(category_.Category_fontcolor) as SolidColorBrush;
                        BtnFGColor.Background = new SolidColorBrush(fontColor.Color);
                        TxtBoxFGColor.Text = fontColor.Color.ToString();
                        BtnPreview.Foreground = new SolidColorBrush(fontColor.Color);
                    }

                    // A Sort_order of -1 is shown as an empty box. Left empty, updateCategory then
                    // assigns the next free order among siblings.
                    if (category_.Sort_order != -1)
                    {
                        txtBoxCategorySortOrder.Text = category_.Sort_order.ToString();
                    }
                    else
                    {
                        txtBoxCategorySortOrder.Text = string.Empty;
                    }

                    // Any status other than "Y", including null, shows as No.
                    if (category_.Category_status == "Y")
                    {
                        radBtnYes.IsChecked = true;

                    }
                    else
                    {
                        radBtnNo.IsChecked = true;
                    }
                }

                if (pushedButtonName == "btnAdd")
                {
                         // Add mode hides Update and Delete. Edit mode hides Add. btnClickExcute
                         // relies on this, since it dispatches on the name of the clicked button.
                         btnUpdate.Visibility = Visibility.Collapsed;
                        btnDelete.Visibility = Visibility.Collapsed;
                }
                else
                {
                        btnAdd.Visibility = Visibility.Collapsed;
                        btnUpdate.Visibility = Visibility.Visible;
                        btnDelete.Visibility = Visibility.Visible;
                    
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SetDataLayout");
            }
        }

        /// <summary>
        /// Checked can fire while InitializeComponent applies IsChecked from XAML, before the other
        /// controls exist, so the handler waits until the window is initialized.
        /// </summary>
        private void radBtnCategory_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.IsInitialized)
                return;
            if ((e.OriginalSource as RadioButton) == null)
                return;

            // Re-runs the full layout so that currentStatus matches the radio button now checked.
            this.setDataLayout();

        }

        private void btnClickExcute(object sender, RoutedEventArgs e)
        {
            bool returnResult = false;

            // Chooses the operation from the x:Name of the clicked element. A name that no case
            // matches leaves returnResult false.
            switch ((e.Source as FrameworkElement).Name)
            {
                case "btnAdd":
                    returnResult = addCategory();
                    break;
                case "btnUpdate":
                    returnResult = updateCategory();
                    break;

                case "btnDelete":
                    returnResult = deleteCategory();
                    break;
            }

            if (returnResult)
            {
                // The window closes only when the operation reports success. A failed save or a
                // cancelled confirmation leaves the window open for another try.
                this.Close();
            }
        }

        private bool checkAvailableModify()
        {
            return false;
        }

        /// <summary>
        /// Builds a new Category from the form, checks it for duplicates, inserts it into the
        /// database, and only then appends it to pos.categoryList. Returns true only when the
        /// database insert succeeds.
        /// </summary>
        private bool addCategory()
        {
            bool retResult = false;
            Category selectedCategory = null;

            // Case-insensitive match against every category regardless of parent. "hair" is
            // rejected if "Hair" exists anywhere, under any parent, or as a top category.
            if (currentStatus == 1)
                selectedCategory = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxTopCategoryName.Text.ToUpper());
            else if (currentStatus == 2)
                selectedCategory = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxSubCategoryName.Text.ToUpper());

            if (selectedCategory != null)
            {
                MyMessageBox.Show("Duplicated Category name!");
                return false;
            }

            if (this.validCategoryTextBox() == false)
            {
                // validCategoryTextBox always returns true, so this early return is never taken.
                return retResult;
            }
            try
            {
                // 1. 입력 value를 객체에 담는다.
                Category selectCategory = new Category();

                if (currentStatus == 1)
                {
                    selectCategory.Parent_id = 0;
                    selectCategory.Category_name = txtBoxTopCategoryName.Text;
                }
                if (currentStatus == 2)
                {
                    selectCategory.Category_name = txtBoxSubCategoryName.Text;
                    // A subcategory takes its parent from the combo box. With nothing selected,
                    // the cast gives null, and reading Category_id throws into the catch below.
                    selectCategory.Parent_id = ((Category)comBoxTopCategoryName.SelectedItem).Category_id;
                }

                if (selectCategory.Parent_id != 0)
                {
                    selectCategory.Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectCategory.Parent_id).Category_name;
                }
                else
                {
                    // Top categories get the literal "Parent Category" as their parent name.
                    // updateCategory writes the same literal.
                    selectCategory.Parent_category_name = "Parent Category";
                }

                BrushConverter bc = new BrushConverter();
                if (TxtBoxFGColor.Text != string.Empty)
                {
                    selectCategory.Category_fontcolor = TxtBoxFGColor.Text;
                }

                if (TxtBoxBGColor.Text != string.Empty)
                {
                    selectCategory.Category_backgroundcolor = TxtBoxBGColor.Text;
                }

                // A typed sort order must parse as an integer. Otherwise Convert.ToInt32 throws
                // and the catch reports it.
                if (txtBoxCategorySortOrder.Text != string.Empty)
                {
                    selectCategory.Sort_order = Convert.ToInt32(txtBoxCategorySortOrder.Text);
                }
                else
                {
                    // When empty, the new category goes after its siblings. With no sibling it
                    // gets 0. With siblings at 0, 2 and 5, Max gives 5, so it gets 6.
                    if (pos.categoryList.Find(x => x.Parent_id == selectCategory.Parent_id) == null)
                    {
                        selectCategory.Sort_order = 0;
                    }
                    else
                    {
                        selectCategory.Sort_order = pos.categoryList.FindAll(x => x.Parent_id == selectCategory.Parent_id).Max(x => x.Sort_order) + 1;
                    }
                }

                selectCategory.Date_added = DateTime.Now;
                selectCategory.Last_modified = DateTime.Now;

                // Active only when Yes is checked and No is not. Every other combination stores
                // "N".
                if (radBtnYes.IsChecked == true && radBtnNo.IsChecked == false)
                {
                    selectCategory.Category_status = "Y";
                }
                else
                {
                    selectCategory.Category_status = "N";
                }


                // 2. isAvailable
                if (isAvailabeAddCategory(selectCategory))
                {
                    if (selectCategory.addCategoryToDB())
                    {
                        // Added to the in-memory list only after the database insert succeeds, so
                        // a failed insert leaves the list unchanged. No message is shown for that
                        // case here.
                        pos.categoryList.Add(selectCategory);

                        retResult = true;
                    }
                }
                else
                {
                    MyMessageBox.Show("Category cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : addCategory");
            }

            return retResult;
        }

        /// <summary>
        /// Linear scan that refuses a category whose exact name, compared case-sensitively, already
        /// exists under the same Parent_id.
        /// </summary>
        private bool isAvailabeAddCategory(Category selectedCategory)
        {
            bool ret = true;
            foreach (Category category in pos.categoryList)
            {
                if (category.Category_name == selectedCategory.Category_name && category.Parent_id == selectedCategory.Parent_id)
                {
                    ret = false;
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// Always allows the update, so updateCategory only depends on the database result.
        /// </summary>
        private bool isAvailabeUpdateCategory(Category selectedCategory)
        {
            return true;
        }

        //*. 카테고리를 삭제하려는데, 해당 카테고리에 등록된 서비스나 하위카테고리가 있다면
        private bool isAvailabeDeleteCategory(Category selectedCategory)
        {
            // Refuses deletion when any service points at this category id, or when a subcategory
            // has it as its parent.
            bool ret = true;
            //1. check Service
            foreach (Service service in pos.serviceList)
            {
                if (service.Service_Category_Id == selectedCategory.Category_id)
                {
                    ret = false;
                    return ret;
                }
            }

            //2. check Subcategory
            foreach(Category category in pos.categoryList)
            {
                if (category.Parent_id == 0)
                {
                    // The Find does not use the loop variable, so it gives the same answer on
                    // every top-level row. The result is false when a child of selectedCategory
                    // exists and the list holds at least one top-level category.
                    Category sub = pos.categoryList.Find(x => x.Parent_id == selectedCategory.Category_id);

                    if (sub != null)
                    {
                        ret = false;
                        return ret;
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Edits the live Category object in pos.categoryList in place and saves it. If the save is
        /// refused or fails, it puts the snapshotted values back, so the shared list does not keep
        /// unsaved edits.
        /// </summary>
        private bool updateCategory()
        {
            bool retResult = false;

            Category selectedCategory = null;

            // The local selectedCategory hides the field, so this. is needed to exclude the edited
            // category's own id. Without it, keeping the same name would be reported as a
            // duplicate.
            if(currentStatus == 3)
                selectedCategory = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxTopCategoryName.Text.ToUpper() && x.Category_id != this.selectedCategory.Category_id);
            if(currentStatus == 10)
                selectedCategory = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxSubCategoryName.Text.ToUpper() && x.Category_id != this.selectedCategory.Category_id);

            if (selectedCategory != null)
            {
                MyMessageBox.Show("Duplicated Category name!");
                return false;
            }

            if (this.validCategoryTextBox() == false)
            {

                return retResult;
            }

            try
            {
                // The record edited comes from category_id, while the duplicate exclusion uses the
                // selectedCategory field. Both should refer to the same category.
                Category selectCategory = pos.categoryList.Find(x => x.Category_id == this.category_id);

                // Snapshot of every field this method may change. Parent_id and Date_added are
                // never changed here, so they are not saved.
                var oldName = selectCategory.Category_name;
                var oldFontcolor = selectCategory.Category_fontcolor;
                var oldBackgroundcolor = selectCategory.Category_backgroundcolor;
                var oldSortOrder = selectCategory.Sort_order;
                var oldLastModified = selectCategory.Last_modified;
                var oldStatus = selectCategory.Category_status;
                var oldParentName = selectCategory.Parent_category_name;

                // 1. 입력 value를 객체에 담는다.
                if (currentStatus == 3)
                {
                    selectCategory.Category_name = txtBoxTopCategoryName.Text;
                }
                if (currentStatus == 10)
                {
                    selectCategory.Category_name = txtBoxSubCategoryName.Text;
                }

                if (TxtBoxFGColor.Text != string.Empty)
                {
                    selectCategory.Category_fontcolor = TxtBoxFGColor.Text;
                }

                if (TxtBoxBGColor.Text != string.Empty)
                {
                    selectCategory.Category_backgroundcolor = TxtBoxBGColor.Text;
                }

                if (txtBoxCategorySortOrder.Text != string.Empty)
                {
                    selectCategory.Sort_order = Convert.ToInt32(txtBoxCategorySortOrder.Text);
                }
                else
                {
                    // The Max includes this category itself. With siblings at 0 and 1 and this one
                    // at 4, the empty box gives 5.
                    selectCategory.Sort_order = pos.categoryList.FindAll(x => x.Parent_id == selectCategory.Parent_id).Max(x => x.Sort_order) + 1;
                }

                selectCategory.Last_modified = DateTime.Now;

                if (radBtnYes.IsChecked == true && radBtnNo.IsChecked == false)
                {
                    selectCategory.Category_status = "Y";
                }
                else
                {
                    selectCategory.Category_status = "N";
                }

                if (selectCategory.Parent_id != 0)
                {
                    selectCategory.Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectCategory.Parent_id).Category_name;
                }
                else
                {
                    selectCategory.Parent_category_name = "Parent Category";
                }


                // 2. isAvailable
                if (isAvailabeUpdateCategory(selectCategory))
                {
                    if (selectCategory.updateCategoryToDB())
                    {
                        retResult = true;
                    }
                }
                else
                {
                    MyMessageBox.Show("Category cannot be updated.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

                // Covers both a refused update and a failed database write.
                if (!retResult)
                {
                    selectCategory.Category_name = oldName;
                    selectCategory.Category_fontcolor = oldFontcolor;
                    selectCategory.Category_backgroundcolor = oldBackgroundcolor;
                    selectCategory.Sort_order = oldSortOrder;
                    selectCategory.Last_modified = oldLastModified;
                    selectCategory.Category_status = oldStatus;
                    selectCategory.Parent_category_name = oldParentName;
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Update a Category");
            }

            return retResult;
        }

        /// <summary>
        /// Asks for confirmation, checks dependencies, deletes from the database, then removes the
        /// entry from pos.categoryList. Cancelling returns false, so the window stays open.
        /// </summary>
        private bool deleteCategory()
        {
            bool retResult = false;

            if (MyMessageBox.Show("Are you sure you want to remove this item? It will be deleted from the database.", MyMessageBox.STR_QUESTION, MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return retResult;
            }

            try
            {
                Category selectCategory = pos.categoryList.Find(x => x.Category_id == this.category_id);

                // 1. isAvailable
                if (isAvailabeDeleteCategory(selectCategory))
                {
                    if (selectCategory.deleteCategoryToDB())
                    {
                        // RemoveAll by id drops every in-memory entry with that id, not just the
                        // first.
                        pos.categoryList.RemoveAll(x => x.Category_id == selectCategory.Category_id);


                        // The cloud copy is removed only after the database delete succeeded, and
                        // only when the global setting is the string "1". Its result is not
                        // checked.
                        if (Global.UseCloudingReport == "1")
                        {
                            selectCategory.deleteCategoryToCloud(selectCategory.Category_id);
                        }

                        retResult = true;
                    }
                }
                else
                {
                    MyMessageBox.Show("This category cannot be removed. There are services listed under this category.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Delete a Category");
            }

            return retResult;
        }

        /// <summary>
        /// No field checks are made, so callers always proceed to their other checks.
        /// </summary>
        private bool validCategoryTextBox()
        {
            bool result = true;

            return result;
        }

        /// <summary>
        /// Touch input for text boxes. On focus it opens the modal keyboard popup with the current
        /// text and writes its inputText back. That write raises the box's TextChanged handlers.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)sender).Name;
            string curText = ((TextBox)sender).Text;
            PopupKeyboardWindow popupKeyboardWindow = new PopupKeyboardWindow();
            popupKeyboardWindow.pos = pos;
            popupKeyboardWindow.inputText = curText;
            popupKeyboardWindow.ShowDialog();

            ((TextBox)sender).Text = popupKeyboardWindow.inputText;

            // Moving focus to btnClose takes focus away from the text box. Focusing the box again
            // then raises this handler once more and reopens the keyboard.
            btnClose.Focusable = true;
            btnClose.Focus();

        }

        #region ColorPicker
        /// <summary>
        /// Lets the user pick the font color. Preview foreground, swatch button and hex text all
        /// change together only when the dialog returns true.
        /// </summary>
        private void BtnFGColor_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popupGetColorWindow = new PopupGetColorWindow();
            popupGetColorWindow.ShowDialog();

            if (popupGetColorWindow.DialogResult == true)
            {
                BtnPreview.Foreground = new SolidColorBrush(popupGetColorWindow.selectedColor);
                BtnFGColor.Background = new SolidColorBrush(popupGetColorWindow.selectedColor);
                // SolidColorBrush.ToString gives the #AARRGGBB hex form, which BrushConverter can
                // parse back. This is the text saved as Category_fontcolor.
                TxtBoxFGColor.Text = new SolidColorBrush(popupGetColorWindow.selectedColor).ToString();
            }

        }

        /// <summary>
        /// Same flow as the font picker, but it sets the preview background and the text saved as
        /// Category_backgroundcolor.
        /// </summary>
        private void BtnBGColor_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popupGetColorWindow = new PopupGetColorWindow();
            popupGetColorWindow.ShowDialog();

            if (popupGetColorWindow.DialogResult == true)
            {
                BtnPreview.Background = new SolidColorBrush(popupGetColorWindow.selectedColor);
                BtnBGColor.Background = new SolidColorBrush(popupGetColorWindow.selectedColor);
                TxtBoxBGColor.Text = new SolidColorBrush(popupGetColorWindow.selectedColor).ToString();

            }
        }

        /// <summary>
        /// Parses whatever is in the box, whether typed, set by the picker or loaded from the
        /// record, and repaints the font swatch and preview. Text BrushConverter cannot parse
        /// raises a message box and leaves the colors unchanged.
        /// </summary>
        private void TxtBoxFGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            BrushConverter bc = new BrushConverter();
            try
            {
                SolidColorBrush brush = bc.ConvertFromString(((TextBox)sender).Text) as SolidColorBrush;
                BtnFGColor.Background = new SolidColorBrush(brush.Color);
                BtnPreview.Foreground = new SolidColorBrush(brush.Color);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : TxtBoxFGColor_TextChanged");
            }

        }

        /// <summary>
        /// Background counterpart of the font handler. Invalid color text raises a message box and
        /// leaves the colors as they were.
        /// </summary>
        private void TxtBoxBGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            BrushConverter bc = new BrushConverter();
            try
            {
                SolidColorBrush brush = bc.ConvertFromString(((TextBox)sender).Text) as SolidColorBrush;
                BtnBGColor.Background = new SolidColorBrush(brush.Color);
                BtnPreview.Background = new SolidColorBrush(brush.Color);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : TxtBoxBGColor_TextChanged");
            }
        }

        #endregion

        /// <summary>
        /// The preview label follows the name box for the checked radio button. In subcategory mode
        /// it shows the subcategory's name, not the parent's.
        /// </summary>
        private void BtnContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (radBtnTopCategory.IsChecked == true)
            {
                BtnPreview.Content = new TextBlock { Text = txtBoxTopCategoryName.Text, TextWrapping = TextWrapping.Wrap };

            }
            else if (radBtnSubCategory.IsChecked == true)
            {
                BtnPreview.Content = new TextBlock { Text = txtBoxSubCategoryName.Text, TextWrapping = TextWrapping.Wrap };
            }
        }
    }
}
