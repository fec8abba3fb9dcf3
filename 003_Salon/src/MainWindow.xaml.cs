/*
 * Builds a full-screen main window that holds a shared Pos reference in a public field and does no
 * work when it loads.
 */
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public Pos pos = null;

        public MainWindow()
        {
            this.InitializeComponent();

            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
