/*
 * Backs a settings window for the point-of-sale program. On load it copies values from the shared
 * pos object, its posSystemConfig, the static SalonDB.PosSystemConfig, SalonDB.Global and the
 * company record into the controls. On save it copies them back, fills blanks with defaults,
 * validates phone and business hours, and persists through the settings, company and XML save
 * calls in that order. Text entry goes through popup keyboard windows opened from focus handlers,
 * some behind a PasswordWindow gate, and several checkbox handlers keep dependent options
 * consistent. A Crystal Reports summary of today's orders is built into the embedded viewer, from
 * a background worker on load or on demand, and the same ReportDocument is exported to PDF and
 * mailed with MailKit. The caller must assign pos before the window loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using MailKit.Security;
using System.ComponentModel;
using System.Windows.Threading;
using System.Threading;
using SalonDataSet = SalonDB.SalonDataSet;

namespace Salon
{
    /// <summary>
    /// Interaction logic for ManagementSystemConfigWindow.xaml
    /// </summary>
    public partial class ManagementSystemConfigWindow : Window
    {
        /// <summary>
        /// Shared program state supplied by whoever creates the window. Every load and save path
        /// reads it, so it must be set before Window_Loaded runs. If it is null, the first access
        /// throws inside loadSystemValue, the error is shown and the rest of the form stays
        /// unfilled.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Set by loadCompany to the same object as pos.company. SaveCompanyInfo edits this object
        /// in place, so text fields assigned before a rejected phone or time check remain changed
        /// on the shared record in memory.
        /// </summary>
        private SalonDB.Company company;
        /// <summary>
        /// Employee ID picked for the default-employee option, held apart from
        /// SalonDB.Global.DefaultEmployeeID until SaveGlobalValue copies it. It is set from the
        /// global on load and from the combo box when its drop-down closes.
        /// </summary>
        private string Page_DefaultEmployeeID;
        /// <summary>
        /// File name only, in the form month.day.year.pdf, of the last summary export; set by
        /// createSummaryPDF.
        /// </summary>
        string pdfSummaryName = "";
        /// <summary>
        /// Full path of the exported summary PDF. createSummaryPDF sets it and sendEmail2 attaches
        /// it, so it stays empty until one export has run in this window.
        /// </summary>
        string emailSummaryName = "";

        /// <summary>
        /// Worker started by Window_Loaded when email reporting is configured; its DoWork only
        /// hands DisplaySummaryReport back to the UI thread.
        /// </summary>
        private System.ComponentModel.BackgroundWorker createSummaryReportThread;

        /* For Print */
        public SalonDB.Global.eReportType WhichReport;
        /// <summary>
        /// Report built by DisplaySummaryReport and exported by createSummaryPDF. Each
        /// DisplaySummaryReport call replaces it with a new ReportDocument. It is null until the
        /// first call, and an export attempted before then fails and shows the exception text.
        /// </summary>
        private ReportDocument reportSummary;

        /// <summary>
        /// Text a box held when its popup keyboard opened; txtItemDC_TextChanged puts it back when
        /// a new value exceeds 100.
        /// </summary>
        private string stringBackupforeUpdate = "";

        /// <summary>
        /// InitializeComponent must run before any control is touched. Settings are read later in
        /// Window_Loaded, so the creator can assign pos between construction and showing.
        /// </summary>
        public ManagementSystemConfigWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Fills the form in a fixed order: system settings, then company data, then the
        /// default-employee list. If either of the first two reports failure, the rest is skipped
        /// and its error has already been shown. The summary report is built in the background only
        /// when both an SMTP sender and an automatic sales email address are set, the same test
        /// TabCntl_SelectionChanged applies before exporting the PDF.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the panel's layout space, unlike Collapsed.
            grdPassword.Visibility = Visibility.Hidden;
            if (!loadSystemValue())
            {
                return;
            }
            if (!loadCompany())
            {
                return;
            }
            loadDefalutEmployeeList();
            if (SalonDB.PosSystemConfig.SmtpSender != "" && SalonDB.Global.AutoSalesEmailAddress != "")
            {
                // A fresh worker is created on each load with only DoWork attached, so no
                // completion or progress handler runs.
                createSummaryReportThread = new BackgroundWorker();
                createSummaryReportThread.DoWork += new DoWorkEventHandler(createSummaryReportThread_DoWork);
                createSummaryReportThread.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread, where the Crystal viewer and other WPF controls cannot be
        /// touched. It therefore only checks for a cancellation request and then queues
        /// DisplaySummaryReport onto the window's dispatcher. BeginInvoke returns at once, so the
        /// worker finishes immediately and the report is built on the UI thread when the dispatcher
        /// reaches it.
        /// </summary>
        private void createSummaryReportThread_DoWork(object sender, DoWorkEventArgs e)
        {
            //This is running in the background thread.
            if (createSummaryReportThread.CancellationPending == true)
            {
                // Setting e.Cancel marks the run as cancelled. CancellationPending is true only if
                // CancelAsync was called on a worker that supports cancellation.
                e.Cancel = true;
                return;
            }
            //Dispatch to the main thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new ThreadStart(
                () =>
                {
                    //This is running on the main thread.
                    DisplaySummaryReport();
                }
            )
            );
        }
        /// <summary>
        /// Builds an ID/name list from pos.employeeList and binds it to the default-employee combo
        /// box, showing Value and using ID as SelectedValue. For example, an employee with ID 7,
        /// first name A and last name B becomes ID "7" and Value "A B". The stored default is
        /// preselected only when it is not "-1", the marker SaveGlobalValue writes when the option
        /// is off; otherwise Page_DefaultEmployeeID stays unset.
        /// </summary>
        private void loadDefalutEmployeeList()
        {
            List<SalonDB.ComboBoxData> cboSrc = new List<SalonDB.ComboBoxData>();
            foreach (SalonDB.Employee item in pos.employeeList)
            {
                SalonDB.ComboBoxData data = new SalonDB.ComboBoxData();
                data.ID = item.Employee_id.ToString();
                // Names are joined with one space, so an empty last name leaves a trailing space
                // in the display text.
                data.Value = item.Employee_first_name + " " + item.Employee_last_name;
                cboSrc.Add(data);
            }
            this.ComBoxDefaultEmployee.ItemsSource = cboSrc;
            this.ComBoxDefaultEmployee.DisplayMemberPath = "Value";
            this.ComBoxDefaultEmployee.SelectedValuePath = "ID";
            if (SalonDB.Global.DefaultEmployeeID != "-1")
            {
                this.ComBoxDefaultEmployee.SelectedValue = SalonDB.Global.DefaultEmployeeID;
                Page_DefaultEmployeeID = SalonDB.Global.DefaultEmployeeID;
            }
        }

        /// <summary>
        /// Copies every setting from pos.posSystemConfig, the static PosSystemConfig and Global
        /// into the controls. Flags stored as strings are matched exactly against their own markers
        /// ("1", "True", "Enable", "Yes", "On"), so any other value, including a different letter
        /// case, unchecks the box. One try covers the whole method. The first exception stops
        /// filling, later controls keep their XAML defaults, the message is shown, and false makes
        /// Window_Loaded skip the company and employee loading.
        /// </summary>
        private bool loadSystemValue()
        {
            try
            {
                this.txtItemDCP1.Text = pos.posSystemConfig.ItemDC_P1.ToString();
                this.txtItemDCP2.Text = pos.posSystemConfig.ItemDC_P2.ToString();
                this.txtItemDCP3.Text = pos.posSystemConfig.ItemDC_P3.ToString();
                this.txtItemDCP4.Text = pos.posSystemConfig.ItemDC_P4.ToString();
                this.txtItemDCP5.Text = pos.posSystemConfig.ItemDC_P5.ToString();
                this.txtItemDCD1.Text = pos.posSystemConfig.ItemDC_D1.ToString();
                this.txtItemDCD2.Text = pos.posSystemConfig.ItemDC_D2.ToString();
                this.txtItemDCD3.Text = pos.posSystemConfig.ItemDC_D3.ToString();
                this.txtItemDCD4.Text = pos.posSystemConfig.ItemDC_D4.ToString();
                this.txtItemDCD5.Text = pos.posSystemConfig.ItemDC_D5.ToString();
                this.txtOrderDCP1.Text = pos.posSystemConfig.OrderDC_P1.ToString();
                this.txtOrderDCP2.Text = pos.posSystemConfig.OrderDC_P2.ToString();
                this.txtOrderDCP3.Text = pos.posSystemConfig.OrderDC_P3.ToString();
                this.txtOrderDCP4.Text = pos.posSystemConfig.OrderDC_P4.ToString();
                this.txtOrderDCP5.Text = pos.posSystemConfig.OrderDC_P5.ToString();
                this.txtOrderDCD1.Text = pos.posSystemConfig.OrderDC_D1.ToString();
                this.txtOrderDCD2.Text = pos.posSystemConfig.OrderDC_D2.ToString();
                this.txtOrderDCD3.Text = pos.posSystemConfig.OrderDC_D3.ToString();
                this.txtOrderDCD4.Text = pos.posSystemConfig.OrderDC_D4.ToString();
                this.txtOrderDCD5.Text = pos.posSystemConfig.OrderDC_D5.ToString();
                // The custom format ###.000 keeps three decimals but drops a leading zero: 8.875
                // shows as 8.875 and 0.5 shows as .500. txtBoxTaxRate_Changed formats with ##0.000
                // instead, which would give 0.500.
                this.txtBoxServiceTaxRate.Text = string.Format("{0:###.000}", pos.posSystemConfig.ServiceTaxRate);
                this.txtBoxProductTaxRate.Text = string.Format("{0:###.000}", pos.posSystemConfig.ProductTaxRate);
                this.txtBoxSavedPointRate.Text = string.Format("{0:###.000}", pos.posSystemConfig.SavedPointRate);
                this.txtBoxReceipts.Text = string.Format("{0}", SalonDB.Global.PrintReceipts);
                this.TxtBoxReceiptMargin.Text = string.Format("{0}", SalonDB.Global.ReceiptPrinterMargin);
                this.txtBoxDayOfAppointment.Text = string.Format("{0}", SalonDB.PosSystemConfig.day_of_appointment);
                this.txtBoxCountOfEmployeeAppointment.Text = string.Format("{0}", pos.posSystemConfig.employees_of_appointment);
                // view_appoint_hours uses "1"/"0", while the neighbouring flags use
                // "True"/"False". SaveGlobalValue writes back the same markers each flag is read
                // with.
                if (pos.posSystemConfig.view_appoint_hours == "1")
                {
                    this.chkBoxShowHours.IsChecked = true;
                }
                else
                {
                    this.chkBoxShowHours.IsChecked = false;
                }
                if (pos.posSystemConfig.check_control_employee == "True")
                {
                    this.chkBoxConrolEmployee.IsChecked = true;
                }
                else
                {
                    this.chkBoxConrolEmployee.IsChecked = false;
                }
                if (SalonDB.Global.ReloadAppointment == "True")
                {
                    this.ChkBoxAptReloadWhenOpen.IsChecked = true;
                }
                else
                {
                    this.ChkBoxAptReloadWhenOpen.IsChecked = false;
                }
                if (SalonDB.Global.SalesForCheckInEmployeeOnly == "True")
                {
                    this.ChkBoxCheckInEmpOnly.IsChecked = true;
                }
                else
                {
                    this.ChkBoxCheckInEmpOnly.IsChecked = false;
                }
                
                if (SalonDB.Global.UseDefaultEmployee == "True")
                {
                    this.chkBoxUseDefaultEmployee.IsChecked = true;
                }
                else
                {
                    this.chkBoxUseDefaultEmployee.IsChecked = false;
                }

                this.txtBoxRewardCardName.Text = string.Format("{0}", pos.posSystemConfig.reward_card_name);
                this.txtBoxRewardExpireYears.Text = pos.posSystemConfig.reward_expire_years.ToString();
                if (pos.posSystemConfig.check_reward_card == "Enable")
                {
                    this.chkBoxUseRewardCard.IsChecked = true;
                }
                else
                {
                    this.chkBoxUseRewardCard.IsChecked = false;
                }
                this.txtBoxDisplayTime.Text = string.Format("{0}", SalonDB.Global.LineDisplayTime);
                this.txtBoxBlinkTime.Text = string.Format("{0}", SalonDB.Global.LineDisplayBlinkTime);
                this.txtBoxMessage1.Text = string.Format("{0}", SalonDB.Global.LineDisplayRow0);
                this.txtBoxMessage2.Text = string.Format("{0}", SalonDB.Global.LineDisplayRow1);
                this.txtBoxMessage3.Text = string.Format("{0}", SalonDB.Global.LineDisplayAfterMsg);
                this.TxtBoxSmtpSender.Text = SalonDB.PosSystemConfig.SmtpSender;
                this.TxtBoxSmtpId.Text = SalonDB.PosSystemConfig.SmtpId;
                this.TxtBoxSmtpPwd.Password = SalonDB.PosSystemConfig.SmtpPwd;
                this.TxtBoxSmtp.Text = SalonDB.PosSystemConfig.Smtp;
                this.TxtBoxPort.Text = SalonDB.PosSystemConfig.SmtpPort;
                // SSL flags are stored as "Yes"/"No" strings, while AutoEmailAppoint is an int
                // where 1 means checked.
                this.ChkBoxSSL.IsChecked = (SalonDB.PosSystemConfig.SmtpSsl == "Yes"? true : false);
                this.TxtBoxMaxRecipients.Text = SalonDB.PosSystemConfig.MaxRecipients.ToString();
                this.ChkBoxAutoEmailAppt.IsChecked = (SalonDB.PosSystemConfig.AutoEmailAppoint == 1 ? true : false);
                this.TxtBoxSmtpId2.Text = SalonDB.PosSystemConfig.SmtpId2;
                this.TxtBoxSmtpPwd2.Password = SalonDB.PosSystemConfig.SmtpPwd2;
                this.TxtBoxSmtp2.Text = SalonDB.PosSystemConfig.Smtp2;
                this.TxtBoxPort2.Text = SalonDB.PosSystemConfig.SmtpPort2;
                this.ChkBoxSSL2.IsChecked = (SalonDB.PosSystemConfig.SmtpSsl2 == "Yes" ? true : false);

                this.txtReceiptOption.Text = SalonDB.PosSystemConfig.PrintReceiptOption.ToString();
                txtCCNoReceipt.Text = SalonDB.PosSystemConfig.NoOfCCReceipt.ToString();
                this.txtPaymentWindowOption.Text = SalonDB.PosSystemConfig.ConfirmWindowOption.ToString();
                txtMIDNumber.Text = SalonDB.PosSystemConfig.midNumber.ToString();
                //**ZeroPay
                this.txtZeroPayRate.Text = SalonDB.PosSystemConfig.ZeropayRate;
                this.txtZeroPayDescription.Text = SalonDB.PosSystemConfig.ZeropayDescription;
                this.txtZeroPayCashDCRate.Text = SalonDB.PosSystemConfig.ZeropayCashDCRate;
                this.txtZeroPayCashDCDescription.Text = SalonDB.PosSystemConfig.ZeropayCashDCDescription;
                this.ComBoxZeropayCashDCKinds.Text = SalonDB.PosSystemConfig.ZeropayCashDCRateKinds;
                /* For Global Value */
                this.ChkBoxAvailWinReceiptPrinter.IsChecked = SalonDB.Global.AvailWinReceiptPrinter;
                this.ChkBoxAvailWinCashDrawer.IsChecked = SalonDB.Global.AvailWinCashDrawer;
                this.ChkBoxCashDrawerForCredit.IsChecked = SalonDB.Global.AvailCashDrawerForCD;
                this.ChkBoxEnReceiptPrintLogo.IsChecked = SalonDB.Global.EnReceiptPrintLogo;
                this.ChkBoxEnReceiptPrintCompanyName.IsChecked = SalonDB.Global.EnReceiptPrintCompanyName;
                this.ChkBoxEnReceiptPrintCorpName.IsChecked = SalonDB.Global.EnReceiptPrintCorpName;
                this.ChkBoxEnPrintControlEmployeeName.IsChecked = SalonDB.Global.EnPrintControlEmployeeName;
                this.TxtBoxReceiptTitleFontSize.Text = SalonDB.Global.ReceiptTitleFontSize.ToString();
                this.TxtBoxReceiptFontSize.Text = SalonDB.Global.ReceiptFontSize.ToString();
                this.ChkBoxUseCCIntegration.IsChecked = SalonDB.Global.CreditCardIntegration;
                this.ChkUseSecondDisplay.IsChecked = SalonDB.Global.SecondDisplay;
                this.ChkBoxUseAutoBatch.IsChecked = SalonDB.Global.AutomaticBatch;
                // BatchTime is read by fixed positions, so it must look like hh:mm AM with a
                // two-digit hour and minute. For example, 09:30 PM gives 09H, 30M and PM. A
                // shorter string makes Substring throw, which ends loading through the catch
                // below. SaveGlobalValue rebuilds the string in this same layout.
                this.ComBoxAutoBatchH.Text = SalonDB.Global.BatchTime.Substring(0, 2) + "H";
                this.ComBoxAutoBatchM.Text = SalonDB.Global.BatchTime.Substring(3, 2) + "M";
                this.ComBoxAutoBatchAMPM.Text = SalonDB.Global.BatchTime.Substring(6, 2);
                // Any stored colour other than exactly Black selects the white radio button.
                if (SalonDB.Global.TextColor2ndDisp == "Black")
                {
                    rbBlack.IsChecked = true;
                }
                else
                {
                    rbWhite.IsChecked = true;
                }

                this.TopMessage.Text = SalonDB.Global.TopMessage2ndDisp;
                this.BottomMessage.Text = SalonDB.Global.BottomMessage2ndDisp;
                this.TxtCustomerPicFolder.Text = SalonDB.Global.CustomerPictureFolder;

                // Installed printers are added before the saved printer name is looked up further
                // down, because that lookup scans these items.
                foreach (String item in PrinterSettings.InstalledPrinters)
                {
                    this.ComBoxReceiptPrintName.Items.Add(item);
                }
                // The card integration option and processor are shown through the combo boxes'
                // Text. The saved processor string also decides the MID visibility just below.
                this.ComBoxCCIntegration.Text = SalonDB.Global.CreditCardIntegrationOption.ToString();
                this.ComBoxCCProcessor.Text = SalonDB.Global.CreditCardProcessor.ToString();
                // For this processor value the MID label and box start hidden;
                // ComBoxCCProcessor_SelectionChanged toggles them when the selection changes.
                if (SalonDB.Global.CreditCardProcessor == "HEARTLAND")
                {
                    this.txtMIDNumber.Visibility = Visibility.Hidden;
                    this.lblMIDNumber.Visibility = Visibility.Hidden;
                }
                this.CCIPAddress.Text = SalonDB.Global.CreditCardIPAddress.ToString();
                this.CCIPPort.Text = SalonDB.Global.CreditCardPort.ToString();
                this.CCIPTimeout.Text = SalonDB.Global.CreditCardTimeOut.ToString();
                this.TxtServerIPAddress.Text = SalonDB.Global.DB_SERVER;
                this.TxtServerPort.Text = SalonDB.Global.DB_PORT;
                this.TxtBackupFolder.Text = SalonDB.Global.DB_Backup_Location;
                this.ChkBoxUseHeaderMessage.IsChecked = SalonDB.Global.UseReceiptHeaderMessage;
                this.TxtBoxHeaderMessage.Text = SalonDB.Global.ReceiptHeaderMessage.ToString();
                this.ChkBoxUseFooterMessage.IsChecked = SalonDB.Global.UseReceiptFooterMessage;
                this.TxtBoxLogoFile.Text = SalonDB.Global.LogoFile;
                this.ChkBoxCallerID.IsChecked = SalonDB.Global.UseCallerID;
                this.ComBoxCOMPort.Text = SalonDB.Global.CallerIDComPort.ToString();
                this.TxtBoxDuration.Text = string.Format("{0}", SalonDB.Global.CallerIDPopupTime);
                this.TxtBoxDisplayDays.Text = string.Format("{0}", SalonDB.Global.CallerIDDisplayDays);
                // Line display on/off is stored as "On"/"Off"; anything else reads as off.
                this.ChkBoxLineDisplay.IsChecked = (SalonDB.Global.UseLineDisplay == "On" ? true : false);
                this.TxtBoxLDN.Text = SalonDB.Global.OposLineDisplayLDN;
                this.TxtBoxAdminPwd.Password = SalonDB.Global.AdminPwd;

                // Trim tolerates spaces around the stored "True", but the comparison is still
                // case-sensitive.
                if (SalonDB.PosSystemConfig.TipPrinting.Trim() == "True")
                {
                    this.ChkBoxTipPrint.IsChecked = true;
                }
                else
                {
                    this.ChkBoxTipPrint.IsChecked = false;
                }
                if (SalonDB.PosSystemConfig.CombineCCReceipt.Trim() == "True")
                {
                    this.ChkBoxCombineReceipt.IsChecked = true;
                }
                else
                {
                    this.ChkBoxCombineReceipt.IsChecked = false;
                }
                if (SalonDB.PosSystemConfig.Zeropay.Trim() == "True")
                {
                    this.ChkBoxUseZeroPay.IsChecked = true;
                }
                else
                {
                    this.ChkBoxUseZeroPay.IsChecked = false;
                }
                if (SalonDB.PosSystemConfig.ZeropayCashDC.Trim() == "True")
                {
                    this.ChkBoxUseZeroPayCashDC.IsChecked = true;
                }
                else
                {
                    this.ChkBoxUseZeroPayCashDC.IsChecked = false;
                }
                // The loop finds the first installed printer whose name equals the saved name
                // exactly. If none matches, receipt_index stays -1 and no item is selected.
                this.ComBoxReceiptPrintName.Text = SalonDB.Global.ReceiptPrinterName.ToString();
                int receipt_index = -1;
                for (int i = 0; i < this.ComBoxReceiptPrintName.Items.Count; i++)
                {
                    if (this.ComBoxReceiptPrintName.Items.GetItemAt(i).ToString() == SalonDB.Global.ReceiptPrinterName)
                    {
                        receipt_index = i;
                        break;
                    }
                }
                this.ComBoxReceiptPrintName.SelectedIndex = receipt_index;

                // Time and recipient are shown only when the automatic report flag is "1";
                // otherwise both boxes are blanked. Saving with the flag off therefore stores an
                // empty address. The stored time string is read with Convert.ToDateTime and shown
                // as a short time such as 9:30 PM.
                if (SalonDB.Global.AutoSalesEmailReport == "1")
                {
                    this.chkReportTime.IsChecked = true;
                    this.txtReportTime.Text = Convert.ToDateTime(SalonDB.Global.AutoSalesEmailTime).ToShortTimeString();
                    this.txtBoxRecipientEmail.Text = SalonDB.Global.AutoSalesEmailAddress;
                }
                else
                {
                    this.chkReportTime.IsChecked = false;
                    this.txtReportTime.Text = "";
                    this.txtBoxRecipientEmail.Text = "";
                }
                // Host address, user and store code appear only when cloud reporting is on; the
                // off branch blanks every cloud box, as chkUseClouding_Unchecked does.
                if (SalonDB.Global.UseCloudingReport == "1")
                {
                    this.chkUseClouding.IsChecked = true;
                    this.TxtHostIPAddress.Text = SalonDB.Global.HostAddress;
                    this.txtUserName.Password = SalonDB.Global.HostUsername;
                    this.txtStoreCode.Text = SalonDB.Global.HostStoreCode;
                }
                else
                {
                    this.chkUseClouding.IsChecked = false;
                    this.TxtHostIPAddress.Text = "";
                    this.txtUserName.Password = "";
                    this.txtPasscode.Password = "";
                    this.txtStoreCode.Text = "";
                }
                if (SalonDB.Global.UseEgiftCard == "1")
                {
                    this.chkUseEgift.IsChecked = true;
                }
                else
                {
                    this.chkUseEgift.IsChecked = false;
                }
                // SMS credentials and phone numbers are shown only when premium SMS is on, the
                // same rule chkUsePremiumSMS_Checked and _Unchecked apply when the box is toggled.
                if (SalonDB.Global.UsePremiumSMS == "1")
                {
                    this.chkUsePremiumSMS.IsChecked = true;
                    this.TxtSID.Password = SalonDB.Global.SMS_SID;
                    this.TxtAuthToken.Password = SalonDB.Global.SMS_AuthToken;
                    this.TxtSenderPhoneNo.Text = SalonDB.Global.SMS_SenderPhoneNo;
                    this.TxtOwnerPhoneNoForInform.Text = SalonDB.Global.SMS_OnlineBookingInformPhoneNo;
                }
                else
                {
                    this.chkUsePremiumSMS.IsChecked = false;
                    this.TxtSID.Password = "";
                    this.TxtAuthToken.Password = "";
                    this.TxtSenderPhoneNo.Text = "";
                    this.TxtOwnerPhoneNoForInform.Text = "";
                }
                if (SalonDB.Global.UseTextReceipt == "1")
                {
                    this.chkUseTextReceipt.IsChecked = true;
                }
                else
                {
                    this.chkUseTextReceipt.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the company record taken from pos.company. When that is null, the fields keep
        /// their XAML defaults and the method still reports success. Any exception is shown and
        /// returns false, so Window_Loaded skips the employee list.
        /// </summary>
        private bool loadCompany()
        {
            try
            {
                // Get Company Information 
                company = pos.company;
                if (company != null)
                {
                    this.txtBoxCompanyName.Text = company.Company_name;
                    this.txtBoxCorporationName.Text = company.Company_corporation_name;
                    this.txtBoxAddress1.Text = company.Company_address1;
                    this.txtBoxAddress2.Text = company.Company_address2;
                    this.txtBoxCity.Text = company.Company_city;
                    this.txtBoxState.Text = company.Company_state;
                    this.txtBoxZip.Text = company.Company_zip;
                    if (!string.IsNullOrEmpty(company.Company_phone))
                    {
                        this.txtBoxPhone.Text = string.Format("{0:(###) ###-####}", Convert.ToDouble(company.Company_phone));
                    }
                    this.txtBoxWebsite.Text = company.Company_website;
                    this.txtBoxEmail.Text = company.Company_email;
                    this.TxtBoxFooterMessage.Text = company.Receipt_message;
                    // The license key is shown masked in a PasswordBox; txtSerial_GotFocus puts a
                    // PasswordWindow gate in front of editing it.
                    this.txtSerial.Password = SalonDB.Global.LicenseKeyString;
                    // A day counts as open only when its stored value is exactly "Open";
                    // SaveCompanyInfo writes "Open" or "Close".
                    this.chkBoxMon.IsChecked = (company.Company_mon == "Open" ? true : false);
                    this.chkBoxTue.IsChecked = (company.Company_tue == "Open" ? true : false);
                    this.chkBoxWed.IsChecked = (company.Company_wed == "Open" ? true : false);
                    this.chkBoxThu.IsChecked = (company.Company_thu == "Open" ? true : false);
                    this.chkBoxFri.IsChecked = (company.Company_fri == "Open" ? true : false);
                    this.chkBoxSat.IsChecked = (company.Company_sat == "Open" ? true : false);
                    this.chkBoxSun.IsChecked = (company.Company_sun == "Open" ? true : false);
                    this.chkBoxAllow.IsChecked = (company.Company_allow_beyond_hours == "1" ? true : false);
                    // Open and close times are DateTime values shown as 12-hour text such as 09:00
                    // AM. SaveCompanyInfo parses this text back with Convert.ToDateTime, which
                    // yields today's date with that time, and checkBusinessTime ignores the date
                    // part.
                    this.txtBoxMonOpen.Text = string.Format("{0:hh:mm tt}", company.Company_mon_open);
                    this.txtBoxMonClose.Text = string.Format("{0:hh:mm tt}", company.Company_mon_close);
                    this.txtBoxTueOpen.Text = string.Format("{0:hh:mm tt}", company.Company_tue_open);
                    this.txtBoxTueClose.Text = string.Format("{0:hh:mm tt}", company.Company_tue_close);
                    this.txtBoxWedOpen.Text = string.Format("{0:hh:mm tt}", company.Company_wed_open);
                    this.txtBoxWedClose.Text = string.Format("{0:hh:mm tt}", company.Company_wed_close);
                    this.txtBoxThuOpen.Text = string.Format("{0:hh:mm tt}", company.Company_thu_open);
                    this.txtBoxThuClose.Text = string.Format("{0:hh:mm tt}", company.Company_thu_close);
                    this.txtBoxFriOpen.Text = string.Format("{0:hh:mm tt}", company.Company_fri_open);
                    this.txtBoxFriClose.Text = string.Format("{0:hh:mm tt}", company.Company_fri_close);
                    this.txtBoxSatOpen.Text = string.Format("{0:hh:mm tt}", company.Company_sat_open);
                    this.txtBoxSatClose.Text = string.Format("{0:hh:mm tt}", company.Company_sat_close);
                    this.txtBoxSunOpen.Text = string.Format("{0:hh:mm tt}", company.Company_sun_open);
                    this.txtBoxSunClose.Text = string.Format("{0:hh:mm tt}", company.Company_sun_close);
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds today's employee sales summary and shows it in the embedded Crystal viewer. It
        /// opens a DB connection and loads the report file from the Reports folder beside the
        /// executable. It then fills today's orders and order_details into a SalonDataSet, totals
        /// the orders by hand, and passes those totals to the report as named parameters. The new
        /// ReportDocument is kept in reportSummary for createSummaryPDF. The method must run on the
        /// UI thread because it writes to the viewer, and the finally closes the connection on the
        /// early returns too.
        /// </summary>
        private void DisplaySummaryReport()
        {
            SalonDB.DB cn = new SalonDB.DB();
            try
            {
                cn.DbConnect();
                cn.DbOpen();
                string reportName = string.Empty;
                string reportPath = string.Empty;
                DateTime dt = DateTime.Now;
                // Day bounds run from 00:00:00 to 23:59:59 of the current local date. Both the
                // query and the FromDate/ToDate report parameters use them.
                DateTime FromDate = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
                DateTime ToDate = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 0);

                // Each call replaces the document that createSummaryPDF will later export.
                reportSummary = new ReportDocument();
                SalonDataSet SrcSummaryDataSet = new SalonDataSet();

                // Folder of the running executable, taken from the Windows Forms Application
                // class; report files are expected in its Reports subfolder.
                String currentPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                currentPath += @"/";
                // WhichReport is fixed to the employee summary just before the switch, so only the
                // SaleByEmp_Summary branches of this and the later switches run here. The public
                // field keeps that value afterwards.
                WhichReport = SalonDB.Global.eReportType.SaleByEmp_Summary;
                switch (WhichReport)
                {
                    case SalonDB.Global.eReportType.SaleByEmp_Summary:
                        {
                            // The Zeropay flag picks a second report file, paired below with a
                            // parameter list that has an extra pZeropay entry. The file and the
                            // list must agree, because each name becomes a parameter sent to the
                            // loaded report.
                            if (SalonDB.PosSystemConfig.Zeropay == "True")
                            {
                                reportName = "ReportSaleByEmployeeSummary2.rpt";
                            }
                            else
                            {
                                reportName = "ReportSaleByEmployeeSummary.rpt";
                            }
                            break;
                        }
                    case SalonDB.Global.eReportType.SaleByEmp_Detail:
                        {
                            reportName = "ReportSaleByEmployeeDetail.rpt";
                            break;
                        }
                    case SalonDB.Global.eReportType.SaleByCustomer_Summary:
                        {
                            reportName = "ReportSaleByCustomerSummary.rpt";
                            break;
                        }
                    case SalonDB.Global.eReportType.SaleByCustomer_Detail:
                        {
                            reportName = "ReportSaleByCustomerDetail.rpt";
                            break;
                        }
                    case SalonDB.Global.eReportType.RecordByCategory_Detail:
                        {
                            reportName = "ReportSaleByCategoryDetail.rpt";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                /* Load Report File */
                try
                {
                    reportPath = currentPath + "Reports/" + reportName;
                    if ((reportSummary != null) && (!string.IsNullOrEmpty(reportPath)))
                    {
                        // Load throws if the file is absent or unreadable; the catch shows the
                        // message and returns, and the outer finally still closes the connection.
                        reportSummary.Load(reportPath);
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

                /* Select Datas */
                switch (WhichReport)
                {
                    case SalonDB.Global.eReportType.SaleByEmp_Summary:
                        {
                            /* Orders */
                            SqlDataAdapter ordersAdapter = new SqlDataAdapter("SELECT * FROM orders WHERE datetime_payment > @FromDate AND datetime_payment < @ToDate ", cn.conn);
                            // Both bounds are compared strictly, so a row paid exactly at 00:00:00
                            // or 23:59:59 falls outside the range. The dates are passed as
                            // parameters rather than written into the SQL text.
                            ordersAdapter.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                            ordersAdapter.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);

                            // The totals loop below reads only the orders table; order_details
                            // reaches the report only through SetDataSource.
                            ordersAdapter.Fill(SrcSummaryDataSet.orders);
                            /* Order Details */
                            SqlDataAdapter orderDetailAdapter = new SqlDataAdapter("SELECT * FROM order_details WHERE datetime_payment > @FromDate AND datetime_payment < @ToDate ", cn.conn);
                            orderDetailAdapter.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate);
                            orderDetailAdapter.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate);

                            orderDetailAdapter.Fill(SrcSummaryDataSet.order_details);
                            break;
                        }
                    case SalonDB.Global.eReportType.SaleByEmp_Detail:
                        {

                            break;
                        }
                    case SalonDB.Global.eReportType.SaleByCustomer_Summary:
                        {

                            break;
                        }
                    case SalonDB.Global.eReportType.SaleByCustomer_Detail:
                        {

                            break;
                        }
                }
                // SetDataSource hands the whole dataset to the report and needs the file loaded
                // first, which is why the load step returns early on failure.
                reportSummary.SetDataSource(SrcSummaryDataSet);

                #region Summary
                double saleqty = 0;
                double submoney = 0;
                double tax = 0;
                double tip = 0;
                double zeropay = 0;
                double commission = 0;
                double discount = 0;
                double cash = 0;
                double creditcard = 0;
                double voidqty = 0;
                double voidamount = 0;
                double refundqty = 0;
                double refundamount = 0;
                double voidrefundqty = 0;
                double voidrefundamount = 0;
                double paidbyGiftCard = 0;
                double paidbyCheck = 0;
                double paidbyPoint = 0;
                double grosssales = 0;
                double totalincome = 0;
                double netincome = 0;
                // One pass over the orders table fills every total. With no orders today, all
                // totals stay 0 and the report still receives its parameters.
                foreach (DataRow dataRow in SrcSummaryDataSet.orders.Rows)
                {
                    // Quantity counts service, product and gift-card items of each order together.
                    saleqty += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["order_service_qty"]])
                        + Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["order_product_qty"]])
                        + Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["order_giftcard_qty"]]);
                    submoney += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["order_subtotal"]]);
                    tax += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["order_tax"]]);
                    tip += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["order_tip"]]);
                    zeropay += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["order_zeropay"]]);
                    commission += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["commission_amount_service"]]) + Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["commission_amount_product"]]);
                    discount += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["discount_amount"]]);
                    // Cash is tendered cash minus change given back, so an order paid with 60 and
                    // given 10 change adds 50.
                    cash += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_method_cash"]]) - (Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["change"]]));
                    creditcard += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_method_creditcard"]]);
                    paidbyCheck += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_method_check"]]);
                    paidbyGiftCard += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_method_giftcard"]]);
                    paidbyPoint += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_method_savedpoint"]]);
                    // Voids are recognised from card_status: both VOID SALE and VOID ACTIVE count
                    // and add the order's full payment total. These rows are still included in the
                    // money sums above.
                    if ((Convert.ToString(dataRow[SrcSummaryDataSet.orders.Columns["card_status"]]) == "VOID SALE") ||
                        (Convert.ToString(dataRow[SrcSummaryDataSet.orders.Columns["card_status"]]) == "VOID ACTIVE"))
                    {
                        voidqty++;
                        voidamount += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_total_amount"]]);
                    }
                    if (Convert.ToString(dataRow[SrcSummaryDataSet.orders.Columns["card_status"]]) == "REFUND")
                    {
                        refundqty++;
                        // Refund and void-refund amounts are negated, so a row holding -20 adds 20
                        // to the total shown.
                        refundamount += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_total_amount"]]) * -1;
                    }
                    if (Convert.ToString(dataRow[SrcSummaryDataSet.orders.Columns["card_status"]]) == "VOID REFUND")
                    {
                        voidrefundqty++;
                        voidrefundamount += Convert.ToDouble(dataRow[SrcSummaryDataSet.orders.Columns["payment_total_amount"]]) * -1;
                    }
                }
                // Example with subtotal 100, tax 8, Zeropay 3, tip 15 and 5 paid by points: gross
                // sales is 111, total income 126, and the pTotal parameter below gets 126 - 5 =
                // 121. Net income adds only cash, card and check and subtracts tax. So with 50 net
                // cash, 70 card and no check it is 112, and gift card and point payments do not
                // enter it.
                grosssales = submoney + tax + zeropay;
                totalincome = grosssales + tip;
                netincome = cash + creditcard + paidbyCheck - tax;

                #endregion

                #region Additional Datas

                // Starts empty, so for any report type other than the employee summary no
                // parameters are sent.
                String[] parNames = new String[0];
                switch (WhichReport)
                {
                    case SalonDB.Global.eReportType.SaleByEmp_Summary:
                        {
                            if (SalonDB.PosSystemConfig.Zeropay == "True")
                            {
                                // Twenty-five names including pZeropay. Order does not matter
                                // because the loop below picks each value by name.
                                parNames = new String[] {   "FromDate",
                                                            "ToDate",
                                                            "Employee",
                                                            "pQty",             // Qty
                                                            "pSubTotal",        // Subtotal Money
                                                            "pTax",             // Tax
                                                            "pGrossSales",      // Subtotal+Tax
                                                            "pTip",             // Tip
                                                            "pTotal",           // Total
                                                            "pCommission",      // Commission
                                                            "pDiscount",        // Discount
                                                            "pNetIncome",       // Net Income
                                                            "pPaidByGiftCard",  // Paid by Gift Card
                                                            "pPaidByCash",      // Paid By Cash
                                                            "pPaidByCreditCard",// Paid By Credit Card
                                                            "pPaidByPoint",     // Paid By Saved Point
                                                            "pVoidQty",         // Void
                                                            "pVoidAmount",      // Void Amount
                                                            "pRefundQty",       // Refund
                                                            "pRefundAmount",    // Refund Amount
                                                            "pVoidRefundQty",   // Void Refund
                                                            "pVoidRefundAmount",// Void Refund Amount
                                                            "pTotalPoint",      // Total Point
                                                            "pPaidByCheck",      // Paid By Check
                                                            "pZeropay", // Zero pay
                                                        };

                            }
                            else
                            {
                                // The same list without pZeropay, twenty-four names, for the
                                // report file used when Zeropay is off.
                                parNames = new String[] {   "FromDate",
                                                            "ToDate",
                                                            "Employee",
                                                            "pQty",             // Qty
                                                            "pSubTotal",        // Subtotal Money
                                                            "pTax",             // Tax
                                                            "pGrossSales",      // Subtotal+Tax
                                                            "pTip",             // Tip
                                                            "pTotal",           // Total
                                                            "pCommission",      // Commission
                                                            "pDiscount",        // Discount
                                                            "pNetIncome",       // Net Income
                                                            "pPaidByGiftCard",  // Paid by Gift Card
                                                            "pPaidByCash",      // Paid By Cash
                                                            "pPaidByCreditCard",// Paid By Credit Card
                                                            "pPaidByPoint",     // Paid By Saved Point
                                                            "pVoidQty",         // Void
                                                            "pVoidAmount",      // Void Amount
                                                            "pRefundQty",       // Refund
                                                            "pRefundAmount",    // Refund Amount
                                                            "pVoidRefundQty",   // Void Refund
                                                            "pVoidRefundAmount",// Void Refund Amount
                                                            "pTotalPoint",       // Total Point
                                                            "pPaidByCheck",      // Paid By Check
                                                        };
                            }
                            break;
                        }

                }
                #endregion
                // Each name becomes a ParameterField carrying one discrete current value, and the
                // switch sets its value kind and value. HasCurrentValue tells the viewer the value
                // is already supplied.
                ParameterFields myParameterFields = new ParameterFields();
                for (int i = 0; i < parNames.Length; i++)
                {
                    ParameterField myParameterField = new ParameterField();
                    ParameterDiscreteValue myParameterDiscreteValue = new ParameterDiscreteValue();
                    myParameterField.Name = parNames[i];
                    switch (parNames[i])
                    {
                        case "FromDate":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.DateParameter;
                                myParameterDiscreteValue.Value = FromDate;
                                break;
                            }
                        case "ToDate":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.DateParameter;
                                myParameterDiscreteValue.Value = ToDate;
                                break;
                            }
                        case "Employee":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.StringParameter;
                                myParameterDiscreteValue.Value = "All Employees";
                                break;
                            }
                        case "Customer":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.DateParameter;
                                myParameterDiscreteValue.Value = "All Customers";
                                break;
                            }
                        case "pQty":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.NumberParameter;
                                myParameterDiscreteValue.Value = saleqty;
                                break;
                            }
                        case "pSubTotal":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = submoney;
                                break;
                            }
                        case "pTax":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = tax;
                                break;
                            }
                        case "pGrossSales":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = grosssales;
                                break;
                            }
                        case "pTip":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = tip;
                                break;
                            }
                        case "pTotal":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                // pTotal is total income less the amount paid with saved points.
                                myParameterDiscreteValue.Value = totalincome - paidbyPoint;
                                break;
                            }
                        case "pCommission":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = commission;
                                break;
                            }
                        case "pDiscount":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = discount;
                                break;
                            }
                        case "pNetIncome":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = netincome;
                                break;
                            }
                        case "pPaidByGiftCard":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = paidbyGiftCard;
                                break;
                            }
                        case "pPaidByCash":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = cash;
                                break;
                            }
                        case "pPaidByCreditCard":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = creditcard;
                                break;
                            }
                        case "pPaidByCheck":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = paidbyCheck;
                                break;
                            }
                        case "pPaidByPoint":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = paidbyPoint;
                                break;
                            }
                        case "pVoidQty":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.NumberParameter;
                                myParameterDiscreteValue.Value = voidqty;
                                break;
                            }
                        case "pVoidAmount":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = voidamount;
                                break;
                            }
                        case "pRefundQty":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.NumberParameter;
                                myParameterDiscreteValue.Value = refundqty;
                                break;
                            }
                        case "pRefundAmount":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = refundamount;
                                break;
                            }
                        case "pVoidRefundQty":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.NumberParameter;
                                myParameterDiscreteValue.Value = voidrefundqty;
                                break;
                            }
                        case "pVoidRefundAmount":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = voidrefundamount;
                                break;
                            }
                        // pTotalPoint carries the same amount as pPaidByPoint.
                        case "pTotalPoint":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = paidbyPoint;
                                break;
                            }
                        case "pZeropay":
                            {
                                myParameterField.ParameterValueType = ParameterValueKind.CurrencyParameter;
                                myParameterDiscreteValue.Value = zeropay;
                                break;
                            }
                    }
                    // Each field gets exactly one value before it joins the collection handed to
                    // the viewer.
                    myParameterField.CurrentValues.Add(myParameterDiscreteValue);
                    myParameterField.HasCurrentValue = true;
                    myParameterFields.Add(myParameterField);
                }

                // Assigning the source is what makes the viewer show the new report. When
                // ReuseParameterWhenRefresh has been set, as btnSave_Click and prepareSalesReport
                // do, a refresh keeps these parameter values.
                crystalReportsViewer.ViewerCore.ReportSource = reportSummary;
                crystalReportsViewer.ViewerCore.ParameterFieldInfo = myParameterFields;
            }

            catch (Exception ex)
            {
                MessageBox.Show("Error" + ex.Message);
            }
            finally
            {
                cn.DbClose();
            }

        }


        /// <summary>
        /// Exports the current reportSummary as a PDF into a PDF folder beside the executable,
        /// creating the folder when needed. The name is month.day.year with no zero padding, so
        /// repeated exports on one day target the same path. emailSummaryName receives the full
        /// path for sendEmail2. reportSummary must have been built by DisplaySummaryReport first;
        /// otherwise the export throws and the full exception text is shown.
        /// </summary>
        private void createSummaryPDF()
        {
            try
            {
                string pdfPath;
                String currentPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                if (!System.IO.Directory.Exists(currentPath + "\\PDF"))
                    System.IO.Directory.CreateDirectory(currentPath + "\\PDF");

                pdfSummaryName = DateTime.Today.Month.ToString() + "." + DateTime.Today.Day.ToString() + "." + DateTime.Today.Year + ".pdf";
                // emailSummaryName is assigned before the export runs, so it holds the path even
                // if Export then throws.
                this.emailSummaryName = pdfPath = currentPath + "\\PDF\\" + pdfSummaryName;

                DiskFileDestinationOptions crDiskFileDestinationOptions = new DiskFileDestinationOptions();
                PdfRtfWordFormatOptions crFormatTypeOptions = new PdfRtfWordFormatOptions();

                crDiskFileDestinationOptions.DiskFileName = pdfPath;
                // ExportOptions belongs to reportSummary itself, so these destination and format
                // settings stay on that document for later exports.
                ExportOptions crExportOptions = this.reportSummary.ExportOptions;
                {
                    crExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
                    crExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;
                    crExportOptions.DestinationOptions = crDiskFileDestinationOptions;
                    crExportOptions.FormatOptions = crFormatTypeOptions;
                }

                // Export writes the file before returning; a failure such as a locked file shows
                // the full exception text.
                this.reportSummary.Export();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.ToString());
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Only writes a fixed line to the log file each time it is raised.
        /// </summary>
        private void OnPageCountChanged(object sender, EventArgs e)
        {
            SalonDB.Util.writeLogToFile("OnPageCountChanged");
        }
        /// <summary>
        /// Saves in a fixed chain: SaveGlobalValue, SaveCompanyInfo, SaveXmlConfig, then the cloud
        /// flag on services. Each step shows its own error and returns false, which stops the
        /// chain, but steps that already ran keep their changes. For example, global settings are
        /// already in the database when a company validation fails. The summary report is rebuilt
        /// before the confirmation when sender and recipient boxes are filled, so that happens even
        /// if the user answers No.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if ((this.TxtBoxSmtpSender.Text != "") && (this.txtBoxRecipientEmail.Text != ""))
            {
                // Viewer options are set before the rebuild: side panel hidden, 100% zoom, and
                // refresh allowed while reusing the parameters DisplaySummaryReport supplies.
                this.crystalReportsViewer.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.None;
                this.crystalReportsViewer.ViewerCore.Zoom(100);
                this.crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;           
                this.crystalReportsViewer.ViewerCore.EnableRefresh = true;         
                this.crystalReportsViewer.Owner = this;
                DisplaySummaryReport();
            }
            
            #region MessageBoxConfirm
            // Answering No leaves every setting unchanged, though the report may already have been
            // rebuilt above.
            if (SalonDB.MyMessageBox.Show("Do you want to save this configuration of system?", SalonDB.MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;
            #endregion

            try
            {
                if (!SaveGlobalValue())
                {
                    return;
                }
                if (!SaveCompanyInfo())
                {
                    return;
                }
                // SaveXmlConfig runs only after both database saves succeed.
                if (!SalonDB.PosSystemConfig.SaveXmlConfig())
                {
                    return;
                }
                /***Cloud***/
                SalonDB.Service service = new SalonDB.Service();
                if (chkUseClouding.IsChecked == true)
                {
                    service.updateCloudOptionsForServices("Y");
                    foreach (SalonDB.Service item in pos.serviceList)
                    {
                        item.Service_cloud = "Y";
                    }
                }
                else
                {
                    service.updateCloudOptionsForServices("N");
                    foreach (SalonDB.Service item in pos.serviceList)
                    {
                        item.Service_cloud = "N";
                    }
                }
                /***Cloud***/

                #region MessageBox
                SalonDB.MyMessageBox.Show("Complete!", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None); 
                #endregion
            }
            catch (Exception ex)
            {
                #region MessageBox
                SalonDB.MyMessageBox.Show(ex.Message, "Error: btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Hand); 
                #endregion
            }
        }

        private bool SaveGlobalValue()
        {
            try
            {
                // The store connect status uses the Host values already in Global, which are
                // overwritten from the boxes only further down. It therefore reflects the
                // previously saved credentials and is skipped when any of the four is empty.
                if (chkUseClouding.IsChecked == true)
                {
                    if (SalonDB.Global.HostAddress != "" && SalonDB.Global.HostUsername != "" && SalonDB.Global.HostPasscode != "" && SalonDB.Global.HostStoreCode != "")
                    {
                        pos.posSystemConfig.updateStoreConnectStatus(SalonDB.Global.HostStoreCode, "1");
                    }
                }
                else
                {
                    if (SalonDB.Global.HostAddress != "" && SalonDB.Global.HostUsername != "" && SalonDB.Global.HostPasscode != "" && SalonDB.Global.HostStoreCode != "")
                    {
                        pos.posSystemConfig.updateStoreConnectStatus(SalonDB.Global.HostStoreCode, "0");
                    }
                }
                // Blank Zeropay fields get 0 and a default description while the option is on, so
                // the stored config has values to use.
                if (ChkBoxUseZeroPay.IsChecked == true)
                {
                    if (txtZeroPayRate.Text == "")
                        txtZeroPayRate.Text = "0";
                    if (txtZeroPayDescription.Text == "")
                        txtZeroPayDescription.Text = "Zeropay";
                }
                if (ChkBoxUseZeroPayCashDC.IsChecked == true)
                {
                    // A blank cash-discount rate also sets the kind to %, pairing rate 0 with a
                    // percent kind.
                    if (txtZeroPayCashDCRate.Text == "")
                    {
                        txtZeroPayCashDCRate.Text = "0";
                        ComBoxZeropayCashDCKinds.Text = "%";
                    }
                    if (txtZeroPayCashDCDescription.Text == "")
                        txtZeroPayCashDCDescription.Text = "Zeropay DC";
                }
                /* Percent and Dollar Discount */
                #region Validation
                if (txtItemDCP1.Text == "")
                {
                    // Blank discount presets get 1, 3, 5, 10 and 20, for both percent and dollar
                    // and for both item and order; boxes with text keep what the user typed.
                    txtItemDCP1.Text = "1";
                }
                if (txtItemDCP2.Text == "")
                {
                    txtItemDCP2.Text = "3";
                }
                if (txtItemDCP3.Text == "")
                {
                    txtItemDCP3.Text = "5";
                }
                if (txtItemDCP4.Text == "")
                {
                    txtItemDCP4.Text = "10";
                }
                if (txtItemDCP5.Text == "")
                {
                    txtItemDCP5.Text = "20";
                }

                if (txtItemDCD1.Text == "")
                {
                    txtItemDCD1.Text = "1";
                }
                if (txtItemDCD2.Text == "")
                {
                    txtItemDCD2.Text = "3";
                }
                if (txtItemDCD3.Text == "")
                {
                    txtItemDCD3.Text = "5";
                }
                if (txtItemDCD4.Text == "")
                {
                    txtItemDCD4.Text = "10";
                }
                if (txtItemDCD5.Text == "")
                {
                    txtItemDCD5.Text = "20";
                }
                /* Order Discount */
                if (txtOrderDCP1.Text == "")
                {
                    txtOrderDCP1.Text = "1";
                }
                if (txtOrderDCP2.Text == "")
                {
                    txtOrderDCP2.Text = "3";
                }
                if (txtOrderDCP3.Text == "")
                {
                    txtOrderDCP3.Text = "5";
                }
                if (txtOrderDCP4.Text == "")
                {
                    txtOrderDCP4.Text = "10";
                }
                if (txtOrderDCP5.Text == "")
                {
                    txtOrderDCP5.Text = "20";
                }

                if (txtOrderDCD1.Text == "")
                {
                    txtOrderDCD1.Text = "1";
                }
                if (txtOrderDCD2.Text == "")
                {
                    txtOrderDCD2.Text = "3";
                }
                if (txtOrderDCD3.Text == "")
                {
                    txtOrderDCD3.Text = "5";
                }
                if (txtOrderDCD4.Text == "")
                {
                    txtOrderDCD4.Text = "10";
                }
                if (txtOrderDCD5.Text == "")
                {
                    txtOrderDCD5.Text = "20";
                }
                #endregion
                // Percent presets must be whole numbers within Int16 range: 15 is accepted, while
                // 12.5 throws FormatException and ends the save through the catch. The dollar
                // presets below are doubles and accept decimals. txtItemDC_TextChanged keeps
                // values at or below 100 while editing.
                pos.posSystemConfig.ItemDC_P1 = Convert.ToInt16(txtItemDCP1.Text);
                pos.posSystemConfig.ItemDC_P2 = Convert.ToInt16(txtItemDCP2.Text);
                pos.posSystemConfig.ItemDC_P3 = Convert.ToInt16(txtItemDCP3.Text);
                pos.posSystemConfig.ItemDC_P4 = Convert.ToInt16(txtItemDCP4.Text);
                pos.posSystemConfig.ItemDC_P5 = Convert.ToInt16(txtItemDCP5.Text);

                pos.posSystemConfig.ItemDC_D1 = Convert.ToDouble(txtItemDCD1.Text);
                pos.posSystemConfig.ItemDC_D2 = Convert.ToDouble(txtItemDCD2.Text);
                pos.posSystemConfig.ItemDC_D3 = Convert.ToDouble(txtItemDCD3.Text);
                pos.posSystemConfig.ItemDC_D4 = Convert.ToDouble(txtItemDCD4.Text);
                pos.posSystemConfig.ItemDC_D5 = Convert.ToDouble(txtItemDCD5.Text);

                pos.posSystemConfig.OrderDC_P1 = Convert.ToInt16(txtOrderDCP1.Text);
                pos.posSystemConfig.OrderDC_P2 = Convert.ToInt16(txtOrderDCP2.Text);
                pos.posSystemConfig.OrderDC_P3 = Convert.ToInt16(txtOrderDCP3.Text);
                pos.posSystemConfig.OrderDC_P4 = Convert.ToInt16(txtOrderDCP4.Text);
                pos.posSystemConfig.OrderDC_P5 = Convert.ToInt16(txtOrderDCP5.Text);

                pos.posSystemConfig.OrderDC_D1 = Convert.ToDouble(txtOrderDCD1.Text);
                pos.posSystemConfig.OrderDC_D2 = Convert.ToDouble(txtOrderDCD2.Text);
                pos.posSystemConfig.OrderDC_D3 = Convert.ToDouble(txtOrderDCD3.Text);
                pos.posSystemConfig.OrderDC_D4 = Convert.ToDouble(txtOrderDCD4.Text);
                pos.posSystemConfig.OrderDC_D5 = Convert.ToDouble(txtOrderDCD5.Text);

                // Tax and point rates are parsed with the current culture; three-decimal text from
                // the load step, such as 8.875, converts back to the same number.
                pos.posSystemConfig.ServiceTaxRate = Convert.ToDouble(this.txtBoxServiceTaxRate.Text);
                pos.posSystemConfig.ProductTaxRate = Convert.ToDouble(this.txtBoxProductTaxRate.Text);
                pos.posSystemConfig.SavedPointRate = Convert.ToDouble(this.txtBoxSavedPointRate.Text);
                // Receipt count, receipt margin, appointment days and employees per appointment
                // must be whole numbers; blanks here get no default and throw.
                SalonDB.Global.PrintReceipts = Convert.ToInt32(this.txtBoxReceipts.Text);
                SalonDB.Global.ReceiptPrinterMargin = Convert.ToInt32(this.TxtBoxReceiptMargin.Text);
                SalonDB.PosSystemConfig.day_of_appointment = Convert.ToInt32(this.txtBoxDayOfAppointment.Text);
                pos.posSystemConfig.employees_of_appointment = Convert.ToInt32(this.txtBoxCountOfEmployeeAppointment.Text);
                if (chkBoxShowHours.IsChecked == true)
                {
                    pos.posSystemConfig.view_appoint_hours = "1";
                }
                else
                {
                    pos.posSystemConfig.view_appoint_hours = "0";
                }
                if (chkBoxConrolEmployee.IsChecked == true)
                {
                    pos.posSystemConfig.check_control_employee = "True";
                }
                else
                {
                    pos.posSystemConfig.check_control_employee = "False";
                }
                if (ChkBoxAptReloadWhenOpen.IsChecked == true)
                {
                    SalonDB.Global.ReloadAppointment = "True";
                }
                else
                {
                    SalonDB.Global.ReloadAppointment = "False";
                }
                //**CheckInEmployeeOnly//
                if (ChkBoxCheckInEmpOnly.IsChecked == true)
                {
                    SalonDB.Global.SalesForCheckInEmployeeOnly = "True";
                }
                else
                {
                    SalonDB.Global.SalesForCheckInEmployeeOnly = "False";
                }
                //Use Default Employee
                if (chkBoxUseDefaultEmployee.IsChecked == true)
                {
                    // The default employee ID comes from the page copy: the loaded global or the
                    // last drop-down choice. It is null when no default existed and nothing was
                    // chosen, and empty when the drop-down closed with no selection. Turning the
                    // option off stores -1, which loadDefalutEmployeeList treats as no
                    // preselection.
                    SalonDB.Global.UseDefaultEmployee = "True";
                    SalonDB.Global.DefaultEmployeeID = Page_DefaultEmployeeID;
                }
                else
                {
                    SalonDB.Global.UseDefaultEmployee = "False";
                    SalonDB.Global.DefaultEmployeeID = "-1";
                }
                pos.posSystemConfig.reward_card_name = this.txtBoxRewardCardName.Text;
                if (this.txtBoxRewardExpireYears.Text == "")
                {
                    // A blank expiry becomes 1 year; ToUInt16 throws on negative or non-numeric
                    // text.
                    this.txtBoxRewardExpireYears.Text = "1";
                }
                pos.posSystemConfig.reward_expire_years = Convert.ToUInt16(this.txtBoxRewardExpireYears.Text);
                if (this.chkBoxUseRewardCard.IsChecked == true)
                {
                    pos.posSystemConfig.check_reward_card = "Enable";
                }
                else
                {
                    pos.posSystemConfig.check_reward_card = "Disable";
                }
                // Line display and blink times must be whole numbers.
                SalonDB.Global.LineDisplayTime = Convert.ToInt32(this.txtBoxDisplayTime.Text);
                SalonDB.Global.LineDisplayBlinkTime = Convert.ToInt32(this.txtBoxBlinkTime.Text);
                SalonDB.Global.LineDisplayRow0 = this.txtBoxMessage1.Text;
                SalonDB.Global.LineDisplayRow1 = this.txtBoxMessage2.Text;
                SalonDB.Global.LineDisplayAfterMsg = this.txtBoxMessage3.Text;
                //Smtp2
                SalonDB.PosSystemConfig.SmtpId2 = TxtBoxSmtpId2.Text.Trim();
                SalonDB.PosSystemConfig.SmtpPwd2 = TxtBoxSmtpPwd2.Password.Trim();
                SalonDB.PosSystemConfig.Smtp2 = TxtBoxSmtp2.Text.Trim();
                SalonDB.PosSystemConfig.SmtpPort2 = TxtBoxPort2.Text.Trim();
                SalonDB.PosSystemConfig.SmtpSsl2 = (ChkBoxSSL2.IsChecked == true ? "Yes" : "No");
                //Smtp
                SalonDB.PosSystemConfig.SmtpSender = TxtBoxSmtpSender.Text.Trim();
                SalonDB.PosSystemConfig.SmtpId = TxtBoxSmtpId.Text.Trim();
                SalonDB.PosSystemConfig.SmtpPwd = TxtBoxSmtpPwd.Password.Trim();
                SalonDB.PosSystemConfig.Smtp = TxtBoxSmtp.Text.Trim();
                SalonDB.PosSystemConfig.SmtpPort = TxtBoxPort.Text.Trim();
                SalonDB.PosSystemConfig.SmtpSsl = (ChkBoxSSL.IsChecked == true ? "Yes" : "No");
                // MaxRecipients must be a whole number; blank text throws here.
                SalonDB.PosSystemConfig.MaxRecipients = Convert.ToInt32(TxtBoxMaxRecipients.Text.Trim());
                SalonDB.PosSystemConfig.AutoEmailAppoint = (ChkBoxAutoEmailAppt.IsChecked == true ? 1 : 0);

                // Receipt and payment-window options are kept as strings and become "0" when
                // blank. The CC receipt count gets the same default and is then converted to an
                // int.
                if (this.txtReceiptOption.Text == "")
                {
                    this.txtReceiptOption.Text = "0";
                }
                SalonDB.PosSystemConfig.PrintReceiptOption = this.txtReceiptOption.Text.ToString();
                if (this.txtPaymentWindowOption.Text == "")
                {
                    this.txtPaymentWindowOption.Text = "0";
                }
                SalonDB.PosSystemConfig.ConfirmWindowOption = this.txtPaymentWindowOption.Text.ToString();
                if (txtCCNoReceipt.Text == "")
                {
                    txtCCNoReceipt.Text = "0";
                }
                SalonDB.PosSystemConfig.NoOfCCReceipt = Convert.ToInt32(txtCCNoReceipt.Text);
                if (txtMIDNumber.Text == "")
                {
                    // A blank MID becomes four zeros and is stored as text.
                    txtMIDNumber.Text = "0000";
                }
                SalonDB.PosSystemConfig.midNumber = txtMIDNumber.Text;
                if (ChkBoxTipPrint.IsChecked == true)
                {
                    SalonDB.PosSystemConfig.TipPrinting = "True";
                }
                else
                {
                    SalonDB.PosSystemConfig.TipPrinting = "False";
                }
                if (ChkBoxCombineReceipt.IsChecked == true)
                {
                    SalonDB.PosSystemConfig.CombineCCReceipt = "True";
                }
                else
                {
                    SalonDB.PosSystemConfig.CombineCCReceipt = "False";
                }
                if (ChkBoxUseZeroPay.IsChecked == true)
                {
                    SalonDB.PosSystemConfig.Zeropay = "True";
                }
                else
                {
                    SalonDB.PosSystemConfig.Zeropay = "False";
                }
                SalonDB.PosSystemConfig.ZeropayDescription = txtZeroPayDescription.Text;
                SalonDB.PosSystemConfig.ZeropayRate = txtZeroPayRate.Text;
                if (ChkBoxUseZeroPayCashDC.IsChecked == true)
                {
                    SalonDB.PosSystemConfig.ZeropayCashDC = "True";
                }
                else
                {
                    SalonDB.PosSystemConfig.ZeropayCashDC = "False";
                }
                SalonDB.PosSystemConfig.ZeropayCashDCDescription = txtZeroPayCashDCDescription.Text;
                SalonDB.PosSystemConfig.ZeropayCashDCRate = txtZeroPayCashDCRate.Text;
                SalonDB.PosSystemConfig.ZeropayCashDCRateKinds = ComBoxZeropayCashDCKinds.Text;

                #region _Clouding
                // With cloud reporting off, e-gift is forced off too, the rule chkUseEgift_Checked
                // enforces in the form. Host address, user and store code are stored either way.
                // Unchecking cloud clears those boxes, so turning it off also erases the stored
                // values.
                if (chkUseClouding.IsChecked == true)
                {
                    SalonDB.Global.UseCloudingReport = "1";
                    if (chkUseEgift.IsChecked == true)
                    {
                        SalonDB.Global.UseEgiftCard = "1";
                    }
                    else
                    {
                        SalonDB.Global.UseEgiftCard = "0";
                    }
                }
                else
                {
                    SalonDB.Global.UseCloudingReport = "0";
                    SalonDB.Global.UseEgiftCard = "0";
                }
                SalonDB.Global.HostAddress = TxtHostIPAddress.Text;
                SalonDB.Global.HostUsername = txtUserName.Password;
                SalonDB.Global.HostStoreCode = txtStoreCode.Text;
                #endregion
                #region _Premium SMS
                if (chkUsePremiumSMS.IsChecked == true)
                {
                    SalonDB.Global.UsePremiumSMS = "1";
                }
                else
                {
                    SalonDB.Global.UsePremiumSMS = "0";
                }
                if (chkUseTextReceipt.IsChecked == true)
                {
                    SalonDB.Global.UseTextReceipt = "1";
                }
                else
                {
                    SalonDB.Global.UseTextReceipt = "0";
                }
                SalonDB.Global.SMS_SID = TxtSID.Password;
                SalonDB.Global.SMS_AuthToken = TxtAuthToken.Password;
                SalonDB.Global.SMS_SenderPhoneNo = TxtSenderPhoneNo.Text;
                SalonDB.Global.SMS_OnlineBookingInformPhoneNo = TxtOwnerPhoneNoForInform.Text;
                #endregion

                // Turning the automatic report off clears the stored recipient. Window_Loaded and
                // TabCntl_SelectionChanged then skip the background report and the PDF export,
                // since both test that address.
                if (chkReportTime.IsChecked == true)
                {
                    SalonDB.Global.AutoSalesEmailReport = "1";
                    SalonDB.Global.AutoSalesEmailAddress = txtBoxRecipientEmail.Text;
                }
                else
                {
                    SalonDB.Global.AutoSalesEmailReport = "0";
                    SalonDB.Global.AutoSalesEmailAddress = "";
                }
                // Only the time of day matters here. Text such as 9:30 PM is appended to a fixed
                // date, parsed with the current culture, and stored in the invariant general
                // format with a time part of 21:30:00. An empty box parses as midnight.
                // loadSystemValue reads the value back with Convert.ToDateTime and shows only the
                // short time.
                DateTime dt = DateTime.Parse("05/19/2001 " + txtReportTime.Text);
                SalonDB.Global.AutoSalesEmailTime = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);

                SalonDB.Global.AvailWinReceiptPrinter = (ChkBoxAvailWinReceiptPrinter.IsChecked == true ? true : false);
                SalonDB.Global.AvailWinCashDrawer = (ChkBoxAvailWinCashDrawer.IsChecked == true ? true : false);
                SalonDB.Global.AvailCashDrawerForCD = (ChkBoxCashDrawerForCredit.IsChecked == true ? true : false);
                SalonDB.Global.EnReceiptPrintLogo = (ChkBoxEnReceiptPrintLogo.IsChecked == true ? true : false);
                SalonDB.Global.EnReceiptPrintCompanyName = (ChkBoxEnReceiptPrintCompanyName.IsChecked == true ? true : false);
                SalonDB.Global.EnReceiptPrintCorpName = (ChkBoxEnReceiptPrintCorpName.IsChecked == true ? true : false);
                SalonDB.Global.CreditCardIntegration = (ChkBoxUseCCIntegration.IsChecked == true ? true : false);
                SalonDB.Global.SecondDisplay = (ChkUseSecondDisplay.IsChecked == true ? true : false);
                // Second-display text colour is stored as Black or White from the radio buttons.
                SalonDB.Global.TextColor2ndDisp = (rbBlack.IsChecked == true ? "Black" : "White");
                SalonDB.Global.TopMessage2ndDisp = TopMessage.Text.Trim();
                SalonDB.Global.BottomMessage2ndDisp = BottomMessage.Text.Trim();
                SalonDB.Global.CustomerPictureFolder = TxtCustomerPicFolder.Text;
                SalonDB.Global.EnPrintControlEmployeeName = (ChkBoxEnPrintControlEmployeeName.IsChecked == true ? true : false);

                SalonDB.Global.ReceiptPrinterName = this.ComBoxReceiptPrintName.Text;
                SalonDB.Global.CreditCardIntegrationOption = this.ComBoxCCIntegration.Text.ToString();
                SalonDB.Global.CreditCardIPAddress = this.CCIPAddress.Text;
                SalonDB.Global.CreditCardPort = this.CCIPPort.Text;
                SalonDB.Global.CreditCardTimeOut = this.CCIPTimeout.Text;
                SalonDB.Global.CreditCardProcessor = this.ComBoxCCProcessor.Text;
                SalonDB.Global.AutomaticBatch = (ChkBoxUseAutoBatch.IsChecked == true ? true : false);
                // The batch time is rebuilt from the first two characters of the hour and minute
                // items plus the AM/PM text. For example, 09H, 30M and PM give 09:30 PM, the fixed
                // layout loadSystemValue slices. Hour or minute text shorter than two characters
                // makes Substring throw.
                SalonDB.Global.BatchTime = ComBoxAutoBatchH.Text.Substring(0, 2) + ":";
                SalonDB.Global.BatchTime += ComBoxAutoBatchM.Text.Substring(0, 2) + " ";
                SalonDB.Global.BatchTime += ComBoxAutoBatchAMPM.Text;
                // Each save that reaches this point sets the last batch time to two days before
                // now, written in the current culture's default format.
                DateTime LastDateTime = System.DateTime.Now;
                LastDateTime = LastDateTime.AddDays(-2);
                SalonDB.Global.LastBatchDateTime = LastDateTime.ToString();

                // Database server, port and backup folder are stored as typed; no connection is
                // attempted here.
                SalonDB.Global.DB_SERVER = this.TxtServerIPAddress.Text;
                SalonDB.Global.DB_PORT = this.TxtServerPort.Text;
                SalonDB.Global.DB_Backup_Location = this.TxtBackupFolder.Text;
                // Font sizes, caller ID popup time and display days must be whole numbers; empty
                // text throws and ends the save.
                SalonDB.Global.ReceiptTitleFontSize = Convert.ToInt32(this.TxtBoxReceiptTitleFontSize.Text);
                SalonDB.Global.ReceiptFontSize = Convert.ToInt32(this.TxtBoxReceiptFontSize.Text);
                SalonDB.Global.UseReceiptHeaderMessage = (this.ChkBoxUseHeaderMessage.IsChecked == true ? true : false);
                SalonDB.Global.ReceiptHeaderMessage = this.TxtBoxHeaderMessage.Text;
                SalonDB.Global.UseReceiptFooterMessage = (this.ChkBoxUseFooterMessage.IsChecked == true ? true : false);
                SalonDB.Global.LogoFile = this.TxtBoxLogoFile.Text;
                SalonDB.Global.UseCallerID = (this.ChkBoxCallerID.IsChecked == true ? true : false);
                SalonDB.Global.CallerIDComPort = this.ComBoxCOMPort.Text;
                SalonDB.Global.CallerIDPopupTime = Convert.ToInt32(this.TxtBoxDuration.Text);
                SalonDB.Global.CallerIDDisplayDays = Convert.ToInt32(this.TxtBoxDisplayDays.Text);
                SalonDB.Global.UseLineDisplay = (this.ChkBoxLineDisplay.IsChecked == true ? "On" : "Off");
                SalonDB.Global.OposLineDisplayLDN = this.TxtBoxLDN.Text;
                // The admin password box is copied to Global on every save; ChangePassword_Click
                // refreshes the box so this copy keeps a changed password.
                SalonDB.Global.AdminPwd = this.TxtBoxAdminPwd.Password;
                // This single call writes the collected settings to the database. A false result
                // shows Failed and stops btnSave_Click before the company save.
                if (!pos.posSystemConfig.UpdatePosSystemConfigToDB(null, null))
                {
                    SalonDB.MyMessageBox.Show("Failed!", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, "Error : SaveGlobalValue", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the company fields into the shared company object and validates phone and hours.
        /// It then writes the record with updateCompanyToDB and follows with a cloud update when
        /// cloud reporting and all four host values are set. Text fields are assigned before
        /// validation, so a rejected phone or time leaves those edits on pos.company in memory.
        /// When company is null, nothing is done and true is returned.
        /// </summary>
        private bool SaveCompanyInfo()
        {
            try
            {
                if (company != null)
                {
                    company.Company_name = this.txtBoxCompanyName.Text;
                    company.Company_corporation_name = this.txtBoxCorporationName.Text;
                    company.Company_address1 = this.txtBoxAddress1.Text;
                    company.Company_address2 = this.txtBoxAddress2.Text;
                    company.Company_city = this.txtBoxCity.Text;
                    company.Company_state = this.txtBoxState.Text;
                    company.Company_zip = this.txtBoxZip.Text;
                    company.Company_email = this.txtBoxEmail.Text;
                    company.Receipt_message = this.TxtBoxFooterMessage.Text;

                    // The phone is validated only when something other than brackets, dashes,
                    // spaces and dots remains. "(123) 456-7890" strips to 1234567890 and goes
                    // through checkPhoneNumber, while "( ) -" strips to nothing and is stored
                    // through getPhoneNumber without the check. An invalid number shows a warning,
                    // focuses the box and cancels the save.
                    if ((txtBoxPhone.Text.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "").Replace(".", "").Length > 0))
                    {
                        if (Util.checkPhoneNumber(this.txtBoxPhone.Text))
                        {
                            company.Company_phone = Util.getPhoneNumber(this.txtBoxPhone.Text);
                        }
                        else
                        {
                            SalonDB.MyMessageBox.Show("Invalid Phone Number", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                            this.txtBoxPhone.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        company.Company_phone = Util.getPhoneNumber(this.txtBoxPhone.Text);
                    }

                    // The Website box's text goes into both Company_website and Company_fax.
                    company.Company_website = company.Company_fax = txtBoxWebsite.Text;
                    if (txtBoxWebsite.Text == "")
                    {
                        company.Company_website = company.Company_fax = "";
                    }
                    company.Company_mon = (chkBoxMon.IsChecked == true ? "Open" : "Close");
                    company.Company_tue = (chkBoxTue.IsChecked == true ? "Open" : "Close");
                    company.Company_wed = (chkBoxWed.IsChecked == true ? "Open" : "Close");
                    company.Company_thu = (chkBoxThu.IsChecked == true ? "Open" : "Close");
                    company.Company_fri = (chkBoxFri.IsChecked == true ? "Open" : "Close");
                    company.Company_sat = (chkBoxSat.IsChecked == true ? "Open" : "Close");
                    company.Company_sun = (chkBoxSun.IsChecked == true ? "Open" : "Close");
                    company.Company_allow_beyond_hours = (chkBoxAllow.IsChecked == true ? "1" : "0");
                    // A blank time box keeps the time already on the company object, because only
                    // non-empty text is parsed. Text that Convert.ToDateTime cannot read throws
                    // into the catch below.
                    if (!string.IsNullOrEmpty(this.txtBoxMonOpen.Text))
                    {
                        company.Company_mon_open = Convert.ToDateTime(this.txtBoxMonOpen.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxMonClose.Text))
                    {
                        company.Company_mon_close = Convert.ToDateTime(this.txtBoxMonClose.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxTueOpen.Text))
                    {
                        company.Company_tue_open = Convert.ToDateTime(this.txtBoxTueOpen.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxTueClose.Text))
                    {
                        company.Company_tue_close = Convert.ToDateTime(this.txtBoxTueClose.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxWedOpen.Text))
                    {
                        company.Company_wed_open = Convert.ToDateTime(this.txtBoxWedOpen.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxWedClose.Text))
                    {
                        company.Company_wed_close = Convert.ToDateTime(this.txtBoxWedClose.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxThuOpen.Text))
                    {
                        company.Company_thu_open = Convert.ToDateTime(this.txtBoxThuOpen.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxThuClose.Text))
                    {
                        company.Company_thu_close = Convert.ToDateTime(this.txtBoxThuClose.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxFriOpen.Text))
                    {
                        company.Company_fri_open = Convert.ToDateTime(this.txtBoxFriOpen.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxFriClose.Text))
                    {
                        company.Company_fri_close = Convert.ToDateTime(this.txtBoxFriClose.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxSatOpen.Text))
                    {
                        company.Company_sat_open = Convert.ToDateTime(this.txtBoxSatOpen.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxSatClose.Text))
                    {
                        company.Company_sat_close = Convert.ToDateTime(this.txtBoxSatClose.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxSunOpen.Text))
                    {
                        company.Company_sun_open = Convert.ToDateTime(this.txtBoxSunOpen.Text);
                    }
                    if (!string.IsNullOrEmpty(this.txtBoxSunClose.Text))
                    {
                        company.Company_sun_close = Convert.ToDateTime(this.txtBoxSunClose.Text);
                    }
                    // Every day is checked whether marked open or closed. The first day whose open
                    // time is not strictly earlier than its close time cancels the save with a
                    // warning naming that day.
                    if (!this.checkBusinessTime(company.Company_mon_open, company.Company_mon_close))
                    {
                        SalonDB.MyMessageBox.Show("Please, check open/close time on Monday", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (!this.checkBusinessTime(company.Company_tue_open, company.Company_tue_close))
                    {
                        SalonDB.MyMessageBox.Show("Please, check open/close time on Tuesday", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (!this.checkBusinessTime(company.Company_wed_open, company.Company_wed_close))
                    {
                        SalonDB.MyMessageBox.Show("Please, check open/close time on Wednsday", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (!this.checkBusinessTime(company.Company_thu_open, company.Company_thu_close))
                    {
                        SalonDB.MyMessageBox.Show("Please, check open/close time on Thursday", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (!this.checkBusinessTime(company.Company_fri_open, company.Company_fri_close))
                    {
                        SalonDB.MyMessageBox.Show("Please, check open/close time on Friday", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (!this.checkBusinessTime(company.Company_sat_open, company.Company_sat_close))
                    {
                        SalonDB.MyMessageBox.Show("Please, check open/close time on Saturday", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (!this.checkBusinessTime(company.Company_sun_open, company.Company_sun_close))
                    {
                        SalonDB.MyMessageBox.Show("Please, check open/close time on Sunday", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }

                    // The cloud copy is updated only after the local database update returns true,
                    // and only with cloud reporting on and all four host values present.
                    if (company.updateCompanyToDB(null, null))
                    {
                        if (SalonDB.Global.UseCloudingReport == "1" && SalonDB.Global.HostAddress != "" && SalonDB.Global.HostUsername != "" && SalonDB.Global.HostPasscode != "" && SalonDB.Global.HostStoreCode != "")
                        {
                            company.updateCompanyToCloud();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, "Error : SaveCompanyInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares only the time of day by moving both values onto the same date, January 1 of
        /// year 1, and drops milliseconds. Returns true only when open is strictly earlier than
        /// close. So 09:00 AM to 07:00 PM passes, equal times fail, and an overnight range such as
        /// 10:00 PM to 02:00 AM fails.
        /// </summary>
        private bool checkBusinessTime(DateTime open, DateTime close)
        {
            bool result = false;

            DateTime openTime = new DateTime(1, 1, 1, open.Hour, open.Minute, open.Second);
            DateTime closeTime = new DateTime(1, 1, 1, close.Hour, close.Minute, close.Second);

            if (DateTime.Compare(openTime, closeTime) < 0)
            {
                result = true;
            }

            return result;

        }

        /// <summary>
        /// Handles a text box getting focus by opening the on-screen keyboard popup with the
        /// current text, then writing the popup's inputText back after the modal dialog closes. The
        /// previous text is saved in stringBackupforeUpdate first, so txtItemDC_TextChanged can
        /// restore it. Focus then moves to btnClose, so the box no longer has focus and the next
        /// tap raises GotFocus and opens the popup again. The sender must be a TextBox; any other
        /// type fails the cast and the message is shown.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                String whichControlString = ((TextBox)sender).Name;
                String originValue = ((TextBox)sender).Text;
                // Marking the event handled stops it from bubbling further up the element tree.
                e.Handled = true;
                PopupKeyboardWindow pop = new PopupKeyboardWindow();
                pop.pos = this.pos;
                pop.inputText = originValue;
                // Only the report-time box sets Options, to 3; other boxes keep the popup's
                // default.
                if (whichControlString == "txtReportTime")
                {
                    pop.Options = 3;
                }
                stringBackupforeUpdate = originValue;
                // ShowDialog blocks until the popup closes, so the text is written back only after
                // editing ends.
                pop.ShowDialog();
                ((TextBox)sender).Text = pop.inputText;

                // Focusable is forced on so Focus can land on the close button even if the XAML
                // made it non-focusable.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Password-box variant using PopupKeyboardWindowPassword. The SID and auth-token boxes set
        /// Options to 20, and other boxes keep the default. The popup's text replaces the password
        /// even when unchanged, and focus then moves to btnClose as in ExcuteFocused.
        /// </summary>
        private void ExcuteFocused_Password2(object sender, RoutedEventArgs e)
        {
            try
            {
                String whichControlString = ((PasswordBox)sender).Name;
                String originValue = ((PasswordBox)sender).Password;
                e.Handled = true;
                PopupKeyboardWindowPassword pop = new PopupKeyboardWindowPassword();
                if (whichControlString == "TxtAuthToken" || whichControlString == "TxtSID")
                {
                    pop.Options = 20;
                }
                pop.pos = this.pos;
                pop.inputText = originValue;
                pop.ShowDialog();
                ((PasswordBox)sender).Password = pop.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// Same flow for a PasswordBox with the ordinary keyboard popup. Unlike the other focus
        /// handlers, it neither marks the event handled nor saves a backup value.
        /// </summary>
        private void ExcuteFocused_Password(object sender, RoutedEventArgs e)
        {
            try
            {
                String whichControlString = ((PasswordBox)sender).Name;
                String originValue = ((PasswordBox)sender).Password;
                PopupKeyboardWindow pop = new PopupKeyboardWindow();
                pop.pos = this.pos;
                pop.inputText = originValue;
                pop.ShowDialog();
                ((PasswordBox)sender).Password = pop.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Reformats the box to at least one integer digit and exactly three decimals whenever its
        /// text changes: 8.5 becomes 8.500 and .5 becomes 0.500. Setting Text inside TextChanged
        /// raises the event again, and that pass reformats the already formatted value to the same
        /// string. Text that is not a decimal, including empty text, shows a warning and is left as
        /// typed.
        /// </summary>
        private void txtBoxTaxRate_Changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                ((TextBox)sender).Text = String.Format("{0:##0.000}", Convert.ToDecimal(((TextBox)sender).Text));
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Rewrites the box through Convert.ToDecimal with a plain {0} format. This drops leading
        /// zeros, so 007 becomes 7, but keeps decimals as typed, so 2.50 stays 2.50. There is no
        /// try block here, so an exception from empty or non-numeric text leaves the handler.
        /// </summary>
        private void txtBoxInteger_Changed(object sender, TextChangedEventArgs e)
        {
            ((TextBox)sender).Text = String.Format("{0}", Convert.ToDecimal(((TextBox)sender).Text));
        }

        /// <summary>
        /// Opens a Windows Forms file dialog in the executable's folder with picture types as the
        /// first filter. The chosen full path goes into the logo box and reaches Global.LogoFile
        /// only through SaveGlobalValue.
        /// </summary>
        private void LogoFilePath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            ofd.InitialDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            ofd.Filter = "Picture Files(JPG, PNG, GIF, BMP)|*.bmp;*.jpg;*.gif;*.png|All Files(*.*)|*.*";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                TxtBoxLogoFile.Text = ofd.FileName;
        }
        //Select MemberToolBar
        private void BtnReceiptPrinter_Click(object sender, RoutedEventArgs e)
        {
            // The toolbar buttons only switch tabs: this one selects the receipt printer tab,
            // BtnCreditCard the credit-card tab and BtnLineDisplay the caller ID tab. The cash
            // drawer and caller ID button handlers have empty bodies.
            this.TabItemReceiptPrinter.IsSelected = true;
        }

        private void BtnCashDrawer_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnCallerID_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnCreditCard_Click(object sender, RoutedEventArgs e)
        {
            this.TabItemCreditCard.IsSelected = true;
        }

        /// <summary>
        /// Opens the change-password dialog. Only an explicit false DialogResult returns early, so
        /// a null result counts as success. The admin box is then refreshed from Global.AdminPwd,
        /// because SaveGlobalValue copies this box back to Global and would otherwise store the old
        /// value.
        /// </summary>
        private void ChangePassword_Click(object sender, RoutedEventArgs e)
        {
            PopupChangePasswordWindow changePasswordWindow = new PopupChangePasswordWindow(pos);
            changePasswordWindow.ShowDialog();
            if (changePasswordWindow.DialogResult == false)
            {
                return;
            }
            this.TxtBoxAdminPwd.Password = SalonDB.Global.AdminPwd;
            SalonDB.MyMessageBox.Show("Changed admin password.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
        }

        private void BtnLineDisplay_Click(object sender, RoutedEventArgs e)
        {
            this.TabItemCallerID.IsSelected = true;
        }

        /// <summary>
        /// Shows the receipt printer combo's selected index and text; the index is -1 when the text
        /// matches no installed printer.
        /// </summary>
        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(this.ComBoxReceiptPrintName.SelectedIndex.ToString() + " : " + this.ComBoxReceiptPrintName.Text);
        }

        private void ChageStoreCode_Click(object sender, RoutedEventArgs e)
        {

        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Puts a PasswordWindow gate with CheckWhat 9, as used for the serial box and the invoice
        /// reset, in front of editing the MID. A cancelled gate moves focus to btnClose and leaves
        /// the value unchanged. A passed gate opens the keyboard popup and writes its text back as
        /// ExcuteFocused does, but without saving a backup value.
        /// </summary>
        private void txtMIDNumber_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordWindow tenkeyW = new PasswordWindow();
                tenkeyW.CheckWhat = 9;
                tenkeyW.pos = this.pos;
                tenkeyW.ShowDialog();
                if (tenkeyW.DialogResult == false)
                {
                    btnClose.Focusable = true;
                    btnClose.Focus();
                    return;
                }

                String whichControlString = ((TextBox)sender).Name;
                String originValue = ((TextBox)sender).Text;
                e.Handled = true;

                PopupKeyboardWindow pop = new PopupKeyboardWindow();
                pop.pos = this.pos;
                pop.inputText = originValue;
                pop.ShowDialog();
                ((TextBox)sender).Text = pop.inputText;
                btnClose.Focusable = true;
                btnClose.Focus();

            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Shows the MID label and box for one processor value and hides them for another; any
        /// other choice leaves their visibility as it was. SelectionChanged can fire while
        /// InitializeComponent is still building the window, before lblMIDNumber exists, hence the
        /// null return.
        /// </summary>
        private void ComBoxCCProcessor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lblMIDNumber == null)
                return;

            // Items are expected to be ComboBoxItem objects; anything else casts to null and the
            // handler returns.
            ComboBoxItem selectedProcessor = ComBoxCCProcessor.SelectedItem as ComboBoxItem;
            if (selectedProcessor == null)
                return;

            string sSelectedProcessor = selectedProcessor.Content.ToString();
            if (sSelectedProcessor == "FIRST DATA")
            {
                lblMIDNumber.Visibility = Visibility.Visible;
                txtMIDNumber.Visibility = Visibility.Visible;
            }
            else if (sSelectedProcessor == "HEARTLAND")
            {
                lblMIDNumber.Visibility = Visibility.Hidden;
                txtMIDNumber.Visibility = Visibility.Hidden;
            }
        }

        private void txtReportTime_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Refills host address, user and store code from the saved Global values when the box
        /// becomes checked; they are blank until then because unchecking clears them. The else
        /// branch mirrors chkUseClouding_Unchecked.
        /// </summary>
        private void chkUseClouding_Checked(object sender, RoutedEventArgs e)
        {
            if (chkUseClouding.IsChecked == true)
            {
                this.TxtHostIPAddress.Text = SalonDB.Global.HostAddress;
                this.txtUserName.Password = SalonDB.Global.HostUsername;
                this.txtStoreCode.Text = SalonDB.Global.HostStoreCode;
            }
            else
            {
                this.TxtHostIPAddress.Text = "";
                this.txtUserName.Password = "";
                this.txtPasscode.Password = "";
                this.txtStoreCode.Text = "";
            }
        }

        /// <summary>
        /// Unchecks e-gift again whenever it is ticked while cloud reporting is off;
        /// SaveGlobalValue applies the same rule when storing.
        /// </summary>
        private void chkUseEgift_Checked(object sender, RoutedEventArgs e)
        {
            if (chkUseClouding.IsChecked == false)
            {
                this.chkUseEgift.IsChecked = false;
            }
        }

        /// <summary>
        /// Clears the host fields and the passcode and unchecks e-gift, so a later save stores
        /// empty host values and e-gift off.
        /// </summary>
        private void chkUseClouding_Unchecked(object sender, RoutedEventArgs e)
        {
            this.TxtHostIPAddress.Text = "";
            this.txtUserName.Password = "";
            this.txtPasscode.Password = "";
            this.txtStoreCode.Text = "";
            this.chkUseEgift.IsChecked = false;
        }

        /// <summary>
        /// Restores saved SMS credentials and phone numbers when premium SMS is turned on.
        /// Unchecking clears them and turns text receipts off, and chkUseTextReceipt_Checked
        /// refuses text receipts without premium SMS.
        /// </summary>
        private void chkUsePremiumSMS_Checked(object sender, RoutedEventArgs e)
        {
            this.TxtSID.Password = SalonDB.Global.SMS_SID;
            this.TxtAuthToken.Password = SalonDB.Global.SMS_AuthToken;
            this.TxtSenderPhoneNo.Text = SalonDB.Global.SMS_SenderPhoneNo;
            this.TxtOwnerPhoneNoForInform.Text = SalonDB.Global.SMS_OnlineBookingInformPhoneNo;
        }

        private void chkUsePremiumSMS_Unchecked(object sender, RoutedEventArgs e)
        {
            this.TxtSID.Password = "";
            this.TxtAuthToken.Password = "";
            this.TxtSenderPhoneNo.Text = "";
            this.chkUseTextReceipt.IsChecked = false;
            this.TxtOwnerPhoneNoForInform.Text = "";
        }

        /// <summary>
        /// Unchecks text receipts again whenever they are ticked while premium SMS is off.
        /// </summary>
        private void chkUseTextReceipt_Checked(object sender, RoutedEventArgs e)
        {
            if (chkUsePremiumSMS.IsChecked == false)
            {
                this.chkUseTextReceipt.IsChecked = false;
            }
        }
        private void chkUseTextReceipt_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        #region CustomerPictureFolder
        /// <summary>
        /// Folder picker starting at the saved customer picture folder. The picked path replaces
        /// the box text and is stored only through SaveGlobalValue.
        /// </summary>
        private void btnPictureFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
                dialog.InitialDirectory = SalonDB.Global.CustomerPictureFolder;
                dialog.IsFolderPicker = true;
                if (dialog.ShowDialog(this) == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
                {
                    TxtCustomerPicFolder.Text = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : LogoFilePath_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        } 
        #endregion

        #region Reset Invoice No
        /// <summary>
        /// Asks for confirmation, then passes the PasswordWindow gate, and only then calls
        /// InitOrderTBID with the typed new invoice number; the warning text tells the user orders,
        /// details and payment history are deleted permanently. Answering No or cancelling the gate
        /// does nothing. Done is shown after the call returns, with no result checked.
        /// </summary>
        private void btnResetInvoiceNo_Click(object sender, RoutedEventArgs e)
        {
            if (SalonDB.MyMessageBox.Show("This action is PERMANENT!\nYour orders, order details and\npayment history will be deleted.\nDo you really want to delete them?", "Warning!", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                PasswordWindow tenkeyW = new PasswordWindow();
                tenkeyW.CheckWhat = 9;
                tenkeyW.pos = this.pos;
                tenkeyW.ShowDialog();
                if (tenkeyW.DialogResult == false)
                {
                    btnClose.Focusable = true;
                    btnClose.Focus();
                    return;
                }
                SalonDB.Order order = new SalonDB.Order();
                order.InitOrderTBID(this.txtNewInvoiceNo.Text);
                SalonDB.MyMessageBox.Show("Done!", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
            }
        } 
        #endregion
        /// <summary>
        /// Records the chosen employee ID when the drop-down closes. Convert.ToString turns a null
        /// SelectedValue into an empty string, so closing with no selection stores empty text,
        /// which SaveGlobalValue writes as the default when the option is on.
        /// </summary>
        private void ComBoxDefaultEmployee_DropDownClosed(object sender, EventArgs e)
        {
            Page_DefaultEmployeeID = Convert.ToString(this.ComBoxDefaultEmployee.SelectedValue);
        }
        /***SMTP***/
        private void btnSendReport_Click(object sender, RoutedEventArgs e)
        {
            // Both the sender and recipient boxes must be filled, but the mail goes to the saved
            // Global.AutoSalesEmailAddress rather than the box's current text, so a new recipient
            // has to be saved first. The company name and first address line are formatted as
            // (name,address) and passed along. The attachment is the PDF exported when the SMTP
            // tab was selected.
            if (this.TxtBoxSmtpSender.Text == "")
            {
                SalonDB.MyMessageBox.Show("Sender's Email Address can not be empty.");
                return;
            }
            if (txtBoxRecipientEmail.Text == "")
            {
                SalonDB.MyMessageBox.Show("Recipient Email Address can not be empty.");
                return;
            }
            SalonDB.Company compInfo = pos.company;
            string customerStr = "(" + compInfo.Company_name + "," + compInfo.Company_address1 + ")";
            this.sendEmail2(customerStr, SalonDB.Global.AutoSalesEmailAddress);
        }
        /// <summary>
        /// Builds a MimeKit message from the saved SMTP sender to parEmail, with an empty text body
        /// and the exported summary PDF attached. It sends the message through MailKit's SmtpClient
        /// using the first SMTP profile. The connection uses SecureSocketOptions.SslOnConnect, so
        /// the server port must expect TLS right away rather than after STARTTLS. Any failure is
        /// shown in a message box and nothing is retried.
        /// </summary>
        private void sendEmail2(string parCustomerName, string parEmail)
        {
            try
            {
                var message = new MimeKit.MimeMessage();
                var builder = new MimeKit.BodyBuilder();
                //From Address
                message.From.Add(new MimeKit.MailboxAddress("", SalonDB.PosSystemConfig.SmtpSender));
                //To Address
                message.To.Add(new MimeKit.MailboxAddress("", parEmail));
                //Subject
                message.Subject = "Landevio Email Report";

                MimeKit.BodyBuilder bodyBuilder = new MimeKit.BodyBuilder();
                // Set the plain-text version of the message text
                bodyBuilder.TextBody = "";
                // Attachments.Add reads the file at emailSummaryName; an empty path or absent file
                // throws before anything is sent.
                bodyBuilder.Attachments.Add(emailSummaryName);
                message.Body = bodyBuilder.ToMessageBody();//for email content

                using (var emailClient = new MailKit.Net.Smtp.SmtpClient())
                {
                    // The stored port string must be a whole number; otherwise Convert throws
                    // before any connection is made.
                    int port = System.Convert.ToInt32(SalonDB.PosSystemConfig.SmtpPort);

                    emailClient.Connect(SalonDB.PosSystemConfig.Smtp, port, SecureSocketOptions.SslOnConnect);
                    emailClient.Authenticate(SalonDB.PosSystemConfig.SmtpId, SalonDB.PosSystemConfig.SmtpPwd);
                    emailClient.Send(message);
                    // Disconnect(true) sends QUIT before the using block disposes the client.
                    emailClient.Disconnect(true);
                }
                SalonDB.MyMessageBox.Show("Sent");
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }
        /// <summary>
        /// Exports the summary PDF whenever the SMTP tab is selected and email reporting is
        /// configured. SelectionChanged is a bubbling routed event, so selection changes in combo
        /// boxes or lists inside the tab control also arrive here and repeat the export while the
        /// SMTP tab is shown. tabSMTP is null while the window is still being built, so those early
        /// events return. The export uses the reportSummary from the most recent
        /// DisplaySummaryReport call.
        /// </summary>
        private void TabCntl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabSMTP == null)
            {
                return;
            }
            if (tabSMTP.IsSelected == true)
            {
                if (SalonDB.PosSystemConfig.SmtpSender != "" && SalonDB.Global.AutoSalesEmailAddress != "")
                {
                    this.createSummaryPDF();
                }
            }
        }

        /// <summary>
        /// Rebuilds the summary report on demand, then shows Done whatever the outcome, since the
        /// report code shows its own errors.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            prepareSalesReport();
            MessageBox.Show("Done");
        }

        /// <summary>
        /// Sets the viewer options exactly as btnSave_Click does, then rebuilds the report.
        /// DisplaySummaryReport catches its own errors, so this catch only sees failures from the
        /// viewer settings.
        /// </summary>
        private void prepareSalesReport()
        {
            try
            {
                this.crystalReportsViewer.ViewerCore.ToggleSidePanel = SAPBusinessObjects.WPF.Viewer.Constants.SidePanelKind.None;
                this.crystalReportsViewer.ViewerCore.Zoom(100);
                this.crystalReportsViewer.ViewerCore.ReuseParameterWhenRefresh = true;
                this.crystalReportsViewer.ViewerCore.EnableRefresh = true;
                this.crystalReportsViewer.Owner = this;
                DisplaySummaryReport();
            }
            catch (Exception ecc)
            {
                MessageBox.Show(ecc.Message);
            }
        }

        /// <summary>
        /// Gates the license key box behind the same PasswordWindow check as the MID box; a
        /// cancelled gate moves focus away. After a passed gate the keyboard popup opens with the
        /// current key, and focus then moves to btnClose.
        /// </summary>
        private void txtSerial_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordWindow tenkeyW = new PasswordWindow();
                tenkeyW.CheckWhat = 9;
                tenkeyW.pos = this.pos;
                tenkeyW.ShowDialog();
                if (tenkeyW.DialogResult == false)
                {
                    btnClose.Focusable = true;
                    btnClose.Focus();
                    return;
                }
                String whichControlString = ((PasswordBox)sender).Name;
                String originValue = ((PasswordBox)sender).Password;
                e.Handled = true;
                PopupKeyboardWindow pop = new PopupKeyboardWindow();
                pop.pos = this.pos;
                pop.inputText = originValue;
                pop.ShowDialog();

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ecc)
            {
                MessageBox.Show(ecc.Message);
            }
        }

        private void txtZeroPayRate_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtZeroPayRate.Text == "")
                txtZeroPayRate.Text = "0";
            if (Convert.ToDouble(txtZeroPayRate.Text) > 5)
                txtZeroPayRate.Text = "5";
        }

        /// <summary>
        /// The two Zeropay options exclude each other. Click runs after the box has toggled, so
        /// ticking the cash discount while Zeropay is on shows an error and unticks it again;
        /// ChkBoxUseZeroPay_Click applies the mirror rule.
        /// </summary>
        private void ChkBoxUseZeroPayCashDC_Click(object sender, RoutedEventArgs e)
        {
            if (ChkBoxUseZeroPay.IsChecked == true)
            {
                SalonDB.MyMessageBox.Show("Cannot be combined with Zero pay", SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                ChkBoxUseZeroPayCashDC.IsChecked = false;
            }
        }

        private void ChkBoxUseZeroPay_Click(object sender, RoutedEventArgs e)
        {
            if (ChkBoxUseZeroPayCashDC.IsChecked == true)
            {
                SalonDB.MyMessageBox.Show("Cannot be combined with cash discount", SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                ChkBoxUseZeroPay.IsChecked = false;
            }
        }

        /// <summary>
        /// Rejects discount values above 100 by restoring the text saved when the popup keyboard
        /// opened. With a backup of 10, entering 150 returns the box to 10, and 100 itself is
        /// allowed. Empty text is left alone. The backup is overwritten by whichever focus handler
        /// ran last, so it belongs to the box edited most recently.
        /// </summary>
        private void txtItemDC_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            if (box.Text == "")
                return;

            if (Convert.ToDouble(box.Text) > 100)
            {
                box.Text = stringBackupforeUpdate;
            }
        }

        /// <summary>
        /// Keyboard popup for percent boxes with Options 88. The previous text is saved for
        /// txtItemDC_TextChanged before the dialog opens, so a result over 100 reverts to it.
        /// </summary>
        private void ExcuteFocused_Percent(object sender, RoutedEventArgs e)
        {
            try
            {
                String whichControlString = ((TextBox)sender).Name;
                String originValue = ((TextBox)sender).Text;
                e.Handled = true;
                PopupKeyboardWindow pop = new PopupKeyboardWindow();
                pop.pos = this.pos;
                pop.inputText = originValue;
                pop.Options = 88;
                stringBackupforeUpdate = originValue;
                pop.ShowDialog();
                ((TextBox)sender).Text = pop.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// Same as ExcuteFocused_Percent but with Options 89, used for the dollar boxes.
        /// </summary>
        private void ExcuteFocused_Dollar(object sender, RoutedEventArgs e)
        {
            try
            {
                String whichControlString = ((TextBox)sender).Name;
                String originValue = ((TextBox)sender).Text;
                e.Handled = true;
                PopupKeyboardWindow pop = new PopupKeyboardWindow();
                pop.pos = this.pos;
                pop.inputText = originValue;
                pop.Options = 89;
                stringBackupforeUpdate = originValue;
                pop.ShowDialog();
                ((TextBox)sender).Text = pop.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Tests the cloud MySQL connection with the host and user name as currently typed, not the
        /// saved values. It uses the shared MysqlConnection instance and sets its DatabaseName,
        /// which stays set on that instance afterwards. A failure shows the connection's
        /// ErrorMessage, and nothing is saved either way.
        /// </summary>
        private void btnTestCloud_Click(object sender, RoutedEventArgs e)
        {
            SalonDB.Model.MysqlConnection conn = SalonDB.Model.MysqlConnection.Instance();
            conn.DatabaseName = "evsarel_nailreport";
            if (!conn.IsConnect(this.TxtHostIPAddress.Text, this.txtUserName.Password))
            {
                SalonDB.MyMessageBox.Show(conn.ErrorMessage, SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            SalonDB.MyMessageBox.Show("Connection Successful.", SalonDB.MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
