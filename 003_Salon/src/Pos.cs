/*
 * Startup code for the point-of-sale program: it keeps the shared in-memory record lists, the
 * configuration, the company data and the device objects, all as public fields that other code
 * reads directly. LoadSystem is the entry point. It patches one table column, records version
 * data, checks that the program is installed and checks whether the database exists. It then loads
 * the configuration, fills every list through LoadAllLists and opens each device whose Global
 * switch is on. Any failure ends startup with false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

using SalonDB;

namespace Salon {
    public class Pos {
        #region Properties
        /// <summary>
        /// Used only for the installation check in LoadSystem.
        /// </summary>
        private Util util = new Util();

        #endregion
        #region Variables
        /// <summary>
        /// The values start at 1, so default(Edit) and default(PaymentMethod), which are 0, match
        /// no named member.
        /// </summary>
        public enum Edit { eADD = 1, eUPDATE = 2, eDELETE = 3 };
        public enum PaymentMethod { CreditCard = 1, Point = 2, Cash = 3, GiftCard = 4, Check = 5 };

        public OposCashDrawer cashDrawer;
        public OposReceiptPrint receiptPrint;
        public OposMSR MSR;
        public OposLineDisplay lineDisplay;
        public PosSystemConfig posSystemConfig = new PosSystemConfig();
        public List<Employee> employeeList = new List<Employee>();
        public List<Customer> customerList = new List<Customer>();
        public List<Category> categoryList = new List<Category>();
        public List<Appointment> appointmentList = new List<Appointment>();
        public List<Service> serviceList = new List<Service>();
        public List<GiftCard> giftcardList = new List<GiftCard>();
        public List<GiftCardWeborder> eGiftcardList = new List<GiftCardWeborder>();
        public List<GiftCardHistory> giftcardhistoryList = new List<GiftCardHistory>();
        public List<EmployeeService> employeeServiceList= new List<EmployeeService>();
        public List<RewardCard> rewardcardList = new List<RewardCard>();
        public List<RewardCardHistory> rewardcardhistoryList = new List<RewardCardHistory>();

        public List<CallerID> callerIDList = new List<CallerID>();
        public List<Carrier> carrierList = new List<Carrier>();

        public Company company = new Company();

        public List<InvoiceHold> invoiceHoldList = new List<InvoiceHold>();
        /// <summary>The card deposit of a sale that the terminal approved only in part.</summary>
        public double prepaidDeposit;
        #endregion

        #region initialize

        /// <summary>
        /// Runs the loaders in a fixed order and stops at the first one that fails. Lists loaded
        /// before the failure stay filled, and the ones after it are left as they were. An
        /// exception is caught here and reported only as false, with no message, so it never
        /// reaches the handler in LoadSystem.
        /// </summary>
        public bool LoadAllLists() {
            
            try {
                //Initalize Employee
                if (!new Employee().GetEmployeeInfo(employeeList)) {
                    return false;
                }
                if (!new EmployeeService().GetEmployeeService(employeeServiceList)) {
                    return false;
                }

                //Initalize Customer
                if (!new Customer().GetCustomerInfo(customerList)) {
                    return false;
                }

                //Initalize Categories
                if (!new Category().GetCategoryInfo(categoryList)) {
                    return false;
                }

                //Initalize Appointment
                DateTime dtEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0) + TimeSpan.FromDays(PosSystemConfig.day_of_appointment);
                // Unlike the other lists, this field is replaced rather than filled, so any
                // reference to the old appointment list taken earlier no longer sees new data.
                appointmentList = new Appointment().GetAppointmentInfo(dtEnd);
                if (appointmentList == null) {
                    return false;
                }

                //Initalize Service
                if (!new Service().GetServiceInfo(serviceList)) {
                    return false;
                }

                //Initialize GiftCard
                if (!new GiftCard().GetGiftCardInfo(giftcardList)) {
                    return false;
                }

                //Initialize Giftcard History
                if (!new GiftCardHistory().GetGiftCardHistoryInfo(giftcardhistoryList, null)) {
                    return false;
                }

                //Initialize RewardCard
                if (!new RewardCard().GetRewardCardInfo(rewardcardList)) {
                    return false;
                }

                //Initialize Reward History
                if (!new RewardCardHistory().GetRewardCardHistoryInfo(rewardcardhistoryList, null)) {
                    return false;
                }                

                //Intialize CallerID
                if (!new CallerID().GetCallerIDInfo(callerIDList, Global.CallerIDDisplayDays)) {
                    return false;
                }

                //initialize Carrier
                if (!new Carrier().GetCarrierInfo(carrierList)) {
                    return false;
                }

                //Initialize Company
                if (!company.GetCompanyInfo()) {
                    return false;
                }
                
            } catch (Exception e) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when every required step succeeds. The line display and the card
        /// reader are optional, so their failures do not stop startup. A failing cash drawer or
        /// receipt printer does stop it.
        /// </summary>
        public bool LoadSystem() {

            try {

                
                // This runs before the installation and database checks. Any exception it throws
                // goes to the catch block below, which shows the message and returns false.
                UpdateDB();
                Global.InstalledDate = Util.GetInstalledApplicationInformation();
                // The build date is taken from the last-write time of the running assembly's file
                // on disk, not from the assembly's metadata.
                Global.BuildDate = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).LastWriteTime;
                Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                Global.VerMajor = version.Major;
                Global.VerMinor = version.Minor;
                Global.VerBuild = version.Build;
                Global.VerRevision = version.Revision;


                //Check installation of this software
                if (!util.IsApplictionInstalled("Torrato Salon POS")) {
                    MessageBox.Show("This application is not installed on this machine!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                //Check db existance
                DBManager dbman = new DBManager();
                // Only NotConnect ends startup here; NoDatabase either creates the database and
                // tables or continues, and any unrecognized result is handled like OK through the
                // default label.
                switch (dbman.Exists(Global.DB_NAME)) {
                    case DBManager.eDBResult.NoDatabase:
                        if (MyMessageBox.Show("No database in this system.\nDo you want to create new database?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                            if (dbman.CreateNewDatabase(Global.DB_NAME) == false) return false;
                            if (dbman.CreateAllTables() == false) return false;
                        }
                        // When the user declines to create the database, control still falls into
                        // the OK branch, so configuration and lists are loaded against a
                        // database that may not exist; those loads then return false.
                        goto case DBManager.eDBResult.OK;
                    case DBManager.eDBResult.NotConnect:

                        return false;
                    case DBManager.eDBResult.OK:
                    default:

                        //Initialize PosSystemConfig.
                        if (posSystemConfig.GetPosInfoDB() == false) {
                            return false;
                        }
                        
                        if (LoadAllLists() == false) {
                            return false;
                        }
                        

                        //Initialize Pole pos cash drawer                                    
                        if (Global.AvailOposCashDrawer == true) {
                            // The drawer is created only when Global enables it, so the field
                            // stays null otherwise. A load failure ends startup.
                            cashDrawer = new OposCashDrawer();
                            if (cashDrawer.loadCashDrawer() == false) {
                                return false;
                            }
                        }

                        //Initialize Pole Receipt Receipt Printer
                        
                        if (Global.AvailOposReceiptPrinter == true) {
                            receiptPrint = new OposReceiptPrint();
                            if (receiptPrint.loadReceiptPrint() == false) {
                                return false;
                            } else {
                                // The printer gets its device configuration and a reference back
                                // to this Pos only after it loads successfully.
                                if (receiptPrint != null) {
                                    receiptPrint.loadDeviceConfiguration();
                                    receiptPrint.pos = this;
                                }
                            }
                        }

                        //LineDisplay
                        if (Global.UseLineDisplay == "On") { 
                            lineDisplay = new OposLineDisplay();
                            if (lineDisplay.LoadLineDisplay() == true) {
                                lineDisplay.WriteLineDisplayOnThread(OposLineDisplay.eDisplayMode.Normal,
                                                                    HorizontalAlignment.Center, Global.LineDisplayRow0,
                                                                    HorizontalAlignment.Center, Global.LineDisplayRow1,
                                                                    Global.LINEDISPLAY_COMPLETE_TIME, OposLineDisplay.eDisplayType.JustOne);
                            }
                        }

                        //Load MSR
                        if (Global.AvailOposSwipeCard == true) {
                            // If the reader fails to load, the field is set back to null so other
                            // code can test for its absence. Callers must therefore check MSR for
                            // null before using it.
                            MSR = new OposMSR();
                            if (MSR.loadMSR() == false) {
                                MSR = null;
                            } 
                        }

                        break;
                }

            } catch (Exception e) {
                // Exceptions raised inside LoadAllLists are caught there, so they never show up
                // here; they only make LoadAllLists return false.
                MessageBox.Show(e.Message, "Failed to load Systems..",
                              MessageBoxButton.OK, MessageBoxImage.Hand);                               
                return false;
            }
            return true;
            
        }

        /// <summary>
        /// Adjusts the orders.multi_giftcards column to VARCHAR(50) whenever the column check
        /// returns false. The statement is sent only in that case, so running it again does nothing
        /// once the check passes.
        /// </summary>
        private void UpdateDB() {
            DBManager dbman = new DBManager();
            if (!dbman.CheckExistColumnInDB("orders", "multi_giftcards", "VARCHAR(50)")) {
                dbman.SendQueryToDB("ALTER TABLE orders ALTER COLUMN multi_giftcards VARCHAR(50)");
            }
        }

        #endregion
    }    
}
