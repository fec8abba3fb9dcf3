/*
 * Loads, saves and seeds the point-of-sale settings kept as name/value rows in the systems table.
 * GetPosInfoDB reads every row and, matching its name, sets an instance field, a static member of
 * this class or a member of Global. UpdatePosSystemConfigToDB writes one named row or the whole
 * set back, and CreateTable seeds the rows those updates need. Static members are shared, so a
 * load through any instance changes them for all. ReadXmlSystemFile and SaveXmlConfig handle a
 * plain config.xml beside the encrypted config.dat, and updateStoreConnectStatus writes to a
 * separate MySQL database.
 */
using System;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;

using ActivationDB;

namespace SalonDB
{
    // pos system configuration
    public class PosSystemConfig
    {
        public double ServiceTaxRate = 0;
        public double ProductTaxRate = 0;
        public double SavedPointRate = 0;
        /// <summary>
        /// The SMTP settings are static, so every PosSystemConfig shares one copy. They stay null
        /// until a load finds their rows, and the full write turns a null into an empty string
        /// through SqlText.
        /// </summary>
        public static string SmtpId
        {
            get;
            set;
        }
        public static string SmtpPwd
        {
            get;
            set;
        }
        public static string Smtp
        {
            get;
            set;
        }
        public static string SmtpPort
        {
            get;
            set;
        }
        public static string SmtpSsl
        {
            get;
            set;
        }
        /// <summary>
        /// These static strings carry initializers that apply when the systems table has no row of
        /// their name. They are read and written as plain text, so flag values such as "False" or
        /// "Yes" are not parsed in this class.
        /// </summary>
        public static string SmtpSender = "";
        public static string Smtp2 = "";
        public static string SmtpId2 = "";
        public static string SmtpPwd2 = "";
        public static string SmtpPort2 = "587";
        public static string SmtpSsl2 = "Yes";
        public static string ConfirmWindowOption = "0";
        public static string CombineCCReceipt = "False";
        /// <summary>
        /// The Zeropay rate fields are kept as text, so a value that is not a number loads here
        /// without error.
        /// </summary>
        public static string Zeropay = "False";
        public static string ZeropayRate = "0";
        public static string ZeropayDescription = "Zeropay";
        public static string ZeropayCashDC = "False";
        public static string ZeropayCashDCRate = "0";
        public static string ZeropayCashDCDescription = "Zeropay DC";
        public static string ZeropayCashDCRateKinds = "%";
        public int reward_expire_years = 1;
        /// <summary>
        /// The five ItemDC_P and ItemDC_D pairs start with the same numbers CreateTable seeds (1,
        /// 3, 5, 10 and 20), so an instance that was never loaded matches a freshly created table.
        /// </summary>
        public int ItemDC_P1 = 1;
        public int ItemDC_P2 = 3;
        public int ItemDC_P3 = 5;
        public int ItemDC_P4 = 10;
        public int ItemDC_P5 = 20;
        public double ItemDC_D1 = 1;
        public double ItemDC_D2 = 3;
        public double ItemDC_D3 = 5;
        public double ItemDC_D4 = 10;
        public double ItemDC_D5 = 20;
        /// <summary>
        /// The OrderDC pairs follow the same pattern and defaults as the ItemDC pairs, each under
        /// its own row name.
        /// </summary>
        public int OrderDC_P1 = 1;
        public int OrderDC_P2 = 3;
        public int OrderDC_P3 = 5;
        public int OrderDC_P4 = 10;
        public int OrderDC_P5 = 20;
        public double OrderDC_D1 = 1;
        public double OrderDC_D2 = 3;
        public double OrderDC_D3 = 5;
        public double OrderDC_D4 = 10;
        public double OrderDC_D5 = 20;
        /// <summary>
        /// MaxRecipients is 0 until a load reads its row; CreateTable seeds it as 100.
        /// </summary>
        public static int MaxRecipients
        {
            get;
            set;
        }
        /// <summary>
        /// The button colours load from text in WPF's #AARRGGBB form, such as the seeded
        /// "#FFEEEEEE", but the full write does not include them.
        /// </summary>
        public string BtnBgColor;
        public string BtnFtColor;
        /// <summary>
        /// day_of_appointment is static while its neighbours are instance fields. Its value is
        /// therefore shared, and the full write from any instance sends that shared value.
        /// CreateTable seeds it as -5.
        /// </summary>
        public static int day_of_appointment;
        /// <summary>
        /// The appointment and reward-card settings below are instance fields loaded as Int32 or
        /// text. The check_ flags hold strings as seeded, such as "Enable", "Disable" or "False".
        /// </summary>
        public int employees_of_appointment;
        public int time_per_hour;
        public string view_appoint_hours;
        public string check_control_employee;
        public string reward_card_name;
        public string check_reward_card;
        public string check_reward_card_pin_accu;
        public string check_reward_card_pin_pay;
        /// <summary>
        /// AutoEmailAppoint is parsed with Convert.ToInt32 from the "Automatic Email for
        /// Appointment" row and is written back by the full write.
        /// </summary>
        public static int AutoEmailAppoint
        {
            get;
            set;
        }
        /// <summary>
        /// AppointmentEmailSendDate is parsed with Convert.ToDateTime in the current culture; the
        /// full write does not include it.
        /// </summary>
        public static DateTime AppointmentEmailSendDate
        {
            get;
            set;
        }
        /// <summary>
        /// PrintReceiptOption and TipPrinting are stored and loaded as text and written back by the
        /// full write.
        /// </summary>
        public static string PrintReceiptOption
        {
            get;
            set;
        }
        public static string TipPrinting
        {
            get;
            set;
        }
        /// <summary>
        /// NoOfCCReceipt stays 0 when the table has no "NoOfCCReceipt" row; the full write does not
        /// include it.
        /// </summary>
        public static int NoOfCCReceipt
        {
            get;
            set;
        }

        /// <summary>
        /// midNumber is read from the "Card MID Number" row through DecryptByPassphrase and written
        /// back through EncryptByPassphrase, so the stored value is binary rather than text. With
        /// no such row, the load sets it to "0000".
        /// </summary>
        public static string midNumber
        {
            get;
            set;
        }

        /// <summary>
        /// terminalMidNumber is read as plain text from "Term MID Number"; the full write does not
        /// include it.
        /// </summary>
        public static string terminalMidNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each apostrophe, so
        /// "Mom's" becomes "Mom''s". A null becomes an empty string, so the column receives ''
        /// rather than NULL. Other objects are turned to text by ToString in the current culture.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Writes one setting row of the settings window, with the value as a parameter.
        /// </summary>
        private static void UpdateSetting(DB db, string name, object value)
        {
            // Convert.ToString gives "True" or "False" for a bool, which Convert.ToBoolean reads
            // back on load, and turns a null into an empty string. An UPDATE on a name with no row
            // changes nothing and raises no error, so the row must exist first; CreateTable seeds
            // each name written through here.
            db.DbCommand("UPDATE systems SET system_configure_value = @value WHERE system_configure_name = @name",
                new SqlParameter("@value", Convert.ToString(value)), new SqlParameter("@name", name));
        }

        /// <summary>
        /// Tells the cloud report database whether the store with this code uses it ("1") or no
        /// longer does ("0"). Without a cloud connection nothing is written.
        /// </summary>
        public void updateStoreConnectStatus(string parStoreCode, string parStatus)
        {
            // The shared connection object is reset before Instance() is called, and the database
            // name is set on it before IsConnect runs, so the update goes to that named database.
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "evsarel_nailreport";
            try
            {
                // When IsConnect returns false, the method returns with nothing written and no
                // message shown.
                if (dbCon.IsConnect())
                {
                    MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(
                        "UPDATE Stores SET ConnectStatus = @status WHERE StoreCode = @storeCode", dbCon.Connection);
                    // Both values travel as parameters, so the status and store code are not
                    // spliced into the SQL text.
                    cmd.Parameters.AddWithValue("@status", parStatus);
                    cmd.Parameters.AddWithValue("@storeCode", parStoreCode);
                    cmd.ExecuteNonQuery();
                    dbCon.Close();
                }
            }
            catch (Exception e)
            {
                // A failure is only shown to the user. The method returns normally, so the caller
                // cannot tell whether the row changed.
                MessageBox.Show(e.Message, "Error : updateStoreConnectStatus", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 2. Create : 시스템 설정 정보 읽어오기
        public bool GetPosInfoDB()
        {
            // result stays false unless both the settings pass and the MID read finish. A failed
            // DbConnect also returns false, without any message.
            bool result = false;
            SqlDataReader dbReader = null;
            DB db = new DB();
            
            try
            {
                if (db.DbConnect())
                {
                    // allocate all config items to variables by name
                    db.DbOpen();

                    // All rows are read in one pass and sorted out by name below. Rows whose names
                    // match no case are skipped, and a field with no row keeps whatever it held
                    // before.
                    db.DbCommand("SELECT * FROM systems");
                    dbReader = db.DbExecuteReader();

                    // If the table holds the same name twice, the later row read wins. A value
                    // that fails to convert throws and ends the loop; fields set from earlier rows
                    // keep their new values, and the method returns false.
                    while (dbReader.Read())
                    {
                        // Names are matched exactly and case-sensitively, spaces included, so "Tip
                        // Printing" and "tip printing" are different settings.
                        switch (dbReader["system_configure_name"].ToString())
                        {
                            case "service_tax_rate":
                                ServiceTaxRate = Convert.ToDouble(dbReader["system_configure_value"]);
                                break;
                            case "product_tax_rate":
                                ProductTaxRate = Convert.ToDouble(dbReader["system_configure_value"]);
                                break;
                            case "saved_point_rate":
                                SavedPointRate = Convert.ToDouble(dbReader["system_configure_value"]);
                                break;
                            case "print_receipts":
                                // print_receipts goes to Global rather than to this class, and the
                                // full write reads it back from Global too.
                                Global.PrintReceipts = Convert.ToInt32(dbReader["system_configure_value"]);
                                break;
                            case "button_background_color":
                                // ToString on a DBNull value gives an empty string, so text
                                // settings with a NULL value load as "" rather than failing.
                                BtnBgColor = dbReader["system_configure_value"].ToString();
                                break;
                            case "button_font_color":
                                BtnFtColor = dbReader["system_configure_value"].ToString();
                                break;
                            case "day_of_appointment":
                                // This assigns the static field, which all instances share.
                                day_of_appointment = Convert.ToInt32(dbReader["system_configure_value"]);
                                break;
                            case "employees_of_appointment":
                                employees_of_appointment = Convert.ToInt32(dbReader["system_configure_value"]);
                                break;
                            // The row is named "View Appoint Hours" although the field uses
                            // underscores; the full write uses the same spaced name.
                            case "View Appoint Hours":
                                view_appoint_hours = dbReader["system_configure_value"].ToString();
                                break;
                            case "time_per_hour":
                                time_per_hour = Convert.ToInt32(dbReader["system_configure_value"]);
                                break;
                            case "check_control_employee":
                                check_control_employee = dbReader["system_configure_value"].ToString();
                                break;
                            case "reward_card_name":
                                reward_card_name = dbReader["system_configure_value"].ToString();
                                break;
                            case "check_reward_card":
                                check_reward_card = dbReader["system_configure_value"].ToString();
                                break;
                            case "check_reward_card_pin_accu":
                                check_reward_card_pin_accu = dbReader["system_configure_value"].ToString();
                                break;
                            case "check_reward_card_pin_pay":
                                check_reward_card_pin_pay = dbReader["system_configure_value"].ToString();
                                break;

                            // These SMTP assignments go to static properties, so they change the
                            // values seen by every instance.
                            case "SmtpId":
                                SmtpId = dbReader["system_configure_value"].ToString();
                                break;
                            case "SmtpPwd":
                                SmtpPwd = dbReader["system_configure_value"].ToString();
                                break;
                            case "Smtp":
                                Smtp = dbReader["system_configure_value"].ToString();
                                break;
                            case "SmtpPort":
                                SmtpPort = dbReader["system_configure_value"].ToString();
                                break;
                            case "SmtpSsl":
                                SmtpSsl = dbReader["system_configure_value"].ToString();
                                break;
                            case "MaxRecipients":
                                // MaxRecipients must hold an integer. A value such as "100.0", or
                                // an empty value, throws and stops the load.
                                MaxRecipients = Convert.ToInt32(dbReader["system_configure_value"]);
                                break;

                            case "Automatic Email for Appointment":
                                AutoEmailAppoint = Convert.ToInt32(dbReader["system_configure_value"]);
                                break;
                            case "Appointment Email Sent Date":
                                // Convert.ToDateTime parses in the current culture, matching the
                                // DateTime.ToString text that CreateTable seeds. A blank value
                                // throws and stops the load.
                                AppointmentEmailSendDate = Convert.ToDateTime(dbReader["system_configure_value"]);
                                break;

                            case "Print Receipt Option":
                                PrintReceiptOption = dbReader["system_configure_value"].ToString();
                                break;

                            // The cloud report and host settings are kept in Global as text;
                            // CreateTable seeds "Use Clouding Report" as "0".
                            case "Use Clouding Report":
                                Global.UseCloudingReport = dbReader["system_configure_value"].ToString();
                                break;

                            case "Host Address":
                                Global.HostAddress = dbReader["system_configure_value"].ToString();
                                break;

                            case "Username":
                                Global.HostUsername = dbReader["system_configure_value"].ToString();
                                break;

                            case "Passcode":
                                Global.HostPasscode = dbReader["system_configure_value"].ToString();
                                break;

                            case "Store Code":
                                Global.HostStoreCode = dbReader["system_configure_value"].ToString();
                                break;

                            case "Use Premium SMS":
                                Global.UsePremiumSMS = dbReader["system_configure_value"].ToString();
                                break;

                            // The SMS settings are also stored in Global as text.
                            case "SMS SID":
                                Global.SMS_SID = dbReader["system_configure_value"].ToString();
                                break;

                            case "SMS Auth Token":
                                Global.SMS_AuthToken = dbReader["system_configure_value"].ToString();
                                break;

                            case "SMS Sender Phone No":
                                Global.SMS_SenderPhoneNo = dbReader["system_configure_value"].ToString();
                                break;

                            // NoOfCCReceipt is parsed as an integer; without a row it keeps its
                            // earlier value.
                            case "NoOfCCReceipt":
                                NoOfCCReceipt = Convert.ToInt32(dbReader["system_configure_value"]);
                                break;

                            // Unlike the card MID, the terminal MID is plain text and needs no
                            // decryption.
                            case "Term MID Number":
                                terminalMidNumber = dbReader["system_configure_value"].ToString();
                                break;

                            // AdminPwd is kept in Global as text; CreateTable seeds it as "0".
                            case "AdminPwd":
                                Global.AdminPwd = dbReader["system_configure_value"].ToString();
                                break;

                            // ReloadAppointment stays text in Global and is not parsed to bool,
                            // even though it is seeded as "False".
                            case "ReloadAppointment":
                                Global.ReloadAppointment = dbReader["system_configure_value"].ToString();
                                break;

                            case "Tip Printing":
                                TipPrinting = dbReader["system_configure_value"].ToString();
                                break;

                            // The backup folder path is stored as text; the empty seeded value
                            // loads as an empty string.
                            case "Backup Folder":
                                Global.DB_Backup_Location = dbReader["system_configure_value"].ToString();
                                break;

                            case "Sales for Check-In Emp Only":
                                Global.SalesForCheckInEmployeeOnly = dbReader["system_configure_value"].ToString();
                                break;
                            case "Auto Sales Email Report":
                                Global.AutoSalesEmailReport = dbReader["system_configure_value"].ToString();
                                break;
                            case "Auto Sales Email Address":
                                Global.AutoSalesEmailAddress = dbReader["system_configure_value"].ToString();
                                break;
                            case "Auto Sales Email Time":
                                Global.AutoSalesEmailTime = dbReader["system_configure_value"].ToString();
                                break;
                            case "Auto Email Sent Date":
                                Global.AutoSalesEmailSentDate = dbReader["system_configure_value"].ToString();
                                break;
                            case "Automatic Batch":
                                // Convert.ToBoolean accepts only "True" or "False", in any letter
                                // case and with surrounding spaces. A stored "0" or "1" throws
                                // FormatException, and the whole load returns false.
                                Global.AutomaticBatch = Convert.ToBoolean(dbReader["system_configure_value"].ToString());
                                break;
                            case "Batch Time":
                                // Batch Time and Last Batch Date Time stay as text here, such as
                                // the seeded "11:00 PM".
                                Global.BatchTime = dbReader["system_configure_value"].ToString();
                                break;
                            case "Last Batch Date Time":
                                Global.LastBatchDateTime = dbReader["system_configure_value"].ToString();
                                break;
                            case "Cash Drawer for Credit Card":
                                // This is parsed to bool like Automatic Batch; its seeded value is
                                // "False".
                                Global.AvailCashDrawerForCD = Convert.ToBoolean(dbReader["system_configure_value"].ToString());
                                break;
                            case "Credit Card Processor":
                                Global.CreditCardProcessor = dbReader["system_configure_value"].ToString();
                                break;
                            case "Second Display":
                                // Second Display is the third setting parsed to bool; the colour
                                // and message rows that follow are plain text.
                                Global.SecondDisplay = Convert.ToBoolean(dbReader["system_configure_value"].ToString());
                                break;
                            case "Second Display Text Color":
                                Global.TextColor2ndDisp = dbReader["system_configure_value"].ToString();
                                break;
                            case "Second Display Top Message":
                                Global.TopMessage2ndDisp = dbReader["system_configure_value"].ToString();
                                break;
                            case "Second Display Bottom Message":
                                Global.BottomMessage2ndDisp = dbReader["system_configure_value"].ToString();
                                break;
                            case "Customer Picture Folder":
                                Global.CustomerPictureFolder = dbReader["system_configure_value"].ToString();
                                break;
                            case "Use Default Employee":
                                // Use Default Employee stays text, and the employee ID is kept as
                                // a string, such as the seeded "-1", rather than parsed.
                                Global.UseDefaultEmployee = dbReader["system_configure_value"].ToString();
                                break;
                            case "Default Employee ID":
                                Global.DefaultEmployeeID = dbReader["system_configure_value"].ToString();
                                break;
                            case "Use eGift Card":
                                Global.UseEgiftCard = dbReader["system_configure_value"].ToString();
                                break;
                            case "Use Text Receipt":
                                Global.UseTextReceipt = dbReader["system_configure_value"].ToString();
                                break;
                            case "SMS Online Booking Inform Phone No":
                                Global.SMS_OnlineBookingInformPhoneNo = dbReader["system_configure_value"].ToString();
                                break;
                            // The second SMTP set is read into static strings whose initializers
                            // apply when a row is missing.
                            case "SmtpSender":
                                SmtpSender = dbReader["system_configure_value"].ToString();
                                break;
                            case "Smtp2":
                                Smtp2 = dbReader["system_configure_value"].ToString();
                                break;
                            case "SmtpId2":
                                SmtpId2 = dbReader["system_configure_value"].ToString();
                                break;
                            case "SmtpPwd2":
                                SmtpPwd2 = dbReader["system_configure_value"].ToString();
                                break;
                            case "SmtpPort2":
                                SmtpPort2 = dbReader["system_configure_value"].ToString();
                                break;
                            case "SmtpSsl2":
                                SmtpSsl2 = dbReader["system_configure_value"].ToString();
                                break;
                            case "Confirm Window Option":
                                // Confirm Window Option and Combine CC Receipt are loaded as text.
                                ConfirmWindowOption = dbReader["system_configure_value"].ToString();
                                break;
                            case "Combine CC Receipt":
                                CombineCCReceipt = dbReader["system_configure_value"].ToString();
                                break;
                            // Every Zeropay setting is loaded as text, the rates included.
                            case "Zeropay":
                                Zeropay = dbReader["system_configure_value"].ToString();
                                break;
                            case "Zeropay Rate":
                                ZeropayRate = dbReader["system_configure_value"].ToString();
                                break;
                            case "Zeropay Description":
                                ZeropayDescription = dbReader["system_configure_value"].ToString();
                                break;
                            case "Zeropay Cash DC":
                                ZeropayCashDC = dbReader["system_configure_value"].ToString();
                                break;
                            case "Zeropay Cash DC Rate":
                                ZeropayCashDCRate = dbReader["system_configure_value"].ToString();
                                break;
                            case "Zeropay Cash DC Description":
                                ZeropayCashDCDescription = dbReader["system_configure_value"].ToString();
                                break;
                            case "Zeropay Cash DC Rate Kinds":
                                ZeropayCashDCRateKinds = dbReader["system_configure_value"].ToString();
                                break;
                            case "reward_expire_years":
                                // From here on, the value is turned to a string first.
                                // Convert.ToInt32(string) rejects decimals, so a stored "1.5"
                                // throws and ends the load.
                                reward_expire_years = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_P1":
                                ItemDC_P1 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_P2":
                                ItemDC_P2 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_P3":
                                ItemDC_P3 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_P4":
                                ItemDC_P4 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_P5":
                                ItemDC_P5 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_D1":
                                // The discount D values are parsed as doubles in the current
                                // culture, so "2.5" loads as 2.5 where the decimal separator is a
                                // point.
                                ItemDC_D1 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_D2":
                                ItemDC_D2 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_D3":
                                ItemDC_D3 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_D4":
                                ItemDC_D4 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "ItemDC_D5":
                                ItemDC_D5 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_P1":
                                OrderDC_P1 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_P2":
                                OrderDC_P2 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_P3":
                                OrderDC_P3 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_P4":
                                OrderDC_P4 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_P5":
                                OrderDC_P5 = Convert.ToInt32(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_D1":
                                OrderDC_D1 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_D2":
                                OrderDC_D2 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_D3":
                                OrderDC_D3 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_D4":
                                OrderDC_D4 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                            case "OrderDC_D5":
                                OrderDC_D5 = Convert.ToDouble(dbReader["system_configure_value"].ToString());
                                break;
                        }
                    }
                    // The reader is closed before the next command is sent on the same connection;
                    // otherwise the open reader would still hold that connection.
                    dbReader.Close();

                    // This second query decrypts the stored card MID with DecryptByPassphrase and
                    // converts the result to varchar(50) under the alias midNumber. The passphrase
                    // must be the same text the full write gives ENCRYPTBYPASSPHRASE, or the
                    // decrypt returns NULL.
                    db.DbCommand("SELECT system_configure_name, CONVERT(varchar(50),DecryptByPassphrase ('PASSPHRASE_PLACEHOLDER',system_configure_value))as midNumber FROM systems where system_configure_name ='Card MID Number'");
                    dbReader = db.DbExecuteReader();

                    // With no "Card MID Number" row, the MID falls back to "0000"; with more than
                    // one, the last row read wins.
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            string name = dbReader["system_configure_name"].ToString();

                            // The query already filters on this name, so every row read passes
                            // this check.
                            if (name == "Card MID Number")
                            {
                                // If decryption yields NULL, Convert.ToString of DBNull gives an
                                // empty string.
                                midNumber = Convert.ToString(dbReader["midNumber"]);
                            }

                        }
                    }
                    else
                    {
                        midNumber = "0000";
                    }
                    // result becomes true only after both queries have run without an exception.
                    result = true;
                    dbReader.Close();
                }
            }
            catch (Exception ex)
            {
                // The error title names the method, and fields set before the failure keep their
                // new values.
                MyMessageBox.Show( ex.Message + "\n\n", MyMessageBox.STR_ERROR + " : GetPosSystemConfigInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                // DbClose runs on every path, including after an exception or a failed DbConnect.
                db.DbClose();
            }
            return result;
        }

        // 3. Update : 디비에 시스템 설정 정보 Update
        public bool UpdatePosSystemConfigToDB(string field_name = null, string field_value= null)
        {
            // The method has two modes. With both arguments given, one named row is written; with
            // both null, the long list below is written under each row name. With exactly one of
            // them null, neither branch runs and the method still returns true.
            bool result = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {

                    // update all configure values
                    db.DbOpen();
                    string sql;
                    // Example: ("Tip Printing", "True") builds UPDATE systems SET
                    // system_configure_value = 'True' WHERE system_configure_name = 'Tip
                    // Printing'. Both parts pass through SqlText, so apostrophes are doubled.
                    if (field_name != null && field_value != null)
                    {
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(field_value) + "' "
                        + "WHERE system_configure_name = '" + SqlText(field_name) + "'";
                        db.DbCommand(sql);
                    }
                    else if(field_name == null && field_value == null)
                    {
                        // Numeric fields are concatenated directly. A double such as 8.875 becomes
                        // "8.875" or "8,875" depending on the current culture, and GetPosInfoDB
                        // parses it back with the same culture.
                        sql = "UPDATE systems SET system_configure_value = '" + this.ServiceTaxRate + "' "
                            + "WHERE system_configure_name = 'service_tax_rate'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + this.ProductTaxRate + "' "
                            + "WHERE system_configure_name = 'product_tax_rate'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + this.SavedPointRate + "' "
                            + "WHERE system_configure_name = 'saved_point_rate'";
                        db.DbCommand(sql);
                        // Global.PrintReceipts is an int and is written as its digits.
                        sql = "UPDATE systems SET system_configure_value = '" + Global.PrintReceipts + "' "
                            + "WHERE system_configure_name = 'print_receipts'";
                        db.DbCommand(sql);
                        // day_of_appointment is the shared static value.
                        sql = "UPDATE systems SET system_configure_value = '" + day_of_appointment + "' "
                            + "WHERE system_configure_name = 'day_of_appointment'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + employees_of_appointment + "' "
                            + "WHERE system_configure_name = 'employees_of_appointment'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + time_per_hour + "' "
                            + "WHERE system_configure_name = 'time_per_hour'";
                        db.DbCommand(sql);
                        // String settings pass through SqlText, so a null field is stored as an
                        // empty string.
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(check_control_employee) + "' "
                            + "WHERE system_configure_name = 'check_control_employee'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(reward_card_name) + "' "
                            + "WHERE system_configure_name = 'reward_card_name'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(check_reward_card) + "' "
                            + "WHERE system_configure_name = 'check_reward_card'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(check_reward_card_pin_accu) + "' "
                            + "WHERE system_configure_name = 'check_reward_card_pin_accu'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(check_reward_card_pin_pay) + "' "
                            + "WHERE system_configure_name = 'check_reward_card_pin_pay'";
                        db.DbCommand(sql);

                        // The static SMTP properties are written here, so the values saved are the
                        // ones all instances share.
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(SmtpId) + "' "
                            + "WHERE system_configure_name = 'SmtpId'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(SmtpPwd) + "' "
                            + "WHERE system_configure_name = 'SmtpPwd'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Smtp) + "' "
                            + "WHERE system_configure_name = 'Smtp'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(SmtpPort) + "' "
                            + "WHERE system_configure_name = 'SmtpPort'";
                        db.DbCommand(sql);
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(SmtpSsl) + "' "
                            + "WHERE system_configure_name = 'SmtpSsl'";
                        db.DbCommand(sql);
                        // MaxRecipients and AutoEmailAppoint are ints and need no escaping.
                        sql = "UPDATE systems SET system_configure_value = '" + MaxRecipients + "' "
                            + "WHERE system_configure_name = 'MaxRecipients'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + AutoEmailAppoint + "' "
                            + "WHERE system_configure_name = 'Automatic Email for Appointment'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(TipPrinting) + "' "
                            + "WHERE system_configure_name = 'Tip Printing'";
                        db.DbCommand(sql);

                        // The backup folder path is escaped with SqlText, so a path containing an
                        // apostrophe is stored intact.
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.DB_Backup_Location) + "' "
                            + "WHERE system_configure_name = 'Backup Folder'";
                        db.DbCommand(sql);
                        // From here, each row is written with parameters through UpdateSetting.
                        // Its DbCommand result is not checked, so a failed write does not stop the
                        // ones after it.
                        UpdateSetting(db, "Auto Sales Email Report", Global.AutoSalesEmailReport);
                        UpdateSetting(db, "Auto Sales Email Address", Global.AutoSalesEmailAddress);
                        UpdateSetting(db, "Auto Sales Email Time", Global.AutoSalesEmailTime);
                        // Automatic Batch and the other bools are stored as "True" or "False", the
                        // forms Convert.ToBoolean expects on load.
                        UpdateSetting(db, "Automatic Batch", Global.AutomaticBatch);
                        UpdateSetting(db, "Batch Time", Global.BatchTime);
                        UpdateSetting(db, "Last Batch Date Time", Global.LastBatchDateTime);
                        UpdateSetting(db, "Cash Drawer for Credit Card", Global.AvailCashDrawerForCD);
                        UpdateSetting(db, "Credit Card Processor", Global.CreditCardProcessor);
                        UpdateSetting(db, "Second Display", Global.SecondDisplay);
                        UpdateSetting(db, "Second Display Text Color", Global.TextColor2ndDisp);
                        UpdateSetting(db, "Second Display Top Message", Global.TopMessage2ndDisp);
                        UpdateSetting(db, "Second Display Bottom Message", Global.BottomMessage2ndDisp);
                        UpdateSetting(db, "Customer Picture Folder", Global.CustomerPictureFolder);
                        UpdateSetting(db, "Use Default Employee", Global.UseDefaultEmployee);
                        UpdateSetting(db, "Default Employee ID", Global.DefaultEmployeeID);
                        UpdateSetting(db, "Use eGift Card", Global.UseEgiftCard);
                        UpdateSetting(db, "Use Text Receipt", Global.UseTextReceipt);
                        UpdateSetting(db, "SMS Online Booking Inform Phone No", Global.SMS_OnlineBookingInformPhoneNo);
                        UpdateSetting(db, "SmtpSender", SmtpSender);
                        UpdateSetting(db, "Smtp2", Smtp2);
                        UpdateSetting(db, "SmtpId2", SmtpId2);
                        UpdateSetting(db, "SmtpPwd2", SmtpPwd2);
                        UpdateSetting(db, "SmtpPort2", SmtpPort2);
                        UpdateSetting(db, "SmtpSsl2", SmtpSsl2);
                        UpdateSetting(db, "Confirm Window Option", ConfirmWindowOption);
                        UpdateSetting(db, "Combine CC Receipt", CombineCCReceipt);
                        UpdateSetting(db, "Zeropay", Zeropay);
                        UpdateSetting(db, "Zeropay Rate", ZeropayRate);
                        UpdateSetting(db, "Zeropay Description", ZeropayDescription);
                        UpdateSetting(db, "Zeropay Cash DC", ZeropayCashDC);
                        UpdateSetting(db, "Zeropay Cash DC Rate", ZeropayCashDCRate);
                        UpdateSetting(db, "Zeropay Cash DC Description", ZeropayCashDCDescription);
                        UpdateSetting(db, "Zeropay Cash DC Rate Kinds", ZeropayCashDCRateKinds);
                        // Ints and doubles are turned to text by Convert.ToString in the current
                        // culture, matching how the load parses them.
                        UpdateSetting(db, "reward_expire_years", reward_expire_years);
                        UpdateSetting(db, "ItemDC_P1", ItemDC_P1);
                        UpdateSetting(db, "ItemDC_P2", ItemDC_P2);
                        UpdateSetting(db, "ItemDC_P3", ItemDC_P3);
                        UpdateSetting(db, "ItemDC_P4", ItemDC_P4);
                        UpdateSetting(db, "ItemDC_P5", ItemDC_P5);
                        UpdateSetting(db, "ItemDC_D1", ItemDC_D1);
                        UpdateSetting(db, "ItemDC_D2", ItemDC_D2);
                        UpdateSetting(db, "ItemDC_D3", ItemDC_D3);
                        UpdateSetting(db, "ItemDC_D4", ItemDC_D4);
                        UpdateSetting(db, "ItemDC_D5", ItemDC_D5);
                        UpdateSetting(db, "OrderDC_P1", OrderDC_P1);
                        UpdateSetting(db, "OrderDC_P2", OrderDC_P2);
                        UpdateSetting(db, "OrderDC_P3", OrderDC_P3);
                        UpdateSetting(db, "OrderDC_P4", OrderDC_P4);
                        UpdateSetting(db, "OrderDC_P5", OrderDC_P5);
                        UpdateSetting(db, "OrderDC_D1", OrderDC_D1);
                        UpdateSetting(db, "OrderDC_D2", OrderDC_D2);
                        UpdateSetting(db, "OrderDC_D3", OrderDC_D3);
                        UpdateSetting(db, "OrderDC_D4", OrderDC_D4);
                        UpdateSetting(db, "OrderDC_D5", OrderDC_D5);

                        // The print option and the cloud and SMS settings kept in Global go back
                        // to concatenated statements escaped by SqlText.
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(PrintReceiptOption) + "' "
                            + "WHERE system_configure_name = 'Print Receipt Option'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.UseCloudingReport) + "' "
                            + "WHERE system_configure_name = 'Use Clouding Report'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.HostAddress) + "' "
                            + "WHERE system_configure_name = 'Host Address'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.HostUsername) + "' "
                            + "WHERE system_configure_name = 'Username'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.HostPasscode) + "' "
                            + "WHERE system_configure_name = 'Passcode'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.HostStoreCode) + "' "
                            + "WHERE system_configure_name = 'Store Code'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.UsePremiumSMS) + "' "
                            + "WHERE system_configure_name = 'Use Premium SMS'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.SMS_SID) + "' "
                            + "WHERE system_configure_name = 'SMS SID'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.SMS_AuthToken) + "' "
                            + "WHERE system_configure_name = 'SMS Auth Token'";
                        db.DbCommand(sql);

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.SMS_SenderPhoneNo) + "' "
                            + "WHERE system_configure_name = 'SMS Sender Phone No'";
                        db.DbCommand(sql);

                        // The MID is stored through ENCRYPTBYPASSPHRASE, so the column holds
                        // ciphertext; the load reverses it with DecryptByPassphrase and the same
                        // passphrase. A null midNumber is encrypted as an empty string.
                        sql = "UPDATE systems SET system_configure_value = ENCRYPTBYPASSPHRASE('PASSPHRASE_PLACEHOLDER', '" + SqlText(midNumber) + "') "
                            + "WHERE system_configure_name = 'Card MID Number'";
                        db.DbCommand(sql);

                        // Only these last four statements have their result checked. When one
                        // returns false, the method returns false at once and the statements after
                        // it are not sent.
                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.AdminPwd) + "' "
                            + "WHERE system_configure_name = 'AdminPwd'";
                        if (!db.DbCommand(sql))
                            return false;

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.ReloadAppointment) + "' "
                            + "WHERE system_configure_name = 'ReloadAppointment'";
                        if (!db.DbCommand(sql))
                            return false;

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(Global.SalesForCheckInEmployeeOnly) + "' "
                            + "WHERE system_configure_name = 'Sales for Check-In Emp Only'";
                        if (!db.DbCommand(sql))
                            return false;

                        sql = "UPDATE systems SET system_configure_value = '" + SqlText(view_appoint_hours) + "' "
                            + "WHERE system_configure_name = 'View Appoint Hours'";
                        if (!db.DbCommand(sql))
                            return false;
                    }

                    // This is reached after either mode, and also when exactly one argument was
                    // null and nothing was written.
                    result = true;
                }
            }
            catch (Exception e)
            {
                // Errors are shown and reported as false, and DbClose in the finally still runs.
                MessageBox.Show(e.Message, "Error: UpdatePosSystemConfigToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }

        /// <summary>
        /// Writes one named setting, the same as the two-argument mode of
        /// UpdatePosSystemConfigToDB, but with no full-write fallback. If either argument is null,
        /// nothing is written and the method still returns true. True means a connection was made
        /// and no exception occurred.
        /// </summary>
        public bool UpdatePosOneValueSystemConfigToDB(string field_name, string field_value)
        {
            bool result = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {

                    // update one configure value
                    db.DbOpen();

                    if (field_name != null && field_value != null)
                    {
                        // Both name and value are escaped with SqlText; a name with no row updates
                        // nothing.
                        string sql = "UPDATE systems SET system_configure_value = '" + SqlText(field_value) + "' "
                        + "WHERE system_configure_name = '" + SqlText(field_name) + "'";
                        db.DbCommand(sql);
                    }

                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error: UpdatePosSystemConfigToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }


        // 1. Create : DB table 생성
        public static bool CreateTable()
        {
            // Creates the Systems table and inserts one row per setting with its default.
            // strCommand holds the column list so the error message can show it.
            string strCommand = string.Empty;
            try
            {
                // The column list declares no key or uniqueness, so duplicate names are possible;
                // GetPosInfoDB keeps the last one it reads.
                strCommand = "system_configure_name varchar(50) ";
                // The value column is ntext, so every setting, numbers and flags included, is
                // stored as text and converted on load.
                strCommand += ", system_configure_value ntext ";

                DBManager dbmgr = new DBManager();

                // If the table cannot be created, no rows are seeded.
                if (!dbmgr.CreateTableInDB("Systems", strCommand))
                    return false;

                // Each insert returns false on the first failure, so the rows after it are not
                // inserted.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "button_background_color", "#FFEEEEEE")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "button_font_color", "#FF000000")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "check_control_employee", "False")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "check_reward_card", "Enable")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "check_reward_card_pin_accu", "Disable")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "check_reward_card_pin_pay", "Enable")) return false;
                // Numbers are seeded as text, such as "-5" and "7", which GetPosInfoDB parses with
                // Convert.ToInt32.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "day_of_appointment", "-5")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "employees_of_appointment", "7")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "time_per_hour", "4")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "service_tax_rate", "8.875")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "product_tax_rate", "8.875")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "reward_card_name", "REWARD")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "saved_point_rate", "10")) return false;

                // The first SMTP set starts with a server name, port "587" and SSL "Yes", while
                // the account and password start empty.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Smtp", "smtp.gmail.com")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpId", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpPwd", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpPort", "587")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpSsl", "Yes")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpFrom", "test@test.com")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "MaxRecipients", "100")) return false;

                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "AdminPwd", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ReloadAppointment", "False")) return false;
                // Settings of the settings window and the menus, seeded so that saving them finds
                // their rows.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "print_receipts", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "View Appoint Hours", "1")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Automatic Email for Appointment", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Print Receipt Option", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Tip Printing", "False")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Backup Folder", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Sales for Check-In Emp Only", "False")) return false;
                // The cloud report settings start disabled with "0", and the host credentials
                // start empty.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Use Clouding Report", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Host Address", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Username", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Passcode", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Store Code", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Use Premium SMS", "0")) return false;
                // The SMS ID and token start as "0", and the sender number starts empty.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SMS SID", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SMS Auth Token", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SMS Sender Phone No", "")) return false;
                // The card MID row starts as a plain empty string rather than an encrypted value;
                // the full write replaces it with ciphertext.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Card MID Number", "")) return false;
                // A terminal MID of "0000" skips the menus' MID check until a batch stores the
                // terminal's own number.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Term MID Number", "0000")) return false;
                // The automatic sales email starts off with "0", with a blank address and time.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Auto Sales Email Report", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Auto Sales Email Address", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Auto Sales Email Time", "")) return false;
                // The menus write the sent date back with DateTime.Now.ToString() and read it with
                // Convert.ToDateTime, so it starts as a date in the same form.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Auto Email Sent Date", DateTime.MinValue.ToString())) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Appointment Email Sent Date", DateTime.MinValue.ToString())) return false;
                // Each setting the load parses to bool (Automatic Batch, Cash Drawer for Credit
                // Card and Second Display) is seeded as "False", so Convert.ToBoolean accepts it.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Automatic Batch", "False")) return false;
                // Batch Time starts as the text "11:00 PM", and Last Batch Date Time starts empty.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Batch Time", "11:00 PM")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Last Batch Date Time", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Cash Drawer for Credit Card", "False")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Credit Card Processor", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Second Display", "False")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Second Display Text Color", "Black")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Second Display Top Message", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Second Display Bottom Message", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Customer Picture Folder", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Use Default Employee", "False")) return false;
                // The default employee ID starts as the text "-1".
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Default Employee ID", "-1")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Use eGift Card", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Use Text Receipt", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SMS Online Booking Inform Phone No", "")) return false;
                // The second SMTP set and the remaining text settings start with the same values
                // as their static initializers, so a loaded table and an unloaded class agree.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpSender", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Smtp2", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpId2", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpPwd2", "")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpPort2", "587")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "SmtpSsl2", "Yes")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Confirm Window Option", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Combine CC Receipt", "False")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Zeropay", "False")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Zeropay Rate", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Zeropay Description", "Zeropay")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Zeropay Cash DC", "False")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Zeropay Cash DC Rate", "0")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Zeropay Cash DC Description", "Zeropay DC")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "Zeropay Cash DC Rate Kinds", "%")) return false;
                // reward_expire_years and the ten discount pairs are seeded with their field
                // initializers: 1, and then 1, 3, 5, 10 and 20 for each P and D series.
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "reward_expire_years", "1")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_P1", "1")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_P2", "3")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_P3", "5")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_P4", "10")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_P5", "20")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_D1", "1")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_D2", "3")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_D3", "5")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_D4", "10")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "ItemDC_D5", "20")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_P1", "1")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_P2", "3")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_P3", "5")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_P4", "10")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_P5", "20")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_D1", "1")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_D2", "3")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_D3", "5")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_D4", "10")) return false;
                if (!dbmgr.InsertNewSystemConfigToDB("Systems", "OrderDC_D5", "20")) return false;
            }
            catch (Exception e)
            {
                // The message adds the column list to the error text, whichever step failed.
                MyMessageBox.Show(e.Message + "\n\n" + strCommand, "Error : CreateTable (PosSystemConfig)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        // 4. Read : Read data from config file
        public static bool ReadXmlSystemFile()
        {
            // Decrypts config.dat to a temporary config.xml, runs four FileManager readers on it,
            // encrypts it again and removes the plain file.
            FileManager fileMgr = new FileManager();
            string exepath = null;

            try
            {
                // This is the program directory with a trailing backslash, so the file names below
                // can be appended directly.
                exepath = Util.GetCurrentProgramDirectoryPath()+"\\";

                // If decryption fails, the method returns false; the finally still deletes any
                // config.xml when config.dat exists.
                if (!fileMgr.DecryptXmlFile(exepath + "config.xml",
                    exepath + "config.dat"))
                {
                    return false;
                }

                // The readers run in order, and the first one to return false ends the method,
                // leaving the later ones unread.
                if (!fileMgr.ReadXmlDatabase(exepath + "config.xml"))
                    return false;

                if (!fileMgr.ReadXmlPosSystem(exepath + "config.xml"))
                    return false;

                if (!fileMgr.ReadXmlPcCharge(exepath + "config.xml"))
                    return false;

                if (!fileMgr.ReadXmlActivation(exepath + "config.xml"))
                    return false;

                // The file is encrypted again before the plain copy is deleted.
                fileMgr.EncryptXmlFile(exepath + "\\config.xml", exepath + "\\config.dat");
                System.IO.File.Delete(exepath + "config.xml");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : ReadSystemFile", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                // This cleanup also runs on early returns and after exceptions. exepath is null
                // only if the directory lookup threw, and File.Delete raises no error for a
                // missing file.
                if (exepath != null && System.IO.File.Exists(exepath + "config.dat"))
                    System.IO.File.Delete(exepath + "config.xml");
            }
            return true;
        }

        // 5. Create : Save data to Config file
        public static bool SaveXmlConfig()
        {
            // Builds config.xml, writes the current settings into it through FileManager, encrypts
            // it to config.dat and deletes the plain file. Any step that returns false makes the
            // method return false at once.
            try
            {
                FileManager fileMgr = new FileManager();

                string exepath = Util.GetCurrentProgramDirectoryPath()+"\\";

                if (!fileMgr.CreateXmlFile(exepath + "config.xml"))
                    return false;

                if (!fileMgr.WriteXmlFile(exepath + "config.xml"))
                    return false;

                if (!fileMgr.EncryptXmlFile(exepath + "config.xml", exepath + "config.dat"))
                    return false;
                System.IO.File.Delete(exepath + "config.xml");
             }
            catch (Exception e)
            {
                // Errors are shown and reported as false.
                MyMessageBox.Show(e.Message, MyMessageBox.STR_ERROR + " : SaveXmlConfig", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
    }

}
