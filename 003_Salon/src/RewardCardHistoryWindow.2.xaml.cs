/*
 * Shows the history rows of one reward card in a full-screen grid, with on-screen buttons that
 * stand in for the arrow and page keys. On load it filters pos.rewardcardhistoryList by
 * selectedRewardCard's RewardCard_id, binds the result and focuses the first cell, so both fields
 * must be set before the window is shown. The buttons feed synthetic key presses through the WPF
 * input pipeline, and the grid's own keyboard navigation does the moving.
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
    /// <summary>
    /// RewardCardHistoryWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RewardCardHistoryWindow : Window
    {
        public Pos pos;
        public RewardCard selectedRewardCard;

        private List<RewardCardHistory> rewardcardhistoryList;
        public RewardCardHistoryWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            rewardcardhistoryList = pos.rewardcardhistoryList;

            // FindAll builds a new list, so the shared history list in pos is left unchanged; a
            // card with no history gives an empty grid.
            filteredRewardCardHistoryList = rewardcardhistoryList.FindAll(x => x.RewardCard_id == this.selectedRewardCard.RewardCard_id);

            dgRewardCardHistory.ItemsSource = filteredRewardCardHistoryList;
            selectFirstCell();
        }

        private List<RewardCardHistory> filteredRewardCardHistoryList = new List<RewardCardHistory>();

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            // The primary keyboard's active source and a zero timestamp make this pass as a real
            // Up press; ProcessInput delivers it to whatever element holds keyboard focus, which
            // after load is the grid.
            KeyEventArgs eventArgs = new KeyEventArgs(
                  Keyboard.PrimaryDevice,
                        Keyboard.PrimaryDevice.ActiveSource,
                   0,
              System.Windows.Input.Key.Up)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
              
            var inputManager = InputManager.Current.ProcessInput(eventArgs); 
             e.Handled = true;
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            KeyEventArgs eventArgs = new KeyEventArgs(
                 Keyboard.PrimaryDevice,
                       Keyboard.PrimaryDevice.ActiveSource,
                  0,
             System.Windows.Input.Key.Down)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };

            var inputManager = InputManager.Current.ProcessInput(eventArgs);
             e.Handled = true;
        }

        private void btnArrowPageDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                this.dgRewardCardHistory.Focus();
                // Page keys move from the current cell, so focus and the current cell are set
                // first; with no row selected, SelectedCells[0] throws and the catch shows the
                // message. Key.Next is the Page Down key.
                this.dgRewardCardHistory.CurrentCell = dgRewardCardHistory.SelectedCells[0];
                KeyEventArgs eventArgs = new KeyEventArgs(
                         Keyboard.PrimaryDevice,
                               Keyboard.PrimaryDevice.ActiveSource,
                          0,
                     System.Windows.Input.Key.Next)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };

                var inputManager = InputManager.Current.ProcessInput(eventArgs);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowPageUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                this.dgRewardCardHistory.Focus();
                // Key.Prior is the Page Up key; the setup matches the Page Down handler.
                this.dgRewardCardHistory.CurrentCell = dgRewardCardHistory.SelectedCells[0];
                KeyEventArgs eventArgs = new KeyEventArgs(
                       Keyboard.PrimaryDevice,
                             Keyboard.PrimaryDevice.ActiveSource,
                        0,
                   System.Windows.Input.Key.Prior)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };

                var inputManager = InputManager.Current.ProcessInput(eventArgs);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void selectFirstCell()
        {
            // An empty list leaves nothing selected. Otherwise row 0 is selected and focused, and
            // CurrentCell is set because selection alone gives keyboard navigation no starting
            // cell.
            if (dgRewardCardHistory.Items.Count > 0)
            {
                dgRewardCardHistory.SelectedIndex = 0;
                dgRewardCardHistory.Focusable = true;
                dgRewardCardHistory.Focus();
        
                this.dgRewardCardHistory.CurrentCell = dgRewardCardHistory.SelectedCells[0];


            }
        }
    }
}
