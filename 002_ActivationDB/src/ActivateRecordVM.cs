/*
 * Stores, looks up and removes activation rows in ActivateRecords through parameterized SQL on a
 * DB instance that is local to each call, so no connection state is shared between calls.
 * AddActivateRecordDB writes 23 fields of an ActivateRecord and stores a null field as SQL NULL.
 * GetActivateRecordBySerialNumber rebuilds a record from a row found by serial number.
 * DeleteActivateRecordDB removes a row by its ID. Add and Delete log failures and return false,
 * while the lookup logs and rethrows, so callers of the lookup need their own handling.
 */
using System;
using System.Data.SqlClient;

namespace ActivationDB
{
    /// <summary>
    /// Data access for the ActivateRecords table that SocketServer keeps. Like the other view
    /// models, each method opens its own DB and closes it in finally.
    /// </summary>
    public class ActivateRecordVM
    {
        /// <summary>
        /// Returns false when no row is inserted or when any exception occurs, and true otherwise.
        /// ID is not in the column list, so the caller's ActivateRecord.ID is neither written nor
        /// updated.
        /// </summary>
        public bool AddActivateRecordDB(ActivateRecord activateRecord)
        {
            // DbConnect, as shown in DB, only builds the SqlConnection and returns true, so the
            // insert block always runs and DbOpen raises any connection failure inside the try.
            DB db = new DB();
            // The columns SocketServer fills for an activation, named as the ActivateRecord properties.
            string query = "INSERT INTO ActivateRecords ";
            // The column list and the VALUES list pair up by position, 23 entries each. A column
            // added to one list needs its partner at the same place in the other, plus a parameter
            // below.
            query += "( SerialNumber ";
            query += ", SnType ";
            query += ", ProcessorID ";
            query += ", BaseboardSN ";
            query += ", MacAddr ";
            query += ", Version ";
            query += ", ActivateCode ";
            query += ", ActivatedDate ";
            query += ", Status ";
            query += ", ActivateType ";
            query += ", Description ";
            query += ", StoreName ";
            query += ", OwnerFirstName ";
            query += ", OwnerLastName ";
            query += ", Telephone ";
            query += ", Mobile ";
            query += ", Email ";
            query += ", Addr1 ";
            query += ", Addr2 ";
            query += ", City ";
            query += ", State ";
            query += ", Country ";
            query += ", Zip ";
            query += ") ";
            query += "VALUES ";
            // Placeholders are bound by name, so the order of the AddWithValue calls below does
            // not have to follow this list.
            query += "( @SerialNumber ";
            query += ", @SnType ";
            query += ", @ProcessorID ";
            query += ", @BaseboardSN ";
            query += ", @MacAddr ";
            query += ", @Version ";
            query += ", @ActivateCode ";
            query += ", @ActivatedDate ";
            query += ", @Status ";
            query += ", @ActivateType ";
            query += ", @Description ";
            query += ", @StoreName ";
            query += ", @OwnerFirstName ";
            query += ", @OwnerLastName ";
            query += ", @Telephone ";
            query += ", @Mobile ";
            query += ", @Email ";
            query += ", @Addr1 ";
            query += ", @Addr2 ";
            query += ", @City ";
            query += ", @State ";
            query += ", @Country ";
            query += ", @Zip ";
            query += ") ";

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    // The (object) cast gives the ?? operator one common type for string and
                    // DBNull. A null property is then sent as SQL NULL, because a parameter whose
                    // value is a plain null is not sent and the insert fails.
                    cmd.Parameters.AddWithValue("@SerialNumber", (object)activateRecord.SerialNumber ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@SnType", (object)activateRecord.SnType ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@ProcessorID", (object)activateRecord.ProcessorID ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@BaseboardSN", (object)activateRecord.BaseboardSN ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@MacAddr", (object)activateRecord.MacAddr ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Version", (object)activateRecord.Version ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@ActivateCode", (object)activateRecord.ActivateCode ?? DBNull.Value);
                    // ActivatedDate is bound as is, with no DBNull mapping like the text fields.
                    cmd.Parameters.AddWithValue("@ActivatedDate", activateRecord.ActivatedDate);
                    cmd.Parameters.AddWithValue("@Status", (object)activateRecord.Status ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@ActivateType", (object)activateRecord.ActivateType ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Description", (object)activateRecord.Description ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@StoreName", (object)activateRecord.StoreName ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@OwnerFirstName", (object)activateRecord.OwnerFirstName ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@OwnerLastName", (object)activateRecord.OwnerLastName ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Telephone", (object)activateRecord.Telephone ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Mobile", (object)activateRecord.Mobile ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Email", (object)activateRecord.Email ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Addr1", (object)activateRecord.Addr1 ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Addr2", (object)activateRecord.Addr2 ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@City", (object)activateRecord.City ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@State", (object)activateRecord.State ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Country", (object)activateRecord.Country ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Zip", (object)activateRecord.Zip ?? DBNull.Value);

                    // The early return still runs the finally block, so the connection is closed
                    // on this path too.
                    if (cmd.ExecuteNonQuery() == 0) return false;
                }
            }
            catch (Exception ex)
            {
                // The full SQL text goes into the log after the message. The parameter values are
                // not logged.
                Log.Write("log", ex.Message + " : (Error) : AddActivateRecordDB() in ActivateRecordVM.cs\n" + query);
                return false;
            }
            finally
            {
                db.DbClose();
            }
            return true;
        }

        /// <summary>
        /// Null when no row has the serial number. A database error is thrown on to the caller.
        /// </summary>
        public ActivateRecord GetActivateRecordBySerialNumber(string serialNumber)
        {
            // DbClose in the finally block is safe even if DbOpen fails, because DbConnect has
            // already created conn.
            DB db = new DB();
            // Stays null unless a row is read, which gives the documented null result.
            ActivateRecord activateRecord = null;

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // SELECT * is used, so every column read below must exist in the table, or the
                    // indexer throws and the exception is rethrown.
                    SqlCommand cmd = new SqlCommand("SELECT * FROM ActivateRecords WHERE SerialNumber = @SerialNumber ", db.conn);
                    cmd.Parameters.AddWithValue("@SerialNumber", serialNumber);

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is read. With duplicate serial numbers and
                        // no ORDER BY, the row returned is whichever one the server yields first.
                        if (reader.Read())
                        {
                            activateRecord = new ActivateRecord();
                            // ID is converted with no DBNull check, unlike the other columns.
                            activateRecord.ID = Convert.ToInt64(reader["ID"]);
                            // A NULL column leaves the property at its default, for example null
                            // for text, so a round trip through AddActivateRecordDB writes NULL
                            // back.
                            if (reader["SerialNumber"] != DBNull.Value) activateRecord.SerialNumber = Convert.ToString(reader["SerialNumber"]);
                            if (reader["SnType"] != DBNull.Value) activateRecord.SnType = Convert.ToString(reader["SnType"]);
                            if (reader["ProcessorID"] != DBNull.Value) activateRecord.ProcessorID = Convert.ToString(reader["ProcessorID"]);
                            if (reader["BaseboardSN"] != DBNull.Value) activateRecord.BaseboardSN = Convert.ToString(reader["BaseboardSN"]);
                            if (reader["MacAddr"] != DBNull.Value) activateRecord.MacAddr = Convert.ToString(reader["MacAddr"]);
                            if (reader["Version"] != DBNull.Value) activateRecord.Version = Convert.ToString(reader["Version"]);
                            if (reader["ActivateCode"] != DBNull.Value) activateRecord.ActivateCode = Convert.ToString(reader["ActivateCode"]);
                            // Convert.ToDateTime keeps the stored value, so a date written by
                            // Util.GetNowTime comes back with whole seconds.
                            if (reader["ActivatedDate"] != DBNull.Value) activateRecord.ActivatedDate = Convert.ToDateTime(reader["ActivatedDate"]);
                            if (reader["Status"] != DBNull.Value) activateRecord.Status = Convert.ToString(reader["Status"]);
                            if (reader["ActivateType"] != DBNull.Value) activateRecord.ActivateType = Convert.ToString(reader["ActivateType"]);
                            if (reader["Description"] != DBNull.Value) activateRecord.Description = Convert.ToString(reader["Description"]);
                            if (reader["StoreName"] != DBNull.Value) activateRecord.StoreName = Convert.ToString(reader["StoreName"]);
                            if (reader["OwnerFirstName"] != DBNull.Value) activateRecord.OwnerFirstName = Convert.ToString(reader["OwnerFirstName"]);
                            if (reader["OwnerLastName"] != DBNull.Value) activateRecord.OwnerLastName = Convert.ToString(reader["OwnerLastName"]);
                            if (reader["Telephone"] != DBNull.Value) activateRecord.Telephone = Convert.ToString(reader["Telephone"]);
                            if (reader["Mobile"] != DBNull.Value) activateRecord.Mobile = Convert.ToString(reader["Mobile"]);
                            if (reader["Email"] != DBNull.Value) activateRecord.Email = Convert.ToString(reader["Email"]);
                            if (reader["Addr1"] != DBNull.Value) activateRecord.Addr1 = Convert.ToString(reader["Addr1"]);
                            if (reader["Addr2"] != DBNull.Value) activateRecord.Addr2 = Convert.ToString(reader["Addr2"]);
                            if (reader["City"] != DBNull.Value) activateRecord.City = Convert.ToString(reader["City"]);
                            if (reader["State"] != DBNull.Value) activateRecord.State = Convert.ToString(reader["State"]);
                            if (reader["Country"] != DBNull.Value) activateRecord.Country = Convert.ToString(reader["Country"]);
                            if (reader["Zip"] != DBNull.Value) activateRecord.Zip = Convert.ToString(reader["Zip"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("log", ex.Message + " : (Error) : GetActivateRecordBySerialNumber() in ActivateRecordVM.cs");
                // A bare throw keeps the original exception and stack trace, and finally still
                // closes the connection before the exception reaches the caller.
                throw;
            }
            finally
            {
                db.DbClose();
            }
            return activateRecord;
        }

        /// <summary>
        /// Only activateRecord.ID is used, so a record from GetActivateRecordBySerialNumber, or any
        /// object carrying the right ID, is enough. A null activateRecord throws inside the try and
        /// is returned as false.
        /// </summary>
        public bool DeleteActivateRecordDB(ActivateRecord activateRecord)
        {
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlCommand cmd = new SqlCommand("DELETE FROM ActivateRecords WHERE ID = @ID ", db.conn);
                    cmd.Parameters.AddWithValue("@ID", activateRecord.ID);

                    // Zero affected rows, for example an ID that was already deleted, gives false,
                    // just as a database error does.
                    if (cmd.ExecuteNonQuery() == 0) return false;
                }
            }
            catch (Exception ex)
            {
                // Unlike the insert log, the query text is not added here.
                Log.Write("log", ex.Message + " : (Error) : DeleteActivateRecordDB() in ActivateRecordVM.cs");
                return false;
            }
            finally
            {
                db.DbClose();
            }
            return true;
        }
    }
}
