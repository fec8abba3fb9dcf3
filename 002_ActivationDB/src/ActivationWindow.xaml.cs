/*
 * Shows the choice between continuing the trial and registering. The constructor fills the contact
 * and remaining-trial text blocks and keeps the server address and MySQL credentials. The Trial
 * button closes the dialog with RtnType.Trial, and the Register button runs RegisterWindow modally
 * with those settings and closes with RtnType.OK only when that window reports success. Callers
 * read the public rtnType field after ShowDialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ActivationDB
{
    /// <summary>
    /// ActivationWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ActivationWindow : Window
    {
        private string ip;
        private string port;
        private int trialDays;
        private int trialRunTimes;

        private string MySQLID;
        private string MySQLPassword;
        private string MySQLDatabase;

        SystemInfo systemInfo = new SystemInfo();

        /// <summary>
        /// Holds the enum's default until a button handler sets it; it means something only when
        /// the dialog result is true.
        /// </summary>
        public TrialMaker.RtnType rtnType;

        public ActivationWindow(int trialDays, int trialRunTimes, string phone, string address, string email, string ip, string port, string MySQLID, string MySQLPassword, string MySQLDatabase)
        {
            try
            {
                InitializeComponent();

                // A zero or empty argument leaves the XAML text in place instead of writing a
                // blank.
                if (trialDays != 0)
                    TxtBlkDays.Text = trialDays.ToString();

                if (trialRunTimes != 0)
                    TxtBlkTimes.Text = trialRunTimes.ToString();

                if (!string.IsNullOrEmpty(phone))
                    TxtBlkPhone.Text = phone;

                if (!string.IsNullOrEmpty(address))
                    TxtBlkAddress.Text = address;

                if (!string.IsNullOrEmpty(email))
                    TxtBlkEmail.Text = email;

                this.ip = ip;
                this.port = port;
                this.trialDays = trialDays;
                this.trialRunTimes = trialRunTimes;

                if (MySQLID != null)
                    this.MySQLID = MySQLID;

                if (MySQLPassword != null)
                    this.MySQLPassword = MySQLPassword;

                if (MySQLDatabase != null)
                    this.MySQLDatabase = MySQLDatabase;

                // A counter at or below zero ends the trial: both counters show Finished and the
                // Trial button is disabled and hidden, leaving registration as the only path this
                // code offers.
                if ((trialDays <= 0) || (trialRunTimes <= 0))
                {
                    this.GrdDays.Visibility = Visibility.Collapsed;
                    this.GrdTimes.Visibility = Visibility.Collapsed;
                    this.TxtBlkDays.Text = "Finished";
                    this.TxtBlkTimes.Text = "Finished";
                    this.BtnTrial.IsEnabled = false;
                    this.BtnTrial.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // Failures during construction are shown, not thrown, so the window can still open
                // with partly filled fields.
                MessageBox.Show(ex.Message, "Error : ActivationWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnTrial_Click(object sender, RoutedEventArgs e)
        {
            // rtnType is set before DialogResult because assigning DialogResult closes the modal
            // window, and the caller reads rtnType afterwards.
            this.rtnType = TrialMaker.RtnType.Trial;
            DialogResult = true;
        }

        private void BtnRegister_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RegisterWindow regWindow = new RegisterWindow(ip, port, trialDays, trialRunTimes, MySQLID, MySQLPassword, MySQLDatabase);
                regWindow.ShowDialog();

                // A cancelled or failed registration leaves this window open so the user can
                // choose again.
                if (regWindow.DialogResult == true && regWindow.rtnType == TrialMaker.RtnType.OK)
                {
                    this.rtnType = TrialMaker.RtnType.OK;
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : BtnRegister_Click", MessageBoxButton.OK, MessageBoxImage.Error);
               
            }
        }        
    }    
}
