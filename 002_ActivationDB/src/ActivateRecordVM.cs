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
        /// The columns SocketServer fills for an activation, named as the ActivateRecord properties.
        /// </summary>
        public static readonly string[] Columns = {
            "SerialNumber", "SnType", "ProcessorID", "BaseboardSN", "MacAddr", "Version", "ActivateCode",
            "ActivatedDate", "Status", "ActivateType", "Description", "StoreName", "OwnerFirstName",
            "OwnerLastName", "Telephone", "Mobile", "Email", "Addr1", "Addr2", "City", "State", "Country", "Zip" };

        public bool AddActivateRecordDB(ActivateRecord activateRecord)
        {
            DB db = new DB();
            string query = "INSERT INTO ActivateRecords ( " + string.Join(", ", Columns) + " ) VALUES ( @" + string.Join(", @", Columns) + " ) ";

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    foreach (string column in Columns)
                        cmd.Parameters.AddWithValue("@" + column, typeof(ActivateRecord).GetProperty(column).GetValue(activateRecord) ?? DBNull.Value);

                    if (cmd.ExecuteNonQuery() == 0) return false;
                }
            }
            catch (Exception ex)
            {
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
            DB db = new DB();
            ActivateRecord activateRecord = null;

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlCommand cmd = new SqlCommand("SELECT * FROM ActivateRecords WHERE SerialNumber = @SerialNumber ", db.conn);
                    cmd.Parameters.AddWithValue("@SerialNumber", serialNumber);

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            activateRecord = new ActivateRecord();
                            activateRecord.ID = Convert.ToInt64(reader["ID"]);
                            foreach (string column in Columns)
                                if (reader[column] != DBNull.Value)
                                    typeof(ActivateRecord).GetProperty(column).SetValue(activateRecord, reader[column]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("log", ex.Message + " : (Error) : GetActivateRecordBySerialNumber() in ActivateRecordVM.cs");
                throw;
            }
            finally
            {
                db.DbClose();
            }
            return activateRecord;
        }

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

                    if (cmd.ExecuteNonQuery() == 0) return false;
                }
            }
            catch (Exception ex)
            {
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
