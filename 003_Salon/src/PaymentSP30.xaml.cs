/*
 * Defines a window whose constructor only loads its XAML and applies Util.FullScreen, and whose
 * load handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using SalonDB;
using System.Windows.Forms;

namespace Salon
{
    /// <summary>
    /// PaymentSP30.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PaymentSP30 : Window
    {
        public PaymentSP30()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
