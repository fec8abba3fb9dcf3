/*
 * Lists SMS carriers in a grid and lets the user add or delete one, with a popup keyboard for the
 * two text boxes. The grid is bound to the carrier list held by the shared Pos object, so
 * additions and removals made here change that list directly, and anything else holding it sees
 * them. Each database call runs first, and the in-memory list and the grid change only when that
 * call reports success. The page buttons scroll the grid by sending synthetic PageUp and PageDown
 * key presses to it.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Salon
{
    public partial class SmsCarrierWindow : Window
    {
        private enum BoxStatus { Editor, Browser, Code }

        /// <summary>
        /// Shared point-of-sale object; its carrierList is the collection this window reads and
        /// edits.
        /// </summary>
        private Pos pos;

        private List<SalonDB.Carrier> carrierList = null;
        private List<Carrier> filteredCarrierList = new List<Carrier>();
        private Carrier selectedCarrier = null;

        public SmsCarrierWindow(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);

            this.pos = pos;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This assigns the same list reference as pos.carrierList, not a copy, so the grid and
            // the Pos object always show the same items.
            carrierList = pos.carrierList;
            DtGrd.ItemsSource = carrierList;
            // Runs after binding so the grid already has its rows; with no carriers nothing is
            // selected.
            SelectFirstCell();            
        }

        void SelectFirstCell()
        {
            try
            {
                if (DtGrd.Items.Count > 0)
                {
                    // SelectedCells is filled only after a row is selected, so index 0 must be set
                    // before CurrentCell reads it. Focusable is set so Focus() can take effect and
                    // keyboard paging starts from the first row.
                    DtGrd.SelectedIndex = 0;
                    DtGrd.Focusable = true;
                    DtGrd.Focus();
                    DtGrd.CurrentCell = DtGrd.SelectedCells[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user instead of escaping the Loaded handler.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SelectFirstCell", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Clear()
        {
            TxtBoxName.Text = string.Empty;
            TxtBoxCarrier.Text = string.Empty;
        }

        /// <summary>
        /// Opens the modal popup keyboard seeded with the box's current text, writes
        /// popup.inputText back into the box once the popup closes, then moves focus to the close
        /// button.
        /// </summary>
        void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name = ((TextBox)(sender)).Name;
            string inputText = ((TextBox)(sender)).Text;

            PopupKeyboardWindow popup = new PopupKeyboardWindow();
            popup.inputText = inputText;
            popup.ShowDialog();

            ((TextBox)(sender)).Text = popup.inputText;

            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Lets the user pick customers; nothing changes unless the dialog result is true.
                CustomerListEmailWindow window = new CustomerListEmailWindow(pos);
                window.ShowDialog();

                if (window.DialogResult != true) { return; }


                List<Customer> customers = window.SelectedCustomers;
                string mailTo = string.Empty;

                // Joins the non-empty e-mail addresses with commas and no spaces, skipping
                // customers without one, so addresses a, (empty), b give "a,b". The result
                // replaces the carrier box text.
                for (int i = 0; i < customers.Count; i++)
                {
                    if (!string.IsNullOrEmpty(customers[i].Customer_email))
                    {
                        if (mailTo.Length > 0)
                        {
                            mailTo += ",";
                        }
                        mailTo += customers[i].Customer_email;
                    }
                }

                TxtBoxCarrier.Text = mailTo;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button name picks which text box the keyboard edits; any other name does
                // nothing.
                switch ((sender as Button).Name)
                {
                    case "BtnKeybdName": ExcuteFocused(TxtBoxName, e); break;
                    case "BtnKeybdCarrier": ExcuteFocused(TxtBoxCarrier, e); break;

                    default: break;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnKeyboard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DtGrd.Focus();
                // The grid is focused first so the synthetic PageDown (Key.Next) key-down reaches
                // it and scrolls it one page; marking the click handled stops it from routing
                // further.
                KeyEventArgs keyEvent = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next);
                keyEvent.RoutedEvent = Keyboard.KeyDownEvent;

                InputManager.Current.ProcessInput(keyEvent);

                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DtGrd.Focus();
                // Same as page down, but sends PageUp (Key.Prior).
                KeyEventArgs keyEvent = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior);
                keyEvent.RoutedEvent = Keyboard.KeyDownEvent;

                InputManager.Current.ProcessInput(keyEvent);

                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            SalonDB.Carrier carrier = new SalonDB.Carrier();

            try
            {
                // Both boxes must be non-empty. The first empty box gets focus and nothing is
                // saved. Text made only of spaces passes this check.
                if (string.IsNullOrEmpty(TxtBoxName.Text))
                {
                    MyMessageBox.Show("Please, enter correct name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxName.Focus();
                    return;
                }
                if (string.IsNullOrEmpty(TxtBoxCarrier.Text))
                {
                    MyMessageBox.Show("Please, enter correct url.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxCarrier.Focus();
                    return;
                }

                carrier.Name = TxtBoxName.Text;
                carrier.Url = TxtBoxCarrier.Text;

                // A plain List raises no change events, so Items.Refresh is needed for the new row
                // to appear. The boxes are cleared only after a successful save.
                if (carrier.AddCarrierToDB())
                {
                    pos.carrierList.Add(carrier);
                    DtGrd.Items.Refresh();
                    ClearValues();

                    MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // On failure the entered values stay in the boxes, so the user can try again.
                    MyMessageBox.Show("Carrier information cannot be saved to the database.", "Failure", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Add an Customer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ClearValues()
        {
            TxtBoxName.Text = string.Empty;
            TxtBoxCarrier.Text = string.Empty;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the highlighted grid row is deleted; the text boxes are not used.
                Carrier carrier = DtGrd.SelectedItem as Carrier;

                if (carrier == null)
                {
                    MyMessageBox.Show("Select a carrier.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (MyMessageBox.Show("Are you sure you want to remove this carrier?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                // If the database delete reports failure, nothing is removed and no message is
                // shown. On success, ItemsSource is set to null and back so the grid rebuilds from
                // the list without the removed item.
                if (carrier.DeleteCarrierToDB())
                {
                    pos.carrierList.Remove(carrier);
                    DtGrd.ItemsSource = null;
                    DtGrd.ItemsSource = pos.carrierList;

                    ClearValues();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }        
    }
}
