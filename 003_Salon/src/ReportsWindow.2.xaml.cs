/*
 * Shows one Crystal Reports report, chosen by WhichReport, filled from SQL Server tables for a
 * date range or a birth month, and can export it to PDF and email it. When the window loads,
 * processThread sets up the viewer and calls DisplayReport. DisplayReport opens the database,
 * fills a typed SalonDataSet, loads the matching .rpt file and, for the sales reports, totals the
 * orders in code and passes the totals as report parameters. Each later change of the viewer's
 * page count runs preparePDF, which, when an SMTP host is configured, picks a dated file name and
 * subject and has createPDF export the shared ReportDocument into a PDF folder beside the
 * executable. The email button is shown only for the two employee sales reports and mails that
 * file through sendEmail2. Callers must set WhichReport, the date fields or birthMonth, and pos
 * before the window loads.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Data;
using System.Data.SqlClient;
using SalonDB;

// CrystalDecisions
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace Salon
{
    /// <summary>
    /// Interaction logic for ReportsWindow.xaml
    /// </summary>
    public partial class ReportsWindow : Window
    {
        /// <summary>
        /// Source of the company record for the email button: btnSendEmail_Click reads pos.company,
        /// so the caller must assign pos before that button can be clicked.
        /// </summary>
        public Pos pos;

        // WhichReport : 0 : Employee, 1 : Customer, 2: BirthDay, 3 : ClockInOut, 4 : SaleByEmployeeSummary, 5 : SaleByEmployeeDetail
        //               5 : SaleByEmployeeDetail, 6 : COGS, 7 : SalesByCategory, 8 : SaleByItemsDetail, 9 : SaleByCustomerSummary
        //               10 : SaleByCustomerDetail, 11 : Appointment, 12 : Rewards
        public Global.eReportType WhichReport;  

        /// <summary>
        /// Bounds for every date-filtered query, used as &gt;= dateFrom and &lt;= dateTo, so both
        /// ends are inclusive. A dateTo at midnight excludes rows stamped later that same day.
        /// DisplayReport copies them at load time, so they must be set before the window is shown.
        /// </summary>
        public DateTime dateFrom, dateTo;
        /// <summary>
        /// Month number read only by the CustomerBirthday report. It is placed into a text date,
        /// and only the month part of that date reaches the comparison.
        /// </summary>
        public int birthMonth;

        /// <summary>
        /// The ReportDocument the viewer displays. DisplayReport assigns it and createPDF exports
        /// it, so an export can only happen after DisplayReport has run.
        /// </summary>
        private ReportDocument report;

        /// <summary>
        /// Starts as the bare dated name built by preparePDF. createPDF then replaces it with the
        /// full path of the exported file, and both send methods open that path. preparePDF
        /// rebuilds the bare name on every call, so the folder prefix is never added twice.
        /// </summary>
        string pdfFileName = "" ;
        /// <summary>
        /// Holds the bare name copied before createPDF lengthens pdfFileName. sendEmail2 uses it as
        /// the attachment name the recipient sees.
        /// </summary>
        string emailPDFFileName = "";
        /// <summary>
        /// Subject line for sendEmail2, set by preparePDF together with the file name.
        /// </summary>
        string strReportName = "";

        #region Constructor - Load Event
        public ReportsWindow()        
        {
            try
            {
                InitializeComponent();
                // Makes this window the application's MainWindow while it exists.
                System.Windows.Application.Current.MainWindow = this;                
            }
            catch (Exception ex)
            {
                // A failure is only reported. Construction still finishes, so the window can open
                // without its XAML content.
                MessageBox.Show(ex.Message, "Error : ReportsWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private delegate void loadDelegate();

        // do this after displaying the window to let user see the window
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Hides the email button before the report is built. DisplayReport shows it again for
            // the two employee sales reports, and preparePDF hides it again when no SMTP host is
            // configured.
            this.btnSendEmail.Visibility = Visibility.Hidden ;

            // Runs synchronously on the UI thread during Loaded, so the window frame is already
            // shown while the data loads.
            this.processThread();
        }

        /// <summary>
        /// Sets up the viewer, builds the report, and only then subscribes to the page count. The
        /// PDF export therefore waits until the viewer reports pages for the source set in
        /// DisplayReport.
        /// </summary>
        private void processThread()
        {
            // set controls
            crystalReportsViewer.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.None;
            // The side panel is hidden and zoom is fixed at 100%. ReuseParameterWhenRefresh keeps
            // the parameter values DisplayReport supplied when the user refreshes, instead of
            // prompting for them again.
            crystalReportsViewer.ViewerCore.Zoom(100);
            crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;
            crystalReportsViewer.ViewerCore.EnableRefresh = true;
            crystalReportsViewer.Owner = this;

            // Display report
            DisplayReport();

            // Wait until CrystalReports is completed loading...
            // Use delegate to save report as PDF to sent email later
            System.ComponentModel.DependencyPropertyDescriptor
              .FromProperty(SAPBusinessObjects.WPF.Viewer.ViewerCore.TotalPageNumberProperty, typeof(SAPBusinessObjects.WPF.Viewer.ViewerCore))
              .AddValueChanged(crystalReportsViewer.ViewerCore, OnPageCountChanged);
            // Detaches the same handler when the window closes. AddValueChanged keeps a strong
            // reference from the property descriptor to the handler, so without this the closed
            // window would stay reachable.
            this.Closed += (s, args) => System.ComponentModel.DependencyPropertyDescriptor
              .FromProperty(SAPBusinessObjects.WPF.Viewer.ViewerCore.TotalPageNumberProperty, typeof(SAPBusinessObjects.WPF.Viewer.ViewerCore))
              .RemoveValueChanged(crystalReportsViewer.ViewerCore, OnPageCountChanged);
        }

        /// <summary>
        /// Runs on every change of TotalPageNumber, not just once. If the viewer updates the count
        /// in several steps, the PDF is exported again each time under the same file name.
        /// </summary>
        private void OnPageCountChanged(object sender, EventArgs e)
        {
            this.preparePDF();
        }

        private void preparePDF()
        {
            // Exports only when the SMTP host setting is longer than five characters. A shorter
            // value skips the export and hides the email button, so mail cannot be offered without
            // a file.
            if (PosSystemConfig.Smtp.Length > 5)
            {
                if (this.WhichReport == Global.eReportType.SaleByEmployeeSummary)
                {
                    // Month and day are not zero-padded, and the year follows with no separator:
                    // month 3, day 5 gives "3.5." plus the four-digit year plus "SR.pdf". SR marks
                    // the employee summary and DR the detail. All other report types share the
                    // "Report.pdf" suffix, so two of them exported on one day get the same name.
                    pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "SR.pdf";
                    strReportName = "Summary Report";
                }
                else if (this.WhichReport == Global.eReportType.SaleByEmployeeDetail)
                {
                    pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "DR.pdf";
                    strReportName = "Detail Report";
                }
                else
                {
                    pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "Report.pdf";
                    strReportName = "Report";
                }
                // Keeps the bare name before createPDF turns pdfFileName into a full path.
                this.emailPDFFileName = this.pdfFileName;
                this.createPDF();
            }
            else
            {
                this.btnSendEmail.Visibility = Visibility.Hidden;
            }

        }
        #endregion

        #region Display Report
        /// <summary>
        /// Builds the report for WhichReport. It opens the database, loads the .rpt file, fills
        /// only the SalonDataSet tables that report uses, and hands the viewer its source and
        /// parameter fields. Any exception that isn't caught by the sales branch's own load check
        /// reaches the outer catch, which shows the message and closes the window. The finally
        /// block closes the connection on every exit, including early returns.
        /// </summary>
        private void DisplayReport()
        {
            DB appDB = null;
            try
            {
                // connect database
                appDB = new DB();
                appDB.DbConnect();
                appDB.DbOpen();                

                // get report file name
                string reportFileName = string.Empty;

                // get report file path and name
                string reportFilePath = string.Empty;

                // get dates
                DateTime fromDate, toDate;
                fromDate = dateFrom;
                toDate = dateTo;

                // define report
                ReportDocument cryRpt = this.report = new ReportDocument();
                // Typed dataset the .rpt files bind to. cryRpt and this.report above are one
                // object, so what the viewer shows is what createPDF exports.
                SalonDataSet ds = new SalonDataSet();

                // get runtime folder
                string appPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // Report files are read from a Reports subfolder of the executable's folder. A
                // missing file makes Load throw.
                appPath = appPath + @"/";

                // A WhichReport value not listed in any case leaves the viewer with no source and
                // raises no error.
                switch (this.WhichReport)
                {
                    case Global.eReportType.CustomerAll:
                        {
                            reportFileName = "ReportCustomerAll.rpt";

                            reportFilePath = appPath + @"Reports/" + reportFileName;
                            cryRpt.Load(reportFilePath);

                            // Reads the whole customers table, with no filter or parameters.
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM customers ", appDB.conn);
                            da.Fill(ds.customers);
                            cryRpt.SetDataSource(ds);

                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;
                        }
                        break;
                    case Global.eReportType.CustomerBirthday:
                        {
                            reportFileName = "ReportCustomerBirthday.rpt";

                            reportFilePath = appPath + @"Reports/" + reportFileName;
                            cryRpt.Load(reportFilePath);

                            // birthMonth 7 gives "1900-7-01". Only the month of this value is
                            // compared, so the year and day here don't change the result.
                            String s = "1900-" + birthMonth + "-01"; // date must be in this format                            

                            // Matches customers born in that month of any year and sorts them by
                            // day of month. Rows with a null customer_dob match nothing.
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM customers WHERE (MONTH(customer_dob) = MONTH(@birthDate))  ORDER BY DAY(customer_dob) ", appDB.conn); 
                            da.SelectCommand.Parameters.AddWithValue("@birthDate", s);
                            da.Fill(ds.customers);
                            cryRpt.SetDataSource(ds);

                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;
                        }
                        break;
                    case Global.eReportType.EmployeeAll :
                        {
                            reportFileName = "ReportEmployeeAll.rpt";

                            reportFilePath = appPath + @"Reports/" + reportFileName;
                            cryRpt.Load(reportFilePath);

                            // Reads the whole employees table, with no filter or parameters.
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM employees ", appDB.conn);
                            da.Fill(ds.employees);
                            cryRpt.SetDataSource(ds);

                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;
                        }
                        break;                    
                    case Global.eReportType.ClockInOut :
                        {
                            reportFileName = "ReportClockInOut.rpt";

                            reportFilePath = appPath + @"Reports/" + reportFileName;
                            cryRpt.Load(reportFilePath);

                            // Selects clock-in rows by clock-in time only, within the inclusive
                            // range.
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM employee_clockinout WHERE employee_clockin_time >= @fromDate"
                                + " AND employee_clockin_time <= @toDate ", appDB.conn);
                            da.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                            da.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                            da.Fill(ds.employee_clockinout);
                            cryRpt.SetDataSource(ds);

                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;

                            // pass parameters
                            CrystalDecisions.Shared.ParameterFields paramFields = new CrystalDecisions.Shared.ParameterFields();
                            CrystalDecisions.Shared.ParameterField paramField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

                            // Sales Date From
                            paramField.Name = "FromDate";
                            // In this branch the dates go in as text from DateTime.ToString, which
                            // follows the current culture's format. The other branches pass
                            // DateTime values.
                            discreteValue.Value = fromDate.ToString();
                            paramField.CurrentValues.Clear();
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // Sales To From
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            paramField.Name = "ToDate";
                            discreteValue.Value = toDate.ToString();
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // Get all employees
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.StringParameter;
                            paramField.Name = "Employee";
                            // The report receives a fixed "All Employees" label. The query above
                            // applies no employee filter.
                            discreteValue.Value = "All Employees";
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // The parameters go to the viewer rather than to the ReportDocument.
                            crystalReportsViewer.ViewerCore.ParameterFieldInfo = paramFields;
                        }
                        break;                    
                    // These five sales report types share one data load and one set of computed
                    // totals. Only the .rpt file and the parameter list differ between them.
                    case Global.eReportType.SaleByEmployeeSummary:
                    case Global.eReportType.SaleByEmployeeDetail: 
                    case Global.eReportType.SaleBuItemsDetail :
                    case Global.eReportType.SaleByCustomerSummary :
                    case Global.eReportType.SaleByCustomerDetail :
                        {
                            // get report file name                            
                            if (this.WhichReport == Global.eReportType.SaleByEmployeeSummary)
                            {
                                reportFileName = "ReportSaleByEmployeeSummary.rpt";
                                // Only the two employee sales reports reveal the email button.
                                // preparePDF can still hide it later.
                                this.btnSendEmail.Visibility = Visibility.Visible;
                            }
                            else if (this.WhichReport == Global.eReportType.SaleByEmployeeDetail)
                            {
                                reportFileName = "ReportSaleByEmployeeDetail.rpt";
                                this.btnSendEmail.Visibility = Visibility.Visible;
                            }
                            else if (this.WhichReport == Global.eReportType.SaleByCustomerSummary)
                            {
                                reportFileName = "ReportSaleByCustomerSummary.rpt";
                            }
                            else if (this.WhichReport == Global.eReportType.SaleByCustomerDetail)
                            {
                                reportFileName = "ReportSaleByCustomerDetail.rpt";
                            }
                            else if (this.WhichReport == Global.eReportType.SaleBuItemsDetail)
                            {
                                // SaleBuItemsDetail uses the category detail layout.
                                reportFileName = "ReportSaleByCategoryDetail.rpt";
                            }                            

                            // load report
                            try
                            {
                                // Unlike the other branches, a load failure here is reported and
                                // the method returns without closing the window. The finally block
                                // still closes the connection, and the viewer is left without a
                                // source.
                                reportFilePath = appPath + @"Reports/" + reportFileName;

                                if (cryRpt != null && !string.IsNullOrEmpty(reportFilePath))
                                    cryRpt.Load(reportFilePath);
                                else
                                {
                                    MyMessageBox.Show("Reports file cannot be found. Please enter the correct file name.", MyMessageBox.STR_ERROR,
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR,
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }                            
                                                        

                            // load dataset
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @fromDate"
                                + " AND datetime_payment <= @toDate ", appDB.conn);
                            da.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                            da.SelectCommand.Parameters.AddWithValue("@toDate", toDate);

                            SqlDataAdapter da2 = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @fromDate"
                                + " AND datetime_payment <= @toDate ", appDB.conn);
                            da2.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                            da2.SelectCommand.Parameters.AddWithValue("@toDate", toDate);

                            da.Fill(ds.orders);
                            da2.Fill(ds.order_details);

                            // Both tables are filled before SetDataSource, so the report sees
                            // orders and their detail rows together.
                            cryRpt.SetDataSource(ds);

                            // Calculate Total
                            double pQty = 0, pSubTotal = 0, pTax = 0, pTip = 0, pCommission = 0, pDiscount = 0;
                            double pPaidByCash = 0, pPaidByCreditCard = 0, pPaidByCheck = 0, pPaidByGiftCard = 0, pPaidByPoint = 0;
                            double pVoidQty = 0, pVoidAmount = 0, pRefundQty = 0, pRefundAmount = 0, pVoidRefundQty = 0, pVoidRefundAmount = 0;
                            double pNetIncome = 0, pGrossSales = 0, pTotal = 0;
                            foreach (DataRow dr in ds.orders.Rows)
                            {
                                // Quantity per order is service plus product plus gift card items.
                                pQty += Convert.ToDouble(dr[ds.orders.Columns["order_service_qty"]])
                                     + Convert.ToDouble(dr[ds.orders.Columns["order_product_qty"]])
                                     + Convert.ToDouble(dr[ds.orders.Columns["order_giftcard_qty"]]);
                                pSubTotal += Convert.ToDouble(dr[ds.orders.Columns["order_subtotal"]]);
                                pTax += Convert.ToDouble(dr[ds.orders.Columns["order_tax"]]);
                                pTip += Convert.ToDouble(dr[ds.orders.Columns["order_tip"]]);
                                pCommission += Convert.ToDouble(dr[ds.orders.Columns["commission_amount_service"]])
                                                + Convert.ToDouble(dr[ds.orders.Columns["commission_amount_product"]]);
                                pDiscount += Convert.ToDouble(dr[ds.orders.Columns["discount_amount"]]);
                                // Cash is counted net of change: 50 tendered with 5 change adds
                                // 45.
                                pPaidByCash += Convert.ToDouble(dr[ds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[ds.orders.Columns["change"]]);
                                pPaidByCreditCard += Convert.ToDouble(dr[ds.orders.Columns["payment_method_creditcard"]]);
                                pPaidByCheck += Convert.ToDouble(dr[ds.orders.Columns["payment_method_check"]]);
                                pPaidByGiftCard += Convert.ToDouble(dr[ds.orders.Columns["payment_method_giftcard"]]);
                                pPaidByPoint += Convert.ToDouble(dr[ds.orders.Columns["payment_method_savedpoint"]]);
                                // Statuses are compared as exact strings, so a row falls into at
                                // most one of the three groups. The void and refund quantities
                                // count orders, not items.
                                if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID SALE" 
                                    || Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID ACTIVE") 
                                {
                                    pVoidQty ++;
                                    pVoidAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]);
                                }
                                if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "REFUND")
                                {
                                    pRefundQty ++;
                                    // Refund amounts are negated: a stored -20 adds 20, while a
                                    // stored 20 would subtract 20.
                                    pRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                                }
                                if (Convert.ToString(dr[ds.orders.Columns["card_status"]]) == "VOID REFUND")
                                {
                                    pVoidRefundQty ++;
                                    pVoidRefundAmount += Convert.ToDouble(dr[ds.orders.Columns["payment_total_amount"]]) * -1;
                                }
                            }

                            // Example: subtotal 100, tax 8 and tip 15 give gross sales 108 and a
                            // total of 123.
                            pGrossSales = pSubTotal + pTax;
                            pTotal = pGrossSales + pTip;

                            // Net income takes only cash after change, card and check payments,
                            // minus all tax. Gift card and point payments are left out. Cash 45,
                            // card 60, check 0 and tax 8 give 97.
                            pNetIncome = (pPaidByCash + pPaidByCreditCard+ pPaidByCheck) - pTax;

                            // save data into paramfield
                            string[] Data = new string[0];
                            switch (this.WhichReport)
                            {
                                case Global.eReportType.SaleByEmployeeSummary:
                                case Global.eReportType.SaleByEmployeeDetail:
                                case Global.eReportType.SaleBuItemsDetail:
                                    // 24 names for the employee and item reports, including
                                    // pTotalPoint and pPaidByCheck.
                                    Data = new string[] { "FromDate", "ToDate", "Employee", 
                                                "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission",
                                                "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard",
                                                "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty",
                                                "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck"};
                                    break;
                                case Global.eReportType.SaleByCustomerSummary:
                                case Global.eReportType.SaleByCustomerDetail:
                                    // 22 names for the customer reports, without pTotalPoint and
                                    // pPaidByCheck.
                                    Data = new string[] { "FromDate", "ToDate", "Customer", 
                                                "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission",
                                                "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard",
                                                "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty",
                                                "pVoidRefundAmount"};
                                    break;
                            }

                            CrystalDecisions.Shared.ParameterFields paramFields = new CrystalDecisions.Shared.ParameterFields();

                            // Each name becomes its own ParameterField with one discrete value.
                            // Every name in both lists has a case in the switch below.
                            for (int i = 0; i < Data.Length; i++)
                            {
                                CrystalDecisions.Shared.ParameterField paramField = new CrystalDecisions.Shared.ParameterField();
                                CrystalDecisions.Shared.ParameterDiscreteValue discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

                                paramField.Name = Data[i];

                                switch (Data[i])
                                {
                                    case "FromDate":
                                        paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                        // Here the dates are passed as DateTime values rather than
                                        // text.
                                        discreteValue.Value = fromDate;
                                        break;
                                    case "ToDate":
                                        paramField.ParameterValueType = ParameterValueKind.DateParameter;
                                        discreteValue.Value = toDate;
                                        break;
                                    case "Employee":
                                        paramField.ParameterValueType = ParameterValueKind.StringParameter;
                                        discreteValue.Value = "All Employees";
                                        break;
                                    case "Customer":
                                        paramField.ParameterValueType = ParameterValueKind.StringParameter;
                                        discreteValue.Value = "All Customers";
                                        break;
                                    case "pQty":
                                        paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                        discreteValue.Value = pQty;
                                        break;
                                    case "pSubTotal":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pSubTotal;
                                        break;
                                    case "pTax":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pTax;
                                        break;
                                    case "pGrossSales":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pGrossSales;
                                        break;
                                    case "pTip":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pTip;
                                        break;
                                    case "pTotal":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        // pTotal is the tip-inclusive total minus point payments:
                                        // 123 - 10 = 113. pTotalPoint carries the 10 separately.
                                        discreteValue.Value = pTotal - pPaidByPoint ;
                                        break;
                                    case "pCommission":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pCommission;
                                        break;
                                    case "pDiscount":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pDiscount;
                                        break;
                                    case "pNetIncome":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pNetIncome;
                                        break;
                                    case "pPaidByGiftCard":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pPaidByGiftCard;
                                        break;
                                    case "pPaidByCash":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pPaidByCash;
                                        break;
                                    case "pPaidByCreditCard":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pPaidByCreditCard;
                                        break;
                                    case "pPaidByCheck":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pPaidByCheck;
                                        break;
                                    case "pPaidByPoint":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pPaidByPoint;
                                        break;
                                    case "pVoidQty":
                                        paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                        discreteValue.Value = pVoidQty;
                                        break;
                                    case "pVoidAmount":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pVoidAmount;
                                        break;
                                    case "pRefundQty":
                                        paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                        discreteValue.Value = pRefundQty;
                                        break;
                                    case "pRefundAmount":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pRefundAmount;
                                        break;
                                    case "pVoidRefundQty":
                                        paramField.ParameterValueType = ParameterValueKind.NumberParameter;
                                        discreteValue.Value = pVoidRefundQty;
                                        break;
                                    case "pVoidRefundAmount":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        discreteValue.Value = pVoidRefundAmount;
                                        break;
                                    case "pTotalPoint":
                                        paramField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                        // Same value as pPaidByPoint, under a second parameter
                                        // name.
                                        discreteValue.Value = pPaidByPoint;
                                        break;
                                }
                                
                                paramField.CurrentValues.Add(discreteValue);
                                paramField.HasCurrentValue = true;
                                paramFields.Add(paramField);
                            }

                            // Source and parameters are set together on the viewer after the loop.
                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;
                            crystalReportsViewer.ViewerCore.ParameterFieldInfo = paramFields;
                        }
                        break;
                    case Global.eReportType.Appointment :
                        {
                            reportFileName = "ReportAppointment.rpt";

                            reportFilePath = appPath + @"Reports/" + reportFileName;
                            cryRpt.Load(reportFilePath);

                            // Appointments are selected by start time within the inclusive range,
                            // from viewAppointment.
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM viewAppointment WHERE appointment_start_time >= @fromDate"
                                + " AND appointment_start_time <= @toDate ", appDB.conn);
                            da.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                            da.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                            da.Fill(ds.viewAppointment);
                            cryRpt.SetDataSource(ds);

                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;

                            // pass parameters
                            CrystalDecisions.Shared.ParameterFields paramFields = new CrystalDecisions.Shared.ParameterFields();
                            CrystalDecisions.Shared.ParameterField paramField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

                            // Sales Date From
                            paramField.Name = "FromDate";
                            // FromDate gets a DateTime value but no explicit value type, unlike
                            // ToDate.
                            discreteValue.Value = fromDate;
                            paramField.CurrentValues.Clear();
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // Sales To From
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            paramField.Name = "ToDate";
                            discreteValue.Value = toDate;
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // Get all employees
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.StringParameter;
                            paramField.Name = "Employee";
                            discreteValue.Value = "All Employees";
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // Get all customers
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.StringParameter;
                            paramField.Name = "Customer";
                            // This report receives both labels, "All Employees" and "All
                            // Customers", and the query filters on neither.
                            discreteValue.Value = "All Customers";
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            crystalReportsViewer.ViewerCore.ParameterFieldInfo = paramFields;
                        }
                        break;
                    case Global.eReportType.SaleByCategory :
                        {
                            reportFileName = "ReportSaleByCategorySummary.rpt";

                            reportFilePath = appPath + @"Reports/" + reportFileName;
                            cryRpt.Load(reportFilePath);

                            // Reads viewSaleDetail rather than orders, and no totals are computed
                            // in code for this report.
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM viewSaleDetail WHERE datetime_payment >= @fromDate"
                                + " AND datetime_payment <= @toDate ", appDB.conn);
                            da.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                            da.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                            da.Fill(ds.viewSaleDetail);
                            cryRpt.SetDataSource(ds);

                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;

                            // pass parameters
                            CrystalDecisions.Shared.ParameterFields paramFields = new CrystalDecisions.Shared.ParameterFields();
                            CrystalDecisions.Shared.ParameterField paramField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

                            // Sales Date From
                            paramField.Name = "FromDate";
                            discreteValue.Value = fromDate;
                            paramField.CurrentValues.Clear();
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // Sales To From
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            paramField.Name = "ToDate";
                            discreteValue.Value = toDate;
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // Get all employees
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.StringParameter;
                            paramField.Name = "Employee";
                            discreteValue.Value = "All Employees";
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            crystalReportsViewer.ViewerCore.ParameterFieldInfo = paramFields;
                        }
                        break;
                    case Global.eReportType.RewardPointChange:
                        {
                            reportFileName = "ReportRewardPointChange.rpt";

                            reportFilePath = appPath + @"Reports/" + reportFileName;
                            cryRpt.Load(reportFilePath);

                            // Selects reward point history by AddedDate. This report gets only the
                            // two date parameters, with no label.
                            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM RewardPointChangeHistory WHERE AddedDate >= @fromDate"
                                + " AND AddedDate <= @toDate ", appDB.conn);
                            da.SelectCommand.Parameters.AddWithValue("@fromDate", fromDate);
                            da.SelectCommand.Parameters.AddWithValue("@toDate", toDate);
                            da.Fill(ds.RewardPointChangeHistory);
                            cryRpt.SetDataSource(ds);

                            crystalReportsViewer.ViewerCore.ReportSource = cryRpt;

                            // pass parameters
                            CrystalDecisions.Shared.ParameterFields paramFields = new CrystalDecisions.Shared.ParameterFields();
                            CrystalDecisions.Shared.ParameterField paramField = new CrystalDecisions.Shared.ParameterField();
                            CrystalDecisions.Shared.ParameterDiscreteValue discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

                            // From Date
                            paramField.Name = "FromDate";
                            discreteValue.Value = fromDate;
                            paramField.CurrentValues.Clear();
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            // ToDate
                            paramField = new CrystalDecisions.Shared.ParameterField();
                            discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
                            paramField.ParameterValueType = CrystalDecisions.Shared.ParameterValueKind.DateParameter;
                            paramField.Name = "ToDate";
                            discreteValue.Value = toDate;
                            paramField.CurrentValues.Add(discreteValue);
                            paramFields.Add(paramField);

                            crystalReportsViewer.ViewerCore.ParameterFieldInfo = paramFields;
                        }
                        break;                    
                }
            }
            catch (Exception ex)
            {
                // Any failure in the report setup ends here: the message is shown and the window
                // closes.
                MyMessageBox.Show(ex.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }
            finally
            {
                // Runs on every exit. The report works from the filled dataset, not from a live
                // connection.
                if (appDB != null)
                    appDB.DbClose();
            }
        }        
        #endregion

        #region Button
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSendEmail_Click(object sender, RoutedEventArgs e)
        {
            // The recipient is Global.AutoSalesEmailAddress, and the company name is passed as the
            // first argument.
            SalonDB.Company c = pos.company ;
            // sendEmail2 shows "Sent" only after a successful send, or else the error.
            this.sendEmail2(c.Company_name, Global.AutoSalesEmailAddress);
        }
        #endregion
        
        #region Save PDF / Email
        /// <summary>
        /// Mails the file at pdfFileName as a generic octet-stream attachment with a fixed "Summary
        /// Report" subject. It uses SSL and the SMTP host, port and account from PosSystemConfig,
        /// and any error is shown in a message box.
        /// </summary>
        private void sendEmail(string parCustomerName, string parEmail)
        {
            try
            {
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();                
                mail.To.Add(parEmail);
                mail.From = new System.Net.Mail.MailAddress(PosSystemConfig.SmtpId);
                mail.Subject =  "Summary Report" ;               
                System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(PosSystemConfig.Smtp);
                smtpClient.EnableSsl = true;
                // Convert.ToInt16 throws on a non-numeric port or one above 32767, and the catch
                // below reports it.
                smtpClient.Port = Convert.ToInt16(PosSystemConfig.SmtpPort);

                // file
                System.Net.Mail.Attachment attachment;
                string pdfFile = this.pdfFileName;
                attachment = new System.Net.Mail.Attachment(pdfFile, System.Net.Mime.MediaTypeNames.Application.Octet);
                attachment.ContentDisposition.FileName = pdfFile;
                mail.Attachments.Add(attachment);

                System.Net.NetworkCredential smtpCredentials = new System.Net.NetworkCredential();
                smtpCredentials.UserName = PosSystemConfig.SmtpId;
                smtpCredentials.Password = PosSystemConfig.SmtpPwd;
                smtpClient.Credentials = smtpCredentials;
                smtpClient.Send(mail);

                // Disposing the attachments releases the handle on the PDF file.
                mail.Attachments.Dispose();
            }
            catch (Exception ex) 
            {
                MessageBox.Show("sendEmail() : " +ex.Message.ToString()); 
            }

        }

        /// <summary>
        /// Sends the exported PDF to parEmail, using preparePDF's subject. It relies on preparePDF
        /// and createPDF having already set the file fields. The message shows "Sent" on success
        /// and the exception text on failure.
        /// </summary>
        private void sendEmail2(string parCustomerName, string parEmail)
        {
            try
            {

                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();

                smtp.Host = PosSystemConfig.Smtp;
                smtp.EnableSsl = true;
                smtp.Port = Convert.ToInt16(PosSystemConfig.SmtpPort);

                mail.From = new System.Net.Mail.MailAddress(PosSystemConfig.SmtpId);
                mail.To.Add(parEmail);
                mail.Subject = strReportName;

                mail.IsBodyHtml = true;

                // The PDF is attached as an alternate view with media type application/pdf, read
                // from the full path in pdfFileName. No body text is set.
                System.Net.Mail.AlternateView av1 = new System.Net.Mail.AlternateView(this.pdfFileName, "application/pdf");
                // The recipient sees the bare dated name, not the local folder path.
                av1.ContentType.Name = this.emailPDFFileName;
                mail.AlternateViews.Add(av1);

                System.Net.NetworkCredential smtpCredentials = new System.Net.NetworkCredential();
                smtpCredentials.UserName = PosSystemConfig.SmtpId;
                smtpCredentials.Password = PosSystemConfig.SmtpPwd;
                smtp.Credentials = smtpCredentials;
                // The views are disposed in finally, so the file handle is released whether Send
                // succeeds or throws. The outer catch then reports any error.
                try
                {
                    smtp.Send(mail);
                }
                finally
                {
                    mail.AlternateViews.Dispose();
                }
                // Reached only after Send returns without an exception.
                MyMessageBox.Show("Sent");
            }
            catch (Exception ex)
            {
                MessageBox.Show("sendEmail() : " + ex.Message.ToString());
            }

        }

        //Create PDF file and save on local drive
        private void createPDF()
        {
            // Exports this.report as a PDF into a PDF folder beside the executable, creating that
            // folder on first use.
            try
            {
                //Create Directory if it doesn't exist
                string appPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                // make sure there is a directory
                if (!Directory.Exists(appPath + "\\PDF"))
                {
                    Directory.CreateDirectory(appPath + "\\PDF");
                }

                // Full target, for example the executable's folder, then \PDF\, then a name such
                // as "3.5." plus the year plus "SR.pdf".
                appPath = appPath + "\\PDF\\" + this.pdfFileName;

                // Set the file name to export (*.pdf)
                CrystalDecisions.Shared.DiskFileDestinationOptions DiskOpts = new CrystalDecisions.Shared.DiskFileDestinationOptions();
                CrystalDecisions.Shared.PdfRtfWordFormatOptions CrFormatTypeOptions = new CrystalDecisions.Shared.PdfRtfWordFormatOptions();


                DiskOpts.DiskFileName = appPath;
                // From here on pdfFileName holds the full path, which the send methods open.
                // preparePDF resets it before the next export.
                this.pdfFileName = appPath;

                // These are the report's own ExportOptions, so the settings stay on this.report
                // across repeated exports.
                CrystalDecisions.Shared.ExportOptions CrExportOptions = this.report.ExportOptions;
                CrExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
                CrExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                CrExportOptions.DestinationOptions = DiskOpts;
                CrExportOptions.FormatOptions = CrFormatTypeOptions;

                // Export failures are shown with the full exception text. pdfFileName has already
                // been changed to the path even if no file was written.
                this.report.Export();
            }
            catch (Exception ex) { MessageBox.Show(ex.ToString()); }
        }

        #endregion

        #region Override
        private void crystalReportsViewer_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
        #endregion        

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }
    }
}
