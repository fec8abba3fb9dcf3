/*
 * A plain confirmation window: beyond loading its XAML, its only behavior is closing itself when
 * the OK button is clicked.
 */
using System.Net.Sockets;
using System.Windows;
using MySql.Data.MySqlClient;

namespace ActivationDB
{
    /// <summary>
    /// UnregisterFinishWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    /// 
    public partial class UnregisterFinishWindow : Window
    {
        public UnregisterFinishWindow()
        {
            InitializeComponent();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
