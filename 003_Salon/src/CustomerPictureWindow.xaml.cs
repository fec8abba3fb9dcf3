/*
 * Shows up to four pictures of one customer full screen, loading each from the path stored on
 * selectedCustomer into its own image control. A null or empty path leaves that slot as the XAML
 * defines it. The first three pictures each have their own try, so one bad path is reported and
 * the rest still load. The fourth relies on the outer catch. The caller must set selectedCustomer
 * before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Imaging;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// CustomerPictureWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomerPictureWindow : Window
    {
        public Pos pos;
        
        /// <summary>
        /// A null value throws on the first picture check and is reported by the outer catch.
        /// </summary>
        public Customer selectedCustomer;


        

        public CustomerPictureWindow()
        {

            

            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Gives the caller a false ShowDialog result, so the window must have been opened as a
            // dialog.
            DialogResult = false;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
              


                // Each slot gets its own BitmapImage because a BitmapImage is initialized once,
                // between a single BeginInit and EndInit pair.
                BitmapImage img1 = new BitmapImage();
                BitmapImage img2 = new BitmapImage();
                BitmapImage img3 = new BitmapImage();
                BitmapImage img4 = new BitmapImage();

                if (!string.IsNullOrEmpty(selectedCustomer.Customer_picture1))
                {
                    try
                    {
                        img1.BeginInit();
                        // new Uri needs an absolute path or URI. A relative one throws
                        // UriFormatException, which the catch below reports before the next picture.
                        img1.UriSource = new Uri(selectedCustomer.Customer_picture1);
                        img1.EndInit();
                        // The control's source is set only after EndInit succeeds, so a failed
                        // load leaves the slot unchanged.
                        Picture1.Source = img1;
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                }
                
               

                if (!string.IsNullOrEmpty(selectedCustomer.Customer_picture2))
                {
                    try
                    {
                        img2.BeginInit();
                        // Same absolute-path requirement as the first picture.
                        img2.UriSource = new Uri(selectedCustomer.Customer_picture2);
                        img2.EndInit();
                        Picture2.Source = img2;
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                }

                if (!string.IsNullOrEmpty(selectedCustomer.Customer_picture3))
                {
                    try
                    {
                        img3.BeginInit();
                        img3.UriSource = new Uri(selectedCustomer.Customer_picture3);
                        img3.EndInit();
                        Picture3.Source = img3;
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                }

                // With no inner try, an error here goes straight to the outer catch with the same
                // message. Because this is the last picture, no other picture is skipped.
                if (!string.IsNullOrEmpty(selectedCustomer.Customer_picture4))
                {
                    img4.BeginInit();
                    img4.UriSource = new Uri(selectedCustomer.Customer_picture4);
                    img4.EndInit();
                    Picture4.Source = img4;

                }



            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

      
    }


}
