/*
 * Runs the salon point of sale's full-screen main menu, whose buttons open other windows and hand
 * each the shared pos object. A DispatcherTimer ticking every 50 seconds drives two jobs: the
 * daily sales e-mail and the automatic card batch close. For the e-mail, dt1Min_Tick works over
 * successive ticks: it loads the summary and detail Crystal Reports from the day's orders, exports
 * them to PDF, then mails them and stores the sent time. Window_Activated starts at most one
 * background thread at a time, which e-mails next-day appointment reminders once a day. The batch
 * close calls PosLink while a wait form runs on its own thread, then prints a receipt and stamps
 * recent card transactions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Windows.Threading;
using System.ComponentModel;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using SAPBusinessObjects.WPF.Viewer;
using System.Drawing.Printing;
using System.Management;
using System.Printing;
using System.Drawing.Imaging;

using System.Collections.Generic;
using System.Linq;
using SalonDB;
using SalonDB.Model;

using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using POSLink;
using System.IO.Ports;

using MySql.Data.MySqlClient;
using Adastra.RichEditorLibrary;
using System.Runtime.CompilerServices;
using System.Text;

namespace Salon
{
    public partial class MenuWindowFHD : Window
    {
        /// <summary>
        /// Shared state object handed to every child window opened from here. It must be assigned
        /// before the window loads, because Window_Loaded reads pos.company at once. btnClose_Click
        /// unloads the cash drawer, receipt printer and line display objects it holds.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Created only in Window_Loaded, and only when the Windows cash drawer is off and the OPOS
        /// cash drawer is on. btnCashDrawer_Click reaches RunWorkerAsync only under those same two
        /// settings, so the worker exists whenever it is started.
        /// </summary>
        private BackgroundWorker _bgWorkerCashDrawer;

        /// <summary>
        /// Despite its name, it ticks every 50 seconds once started. Its Tick runs on the UI
        /// thread. That is why dt1Min_Tick can drive the report viewers, and why a batch close
        /// inside it blocks the window while the terminal works.
        /// </summary>
        private DispatcherTimer dt1Min = null;

        // PDF Email Send
        private string pdfSummaryName = "";
        /// <summary>
        /// pdfSummaryName and pdfDetailName hold the day's file name, built as month.day.year
        /// without zero padding. Month 3 and day 5 give 3.5.&lt;year&gt;.pdf, and the detail name
        /// ends in D.pdf. createPDF and createPDFDetail overwrite them with the full path after
        /// building it.
        /// </summary>
        private string pdfDetailName = "";
        bool bTest = true;
        /// <summary>
        /// Full paths of the last exported summary and detail PDFs. createSummaryPDF and
        /// createDetailsPDF write them and sendEmail2 attaches them. They keep the previous day's
        /// paths until the next export, and dt1Min_Tick logs both on every tick.
        /// </summary>
        string emailSummaryName = "";
        string emailDetailName = "";
        /// <summary>
        /// DisplaySummaryReport and DisplayDetailReport load these two reports; dt1Min_Tick exports
        /// them to PDF and then closes and disposes them. Each load replaces the field with a new
        /// ReportDocument.
        /// </summary>
        private ReportDocument reportSummary;
        private ReportDocument reportDetails;
        private bool bSummaryReportLoadDone;
        private bool bDetailsReportLoadDone;
        /// <summary>
        /// readyReport and readyPDF form the timer's e-mail pipeline. Both false means idle.
        /// readyReport true means the two reports are loaded. readyPDF true means the PDFs are
        /// written and a later tick mails them.
        /// </summary>
        private bool readyReport = false;
        private bool readyPDF = false;
        /// <summary>
        /// DisplayReport and sendSummaryToEmail fill this report and createPDF exports it. Each
        /// load replaces it with a fresh ReportDocument.
        /// </summary>
        private ReportDocument report = null;

        /// <summary>
        /// Each report loader sets this to the report type it builds, so it reflects whichever
        /// loader ran last.
        /// </summary>
        public Global.eReportType WhichReport;
        /// <summary>
        /// A viewer instance kept apart from the XAML viewers. Button_Click_1 replaces it with a
        /// new one before it loads the sales report.
        /// </summary>
        CrystalReportsViewer crystalReportsViewer3 = new CrystalReportsViewer();
        /// <summary>
        /// createPDFDetail exports this report. It starts as null.
        /// </summary>
        private ReportDocument reportDetail = null;

        // It must be volatile as we don't want the compiler to do any optimizations
        private static volatile int iThreadRunFlag;
        /// <summary>
        /// One wait form reused for every batch close. showWaitForm runs ShowDialog on it from a
        /// separate STA thread, and performAutoBatchClose hides it from the UI thread once the
        /// terminal has replied.
        /// </summary>
        WaitForm batchWaitForm = new WaitForm();

        /// <summary>
        /// Builds the XAML, removes the window frame for full screen, and labels the current run
        /// mode.
        /// </summary>
        public MenuWindowFHD()
        {
            InitializeComponent();

            // Top bar를 없애기 위해서 - 2017.08.30
            Util.FullScreen(this);

            // Trial and Expired put a visible caption on LblRunMode and Full clears it. Any value
            // not listed here leaves the label as the XAML defines it.
            switch (ActivationDB.Global.RunMode)
            {
                case ActivationDB.TrialMaker.RunModes.Trial:
                    LblRunMode.Content = "Trial Mode";
                    break;

                case ActivationDB.TrialMaker.RunModes.Expired:
                    LblRunMode.Content = "Expired";
                    break;

                case ActivationDB.TrialMaker.RunModes.Full:
                    LblRunMode.Content = "";
                    break;
            }
        }

        /// <summary>
        /// Runs once the window is shown and needs pos to be set. It decides which buttons appear,
        /// sets the optional background image, creates the 50-second timer and opens a
        /// second-screen form when asked. Any exception shows an error message and skips the rest
        /// of the setup. A null pos, for example, stops before the timer is created, and then no
        /// automatic e-mail or batch close will run.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Puts the e-mail pipeline of dt1Min_Tick in its idle state before the timer can
                // start.
                readyReport = false;
                readyPDF = false;

                lblCompanyName.Content = pos.company.Company_name;

                // EPSON Cash Drawer를 사용하는 경우 
                if (Global.AvailWinCashDrawer == false)
                {
                    // With the Windows cash drawer off, the OPOS setting decides the drawer
                    // button. If OPOS is on, a background worker is prepared to open the drawer
                    // off the UI thread; if it is off, the button is hidden. With the Windows cash
                    // drawer on, the button stays visible and no worker is created.
                    if (Global.AvailOposCashDrawer == true)
                    {
                        _bgWorkerCashDrawer = new BackgroundWorker();
                        _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                    }
                    else
                    {
                        btnCashDrawer.Visibility = Visibility.Hidden;
                    }
                }

                // On each load the caller ID and credit card buttons are shown or hidden to match
                // their settings, rather than left as the XAML sets them.
                if (Global.UseCallerID == true)
                {
                    BtnCallerID.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnCallerID.Visibility = Visibility.Hidden;
                }

                if (Global.CreditCardIntegration == true)
                {
                    BtnCreditCard.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnCreditCard.Visibility = Visibility.Hidden;
                }

                // 배경화면 그림
                string current_path;
                // The background image is looked up in the process's current working directory,
                // not next to the executable as the report and PDF paths are. Starting the program
                // from another folder therefore changes which background.jpg is found. Without the
                // file, the XAML background stays.
                current_path = System.IO.Directory.GetCurrentDirectory();
              
                if (System.IO.File.Exists(current_path + "/" + "background.jpg") == true)
                {
                    this.Background = new ImageBrush(new BitmapImage(new Uri(current_path + "/"+"background.jpg", UriKind.Absolute)));
               }

                // The timer is created on every load but started only under the condition below.
                // Its handler is dt1Min_Tick, which covers both the e-mailed report and the batch
                // close, so either feature needs it running.
                dt1Min = new DispatcherTimer();
                dt1Min.Tick += dt1Min_Tick;
                // 50 seconds is below the 60-second send and batch windows tested in dt1Min_Tick,
                // so no window can fall between two ticks while the timer runs.
                dt1Min.Interval = TimeSpan.FromSeconds(50);

                // The exact text "1" for the emailed report, or the automatic batch close with card
                // integration, starts the timer.
                if (Global.AutoSalesEmailReport == "1" || (Global.CreditCardIntegration && Global.AutomaticBatch))
                    dt1Min.Start();


                // 2번쨰 스크린이 있다면 2번째 스크린으로 이동하여 화면을 보이게 한다. - 2020.05.22
                System.Windows.Forms.Screen[] aScreen;
                // A second-screen form opens only when three things hold: the setting is on, more
                // than one screen is attached, and no form named frmSecondScreen is already open.
                // The last check stops a second load from creating a duplicate.
                aScreen = System.Windows.Forms.Screen.AllScreens;
                if ((Global.SecondDisplay == true) && (aScreen.Count() > 1) && ((frmSecondScreen)System.Windows.Forms.Application.OpenForms["frmSecondScreen"] == null))
                {
                    frmSecondScreen secondScreen = new frmSecondScreen();

                    secondScreen.Show();
                    // Location is set after Show, and the form is then maximized. It therefore
                    // fills the working area of the second entry in the screen list.
                    secondScreen.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                    secondScreen.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }

                bSummaryReportLoadDone = false;
                bDetailsReportLoadDone = false;
            }
            catch (Exception ex)
            {
                // Errors anywhere in the setup are reported with the method name in the caption,
                // and the window stays open.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Timer handler with a 30-second send window. Inside the window it loads the reports
        /// through prepareSalesReport and prepareSalesReportDetail and clears bTest. On the first
        /// tick outside the window, if the reports are loaded, it mails the PDFs, stores the sent
        /// time in memory and in the database, and clears readyReport.
        /// </summary>
        private void dt1Min_Tick_OLD(object sender, EventArgs e)
        {
            DateTime LastSentDate = Convert.ToDateTime(Global.AutoSalesEmailSentDate);

            // Joins today's date to the time-of-day part of the configured send time. A setting of
            // 6:00 PM gives today at 18:00, whatever date the setting itself carries. diff is then
            // the seconds elapsed since that moment, negative before it.
            DateTime TimeWillSend = Convert.ToDateTime(System.DateTime.Parse(System.DateTime.Now.ToShortDateString() + " " + Convert.ToDateTime(Global.AutoSalesEmailTime).ToShortTimeString()));
            var diff = (System.DateTime.Now - TimeWillSend).TotalSeconds;

            // Loads only when nothing was sent today and the tick falls strictly between 0 and 30
            // seconds after the send time. The short date strings are compared, so any earlier
            // sent date allows a send, not only yesterday's.
            if (LastSentDate.ToShortDateString() != System.DateTime.Now.ToShortDateString() && diff < 30 && diff > 0)
            {
                if (!readyReport)
                {
                    SalonDB.Util.writeLogToFile("prepareSalesReport");
                    prepareSalesReport();
                    prepareSalesReportDetail();
                    readyReport = true;
                    bTest = false;
                }
            }
            else
            {
                // Outside the window, a loaded report is mailed on the first tick, so loading and
                // sending happen on consecutive ticks.
                if (readyReport)
                {
                    SalonDB.Util.writeLogToFile("sendSalesReport");
                    sendSalesReport();
                    Global.AutoSalesEmailSentDate = System.DateTime.Now.ToString();
                    updateSentDateToDB();
                    readyReport = false;
                }
            }
            // Logs the current attachment paths on every tick, whether or not anything was sent.
            SalonDB.Util.writeLogToFile(emailSummaryName + "," + emailDetailName);
        }

        /// <summary>
        /// Sets up the main viewer: no side panel, 100 % zoom, and refreshes that keep the
        /// parameters. It then loads the summary report through DisplayReport. Finally it watches
        /// the viewer's total page count, so each later change of that count runs
        /// OnPageCountChanged and with it the PDF step.
        /// </summary>
        private void prepareSalesReport()
        {
            crystalReportsViewer.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.None;
            crystalReportsViewer.ViewerCore.Zoom(100);
            crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;
            crystalReportsViewer.ViewerCore.EnableRefresh = true;
            crystalReportsViewer.Owner = this;
            
            DisplayReport();

            // DependencyPropertyDescriptor.AddValueChanged observes a dependency property that has
            // no change event of its own. The handler runs whenever TotalPageNumber changes on
            // this viewer core.
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ViewerCore.TotalPageNumberProperty, typeof(ViewerCore)).AddValueChanged(crystalReportsViewer.ViewerCore, OnPageCountChanged);
        }

        /// <summary>
        /// Loads today's employee summary report into report and crystalReportsViewer. It reads the
        /// day's orders and order_details into a SalonDataSet and binds the set to the report. It
        /// then sums the orders in code into 24 or 25 Crystal parameter values and hands report and
        /// parameters to the viewer. Any error shows a message and closes this window.
        /// </summary>
        private void DisplayReport()
        {
            try
            {
                DB db = new DB();
                db.DbConnect();
                db.DbOpen();

                String reportName = String.Empty;
                String reportPath = String.Empty;

                DateTime dateNow = DateTime.Now;
                // The day runs from midnight to 23:59:59 of the current local date, with both ends
                // inclusive in the queries below. The report therefore covers today up to the
                // moment of the call.
                DateTime fromDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0, 0);
                DateTime toDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59, 0);

                report = new ReportDocument();
                SalonDataSet ds = new SalonDataSet();


                String currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                currentPath = currentPath + @"/";

                // The type is fixed to the summary, so only the summary branch of the file choice
                // runs, and WhichReport records it.
                SalonDB.Global.eReportType typeOfReport = SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY;
                WhichReport = typeOfReport;

                switch (typeOfReport)
                {
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL:
                        if (typeOfReport == SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY)
                        {
                                // The Zeropay setting is compared with the exact text True. Any
                                // other spelling or casing selects the file without the 2 suffix,
                                // together with the 24-name parameter list further down.
                                if (PosSystemConfig.Zeropay == "True")
                                    reportName = "ReportSaleByEmployeeSummary2.rpt";
                                else
                                    reportName = "ReportSaleByEmployeeSummary.rpt";
                        }
                        else if (typeOfReport == SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL)
                        {
                            if (PosSystemConfig.Zeropay == "True")
                                reportName = "ReportSaleByEmployeeDetail2.rpt";
                            else
                                reportName = "ReportSaleByEmployeeDetail.rpt";
                        }

                        try
                        {
                            // Reports are loaded from a Reports folder beside the executable. A
                            // missing or unreadable file makes Load throw. The message then names
                            // the file, and the method returns without binding the viewer.
                            reportPath = currentPath + @"Reports/" + reportName;

                            if ((report != null) && (!String.IsNullOrEmpty(reportPath)))
                                report.Load(reportPath);
                            else
                            {
                                MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", MyMessageBox.STR_ERROR, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " " + reportName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }


                        // Both queries use the same parameterized day range on datetime_payment,
                        // so orders and their detail rows are filtered by the same payment-time
                        // bounds. The SalonDataSet tables give the report and the sum loop a typed
                        // schema.
                        SqlDataAdapter sqlDAOrders = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        sqlDAOrders.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                        sqlDAOrders.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                        sqlDAOrders.Fill(ds.orders);

                        SqlDataAdapter sqlDADetail = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        sqlDADetail.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                        sqlDADetail.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                        sqlDADetail.Fill(ds.order_details);

                        // The report is bound to the whole data set before the totals are
                        // computed. The totals below do not change the rows the report prints;
                        // they only feed its parameter fields.
                        report.SetDataSource(ds);


                        double qty = 0;
                        double subtotal = 0;
                        double tax = 0;
                        double tip = 0;
                        double zeropay = 0;
                        double commission = 0;
                        double discount = 0;
                        double cashPaid = 0;
                        double creditCardPaid = 0;
                        double voidQty = 0;
                        double voidTotal = 0;
                        double refundQty = 0;
                        double refundAmount = 0;
                        double voidRefundQty = 0;
                        double voidRefundAmount = 0;

                        double total = 0;
                        double grossSales = 0;
                        double paidByCheck = 0;
                        double giftCardPaid = 0;
                        double pointUsed = 0;
                        double netIncome = 0;

                        foreach (DataRow dr in ds.orders.Rows)
                        {
                            qty += Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);
                            subtotal += Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                            tax += Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                            zeropay += Convert.ToDouble(dr[ds.orders.Columns["order_zeropay"]]);
                            tip += Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);
                            commission += Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);
                            discount += Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);
                            // Cash counts only what was kept: 50 tendered with 5 in change adds
                            // 45.
                            cashPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[ds.orders.Columns["change"]]);
                            creditCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                            paidByCheck += Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                            giftCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                            pointUsed += Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);

                            // Convert.ToString turns a NULL status into an empty string, so such a
                            // row falls into none of these buckets. VOID SALE and VOID ACTIVE both
                            // count as voids and add payment_total_amount as stored.
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE" || Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE")
                            {
                                voidQty++;
                                voidTotal += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND" )
                            {
                                refundQty++;
                                // Refund and void-refund amounts are sign-flipped. A stored -20
                                // adds 20, and a stored 20 would add -20.
                                refundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                            {
                                voidRefundQty++;
                                voidRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                            }
                        }

                        // Worked example with subtotal 100, tax 8, zeropay 0 and tip 15: gross
                        // sales are 108 and the total is 123. With cash 45, card 60 and check 0,
                        // net income is 45 + 60 + 0 - 8 = 97. Gift card and point payments do not
                        // enter net income.
                        grossSales = subtotal + tax + zeropay;
                        total = grossSales + tip;
                        netIncome = cashPaid + creditCardPaid + paidByCheck - tax;

                        string[] parameters = new string[0];
                        switch (typeOfReport)
                        {
                            case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                            case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL:
                                // The two lists differ only by pZeropay at the end: 25 names
                                // against 24. Each name is set as a parameter of the chosen .rpt
                                // file, so the names and the file choice above go together.
                                if (PosSystemConfig.Zeropay == "True")
                                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck", "pZeropay" };
                                else
                                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck" };
                                break;
                        }

                        // Builds one ParameterField per name, each holding a single discrete value
                        // with HasCurrentValue set, so the viewer receives a current value for
                        // every field. The type set in the switch tells Crystal how to read the
                        // value: dates for the range, numbers for the counts and currency for
                        // amounts.
                        CrystalDecisions.Shared.ParameterFields parameterFields = new CrystalDecisions.Shared.ParameterFields();
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            CrystalDecisions.Shared.ParameterField parameterField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            parameterField.Name = parameters[i];

                            switch (parameters[i])
                            {
                                case "FromDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = fromDate;
                                    break;
                                case "ToDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = toDate;
                                    break;
                                case "Employee":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = "All Employees";
                                    break;
                                case "Customer":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = "All Customers";
                                    break;
                                    case "pQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = qty;
                                    break;
                                case "pSubTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = subtotal;
                                    break;
                                case "pTax":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tax;
                                    break;
                                case "pGrossSales":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = grossSales;
                                    break;
                                case "pTip":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tip;
                                    break;
                                case "pTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    // pTotal is the total minus points used. With a total of 123
                                    // and 10 paid in points, the report shows 113, while
                                    // pPaidByPoint and pTotalPoint both carry the 10.
                                    parameterDiscreteValue.Value = total - pointUsed;
                                    break;
                                case "pCommission":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = commission;
                                    break;
                                case "pDiscount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = discount;
                                    break;
                                case "pNetIncome":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = netIncome;
                                    break;
                                case "pPaidByGiftCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = giftCardPaid;
                                    break;
                                case "pPaidByCash":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = cashPaid;
                                    break;
                                case "pPaidByCreditCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = creditCardPaid;
                                    break;
                                case "pPaidByCheck":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = paidByCheck;
                                    break;
                                    case "pPaidByPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                                case "pVoidQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidQty;
                                    break;
                                case "pVoidAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidTotal;
                                    break;
                                case "pRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = refundQty;
                                    break;
                                case "pRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = refundAmount;
                                    break;
                                case "pVoidRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidRefundQty;
                                    break;
                                case "pVoidRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidRefundAmount;
                                    break;
                                case "pTotalPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                                case "pZeropay":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = zeropay;
                                    break;
                            }

                            parameterField.CurrentValues.Add(parameterDiscreteValue);
                            parameterField.HasCurrentValue = true;
                            parameterFields.Add(parameterField);
                        }


                        // The viewer gets the report and the parameter set together. With
                        // ReuseParameterWhenRefresh on, a refresh keeps these values.
                        crystalReportsViewer.ViewerCore.ReportSource = report;
                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = parameterFields;

                        break;
                }

                db.DbClose();
            }
            catch (Exception e2)
            {
                // On any error the message names DisplayReport, and this menu window closes.
                MyMessageBox.Show(e2.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
        }

        /// <summary>
        /// Same viewer setup as prepareSalesReport, but for crystalReportsViewer2, followed by
        /// DisplayDetailReport. It adds no page-count watch.
        /// </summary>
        private void prepareSalesReportDetail()
        {
            crystalReportsViewer2.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.None;
            crystalReportsViewer2.ViewerCore.Zoom(100);
            crystalReportsViewer2.ViewerCore.ReuseParameterWhenRefresh = true;
            crystalReportsViewer2.ViewerCore.EnableRefresh = true;
            crystalReportsViewer2.Owner = this;

            DisplayDetailReport();
        }

        /// <summary>
        /// Same load-and-total steps as DisplaySummaryReport, for the detail .rpt. The results go
        /// to reportDetails and crystalReportsViewer2, and are the ones dt1Min_Tick exports. The
        /// same rules apply: inclusive time bounds, rows counted whatever their status, NULL ending
        /// the report.
        /// </summary>
        private void DisplayDetailReport()
        {
            // Created outside the try, so the finally block can close it on every exit. That
            // includes the early returns after a failed Load, since a return inside try still runs
            // finally.
            DB db = new DB();
            try
            {
                db.DbConnect();
                db.DbOpen();

                String reportName = String.Empty;
                String reportPath = String.Empty;

                DateTime dateNow = DateTime.Now;
                // Inclusive bounds, as in DisplaySummaryReport.
                DateTime fromDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0, 0);
                DateTime toDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59, 0);

                reportDetails = new ReportDocument();
                SalonDataSet ds = new SalonDataSet();


                String currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                currentPath = currentPath + @"/";

                // Fixed to the detail type, so only the detail file name is chosen. A Zeropay text
                // other than exactly True picks the file without the 2 suffix.
                SalonDB.Global.eReportType typeOfReport = SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL;
                WhichReport = typeOfReport;

                switch (typeOfReport)
                {
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL:
                        if (typeOfReport == SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL)
                        {
                            if (PosSystemConfig.Zeropay == "True")
                                reportName = "ReportSaleByEmployeeDetail2.rpt";
                            else
                                reportName = "ReportSaleByEmployeeDetail.rpt";
                        }

                        try
                        {
                            reportPath = currentPath + @"Reports/" + reportName;

                            if ((reportDetails != null) && (!String.IsNullOrEmpty(reportPath)))
                                reportDetails.Load(reportPath);
                            else
                            {
                                MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", MyMessageBox.STR_ERROR, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " " + reportName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }


                        SqlDataAdapter sqlDAOrders = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        sqlDAOrders.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                        sqlDAOrders.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                        sqlDAOrders.Fill(ds.orders);

                        SqlDataAdapter sqlDADetail = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        sqlDADetail.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                        sqlDADetail.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                        sqlDADetail.Fill(ds.order_details);

                        reportDetails.SetDataSource(ds);


                        double qty = 0;
                        double subtotal = 0;
                        double tax = 0;
                        double tip = 0;
                        double zeropay = 0;
                        double commission = 0;
                        double discount = 0;
                        double cashPaid = 0;
                        double creditCardPaid = 0;
                        double voidQty = 0;
                        double voidTotal = 0;
                        double refundQty = 0;
                        double refundAmount = 0;
                        double voidRefundQty = 0;
                        double voidRefundAmount = 0;

                        double total = 0;
                        double grossSales = 0;
                        double paidByCheck = 0;
                        double giftCardPaid = 0;
                        double pointUsed = 0;
                        double netIncome = 0;

                        foreach (DataRow dr in ds.orders.Rows)
                        {
                            qty += Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);
                            subtotal += Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                            tax += Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                            tip += Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);
                            zeropay += Convert.ToDouble(dr[ds.orders.Columns["order_zeropay"]]);
                            commission += Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);
                            discount += Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);
                            cashPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[ds.orders.Columns["change"]]);
                            creditCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                            paidByCheck += Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                            giftCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                            pointUsed += Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);

                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE" || Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE")
                            {
                                voidQty++;
                                voidTotal += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND")
                            {
                                refundQty++;
                                refundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                            {
                                voidRefundQty++;
                                voidRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                            }
                        }

                        grossSales = subtotal + tax + zeropay;
                        total = grossSales + tip;
                        // Gross sales include zeropay, and net income subtracts tax from cash,
                        // card and check. With subtotal 100, tax 8, zeropay 0, cash 45, card 60
                        // and check 0, this gives 108 and 97.
                        netIncome = cashPaid + creditCardPaid + paidByCheck - tax;

                        string[] parameters = new string[0];
                        switch (typeOfReport)
                        {
                            case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                            case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL:
                                if (PosSystemConfig.Zeropay == "True")
                                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck", "pZeropay" };
                                else
                                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck" };
                                break;
                        }

                        CrystalDecisions.Shared.ParameterFields parameterFields = new CrystalDecisions.Shared.ParameterFields();
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            CrystalDecisions.Shared.ParameterField parameterField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            parameterField.Name = parameters[i];
                            switch (parameters[i])
                            {
                                case "FromDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = fromDate;
                                    break;
                                case "ToDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = toDate;
                                    break;
                                case "Employee":
                                    // Here Employee is passed as a string parameter holding the
                                    // text All Employees.
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.StringParameter;
                                    parameterDiscreteValue.Value = "All Employees";
                                    break;
                                case "Customer":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = "All Customers";
                                    break;
                                case "pQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = qty;
                                    break;
                                case "pSubTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = subtotal;
                                    break;
                                case "pTax":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tax;
                                    break;
                                case "pGrossSales":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = grossSales;
                                    break;
                                case "pTip":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tip;
                                    break;
                                case "pTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = total - pointUsed;
                                    break;
                                case "pCommission":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = commission;
                                    break;
                                case "pDiscount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = discount;
                                    break;
                                case "pNetIncome":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = netIncome;
                                    break;
                                case "pPaidByGiftCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = giftCardPaid;
                                    break;
                                case "pPaidByCash":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = cashPaid;
                                    break;
                                case "pPaidByCreditCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = creditCardPaid;
                                    break;
                                case "pPaidByCheck":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = paidByCheck;
                                    break;
                                case "pPaidByPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                                case "pVoidQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidQty;
                                    break;
                                case "pVoidAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidTotal;
                                    break;
                                case "pRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = refundQty;
                                    break;
                                case "pRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = refundAmount;
                                    break;
                                case "pVoidRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidRefundQty;
                                    break;
                                case "pVoidRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidRefundAmount;
                                    break;
                                case "pTotalPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                                case "pZeropay":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = zeropay;
                                    break;
                            }
                            
                            parameterField.CurrentValues.Add(parameterDiscreteValue);
                            parameterField.HasCurrentValue = true;
                            parameterFields.Add(parameterField);
                        }
                        // Binds the detail report to the second viewer. These are the report and
                        // values that createDetailsPDF later exports through reportDetails.
                        crystalReportsViewer2.ViewerCore.ReportSource = reportDetails;
                        crystalReportsViewer2.ViewerCore.ParameterFieldInfo = parameterFields;

                        break;
                }
            }
            catch (Exception e2)
            {
                // Errors show a message captioned DisplayReport. Unlike DisplayReport, the window
                // stays open, and the finally still closes the connection.
                MyMessageBox.Show(e2.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// Handler for changes of the first viewer's page count, attached by prepareSalesReport. It
        /// logs the event and runs preparePDF.
        /// </summary>
        void OnPageCountChanged(object sender, EventArgs e)
        {
            SalonDB.Util.writeLogToFile("OnPageCountChanged");

            preparePDF();
        }

        /// <summary>
        /// Writes the summary PDF only when the automatic sales e-mail setting is exactly 1;
        /// otherwise a page-count change does nothing here.
        /// </summary>
        private void preparePDF()
        {
            // 이건 PDF 만드는 함수이다. 계속 만들게 된다. 
            if (Global.AutoSalesEmailReport == "1")
            {
                pdfSummaryName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + ".pdf";
                createSummaryPDF();
            }
        }

        /// <summary>
        /// Exports report, as loaded by DisplayReport or sendSummaryToEmail, to a PDF folder beside
        /// the executable, creating the folder first. The file name depends only on the date, so
        /// every export on the same day targets the same file. Errors show the full exception text.
        /// </summary>
        private void createPDF()
        {
            try
            {
                // Find path to the execution file of your current project
                string currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                // Check and makeup PDF folder 
                if (System.IO.Directory.Exists(currentPath + "\\PDF") == false)
                    System.IO.Directory.CreateDirectory(currentPath + "\\PDF");

                pdfSummaryName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + ".pdf";

                string pdfSummaryPath = currentPath + "\\PDF\\" + pdfSummaryName;

                CrystalDecisions.Shared.DiskFileDestinationOptions crDiskFileDestinationOptions = new CrystalDecisions.Shared.DiskFileDestinationOptions();
                CrystalDecisions.Shared.PdfRtfWordFormatOptions crFormatTypeOptions = new CrystalDecisions.Shared.PdfRtfWordFormatOptions();

                crDiskFileDestinationOptions.DiskFileName = pdfSummaryPath;                    // PDF로 만들 파일 이름 정의

                // From here on, pdfSummaryName holds the full path, not the bare file name.
                pdfSummaryName = pdfSummaryPath;                    // PDF로 만들 파일 이름 정의


                CrystalDecisions.Shared.ExportOptions crExportOptions;

                // ExportOptions belongs to the report, so these destination and format settings
                // stay on report and apply to its Export call.
                crExportOptions = report.ExportOptions;
                {

                    crExportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    crExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                    crExportOptions.DestinationOptions = crDiskFileDestinationOptions;
                    crExportOptions.FormatOptions = crFormatTypeOptions;
                    report.Export();
                } // PDF로 export  
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Page-count handler for the detail side; it only forwards to preparePDFDetail.
        /// </summary>
        void OnPageCountChanged2(object sender, EventArgs e)
        {
            preparePDFDetail();
        }

        /// <summary>
        /// Acts only when the e-mail setting is exactly 1. It sets the detail name with the D
        /// suffix and copies it into emailDetailName. createDetailsPDF then rebuilds both, leaving
        /// emailDetailName as the full path.
        /// </summary>
        private void preparePDFDetail()
        {
            // 이건 PDF 만드는 함수이다. 계속 만들게 된다. 
             if (Global.AutoSalesEmailReport == "1")
            {
                pdfDetailName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "D.pdf";
                emailDetailName = pdfDetailName;
                createDetailsPDF();
            }
        }

        /// <summary>
        /// Exports reportDetail to pdfDetailName inside the PDF folder beside the executable. It
        /// expects pdfDetailName to hold a bare file name on entry and leaves the full path there
        /// afterwards. Exceptions, including one from a null reportDetail, are shown as full text.
        /// </summary>
        private void createPDFDetail()
        {
            try
            {
                // Find path to the execution file of your current project
                string currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                // Check and makeup PDF folder 
                if (System.IO.Directory.Exists(currentPath + "\\PDF") == false)
                    System.IO.Directory.CreateDirectory(currentPath + "\\PDF");

                string pdfDetailPath = currentPath + "\\PDF\\" + pdfDetailName;

                CrystalDecisions.Shared.DiskFileDestinationOptions crDiskFileDestinationOptions = new CrystalDecisions.Shared.DiskFileDestinationOptions();
                CrystalDecisions.Shared.PdfRtfWordFormatOptions crFormatTypeOptions = new CrystalDecisions.Shared.PdfRtfWordFormatOptions();

                crDiskFileDestinationOptions.DiskFileName = pdfDetailPath;                    // PDF로 만들 파일 이름 정의

                pdfDetailName = pdfDetailPath;                    // PDF로 만들 파일 이름 정의


                CrystalDecisions.Shared.ExportOptions crExportOptions;

                crExportOptions = reportDetail.ExportOptions;
                {

                    crExportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    crExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                    crExportOptions.DestinationOptions = crDiskFileDestinationOptions;
                    crExportOptions.FormatOptions = crFormatTypeOptions;
                    reportDetail.Export();
                } // PDF로 export  
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Mails the two current PDFs to the configured report address. The recipient is labelled
        /// with the company's name and first address line.
        /// </summary>
        private void sendSalesReport()
        {
            Company comp = pos.company;

            // A company name N and first address line A give the recipient display name (N,A).
            String customerName = "(" + comp.Company_name + "," + comp.Company_address1 + ")";

            sendEmail2(customerName, Global.AutoSalesEmailAddress);
        }


        /// <summary>
        /// Builds a MimeKit message with the configured sender, one recipient, a fixed subject, an
        /// empty text body and the two PDF paths as attachments, then sends it over MailKit SMTP.
        /// emailSummaryName and emailDetailName must both name existing files, so createSummaryPDF
        /// and createDetailsPDF have to run first. Any failure, from a missing file to a refused
        /// login, is shown in a message box and the send is dropped.
        /// </summary>
        private void sendEmail2(string parCustomerName, string parEmail)
        {
            try
            {
                MimeKit.MimeMessage msg = new MimeKit.MimeMessage();
                var builder = new MimeKit.BodyBuilder();

                // The sender is the configured SMTP sender address with an empty display name.
                msg.From.Add(new MimeKit.MailboxAddress("", PosSystemConfig.SmtpSender));
                msg.To.Add(new MimeKit.MailboxAddress(parCustomerName,parEmail));
                                
                msg.Subject = @"Landevio Email Report";
                MimeKit.BodyBuilder bodyBuilder = new MimeKit.BodyBuilder();
                bodyBuilder.TextBody = "";
                // BodyBuilder.Attachments.Add reads the file at the given path during this call,
                // so the PDFs must be complete on disk before it.
                bodyBuilder.Attachments.Add(emailSummaryName);
                bodyBuilder.Attachments.Add(emailDetailName);
                msg.Body = bodyBuilder.ToMessageBody();

                using (MailKit.Net.Smtp.SmtpClient mailClient = new MailKit.Net.Smtp.SmtpClient())
                {
                    int port = Convert.ToInt32(PosSystemConfig.SmtpPort);
                    // The port setting must parse as a whole number. SslOnConnect starts TLS as
                    // soon as the socket opens rather than upgrading with STARTTLS. The configured
                    // port must therefore be one that expects an immediate TLS handshake.
                    mailClient.Connect(PosSystemConfig.Smtp, port, MailKit.Security.SecureSocketOptions.SslOnConnect);
                    mailClient.Authenticate(PosSystemConfig.SmtpId, PosSystemConfig.SmtpPwd);
                    mailClient.Send(msg);
                    mailClient.Disconnect(true);
                }


            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);                
            }
        }


        /// <summary>
        /// Sends the same two PDFs through System.Net.Mail instead of MailKit. The subject is the
        /// words Summary Report followed directly by the customer label. The port is parsed as a
        /// 16-bit number, so a value above 32767 throws OverflowException, which the catch shows.
        /// </summary>
        private void sendEmail2_0825_2020(string parCustomerName, string parEmail)
        {
            try
            {
                System.Net.Mail.SmtpClient SmtpServer = new System.Net.Mail.SmtpClient();
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();

                SmtpServer.Host = PosSystemConfig.Smtp;
                SmtpServer.EnableSsl = true;
                // EnableSsl with System.Net.Mail upgrades the connection with STARTTLS after
                // connecting.
                SmtpServer.Port = Convert.ToInt16(PosSystemConfig.SmtpPort);

                mail.From = new System.Net.Mail.MailAddress(PosSystemConfig.SmtpId);

                mail.To.Add(parEmail);
                mail.Subject = "Summary Report" + parCustomerName;
                mail.IsBodyHtml = true;

                System.Net.Mail.Attachment attachment1;
                attachment1 = new System.Net.Mail.Attachment(emailSummaryName, System.Net.Mime.MediaTypeNames.Application.Octet);
                // The attachment data comes from the full paths in emailSummaryName and
                // emailDetailName. The name the recipient sees comes from pdfSummaryName and
                // pdfDetailName.
                attachment1.ContentDisposition.FileName = pdfSummaryName;

                System.Net.Mail.Attachment attachment2;

                attachment2 = new System.Net.Mail.Attachment(emailDetailName, System.Net.Mime.MediaTypeNames.Application.Octet);
                attachment2.ContentDisposition.FileName = pdfDetailName;


                SalonDB.Util.writeLogToFile(" : " + emailSummaryName + ", " + emailDetailName);

                mail.Attachments.Add(attachment1);
                mail.Attachments.Add(attachment2);

                System.Net.NetworkCredential credential = new System.Net.NetworkCredential();
                credential.UserName = PosSystemConfig.SmtpId;
                credential.Password = PosSystemConfig.SmtpPwd;

                SmtpServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                SmtpServer.Credentials = credential;
                SmtpServer.Send(mail);



                // Disposes the message's alternate views once the send has returned.
                mail.AlternateViews.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("sendEmail() : " + ex.Message.ToString());
            }
        }

        // Email sen completed, update the sent date to DB - 2017.09.16
        private void updateSentDateToDB()
        {
            // Created outside the try, so the finally can close it whether the update succeeds,
            // fails, or DbConnect reports false.
            DB db = new DB();
            try
            {
                // When DbConnect returns false, the update is skipped without a message. The
                // in-memory sent date set by the caller still blocks another send today while the
                // program runs.
                if (db.DbConnect() == true)
                {
                    db.DbOpen();

                    // The stored text is DateTime.Now.ToString() in the current culture, and
                    // dt1Min_Tick reads it back with Convert.ToDateTime. Both must therefore run
                    // under the same culture for the round trip to parse.
                    String sqlCmd = "UPDATE systems SET system_configure_value = '" + Global.AutoSalesEmailSentDate + "' WHERE system_configure_name = 'Auto Email Sent Date'";

                    db.DbCommand(sqlCmd);
                }
            }
            catch (Exception e2)
            {
                System.Windows.MessageBox.Show(e2.Message, "Error: UpdatePosSystemConfigToDB", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
        }
        
        /// <summary>
        /// Ends the application in order: optional database backup, release of the OPOS drawer,
        /// receipt printer and line display, an optional cloud-report service call, then
        /// Application.Shutdown. An exception at any step shows a message and stops before
        /// Shutdown, which leaves the program running.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A backup runs only when the configured backup folder already exists.
                if (System.IO.Directory.Exists(Global.DB_Backup_Location))
                {
                    backup_database();
                }

                // Each device is unloaded only when its feature is enabled and its object was
                // created.
                if (Global.AvailOposCashDrawer == true)
                {
                    if (pos.cashDrawer != null)
                        pos.cashDrawer.unloadCashDrawer();
                }

                if (Global.AvailOposReceiptPrinter == true)
                {
                    if (pos.receiptPrint != null)
                        pos.receiptPrint.unloadReceiptPrint();
                }

                // The line display setting is compared with the exact text On.
                if (Global.UseLineDisplay == "On")
                {
                    if (pos.lineDisplay != null)
                        pos.lineDisplay.UnloadLineDisplay();
                }

                // With the cloud report setting at exactly 1, GetServiceInfo fills a fresh service
                // list before the application exits.
                if (Global.UseCloudingReport == "1")
                {
                    Service service = new Service();
                    List<Service> serviceList = new List<Service>();
                    service.GetServiceInfo(serviceList);
                }

                System.Windows.Application.Current.Shutdown();  //Shutdown is clean but Close does not shuts down the application

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnClose_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Makes sure a subfolder named after today's weekday exists under the backup location,
        /// then opens the backup dialog modally. Any exception shows a generic Backup Error
        /// message, and the caller goes on with the rest of its shutdown.
        /// </summary>
        private void backup_database()
        {
            try
            {
                DateTime now = DateTime.Now;
                // Each weekday maps to its English name, so the backups rotate over seven folders,
                // one per weekday.
                switch (now.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        checkFolder("Sunday");
                        break;
                    case DayOfWeek.Monday:
                        checkFolder("Monday");
                        break;
                    case DayOfWeek.Tuesday:
                        checkFolder("Tuesday");
                        break;
                    case DayOfWeek.Wednesday:
                        checkFolder("Wednesday");
                        break;
                    case DayOfWeek.Thursday:
                        checkFolder("Thursday");
                        break;
                    case DayOfWeek.Friday:
                        checkFolder("Friday");
                        break;
                    case DayOfWeek.Saturday:
                        checkFolder("Saturday");
                        break;
                }

                // The dialog opens modally once the weekday folder exists.
                dlgBackup backupDialog = new dlgBackup();
                backupDialog.ShowDialog();
            }
            catch (Exception)
            {
                MyMessageBox.Show("Backup Error!", "Error ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Creates the weekday folder if it is missing.
        /// </summary>
        private void checkFolder(string strDayOfWeek)
        {
            string folderName = Global.DB_Backup_Location + "\\" + strDayOfWeek + "\\";
            
            // The path ends with a backslash, so GetDirectoryName returns the folder itself:
            // <location>\Monday\ yields <location>\Monday.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(folderName)))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(folderName));
            }
        }

        /// <summary>
        /// Writes a full SQL Server backup of a database with a fixed name into the weekday folder.
        /// The file of the same weekday is deleted first, so each weekday keeps only its latest
        /// backup. Errors show the full exception text.
        /// </summary>
        private void backupDB(string strDayOfWeek)
        {
            try
            {
                String fileName = Global.DB_Backup_Location + "\\" + strDayOfWeek + "\\GlobalCleaner.bak";
                if (File.Exists(fileName))
                    File.Delete(fileName);

                // BACKUP DATABASE writes the file from the SQL Server service, so the folder must
                // be reachable and writable from the server. The target path goes in as a
                // parameter.
                String strSqlCmd = "Backup database GlobalCleaner to disk = @fileName";


                SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                
                SqlCommand cmd = new SqlCommand(strSqlCmd, conn);
                cmd.Parameters.AddWithValue("@fileName", fileName);
                cmd.Connection.Open();

                int result = cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception e2)
            {
                System.Windows.MessageBox.Show(e2.ToString());
            }
        }


        /// <summary>
        /// Opens the management window only after the password dialog returns true. That window
        /// becomes Application.MainWindow and is shown modeless, so this menu stays open behind it.
        /// </summary>
        private void btnManagement_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            	PasswordWindow w = new PasswordWindow();
            	w.pos =pos;
            	w.CheckWhat = (int)PasswordWindow.ButtonPW.Management;
            	w.ShowDialog();
            	
            	if (w.DialogResult == true)
            	{
	                ManagementWindow wnd = new ManagementWindow();
	                System.Windows.Application.Current.MainWindow = wnd;
	                wnd.pos = pos;
	                wnd.Show();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnManagement_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Chooses the sales window by the primary screen's width. A screen 1600 pixels or wider
        /// gets SalesWindowFHD, so 1920 selects it and 1366 selects SalesWindow. Both open modally
        /// and share pos.
        /// </summary>
        private void btnSale_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // 폭이 1600 이상이면 Fulll HD 지원된 버전으로 이동 - 2020.05.16
                System.Windows.Forms.Screen primary = System.Windows.Forms.Screen.PrimaryScreen;
                int rightOfScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int bottomOfScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                if (rightOfScreen >= 1600)
                {
                    SalesWindowFHD wnd = new SalesWindowFHD();

                    // Only the full HD sales window is owned by this menu, so it stays above the
                    // menu and closes with it.
                    wnd.Owner = this;
                    wnd.pos = pos;
                    
                    wnd.ShowDialog();
                }

                else
                {
                    SalesWindow wnd = new SalesWindow();
                    wnd.pos = pos;
                    wnd.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSale_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the clock in/out window modally with the shared pos.
        /// </summary>
        private void btnClockInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeClockInOutWindow wnd = new EmployeeClockInOutWindow();
                wnd.pos = pos;
                wnd.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnClockInOut_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same width rule as btnSale_Click: 1600 pixels or wider opens AppointWindowFHD, anything
        /// narrower opens AppointmentWindow. Neither gets an owner.
        /// </summary>
        private void btnAppointment_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // 폭이 1600 이상이면 Fulll HD 지원된 버전으로 이동 - 2020.05.16
                System.Windows.Forms.Screen primary = System.Windows.Forms.Screen.PrimaryScreen;
                int rightOfScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int bottomOfScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                if (rightOfScreen >= 1600)
                {
                    AppointWindowFHD wnd = new AppointWindowFHD();
                    wnd.pos = pos;
                    wnd.ShowDialog();
                }
                else
                {
                    AppointmentWindow wnd = new AppointmentWindow();
                    wnd.pos = pos;
                    wnd.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Asks for a card swipe, checks that the number belongs to a known gift card or reward
        /// card, then opens that card's check window.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PopupSwipeCardWindow popupWindow = new PopupSwipeCardWindow();
                popupWindow.pos = pos;
                popupWindow.title = "SWIPE CARD";
                popupWindow.message = "Please swipe card to check the balance.";
                popupWindow.ShowDialog();

                // Closing the swipe popup without a card, or with an empty account number, ends
                // here silently.
                if (popupWindow.newCard == null || String.IsNullOrEmpty(popupWindow.newCard.CardAccountNumber))
                    return;

                // The number must match a gift card id or a reward card id in the lists already
                // loaded into pos. Cards added elsewhere since the last load are reported as
                // missing.
                if ((pos.giftcardList.Find(x => x.GiftCard_id == popupWindow.newCard.CardAccountNumber) == null) && (pos.rewardcardList.Find(x => x.RewardCard_id == popupWindow.newCard.CardAccountNumber) == null))
                {
                    MyMessageBox.Show("Card does not exist.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                CheckCardWindow w = new CheckCardWindow();
                w.pos = pos;
                w.cardNumber = popupWindow.newCard.CardAccountNumber;
                w.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCheck_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the caller ID window modally; it receives pos through its constructor.
        /// </summary>
        private void CallerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerIDWindow w = new CallerIDWindow(pos);
                w.ShowDialog();   
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message, MyMessageBox.STR_ERROR + " : CallerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Thread로 Cash Drawer 여는 경우
        private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker's thread pool thread, not the UI thread. The OPOS setting is
            // checked again here. A missing drawer object or a driver exception shows a message
            // from this thread.
            try
            {
                if (Global.AvailOposCashDrawer == true)
                {
                    if (pos.cashDrawer != null)
                        pos.cashDrawer.openCashDrawer();
                    else
                        MyMessageBox.Show("Cash Drawer cannot open. Please check the cash drawer and/or receipt printer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Asks for the password in open-drawer mode. It then opens the drawer by whichever path is
        /// configured: the Windows drawer through the receipt printer, the OPOS drawer on the
        /// background worker, or a message when neither is on.
        /// </summary>
        private void btnCashDrawer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            	PasswordWindow w = new PasswordWindow();
            	w.pos =pos;
            	// 2017.08.02 - 현재 CASH DRAWER 인지 알려주기 위해서
            	w.CheckForOpenDrawer = (int)PasswordWindow.ButtonPW.OpenDrawer;
            	w.ShowDialog();
            	
            	if (w.DialogResult == true)
            	{
                    if (Global.AvailWinCashDrawer == true)
                    {
                        // The first open without a stored printer name takes the name of the print
                        // queue from ReceiptPrinter's dialog. It keeps that name in
                        // Global.ReceiptPrinterName, so later opens skip this step.
                        if (String.IsNullOrEmpty(Global.ReceiptPrinterName))
                        {
                            ReceiptPrinter rPrinter = new ReceiptPrinter(Global.ReceiptPrinterName);
                            Global.ReceiptPrinterName = rPrinter.ReceiptPrintDialog.PrintQueue.FullName;
                        }
                        // The USB drawer is opened, kicked and closed on each click, so the device
                        // is held only for the length of the call.
                        var cashDrawer = new UsbCashDrawer(Global.ReceiptPrinterName);
                        cashDrawer.OpenDevice();
                        cashDrawer.OpenCashDrawer();
                        cashDrawer.CloseDevice();
                    }
                    else if (Global.AvailOposCashDrawer == true)
                    {
                        // The OPOS drawer opens on the worker thread, so the UI does not wait on
                        // the driver. Clicking again while a previous open is still running makes
                        // RunWorkerAsync throw InvalidOperationException, which the catch below
                        // shows.
                        if (pos.cashDrawer != null)
                            _bgWorkerCashDrawer.RunWorkerAsync(5000);
                        else
                            MyMessageBox.Show("Cash Drawer cannot open. Please check the cash drawer and/or receipt printer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MyMessageBox.Show("There is no cash drawer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCashDrawer_Click", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Sends through Util.sendEmail. A false result returns without a message, and a true one
        /// confirms success. Exceptions go only to the console, so a failed send gives the user no
        /// message.
        /// </summary>
        private void btnSendEmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Util.sendEmail())
                    return;
                MyMessageBox.Show("Email Sent - Success.", MyMessageBox.STR_INFORMATION);

            }
            catch (System.Net.Mail.SmtpException ex)
            {
                Console.Write(ex.Message, "Email Sent - Error.");

            }

            catch (Exception ex)
            {
                Console.Write(ex.Message);

            }        
        }

        /// <summary>
        /// button1_Click and button1_Click_1 both open the color picker popup modally and do
        /// nothing with its result.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popupWindow = new PopupGetColorWindow();            
            popupWindow.ShowDialog();
        }

        private void button1_Click_1(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popupWindow = new PopupGetColorWindow();
            popupWindow.ShowDialog();

        }

        /// <summary>
        /// Sends a fixed test HTML message through SalonDB.Email. It uses empty credentials, a
        /// fixed host, port 587 with SSL and a fixed file on drive D as the attachment.
        /// </summary>
        private void BtnSendingEmail_Click(object sender, RoutedEventArgs e)
        {
  
            string smtp_id = "";
            string smtp_pw = "";
            string smtp_host = "smtp.gmail.com";
            int smtp_port = 587;
            bool use_ssl = true;
            string to = "tester@mail.example";
            string from = "test@test.com";

            string title = "TEST " + DateTime.Now;
            string content = "<h1>Write some HTML code here</h1><br /><h2>" + DateTime.Now + "</h2><h3>한글 입력</h3>";

            SalonDB.Email email = new SalonDB.Email(smtp_id, smtp_pw, smtp_host, to, from, title, content, smtp_port, use_ssl);

            email.AttachFile(@"D:\Test.jpg");
            email.SendEmailHtml();
        }

        private void BtnMakingEmail_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// BtnSmith_Click through BtnCustomerFilter_Click each open one modal window. Those that
        /// take pos get it through their constructor.
        /// </summary>
        private void BtnSmith_Click(object sender, RoutedEventArgs e)
        {
            EmailWindowSmith popupWindow = new EmailWindowSmith();
            popupWindow.ShowDialog();
        }

        private void BtnRichEd_Click(object sender, RoutedEventArgs e)
        {
            EmailWindowRichEx popupWindow = new EmailWindowRichEx(pos);
            popupWindow.ShowDialog();
        }

        private void BtnCarrier_Click(object sender, RoutedEventArgs e)
        {
            SmsCarrierWindow window = new SmsCarrierWindow(pos);
            window.ShowDialog();
            
        }

        private void BtnSMS_Click(object sender, RoutedEventArgs e)
        {
            SmsWindow window = new SmsWindow(pos);
            window.ShowDialog();
        }

        private void BtnHoldList_Click(object sender, RoutedEventArgs e)
        {
        	SalesOnHoldListWindow w = new SalesOnHoldListWindow(pos);
        	w.ShowDialog();
        }

        private void BtnChangeAdminPwd(object sender, RoutedEventArgs e)
        {
        	 PopupChangePasswordWindow w = new PopupChangePasswordWindow(pos);
        	 w.ShowDialog();
        }

        private void BtnCustomerFilter_Click(object sender, RoutedEventArgs e)
        {
        	
        	CustomerListConditionWindow w = new CustomerListConditionWindow(pos);
        	w.ShowDialog();
        }


        private void BtnPopupGetMessageWindow_Click(object sender, RoutedEventArgs e)
        {
        	PopupGetMessageWindow w = new PopupGetMessageWindow();
            // The title is set before ShowDialog so the popup shows it when it opens.
            w.titleName = "Enter Change Reason";

        	w.ShowDialog();
        }

        /// <summary>
        /// Reloads all lists held by pos. A false result returns without a message, and success
        /// shows Complete.
        /// </summary>
        private void BtnRealoadAll_Click(object sender, RoutedEventArgs e)
        {
			if (pos.LoadAllLists() == false)
				return;
			MyMessageBox.Show("Complete");
        }

		/// <summary>
		/// Opens the standard appointment window modeless with the NoCallerID argument, so this
		/// menu stays usable while it is open.
		/// </summary>
		private void BtnCallerIDAppointmentWindow_Click(object sender, RoutedEventArgs e)
		{
			new AppointmentWindow("NoCallerID"){pos = pos}.Show();

		}

		/// <summary>
		/// Opens the credit card tip window modally with the shared pos.
		/// </summary>
		private void CardTip_Click(object sender, RoutedEventArgs e)
		{
			new rCreditCardTip(){pos = pos}.ShowDialog();
		}


		/// <summary>
		/// Sends next-day appointment reminders by e-mail at most once per day, on the background
		/// thread started by Window_Activated. It returns early unless reminders are on, the SMTP
		/// login looks like an address, and a day has passed since the last run. It then mails
		/// every booked customer with a plausible address. Any exception, from the query or from
		/// any single send, shows a message and stops the remaining sends.
		/// </summary>
		private void sendAppointmentEmailAuto()
        {
            try
            {
                // A setting of 0 turns reminders off.
                if (PosSystemConfig.AutoEmailAppoint == 0)
                    return;

                // The login is also the From address below, so it must be at least five characters
                // long and contain @.
                if (PosSystemConfig.SmtpId.Length < 5 || PosSystemConfig.SmtpId.Contains("@") == false)
                    return;

                // A day means 24 hours since the last run, not a change of calendar date. A last
                // run at 09:00 yesterday lets the next run start at 09:00 today, and a check at
                // 08:30 returns here.
                TimeSpan diffBetweenDates = DateTime.Now - PosSystemConfig.AppointmentEmailSendDate;
                if (diffBetweenDates.TotalDays < 1)     // Check if the last sent date is older than 1 day
                    return;


                // The range runs from tomorrow's date to the day after, as short date strings in
                // the current culture, which SQL Server converts when comparing. BETWEEN includes
                // both ends, so an appointment exactly at midnight at the start of the day after
                // tomorrow is included too.
                string startDateTime = DateTime.Now.AddDays(1).ToShortDateString();
                string endDateTime = DateTime.Now.AddDays(2).ToShortDateString();

                // Only appointments whose status is the text appointment and whose customer exists
                // in Customers are returned. The status test sits in the join condition, which for
                // an inner join filters the same way a WHERE clause would.
                String sqlCmd = "SELECT  Customers.customer_first_name, Customers.customer_last_name, Customers.customer_mobile, Customers.customer_email as Customer_Email, "
                        + " Customers.MobileCarrierId, Customers.MobileCarrierName, Customers.MobileCarrierUrl, appointments.appointment_id, appointments.appointment_subject, appointments.appointment_customer_id, "
                        + " appointments.appointment_start_time as Appoint_Time, appointments.appointment_end_time, appointments.appointment_make_time, appointments.appointment_status, appointments.appointment_waiting_time, "
                        + " appointments.appointment_employee_name, appointments.appointment_customer_name as Custmer_Name "
                        + " FROM appointments INNER JOIN Customers ON appointments.appointment_customer_id = Customers.customer_id "
                        + " AND appointments.appointment_status = 'appointment' "
                        + " AND appointments.appointment_start_time BETWEEN @startDateTime AND @endDateTime";

                // SqlDataAdapter.Fill opens this connection itself and closes it again after
                // reading.
                SqlConnection connection = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlCommand myCommand = new SqlCommand(sqlCmd, connection);
                myCommand.CommandType = CommandType.Text;
                myCommand.Parameters.AddWithValue("@startDateTime", startDateTime);
                myCommand.Parameters.AddWithValue("@endDateTime", endDateTime);
                SqlDataAdapter da = new SqlDataAdapter(myCommand);
                DataSet ds = new DataSet();

                da.Fill(ds);

                // Recorded before any reminder goes out, so a failure partway through does not
                // send the earlier reminders again on the next run.
                pos.posSystemConfig.UpdatePosOneValueSystemConfigToDB("Appointment Email Sent Date", System.DateTime.Now.ToString());
                PosSystemConfig.AppointmentEmailSendDate = System.DateTime.Now;

                string customername = "";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Addresses of five characters or fewer, or without @, are skipped without
                        // notice. An address that passes this test but is still malformed makes
                        // MailAddressCollection.Add throw, which ends the loop in the catch.
                        if (ds.Tables[0].Rows[i]["Customer_Email"].ToString().Length > 5 && ds.Tables[0].Rows[i]["Customer_Email"].ToString().Contains("@") == true)
                        {
                            Company comp = pos.company;

                            System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();

                            // The name joins first and last name with a space; a NULL part becomes
                            // empty text.
                            customername = ds.Tables[0].Rows[i]["customer_first_name"].ToString() + " " + ds.Tables[0].Rows[i]["customer_last_name"];

                            mail.To.Add(ds.Tables[0].Rows[i]["Customer_Email"].ToString());
                            mail.From = new System.Net.Mail.MailAddress(PosSystemConfig.SmtpId);
                            mail.Subject = "Appointment Reminder : " + comp.Company_name;

                            mail.Body = " Dear " + customername + ", <br><br>";
                            mail.Body = mail.Body + " This is a reminder that you have an appointment with us on " + ds.Tables[0].Rows[i]["Appoint_Time"].ToString()  + " and we look forward to seeing you then. <br><br>";

                            mail.Body = mail.Body + " Sincerely, <br><br>";
                            mail.Body = mail.Body + comp.Company_name + "<br>";
                            // The company phone is split into 3, 3 and the rest, so 5551234567
                            // becomes 555-123-4567. A phone shorter than six characters makes
                            // Substring throw, which ends all remaining sends in the catch.
                            mail.Body = mail.Body + comp.Company_phone.Substring(0, 3) + "-" + comp.Company_phone.Substring(3, 3) + "-" + comp.Company_phone.Substring(6) + "<br>";

                            mail.IsBodyHtml = true;

                            // Each reminder builds its own SMTP client with SSL, the configured
                            // host and port, and the SMTP login as credentials.
                            System.Net.Mail.SmtpClient SmtpServer = new System.Net.Mail.SmtpClient();

                            SmtpServer.Host = PosSystemConfig.Smtp;
                            SmtpServer.EnableSsl = true;
                            SmtpServer.Port = Convert.ToInt32(PosSystemConfig.SmtpPort);

                            System.Net.NetworkCredential credential = new System.Net.NetworkCredential();
                            credential.UserName = PosSystemConfig.SmtpId;
                            credential.Password = PosSystemConfig.SmtpPwd;

                            SmtpServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                            SmtpServer.Credentials = credential;

                            SmtpServer.Send(mail);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show("Sending Email Error : " + Ex.ToString());
            }
        }

        /// <summary>
        /// Guard for the reminder thread: 1 while a thread started by Window_Activated is running,
        /// 0 otherwise. Only Interlocked calls read or write it.
        /// </summary>
        private int reminderThreadRunning;

        /// <summary>
        /// Fires each time this window regains focus, for example after a modal child window
        /// closes, so the reminder check runs often. The guard below and the once-a-day test in
        /// sendAppointmentEmailAuto keep that from sending twice.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            // A new thread starts only when none is still running.
            if (Interlocked.CompareExchange(ref reminderThreadRunning, 1, 0) != 0)
            {
                return;
            }
            // new Thread creates a foreground thread, so an e-mail still in progress keeps the
            // process alive until it ends. The finally releases the guard even when the reminder
            // method throws.
            new Thread(() =>
            {
                try
                {
                    sendAppointmentEmailAuto();
                }
                finally
                {
                    Interlocked.Exchange(ref reminderThreadRunning, 0);
                }
            }).Start();
        }

        /// <summary>
        /// Reads Order_ID and Total from an Orders table in a MySQL database with a fixed name,
        /// through the shared MysqlConnection instance. Each pair is written to the console.
        /// Nothing runs when IsConnect returns false; otherwise the finally closes the connection.
        /// </summary>
        private void btnReportDB_Click(object sender, RoutedEventArgs e)
        {
            MysqlConnection conn = MysqlConnection.Instance();
            conn.DatabaseName = "evsarel_nailreport";

            if (conn.IsConnect())
            {
                try
                {
                    var cmd = new MySqlCommand("SELECT Order_ID,Total FROM Orders", conn.Connection);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (true == reader.Read())
                        {
                            string orderId = reader.GetString(0);
                            string total = reader.GetString(1);

                            Console.WriteLine(orderId + "," + total);
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

    /// <summary>
    /// Always opens the standard AppointmentWindow, whatever the screen width.
    /// </summary>
    private void btnAppointmentHD_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int rightOfScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int bottomOfScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                AppointmentWindow wnd = new AppointmentWindow();
                wnd.pos = pos;
                wnd.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds today's summary report into report and crystalReportsViewer, exports it with
        /// createPDF and mails it to a fixed recipient with the label OWNER. Before 18:00 local
        /// time it returns at once. Errors show a message and close this window.
        /// </summary>
        private void sendSummaryToEmail()
        {
            DateTime serverTime = System.DateTime.Now;

            if (serverTime.Hour < 18)
                return;

            crystalReportsViewer.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.None;
            crystalReportsViewer.ViewerCore.Zoom(100);
            crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;
            crystalReportsViewer.ViewerCore.EnableRefresh = true;
            crystalReportsViewer.Owner = this;

            try
            {
                DB db = new DB();
                db.DbConnect();
                db.DbOpen();

                String reportName = String.Empty;
                String reportPath = String.Empty;

                // toDate is today plus 23 h 59 min 59 s, the same end of day the other loaders
                // use.
                DateTime fromDate = DateTime.Today;
                DateTime toDate = DateTime.Today.AddHours(23);

                toDate = toDate.AddMinutes(59);
                toDate = toDate.AddSeconds(59);

                report = new ReportDocument();

                SalonDataSet ds = new SalonDataSet();


                String currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                currentPath = currentPath + @"/";

                if (PosSystemConfig.Zeropay == "True")
                    reportName = "ReportSaleByEmployeeSummary2.rpt";
                else
                    reportName = "ReportSaleByEmployeeSummary.rpt";

                try
                {
                    reportPath = currentPath + @"Reports/" + reportName;

                    if ((report != null) && (!String.IsNullOrEmpty(reportPath)))
                    {
                        report.Load(reportPath);
                    }

                    else
                    {
                        MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", MyMessageBox.STR_ERROR, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }


                SqlDataAdapter sqlDAOrders = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                sqlDAOrders.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                sqlDAOrders.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                sqlDAOrders.Fill(ds.orders);

                SqlDataAdapter sqlDADetail = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                sqlDADetail.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                sqlDADetail.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                sqlDADetail.Fill(ds.order_details);

                report.SetDataSource(ds);

                double qty = 0;
                double subtotal = 0;
                double tax = 0;
                double tip = 0;
                double zeropay = 0;
                double commission = 0;
                double discount = 0;
                double cashPaid = 0;
                double creditCardPaid = 0;
                double voidQty = 0;
                double voidTotal = 0;
                double refundQty = 0;
                double refundAmount = 0;
                double voidRefundQty = 0;
                double voidRefundAmount = 0;

                double total = 0;
                double grossSales = 0;
                double paidByCheck = 0;
                double giftCardPaid = 0;
                double pointUsed = 0;
                double netIncome = 0;

                foreach (DataRow dr in ds.orders.Rows)
                {
                    qty += Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);
                    subtotal += Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                    tax += Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                    tip += Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);
                    zeropay += Convert.ToDouble(dr[ds.orders.Columns["order_zeropay"]]);
                    commission += Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);
                    discount += Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);
                    cashPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[ds.orders.Columns["change"]]);
                    creditCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                    paidByCheck += Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                    giftCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                    pointUsed += Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);

                    if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE" || Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE")
                    {
                        voidQty++;
                        voidTotal += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                    }
                    if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND")
                    {
                        refundQty++;
                        refundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                    }
                    if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                    {
                        voidRefundQty++;
                        voidRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                    }
                }

                grossSales = subtotal + tax + zeropay;
                total = grossSales + tip;
                // Net income here is cash plus card plus check, without subtracting tax. Cash 45,
                // card 60 and check 0 give 105, where the other loaders give 97 with a tax of 8.
                netIncome = cashPaid + creditCardPaid + paidByCheck;

                string[] parameters = new string[0];

                if (PosSystemConfig.Zeropay == "True")
                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck", "pZeropay" };
                else
                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck" };

                CrystalDecisions.Shared.ParameterFields parameterFields = new CrystalDecisions.Shared.ParameterFields();
                for (int i = 0; i < parameters.Length; i++)
                {
                    CrystalDecisions.Shared.ParameterField parameterField = new CrystalDecisions.Shared.ParameterField();
                    CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                    parameterField.Name = parameters[i];

                    switch (parameters[i])
                    {
                        case "FromDate":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            parameterDiscreteValue.Value = fromDate;
                            break;
                        case "ToDate":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            parameterDiscreteValue.Value = toDate;
                            break;
                        case "Employee":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            parameterDiscreteValue.Value = "All Employees";
                            break;
                        case "Customer":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            parameterDiscreteValue.Value = "All Customers";
                            break;
                        case "pQty":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                            parameterDiscreteValue.Value = qty;
                            break;
                        case "pSubTotal":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = subtotal;
                            break;
                        case "pTax":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = tax;
                            break;
                        case "pGrossSales":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = grossSales;
                            break;
                        case "pTip":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = tip;
                            break;
                        case "pTotal":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = total - pointUsed;
                            break;
                        case "pCommission":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = commission;
                            break;
                        case "pDiscount":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = discount;
                            break;
                        case "pNetIncome":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = netIncome;
                            break;
                        case "pPaidByGiftCard":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = giftCardPaid;
                            break;
                        case "pPaidByCash":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = cashPaid;
                            break;
                        case "pPaidByCreditCard":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = creditCardPaid;
                            break;
                        case "pPaidByCheck":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = paidByCheck;
                            break;
                        case "pPaidByPoint":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = pointUsed;
                            break;
                        case "pVoidQty":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                            parameterDiscreteValue.Value = voidQty;
                            break;
                        case "pVoidAmount":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = voidTotal;
                            break;
                        case "pRefundQty":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                            parameterDiscreteValue.Value = refundQty;
                            break;
                        case "pRefundAmount":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = refundAmount;
                            break;
                        case "pVoidRefundQty":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                            parameterDiscreteValue.Value = voidRefundQty;
                            break;
                        case "pVoidRefundAmount":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = voidRefundAmount;
                            break;
                        case "pTotalPoint":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = pointUsed;
                            break;
                        case "pZeropay":
                            parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                            parameterDiscreteValue.Value = zeropay;
                            break;
                    }

                    parameterField.CurrentValues.Add(parameterDiscreteValue);
                    parameterField.HasCurrentValue = true;
                    parameterFields.Add(parameterField);
                }


                crystalReportsViewer.ViewerCore.ReportSource = report;
                crystalReportsViewer.ViewerCore.ParameterFieldInfo = parameterFields;

                db.DbClose();


                // createPDF rebuilds the same name and then replaces it with the full path.
                pdfSummaryName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + ".pdf";
                createPDF();

                // The recipient is fixed here, not taken from Global.AutoSalesEmailAddress as in
                // sendSalesReport.
                sendEmail2("OWNER", "owner@mail.example");
            }
            catch (Exception e2)
            {
                MyMessageBox.Show(e2.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
        }

        private void Window_Deactivated_1(object sender, EventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Opens another second-screen form whenever more than one screen is attached. Unlike
        /// Window_Loaded, it checks neither the setting nor whether one is already open.
        /// </summary>
        private void btnSecondScreen_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.Forms.Screen.AllScreens.Count() > 1)
            {
                frmSecondScreen secondScreen = new frmSecondScreen();
                secondScreen.Show();
                secondScreen.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                secondScreen.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// The timer's handler, run every 50 seconds on the UI thread. The e-mail part advances one
        /// step per tick. It loads both reports inside a window from the send time to 60 seconds
        /// after it, if nothing was sent today. The next tick outside the window exports the PDFs
        /// and disposes the reports, and the tick after that mails them and records the sent date.
        /// With a send time of 18:00 and ticks at 17:59:40, 18:00:30, 18:01:20 and 18:02:10, it
        /// loads at 18:00:30, exports at 18:01:20 and mails at 18:02:10.
        /// </summary>
        private void dt1Min_Tick(object sender, EventArgs e)
        {
            // The stored sent date and the send time must parse as dates in the current culture. A
            // value that does not makes Convert.ToDateTime throw, and this handler has no catch of
            // its own.
            DateTime LastSentDate = Convert.ToDateTime(Global.AutoSalesEmailSentDate);

            DateTime TimeWillSend = Convert.ToDateTime(System.DateTime.Parse(System.DateTime.Now.ToShortDateString() + " " + Convert.ToDateTime(Global.AutoSalesEmailTime).ToShortTimeString()));
            var diff = (System.DateTime.Now - TimeWillSend).TotalSeconds;

            // With a 50-second interval and a 60-second window, at least one tick lands inside the
            // window whenever the timer runs across the send time. Two ticks can land inside it,
            // for example at 18:00:05 and 18:00:55. The second sees readyReport already true and
            // does nothing. An interval of 60 seconds or more could step over the window.
            if (Global.AutoSalesEmailReport == "1" && LastSentDate.ToShortDateString() != System.DateTime.Now.ToShortDateString() && diff < 60 && diff >= 0)
            {
                if (readyReport == false)
                {
                    SalonDB.Util.writeLogToFile("prepareSalesReport");
                    // Fills reportSummary and crystalReportsViewer. Both loaders show a message
                    // on any error.
                    DisplaySummaryReport();
                    DisplayDetailReport();

                    // readyReport is set whether or not the loads succeeded. After a failed load,
                    // the exports on the next tick show their own error messages.
                    readyReport = true;

                }
            }
            else
            {
                // Outside the window, exporting comes first and mailing on a later tick, so the
                // PDFs are on disk before sendEmail2 reads them.
                if (readyReport == true)
                {
                    SalonDB.Util.writeLogToFile("createPDF");
                    createSummaryPDF();
                    createDetailsPDF();
                    readyReport = false;
                    readyPDF = true;

                    // The report documents are closed and disposed after export. reportSummary and
                    // reportDetails then point to disposed objects until the next load replaces
                    // them.
                    reportSummary.Close();
                    ((Component)reportSummary).Dispose();

                    reportDetails.Close();
                    ((Component)reportDetails).Dispose();

                }
                else if (readyPDF == true)
                {
                    // Mailing happens once per cycle. The in-memory sent date changes before the
                    // database write, so even if updateSentDateToDB fails, no second mail goes out
                    // today while the program runs.
                    SalonDB.Util.writeLogToFile("sendSalesReport");
                    sendSalesReport();
                    Global.AutoSalesEmailSentDate = System.DateTime.Now.ToString();
                    updateSentDateToDB();
                    readyPDF = false;

                }
            }

            SalonDB.Util.writeLogToFile(emailSummaryName + "," + emailDetailName);

            // The batch check lives in this tick. It only runs while the timer is on, and
            // Window_Loaded starts the timer when the automatic batch close is on.
            if (SalonDB.Global.AutomaticBatch == true && SalonDB.Global.CreditCardIntegration == true)
            {
                // Same window rule as the e-mail. The batch runs when no batch was recorded today
                // and the tick falls between 0 and under 60 seconds after the configured batch
                // time.
                DateTime LastBatchDateTime = Convert.ToDateTime(Global.LastBatchDateTime);

                // Today's date joined to the time-of-day part of the batch time setting, built the
                // same way as TimeWillSend.
                DateTime TimeWillBatch = Convert.ToDateTime(System.DateTime.Parse(System.DateTime.Now.ToShortDateString() + " " + Convert.ToDateTime(Global.BatchTime).ToShortTimeString()));
                var diffBatch = (System.DateTime.Now - TimeWillBatch).TotalSeconds;

                // LastBatchDateTime changes only after a batch that returned data. A failed or
                // empty batch leaves it unchanged, so a second tick inside the same 60-second
                // window tries again.
                if (LastBatchDateTime.ToShortDateString() != System.DateTime.Now.ToShortDateString() && diffBatch < 60 && diffBatch >= 0)
                {
                    performAutoBatchClose();
                }

            }
        }

        /// <summary>
        /// Timer-style handler with no time check. Successive ticks alternate between loading both
        /// reports and exporting both PDFs. It ends with the same batch check as dt1Min_Tick.
        /// </summary>
        private void dt1Min_Tick_Test(object sender, EventArgs e)
        {
            // Both tests read readyReport, so the first branch runs exactly when readyReport is
            // false.
            if (readyReport == false && readyReport == false)
            {
                if (readyReport == false)
                {
                    SalonDB.Util.writeLogToFile("prepareSalesReport");

                    DisplaySummaryReport();
                    DisplayDetailReport();

                    readyReport = true;

                }
            }
            else
            {
                if (readyReport == true)
                {
                    SalonDB.Util.writeLogToFile("createPDF");
                    createSummaryPDF();
                    createDetailsPDF();
                    readyReport = false;
                    readyPDF = true;

                    reportSummary.Close();
                    ((Component)reportSummary).Dispose();

                    reportDetails.Close();
                    ((Component)reportDetails).Dispose();

                }
                else if (readyPDF == true)
                {
                    SalonDB.Util.writeLogToFile("sendSalesReport");
                    sendSalesReport();
                    Global.AutoSalesEmailSentDate = System.DateTime.Now.ToString();
                    updateSentDateToDB();
                    readyPDF = false;
                    readyReport = false;

                }
            }

            SalonDB.Util.writeLogToFile(emailSummaryName + "," + emailDetailName);
            if (SalonDB.Global.AutomaticBatch == true && SalonDB.Global.CreditCardIntegration == true)
            {
                DateTime LastBatchDateTime = Convert.ToDateTime(Global.LastBatchDateTime);

                DateTime TimeWillBatch = Convert.ToDateTime(System.DateTime.Parse(System.DateTime.Now.ToShortDateString() + " " + Convert.ToDateTime(Global.BatchTime).ToShortTimeString()));
                var diffBatch = (System.DateTime.Now - TimeWillBatch).TotalSeconds;

                if (LastBatchDateTime.ToShortDateString() != System.DateTime.Now.ToShortDateString() && diffBatch < 60 && diffBatch >= 0)
                {
                    performAutoBatchClose();
                }

            }
        }

        /// <summary>
        /// Loads today's employee summary report into reportSummary and crystalReportsViewer for
        /// the timer's e-mail. It uses the same query and totals as DisplayReport. The finally
        /// closes the connection on every exit, including the early returns after a failed Load.
        /// </summary>
        private void DisplaySummaryReport()
        {
            DB db = new DB();
            try
            {
                db.DbConnect();
                db.DbOpen();

                String reportName = String.Empty;
                String reportPath = String.Empty;

                DateTime dateNow = DateTime.Now;
                // Both bounds are inclusive in the queries below, so a payment stamped exactly at
                // 00:00:00 or at 23:59:59 is counted.
                DateTime fromDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0, 0);
                DateTime toDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59, 0);

                // A new ReportDocument for each load; dt1Min_Tick closed and disposed the previous
                // one after exporting it.
                reportSummary = new ReportDocument();
                SalonDataSet ds = new SalonDataSet();


                String currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                currentPath = currentPath + @"/";

                SalonDB.Global.eReportType typeOfReport = SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY;
                WhichReport = typeOfReport;

                switch (typeOfReport)
                {
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                        if (typeOfReport == SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY)
                        {
                            if (PosSystemConfig.Zeropay == "True")
                                reportName = "ReportSaleByEmployeeSummary2.rpt";
                            else
                                reportName = "ReportSaleByEmployeeSummary.rpt";
                        }
                       
                        try
                        {
                            reportPath = currentPath + @"Reports/" + reportName;

                            if ((reportSummary != null) && (!String.IsNullOrEmpty(reportPath)))
                                reportSummary.Load(reportPath);
                            else
                            {
                                MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", MyMessageBox.STR_ERROR, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " " + reportName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }


                        SqlDataAdapter sqlDAOrders = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        sqlDAOrders.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                        sqlDAOrders.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                        sqlDAOrders.Fill(ds.orders);

                        SqlDataAdapter sqlDADetail = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        sqlDADetail.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                        sqlDADetail.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                        sqlDADetail.Fill(ds.order_details);

                        // Binding comes before the totals; the totals only become parameter
                        // values.
                        reportSummary.SetDataSource(ds);


                        double qty = 0;
                        double subtotal = 0;
                        double tax = 0;
                        double tip = 0;
                        double zeropay = 0;
                        double commission = 0;
                        double discount = 0;
                        double cashPaid = 0;
                        double creditCardPaid = 0;
                        double voidQty = 0;
                        double voidTotal = 0;
                        double refundQty = 0;
                        double refundAmount = 0;
                        double voidRefundQty = 0;
                        double voidRefundAmount = 0;

                        double total = 0;
                        double grossSales = 0;
                        double paidByCheck = 0;
                        double giftCardPaid = 0;
                        double pointUsed = 0;
                        double netIncome = 0;

                        foreach (DataRow dr in ds.orders.Rows)
                        {
                            qty += Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);
                            subtotal += Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                            tax += Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                            tip += Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);
                            zeropay += Convert.ToDouble(dr[ds.orders.Columns["order_zeropay"]]);
                            commission += Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);
                            discount += Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);
                            cashPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[ds.orders.Columns["change"]]);
                            creditCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                            paidByCheck += Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                            giftCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                            pointUsed += Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);

                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE" || Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE")
                            {
                                voidQty++;
                                voidTotal += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND")
                            {
                                refundQty++;
                                refundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                            {
                                voidRefundQty++;
                                voidRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                            }
                        }

                        grossSales = subtotal + tax + zeropay;
                        total = grossSales + tip;
                        // Example: cash 45, card 60, check 0 and tax 8 give a net income of 97.
                        netIncome = cashPaid + creditCardPaid + paidByCheck - tax;

                        string[] parameters = new string[0];
                        switch (typeOfReport)
                        {
                            case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                                if (PosSystemConfig.Zeropay == "True")
                                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck", "pZeropay" };
                                else
                                    parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck" };
                                break;
                        }

                        CrystalDecisions.Shared.ParameterFields parameterFields = new CrystalDecisions.Shared.ParameterFields();
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            CrystalDecisions.Shared.ParameterField parameterField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            parameterField.Name = parameters[i];

                            switch (parameters[i])
                            {
                                case "FromDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = fromDate;
                                    break;
                                case "ToDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = toDate;
                                    break;
                                case "Employee":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.StringParameter;
                                    parameterDiscreteValue.Value = "All Employees";
                                    break;
                                case "Customer":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = "All Customers";
                                    break;
                                case "pQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = qty;
                                    break;
                                case "pSubTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = subtotal;
                                    break;
                                case "pTax":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tax;
                                    break;
                                case "pGrossSales":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = grossSales;
                                    break;
                                case "pTip":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tip;
                                    break;
                                case "pTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = total - pointUsed;
                                    break;
                                case "pCommission":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = commission;
                                    break;
                                case "pDiscount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = discount;
                                    break;
                                case "pNetIncome":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = netIncome;
                                    break;
                                case "pPaidByGiftCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = giftCardPaid;
                                    break;
                                case "pPaidByCash":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = cashPaid;
                                    break;
                                case "pPaidByCreditCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = creditCardPaid;
                                    break;
                                case "pPaidByCheck":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = paidByCheck;
                                    break;
                                case "pPaidByPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                                case "pVoidQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidQty;
                                    break;
                                case "pVoidAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidTotal;
                                    break;
                                case "pRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = refundQty;
                                    break;
                                case "pRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = refundAmount;
                                    break;
                                case "pVoidRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidRefundQty;
                                    break;
                                case "pVoidRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidRefundAmount;
                                    break;
                                case "pTotalPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                                case "pZeropay":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = zeropay;
                                    break;
                            }

                            parameterField.CurrentValues.Add(parameterDiscreteValue);
                            parameterField.HasCurrentValue = true;
                            parameterFields.Add(parameterField);
                        }
                        // The viewer holds the report with its parameters. createSummaryPDF later
                        // exports reportSummary itself through its own ExportOptions.
                        crystalReportsViewer.ViewerCore.ReportSource = reportSummary;
                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = parameterFields;

                        break;
                }
            }
            catch (Exception e2)
            {
                MyMessageBox.Show(e2.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                // The menu window stays open after a report error.
            }
            finally
            {
                db.DbClose();
            }
        }
        /// <summary>
        /// Exports reportSummary to a PDF named by today's date inside a PDF folder beside the
        /// executable, and records the full path in emailSummaryName for sendEmail2. It returns
        /// quietly when no summary report has been loaded yet. Other errors show the full exception
        /// text.
        /// </summary>
        private void createSummaryPDF()
        {
            try
            {
                if (reportSummary == null)
                    return;

                // Find path to the execution file of your current project
                string currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                // Check and makeup PDF folder 
                if (System.IO.Directory.Exists(currentPath + "\\PDF") == false)
                    System.IO.Directory.CreateDirectory(currentPath + "\\PDF");

                // The name format is month.day.year.pdf without padding. Every export on the same
                // day writes to the same path, so the last one of the day is the file that gets
                // mailed.
                pdfSummaryName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + ".pdf";

                string pdfSummaryPath = currentPath + "\\PDF\\" + pdfSummaryName;

                CrystalDecisions.Shared.DiskFileDestinationOptions crDiskFileDestinationOptions = new CrystalDecisions.Shared.DiskFileDestinationOptions();
                CrystalDecisions.Shared.PdfRtfWordFormatOptions crFormatTypeOptions = new CrystalDecisions.Shared.PdfRtfWordFormatOptions();

                crDiskFileDestinationOptions.DiskFileName = pdfSummaryPath;                    // PDF로 만들 파일 이름 정의

                // Set before Export, so the path is recorded even when Export then throws.
                emailSummaryName = pdfSummaryPath;


                CrystalDecisions.Shared.ExportOptions crExportOptions;

                crExportOptions = reportSummary.ExportOptions;
                {

                    crExportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    crExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                    crExportOptions.DestinationOptions = crDiskFileDestinationOptions;
                    crExportOptions.FormatOptions = crFormatTypeOptions;
                    reportSummary.Export();
                } // PDF로 export  
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Loads today's employee detail report into reportDetails and crystalReportsViewer2, like
        /// DisplayDetailReport. It differs in three ways: it always uses the plain detail file
        /// whatever the Zeropay setting, it keeps no zeropay sums, and it passes a 24-name
        /// parameter list. Errors show a message and close this window.
        /// </summary>
        private void DisplayDetailsReport()
        {
            try
            {
                DB db = new DB();
                db.DbConnect();
                db.DbOpen();

                String reportName = String.Empty;
                String reportPath = String.Empty;

                DateTime dateNow = DateTime.Now;
                DateTime fromDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0, 0);
                DateTime toDate = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59, 0);

                reportDetails = new ReportDocument();
                SalonDataSet ds = new SalonDataSet();


                String currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                currentPath = currentPath + @"/";

                // EE11을 위해서 임시
                SalonDB.Global.eReportType typeOfReport = SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL;
                WhichReport = typeOfReport;

                // typeOfReport is fixed to the detail type, so this switch picks
                // ReportSaleByEmployeeDetail.rpt. The other cases name the summary, customer and
                // category report files.
                switch (typeOfReport)
                {
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                        if (typeOfReport == SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY)
                        {
                            if (PosSystemConfig.Zeropay == "True")
                                reportName = "ReportSaleByEmployeeSummary2.rpt";
                            else
                                reportName = "ReportSaleByEmployeeSummary.rpt";
                        }
                        break;
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL:
                        reportName = "ReportSaleByEmployeeDetail.rpt";
                        break;
                    case SalonDB.Global.eReportType.SALE_BY_CUSTOMER_SUMMARY:
                        reportName = "ReportSaleByCustomerSummary.rpt";
                        break;
                    case SalonDB.Global.eReportType.SALE_BY_CUSTOMER_DETAIL:
                        reportName = "ReportSaleByCustomerDetail.rpt";
                        break;
                    case SalonDB.Global.eReportType.SALE_BY_CATEGORY_DETAIL:
                        reportName = "ReportSaleByCategoryDetail.rpt";
                        break;
                }

                try
                {
                    reportPath = currentPath + @"Reports/" + reportName;

                    if ((reportDetails != null) && (!String.IsNullOrEmpty(reportPath)))
                        reportDetails.Load(reportPath);
                    else
                    {
                        MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", MyMessageBox.STR_ERROR, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }


                SqlDataAdapter sqlDAOrders = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                sqlDAOrders.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                sqlDAOrders.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                sqlDAOrders.Fill(ds.orders);

                SqlDataAdapter sqlDADetail = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                sqlDADetail.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                sqlDADetail.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                sqlDADetail.Fill(ds.order_details);

                reportDetails.SetDataSource(ds);


                double qty = 0;
                double subtotal = 0;
                double tax = 0;
                double tip = 0;
                double commission = 0;
                double discount = 0;
                double cashPaid = 0;
                double creditCardPaid = 0;
                double voidQty = 0;
                double voidTotal = 0;
                double refundQty = 0;
                double refundAmount = 0;
                double voidRefundQty = 0;
                double voidRefundAmount = 0;

                double total = 0;
                double grossSales = 0;
                double paidByCheck = 0;
                double giftCardPaid = 0;
                double pointUsed = 0;
                double netIncome = 0;

                foreach (DataRow dr in ds.orders.Rows)
                {
                    qty += Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);
                    subtotal += Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                    tax += Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                    tip += Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);
                    commission += Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);
                    discount += Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);
                    cashPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[ds.orders.Columns["change"]]);
                    creditCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                    paidByCheck += Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                    giftCardPaid += Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                    pointUsed += Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);

                    if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE" || Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE")
                    {
                        voidQty++;
                        voidTotal += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                    }
                    if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND")
                    {
                        refundQty++;
                        refundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                    }
                    if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                    {
                        voidRefundQty++;
                        voidRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                    }
                }

                // Gross sales here are subtotal plus tax only. Subtotal 100 and tax 8 give 108,
                // and with a tip of 15 the total is 123.
                grossSales = subtotal + tax;
                total = grossSales + tip;
                netIncome = cashPaid + creditCardPaid + paidByCheck - tax;

                string[] parameters = new string[0];
                switch (typeOfReport)
                {
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:
                    case SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL:
                        if (typeOfReport == SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY)
                        {
                            parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck" };
                        }
                        else if (typeOfReport == SalonDB.Global.eReportType.SALE_BY_EMPLOYEE_DETAIL)
                        {
                            parameters = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck" };
                        }

                        CrystalDecisions.Shared.ParameterFields parameterFields = new CrystalDecisions.Shared.ParameterFields();
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            CrystalDecisions.Shared.ParameterField parameterField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            parameterField.Name = parameters[i];
                            switch (parameters[i])
                            {
                                case "FromDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = fromDate;
                                    break;
                                case "ToDate":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = toDate;
                                    break;
                                case "Employee":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = "All Employees";
                                    break;
                                case "Customer":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                                    parameterDiscreteValue.Value = "All Customers";
                                    break;
                                case "pQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = qty;
                                    break;
                                case "pSubTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = subtotal;
                                    break;
                                case "pTax":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tax;
                                    break;
                                case "pGrossSales":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = grossSales;
                                    break;
                                case "pTip":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = tip;
                                    break;
                                case "pTotal":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = total - pointUsed;
                                    break;
                                case "pCommission":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = commission;
                                    break;
                                case "pDiscount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = discount;
                                    break;
                                case "pNetIncome":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = netIncome;
                                    break;
                                case "pPaidByGiftCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = giftCardPaid;
                                    break;
                                case "pPaidByCash":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = cashPaid;
                                    break;
                                case "pPaidByCreditCard":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = creditCardPaid;
                                    break;
                                case "pPaidByCheck":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = paidByCheck;
                                    break;
                                case "pPaidByPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                                case "pVoidQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidQty;
                                    break;
                                case "pVoidAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidTotal;
                                    break;
                                case "pRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = refundQty;
                                    break;
                                case "pRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = refundAmount;
                                    break;
                                case "pVoidRefundQty":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.NumberParameter;
                                    parameterDiscreteValue.Value = voidRefundQty;
                                    break;
                                case "pVoidRefundAmount":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = voidRefundAmount;
                                    break;
                                case "pTotalPoint":
                                    parameterField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.CurrencyParameter;
                                    parameterDiscreteValue.Value = pointUsed;
                                    break;
                            }

                            parameterField.CurrentValues.Add(parameterDiscreteValue);
                            parameterField.HasCurrentValue = true;
                            parameterFields.Add(parameterField);
                        }

                        crystalReportsViewer2.ViewerCore.ReportSource = reportDetails;
                        crystalReportsViewer2.ViewerCore.ParameterFieldInfo = parameterFields;

                        break;
                }

                db.DbClose();
            }
            catch (Exception e2)
            {
                MyMessageBox.Show(e2.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
        }

        /// <summary>
        /// Exports reportDetails to a PDF named by the date with a D suffix, in the PDF folder
        /// beside the executable, and records the full path in emailDetailName. There is no null
        /// check here, so a report that was never loaded surfaces as an exception message.
        /// </summary>
        private void createDetailsPDF()
        {
            try
            {
                // Find path to the execution file of your current project
                string currentPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                // Check and makeup PDF folder 
                if (System.IO.Directory.Exists(currentPath + "\\PDF") == false)
                    System.IO.Directory.CreateDirectory(currentPath + "\\PDF");

                // Month 3 and day 5 give 3.5.<year>D.pdf, so one day's summary and detail files
                // sit side by side.
                pdfDetailName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "D.pdf";

                string pdfDetailPath = currentPath + "\\PDF\\" + pdfDetailName;

                CrystalDecisions.Shared.DiskFileDestinationOptions crDiskFileDestinationOptions = new CrystalDecisions.Shared.DiskFileDestinationOptions();
                CrystalDecisions.Shared.PdfRtfWordFormatOptions crFormatTypeOptions = new CrystalDecisions.Shared.PdfRtfWordFormatOptions();

                crDiskFileDestinationOptions.DiskFileName = pdfDetailPath;                    // PDF로 만들 파일 이름 정의

                // Recorded before Export, as in createSummaryPDF.
                emailDetailName = pdfDetailPath;


                CrystalDecisions.Shared.ExportOptions crExportOptions;

                crExportOptions = reportDetails.ExportOptions;
                {

                    crExportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    crExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                    crExportOptions.DestinationOptions = crDiskFileDestinationOptions;
                    crExportOptions.FormatOptions = crFormatTypeOptions;
                    reportDetails.Export();
                } // PDF로 export  
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// Replaces the crystalReportsViewer3 field with a new viewer, then loads the sales report
        /// into crystalReportsViewer through prepareSalesReport. Errors show their message.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                crystalReportsViewer3 = new CrystalReportsViewer();
                prepareSalesReport();
            }
            catch (Exception e3)
            {
                System.Windows.MessageBox.Show(e3.Message);
            }
        }

        /// <summary>
        /// Closes the day's card batch on the payment terminal. It runs on the UI thread from
        /// dt1Min_Tick, so ProcessTrans blocks this window until the terminal answers or times out.
        /// The wait form therefore runs on its own STA thread with its own message loop. On success
        /// it prints a receipt, stamps the batch number on the last five days of unbatched
        /// transactions, logs the amount and saves the batch time.
        /// </summary>
        private void performAutoBatchClose()
        {
            if (Global.CreditCardProcessor == "FIRST DATA")
            {
                // For the processor name tested above, a stored terminal MID other than 0000 must
                // equal the configured MID. Otherwise the batch stops with a message naming both
                // values. A terminal MID of 0000 skips the comparison.
                if (PosSystemConfig.terminalMidNumber != "0000" && PosSystemConfig.midNumber != PosSystemConfig.terminalMidNumber)
                {
                    MyMessageBox.Show("Your MID Number is not correct. " + PosSystemConfig.midNumber + " : " + PosSystemConfig.terminalMidNumber, MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }

            PosLink poslink = new PosLink();

            // CommType is assigned twice, and TCP, set last, is the value PosLink sees. The
            // terminal is therefore reached at the configured IP address and port with the
            // configured timeout, while the serial port and baud values stay on the object.
            CommSetting commSetting = new CommSetting();
            commSetting.DestPort = Global.CreditCardPort;
            commSetting.DestIP = Global.CreditCardIPAddress;
            commSetting.TimeOut = Global.CreditCardTimeOut;
            commSetting.CommType = "UART";
            commSetting.SerialPort = "COM4";
            commSetting.BaudRate = "9600";

            commSetting.CommType = "TCP";

            poslink.CommSetting = commSetting;

            BatchRequest batchRequest = new BatchRequest();
            batchRequest.TransType = 1;
            batchRequest.Timestamp = "";

            // iThreadRunFlag is reset before the thread starts, so the wait loop further down
            // passes only after showWaitForm() has set it again. showWaitForm() sets it to 1 before it calls
            // ShowDialog, so the flag means the thread has begun, not that the wait form is on
            // screen.
            iThreadRunFlag = 0;
            Thread waitFormThread = new Thread(showWaitForm);
            waitFormThread.TrySetApartmentState(ApartmentState.STA);
            waitFormThread.Start();

            // Spins until the thread has started; Start normally makes IsAlive true at once.
            do
            {

            } while (!waitFormThread.IsAlive);

            // Yields the rest of the time slice so showWaitForm() can get going before this thread enters
            // the blocking call.
            Thread.Sleep(1);

             poslink.BatchRequest = batchRequest;

            // Blocks until the terminal responds or the CommSetting timeout passes.
            ProcessTransResult result = poslink.ProcessTrans();

            // Spins until showWaitForm() has raised the flag. Because showWaitForm() raises it before showing the
            // form, this loop normally ends at once.
            do
            {
            } while (iThreadRunFlag != 1);
            // Waits until ShowDialog has shown the form before it is hidden. If Hide ran first it
            // would do nothing, ShowDialog would then show the form, and nothing would hide it again.
            Thread.Sleep(100);
            while (!batchWaitForm.Visible && !batchWaitForm.IsDisposed)
            {
                Thread.Sleep(1);
            }

            // This method already runs on the UI thread, so Dispatcher.Invoke runs the delegate
            // inline. The form is run by the other thread. showWaitForm() switched WinForms cross-thread
            // checks off, so touching the form from here raises no cross-thread exception.
            this.Dispatcher.Invoke((MethodInvoker)(() =>
            {
                try
                {
                    batchWaitForm.Hide();
                }
                catch (ObjectDisposedException)
                {

                }
                catch (System.InvalidOperationException)
                {
                }
            }));


            // Only a result code of OK reads the batch response. Timeouts and other codes each
            // show their own message and leave LastBatchDateTime unchanged.
            if (result.Code == ProcessTransResultCode.OK)
            {
                BatchResponse batchResponse = poslink.BatchResponse;

                // A usable response needs a non-null ResultCode and a CreditCount that is not
                // empty; an empty count is reported as no batch data.
                if (batchResponse != null && batchResponse.ResultCode != null && batchResponse.CreditCount != "")
                {
                    printBatchClose(batchResponse.BatchNum, batchResponse.CreditCount, batchResponse.CreditAmount);
                    
                    updateBatchNum(batchResponse.BatchNum, batchResponse.MID);

                    // CreditAmount arrives in cents, so 12345 becomes 123.45. It is logged with
                    // two decimals and a dot whatever the culture.
                    decimal totalAmount = Convert.ToDecimal(batchResponse.CreditAmount) * (decimal)0.01;
                    // Log 저장하기
                    SalonDB.Util.writeLogToFile(System.DateTime.Now + " --- AutoBatch : " + batchResponse.BatchNum + ", Amount : " + totalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));

                    // 마지막 배치 날짜 수정하기
                    Global.LastBatchDateTime = DateTime.Now.ToString();
                    // Saves the configuration, including the new LastBatchDateTime, so the stored
                    // value matches the one in memory. A false result only shows Failed.
                    if (pos.posSystemConfig.UpdatePosSystemConfigToDB(null, null) == false)
                        MyMessageBox.Show("Failed!", MyMessageBox.STR_INFORMATION, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // An empty CreditCount with a response present means there was nothing to
                    // close. A null response, or a null ResultCode with a count present, falls
                    // through to the unknown error message.
                    if (batchResponse != null && batchResponse.CreditCount == "")
                    {
                        MyMessageBox.Show("No Batch Data.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                        System.Windows.MessageBox.Show("Unknown error: bg.BatchResponse is null.");
                }
            }
            else if (result.Code == ProcessTransResultCode.TimeOut)
            {
                System.Windows.MessageBox.Show("Action Timeout.");
            }
            else
            {
                System.Windows.MessageBox.Show(result.Msg + " PAX : Batch - Error Processing Manage");
            }
        }

        /// <summary>
        /// Body of the wait-form thread. It sets the handshake flag that performAutoBatchClose
        /// spins on, then blocks in ShowDialog until the form is hidden or closed. A form that is
        /// already disposed is ignored.
        /// </summary>
        private void showWaitForm()
        {
            try
            {
                // CheckForIllegalCrossThreadCalls is static. This switches the check off for every
                // WinForms control in the process from now on, not only for the wait form.
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

                iThreadRunFlag = 1;

                // ShowDialog runs only for a form that is neither disposed nor already visible.
                if (!batchWaitForm.IsDisposed && !batchWaitForm.Visible)
                    batchWaitForm.ShowDialog();
            }
            catch (ObjectDisposedException)
            {
            }

        }

        /// <summary>
        /// Prints a batch receipt on the configured receipt printer: a heading, the current time,
        /// the response lines, then the credit count and total, ending with a paper cut. The total
        /// arrives in cents, is read with Convert.ToDecimal, and is printed with two decimals in
        /// invariant format. Errors show a message, and nothing is printed.
        /// </summary>
        private void printBatchClose(string parBatchNo, string parTotalRecords, string parTotal)
        {
            try
            {
                decimal parTotalAmount = Convert.ToDecimal(parTotal) * (decimal)0.01;
                parTotal = parTotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                string printerName = Global.ReceiptPrinterName;
                string receipt = "";

                // The EscPrinterHelper values are printer control codes concatenated into the
                // text. The whole receipt goes to the printer in one PrintString call at the end.
                receipt = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Batch Report \n";
                string dt = DateTime.Now.ToString();
                receipt += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + dt + "\n";

                receipt += EscPrinterHelper.escCenter;
                receipt += "  ==========================================   \n";
                receipt += "   Response:                    SUCCESS\n";
                receipt += "   EDC:                          CREDIT\n\n";

                receipt += "   *****************************************   \n";
                // PadLeft(10) right-aligns the figures. 123.45 gets four leading spaces and a
                // count of 7 gets nine; longer values are not cut.
                receipt += "   CREDIT Records:            " + parTotalRecords.PadLeft(10) + "\n";
                receipt += "   CREDIT Total:              " + parTotal.PadLeft(10) + "\n";

                receipt += "   *****************************************   \n\n\n";

                receipt += EscPrinterHelper.escCutPaperAfterFeed;
                receipt += "\n\n\n";
                EscPrinterHelper.PrintString(printerName, receipt);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("SalesSummary-btnThermal() : -btnPrint_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Stamps the batch number on card transactions still waiting for a batch. For the
        /// processor name tested, it also records a changed terminal MID. Errors show a message,
        /// and the finally disposes the connection on every path.
        /// </summary>
        private void updateBatchNum(string parBatchNum, string parMIDNumber)
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                conn.Open();

                SqlCommand command = conn.CreateCommand();
                // Only rows with Message OK and BatchNum -1 whose TrDate lies strictly between
                // five days ago and now are stamped. Unbatched rows older than five days keep -1.
                command.CommandText = "Update CCTransactions set BatchNum=@BatchNum Where Message = 'OK' AND  BatchNum = '-1' AND TrDate < @toDate AND TrDate > @fromDate";
                command.Parameters.Add("@BatchNum", SqlDbType.VarChar);
                command.Parameters["@BatchNum"].Value = parBatchNum;
                command.Parameters.AddWithValue("@toDate", DateTime.Now);
                command.Parameters.AddWithValue("@fromDate", DateTime.Now.AddDays(-5));

                command.ExecuteNonQuery();

                // The MID update reuses the same command, so the earlier three parameters stay
                // attached alongside @MidNumber. A null MID is stored as DBNull.
                if(Global.CreditCardProcessor == "FIRST DATA")
                {
                    if (parMIDNumber != PosSystemConfig.terminalMidNumber)
                    {
                        command.CommandText = "UPDATE systems SET system_configure_value = @MidNumber WHERE system_configure_name = 'Term MID Number'";
                        command.Parameters.AddWithValue("@MidNumber", (object)parMIDNumber ?? DBNull.Value);
                        command.ExecuteNonQuery();
                    }
                }

                // Close runs only after both statements have run; the finally disposes the
                // connection either way.
                conn.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("updateBatchNum() : " + ex.Message.ToString());
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Sends a fixed test message with a fixed text file from drive C attached, over SMTP port
        /// 587 with SSL and fixed credentials, then shows Done. Errors show the full exception
        /// text.
        /// </summary>
        private void btnTestMail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
                System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient("smtppro.zoho.com");

                mail.From = new System.Net.Mail.MailAddress("sender@mail.example");
                mail.To.Add("owner@mail.example");
                mail.Subject = "Test Mail - 1";
                mail.Body = "mail with attachment";

                System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment("c:/textfile.txt");

                mail.Attachments.Add(attachment);

                smtpClient.Port = 587;
                smtpClient.Credentials = new System.Net.NetworkCredential("sender@mail.example", "<SMTP_PASSWORD>");
                smtpClient.EnableSsl = true;
                smtpClient.Send(mail);
                System.Windows.MessageBox.Show("Done");
            }
            catch (Exception e2)
            {
                System.Windows.MessageBox.Show(e2.ToString());
            }
            

        }
    }
}
