/*
 * Lets staff pick any colour in a full colour editor. OK copies the editor's SelectedColor into
 * selectedColor and sets DialogResult true, while Close leaves it unset, so callers read
 * selectedColor only after a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SalonDB;
using Telerik.Windows.Controls;

namespace Salon
{
    public partial class PopupGetColorEditWindow : Window
    {
        public Pos pos;
        public Color selectedColor;

        public PopupGetColorEditWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Read before DialogResult is set, because setting it on a modal window closes the
                // window.
                selectedColor = radColorEditor.SelectedColor;
                DialogResult = true;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                DialogResult = false;
            }
            Close();
        }
    }
}
