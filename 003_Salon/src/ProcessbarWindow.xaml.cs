/*
 * Shows a full-screen processing window whose animated GIF starts once the content has been
 * rendered; CLOSE ends it, and the start and stop handlers restart or halt the animation, each
 * showing any exception in a message box instead of letting it escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    public partial class ProcessbarWindow : Window
    {
        public Pos pos;

        public ProcessbarWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Starting here rather than in the constructor waits until the window has rendered the GIF
        /// control.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                this.GIFCtrl.StartAnimate();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Window_ContentRendered", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.GIFCtrl.StartAnimate();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnStart_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.GIFCtrl.StopAnimate();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnStop_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
