/*
 * Shows the sales that were put on hold and lets the operator filter them, page through them,
 * delete one, or send one to the sales window for payment. On load, the shared Pos object's hold
 * list is refilled from the database with status 'Hold'. The matching entries are copied into
 * invoiceHoldList and bound to the grid. Selecting a row fills the detail text blocks and the item
 * grid from that hold. The keyword filter rebuilds filteredInvoiceHoldList from invoiceHoldList
 * and rebinds the grid, while the view-all and clear buttons rebind the unfiltered list. Deleting
 * removes the hold from both the local list and pos.invoiceHoldList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

using SalonDB;


namespace Salon
{
    /// <summary>
    /// Interaction logic for SalesOnHoldListWindow.xaml
    /// </summary>
    public partial class SalesOnHoldListWindow : Window
    {
        /// <summary>
        /// Shared state from the caller: its invoiceHoldList is refilled and pruned here, and the
        /// object is handed on to the popup keyboard and to the sales window.
        /// </summary>
        private Pos pos;
        /// <summary>
        /// Only holds whose Status is "Hold". It is the unfiltered grid source, rebuilt on load and
        /// pruned on delete.
        /// </summary>
        private List<InvoiceHold> invoiceHoldList;
        /// <summary>
        /// Set when the grid selection changes, and read by delete and payment; it is null when the
        /// grid's selected item is null or the index is out of range.
        /// </summary>
        private InvoiceHold selectedInvoiceHold;
        /// <summary>
        /// One instance that is cleared and refilled on every filter run, so the grid stays bound
        /// to the same object and needs Items.Refresh to show new contents.
        /// </summary>
        private List<InvoiceHold> filteredInvoiceHoldList = new List<InvoiceHold>();

        public SalesOnHoldListWindow(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);

            this.pos = pos;
            
        }

        #region Common Events

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion  // Common Events

        #region Functions

        private void LoadDtGrdInvoiceHold()
        {
            // The query fills the shared list in pos. On failure the user is told and the window
            // is closed.
            if (!new InvoiceHold().GetInvoiceHoldInfo(pos.invoiceHoldList, "WHERE Status = 'Hold'"))
            {
                MyMessageBox.Show("List of invoices on hold is not available.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }

            // Filters in memory again by Status, so entries in the shared list with any other
            // status are left out. ToList makes a separate list, which is why a delete must remove
            // the hold from both lists.
            invoiceHoldList = pos.invoiceHoldList.Where(x => x.Status == "Hold").ToList();

            dgInvoiceHolds.ItemsSource = invoiceHoldList;
        }

        /// <summary>
        /// The grid must be bound before SelectFirstCell runs, because selection needs at least one
        /// row.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadDtGrdInvoiceHold();
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void putFiledInfo(InvoiceHold invoiceHold)
        {
            try
            {
                TxtBlkID.Text = invoiceHold.Id.ToString();
                TxtBlkCustomer.Text = invoiceHold.CustomerName;
                // The tt specifier gives a 12-hour clock with an AM/PM designator after hh.
                TxtBlkTime.Text = string.Format("{0:yyyy/MM/dd hh:mm:ss tt}", invoiceHold.HoldTime);
                TxtBlkSubject.Text = invoiceHold.Subject;
                TxtBlkMemo.Text = invoiceHold.Memo;
                // The pattern groups thousands and keeps two decimals, so 1234.5 shows as
                // "1,234.50" and 0 shows as "0.00".
                TxtBlkBalance.Text = string.Format("{0:#,###,##0.00}", invoiceHold.Balance);
                TxtBlkTax.Text = string.Format("{0:#,###,##0.00}", invoiceHold.Tax);
                TxtBlkTotal.Text = string.Format("{0:#,###,##0.00}", invoiceHold.Total);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : putFiledInfo InvoiceHold Window", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Empties the detail panel and unbinds the item grid; called after a delete and when the
        /// selection index falls outside the list.
        /// </summary>
        private void ClearAllFiled()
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

        
        #endregion  // Functions

        #region Events

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves everything untouched.
                if (MyMessageBox.Show("Do you want to remove this invoice on Hold?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                // If no row is selected, the null dereference is caught by the handler below and
                // shown as an error.
                long holdID = selectedInvoiceHold.Id;
                InvoiceHold temp = invoiceHoldList.Find(x => x.Id == holdID);
                // The in-memory lists change only after the database delete reports success.
                if (temp.DeleteInvoiceHoldToDB())
                {
                    invoiceHoldList.RemoveAll(x => x.Id == holdID);
                    pos.invoiceHoldList.RemoveAll(x => x.Id == holdID);
                    // Assigning the same list reference again would not count as a change, so
                    // clearing ItemsSource first makes the grid rebuild its rows without the
                    // removed hold.
                    dgInvoiceHolds.ItemsSource = null;
                    dgInvoiceHolds.ItemsSource = invoiceHoldList;
                    // The hold's detail rows are deleted one at a time after the hold itself,
                    // using the temp reference that survives removal from the lists.
                    foreach (var invoiceHoldDetail in temp.InvoiceHoldDetailList)
                    {
                        invoiceHoldDetail.DeleteInvoiceHoldDetailToDB();
                    }
                    ClearAllFiled();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Delete an InvoiceHold", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void dgInvoiceHolds_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A SelectedIndex of -1 (nothing selected) passes this test; SelectedItem is then
                // null, so only e.Handled is set and the panel is not cleared.
                if (((DataGrid)sender).SelectedIndex < invoiceHoldList.Count)
                {
                    selectedInvoiceHold = (InvoiceHold)((DataGrid)sender).SelectedItem;
                    if (selectedInvoiceHold != null)
                    {
                        putFiledInfo(selectedInvoiceHold);
                        // The lower grid shows the line items stored with the selected hold.
                        DataGrdItems.ItemsSource = selectedInvoiceHold.InvoiceHoldDetailList;
                    }
                    e.Handled = true;
                }
                else
                {
                    selectedInvoiceHold = null;
                    ClearAllFiled();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : dgInvoiceHolds_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Opens the popup keyboard for the keyword box. Writing its result back raises
        /// TextChanged, which runs the filter.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            ExcuteFocused(TxtBoxKeyword, e);
        }

        /// <summary>
        /// The sender must be a TextBox. The popup opens modally, seeded with the box's current
        /// text, and its inputText is written back after it closes. Focus then moves to the close
        /// button.
        /// </summary>
        private void ExcuteFocused(Object sender, RoutedEventArgs e)
        {
            try
            {
                string key = ((TextBox)sender).Name;
                string keyValue = ((TextBox)sender).Text;

                PopupKeyboardWindow dlgNextWindow = new PopupKeyboardWindow();
    
                dlgNextWindow.pos = pos;
                dlgNextWindow.threadMSR = true;

                dlgNextWindow.inputText = keyValue;
                dlgNextWindow.ShowDialog();
                ((TextBox)sender).Text = dlgNextWindow.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        #endregion  // Events

        /// <summary>
        /// Every change to the keyword text filters again, including changes made by the popup
        /// keyboard and by the clear button.
        /// </summary>
        private void TxtBoxKeyword_TextChanged(object sender, TextChangedEventArgs e)
        {
           FilterMembers();
        }

        private void btnSearchKeywork_Click(object sender, RoutedEventArgs e)
        {
            FilterMembers();
        }

        private void FilterMembers()
        {
            try
            {
                // The keyword is lowercased and regex-escaped, so characters such as '.' or '('
                // match literally and each test is a case-insensitive substring search. For
                // example, "12" matches hold Ids 112 and 1203.
                string keyword = Regex.Escape(TxtBoxKeyword.Text.ToLower());

                filteredInvoiceHoldList.Clear();

                // Escaping an empty string gives an empty string, so blank text shows the full
                // list.
                if (!string.IsNullOrEmpty(keyword))
                {
                    // if there is a filter set for keyword, search thru all members
                    foreach (InvoiceHold iih in invoiceHoldList)
                    {
                        // Id, customer name and subject are tried in that order. The first match
                        // adds the hold, and continue stops the same hold from being added twice.
                        if (Regex.IsMatch(iih.Id.ToString(), keyword, RegexOptions.IgnoreCase))
                        {
                            filteredInvoiceHoldList.Add(iih);
                            continue;
                        }
                        // Regex.IsMatch throws on a null input, so a hold with no customer name or
                        // subject is tested against an empty string instead.
                        if (Regex.IsMatch(iih.CustomerName ?? string.Empty, keyword, RegexOptions.IgnoreCase))
                        {
                            filteredInvoiceHoldList.Add(iih);
                            continue;
                        }
                        if (Regex.IsMatch(iih.Subject ?? string.Empty, keyword, RegexOptions.IgnoreCase))
                        {
                            filteredInvoiceHoldList.Add(iih);
                            continue;
                        }

                    }
                    // The grid is given the same list object on every run, hence the Refresh
                    // below.
                    dgInvoiceHolds.ItemsSource = filteredInvoiceHoldList;
                }
                else
                {
                    dgInvoiceHolds.ItemsSource = invoiceHoldList;
                }

                // refresh the table view
                dgInvoiceHolds.Items.Refresh();

                // Selecting row 0 raises SelectionChanged, which refills the detail panel from the
                // first match.
                if (dgInvoiceHolds.Items.Count > 0)
                {
                    dgInvoiceHolds.SelectedIndex = 0;
                    dgInvoiceHolds.CurrentCell = dgInvoiceHolds.SelectedCells[0];
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : FilterMembers", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the selection up one row and stays on row 0 at the top; does nothing without a
        /// selection.
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoiceHolds.Focus();

                if (dgInvoiceHolds.SelectedIndex == -1) // if no selected row
                    return;

                if (dgInvoiceHolds.SelectedIndex > 0)
                    dgInvoiceHolds.SelectedIndex--;

                dgInvoiceHolds.ScrollIntoView(dgInvoiceHolds.SelectedItem);
                e.Handled = true;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoiceHolds.Focus();

                if (dgInvoiceHolds.SelectedIndex == -1) // if no selected row
                    return;

                // Stops at the last row instead of moving past it.
                if (dgInvoiceHolds.SelectedIndex < dgInvoiceHolds.Items.Count - 1)
                    dgInvoiceHolds.SelectedIndex++;

                dgInvoiceHolds.ScrollIntoView(dgInvoiceHolds.SelectedItem);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Simulates a PageDown key press through InputManager so the grid's own paging logic runs.
        /// The grid is focused first so the key reaches it, and CurrentCell is set so paging starts
        /// from the selected row.
        /// </summary>
        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgInvoiceHolds.SelectedIndex == -1) // if no selected row
                    return;

                dgInvoiceHolds.Focus();
                dgInvoiceHolds.CurrentCell = dgInvoiceHolds.SelectedCells[0];
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice,
                                                                       Keyboard.PrimaryDevice.ActiveSource,
                                                                       0, Key.PageDown) { RoutedEvent = Keyboard.KeyDownEvent });
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same as PageDown above, but sends PageUp.
        /// </summary>
        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgInvoiceHolds.SelectedIndex == -1) // if no selected row
                    return;

                dgInvoiceHolds.Focus();
                dgInvoiceHolds.CurrentCell = dgInvoiceHolds.SelectedCells[0];
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice,
                                                                       Keyboard.PrimaryDevice.ActiveSource,
                                                                       0, Key.PageUp) { RoutedEvent = Keyboard.KeyDownEvent });
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowPageUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Does nothing on an empty grid. Focusable is set before Focus because Focus has no effect
        /// on a non-focusable element.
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
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SelectFirstCell", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Restores the unfiltered list but leaves the keyword text as it is.
        /// </summary>
        private void btnViewAllInvoiceHold_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dgInvoiceHolds.ItemsSource = invoiceHoldList;
                dgInvoiceHolds.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnViewAllInvoiceHold_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Passes pos and the selected hold, which may be null, to the sales window and waits for
        /// it to close. This list then closes whatever the sales window did.
        /// </summary>
        private void BtnPayment_Click(object sender, RoutedEventArgs e)
        {
            SalesWindowFHD salesWindow = new SalesWindowFHD();

            salesWindow.pos = pos;
            salesWindow.selectedInvoiceHold = selectedInvoiceHold;
            salesWindow.ShowDialog();
            this.Close();
        }

        /// <summary>
        /// Clearing the text already runs FilterMembers through TextChanged, which binds the full
        /// list. The lines below then bind it again and select the first row.
        /// </summary>
        private void BtnClearKeyword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TxtBoxKeyword.Text = string.Empty;
                dgInvoiceHolds.ItemsSource = invoiceHoldList;
                dgInvoiceHolds.Items.Refresh();
                SelectFirstCell();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnClearKeyword_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
