/*
 * Shows a full-screen message dialog whose content the caller supplies through public fields
 * before showing it. When the window loads, it copies the title and message into the label and
 * text block, picks an icon from the image and button kind, and shows only the buttons that belong
 * to the button set. The four buttons share one click handler, which stores the pressed button as
 * a plain string in ReturnValue and closes the window, so the caller reads ReturnValue once the
 * window has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// MessageBoxWIndow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        public Pos pos = null;
        public string title;
        public string message;
        public MessageBoxButton msgButton;
        public MessageBoxImage msgImage;
        public string options;

        /// <summary>
        /// Stays empty when the window closes without one of the four buttons being clicked, so
        /// callers should treat an empty string as no choice.
        /// </summary>
        public string ReturnValue = string.Empty;

        public MessageBoxWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Window's title.
            lblTitle.Content = title;

            // Window message
            txtMsg.Text = message;


            // Window icon
            System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
            // UriSource must be assigned between BeginInit and EndInit; if no case sets it
            // (None with any button set other than OK), the icon is left empty.
            logo.BeginInit();
            // Hand, Asterisk and Exclamation share their values with Error, Information and
            // Warning in the MessageBoxImage enum, so callers passing those names land in the same
            // cases.
            switch (msgImage)
            {
                case MessageBoxImage.None:
                    if (msgButton == MessageBoxButton.OK)
                    {
                        logo.UriSource = new Uri("/Salon;component/Images/btOK.png", UriKind.Relative);
                    }
                    break;
                case MessageBoxImage.Hand:
                    logo.UriSource = new Uri("/Salon;component/Images/iError.png", UriKind.Relative);
                    break;
                case MessageBoxImage.Question:
                    logo.UriSource = new Uri("/Salon;component/Images/iQuestion.png", UriKind.Relative);
                    break;
                case MessageBoxImage.Asterisk:
                    logo.UriSource = new Uri("/Salon;component/Images/iInfo.png", UriKind.Relative);
                    break;
                case MessageBoxImage.Exclamation:
                    logo.UriSource = new Uri("/Salon;component/Images/iWarning.png", UriKind.Relative);
                    break;
            }
            // EndInit runs only when a source was set, so a window with no icon leaves msgIcon as
            // the XAML defines it instead of assigning an empty bitmap.
            if (logo.UriSource != null)
            {
                logo.EndInit();
                msgIcon.Source = logo;
            }

            // Msg button
            switch (msgButton)
            {
                case MessageBoxButton.OK:
                    btnOK.Visibility = Visibility.Visible;
                    btnYes.Visibility = Visibility.Hidden;
                    btnNo.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.OKCancel:
                    btnOK.Visibility = Visibility.Visible;
                    btnYes.Visibility = Visibility.Hidden;
                    btnNo.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNo:
                    btnOK.Visibility = Visibility.Hidden;
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.YesNoCancel:
                    btnOK.Visibility = Visibility.Hidden;
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    break;
            }

        }

        private void btnExcute_Click(object sender, RoutedEventArgs e)
        {
            // The handler is wired to all four buttons and tells them apart by control name; the
            // cast assumes sender is a Button.
            string btnName = (sender as Button).Name;

            switch (btnName)
            {
                case "btnOK":
                    this.ReturnValue = "OK";
                    break;
                case "btnYes":
                    this.ReturnValue = "Yes";
                    break;
                case "btnNo":
                    this.ReturnValue = "No";
                    break;
                case "btnCancel":
                    this.ReturnValue = "Cancel";
                    break;
            }
            // Closes for any name, so a name that matches no case leaves ReturnValue empty.
            this.Close();
        }
    }
}
