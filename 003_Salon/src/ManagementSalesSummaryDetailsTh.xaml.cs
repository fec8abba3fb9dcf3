/*
 * Builds a salon sales report for a date range, shows it in the window and prints it to the
 * receipt printer. The range is held in dtFrom and dtTo. Two query methods rebuild the shared
 * reports list from the database. One gives an order listing, where each order row is followed by
 * its service rows. The other groups service rows by employee and closes each group with a
 * subtotal row. Column02 marks each row's kind: "1" order or service line, "2" service detail, "8"
 * subtotal, "9" employee header. The print methods read that list together with the totals text
 * boxes, which only the order-listing query fills, so the order listing must have run before any
 * print.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Printing;
using System.Windows.Documents;
using System.Windows.Ink;
using Telerik.Windows.Controls.Calendar;
using Telerik.Windows.Controls;

using SAPBusinessObjects.WPF.Viewer;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace Salon
{
    public partial class ManagementSalesSummaryDetailsTh : Window
    {
        DateTime dtFrom;
        DateTime dtTo;
        #region "Public-Methods"
        /// <summary>
        /// Must be assigned by the caller before the window loads when e-gift cards are enabled.
        /// getEgiftInfoFromCloud reads and refreshes pos.eGiftcardList, and the keyboard popup
        /// receives this same object.
        /// </summary>
        public Pos pos = null;
        /// <summary>
        /// A single flat list serves both layouts. Each query method clears it and then appends
        /// rows in display order. The print methods and btnTip_Click walk it by index and rely on
        /// that order, for example on a service row sitting below its order row.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// The setter swaps out the backing field. Later queries clear and fill whichever
        /// collection the field then holds.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports { get { return reports; } set { reports = value; } }

        /// <summary>
        /// Captured when the window is created. The duration buttons read the clock again, so the
        /// day-based ranges follow the current date.
        /// </summary>
        DateTime today = DateTime.Now;

        /// <summary>
        /// Running totals for the order listing. getSalesSummaryDetailsFromDB resets them and
        /// rebuilds them from every order row. decTotalAmount and decNetAmount are derived
        /// afterwards from the other sums. The by-employee query zeroes some of them but displays
        /// none of them.
        /// </summary>
        decimal decTotalAmount;
        decimal decNetAmount;
        decimal decDiscount;
        decimal decCash;
        decimal decCard;
        decimal decCheck;
        decimal decGift;
        decimal decPoint;
        decimal decTip;
        decimal decZeropay;
        decimal decGiftItemSold;
        decimal decTax;

        public int FromScreen { get; set; }
        public string CustomerID { get; set; }
        #endregion


        #region "Window"
        /// <summary>
        /// Only builds the UI and sizes it through Util.FullScreen. No data is loaded until
        /// Window_Loaded runs.
        /// </summary>
        public ManagementSalesSummaryDetailsTh()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Pulls e-gift cards from the cloud through GiftCardWeborder. It applies cloud-side
        /// deletions locally, then stores each card whose TransactioniID is not yet in
        /// pos.eGiftcardList and reports it back to the cloud. Finally it reloads
        /// pos.eGiftcardList. When the cloud list is empty, the early return also skips that final
        /// reload. An exception in the sync is shown in a message box, and the reload still runs.
        /// </summary>
        private void getEgiftInfoFromCloud()
        {

            GiftCardWeborder giftcardWeb = new GiftCardWeborder();
            List<GiftCardWeborder> cloudeGiftcardList = new List<GiftCardWeborder>();

            try
            {
                giftcardWeb.GetGiftcardInfoFromCloud(cloudeGiftcardList, 0);

                giftcardWeb.updateLocalDeleteInfoFromCloud();

                if (cloudeGiftcardList.Count == 0)
                    return;

                foreach (GiftCardWeborder egiftcard in cloudeGiftcardList)
                {
                    // Matching is by TransactioniID only, so a card already in the in-memory list
                    // is neither stored again nor reported back.
                    var cItem = pos.eGiftcardList.Find(x => x.TransactioniID == egiftcard.TransactioniID);
                    if (cItem == null)
                    {
                        egiftcard.addEGiftCardToDB();
                        // Runs once for each card that was just stored, keyed by that card's
                        // TransactioniID.
                        giftcardWeb.updateCloudGiftcardInfo(egiftcard.TransactioniID, "", -1, 9, "");
                    }
                }

            }
            catch (Exception ex1)
            {
                MessageBox.Show("syncCategoryDBToLocal - " + ex1.Message);
            }
            // Sits outside the try block, so pos.eGiftcardList is refreshed even when the cloud
            // sync threw.
            giftcardWeb.GetEGiftCardInfo(pos.eGiftcardList);
        }
        #endregion

        #region "Selection-Mothods"
        /// <summary>
        /// The e-gift sync runs only when Global.UseEgiftCard is exactly the string "1", and it
        /// finishes before the first report query. txtGiftItemTotal is hidden, but it is still
        /// filled and is printed by the by-employee receipts.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            if (Global.UseEgiftCard == "1")
            {
                getEgiftInfoFromCloud();
            }

            setCalendarForToday();

            txtGiftItemTotal.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Cuts the time off the timestamp captured at construction and loads the order listing for
        /// that whole day. A window created at 14:35 gets a range from 00:00:00 to 23:59:59 of the
        /// same day. Only the order listing is loaded here, not the by-employee view.
        /// </summary>
        private void setCalendarForToday()
        {
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            dtFrom = today;
            dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

            datePickerFrom.Text = dtFrom.ToShortDateString();
            datePickerTo.Text = dtTo.ToShortDateString();

            getSalesSummaryDetailsFromDB();
        }

        /// <summary>
        /// Opens the on-screen keyboard seeded with the sender's text. Whatever the dialog leaves
        /// in inputText is written back, with no check of how the dialog closed. Focus then moves
        /// to btnClose, so the text box is no longer focused.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;

                String strTextBox = ((TextBox)sender).Text;

                PopupKeyboardWindow dialog = new PopupKeyboardWindow();
                dialog.pos = this.pos;
                dialog.inputText = strTextBox;
                dialog.ShowDialog();

                ((TextBox)sender).Text = dialog.inputText;
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex3)
            {
                MyMessageBox.Show(ex3.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The From bound is re-parsed from the picker text even if the calendar was cancelled,
        /// since the text is left unchanged in that case. A short-date string parses to midnight,
        /// which gives the start of the picked day.
        /// </summary>
        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerFrom, e);
            dtFrom = Convert.ToDateTime(datePickerFrom.Text);

            // Both date buttons reload the order listing, then the by-employee rows when
            // chkByEmployee is ticked.
            getSalesSummaryDetailsFromDB();
            if (chkByEmployee.IsChecked == true)
                getSalesSummaryDetailsByEmployeeFromDB();
        }

        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerTo, e);
            // The To bound becomes 23:59:59 of the picked day. The queries use <=, so the next
            // day's midnight is excluded. Each click recomputes from the date-only text, so days do
            // not pile up.
            dtTo = Convert.ToDateTime(datePickerTo.Text).AddDays(1).AddSeconds(-1);

            getSalesSummaryDetailsFromDB();
            if (chkByEmployee.IsChecked == true)
                getSalesSummaryDetailsByEmployeeFromDB();
        }

        /// <summary>
        /// One handler serves all four period buttons and picks the case by button Name. A name
        /// with no matching case leaves the range unchanged, but the by-employee rows are still
        /// reloaded if the box is ticked. Today is reset to the current midnight first. Week spans
        /// eight calendar days: if today is the 15th, the range runs from the 8th at 00:00:00 to
        /// the 15th at 23:59:59.
        /// </summary>
        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {
            today = DateTime.Today;
            switch (((Button)sender).Name)
            {
                case "btnToday":
                    dtFrom = today;
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getSalesSummaryDetailsFromDB();
                    break;
                case "btnWeek":
                    dtFrom = today.AddDays(-7);
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getSalesSummaryDetailsFromDB();
                    break;
                case "btnMonth":
                    DateTime dtToday = System.DateTime.Now;
                    // Month runs from the first of the current month to one second before the
                    // first of the next month. February in a leap year therefore ends on the 29th
                    // at 23:59:59.
                    dtFrom = new DateTime(dtToday.Year, dtToday.Month, 1);
                    dtTo = dtFrom.AddMonths(1).AddSeconds(-1);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getSalesSummaryDetailsFromDB();
                    break;
                case "btnYear":
                    DateTime dtToday1 = System.DateTime.Now;
                    dtFrom = new DateTime(dtToday1.Year, 1, 1);
                    // Year runs from January 1 at 00:00:00 to December 31 at 23:59:59 of the
                    // current year.
                    dtTo = dtFrom.AddYears(1).AddSeconds(-1);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getSalesSummaryDetailsFromDB();
                    break;

            }
            // Runs after the order listing has filled the totals text boxes. When the box is
            // ticked, reports is then replaced with by-employee rows, while the text boxes keep
            // the order-listing totals.
            if (chkByEmployee.IsChecked == true)
                getSalesSummaryDetailsByEmployeeFromDB();
        }

        /// <summary>
        /// Expects sender to be a TextBox, since it is cast directly. A non-empty text seeds the
        /// calendar through DateTime.Parse. Text that will not parse throws, and the error is shown
        /// through MyMessageBox. Only a dialog that returns true writes the picked date back as a
        /// short date. A cancelled dialog leaves the text unchanged.
        /// </summary>
        private void PopCalendar(Object sender, RoutedEventArgs e)
        {
            try
            {
                CalendarWindow dialog;

                string strDate = ((TextBox)sender).Text;

                dialog = new CalendarWindow();
                dialog.DispalyMode = System.Windows.Controls.CalendarMode.Month;
                if (!string.IsNullOrEmpty(strDate))
                {
                    dialog.selectedDate = DateTime.Parse(strDate);
                }

                dialog.ShowDialog();
                if (dialog.DialogResult == true)
                {
                    ((TextBox)sender).Text = dialog.returnDate.ToShortDateString();
                }

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex3)
            {
                MyMessageBox.Show(ex3.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Chooses the receipt layout that matches the current list. The checkbox click always
        /// reloads the matching listing, so order rows are printed when the box is unticked and
        /// employee groups when it is ticked.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkByEmployee.IsChecked != true)
                {
                    NoByEmployee();
                }
                else
                {
                    ByEmployee();
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// Builds one string with a header, the totals read from the text boxes, one line per
        /// report row, and trailing feeds with a paper cut. It sends the string to
        /// Global.ReceiptPrinterName through EscPrinterHelper.PrintString. Any exception is shown
        /// in a message box.
        /// </summary>
        private void NoByEmployee()
        {
            try
            {
                string strZeroPay = SalonDB.PosSystemConfig.ZeropayDescription;

                // Keeps the zero-pay label at the 14-character width of " Sales Total  ", a
                // leading space plus 13 characters. Descriptions over 13 characters are cut to 13.
                if (strZeroPay.Length > 13)
                {
                    strZeroPay = " " + strZeroPay.Substring(0, 13);
                }
                else
                {
                    strZeroPay = " " + strZeroPay.PadRight(13);
                }

                string strPrinter = Global.ReceiptPrinterName;

                string strPrint = "";

                strPrint = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + " Sales Summary \n";

                String strPeriod = datePickerFrom.Text + " - " + datePickerTo.Text;

                strPrint += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strPeriod + "\n\n";
                strPrint += EscPrinterHelper.escLeft;

                strPrint += " # of Customers :   " + txtNoCustomers.Text + "\n";
                strPrint += " Sales Total  : " + txtTotalAmt.Text.PadLeft(10) + "\n";
                strPrint += " Discount     : " + txtDCAmt.Text.PadLeft(10) + "\n";
                // Final is computed from the fields, not read from a text box. decTotalAmount
                // already includes decDiscount, so Final equals cash + card + check + gift + point
                // − zero-pay. For example, cash 100, card 50 and discount 10 give a Sales Total of
                // 160 and a Final of 150.
                strPrint += " Final        : " + ("$" + (decTotalAmount - decDiscount).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                strPrint += " Tax          : " + txtTaxAmt.Text.PadLeft(10) + "\n";
                // The setting is compared with the exact string "True". Either branch leaves a
                // blank line before Net Income.
                if (SalonDB.PosSystemConfig.Zeropay == "True")
                {
                    strPrint += strZeroPay + ": " + txtZeropay.Text.PadLeft(10) + "\n\n";
                }
                else
                {
                    strPrint += "\n";
                }
                strPrint += " Net Income   : " + txtNetAmt.Text.PadLeft(10) + "\n";
                strPrint += " Tip          : " + txtTipAmt.Text.PadLeft(10) + "\n";
                strPrint += " Total        : " + txtTotalAmtGrand.Text.PadLeft(10) + "\n\n";

                strPrint += " Cash         : " + txtCashAmt.Text.PadLeft(10) + "\n";
                strPrint += " Card         : " + txtCardAmt.Text.PadLeft(10) + "\n";
                strPrint += " Check        : " + txtCheckAmt.Text.PadLeft(10) + "\n";
                strPrint += " Gift         : " + txtGiftAmt.Text.PadLeft(10) + "\n";
                strPrint += " E-Gift       : " + txtWebGiftAmt.Text.PadLeft(10) + "\n";
                strPrint += " Point        : " + txtPointAmt.Text.PadLeft(10) + "\n\n";

                strPrint += EscPrinterHelper.escClear + "      Service         Employee      Amount\n";
                strPrint += "==========================================\n";
                string strRow = "";
                for (int i = 0; i < reports.Count; i++)
                {
                    strRow = "";
                    // Order row. It prints "** ", the order id padded to 6, the customer cut or
                    // padded to 9, and up to 9 characters of employee name. The prefix is 30
                    // characters at most unless the id is longer than six. For order 1234,
                    // customer "Kim" and employee "Ann", startingX is 24, so "Cash" is padded to
                    // 17 and the line ends at 41. Orders with any other payment code get no label.
                    if (reports[i].Column02 == "1")
                    {
                        strRow += "** " + reports[i].Column04.PadLeft(6) + "  ";
                        if (reports[i].Column05.Length >= 9)
                        {
                            strRow += reports[i].Column05.Substring(0, 9);
                        }
                        else
                        {
                            strRow += reports[i].Column05.PadRight(9);
                        }
                        if (reports[i].Column07.Length >= 9)
                        {
                            strRow += " " + reports[i].Column07.Substring(0, 9);
                        }
                        else
                        {
                            strRow += " " + reports[i].Column07;
                        }
                        int startingX = strRow.Length;

                        if (reports[i].Column11 == "$")
                        {
                            strRow += "Cash".PadLeft(41 - startingX);
                        }
                        strRow += "\n";

                    }
                    else
                    {
                        // Service detail row. Columns are a name cut or padded to 17, an employee
                        // cut or padded to 11, and the price right-aligned in 8, which gives 42
                        // characters.
                        if (reports[i].Column06.Length > 17)
                        {
                            strRow += "  " + reports[i].Column06.Substring(0, 17) + "  ";
                        }
                        else
                        {
                            strRow += "  " + reports[i].Column06.PadRight(17) + "  ";
                        }
                        if (reports[i].Column07.Length > 11)
                        {
                            strRow += reports[i].Column07.Substring(0, 11) + "  ";
                        }
                        else
                        {
                            strRow += reports[i].Column07.PadRight(11) + "  ";
                        }
                        strRow += reports[i].Column08.PadLeft(8) + "\n";
                    }
                    strPrint += strRow;
                }

                // The blank feeds before the cut control string carry the last printed line past
                // the cutting position.
                strPrint += "\n";
                strPrint += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
                strPrint += "\n\n";
                strPrint += "\n\n\n";
                strPrint += EscPrinterHelper.escCutPaperAfterFeed;
                strPrint += "\n\n\n";

                EscPrinterHelper.PrintString(strPrinter, strPrint);

            }
            catch (Exception exp)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// Prints the by-employee listing. Each "9" row prints an employee header, each "8" row
        /// prints two subtotal lines, and every other row prints as a service line. The receipt
        /// ends with period totals read from the text boxes. Those boxes hold the last
        /// order-listing totals, because the by-employee query writes to no text box.
        /// </summary>
        private void ByEmployee()
        {
            try
            {
                string strPrinter = Global.ReceiptPrinterName;

                string strPrint = "";

                strPrint = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + " Sales By Employees \n";

                String strPeriod = datePickerFrom.Text + " - " + datePickerTo.Text;

                strPrint += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strPeriod + "\n";
                strPrint += EscPrinterHelper.escLeft;

                strPrint += EscPrinterHelper.escClear + "  Customer      Service           Amount\n";
                strPrint += "==========================================\n";
                string strRow = "";
                for (int i = 0; i < reports.Count; i++)
                {
                    strRow = "";
                    if (reports[i].Column02 == "9")
                    {
                        strRow += "***  " + reports[i].Column07 + "  \n";
                    }
                    else if (reports[i].Column02 == "8")
                    {
                        // Subtotal lines are built from the texts made in the by-employee query.
                        // "CA:12.50  CD:30.00" is 18 characters and gets 3 spaces before "CHK:".
                        // "GC:(0.00)" is 9 characters and gets 9 spaces. "TO:42.50" is printed as
                        // "TOTAL:42.50".
                        string strSpaces0 = new string(' ', 21 - reports[i].Column06.Trim().Length);
                        strRow += "        " + reports[i].Column06.Trim() + strSpaces0 + reports[i].Column07.Trim() + "  \n";

                        strSpaces0 = new string(' ', 18 - reports[i].Column08.Trim().Length);
                        strRow += "        " + reports[i].Column08.Trim() + strSpaces0 + reports[i].Column09.Trim().Replace("TO", "TOTAL") + "  \n";
                    }
                    else
                    {
                        // Customer and service texts arrive with a leading space from the query.
                        // The cut or pad to 11 (or 17) is applied first and TrimStart afterwards,
                        // so the columns print 10 and 16 wide: " Kim" becomes "Kim" followed by 7
                        // spaces. The price is the raw query text, not reformatted.
                        if (reports[i].Column05.Length > 11)
                        {
                            strRow += "  " + reports[i].Column05.Substring(0, 11).TrimStart() + "  ";
                        }
                        else
                        {
                            strRow += "  " + reports[i].Column05.PadRight(11).TrimStart() + "  ";
                        }
                        if (reports[i].Column06.Length > 17)
                        {
                            strRow += reports[i].Column06.Substring(0, 17).TrimStart() + "  ";
                        }
                        else
                        {
                            strRow += reports[i].Column06.PadRight(17).TrimStart() + "  ";
                        }
           
                        strRow += reports[i].Column08.PadLeft(8) + "\n";
                    }
                    strPrint += strRow;
                }
                strPrint += "------------------------------------------\n";
                strPrint += "           Total  Cash: " + txtCashAmt.Text.PadLeft(10) + "\n";
                strPrint += "                  Card: " + txtCardAmt.Text.PadLeft(10) + "\n";
                strPrint += "                 Check: " + txtCheckAmt.Text.PadLeft(10) + "\n";
                // The gift-card amount is printed in parentheses and is left out of the Grand
                // Total.
                strPrint += "              Giftcard:(" + txtGiftItemTotal.Text.PadLeft(10) + ")\n";
                // The Grand Total is cash + card + check, re-parsed from the text boxes after the
                // "$" is removed.
                strPrint += "           Grand Total: " + ("$" + (Convert.ToDecimal(txtCashAmt.Text.Replace("$", "")) + Convert.ToDecimal(txtCardAmt.Text.Replace("$", "")) + Convert.ToDecimal(txtCheckAmt.Text.Replace("$", ""))).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                // The E-Gift line is printed only when the period's web gift-card total is above
                // zero.
                if (Convert.ToDecimal(txtWebGiftAmt.Text.Replace("$", "")) > 0)
                {
                    strPrint += "\n";
                    strPrint += "          ***   E-Gift:(" + txtWebGiftAmt.Text.PadLeft(10) + ")\n";

                }

                strPrint += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
                strPrint += "\n\n";
                strPrint += "\n\n\n";
                strPrint += EscPrinterHelper.escCutPaperAfterFeed;
                strPrint += "\n\n\n";

                EscPrinterHelper.PrintString(strPrinter, strPrint);

            }
            catch (Exception exp)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + exp.Message.ToString());
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        private void btnMonth_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnYear_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Switches the listing to match the box. Each query clears reports before refilling it, so
        /// the two layouts never mix.
        /// </summary>
        private void chkByEmployee_Click(object sender, RoutedEventArgs e)
        {
            if (chkByEmployee.IsChecked == true)
                getSalesSummaryDetailsByEmployeeFromDB();
            else
                getSalesSummaryDetailsFromDB();
        }


        #region "Get-Data"
        /// <summary>
        /// Rebuilds the order listing. It zeroes the totals, reads the orders paid in the range in
        /// time order, and appends one order row per order. It then queries that order's details
        /// and appends a row for each directly below it. After the loop it fills every totals text
        /// box and sums the e-gift web orders for the same range. Any exception is shown in a
        /// message box and stops the rebuild at that point.
        /// </summary>
        private void getSalesSummaryDetailsFromDB()
        {
            try
            {

                decTotalAmount = 0;
                decDiscount = 0;
                decCash = 0;
                decCard = 0;
                decCheck = 0;
                decGift = 0;
                decPoint = 0;
                decTip = 0;
                decZeropay = 0;
                decGiftItemSold = 0;
                decTax = 0;

                // The connection is never opened here. SqlDataAdapter.Fill opens a closed
                // connection and closes it again itself, so every query below uses its own open
                // and close.
                SqlConnection DB_connection = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlCommand DB_command = new SqlCommand(" select * from orders " +
                                                        " where datetime_payment >= @dtFrom and " +
                                                        "  datetime_payment <= @dtTo " +
                                                        " order by datetime_payment ASC ", DB_connection)
                { CommandType = System.Data.CommandType.Text};
                DB_command.Parameters.AddWithValue("@dtFrom", dtFrom);
                DB_command.Parameters.AddWithValue("@dtTo", dtTo);
                SqlDataAdapter sqlAdapter = new SqlDataAdapter(DB_command);

                DataSet ds = new DataSet();

                sqlAdapter.Fill(ds);

                reports.Clear();

                DataTable dtOrders = ds.Tables[0];
                // Orders with a non-zero customer_id count as R and orders with zero count as W,
                // so R + W equals the number of orders returned. With 5 orders, 3 of them with a
                // customer, the box reads "5 (R:3, W:2)".
                int reservations = dtOrders.Rows.Cast<DataRow>().Where(row => (int)row["customer_id"] != 0).Count();
                int walkins = dtOrders.Rows.Cast<DataRow>().Where(row => (int)row["customer_id"] == 0).Count();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rw in ds.Tables[0].Rows)
                    {
                        ReportTemplate row = new ReportTemplate();

                        row.Column01 = Convert.ToInt64(rw["order_id"]).ToString();
                        // The range filter means datetime_payment is never null here, so Column03
                        // always holds a formatted date longer than 10 characters. btnTip_Click
                        // uses that length to tell order rows from detail rows, whose Column03 is
                        // empty.
                        row.Column02 = "1";

                        string strPaymentDate = "";

                        string strDateFormat = "MM/dd/yy h:mm tt";
                        strPaymentDate = rw["datetime_payment"] == DBNull.Value ? "" : Convert.ToDateTime(rw["datetime_payment"]).ToString(strDateFormat);
                        row.Column03 = strPaymentDate ?? "";
                        // Column04 is the id shown to the user. It is replaced by ref_id for
                        // voided and refunded sales. Column01 keeps order_id, because the details
                        // query below reads it.
                        row.Column04 = Convert.ToString(rw["order_id"]);
                        row.Column05 = Convert.ToString(rw["customer_name"]);
                        row.Column06 = "";
                        row.Column07 = Convert.ToString(rw["control_employee_name"]) ?? "";
                        row.Column08 = Convert.ToDecimal(rw["order_subtotal"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        row.Column09 = Convert.ToDecimal(rw["discount_amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        row.Column10 = (Convert.ToDecimal(rw["order_subtotal"]) - Convert.ToDecimal(rw["discount_amount"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        row.Column12 = Convert.ToDecimal(rw["order_tip"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        row.Column13 = Convert.ToDecimal(rw["order_zeropay"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                        // The first positive method, checked in the order cash, card, check, gift,
                        // sets the label. It becomes "M" when any other of those four is also
                        // positive. Cash 20 with card 30 gives "M". Saved points count only when
                        // the other four are all zero, so cash 20 with 5 points stays "$". When
                        // every method is zero the label is "OTHER".
                        if (Convert.ToDecimal(rw["payment_method_cash"]) > 0)
                        {
                            row.Column11 = "$";
                            if (Convert.ToDecimal(rw["payment_method_creditcard"]) + Convert.ToDecimal(rw["payment_method_check"]) + Convert.ToDecimal(rw["payment_method_giftcard"]) > 0)
                            {
                                row.Column11 = "M";
                            }
                        }
                        else if (Convert.ToDecimal(rw["payment_method_creditcard"]) > 0)
                        {
                            row.Column11 = "CARD";
                            if (Convert.ToDecimal(rw["payment_method_cash"]) + Convert.ToDecimal(rw["payment_method_check"]) + Convert.ToDecimal(rw["payment_method_giftcard"]) > 0)
                            {
                                row.Column11 = "M";
                            }
                        }
                        else if (Convert.ToDecimal(rw["payment_method_check"]) > 0)
                        {
                            row.Column11 = "CHK";
                            if (Convert.ToDecimal(rw["payment_method_cash"]) + Convert.ToDecimal(rw["payment_method_creditcard"]) + Convert.ToDecimal(rw["payment_method_giftcard"]) > 0)
                            {
                                row.Column11 = "M";
                            }
                        }
                        else if (Convert.ToDecimal(rw["payment_method_giftcard"]) > 0)
                        {
                            row.Column11 = "GIFT";
                            if (Convert.ToDecimal(rw["payment_method_cash"]) + Convert.ToDecimal(rw["payment_method_creditcard"]) + Convert.ToDecimal(rw["payment_method_check"]) > 0)
                            {
                                row.Column11 = "M";
                            }
                        }
                        else if (Convert.ToDecimal(rw["payment_method_savedpoint"]) > 0)
                        {
                            row.Column11 = "POINT";
                        }
                        else
                        {
                            row.Column11 = "OTHER";
                        }

                        // The card status overrides the payment label. The amounts below are still
                        // added for these rows, so voided and refunded orders are included in
                        // every total.
                        if (rw["card_status"].ToString() == "VOIDED SALE")
                        {
                            row.Column11 = "VOID";
                            row.Column04 = Convert.ToString(rw["ref_id"]);
                        }
                        if (rw["card_status"].ToString() == "REFUNDED SALE")
                        {
                            row.Column11 = "REFUND";
                            row.Column04 = Convert.ToString(rw["ref_id"]);
                        }

                        decDiscount += Convert.ToDecimal(rw["discount_amount"]);
                        // Cash is counted net of change: a payment of 50 with change of 7.50 adds
                        // 42.50.
                        decCash += Convert.ToDecimal(rw["payment_method_cash"]) - Convert.ToDecimal(rw["change"]);
                        decCard += Convert.ToDecimal(rw["payment_method_creditcard"]);
                        decCheck += Convert.ToDecimal(rw["payment_method_check"]);
                        decGift += Convert.ToDecimal(rw["payment_method_giftcard"]);
                        decPoint += Convert.ToDecimal(rw["payment_method_savedpoint"]);

                        decZeropay += Convert.ToDecimal(rw["order_zeropay"]);

                        // Feeds the gift-card figure that only the by-employee receipts print.
                        decGiftItemSold += Convert.ToDecimal(rw["order_giftcard_subtotal"]);

                        decTax += Convert.ToDecimal(rw["order_Tax"]);

                        reports.Add(row);

                        // One extra query per order. Its rows are added right after their order
                        // row, and btnTip_Click walks upward through the list relying on that
                        // order.
                        SqlDataAdapter sqlAdapter2 = new SqlDataAdapter(new SqlCommand(" select * from order_details " +
                            " where order_id = @order_id", DB_connection)
                        { CommandType = System.Data.CommandType.Text});
                        sqlAdapter2.SelectCommand.Parameters.AddWithValue("@order_id", Convert.ToInt64(row.Column01));

                        DataSet ds2 = new DataSet();

                        sqlAdapter2.Fill(ds2);
                        if (ds2.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < ds2.Tables[0].Rows.Count; j++)
                            {
                                ReportTemplate detailRow = new ReportTemplate();

                                detailRow.Column01 = ds2.Tables[0].Rows[j]["order_detail_id"].ToString();
                                // Detail rows keep an empty Column03 and carry order_detail_id in
                                // Column01. btnTip_Click passes that id to TipSplitWindow as
                                // OrderDetailsID.
                                detailRow.Column02 = "2";
                                detailRow.Column03 = "";
                                detailRow.Column04 = "";
                                detailRow.Column05 = "";
                                detailRow.Column06 = ds2.Tables[0].Rows[j]["item_name"].ToString() ?? "";
                                detailRow.Column07 = ds2.Tables[0].Rows[j]["employee_name"].ToString() ?? "";
                                detailRow.Column08 = Convert.ToDecimal(ds2.Tables[0].Rows[j]["item_price"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                                detailRow.Column09 = Convert.ToDecimal(ds2.Tables[0].Rows[j]["discount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                                detailRow.Column10 = (Convert.ToDecimal(ds2.Tables[0].Rows[j]["item_price"]) - Convert.ToDecimal(ds2.Tables[0].Rows[j]["discount"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                                // The tip total is summed from each detail's card_tip, not from
                                // the order's order_tip. The order row's Column12 holds order_tip,
                                // and btnTip_Click checks that value.
                                detailRow.Column12 = Convert.ToDecimal(ds2.Tables[0].Rows[j]["card_tip"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) ?? "";
                                decTip += Convert.ToDecimal(ds2.Tables[0].Rows[j]["card_tip"]);

                                reports.Add(detailRow);

                            }
                        }

                    }
                }
                DB_connection.Close();

                txtNoCustomers.Text = (reservations + walkins).ToString() + " (R:" + reservations.ToString() + ", W:" + walkins.ToString() + ")";
                txtDCAmt.Text = "$" + decDiscount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtCashAmt.Text = "$" + decCash.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtCardAmt.Text = "$" + decCard.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtCheckAmt.Text = "$" + decCheck.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtGiftAmt.Text = "$" + decGift.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtPointAmt.Text = "$" + decPoint.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtGiftItemTotal.Text = "$" + decGiftItemSold.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                // Sales Total adds the discount back and subtracts zero-pay. For example, cash
                // 100, card 60, gift 20, discount 10 and zero-pay 5 give 185. The cash figure used
                // is already net of change.
                decTotalAmount = decCash + decCard + decCheck + decGift + decPoint + decDiscount - decZeropay;

                txtTotalAmt.Text = "$" + decTotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                txtTaxAmt.Text = "$" + decTax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                txtTipAmt.Text = "$" + decTip.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                txtZeropay.Text = "$" + decZeropay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                // The net figure leaves out gift and points. With cash 100, card 60, check 0, tax
                // 12 and tips 15, Net Income shows 148 and Total shows 175.
                decNetAmount = decCash + decCard + decCheck;

                txtNetAmt.Text = "$" + (decNetAmount - decTax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                txtTotalAmtGrand.Text = "$" + (decNetAmount + decTip).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                #region "e-Gift"
                // SUM returns a single row even when no web orders match, and its value is then
                // NULL, which is shown as "$0.00". Rows flagged deleted = 1 are excluded, and the
                // range is checked against createdAt.
                SqlDataAdapter sqlAdapter3 = new SqlDataAdapter(new SqlCommand(" select sum(subtotal+tax) as webtotal from giftcard_weborders " +
                        " where deleted != 1 " +
                        " and createdAt >= @dtFrom and " +
                        "  createdAt <= @dtTo " , DB_connection)
                { CommandType = System.Data.CommandType.Text});
                sqlAdapter3.SelectCommand.Parameters.AddWithValue("@dtFrom", dtFrom);
                sqlAdapter3.SelectCommand.Parameters.AddWithValue("@dtTo", dtTo);

                DataSet ds3 = new DataSet();

                sqlAdapter3.Fill(ds3);
                if (ds3.Tables[0].Rows.Count > 0)
                {
                    if (ds3.Tables[0].Rows[0]["webtotal"] == DBNull.Value)
                    {
                        txtWebGiftAmt.Text = "$0.00";
                    }
                    else
                    {
                        txtWebGiftAmt.Text = "$" + Convert.ToDecimal(ds3.Tables[0].Rows[0]["webtotal"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); ;
                    }
                }
                #endregion
            }
            catch (Exception exp)
            {
                MessageBox.Show("getSalesSummaryDetailsFromDB() : " + exp.Message.ToString());
            }
        }


        /// <summary>
        /// Lists services grouped by employee. It joins the details to the orders paid in the
        /// range, sorted by employee name. Each time the name changes it closes the previous group
        /// with a "8" subtotal row and opens a new "9" header row. The last group is closed after
        /// the loop. Each item's price minus its discount goes into exactly one bucket, cash, card
        /// or check, chosen by the first non-zero method. It is also added to the gift bucket
        /// whenever the order has a gift subtotal.
        /// </summary>
        private void getSalesSummaryDetailsByEmployeeFromDB()
        {
            try
            {
                decTotalAmount = 0;
                decNetAmount = 0;
                decDiscount = 0;
                decCash = 0;
                decCard = 0;
                decCheck = 0;
                decPoint = 0;
                decGift = 0;

                SqlConnection DB_connection = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlDataAdapter sqlAdapter = new SqlDataAdapter(new SqlCommand(" select OD.employee_name as empName, " +
                                                                    " OD.order_id as orderID, " +
                                                                        " O.payment_method_cash  AS payment_method_cash,  " +
                                                                        " O.payment_method_creditcard AS payment_method_creditcard, " +
                                                                        " O.payment_method_check  AS payment_method_check,  " +
                                                                        " O.order_giftcard_subtotal AS order_giftcard_subtotal,  " +
                                                                        "O.datetime_payment as trDate,  " +
                                                                        "O.customer_name as customerName,  " +
                                                                        "OD.item_name as itemName,  " +
                                                                        "OD.item_price as itemPrice,  " +
                                                                        "OD.discount as itemDiscount  " +
                                                                        " from order_details as OD " +
                                                                        " inner join orders as O  " +
                                                                        " on O.order_id = OD.order_id  " +
                                                                        " and  O.datetime_payment >= @dtFrom " +
                                                                        "and O.datetime_payment <= @dtTo " +
                                                                        " order by OD.employee_name ", DB_connection)
                { CommandType = System.Data.CommandType.Text});
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@dtFrom", dtFrom);
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@dtTo", dtTo);

                DataSet ds = new DataSet();

                sqlAdapter.Fill(ds);

                reports.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    string strEmpName = "";
                    int i = 0;
                    decimal decCashAmt = 0;
                    decimal decCardAmt = 0;
                    decimal decCheckAmt = 0;
                    decimal decGiftAmt = 0;
                    decimal decItemPrice = 0;
                    string strSubTotCashAmt = "";
                    string strSubTotCheckAmt = "";
                    string strSubTotGiftAmt = "";
                    string strSubTotAmt = "";

                    foreach (DataRow rw in ds.Tables[0].Rows)
                    {
                        ReportTemplate row = new ReportTemplate();

                        // strEmpName starts empty. A first row whose employee name is empty, or
                        // DBNull, which Convert.ToString turns into an empty string, therefore
                        // takes the else branch and gets no header row.
                        if (strEmpName != Convert.ToString(rw["empName"]))
                        {
                            // i counts every row added to reports so far. A value above zero means
                            // an earlier group is still open and must be closed with its subtotal
                            // before the new header.
                            if (i > 0)
                            {
                                // Pads the cash text to 7 characters so "CD:" starts at the same
                                // place: cash 12.50 gives "CA:12.50  CD:". Cash text of 7 or more
                                // characters gets no padding. The last subtotal, built after the
                                // loop, uses the same padding.
                                string strSpaces = new string(' ', Math.Max(0, 7 - decCashAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Length));
                                strSubTotCashAmt = "CA:" + decCashAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + strSpaces + "CD:" + decCardAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                                strSubTotCheckAmt = "CHK:" + decCheckAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                                strSubTotGiftAmt = "GC:(" + decGiftAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")";
                                strSubTotAmt = "TO:" + (decCashAmt + decCardAmt + decCheckAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                                ReportTemplate subtotalRow = new ReportTemplate();
                                subtotalRow.Column00 = "";
                                subtotalRow.Column01 = "Total";
                                subtotalRow.Column02 = "8";
                                subtotalRow.Column03 = "";
                                subtotalRow.Column04 = "";
                                subtotalRow.Column05 = "";
                                subtotalRow.Column06 = strSubTotCashAmt;
                                subtotalRow.Column07 = strSubTotCheckAmt;
                                subtotalRow.Column08 = strSubTotGiftAmt;
                                subtotalRow.Column09 = strSubTotAmt;
                                reports.Add(subtotalRow);
                                i++;

                                decCashAmt = 0;
                                decCardAmt = 0;
                                decCheckAmt = 0;
                                decGiftAmt = 0;
                            }
                            //Column07 : Employee Name
                            row.Column07 = Convert.ToString(rw["empName"]);
                            row.Column00 = "";
                            row.Column01 = "";
                            row.Column02 = "9";
                            row.Column03 = "";
                            row.Column04 = "";
                            row.Column05 = "";
                            row.Column06 = "";
                            row.Column08 = "";
                            row.Column09 = "";
                            reports.Add(row);
                            i++;

                            // The header has already used row, so the new group's first service
                            // line is built in a separate object. It uses the same fields and
                            // bucket rules as the else branch.
                            ReportTemplate itemRow = new ReportTemplate();
                            itemRow.Column00 = "";

                            // Column01 : orderID
                            itemRow.Column01 = Convert.ToInt64(rw["orderID"]).ToString();
                            itemRow.Column02 = "1";

                            string strPaymentDate = "";
                            string strDateFormat = "MM/dd/yy h:mm tt";
                            strPaymentDate = rw["trDate"] == DBNull.Value ? "" : Convert.ToDateTime(rw["trDate"]).ToString(strDateFormat);
                            itemRow.Column03 = strPaymentDate ?? "";
                            itemRow.Column04 = Convert.ToString(rw["orderID"]);
                            //itemRow.Column05 customer name
                            itemRow.Column05 = " " + Convert.ToString(rw["customerName"]);
                            // Column06 itemName
                            itemRow.Column06 = " " + Convert.ToString(rw["itemName"]);
                            itemRow.Column07 = "";
                            itemRow.Column08 = Convert.ToString(rw["itemPrice"]);
                            itemRow.Column09 = Convert.ToString(rw["itemDiscount"]);

                            decItemPrice = (Convert.ToDecimal(rw["itemPrice"]) - Convert.ToDecimal(rw["itemDiscount"]));
                            // Unlike the invariant formatting used elsewhere, Column10 uses the
                            // installed UI culture, so its decimal separator follows the operating
                            // system language.
                            itemRow.Column10 = decItemPrice.ToString("0.00", System.Globalization.CultureInfo.InstalledUICulture);


                            // An item whose order has no cash, card or check amount gets no
                            // payment label and counts in none of the three buckets.
                            if (Convert.ToDecimal(rw["payment_method_cash"]) != 0)
                            {
                                itemRow.Column11 = "$";
                                decCashAmt += decItemPrice;
                            }
                            else if (Convert.ToDecimal(rw["payment_method_creditcard"]) != 0)
                            {
                                itemRow.Column11 = "CARD";
                                decCardAmt += decItemPrice;
                            }
                            else if (Convert.ToDecimal(rw["payment_method_check"]) != 0)
                            {
                                itemRow.Column11 = "CHK";
                                decCheckAmt += decItemPrice;
                            }


                            // Independent of the bucket above. An item from an order paid partly
                            // in cash that also has a gift subtotal counts in both cash and gift,
                            // and the TO figure excludes gift.
                            if (Convert.ToDecimal(rw["order_giftcard_subtotal"]) != 0)
                            {
                                decGiftAmt += decItemPrice;
                            }

                            reports.Add(itemRow);
                            i++;
                            strEmpName = Convert.ToString(rw["empName"]);
                        }
                        else
                        {
                            row.Column00 = "";

                            // Column01 : orderID
                            row.Column01 = Convert.ToInt64(rw["orderID"]).ToString();
                            row.Column02 = "1";
                            string strPaymentDate = "";
                            string strDateFormat = "MM/dd/yy h:mm tt";
                            strPaymentDate = rw["trDate"] == DBNull.Value ? "" : Convert.ToDateTime(rw["trDate"]).ToString(strDateFormat);
                            row.Column03 = strPaymentDate ?? "";
                            row.Column04 = Convert.ToString(rw["orderID"]);
                            // Column05 customer name
                            row.Column05 = " " + Convert.ToString(rw["customerName"]);
                            // Column06 itemName
                            row.Column06 = " " + Convert.ToString(rw["itemName"]);

                            row.Column07 = "";
                            row.Column08 = Convert.ToString(rw["itemPrice"]);
                            row.Column09 = Convert.ToString(rw["itemDiscount"]);

                            decItemPrice = (Convert.ToDecimal(rw["itemPrice"]) - Convert.ToDecimal(rw["itemDiscount"]));
                            row.Column10 = decItemPrice.ToString("0.00", System.Globalization.CultureInfo.InstalledUICulture);

                            if (Convert.ToDecimal(rw["payment_method_cash"]) != 0)
                            {
                                row.Column11 = "$";
                                decCashAmt += decItemPrice;
                            }
                            else if (Convert.ToDecimal(rw["payment_method_creditcard"]) != 0)
                            {
                                row.Column11 = "CARD";
                                decCardAmt += decItemPrice;
                            }
                            else if (Convert.ToDecimal(rw["payment_method_check"]) != 0)
                            {
                                row.Column11 = "CHK";
                                decCheckAmt += decItemPrice;
                            }

                            if (Convert.ToDecimal(rw["order_giftcard_subtotal"]) != 0)
                            {
                                decGiftAmt += decItemPrice;
                            }

                            reports.Add(row);
                            i++;
                            strEmpName = Convert.ToString(rw["empName"]);
                        }
                    }

                    // Closes the last group. For one employee with two items, the list is header,
                    // item, item, so i is 3 and a subtotal is added. A single row with no header
                    // leaves i at 1, and no subtotal is added.
                    if (i > 1)
                    {
                        string strSpaces = new string(' ', Math.Max(0, 7 - decCashAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Length));
                        strSubTotCashAmt = "CA:" + decCashAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + strSpaces + "CD:" + decCardAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        strSubTotCheckAmt = "CHK:" + decCheckAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        strSubTotGiftAmt = "GC:(" + decGiftAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")";
                        strSubTotAmt = "TO:" + (decCashAmt + decCardAmt + decCheckAmt).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                        ReportTemplate subtotalRow = new ReportTemplate();
                        subtotalRow.Column00 = "";
                        subtotalRow.Column01 = "Total";
                        subtotalRow.Column02 = "8";
                        subtotalRow.Column03 = "";
                        subtotalRow.Column04 = "";
                        subtotalRow.Column05 = "";
                        subtotalRow.Column06 = strSubTotCashAmt;
                        subtotalRow.Column07 = strSubTotCheckAmt;
                        subtotalRow.Column08 = strSubTotGiftAmt;
                        subtotalRow.Column09 = strSubTotAmt;
                        reports.Add(subtotalRow);
                        i++;
                    }

                }

                // Fill has already closed the connection, so this call has nothing left to close.
                DB_connection.Close();

            }
            catch (Exception exp)
            {
                MessageBox.Show("getSalesSummaryByEmployee() : " + exp.Message.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Prints only the employee headers and subtotal lines, without the service rows. When the
        /// box is unticked, it ticks it and loads the by-employee listing first. Setting IsChecked
        /// in code does not raise the Click event, so the query is called here directly. The
        /// closing totals come from the text boxes, as in ByEmployee.
        /// </summary>
        private void btnEmpTotal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkByEmployee.IsChecked == false)
                {
                    chkByEmployee.IsChecked = true;
                    getSalesSummaryDetailsByEmployeeFromDB();
                }

                string strPrinter = Global.ReceiptPrinterName;

                string strPrint = "";

                strPrint = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Payment Totals for Each Employee \n";

                String strPeriod = datePickerFrom.Text + " - " + datePickerTo.Text;

                strPrint += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strPeriod + "\n";

                strPrint += EscPrinterHelper.escLeft;
                strPrint += EscPrinterHelper.escClear + "  \n";
                strPrint += "==========================================\n";
                string strRow = "";
                for (int i = 0; i < reports.Count; i++)
                {
                    strRow = "";
                    if (reports[i].Column02 == "9")
                    {
                        strRow += "***  " + reports[i].Column07 + "  \n";
                    }
                    else if (reports[i].Column02 == "8")
                    {
                        string strSpaces0 = new string(' ', 21 - reports[i].Column06.Trim().Length);
                        strRow += "        " + reports[i].Column06.Trim() + strSpaces0 + reports[i].Column07.Trim() + "  \n";

                        strSpaces0 = new string(' ', 18 - reports[i].Column08.Trim().Length);
                        strRow += "        " + reports[i].Column08.Trim() + strSpaces0 + reports[i].Column09.Trim().Replace("TO", "TOTAL") + "  \n";
                    }


                    strPrint += strRow;
                }
                strPrint += "------------------------------------------\n";
                strPrint += "           Total  Cash: " + txtCashAmt.Text.PadLeft(10) + "\n";
                strPrint += "                  Card: " + txtCardAmt.Text.PadLeft(10) + "\n";
                strPrint += "                 Check: " + txtCheckAmt.Text.PadLeft(10) + "\n";
                strPrint += "              Giftcard:(" + txtGiftItemTotal.Text.PadLeft(10) + ")\n";
                strPrint += "           Grand Total: " + ("$" + (Convert.ToDecimal(txtCashAmt.Text.Replace("$", "")) + Convert.ToDecimal(txtCardAmt.Text.Replace("$", "")) + Convert.ToDecimal(txtCheckAmt.Text.Replace("$", ""))).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + "\n";


                strPrint += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
                strPrint += "\n\n";
                strPrint += "\n\n\n";
                strPrint += EscPrinterHelper.escCutPaperAfterFeed;
                strPrint += "\n\n\n";

                EscPrinterHelper.PrintString(strPrinter, strPrint);

            }
            catch (Exception exp)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// Splits a tip for one selected service line in the order listing. Order rows have a
        /// Column03 longer than 10 and are rejected. The loop walks up from the selection to the
        /// nearest order row, which is that service's order. The dialog opens only if that order's
        /// order_tip is above zero. Afterwards the order listing is reloaded whether or not the box
        /// is ticked.
        /// </summary>
        private void btnTip_Click(object sender, RoutedEventArgs e)
        {
            TipSplitWindow dialog = new TipSplitWindow();
            if (dgBox.SelectedItems.Count == 1)
            {
                var row = (ReportTemplate)dgBox.SelectedItem;

                //to use the variables in .xaml.cs
                dialog.ServiceDescription = row.Column06;
                dialog.EmployeeName = row.Column07;
                dialog.OrderDetailsID = row.Column01;
                dialog.TipAmount = row.Column12;
                if (row.Column03.ToString().Length > 10)
                {
                    SalonDB.MyMessageBox.Show("Please select a item.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                ReportTemplate prevRow = null;
                // Starting at the selected index itself is harmless. Detail rows have an empty
                // Column03, so the first match is always the order row above.
                for (int i = dgBox.SelectedIndex; i > -1; i--)
                {
                    prevRow = (ReportTemplate)dgBox.Items[i];
                    if (prevRow.Column03.ToString().Length > 10)
                    {
                        if (Convert.ToDouble(prevRow.Column12) > 0)
                        {
                            dialog.ShowDialog();
                            break;
                        }
                        else
                        {
                            SalonDB.MyMessageBox.Show("Please finish processing the order tip.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                }
                getSalesSummaryDetailsFromDB();
            }
        }
    }

}
