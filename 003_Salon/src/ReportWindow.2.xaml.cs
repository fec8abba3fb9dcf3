/*
 * Serves a reports menu: each button opens a report or management window and hands it the shared
 * pos object. Date-ranged reports first ask for a range in a modal popup, and birthday reports ask
 * for a month; either one aborts if that popup is not confirmed with OK. The summary-of-sales
 * buttons load the orders paid in a chosen range and send them to whichever receipt printer is
 * available. printDailySalesReport totals loaded orders per employee and for the whole range, then
 * writes the chosen parts to the console. pos must be assigned before any handler runs, because
 * every path reads it or passes it on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using SalonDB;

namespace Salon
{
    public partial class ReportWindow : System.Windows.Window
    {
        /// <summary>
        /// Shared context handed to every window this one opens, and read by printDailySalesReport
        /// for company data; the caller must assign it before any button is used, because nothing
        /// here sets it.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Handles every report button wired to it: the sender's Name picks the report type, and
        /// for date-ranged reports the same type is given to the date popup before it is shown. The
        /// ReportsWindow is created up front but is only shown once all needed input has been
        /// collected.
        /// </summary>
        private void btnReports_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Button btn = (Button)sender;

                ReportsWindow report = new ReportsWindow();
                // One date popup serves whichever case needs a range; cases that don't need a
                // range never show it.
                PopupGetDateWindow w = new PopupGetDateWindow();
                w.pos = this.pos;

                // Convert.ToDateTime(null) yields DateTime.MinValue, so the customer, employee and
                // birthday reports get MinValue for both bounds.
                DateTime dateFrom = Convert.ToDateTime(null);
                DateTime dateTo = Convert.ToDateTime(null);
                int enterBirthMonth = 0;
                // A Name matching none of the cases shows no dialog, so the report still opens,
                // with whatever WhichReport it had by default and MinValue dates.
                switch (btn.Name)
                {
                    case "btnCustomerAll":

                        report.WhichReport = Global.eReportType.CUSTOMER;
                        break;

                    case "btnBirthday":
                        report.WhichReport = Global.eReportType.BIRTHDAY;
                        PopupGetMonthWindow dlg = new PopupGetMonthWindow();
                        dlg.ShowDialog();
                        // Any result other than OK, including closing the dialog, returns before
                        // the report is shown; the catch block is not involved.
                        if (dlg.DialogResult != true) return;
                        enterBirthMonth = dlg.rtnMonth;
                        report.birthMonth = enterBirthMonth;
                        break;

                    case "btnEmployeeAll":
                        report.WhichReport = Global.eReportType.EMPLOYEE;
                        break;

                    case "btnClockInOut":
                        report.WhichReport = Global.eReportType.CLOCKIN;
                        w.WhichReport = Global.eReportType.CLOCKIN;
                        w.ShowDialog();
                        // The same rule holds for every date-ranged case below: the range is
                        // copied only after an OK, and any other result returns early.
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;
                        break;

                    case "btnSaleByEmployeeSummary":
                        report.WhichReport = Global.eReportType.SALESUMMARYBYEMPLOYEE;
                        w.WhichReport = Global.eReportType.SALESUMMARYBYEMPLOYEE;
                        w.ShowDialog();
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;
                       
                        break;
                    case "btnSaleByEmployeeDetail":

                        report.WhichReport = Global.eReportType.SALESUMMARYDETAILBYEMPLOYEE;
                        w.WhichReport = Global.eReportType.SALESUMMARYDETAILBYEMPLOYEE;
                        w.ShowDialog();
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;

                        break;
                    case "btnAppointment":

                        report.WhichReport = Global.eReportType.APPOINTMENTS;
                        w.WhichReport = Global.eReportType.APPOINTMENTS;
                        w.ShowDialog();
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;

                        break;
                    case "btnSaleByCategoryDetail":
                        report.WhichReport = Global.eReportType.SALESUMMARYBYCATEGORY;
                        w.WhichReport = Global.eReportType.SALESUMMARYBYCATEGORY;
                        w.ShowDialog();
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;
                        
                        break;

                    case "btnSaleByCustomerSummary":
                        report.WhichReport = Global.eReportType.SALESUMMARYBYCUSTOMER;
                        w.WhichReport = Global.eReportType.SALESUMMARYBYCUSTOMER;
                        w.ShowDialog();
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;
                       
                        break;
                    case "btnSaleByCustomerDetail":

                        report.WhichReport = Global.eReportType.SALESUMMARYDETAILBYCUSTOMER;
                        w.WhichReport = Global.eReportType.SALESUMMARYDETAILBYCUSTOMER;
                        w.ShowDialog();
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;

                        break;

                    case "btnRewardPointChangeHistory":
                        report.WhichReport = Global.eReportType.REWARDPOINTSUSEHISTORY;
                        w.WhichReport = Global.eReportType.REWARDPOINTSUSEHISTORY;
                        w.ShowDialog();
                        if (w.DialogResult != true) return;
                        dateFrom = w.dateFrom;
                        dateTo = w.dateTo;
                       
                        break;
                }

                // All inputs are copied in one place after the switch, so every branch, including
                // those without dates, feeds the report the same way. Show is modeless, so this
                // handler returns while the report stays open.
                report.pos = this.pos;
                report.dateFrom = dateFrom;
                report.dateTo = dateTo;
                report.Show();

            }
            catch (Exception ex)
            {
                // The handler name is appended to the title so the message shows where the failure
                // happened.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnReports_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Shared by the three summary-of-sales buttons: it asks for a date range, loads the orders
        /// paid within it, then prints the part named by the button on a receipt printer.
        /// </summary>
        private void btnSummaryOfSales_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<Order> orderList = new List<Order>();
                // Unlike in btnReports_Click, this popup is given no WhichReport.
                PopupGetDateWindow w = new PopupGetDateWindow()
                {
                    pos = this.pos
                };

                DateTime dateFrom = Convert.ToDateTime(null);
                DateTime dateTo = Convert.ToDateTime(null);

                w.ShowDialog();
                if (w.DialogResult != true) return;
                dateFrom = w.dateFrom;
                dateTo = w.dateTo;

                // trOrder only runs the query; QueryGetOrderInfo fills orderList in place.
                Order trOrder = new Order();

                string tSQL = string.Empty;
                tSQL += "SELECT * ";
                tSQL += "FROM orders ";
                tSQL += "WHERE ";
                // Both bounds are inclusive, so a payment stamped exactly at dateFrom or at dateTo is
                // counted. The dates go into the SQL text in the invariant sortable ("s")
                // format.
                tSQL += "orders.datetime_payment >= '" + dateFrom.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                tSQL += "AND ";
                tSQL += "orders.datetime_payment <= '" + dateTo.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                   
                trOrder.QueryGetOrderInfo(orderList, tSQL);

                // The Windows receipt printer wins when both are available. The OPOS path is tried
                // only otherwise, and only when pos.receiptPrint exists, so with neither printer
                // the orders are loaded and nothing is printed.
                if (Global.AvailWinReceiptPrinter)
                {
                    ReceiptPrinter thermalReceipt = new ReceiptPrinter(Global.ReceiptPrinterName);
                    thermalReceipt.pos = this.pos;

                    // Button names map to the whichPart values "Both", "Employee" and "Summary"; a
                    // sender with any other name prints nothing.
                    switch (((Button)sender).Name)
                    {
                        case "btnSummaryOfSalesBoth":
                            thermalReceipt.PrintDailySalesReport(orderList, dateFrom, dateTo, "Both"); break;
                        case "btnSummaryOfSalesEmployee":
                            thermalReceipt.PrintDailySalesReport(orderList, dateFrom, dateTo, "Employee"); break;
                        case "btnSummaryOfSalesSummary":
                            thermalReceipt.PrintDailySalesReport(orderList, dateFrom, dateTo, "Summary"); break;
                    }
                }
                else
                {
                    if (Global.AvailOposReceiptPrinter && pos.receiptPrint != null)
                    {
                        switch (((Button)sender).Name)
                        {
                            case "btnSummaryOfSalesBoth":
                                pos.receiptPrint.printDailySalesReport(orderList, dateFrom, dateTo, "Both"); break;
                            case "btnSummaryOfSalesEmployee":
                                pos.receiptPrint.printDailySalesReport(orderList, dateFrom, dateTo, "Employee"); break;
                            case "btnSummaryOfSalesSummary":
                                pos.receiptPrint.printDailySalesReport(orderList, dateFrom, dateTo, "Summary"); break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSummaryOfSales_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the sales history screen modally, so this window waits until it is closed.
        /// </summary>
        private void btnSalesHistory_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ManagementSalesHistoryWindow sales = new ManagementSalesHistoryWindow();
                sales.pos = this.pos;
                sales.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSalesHistory_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void BtnRewardPointChangeHistory_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        ///   선택된 패이지의 일일 매출 보고서를 출력한다
        /// </summary>
        public void printDailySalesReport(List<Order> orderList, DateTime fromtDate, DateTime toDate, string whichPart)
        {
            // Builds per-employee and whole-range totals from already loaded orders and writes
            // them to the console. whichPart chooses the output: "Employee", "Summary" or "Both";
            // any other value prints nothing, although the totals are still computed. Errors show
            // a message box instead of propagating to the caller.
            try
            {
                // Every accumulator is a double, including the quantity count, and starts at zero,
                // so an empty orderList prints zero totals and no employee blocks.
                double iPQty = 0, iTSales = 0, iTTax = 0, iTGrosssales = 0, iTTip = 0, iTTotal = 0,
                     iTComm = 0, iTSalesByGift = 0, iTDiscount = 0, iTNetINCOME = 0, iTPayCash = 0, iTPayCard = 0, iTPayGift = 0, iTPayPoint = 0;

                // If pos is null this line throws, and the catch block shows the error.
                Company comp = pos.company;
                string T1_Name = comp.Company_name;
                string T1_Corporation_Name = comp.Company_corporation_name;

                if (comp.Company_address2 != string.Empty)
                {
                    string.Format("{0} {1}\n", comp.Company_address1, comp.Company_address2);
                    string.Format("{0}, {1} {2}\n", comp.Company_city, comp.Company_state, comp.Company_zip);
                }
                else
                {
                    string.Format("{0}\n", comp.Company_address1);
                    string.Format("{0}, {1} {2}\n", comp.Company_city, comp.Company_state, comp.Company_zip);
                };
                string.Format("TEL: {0:###-###-####}\n", Convert.ToUInt64(comp.Company_phone));

                // Holds one DailySaleReport per distinct Employee_id; employeeSummary is reused as
                // the lookup result in both passes.
                List<DailySaleReport> employeeSummaryList = new List<DailySaleReport>();
                DailySaleReport employeeSummary = new DailySaleReport();

                //Employee
                foreach (Order o in orderList)
                {
                    // The first pass only registers employees, so the Find in the second pass
                    // always returns an entry. The stored name is the one on the first detail seen
                    // for that id.
                    foreach (OrderDetail d in o.OrderDetail)
                    {
                        employeeSummary = employeeSummaryList.Find(x => x.EmployeeID == d.Employee_id);
                        if (employeeSummary == null)
                        {
                            DailySaleReport newSummary = new DailySaleReport() { EmployeeID = d.Employee_id, EmployeeName = d.Employee_name };
                            employeeSummaryList.Add(newSummary);
                        }
                    }
                }

                // Second pass: range totals come from the order-level fields, and per-employee
                // totals come from each detail line.
                foreach (Order o in orderList)
                {
                    iPQty += o.Order_service_qty + o.Order_product_qty + o.Order_giftcard_qty;
                    iTSales += o.Order_subtotal;
                    iTTax += o.Order_tax;
                    iTTip += o.Order_tip;
                    iTComm += o.Commission_amount_service + o.Commission_amount_product;
                    iTSalesByGift += o.Payment_method_giftcard;
                    iTDiscount += o.Discount_amount;
                    // Cash is counted net of change, so 50.00 paid with 8.50 in change adds 41.50.
                    iTPayCash += o.Payment_method_cash - o.Change;
                    iTPayCard += o.Payment_method_creditcard;
                    // Fed from the same field as iTSalesByGift, so these two totals are always
                    // equal.
                    iTPayGift += o.Payment_method_giftcard;
                    iTPayPoint += o.Payment_method_savedpoint;

                    foreach (OrderDetail d in o.OrderDetail)
                    {
                        employeeSummary = employeeSummaryList.Find(x => x.EmployeeID == d.Employee_id);
                        // Item_type is matched exactly. A detail of any other type adds to no
                        // quantity or amount, but its tip, commission and discount are still added
                        // below.
                        switch (d.Item_type)
                        {
                            case "Service":
                                employeeSummary.ServiceQty += d.Item_qty;
                                employeeSummary.ServiceAmount += d.Item_price;
                                break;
                            case "Product":
                                employeeSummary.ProductQty += d.Item_qty;
                                employeeSummary.ProductAmount += d.Item_price;
                                break;
                            case "Giftcard":
                                employeeSummary.GiftCardQty += d.Item_qty;
                                employeeSummary.GiftCardAmount += d.Item_price;
                                break;
                        }
                        // Amount is recomputed from the three running amounts after every detail
                        // rather than accumulated, so it always equals their sum; for example,
                        // service 40 and product 15 give 55.
                        employeeSummary.Amount = employeeSummary.ServiceAmount + employeeSummary.ProductAmount + employeeSummary.GiftCardAmount;
                        employeeSummary.Tip += d.Card_tip;
                        employeeSummary.Commission += d.Commission_amount;
                        employeeSummary.Discount += d.Discount;
                    }
                }

                // Each employee block prints in the order employees were first met in orderList.
                if (whichPart == "Employee" || whichPart == "Both")
                {
                    Console.WriteLine("");
                    foreach (DailySaleReport item in employeeSummaryList)
                    {
                        Console.WriteLine(item.EmployeeName);
                        Console.WriteLine("Items\t" + "Qty\t" + "Amount");
                        Console.WriteLine("Service : " + string.Format("{0}, \t", item.ServiceQty) + string.Format("{0:$#,##0.00}", item.ServiceAmount));
                        Console.WriteLine("Product : " + string.Format("{0}, \t", item.ProductQty) + string.Format("{0:$#,##0.00}", item.ProductAmount));
                        Console.WriteLine("GiftCard : " + string.Format("{0}, \t", item.GiftCardQty) + string.Format("{0:$#,##0.00}", item.GiftCardAmount));
                        Console.WriteLine("Amount : " + string.Format("{0:$#,##0.00}", item.Amount));
                        Console.WriteLine("Tip : " + string.Format("{0:$#,##0.00}", item.Tip));
                        Console.WriteLine("Commission : " + string.Format("{0:$#,##0.00}", item.Commission));
                        Console.WriteLine("Discount : " + string.Format("{0:$#,##0.00}", item.Discount));
                        Console.WriteLine("");
                        Console.WriteLine("");
                    }
                }

                if (whichPart == "Summary" || whichPart == "Both")
                {
                    // These values are derived only when the summary is printed. For example,
                    // sales 100, tax 8 and tip 15 give gross 108 and total 123; with commission
                    // 30, discount 5, gift card 10 and points 0, net income is 100 - 30 - 5 - 10 -
                    // 0 = 55.
                    iTGrosssales = iTSales + iTTax;
                    iTTotal = iTGrosssales + iTTip;
                    iTNetINCOME = iTSales - iTComm - iTDiscount - iTSalesByGift - iTPayPoint;

                    Console.WriteLine("Total Summary\n");
                    Console.WriteLine("Qty : " + string.Format("{0}", iPQty));
                    Console.WriteLine("Sales : " + string.Format("{0:$#,##0.00}", iTSales));
                    Console.WriteLine("Tax : " + string.Format("{0:$#,##0.00}", iTTax));
                    Console.WriteLine("Gross Sales : " + string.Format("{0:$#,##0.00}", iTGrosssales));
                    Console.WriteLine("Tip : " + string.Format("{0:$#,##0.00}", iTTip));
                    Console.WriteLine("Total : " + string.Format("{0:$#,##0.00}", iTTotal));
                    Console.WriteLine("Commission : " + string.Format("{0:$#,##0.00}", iTComm));
                    Console.WriteLine("Sales By GiftCard : " + string.Format("{0:$#,##0.00}", iTSalesByGift));
                    Console.WriteLine("Discount : " + string.Format("{0:$#,##0.00}", iTDiscount));
                    Console.WriteLine("Net Income : " + string.Format("{0:$#,##0.00}", iTNetINCOME));

                    // The payment lines put the dollar sign outside the format, so a negative cash
                    // total (change above cash paid) prints as $-5.00 rather than -$5.00. Points
                    // get no dollar sign.
                    Console.WriteLine("* Cash : " + String.Format("${0:#,##0.00}", iTPayCash));
                    Console.WriteLine("* Credit Card : " + String.Format("${0:#,##0.00}", iTPayCard));
                    Console.WriteLine("* Gift Card : " + String.Format("${0:#,##0.00}", iTPayGift));
                    Console.WriteLine("* Point : " + String.Format("{0:#,##0.00}", iTPayPoint));
                }


            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : printDailySalesReport", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Accumulator for one employee's detail lines within a single printDailySalesReport call;
        /// quantities are ints and money values are doubles.
        /// </summary>
        public class DailySaleReport
        {
            public int EmployeeID { get; set; }
            public string EmployeeName { get; set; }
            public int ServiceQty { get; set; }
            public double ServiceAmount { get; set; }
            public int ProductQty { get; set; }
            public double ProductAmount { get; set; }
            public int GiftCardQty { get; set; }
            public double GiftCardAmount { get; set; }
            public double Amount { get; set; }
            public double Tip { get; set; }
            public double Commission { get; set; }
            public double Discount { get; set; }
            public double Customers { get; set; }
        }

        /// <summary>
        /// Opens the credit card transaction history modally and passes on the shared pos.
        /// </summary>
        private void btnCreditCardTrHistory_Click(object sender, RoutedEventArgs e)
        {
            rCreditCardTrHistory wCreditCardTrHistory = new rCreditCardTrHistory()
            {
                pos = this.pos
            };
            wCreditCardTrHistory.ShowDialog();
        }

        /// <summary>
        /// Opens the clock-in history modally and passes on the shared pos.
        /// </summary>
        private void btnClockInHistory_Click(object sender, RoutedEventArgs e)
        {
            rClockInHistory wClockInHistory = new rClockInHistory()
            {
                pos = this.pos
            };
            wClockInHistory.ShowDialog();
        }

        /// <summary>
        /// Opens the thermal sales summary details window modally and passes on the shared pos.
        /// </summary>
        private void btnSalesDetailsThermal_Click(object sender, RoutedEventArgs e)
        {
            ManagementSalesSummaryDetailsTh mSalesSummaryDetailsTh = new ManagementSalesSummaryDetailsTh()
            {
                pos = this.pos
            };
            mSalesSummaryDetailsTh.ShowDialog();
        }

        private void btnCustomerThermal_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Unlike the neighbouring openers, this one catches construction or display errors and
        /// reports them in a message box.
        /// </summary>
        private void btnProductManagement_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                rProductManagement wProductManagement = new rProductManagement()
                {
                    pos = this.pos
                };
                wProductManagement.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnProductManagement_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ReportWindow()
        {
            // InitializeComponent runs first so the XAML elements exist before Util.FullScreen is
            // applied to the window.
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing only this window leaves pos and any modeless report windows it opened
            // untouched.
            this.Close();
        }
    }
}
