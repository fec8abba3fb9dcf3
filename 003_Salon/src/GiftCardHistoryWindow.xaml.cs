/*
 * Shows the history entries of one gift card in a full-screen grid, with buttons that move through
 * it. The caller must set pos and selectedGiftCard before the window loads, because Window_Loaded
 * reads both. Window_Loaded keeps only the entries whose GiftCard_id matches the selected card,
 * binds them to the grid and selects the first row. The arrow buttons raise synthetic Up, Down,
 * PageUp and PageDown key presses, so the grid's own keyboard navigation moves the selection.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace Salon
{
    public partial class GiftCardHistoryWindow : Window
    {

        /// <summary>
        /// Set by the caller before showing the window; its giftcardhistoryList is the data source.
        /// </summary>
        public Pos pos;
        public GiftCard selectedGiftCard;
        List<GiftCardHistory> giftcardhistoryList;
        List<GiftCardHistory> filteredGiftCardHistoryList = new List<GiftCardHistory>();

        #region constructor

        public GiftCardHistoryWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        #endregion

        #region open and close events

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.giftcardhistoryList = this.pos.giftcardhistoryList;

            // FindAll builds a new list, so the full list is left as it is. For example, entries
            // for cards 3, 5 and 3 with selected id 3 give a grid of two rows.
            this.filteredGiftCardHistoryList = this.giftcardhistoryList.FindAll(x => x.GiftCard_id == this.selectedGiftCard.GiftCard_id);
            this.dgGiftCardHistory.ItemsSource = this.filteredGiftCardHistoryList;
            selectFirstCell();
        }

        #endregion


        #region pagination and scrolling

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // The key goes to whichever element holds keyboard focus, so the grid is focused first.
            dgGiftCardHistory.Focus();
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            dgGiftCardHistory.Focus();
            InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                // Focus and CurrentCell come first so paging starts from the selected row. With no
                // rows, SelectedCells[0] throws, and the catch shows the message.
                dgGiftCardHistory.Focus();
                dgGiftCardHistory.CurrentCell = dgGiftCardHistory.SelectedCells[0];

                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent });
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
                e.Handled = true;
                dgGiftCardHistory.Focus();
                dgGiftCardHistory.CurrentCell = dgGiftCardHistory.SelectedCells[0];

                InputManager.Current.ProcessInput(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent });
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Does nothing on an empty grid; otherwise it focuses row 0 so the arrow buttons have a
        /// starting cell.
        /// </summary>
        private void selectFirstCell()
        {
            if (this.dgGiftCardHistory.Items.Count > 0)
            {
                dgGiftCardHistory.SelectedIndex = 0;
                dgGiftCardHistory.Focusable = true;
                dgGiftCardHistory.Focus();
                dgGiftCardHistory.CurrentCell = dgGiftCardHistory.SelectedCells[0];
            }
        }
        #endregion
    }
}
