/*
 * Lets the user take a discount off a balance handed in by the caller, as a preset dollar amount,
 * a preset percentage or a value typed on a popup keyboard. The caller sets pos and inBalance
 * before showing the window. Window_Loaded fills the preset labels from pos.posSystemConfig, and
 * btnDC_Click later reads the presets back from those labels. Each change recomputes dcAmount and
 * outBalance and writes both to the two text boxes, and any write to txtBoxDC feeds back through
 * txtBoxDC_TextChanged. OK sets DialogResult to true so the caller can read dcAmount and
 * outBalance; Cancel closes without setting it.
 */
using SalonDB;
using System;
using System.Windows;
using System.Windows.Controls;
using MySql.Data.MySqlClient;

namespace Salon
{
    /// <summary>
    /// PaymentDiscountWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PaymentDiscountWindow : Window
    {
        /// <summary>
        /// Supplies posSystemConfig for the preset labels and is handed to each popup keyboard;
        /// Window_Loaded dereferences it, so it must be set before the window loads.
        /// </summary>
        public Pos pos = null;
        /// <summary>
        /// Balance before any discount, set by the caller; every discount is measured against it,
        /// and nothing in this window assigns it.
        /// </summary>
        public double inBalance = 0;
        /// <summary>
        /// Current discount in dollars; the checks after each change bring it back to 0 whenever it
        /// would exceed inBalance.
        /// </summary>
        public double dcAmount = 0;
        /// <summary>
        /// inBalance minus dcAmount; it starts equal to inBalance when the window loads.
        /// </summary>
        public double outBalance = 0;

        /// <summary>
        /// Holds the last percentage applied; it only feeds the dcAmount calculation and is reset
        /// by Clear.
        /// </summary>
        int dcPercent = 0;

        public PaymentDiscountWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If 'discount' is applied, don't show discount amount but balance to make easy count.
            btnAmount.IsChecked = true;
            // The window opens with no discount, so the shown balance is the full incoming
            // balance.
            this.outBalance = inBalance;
            putBalance(inBalance);
            // These labels are where the presets live from now on: btnDC_Click strips the "%" or
            // "$" and parses the text back, so the format written here must stay parseable.
            Label_P1.Content = pos.posSystemConfig.OrderDC_P1.ToString() + "%";
            Label_P2.Content = pos.posSystemConfig.OrderDC_P2.ToString() + "%";
            Label_P3.Content = pos.posSystemConfig.OrderDC_P3.ToString() + "%";
            Label_P4.Content = pos.posSystemConfig.OrderDC_P4.ToString() + "%";
            Label_P5.Content = pos.posSystemConfig.OrderDC_P5.ToString() + "%";
            Label_D1.Content = "$" + pos.posSystemConfig.OrderDC_D1.ToString();
            Label_D2.Content = "$" + pos.posSystemConfig.OrderDC_D2.ToString();
            Label_D3.Content = "$" + pos.posSystemConfig.OrderDC_D3.ToString();
            Label_D4.Content = "$" + pos.posSystemConfig.OrderDC_D4.ToString();
            Label_D5.Content = "$" + pos.posSystemConfig.OrderDC_D5.ToString();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The two toggles act as a radio pair: checking one unchecks the other and swaps which
        /// preset panel is visible. Unchecking the active toggle matches neither inner branch and
        /// leaves the panels as they are.
        /// </summary>
        private void togBtnChecked_Click(object sender, RoutedEventArgs e)
        {
            var btn = (System.Windows.Controls.Primitives.ToggleButton)sender;
            if (btn.Name == "btnAmount")
            {
                if (btn.IsChecked == true)
                {
                    btnAmount.IsChecked = true;
                    btnRate.IsChecked = false;
                    stkPanBtnBodyDollar.Visibility = System.Windows.Visibility.Visible;
                    stkPanBtnBodyPercent.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (btn.Name == "btnRate")
            {
                if (btn.IsChecked == true)
                {
                    btnAmount.IsChecked = false;
                    btnRate.IsChecked = true;
                    stkPanBtnBodyDollar.Visibility = System.Windows.Visibility.Hidden;
                    stkPanBtnBodyPercent.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// outBalance is not assigned here; putDC changes the txtBoxDC text, and
        /// txtBoxDC_TextChanged then sets outBalance back to inBalance.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.dcAmount = 0;
            this.dcPercent = 0;
            putDC(this.dcAmount);
            putBalance(this.inBalance);
        }

        /// <summary>
        /// Formats as currency with two decimals, e.g. 1234.5 becomes "$1,234.50". Setting the text
        /// raises txtBoxDC_TextChanged, which strips the "$" and parses the value back.
        /// </summary>
        private void putDC(double inValue)
        {            
            this.txtBoxDC.Text = string.Format("{0:$#,##0.00}", inValue);
        }

        private void putBalance(double inValue)
        {
            this.txtBoxBalace.Text = string.Format("{0:$#,##0.00}", inValue);
        }

        /// <summary>
        /// Variant in which presses add up: each percent button increases dcPercent and recomputes
        /// from inBalance, and each dollar button adds to dcAmount. For example, 5% then 10% on a
        /// balance of 200 gives 15%, which is 30.
        /// </summary>
        private void btnDC_Click_OLD(object sender, RoutedEventArgs e)
        {
            var btn = (System.Windows.Controls.Button)sender;

            // Presses are ignored once the discount is already above the balance.
            if (this.inBalance - this.dcAmount < 0)
            {
                return;
            }

            switch (btn.Name)
            {
                case "btnDC1Percent":
                    this.dcPercent += 1;
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC3Percent":
                    this.dcPercent += 3;
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC5Percent":
                    this.dcPercent += 5;
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC10Percent":
                    this.dcPercent += 10;
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC20Percent":
                    this.dcPercent += 20;
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC100Percent":
                    this.dcPercent = 100;
                    this.dcAmount = this.inBalance;
                    break;
                case "btnDC1Dollar":
                    this.dcAmount += 1;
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
                case "btnDCFullDollar":
                    this.dcPercent = 100;
                    this.dcAmount = this.inBalance;
                    break;
            }
            // The display changes only when the new balance is not negative; otherwise dcAmount
            // stays above the balance and the check at the top blocks further presses.
            if (this.inBalance - this.dcAmount >= 0)
            {
                this.outBalance = this.inBalance - this.dcAmount;
                putDC(this.dcAmount);
                putBalance(this.outBalance);
            }
        }

        /// <summary>
        /// Each preset replaces the discount rather than adding to it. Percent buttons take the
        /// share of inBalance shown on Label_P1 to Label_P5, dollar buttons use Label_D1 to
        /// Label_D5, and the 100% and Full buttons ask for a value on the popup keyboard. The
        /// numbers in the button names need not match the configured presets; the label text
        /// decides.
        /// </summary>
        private void btnDC_Click(object sender, RoutedEventArgs e)
        {
            var btn = (System.Windows.Controls.Button)sender;
            string dcValueString;
            // A previous discount that exceeds the balance is dropped before the new one is
            // applied.
            if (this.inBalance < this.dcAmount)
            {
                this.dcAmount = 0;
            }
            switch (btn.Name)
            {
                case "btnDC1Percent":
                    // Example: label "10%" with inBalance 80 gives dcPercent 10 and dcAmount 80 *
                    // 10 / 100 = 8. Convert.ToInt16 throws if the label text is not a whole
                    // number.
                    this.dcPercent = Convert.ToInt16(Label_P1.Content.ToString().Replace("%",""));
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC3Percent":
                    this.dcPercent = Convert.ToInt16(Label_P2.Content.ToString().Replace("%", ""));
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC5Percent":
                    this.dcPercent = Convert.ToInt16(Label_P3.Content.ToString().Replace("%", ""));
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC10Percent":
                    this.dcPercent = Convert.ToInt16(Label_P4.Content.ToString().Replace("%", ""));
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC20Percent":
                    this.dcPercent = Convert.ToInt16(Label_P5.Content.ToString().Replace("%", ""));
                    this.dcAmount = this.inBalance * this.dcPercent / 100;
                    break;
                case "btnDC100Percent":
                    // The typed text is read as a percentage. A result of "-1", null or empty is
                    // skipped and keeps the previous discount.
                    dcValueString = this.openKeyboard(88);
                    if (dcValueString != "-1" && dcValueString != null && dcValueString != "" && dcValueString != "-1")
                    {
                        // An entry that is not a number after "$" is removed leaves the
                        // previous discount.
                        double dPct;
                        if (double.TryParse(dcValueString.Replace("$", ""), out dPct))
                        {
                            // dcPercent keeps only the whole part, but dcAmount uses the full
                            // typed value, e.g. 12.5 on 40 gives 5.
                            this.dcPercent = (int)dPct;
                            this.dcAmount = this.inBalance * dPct / 100;
                        }
                    }
                    break;
                case "btnDC1Dollar":
                    // The preset is a flat amount whatever inBalance is; an amount above the
                    // balance is caught by the final check.
                    this.dcAmount = Convert.ToDouble(Label_D1.Content.ToString().Replace("$", ""));
                    break;
                case "btnDC3Dollar":
                    this.dcAmount = Convert.ToDouble(Label_D2.Content.ToString().Replace("$", ""));
                    break;
                case "btnDC5Dollar":
                    this.dcAmount = Convert.ToDouble(Label_D3.Content.ToString().Replace("$", ""));
                    break;
                case "btnDC10Dollar":
                    this.dcAmount = Convert.ToDouble(Label_D4.Content.ToString().Replace("$", ""));
                    break;
                case "btnDC20Dollar":
                    this.dcAmount = Convert.ToDouble(Label_D5.Content.ToString().Replace("$", ""));
                    break;
                case "btnDCFullDollar":
                    // With this option the keyboard also receives inBalance through Amount, and
                    // the entry is taken as dollars.
                    dcValueString = this.openKeyboard(Global.KEYBOARD_OPTION_89);
                    double dAmount;
                    if (dcValueString != null && dcValueString != "" && dcValueString != "-1" && double.TryParse(dcValueString.Replace("$", ""), out dAmount))
                    {
                        this.dcAmount = dAmount;
                    }
                    break;
            }
            // Final guard: a discount that would make the balance negative is replaced by zero.
            // For example, inBalance 30 with a $50 preset shows a $0.00 discount and a $30.00
            // balance.
            if (this.inBalance - this.dcAmount >= 0)
            {
                this.outBalance = this.inBalance - this.dcAmount;
                putDC(this.dcAmount);
                putBalance(this.outBalance);
            }
            else
            {
                this.dcAmount = 0;
                this.outBalance = this.inBalance - this.dcAmount;
                putDC(this.dcAmount);
                putBalance(this.outBalance);
            }
        }

        /// <summary>
        /// Shows the popup keyboard modally and returns the typed text, or "" if an exception
        /// occurs, which callers skip as no entry. Any result other than "-1" is copied into
        /// txtBoxDC. That raises txtBoxDC_TextChanged, which applies the text as dollars before the
        /// caller overwrites dcAmount and the boxes with its own reading.
        /// </summary>
        private string openKeyboard(int parOption)
        {
            string text = "";
            try
            {
                PopupKeyboardWindow keyBoard = new PopupKeyboardWindow();
                keyBoard.pos = this.pos;
                keyBoard.Options = parOption;
                if(parOption == Global.KEYBOARD_OPTION_89)
                {
                    keyBoard.Amount = this.inBalance;
                }
                keyBoard.ShowDialog();

                if (keyBoard.inputText != "-1")
                {
                    txtBoxDC.Text = keyBoard.inputText;
                }

                text = keyBoard.inputText;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
                text = "";
            }
            return text;
        }

        /// <summary>
        /// Opens the keyboard prefilled with the sender text box's content and writes the result
        /// back, which for txtBoxDC runs txtBoxDC_TextChanged. Focus then moves to btnOK.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                var tbox = (System.Windows.Controls.TextBox)sender;
                var name = tbox.Name;
                var text = tbox.Text;

                PopupKeyboardWindow keyBoard = new PopupKeyboardWindow();

                keyBoard.pos = this.pos;
                keyBoard.inputText = text;
                keyBoard.ShowDialog();

                tbox.Text = keyBoard.inputText;

                btnOK.Focusable = true;
                btnOK.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Parses the box as dollars, with or without a leading "$", and applies the value as the
        /// discount. The handler re-enters itself: putDC below sets the text again, and the early
        /// return when outBalance already matches ends that second pass. Text that does not parse
        /// lands in the catch, which shows the exception.
        /// </summary>
        private void txtBoxDC_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                string inputText = "";

                if (this.txtBoxDC.Text == "")
                {
                    // Writing "0" keeps Substring below from failing on an empty string; the write
                    // also re-enters this handler before this pass continues.
                    this.txtBoxDC.Text = "0";
                }
                if (this.txtBoxDC.Text.Substring(0,1) == "$")
                {
                    inputText = this.txtBoxDC.Text.Substring(1);
                }
                else
                {
                    inputText = this.txtBoxDC.Text.ToString();
                }

                this.dcAmount = Convert.ToDouble(inputText);

                // Nothing has changed, which is the case on the nested pass caused by putDC.
                if (this.outBalance== (this.inBalance - this.dcAmount))
                {
                    return;
                }
                // A discount above the balance, e.g. typing 50 against a balance of 30, is reset
                // to 0 and the full balance is shown.
                if (this.inBalance - this.dcAmount < 0)
                {
                    this.dcAmount = 0;
                    this.outBalance = this.inBalance;
                    putDC(this.dcAmount);
                    putBalance(this.outBalance);
                    return;
                }
                // The test includes zero, so a typed discount equal to the whole balance
                // leaves a balance of 0.
                if (this.inBalance - this.dcAmount >= 0)
                {
                    this.outBalance = this.inBalance - this.dcAmount;
                    putDC(this.dcAmount);
                    putBalance(this.outBalance);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

    }
}
