/*
 * Shows a full-screen message dialog whose title, text, icon and button set come from public
 * fields that the caller fills before showing it. Window_Loaded reads those fields, so they must
 * be set before the window loads. When one of the visible buttons is clicked, its name is turned
 * into a word in ReturnValue and the window closes. The caller reads ReturnValue rather than
 * DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SalonDB
{
    /// <summary>
    /// MessageboxWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        /// <summary>
        /// Holds "OK", "Yes", "No" or "Cancel" after a button click. It stays empty if the window
        /// closes any other way.
        /// </summary>
        public String ReturnValue = string.Empty;

        public string title;
        public string message;
        public MessageBoxButton msgButton = MessageBoxButton.OK;
        public MessageBoxImage msgImage = MessageBoxImage.None;

        public string options;

        public MessageBoxWindow()
        {
            InitializeComponent();

            Util.FullScreen(this);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
            // The caller's fields are read here, so changing them after load has no effect.
            lblTitle.Content = title;
            txtMsg.Text = message;

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // Error and Stop share Hand's value, Information shares Asterisk's, and Warning shares
            // Exclamation's, so those images reach these cases.
            switch (msgImage)
            {
                case MessageBoxImage.None:
                    // With no image requested, the OK-only layout still gets an OK picture. Other
                    // button sets stay without an icon.
                    if (msgButton == MessageBoxButton.OK)
                    {
                        image.UriSource = new System.Uri("/SalonDB;component/Images/btOK.png", UriKind.Relative);
                    }
                    break;
                case MessageBoxImage.Hand:
                    image.UriSource = new System.Uri("/SalonDB;component/Images/iError.png", UriKind.Relative);
                    break;
                case MessageBoxImage.Question:
                    image.UriSource = new System.Uri("/SalonDB;component/Images/iQuestion.png", UriKind.Relative);
                    break;
                case MessageBoxImage.Asterisk:
                    image.UriSource = new System.Uri("/SalonDB;component/Images/iInfo.png", UriKind.Relative);
                    break;
                case MessageBoxImage.Exclamation:
                    image.UriSource = new System.Uri("/SalonDB;component/Images/iWarning.png", UriKind.Relative);
                    break;
            }
            // EndInit is skipped when no source was chosen, so msgIcon keeps whatever the XAML
            // gave it.
            if (image.UriSource != null)
            {
                image.EndInit();
                msgIcon.Source = image;
            }

            // Collapsed hides a button and also frees its layout space, so the visible buttons
            // close ranks.
            switch (msgButton)
            {
                case MessageBoxButton.OK:
                    btnOK.Visibility = Visibility.Visible;
                    btnYes.Visibility = Visibility.Collapsed;
                    btnNo.Visibility = Visibility.Collapsed;
                    btnCancel.Visibility = Visibility.Collapsed;

                    break;
                case MessageBoxButton.OKCancel:
                    btnOK.Visibility = Visibility.Visible;
                    btnYes.Visibility = Visibility.Collapsed;
                    btnNo.Visibility = Visibility.Collapsed;
                    btnCancel.Visibility = Visibility.Visible;

                    break;
                case MessageBoxButton.YesNo:
                    btnOK.Visibility = Visibility.Collapsed;
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Collapsed;

                    break;
                case MessageBoxButton.YesNoCancel:
                    btnOK.Visibility = Visibility.Collapsed;
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;

                    break;
            }
        }

        /// <summary>
        /// One click handler for all four buttons. It tells them apart by Name, so renaming a
        /// button in XAML breaks the mapping.
        /// </summary>
        private void btnExcute_Click(object sender, RoutedEventArgs e)
        {
            String buttonName = ((Button)sender).Name;
            // A button whose name is not listed leaves ReturnValue as it was but still closes the
            // window.
            switch (buttonName)
            {
                case "btnOK":
                    ReturnValue = "OK";
                    break;
                case "btnYes":
                    ReturnValue = "Yes";
                    break;
                case "btnNo":
                    ReturnValue = "No";
                    break;
                case "btnCancel":
                    ReturnValue = "Cancel";
                    break;
            }
            this.Close();
        }

    }
}
