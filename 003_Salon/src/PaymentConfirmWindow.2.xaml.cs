/*
 * Shows the payment result full-screen: on load it displays the change due and, when a customer is
 * set, their name and saved points, and OK closes it with a true dialog result. Callers must
 * assign the public fields before the window loads.
 */
using CrystalDecisions.CrystalReports.Engine;
using POSLink;
using SalonDB;
using System.Windows;
using System.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// Interaction logic for PaymentConfirmWindow.xaml
    /// </summary>
    public partial class PaymentConfirmWindow : Window
    {
        public Pos pos;
        /// <summary>
        /// Optional; when null the confirm message keeps its existing text.
        /// </summary>
        public Customer selectedCustomer;
        public double paidChange;

        public PaymentConfirmWindow()
        {
            InitializeComponent();

            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // For example, 4.5 shows as "$4.50".
            lblChange.Content = string.Format("{0:$##0.00}", paidChange);

            if (selectedCustomer != null)
            {
                lblConfirmMessage.Text = "Customer : " + selectedCustomer.Customer_name + "\n"
                    + "Saved Point : " + string.Format("{0:##0.00}", selectedCustomer.Customer_saved_point);
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Lets the code that called ShowDialog see that the payment was confirmed.
            DialogResult = true;
            Close();
        }
    }
}
