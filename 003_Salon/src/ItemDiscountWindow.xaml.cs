/*
 * Lets the user take a discount off an item's balance, either as a percentage or as a dollar
 * amount, and shows the discount and the remaining balance. Window_Loaded fills the preset labels
 * from pos.posSystemConfig. btnDC_Click reads a preset back from its label, or asks the on-screen
 * keyboard through openKeyboard, and then sets dcAmount and outBalance. txtBoxDC_TextChanged
 * recomputes the same two fields whenever the discount box changes, including when putDC writes to
 * it. A discount larger than inBalance is reset to zero, and btnOK closes with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using SalonDB;

namespace Salon
{
    /// <summary>
    /// ItemDiscountWindow.xaml의 상호 작용 논리
    /// </summary>
    public partial class ItemDiscountWindow : Window
    {   
        /// <summary>
        /// Only shown on screen; the discount math works from inBalance, not from this price.
        /// </summary>
        public double OriginalPrice { get; set; }
        public string ItemDescription { get; set; }

        /// <summary>
        /// pos and inBalance must be set before the window loads: Window_Loaded dereferences pos
        /// for the preset values, and inBalance is the base for every percentage and the cap for
        /// every discount.
        /// </summary>
        public Pos pos;
        public double inBalance = 0;
        /// <summary>
        /// dcAmount and outBalance carry the result; after each handler runs, outBalance equals
        /// inBalance minus dcAmount.
        /// </summary>
        public double dcAmount;
        public double outBalance = 0;

        /// <summary>
        /// Holds the last percent chosen as a whole number. A custom percentage keeps its fraction
        /// in dcAmount while this field is truncated.
        /// </summary>
        int dcPercent = 0;

        public ItemDiscountWindow()
        {
            InitializeComponent();

            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The dollar presets are the panel shown first.
            btnAmount.IsChecked = true;

            // With no discount yet, the remaining balance equals the incoming one.
            outBalance = inBalance;
            txtBoxBalace.Text = string.Format("{0:$#,##0.00}", inBalance);

            txtItemName.Text = ItemDescription;
            txtOldPrice.Text = string.Format("{0:$#,##0.00}", OriginalPrice);

            // Each label holds the configured percent with a trailing %, which btnDC_Click strips
            // to get the number back, so the label text is also the preset's working value.
            Label_P1.Content = $"{pos.posSystemConfig.ItemDC_P1.ToString()}%"; 
            Label_P2.Content = $"{pos.posSystemConfig.ItemDC_P2.ToString()}%";
            Label_P3.Content = $"{pos.posSystemConfig.ItemDC_P3.ToString()}%";
            Label_P4.Content = $"{pos.posSystemConfig.ItemDC_P4.ToString()}%";
            Label_P5.Content = $"{pos.posSystemConfig.ItemDC_P5.ToString()}%";

            // Dollar presets work the same way with a leading $.
            Label_D1.Content = "$" + pos.posSystemConfig.ItemDC_D1.ToString();
            Label_D2.Content = "$" + pos.posSystemConfig.ItemDC_D2.ToString();
            Label_D3.Content = "$" + pos.posSystemConfig.ItemDC_D3.ToString();
            Label_D4.Content = "$" + pos.posSystemConfig.ItemDC_D4.ToString();
            Label_D5.Content = "$" + pos.posSystemConfig.ItemDC_D5.ToString();
        }

        // 확인 or 취소
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // 버튼 체크 선택 
        private void togBtnChecked_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton btn = (ToggleButton)sender;

            // Keeps the two toggles exclusive and shows the matching preset panel. Clicking a
            // toggle that is already checked unchecks it, so IsChecked is false, neither branch
            // runs, and the panels stay as they were.
            if (btn.Name == "btnAmount")
                if (btn.IsChecked == true)
                {
                    btnAmount.IsChecked = true;
                    btnRate.IsChecked = false;

                    stkPanBtnBodyDollar.Visibility = Visibility.Visible;
                    stkPanBtnBodyPercent.Visibility = Visibility.Hidden;
                }

            if (btn.Name == "btnRate")
                if (btn.IsChecked == true)
                {
                    btnAmount.IsChecked = false;
                    btnRate.IsChecked = true;

                    stkPanBtnBodyDollar.Visibility = Visibility.Hidden;
                    stkPanBtnBodyPercent.Visibility = Visibility.Visible;
                }
        }

        // 할인 금액 대입 
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true makes ShowDialog return true, and dcAmount and
            // outBalance then hold the accepted discount.
            this.DialogResult = true;
            this.Close();
        }
        
        // Clear
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // putDC writes $0.00 into txtBoxDC, which raises txtBoxDC_TextChanged; with dcAmount 0
            // and a stale outBalance, that handler sets outBalance back to inBalance before
            // putBalance shows it.
            dcAmount = 0;
            dcPercent = 0;
            putDC(dcAmount);
            putBalance(inBalance);
        }

        // 할인금액 대입
        private void putDC(double inValue)
        {
            // Writing Text raises txtBoxDC_TextChanged, which strips the $ and parses the value
            // back into dcAmount.
            txtBoxDC.Text = string.Format("{0:$#,##0.00}", inValue);
        }

        // Balance 잔액
        private void putBalance(double inValue)
        {
            txtBoxBalace.Text = string.Format("{0:$#,##0.00}", inValue);
        }

        // 퍼센트 or 달러 버튼
        private void btnDC_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;

            // Drops a leftover amount that no longer fits before a new one is chosen below.
            if (inBalance < dcAmount)
                dcAmount = 0;

            switch (btn.Name)
            {
                case "btnDC1Percent":
                    // For percent presets, the label text without % must be a whole number for
                    // Convert.ToInt16. Example: inBalance 80 and a 10% label give dcAmount 80 * 10
                    // / 100 = 8.
                    dcPercent = Convert.ToInt16((Label_P1.Content.ToString()).Replace("%", ""));
                    dcAmount = inBalance * dcPercent / 100;
                    break;
                case "btnDC3Percent":
                    dcPercent = Convert.ToInt16((Label_P2.Content.ToString()).Replace("%", ""));
                    dcAmount = inBalance * dcPercent / 100;
                    break;
                case "btnDC5Percent":
                    dcPercent = Convert.ToInt16((Label_P3.Content.ToString()).Replace("%", ""));
                    dcAmount = inBalance * dcPercent / 100;
                    break;
                case "btnDC10Percent":
                    dcPercent = Convert.ToInt16((Label_P4.Content.ToString()).Replace("%", ""));
                    dcAmount = inBalance * dcPercent / 100;
                    break;
                case "btnDC20Percent":
                    dcPercent = Convert.ToInt16((Label_P5.Content.ToString()).Replace("%", ""));
                    dcAmount = inBalance * dcPercent / 100;
                    break;
                case "btnDC100Percent":
                    // Custom percentage typed on the keyboard; null, empty or -1 count as no entry
                    // and leave dcAmount as it was.
                    string sPct = openKeyboard(88);
                    if (sPct != null && sPct != "" && sPct != "-1")
                    {
                        double dPct;
                        if (double.TryParse(sPct.Replace("$", ""), out dPct))
                        {
                            // dcPercent is truncated, but dcAmount uses the full value: 12.5
                            // percent of 80 gives 10.
                            dcPercent = (int)dPct;
                            dcAmount = inBalance * dPct / 100;
                        }
                    }                        
                    break;
                case "btnDC1Dollar":
                    // Dollar presets take the label number as the amount itself.
                    dcAmount = Convert.ToDouble((Label_D1.Content.ToString()).Replace("$", ""));
                    break;
                case "btnDC3Dollar":
                    dcAmount = Convert.ToDouble((Label_D2.Content.ToString()).Replace("$", ""));
                    break;
                case "btnDC5Dollar":
                    dcAmount =  Convert.ToDouble((Label_D3.Content.ToString()).Replace("$", ""));
                    break;
                case "btnDC10Dollar":
                    dcAmount = Convert.ToDouble((Label_D4.Content.ToString()).Replace("$", ""));
                    break;
                case "btnDC20Dollar":
                    dcAmount = Convert.ToDouble((Label_D5.Content.ToString()).Replace("$", ""));
                    break;
                case "btnDC100Dollar":
                    // Custom dollar amount; the keyboard receives inBalance for this option, and a
                    // cancelled or unparsable entry keeps the previous dcAmount.
                    string sAmout = openKeyboard(Global.KEYBOARD_OPTION_89);
                    double dAmount;
                    if (sAmout != null && sAmout != "" && sAmout != "-1" && double.TryParse((sAmout).Replace("$", ""), out dAmount))
                        dcAmount = dAmount;
                    break;
            }

            // 계산
            if (inBalance - dcAmount >= 0)
            {
                outBalance = inBalance - dcAmount;
                putDC(dcAmount);
                putBalance(outBalance);
            }
            else
            {
                dcAmount = 0;
                outBalance = inBalance - dcAmount;
                putDC(dcAmount);
                putBalance(outBalance);
            }
        }

        // 수동 입력 
        // 키보드
        private void ExcuteFocused_OLD(object sender, RoutedEventArgs e)
        {
            string name;
            try
            {
                name = ((TextBox)sender).Name;

                string input = ((TextBox)sender).Text;

                PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
                keyboard.pos = this.pos;
                keyboard.inputText = input;

                keyboard.ShowDialog();

                ((TextBox)sender).Text = keyboard.inputText;

                btnOK.Focusable = true;
                btnOK.Focus();
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Opens the on-screen keyboard over the text box that raised the event, seeded with its
        /// current text, and writes the result back; if that box is txtBoxDC, the write runs
        /// txtBoxDC_TextChanged.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            string name;
            try
            {
                name = ((TextBox)sender).Name;

                string input = ((TextBox)sender).Text;

                PopupKeyboardWindow keyboard = new PopupKeyboardWindow();
                keyboard.pos = this.pos;
                keyboard.inputText = input;

                // ShowDialog blocks until the keyboard closes, so inputText is read only after
                // entry ends.
                keyboard.ShowDialog();

                ((TextBox)sender).Text = keyboard.inputText;

                // Moves focus off the text box onto btnOK.
                btnOK.Focusable = true;
                btnOK.Focus();
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // 수동 입력 금액 키패드 
        private string openKeyboard(int parOption)
        {
            // Screen Keybord Display 
            string strRetun = "";
            // Any failure shows a message and returns an empty string, which both keyboard cases
            // in btnDC_Click treat as no entry.
            try
            {
                PopupKeyboardWindow kbWindow = new PopupKeyboardWindow();
                kbWindow.pos = this.pos;
                kbWindow.Options = parOption;
                if(parOption == Global.KEYBOARD_OPTION_89)
                {
                    kbWindow.Amount = inBalance;
                }
                kbWindow.ShowDialog();

                // Unless the keyboard returns -1, its raw text goes into txtBoxDC, which runs
                // txtBoxDC_TextChanged and parses the text as a dollar amount. For the percentage
                // option, btnDC_Click afterwards replaces dcAmount and the box with the computed
                // discount.
                if (kbWindow.inputText != "-1")
                    txtBoxDC.Text = (kbWindow.inputText); 
                strRetun = kbWindow.inputText;
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Hand);
                strRetun = "";
            }

            return strRetun;
        }

        // 텍스트 박스 체인지 
        private void txtBoxDC_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string inputText = "";

                // Assigning 0 raises this handler again, so a nested call runs on 0 before this
                // one continues.
                if (txtBoxDC.Text == "")   // txtBoxDC.Text = "0" 변경 $0.00
                    txtBoxDC.Text = "0";

                if (txtBoxDC.Text.Substring(0, 1) == "$")   // Substring -> $ 가 들어가므로, 숫자만 처리하기 위하여 $ 제거 한다. 
                    inputText = txtBoxDC.Text.Substring(1);
                else
                    inputText = txtBoxDC.Text.ToString();

                dcAmount = Convert.ToDouble(inputText);

                // This guard ends the re-entry caused by putDC below. Example: inBalance 50 and
                // text 10 give dcAmount 10; outBalance 50 differs from 40, so outBalance becomes
                // 40 and putDC writes $10.00. That raises this handler again, where 40 equals 40
                // and nothing more is written.
                if (outBalance != inBalance - dcAmount)   // balance 
                {
                    if (inBalance - dcAmount >= 0)   // 잔액이 0보다 클 경우에만 계산함 
                    {
                        // A typed discount equal to the whole balance leaves a balance of 0.
                        if (inBalance - dcAmount >= 0)
                        {
                            outBalance = inBalance - dcAmount;
                            putDC(dcAmount);
                            putBalance(outBalance);
                        }
                    }
                    else
                    {
                        // A typed discount above the balance resets to zero, as btnDC_Click does.
                        dcAmount = 0;
                        outBalance = inBalance;
                        putDC(dcAmount);
                        putBalance(outBalance);
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }
    }
}
