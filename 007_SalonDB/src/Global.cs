/*
 * Holds the program's shared settings in one class of constants and static fields that any code
 * can read without an instance. The const members are fixed text and numbers: report file names,
 * appointment and card statuses with their colors, modes and flag words. C# copies a const's value
 * into each caller when that caller is compiled, so changing one only takes effect in code rebuilt
 * against it. The static fields are mutable process-wide state: they start at the values shown, or
 * at null, zero or false where there is no initializer, and then hold whatever the last assignment
 * anywhere in the program stored. The nested enums name report kinds, receipt print results and
 * calendar views, several with alias names that share one value.
 */
using ActivationDB;
using ActivationCryptoEngine;
using System;

namespace SalonDB
{
    /// <summary>
    /// The class is not static, so it can be instantiated, but every member is static or const, so
    /// an instance carries no data of its own.
    /// </summary>
    public class Global
    { 
        // Business Name
        public const string ModelName = "PE1000";
        public const string PosRegName = "Torrato Salon POS";
        public const string ProcessName = "Salon.vshost";

        public const string BizTypeNail = "Nail";
        public const string BizTypeHair = "Hair";
        public const string BizTypeFacial = "Facial";
        public const string BizTypeMassage = "Massage";

        public const string DbBackupFileExtendName = "bak";

        #region Report
        /// <summary>
        /// Ends in a forward slash so a report file name can be appended directly: REPORT_PATH +
        /// REPORT_APPOINTMENT gives the relative path Reports/ReportAppointment.rpt, which resolves
        /// against the process's current directory.
        /// </summary>
        public const string REPORT_PATH = "Reports/";
        public const string REPORT_EMPLOYEE_ALL = "ReportEmployeeAll.rpt";
        public const string REPORT_CUSTOMER_ALL = "ReportCustomerAll.rpt";
        public const string REPORT_CUSTOMER_BIRTHDAY = "ReportCustomerBirthday.rpt";
        public const string REPORT_CLOCKINOUT = "ReportClockInOut.rpt";

        public const string REPORT_SALE_BY_EMPLOYEE_SUMMARY = "ReportSaleByEmployeeSummary.rpt";
        public const string REPORT_SALE_BY_EMPLOYEE_DETAIL = "ReportSaleByEmployeeDetail.rpt";
        public const string REPORT_SALE_BY_EMPLOYEE_DETAIL_CHECK_EMPLOYEE = "ReportSalesDetailCheckEmployee.rpt";


        public const string REPORT_SALE_BY_CATEGORY_SUMMARY = "ReportSaleByCategorySummary.rpt";
        public const string REPORT_SALE_BY_CATEGORY_DETAIL = "ReportSaleByCategoryDetail.rpt";

        public const string REPORT_SALE_BY_CUSTOMER_SUMMARY = "ReportSaleByCustomerSummary.rpt";
        public const string REPORT_SALE_BY_CUSTOMER_DETAIL = "ReportSaleByCustomerDetail.rpt";

        public const string REPORT_APPOINTMENT = "ReportAppointment.rpt";

        public const string REPORT_REWARD_POINT_CHANGE_HISTORY = "ReportRewardPointChange.rpt";
        #endregion

        #region STATUS APPOINTMENT
        /// <summary>
        /// Statuses are plain text compared with ordinary case-sensitive equality; each one has a
        /// BACK_COLOR and BORDER_COLOR pair below that shares its name prefix.
        /// </summary>
        public const string STATUSAPPOINTMENT_APPOINTMENT = "Appointment";
        public const string STATUSAPPOINTMENT_WAITING = "Waiting";
        public const string STATUSAPPOINTMENT_ENTRY = "Entry";
        public const string STATUSAPPOINTMENT_DONE = "Done";
        public const string STATUSAPPOINTMENT_PAID = "Paid";
        /// <summary>
        /// Colors are text in two forms: a hex string #AARRGGBB whose first byte after the # is
        /// alpha (FF, fully opaque, in each one here), or a color name such as Blue or YELLOW.
        /// Whatever turns them into colors must accept both forms.
        /// </summary>
        public const string STATUSAPPOINTMENT_APPOINTMENT_BACK_COLOR = "#FF1afe6a";
        public const string STATUSAPPOINTMENT_APPOINTMENT_BORDER_COLOR = "Blue";

        public const string STATUSAPPOINTMENT_WAITING_BACK_COLOR = "#FFfd1dfd";
        public const string STATUSAPPOINTMENT_WAITING_BORDER_COLOR = "Cyan";

        public const string STATUSAPPOINTMENT_ENTRY_BACK_COLOR = "#FF00fcff";
        public const string STATUSAPPOINTMENT_ENTRY_BORDER_COLOR = "Green";

        public const string STATUSAPPOINTMENT_DONE_BACK_COLOR = "#FFff0000";
        public const string STATUSAPPOINTMENT_DONE_BORDER_COLOR = "Black";

        public const string STATUSAPPOINTMENT_PAID_BACK_COLOR = "YELLOW";
        public const string STATUSAPPOINTMENT_PAID_BORDER_COLOR = "Black";

        public const string STATUSAPPOINTMENT_ONLINE_APPOINTMENT_BACK_COLOR = "#FFDDE2DD";
        public const string STATUSAPPOINTMENT_ONLINE_APPOINTMENT_BORDER_COLOR = "Red";

        public const string STATUSAPPOINTMENT_ONLINE_CONFIRMED_BACK_COLOR = "#FF0CAA22";
        public const string STATUSAPPOINTMENT_ONLINE_CONFIRMED_BORDER_COLOR = "Black";
        #endregion

        #region Status of Work
        public const string STATUSWORK_OPEN = "Open";
        public const string STATUSWORK_CLOSE = "Close";

        /// <summary>
        /// The text Off is also the value of StrOFF, so a stored Off does not by itself say which
        /// of the two sets it came from.
        /// </summary>
        public const string STATUSWORK_WORK = "Work";
        public const string STATUSWORK_OFF = "Off";
        #endregion

        #region Card
        public const int CARDID_LENGTH = 16;
        public const string STATUSCARD_AVAILABLE = "Available";
        public const string STATUSCARD_NOTAVAILABLE = "Not Available";
        /// <summary>
        /// Declared static rather than const, as are several gift card texts below, so code can
        /// reassign it at runtime and every later reader in the process sees the change.
        /// </summary>
        public static int CARD_REMOVED_CUSTOMERID = -1;
        public static string CARD_TYPE_GIFTCARD = "Gift Card";
        public const int GIFTCARD_ID_LENGTH = 10;
        public static string GIFTCARD_PROCESS_REMOVE = "Remove";
        public const string GIFTCARD_PROCESS_NEW = "New";
        public const string GIFTCARD_PROCESS_USE = "Use";
        public const string GIFTCARD_PROCESS_REFILL = "Refill";
        public const string GIFTCARD_PROCESS_EDIT = "Edit";
        public static string GIFTCARD_PROCESS_REFUND = "Refund";
        public static string GIFTCARD_USED_USED = "Used";
        public static string GIFTCARD_USED_NOTUSED = "Not Used";

        public const string CARD_TYPE_REWARDCARD = "Reward Card";
        public static string LogoFile = string.Empty;
        public const int REWARDCARD_ID_LENGTH = 16;

        /// <summary>
        /// New, Use, Edit and Remove are the same texts as the matching GIFTCARD_PROCESS values, so
        /// a process name alone does not tell which of the two sets it belongs to.
        /// </summary>
        public const string POINT_PROCESS_NEW = "New";
        public const string POINT_PROCESS_USE = "Use";
        public const string POINT_PROCESS_EDIT = "Edit";
        public const string POINT_PROCESS_REMOVE = "Remove";
        public const string POINT_PROCESS_ACCUMULATE = "Accumulate";
        public const string POINT_PROCESS_VOID_USE = "VOID_Use"; 
        public const string POINT_PROCESS_VOID_ACC = "VOID_Accumulate";
        public const string STR_ENABLE = "Enable";
        public const string STR_DISABLE = "Disable";
        public const string STR_HAVING_NO_CARD = "NoCard";
        public const string STR_HAVING_CANCEL = "Cancel";

        public const string STATUS_REWARDCARD_SAME_CUSTOMER = "StatusRewardCard_Same_Customer";
        public const string STATUS_REWARDCARD_DIFFERENT_CUSTOMER = "StatusRewardCard_Different_Customer";
        public const string STATUS_REWARDCARD_NOTUSE_CARD = "StatusRewardCard_NotUSe_Card";

        public const string CATEGORY_PARENT = "Parent Category";
        #endregion

        public const string EMP_POSITION_STAFF = "Staff";
        public const string EMP_POSITION_MANAGER = "Manager";

        public const string CARD_STATUS_SWIPED = "Swiped";

        public const string EMPLOYEE_CLOCKIN = "Clock In";
        public const string EMPLOYEE_CLOCKOUT = "Clock Out";
        public const string EMPLOYEE_CLOCKEMPTY = "Clock Empty";

        public const string CUSTOMER_WALKIN = "Walk In";
        /// <summary>
        /// An int customer ID left at its default value is also 0, so it compares equal to this
        /// walk-in ID.
        /// </summary>
        public const int CUSTOMER_WALKIN_ID = 0;
        public const string CUSTOMER_WALKIN_FIRST = "Walk";

        public const string SERVICETYPE_SERVICE = "Service";
        public const string SERVICETYPE_PRODUCT = "Product";
        public const string SERVICETYPE_GIFTCARD = "Giftcard";

        public const string SERVICECOMMISSION_BY_EMPLOYEE_RATE = "EmployeeRate";
        public const string SERVICECOMMISSION_BY_SERVICE_RATE = "ServiceRate";
        public const string SERVICECOMMISSION_BY_SERVICE_AMOUNT = "ServiceAmount";
        public const string SERVICECOMMISSION_BY_NO = "No Commission";

        public const string SERVICEPOINT_BY_SYSTEM_RATE = "SystemRate";
        public const string SERVICEPOINT_BY_ITEM_RATE = "ItemRate";
        public const string SERVICEPOINT_BY_ITEM_AMOUNT = "ItemAmount";
        public const string SERVICEPOINT_BY_NO = "No Point";

        public const string ITEM_MANICURE = "MANICURE";
        public const string ITEM_PEDICURE = "PEDICURE";
        public const string ITEM_FACIAL = "FACIAL";
        public const string ITEM_MASSAGE = "MASSAGE";
        public const string ITEM_WAX = "WAX";

        /// <summary>
        /// These match the text bool.ToString() produces, so true.ToString() equals STR_TRUE under
        /// ordinal comparison, while Yes/No and On/Off are separate spellings that bool never
        /// yields.
        /// </summary>
        public const string STR_TRUE = "True";
        public const string STR_FALSE = "False";
        public const string STR_YES = "Yes";
        public const string STR_NO = "No";
        public const string StrON = "On";
        public const string StrOFF = "Off";

        public const int ServiceNameLength = 20;

        public const string LogFileName = "Logs";
        public const string LogFileType = "txt";

        /// <summary>
        /// These are verbatim strings, so the backslashes are literal. The leading .\ makes each
        /// path relative to the process's current directory, which is not necessarily the
        /// executable's folder.
        /// </summary>
        public const string DailyReportXmlFile = @".\FlowDocument\FDocDailyReport.xaml";
        public const string ReceiptXmlFile = @".\FlowDocument\FDocReceipt.xaml";

        public const int PASSWORD_RETRY_TIMES = 3;

        /// <summary>
        /// These start at 0, and the two dates at DateTime.MinValue, until some code assigns them.
        /// </summary>
        public static int VerMajor;
        public static int VerMinor;
        public static int VerBuild;
        public static int VerRevision;
        public static DateTime InstalledDate;
        public static DateTime BuildDate;

        public const string XmlFileName = "config.xml";
        public const string DataFileName = "config.dat";

        public const string SystemXmlFileName = "system.xml";
        public const string SystemDataFileName = "system.dat";
        
        public static bool boSkipIPCheck = false;

        #region Info
        /// <summary>
        /// These have no initializer, so they start as null rather than empty, and calling a string
        /// member on one before it is assigned throws NullReferenceException.
        /// </summary>
        public static string ServerIP;
        public static string ServerPort;
        public static string Phone;
        public static string Address;
        public static string Email;

        public static string RegPath;
        public static string RegName;
        /// <summary>
        /// Computed once, when the class is initialized, from RegPath and RegName as they are at
        /// that moment. Both are still null then, and concatenation treats null as empty, giving a
        /// lone backslash. Assigning RegPath or RegName later does not change this field.
        /// </summary>
        public static string RegFullPath = RegPath + "\\" + RegName;

        public static int TrialDays;
        public static int TrialRunTimes;

        //Version Type Limit Number of Items
        public static bool TrialLimitItems = true;
        public static int TrialEmployees = 10;
        public static int TrialCustomers = 10;
        public static int TrialServices = 20;
        public static int TrialProducts = 20;
        public static int TrialGiftCards = 10;
        public static int TrialRewardCards = 10;

        public static string sBusinessType = string.Empty;
        public static int iVersionType = 0;

        public static string BusinessName = "";
        public static string BusinessPhoneNo = "";
        public static string BusinessAddress = "";
        public static string BusinessCity = "";
        public static string BusinessState = "";
        public static string BusinessZipcode = "";
        public static string BusinessEmail = "";
        #endregion

        #region DB
        /// <summary>
        /// Unlike the info fields above, these start as empty strings rather than null.
        /// </summary>
        public static string DB_REMOTE_CONNECT_INFO = string.Empty;
        public static string DB_SERVER = string.Empty;
        public static string DB_NAME = string.Empty;
        public static string DB_PORT = string.Empty;

        public static string DB_ID = string.Empty;
        public static string DB_PWD = string.Empty;

        public static string DB_TYPE = string.Empty;

        public static string DB_Backup_Location = string.Empty;

        public const int DB_TimeOut = 10;
        #endregion

        #region POS
        public static string sPC_Processor = string.Empty;
        public static string sPC_IP = string.Empty;
        public static string sPC_Port = string.Empty;
        /// <summary>
        /// Port and timeout are kept as text, as are CreditCardPort and CreditCardTimeOut, so they
        /// must be parsed before being used as numbers.
        /// </summary>
        public static string sPC_TimeOut = string.Empty;

        public static string sPC_UserId = string.Empty;
        public static string sPC_ManagerId = string.Empty;
        public static string sPC_ManagerPwd = string.Empty;

        public static string sPC_MerchantId = string.Empty;

        public static bool bPC_Use = false;

        public static bool AvailWinReceiptPrinter = false;
       
        public static bool AvailWinCashDrawer = false;

        public static bool AvailOposCashDrawer = false;
        public static bool AvailOposReceiptPrinter = false;
        public static bool AvailOposSwipeCard = false;

        public static bool EnReceiptPrintLogo = false;
        public static bool CreditCardIntegration = false;
        public static string CreditCardIntegrationOption = string.Empty;

        //local printer setting
        public static string ReceiptPrinterName = string.Empty;
        public static string ReceiptHeaderMessage = string.Empty;
        public static string ReceiptFooterMessage = string.Empty;
        public static int ReceiptPrinterMargin = 0;
        /// <summary>
        /// Unlike the printer strings above, these three have no initializer and start as null.
        /// </summary>
        public static string CreditCardIPAddress;
        public static string CreditCardPort;
        public static string CreditCardTimeOut;

        public static bool EnReceiptPrintCompanyName = false;
        public static bool EnReceiptPrintCorpName = false;
        public static bool EnPrintControlEmployeeName = false;
        public static int ReceiptTitleFontSize;
        public static int ReceiptFontSize;
        public static bool UseReceiptFooterMessage = false;
        public static bool UseReceiptHeaderMessage = false;
        public static int PrintReceipts = 0;
        #endregion

        #region Lane Display
        public static bool UseCallerID = false;
        public static int CallerIDDisplayDays = 0;
        public static string CallerIDComPort = string.Empty;
        public static int CallerIDPopupTime = 0;



        public static string OposLineDisplayLDN = string.Empty;
        /// <summary>
        /// UseCloudingReport, ReloadAppointment and SalesForCheckInEmployeeOnly have no initializer
        /// and start as null, while the other strings here start empty.
        /// </summary>
        public static string UseCloudingReport;
        public static int LineDisplayTime;
        public static int LineDisplayBlinkTime;
        public static string UseLineDisplay = string.Empty;
        public static string ReloadAppointment;
        public static string SalesForCheckInEmployeeOnly;
        #endregion

        #region Admin
        public static string AdminPwd = string.Empty;
        #endregion

        #region Send Host Data
        public static string HostAddress = string.Empty;
        public static string HostUsername = string.Empty;
        public static string HostPasscode = string.Empty;
        public static string HostStoreCode = string.Empty;

        /// <summary>
        /// These flags are strings, not bools. UsePremiumSMS starts as "0", so any check compares
        /// text, not a boolean value.
        /// </summary>
        public static string UsePremiumSMS = "0";
        public static string SMS_SID = "0";
        public static string SMS_AuthToken = "0";
        public static string SMS_SenderPhoneNo = "";
        #endregion

        #region Settings kept in the systems table (PosSystemConfig)
        /// <summary>
        /// Flags here use different encodings: "0" for AutoSalesEmailReport, UseEgiftCard and
        /// UseTextReceipt, but "False" for UseDefaultEmployee, while AutomaticBatch,
        /// AvailCashDrawerForCD and SecondDisplay are real bools. Each must be compared in the form
        /// it is stored in.
        /// </summary>
        public static string AutoSalesEmailReport = "0";
        public static string AutoSalesEmailAddress = "";
        public static string AutoSalesEmailTime = "";
        public static string AutoSalesEmailSentDate = "";
        public static bool AutomaticBatch = false;
        public static string BatchTime = "11:00 PM";
        public static string LastBatchDateTime = "";
        public static bool AvailCashDrawerForCD = false;
        public static string CreditCardProcessor = "";
        public static bool SecondDisplay = false;
        public static string TextColor2ndDisp = "Black";
        public static string TopMessage2ndDisp = "";
        public static string BottomMessage2ndDisp = "";
        public static string CustomerPictureFolder = "";
        public static string UseDefaultEmployee = "False";
        public static string DefaultEmployeeID = "-1";
        public static string UseEgiftCard = "0";
        public static string UseTextReceipt = "0";
        public static string SMS_OnlineBookingInformPhoneNo = "";
        /// <summary>
        /// Shown in the settings window; nothing in the program sets it.
        /// </summary>
        public static string LicenseKeyString = "";
        #endregion

        #region EDC License
        public static bool edcLicense = false;
        public static string edcBusinessName = "";
        #endregion

        #region LineDisplay Information
        public static string LineDisplayRow0 = string.Empty;
        public static string LineDisplayRow1 = string.Empty;
        public static string LineDisplayAfterMsg = string.Empty;
        /// <summary>
        /// The line display has 2 rows of 20 columns, 40 cells in all.
        /// </summary>
        public static int LineDisplayRowLength = 2;
        public static int LineDisplayColLength = 20;
        public static int LINEDISPLAY_COMPLETE_TIME = 3000;
        /// <summary>The on-screen keyboard mode that asks for a discount amount.</summary>
        public const int KEYBOARD_OPTION_89 = 89;
        public static string LINEDISPLAY_COMPLETE_MSG0 = string.Empty;
        public static string LINEDISPLAY_COMPLETE_MSG1 = string.Empty;
        #endregion

        #region eReportType
        /// <summary>
        /// The base members are numbered in order from EMPLOYEE_ALL = 0 to
        /// SALES_BY_CATEGORY_CUSTOMER_DETAIL = 13. Inserting a member among them renumbers every
        /// member after it and shifts any number already stored.
        /// </summary>
        public enum eReportType
        {
            EMPLOYEE_ALL,
            CUSTOMER_ALL,
            CUSTOMER_BIRTHDAY,
            EMPLOYEE_CLOCKINOUT,
            SALE_BY_EMPLOYEE_SUMMARY,
            SALE_BY_EMPLOYEE_DETAIL,
            SALE_BY_EMPLOYEE_DETAIL_CHECK_EMPLOYEE,
            SALE_BY_CATEGORY_SUMMARY,
            SALE_BY_CATEGORY_DETAIL,
            SALE_BY_CUSTOMER_SUMMARY,
            SALE_BY_CUSTOMER_DETAIL,
            APPOINTMENT,
            REWARD_POINT_CHANGE_HISTORY,
            SALES_BY_CATEGORY_CUSTOMER_DETAIL,
            // The names the report windows give the same reports
            EmployeeAll = EMPLOYEE_ALL, CustomerAll = CUSTOMER_ALL, Birthday = CUSTOMER_BIRTHDAY,
            CLOCKINOUT = EMPLOYEE_CLOCKINOUT, ClockInOut = EMPLOYEE_CLOCKINOUT,
            /// <summary>
            /// Each alias takes its target's number, so Enum.Parse of SaleByEmp_Summary gives 4,
            /// equal to SALE_BY_EMPLOYEE_SUMMARY. When several names share a value, ToString may
            /// return any of them, so compare enum values rather than their names.
            /// </summary>
            SALES_BY_EMPLOYEE_SUMMARY = SALE_BY_EMPLOYEE_SUMMARY, SaleByEmployeeSummary = SALE_BY_EMPLOYEE_SUMMARY, SaleByEmp_Summary = SALE_BY_EMPLOYEE_SUMMARY,
            SALES_BY_EMPLOYEE_DETAIL = SALE_BY_EMPLOYEE_DETAIL, SaleByEmployeeDetail = SALE_BY_EMPLOYEE_DETAIL, SaleByEmp_Detail = SALE_BY_EMPLOYEE_DETAIL,
            SALES_BY_CUSTOMER_SUMMARY = SALE_BY_CUSTOMER_SUMMARY, SaleByCustomerSummary = SALE_BY_CUSTOMER_SUMMARY, SaleByCustomer_Summary = SALE_BY_CUSTOMER_SUMMARY,
            SALES_BY_CUSTOMER_DETAIL = SALE_BY_CUSTOMER_DETAIL, SaleByCustomerDetail = SALE_BY_CUSTOMER_DETAIL, SaleByCustomer_Detail = SALE_BY_CUSTOMER_DETAIL,
            SALES_BY_CATEGORY = SALE_BY_CATEGORY_DETAIL, SaleByCategoryDetail = SALE_BY_CATEGORY_DETAIL, RecordByCategory_Detail = SALE_BY_CATEGORY_DETAIL,
            SALES_BY_CATEGORY_SUMMARY = SALE_BY_CATEGORY_SUMMARY, SaleByCategoryCustomerDetail = SALES_BY_CATEGORY_CUSTOMER_DETAIL,
            APPOINTMENT_BY_RESOURCE = APPOINTMENT, Appointment = APPOINTMENT,
            /// <summary>
            /// A member added after this alias list with no explicit value gets the last alias's
            /// value plus one: 12 + 1 = 13, the same number as SALES_BY_CATEGORY_CUSTOMER_DETAIL.
            /// </summary>
            REWARD_POINT_CHARGE_HISTORY = REWARD_POINT_CHANGE_HISTORY, PointChangeHistory = REWARD_POINT_CHANGE_HISTORY
        };
        #endregion

        #region eReturncode_Printreceipt

        /// <summary>
        /// SUCCESS is 0, which is also default(Rtn_Receipt), so a result variable that was never
        /// assigned reads as success.
        /// </summary>
        public enum Rtn_Receipt
        {
            SUCCESS = 0, FAIL = 1 , ERROR_PRINTING = 2, FAIL_ETC = 3, FAIL_ORDERING = 4
        }

        #endregion

        #region eViewType
        /// <summary>
        /// DAY and WEEK are aliases: eViewType.DAY == eViewType.Day (both 0) and WEEK equals Week
        /// (1).
        /// </summary>
        public enum eViewType
        {
            Day, Week, DAY = Day, WEEK = Week
        };
        #endregion
        public static string StyleCategory = "NewGlassButton";
    }
}
