/*
 * Shows a full-screen window with a fixed model caption and the running assembly's version, and
 * closes it when the close button is pressed.
 */
using SalonDB;
using System;
using System.Reflection;
using System.Windows;

namespace Salon
{
    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : Window
    {

        public Pos pos = null;

        
        public InfoWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblModel.Content = "Torrato Salon POS";
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            lblVersion.Content = string.Format(System.Globalization.CultureInfo.InvariantCulture, "v{0}.{1}.{2} (r{3})", version.Major, version.Minor, version.Build, version.Revision);
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {

            this.Close();
        }

    }
}
