using System;
using System.Data.SqlClient;

namespace ActivationDB
{
    /// <summary>
    /// The SQL Server connection of DBManager and the view models, built from
    /// Global.DbRmoteConnect. Call DbConnect, DbOpen, then DbCommand or a command on conn, then
    /// DbClose.
    /// </summary>
    public class DB
    {
        public static string REMOTE_CONNECT_INFO = "";
        public SqlConnection conn;
        public SqlCommand cmd;

        public bool DbConnect()
        {
            REMOTE_CONNECT_INFO = Global.DbRmoteConnect;
            conn = new SqlConnection(REMOTE_CONNECT_INFO);
            return true;
        }

        public bool DbOpen()
        {
            conn.Open();
            return true;
        }

        /// <summary>
        /// Does nothing when DbConnect never ran, so a finally block can always call it.
        /// </summary>
        public bool DbClose()
        {
            if (conn != null) conn.Close();
            return true;
        }

        /// <summary>
        /// A SQL error is logged with the query and returned as false.
        /// </summary>
        public bool DbCommand(string query)
        {
            try
            {
                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                Log.Write("log", " (Error) : DbCommand() in DB.cs : " + ex.Message + "\r\n" + query);
                return false;
            }
            return true;
        }
    }
}
