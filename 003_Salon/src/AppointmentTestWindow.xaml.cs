/*
 * Full-screen window whose only working action is Close, which ends ShowDialog with a false
 * result; its load, edit, delete and execute handlers are empty.
 */
using System.Windows;
using System.Windows.Controls;

using SalonDB;

namespace Salon
{
    /// <summary>
    /// AppointmentTestWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppointmentTestWindow : Window
    {

        public AppointmentTestWindow()
        {

            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is valid only when the window was opened with ShowDialog, and
            // WPF throws InvalidOperationException otherwise.
            DialogResult = false;
            Close();
        }

        private void executeButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
