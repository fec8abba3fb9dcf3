/*
 * Acts as a full-screen reports menu in which each button handler opens another window or dialog
 * and passes it the shared Pos object held in the pos field. btnReports_Click maps the clicked
 * button's Name to a report type, asks for a month or a date range where that report needs one,
 * and then shows a ReportsWindow without blocking. btnSummaryOfSales_Click loads orders paid
 * within a chosen range from the orders table. It hands them to a Windows receipt printer or to
 * the OPOS printer held by pos. printDailySalesReport totals an order list per employee and
 * overall and writes the figures to the console.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SalonDB;
using System.Collections.Generic;

namespace Salon
{
    /// <summary>
    /// ReportWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ReportWindow : Window
    {
        /// <summary>
        /// Shared Pos object handed to each child window and printer opened from this window;
        /// printDailySalesReport reads pos.company from it and btnSummaryOfSales_Click reads
        /// pos.receiptPrint, so callers replacing it must do so before those handlers run.
        /// </summary>
        public Pos pos = new Pos();
        public ReportWindow()
        {
            InitializeComponent();
            // Called after InitializeComponent so that Util.FullScreen works on a window whose
            // XAML content has already been built.
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
          
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // ReportsWindow instances opened with Show get no Owner here, so closing this window
            // leaves them open.
            this.Close();
        }

        /// <summary>
        /// One row per employee, built by printDailySalesReport: the Qty and Amount pairs add up
        /// order detail lines by item type, Amount is reset to the sum of the three amounts after
        /// each line, and Tip, Commission and Discount add each line's values; Customers is not set
        /// by the code here.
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
        #region REPORT
        /// <summary>
        /// Shared handler for many report buttons: the sender's Name selects the report, and a name
        /// not listed leaves WhichReport at its default but still shows the window. Cases that use
        /// a dialog return early when it is not accepted, so no report window appears; CustomerAll
        /// and EmployeeAll need no input and pass on the unset dates.
        /// </summary>
        private void btnReports_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the handler is wired to a non-Button, this cast throws InvalidCastException,
                // which the catch below reports in an error box.
                Button button = (Button)sender;

                // Both windows are created up front, even for cases that end in return or never
                // show the date dialog; the ReportsWindow is only shown at the end.
                ReportsWindow reportsWindow = new ReportsWindow();
                PopupGetDateWindow popupGetDateWindow = new PopupGetDateWindow();
                popupGetDateWindow.pos = pos;

                // Convert.ToDateTime(null) yields DateTime.MinValue, so reports that skip the date
                // dialog receive MinValue for both bounds.
                DateTime dFrom = Convert.ToDateTime(null);
                DateTime dTo = Convert.ToDateTime(null);
                // Month chosen for the birthday report; it stays 0 in every other case and is
                // passed on only in the Birthday case.
                int rMonth = 0;

                switch (button.Name)
                {
                    case "btnCustomerAll":
                        // 고객리스트
                        reportsWindow.WhichReport = Global.eReportType.CustomerAll;
                        break;

                    case "btnBirthday":
                        // 생일
                        reportsWindow.WhichReport = Global.eReportType.Birthday;

                        PopupGetMonthWindow popupGetMonthWindow = new PopupGetMonthWindow();

                        popupGetMonthWindow.ShowDialog();
                        // DialogResult is a nullable bool, so != true covers both false and a
                        // window closed without a result; either way the handler returns and
                        // nothing is shown.
                        if (popupGetMonthWindow.DialogResult != true)
                            return;

                        rMonth = popupGetMonthWindow.rtnMonth;

                        reportsWindow.birthMonth = rMonth;
                        break;

                    case "btnEmployeeAll":
                        // 종업원리스트
                        reportsWindow.WhichReport = Global.eReportType.EmployeeAll;
                        break;

                    case "btnClockInOut":
                        // 클럭 인 아웃
                        reportsWindow.WhichReport = Global.eReportType.ClockInOut;
                        // WhichReport must be set before ShowDialog, because ShowDialog blocks
                        // until the popup closes and a later assignment would come too late for
                        // the popup to see.
                        popupGetDateWindow.WhichReport = Global.eReportType.ClockInOut;

                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        // The range is read only after an accepted dialog and is passed to
                        // ReportsWindow unchanged.
                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;

                        break;

                    case "btnSaleByEmployeeSummary":
                        // 종업원 판매 요약
                        reportsWindow.WhichReport = Global.eReportType.SaleByEmployeeSummary;
                        popupGetDateWindow.WhichReport = Global.eReportType.SaleByEmployeeSummary;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;

                    case "btnSaleByEmployeeDetail":
                        // 종업원 판매 세부
                        reportsWindow.WhichReport = Global.eReportType.SaleByEmployeeDetail;
                        popupGetDateWindow.WhichReport = Global.eReportType.SaleByEmployeeDetail;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;

                    case "btnAppointment":
                        // 예약 상황
                        reportsWindow.WhichReport = Global.eReportType.Appointment;
                        popupGetDateWindow.WhichReport = Global.eReportType.Appointment;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;


                    case "btnSaleByCategoryDetail":
                        //카테고리별 상세
                        reportsWindow.WhichReport = Global.eReportType.SaleByCategoryDetail;
                        popupGetDateWindow.WhichReport = Global.eReportType.SaleByCategoryDetail;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;

                    case "btnSaleByCustomerSummary":
                        // 고객별 요약
                        reportsWindow.WhichReport = Global.eReportType.SaleByCustomerSummary;
                        popupGetDateWindow.WhichReport = Global.eReportType.SaleByCustomerSummary;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;

                    case "btnSaleByCustomerDetail":
                        // 고객별 세부
                        reportsWindow.WhichReport = Global.eReportType.SaleByCustomerDetail;
                        popupGetDateWindow.WhichReport = Global.eReportType.SaleByCustomerDetail;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;

                    case "btnSaleByCategoryCustomerDetail":
                        reportsWindow.WhichReport = Global.eReportType.SaleByCategoryCustomerDetail;
                        popupGetDateWindow.WhichReport = Global.eReportType.SaleByCustomerDetail;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;

                    case "btnRewardPointChangeHistory":
                        reportsWindow.WhichReport = Global.eReportType.PointChangeHistory;
                        popupGetDateWindow.WhichReport = Global.eReportType.PointChangeHistory;
                        popupGetDateWindow.ShowDialog();

                        if (popupGetDateWindow.DialogResult != true)
                            return;

                        dFrom = popupGetDateWindow.dateFrom;
                        dTo = popupGetDateWindow.dateTo;
                        break;
                }

                // Every case that does not return reaches this point, so the window always
                // receives either the chosen dates or MinValue for both.
                reportsWindow.pos = this.pos;
                reportsWindow.dateFrom = dFrom;
                reportsWindow.dateTo = dTo;

                // Show does not block, so this handler returns at once and several report windows
                // can be open side by side.
                reportsWindow.Show();

            }
            catch (Exception ex)
            {
                // An error at any step, including inside the popups, ends in a single message box
                // tagged with the handler name, and no report window is shown.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnReports_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        /// <summary>
        /// Handler for three buttons that differ only in the section passed to the printer: Both,
        /// Employee or Summary. It asks for a date range and loads the orders paid within it. It
        /// then prints on the Windows receipt printer if one is available, and otherwise on the
        /// OPOS printer when pos.receiptPrint exists; with neither, the orders are loaded and
        /// nothing is printed.
        /// </summary>
        private void btnSummaryOfSales_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Filled in place by Order.QueryGetOrderInfo; a range with no payments leaves it
                // empty, and the empty list is still passed to the printer.
                List<Order> orderList = new List<Order>();
                PopupGetDateWindow pSelectDateWindow = new PopupGetDateWindow();
                pSelectDateWindow.pos = pos;
                DateTime dateFrom = Convert.ToDateTime(null);
                DateTime dateTo = Convert.ToDateTime(null);
                                                
                pSelectDateWindow.ShowDialog();
                // A cancelled dialog returns before any database query runs.
                if (pSelectDateWindow.DialogResult != true)
                    return;

                if (pSelectDateWindow.DialogResult == true)
                {
                    dateFrom = pSelectDateWindow.dateFrom;
                    dateTo = pSelectDateWindow.dateTo;

                    Order order = new Order();
                    string stringQuery = string.Empty;

                    stringQuery += "SELECT * ";
                    stringQuery += "FROM orders ";
                    stringQuery += "WHERE ";
                    // Both bounds are inclusive, so an order paid exactly at dateFrom or dateTo is
                    // counted. The dates are put into the SQL text in the invariant sortable ("s")
                    // format, which the database reads the same under any language setting.
                    stringQuery += "orders.datetime_payment >= '" + dateFrom.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                    stringQuery += "AND ";
                    // The upper bound is compared with <=, so which payments on the last day are
                    // included depends on the time part the popup returns; a dateTo at midnight
                    // covers only that instant of its day.
                    stringQuery += "orders.datetime_payment <= '" + dateTo.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";

                    // orderList is the list handed to the printer below, so it has to be filled
                    // before the printer switch.
                    order.QueryGetOrderInfo(orderList, stringQuery);

                    // The Windows printer is checked first, so when both Global flags are set the
                    // OPOS printer is not used.
                    if (Global.AvailWinReceiptPrinter)
                    {
                        // A new ReceiptPrinter is created on each click from the printer name in
                        // Global, and it is given the shared pos.
                        ReceiptPrinter myReceiptPrinter = new ReceiptPrinter(Global.ReceiptPrinterName);
                        myReceiptPrinter.pos = pos;
                        // A button name outside the three cases prints nothing, even though the
                        // orders have already been loaded.
                        switch (((Button)sender).Name)
                        {
                            case "btnSummaryOfSalesBoth":
                                myReceiptPrinter.PrintDailySalesReport(orderList, dateFrom, dateTo, "Both");
                                break;
                            case "btnSummaryOfSalesEmployee":
                                myReceiptPrinter.PrintDailySalesReport(orderList, dateFrom, dateTo, "Employee");
                                break;
                            case "btnSummaryOfSalesSummary":
                                myReceiptPrinter.PrintDailySalesReport(orderList, dateFrom, dateTo, "Summary");
                                break;
                        }

                    }
                    else if (Global.AvailOposReceiptPrinter && pos.receiptPrint != null)
                    {
                        switch (((Button)sender).Name)
                        {
                            case "btnSummaryOfSalesBoth":
                                pos.receiptPrint.printDailySalesReport(orderList, dateFrom, dateTo, "Both");
                                break;
                            case "btnSummaryOfSalesEmployee":
                                pos.receiptPrint.printDailySalesReport(orderList, dateFrom, dateTo, "Employee");
                                break;
                            case "btnSummaryOfSalesSummary":
                                pos.receiptPrint.printDailySalesReport(orderList, dateFrom, dateTo, "Summary");
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSummaryOfSales_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // SalesHistory
        private void btnSalesHistory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ShowDialog blocks, so this handler waits until the sales history window closes.
                ManagementSalesHistoryWindow managementSalesHistoryWindow = new ManagementSalesHistoryWindow();
                managementSalesHistoryWindow.pos = pos;
                managementSalesHistoryWindow.ShowDialog();

                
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
        /// Makes two passes over orderList. The first creates one DailySaleReport for each distinct
        /// Employee_id found in any detail line, in first-seen order. The second adds order-level
        /// fields to the overall sums and detail lines to the matching employee row. whichPart
        /// selects Employee, Summary or Both; any other value prints nothing. All output goes to
        /// the console.
        /// </summary>
        public void printDailySalesReport(List<Order> orderList, DateTime fromtDate, DateTime toDate, string whichPart)
        {
            try
            {
                // Overall totals are summed from order header fields, separately from the
                // per-employee rows, so the two views can differ if headers and detail lines
                // disagree.
                int qtySum = 0;

                double amount = 0.0;
                double tax = 0.0;
                double grossAmount = 0.0;
                double tip = 0.0;
                double totalAmount = 0.0;

                double commission = 0.0;
                double giftCardAmount = 0.0;
                double discount = 0.0;
                double netIncome = 0.0;

                double cashAmount = 0.0;
                double cardAmount = 0.0;
                double giftAmount = 0.0;
                double rewardAmount = 0.0;




                Company _company = pos.company;
                string companyName = _company.Company_name;
                string corporationName = _company.Company_corporation_name;
                string companyAddress;
                if (_company.Company_address2 != string.Empty)
                {
                    companyAddress = string.Format("{0} {1}\n", _company.Company_address1, _company.Company_address2);
                    companyAddress = string.Format("{0}, {1} {2}\n", _company.Company_city, _company.Company_state, _company.Company_zip);
                }
                else
                {
                    companyAddress = string.Format("{0}\n", _company.Company_address1);
                    companyAddress = string.Format("{0}, {1} {2}\n", _company.Company_city, _company.Company_state, _company.Company_zip);
                }
                // Convert.ToUInt64 throws on an empty or non-digit phone string, which sends the
                // whole report to the catch block before anything is printed; ten digits such as
                // 1234567890 format as 123-456-7890.
                string phoneNumber = string.Format("TEL: {0:###-###-####}\n", Convert.ToUInt64(_company.Company_phone));

                List<DailySaleReport> eList = new List<DailySaleReport>();

                DailySaleReport dailySaleReport = new DailySaleReport();

                foreach (Order ord in orderList)
                {
                    foreach (OrderDetail ordDetail in ord.OrderDetail)
                    {
                        // Find is a linear scan, so this pass costs roughly detail lines times
                        // employees; its result is only tested for null here.
                        dailySaleReport = eList.Find(x => x.EmployeeID == ordDetail.Employee_id);
                        if (dailySaleReport == null)
                        {
                            // Only the ID and name are set here; every total starts at zero and is
                            // filled in by the second pass.
                            DailySaleReport d = new DailySaleReport();
                            d.EmployeeID = ordDetail.Employee_id;
                            d.EmployeeName = ordDetail.Employee_name;
                            eList.Add(d);
                        }
                    }
                }

                foreach (Order ord in orderList)
                {
                    // The quantity counts all three item kinds from the order header; for example,
                    // 2 services, 1 product and 0 gift cards add 3.
                    qtySum += (ord.Order_service_qty + ord.Order_product_qty + ord.Order_giftcard_qty);
                    amount += ord.Order_subtotal;
                    tax += ord.Order_tax;
                    tip += ord.Order_tip;
                    commission += (ord.Commission_amount_service + ord.Commission_amount_product);
                    giftCardAmount += ord.Payment_method_giftcard;
                    discount += ord.Discount_amount;
                    // Cash is counted net of change: an order paid with 50 in cash that was given
                    // 12.50 in change adds 37.50.
                    cashAmount += ord.Payment_method_cash - ord.Change;
                    cardAmount += ord.Payment_method_creditcard;
                    giftAmount += ord.Payment_method_giftcard;
                    rewardAmount += ord.Payment_method_savedpoint;
                    foreach (OrderDetail ordDetail in ord.OrderDetail)
                    {
                        // Every Employee_id met here was added in the first pass over the same
                        // list, so Find returns an existing row.
                        dailySaleReport = eList.Find(x => x.EmployeeID == ordDetail.Employee_id);
                        // Item_type must match Service, Product or Giftcard exactly, including
                        // case; a line of any other type adds nothing to the quantity or amount
                        // columns, but its tip, commission and discount still count below.
                        switch (ordDetail.Item_type)
                        {
                            case "Service":
                                dailySaleReport.ServiceQty += ordDetail.Item_qty;
                                // Item_price is added as stored, without being multiplied by
                                // Item_qty.
                                dailySaleReport.ServiceAmount += ordDetail.Item_price;
                                break;
                            case "Product":
                                dailySaleReport.ProductQty += ordDetail.Item_qty;
                                dailySaleReport.ProductAmount += ordDetail.Item_price;
                                break;
                            case "Giftcard":
                                dailySaleReport.GiftCardQty += ordDetail.Item_qty;
                                dailySaleReport.GiftCardAmount += ordDetail.Item_price;
                                break;
                            default:
                                break;
                        }
                        // Amount is overwritten after each line rather than accumulated, so it
                        // always equals the current sum of the three amount columns; for example,
                        // service 40 and product 15 give 55.
                        dailySaleReport.Amount = dailySaleReport.ServiceAmount + dailySaleReport.ProductAmount + dailySaleReport.GiftCardAmount;
                        // The employee tip comes from the line's Card_tip, while the overall tip
                        // uses the order's Order_tip.
                        dailySaleReport.Tip += ordDetail.Card_tip;
                        dailySaleReport.Commission += ordDetail.Commission_amount;
                        dailySaleReport.Discount += ordDetail.Discount;
                    }
                }

                // One block is written per employee row, in the order in which employees were
                // first seen.
                if (whichPart == "Employee" || whichPart == "Both")
                {
                    Console.WriteLine("");

                    foreach (DailySaleReport e in eList)
                    {
                        Console.WriteLine(e.EmployeeName);
                        Console.WriteLine("Items\t" + "Qty\t" + "Amount");
                        // The pattern $#,##0.00 carries the dollar sign itself, so 1234.5 prints
                        // as $1,234.50; group and decimal separators still follow the current
                        // culture.
                        Console.WriteLine("Service : " + string.Format("{0}, \t", e.ServiceQty) + string.Format("{0:$#,##0.00}", e.ServiceAmount));
                        Console.WriteLine("Product : " + string.Format("{0}, \t", e.ProductQty) + string.Format("{0:$#,##0.00}", e.ProductAmount));
                        Console.WriteLine("GiftCard : " + string.Format("{0}, \t", e.GiftCardQty) + string.Format("{0:$#,##0.00}", e.GiftCardAmount));
                        Console.WriteLine("Amount : " + string.Format("{0:$#,##0.00}", e.Amount));
                        Console.WriteLine("Tip : " + string.Format("{0:$#,##0.00}", e.Tip));
                        Console.WriteLine("Commission : " + string.Format("{0:$#,##0.00}", e.Commission));
                        Console.WriteLine("Discount : " + string.Format("{0:$#,##0.00}", e.Discount));
                        Console.WriteLine("");
                        Console.WriteLine("");
                    }
                }

                if (whichPart == "Summary" || whichPart == "Both")
                {
                    // The derived totals are computed only for the summary part; for example,
                    // sales 100, tax 8 and tip 15 give gross 108 and total 123.
                    grossAmount = amount + tax;
                    totalAmount = grossAmount + tip;
                    // Net income subtracts commission, discount and the amounts paid by gift card
                    // and by points from pre-tax sales: 100 - 30 - 5 - 10 - 2 = 53.
                    netIncome = amount - commission - discount - giftCardAmount - rewardAmount;


                    Console.WriteLine("Total Summary\n");
                    Console.WriteLine("Qty : " + string.Format("{0}", qtySum));
                    Console.WriteLine("Sales : " + string.Format("{0:$#,##0.00}", amount));
                    Console.WriteLine("Tax : " + string.Format("{0:$#,##0.00}", tax));
                    Console.WriteLine("Gross Sales : " + string.Format("{0:$#,##0.00}", grossAmount));
                    Console.WriteLine("Tip : " + string.Format("{0:$#,##0.00}", tip));
                    Console.WriteLine("Total : " + string.Format("{0:$#,##0.00}", totalAmount));
                    Console.WriteLine("Commission : " + string.Format("{0:$#,##0.00}", commission));
                    Console.WriteLine("Sales By GiftCard : " + string.Format("{0:$#,##0.00}", giftCardAmount));
                    Console.WriteLine("Discount : " + string.Format("{0:$#,##0.00}", discount));
                    Console.WriteLine("Net Income : " + string.Format("{0:$#,##0.00}", netIncome));

                    Console.WriteLine("* Cash : " + string.Format("${0:#,##0.00}", cashAmount));
                    Console.WriteLine("* Credit Card : " + string.Format("${0:#,##0.00}", cardAmount));
                    Console.WriteLine("* Gift Card : " + string.Format("${0:#,##0.00}", giftAmount));
                    // Points are printed with the same number pattern as the other payment lines
                    // but without a dollar sign.
                    Console.WriteLine("* Point : " + string.Format("{0:#,##0.00}", rewardAmount));
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null pos.company or a phone number that cannot be
                // converted, ends in a single error box tagged with this method's name.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : printDailySalesReport", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCreditCardTrHistory_Click(object sender, RoutedEventArgs e)
        {
            // Each of these history windows receives the shared pos before ShowDialog, which
            // blocks until it closes; unlike the handlers wrapped in try blocks, an exception here
            // is not caught in this method.
            rCreditCardTrHistory rCCH = new rCreditCardTrHistory();
            rCCH.pos = pos;
            rCCH.ShowDialog();
        }

        private void btnClockInHistory_Click(object sender, RoutedEventArgs e)
        {
            rClockInHistory rCIH = new rClockInHistory();
            rCIH.pos = pos;
            rCIH.ShowDialog();
        }

        private void btnSalesDetailsThermal_Click(object sender, RoutedEventArgs e)
        {
            ManagementSalesSummaryDetailsTh mSalesWindow = new ManagementSalesSummaryDetailsTh();
            mSalesWindow.pos = pos;
            mSalesWindow.ShowDialog();
        }
        private void btnCustomerThermal_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnProductManagement_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opened modally with the shared pos; an error while it is created or shown is
                // reported with this handler's name.
                rProductManagement pManage = new rProductManagement();
                pManage.pos = pos;
                pManage.ShowDialog();


            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnProductManagement_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnZeropayHistory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opened modally with the shared pos, so this window waits until the history
                // window closes.
                ManagementZeropayHistory managementZeropayHistory = new ManagementZeropayHistory();
                managementZeropayHistory.pos = pos;
                managementZeropayHistory.ShowDialog();


            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnZeropayHistory_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnDataManagement_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opened modally with the shared pos in the same way as the other management
                // windows; errors are caught and shown in a message box.
                ManagementData managementData = new ManagementData();
                managementData.pos = pos;
                managementData.ShowDialog();


            }
            catch(Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnProductManagement_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
