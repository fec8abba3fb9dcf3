/*
 * Collects an inventory addition from a touch keypad: digit buttons append to txtQuantity, Clear
 * empties it, and choosing a reason in cboReason stores its text in Reason and a code in
 * ServiceCode. Enter checks that a reason and some digits exist, parses the digits into Quantity
 * and sets DialogResult to true. The caller can then read Quantity, Reason and ServiceCode once
 * the dialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Salon
{
    /// <summary>
    /// Interaction logic for InventoryAdd.xaml
    /// </summary>
    public partial class InventoryAdd : Window
    {
        public Pos pos;
        public SalonDB.Employee checkEmployee;
        public int Quantity { get; set; }
        public string Reason { get; set; }
        public int ServiceCode { get; set; }
        public int CurrentInventoryLevel { get; set; }
        private String superPassword = "<SUPER_PASSWORD>";      // this is for super key to add password.

        public InventoryAdd()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            // Digits only append, so the text holds nothing but 0-9, and it is parsed only when
            // Enter is pressed; leading zeros are harmless, since "007" later parses to 7.
            txtQuantity.Text += "1";
        }
        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "2";
        }
        private void btn3_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "3";
        }
        private void btn4_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "4";
        }
        private void btn5_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "5";
        }
        private void btn6_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "6";
        }
        private void btn7_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "7";
        }
        private void btn8_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "8";
        }
        private void btn9_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "9";
        }
        private void btn0_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text += "0";
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cboReason.SelectedIndex == -1)
                {
                    SalonDB.MyMessageBox.Show("Please select a reason.", "Invalid Reason", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    // Returning without setting DialogResult keeps the window open, so the user
                    // can pick a reason and press Enter again.
                    return;
                }
                if (String.IsNullOrEmpty(txtQuantity.Text))
                {
                    SalonDB.MyMessageBox.Show("Please enter quantities.", "No quantities", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Convert.ToInt16 caps the value at 32767; more digits, such as "40000", throw
                // OverflowException, which the catch below shows while the window stays open.
                this.Quantity = Convert.ToInt16(txtQuantity.Text);
                // Setting DialogResult on a window shown with ShowDialog closes it and makes
                // ShowDialog return true.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = (ComboBoxItem)cboReason.SelectedItem;
            this.Reason = item.Content.ToString();
            // Add reasons map to codes starting at 10 by list position: the third item, index 2,
            // gives ServiceCode 12.
            this.ServiceCode = 10 + cboReason.SelectedIndex;
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtQuantity.Text = "";
        }
    }
}
