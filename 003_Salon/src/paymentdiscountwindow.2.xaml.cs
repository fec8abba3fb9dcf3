/*
 * Discount dialog: the caller sets inBalance, the user builds a discount with preset percent or
 * dollar buttons or by typing an amount, and after DialogResult true the caller reads dcAmount and
 * outBalance. Percent presses add up in dcPercent and recompute dcAmount from inBalance, while
 * dollar presses add straight to dcAmount. A discount larger than the balance resets the discount
 * to zero. Writing txtBoxDC raises its TextChanged handler, which parses the amount back and
 * recomputes the balance.
 */
namespace Salon {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using SalonDB;

    public partial class PaymentDiscountWindow : Window {
        public Pos pos;
        /// <summary>
        /// Balance before discount; outBalance is inBalance minus dcAmount.
        /// </summary>
        public double inBalance = new double();
        public double dcAmount = new double();
        public double outBalance = new double();
        /// <summary>
        /// Running total of percent presses, so 5% then 10% means 15% of inBalance.
        /// </summary>
        private int dcPercent = 0; 

        public PaymentDiscountWindow() {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            btnAmount.IsChecked = true;
            // Starts equal to inBalance so OK with no discount returns the full balance.
            outBalance = inBalance;
            putBalance(inBalance);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Each branch turns the other toggle off and shows the matching button panel; a click that
        /// leaves the button unchecked changes nothing.
        /// </summary>
        private void togBtnChecked_Click(object sender, RoutedEventArgs e) {
            ToggleButton b = (ToggleButton)sender;
            switch (b.Name) {
                case "btnAmount":
                    if (b.IsChecked == true) {
                        btnAmount.IsChecked = true;
                        btnRate.IsChecked = false;
                        stkPanBtnBodyDollar.Visibility = System.Windows.Visibility.Visible;
                        stkPanBtnBodyPercent.Visibility = System.Windows.Visibility.Hidden;
                    }
                    
                    break;
                case "btnRate":
                    if (b.IsChecked == true) {
                        btnAmount.IsChecked = false;
                        btnRate.IsChecked = true;
                        stkPanBtnBodyDollar.Visibility = System.Windows.Visibility.Hidden;
                        stkPanBtnBodyPercent.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
            Close();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e) {
            dcAmount = 0.0;
            dcPercent = 0;

            putDC(dcAmount);
            // putDC raises txtBoxDC_TextChanged, which parses 0 and sets outBalance back to
            // inBalance.
            putBalance(inBalance);
        }

        private void putDC(double inValue) {
            // The dollar sign is literal and the amount gets group separators, so 1234.5 shows as
            // "$1,234.50".
            txtBoxDC.Text = string.Format("{0:$#,##0.00}", inValue);
        }

        private void putBalance(double inValue) {
            txtBoxBalace.Text = string.Format("{0:$#,##0.00}", inValue);
        }

        private void btnDC_Click(object sender, RoutedEventArgs e) {
            Button b = (Button)sender;

            if ((inBalance - dcAmount) < 0)
                return;
            
            switch (b.Name) {
                // inBalance is double, so the division keeps cents: balance 50 after 10% then 5%
                // gives 50 * 15 / 100 = 7.5.
                case "btnDC1Percent":  dcPercent += 1;      dcAmount = inBalance * dcPercent/100; break;
                case "btnDC3Percent":  dcPercent += 3;      dcAmount = inBalance * dcPercent/100; break;
                case "btnDC5Percent":  dcPercent += 5;      dcAmount = inBalance * dcPercent/100; break;
                case "btnDC10Percent": dcPercent += 10;     dcAmount = inBalance * dcPercent/100; break;
                case "btnDC20Percent": dcPercent += 20;     dcAmount = inBalance * dcPercent/100; break;
                case "btnDC1Dollar":   dcAmount += 1; break;
                case "btnDC3Dollar":   dcAmount += 3; break;
                case "btnDC5Dollar":   dcAmount += 5; break;
                case "btnDC10Dollar":  dcAmount += 10; break;
                case "btnDC20Dollar":  dcAmount += 20; break;
            }

            // Overshoot check, for example balance 15 with $10 pressed twice gives 20, so the
            // discount falls back to zero.
            if ((inBalance - dcAmount) >= 0) {
                outBalance = inBalance - dcAmount;
                putDC(dcAmount);
                putBalance(outBalance);
            } else {
                // dcPercent is reset too, so the next percent press starts from zero.
                dcAmount = 0;
                dcPercent = 0;
                outBalance = inBalance;
                putDC(dcAmount);
                putBalance(outBalance);
            }
        }

        /// <summary>
        /// Focusing a text box opens the popup keyboard modally, copies its result back, then moves
        /// focus to OK.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e) {
            try {
                string name = ((TextBox)sender).Name;
                string input = ((TextBox)sender).Text;

                PopupKeyboardWindow pkw = new PopupKeyboardWindow();
                pkw.pos = pos;
                pkw.inputText = input;
                pkw.ShowDialog();
                ((TextBox)sender).Text = pkw.inputText;

                btnOK.Focusable = true;
                btnOK.Focus();
            } catch (Exception ex) {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void txtBoxDC_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                String strwithoutDollar="";
                // An empty box becomes "0", which raises this handler again with that value.
                if (txtBoxDC.Text == "") {
                    txtBoxDC.Text = "0";
                }
                // Strips the leading dollar sign that putDC adds before converting to a number.
                if (txtBoxDC.Text.Substring(0, 1) == "$") {
                    strwithoutDollar = txtBoxDC.Text.Substring(1);
                } else {
                    strwithoutDollar = txtBoxDC.Text.ToString();
                }
                dcAmount = Convert.ToDouble(strwithoutDollar);

                // putDC and putBalance raise this handler again; when the balance already matches,
                // this return ends the repeat.
                if (outBalance == (inBalance - dcAmount)) {
                    return;
                }

                if ((inBalance - dcAmount) < 0) {
                    dcAmount = 0;
                    outBalance = inBalance;
                    putDC(dcAmount);
                    putBalance(outBalance);
                    return;
                }

                if ((inBalance - dcAmount) >= 0) {
                    outBalance = inBalance - dcAmount;
                    putDC(dcAmount);
                    putBalance(outBalance);
                }
            } catch (Exception ex) {
                // Non-numeric text lands here, and dcAmount keeps its earlier value.
                MessageBox.Show(ex.ToString());
            }

        }
    }
}
