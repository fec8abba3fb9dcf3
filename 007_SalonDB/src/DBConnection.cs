/*
 * Wraps one SQL Server connection and the most recent command for callers that work in a set
 * order. DbConnect builds the connection, DbOpen opens it, DbCommand creates and runs a command
 * and keeps it, DbExecuteReader opens a reader on that kept command, and DbClose closes the
 * connection. SQL errors from commands are shown in a message box and become a false or null
 * result, while SQL errors during open and close are rethrown with a prefix.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data.Common;
using System.Data.SqlClient;


namespace SalonDB
{
    public class DB
    {
        public SqlConnection conn;
        /// <summary>
        /// Each DbCommand call replaces this field, and DbExecuteReader uses it, so a reader always
        /// runs the latest command.
        /// </summary>
        SqlCommand cmd;

        /// <summary>
        /// Only creates the connection from Global.DB_REMOTE_CONNECT_INFO and does not open it, so
        /// DbOpen must follow before any command.
        /// </summary>
        public bool DbConnect()
        {
            bool result = false;

            try
            {
				conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);

            }
            catch (SqlException ex)
            {
                throw new Exception("Connection Error:" + ex.Message);
            }

            result = true;
            return result;
        }

        public bool DbOpen()
        {
            bool result = false;
            try
            {
                conn.Open();
                result = true;
            }
            catch (SqlException ex)
            {
                throw new Exception("Open Error:" + ex.Message);
            }
            return result;
        }

        public bool DbClose()
        {
            bool result = false;

            try
            {
                // Returns false when no connection was created, so a finally block that calls
                // DbClose before DbConnect has run does not throw.
                if (conn != null) 
                { 
                    conn.Close(); 
                    result = true;
                } 
            }
            catch (SqlException ex)
            {
                throw new Exception("Close Error:" + ex.Message);
            }

            return result;
        }

        public bool DbCommand(string query)
        {
            bool result = false;

            try
            {
                cmd = new SqlCommand(query, conn);
                cmd.ExecuteNonQuery();
                result = true;
            }
            catch (SqlException ex)
            {
                MessageBox.Show("SQL Exception Error! : DB Command ...\r\n\r\n " + ex.Message + "\r\n\r\n\r\n" + query, "Error : DbCommand ", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false ;
            }

            return result;
        }

        /// <summary>
        /// Only SqlException is caught, so other failures, such as running a command before DbOpen,
        /// reach the caller.
        /// </summary>
        public bool DbCommand(string query, params SqlParameter[] parameters)
        {
            bool result = false;

            try
            {
                cmd = new SqlCommand(query, conn);
                if (parameters != null)
                    cmd.Parameters.AddRange(parameters);
                cmd.ExecuteNonQuery();
                result = true;
            }
            catch (SqlException ex)
            {
                MessageBox.Show("SQL Exception Error! : DB Command ...\r\n\r\n " + ex.Message + "\r\n\r\n\r\n" + query, "Error : DbCommand ", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// On a SqlException it returns null after showing the message. A caller that then calls
        /// Read on it throws and ends up in its own catch block.
        /// </summary>
        public SqlDataReader DbExecuteReader()
        {
            SqlDataReader dbReader = null;
            try
            {

                dbReader = cmd.ExecuteReader();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "SQL Excute Error");
            }
            return dbReader;
        }
    
    }

	/// <summary>
	/// A plain holder for a server name and an instance name, with no behaviour of its own.
	/// </summary>
	public class DBServer
	{
		public string Name;
		public string Instance;
	}
}
