/*
 * Lets staff view, add and delete carrier gateway entries, each a name and a url, held in the
 * shared pos.carrierList. On load the grid is bound directly to that list, so every change is
 * written to the database first and the in-memory list and grid are updated only when that call
 * returns true. Text is typed through a modal on-screen keyboard opened by the Keyboard buttons.
 * The repeating arrow buttons page the grid by injecting Page Up and Page Down key presses.
 * Handler exceptions are caught and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;

using Microsoft.Win32;
using SalonDB;
using System.Net.Mail;

namespace Salon {
    public partial class SmsCarrierWindow : Window {
        /// <summary>
        /// Shared point-of-sale state; its carrierList is the list this window edits in place.
        /// </summary>
        private Pos pos;
        #region GridCarrier
        /// <summary>
        /// After load this is the same List instance as pos.carrierList, not a copy, so changes
        /// made through either name are visible to both.
        /// </summary>
        private List<Carrier> carrierList;
        private List<Carrier> filteredCarrierList = new List<Carrier>();
        private Carrier selectedCarrier;
        #endregion
        public SmsCarrierWindow(Pos pos) {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// A plain List does not raise change notifications, so later Add and Remove calls must be
        /// followed by an explicit refresh or rebind for the grid to show them.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            carrierList = pos.carrierList;
            DtGrd.ItemsSource = carrierList;
            SelectFirstCell();
        }

        /// <summary>
        /// Makes row 0 selected and current so that keyboard paging starts from the top; on an
        /// empty grid it does nothing.
        /// </summary>
        private void SelectFirstCell() {
            try {
                if (DtGrd.Items.Count > 0) {
                    DtGrd.SelectedIndex = 0;
                    DtGrd.Focusable = true;
                    DtGrd.Focus();
                    DtGrd.CurrentCell = DtGrd.SelectedCells[0];
                }
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SelectFirstCell", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Clear() {
            TxtBoxName.Text = string.Empty;
            TxtBoxCarrier.Text = string.Empty;
        }

        /// <summary>
        /// Seeds the modal keyboard window with the box's current text and writes back whatever
        /// inputText holds once ShowDialog returns.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e) {
            var name = ((TextBox)sender).Name;
            string selectedText = ((TextBox)sender).Text;

            PopupKeyboardWindow popupKeyboard = new PopupKeyboardWindow();
            popupKeyboard.inputText = selectedText;
            popupKeyboard.ShowDialog();
            ((TextBox)sender).Text = popupKeyboard.inputText;

            btnClose.Focusable = true;
            btnClose.Focus();
        }

        private enum BoxStatus { Editor, Browser, Code };

        /// <summary>
        /// Opens the customer picker modally; if it is confirmed, joins the non-empty emails of the
        /// chosen customers with commas into the Url box, e.g. three customers with emails A, none
        /// and B give "A,B".
        /// </summary>
        private void BtnSelect_Click(object sender, RoutedEventArgs e) {
            try {

                CustomerListEmailWindow customerListWindow = new CustomerListEmailWindow(pos);
                customerListWindow.ShowDialog();

                if (customerListWindow.DialogResult != true) return;

                List<Customer> selectedCustomers = customerListWindow.SelectedCustomers;

                string emails = string.Empty;
                for (int i = 0; i < selectedCustomers.Count; i++) {
                    if (!string.IsNullOrEmpty(selectedCustomers[i].Customer_email)) {
                        if (emails.Length > 0) {
                            emails += ",";
                        }

                        emails += selectedCustomers[i].Customer_email;
                    }
                }
                TxtBoxCarrier.Text = emails;
            } catch (Exception error) {
                MyMessageBox.Show(error.Message, "Error : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Both Keyboard buttons share this handler and pick the target box by the button's Name,
        /// so these strings must match the x:Name values in the XAML; any other name does nothing.
        /// </summary>
        private void BtnKeyboard_Click(object sender, RoutedEventArgs e) {
            try {
                switch ((sender as Button).Name) {
                    case "BtnKeybdName": ExcuteFocused(TxtBoxName, e); break;
                    case "BtnKeybdCarrier": ExcuteFocused(TxtBoxCarrier, e); break;
                }
            } catch (Exception error) {
                MyMessageBox.Show(error.Message, "Error : BtnKeyboard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e) {
            try {
                // Focus comes first because synthesized key events are delivered to the focused
                // element, which lets the DataGrid's own Page Down handling move the selection by
                // one visible page.
                DtGrd.Focus();
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent });
                // Marks the click handled so it does not bubble further.
                e.Handled = true;
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e) {
            try {
                DtGrd.Focus();
                // Same as page down, but with Key.Prior, which is Page Up.
                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent });
                e.Handled = true;
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        #region Add an Customer
        /// <summary>
        /// Both fields only have to be non-empty, so whitespace passes. The new Carrier is added to
        /// the shared list only after the database save succeeds, and Items.Refresh is needed
        /// because the bound List gives the grid no notice of the addition.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e) {
            Carrier carrier = new Carrier();
            try {
                if (string.IsNullOrEmpty(TxtBoxName.Text)) {
                    MyMessageBox.Show("Please, enter correct name.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxName.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(TxtBoxCarrier.Text)) {
                    MyMessageBox.Show("Please, enter correct url.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxCarrier.Focus();
                    return;
                }

                carrier.Name = TxtBoxName.Text;
                carrier.Url = TxtBoxCarrier.Text;

                if (carrier.AddCarrierToDB()) {
                    pos.carrierList.Add(carrier);

                    DtGrd.Items.Refresh();
                    ClearValues();
                    MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                }else {
                    MyMessageBox.Show("Carrier information cannot be saved to the database.", "Failure", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            } catch (Exception error) {
                MyMessageBox.Show(error.Message, "Error : Add an Customer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ClearValues() {
            TxtBoxName.Text = string.Empty;
            TxtBoxCarrier.Text = string.Empty;
        }
        #endregion

        /// <summary>
        /// Needs a selected row and a Yes answer. The item is removed from pos.carrierList by
        /// reference after the database delete returns true; if that call returns false, the list
        /// and grid are left unchanged.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e) {
            try {
                Carrier carrier = DtGrd.SelectedItem as Carrier;
                if (carrier == null) {
                    MyMessageBox.Show("Select a carrier.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (MyMessageBox.Show("Are you sure you want to remove this carrier?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

                if (carrier.DeleteCarrierToDB()) {
                    pos.carrierList.Remove(carrier);

                    // Assigning the same list again would not make the grid reload, so the source
                    // is cleared first to force the rows to be rebuilt without the removed item.
                    DtGrd.ItemsSource = null;
                    DtGrd.ItemsSource = pos.carrierList;

                    ClearValues();
                }
            } catch (Exception error) {
                MyMessageBox.Show(error.Message, MyMessageBox.STR_ERROR + " : BtnDelete_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
