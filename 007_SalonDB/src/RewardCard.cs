/*
 * Holds one reward card and moves cards between objects and the rewardcards table. The instance's
 * own fields serve two roles. GetRewardCardInfo uses them as a buffer, clearing and refilling them
 * for each row before copying them into a new RewardCard for the caller's list. The add, update
 * and delete methods write or remove the row whose id matches the current fields.
 * DateTime.MinValue and a customer id of 0 stand for unset values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;
using System.Globalization;
using ActivationDB;

namespace SalonDB
{
    public class RewardCard
    {
        /// <summary>
        /// These are the backing fields for the public properties. GetRewardCardInfo writes them
        /// directly for each row, and the write methods build their SQL from them.
        /// </summary>
        private string rewardcard_id;
        private double rewardcard_amount;
        private string rewardcard_status;
        private DateTime rewardcard_reg_date;
        private DateTime rewardcard_last_use_date;

        private int rewardcard_customer_id;
        private string rewardcard_customer_name;
        public string RewardCard_id
        {
            get { return rewardcard_id; }
            set { rewardcard_id = value; }
        }
        /// <summary>
        /// The amount is a double, while the table column is decimal(18, 2).
        /// </summary>
        public double RewardCard_amount
        {
            get { return rewardcard_amount; }
            set { rewardcard_amount = value; }
        }
        public string RewardCard_status
        {
            get { return rewardcard_status; }
            set { rewardcard_status = value; }
        }
        public DateTime RewardCard_reg_date
        {
            get { return rewardcard_reg_date; }
            set { rewardcard_reg_date = value; }
        }
        // When a used card was made available again; expiry then counts from this date.
        public DateTime RewardCard_renew_date { get; set; }
        public DateTime RewardCard_last_use_date
        {
            get { return rewardcard_last_use_date; }
            set { rewardcard_last_use_date = value; }
        }
        public int RewardCard_customer_id
        {
            get { return rewardcard_customer_id; }
            set { rewardcard_customer_id = value; }
        }
        public string RewardCard_customer_name
        {
            get { return rewardcard_customer_name; }
            set { rewardcard_customer_name = value; }
        }

        /// <summary>
        /// Doubles each apostrophe so the id and status stay inside their quoted literals; a null
        /// becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Resets the buffer before each row, because nullable columns are copied only when not
        /// DBNull; without this, a card with a NULL column would inherit the previous card's value.
        /// The renew date is not reset here and is handled through a local instead.
        /// </summary>
        private void rewardcard_Clear()
        {
            rewardcard_id = string.Empty;
            rewardcard_amount = 0;
            rewardcard_status = string.Empty;
            // Convert.ToDateTime(null) gives DateTime.MinValue, the value updateRewardCardToDB
            // treats as no date.
            rewardcard_reg_date = Convert.ToDateTime(null);
            rewardcard_last_use_date = Convert.ToDateTime(null);
            rewardcard_customer_id = 0;
            rewardcard_customer_name = string.Empty;
        }

        // 2. Get RewardCard info
        public bool GetRewardCardInfo(List<RewardCard> rewardcardList)
        {
            bool result = false;
            // The caller's list is emptied first. On a failed connection it comes back empty;
            // after an exception it holds only the cards read before the error.
            rewardcardList.Clear();
            SqlDataReader dbReader = null;
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // The LEFT JOIN keeps cards with no matching customer. For those cards the
                    // joined name columns are NULL, so the combined name is NULL and the field
                    // stays empty.
                    db.DbCommand("SELECT *, customer_first_name + ' ' + customer_last_name AS rewardcard_customer_name"
                        + " FROM rewardcards LEFT JOIN customers ON rewardcards.rewardcard_customer_id = customers.customer_id");
                    dbReader = db.DbExecuteReader();
                    while (dbReader.Read())
                    {
                        rewardcard_Clear();
                        rewardcard_id = dbReader["rewardcard_id"].ToString();
                        // Each nullable column is copied only when it is not DBNull; otherwise the
                        // cleared default remains: 0 for the amount, an empty string for text,
                        // DateTime.MinValue for dates.
                        if (dbReader["rewardcard_amount"] != DBNull.Value)
                            rewardcard_amount = Convert.ToDouble(dbReader["rewardcard_amount"]);
                        if (dbReader["rewardcard_status"] != DBNull.Value)
                            rewardcard_status = dbReader["rewardcard_status"].ToString();
                        if (dbReader["rewardcard_reg_date"] != DBNull.Value)
                            rewardcard_reg_date = Convert.ToDateTime(dbReader["rewardcard_reg_date"]);
                        if (dbReader["rewardcard_last_use_date"] != DBNull.Value)
                            rewardcard_last_use_date = Convert.ToDateTime(dbReader["rewardcard_last_use_date"]);
                        // The renew date goes into a local rather than a field, with
                        // DateTime.MinValue for NULL, and is set on the new object through its
                        // property.
                        DateTime renewDate = dbReader["rewardcard_renew_date"] != DBNull.Value ? Convert.ToDateTime(dbReader["rewardcard_renew_date"]) : Convert.ToDateTime(null);
                        if (dbReader["rewardcard_customer_id"] != DBNull.Value)
                            rewardcard_customer_id = Convert.ToInt32(dbReader["rewardcard_customer_id"]);
                        if (dbReader["rewardcard_customer_name"] != DBNull.Value)
                            rewardcard_customer_name = dbReader["rewardcard_customer_name"].ToString();

                                    // In trial mode with item limits on, only the first
                                    // Global.TrialRewardCards rows read are added, though the loop
                                    // still reads every row. For example, a limit of 10 against 25
                                    // rows yields 10 cards, in whatever order the query returns
                                    // them, since it has no ORDER BY.
                                    if (Global.TrialLimitItems == true && (ActivationDB.Global.RunMode == ActivationDB.TrialMaker.RunModes.Trial))
                                    {
                                        if (rewardcardList.Count < Global.TrialRewardCards)
                                        {
                                            // Each card is a new object holding copies of the
                                            // buffer fields; the object initializer can set the
                                            // private fields because it runs inside RewardCard.
                                            rewardcardList.Add(new RewardCard
                                            {
                                                rewardcard_id = rewardcard_id,
                                                rewardcard_amount = rewardcard_amount,
                                                rewardcard_status = rewardcard_status,
                                                rewardcard_reg_date = rewardcard_reg_date,
                                                rewardcard_last_use_date = rewardcard_last_use_date,
                                                RewardCard_renew_date = renewDate,
                                                rewardcard_customer_id = rewardcard_customer_id,
                                                rewardcard_customer_name = rewardcard_customer_name
                                            }
                                                    );
                                        }
                                    }
                                    else
                                    {
                                        // Outside the trial limit, every row becomes a card.
                                        rewardcardList.Add(new RewardCard
                                        {
                                            rewardcard_id = rewardcard_id,
                                            rewardcard_amount = rewardcard_amount,
                                            rewardcard_status = rewardcard_status,
                                            rewardcard_reg_date = rewardcard_reg_date,
                                            rewardcard_last_use_date = rewardcard_last_use_date,
                                            RewardCard_renew_date = renewDate,
                                            rewardcard_customer_id = rewardcard_customer_id,
                                            rewardcard_customer_name = rewardcard_customer_name
                                        }
                                                );
                                    }

                    }
                    dbReader.Close();
                    // True means the query ran and every row was read, even if the list is empty.
                    result = true;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Get RewardCard Information", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }

        // 5. add RewardCard to DB
        public bool addRewardCardToDB()
        {
            // Inserts a row from the current fields. The last-use and renew dates are not part of
            // the insert, so they stay NULL until an update sets them.
            bool result = false;
            string strCommand = "";
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    strCommand = "INSERT INTO rewardcards ";
                    strCommand = strCommand + "(rewardcard_id, rewardcard_amount, rewardcard_reg_date, rewardcard_status, rewardcard_customer_id) ";
                    // The amount and date are formatted in the invariant culture. A registration
                    // date left at DateTime.MinValue is below the earliest value SQL datetime
                    // accepts.
                    strCommand = strCommand + "VALUES ('" + SqlText(rewardcard_id) + "', "
                        + rewardcard_amount.ToString(CultureInfo.InvariantCulture) + ", '"
                        + rewardcard_reg_date.ToString("s", CultureInfo.InvariantCulture) + "', '"
                        + SqlText(rewardcard_status) + "', "
                        + rewardcard_customer_id + ")";
                    
                    // Returns true only when DbCommand reports success.
                    if (db.DbCommand(strCommand))
                        result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\n\r\n" + strCommand,
                    "Error : addRewardCardToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }

        // XX. Update RewardCard status
        public bool updateRewardCardToDB()
        {
            // Updates the row with the current id. Amount and status are always written. The
            // last-use date, customer id and renew date are written only when set, so this method
            // cannot clear them back to NULL or 0.
            bool result = false;
            string strCommand = "";
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // update rewardcards
                    strCommand = "UPDATE rewardcards ";
                    strCommand = strCommand + "SET ";
                    // Example: an amount of 12.5 adds "rewardcard_amount = 12.5" in the invariant
                    // culture, where a current-culture "12,5" would add a stray comma to the SET
                    // list.
                    strCommand = strCommand + "rewardcard_amount = "
                        + rewardcard_amount.ToString(CultureInfo.InvariantCulture) + "";
                    strCommand = strCommand + ", rewardcard_status = '"
                        + SqlText(rewardcard_status) + "'";
                    // DateTime.MinValue, as left by rewardcard_Clear, means no last-use date and
                    // leaves the column as it is.
                    if (rewardcard_last_use_date != Convert.ToDateTime(null))
                        strCommand = strCommand + ", rewardcard_last_use_date = '"
                            + rewardcard_last_use_date.ToString("s", CultureInfo.InvariantCulture) + "'";
                    // Convert.ToInt32(null) is 0, so a customer id of 0 leaves the stored customer
                    // unchanged.
                    if (rewardcard_customer_id != Convert.ToInt32(null))
                        strCommand = strCommand + ", rewardcard_customer_id = "
                            + rewardcard_customer_id + "";
                    SqlParameter[] renewParameter = null;
                    // The renew date is the one value passed as a SQL parameter. When it is
                    // MinValue, the parameter array stays null and the column is untouched.
                    if (RewardCard_renew_date != Convert.ToDateTime(null))
                    {
                        strCommand = strCommand + ", rewardcard_renew_date = @rewardcard_renew_date";
                        renewParameter = new[] { new SqlParameter("@rewardcard_renew_date", RewardCard_renew_date) };
                    }
                    // The table has no key, so every row with this id is updated.
                    strCommand = strCommand + " WHERE rewardcard_id = '" + SqlText(rewardcard_id) + "'";
                    db.DbCommand(strCommand, renewParameter);
                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\n\r\n" + strCommand,
                    "Error : updateRewardCardToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }

        // 6. delete RewardCard to DB
        public bool deleteRewardCardToDB()
        {
            // Deletes every row whose id matches the current rewardcard_id. A false from DbCommand
            // returns false at once, and the finally still runs DbClose.
            bool result = false;
            string strCommand = "";
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    strCommand += "DELETE FROM rewardcards ";
                    strCommand = strCommand + "WHERE rewardcard_id = '" + SqlText(rewardcard_id) + "'";
                    if (!db.DbCommand(strCommand))
                        return false;
                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\n\r\n" + strCommand,
                    "Error : deleteCategoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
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
            // Creates the RewardCards table with no key and seeds no rows.
            string strCommand = string.Empty;
            try
            {
                // Ids are text of up to 50 characters, and the status takes up to 20.
                strCommand += "rewardcard_id varchar(50) ";
                strCommand += ", rewardcard_customer_id int ";
                strCommand += ", rewardcard_amount decimal(18, 2) ";
                strCommand += ", rewardcard_reg_date datetime ";
                strCommand += ", rewardcard_last_use_date datetime ";
                strCommand += ", rewardcard_status varchar(20) ";
                // rewardcard_renew_date is NULL for cards never renewed; GetRewardCardInfo maps
                // that NULL to DateTime.MinValue.
                strCommand += ", rewardcard_renew_date datetime ";

                DBManager dbmgr = new DBManager();
                // A false from CreateTableInDB is passed straight back.
                if (!dbmgr.CreateTableInDB("RewardCards", strCommand))
                    return false;
            }
            catch (Exception e)
            {
                MyMessageBox.Show(e.Message + "\n\n" + strCommand, "Error : CreateTable (RewardCard)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        // 2. Update DB table
        public static bool UpdateTable()
        {
            // Creates a DBManager and nothing more; it returns true unless that constructor
            // throws.
            string strCommand = string.Empty;
            try
            {
                DBManager dbmgr = new DBManager();
            }
            catch (Exception e)
            {
                MyMessageBox.Show(e.Message + "\n\n" + strCommand, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
    }
}
