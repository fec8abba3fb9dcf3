/*
 * Keeps web-bought gift card orders in step between this store's cloud MySQL table and a local SQL
 * Server copy. Cloud reads go through ReadCloud, which always binds the store code;
 * updateCloudGiftcardInfo writes the sync status and issued card data back. Local reads use
 * GetEGiftCardInfo, and local writes go through LocalCommand. FromRow maps a row by column names
 * passed in, so one mapping serves both tables although their column names differ. Each method
 * opens and closes its own connection; read and cloud-write errors show a message box and give
 * false, while local write errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using MySql.Data.MySqlClient;

namespace SalonDB
{
    /// <summary>
    /// A gift card bought on the web (an e-gift order). The orders come from the cloud table
    /// GiftcardWeborders of this store; a local copy is kept in giftcard_weborders, where the card
    /// value is the subtotal and a deleted order is marked deleted. Once a physical card is issued
    /// for an order, GiftcardNumber holds that card's number.
    /// </summary>
    public class GiftCardWeborder
    {
        public int Egiftcard_id { get; set; }           // ID of the order's row in the cloud
        public string TransactioniID { get; set; }
        /// <summary>
        /// Stored locally in the subtotal column; a NULL in either table is read as 0.
        /// </summary>
        public double Cardvalue { get; set; }
        /// <summary>
        /// Starts empty. A NULL card number read from either table also becomes empty, since
        /// DBNull.ToString gives an empty string.
        /// </summary>
        public string GiftcardNumber { get; set; } = string.Empty;
        /// <summary>
        /// A NULL is read as 0; GetGiftcardInfoFromCloud selects cloud orders by this value.
        /// </summary>
        public int SyncStatus { get; set; }

        /// <summary>
        /// Reads this store's cloud orders whose SyncStatus is parSyncStatus into list.
        /// </summary>
        public bool GetGiftcardInfoFromCloud(List<GiftCardWeborder> list, int parSyncStatus)
        {
            // The list is not cleared, so matching orders are appended after any already in it.
            // Only @sync_status is passed here, because ReadCloud binds @store_code itself.
            return ReadCloud("SELECT ID, TransactionID, CardValue, GiftcardNumber, SyncStatus FROM GiftcardWeborders WHERE StoreCode = @store_code AND SyncStatus = @sync_status",
                list, new MySqlParameter("@sync_status", parSyncStatus));
        }

        /// <summary>
        /// Orders deleted in the cloud (Status "2") are marked deleted here too.
        /// </summary>
        public bool updateLocalDeleteInfoFromCloud()
        {
            List<GiftCardWeborder> deleted = new List<GiftCardWeborder>();
            if (!ReadCloud("SELECT ID, TransactionID, CardValue, GiftcardNumber, SyncStatus FROM GiftcardWeborders WHERE StoreCode = @store_code AND Status = '2'", deleted))
                return false;
            // Each deleted cloud order is matched to its local row by TransactioniID. The results
            // of these updates are not checked, so true means only that the cloud read worked. An
            // exception from a local update is not caught here and leaves this method.
            foreach (GiftCardWeborder order in deleted)
                order.deleteEGiftCardFromDB();
            return true;
        }

        /// <summary>
        /// Sets the SyncStatus of the cloud order parTransactionID, and its card number, Used flag
        /// and Status where they are given (not empty, not negative).
        /// </summary>
        public bool updateCloudGiftcardInfo(string parTransactionID, string parGiftcardNumber, int parUsed, int parSyncStatus, string parStatus)
        {
            Model.MysqlConnection.SetInstanceToNull();
            Model.MysqlConnection dbCon = Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "acctname_nailreport";
            try
            {
                if (!dbCon.IsConnect())
                    return false;
                // The SET clause grows with each optional value. With parGiftcardNumber "",
                // parUsed -1 and parStatus "", only SyncStatus is set; parUsed 1 adds Used = 1. A
                // null parGiftcardNumber or parStatus throws at Length, and the catch turns that
                // into a message and false.
                string query = "UPDATE GiftcardWeborders SET SyncStatus = @sync_status";
                if (parGiftcardNumber.Length > 0) query += ", GiftcardNumber = @giftcard_number";
                if (parUsed >= 0) query += ", Used = @used";
                if (parStatus.Length > 0) query += ", Status = @status";
                MySqlCommand cmd = new MySqlCommand(query + " WHERE TransactionID = @transaction_id AND StoreCode = @store_code", dbCon.Connection);
                // All six parameters are bound whether or not the built query names them.
                cmd.Parameters.AddWithValue("@sync_status", parSyncStatus);
                cmd.Parameters.AddWithValue("@giftcard_number", parGiftcardNumber);
                cmd.Parameters.AddWithValue("@used", parUsed);
                cmd.Parameters.AddWithValue("@status", parStatus);
                cmd.Parameters.AddWithValue("@transaction_id", parTransactionID);
                cmd.Parameters.AddWithValue("@store_code", Global.HostStoreCode);
                // True once the statement runs, even if no order matches this transaction ID and
                // store.
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : updateCloudGiftcardInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            finally
            {
                dbCon.Close();
            }
        }

        /// <summary>
        /// Reads into a DataTable through a MySqlDataAdapter and maps each row with the cloud
        /// column names; list is appended to, not cleared.
        /// </summary>
        private bool ReadCloud(string query, List<GiftCardWeborder> list, params MySqlParameter[] parameters)
        {
            Model.MysqlConnection.SetInstanceToNull();
            Model.MysqlConnection dbCon = Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "acctname_nailreport";
            try
            {
                if (!dbCon.IsConnect())
                    return false;
                MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                // @store_code is always bound first, and the caller's extra parameters are added
                // after it, so every query passed in must filter on StoreCode by that name.
                cmd.Parameters.AddWithValue("@store_code", Global.HostStoreCode);
                cmd.Parameters.AddRange(parameters);
                DataTable table = new DataTable();
                new MySqlDataAdapter(cmd).Fill(table);
                foreach (DataRow row in table.Rows)
                    list.Add(FromRow(row, "ID", "TransactionID", "CardValue", "GiftcardNumber", "SyncStatus"));
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : GiftcardWeborders (cloud)", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            finally
            {
                dbCon.Close();
            }
        }

        /// <summary>
        /// The column names are arguments so that cloud rows (ID, CardValue, ...) and local rows
        /// (egiftcard_id, subtotal, ...) share one mapping.
        /// </summary>
        private static GiftCardWeborder FromRow(DataRow row, string id, string transactionId, string cardValue, string giftcardNumber, string syncStatus)
        {
            return new GiftCardWeborder
            {
                Egiftcard_id = Convert.ToInt32(row[id]),
                TransactioniID = row[transactionId].ToString(),
                Cardvalue = row[cardValue] == DBNull.Value ? 0 : Convert.ToDouble(row[cardValue]),
                GiftcardNumber = row[giftcardNumber].ToString(),
                SyncStatus = row[syncStatus] == DBNull.Value ? 0 : Convert.ToInt32(row[syncStatus])
            };
        }

        /// <summary>
        /// Loads the local copy of the orders that are not deleted into list.
        /// </summary>
        public bool GetEGiftCardInfo(List<GiftCardWeborder> list)
        {
            // Cleared first, so a failed connection or query leaves an empty list.
            list.Clear();
            DB db = new DB();
            try
            {
                if (!db.DbConnect())
                    return false;
                db.DbOpen();
                DataTable table = new DataTable();
                // Rows marked by deleteEGiftCardFromDB are skipped. New rows pass this filter
                // because the deleted column defaults to 0.
                new SqlDataAdapter("SELECT * FROM giftcard_weborders WHERE deleted = 0", db.conn).Fill(table);
                foreach (DataRow row in table.Rows)
                    list.Add(FromRow(row, "egiftcard_id", "transaction_id", "subtotal", "giftcard_number", "sync_status"));
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : GetEGiftCardInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// The local row keeps the cloud ID in egiftcard_id and Cardvalue in subtotal; tax, deleted
        /// and createdAt take their column defaults.
        /// </summary>
        public bool addEGiftCardToDB()
        {
            return LocalCommand("INSERT INTO giftcard_weborders (egiftcard_id, transaction_id, subtotal, giftcard_number, sync_status) "
                + "VALUES (@egiftcard_id, @transaction_id, @card_value, @giftcard_number, @sync_status)");
        }

        public bool updateGiftCardToDB()
        {
            // Matched by transaction_id, so every local row with that transaction gets the card
            // number and sync status.
            return LocalCommand("UPDATE giftcard_weborders SET giftcard_number = @giftcard_number, sync_status = @sync_status WHERE transaction_id = @transaction_id");
        }

        public bool deleteEGiftCardFromDB()
        {
            // A soft delete: the row stays in the table, but GetEGiftCardInfo no longer returns
            // it.
            return LocalCommand("UPDATE giftcard_weborders SET deleted = 1 WHERE transaction_id = @transaction_id");
        }

        /// <summary>
        /// Has no catch: the connection is closed in finally, and any exception reaches the caller.
        /// The result is whatever db.DbCommand returns.
        /// </summary>
        private bool LocalCommand(string query)
        {
            DB db = new DB();
            try
            {
                if (!db.DbConnect())
                    return false;
                db.DbOpen();
                // All five values are bound for every query, and each statement uses only those it
                // names. A null TransactioniID is sent as NULL, and a null GiftcardNumber is sent
                // as an empty string.
                return db.DbCommand(query,
                    new SqlParameter("@egiftcard_id", Egiftcard_id),
                    new SqlParameter("@transaction_id", (object)TransactioniID ?? DBNull.Value),
                    new SqlParameter("@card_value", Cardvalue),
                    new SqlParameter("@giftcard_number", GiftcardNumber ?? string.Empty),
                    new SqlParameter("@sync_status", SyncStatus));
            }
            finally
            {
                db.DbClose();
            }
        }

        public static bool CreateTable()
        {
            // A column list for CreateTableInDB. subtotal and tax keep two decimals, so a
            // Cardvalue of 25.5 is stored as 25.50; deleted defaults to 0, and createdAt to the
            // insert time from GETDATE().
            string query = "egiftcard_id int, transaction_id varchar(50), subtotal decimal(10, 2), tax decimal(10, 2) DEFAULT 0, giftcard_number varchar(50), sync_status int "
                + ", deleted int DEFAULT 0, createdAt datetime DEFAULT GETDATE() ";
            return new DBManager().CreateTableInDB("giftcard_weborders", query);
        }
    }
}
