/*
 * Records each gift card event as a row in giftcard_history and reads those rows back, either all
 * of them or those for one card. Each method opens its own DB connection and closes it in a
 * finally block. SQL is built by concatenation, with EscapeSql on strings and invariant formatting
 * on numbers and dates. The history id comes from an identity column, so addGiftCardHistoryToDB
 * inserts the row and then queries it back to learn its id. updateGiftCardHistoryToDB and
 * deleteGiftCardHistoryToDB use that id to find the row. Errors are shown in a message box with
 * the query text and return false.
 */
namespace SalonDB
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Windows;

    public class GiftCardHistory
    {
        /// <summary>
        /// Assigned by the database's IDENTITY column; it is 0 until addGiftCardHistoryToDB or a
        /// read sets it.
        /// </summary>
        private ulong giftcard_history_id;
        private string giftcard_id;
        private string giftcard_action;

        private double giftcard_use_amount;
        /// <summary>
        /// Balance value recorded with the event; it is stored as given and not computed from the
        /// giftcards table here.
        /// </summary>
        private double giftcard_remained_amount;
        private int giftcard_use_customer_id;
        private int giftcard_use_employee_id;
        private DateTime giftcard_use_date;

        /// <summary>
        /// Values meant for giftcard_action, a varchar(50) column; nothing here checks that an
        /// action is one of these.
        /// </summary>
        public const string NEW = "New";
        public const string USE = "Use";
        public const string REFILL = "Refill";
        public const string REFUND = "Refund";
        public const string VOID = "Void";


        public ulong GiftCard_history_id
        {
            get { return giftcard_history_id; }
            set { giftcard_history_id = value; }
        }

        public string GiftCard_id
        {
            get { return giftcard_id; }
            set { giftcard_id = value; }
        }

        public string GiftCard_action
        {
            get { return giftcard_action; }
            set { giftcard_action = value; }
        }
         
        public double GiftCard_use_amount
        {
            get { return giftcard_use_amount; }
            set { giftcard_use_amount = value; }
        }

        public double GiftCard_remained_amount
        {
            get { return giftcard_remained_amount; }
            set { giftcard_remained_amount = value; }
        }

        public int GiftCard_use_customer_id
        {
            get { return giftcard_use_customer_id; }
            set { giftcard_use_customer_id = value; }
        }

        public int GiftCard_use_employee_id
        {
            get { return giftcard_use_employee_id; }
            set { giftcard_use_employee_id = value; }
        }

        public DateTime GiftCard_use_date
        {
            get { return giftcard_use_date; }
            set { giftcard_use_date = value; }
        }

        /// <summary>
        /// Doubles single quotes so string values stay inside their quoted SQL literal; null passes
        /// through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Resets the per-row buffer before each row. The employee id defaults to -1 and the
        /// customer id to 0. The date becomes DateTime.MinValue, so a NULL use date shows up as
        /// that value.
        /// </summary>
        private void giftcard_Clear()
        {
            giftcard_history_id = 0;
            giftcard_id = string.Empty;
            giftcard_action = string.Empty;
            giftcard_use_amount = 0;
            giftcard_remained_amount = 0;
            giftcard_use_customer_id = 0;
            giftcard_use_employee_id = -1;
            giftcard_use_date= Convert.ToDateTime(null);
        }

        /// <summary>
        /// Replaces the contents of giftcardhistoryList with matching rows: all rows when
        /// selectedGiftCard is null, otherwise only rows whose giftcard_id equals that card's id.
        /// No ORDER BY is given, so row order is whatever the database returns. This instance's
        /// fields are the scratch buffer and end up holding the last row read.
        /// </summary>
        public bool GetGiftCardHistoryInfo(List<GiftCardHistory> giftcardhistoryList, GiftCard selectedGiftCard = null)
        {
            bool blnRetFlag = false;

            string strQuery = "";

            giftcardhistoryList.Clear();
            SqlDataReader Reader;
            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    strQuery += "SELECT * FROM giftcard_history ";
                    if(selectedGiftCard != null)
                    {
                        strQuery += "" + "WHERE giftcard_id = '" + EscapeSql(selectedGiftCard.GiftCard_id) + "' ";
                    }

                    dB.DbCommand(strQuery);
                    Reader = dB.DbExecuteReader();
                    while (Reader.Read())
                    {
                        giftcard_Clear();

                        giftcard_history_id = Convert.ToUInt64(Reader["giftcard_history_id"]);
                        giftcard_id = Reader["giftcard_id"].ToString();
                        giftcard_action = Reader["giftcard_action"].ToString();
                        giftcard_use_amount = Convert.ToDouble(Reader["giftcard_use_amount"]);
                        giftcard_remained_amount = Convert.ToDouble(Reader["giftcard_remained_amount"]);
                        giftcard_use_customer_id = Convert.ToInt32(Reader["giftcard_use_customer_id"]);
                        giftcard_use_employee_id = Convert.ToInt32(Reader["giftcard_use_employee_id"]);
                        if (Reader["giftcard_use_date"] != DBNull.Value)
                        {
                            giftcard_use_date = Convert.ToDateTime(Reader["giftcard_use_date"]);
                        }


                        giftcardhistoryList.Add(new GiftCardHistory()
                        {
                            giftcard_history_id = giftcard_history_id,
                            giftcard_id = giftcard_id,
                            giftcard_action = giftcard_action,
                            giftcard_use_amount = giftcard_use_amount,
                            giftcard_remained_amount = giftcard_remained_amount,
                            giftcard_use_customer_id = giftcard_use_customer_id,
                            giftcard_use_employee_id = giftcard_use_employee_id,
                            giftcard_use_date = giftcard_use_date
                        });
                    }
                    Reader.Close();

                    blnRetFlag = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQuery,
                                "Error : Get Gift Card History Information",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                blnRetFlag = false;
            }
            finally
            {
                dB.DbClose();
            }

            return blnRetFlag;
        }

        /// <summary>
        /// Inserts this event without an id, letting the identity column assign one, then reads the
        /// id back. Returns true only when the insert succeeds and the follow-up query finds at
        /// least one row. A false return can therefore mean the row was written but its id was not
        /// recovered.
        /// </summary>
        public bool addGiftCardHistoryToDB()
        {
            bool blnRetFlag = false;

            string strQuery = "";

            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    strQuery += "INSERT INTO giftcard_history ";
                    strQuery += "(";
                    strQuery += "giftcard_id ";
                    strQuery += ", giftcard_action ";
                    strQuery += ", giftcard_use_amount ";
                    strQuery += ", giftcard_remained_amount ";
                    strQuery += ", giftcard_use_customer_id ";
                    strQuery += ", giftcard_use_employee_id ";
                    strQuery += ", giftcard_use_date ";
                    strQuery += ") ";

                    strQuery += "VALUES (";
                    strQuery += "" + "'" + EscapeSql(giftcard_id) + "' ";
                    strQuery += "" + ", '" + EscapeSql(giftcard_action) + "' ";
                    strQuery += "" + ", " + giftcard_use_amount.ToString(CultureInfo.InvariantCulture) + " ";
                    strQuery += "" + ", " + giftcard_remained_amount.ToString(CultureInfo.InvariantCulture) + " ";
                    strQuery += "" + ", " + giftcard_use_customer_id + " ";
                    strQuery += "" + ", " + giftcard_use_employee_id + " ";
                    // The "s" pattern drops fractional seconds; the lookup below formats the date
                    // the same way, so the stored value and the search value agree.
                    strQuery += "" + ", '" + giftcard_use_date.ToString("s", CultureInfo.InvariantCulture) + "' ";
                    strQuery += ")";
                    if (dB.DbCommand(strQuery))
                    {
                        // The INSERT returns no identity value, so the new row is found by card
                        // id, customer, employee and use date. ORDER BY puts the highest id last,
                        // and the loop keeps the last row read. E.g. if an earlier event with
                        // identical values has id 7 and the new row gets id 12, the field ends as
                        // 12.
                        strQuery = "SELECT * FROM giftcard_history ";
                        strQuery += "WHERE ";
                        strQuery += "giftcard_id = '" + EscapeSql(giftcard_id) + "' ";
                        strQuery += "" + " AND giftcard_use_customer_id = " + giftcard_use_customer_id;
                        strQuery += "" + " AND giftcard_use_employee_id = " + giftcard_use_employee_id;
                        strQuery += "" + " AND giftcard_use_date = '" + giftcard_use_date.ToString("s", CultureInfo.InvariantCulture) + "' ";
                        strQuery += "ORDER BY giftcard_history_id";
                        dB.DbCommand(strQuery);
                        using (SqlDataReader Reader = dB.DbExecuteReader())
                        {
                            while (Reader.Read())
                            {
                                giftcard_history_id = Convert.ToUInt64(Reader["giftcard_history_id"]);

                                blnRetFlag = true;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQuery,
                                "Error : addGiftCardHistoryToDB",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                blnRetFlag = false;
            }
            finally
            {
                dB.DbClose();
            }

            return blnRetFlag;
        }

        /// <summary>
        /// Overwrites every column of the row that has this instance's history id. True here means
        /// the connection opened and no exception escaped; the result of DbCommand is not checked.
        /// </summary>
        public bool updateGiftCardHistoryToDB()
        {
            bool blnRetFlag = false;

            string strQuery = "";

            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    strQuery += "UPDATE giftcard_history ";
                    strQuery += "SET ";
                    strQuery += "" + " giftcard_id = '" + EscapeSql(giftcard_id) + "' ";
                    strQuery += "" + ", giftcard_action = '" + EscapeSql(giftcard_action) + "' ";
                    strQuery += "" + ", giftcard_use_amount = " + giftcard_use_amount.ToString(CultureInfo.InvariantCulture) + " ";
                    strQuery += "" + ", giftcard_remained_amount = " + giftcard_remained_amount.ToString(CultureInfo.InvariantCulture) + " ";
                    strQuery += "" + ", giftcard_use_customer_id = " + giftcard_use_customer_id + " ";
                    strQuery += "" + ", giftcard_use_employee_id = " + giftcard_use_employee_id + " ";
                    // Left out when the date is DateTime.MinValue, so a cleared buffer keeps the
                    // stored use date.
                    if (giftcard_use_date != Convert.ToDateTime(null))
                    {
                        strQuery += "" + ", giftcard_use_date = '" + giftcard_use_date.ToString("s", CultureInfo.InvariantCulture) + "'";
                    }
                    // The id is written inside quotes; SQL Server converts the string to the
                    // bigint column type for the comparison.
                    strQuery += "" + " WHERE giftcard_history_id = '" + giftcard_history_id + "'";
                    dB.DbCommand(strQuery);

                    blnRetFlag = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQuery,
                                "Error : updateGiftCardHistoryToDB",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                blnRetFlag = false;
            }
            finally
            {
                dB.DbClose();
            }

            return blnRetFlag;
        }

        /// <summary>
        /// Deletes the row with this history id. As in the update, true means only that no
        /// exception escaped after connecting. An id of 0 matches none of the values IDENTITY(1,1)
        /// assigns.
        /// </summary>
        public bool deleteGiftCardHistoryToDB()
        {
            bool blnRetFlag = false;

            string strQuery = "";

            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    strQuery += "DELETE FROM giftcard_history ";
                    strQuery += "" + "WHERE giftcard_history_id = '" + giftcard_history_id + "'";
                    dB.DbCommand(strQuery);

                    blnRetFlag = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQuery,
                                "Error : deleteGiftCardHistoryToDB",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                blnRetFlag = false;
            }
            finally
            {
                dB.DbClose();
            }

            return blnRetFlag;
        }


        /// <summary>
        /// Defines the giftcard_history columns and creates the table as GiftCard_History through
        /// DBManager.CreateTableInDB; column names must stay in step with the queries above.
        /// </summary>
        public static bool CreateTable()
        {
            string strQuery = string.Empty;

            try
            {
                // IDENTITY(1,1) numbers new rows from 1 in steps of 1, which is why the insert
                // omits this column; no primary key is declared.
                strQuery = "giftcard_history_id bigint IDENTITY(1,1)";
                strQuery += ", giftcard_id varchar(50) ";
                strQuery += ", giftcard_action varchar(50) ";
                // decimal(10, 2) keeps two decimal places, e.g. 12.345 is stored as 12.35.
                strQuery += ", giftcard_use_amount decimal(10, 2) ";
                strQuery += ", giftcard_remained_amount decimal(10, 2) ";
                strQuery += ", giftcard_use_customer_id int ";
                strQuery += ", giftcard_use_employee_id int ";
                strQuery += ", giftcard_use_date datetime ";

                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("GiftCard_History", strQuery))
                { return false; }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + strQuery,
                                  "Error : CreateTable (GiftCardHistory)",
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        public static bool UpdateTable()
        {
            string strQuery = string.Empty;

            try
            {
                DBManager dbManager = new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + strQuery,
                                  "Error : CreateTable ",
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Error);
                return false;
            }
            return true;
        }

    }
}
