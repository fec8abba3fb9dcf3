/*
 * Shows the report chosen by WhichReport in a Crystal Reports viewer, fills it from SQL Server
 * queries over the caller's date range or birth month, and can export it to PDF and mail it.
 * Window_Loaded calls processThread, which sets up the viewer, runs DisplayReport to load the .rpt
 * file, fill a SalonDataSet and pass the report and its parameters to the viewer, then watches the
 * viewer's total page count. Each page-count change calls preparePDF, which builds a dated file
 * name and has createPDF export the shared report field, leaving the full path in pdfFileName. The
 * send button hands that file to sendEmail2. Closing the window detaches the watcher and disposes
 * the report.
 */
namespace Salon
{
    #region Namespace Inclusions
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Controls.Primitives;
    using SalonDB;
    using CrystalDecisions.Shared;
    using System.IO;
    using System.Windows.Threading;
    using System.Printing;
    using System.Windows.Media.TextFormatting;
    using MySql.Data.MySqlClient;
    using System.ComponentModel;
    using System.Windows.Media.Animation;
    using CrystalDecisions.CrystalReports.Engine;
    using System.Net.Mail;
    using SAPBusinessObjects.WPF.Viewer;
    using System.Net.Mime;
    using MimeKit;
    #endregion

    /// <summary>
    /// Interaction logic for ReportsWindow.xaml
    /// </summary>
    public partial class ReportsWindow : Window
    {

        #region Initializations
        /// <summary>
        /// The caller's Pos object. btnSendEmail_Click reads its company name for the recipient
        /// display name. Nothing in this class assigns it, so the caller must set it before the
        /// send button is used.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// The caller sets WhichReport, the date range and birthMonth before the window loads.
        /// Window_Loaded reads them immediately.
        /// </summary>
        public Global.eReportType WhichReport = 0;
        /// <summary>
        /// Copied into locals by DisplayReport and used both as SQL parameters and as report
        /// parameters in every date-filtered case. The customer list, employee list and birthday
        /// reports do not read it.
        /// </summary>
        public DateTime dateFrom;
        /// <summary>
        /// Used together with dateFrom as the upper bound in every date-filtered query, so its time
        /// of day decides whether rows later on that date are included.
        /// </summary>
        public DateTime dateTo;

        /// <summary>
        /// Read only in the CUSTOMER_BIRTHDAY case, where it becomes the month part of a fixed-year
        /// date string sent to the query.
        /// </summary>
        public int birthMonth;

        /// <summary>
        /// The same document is shown in the viewer and exported by createPDF.
        /// </summary>
        ReportDocument report;
        /// <summary>
        /// Holds the bare dated name after preparePDF and the full export path after createPDF.
        /// sendEmail2 attaches whatever it holds when the button is pressed, so it is empty until
        /// the first export runs.
        /// </summary>
        private string pdfFileName = "";
        /// <summary>
        /// A copy of the bare file name taken in preparePDF before createPDF overwrites pdfFileName
        /// with a path.
        /// </summary>
        private string emailPDFFileName = "";
        /// <summary>
        /// Used as the mail subject by sendEmail2. It is set only in preparePDF, so it stays empty
        /// if no export has run.
        /// </summary>
        private string strReportName = "";

        private delegate void loadDelegate();
        #endregion
        
        #region Custom Methods
        //-----------------------------------------------------------------------------------
        public ReportsWindow()
        {

            // If InitializeComponent throws, the error is shown and the constructor still returns
            // normally, so the caller gets a window whose named controls may be missing.
            try 
			{
                InitializeComponent();
                // ReportsWindow_Closed undoes the page-count subscription made in processThread
                // and releases the ReportDocument created in DisplayReport.
                Closed += ReportsWindow_Closed;
                // This window becomes the application's main window while it is open.
                Application.Current.MainWindow = this;

			}
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error : ReportsWindow", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        //-----------------------------------------------------------------------------------

        #endregion

        #region Event Handlers
        //-----------------------------------------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // The button starts hidden. DisplayReport shows it only for the reports that can be
            // mailed.
            btnSendEmail.Visibility = Visibility.Hidden;
            // This runs synchronously inside the Loaded handler, so the database queries in
            // DisplayReport hold up the window until they finish.
            processThread();
        }

        //------------------------------------
        private void processThread() {

            // The side panel opens on the group tree, and the page is shown at 100 percent zoom.
            crystalReportsViewer.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.GroupTree;
            crystalReportsViewer.ViewerCore.Zoom(100);
            // A refresh reuses the parameter values set in DisplayReport.
            crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;
            crystalReportsViewer.ViewerCore.EnableRefresh = true;
            // Setting Owner ties the viewer's own dialogs to this window.
            crystalReportsViewer.Owner = this;
            // DisplayReport sets the viewer's ReportSource and parameter info. If it fails, it
            // shows the error and closes the window before the watcher below is attached.
            DisplayReport(); 

            // TotalPageNumber is a dependency property on ViewerCore with no change event of its
            // own. The descriptor's AddValueChanged is how a plain handler is told when the page
            // count changes.
            DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(SAPBusinessObjects.WPF.Viewer.ViewerCore.TotalPageNumberProperty, typeof(SAPBusinessObjects.WPF.Viewer.ViewerCore));
            
            // The PDF is exported whenever the viewer's total page count changes, so it runs once
            // the report has been rendered and may run again when the count changes. The handler
            // is attached after DisplayReport, so it only sees changes made after the report
            // source was set.
            descriptor.AddValueChanged(crystalReportsViewer.ViewerCore, OnPageCountChanged);


        }
        //------------------------------------
        private void OnPageCountChanged(object sender, EventArgs e)
        {
            // Each call exports again. Because the name depends only on today's date and the
            // report kind, a later call overwrites the file from an earlier one.
            preparePDF();
          
        }

        /// <summary>
        /// AddValueChanged keeps a strong reference from the property system to this window's
        /// handler, so it is removed here. The report is then closed and disposed, which frees the
        /// engine's resources for the loaded .rpt file.
        /// </summary>
        private void ReportsWindow_Closed(object sender, EventArgs e)
        {
            DependencyPropertyDescriptor.FromProperty(SAPBusinessObjects.WPF.Viewer.ViewerCore.TotalPageNumberProperty, typeof(SAPBusinessObjects.WPF.Viewer.ViewerCore)).RemoveValueChanged(crystalReportsViewer.ViewerCore, OnPageCountChanged);
            // report stays null only when DisplayReport failed before creating it.
            if (report != null)
            {
                report.Close();
                report.Dispose();
            }
        }

        /// <summary>
        /// Runs for every report type, not only the two whose send button DisplayReport shows, so
        /// every rendered report is written to disk when the SMTP setting passes the length check.
        /// </summary>
        private void preparePDF()
        {

            // PDFs are exported only when the SMTP host setting is longer than five characters.
            // Otherwise the send button is hidden, which overrides the visibility that
            // DisplayReport set for the employee sales reports.
            if (PosSystemConfig.Smtp.Length > 5)
            {

                // The year is appended straight after the day with no dot, so the third month and
                // seventh day give 3.7. followed by the four-digit year and then SR.pdf.
                if (WhichReport == Global.eReportType.SALES_BY_EMPLOYEE_SUMMARY)
                {
                    // The name is month.day.year with no zero padding. Every export of the same
                    // report kind on the same day writes to the same file and replaces it.
                    pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "SR" + ".pdf";
                    // All three branches set the same subject text. Only the suffix of the file
                    // name (SR, DR or Report) differs between them.
                    strReportName = "Landevio Email Report";
                }
                else if (WhichReport == Global.eReportType.SALES_BY_EMPLOYEE_DETAIL)
                {
                    pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "DR" + ".pdf";
                    strReportName = "Landevio Email Report";
                }
                else
                {
                    pdfFileName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + "Report" + ".pdf";
                    strReportName = "Landevio Email Report";
                }

                // This keeps the bare file name, because createPDF replaces pdfFileName with the
                // full path.
                emailPDFFileName = pdfFileName;

                // createPDF exports the report into the PDF folder and replaces pdfFileName with
                // the full path.
                createPDF();

            }
            else
            {
                btnSendEmail.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Loads one .rpt file for WhichReport, fills the SalonDataSet tables it needs, and passes
        /// the report and its parameter values to the viewer. The sales cases also total the orders
        /// in code to supply summary parameters. A report type that matches no case leaves report
        /// loaded with nothing, and the viewer gets no source.
        /// </summary>
        private void DisplayReport()
        {

            // Declared outside the try so the finally can close the connection even when the
            // constructor or DbOpen fails.
            DB db = null;
            try
            {
                db = new DB();
                // The connection must be opened before the adapters below run, because every
                // adapter uses db.conn directly.
                db.DbConnect();
                db.DbOpen();


				string strReport = string.Empty;
                string strPath = string.Empty;

				// Local copies keep the query values and the report parameter values identical
				// within this call.
				DateTime FromDate = dateFrom;
				DateTime ToDate = dateTo;             

				// A new document is created on every call. The same field is later exported by
				// createPDF and disposed on close.
				report = new ReportDocument();
				// A typed dataset. Each case fills only the tables its report reads, then passes
				// the whole dataset to SetDataSource.
				SalonDataSet sds = new SalonDataSet();

                // Report files are resolved in a Reports folder next to the executable.
                string currentDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // The forward slash separator is accepted by Windows path handling, so mixing it
                // with the backslashes elsewhere still resolves.
                currentDir = currentDir + "/";

                // Each case follows the same order: load the .rpt file, fill tables,
                // SetDataSource, assign ReportSource, then assign ParameterFieldInfo where the
                // report needs parameters.
                switch (WhichReport)
                {
                    case Global.eReportType.CUSTOMER_ALL:

                        strReport = "ReportCustomerAll.rpt";
                        strPath = currentDir + "Reports/" + strReport;
                        report.Load(strPath);

                        // No filter is applied, so every customer row is loaded into memory.
                        SqlDataAdapter sqlDAC = new SqlDataAdapter("SELECT * FROM customers ", db.conn);
                        sqlDAC.Fill(sds.customers);
                        // The data must be attached before the report is handed to the viewer, or
                        // the viewer renders an empty report.
                        report.SetDataSource(sds);
                        crystalReportsViewer.ViewerCore.ReportSource = report;

                        break;

                    case Global.eReportType.CUSTOMER_BIRTHDAY:

                        strReport = "ReportCustomerBirthday.rpt";
                        strPath = currentDir + "Reports/" + strReport;
                        report.Load(strPath);

                        // The year is fixed, so only the month takes part in the comparison. A
                        // birthMonth of 3 gives "1900-3-01". A birthMonth outside 1 to 12 yields
                        // text that cannot be converted to a date, so the query throws and the
                        // catch closes the window.
                        string dt = "1900-" + birthMonth + "-01";

                        // Results are sorted by day of the month only, across all birth years.
                        SqlDataAdapter sqlDA1 = new SqlDataAdapter("SELECT * FROM customers WHERE (MONTH(customer_dob) = MONTH(@dt))  ORDER BY DAY(customer_dob) ", db.conn);
                        // AddWithValue sends the text as a string parameter, and SQL Server
                        // converts it to a date inside MONTH.
                        sqlDA1.SelectCommand.Parameters.AddWithValue("@dt", dt);
                        sqlDA1.Fill(sds.customers);
                        report.SetDataSource(sds);

                        crystalReportsViewer.ViewerCore.ReportSource = report;

                        break;

                    case Global.eReportType.EMPLOYEE_ALL:

                        strReport = "ReportEmployeeAll.rpt";
                        strPath = currentDir + "Reports/" + strReport;
                        report.Load(strPath);

                        // sqlDAC was declared in the CUSTOMER_ALL section. Switch sections share
                        // one scope, so it is reassigned here rather than declared again.
                        sqlDAC = new SqlDataAdapter("SELECT * FROM employees ", db.conn);
                        sqlDAC.Fill(sds.employees);
                        report.SetDataSource(sds);
                        crystalReportsViewer.ViewerCore.ReportSource = report;

                        break;

                    case Global.eReportType.CLOCKINOUT:

                        // Only this case and APPOINTMENT_BY_RESOURCE and the two summary cases
                        // also pass a fixed Employee label to the report.
                        strReport = "ReportClockInOut.rpt";
                        strPath = currentDir + "Reports/" + strReport;
                        report.Load(strPath);

                        // Both bounds are inclusive, so a clock-in exactly at FromDate or ToDate is
                        // counted.
                        SqlDataAdapter sqlDA3 = new SqlDataAdapter("SELECT * FROM employee_clockinout WHERE employee_clockin_time >= @FromDate AND employee_clockin_time <= @ToDate ", db.conn);
                        sqlDA3.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                        sqlDA3.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);
                        sqlDA3.Fill(sds.employee_clockinout);
                        report.SetDataSource(sds);

                        crystalReportsViewer.ViewerCore.ReportSource = report;

                        // The report parameters are built by hand here: FromDate, ToDate and
                        // Employee, each with one discrete value.
                        ParameterFields listParams = new ParameterFields();
                        ParameterField fromDateParam = new ParameterField();
                        ParameterDiscreteValue fromDateValue = new ParameterDiscreteValue();
                        fromDateParam.Name = "FromDate";
                        // This report receives its dates as text produced by ToString in the
                        // current culture.
                        fromDateValue.Value = FromDate.ToString();

                        // The field is newly created, so Clear has nothing to remove. The single
                        // value added next becomes its current value.
                        fromDateParam.CurrentValues.Clear();
                        fromDateParam.CurrentValues.Add(fromDateValue);

                        listParams.Add(fromDateParam);

                        fromDateParam = new ParameterField();
                        fromDateValue = new ParameterDiscreteValue();

                        // ToDate is declared as a date parameter but given text, in the same way
                        // as FromDate above, whose type is left unset.
                        fromDateParam.ParameterValueType = ParameterValueKind.DateParameter;
                        fromDateParam.Name = "ToDate";
                        fromDateValue.Value = ToDate.ToString();
                        fromDateParam.CurrentValues.Add(fromDateValue);
                        listParams.Add(fromDateParam);

                        fromDateParam = new ParameterField();
                        fromDateValue = new ParameterDiscreteValue();

                        fromDateParam.ParameterValueType = ParameterValueKind.StringParameter;
                        fromDateParam.Name = "Employee";
                        // This is a fixed label; the query above does not filter by employee.
                        fromDateValue.Value = "All Employees";
                        fromDateParam.CurrentValues.Add(fromDateValue);
                        listParams.Add(fromDateParam);


                        // The parameter info replaces any prompt the viewer would otherwise show
                        // for these names.
                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = listParams;

                        break;

                    case Global.eReportType.SALES_BY_EMPLOYEE_SUMMARY:
                    case Global.eReportType.SALES_BY_EMPLOYEE_DETAIL:
                    case Global.eReportType.SALES_BY_CATEGORY:
                    case Global.eReportType.SALES_BY_CUSTOMER_SUMMARY:
                    case Global.eReportType.SALES_BY_CUSTOMER_DETAIL:
                    case Global.eReportType.SALES_BY_CATEGORY_CUSTOMER_DETAIL:

                        // The Zeropay setting picks between two .rpt variants for the employee and
                        // category reports. The customer reports have a single file each.
                        if (WhichReport == Global.eReportType.SALES_BY_EMPLOYEE_SUMMARY)
                        {

                            // The setting must be exactly the text "True", and the comparison is
                            // case-sensitive. Any other value selects the report without Zeropay.
                            if (PosSystemConfig.Zeropay == "True")
                            {
                                strReport = "ReportSaleByEmployeeSummary2.rpt";
                            }
                            else
                            {
                                strReport = "ReportSaleByEmployeeSummary.rpt";
                            }
                            // The send button is made visible only for the two sales-by-employee
                            // reports.
                            btnSendEmail.Visibility = Visibility.Visible;
                        }
                        else if (WhichReport == Global.eReportType.SALES_BY_EMPLOYEE_DETAIL)
                        {

                            if (PosSystemConfig.Zeropay == "True")
                            {
                                strReport = "ReportSaleByEmployeeDetail2.rpt";
                            }
                            else
                            {
                                strReport = "ReportSaleByEmployeeDetail.rpt";
                            }
                            btnSendEmail.Visibility = Visibility.Visible;
                        }
                        else if (WhichReport == Global.eReportType.SALES_BY_CUSTOMER_SUMMARY)
                        {
                            strReport = "ReportSaleByCustomerSummary.rpt";
                        }
                        else if (WhichReport == Global.eReportType.SALES_BY_CUSTOMER_DETAIL)
                        {
                            strReport = "ReportSaleByCustomerDetail.rpt";
                        }
                        else if (WhichReport == Global.eReportType.SALES_BY_CATEGORY_CUSTOMER_DETAIL)
                        {
                            strReport = "ReportSaleByCategoryCustomerDetail.rpt";
                        }

                        else if (WhichReport == Global.eReportType.SALES_BY_CATEGORY)
                        {
                            if (PosSystemConfig.Zeropay == "True")
                            {
                                strReport = "ReportSaleByCategoryDetail2.rpt";
                            }
                            else
                            {
                                strReport = "ReportSaleByCategoryDetail.rpt";
                            }
                        }

                        // A failure in this inner try shows the message and returns without
                        // closing the window, unlike the outer catch. The finally still closes the
                        // connection.
                        try
                        {
                            strPath = currentDir + "Reports/" + strReport;

                            if ( report != null && !string.IsNullOrEmpty(strPath) )
                            {
                                // A bad or missing path makes Load throw. The catch below shows
                                // the message and returns, leaving the viewer empty.
                                report.Load(strPath);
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

                        // Orders and order details use the same inclusive bounds on
                        // datetime_payment, so their rows cover the same period. A payment stamped
                        // exactly at FromDate or ToDate is counted.
                        SqlDataAdapter sqlDA2 = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment >= @FromDate AND datetime_payment <= @ToDate ", db.conn);
                        sqlDA2.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                        sqlDA2.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);
                        // The adapter opens no connection of its own here, because db.conn is
                        // already open.
                        sqlDA2.Fill(sds.orders);
                        SqlDataAdapter sqlDA2a = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment >= @FromDate AND datetime_payment <= @ToDate ", db.conn);
                        sqlDA2a.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                        sqlDA2a.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);
                        // Order details are loaded for the report to read. The totals below are
                        // computed from orders only.
                        sqlDA2a.Fill(sds.order_details);
                        // Both tables must be filled before this call so the report sees them
                        // together.
                        report.SetDataSource(sds);

                        // Summary figures are computed in code from the loaded orders and passed
                        // to the report as parameters, rather than being summed inside the report.
                        double dblQty = 0;
                        double dblSubTotal = 0;
                        double dblTax = 0;
                        double dblZeropay = 0;
                        double dblTip = 0;
                        double dblCommission = 0;
                        double dblDiscount = 0;
                        double dblPaidByGiftCard = 0;
                        double dblPaidByCash = 0;
                        double dblPaidByCreditCard = 0;
                        double dblPaidByPoint = 0;
                        double dblVoidQty = 0;
                        double dblVoidAmount = 0;
                        double dblRefundQty = 0;
                        double dblRefundAmount = 0;
                        double dblVoidRefundQty = 0;
                        double dblVoidRefundAmount = 0;
                        double dblTotal = 0;
                        double dblGrossSales = 0;
                        double dblNetIncome = 0;
                        double dblPaidByCheck = 0;

                        foreach (DataRow dr in sds.orders.Rows)
                        {
                            // Quantity is the sum of service, product and gift card counts on each
                            // order.
                            dblQty = dblQty + Convert.ToDouble(dr[sds.orders.Columns["order_service_qty"]]) + Convert.ToDouble(dr[sds.orders.Columns["order_product_qty"]]) + Convert.ToDouble(dr[sds.orders.Columns["order_giftcard_qty"]]);
                            // Subtotal, tax, Zeropay and tip are plain running sums of the
                            // matching order columns.
                            dblSubTotal = dblSubTotal + Convert.ToDouble(dr[sds.orders.Columns["order_subtotal"]]);
                            dblTax = dblTax + Convert.ToDouble(dr[sds.orders.Columns["order_tax"]]);
                            dblZeropay = dblZeropay + Convert.ToDouble(dr[sds.orders.Columns["order_zeropay"]]);
                            dblTip = dblTip + Convert.ToDouble(dr[sds.orders.Columns["order_tip"]]);
                            // Commission adds the service and product commission columns of each
                            // order. An order with 4 and 2 adds 6.
                            dblCommission = dblCommission + Convert.ToDouble(dr[sds.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dr[sds.orders.Columns["commission_amount_product"]]);
                            dblDiscount = dblDiscount + Convert.ToDouble(dr[sds.orders.Columns["discount_amount"]]);
                            dblPaidByGiftCard = dblPaidByGiftCard + Convert.ToDouble(dr[sds.orders.Columns["payment_method_giftcard"]]);
                            // Cash is counted net of change: 50 tendered with 8 change adds 42.
                            dblPaidByCash = dblPaidByCash + Convert.ToDouble(dr[sds.orders.Columns["payment_method_cash"]]) - Convert.ToDouble(dr[sds.orders.Columns["change"]]);
                            dblPaidByCreditCard = dblPaidByCreditCard + Convert.ToDouble(dr[sds.orders.Columns["payment_method_creditcard"]]);
                            dblPaidByCheck = dblPaidByCheck + Convert.ToDouble(dr[sds.orders.Columns["payment_method_check"]]);
                            dblPaidByPoint = dblPaidByPoint + Convert.ToDouble(dr[sds.orders.Columns["payment_method_savedpoint"]]);

                            // Both void statuses count once per order, and the stored payment
                            // total is added unchanged.
                            if (Convert.ToString(dr[sds.orders.Columns["card_status"]]) == "VOID SALE" || Convert.ToString(dr[sds.orders.Columns["card_status"]]) == "VOID ACTIVE")
                            {
                                // Counts are kept as doubles because they are passed as number
                                // parameters with the money totals.
                                dblVoidQty++;
                                dblVoidAmount = dblVoidAmount + Convert.ToDouble(dr[sds.orders.Columns["payment_total_amount"]]);
                            }

                            if (Convert.ToString(dr[sds.orders.Columns["card_status"]]) == "REFUND")
                            {
                                dblRefundQty++;
                                // The refund amount is negated, so a stored -30 adds 30 to the
                                // refund total.
                                dblRefundAmount = dblRefundAmount + (Convert.ToDouble(dr[sds.orders.Columns["payment_total_amount"]]) * -1);
                            }

                            if (Convert.ToString(dr[sds.orders.Columns["card_status"]]) == "VOID REFUND")
                            {
                                dblVoidRefundQty++;
                                // The void refund amount is negated in the same way as refunds.
                                dblVoidRefundAmount = dblVoidRefundAmount + (Convert.ToDouble(dr[sds.orders.Columns["payment_total_amount"]]) * -1);
                            }

                        }

                        // Gross sales is subtotal plus tax plus Zeropay, and the total adds tips.
                        // For example, subtotal 100, tax 8, Zeropay 0 and tip 15 give gross 108
                        // and total 123. Zeropay amounts always count toward gross, even when the
                        // Zeropay setting is off and no pZeropay parameter is sent.
                        dblGrossSales = dblSubTotal + dblTax + dblZeropay;
                        // Tip is added after gross sales, so tips appear in the total but not in
                        // gross sales.
                        dblTotal = dblGrossSales + dblTip;
                        // Net income counts only cash, credit card and check, minus tax. Gift card
                        // and point payments are left out. With cash 60, card 63, check 0 and tax
                        // 8, net income is 115.
                        dblNetIncome = dblPaidByCash + dblPaidByCreditCard + dblPaidByCheck - dblTax;

                        // Starts empty so a type that matches no case below sends no parameters.
                        string[] arrWhichParam = new string[0];

                        switch (WhichReport)
                        {
                            case Global.eReportType.SALES_BY_EMPLOYEE_SUMMARY:
                            case Global.eReportType.SALES_BY_EMPLOYEE_DETAIL:
                            case Global.eReportType.SALES_BY_CATEGORY:

                                // The parameter list must match the .rpt file chosen earlier,
                                // because both follow the same Zeropay test.
                                if (PosSystemConfig.Zeropay == "True")
                                {
                                    // These names must match the parameter names defined in the
                                    // .rpt files. The Zeropay list adds pZeropay, which goes with
                                    // the "2" report variants chosen above.
                                    arrWhichParam = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck", "pZeropay" };
                                }
                                else
                                {
                                    arrWhichParam = new string[] { "FromDate", "ToDate", "Employee", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount", "pTotalPoint", "pPaidByCheck" };
                                }

                                break;

                            case Global.eReportType.SALES_BY_CUSTOMER_SUMMARY:
                            case Global.eReportType.SALES_BY_CUSTOMER_DETAIL:
                            case Global.eReportType.SALES_BY_CATEGORY_CUSTOMER_DETAIL:
                                // The customer reports take Customer in place of Employee and get
                                // no pTotalPoint or pPaidByCheck.
                                arrWhichParam = new string[] { "FromDate", "ToDate", "Customer", "pQty", "pSubTotal", "pTax", "pGrossSales", "pTip", "pTotal", "pCommission", "pDiscount", "pNetIncome", "pPaidByGiftCard", "pPaidByCash", "pPaidByCreditCard", "pPaidByPoint", "pVoidQty", "pVoidAmount", "pRefundQty", "pRefundAmount", "pVoidRefundQty", "pVoidRefundAmount" };
                                break;

                        }

                        // One ParameterField with a single discrete value is built for each name
                        // in arrWhichParam, in list order.
                        ParameterFields fields = new ParameterFields();
                        for (int i = 0; i < arrWhichParam.Length; i++)
                        {
                            ParameterField param = new ParameterField();
                            ParameterDiscreteValue value = new ParameterDiscreteValue();

                            // The name must match a parameter defined in the loaded .rpt file for
                            // the value to reach the report.
                            param.Name = arrWhichParam[i];

                            switch (arrWhichParam[i])
                            {
                                case "FromDate":
                                    param.ParameterValueType = ParameterValueKind.DateParameter;
                                    // Here the dates are passed as DateTime values, unlike
                                    // CLOCKINOUT, which passes text.
                                    value.Value = FromDate;
                                    break;

                                case "ToDate":
                                    param.ParameterValueType = ParameterValueKind.DateParameter;
                                    value.Value = ToDate;
                                    break;

                                case "Employee":
                                    param.ParameterValueType = ParameterValueKind.StringParameter;
                                    // Fixed labels for the report header. The queries above do not
                                    // filter by employee or customer.
                                    value.Value = "All Employees";
                                    break;

                                case "Customer":
                                    param.ParameterValueType = ParameterValueKind.StringParameter;
                                    value.Value = "All Customers";
                                    break;

                                case "pQty":
                                    param.ParameterValueType = ParameterValueKind.NumberParameter;
                                    // Quantity is sent as a number parameter. The money figures
                                    // below use the currency type.
                                    value.Value = dblQty;
                                    break;

                                case "pSubTotal":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblSubTotal;
                                    break;

                                case "pTax":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblTax;
                                    break;

                                case "pGrossSales":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblGrossSales;
                                    break;

                                case "pTip":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblTip;
                                    break;

                                case "pTotal":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    // The printed total excludes point payments, so with a total
                                    // of 123 and 5 paid by points the report shows 118.
                                    value.Value = (dblTotal - dblPaidByPoint);
                                    break;

                                case "pCommission":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    // Commission is the sum of service and product commission
                                    // gathered in the loop.
                                    value.Value = dblCommission;
                                    break;

                                case "pDiscount":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblDiscount;
                                    break;

                                case "pNetIncome":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    // Net income as computed after the loop: cash, card and check,
                                    // minus tax.
                                    value.Value = dblNetIncome;
                                    break;

                                case "pPaidByGiftCard":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblPaidByGiftCard;
                                    break;

                                case "pPaidByCash":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    // Cash here is already net of change, as summed in the loop.
                                    value.Value = dblPaidByCash;
                                    break;

                                case "pPaidByCreditCard":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblPaidByCreditCard;
                                    break;

                                case "pPaidByCheck":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblPaidByCheck;
                                    break;

                                case "pPaidByPoint":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    value.Value = dblPaidByPoint;
                                    break;

								case "pVoidQty":
									param.ParameterValueType = ParameterValueKind.NumberParameter;
									// The three count parameters are sent as numbers, and their
									// amounts as currency.
									value.Value = dblVoidQty;
									break;

								case "pVoidAmount":
									param.ParameterValueType = ParameterValueKind.CurrencyParameter;
									value.Value = dblVoidAmount;
									break;

								case "pRefundQty":
									param.ParameterValueType = ParameterValueKind.NumberParameter;
									value.Value = dblRefundQty;
									break;

								case "pRefundAmount":
									param.ParameterValueType = ParameterValueKind.CurrencyParameter;
									// Refund amounts were negated in the loop, so stored negative
									// totals arrive here as positive figures.
									value.Value = dblRefundAmount;
									break;

								case "pVoidRefundQty":
									param.ParameterValueType = ParameterValueKind.NumberParameter;
									value.Value = dblVoidRefundQty;
									break;

								case "pVoidRefundAmount":
									param.ParameterValueType = ParameterValueKind.CurrencyParameter;
									value.Value = dblVoidRefundAmount;
									break;

								// pTotalPoint carries the same amount as pPaidByPoint.
								case "pTotalPoint":
									param.ParameterValueType = ParameterValueKind.CurrencyParameter;
									value.Value = dblPaidByPoint;
									break;

                                case "pZeropay":
                                    param.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                    // Only reached when PosSystemConfig.Zeropay is "True", since
                                    // only that list contains pZeropay.
                                    value.Value = dblZeropay;
                                    break;
                            }
                            // Each field holds exactly one current value, taken from the switch
                            // above.
                            param.CurrentValues.Add(value);
                            // Each value is marked as supplied. With ReuseParameterWhenRefresh
                            // set, a viewer refresh keeps these values.
                            param.HasCurrentValue = true;
                            fields.Add(param);
                        }

                        // The report source is set before the parameter info, as in the other
                        // cases.
                        crystalReportsViewer.ViewerCore.ReportSource = report;
                        // Assigning the parameter info after the report source applies these
                        // values to the report just set.
                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = fields;

                        break;

                    // The appointment report gets FromDate, ToDate and fixed Employee and Customer
                    // labels.
                    case Global.eReportType.APPOINTMENT_BY_RESOURCE:

                        strReport = "ReportAppointment.rpt";
                        strPath = currentDir + "Reports/" + strReport;
                        report.Load(strPath);

                        // Rows come from viewAppointment in start-time order, with inclusive
                        // bounds on both ends.
                        SqlDataAdapter sqlDAa = new SqlDataAdapter("SELECT * FROM viewAppointment WHERE appointment_start_time >= @FromDate AND appointment_start_time <= @ToDate order by appointment_start_time ", db.conn);
                        sqlDAa.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                        sqlDAa.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);
                        sqlDAa.Fill(sds.viewAppointment);
                        report.SetDataSource(sds);

                        crystalReportsViewer.ViewerCore.ReportSource = report;

                        ParameterFields listDateParams = new ParameterFields();
                        ParameterField fromDateFParam = new ParameterField();
                        ParameterDiscreteValue fromDateFValue = new ParameterDiscreteValue();
                        fromDateFParam.Name = "FromDate";
                        // FromDate's value type is left unset here, while ToDate below is marked
                        // as a date parameter. Both carry DateTime values.
                        fromDateFValue.Value = FromDate;

                        fromDateFParam.CurrentValues.Clear();
                        fromDateFParam.CurrentValues.Add(fromDateFValue);

                        listDateParams.Add(fromDateFParam);

                        fromDateFParam = new ParameterField();
                        fromDateFValue = new ParameterDiscreteValue();

                        fromDateFParam.ParameterValueType = ParameterValueKind.DateParameter;
                        fromDateFParam.Name = "ToDate";
                        fromDateFValue.Value = ToDate;
                        fromDateFParam.CurrentValues.Add(fromDateFValue);
                        listDateParams.Add(fromDateFParam);

                        fromDateFParam = new ParameterField();
                        fromDateFValue = new ParameterDiscreteValue();

                        fromDateFParam.ParameterValueType = ParameterValueKind.StringParameter;
                        fromDateFParam.Name = "Employee";
                        fromDateFValue.Value = "All Employees";
                        fromDateFParam.CurrentValues.Add(fromDateFValue);
                        listDateParams.Add(fromDateFParam);

                        fromDateFParam = new ParameterField();
                        fromDateFValue = new ParameterDiscreteValue();

                        fromDateFParam.ParameterValueType = ParameterValueKind.StringParameter;
                        fromDateFParam.Name = "Customer";
                        fromDateFValue.Value = "All Customers";
                        fromDateFParam.CurrentValues.Add(fromDateFValue);
                        listDateParams.Add(fromDateFParam);

                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = listDateParams;

                        break;

                    // The category summary gets FromDate, ToDate and an Employee label, but no
                    // computed totals.
                    case Global.eReportType.SALES_BY_CATEGORY_SUMMARY:

                        strReport = "ReportSaleByCategorySummary.rpt";
                        strPath = currentDir + "Reports/" + strReport;

                        // A missing file here throws to the outer catch, which closes the window,
                        // unlike the inner try in the sales cases.
                        report.Load(strPath);

                        // The category summary reads viewSaleDetail, not the orders tables used by
                        // the other sales reports.
                        SqlDataAdapter sqlDA4 = new SqlDataAdapter("SELECT * FROM viewSaleDetail WHERE datetime_payment >= @FromDate AND datetime_payment <= @ToDate ", db.conn);
                        sqlDA4.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                        sqlDA4.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);
                        sqlDA4.Fill(sds.viewSaleDetail);
                        report.SetDataSource(sds);

                        crystalReportsViewer.ViewerCore.ReportSource = report;

                        ParameterFields listParams2 = new ParameterFields();
                        ParameterField fromDateParam2 = new ParameterField();
                        ParameterDiscreteValue fromDateValue2 = new ParameterDiscreteValue();
                        fromDateParam2.Name = "FromDate";
                        fromDateValue2.Value = FromDate;

                        fromDateParam2.CurrentValues.Clear();
                        fromDateParam2.CurrentValues.Add(fromDateValue2);

                        listParams2.Add(fromDateParam2);

                        fromDateParam2 = new ParameterField();
                        fromDateValue2 = new ParameterDiscreteValue();

                        fromDateParam2.ParameterValueType = ParameterValueKind.DateParameter;
                        fromDateParam2.Name = "ToDate";
                        fromDateValue2.Value = ToDate;
                        fromDateParam2.CurrentValues.Add(fromDateValue2);
                        listParams2.Add(fromDateParam2);

                        fromDateParam2 = new ParameterField();
                        fromDateValue2 = new ParameterDiscreteValue();

                        fromDateParam2.ParameterValueType = ParameterValueKind.StringParameter;
                        fromDateParam2.Name = "Employee";
                        fromDateValue2.Value = "All Employees";
                        fromDateParam2.CurrentValues.Add(fromDateValue2);
                        listParams2.Add(fromDateParam2);

                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = listParams2;
                        break;

                    // The reward point history report receives only FromDate and ToDate, with no
                    // Employee or Customer label.
                    case Global.eReportType.REWARD_POINT_CHARGE_HISTORY:

                        strReport = "ReportRewardPointChange.rpt";
                        strPath = currentDir + "Reports/" + strReport;

                        report.Load(strPath);

                        // Unlike the other queries, both bounds here are inclusive.
                        SqlDataAdapter sqlDA5 = new SqlDataAdapter("SELECT * FROM RewardPointChangeHistory WHERE AddedDate >= @FromDate AND AddedDate <= @ToDate ", db.conn);
                        sqlDA5.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                        sqlDA5.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);
                        sqlDA5.Fill(sds.RewardPointChangeHistory);
                        report.SetDataSource(sds);

                        // ReportSource is set before the parameters, as in the other cases.
                        crystalReportsViewer.ViewerCore.ReportSource = report;

                        ParameterFields listParams3 = new ParameterFields();
                        ParameterField fromDateParam3 = new ParameterField();
                        ParameterDiscreteValue fromDateValue3 = new ParameterDiscreteValue();
                        fromDateParam3.Name = "FromDate";
                        fromDateValue3.Value = FromDate;

                        fromDateParam3.CurrentValues.Clear();
                        fromDateParam3.CurrentValues.Add(fromDateValue3);

                        listParams3.Add(fromDateParam3);

                        fromDateParam3 = new ParameterField();
                        fromDateValue3 = new ParameterDiscreteValue();

                        fromDateParam3.ParameterValueType = ParameterValueKind.DateParameter;
                        fromDateParam3.Name = "ToDate";
                        fromDateValue3.Value = ToDate;
                        fromDateParam3.CurrentValues.Add(fromDateValue3);
                        listParams3.Add(fromDateParam3);



                        // Only the two date parameters are supplied for this report.
                        crystalReportsViewer.ViewerCore.ParameterFieldInfo = listParams3;
                        break;





                }


            }
            catch (Exception ex) {
                // Any failure while building a report shows the message and closes the window.
                MyMessageBox.Show(ex.Message, "Error : DisplayReport", MessageBoxButton.OK, MessageBoxImage.Error);
                // This closes the window while it is still inside Window_Loaded, so the user sees
                // only the message.
                Close();
            }
            finally
            {
                // The connection is closed here on every path out of the method.
                if (db != null) db.DbClose();
            }

        }
        //-----------------------------------------------------------------------------------
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, which detaches the page-count handler and disposes the
            // report.
            Close();
        }


        /// <summary>
        /// The summary goes to the configured auto-sales address, with the company name as the
        /// recipient display name. sendEmail2 shows its own errors and does not throw; it shows
        /// "Sent" only after a successful send.
        /// </summary>
        private void btnSendEmail_Click(object sender, RoutedEventArgs e)
        {
            // pos must be assigned before the window is shown, or this line throws.
            Company company = pos.company;
            // parCustomerName becomes the display name and Global.AutoSalesEmailAddress the
            // address of the single recipient.
            sendEmail2(company.Company_name, Global.AutoSalesEmailAddress);
        }

        private void sendEmail(string parCustomerName, string parEmail)
        {
            try 
			{
                MailMessage mail = new MailMessage();

                mail.To.Add(parEmail);
                mail.From = new MailAddress(PosSystemConfig.SmtpId);
                
                mail.Subject = "Summary Report";

                SmtpClient smtp = new SmtpClient();
                smtp.Host = PosSystemConfig.Smtp; 
                smtp.EnableSsl = true;
                smtp.Port = Convert.ToInt16( PosSystemConfig.SmtpPort);

                Attachment attachment;
				string path = pdfFileName;
				attachment = new Attachment(path, MediaTypeNames.Application.Octet);
				System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
				disposition.FileName = path;
                
                mail.Attachments.Add(attachment);
                
                System.Net.NetworkCredential cridential = new System.Net.NetworkCredential();
                cridential.UserName = PosSystemConfig.SmtpId;
                cridential.Password = PosSystemConfig.SmtpPwd;

                smtp.Credentials = cridential;
                smtp.Send(mail);
                mail.Attachments.Dispose();
			}
            catch (System.Exception ex)
            {
                MessageBox.Show("sendEmail() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The message is sent with MailKit. SslOnConnect starts TLS as soon as the socket opens,
        /// so the configured port must accept TLS immediately rather than upgrading with STARTTLS.
        /// </summary>
        private void sendEmail2(string parCustomerName, string parEmail)
        {
            // Builds a MimeMessage with an empty text body and the exported PDF attached, then
            // connects, authenticates, sends and disconnects. Any failure in these steps is caught
            // and shown, and no retry is made.
            try
            {


                    // The message has one sender and one recipient, and its subject is taken from
                    // strReportName.
                    var email = new MimeMessage();
                    var builder = new BodyBuilder();
                    // The From address comes from SmtpSender, while login uses SmtpId. The two
                    // settings can differ.
                    email.From.Add(new MailboxAddress("", PosSystemConfig.SmtpSender));
                    email.To.Add(new MailboxAddress(parCustomerName, parEmail));
                    // strReportName is set by preparePDF, so the subject is empty if no export has
                    // happened.
                    email.Subject = strReportName;


                    BodyBuilder bodyBuilder = new BodyBuilder();
                    // The body carries no text. The message exists to deliver the attached PDF.
                    bodyBuilder.TextBody = "";

                    // pdfFileName must be the full path set by createPDF. The send button is
                    // hidden whenever no PDF is exported.
                    bodyBuilder.Attachments.Add(pdfFileName);


                    // ToMessageBody combines the empty text body and the attachment into a
                    // multipart body.
                    email.Body = bodyBuilder.ToMessageBody();


                    // The using block disposes the client even when Connect, Authenticate or Send
                    // throws.
                    using (var client = new MailKit.Net.Smtp.SmtpClient())
                    {
                        // A non-numeric port setting throws here, and the catch below reports it.
                        int port = Convert.ToInt32(PosSystemConfig.SmtpPort);

                        client.Connect(PosSystemConfig.Smtp, port, MailKit.Security.SecureSocketOptions.SslOnConnect);
                        // Authentication uses the SmtpId and SmtpPwd settings. A rejected login
                        // throws before anything is sent.
                        client.Authenticate(PosSystemConfig.SmtpId, PosSystemConfig.SmtpPwd);
                        client.Send(email);
                        // Passing true sends a QUIT command before the socket is closed.
                        client.Disconnect(true);
                    }
                    // Reached only after Send returns without an exception.
                    MyMessageBox.Show("Sent");


            }
            catch (Exception ex)
            {
                // Errors are shown as bare messages. The window stays open, so the user can press
                // Send again.
                MessageBox.Show(ex.Message);
            }
        }


        private void sendEmail2_OLD(string parCustomerName, string parEmail)
        {
            try 
			{
                SmtpClient client = new SmtpClient();
                MailMessage mail = new MailMessage();
                
                client.Host = PosSystemConfig.Smtp; 
                client.EnableSsl = true;
                client.Port = Convert.ToInt16( PosSystemConfig.SmtpPort);

                mail.From = new MailAddress(PosSystemConfig.SmtpId);
                mail.To.Add(parEmail);

                mail.Subject = strReportName;
                mail.IsBodyHtml = true;


                AlternateView plainView = new AlternateView(pdfFileName, "application/pdf");

                plainView.ContentType.Name = emailPDFFileName;
                mail.AlternateViews.Add(plainView);
                


                System.Net.NetworkCredential cridential = new System.Net.NetworkCredential();
                cridential.UserName = PosSystemConfig.SmtpId;
                cridential.Password = PosSystemConfig.SmtpPwd;

                client.Credentials = cridential;
                client.Send(mail);

                mail.AlternateViews.Dispose();
			}
            catch (System.Exception ex)
            {
                MessageBox.Show("sendEmail() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Exports the loaded report as a PDF into a PDF folder beside the executable. An existing
        /// file with the same name is replaced.
        /// </summary>
        private void createPDF()
        {

            // Called only from preparePDF, which sets pdfFileName to a bare name first. Any
            // failure shows the full exception text and hides the send button.
            try
            {

                // The PDF folder is placed next to the executable, in the same way as the Reports
                // folder in DisplayReport.
                string path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                // The folder is created on first use, so the export does not fail on a fresh
                // install.
                if (!Directory.Exists(path + @"\PDF"))
                {

                    Directory.CreateDirectory(path + @"\PDF");

                }

                // The bare name from preparePDF is joined to the folder with a backslash, for
                // example a name 3.7.xSR.pdf becomes the folder path followed by \PDF\3.7.xSR.pdf.
                path = path + @"\PDF\" + pdfFileName;
                DiskFileDestinationOptions diskOpts = new DiskFileDestinationOptions();
                
                // Default format options are used, so the whole report is exported with no page
                // range.
                PdfRtfWordFormatOptions pdfFormatOpts = new PdfRtfWordFormatOptions();

                diskOpts.DiskFileName = path;
                // From here on pdfFileName holds the full export path, and sendEmail2 attaches
                // from that path. preparePDF rebuilds the bare name before every call, so the
                // folder is never prefixed twice.
                pdfFileName = path;

                // The settings are applied to the report's own ExportOptions, so they stay on the
                // report object after the export.
                ExportOptions exportOpts = report.ExportOptions;

                exportOpts.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                exportOpts.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                exportOpts.DestinationOptions = diskOpts;
                exportOpts.FormatOptions = pdfFormatOpts;

                // Export writes the file synchronously on the UI thread. If it throws, pdfFileName
                // already holds the new path.
                report.Export();

			}
            catch (System.Exception ex)
            {
                // The button is hidden after a failed export, so a send cannot attach a file from
                // a failed run.
                MessageBox.Show(ex.ToString());
                btnSendEmail.Visibility = Visibility.Hidden;
            }
        }

        private void crystalReportsViewer_Loaded(object sender, RoutedEventArgs e)
        {
            
            
            
            
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {



        }
        #endregion
    }
}
