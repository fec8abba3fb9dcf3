/*
 * Lists paid orders (card_status 'SALE') whose payment time falls in a chosen range, with one grid
 * row per order and running totals, and can print those totals on the receipt printer. The range
 * is held in dtFrom and dtTo. The load handler, the duration buttons and the two date buttons each
 * set that range and then call getSalesSummaryFromDB, which queries again, refills Reports and
 * rewrites the total text boxes. Printing reads those text boxes and the date picker text, so it
 * reflects the last query that succeeded.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Salon
{
    public partial class ManagementZeropayHistory : Window
    {

        /// <summary>
        /// This is captured when the window is created and refreshed to the current date whenever
        /// a duration button is pressed. Month and Year read DateTime.Now.
        /// </summary>
        private DateTime today = System.DateTime.Now;
        private DateTime dtFrom;
        private DateTime dtTo;
        public Pos pos;
        /// <summary>
        /// The seven totals are zeroed at the start of each query and summed row by row; they only
        /// feed the total text boxes.
        /// </summary>
        private decimal decSubTotal;
        private decimal decDiscount;
        private decimal decCashDiscount;
        private decimal decTotalAmt;
        private decimal decTax;
        private decimal decSurcharge;
        private decimal decFinalAmt;

        public int FromScreen { get; set; }
        public string CustomerID { get; set; }

        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public ManagementZeropayHistory()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.setCalendarForToday();
        }

        private void setCalendarForToday()
        {
            // Drops the time of day so the range starts at midnight; a window created at 14:35
            // gets 00:00:00 to 23:59:59 of that day.
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            dtFrom = today;
            dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
            datePickerFrom.Text = dtFrom.ToShortDateString();
            datePickerTo.Text = dtTo.ToShortDateString();

            getSalesSummaryFromDB();
        }

        private void getSalesSummaryFromDB()
        {
            // With Zeropay on, grid column 6 is hidden and column 9 shown; with it off, the
            // reverse. The other widths are the same either way, and since the else-if is the
            // plain negation, one branch always runs.
            if (SalonDB.PosSystemConfig.Zeropay == "True")
            {
                dgBox.Columns[6].Width = 0;
                dgBox.Columns[4].Width = 90;
                dgBox.Columns[5].Width = 90;
                dgBox.Columns[7].Width = 90;
                dgBox.Columns[8].Width = 90;
                dgBox.Columns[9].Width = 90;
                dgBox.Columns[10].Width = 105;
            }
            else if (SalonDB.PosSystemConfig.Zeropay != "True")
            {
                dgBox.Columns[9].Width = 0;
                dgBox.Columns[4].Width = 90;
                dgBox.Columns[5].Width = 90;
                dgBox.Columns[6].Width = 90;
                dgBox.Columns[7].Width = 90;
                dgBox.Columns[8].Width = 90;
                dgBox.Columns[10].Width = 105;
            }

            try
            {

                // Reset before summing so a new range does not add onto the previous range's
                // totals.
                decSubTotal = 0;
                decDiscount = 0;
                decCashDiscount = 0;
                decTotalAmt = 0;
                decTax = 0;
                decSurcharge = 0;
                decFinalAmt = 0;

                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards.
                SqlConnection cn = new SqlConnection(SalonDB.Global.DB_REMOTE_CONNECT_INFO);
                // Both bounds are inclusive and the ascending sort makes the grid chronological.
                SqlCommand cmd = new SqlCommand(" select * from orders" +
                    " where datetime_payment >= @dtFrom and "
                    + " datetime_payment <= @dtTo and card_status = 'SALE' "
                    + " order by datetime_payment ASC ", cn) { CommandType = CommandType.Text };
                cmd.Parameters.Add("@dtFrom", SqlDbType.DateTime).Value = dtFrom;
                cmd.Parameters.Add("@dtTo", SqlDbType.DateTime).Value = dtTo;
                SqlDataAdapter da = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();
                da.Fill(ds);

                // Clear comes after Fill, so if the query throws, the catch shows a message and
                // the old rows and total boxes stay as they were.
                reports.Clear();
                DataTable table = ds.Tables[0];
                // The (int) casts need customer_id to be a non-null int; anything else throws and
                // ends in the catch.
                int registeredCount = (from DataRow row in table.Rows
                                    where (int)row["customer_id"] != 0
                                    select row).Count();
                int walkInCount = (from DataRow row in table.Rows
                                 where (int)row["customer_id"] == 0
                                 select row).Count();

                String strPaymentDate;
                // Two-digit month, day and year with 12-hour time and AM/PM.
                String strDateFormat = "MM/dd/yy h:mm tt";

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dtRow in ds.Tables[0].Rows)
                    {
                        var reportTemplate = new ReportTemplate();

                        // Column01 and Column03 both carry the order id.
                        reportTemplate.Column01 = Convert.ToInt64(dtRow["order_id"]).ToString();
                        // A null payment time gives an empty cell instead of throwing.
                        strPaymentDate = dtRow["datetime_payment"] == DBNull.Value ? "" : Convert.ToDateTime(dtRow["datetime_payment"]).ToString(strDateFormat);
                        reportTemplate.Column02 = strPaymentDate ?? "";
                        reportTemplate.Column03 = Convert.ToString(dtRow["order_id"]);
                        reportTemplate.Column04 = Convert.ToString(dtRow["customer_name"]);
                        // Invariant culture keeps '.' as the decimal separator whatever the
                        // machine's locale.
                        reportTemplate.Column05 = Convert.ToDecimal(dtRow["order_subtotal"]).ToString("0.00", CultureInfo.InvariantCulture) ?? "";
                        // discount_amount includes the cash discount, so it is split here. With
                        // subtotal 50.00, discount_amount 10.00, cash 3.00, tax 3.20 and zeropay
                        // 1.00: Column06 7.00, Column07 3.00, Column08 40.00, Column11 44.20.
                        reportTemplate.Column06 = (Convert.ToDecimal(dtRow["discount_amount"]) - Convert.ToDecimal(dtRow["order_cashdiscount"])).ToString("0.00", CultureInfo.InvariantCulture) ?? "";
                        reportTemplate.Column07 = Convert.ToDecimal(dtRow["order_cashdiscount"]).ToString("0.00", CultureInfo.InvariantCulture) ?? "";
                        reportTemplate.Column08 = (Convert.ToDecimal(dtRow["order_subtotal"]) - Convert.ToDecimal(dtRow["discount_amount"])).ToString("0.00", CultureInfo.InvariantCulture) ?? "";
                        reportTemplate.Column09 = Convert.ToDecimal(dtRow["order_Tax"]).ToString("0.00", CultureInfo.InvariantCulture) ?? "";
                        reportTemplate.Column10 = Convert.ToDecimal(dtRow["order_zeropay"]).ToString("0.00", CultureInfo.InvariantCulture) ?? "";
                        reportTemplate.Column11 = (Convert.ToDecimal(dtRow["order_subtotal"])
                            - Convert.ToDecimal(dtRow["discount_amount"])
                            + Convert.ToDecimal(dtRow["order_Tax"])
                            + Convert.ToDecimal(dtRow["order_zeropay"])).ToString("0.00", CultureInfo.InvariantCulture) ?? "";


                        // Each total repeats the formula of its grid column, so every total box
                        // equals the sum of that column.
                        decSubTotal = decSubTotal + Convert.ToDecimal(dtRow["order_subtotal"]);
                        decDiscount = decDiscount + (Convert.ToDecimal(dtRow["discount_amount"]) - Convert.ToDecimal(dtRow["order_cashdiscount"]));
                        decCashDiscount = decCashDiscount + Convert.ToDecimal(dtRow["order_cashdiscount"]);
                        decTotalAmt = decTotalAmt + (Convert.ToDecimal(dtRow["order_subtotal"]) - Convert.ToDecimal(dtRow["discount_amount"]));
                        decTax = decTax + Convert.ToDecimal(dtRow["order_Tax"]);
                        decSurcharge = decSurcharge + Convert.ToDecimal(dtRow["order_zeropay"]);
                        decFinalAmt = decFinalAmt + (Convert.ToDecimal(dtRow["order_subtotal"])
                            - Convert.ToDecimal(dtRow["discount_amount"])
                            + Convert.ToDecimal(dtRow["order_Tax"])
                            + Convert.ToDecimal(dtRow["order_zeropay"]));


                        reports.Add(reportTemplate);
                    }
                }

                cn.Close();

                // Amounts are shown with a leading "$" and two decimals; btnPrint_Click prints
                // these strings as they are.
                txtSubtotal.Text = "$" + decSubTotal.ToString("0.00", CultureInfo.InvariantCulture);
                txtDiscount.Text = "$" + decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                txtCashDiscount.Text = "$" + decCashDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                txtDiscount.Text = "$" + decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
                txtTotalAmt.Text = "$" + decTotalAmt.ToString("0.00", CultureInfo.InvariantCulture);
                txtTax.Text = "$" + decTax.ToString("0.00", CultureInfo.InvariantCulture);
                txtSurcharge.Text = "$" + decSurcharge.ToString("0.00", CultureInfo.InvariantCulture);
                txtFinalAmt.Text = "$" + decFinalAmt.ToString("0.00", CultureInfo.InvariantCulture);

            }
            catch (Exception ex)
            {
                MessageBox.Show("getSalesSummaryDetailsFromDB() : " + ex.Message.ToString());
            }

        }

        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {
            // If the calendar is cancelled, the text box keeps its old date, and dtTo is still
            // recomputed from it before querying again.
            PopCalendar(datePickerTo, e);
            // One day is added and one second taken off so the whole picked day is covered. The
            // bound is 23:59:59 of the picked day, so the next day's midnight is excluded.
            dtTo = Convert.ToDateTime(datePickerTo.Text).AddDays(1).AddSeconds(-1);
            getSalesSummaryFromDB();
        }

        /// <summary>
        /// Handles every duration button, chosen by its Name; an unknown name changes nothing.
        /// </summary>
        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {
            // Read from the clock on each press so a window left open past midnight uses the new
            // day.
            today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            switch (((Button)sender).Name)
            {

                case "btnToday":

                    dtFrom = today;
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getSalesSummaryFromDB();
                    break;

                // btnDay changes neither the range nor the grid.
                case "btnDay":

                    break;
                case "btnWeek":

                    // Goes back seven days and includes today, so when today is the 10th the range
                    // runs from the 3rd at 00:00:00 to the 10th at 23:59:59.
                    dtFrom = today.AddDays(-7);
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();
                    getSalesSummaryFromDB();
                    break;
                case "btnMonth":

                    // AddMonths copes with month length; a 30-day month ends on the 30th at
                    // 23:59:59.
                    dtFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    dtTo = dtFrom.AddMonths(1).AddSeconds(-1);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();
                    getSalesSummaryFromDB();
                    break;
                case "btnYear":
                    dtFrom = new DateTime(DateTime.Now.Year, 1, 1);
                    // The first second of next year minus one second gives 23:59:59 on 31
                    // December.
                    dtTo = dtFrom.AddYears(1).AddSeconds(-1);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();
                    getSalesSummaryFromDB();
                    break;
            }
        }
        private void btnTip_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds one ESC/POS string of summary lines and sends it to the configured receipt
        /// printer; any failure shows a message box.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                string printerName = SalonDB.Global.ReceiptPrinterName;
                string receiptData = "";

                receiptData = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn
                            + " Zeropay Summary \n";

                // Uses the picker text, which matches the last range set by the buttons or
                // calendars.
                string rptPeriod = datePickerFrom.Text + " - " + datePickerTo.Text;
                receiptData = receiptData + EscPrinterHelper.escBigCharOff + "\n"
                    + EscPrinterHelper.escRight
                    + "Period : " + rptPeriod + "\n";
                // Switches back to left alignment before the body lines.
                receiptData = receiptData + EscPrinterHelper.escLeft;
                receiptData = receiptData + "------------------------------------------\n\n\n";

                // Labels are padded to a shared width and amounts padded to 10 characters so they
                // line up on the right; longer amounts push past the column.
                receiptData = receiptData + "              Subtotal: " + txtSubtotal.Text.PadLeft(10) + "\n";
                // The "-" is added before padding, so a $7.00 discount prints as "-$7.00"
                // right-aligned.
                receiptData = receiptData + "              Discount: " + ("-" + txtDiscount.Text).PadLeft(10) + "\n";
                receiptData = receiptData + "         Cash Discount: " + ("-" + txtCashDiscount.Text).PadLeft(10) + "\n";
                receiptData = receiptData + "     ------------------------------------\n";
                receiptData = receiptData + "          Total Amount: " + txtTotalAmt.Text.PadLeft(10) + "\n";
                receiptData = receiptData + "                   Tax: " + txtTax.Text.PadLeft(10) + "\n";
                // Only the Zero Pay line depends on the setting; Final Amount always includes
                // order_zeropay.
                if (SalonDB.PosSystemConfig.Zeropay == "True")
                {
                    receiptData = receiptData + "              Zero Pay: " + txtSurcharge.Text.PadLeft(10) + "\n";

                }

                receiptData = receiptData + "     ------------------------------------\n";
                receiptData = receiptData + "          Final Amount: " + txtFinalAmt.Text.PadLeft(10) + "\n";
                receiptData = receiptData + "\n\n\n";

                // Cuts after feeding, followed by extra blank lines.
                receiptData = receiptData + EscPrinterHelper.escCutPaperAfterFeed;
                receiptData = receiptData + "\n\n\n";
                EscPrinterHelper.PrintString(printerName, receiptData);


            }
            catch (Exception ex)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + ex.Message.ToString());
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The picked short date converts to midnight, so the range starts at the beginning of that
        /// day.
        /// </summary>
        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerFrom, e);
            dtFrom = Convert.ToDateTime(datePickerFrom.Text);
            getSalesSummaryFromDB();

        }
        /// <summary>
        /// Takes the date TextBox as sender (not the clicked button), opens the calendar on its
        /// current date and writes back the chosen date only on OK.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {

            try
            {
                string strDate = ((TextBox)sender).Text;

                CalendarWindow dateWindow = new CalendarWindow();

                dateWindow.DispalyMode = CalendarMode.Month;

                // Empty text leaves the calendar's own default; text that DateTime.Parse cannot
                // read throws and is reported by the catch.
                if (!string.IsNullOrEmpty(strDate))
                {
                    dateWindow.selectedDate = DateTime.Parse(strDate);
                }

                dateWindow.ShowDialog();

                if (dateWindow.DialogResult == true)
                {
                    var result = dateWindow.returnDate;
                    ((TextBox)sender).Text = dateWindow.returnDate.ToShortDateString();
                }

                // Focus moves to the close button after the dialog closes, whether or not a date
                // was picked.
                btnClose.Focusable = true;
                btnClose.Focus();

                return;
            }
            catch (Exception ex)
            {

                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }



    }
}
