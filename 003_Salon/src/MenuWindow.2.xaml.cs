/*
 * Main menu window of the salon point-of-sale program. Its handlers open the sale, appointment,
 * management, card and messaging windows, and each one is handed the shared pos object, which the
 * caller must set before the window loads. Two automatic mail jobs run from here. A 5-second
 * DispatcherTimer renders today's employee sales summary in the Crystal Reports viewer, exports it
 * to PDF when the viewer's page count changes, and mails it to the company address once per day.
 * Each activation of the window starts a thread that mails tomorrow's appointment reminders at
 * most once per 24 hours. The fields readyReport, report and pdfFileName carry state from one step
 * of the report chain to the next, and closing goes through a backup dialog and device unloading
 * before shutdown.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SAPBusinessObjects.WPF.Viewer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using WpfScreenHelper;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Media.Imaging;
using System.IO;
using System.Net.Mail;
using Salon.Model;

namespace Salon
{
    /// <summary>
    /// MenuWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MenuWindow : System.Windows.Window
    {
        /// <summary>
        /// Shared POS context holding the company, devices and card lists. Window_Loaded reads
        /// pos.company, so pos must be assigned before the window is shown; otherwise the
        /// NullReferenceException is caught and only reported in a message box.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// Besides layout setup, the constructor shows the activation state in LblRunMode. Trial
        /// and expired modes get a label, a registered copy clears it, and any other RunMode value
        /// leaves the label as it was.
        /// </summary>
        public MenuWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);

            switch (ActivationDB.Global.RunMode)
            {
                case ActivationDB.TrialMaker.RunModes.trialing:
                    LblRunMode.Content = "Trial Mode";
                    break;

                case ActivationDB.TrialMaker.RunModes.expired:
                    LblRunMode.Content = "Expired";
                    break;

                case ActivationDB.TrialMaker.RunModes.registred:
                    LblRunMode.Content = "";
                    break;
            }
        }

        /// <summary>
        /// Created in Window_Loaded only when no Windows cash drawer is available but an OPOS
        /// drawer is, and it stays null otherwise. btnCashDrawer_Click reaches it only in that same
        /// OPOS-only branch.
        /// </summary>
        BackgroundWorker _bgWorkerCashDrawer;

        /// <summary>
        /// Drives the daily sales-report mail. Window_Loaded gives it a 5-second interval and
        /// starts it only when auto sales email is switched on.
        /// </summary>
        DispatcherTimer dt1Min;

        /// <summary>
        /// After preparePDF it holds only the date-based file name, and after createPDF the full
        /// path. sendEmail2 attaches whatever it holds at send time.
        /// </summary>
        private string pdfFileName = "";
        /// <summary>
        /// True from the tick that prepares the report until the tick that sends it. It keeps the
        /// report from being rebuilt on every tick inside the send window.
        /// </summary>
        private bool readyReport;

        /// <summary>
        /// Adjusts the menu to the configured hardware and options, then arms the sales-email
        /// timer. Any exception aborts the remaining steps, so a failure early on, such as pos not
        /// being set, also leaves the timer uncreated and no sales mail goes out in that session.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                lblCompanyName.Content = pos.company.Company_name;

                // Three outcomes. With a Windows cash drawer the button stays visible and no
                // worker is made. With only an OPOS drawer, a BackgroundWorker is prepared to open
                // it off the UI thread. With neither, the button is hidden.
                if (!SalonDB.Global.AvailWinCashDrawer)
                {
                    if (SalonDB.Global.AvailOposCashDrawer)
                    {
                        _bgWorkerCashDrawer = new BackgroundWorker() ;
                        _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                    }
                    else
                    {
                        this.btnCashDrawer.Visibility = System.Windows.Visibility.Hidden;
                    }
                }

                // The caller ID and credit card buttons follow their flags; Hidden still reserves
                // their layout space, unlike Collapsed.
                if (SalonDB.Global.UseCallerID)
                {
                    this.BtnCallerID.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.BtnCallerID.Visibility = System.Windows.Visibility.Hidden;
                }

                if (SalonDB.Global.CreditCardIntegration)
                {
                    this.BtnCreditCard.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.BtnCreditCard.Visibility = System.Windows.Visibility.Hidden;
                }

                // add background image
                string dirPath = System.IO.Directory.GetCurrentDirectory();
                // The image is looked up in the process's current working directory, not in the
                // executable's folder that DisplayReport and createPDF use. The two can differ
                // when the program is started from another folder.
                if (System.IO.File.Exists(dirPath + "/background.jpg"))
                {
                    this.Background = new ImageBrush(new BitmapImage(
                        new Uri(dirPath + "/background.jpg", UriKind.Absolute)));
                }

                //Auto sending sales email time
                dt1Min = new DispatcherTimer();
                dt1Min.Tick += dt1Min_Tick;
                dt1Min.Interval = TimeSpan.FromSeconds(5);

                // The timer is started only when emailing the sales report is turned on. The Tick
                // handler converts AutoSalesEmailTime to a time of day.
                if(SalonDB.Global.AutoSalesEmailReport == "1")
                {
                    // The flag is compared as the string "1", and it is read only here. Turning
                    // the option on later in the session has no effect until the window loads
                    // again.
                    dt1Min.Start();
                }


            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs every 5 seconds, and the window around the configured time is 60 seconds on each
        /// side. The first tick inside it builds the report once (guarded by readyReport); the
        /// first tick after it closes sends the mail, stamps the sent date and saves it. Example
        /// with 18:00: a tick at 17:59:02 (58 s away) prepares, ticks up to 18:00:57 do nothing
        /// more, and the tick at 18:01:02 (62 s away) sends.
        /// </summary>
        private void dt1Min_Tick(object sender, EventArgs e)
        {
            // After a send this holds DateTime.Now.ToString(), written below and saved by
            // updateSentDateToDB, so it parses back with the same current culture.
            DateTime sentDate = Convert.ToDateTime(SalonDB.Global.AutoSalesEmailSentDate);
            // The time of day from AutoSalesEmailTime is turned into its short time text and
            // joined to today's date, giving today's target moment.
            DateTime dtStopTime = Convert.ToDateTime(DateTime.Parse(DateTime.Now.ToShortDateString() + " " + Convert.ToDateTime(SalonDB.Global.AutoSalesEmailTime).ToShortTimeString()));
            // The absolute value makes a tick before the target and a tick after it count the same
            // distance.
            double compareSecond = Math.Abs((DateTime.Now - dtStopTime).TotalSeconds);

            // Comparing date strings limits the mail to once per calendar day. If no tick falls
            // inside the two-minute window, nothing is prepared and that day's mail is skipped,
            // because sending needs readyReport to be set first.
            if (sentDate.ToShortDateString() != DateTime.Now.ToShortDateString() && compareSecond < 60)
            {
                if (!readyReport)
                {
                    prepareSalesReport();
                    readyReport = true;
                }

            }

            else if (readyReport)
            {

                // Reached when the window has closed, or the stored date now matches today, while
                // a report is pending. The sent date is stamped and saved even when the mail
                // failed, since sendEmail2 catches its own errors, so a failed mail is not retried
                // that day.
                sendSalesReport();
                SalonDB.Global.AutoSalesEmailSentDate = DateTime.Now.ToString();
                updateSentDateToDB();
                // Cleared so that the next day's window can prepare again.
                readyReport = false;
            }

        }

        /// <summary>
        /// The loaded report is shared by DisplayReport, which replaces it on each run, and
        /// createPDF, which exports it. createPDF therefore depends on DisplayReport having set it
        /// first.
        /// </summary>
        private ReportDocument report;

        /// <summary>
        /// Sets up the viewer, fills it with today's data, then subscribes to changes of its total
        /// page number. The export to PDF happens in that handler, not here, once the viewer
        /// reports pages for the new source.
        /// </summary>
        private void prepareSalesReport()
        {
            // The side panel is hidden and zoom is set to 100 percent. With parameter reuse on, a
            // refresh keeps the parameter values supplied in DisplayReport.
            this.crystalReportsViewer.ViewerCore.ToggleSidePanel = Constants.SidePanelKind.None;
            this.crystalReportsViewer.ViewerCore.Zoom(100);
            this.crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;
            this.crystalReportsViewer.ViewerCore.EnableRefresh = true;
            this.crystalReportsViewer.Owner = this;

            DisplayReport();

            // Watches ViewerCore.TotalPageNumberProperty through its descriptor, so
            // OnPageCountChanged runs whenever the viewer's page count changes.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ViewerCore.TotalPageNumberProperty, typeof(ViewerCore));
            // The handler from an earlier prepare is removed first, so only one stays registered.
            dpd.RemoveValueChanged(this.crystalReportsViewer.ViewerCore, OnPageCountChanged);
            dpd.AddValueChanged(this.crystalReportsViewer.ViewerCore, OnPageCountChanged);
        }

        /// <summary>
        /// Selects the report layout. DisplayReport overwrites it with the employee summary before
        /// using it, so a value set from outside does not change the output.
        /// </summary>
        public SalonDB.Global.eReportType WhichReport = 0;

        #region DisplayReport
        /// <summary>
        /// Builds today's employee sales summary. It loads the .rpt file from the Reports folder
        /// beside the executable, fills today's orders and order_details into a typed SalonDataSet,
        /// totals the order rows in code, and hands the report and the totals (as parameters) to
        /// the viewer. Errors are shown in a message box.
        /// </summary>
        private void DisplayReport()
        {
            SalonDB.DB db = new SalonDB.DB();
            try
            {
                db.DbConnect();
                db.DbOpen();

                String sFilename = String.Empty;
                String sRptFile = String.Empty;

                DateTime dtNow = DateTime.Now;
                // The date range covers today from 00:00:00 to 23:59:59. The queries compare with
                // >= and <=, so rows stamped exactly at either bound are counted.
                DateTime startDate = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0, 0);
                DateTime endDate = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 23, 59, 59, 0);

                // Replaces the shared field, so createPDF exports whatever this run loaded.
                report = new ReportDocument();

                SalonDataSet ds = new SalonDataSet();

                // The executable's folder, not the working directory. A trailing slash is added so
                // file names can be appended directly.
                string curDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                curDirectory += "/";

                // Fixed to the employee summary, so the chain below loads
                // ReportSaleByEmployeeSummary.rpt and the parameter list further down is the
                // employee one.
                WhichReport = SalonDB.Global.eReportType.eSalesByEmployeeSummaryReport;

                if (WhichReport == SalonDB.Global.eReportType.eSalesByEmployeeSummaryReport)
                {
                    #region GettingReportFile

                    if (WhichReport == SalonDB.Global.eReportType.eSalesByEmployeeSummaryReport) // Summary
                    {
                        sRptFile = "ReportSaleByEmployeeSummary.rpt";
                    }
                    else if (WhichReport == SalonDB.Global.eReportType.eSalesByEmployeeSummaryListReport) // Detail
                    {
                        sRptFile = "ReportSaleByEmployeeDetail.rpt";
                    }
                    else if (WhichReport == SalonDB.Global.eReportType.eSalesByCustomerSummaryListReport) // Detail
                    {
                        sRptFile = "ReportSaleByCustomerSummary.rpt";
                    }
                    else if (WhichReport == SalonDB.Global.eReportType.eSalesByCustomerSummaryReport) // Detail
                    {
                        sRptFile = "ReportSaleByCustomerDetail.rpt";
                    }
                    else if (WhichReport == SalonDB.Global.eReportType.eSalesByCategoryReport)
                    {
                        sRptFile = "ReportSaleByCategoryDetail.rpt";
                    }

                    try
                    {
                        sFilename = curDirectory + "Reports/" + sRptFile;
                        // Load failures, such as a missing file, are thrown and caught below; the
                        // handler shows the message and returns before any query runs.
                        if (report != null && !string.IsNullOrEmpty(sFilename) )
                        {
                            report.Load(sFilename);
                        }
                        else
                        {
                            SalonDB.MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    #endregion


                    // Parameterised filters on datetime_payment use the bounds above. Rows with a
                    // null payment time never match a comparison in SQL, so they are left out.
                    SqlDataAdapter adapterOrders = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @startDate AND datetime_payment <= @endDate ", db.conn);
                    adapterOrders.SelectCommand.Parameters.AddWithValue("@startDate", startDate);
                    adapterOrders.SelectCommand.Parameters.AddWithValue("@endDate", endDate);
                    adapterOrders.Fill(ds.orders);

                    SqlDataAdapter adapterOrderDetails = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @startDate AND datetime_payment <= @endDate ", db.conn);
                    adapterOrderDetails.SelectCommand.Parameters.AddWithValue("@startDate", startDate);
                    adapterOrderDetails.SelectCommand.Parameters.AddWithValue("@endDate", endDate);
                    adapterOrderDetails.Fill(ds.order_details);

                    // The report reads its detail rows from the data set. The totals below reach
                    // it only as parameters.
                    report.SetDataSource(ds);

                    #region GettingSummary
                    double TotalQty = 0;
                    double SubTotal = 0;
                    double Tax = 0;
                    double Tip = 0;
                    double Commission = 0;
                    double Discount = 0;
                    double CashAmt = 0;
                    double CardAmt = 0;
                    double CheckAmt = 0;
                    double GiftCardAmt = 0;
                    double PointAmt = 0;
                    double VoidQty = 0;
                    double RefundQty = 0;
                    double VoidRefundQty = 0;
                    double VoidAmt = 0;
                    double RefundAmt = 0;
                    double VoidRefundAmt = 0;

                    foreach (DataRow dr in ds.orders.Rows)
                    {
                        // The item count adds service, product and gift-card quantities per order;
                        // 2 services, 1 product and 0 gift cards add 3.
                        TotalQty = TotalQty +
                                        Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]]) +
                                        Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]]) +
                                        Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);

                        SubTotal = SubTotal + Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                        Tax = Tax + Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                        Tip = Tip + Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);

                        Commission = Commission +
                                        Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]]) +
                                        Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);

                        Discount = Discount + Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);

                        // Cash counts what stayed in the drawer: tendered cash minus change.
                        // Tendering 50 with 7.50 change adds 42.50.
                        CashAmt = CashAmt +
                                        Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) -
                                        Convert.ToDouble(dr[ds.orders.Columns["change"]]);

                        CardAmt = CardAmt + Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                        CheckAmt = CheckAmt + Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                        GiftCardAmt = GiftCardAmt + Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                        PointAmt = PointAmt + Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);

                        // Convert.ToString turns a DBNull status into an empty string, so orders
                        // without a card status fall into none of the three groups. VOID SALE and
                        // VOID ACTIVE both count as voids, with the amount added as stored.
                        if ((Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE") ||
                            (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE"))
                        {
                            VoidQty = VoidQty + 1;
                            VoidAmt = VoidAmt + Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                        }

                        if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND")
                        {
                            RefundQty = RefundQty + 1;
                            // The amount is negated before it is added: a row whose
                            // payment_total_amount is -20 adds 20 to RefundAmt. The void-refund
                            // total below works the same way.
                            RefundAmt = RefundAmt + Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                        }

                        if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                        {
                            VoidRefundQty = VoidRefundQty + 1;
                            VoidRefundAmt = VoidRefundAmt + Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                        }
                    }

                    // Worked example: subtotal 100, tax 8 and tip 15 give gross 108 and total 123.
                    // Net income uses only cash, card and check payments minus tax, so cash 60,
                    // card 40, check 0 and tax 8 give 92. Gift-card and point payments are left
                    // out of it.
                    double GrossSale = SubTotal + Tax;
                    double Total = GrossSale + Tip;
                    double NetIncome = CashAmt + CardAmt + CheckAmt - Tax;

                    // The names are matched to the parameters defined in the .rpt file. The empty
                    // default would pass no parameters for any other report type.
                    String[] sName = new String[] { };

                    if (WhichReport == SalonDB.Global.eReportType.eSalesByEmployeeSummaryReport)
                    {
                        sName = new String[]{"FromDate","ToDate","Employee", 
                                             "pQty","pSubTotal","pTax","pGrossSales","pTip","pTotal",
                                             "pCommission","pDiscount","pNetIncome",
                                             "pPaidByGiftCard","pPaidByCash","pPaidByCreditCard","pPaidByPoint",
                                             "pVoidQty","pVoidAmount",
                                             "pRefundQty","pRefundAmount",
                                             "pVoidRefundQty","pVoidRefundAmount",
                                             "pTotalPoint", "pPaidByCheck"
                        };
                    }

                    // Each name becomes one ParameterField holding a single discrete value with
                    // HasCurrentValue set, so every listed parameter has a value when the viewer
                    // gets the list.
                    ParameterFields paramFields = new ParameterFields();
                    for (int i = 0; i < sName.Length; i++)
                    {
                        ParameterField paramField = new ParameterField();
                        ParameterDiscreteValue paramDValue = new ParameterDiscreteValue();
                        paramField.Name = sName[i];

                        // Quantities go out as numbers and money as currency. The date bounds are
                        // the same start and end used in the queries.
                        switch (sName[i])
                        {
                            case "FromDate":
                                paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                paramDValue.Value = startDate;
                                break;
                            case "ToDate":
                                paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                paramDValue.Value = endDate;
                                break;
                            case "Employee":
                                paramField.ParameterValueType = ParameterValueKind.StringParameter;
                                paramDValue.Value = "All Employees";
                                break;
                            case "Customer":
                                paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                paramDValue.Value = "All Customers";
                                break;

                            case "pQty":
                                paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                paramDValue.Value = TotalQty;
                                break;
                            case "pSubTotal":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = SubTotal;
                                break;
                            case "pTax":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = Tax;
                                break;
                            case "pGrossSales":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = GrossSale;
                                break;
                            case "pTip":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = Tip;
                                break;
                            case "pTotal":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                // The total subtracts point payments. With the figures above and
                                // 10 paid by points, pTotal is 113.
                                paramDValue.Value = Total - PointAmt;
                                break;

                            case "pCommission":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = Commission;
                                break;
                            case "pDiscount":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = Discount;
                                break;
                            case "pNetIncome":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = NetIncome;
                                break;


                            case "pPaidByGiftCard":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = GiftCardAmt;
                                break;
                            case "pPaidByCash":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = CashAmt;
                                break;
                            case "pPaidByCreditCard":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = CardAmt;
                                break;

                            case "pPaidByCheck":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = CheckAmt;
                                break;

                            case "pPaidByPoint":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = PointAmt;
                                break;



                            case "pVoidQty":
                                paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                paramDValue.Value = VoidQty;
                                break;
                            case "pVoidAmount":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = VoidAmt;
                                break;


                            case "pRefundQty":
                                paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                paramDValue.Value = RefundQty;
                                break;
                            case "pRefundAmount":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = RefundAmt;
                                break;

                            case "pVoidRefundQty":
                                paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                paramDValue.Value = VoidRefundQty;
                                break;
                            case "pVoidRefundAmount":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = VoidRefundAmt;
                                break;



                            // Carries the same PointAmt value as pPaidByPoint.
                            case "pTotalPoint":
                                paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                paramDValue.Value = PointAmt;
                                break;

                        }

                        paramField.CurrentValues.Add(paramDValue);
                        paramField.HasCurrentValue = true;
                        paramFields.Add(paramField);

                    }
                    #endregion
                    // The viewer gets both the document and its parameter values, and these are
                    // the values the reuse setting in prepareSalesReport keeps on refresh.
                    crystalReportsViewer.ViewerCore.ReportSource = report;
                    crystalReportsViewer.ViewerCore.ParameterFieldInfo = paramFields;
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                // The menu window stays open after a report error.
            }
            finally
            {
                // Also runs after the early returns on a failed load, because a return inside try
                // still passes through finally.
                db.DbClose();
            }
        }
        #endregion
        /// <summary>
        /// Fires on every change of the viewer's total page number, so the PDF can be written more
        /// than once for one report. Each write goes to the same dated file name.
        /// </summary>
        private void OnPageCountChanged(object sender, EventArgs e)
        {
            preparePDF();
        }

        /// <summary>
        /// Does nothing unless auto sales email is on. The name joins month, day and year with dots
        /// and no leading zeros, so month 3 and day 7 begin the name with "3.7.".
        /// </summary>
        private void preparePDF()
        {
            if (SalonDB.Global.AutoSalesEmailReport == "1")
            {
                #region Export to PDF
                // Resets pdfFileName to the bare name on each call. This drops the full path
                // createPDF stored last time, so the folder is never prefixed twice.
                pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + ".pdf";
                createPDF();
                #endregion

            }
        }

        /// <summary>
        /// Exports report into a PDF subfolder of the executable's folder, creating that folder
        /// when missing. The full path is stored back into pdfFileName for sendEmail2 to attach.
        /// Errors are shown with their full text, and an error before the path is stored leaves
        /// pdfFileName as the bare file name.
        /// </summary>
        private void createPDF()
        {
            try
            {
                string curDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                if (!Directory.Exists(curDirectory + "\\PDF"))
                {

                    Directory.CreateDirectory(curDirectory + "\\PDF");
                }

                curDirectory = curDirectory + "\\PDF\\" + pdfFileName;

                CrystalDecisions.Shared.DiskFileDestinationOptions diskDestOptions = new CrystalDecisions.Shared.DiskFileDestinationOptions();
                CrystalDecisions.Shared.PdfRtfWordFormatOptions pdfWordFormatOptions = new CrystalDecisions.Shared.PdfRtfWordFormatOptions();

                diskDestOptions.DiskFileName = curDirectory;
                pdfFileName = curDirectory;

                // Set the necessary values on the report's ExportOptions
                CrystalDecisions.Shared.ExportOptions exportOptns = report.ExportOptions;

                // Destination and format are set on the report's own ExportOptions, so the
                // argument-less Export() writes a PDF to the disk path above.
                exportOptns.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                exportOptns.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                exportOptns.DestinationOptions = diskDestOptions;
                exportOptns.FormatOptions = pdfWordFormatOptions;

                report.Export();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }


        }

        /// <summary>
        /// Mails the report to the company's own address from pos.company, also passing the company
        /// name.
        /// </summary>
        private void sendSalesReport ()
        {
            // send sales report
               SalonDB.Company curCompany = pos.company;
               
               sendEmail2(curCompany.Company_name, curCompany.Company_email);

        }

        /// <summary>
        /// Mails the exported PDF through the configured SMTP server with SSL. It logs in with the
        /// configured account, which is also the sender. Every failure, from parsing the port to
        /// the send itself, is caught and shown in a message box, so the caller carries on as if
        /// the mail had gone.
        /// </summary>
        private void sendEmail2(string parCustomerName, string parEmail)
        {
            try
            {
                //Creating smtp Object
                SmtpClient mailSender = new SmtpClient();
                //Providing smtp host
                mailSender.Host = SalonDB.PosSystemConfig.Smtp;

                mailSender.EnableSsl = true;
                // Parsed as a 16-bit signed number, so a port above 32767 throws OverflowException
                // and ends up in the catch.
                mailSender.Port = Convert.ToInt16(SalonDB.PosSystemConfig.SmtpPort);

                //Creating Mail
                MailMessage Msg = new MailMessage();
                //Setting Mail From Address 
                Msg.From = new MailAddress(SalonDB.PosSystemConfig.SmtpId);

                //Adding Recipient Emails
                Msg.To.Add(parEmail);


                //Setting Subject
                Msg.Subject = "Summary Report";

                // Set HTML body
                Msg.IsBodyHtml = true;
                // pdfFileName must already hold the full path set by createPDF. Only the name and
                // media type are given here, so the file is read from disk.
                Attachment avHTML = new Attachment(pdfFileName, "application/pdf");

                Msg.Attachments.Add(avHTML);

                NetworkCredential nc = new NetworkCredential();
                nc.UserName = SalonDB.PosSystemConfig.SmtpId;
                nc.Password = SalonDB.PosSystemConfig.SmtpPwd;

                mailSender.Credentials = nc;
                try
                {
                    mailSender.Send(Msg);
                }
                finally
                {
                    // Runs whether or not Send throws, so the PDF file is released.
                    Msg.Dispose();
                }
            }
            catch (Exception E)
            {
                //If any mail problem occurs than this block will execute
                System.Windows.MessageBox.Show("sendEmail() : " + E.Message.ToString() );
            }

        }

        /// <summary>
        /// Saves the in-memory sent date to the systems table row named 'Auto Email Sent Date'.
        /// Nothing is written when DbConnect returns false, and errors are shown without
        /// rethrowing, so the timer tick continues.
        /// </summary>
        private void updateSentDateToDB()
        {
            SalonDB.DB db = new SalonDB.DB();

            try
            {
                if (db.DbConnect())
                {


                    db.DbOpen();

                    string query = "UPDATE systems SET system_configure_value = '" + SalonDB.Global.AutoSalesEmailSentDate + "' WHERE system_configure_name = 'Auto Email Sent Date'";

                    db.DbCommand(query);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error: UpdatePosSystemConfigToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
        }


        /// <summary>
        /// Shutdown order: backup first, then each OPOS device that is both enabled and loaded is
        /// released, then the cloud reporting call, and only then Application.Shutdown. An
        /// exception at any step shows a message and skips the rest, including the shutdown, so the
        /// program stays open.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                backup_database();

                if (SalonDB.Global.AvailOposCashDrawer)
                {
                    if (pos.cashDrawer != null)
                    {
                        pos.cashDrawer.unloadCashDrawer();
                    }
                }

                if (SalonDB.Global.AvailOposReceiptPrinter)
                {
                    if (pos.receiptPrint != null)
                    {
                        pos.receiptPrint.unloadReceiptPrint();
                    }
                }

                // Unlike the boolean flags above, the line display option is the string "On" and
                // cloud reporting the string "1"; any other spelling counts as off.
                if (SalonDB.Global.UseLineDisplay == "On")
                {
                    if (pos.lineDisplay != null)
                    {
                        pos.lineDisplay.UnloadLineDisplay();
                    }
                }

                if (SalonDB.Global.UseCloudingReport == "1")
                {
                    var service = new SalonDB.Service();
                    var serviceList = new System.Collections.Generic.List<SalonDB.Service>();
                    service.GetServiceInfo(serviceList);
                }

                System.Windows.Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnClose_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void sendSummaryToEmail()
        {
                        
            var curHour = DateTime.Now.Hour;
            
        }



        /// <summary>
        /// Makes sure today's weekday folder exists under the backup location, then opens the
        /// backup dialog modally, so closing the program waits for it. Errors are shown with full
        /// details and do not stop btnClose_Click from continuing.
        /// </summary>
        private void backup_database()
        {
            try
            {
                DateTime dtNow = DateTime.Now;

                // Each case passes the English weekday name, the same text DayOfWeek.ToString()
                // gives, so at most seven folders are created, one per weekday.
                switch (dtNow.DayOfWeek)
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

                dlgBackup dlg;
                dlg = new dlgBackup();
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// GetDirectoryName of a path ending in a separator returns that path without the
        /// separator. For location X and "Monday", the folder X\Monday itself is checked and
        /// created. CreateDirectory also makes any missing parent folders.
        /// </summary>
        private void checkFolder(string strDayOfWeek)
        {
            string curDirectory = SalonDB.Global.DB_Backup_Location + "\\" + strDayOfWeek + "\\";

            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(curDirectory)))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(curDirectory));
            }
        }

        /// <summary>
        /// Writes a full backup of the named database into the weekday folder over the remote
        /// connection. The old .bak is deleted first because BACKUP DATABASE TO DISK appends to an
        /// existing file by default; otherwise the file would keep every earlier backup set.
        /// </summary>
        private void backupDB(string strDayOfWeek)
        {
            try
            {   
                string curDirectory = SalonDB.Global.DB_Backup_Location + "\\" + strDayOfWeek + "\\" + "GlobalCleaner.bak";
                
                if (File.Exists(curDirectory))
                {
                    File.Delete(curDirectory);
                }

                // The path is passed as a parameter. The SQL Server service writes the file, not
                // this process, so the path must be reachable and writable from the server's side.
                String sSQL = "Backup database GlobalCleaner to disk = @backupPath";
                SqlConnection objConn = new SqlConnection(SalonDB.Global.DB_REMOTE_CONNECT_INFO);

                SqlCommand sqlCmd = new SqlCommand(sSQL, objConn);
                sqlCmd.Parameters.AddWithValue("@backupPath", curDirectory);
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                objConn.Close();

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// A successful password dialog opens the management window without closing this one and
        /// makes it the application's main window. A cancelled or failed dialog does nothing.
        /// </summary>
        private void btnManagement_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordWindow passwordWindow = new PasswordWindow();
                passwordWindow.pos = pos;
                passwordWindow.ShowDialog();

                if (passwordWindow.DialogResult == true)
                {
                    ManagementWindow window = new ManagementWindow();
                    System.Windows.Application.Current.MainWindow = window;
                    window.pos = pos;
                    window.Show();
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnManagement_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// The layout is chosen by the primary screen's pixel width, whichever monitor this window
        /// is on. A screen 1920 wide opens SalesWindowFHD; one 1366 wide opens SalesWindow. Both
        /// are modal, so the menu waits until the sale window closes.
        /// </summary>
        private void btnSale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int tmpWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int tmpHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                if (tmpWidth >= 1600)
                {
                    SalesWindowFHD window = new SalesWindowFHD();
                    window.pos = pos;
                    window.ShowDialog();
                }
                else
                {
                    SalesWindow window = new SalesWindow();
                    window.pos = pos;
                    window.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnSale_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens employee clock-in and clock-out modally with the shared pos.
        /// </summary>
        private void btnClockInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmployeeClockInOutWindow window = new EmployeeClockInOutWindow();
                window.pos = pos;
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnClockInOut_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Same width rule as btnSale_Click: 1600 pixels or more on the primary screen gives
        /// AppointWindowFHD, and anything narrower gives AppointmentWindow.
        /// </summary>
        private void btnAppointment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int tmpWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int tmpHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                if (tmpWidth >= 1600)
                {
                    AppointWindowFHD windowFHD = new AppointWindowFHD();
                    windowFHD.pos = pos;
                    windowFHD.ShowDialog();
                }
                else
                {
                    AppointmentWindow window = new AppointmentWindow();
                    window.pos = pos;
                    window.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Reads a card by swipe and opens its balance window only for a known card. A closed popup
        /// or an empty account number returns silently.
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

                if (popupWindow.newCard == null || string.IsNullOrEmpty(popupWindow.newCard.CardAccountNumber))
                {
                    return;
                }


                // 기존에 발급되어 있는 카드체크
                if (pos.giftcardList.Find(x => x.GiftCard_id == popupWindow.newCard.CardAccountNumber) == null
                        &&
                        pos.rewardcardList.Find(x => x.RewardCard_id == popupWindow.newCard.CardAccountNumber) == null)
                {
                    // Reached when the number matches neither a gift card nor a reward card in the
                    // lists held by pos.
                    SalonDB.MyMessageBox.Show("Card does not exist.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                CheckCardWindow window = new CheckCardWindow();
                window.pos = pos;
                window.cardNumber = popupWindow.newCard.CardAccountNumber;
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnCheck_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// CallerIDWindow receives pos through its constructor rather than through a field.
        /// </summary>
        private void CallerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CallerIDWindow window = new CallerIDWindow(pos);
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : CallerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread as the DoWork handler. Exceptions are caught here, so they
        /// never reach the worker's result.
        /// </summary>
        private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (SalonDB.Global.AvailOposCashDrawer)
                {
                    if (pos.cashDrawer != null)
                    {
                        pos.cashDrawer.openCashDrawer();
                    }
                    else
                    {
                        SalonDB.MyMessageBox.Show("Cash Drawer cannot open. Please check the cash drawer and/or receipt printer.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The password dialog comes first. The Windows drawer then takes priority and is driven
        /// through the receipt printer's queue. Only without it is the OPOS drawer tried through
        /// the background worker, and with neither a notice is shown.
        /// </summary>
        private void btnCashDrawer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordWindow passwordWindow = new PasswordWindow();
                passwordWindow.pos = pos;
                passwordWindow.CheckForOpenDrawer = 9;
                passwordWindow.ShowDialog();
                if (passwordWindow.DialogResult == true)
                {
                    if (SalonDB.Global.AvailWinCashDrawer)
                    {
                        // When no printer name is stored, one is taken from the print queue of a
                        // ReceiptPrinter's print dialog and saved globally for later clicks.
                        if (string.IsNullOrEmpty(SalonDB.Global.ReceiptPrinterName))
                        {
                            ReceiptPrinter rp = new ReceiptPrinter(SalonDB.Global.ReceiptPrinterName);
                            SalonDB.Global.ReceiptPrinterName = rp.ReceiptPrintDialog.PrintQueue.FullName;
                        }

                        // On each click the device is opened, the drawer opened and the device
                        // closed, in that order. An exception in between skips CloseDevice and
                        // goes to the catch.
                        UsbCashDrawer usbCD = new UsbCashDrawer(SalonDB.Global.ReceiptPrinterName);
                        usbCD.OpenDevice();
                        usbCD.OpenCashDrawer();
                        usbCD.CloseDevice();
                    }

                    else if (SalonDB.Global.AvailOposCashDrawer)
                    {
                        if (pos.cashDrawer != null)
                        {
                            // A click while the worker is still busy makes RunWorkerAsync throw
                            // InvalidOperationException, which is caught below.
                            _bgWorkerCashDrawer.RunWorkerAsync(5000); // Open Drawer
                        }
                        else
                        {
                            SalonDB.MyMessageBox.Show("Cash Drawer cannot open. Please check the cash drawer and/or receipt printer.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                    else
                    {
                        SalonDB.MyMessageBox.Show("There is no cash drawer.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }

            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnCashDrawer_Click", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Util.sendEmail reports failure either by returning false, in which case nothing is shown
        /// here, or by throwing. SmtpException is caught before the general handler so mail errors
        /// get their own title.
        /// </summary>
        private void btnSendEmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Util.sendEmail())
                {
                    return;
                }

                SalonDB.MyMessageBox.Show("Email Sent - Success.", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, "Email Sent - Error.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnSendEmail_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the colour picker popup modally; nothing is read back from it here.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow window = new PopupGetColorWindow();

            window.ShowDialog();
        }

        /// <summary>
        /// Same behaviour as button1_Click: a modal colour picker with no result read back.
        /// </summary>
        private void button1_Click_1(object sender, RoutedEventArgs e)
        {
            PopupGetColorWindow window = new PopupGetColorWindow();

            window.ShowDialog();
        }

        /// <summary>
        /// Builds a SalonDB.Email from fixed values: an SSL server on port 587, a fixed sender and
        /// recipient, and a subject and HTML body stamped with the current time. It then attaches a
        /// file from a fixed path and sends the message.
        /// </summary>
        private void BtnSendingEmail_Click(object sender, RoutedEventArgs e)
        {
            string tagInfo = "";

            string mailFromName = "";
            string smtpServer = "smtp.gmail.com";
            int smtpPort = 587;

            bool mailIsSsl = true;

            string mailAccount = "sender@mail.example";

            string mailTo = "test@test.com";

            string mailSubject = "TEST " + DateTime.Now;

            string mailBody = "<h1>Write some HTML code here</h1>" +
                              "<br />" +
                              "<h2>" + DateTime.Now + "</h2>" +
                              "<h3>한글 입력</h3>";


            SalonDB.Email email = new SalonDB.Email(tagInfo, mailFromName, smtpServer, mailAccount, mailTo
                , mailSubject, mailBody, smtpPort, mailIsSsl);
                        
            email.AttachFile("D:\\Test.jpg");
            
            email.SendEmailHtml();
            
        }

        private void BtnMakingEmail_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens EmailWindowSmith modally; this window gets no pos.
        /// </summary>
        private void BtnSmith_Click(object sender, RoutedEventArgs e)
        {
            EmailWindowSmith window = new EmailWindowSmith();

            window.ShowDialog();
        }

        private void BtnRichEd_Click(object sender, RoutedEventArgs e)
        {
            // This window and the carrier, SMS, hold-list, password and customer-filter windows
            // below all take pos in their constructors and open modally.
            EmailWindowRichEx window = new EmailWindowRichEx(pos);

            window.ShowDialog();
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
            SalesOnHoldListWindow window = new SalesOnHoldListWindow(pos);

            window.ShowDialog();
        }

        private void BtnChangeAdminPwd(object sender, RoutedEventArgs e)
        {
            PopupChangePasswordWindow window = new PopupChangePasswordWindow(pos);

            window.ShowDialog();
        }

        private void BtnCustomerFilter_Click(object sender, RoutedEventArgs e)
        {
            CustomerListConditionWindow window = new CustomerListConditionWindow(pos);

            window.ShowDialog();
        }

        /// <summary>
        /// The popup's title is set before ShowDialog; the entered text is not read back here.
        /// </summary>
        private void BtnPopupGetMessageWindow_Click(object sender, RoutedEventArgs e)
        {
            PopupGetMessageWindow window = new PopupGetMessageWindow();
            window.titleName = "Enter Change Reason";
                
            window.ShowDialog();
        }

        /// <summary>
        /// Reloads every list held by pos. A false result returns without a message; a true one
        /// shows "Complete".
        /// </summary>
        private void BtnRealoadAll_Click(object sender, RoutedEventArgs e)
        {
            bool bResult = pos.LoadAllLists();
            if (!bResult)
                return;

            SalonDB.MyMessageBox.Show("Complete");
        }

        /// <summary>
        /// Opens the appointment window non-modally with the "NoCallerID" argument, so the menu
        /// stays usable while it is open.
        /// </summary>
        private void BtnCallerIDAppointmentWindow_Click(object sender, RoutedEventArgs e)
        {
            AppointmentWindow window = new AppointmentWindow("NoCallerID");
            window.pos = pos;
            window.Show();
            
        }

        /// <summary>
        /// Opens the credit card tip window modally with the shared pos.
        /// </summary>
        private void CardTip_Click(object sender, RoutedEventArgs e)
        {
            rCreditCardTip window = new rCreditCardTip();
            window.pos = pos;
            window.ShowDialog();
        }

        /// <summary>
        /// Runs on a background thread started by Window_Activated. It returns early when reminders
        /// are off, when the SMTP account does not look like an address (shorter than 5 characters
        /// or without '@'), or when less than a full day has passed since the last run. Otherwise
        /// it loads tomorrow's appointments, records the run, and mails each customer with a usable
        /// address.
        /// </summary>
        private void sendAppointmentEmailAuto()
        {
            try//If any mail problem occurs than this block will execute
            {
                if (SalonDB.PosSystemConfig.AutoEmailAppoint == 0)
                {
                    return;
                }

                if ((SalonDB.PosSystemConfig.SmtpId.Length < 5) || (!SalonDB.PosSystemConfig.SmtpId.Contains("@")))
                {
                    return;
                }

                // This is a rolling 24-hour gap, not a calendar day. A run at 09:00 blocks until
                // 09:00 the next day, so an activation at 08:59 returns here.
                if ((DateTime.Now - SalonDB.PosSystemConfig.AppointmentEmailSendDate).TotalDays < 1)
                {
                    return;
                }

                // The short date strings become midnight bounds on the server, and BETWEEN is
                // inclusive. The range therefore covers all of tomorrow plus any appointment
                // starting exactly at the following midnight; run on a Tuesday afternoon, it
                // selects Wednesday 00:00 through Thursday 00:00.
                string StartDate = DateTime.Now.AddDays(1).ToShortDateString();
                string EndDate = DateTime.Now.AddDays(2).ToShortDateString();
             
                // The status filter sits in the join condition, which for an inner join filters
                // the same as a WHERE clause, so only rows with status 'appointment' are returned.
                // The aliases Customer_Email and Appoint_Time are the names the loop below reads.
                string Query = "SELECT  Customers.customer_first_name, Customers.customer_last_name, Customers.customer_mobile, Customers.customer_email as Customer_Email,  " +
                        "    Customers.MobileCarrierId, Customers.MobileCarrierName, Customers.MobileCarrierUrl, appointments.appointment_id, appointments.appointment_subject, appointments.appointment_customer_id,  " +
                        "    appointments.appointment_start_time as Appoint_Time, appointments.appointment_end_time, appointments.appointment_make_time, appointments.appointment_status, appointments.appointment_waiting_time,  " +
                        "    appointments.appointment_employee_name, appointments.appointment_customer_name as Custmer_Name  " +
                        "FROM appointments INNER JOIN Customers ON appointments.appointment_customer_id = Customers.customer_id  " +
                        "    AND appointments.appointment_status = 'appointment'  AND appointments.appointment_start_time BETWEEN " +
                        "    @startDate AND @endDate";


                SqlConnection sqlCon = new SqlConnection(SalonDB.Global.DB_REMOTE_CONNECT_INFO);
                
                SqlCommand sqlCmd = new SqlCommand(Query, sqlCon) { CommandType = CommandType.Text };
                sqlCmd.Parameters.AddWithValue("@startDate", StartDate);
                sqlCmd.Parameters.AddWithValue("@endDate", EndDate);
                SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again when done.
                da.Fill(ds);

                // The send date is recorded before any reminder goes out, so a failure partway
                // through does not send the earlier reminders again on the next run.
                pos.posSystemConfig.UpdatePosOneValueSystemConfigToDB("Appointment Email Sent Date", DateTime.Now.ToString());
                // The 24-hour check above reads this static field, so setting it in memory stops
                // later activations within a day.
                SalonDB.PosSystemConfig.AppointmentEmailSendDate = DateTime.Now;

                String CustomerName = "";
         
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // A recipient needs an address longer than 5 characters that contains '@'.
                        // Other rows are skipped without notice.
                        if (ds.Tables[0].Rows[i]["Customer_Email"].ToString().Length > 5)
                        {
                            
                            if (ds.Tables[0].Rows[i]["Customer_Email"].ToString().Contains("@"))
                            {
                            
                                var helper = pos.company;
                                MailMessage Msg = new MailMessage();
                                CustomerName = ds.Tables[0].Rows[i]["customer_first_name"].ToString() + " " + ds.Tables[0].Rows[i]["customer_last_name"];                               
                                Msg.To.Add(ds.Tables[0].Rows[i]["Customer_Email"].ToString());
                                Msg.From = new MailAddress(SalonDB.PosSystemConfig.SmtpId);
                                Msg.Subject = "Appointment Reminder : " + helper.Company_name;
                                Msg.Body = " Dear " + CustomerName + ", <br><br>";
                                // The appointment time comes from the row value's ToString, so its
                                // format follows the current culture.
                                Msg.Body += " This is a reminder that you have an appointment with us on " + ds.Tables[0].Rows[i]["Appoint_Time"].ToString() + " and we look forward to seeing you then. <br><br>";
                                Msg.Body += " Sincerely, <br><br>";
                                Msg.Body += helper.Company_name + "<br>";
                                // The phone is split as 3, 3 and the rest, so 1234567890 becomes
                                // 123-456-7890. A number shorter than 6 characters throws; the
                                // catch then ends the loop, and later customers in this run get no
                                // reminder.
                                Msg.Body += helper.Company_phone.Substring(0,3) + "-" + helper.Company_phone.Substring(3,3) + "-" + helper.Company_phone.Substring(6) + "<br>";
                                Msg.IsBodyHtml = true;

                                // A new SmtpClient and new credentials are built for each message
                                // from the same settings. Here the port is parsed as Int32, unlike
                                // in sendEmail2.
                                SmtpClient smtp = new SmtpClient
                                {
                                    Host = SalonDB.PosSystemConfig.Smtp,
                                    EnableSsl = true,
                                    Port = Convert.ToInt32(SalonDB.PosSystemConfig.SmtpPort)
                                };

                                NetworkCredential NetworkCred = new NetworkCredential();

                                NetworkCred.UserName = SalonDB.PosSystemConfig.SmtpId;
                                NetworkCred.Password = SalonDB.PosSystemConfig.SmtpPwd;
                                smtp.Credentials = NetworkCred;

                                // A failed send throws into the outer catch, so the remaining
                                // customers in this run are not mailed.
                                smtp.Send(Msg);
                            }
                        }
                    }
                   

                }

            }

            catch (Exception E)
            {
                System.Windows.MessageBox.Show("Sending Email Error : " + E.ToString() );
            }
        }

        /// <summary>
        /// Shared lock object that keeps reminder runs started by repeated activations from
        /// overlapping.
        /// </summary>
        private readonly object appointmentEmailLock = new object();

        /// <summary>
        /// Fires on each activation of the window and starts a new thread every time. After a run
        /// that gets past the checks, later runs within 24 hours end at the throttle check.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            // The runs take turns, so each one sees the send date recorded by the one before.
            Thread getList = new Thread(() =>
            {
                lock (appointmentEmailLock)
                {
                    sendAppointmentEmailAuto();
                }
            });
            getList.Start();
        }

        /// <summary>
        /// Reads Order_ID and Total from a MySQL database through the MysqlConnection instance and
        /// writes each pair to the console. The connection is closed in finally, which is reached
        /// only when IsConnect succeeded.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            MysqlConnection mysqlCon = MysqlConnection.Instance();
            mysqlCon.DatabaseName = "evsarel_nailreport";

            if (mysqlCon.IsConnect())
            {
                string query = "SELECT Order_ID,Total FROM Orders";
                var cmd = new MySql.Data.MySqlClient.MySqlCommand(query, mysqlCon.Connection);
                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string someStringFromColumnZero = reader.GetString(0);
                            string someStringFromColumnOne = reader.GetString(1);
                            Console.WriteLine(someStringFromColumnZero + "," + someStringFromColumnOne);
                        }
                    }
                }
                finally
                {
                    mysqlCon.Close();
                }
            }
        }

        /// <summary>
        /// Opens the standard AppointmentWindow modally whatever the screen width. Errors are
        /// titled with the btnAppointment_Click label.
        /// </summary>
        private void button1_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                int tmpWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                int tmpHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                

                AppointmentWindow window = new AppointmentWindow();
                window.pos = pos;
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

}
