/*
 * Shows the card transactions recorded in a date range, lets the user void or refund a selected
 * one, and prints a summary on the receipt printer. When the window loads, the range is set to the
 * current day and getCCTransactionsFromDB runs. That method turns each matching row into a
 * ReportTemplate in Reports and writes the grand total to txtTotal. The duration buttons and the
 * two calendar buttons change dtFrom and dtTo and then run the same query again. The void and
 * refund buttons pass the selected row to a payment dialog and reload the list after OK. A void
 * also marks the matching order voided and inserts a reversing copy of it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SalonDB;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;

namespace Salon
{
    /// <summary>
    /// Interaction logic for rCreditCardTrHistory.xaml
    /// </summary>
    public partial class rCreditCardTrHistory : Window
    {
        public Pos pos;

        public int FromScreen { set; get; }

        /// <summary>
        /// Rows for the current range, rebuilt in place by getCCTransactionsFromDB. The print
        /// handler reads them in order, and the void and refund handlers cast the grid's selected
        /// item to this type.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        /// <summary>
        /// Holds a midnight date once setCalendarAsToday or btnDuration_Click has run. Until then
        /// it keeps the time the window was created.
        /// </summary>
        DateTime today = DateTime.Now;
        /// <summary>
        /// The query range shared by every handler: the date buttons set both ends, and
        /// getCCTransactionsFromDB only reads them.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;
        /// <summary>
        /// Running sums that getCCTransactionsFromDB resets and then adds to row by row. Only
        /// decTotal reaches the screen, through txtTotal.
        /// </summary>
        decimal decTotal;
        decimal decTotalTerminal;
        decimal decTotalRecurring;
        public rCreditCardTrHistory()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        // Close button is clicked!                 
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }
        /// <summary>
        /// Sets the range from midnight of the stored day to 23:59:59 of the same day. It shows
        /// both dates in the pickers and then loads the transactions.
        /// </summary>
        private void setCalendarAsToday()
        {
            // Strips the time so the ranges below start at midnight. The today field is set when
            // the window is created; the duration buttons reset it to the current day.
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);

            dtFrom = today;
            // The last second of the day, so a whole day is covered. For example, midnight plus
            // 23:59:59 gives 23:59:59 of the same date.
            dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
            datePickerFrom.Text = dtFrom.ToShortDateString();
            datePickerTo.Text = dtTo.ToShortDateString();
            getCCTransactionsFromDB();
        }

        /// <summary>
        /// One handler serves all four range buttons and tells them apart by the button's Name.
        /// Every case ends the range at 23:59:59 today and differs only in how far back the start
        /// goes.
        /// </summary>
        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {
            // Read from the clock on each click, so a window left open past midnight still uses
            // the current day.
            today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

            string name = ((Button)sender).Name;
            switch (name)
            {
                case "btnToday":
                    dtFrom = today;
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();
                    getCCTransactionsFromDB();
                    break;
                case "btnWeek":
                    // The start is midnight seven days ago. With the end of today this covers
                    // eight calendar days, counting both ends.
                    dtFrom = today.AddDays(-7);
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();
                    getCCTransactionsFromDB();
                    break;
                case "btnMonth":
                    // AddMonths and AddYears clamp to the last valid day of the target month when
                    // the same day number does not exist there.
                    dtFrom = today.AddMonths(-1);
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();
                    getCCTransactionsFromDB();
                    break;
                case "btnYear":
                    dtFrom = today.AddYears(-1);
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();
                    getCCTransactionsFromDB();
                    break;
                // Any other button name leaves the range as it was and does not query.
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the month calendar for the given text box. The box's current date is preselected,
        /// and the box is rewritten only when the dialog returns OK. Any exception is shown in a
        /// message box instead of being thrown.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                var srcTextBox = ((TextBox)sender);
                string strDate = srcTextBox.Text;
                CalendarWindow calendarWindow = new CalendarWindow();
                calendarWindow.DispalyMode = CalendarMode.Month;
                // An empty box opens the calendar at its own default date. Text that does not
                // parse throws, and the catch below reports it.
                if (!string.IsNullOrEmpty(strDate))
                    calendarWindow.selectedDate = Convert.ToDateTime(strDate);

                calendarWindow.ShowDialog();
                if (calendarWindow.DialogResult == true)
                {
                    DateTime selectedDate = calendarWindow.returnDate;
                    srcTextBox.Text = calendarWindow.returnDate.ToShortDateString();
                }
                // Moves focus off the date box onto the close button once the calendar is gone.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// The date is read back from the box even when the calendar was cancelled, so a cancel
        /// reloads the old date. Convert.ToDateTime gives midnight, because the box holds only a
        /// short date.
        /// </summary>
        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerTo, e);
            dtTo = Convert.ToDateTime(datePickerTo.Text);
            getCCTransactionsFromDB();
        }

        /// <summary>
        /// Same flow as the To button, for the start of the range.
        /// </summary>
        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerFrom, e);
            dtFrom = Convert.ToDateTime(datePickerFrom.Text);
            getCCTransactionsFromDB();
        }

        /// <summary>
        /// Queries CCTransactions for dtFrom to dtTo and rebuilds Reports with one ReportTemplate
        /// per row. A status label is chosen from Kinds, Message and Comment, and the totals are
        /// summed. On any exception the error is shown, and the list keeps whatever was added
        /// before the failure.
        /// </summary>
        private void getCCTransactionsFromDB()
        {
            try
            {
                // Zeroed on each call so reloading the same range does not add to the previous
                // totals.
                decTotal = (decimal)0.0;
                decTotalTerminal = (decimal)0.0;
                decTotalRecurring = (decimal)0.0;
                SqlConnection connection = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                // Rows come back sorted by Name, then InvoiceNos, then TrDate. That is the order
                // shown in the grid and printed on the receipt.
                SqlCommand command = new SqlCommand(" select * from CCTransactions " +
                               " where TrDate " +
                               " Between " +
                               " @dtFrom and @dtTo " +
                               " order by Name, InvoiceNos, TrDate "
                                , connection
                               )
                              {
                                  CommandType = CommandType.Text
                              };
                // Both bounds are passed as typed DateTime parameters, and BETWEEN includes both
                // ends.
                command.Parameters.Add("@dtFrom", SqlDbType.DateTime).Value = dtFrom;
                command.Parameters.Add("@dtTo", SqlDbType.DateTime).Value = dtTo.AddDays(1);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
                // again afterwards.
                adapter.Fill(ds);

                // Cleared before rebuilding so repeated loads replace the rows instead of
                // appending to them.
                reports.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var report = new ReportTemplate();

                        string prefixKindString = "";
                        // Kinds is compared as a string, so a numeric 1 in the column matches "1".
                        // Message is tested in a fixed order: DECLINE, then TIMEOUT, then OK, then
                        // ABORT, then anything else. A message containing both DECLINE and OK
                        // therefore counts as declined and changes no total.
                        if (dr["Kinds"].ToString() == "1")
                        {
                            // Sale from Terminal
                            if (dr["Message"].ToString().ToUpper().Contains("DECLINE"))
                            {
                                prefixKindString = "DECLINED";
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("TIMEOUT"))
                            {
                                prefixKindString = "TIMEOUT";
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("OK"))
                            {
                                // Among OK messages, a Comment containing VOID is checked before
                                // REFUND, and both subtract only Amount. Any other OK row adds
                                // Amount plus Tip to decTotal but only Amount to the terminal
                                // total. For example, Amount 50 and Tip 5 add 55 and 50.
                                if (dr["Comment"].ToString().ToUpper().Contains("VOID"))
                                {
                                    prefixKindString = "VOIDED";
                                    decTotal -= Convert.ToDecimal(dr["Amount"]);
                                    decTotalTerminal -= Convert.ToDecimal(dr["Amount"]);
                                }
                                else if (dr["Comment"].ToString().ToUpper().Contains("REFUND"))
                                {
                                    prefixKindString = "REFUNDED";
                                    decTotal -= Convert.ToDecimal(dr["Amount"]);
                                    decTotalTerminal -= Convert.ToDecimal(dr["Amount"]);
                                }
                                else
                                {
                                    prefixKindString = "APPROVED(C)";
                                    decTotal += (Convert.ToDecimal(dr["Amount"]) + Convert.ToDecimal(dr["Tip"]));
                                    decTotalTerminal += Convert.ToDecimal(dr["Amount"]);
                                }
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("ABORT"))
                            {
                                prefixKindString = "ABORTED";
                            }
                            else
                            {
                                prefixKindString = "SALES ERR";
                            }
                        }
                        else if (dr["Kinds"].ToString() == "21")
                        {
                            // Sale from Terminal  Signature
                            if (dr["Message"].ToString().ToUpper().Contains("DECLINE"))
                            {
                                prefixKindString = "DECLINED";
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("TIMEOUT"))
                            {
                                prefixKindString = "TIMEOUT";
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("OK"))
                            {
                                if (dr["Comment"].ToString().ToUpper().Contains("VOID"))
                                {
                                    prefixKindString = "VOIDED";
                                    decTotal -= Convert.ToDecimal(dr["Amount"]);
                                    decTotalTerminal -= Convert.ToDecimal(dr["Amount"]);
                                }
                                else if (dr["Comment"].ToString().ToUpper().Contains("REFUND"))
                                {
                                    prefixKindString = "REFUNDED";
                                    decTotal -= Convert.ToDecimal(dr["Amount"]);
                                    decTotalTerminal -= Convert.ToDecimal(dr["Amount"]);
                                }
                                else
                                {
                                    prefixKindString = "APPROVED(S)";
                                    decTotal += (Convert.ToDecimal(dr["Amount"]) + Convert.ToDecimal(dr["Tip"]));
                                    decTotalTerminal += Convert.ToDecimal(dr["Amount"]);
                                }
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("ABORT"))
                            {
                                prefixKindString = "ABORTED";
                            }
                            else
                            {
                                prefixKindString = "SALES ERR";
                            }
                        }
                        else if (dr["Kinds"].ToString() == "11")
                        {
                            // Sale from Recurring Billing
                            if (dr["Message"].ToString().ToUpper().Contains("DECLINE"))
                            {
                                prefixKindString = "DECLINED";
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("TIMEOUT"))
                            {
                                prefixKindString = "TIMEOUT";
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("OK"))
                            {
                                if (dr["Comment"].ToString().ToUpper().Contains("VOID"))
                                {
                                    prefixKindString = "VOIDED";
                                    decTotal -= Convert.ToDecimal(dr["Amount"]);
                                    decTotalRecurring -= Convert.ToDecimal(dr["Amount"]);
                                }
                                else if (dr["Comment"].ToString().ToUpper().Contains("REFUND"))
                                {
                                    prefixKindString = "REFUNDED";
                                    decTotal -= Convert.ToDecimal(dr["Amount"]);
                                    decTotalRecurring -= Convert.ToDecimal(dr["Amount"]);
                                }
                                else
                                {
                                    prefixKindString = "APPROVED";
                                    decTotal += (Convert.ToDecimal(dr["Amount"]) + Convert.ToDecimal(dr["Tip"]));
                                    decTotalRecurring += Convert.ToDecimal(dr["Amount"]);
                                }
                            }
                            else if (dr["Message"].ToString().ToUpper().Contains("ABORT"))
                            {
                                prefixKindString = "ABORTED";
                            }
                            else
                            {
                                prefixKindString = "SALES ERR";
                            }
                        }

                        else if (dr["Kinds"].ToString() == "2")
                        {
                            prefixKindString = "Debit";
                        }
                        else if (dr["Kinds"].ToString() == "3")
                        {
                            prefixKindString = "Key-In";
                        }
                        else if (dr["Kinds"].ToString() == "9")
                        {
                            if (dr["Message"].ToString().ToUpper().Contains("APPROVAL"))
                                prefixKindString = "VOID";
                            else
                                prefixKindString = "VOID ERR";
                        }
                        else if (dr["Kinds"].ToString() == "8")
                        {
                            prefixKindString = "Refund";
                        }
                        else
                        {
                            // An unknown Kinds value leaves the type column empty and adds nothing
                            // to the totals.
                            prefixKindString = "";
                        }
                        // Applied after every Kinds branch, so any row whose Message contains
                        // DECLINE is labelled DECLINE, whatever its Kinds. The totals are not
                        // touched here.
                        if (dr["Message"].ToString().ToUpper().Contains("DECLINE"))
                        {
                            prefixKindString = "DECLINE";
                        }

                        // Column01 holds the name. It is cut to six characters on the printout and
                        // passed to the dialogs as CustomerName.
                        report.Column01 = Convert.ToString(dr["Name"]) == null ? "" : Convert.ToString(dr["Name"]);
                        // Date and time are formatted in the current culture's short patterns,
                        // separated by one space.
                        report.Column02 = Convert.ToDateTime(dr["TrDate"]).ToShortDateString() + " "
                                          + Convert.ToDateTime(dr["TrDate"]).ToShortTimeString() == null
                            ? ""
                            : Convert.ToDateTime(dr["TrDate"]).ToShortDateString() + " "
                              + Convert.ToDateTime(dr["TrDate"]).ToShortTimeString();
                        // Column03 holds BogusNum and is printed in the Last4# column. Column04
                        // holds ExpDate.
                        report.Column03 = Convert.ToString(dr["BogusNum"]) == null ? "" : Convert.ToString(dr["BogusNum"]);
                        report.Column04 = Convert.ToString(dr["ExpDate"]) == null ? "" : Convert.ToString(dr["ExpDate"]);
                        report.Column05 = prefixKindString == null ? "" : prefixKindString;
                        // Amounts use the invariant "0.00" format, so 12.5 becomes "12.50"
                        // whatever the machine's culture.
                        report.Column06 = Convert.ToDecimal(dr["Amount"]).ToString("0.00", CultureInfo.InvariantCulture) == null
                            ? ""
                            : (Convert.ToDecimal(dr["Amount"])).ToString("0.00",
                                CultureInfo.InvariantCulture);

                        report.Column12 = Convert.ToDecimal(dr["Tip"]).ToString("0.00", CultureInfo.InvariantCulture) == null
                            ? ""
                            : Convert.ToDecimal(dr["Tip"]).ToString("0.00", CultureInfo.InvariantCulture);
                         // Column13 holds Amount plus Tip. For example, 40.00 and 6.50 give
                         // "46.50". This string is passed as Total to the void and refund dialogs
                         // and is printed as Amt.
                         report.Column13 = (Convert.ToDecimal(dr["Amount"]) + Convert.ToDecimal(dr["Tip"])).ToString("0.00", CultureInfo.InvariantCulture) == null
                            ? ""
                            : (Convert.ToDecimal(dr["Amount"]) + Convert.ToDecimal(dr["Tip"])).ToString("0.00", CultureInfo.InvariantCulture);

                        // Column08, the RefNum, identifies the transaction to the dialog.
                        // Column09, the InvoiceNos, is later parsed as an order id.
                        report.Column07 = Convert.ToString(dr["AuthCode"]) == null ? "" : Convert.ToString(dr["AuthCode"]);
                        report.Column08 = Convert.ToString(dr["RefNum"]) == null ? "" : Convert.ToString(dr["RefNum"]);
                        report.Column09 = Convert.ToString(dr["InvoiceNos"]) == null ? "" : Convert.ToString(dr["InvoiceNos"]);
                        // Column10 is "S" only for recurring rows (Kinds 11) and "T" for all
                        // others.
                        if (dr["Kinds"].ToString() == "11")
                        {
                            report.Column10 = "S";
                        }
                        else
                        {
                            report.Column10 = "T";
                        }
                        reports.Add(report);

                    }
                }
                connection.Close();
                // Shows only the grand total, with a leading " $". For example, a total of 125
                // shows as " $125.00". The print handler copies this text.
                txtTotal.Text = " $" + decTotal.ToString("0.00", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Works only when exactly one row is selected. On OK the list is reloaded, and the local
        /// order with the row's invoice number is voided when it is still in SALE or ACTIVE status.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            if (dgBox.SelectedItems.Count == 1)
            {
                var HistoryInfo = (ReportTemplate)dgBox.SelectedItem;

                // The dialog's Type tells a void (1) from a refund (2). Otherwise the same fields
                // are passed in both handlers.
                int voidKind = 1;
                dlgPaymentSP30Void sp300Void = new dlgPaymentSP30Void
                {
                    Total = HistoryInfo.Column13,
                    CustomerName = HistoryInfo.Column01,
                    InvoiceNos = HistoryInfo.Column09,
                    RefNum = HistoryInfo.Column08,
                    Type = voidKind
                };
                sp300Void.ShowDialog();
                // The dialog reports its result as a Windows Forms DialogResult, not a WPF bool.
                if (sp300Void.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Reloaded first so the grid shows the new card row even when no order is
                    // found below.
                    getCCTransactionsFromDB();

                    ///  Usher to the proper invoice number. ////
                    long orderId;
                    // An InvoiceNos that is not a single whole number, for example empty or a
                    // list, stops here and no order is voided.
                    if (!long.TryParse(HistoryInfo.Column09, out orderId))
                        return;
                    Order selOrder = new Order();
                    List<Order> orderCollection = new List<Order>();
                    string selectQry = string.Empty;
                    selectQry += "SELECT * ";
                    selectQry += "FROM orders ";
                    selectQry += "WHERE ";
                    // The id goes into the SQL text only as a parsed long, formatted with the
                    // invariant culture.
                    selectQry += "order_id =  " + orderId.ToString(CultureInfo.InvariantCulture) + " ";
                     // The query selects only orders still in SALE or ACTIVE status, the ones
                     // VoidOrder accepts.
                     selectQry += "And card_status IN ('SALE', 'ACTIVE') order by order_id desc";
                    selOrder.QueryGetOrderInfo(orderCollection, selectQry);
                    // FirstOrDefault gives null when no order in the allowed statuses matched. In
                    // that case nothing more happens.
                    selOrder = orderCollection.FirstOrDefault();
                    if (selOrder != null)
                    {
                        VoidOrder(selOrder);
                    }
                }
            }
        }
        /// <summary>
        /// Marks the order as voided and stores a cancelling copy that points back to it. It
        /// returns false after showing a message for each rejected or failed step, and true when
        /// both writes succeed.
        /// </summary>
        private bool VoidOrder(Order selectedOrder)
        {
            try
            {
                DateTime dt = DateTime.Now;

                // An id of 0, an order already in VOID SALE, or any status other than SALE or
                // ACTIVE is refused before anything is written.
                if (selectedOrder.Order_id == 0)
                {
                    MyMessageBox.Show("No order.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    return false;
                }

                if (selectedOrder.Card_status == "VOID SALE")
                {
                    MyMessageBox.Show("This order has already been voided.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    return false;
                }

                if (selectedOrder.Card_status != "SALE" && selectedOrder.Card_status != "ACTIVE")
                {
                    MyMessageBox.Show("Void is not allowed.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                Order voidedOrder = new Order();
                // The copy is taken before the original's status changes, so it starts from the
                // original's values as read.
                voidedOrder = (Order)selectedOrder.CloneAndCancel();

                double paymentCash = selectedOrder.Payment_method_cash;
                double paymentDSavedPoint = selectedOrder.Payment_method_savedpoint;
                double paymentGiftCard = selectedOrder.Payment_method_giftcard;
                double paymentCreditCard = selectedOrder.Payment_method_creditcard;

                double orderTipAmount = selectedOrder.Order_tip;
                // Tip is counted with the card payment, so an order paid only by tip still counts
                // as having a card amount greater than zero.
                double creditCardPayment = paymentCreditCard + orderTipAmount;
                selectedOrder.Card_status = "VOID SALE";

                // An order keeps VOID SALE unless it has a card amount and card integration is
                // off. It also needs the last code, auth code and troutd all set, and then it
                // becomes VOID ACTIVE.
                if (creditCardPayment > 0)
                {
                    if (!Global.CreditCardIntegration)
                    {
                        if (!string.IsNullOrEmpty(selectedOrder.Card_last_code) &&
                            !string.IsNullOrEmpty(selectedOrder.Card_auth_code) && !string.IsNullOrEmpty(selectedOrder.Card_troutd))
                            selectedOrder.Card_status = "VOID ACTIVE"; // Later on the manager has to void it manually.
                    }
                }

                // Update Order Table
                if (!selectedOrder.updateOrderToDB())
                {
                    MyMessageBox.Show("Failed update Order.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // Insert void data into Order Table
                voidedOrder.DateTime_payment = dt;
                // The inserted row points back to the original through Ref_id, carries the void
                // time as its payment time and has an empty auth code.
                voidedOrder.Ref_id = selectedOrder.Order_id;
                voidedOrder.Card_auth_code = "";
                // The copy's status follows the original's new status: VOID ACTIVE becomes VOIDED
                // ACTIVE, and VOID SALE becomes VOIDED SALE.
                if (selectedOrder.Card_status == "VOID ACTIVE")
                {
                    voidedOrder.Card_status = "VOIDED ACTIVE";
                }
                else if (selectedOrder.Card_status == "VOID SALE")
                {
                    voidedOrder.Card_status = "VOIDED SALE";

                }
                else if (selectedOrder.Card_status == "VOID REFUND")
                {
                    voidedOrder.Card_status = "VOIDED REFUND";
                }
                // The original is updated before this insert. If the insert fails, the original
                // keeps its void status without a matching cancelling row.
                if (!voidedOrder.addOrderToDB())
                {
                    MyMessageBox.Show("Failed void Order.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // The cloud copy is written only when the setting is the string "1", and its
                // result is not checked.
                if (SalonDB.Global.UseCloudingReport == "1")
                    voidedOrder.addOrderToCloudDB(1);

                string msgInfo = ("Voided." + "\n");
                msgInfo += ("Order # : " + selectedOrder.Order_id + "\n");

                MyMessageBox.Show(msgInfo, MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is shown and gives false. Writes that already
                // finished stay in place.
                MyMessageBox.Show(ex.Message, "ERROR : btnOrderID_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }


     
        /// <summary>
        /// Same flow as a void but with Type 2. After OK it only reloads the list and changes no
        /// order.
        /// </summary>
        private void btnRefund_Click(object sender, RoutedEventArgs e)
        {
            if (dgBox.SelectedItems.Count == 1)
            {
                var HistoryInfo = (ReportTemplate)dgBox.SelectedItem;

                int RefundKind = 2;
               dlgPaymentSP30Void sp300Void = new dlgPaymentSP30Void
                {
                    Total = HistoryInfo.Column13,
                    CustomerName = HistoryInfo.Column01,
                    InvoiceNos = HistoryInfo.Column09,
                    RefNum = HistoryInfo.Column08,
                    Type = RefundKind
                };
                sp300Void.ShowDialog();
                if (sp300Void.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    getCCTransactionsFromDB();
                }
            }
        }

        /// <summary>
        /// Builds one ESC-coded text and sends it to the receipt printer named in
        /// Global.ReceiptPrinterName. The text holds a centred big title, the date range from the
        /// pickers, one line per row of Reports, then the total and a paper cut.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region dot-matrix
                var printerName = Global.ReceiptPrinterName;
                string strReport = "";

                strReport = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Creditcard Summary " + "\n";
                string strPeriod = datePickerFrom.Text + " - " + datePickerTo.Text;
                strReport += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strPeriod + "\n";
                strReport += EscPrinterHelper.escClear + "  Name  Inv.  Last4#  Type    Auth    Amt" + "\n";
                strReport += "==========================================" + "\n";
                string strReportLines = "";
                Decimal countsReport;
                countsReport = 0;
                // Each line is built from fixed-width fields matching the header: name, invoice,
                // number, type, auth code and amount plus tip.
                for (int i = 0; i < reports.Count; i++)
                {
                    strReportLines = " ";
                    // Names longer than six characters are cut to six, and shorter ones are padded
                    // to six. A space follows either way.
                    if (reports[i].Column01.Length > 6)
                        strReportLines += (reports[i].Column01.Substring(0, 6) + " ");
                    else
                        strReportLines += reports[i].Column01.PadRight(6) + " ";

                    // PadLeft only pads, so a value longer than the width pushes the rest of the
                    // line to the right.
                    strReportLines += reports[i].Column09.PadLeft(6);                 
                    strReportLines += reports[i].Column03.PadLeft(6);// Last4#
                    // Labels longer than three characters become two spaces plus their first three
                    // letters, so "DECLINED" prints as "  DEC". Shorter labels are right-aligned
                    // in five characters.
                    if (reports[i].Column05.Length > 3)
                        strReportLines += "  " + reports[i].Column05.Substring(0, 3);
                    else
                        strReportLines += reports[i].Column05.PadLeft(5);
                    strReportLines += reports[i].Column07.PadLeft(8);// Auth#

                    // Prints Column13, Amount plus Tip, right-aligned in eight characters. For
                    // example, "46.50" gets three leading spaces.
                    strReportLines += reports[i].Column13.PadLeft(8);

                    strReport += strReportLines + "\n";

                    countsReport = countsReport + 1;
                }
                strReport += ("\n");
                strReport += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
                strReport += ("\n");
                // Uses the on-screen total text, so the printout shows the total of the last load.
                strReport += ("              Total :      " + txtTotal.Text + "\n\n\n");
                strReport += "\n\n\n";
                // The feed lines before and after the cut command give the paper room to advance
                // around the cut.
                strReport += EscPrinterHelper.escCutPaperAfterFeed;
                strReport += "\n\n\n";

                EscPrinterHelper.PrintString(printerName, strReport);
                #endregion dot-matrix
                
            }

            catch (Exception e1)
            {

                // Any printing error is shown in a plain message box and nothing is retried.
                MessageBox.Show("SalesSummary-btnThermal() : Drop Off-btnPrint_Click() : " + e1.Message.ToString());
            }

        }//End-of btnPrint_Click


    }
}
