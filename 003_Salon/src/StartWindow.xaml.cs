using System.Windows;
using ActivationDB;
using SalonDB;
using Global = SalonDB.Global;

namespace Salon
{
    /// <summary>
    /// Interaction logic for StartWindow.xaml
    /// </summary>
    public partial class StartWindow : Window
    {
        private Pos pos = null;

        public StartWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the config, runs the trial and licence check, loads the system and opens the main
        /// menu for the screen width. A failed step closes this window, which ends the program.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!PosSystemConfig.ReadXmlSystemFile())
            {
                this.Close();
                return;
            }

            ActivationDB.Global.RunMode = new TrialMaker(Global.RegPath, Global.RegName, Global.TrialDays, Global.TrialRunTimes,
                Global.Phone, Global.Address, Global.Email, Global.ServerIP, Global.ServerPort,
                ActivationDB.Global.MySQLID, ActivationDB.Global.MySQLPassword, ActivationDB.Global.MySQLDatabase).ShowDialog();

            if (ActivationDB.Global.RunMode == TrialMaker.RunModes.Expired || ActivationDB.Global.RunMode == TrialMaker.RunModes.UnKnown)
            {
                MyMessageBox.Show(ActivationDB.Global.RunMode == TrialMaker.RunModes.Expired
                    ? "The activation period has ended, or the program was neither registered nor started as a trial."
                    : "The trial and activation check could not be completed.",
                    MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Hand);
                this.Close();
                return;
            }

            pos = new Pos();
            if (!pos.LoadSystem())
            {
                this.Close();
                return;
            }

            // The width alone picks the layout, as in the menus.
            Window menu;
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width >= 1600)
            {
                MenuWindowFHD menuFHD = new MenuWindowFHD();
                menuFHD.pos = pos;
                menu = menuFHD;
            }
            else
            {
                MenuWindow menuHD = new MenuWindow();
                menuHD.pos = pos;
                menu = menuHD;
            }
            Application.Current.MainWindow = menu;
            menu.Show();
            this.Close();
        }
    }
}
