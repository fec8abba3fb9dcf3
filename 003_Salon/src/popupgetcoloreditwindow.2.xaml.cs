/*
 * A dialog wrapping radColorEditor. OK copies its SelectedColor into selectedColor and returns
 * true. A failure is shown to the user and returns false. Close returns without setting
 * DialogResult, which a ShowDialog caller receives as null.
 */
using System;
using System.Windows.Media;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// PopupGetColorEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetColorEditWindow
    {
        public Pos pos;
        public Color selectedColor;

        public PopupGetColorEditWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        #region button events

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The chosen colour is copied into the public field before DialogResult is set, so
                // it is ready when ShowDialog returns.
                selectedColor = radColorEditor.SelectedColor;

                DialogResult = true;
            }
            catch(Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR,
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                DialogResult = false;
            }

            this.Close();
        }

        #endregion
    }
}
