/*
 * Wraps one MySQL connection and one command, then adds static helpers that build SQL text and run
 * it. DbConnect builds a connection string from the Global settings and creates the connection
 * without opening it. DbOpen, DbCommand, DbExecuteReader and DbClose then act on the conn and cmd
 * fields, so they need that order. DbConnect, DbOpen and DbClose log a MySqlException and rethrow
 * it as a plain Exception, while DbCommand logs it and returns false. Each static helper calls
 * DbConnect, DbOpen, DbCommand and DbClose on a new DB object. It logs any exception together with
 * the query, shows it in a message box, and closes in finally.
 */
using System;
using System.Windows;
using System.Data.SqlClient;
using System.Windows.Documents;
using System.Windows.Controls;

using System.Net.Mail;
using MySql.Data.MySqlClient;

namespace ActivationDB
{
    public class MySQLDB
    {
        /// <summary>
        /// Static, so every instance shares it, and each DbConnect call overwrites it with the
        /// string from the current Global values.
        /// </summary>
        public static string REMOTE_CONNECT_INFO = "";
        /// <summary>
        /// Null until DbConnect runs, so DbOpen, DbCommand and DbClose need DbConnect first.
        /// Otherwise the null access is not a MySqlException and is not caught by their handlers.
        /// </summary>
        public MySqlConnection conn;
        /// <summary>
        /// Replaced on every DbCommand call. DbExecuteReader executes whichever command was stored
        /// last.
        /// </summary>
        public MySqlCommand cmd;


        /// <summary>
        /// Returns true or throws; it never returns false, because flag is set right after the
        /// constructor. No server contact happens here, since the connection is only created.
        /// </summary>
        public bool DbConnect()
        {
            bool flag = false;
            try
            {
                /* IP 등록하는 곳*/
                REMOTE_CONNECT_INFO = "user=" + Global.DbID + ";password=" + Global.DbPwd + ";server=" + Global.DbServer + ";port=" + Global.DbPort + ";database=" + Global.DbName;
                this.conn = new MySqlConnection(REMOTE_CONNECT_INFO);

                flag = true;
            }
            catch (MySqlException ex)
            {
                string err = "Connection Error : ";
                err += ex.Message;
                Log.Write("log", "(Error) : DbConnect() in DB.cs : " + err);
                // The new Exception carries only the prefixed message text, so callers catching
                // Exception see "Connection Error : ..." rather than the MySqlException type.
                throw new Exception(err);
            }
            finally { }
            return flag;
        }

        /// <summary>
        /// Opens the connection created by DbConnect. It returns true or throws, and any failure is
        /// logged before the rethrow.
        /// </summary>
        public bool DbOpen()
        {
            bool flag = false;
            try
            {
                this.conn.Open();
                flag = true;
            }
            catch (MySqlException ex)
            {
                string err = "Open Error : ";
                err += ex.Message;
                Log.Write("log", "(Error) : DbOpen() in DB.cs : " + err);
                throw new Exception(err);
            }
            finally { }
            return flag;
        }

        /// <summary>
        /// Returns true or throws. The static helpers call it from finally, so it also runs after a
        /// failed connect or open.
        /// </summary>
        public bool DbClose()
        {
            bool flag = false;
            try
            {
                this.conn.Close();
                flag = true;
            }
            catch (MySqlException ex)
            {

                string err = "Close Error : ";
                err += ex.Message;
                Log.Write("log", " (Error) : DbClose() in DB.cs : " + err);
                throw new Exception(err);
            }
            finally { }
            return flag;
        }
        
        /// <summary>
        /// Unlike the other instance methods, a MySqlException here is logged with the full query
        /// and turned into a false return instead of an exception. Other exception types still
        /// propagate to the caller.
        /// </summary>
        public bool DbCommand(string query)
        {
            bool flag = false;
            string err = null;
            try
            {
                // Kept in the field so that a following DbExecuteReader call can run the same text
                // again as a reader.
                this.cmd = new MySqlCommand(query, this.conn);
                int aa = this.cmd.ExecuteNonQuery();
                flag = true;
            }
            catch (MySqlException ex)
            {
                err = "SQL Exception Error! : DB Command ...\r\n\r\n " + ex.Message.ToString() + "\r\n\r\n\r\n" + query;
                Log.Write("log", " (Error) : DbCommand() in DB.cs : " + err);
                flag = false;
            }
            finally { }
            return flag;
        }

        /// <summary>
        /// Executes the command stored by the last DbCommand, so that query runs a second time. On
        /// a MySqlException it logs, shows a message box and returns null, so callers must check
        /// for null before reading.
        /// </summary>
        public MySqlDataReader DbExecuteReader()
        {
            MySqlDataReader reader = null;
            try
            {
                reader = this.cmd.ExecuteReader();
            }
            catch (MySqlException e1)
            {
                Log.Write("log", "(Error) : DbExecuteReader() in DB.cs : " + e1.Message);
                MessageBox.Show(e1.Message, "SQL Excute Error");
            }
            finally { }
            return reader;
        }


         //////////////////////////////////////////
        ////////   STATIC Function     ///////////
       //////////////////////////////////////////
        /// <summary>
        /// MySQLDB 에 쿼리문을 보내서 명령을 실행한다.
        /// </summary>
        /// <param name="inputQuery"> SQL Query</param>
        /// <returns>성공은 true, 실패는 false</returns>
        public static bool ExcuteQuery(string inputQuery)
        {
            // False unless DbCommand reports success, since the catch and the skipped branch both
            // leave it false.
            bool result = false;
            string query = inputQuery;
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    // The bool from DbOpen is ignored; only a thrown failure skips the command and
                    // reaches the catch.
                    db.DbOpen();
                    // result is the value returned by DbCommand, so an SQL error gives false.
                    result = db.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                Log.Write("log", "(Error) : ExcuteQuery() in DB.cs : " + e.Message + "\nQuery : " + query);
                MessageBox.Show(e.Message, "Error : createOrderToDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                // Runs whether the try finished, threw during connect or open, or skipped the
                // branch.
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// MySQLDB 특정 Table에 Column이 없을 때 생성해준다. Data Type에 맞는 자료형을 넣도록 한다.  ******
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="columnName">Column Name</param>
        /// <param name="dataType">Will Insert Data Type (DataType에 맞는 자료형을 넣어라)</param>
        /// <returns>성공은 true, 실패는 false</returns>
        public static bool CreateColumn(string tableName, string columnName, string dataType)
        {
            bool result = false;
            string query = "";
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // With tableName "t", columnName "c" and dataType "INT", the pieces join to
                    // "IF EXISTS(...'t') BEGIN IF NOT EXISTS(...'t' AND COLUMN_NAME = 'c') BEGIN
                    // ALTER TABLE t ADD c INT DEFAULT NULL END END ". The two END words close the
                    // nested blocks in reverse order.
                    query = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + tableName + "' ) BEGIN ";
                    query += "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + tableName + "' AND COLUMN_NAME = '" + columnName + "') BEGIN ";
                    query += "ALTER TABLE " + tableName + " ";
                    query += "ADD " + columnName + " " + dataType + " DEFAULT NULL ";
                    query += "END ";
                    query += "END ";

                    result = db.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                Log.Write("log", "(Error) : CreateColumn() in DB.cs : " + e.Message + "\nQuery : " + query);
                MessageBox.Show(e.Message, "Error : CreateColumn", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// MySQLDB 특정 Table의 기존 Column Name을 수정해준다.       ******
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="oldColumnName">Old Column Name</param>
        /// <param name="newColumnName">New Column Name</param>
        /// <returns>성공은 true, 실패는 false</returns>
        public static bool ChangeColumnNameInDB(string tableName, string oldColumnName, string newColumnName)
        {
            bool result = false;
            string query = "";
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // With "t", "a" and "b", the text becomes "IF EXISTS(...'t' AND COLUMN_NAME =
                    // 'a') EXEC sp_rename 't.a', 'b', 'COLUMN' ", so the rename runs only when the
                    // old column is found.
                    query = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + tableName + "' AND COLUMN_NAME = '" + oldColumnName + "') ";
                    query += "EXEC sp_rename '" + tableName + "." + oldColumnName + "', '" + newColumnName + "', 'COLUMN' ";

                    result = db.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                Log.Write("log", "(Error) : ChangeColumnNameInDB() in DB.cs : " + e.Message + "\nQuery : " + query);
                MessageBox.Show(e.Message, "Error : ChangeColumnNameInDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// SystemConfigurations 테이블에 기존의 데이타가 없으면 추가해준다.
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="data1">Inserted Name</param>
        /// <param name="data2">Inserted Value</param>
        /// <returns>성공은 true, 실패는 false</returns>
        public static bool CheckExistSystemConfigInDB(string tableName, string data1, string data2)
        {
            bool result = false;
            string query = "";
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // A null argument becomes an empty string, and each single quote is doubled so
                    // that it stays inside the quoted literal, e.g. it's becomes it''s.
                    string name = (data1 ?? string.Empty).Replace("'", "''");
                    string value = (data2 ?? string.Empty).Replace("'", "''");

                    // With tableName "cfg", name "k" and value "v", the insert of ('k', 'v') runs
                    // only when no row in cfg already has system_configure_name 'k', so repeated
                    // calls keep one row per name.
                    query = "IF NOT EXISTS(SELECT * FROM " + tableName + " WHERE system_configure_name = '" + name + "' ) ";
                    query += "BEGIN ";
                    query += "INSERT INTO " + tableName + " ";
                    query += "(system_configure_name, system_configure_value )";
                    query += "VALUES ('" + name + "', '" + value + "')";
                    query += "END";

                    result = db.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                Log.Write("log", "(Error) : CheckExistSystemConfigInDB() in DB.cs : " + e.Message + "\nQuery : " + query);
                MessageBox.Show(e.Message, "Error : CheckExistSystemConfigInDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// CompanyInfo 테이블에 기존의 데이타가 없으면 추가해준다.
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="data1">Inserted Name</param>
        /// <param name="data2">Inserted Value</param>
        /// <returns>성공은 true, 실패는 false</returns>
        public static bool CheckExistCompanyInfoInDB(string tableName, string data1, string data2)
        {
            bool result = false;
            string query = "";
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string name = (data1 ?? string.Empty).Replace("'", "''");
                    string value = (data2 ?? string.Empty).Replace("'", "''");

                    // Same guarded insert as the system configuration helper, keyed on
                    // company_info_name instead, so an existing name leaves its stored value
                    // unchanged.
                    query = "IF NOT EXISTS(SELECT * FROM " + tableName + " WHERE company_info_name = '" + name + "' ) ";
                    query += "BEGIN ";
                    query += "INSERT INTO " + tableName + " ";
                    query += "(company_info_name, company_info_value )";
                    query += "VALUES ('" + name + "', '" + value + "')";
                    query += "END";

                    result = db.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                Log.Write("log", "(Error) : CheckExistCompanyInfoInDB() in DB.cs : " + e.Message + "\nQuery : " + query);
                MessageBox.Show(e.Message, "Error : CheckExistCompanyInfoInDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }



    }
}
