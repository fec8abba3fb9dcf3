/*
 * Lists the sales on hold, shows the chosen one's header and item lines, and lets staff search,
 * delete or resume them on a touch screen. On load the hold records are read into the shared
 * pos.invoiceHoldList. A separate copy holding only the rows with status Hold becomes
 * invoiceHoldList, the grid's full source; searches rebuild filteredInvoiceHoldList and swap it
 * in. Every change of grid selection fills the detail panel through
 * dgInvoiceHolds_SelectionChanged, so filtering, scrolling and deleting all work by moving the
 * selection. Resuming hands the selected hold to the sales window and closes this one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using SalonDB;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Salon
{
    /// <summary>
    /// SalesOnHoldListWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    ///
    public partial class SalesOnHoldListWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale state: its invoiceHoldList is refilled on load and trimmed on
        /// delete, and the object is passed on to the keyboard and sales windows.
        /// </summary>
        private Pos pos;
        /// <summary>
        /// Full list shown when no keyword is set; it is a copy made by ToList, so removals must
        /// also be applied to pos.invoiceHoldList.
        /// </summary>
        private List<InvoiceHold> invoiceHoldList;
        /// <summary>
        /// Reused for every search, cleared and refilled in place, so the grid needs Items.Refresh
        /// to see the new rows.
        /// </summary>
        private List<InvoiceHold> filteredInvoiceHoldList = new List<InvoiceHold>();
        /// <summary>
        /// Row last picked in the grid; delete and payment act on it, and it is null when nothing
        /// is selected.
        /// </summary>
        private InvoiceHold selectedInvoiceHold;


        #region << Constructor >>
        public SalesOnHoldListWindow(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);
            // The grid is not filled here; that waits for Window_Loaded.
            this.pos = pos;
        }
        #endregion

        #region << Events >>

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Asks the database layer to fill pos.invoiceHoldList with rows whose status is Hold, then
        /// filters that shared list again in memory on the same status, so the grid only ever shows
        /// Hold rows of whatever the shared list contains.
        /// </summary>
        private void LoadDtGrdInvoiceHold()
        {
            if (!new InvoiceHold().GetInvoiceHoldInfo(pos.invoiceHoldList, "WHERE Status = 'Hold'"))
            {
                MyMessageBox.Show("List of invoices on hold is not available.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }
            invoiceHoldList = pos.invoiceHoldList.Where(x => x.Status == "Hold").ToList();
            dgInvoiceHolds.ItemsSource = invoiceHoldList;

        }
        /// <summary>
        /// Loading and first-row selection run inside one try, so a failed load is reported as a
        /// Window_Loaded error.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadDtGrdInvoiceHold();
                // Selecting row 0 raises SelectionChanged, which fills the detail panel for the
                // first hold.
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Copies one hold's header into the detail panel. Amounts use "#,###,##0.00", so 1234.5
        /// shows as "1,234.50" and 0 as "0.00"; the time uses a 12-hour clock with an AM/PM mark.
        /// </summary>
        private void putFieldInfo(InvoiceHold invoiceHold)
        {
            try
            {
                TxtBlkID.Text = invoiceHold.Id.ToString();
                TxtBlkCustomer.Text = invoiceHold.CustomerName;
                TxtBlkTime.Text = String.Format("{0:yyyy/MM/dd hh:mm:ss tt}", invoiceHold.HoldTime);
                TxtBlkSubject.Text = invoiceHold.Subject;
                TxtBlkMemo.Text = invoiceHold.Memo;
                TxtBlkBalance.Text = String.Format("{0:#,###,##0.00}", invoiceHold.Balance);
                TxtBlkTax.Text = String.Format("{0:#,###,##0.00}", invoiceHold.Tax);
                TxtBlkTotal.Text = String.Format("{0:#,###,##0.00}", invoiceHold.Total);
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, "Error : putFiledInfo InvoiceHold Window", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Blanks every detail field and unbinds the item grid; used after a delete and when the
        /// selection falls outside the list.
        /// </summary>
        private void ClearAllFields()
        {
            try
            {
                TxtBlkID.Text = string.Empty;
                TxtBlkCustomer.Text = string.Empty;
                TxtBlkTime.Text = string.Empty;
                TxtBlkSubject.Text = string.Empty;
                TxtBlkMemo.Text = string.Empty;
                TxtBlkBalance.Text = string.Empty;
                TxtBlkTax.Text = string.Empty;
                TxtBlkTotal.Text = string.Empty;
                DataGrdItems.ItemsSource = null;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ClearAllFiled", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (selectedInvoiceHold == null) return;
                if (MyMessageBox.Show("Do you want to remove this invoice on Hold?", MyMessageBox.STR_QUESTION,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }
                // The hold is looked up by id in the full list. The header row is deleted first,
                // and only when that delete reports success are the lists, the grid and the detail
                // rows touched.
                long id = selectedInvoiceHold.Id;

                var invoiceHold = invoiceHoldList.Find(x => x.Id == id);

                if (invoiceHold.DeleteInvoiceHoldToDB())
                {
                    // Removed from both lists because invoiceHoldList is a separate copy of the
                    // shared one.
                    invoiceHoldList.RemoveAll(x => x.Id == id);
                    pos.invoiceHoldList.RemoveAll(x => x.Id == id);

                    // A plain List raises no change notice, so the source is set to null and back
                    // to make the grid rebuild its rows.
                    dgInvoiceHolds.ItemsSource = null;
                    dgInvoiceHolds.ItemsSource = invoiceHoldList;

                    // Detail lines are deleted one by one from the hold's own
                    // InvoiceHoldDetailList, after the header and the grid are already updated.
                    foreach (InvoiceHoldDetail ihd in invoiceHold.InvoiceHoldDetailList)
                    {
                        ihd.DeleteInvoiceHoldDetailToDB();
                    }
                    // The panel is cleared because the deleted hold was the one shown.
                    ClearAllFields();
                    FilterMembers();
                }
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, "Error : Delete an InvoiceHold", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void dgInvoiceHolds_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DataGrid dg = (DataGrid)sender;
                // An index of -1 (no selection) is below the count, so selectedInvoiceHold becomes
                // null and the panel is cleared. An index at or past the full
                // list's count also clears the panel.
                if (dg.SelectedIndex < invoiceHoldList.Count)
                {
                    selectedInvoiceHold = (InvoiceHold)dg.SelectedItem;
                    if (selectedInvoiceHold != null)
                    {
                        putFieldInfo(selectedInvoiceHold);
                        // Item lines come from the hold's own detail list.
                        DataGrdItems.ItemsSource = selectedInvoiceHold.InvoiceHoldDetailList;
                    }
                    else
                    {
                        ClearAllFields();
                    }
                    e.Handled = true;
                }
                else
                {
                    selectedInvoiceHold = null;
                    ClearAllFields();
                }
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : dgInvoiceHolds_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The Keyboard button edits the search box through the popup keyboard.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxKeyword, e);
        }

        /// <summary>
        /// The sender must be a TextBox. Its text goes to a modal PopupKeyboardWindow, and the
        /// edited text is written back, which raises TextChanged and so reruns the search. Focus
        /// then moves to the Close button.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string tb_name = ((TextBox)sender).Name;
                string Mytext = ((TextBox)sender).Text;

                PopupKeyboardWindow popup = new PopupKeyboardWindow();
                popup.pos = pos;
                popup.threadMSR = true;
                popup.inputText = Mytext;
                popup.ShowDialog();

                ((TextBox)sender).Text = popup.inputText;
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TxtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterMembers();
        }

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            FilterMembers();
        }
        /// <summary>
        /// Rebuilds the grid from the keyword. The keyword is lower-cased and passed through
        /// Regex.Escape so it matches as literal text: "a.b" becomes "a\.b" and matches only a real
        /// dot. Each hold is tested against its id, customer name and subject in turn, and the
        /// else-if chain adds it at most once. An empty keyword shows the full list.
        /// </summary>
        private void FilterMembers()
        {
            try
            {
                string filter = Regex.Escape(TxtBoxKeyword.Text.ToLower());

                filteredInvoiceHoldList.Clear();
                if (!string.IsNullOrEmpty(filter))
                {
                    foreach (var invoiceHold in this.invoiceHoldList)
                    {
                        if (Regex.IsMatch(invoiceHold.Id.ToString(), filter, RegexOptions.IgnoreCase))
                        {
                            filteredInvoiceHoldList.Add(invoiceHold);
                        }
                        else if (Regex.IsMatch(invoiceHold.CustomerName ?? string.Empty, filter, RegexOptions.IgnoreCase))
                        {
                            filteredInvoiceHoldList.Add(invoiceHold);
                        }
                        else if (Regex.IsMatch(invoiceHold.Subject ?? string.Empty, filter, RegexOptions.IgnoreCase))
                        {
                            filteredInvoiceHoldList.Add(invoiceHold);
                        }
                    }
                    dgInvoiceHolds.ItemsSource = filteredInvoiceHoldList;
                }
                else
                {
                    dgInvoiceHolds.ItemsSource = invoiceHoldList;
                }

                // Refresh is needed because the bound list may be the same instance as before,
                // refilled in place.
                dgInvoiceHolds.Items.Refresh();
                if (dgInvoiceHolds.Items.Count > 0)
                {
                    // Selecting row 0 fills the detail panel. SelectedCells[0] exists only once a
                    // row is selected, and making it the current cell gives keyboard navigation a
                    // starting point.
                    dgInvoiceHolds.SelectedIndex = 0;
                    dgInvoiceHolds.CurrentCell = dgInvoiceHolds.SelectedCells[0];

                }
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, "Error : FilterMembers", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Moves the selection one row up, stopping at row 0. The grid gets focus first; with no
        /// selection nothing moves.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoiceHolds.Focus();
                if (dgInvoiceHolds.SelectedIndex == -1) return;
                if (dgInvoiceHolds.SelectedIndex > 0)
                {
                    dgInvoiceHolds.SelectedIndex--;
                }
                dgInvoiceHolds.ScrollIntoView(dgInvoiceHolds.SelectedItem);
                e.Handled = true;
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves one row down, clamped at the last row: with 5 rows, index 4 stays at 4.
        /// ScrollIntoView keeps the row visible.
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoiceHolds.Focus();
                if (dgInvoiceHolds.SelectedIndex == -1) return;
                if (dgInvoiceHolds.SelectedIndex < dgInvoiceHolds.Items.Count - 1)
                {
                    dgInvoiceHolds.SelectedIndex++;
                }
                dgInvoiceHolds.ScrollIntoView(dgInvoiceHolds.SelectedItem);
                e.Handled = true;
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Pages the grid by faking a PageDown key press. The grid gets focus, and its current cell
        /// is set from the selected cell so the DataGrid's own key handling has a start. The
        /// synthetic KeyDown is then sent through InputManager to the focused element.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgInvoiceHolds.SelectedIndex == -1) return;
                dgInvoiceHolds.Focus();
                dgInvoiceHolds.CurrentCell = dgInvoiceHolds.SelectedCells[0];
                KeyEventArgs arg = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.PageDown);
                arg.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(arg);
                e.Handled = true;
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same as page down, with the PageUp key.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgInvoiceHolds.SelectedIndex == -1) return;
                dgInvoiceHolds.Focus();
                dgInvoiceHolds.CurrentCell = dgInvoiceHolds.SelectedCells[0];
                KeyEventArgs arg = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.PageUp);
                arg.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(arg);
                e.Handled = true;
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Selects and focuses row 0 when the grid has any rows; does nothing on an empty grid.
        /// </summary>
        private void SelectFirstCell()
        {
            try
            {
                if (dgInvoiceHolds.Items.Count > 0)
                {
                    dgInvoiceHolds.SelectedIndex = 0;
                    dgInvoiceHolds.Focusable = true;
                    dgInvoiceHolds.Focus();
                    dgInvoiceHolds.CurrentCell = dgInvoiceHolds.SelectedCells[0];
                }
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : SelectFirstCell", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the full list again without touching the search box.
        /// </summary>
        private void btnViewAllInvoiceHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoiceHolds.ItemsSource = invoiceHoldList;
                dgInvoiceHolds.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : btnViewAllInvoiceHold_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the sales window modally with the selected hold, which is null if none is picked,
        /// and closes this list once it returns, whatever happened there.
        /// </summary>
        private void BtnPayment_Click(object sender, RoutedEventArgs e)
        {
            SalesWindowFHD salesWindowFHD = new SalesWindowFHD();
            salesWindowFHD.pos = pos;
            salesWindowFHD.selectedInvoiceHold = selectedInvoiceHold;
            salesWindowFHD.ShowDialog();
            Close();
        }

        private void BtnClearKeyword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the text raises TextChanged, which already rebinds the full list; the
                // rebind and first-row selection below repeat that.
                TxtBoxKeyword.Text = String.Empty;
                dgInvoiceHolds.ItemsSource = invoiceHoldList;
                dgInvoiceHolds.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : BtnClearKeyword_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
