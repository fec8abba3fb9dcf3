/*
 * Drives the category dialog for adding, editing or deleting a category. The caller sets pos,
 * category_id, selectedCategory, pushedButtonName and topCategoryList before the window loads. On
 * load, setDataLayout derives a mode from the pushed button and the category's Parent_id, then
 * shows or hides the matching name, parent and action controls and fills them from the cached
 * category. dataLoad then binds the parent combo box and paints the preview button. The Add,
 * Update and Delete buttons all pass through btnClickExcute, and each action checks
 * pos.categoryList, writes through the Category object's database calls and keeps the in-memory
 * list in step.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SalonDB;
using System.Transactions;
using Control = System.Windows.Controls.Control;
using DataGrid = System.Windows.Controls.DataGrid;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using TabControl = System.Windows.Controls.TabControl;

namespace Salon
{
    /// <summary>
    /// ManagementCategoryEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementCategoryEditWindow : Window
    {
        /// <summary>
        /// Shared program state. Its categoryList is read as soon as the window loads, so this must
        /// be assigned before the window is shown.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Id of the category being edited; setDataLayout, updateCategory and deleteCategory each
        /// look it up in pos.categoryList. In Add mode the lookup result is never dereferenced, so
        /// an id that matches nothing does no harm there.
        /// </summary>
        public int category_id;
        /// <summary>
        /// Supplies the preview colours and name in dataLoad. updateCategory also uses its id to
        /// exclude this row from the duplicate-name search, while the row it actually changes is
        /// the one found by category_id.
        /// </summary>
        public Category selectedCategory;
        /// <summary>
        /// "btnAdd" selects Add mode; any other value is treated as editing the existing category.
        /// </summary>
        public String pushedButtonName;
        /// <summary>
        /// Items source for the parent combo box; the selected item's Category_id becomes the
        /// Parent_id of a new sub-category.
        /// </summary>
        public List<Category> topCategoryList;
        public List<Category> subCategoryList;

        /// <summary>
        /// Mode code set by setDataLayout: 1 adds a top category, 2 adds a sub-category, 3 edits a
        /// top category, 10 edits a sub-category, and -1 means no mode matched. The add and update
        /// methods read it to decide which name text box to use.
        /// </summary>
        int currentStatus = -1;

        public ManagementCategoryEditWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        #region Initialization

        /// <summary>
        /// The caller's fields are read here rather than in the constructor, so they only need to
        /// be assigned between construction and showing. The layout runs first, and dataLoad then
        /// repaints the preview from selectedCategory.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            setDataLayout();
            dataLoad();
        }

        /// <summary>
        /// With a selectedCategory, paints the preview from its stored colour strings and its name.
        /// Without one, writes named colours into the colour boxes, and their TextChanged handlers
        /// turn those names into brushes for the colour buttons and the preview.
        /// </summary>
        private void dataLoad()
        {
            try
            {
                comBoxTopCategoryName.ItemsSource = topCategoryList;
                comBoxTopCategoryName.DisplayMemberPath = "Category_name";

                SolidColorBrush brush;
                BrushConverter converter = new BrushConverter();

                if (selectedCategory != null)
                {
                    if (!string.IsNullOrEmpty(selectedCategory.Category_backgroundcolor) && !string.IsNullOrEmpty(selectedCategory.Category_backgroundcolor))
                    {
                        // BrushConverter accepts colour names and "#AARRGGBB" strings; any text it
                        // cannot parse throws, and the catch below reports the error.
                        brush = converter.ConvertFromString(selectedCategory.Category_backgroundcolor) as SolidColorBrush;
                        BtnPreview.Background = new SolidColorBrush(brush.Color);
                    }

                    if (!string.IsNullOrEmpty(selectedCategory.Category_fontcolor) && !string.IsNullOrEmpty(selectedCategory.Category_fontcolor))
                    {
                        brush = converter.ConvertFromString(selectedCategory.Category_fontcolor) as SolidColorBrush;
                        BtnPreview.Foreground = new SolidColorBrush(brush.Color);
                    }

                    // A wrapping TextBlock keeps long names inside the fixed-width preview button.
                    BtnPreview.Content = new TextBlock { Text = selectedCategory.Category_name, TextWrapping = TextWrapping.Wrap };
                }
                else
                {
                    TxtBoxBGColor.Text = "White";
                    TxtBoxFGColor.Text = "Black";
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : dataLoad", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        /// <summary>
        /// Runs on load and again whenever a category-type radio button is checked, so it first
        /// resets currentStatus and then rebuilds the mode from scratch.
        /// </summary>
        private void setDataLayout()
        {
            try
            {
                currentStatus = -1;

                // May be null in Add mode; it is only dereferenced on the edit paths.
                Category category = this.pos.categoryList.Find(x => x.Category_id == this.category_id);

                String categoryType = null;
                // A Parent_id of 0 marks a top-level category, the same rule addCategory uses when
                // it creates one.
                if (pushedButtonName == "btnAdd")
                {
                    categoryType = null;
                }
                else if (category.Parent_id == 0)
                {
                    categoryType = "topCategory";
                }
                else
                {
                    categoryType = "subCategory";
                }

                // In Add mode the radio buttons decide the kind of category. A top category takes
                // its name from the first text box. A sub-category takes its parent from the combo
                // box and its name from the second row.
                if (pushedButtonName == "btnAdd")
                {
                    if (radBtnTopCategory.IsChecked == true)
                    {
                        currentStatus = 1;
                        gridSelectCategory.Visibility = Visibility.Visible;
                        grid1stCategory.Visibility = Visibility.Visible;
                        txtBoxTopCategoryName.Visibility = Visibility.Visible;
                        lblContTopCategoryName.Visibility = Visibility.Hidden;
                        comBoxTopCategoryName.Visibility = Visibility.Hidden;
                        grid2ndCategory.Visibility = Visibility.Collapsed;
                    }
                    else if (radBtnSubCategory.IsChecked == true)
                    {
                        currentStatus = 2;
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
                // In edit mode the type selector is collapsed, so the kind of category cannot
                // change. A sub-category shows its parent's name as a read-only label.
                if (pushedButtonName != "btnAdd")
                {
                    // The XAML checks radBtnTopCategory by default, so editing a top category
                    // reaches this branch on the first load.
                    if (categoryType == "topCategory" && radBtnTopCategory.IsChecked == true)
                    {
                        currentStatus = 3;
                        gridSelectCategory.Visibility = Visibility.Collapsed;
                        grid1stCategory.Visibility = Visibility.Visible;
                        txtBoxTopCategoryName.Visibility = Visibility.Visible;
                        lblContTopCategoryName.Visibility = Visibility.Hidden;
                        comBoxTopCategoryName.Visibility = Visibility.Hidden;
                        grid2ndCategory.Visibility = Visibility.Collapsed;
                    }
                    else if (categoryType == "subCategory")
                    {
                        currentStatus = 10;
                        // Checking the box raises radBtnCategory_Checked, which runs setDataLayout
                        // once more. That nested run takes this same branch, and because IsChecked
                        // is already true it raises no further event.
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
                    if (categoryType == "topCategory")
                    {
                        txtBoxTopCategoryName.Text = category.Category_name;
                    }
                    else if (categoryType == "subCategory")
                    {                        
                        // If no category has this Parent_id, Find returns null, and the resulting
                        // exception is shown by the catch below.
                        lblContTopCategoryName.Content = this.pos.categoryList.Find(x => x.Category_id == category.Parent_id).Category_name;
                        txtBoxSubCategoryName.Text = category.Category_name;
                    }

                    BrushConverter converter = new BrushConverter();
                    SolidColorBrush brush;

                    // Each colour is parsed and written back through Color.ToString, which
                    // normalises it: "White" becomes "#FFFFFFFF". Setting the text box also fires
                    // its TextChanged handler, which repaints the same buttons.
                    if (category.Category_backgroundcolor != string.Empty && category.Category_backgroundcolor != null)
                    {
                        brush = converter.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                        BtnBGColor.Background = new SolidColorBrush(brush.Color);
                        TxtBoxBGColor.Text = brush.Color.ToString();
                        BtnPreview.Background = new SolidColorBrush(brush.Color);
                    }
                    if (category.Category_fontcolor != string.Empty && category.Category_fontcolor != null)
                    {
                        brush = converter.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                        BtnFGColor.Background = new SolidColorBrush(brush.Color);
                        TxtBoxFGColor.Text = brush.Color.ToString();
                        BtnPreview.Foreground = new SolidColorBrush(brush.Color);
                    }

                    // A Sort_order of -1 is shown as an empty box.
                    if (category.Sort_order != -1)
                        txtBoxCategorySortOrder.Text = category.Sort_order.ToString();
                    else
                        txtBoxCategorySortOrder.Text = string.Empty;

                    // "Y" means active; any other value selects No.
                    if (category.Category_status == "Y")
                        radBtnYes.IsChecked = true;
                    else
                        radBtnNo.IsChecked = true;
                }

                // Only the buttons that fit the mode stay visible, so btnClickExcute never
                // receives an action that does not apply.
                if (pushedButtonName == "btnAdd")
                {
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
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SetDataLayout", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void radBtnCategory_Checked(object sender, RoutedEventArgs e)
        {
            // The XAML sets IsChecked on radBtnTopCategory, which raises Checked while the window
            // is still being built. This guard keeps the layout from running before that finishes.
            if (!this.IsInitialized)
                return;

            if (e.OriginalSource is RadioButton)
            {
                RadioButton selectedRadio = e.OriginalSource as RadioButton;
                setDataLayout();
            }
        }

        /// <summary>
        /// Dispatches on the Name of the clicked element. The window closes only when the action
        /// returns true, so a failed or cancelled action leaves the dialog open for another try.
        /// </summary>
        private void btnClickExcute(object sender, RoutedEventArgs e)
        {
            bool isFinished = false;
            FrameworkElement fe = e.Source as FrameworkElement;
            switch (fe.Name)
            {
                case "btnAdd":
                    isFinished = addCategory();
                    break;
                case "btnUpdate":
                    isFinished = updateCategory();
                    break;
                case "btnDelete":
                    isFinished = deleteCategory();
                    break;
            }
            if (isFinished)
                this.Close();
        }

        private bool checkAvailableModify()
        {
            return false;
        }

        private bool addCategory()
        {
            bool isFinished = false;

            Category duplicate = null;
            if (currentStatus == 1)
            {
                // Both names are upper-cased and the parent is ignored, so an existing "Nails"
                // blocks "NAILS" under any parent.
                duplicate = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxTopCategoryName.Text.ToUpper());
            }
            else if (currentStatus == 2)
            {
                duplicate = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxSubCategoryName.Text.ToUpper());
            }

            if (duplicate != null)
            {
                MyMessageBox.Show("Duplicated Category name!");
                return false;
            }


            if (!validCategoryTextBox())
                return isFinished;

            try
            {
                Category category = new Category();

                if (currentStatus == 1)
                {
                    category.Parent_id = 0;
                    category.Category_name = txtBoxTopCategoryName.Text;
                }
                if(currentStatus == 2)
                {
                    category.Category_name = txtBoxSubCategoryName.Text;
                    // If no parent is selected, the as-cast yields null, reading Category_id
                    // throws, and the catch reports the error.
                    category.Parent_id = (comBoxTopCategoryName.SelectedItem as Category).Category_id;
                }
               

                // Stores the parent's display name on the category; top-level categories get the
                // fixed label "Parent Category".
                if (category.Parent_id != 0)
                    category.Parent_category_name = pos.categoryList.Find(x => x.Category_id == category.Parent_id).Category_name;
                else
                    category.Parent_category_name = "Parent Category";

                BrushConverter converter = new BrushConverter();

                // An empty colour box leaves that property unassigned.
                if (TxtBoxFGColor.Text != string.Empty)
                    category.Category_fontcolor = TxtBoxFGColor.Text;
                if (TxtBoxBGColor.Text != string.Empty)
                    category.Category_backgroundcolor = TxtBoxBGColor.Text;

                // Convert.ToInt32 throws on non-numeric text, which the catch reports. An empty
                // box takes the next slot among siblings: siblings ordered 0, 2 and 5 give 6, and
                // no siblings give 0.
                if (txtBoxCategorySortOrder.Text != string.Empty)
                    category.Sort_order = Convert.ToInt32(txtBoxCategorySortOrder.Text);
                else
                {
                    if (pos.categoryList.Find(x => x.Parent_id == category.Parent_id) == null)
                    {
                        category.Sort_order = 0;
                    }
                    else
                    {
                        category.Sort_order = pos.categoryList.FindAll(x => x.Parent_id == category.Parent_id).Max(x => x.Sort_order) + 1;
                    }
                }

                category.Date_added = DateTime.Now;
                category.Last_modified = DateTime.Now;

                // Status is "Y" only when Yes is checked and No is not.
                if (radBtnYes.IsChecked == true && radBtnNo.IsChecked == false)
                {
                    category.Category_status = "Y";
                }
                else
                    category.Category_status = "N";

                // The database insert runs before the cache changes, so pos.categoryList gains the
                // new entry only when addCategoryToDB reports success.
                if (isAvailabeAddCategory(category))
                {
                    if (category.addCategoryToDB())
                    {
                        pos.categoryList.Add(category);
                        isFinished = true;
                    }
                }
                else
                {
                    MyMessageBox.Show("Category cannot be added.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : addCategory", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return isFinished;
        }

        /// <summary>
        /// Matches the exact, case-sensitive name under the same Parent_id and stops at the first
        /// hit.
        /// </summary>
        private bool isAvailabeAddCategory(Category selectedCategory)
        {
            bool result = true;
            foreach(Category category in pos.categoryList)
            {
                if(category.Category_name == selectedCategory.Category_name && category.Parent_id == selectedCategory.Parent_id)
                {
                    result = false;
                    return result;
                }
            }
            return result;
        }
        private bool isAvailabeUpdateCategory(Category selectedCategory)
        {
            return true;
        }
        /// <summary>
        /// Any service whose Service_Category_Id equals this id blocks the delete.
        /// </summary>
        private bool isAvailabeDeleteCategory(Category selectedCategory)
        {
            bool result = true;
            foreach (Service service in pos.serviceList)
            {
                if (service.Service_Category_Id == selectedCategory.Category_id)
                {
                    result = false;
                    return result;
                }
            }

            // The inner search does not depend on the loop variable, so the loop only decides
            // whether that search runs at all. When the list holds at least one top-level entry,
            // any category whose Parent_id equals this id blocks the delete.
            foreach (Category category in pos.categoryList)
            {
                if (category.Parent_id == 0)
                {
                    if (pos.categoryList.Find(x => x.Parent_id == selectedCategory.Category_id) != null)
                    {
                        result = false;
                        return result;
                    }
                }
            }

            return result;
        }
        private bool updateCategory()
        {
            bool isFinished = false;
            Category duplicate = null;
            if (currentStatus == 3)
            {
                // Excluding the row's own id lets a category be saved with its name unchanged,
                // while still blocking a name another category already uses, compared without
                // regard to case.
                duplicate = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxTopCategoryName.Text.ToUpper() && x.Category_id != selectedCategory.Category_id);
            }
            else if (currentStatus == 10)
            {
                duplicate = pos.categoryList.FindLast(x => x.Category_name.ToUpper() == txtBoxSubCategoryName.Text.ToUpper() && x.Category_id != selectedCategory.Category_id);
            }
           

            if (duplicate != null)
            {
                MyMessageBox.Show("Duplicated Category name!");
                return false;
            }
            

            if (!validCategoryTextBox())
                return isFinished;

            Category category = null;
            Category backup = new Category();
            try
            {
                // The changes below are applied to the cached object in place, before
                // updateCategoryToDB runs, and are undone if the update does not succeed.
                category = pos.categoryList.Find(x => x.Category_id == this.category_id);
                copyCategoryFields(category, backup);

                if (currentStatus == 3)
                {
                    category.Category_name = txtBoxTopCategoryName.Text;
                }

                if(currentStatus == 10)
                {
                    category.Category_name = txtBoxSubCategoryName.Text;
                }

                

                if (TxtBoxFGColor.Text != string.Empty)
                    category.Category_fontcolor = TxtBoxFGColor.Text;
                if (TxtBoxBGColor.Text != string.Empty)
                    category.Category_backgroundcolor = TxtBoxBGColor.Text;

                // An empty box moves the category after its siblings, with itself counted:
                // siblings at 0, 1 and 4 give 5. Because the category itself is in the list, Max
                // always has at least one value.
                if (txtBoxCategorySortOrder.Text != string.Empty)
                    category.Sort_order = Convert.ToInt32(txtBoxCategorySortOrder.Text);
                else
                    category.Sort_order = pos.categoryList.FindAll(x => x.Parent_id == category.Parent_id).Max(x => x.Sort_order) + 1;

                category.Last_modified = DateTime.Now;

                if (radBtnYes.IsChecked == true && radBtnNo.IsChecked == false)
                {
                    category.Category_status = "Y";
                }
                else
                    category.Category_status = "N";

                // Parent_id never changes during an edit; only the stored parent name is
                // refreshed.
                if (category.Parent_id != 0)
                    category.Parent_category_name = pos.categoryList.Find(x => x.Category_id == category.Parent_id).Category_name;
                else
                    category.Parent_category_name = "Parent Category";

                if (isAvailabeUpdateCategory(category))
                {
                    if (category.updateCategoryToDB())
                    {
                        isFinished = true;
                    }
                }
                else
                {
                    MyMessageBox.Show("Category cannot be updated.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Update a Category", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            if (!isFinished && category != null)
                copyCategoryFields(backup, category);

            return isFinished;
        }

        private bool deleteCategory()
        {
            bool isFinished = false;
            // Cancel returns false, so the dialog stays open.
            if (MyMessageBox.Show("Are you sure you want to remove this item? It will be deleted from the database.", MyMessageBox.STR_QUESTION, MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
                return isFinished;
            try
            {
                Category category = pos.categoryList.Find(x => x.Category_id == category_id);

                if (isAvailabeDeleteCategory(category))
                {
                    // The row is removed from the database first. RemoveAll then drops every
                    // cached entry with this id, and the cloud delete runs only when
                    // Global.UseCloudingReport is "1". The cloud call's result does not affect
                    // isFinished.
                    if (category.deleteCategoryToDB())
                    {
                        pos.categoryList.RemoveAll(x => x.Category_id == category.Category_id);
                        if (Global.UseCloudingReport == "1")
                        {
                            category.deleteCategoryToCloud(category.Category_id);
                        }
                        isFinished = true;
                    }
                }
                else
                {
                    MyMessageBox.Show("This category cannot be removed. There are services listed under this category.", MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Delete a Category", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return isFinished;
        }

        private static void copyCategoryFields(Category source, Category target)
        {
            target.Category_name = source.Category_name;
            target.Category_fontcolor = source.Category_fontcolor;
            target.Category_backgroundcolor = source.Category_backgroundcolor;
            target.Sort_order = source.Sort_order;
            target.Last_modified = source.Last_modified;
            target.Category_status = source.Category_status;
            target.Parent_id = source.Parent_id;
            target.Parent_category_name = source.Parent_category_name;
        }

        private bool validCategoryTextBox()
        {
            return true;
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            // Opens the on-screen keyboard in a modal dialog seeded with the current text, then
            // writes popUp.inputText back into the box. That write fires the box's TextChanged
            // handler, which updates the preview.
            var name = ((TextBox)sender).Name;
            var text = ((TextBox)sender).Text;

            PopupKeyboardWindow popUp = new PopupKeyboardWindow();
            popUp.pos = this.pos;
            popUp.inputText = text;
            popUp.ShowDialog();
            ((TextBox)sender).Text = popUp.inputText;

            // Focus moves to btnClose so the text box loses focus. GotFocus fires only when focus
            // is gained, so without this the next tap on the same box would not reopen the
            // keyboard. Focus() needs Focusable to be true.
            this.btnClose.Focusable = true;
            this.btnClose.Focus();
        }

        /// <summary>
        /// Applies the picked colour only when the picker returns DialogResult true. The
        /// "#AARRGGBB" text written to the box also triggers TxtBoxFGColor_TextChanged, which
        /// repaints the same controls from that text.
        /// </summary>
        private void BtnFGColor_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popUP = new PopupGetColorWindow();
            popUP.ShowDialog();
            if (popUP.DialogResult == true)
            {
                this.BtnPreview.Foreground = new SolidColorBrush(popUP.selectedColor);
                this.BtnFGColor.Background = new SolidColorBrush(popUP.selectedColor);
                this.TxtBoxFGColor.Text = (new SolidColorBrush(popUP.selectedColor)).ToString();
            }
        }

        /// <summary>
        /// Same flow as the font colour picker, applied to the background brushes and
        /// TxtBoxBGColor.
        /// </summary>
        private void BtnBGColor_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popUP = new PopupGetColorWindow();
            popUP.ShowDialog();
            if (popUP.DialogResult == true)
            {
                this.BtnPreview.Background = new SolidColorBrush(popUP.selectedColor);
                this.BtnBGColor.Background = new SolidColorBrush(popUP.selectedColor);
                this.TxtBoxBGColor.Text = (new SolidColorBrush(popUP.selectedColor)).ToString();
            }
        }

        /// <summary>
        /// Runs on every change, whether typed or set in code. Text that BrushConverter cannot
        /// parse throws, the error is shown in a message box, and the earlier colours stay in
        /// place.
        /// </summary>
        private void TxtBoxFGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            BrushConverter converter = new BrushConverter();
            try
            {
                SolidColorBrush brush = converter.ConvertFromString(((TextBox)sender).Text) as SolidColorBrush;
                BtnFGColor.Background = new SolidColorBrush(brush.Color);
                BtnPreview.Foreground = new SolidColorBrush(brush.Color);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : TxtBoxFGColor_TextChanged", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Mirrors the font-colour handler for the background of the colour button and the preview.
        /// </summary>
        private void TxtBoxBGColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            BrushConverter converter = new BrushConverter();
            try
            {
                SolidColorBrush brush = converter.ConvertFromString(((TextBox)sender).Text) as SolidColorBrush;
                BtnBGColor.Background = new SolidColorBrush(brush.Color);
                BtnPreview.Background = new SolidColorBrush(brush.Color);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : TxtBoxBGColor_TextChanged", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// The preview text follows whichever name box belongs to the checked type. Editing a
        /// sub-category checks radBtnSubCategory, so the sub-category name box drives the preview
        /// in that mode.
        /// </summary>
        private void BtnContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(radBtnTopCategory.IsChecked == true)
                this.BtnPreview.Content = new TextBlock { Text = txtBoxTopCategoryName.Text, TextWrapping = TextWrapping.Wrap };

            else if(radBtnSubCategory.IsChecked == true)
                this.BtnPreview.Content = new TextBlock { Text = txtBoxSubCategoryName.Text, TextWrapping = TextWrapping.Wrap };
        }
    }
}
