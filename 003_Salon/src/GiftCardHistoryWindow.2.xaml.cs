/*
 * Shows the history entries of one gift card in a full-screen grid, with on-screen buttons that
 * scroll it by injecting keyboard input. The caller must set pos and selectedGiftCard before the
 * window loads, because Window_Loaded reads both to filter pos.giftcardhistoryList down to entries
 * with the card's id. Each arrow button focuses the grid and sends a synthetic Up, Down, Page Down
 * or Page Up key press through the InputManager, so the grid's own navigation moves the selection.
 * selectFirstCell places the selection and current cell on the first row, giving those key presses
 * a starting point.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    public partial class GiftCardHistoryWindow : Window
    {
        /// <summary>
        /// Must be assigned by the caller before the window is shown; Window_Loaded reads its
        /// giftcardhistoryList.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Must be assigned before loading; only its GiftCard_id is used, as the filter key.
        /// </summary>
        public GiftCard selectedGiftCard;
        List<GiftCardHistory> giftcardhistoryList;
        List<GiftCardHistory> filteredGiftCardHistoryList = new List<GiftCardHistory>();
        

        public GiftCardHistoryWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        #region Events

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.giftcardhistoryList = pos.giftcardhistoryList;
            // FindAll builds a new list, so the grid shows only this card's entries; with no match
            // the list is empty and selectFirstCell does nothing.
            filteredGiftCardHistoryList = giftcardhistoryList.FindAll(x => x.GiftCard_id == selectedGiftCard.GiftCard_id);
            this.dgGiftCardHistory.ItemsSource = filteredGiftCardHistoryList;
            selectFirstCell();
        }

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // The key goes to whichever element holds keyboard focus, so the grid is focused first.
            dgGiftCardHistory.Focus();
            KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, System.Windows.Input.Key.Up);
            keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(keyEventArgs);
            // Marks the click as handled so it does not bubble further up the element tree.
            e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            dgGiftCardHistory.Focus();
            KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, System.Windows.Input.Key.Down);
            keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(keyEventArgs);
            e.Handled = true;
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                dgGiftCardHistory.Focus();
                // Anchors keyboard navigation at the selected cell; with nothing selected the
                // indexing throws, and the catch below reports it in a message box.
                dgGiftCardHistory.CurrentCell = dgGiftCardHistory.SelectedCells[0];
                KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, System.Windows.Input.Key.Next);
                keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(keyEventArgs);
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
                KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, System.Windows.Input.Key.Prior);
                keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(keyEventArgs);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Select first row cell 1
        /// </summary>
        private void selectFirstCell()
        {
            if (dgGiftCardHistory.Items.Count > 0)
            {
                dgGiftCardHistory.SelectedIndex = 0;
                dgGiftCardHistory.Focusable = true;
                dgGiftCardHistory.Focus();
                // Setting CurrentCell as well as SelectedIndex means the first injected arrow key
                // moves from row 0.
                dgGiftCardHistory.CurrentCell = dgGiftCardHistory.SelectedCells[0];
            }
        }

        #endregion
    }
}
