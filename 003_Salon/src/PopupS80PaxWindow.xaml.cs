/*
 * Backs a card payment prompt: the XAML wires its load event, card text box and three buttons to
 * these handlers, and the Not Have and Cancel buttons share btnExcute_Click.
 */
using System.Windows;
using System.Windows.Controls;

namespace Salon
{
    public partial class PopupS80PaxWindow : Window
    {
        public PopupS80PaxWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void btnExcute_Click(object sender, RoutedEventArgs e)
        {

        }
        private void TxtBoxCardId_Changed(object sender, TextChangedEventArgs e)
        {
        }
        private void btnManul_Click(object sender, RoutedEventArgs e)
        {
        }
        
    }
}
