/*
 * A plain confirmation window: its only logic loads the XAML and closes the window when the OK
 * button is clicked.
 */
using System.Net.Sockets;
using System.Windows;
using MySql.Data.MySqlClient;

namespace ActivationDB
{
    /// <summary>
    /// RegisterFinishWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    /// 
    public partial class RegisterFinishWindow : Window
    {
        public RegisterFinishWindow()
        {
            InitializeComponent();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
