/*
 * Dialog that applies a discount to one item's balance by clicking dollar or percent buttons, or
 * by typing an amount into the discount box. The opener fills inBalance, OriginalPrice and
 * ItemDescription before the window loads, and reads dcAmount and outBalance after OK. The button
 * handler and the text-change handler both keep the rule that the discount never exceeds
 * inBalance, so outBalance stays at zero or above. Each display update rewrites the discount box,
 * which raises its text-change handler again, and that handler returns early when the values
 * already agree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Printing;
using System.Windows.Media.Animation;

using POSLink;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// ItemDiscountWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ItemDiscountWindow : Window
    {
        /// <summary>
        /// Handed to the popup keyboard window when a text box is edited.
        /// </summary>
        public Pos pos;
        public double OriginalPrice { get; set; }
        public double inBalance;
        public double dcAmount;
        public double outBalance;
        public string ItemDescription { get; set; }

        /// <summary>
        /// Running total of percentage points clicked; reset by Clear and whenever a discount would
        /// exceed the balance.
        /// </summary>
        private int dcPercent;

        public ItemDiscountWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnAmount.IsChecked = true;
            // Until a discount is applied, outBalance equals inBalance, so OK with no clicks
            // returns the full balance.
            outBalance = inBalance;
            txtBoxBalace.Text = String.Format("{0:$#,##0.00}", inBalance);
            txtItemName.Text = ItemDescription;
            txtOldPrice.Text = String.Format("{0:$#,##0.00}", OriginalPrice);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Makes btnAmount and btnRate act as a pair: checking one unchecks the other and shows its
        /// panel of dollar or percent buttons.
        /// </summary>
        private void togBtnChecked_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton tbtnCheckedButton = (ToggleButton)sender;
            if (tbtnCheckedButton.Name == "btnAmount")
            {
                if (btnAmount.IsChecked == true)
                {
                    btnAmount.IsChecked = true;
                    btnRate.IsChecked = false;
                    stkPanBtnBodyDollar.Visibility = Visibility.Visible;
                    stkPanBtnBodyPercent.Visibility = Visibility.Collapsed;
                }

            }
            else if (tbtnCheckedButton.Name == "btnRate")
            {
                if (btnRate.IsChecked == true)
                {
                    btnAmount.IsChecked = false;
                    btnRate.IsChecked = true;
                    stkPanBtnBodyDollar.Visibility = Visibility.Collapsed;
                    stkPanBtnBodyPercent.Visibility = Visibility.Visible;
                }
            }
            
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Resets both the dollar amount and the percent total, then shows a zero discount and
            // the undiscounted balance; outBalance itself is not changed here.
            dcAmount = 0;
            dcPercent = 0;
            putDC(dcAmount);
            putBalance(inBalance);
        }
        private void putDC(double inValue)
        {
            txtBoxDC.Text = String.Format("{0:$#,##0.00}", inValue);
        }
        private void putBalance(double inValue)
        {
            txtBoxBalace.Text = String.Format("{0:$#,##0.00}", inValue);
        }
        /// <summary>
        /// Adds the clicked step to the discount, with the step read from the button's name.
        /// </summary>
        private void btnDC_Click(object sender, RoutedEventArgs e)
        {
            Button Clicked = (Button)sender;           
            
            // The click is ignored if the discount already held exceeds the balance.
            double tmpBalance = this.inBalance - this.dcAmount;

            if (tmpBalance < 0)
                return;
        
            switch (Clicked.Name)
            {
                // Percent clicks add to the percent total and recompute the whole discount from
                // inBalance, replacing any dollar amount: 50 with 5% clicked twice gives 10% and a
                // discount of 5.
                case "btnDC1Percent":
                    ++dcPercent;          
                    this.dcAmount = this.inBalance * dcPercent/100;      
                    break;
                case "btnDC3Percent":
                    dcPercent += 3;
                    this.dcAmount = this.inBalance * dcPercent/100;      
                    break;
                case "btnDC5Percent":
                    dcPercent += 5;
                    this.dcAmount = this.inBalance * dcPercent/100;      
                    break;
                case "btnDC10Percent":
                    dcPercent += 10;
                    this.dcAmount = this.inBalance * dcPercent/100;              
                    break;
                case "btnDC20Percent":
                    dcPercent += 20;
                    this.dcAmount = this.inBalance * dcPercent/100;         
                    break;
                // Dollar clicks add onto whatever amount is already held, including one that came
                // from percent clicks.
                case "btnDC1Dollar":
                    ++this.dcAmount;            
                    break;
                case "btnDC3Dollar":
                    this.dcAmount += 3;                
                    break;
                case "btnDC5Dollar":
                    this.dcAmount += 5;  
                    break;
                case "btnDC10Dollar":
                    this.dcAmount += 10; 
                    break;
                case "btnDC20Dollar":
                    this.dcAmount += 20; 
                    break;
            }
            // A discount equal to the balance leaves a balance of 0; one above the balance
            // resets the discount to zero.
            if (this.inBalance - this.dcAmount >= 0)
            {
                this.outBalance = this.inBalance - this.dcAmount;
                putDC(dcAmount);
                putBalance(this.outBalance);
            }
            else
            {
                // For example, a balance of 10 with 8 already discounted plus a $3 click gives 11,
                // so the discount and the percent total drop to zero.
                this.dcAmount = 0;
                dcPercent = 0;
                this.outBalance = this.inBalance;
                putDC(dcAmount);
                putBalance(this.outBalance);
            }
        }

        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                string text = ((TextBox)sender).Text as string;

                PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
                keyboard.pos = this.pos;
                keyboard.inputText = text;
                keyboard.ShowDialog();

                ((TextBox)sender).Text = keyboard.inputText;

                btnOK.Focusable = true;
                btnOK.Focus();
            }
            catch (Exception er)
            {
                MyMessageBox.Show(er.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused");
            }
        }
        /// <summary>
        /// Parses the discount box, dropping a leading "$", and applies it under the same
        /// no-overflow rule as the buttons; an empty box makes Substring throw, and the error text
        /// is shown.
        /// </summary>
        private void txtBoxDC_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string tmpData = "";
                if (txtBoxDC.Text.Substring(0, 1) == "$")
                {
                    tmpData = txtBoxDC.Text.Substring(1, txtBoxDC.Text.Length - 1);
                }
                else
                {
                    tmpData = txtBoxDC.Text.ToString();
                }
                this.dcAmount = Convert.ToDouble(tmpData);

                // The values already agree when the change came from putDC, so returning here
                // stops the update from running again.
                if (this.outBalance == (this.inBalance - this.dcAmount))
                        return;

                double tmpBalance = this.inBalance - this.dcAmount;

                // An amount above the balance is reset to zero, but dcPercent keeps its value, so
                // a later percent click counts from the old total.
                if (tmpBalance < 0)
                {
                    this.dcAmount = 0;
                    this.outBalance = this.inBalance;
                    putDC(this.dcAmount);
                    putBalance(this.outBalance);
                    return;
                }
        
                if (this.inBalance - this.dcAmount >= 0)
                {
                    this.outBalance = this.inBalance - this.dcAmount;
                    putDC(dcAmount);
                    putBalance(this.outBalance);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());              
            }
        }
    }
}
