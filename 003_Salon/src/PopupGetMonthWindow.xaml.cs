/*
 * Lets the user pick a month through twelve buttons that share one click handler. The handler maps
 * the clicked button's Name to a number from 1 to 12 in rtnMonth and returns DialogResult true, so
 * the caller reads rtnMonth after ShowDialog returns true. The close button leaves DialogResult
 * unset, which makes ShowDialog report false.
 */
using SalonDB;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Salon {
    /// <summary>
    /// PopupGetMonthWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetMonthWindow : Window {

        public Pos pos;
        /// <summary>
        /// Holds 0 until a month button is clicked.
        /// </summary>
        public int rtnMonth;

        public PopupGetMonthWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void btnMonth_Click(object sender, RoutedEventArgs e) {
            try {
                // The mapping depends on the button names in the markup. A button with any other
                // name hits the default case, which leaves rtnMonth unchanged but still sets
                // DialogResult true. A sender that is not a Button makes the cast null, so reading
                // Name throws and control jumps to the catch.
                switch ((sender as Button).Name) {
                    case "btnJan":
                        this.rtnMonth = 1;
                        break;
                    case "btnFeb":
                        this.rtnMonth = 2;
                        break;
                    case "btnMar":
                        this.rtnMonth = 3;
                        break;
                    case "btnApr":
                        this.rtnMonth = 4;
                        break;
                    case "btnMay":
                        this.rtnMonth = 5;
                        break;
                    case "btnJun":
                        this.rtnMonth = 6;
                        break;
                    case "btnJul":
                        this.rtnMonth = 7;
                        break;
                    case "btnAug":
                        this.rtnMonth = 8;
                        break;
                    case "btnSep":
                        this.rtnMonth = 9;
                        break;
                    case "btnOct":
                        this.rtnMonth = 10;
                        break;
                    case "btnNov":
                        this.rtnMonth = 11;
                        break;
                    case "btnDec":
                        this.rtnMonth = 12;
                        break;
                    default:
                        break;
                }
                this.DialogResult = true;
            }
            catch (Exception ex) {
                // Any error is shown to the user, and the result is reported as false.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                this.DialogResult = false;
            }
            // Close runs on both the success path and the error path.
            this.Close();
        }
    }
}
