/*
 * Shows the transaction history of one reward card in a read-only grid with touch buttons for
 * moving through it. On load, it filters pos.rewardcardhistoryList to entries whose RewardCard_id
 * equals selectedRewardCard's, so both fields must be set before the window is shown. It then
 * binds the result and focuses the first row. Each button sends a synthetic Up, Down, Page Up or
 * Page Down key press, so the grid's own keyboard handling does the scrolling.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SalonDB;
using System.Windows.Input;

namespace Salon
{
    public partial class RewardCardHistoryWindow
    {
        public Pos pos;
        public RewardCard selectedRewardCard;
        
        private List<RewardCardHistory> rewardcardhistoryList;
        private List<RewardCardHistory> filteredRewardCardHistoryList = new List<RewardCardHistory>();

        public RewardCardHistoryWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            rewardcardhistoryList = pos.rewardcardhistoryList;

            // FindAll returns a new List. The grid shows that list, so later changes to the pos
            // list do not appear while the window is open.
            filteredRewardCardHistoryList = rewardcardhistoryList.FindAll(x => 
                x.RewardCard_id == selectedRewardCard.RewardCard_id);

            dgRewardCardHistory.ItemsSource = filteredRewardCardHistoryList;

            selectFirstCell();
            
        }

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // The key goes to whatever has focus, so the grid is focused first.
            // RepeatButton repeats it while the button is held.
            dgRewardCardHistory.Focus();
            InputManager.Current.ProcessInput(new KeyEventArgs(
 Keyboard.PrimaryDevice,
 Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            dgRewardCardHistory.Focus();
            InputManager.Current.ProcessInput(new KeyEventArgs(
 Keyboard.PrimaryDevice,
 Keyboard.PrimaryDevice.ActiveSource, 0, Key.Down) { RoutedEvent = Keyboard.KeyDownEvent });
            e.Handled = true;
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                // Refocusing the grid and making the selected cell current means paging starts
                // from the selection, not from where focus was. With no rows, SelectedCells[0]
                // throws, and the catch shows the error.
                dgRewardCardHistory.Focus();
                dgRewardCardHistory.CurrentCell = dgRewardCardHistory.SelectedCells[0];

                InputManager.Current.ProcessInput(new KeyEventArgs(
 Keyboard.PrimaryDevice,
 Keyboard.PrimaryDevice.ActiveSource, 0, Key.Next) { RoutedEvent = Keyboard.KeyDownEvent });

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
                dgRewardCardHistory.Focus();
                dgRewardCardHistory.CurrentCell = dgRewardCardHistory.SelectedCells[0];

                InputManager.Current.ProcessInput(new KeyEventArgs(
 Keyboard.PrimaryDevice,
 Keyboard.PrimaryDevice.ActiveSource, 0, Key.Prior) { RoutedEvent = Keyboard.KeyDownEvent });
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void selectFirstCell()
        {
            // The guard avoids indexing SelectedCells when the card has no history. In that case
            // nothing is selected or focused.
            if (dgRewardCardHistory.Items.Count > 0)
            {
                dgRewardCardHistory.SelectedIndex = 0;
                dgRewardCardHistory.Focusable = true;
                dgRewardCardHistory.Focus();
                // Setting CurrentCell gives later arrow keys a starting position. Selection alone
                // does not set one.
                dgRewardCardHistory.CurrentCell = dgRewardCardHistory.SelectedCells[0];
            }
        }  
    }
}
