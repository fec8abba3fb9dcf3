/*
 * Main menu of the salon point-of-sale program: it opens the sale, appointment, management, card,
 * messaging and cash-drawer windows, and one 50-second DispatcherTimer drives two daily jobs. For
 * the sales email, dt1Min_Tick calls prepareSalesReport inside the configured minute. The viewer's
 * page-count change then exports a PDF through preparePDF and createPDF, and a later tick mails it
 * and records the sent date. The same tick can run performAutoBatchClose, which sends a PosLink
 * batch request while a wait form runs on its own STA thread. Each activation starts a background
 * appointment-reminder run, Close backs up, unloads devices and shuts down, and the creator must
 * assign pos before the window loads.
 */
using SalonDB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Printing;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Data.SqlClient;
using System.Management;
using System.Data;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Mail;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SAPBusinessObjects.WPF.Viewer;
using SalonDB.Model;
using POSLink;
using System.Net.Security;
using System.Globalization;
using System.Resources;
using MySql.Data.MySqlClient;

namespace Salon
{
    /// <summary>
    /// MenuWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MenuWindow : Window
    {
        /// <summary>
        /// Shared POS context (company, device objects, card lists, system configuration) set by
        /// the creating code. The windows opened from here that take a pos get this same reference,
        /// and Window_Loaded reads pos.company first, so it must be assigned before the window
        /// loads.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Created in Window_Loaded only when an OPOS drawer is configured and no Windows drawer
        /// is; btnCashDrawer_Click uses it only on that same path, so in every other setup it stays
        /// null.
        /// </summary>
        private BackgroundWorker _bgWorkerCashDrawer;
        /// <summary>
        /// Ticks every 50 seconds on the UI thread. It is created on every load but started only
        /// when the daily sales email or the automatic batch is on, and this class never stops it.
        /// </summary>
        private DispatcherTimer dt1Min;
        /// <summary>
        /// True from the moment the report is prepared inside the send window until it is mailed on
        /// the first tick after that window; it keeps prepareSalesReport from running twice in one
        /// window.
        /// </summary>
        private bool readyReport;
        /// <summary>
        /// Built by DisplayReport and exported by createPDF when the viewer's page count changes;
        /// each DisplayReport call replaces it with a new ReportDocument.
        /// </summary>
        private ReportDocument report;
        /// <summary>
        /// Public, but DisplayReport overwrites it with SALE_BY_EMPLOYEE_SUMMARY before use, so a
        /// value set from outside does not change which report is built.
        /// </summary>
        public Global.eReportType WhichReport;
        /// <summary>
        /// Holds only the bare file name until createPDF runs, then the full path under the PDF
        /// folder, which sendEmail2 attaches.
        /// </summary>
        private string pdfFileName = "";
        /// <summary>
        /// Handshake between performAutoBatchClose and showWaitForm: reset to 0 before the
        /// wait-form thread starts and set to 1 by that thread just before ShowDialog. Being
        /// static, it is shared by every MenuWindow instance; volatile makes the spin loops re-read
        /// it on each pass.
        /// </summary>
        private static volatile int iThreadRunFlag;
        /// <summary>
        /// One wait form for the life of this window, shown by showWaitForm on its own thread and
        /// hidden by performAutoBatchClose; the same instance serves every batch.
        /// </summary>
        WaitForm batchWaitForm = new WaitForm();

        
        /// <summary>
        /// Makes the window full screen and shows the activation run mode; Full blanks the label,
        /// and a run mode with no case here leaves the label's XAML content as it is.
        /// </summary>
        public MenuWindow()
        {
            InitializeComponent();

            Util.FullScreen(this);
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
        /// Applies everything that depends on configuration: company name, cash-drawer handling,
        /// button visibility, an optional background image and the daily timer. Any exception,
        /// including one from a null pos, shows an error box and skips all later steps, so the
        /// timer may then never start.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // showing company name.
                lblCompanyName.Content = pos.company.Company_name;

                // check cash drawer type.
                // If windows cash drawer, should not create background thread to cash drawer.
                // If OPOS cash drawer, should create background thread to cash drawer.
                if (Global.AvailWinCashDrawer)
                {

                }
                else
                {
                    // Reached only when no Windows drawer is configured. With a Windows drawer the
                    // button stays visible and btnCashDrawer_Click opens it through the receipt
                    // printer instead of a worker; with neither kind the button is hidden.
                    if (Global.AvailOposCashDrawer)
                    {
                        // preparing _bgWorkerCashDrawer
                        _bgWorkerCashDrawer = new BackgroundWorker();
                        // Only DoWork is attached; btnCashDrawer_Click starts the worker so the
                        // OPOS open call does not run on the UI thread.
                        _bgWorkerCashDrawer.DoWork += ExcuteBgWorkCashDrawer;
                    }
                    else
                    {
                        btnCashDrawer.Visibility = Visibility.Collapsed;
                    }
                }

                #region CALLId Program
                if (Global.UseCallerID)
                {
                    BtnCallerID.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnCallerID.Visibility = Visibility.Collapsed;
                }
                #endregion

                #region Credit Integration
                if (Global.CreditCardIntegration)
                {
                    BtnCreditCard.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnCreditCard.Visibility = Visibility.Collapsed;
                }
                #endregion

                #region background image
                string currentDirectory = Directory.GetCurrentDirectory();
                // Looks in the process's current working directory, not the executable's folder;
                // when background.jpg is absent the XAML background stays.
                if (File.Exists(currentDirectory + @"/background.jpg"))
                {
                    this.Background = new ImageBrush(new BitmapImage(new Uri(currentDirectory + @"/background.jpg", UriKind.Absolute)));
                }
                #endregion

                #region timer for send Sales Email
                dt1Min = new DispatcherTimer();
                dt1Min.Tick += new EventHandler(dt1Min_Tick);
                // 50 seconds is shorter than the one-minute tolerance used in dt1Min_Tick, so with
                // ticks on time at least one tick lands inside each match window.
                dt1Min.Interval = System.TimeSpan.FromSeconds(50);
                // The timer runs when either job is wanted, and dt1Min_Tick checks each job's own
                // setting again, so with only the automatic batch on, the email part never
                // prepares a report.
                if (Global.AutoSalesEmailReport == "1" || (Global.CreditCardIntegration && Global.AutomaticBatch))    // if checked Daily sales report by email. 
                {
                    dt1Min.Start();
                }
                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Time event for sending Sales reprot
        private void dt1Min_Tick(object sender, EventArgs e)
        {
            // Both times are rebuilt from the global strings on every tick. AutoSalesEmailSentDate
            // is compared by date only, so a send earlier today blocks another one today.
            DateTime dbSentDateTime = Convert.ToDateTime(Global.AutoSalesEmailSentDate);
            // Today's date joined to the configured time of day. Example: time 18:30, ticks at
            // 18:29:40 and 18:30:30 give secs 20 and 30, so the first prepares the report and the
            // second does nothing because readyReport is set; the tick at 18:31:20 gives 80, fails
            // the test and falls to the else branch, which mails it. The mail therefore goes out
            // on the first tick after the window closes.
            DateTime todayEmailDateTime = Convert.ToDateTime(DateTime.Parse(DateTime.Now.ToShortDateString() + " " + Convert.ToDateTime(Global.AutoSalesEmailTime).ToShortTimeString()));
            // Absolute value, so the window spans one minute on each side of the configured time.
            double secs = Math.Abs((DateTime.Now - todayEmailDateTime).TotalSeconds);
            if (Global.AutoSalesEmailReport == "1" && ((dbSentDateTime.ToShortDateString() != DateTime.Now.ToShortDateString()) && (secs < 60)))
            {
                if (!readyReport)
                {
                    prepareSalesReport();
                    readyReport = true;
                }
            }
            else if (readyReport == true)
            {
                // The sent date is set and stored even when sendEmail2 hit an error, since that
                // method catches its own exceptions; a failed mail is therefore not tried again
                // that day.
                sendSalesReport();
                Global.AutoSalesEmailSentDate = DateTime.Now.ToString();
                // Writes the value just set to the systems table, so the stored date matches the
                // in-memory one.
                updateSentDateToDB();
                readyReport = false;
            }

            // auto batch
            if (Global.CreditCardIntegration && Global.AutomaticBatch)
            {
                // The auto batch is checked inside dt1Min_Tick, so dt1Min is also started when
                // AutomaticBatch is on, even without AutoSalesEmailReport.
                DateTime dbLastBatchDateTime = Convert.ToDateTime(Global.LastBatchDateTime);
                // Unlike the email check, this difference keeps its sign and must fall in [0, 60),
                // so only ticks in the minute after BatchTime count. Example: BatchTime 23:00 with
                // ticks at 23:00:05 and 23:00:55 both qualify; a successful batch sets
                // LastBatchDateTime to now, so the date test stops the second, while a batch that
                // ends without updating it can run again on the second tick.
                DateTime todayAutoBatchDateTime = Convert.ToDateTime(DateTime.Parse(DateTime.Now.ToShortDateString() + " " + Convert.ToDateTime(Global.BatchTime).ToShortTimeString()));
                double secsBatch = (DateTime.Now - todayAutoBatchDateTime).TotalSeconds;
                if (dbLastBatchDateTime.ToShortDateString() != DateTime.Now.ToShortDateString() && secsBatch < 60 && secsBatch >= 0)
                {
                    // Runs on the UI thread, so the window takes no input until the batch request
                    // and its result handling return.
                    performAutoBatchClose();
                }
            }
        }

        /// <summary>
        /// Configures the embedded viewer, loads the report through DisplayReport, then hooks the
        /// page-count change that triggers the PDF export; the export itself happens later, when
        /// the viewer reports its page total.
        /// </summary>
        void prepareSalesReport()
        {
            crystalReportsViewer.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.None;
            crystalReportsViewer.ViewerCore.Zoom(100);
            crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;
            crystalReportsViewer.ViewerCore.EnableRefresh = true;
            crystalReportsViewer.Owner = this;

            DisplayReport();

            // Setup event on the main Document
            DependencyPropertyDescriptor.FromProperty(
              ViewerCore.TotalPageNumberProperty,
              typeof(ViewerCore)).RemoveValueChanged(this.crystalReportsViewer.ViewerCore, this.OnPageCountChanged);
            // Removing before adding keeps exactly one subscription even though this method can
            // run every day on a long-running window; without the removal each run would add
            // another handler and export the PDF once more per page-count change.
            DependencyPropertyDescriptor.FromProperty(
              ViewerCore.TotalPageNumberProperty,
              typeof(ViewerCore)).AddValueChanged(this.crystalReportsViewer.ViewerCore, this.OnPageCountChanged);
        }

        #region Creating a report programatically (+ Parameters)
        /// <summary>
        /// Loads today's orders and order details into a SalonDataSet, binds it to a Crystal report
        /// chosen by the Zeropay setting, sums the order rows into report parameters and hands
        /// report and parameters to the viewer. A failure loading the .rpt file returns early,
        /// other exceptions show one error box, and the finally closes the database in every case.
        /// </summary>
        private void DisplayReport()
        {
            DB db = new DB();
            try
            {

                db.DbConnect();
                db.DbOpen();
                string reportFile = string.Empty;
                string rptPath = string.Empty;

                // Uses the local clock, so "today" is this computer's calendar day at the moment
                // the report is prepared.
                DateTime now = DateTime.Now;
                // The queries use >= and <= against these bounds, so a payment stamped at exactly
                // 00:00:00 or 23:59:59 is counted.
                DateTime fromDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
                DateTime toDate = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 0);

                report = new ReportDocument();
                SalonDataSet ds = new SalonDataSet();
                ParameterFields paramFields;
                ParameterField paramField;
                ParameterDiscreteValue paramDiscreteValue;



                // Set the report file and path.
                string appDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // Report files are read from the Reports folder next to the executable,
                // independent of the working directory used for the background image.
                appDir += "/";

                // Fixed to SALE_BY_EMPLOYEE_SUMMARY, which is the only case the switch below handles. The file
                // choice then depends only on Zeropay.
                WhichReport = Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY;
                switch (WhichReport)
                {
                    case Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:     // Employee Sales Summary (Single day)
                        #region CREATE REPORT
                        if (WhichReport == Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY)
                        {
                            // "True" picks the second layout, which gets the extra pZeropay
                            // parameter below; the string comparison is case-sensitive, so "true"
                            // selects the first layout.
                            if (PosSystemConfig.Zeropay == "True")
                            {
                                reportFile = "ReportSaleByEmployeeSummary2.rpt";
                            }
                            else
                            {
                                reportFile = "ReportSaleByEmployeeSummary.rpt";
                            }
                        }
                        else if (WhichReport == Global.eReportType.SALE_BY_EMPLOYEE_DETAIL)
                        {
                            reportFile = "ReportSaleByEmployeeDetail.rpt";
                        }
                        else if (WhichReport == Global.eReportType.SALE_BY_CUSTOMER_SUMMARY)
                        {
                            reportFile = "ReportSaleByCustomerSummary.rpt";
                        }
                        else if (WhichReport == Global.eReportType.SALE_BY_CUSTOMER_DETAIL)
                        {
                            reportFile = "ReportSaleByCustomerDetail.rpt";
                        }
                        else if (WhichReport == Global.eReportType.SALE_BY_CATEGORY_DETAIL)
                        {
                            reportFile = "ReportSaleByCategoryDetail.rpt";
                        }

                        try
                        {
                            // A load error shows the message and ends the method; the finally
                            // still closes the database.
                            rptPath = appDir + "Reports/" + reportFile;
                            if ((report != null) && (!string.IsNullOrEmpty(rptPath)))
                            {
                                report.Load(rptPath);
                            }
                            else
                            {
                                MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                        // Both queries use the same day bounds, passed as the current-culture text
                        // of the two DateTime values; orders and details fill their own typed
                        // tables in the dataset.
                        SqlDataAdapter daOrders = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        daOrders.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate.ToString());
                        daOrders.SelectCommand.Parameters.AddWithValue("@toDate", toDate.ToString());
                        daOrders.Fill(ds.orders);
                        SqlDataAdapter daDetails = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @fromDate AND datetime_payment <= @toDate ", db.conn);
                        daDetails.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate.ToString());
                        daDetails.SelectCommand.Parameters.AddWithValue("@toDate", toDate.ToString());
                        daDetails.Fill(ds.order_details);

                        // The whole dataset, both tables, becomes the report's data, while the
                        // totals below come from the orders table only.
                        report.SetDataSource(ds);
                        #endregion
                        #region calculate total

                        // One accumulator per report parameter, all starting at zero, so a day
                        // with no orders passes zero for every amount and count.
                        double TotalArticle = 0, TotalSubTotal = 0, TotalTax = 0, TotalGrossSales = 0, TotalTip = 0, TotalTotal = 0, TotalCommission = 0, TotalDiscount = 0, TotalNetIncome = 0, TotalPaidByGiftCard = 0, TotalPaidByCash = 0, TotalPaidByCreditCard = 0, TotalPaidByCheck = 0, TotalPaidByPoint = 0,
                          TotalVoidQty = 0, TotalVoidAmount = 0, TotalRefundQty = 0, TotalRefundAmount = 0, TotalVoidRefundQty = 0, TotalVoidRefundAmount = 0, TotalZeroPay = 0;

                        foreach (DataRow dr in ds.orders.Rows)
                        {
                            TotalArticle += Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]]) + Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);
                            TotalSubTotal += Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                            TotalTax += Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                            TotalTip += Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);
                            TotalZeroPay += Convert.ToDouble(dr[ds.orders.Columns["order_zeropay"]]);
                            TotalCommission += Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);
                            TotalDiscount += Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);
                            // Cash is counted net of change: 50 tendered with 7.5 change adds
                            // 42.5.
                            TotalPaidByCash += Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[ds.orders.Columns["change"]]);
                            TotalPaidByCreditCard += Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                            TotalPaidByCheck += Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                            TotalPaidByGiftCard += Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                            TotalPaidByPoint += Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);

                            // card_status is matched against exact strings. Void and refund rows
                            // still feed every sum above; these counters only add separate counts
                            // and amounts.
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE" || Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE")
                            {
                                TotalVoidQty++;
                                TotalVoidAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND")
                            {
                                TotalRefundQty++;
                                // The sign is flipped, so a stored -20 adds 20 and a stored 20
                                // adds -20.
                                TotalRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * (-1);
                            }
                            if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                            {
                                TotalVoidRefundQty++;
                                TotalVoidRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * (-1);
                            }
                        }

                        // Example: subtotal 100, tax 8, zeropay 0 and tip 15 give gross 108 and
                        // total 123. Net income adds cash, card and check and subtracts tax,
                        // leaving gift-card and point payments out: cash 42.5, card 80 and check 0
                        // with tax 8 give 114.5.
                        TotalGrossSales = TotalSubTotal + TotalTax + TotalZeroPay;
                        TotalTotal = TotalGrossSales + TotalTip;
                        TotalNetIncome = TotalPaidByCash + TotalPaidByCreditCard + TotalPaidByCheck - TotalTax;
                        #endregion

                        // Stays empty if the switch below has no case for WhichReport, and then no
                        // parameters are passed.
                        string[] parameters = new string[] { };
                        int i = 0;
                        switch (WhichReport)
                        {
                            case Global.eReportType.SALE_BY_EMPLOYEE_SUMMARY:     // Employee Sales Summary (Single day)
                                #region Initialize Parameters
                                // The two lists are equal except for the trailing pZeropay, and
                                // they are chosen on the same setting as the report file above, so
                                // each layout gets its own list.
                                if (PosSystemConfig.Zeropay == "True")
                                {
                                    parameters = new string[] {"FromDate","ToDate","Employee",
                                                 "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint",
                                                 "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint","pPaidByCheck","pZeropay"};
                                }
                                else
                                {
                                    parameters = new string[] {"FromDate","ToDate","Employee",
                                                 "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint",
                                                 "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint","pPaidByCheck"};
                                }
                                #endregion
                                break;
                        }

                        paramFields = new ParameterFields();
                        // Every name in either list has its own case below, so each field gets a
                        // typed value; a name reaching the default branch would get an empty
                        // discrete value.
                        for (i = 0; i < parameters.Length; i++)
                        {
                            paramField = new ParameterField();
                            paramDiscreteValue = new ParameterDiscreteValue();
                            paramField.Name = parameters[i];
                            switch (parameters[i])
                            {
                                case "FromDate":
                                    paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                    paramDiscreteValue.Value = fromDate;
                                    break;
                                case "ToDate":
                                    paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                    paramDiscreteValue.Value = toDate;
                                    break;
                                case "Employee":
                                    paramField.ParameterValueType = ParameterValueKind.StringParameter;
                                    // The report is not filtered by employee: the queries above
                                    // select every order of the day, and this is only the value
                                    // passed in.
                                    paramDiscreteValue.Value = "All Employees";
                                    break;
                                case "Customer":
                                    paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                    paramDiscreteValue.Value = "All Customers";
                                    break;
                                case "pQty":
                                    paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                    paramDiscreteValue.Value = TotalArticle;
                                    break;
                                case "pSubTotal":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalSubTotal;
                                    break;
                                case "pTax":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalTax;
                                    break;
                                case "pGrossSales":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalGrossSales;
                                    break;
                                case "pTip":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalTip;
                                    break;
                                case "pTotal":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    // Point payments are taken off the total: total 123 with 10
                                    // paid by points passes 113. pTotalPoint below carries the
                                    // same point sum as pPaidByPoint.
                                    paramDiscreteValue.Value = TotalTotal - TotalPaidByPoint;
                                    break;
                                case "pCommission":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalCommission;
                                    break;
                                case "pDiscount":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalDiscount;
                                    break;
                                case "pNetIncome":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalNetIncome;
                                    break;
                                case "pPaidByGiftCard":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalPaidByGiftCard;
                                    break;
                                case "pPaidByCash":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalPaidByCash;
                                    break;
                                case "pPaidByCreditCard":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalPaidByCreditCard;
                                    break;
                                case "pPaidByCheck":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalPaidByCheck;
                                    break;
                                case "pPaidByPoint":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalPaidByPoint;
                                    break;
                                case "pVoidQty":
                                    paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                    // Counts are accumulated as doubles and passed as number
                                    // parameters.
                                    paramDiscreteValue.Value = TotalVoidQty;
                                    break;
                                case "pVoidAmount":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalVoidAmount;
                                    break;
                                case "pRefundQty":
                                    paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                    paramDiscreteValue.Value = TotalRefundQty;
                                    break;
                                case "pRefundAmount":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalRefundAmount;
                                    break;
                                case "pVoidRefundQty":
                                    paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                    paramDiscreteValue.Value = TotalVoidRefundQty;
                                    break;
                                case "pVoidRefundAmount":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalVoidRefundAmount;
                                    break;
                                case "pTotalPoint":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalPaidByPoint;
                                    break;
                                case "pZeropay":
                                    paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    paramDiscreteValue.Value = TotalZeroPay;
                                    break;
                                default:
                                    break;
                            }
                            paramField.CurrentValues.Add(paramDiscreteValue);
                            paramField.HasCurrentValue = true;
                            paramFields.Add(paramField);
                        }

                        // Set the viewer source.
                        crystalReportsViewer.ViewerCore.ReportSource = report;


                        // After this the viewer lays out the new source, which changes its page
                        // total and fires the handler attached in prepareSalesReport.
                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = paramFields;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the queries, the totals or the parameters land here; if one is
                // raised before the source is set, the viewer keeps whatever it showed before.
                MyMessageBox.Show(ex.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                // The main menu stays open after a report error.
            }
            finally
            {
                // Closes the DB object opened at the top, also after the early returns inside the
                // switch.
                db.DbClose();
            }
        }
        #endregion

        /// <summary>
        /// Attached in prepareSalesReport to the viewer's TotalPageNumber property, so it fires
        /// whenever the page total changes, not only on the first render.
        /// </summary>
        private void OnPageCountChanged(object sender, EventArgs e)
        {
            preparePDF();
        }

        /// <summary>
        /// The name comes from today's date without zero padding: month 3 and day 7 give "3.7."
        /// followed by the year and ".pdf". Nothing is exported when the daily email is off, even
        /// though page-count changes still reach this method.
        /// </summary>
        void preparePDF()
        {
            if (Global.AutoSalesEmailReport == "1") // if checked Daily sales report by email.
            {
                pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + ".pdf";
                createPDF();
            }
        }

        /// <summary>
        /// Exports the current report to the PDF folder beside the executable, creating the folder
        /// on first use. pdfFileName must hold a bare file name on entry and is replaced by the
        /// full path before Export runs, so after an export error it already names a file that may
        /// not exist. preparePDF resets it before every call.
        /// </summary>
        void createPDF()
        {
            try
            {
                string appDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                if (!Directory.Exists(appDir + "\\PDF"))
                {
                    Directory.CreateDirectory(appDir + "\\PDF");
                }
                appDir = appDir + "\\PDF\\" + pdfFileName;
                DiskFileDestinationOptions dfdo = new DiskFileDestinationOptions();
                PdfRtfWordFormatOptions pdfFormatOption = new PdfRtfWordFormatOptions();
                dfdo.DiskFileName = appDir;
                pdfFileName = appDir;
                ExportOptions exportOption = report.ExportOptions;
                exportOption.ExportDestinationType = ExportDestinationType.DiskFile;
                exportOption.ExportFormatType = ExportFormatType.PortableDocFormat;
                exportOption.DestinationOptions = dfdo;
                exportOption.FormatOptions = pdfFormatOption;
                report.Export();
            }
            catch (Exception exp)
            {
                System.Windows.MessageBox.Show(exp.ToString());
            }
        }

        /// <summary>
        /// Mails the day's PDF to the company's own address taken from pos.company.
        /// </summary>
        void sendSalesReport()
        {
            Company aCompany = pos.company;
            sendEmail2(aCompany.Company_name, aCompany.Company_email);
        }

        /// <summary>
        /// Sends one HTML-flagged message with the PDF at pdfFileName attached and no body text,
        /// using the SMTP host, port, account and password from PosSystemConfig with SSL on; the
        /// sender is the SMTP account itself. Any failure, including a missing PDF, shows one
        /// message box.
        /// </summary>
        void sendEmail2(string parCustomerName, string parEmail)
        {
            MailMessage mailMessage = new MailMessage();
            try
            {
                SmtpClient mailClient = new SmtpClient();

                mailClient.Host = PosSystemConfig.Smtp;
                mailClient.EnableSsl = true;
                // Convert.ToInt16 accepts at most 32767, so a configured port above that throws
                // OverflowException into the catch.
                mailClient.Port = Convert.ToInt16(PosSystemConfig.SmtpPort);
                mailMessage.From = new MailAddress(PosSystemConfig.SmtpId);
                mailMessage.To.Add(parEmail);
                mailMessage.Subject = "Summary Report";

                mailMessage.IsBodyHtml = true;

                // The PDF goes as an attachment with content type application/pdf.
                Attachment pdfAttachment = new Attachment(pdfFileName, "application/pdf");
                mailMessage.Attachments.Add(pdfAttachment);

                NetworkCredential networkCredential = new NetworkCredential();
                networkCredential.UserName = PosSystemConfig.SmtpId;
                networkCredential.Password = PosSystemConfig.SmtpPwd;
                mailClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                mailClient.Credentials = networkCredential;
                mailClient.Send(mailMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show("sendEmail() : " + ex.Message);
            }
            finally
            {
                // Disposing the MailMessage also disposes its attachments, which releases the open
                // handle on the PDF file.
                mailMessage.Dispose();
            }
        }

        /// <summary>
        /// Writes Global.AutoSalesEmailSentDate, the text form of DateTime.Now set just before,
        /// into the 'Auto Email Sent Date' row of the systems table. If DbConnect returns false
        /// nothing is written, yet the in-memory date set by dt1Min_Tick still blocks another send
        /// today.
        /// </summary>
        void updateSentDateToDB()
        {
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string qryStr = "";
                    qryStr = "UPDATE systems SET system_configure_value = '" + Global.AutoSalesEmailSentDate + "' WHERE system_configure_name = 'Auto Email Sent Date'";
                    db.DbCommand(qryStr);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error: UpdatePosSystemConfigToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// Runs the backup dialog first, then releases each configured OPOS device and line display
        /// that exists, calls SalonDB.Service.GetServiceInfo with a fresh list when
        /// UseCloudingReport is "1", and shuts the application down. An exception from any of these
        /// steps shows an error and leaves the application running.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // backup_database catches its own errors, so a failed backup does not stop the
                // shutdown.
                backup_database();

                if (Global.AvailOposCashDrawer)
                {
                    if (pos.cashDrawer != null)
                    {
                        pos.cashDrawer.unloadCashDrawer();
                    }
                }
                if (Global.AvailOposReceiptPrinter)
                {
                    if (pos.receiptPrint != null)
                    {
                        pos.receiptPrint.unloadReceiptPrint();
                    }
                }
                // UseLineDisplay is compared with "On", while the other switches here use "1" or
                // booleans.
                if (Global.UseLineDisplay == "On")
                {
                    if (pos.lineDisplay != null)
                    {
                        pos.lineDisplay.UnloadLineDisplay();
                    }
                }
                if (Global.UseCloudingReport == "1")
                {
                    
                        SalonDB.Service aService = new SalonDB.Service();
                        var serviceList = new List<SalonDB.Service>();
                        aService.GetServiceInfo(serviceList);
                }

                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnClose_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        void sendSummaryToEmail()
        {
            DateTime thisDay = DateTime.Now;
            if (thisDay.Hour >= 0)
            {

            }
        }

        /// <summary>
        /// Makes sure the folder for the current weekday exists under DB_Backup_Location, then
        /// opens dlgBackup modally. Any exception, including one from the dialog, shows a generic
        /// message without its detail.
        /// </summary>
        private void backup_database()
        {
            try
            {
                DateTime time = DateTime.Now;
                // Every DayOfWeek value has a case and each passes the English day name, so folder
                // names do not follow the computer's language.
                switch (time.DayOfWeek)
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
                dlgBackup dlg = new dlgBackup();
                dlg.ShowDialog();
            }
            catch (Exception)
            {
                MyMessageBox.Show("Backup Error!", "Error ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The trailing backslash makes Path.GetDirectoryName return the day folder itself:
        /// location X:\Backups with "Monday" gives X:\Backups\Monday. CreateDirectory also creates
        /// the location folder when it is missing.
        /// </summary>
        private void checkFolder(string strDayOfWeek)
        {
            string backupFilePath = Global.DB_Backup_Location + @"\" + strDayOfWeek + @"\";
            if (!Directory.Exists(Path.GetDirectoryName(backupFilePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(backupFilePath));
            }
        }

        /// <summary>
        /// Deletes any earlier GlobalCleaner.bak in the weekday folder, then runs a BACKUP DATABASE
        /// statement with the target path as a parameter on a new connection to
        /// DB_REMOTE_CONNECT_INFO. The SQL Server instance writes the file, so the path is resolved
        /// on that server's machine, while the delete works on the local file system. Errors show
        /// the full exception text.
        /// </summary>
        private void backupDB(string strDayOfWeek)
        {
            try
            {
                string backupFilePath = Global.DB_Backup_Location + @"\" + strDayOfWeek + @"\GlobalCleaner.bak";
                if (File.Exists(backupFilePath))
                {
                    File.Delete(backupFilePath);
                }
                string backupStr = "Backup database GlobalCleaner to disk = @backupFilePath";
                SqlConnection sqlConn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlCommand sqlCommand = new SqlCommand(backupStr, sqlConn);
                sqlCommand.Parameters.AddWithValue("@backupFilePath", backupFilePath);
                sqlCommand.Connection.Open();
                sqlCommand.ExecuteNonQuery();
                sqlConn.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Opens ManagementWindow only when PasswordWindow closes with DialogResult true. That
        /// window becomes Application.Current.MainWindow and is shown without blocking, so this
        /// menu stays open underneath it.
        /// </summary>
        private void btnManagement_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // first show password window
                PasswordWindow aPasswordWindow = new PasswordWindow();
                aPasswordWindow.pos = pos;
                aPasswordWindow.CheckWhat = (int)PasswordWindow.ButtonPW.Management;
                aPasswordWindow.ShowDialog();
                if (aPasswordWindow.DialogResult == true)
                {
                    ManagementWindow aManagementWindow = new ManagementWindow();
                    Application.Current.MainWindow = aManagementWindow;
                    aManagementWindow.pos = pos;
                    aManagementWindow.Show();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnManagement_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Picks the sale window by the primary screen's pixel width: 1600 or wider gets
        /// SalesWindowFHD, narrower gets SalesWindow, so 1920 goes to the first and 1366 to the
        /// second. Both are modal and owned by this window.
        /// </summary>
        private void btnSale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Check a current resolution
                int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                if (width >= 1600) // HD resolution
                {
                    SalesWindowFHD saleWindowFHD = new SalesWindowFHD();
                    saleWindowFHD.pos = pos;
                    saleWindowFHD.Owner = this;
                    saleWindowFHD.ShowDialog();
                }
                else
                {
                    SalesWindow saleWindow = new SalesWindow();
                    saleWindow.pos = pos;
                    saleWindow.Owner = this;
                    saleWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSale_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the clock-in/out window modally with the shared pos.
        /// </summary>
        private void btnClockInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeClockInOutWindow empClockWindow = new EmployeeClockInOutWindow();
                empClockWindow.pos = pos;

                empClockWindow.ShowDialog();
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
        /// Same 1600-pixel width rule as btnSale_Click, choosing AppointWindowFHD or
        /// AppointmentWindow; unlike the sale windows these are given no Owner.
        /// </summary>
        private void btnAppointment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Check a current resolution
                int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                if (width >= 1600) // HD resolution
                {
                    AppointWindowFHD appWindowFHD = new AppointWindowFHD();
                    appWindowFHD.pos = pos;
                    appWindowFHD.ShowDialog();
                }
                else
                {
                    AppointmentWindow appWindow = new AppointmentWindow();
                    appWindow.pos = pos;
                    appWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region Button Event

        /// <summary>
        /// Asks for a card swipe, then opens CheckCardWindow only when the swiped account number
        /// matches a gift card or a reward card in pos's lists. A cancelled swipe (null card or
        /// empty number) returns silently, and an unknown number shows "Card does not exist.".
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PopupSwipeCardWindow popupWindow = new PopupSwipeCardWindow();
                popupWindow.pos = this.pos;
                popupWindow.title = "SWIPE CARD";
                popupWindow.message = "Please swipe card to check the balance.";
                popupWindow.ShowDialog();
                if (popupWindow.newCard == null || String.IsNullOrEmpty(popupWindow.newCard.CardAccountNumber))    // card from PopupSwipeCardWindow.
                {
                    return;
                }
                if ((pos.giftcardList.Find(x => x.GiftCard_id == popupWindow.newCard.CardAccountNumber) == null)
                    && (pos.rewardcardList.Find(x => x.RewardCard_id == popupWindow.newCard.CardAccountNumber) == null))
                {
                    MyMessageBox.Show("Card does not exist.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                CheckCardWindow checkCardWindow = new CheckCardWindow();
                checkCardWindow.pos = pos;
                checkCardWindow.cardNumber = popupWindow.newCard.CardAccountNumber;
                checkCardWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCheck_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// CallerIDWindow receives pos through its constructor and is shown modally.
        /// </summary>
        private void CallerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerIDWindow aCallID = new CallerIDWindow(pos);
                aCallID.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : CallerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        /// <summary>
        /// Repeats the drawer checks from btnCashDrawer_Click on the worker thread before calling
        /// openCashDrawer; its message boxes are raised from that thread, not from the UI thread.
        /// </summary>
        private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (Global.AvailOposCashDrawer)
                {
                    if (pos.cashDrawer != null)
                    {
                        pos.cashDrawer.openCashDrawer();
                    }
                    else
                    {
                        MyMessageBox.Show("Cash Drawer cannot open. Please check the cash drawer and/or receipt printer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Requires the drawer password, then opens a Windows drawer directly through the receipt
        /// printer, starts the OPOS worker, or reports that there is no drawer. The Windows path
        /// wins when both kinds are flagged, the same priority Window_Loaded uses.
        /// </summary>
        private void btnCashDrawer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordWindow pwWindow = new PasswordWindow();
                pwWindow.pos = pos;
                pwWindow.CheckForOpenDrawer = (int)PasswordWindow.ButtonPW.OpenDrawer;
                pwWindow.ShowDialog();

                if (pwWindow.DialogResult == true)
                {
                    if (Global.AvailWinCashDrawer)
                    {
                        //Check Printer for windows cash drawer
                        if (String.IsNullOrEmpty(Global.ReceiptPrinterName))
                        {
                            // With no printer name stored, a ReceiptPrinter is built with the
                            // empty name and the full name of its ReceiptPrintDialog's queue is
                            // saved in Global.ReceiptPrinterName, so later presses reuse that
                            // printer.
                            ReceiptPrinter printer = new ReceiptPrinter(Global.ReceiptPrinterName);
                            Global.ReceiptPrinterName = printer.ReceiptPrintDialog.PrintQueue.FullName;
                        }

                        // The device is opened, the drawer kicked and the device closed again
                        // within this one press.
                        UsbCashDrawer usbCashDrawer = new UsbCashDrawer(Global.ReceiptPrinterName);
                        usbCashDrawer.OpenDevice();
                        usbCashDrawer.OpenCashDrawer();
                        usbCashDrawer.CloseDevice();
                    }
                    else if (Global.AvailOposCashDrawer)
                    {
                        if (pos.cashDrawer != null)
                        {
                            // Pressing again while the previous run is still busy makes
                            // RunWorkerAsync throw InvalidOperationException, which the catch
                            // below shows.
                            _bgWorkerCashDrawer.RunWorkerAsync(5000);
                        }
                        else
                        {
                            MyMessageBox.Show("Cash Drawer cannot open. Please check the cash drawer and/or receipt printer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("There is no cash drawer.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCashDrawer_Click", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void btnSendEmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false result from Util.sendEmail ends here silently; only true shows the
                // success box, and SMTP errors get their own caption.
                if (Util.sendEmail() == false)
                {
                    return;
                }
                MyMessageBox.Show("Email Sent - Success.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                MyMessageBox.Show(ex.Message, "Email Sent - Error.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSendEmail_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// button1_Click and button1_Click_1 do the same thing: open PopupGetColorWindow modally.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popGetColor = new PopupGetColorWindow();
            popGetColor.ShowDialog();
        }

        private void button1_Click_1(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow popGetColor = new PopupGetColorWindow();
            popGetColor.ShowDialog();
        }

        /// <summary>
        /// Sends one fixed HTML message through the Email helper with the server, port, SSL flag,
        /// addresses and empty credentials written in this method, attaching a file from a fixed
        /// local path; the subject and body carry the current time.
        /// </summary>
        private void BtnSendingEmail_Click(object sender, RoutedEventArgs e)
        {
            string smtpId = "";
            string smtpPwd = "";

            string mailServer = "smtp.gmail.com";
            int mailPort = 587;
            bool useSsl = true;
            string toEmail = "sender@mailhost.example";
            string fromEmail = "test@test.com";
            string emailSubject = "TEST " + DateTime.Now.ToString();
            string emailMsg = @"<h1>Write some HTML code here</h1><br /><h2>" + DateTime.Now.ToString() + @"</h2>" + @"<h3>한글 입력</h3>";

            Email email = new Email(smtpId, smtpPwd, mailServer, toEmail, fromEmail, emailSubject, emailMsg, mailPort, useSsl);
            email.AttachFile(@"D:\Test.jpg");
            email.SendEmailHtml();
        }

        private void BtnMakingEmail_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// This and the following handlers each open one messaging, list or password window
        /// modally; those that take pos receive it through their constructor.
        /// </summary>
        private void BtnSmith_Click(object sender, RoutedEventArgs e)
        {
            EmailWindowSmith emailWindow = new EmailWindowSmith();
            emailWindow.ShowDialog();
        }

        private void BtnRichEd_Click(object sender, RoutedEventArgs e)
        {
            EmailWindowRichEx emailWindow = new EmailWindowRichEx(pos);
            emailWindow.ShowDialog();
        }

        private void BtnCarrier_Click(object sender, RoutedEventArgs e)
        {
            SmsCarrierWindow smsWindow = new SmsCarrierWindow(pos);
            smsWindow.ShowDialog();
        }

        private void BtnSMS_Click(object sender, RoutedEventArgs e)
        {
            SmsWindow smsWindow = new SmsWindow(pos);
            smsWindow.ShowDialog();
        }

        private void BtnHoldList_Click(object sender, RoutedEventArgs e)
        {
            SalesOnHoldListWindow OnHoldListWindow = new SalesOnHoldListWindow(pos);
            OnHoldListWindow.ShowDialog();
        }

        private void BtnChangeAdminPwd(object sender, RoutedEventArgs e)
        {
            PopupChangePasswordWindow PopupChangePwdWindow = new PopupChangePasswordWindow(pos);
            PopupChangePwdWindow.ShowDialog();

        }

        private void BtnCustomerFilter_Click(object sender, RoutedEventArgs e)
        {
            CustomerListConditionWindow CustomerListCondition = new CustomerListConditionWindow(pos);
            CustomerListCondition.ShowDialog();
        }

        /// <summary>
        /// Opens PopupGetMessageWindow with its title set; the text entered there is not read back
        /// here.
        /// </summary>
        private void BtnPopupGetMessageWindow_Click(object sender, RoutedEventArgs e)
        {
            PopupGetMessageWindow PopupGetMsgWindow = new PopupGetMessageWindow();
            PopupGetMsgWindow.titleName = "Enter Change Reason";
            PopupGetMsgWindow.ShowDialog();
        }

        /// <summary>
        /// Calls pos.LoadAllLists; a false result ends silently and true shows "Complete".
        /// </summary>
        private void BtnRealoadAll_Click(object sender, RoutedEventArgs e)
        {
            var isLoaded = pos.LoadAllLists();
            if (!isLoaded)
            {
                return;
            }
            MyMessageBox.Show("Complete");
        }

        /// <summary>
        /// Opens AppointmentWindow with the "NoCallerID" argument and without blocking, so several
        /// can be open at once.
        /// </summary>
        private void BtnCallerIDAppointmentWindow_Click(object sender, RoutedEventArgs e)
        {
            AppointmentWindow AppointmentWindow = new AppointmentWindow("NoCallerID");
            AppointmentWindow.pos = pos;
            AppointmentWindow.Show();
        }

        /// <summary>
        /// Opens rCreditCardTip modally with the shared pos.
        /// </summary>
        private void CardTip_Click(object sender, RoutedEventArgs e)
        {
            rCreditCardTip CardTip = new rCreditCardTip();
            CardTip.pos = pos;
            CardTip.ShowDialog();
        }

        /// <summary>
        /// Runs on a worker thread started from Window_Activated. It stops at once when
        /// AutoEmailAppoint is 0, when the SMTP account does not look like an address, or when the
        /// last run is under a day old. Otherwise it loads appointments between the start of
        /// tomorrow and the start of the day after, records the run time, and mails a reminder to
        /// each customer with a usable address.
        /// </summary>
        private void sendAppointmentEmailAuto()
        {
            try
            {
                if (PosSystemConfig.AutoEmailAppoint == 0)
                {
                    return;
                }

                // The account must be at least 5 characters and contain '@'; it serves both as the
                // sender address and as the SMTP user name below.
                if (PosSystemConfig.SmtpId.Length < 5 || !PosSystemConfig.SmtpId.Contains("@"))
                {
                    return;
                }

                TimeSpan ts = DateTime.Now - PosSystemConfig.AppointmentEmailSendDate;

                // Skips if the last run was under 24 hours ago. The date is updated once the rows
                // are fetched, before any email is sent, so a failed send is not repeated.
                if (ts.TotalDays < 1)
                {
                    return;
                }

                // Date-only strings, so BETWEEN covers midnight tomorrow through midnight the day
                // after, inclusive. Example: a run at 15:00 on a Monday covers Tuesday 00:00 to
                // Wednesday 00:00, so all Tuesday appointments plus any starting exactly at
                // Wednesday midnight.
                string appointDay1 = DateTime.Now.AddDays(1).ToShortDateString();
                string appointDay2 = DateTime.Now.AddDays(2).ToShortDateString();

                // The status and time filters sit in the INNER JOIN's ON clause, which for an
                // inner join narrows rows exactly as a WHERE would; only appointments with status
                // 'appointment' get a reminder.
                string sqlQuery = "SELECT  Customers.customer_first_name, Customers.customer_last_name, Customers.customer_mobile, Customers.customer_email as Customer_Email, "
                    + " Customers.MobileCarrierId, Customers.MobileCarrierName, Customers.MobileCarrierUrl,"
                    + " appointments.appointment_id, appointments.appointment_subject, appointments.appointment_customer_id, "
                    + " appointments.appointment_start_time as Appoint_Time, appointments.appointment_end_time, appointments.appointment_make_time, appointments.appointment_status, "
                    + " appointments.appointment_waiting_time, "
                    + " appointments.appointment_employee_name, appointments.appointment_customer_name as Custmer_Name "
                    + " FROM appointments INNER JOIN Customers ON appointments.appointment_customer_id = Customers.customer_id "
                    + " AND appointments.appointment_status = 'appointment' "
                    + " AND appointments.appointment_start_time BETWEEN @appointDay1 AND @appointDay2";

                // A new SqlConnection on DB_REMOTE_CONNECT_INFO; Fill opens it and closes it again
                // because it was closed beforehand.
                SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlCommand sqlCommand = new SqlCommand(sqlQuery, conn);
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.Parameters.AddWithValue("@appointDay1", appointDay1);
                sqlCommand.Parameters.AddWithValue("@appointDay2", appointDay2);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                pos.posSystemConfig.UpdatePosOneValueSystemConfigToDB("Appointment Email Sent Date", DateTime.Now.ToString());
                PosSystemConfig.AppointmentEmailSendDate = DateTime.Now;

                string Name = "";
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        // A customer address needs more than 5 characters and an '@'; rows failing
                        // this are skipped without notice.
                        if (dataSet.Tables[0].Rows[i]["Customer_Email"].ToString().Length > 5 && dataSet.Tables[0].Rows[i]["Customer_Email"].ToString().Contains("@"))
                        {
                            Company aCompany = pos.company;
                            // A new SmtpClient and MailMessage are built for every customer, with
                            // the same server settings read from PosSystemConfig each time.
                            SmtpClient mailClient = new SmtpClient();
                            MailMessage mailMessage = new MailMessage();
                            Name = dataSet.Tables[0].Rows[i]["customer_first_name"].ToString() + " " + dataSet.Tables[0].Rows[i]["customer_last_name"];
                            mailMessage.To.Add(dataSet.Tables[0].Rows[i]["Customer_Email"].ToString());
                            mailMessage.From = new MailAddress(PosSystemConfig.SmtpId);
                            mailMessage.Subject = "Appointment Reminder : " + aCompany.Company_name;
                            mailMessage.Body = " Dear " + Name + ", <br><br>";

                            mailMessage.Body = mailMessage.Body + " This is a reminder that you have an appointment with us on " + dataSet.Tables[0].Rows[i]["Appoint_Time"].ToString() + " and we look forward to seeing you then. <br><br>";

                            mailMessage.Body = mailMessage.Body + " Sincerely, <br><br>";

                            mailMessage.Body = mailMessage.Body + aCompany.Company_name + "<br>";

                            // The company phone is split 3-3-rest: "0123456789" becomes
                            // "012-345-6789". A phone shorter than six characters makes Substring
                            // throw, and the outer catch then ends the whole run, so later
                            // customers get no reminder that day.
                            mailMessage.Body = mailMessage.Body + aCompany.Company_phone.Substring(0, 3) + "-" +
                                aCompany.Company_phone.Substring(3, 3) + "-" +
                                aCompany.Company_phone.Substring(6) + "<br>";

                            mailMessage.IsBodyHtml = true;
                            mailClient.Host = PosSystemConfig.Smtp;
                            mailClient.EnableSsl = true;
                            mailClient.Port = Convert.ToInt32(PosSystemConfig.SmtpPort);
                            NetworkCredential networkCredential = new NetworkCredential();
                            networkCredential.UserName = PosSystemConfig.SmtpId;
                            networkCredential.Password = PosSystemConfig.SmtpPwd;
                            mailClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                            mailClient.Credentials = networkCredential;
                            // Sends run synchronously one customer after another; a failure for
                            // one recipient goes to the outer catch and stops the rest.
                            mailClient.Send(mailMessage);
                        }
                    }
                }



            }
            catch (Exception ex) { MessageBox.Show("Sending Email Error : " + ex.ToString()); }

        }

        /// <summary>
        /// 0 when no reminder thread runs and 1 while one does; changed only through Interlocked in
        /// Window_Activated.
        /// </summary>
        private int reminderThreadRunning;

        private void Window_Activated(object sender, EventArgs e)
        {
            // Activated fires every time the window regains focus, for example after each child
            // dialog closes. Each time starts a new thread unless one is still running. It is a
            // foreground thread, so it keeps the process alive until it finishes, even after Shutdown.
            if (Interlocked.CompareExchange(ref reminderThreadRunning, 1, 0) != 0)
            {
                return;
            }
            new Thread(() =>
            {
                try
                {
                    sendAppointmentEmailAuto();
                }
                finally
                {
                    // Resets the gate even if sendAppointmentEmailAuto throws, so the next
                    // activation can start a new run.
                    Interlocked.Exchange(ref reminderThreadRunning, 0);
                }
            }).Start();
        }

        /// <summary>
        /// Reads Order_ID and Total from the Orders table of the MySQL database through
        /// MysqlConnection.Instance and writes each pair to the console. DatabaseName is set before
        /// IsConnect; nothing runs when IsConnect returns false, and the finally closes the
        /// connection after reading.
        /// </summary>
        private void btnOrders_Click(object sender, RoutedEventArgs e)
        {
            MysqlConnection conn = MysqlConnection.Instance();
            conn.DatabaseName = "evsarel_nailreport";

            if (conn.IsConnect())
            {
                string query = "SELECT Order_ID,Total FROM Orders";

                try
                {
                    //Create Command
                    MySqlCommand cmd = new MySqlCommand(query, conn.Connection);

                    //Create a data reader and Execute the command
                    using (MySql.Data.MySqlClient.MySqlDataReader dataReader = cmd.ExecuteReader())
                    {
                        //Read data
                        while (dataReader.Read())
                        {
                            // Output goes to the console, not to the window.
                            string sOrderID = dataReader.GetString(0);
                            string sTotal = dataReader.GetString(1);
                            Console.WriteLine(sOrderID + "," + sTotal);
                        }
                    }
                }
                finally
                {
                    //close Connection
                    conn.Close();
                }
            }

        }

        /// <summary>
        /// Always opens the standard AppointmentWindow modally, whatever the screen width; its
        /// error caption names btnAppointment_Click.
        /// </summary>
        private void btnAppointmentHD_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Check a current resolution
                int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                AppointmentWindow appWindow = new AppointmentWindow();
                appWindow.pos = pos;
                appWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Closes the credit-card batch on the payment terminal through PosLink. After the MID
        /// check it starts the wait form on its own thread, sends the batch request, waits until
        /// the wait form is visible and hides it, then handles the result. On OK with credit data
        /// it prints the batch slip, tags stored transactions with the batch number, logs the total
        /// and saves LastBatchDateTime; timeout and other codes only show a message.
        /// </summary>
        private void performAutoBatchClose()
        {
            // For FIRST DATA, a stored terminal MID other than "0000" must equal midNumber, or the
            // batch is refused before the terminal is contacted. Example: midNumber 1111 with
            // terminal MID 2222 stops here, while terminal MID "0000" always passes.
            if (Global.CreditCardProcessor == "FIRST DATA" && PosSystemConfig.terminalMidNumber != "0000" && PosSystemConfig.midNumber != PosSystemConfig.terminalMidNumber)
            {
                MyMessageBox.Show("Your MID Number is not correct. " + PosSystemConfig.midNumber + " : " + PosSystemConfig.terminalMidNumber, MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            PosLink poslink = new PosLink();

            CommSetting commSetting = new CommSetting();

            // Port, address and timeout come from the global card settings.
            commSetting.DestPort = Global.CreditCardPort;
            commSetting.DestIP = Global.CreditCardIPAddress;
            commSetting.TimeOut = Global.CreditCardTimeOut;
            commSetting.CommType = "UART";
            commSetting.SerialPort = "COM4";
            commSetting.BaudRate = "9600";

            // The last CommType assignment wins, so the request goes over TCP to DestIP and
            // DestPort; the serial port and baud-rate values stay set on the object.
            commSetting.CommType = "TCP";

            poslink.CommSetting = commSetting;

            BatchRequest batchRequest = new BatchRequest();
            batchRequest.TransType = 1;                   // batch close
            batchRequest.Timestamp = "";

            iThreadRunFlag = 0;                                         // ativate wait message box
            // The form gets its own STA thread because ShowDialog blocks the thread it runs on,
            // while ProcessTrans must run meanwhile on this one.
            Thread waitFormThread = new Thread(showWaitForm);
            waitFormThread.TrySetApartmentState(ApartmentState.STA);
            waitFormThread.Start();
            // Spins until the thread has started, then yields a millisecond before the terminal
            // request.
            do
            {
            }
            while (waitFormThread.IsAlive == false);
            Thread.Sleep(1);

            poslink.BatchRequest = batchRequest;
            // The result is only examined after the wait form is hidden below.
            ProcessTransResult result = poslink.ProcessTrans();

            // ProcessTrans can return before showWaitForm() has reached ShowDialog. This loop waits for
            // showWaitForm() to set iThreadRunFlag to 1, so that Hide is never called ahead of ShowDialog.
            do
            {
            }
            while (iThreadRunFlag != 1);             // wait until wait form will be active
            // After the flag, a 100 ms pause and then a poll on Visible wait until the dialog is
            // actually on screen, or the form has been disposed, before Hide is called.
            Thread.Sleep(100);
            while (!batchWaitForm.Visible && !batchWaitForm.IsDisposed)
            {
                Thread.Sleep(1);
            }

            // dt1Min_Tick calls this method on the UI thread, so Invoke runs the lambda at once on
            // that same thread; the two catches absorb a form that is disposed or cannot be hidden
            // in its current state.
            this.Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    batchWaitForm.Hide();
                }
                catch (ObjectDisposedException) { } // signed object dispose process but it does not affect to running.
                catch (System.InvalidOperationException) { }
            }));                    // to hide Wait Form

            if (result.Code == ProcessTransResultCode.OK)                  // if getting OK code
            {
                BatchResponse batchResponse = poslink.BatchResponse;
                // Success needs a response with a non-null ResultCode and a CreditCount other than
                // "". An empty CreditCount shows "No Batch Data.", a null response or null
                // ResultCode shows the unknown-error box, and neither case updates
                // LastBatchDateTime.
                if (batchResponse != null &&batchResponse.ResultCode!=null && batchResponse.CreditCount!="" )
                {

                    // Printing comes before the database update and the log, and printBatchClose
                    // catches its own errors, so a printing failure does not stop them.
                    this.printBatchClose(batchResponse.BatchNum, batchResponse.CreditCount, batchResponse.CreditAmount);
                    updateBatchNum(batchResponse.BatchNum, batchResponse.MID);

                    // write logfile
                    decimal totalAmount = System.Convert.ToDecimal(batchResponse.CreditAmount) * new decimal(1, 0, 0, false, 2);
                    // new decimal(1, 0, 0, false, 2) is 0.01, so CreditAmount "12345" is logged as
                    // 123.45; InvariantCulture keeps a point as the decimal separator whatever the
                    // computer's culture.
                    SalonDB.Util.writeLogToFile(DateTime.Now + " --- AutoBatch : " + batchResponse.BatchNum + ", Amount : " + totalAmount.ToString("0.00", CultureInfo.InvariantCulture));

                    // Storing the batch time makes the date check in dt1Min_Tick stop further
                    // automatic batches today; UpdatePosSystemConfigToDB(null, null) then writes
                    // it through pos.posSystemConfig.
                    Global.LastBatchDateTime = DateTime.Now.ToString();
                    if (!pos.posSystemConfig.UpdatePosSystemConfigToDB(null, null))
                    {
                        MyMessageBox.Show("Failed!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
                else
                {
                    if (batchResponse != null && batchResponse.CreditCount == "")
                    {
                        MyMessageBox.Show("No Batch Data.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("Unknown error: bg.BatchResponse is null.");
                    }

                    return;
                }
            }
            else if (result.Code == ProcessTransResultCode.TimeOut)        // if timed out
            {
                MessageBox.Show("Action Timeout.");
            }
            else
            {
                MessageBox.Show(result.Msg + " PAX Batch Error - Error Processing Manage");
            }
        }
        private void updateBatchNum(string parBatchNum, string parMIDNumber)
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                conn.Open();
                SqlCommand sqlCommand = conn.CreateCommand();
                sqlCommand.CommandText = "Update CCTransactions set BatchNum=@BatchNum Where Message = 'OK' AND  BatchNum = '-1' AND TrDate < @TrDateTo AND TrDate > @TrDateFrom";
                sqlCommand.Parameters.Add("@BatchNum", System.Data.SqlDbType.VarChar);
                sqlCommand.Parameters["@BatchNum"].Value = parBatchNum;
                sqlCommand.Parameters.AddWithValue("@TrDateTo", DateTime.Now.ToString());
                // Example: a run at 23:00 covers TrDate after 23:00 five days earlier and before
                // 23:00 now; a row stamped exactly at either bound is left out.
                sqlCommand.Parameters.AddWithValue("@TrDateFrom", DateTime.Now.AddDays(-5).ToString());
                sqlCommand.ExecuteNonQuery();

                // Only the systems row changes here; PosSystemConfig.terminalMidNumber in memory
                // keeps its old value.
                if (Global.CreditCardProcessor == "FIRST DATA" && parMIDNumber != PosSystemConfig.terminalMidNumber)
                {
                    sqlCommand.CommandText = "UPDATE systems SET system_configure_value = @MIDNumber WHERE system_configure_name = 'Term MID Number'";
                    sqlCommand.Parameters.AddWithValue("@MIDNumber", parMIDNumber ?? string.Empty);
                    sqlCommand.ExecuteNonQuery();
                }
                // Errors show a message; the finally disposes the connection whether or not Close
                // was reached.
                conn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("updateBatchNum() : " + ex.Message.ToString());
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
        /// Thread body for the wait form. It writes 1 to iThreadRunFlag before ShowDialog, which
        /// lets performAutoBatchClose continue past its spin loop, and shows the dialog only when
        /// the shared form is undisposed and hidden; ShowDialog then blocks this thread while the
        /// form is shown modally.
        /// </summary>
        private void showWaitForm()
        {
            try
            {
                // Turns off, for the whole process, the Windows Forms check that raises an
                // exception when a control is used from a thread other than its own;
                // performAutoBatchClose later hides this form from the window's thread.
                global::System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                iThreadRunFlag = 1;
                // The same batchWaitForm instance is reused for every batch, so it is shown
                // only if it is still undisposed and hidden.
                if (batchWaitForm.IsDisposed == false && batchWaitForm.Visible == false)
                {
                    batchWaitForm.ShowDialog();
                }
            }
            catch (ObjectDisposedException)
            {
            } // signed object dispose process but it does not affect to running.
        }

        /// <summary>
        /// Prints a fixed-layout batch slip on the receipt printer named in
        /// Global.ReceiptPrinterName, using the ESC control strings from EscPrinterHelper: a large
        /// centred title, the current time on the right, the record count and total, then a paper
        /// cut.
        /// </summary>
        private void printBatchClose(string parBatchNo, string parTotalRecords, string parTotal)
        {
            // for thermal receit printer.
            try
            {
                // The total is scaled by 0.01 and formatted with two decimals, so "12345" becomes
                // "123.45". PadLeft(10) below right-aligns count and total in ten characters, e.g.
                // "    123.45". A total that is not a number throws here and nothing is printed.
                decimal totalAmount = Convert.ToDecimal(parTotal) * new decimal(1, 0, 0, false, 2);
                parTotal = totalAmount.ToString("0.00", CultureInfo.InvariantCulture);

                string printerName = Global.ReceiptPrinterName;

                #region thermal print EscInPrint
                string printStr = "";
                // The response and EDC lines are fixed text; only the record count and total vary
                // from one slip to the next.
                printStr = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Batch Report \n";
                string now = System.DateTime.Now.ToString();

                printStr = printStr + EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + now + "\n";

                printStr = printStr + EscPrinterHelper.escCenter;
                printStr = printStr + @"  ==========================================   " + "\n";
                printStr = printStr + @"   Response:                    SUCCESS" + "\n";
                printStr = printStr + @"   EDC:                          CREDIT" + "\n" + "\n";
                printStr = printStr + @"   *****************************************   " + "\n";
                printStr = printStr + @"   CREDIT Records:            " + parTotalRecords.PadLeft(10) + "\n";
                printStr = printStr + @"   CREDIT Total:              " + parTotal.PadLeft(10) + "\n";
                printStr = printStr + @"   *****************************************   " + "\n\n" + "\n";
                printStr = printStr + EscPrinterHelper.escCutPaperAfterFeed;
                printStr += "\n\n\n";
                EscPrinterHelper.PrintString(printerName, printStr);
                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show("SalesSummary-btnThermal() : -btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
