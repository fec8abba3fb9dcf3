/*
 * Maps rows of the gift card table to GiftCard objects and writes single cards back. Each method
 * opens its own DB connection and closes it in a finally block. GetGiftCardInfo fills a list the
 * caller passes in. addGiftCardToDB, updateGiftCardToDB and deleteGiftCardToDB act on the row
 * whose giftcard_id matches this instance's fields, so those fields must be set before calling
 * them. SQL text is built by concatenation: strings go through EscapeSql, numbers and dates use
 * the invariant culture, and only egiftcard_id is passed as a parameter. Failures are shown in a
 * message box and reported as a false return.
 */
namespace SalonDB
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Windows;

    public class GiftCard
    {
        private string giftcard_id;
        /// <summary>
        /// Held as a double but stored in a decimal(10, 2) column, so the database keeps at most
        /// two decimal places.
        /// </summary>
        private double giftcard_amount;
        private string giftcard_status;
        private DateTime giftcard_reg_date;
        /// <summary>
        /// DateTime.MinValue, which is what Convert.ToDateTime(null) yields, means no recorded use;
        /// updateGiftCardToDB then leaves the stored column untouched.
        /// </summary>
        private DateTime giftcard_last_use_date;
        /// <summary>
        /// Stored in a varchar(10) column; the queries here write it as text and never interpret
        /// it.
        /// </summary>
        private string giftcard_used;


        public string GiftCard_id
        {
            get { return giftcard_id; }
            set { giftcard_id = value; }
        }

        public double GiftCard_amount
        {
            get { return giftcard_amount; }
            set { giftcard_amount = value; }
        }
 
        public string GiftCard_status
        {
            get { return giftcard_status; }
            set { giftcard_status = value; }
        }

        public DateTime GiftCard_reg_date
        {
            get { return giftcard_reg_date; }
            set { giftcard_reg_date = value; }
        }
        
        public DateTime GiftCard_last_use_date
        {
            get { return giftcard_last_use_date; }
            set { giftcard_last_use_date = value; }
        }

        public string GiftCard_used
        {
            get { return giftcard_used; }
            set { giftcard_used = value; }
        }

        public string Giftcard_action { get; set; }

        public double Giftcard_refill_amount { get; set; }

        // Transaction id of the web order (GiftCardWeborder) this card was issued for; empty otherwise.
        public string Egiftcard_id { get; set; } = string.Empty;

        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; a null passes through and concatenates as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Resets the scratch fields before each row so a NULL column in one row does not inherit
        /// the previous row's value; both dates become DateTime.MinValue.
        /// </summary>
        private void giftcard_Clear()
        {
            giftcard_id = string.Empty;
            giftcard_amount = 0;
            giftcard_status = string.Empty;
            giftcard_reg_date = Convert.ToDateTime(null);
            giftcard_last_use_date = Convert.ToDateTime(null);
            giftcard_used = string.Empty;
        }

        /// <summary>
        /// Replaces the contents of giftcardList with one GiftCard per table row. This instance's
        /// own fields serve as the per-row buffer, so after the call they hold the last row read.
        /// Returns false when the connection fails or a read throws; in the throwing case, rows
        /// added before the error stay in the list.
        /// </summary>
        public bool GetGiftCardInfo(List<GiftCard> giftcardList)
        {
            bool blnRetFlag = false;

            giftcardList.Clear();
            SqlDataReader Reader;
            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    dB.DbCommand("SELECT * FROM giftcards");
                    Reader = dB.DbExecuteReader();
                    while (Reader.Read())
                    {
                        giftcard_Clear();

                        giftcard_id = Reader["giftcard_id"].ToString();
                        giftcard_amount = Convert.ToDouble(Reader["giftcard_amount"]);
                        giftcard_status = Reader["giftcard_status"].ToString();
                        if (Reader["giftcard_reg_date"] != DBNull.Value)
                        {
                            giftcard_reg_date = Convert.ToDateTime(Reader["giftcard_reg_date"]);
                        }
                        if (Reader["giftcard_last_use_date"] != DBNull.Value)
                        {
                            giftcard_last_use_date = Convert.ToDateTime(Reader["giftcard_last_use_date"]);
                        }
                        if (Reader["giftcard_used"] != DBNull.Value)
                        {
                            giftcard_used = Reader["giftcard_used"].ToString();
                        }

                        // In trial run mode with item limits on, rows beyond the first
                        // Global.TrialGiftCards are read but not added; e.g. with a limit of 5 and
                        // 8 rows, the list ends with 5 cards. Outside trial mode every row is
                        // added.
                        if ((!Global.TrialLimitItems) || (ActivationDB.Global.RunMode != ActivationDB.TrialMaker.RunModes.Trial)
                         || (giftcardList.Count < Global.TrialGiftCards))
                        {
                            // egiftcard_id is read straight into the copy; a NULL column yields an
                            // empty string through DBNull.ToString.
                            giftcardList.Add(new GiftCard()
                            {
                                giftcard_id = giftcard_id,
                                giftcard_amount = giftcard_amount,
                                giftcard_status = giftcard_status,
                                giftcard_reg_date = giftcard_reg_date,
                                giftcard_last_use_date = giftcard_last_use_date,
                                giftcard_used = giftcard_used,
                                Egiftcard_id = Reader["egiftcard_id"].ToString()
                            });
                        }
                    }
                    Reader.Close();

                    blnRetFlag = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                                "Get GiftCard Information",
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
        /// Inserts this card as a new row and returns true only when DbCommand reports success.
        /// giftcard_last_use_date is not written, so a new row starts with that column NULL.
        /// Because giftcard_id is the primary key, the database rejects an id that already exists.
        /// </summary>
        public bool addGiftCardToDB()
        {
            bool blnRetFlag = false;

            string strQuery = "";

            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    strQuery += "INSERT INTO giftcards ";
                    strQuery += "(giftcard_id, giftcard_amount, giftcard_reg_date, giftcard_status, giftcard_used, egiftcard_id) ";
                    // InvariantCulture keeps the decimal point a period, e.g. 25.5 is written as
                    // 25.5 and not as 25,5, where the comma would split it into two values. The
                    // "s" pattern writes the date as yyyy-MM-ddTHH:mm:ss, which SQL Server parses
                    // regardless of language settings.
                    strQuery += "VALUES ('" + EscapeSql(giftcard_id) + "', " + giftcard_amount.ToString(CultureInfo.InvariantCulture) +
                                ", '" + giftcard_reg_date.ToString("s", CultureInfo.InvariantCulture) + "', '" + EscapeSql(giftcard_status) + "'" + ", '" + EscapeSql(giftcard_used) + "', @egiftcard_id)";
                    // A null Egiftcard_id is sent as an empty string.
                    if (dB.DbCommand(strQuery, new SqlParameter("@egiftcard_id", Egiftcard_id ?? string.Empty)))
                    {
                        blnRetFlag = true;
                    }
                }

            }
            catch (Exception ex)
            {
                // The failing query text is appended to the message so the statement that was sent
                // can be seen.
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQuery,
                                "Error : addGiftCardToDB",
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
        /// Rewrites amount, status, the used value and, when set, the last use date for the row
        /// matching giftcard_id. Registration date and egiftcard_id keep their stored values.
        /// Returns DbCommand's result.
        /// </summary>
        public bool updateGiftCardToDB()
        {
            bool blnRetFlag = false;

            string strQuery = "";

            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    strQuery += "UPDATE giftcards ";
                    strQuery += "SET ";
                    strQuery += "giftcard_amount = " + giftcard_amount.ToString(CultureInfo.InvariantCulture);
                    strQuery += "" + ", giftcard_status = '" + EscapeSql(giftcard_status) + "'";
                    // Skipped when the date is DateTime.MinValue, so an unset field never
                    // overwrites a recorded last use.
                    if (giftcard_last_use_date != Convert.ToDateTime(null))
                    {
                        strQuery += "" + ", giftcard_last_use_date = '" + giftcard_last_use_date.ToString("s", CultureInfo.InvariantCulture) + "'";
                    }
                    strQuery += "" + ", giftcard_used = '" + EscapeSql(giftcard_used) + "'";
                    strQuery += "" + " WHERE giftcard_id = '" + EscapeSql(giftcard_id) + "'";
                    blnRetFlag = dB.DbCommand(strQuery);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQuery,
                                "Error : updateGiftCardToDB",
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
        /// Removes the giftcards row whose id matches this instance; this query does not delete
        /// rows in giftcard_history for the same card.
        /// </summary>
        public bool deleteGiftCardToDB()
        {
            bool blnRetFlag = false;

            string strQuery = "";

            DB dB = new DB();
            try
            {
                if (dB.DbConnect())
                {
                    dB.DbOpen();

                    strQuery += "DELETE FROM giftcards ";
                    strQuery += "" + "WHERE giftcard_id = '" + EscapeSql(giftcard_id) + "'";
                    blnRetFlag = dB.DbCommand(strQuery);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQuery,
                                "Error : deleteGiftCardToDB",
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
        /// Passes the column list to DBManager.CreateTableInDB under the name GiftCards; the column
        /// names must match the ones the queries in this class read and write.
        /// </summary>
        public static bool CreateTable()
        {
            string strQuery = string.Empty;

            try
            {
                // giftcard_id is the primary key, so each card id appears at most once.
                strQuery = "giftcard_id varchar(50) PRIMARY KEY ";
                strQuery += ", giftcard_amount decimal(10, 2) ";
                strQuery += ", giftcard_reg_date datetime ";
                strQuery += ", giftcard_last_use_date datetime ";
                strQuery += ", giftcard_status varchar(20) ";
                strQuery += ", giftcard_used varchar(10) ";
                strQuery += ", egiftcard_id varchar(50) ";

                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("GiftCards", strQuery))
                { return false; }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + strQuery,
                                  "Error : CreateTable (GiftCard)",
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
