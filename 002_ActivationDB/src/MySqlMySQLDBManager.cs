/*
 * Extends MySQLDB with instance helpers that build schema-change and insert statements. Failures
 * are reported in message boxes instead of the log, and most helpers return a bool. Most of them
 * call DbConnect, DbOpen, DbCommand and DbClose on this same object, so they overwrite the
 * inherited conn and cmd fields. CheckExistColumnInMySQLDB works on a separate MySQLDB instead.
 * Exists, CreateNewDatabase, DeleteDatabase, CreateNewTable, AttachDatabase and ExecuteSqlScript
 * open their own MySqlConnection and close it in finally. In DeleteDatabase and CreateNewTable,
 * Open comes before the try, so a failed connection reaches the caller as an exception.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using MySql.Data.MySqlClient;
using System.IO;

namespace ActivationDB
{
    public class MySqlMySQLDBManager : MySQLDB
    {
        /// <summary>
        /// Errors from connect or open are shown only in a message box and are not logged here. A
        /// false from DbCommand, which logs its failures instead of throwing, is returned as is.
        /// </summary>
        public bool SendQueryToMySQLDB(string inputQuery)
        {
            bool result = false;
            string query = inputQuery;
            try
            {
                if (base.DbConnect())
                {
                    base.DbOpen();
                    result = base.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                MessageBox.Show(e.Message, "Error : SendQueryToMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                // Closes the inherited connection even when DbConnect or DbOpen threw. The caller
                // still gets false from the catch.
                base.DbClose();
            }

            return result;
        }

        /// <summary>
        /// MySqlMySQLDB 에 해당 테이블에 컬럼이 없을 시 생성
        /// </summary>
        public bool CheckExistColumnInMySQLDB(string tableName, string columnName, string dataType)
        {
            bool result = false;
            string query = "";
            // A separate object, so this instance's conn and cmd fields are left as they were by
            // earlier calls.
            MySQLDB db = new MySQLDB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // Same nested text as the static CreateColumn. For "t", "c" and "INT" it ends
                    // with "ALTER TABLE t ADD c INT DEFAULT NULL END END ".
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
                MessageBox.Show(e.Message, "Error : CheckExistColumnInMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// MySqlMySQLDB 테이블의 기존 컬럼명을 변경
        /// </summary>
        public bool ChangeColumnNameInMySQLDB(string tableName, string oldColumnName, string newColumnName)
        {
            bool result = false;
            string query = "";
            try
            {
                if (base.DbConnect())
                {
                    base.DbOpen();
                    // For "t", "a" and "b" the statement renames column a of t to b, guarded by a
                    // lookup of a in INFORMATION_SCHEMA.COLUMNS.
                    query = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + tableName + "' AND COLUMN_NAME = '" + oldColumnName + "') ";
                    query += "EXEC sp_rename '" + tableName + "." + oldColumnName + "', '" + newColumnName + "', 'COLUMN' ";

                    result = base.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                MessageBox.Show(e.Message, "Error : ChangeColumnNameInMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                base.DbClose();
            }

            return result;
        }

        /// <summary>
        /// MySqlMySQLDB의 데이터 베이스 테이블을 생성
        /// </summary>
        public bool CreateTableInMySQLDB(string tableName, string tableColumns)
        {
            bool result = false;
            string query = "";
            try
            {
                if (base.DbConnect())
                {
                    base.DbOpen();
                    // The guard looks the name up in sysobjects. tableColumns is placed verbatim
                    // between the parentheses, so "id INT, v INT" gives "CREATE TABLE
                    // [mySqlDBo].[t] (id INT, v INT) END ".
                    query = "IF NOT EXISTS(SELECT * FROM sysobjects WHERE name = '" + tableName + "') ";
                    query += "BEGIN ";
                    query += "CREATE TABLE [mySqlDBo].[" + tableName + "] ";
                    query += "(";
                    query += tableColumns;
                    query += ") ";
                    query += "END ";

                    result = base.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                MessageBox.Show(e.Message, "Error : CreateTableInMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                base.DbClose();
            }

            return result;
        }

        /// <summary>
        /// MySqlMySQLDB의 SystemConfig 테이블에 기존의 데이타가 없으면 추가
        /// </summary>
        public bool InsertNewSystemConfigToMySQLDB(string tableName, string data1, string data2)
        {
            bool result = false;
            string query = "";
            try
            {
                if (base.DbConnect())
                {
                    base.DbOpen();

                    // Null becomes empty, and both values pass through MySqlHelper.EscapeString
                    // before being wrapped in single quotes.
                    string name = MySqlHelper.EscapeString(data1 ?? string.Empty);
                    string value = MySqlHelper.EscapeString(data2 ?? string.Empty);

                    // The existence check reads mySqlDBo.tableName, while the insert names
                    // tableName alone. The row is inserted only when that name is absent.
                    query = "IF NOT EXISTS (SELECT * FROM mySqlDBo." + tableName + " WHERE system_configure_name = '" + name + "' ) ";
                    query += "BEGIN ";
                    query += "INSERT INTO " + tableName + " ";
                    query += "(system_configure_name, system_configure_value) VALUES ('" + name + "', '" + value + "') ";
                    query += "END";

                    // A false from DbCommand is passed on to the caller. The finally block still
                    // closes the connection before the early return.
                    if (!base.DbCommand(query))
                        return false;
                    result = true;
                }
            }
            catch (Exception e)
            {
                result = false;
                MessageBox.Show(e.Message, "Error : InsertNewSystemConfigToMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                base.DbClose();
            }

            return result;
        }

        /// <summary>
        /// CompanyInfo 테이블에 기존의 데이타가 없으면 추가
        /// </summary>
        public bool InsertNewCompanyRecordToMySQLDB(string tableName, string data1, string data2)
        {
            bool result = false;
            string query = "";
            try
            {
                if (base.DbConnect())
                {
                    base.DbOpen();

                    string name = MySqlHelper.EscapeString(data1 ?? string.Empty);
                    string value = MySqlHelper.EscapeString(data2 ?? string.Empty);

                    // Guarded insert keyed on company_info_name. The escaped name and value go
                    // into the VALUES list in that order.
                    query = "IF NOT EXISTS(SELECT * FROM " + tableName + " WHERE company_info_name = '" + name + "' ) ";
                    query += "BEGIN ";
                    query += "INSERT INTO " + tableName + " ";
                    query += "(company_info_name, company_info_value )VALUES ('" + name + "', '" + value + "')";
                    query += "END";

                    result = base.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                MessageBox.Show(e.Message, "Error : InsertNewCompanyRecordToMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                base.DbClose();
            }

            return result;
        }

        /// <summary>
        /// The tableName argument is used as the database name, and tableColumns is not used in the
        /// statement.
        /// </summary>
        public bool CreateDatabaseInMySQLDB(string tableName, string tableColumns)
        {
            bool result = false;
            string query = "";
            try
            {
                if (base.DbConnect())
                {
                    base.DbOpen();
                    // Each backtick in the name is doubled inside the backtick quotes, e.g. a`b
                    // gives "CREATE DATABASE IF NOT EXISTS `a``b` ". IF NOT EXISTS means an
                    // existing database is not treated as an error.
                    query = "CREATE DATABASE IF NOT EXISTS `" + tableName.Replace("`", "``") + "` ";

                    result = base.DbCommand(query);
                }
            }
            catch (Exception e)
            {
                result = false;
                MessageBox.Show(e.Message, "Error : checkExistColumnInMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                base.DbClose();
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the count is exactly 1. Any exception shows a message box and
        /// leaves false, so false covers both a missing database and a failed lookup.
        /// </summary>
        public bool Exists(string mySqlDBname)
        {
            bool exists = false;
            MySqlConnection conn = new MySqlConnection();
            // Uses Global.DbRmoteConnect, not the string that DbConnect builds into
            // REMOTE_CONNECT_INFO.
            conn.ConnectionString = Global.DbRmoteConnect;
            try
            {
                conn.Open();
                MySqlCommand cmd = new MySqlCommand("SELECT COUNT(name) FROM sysdatabases WHERE name = @MySQLDBName", conn);
                // The name is sent as a parameter, so its characters never become part of the SQL
                // text.
                cmd.Parameters.AddWithValue("@MySQLDBName", mySqlDBname);
                exists = Convert.ToInt32(cmd.ExecuteScalar()) == 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Exists", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                conn.Close();
            }
            return exists;
        }

        /// <summary>
        /// Returns true whenever no exception occurs. The scalar comparison stored in exists has no
        /// effect on the result.
        /// </summary>
        public bool CreateNewDatabase(string mySqlDBname)
        {
            bool exists;
            try
            {
                //1. 커넥션 객체 생성
                string connectionString = "Data Source=" + Global.DbServer + ";UserId=" + Global.DbID + ";PWD=" + Global.DbPwd;
                MySqlConnection conn = new MySqlConnection(connectionString);
                //2. 데이터베이스 생성 쿼리
                string query = "CREATE DATABASE " + mySqlDBname;

                // Open is inside the outer try, so a connection failure reaches the outer catch
                // and returns false.
                conn.Open();
                //3. 데이터베이스 생성
                try
                {
                    MySqlCommand cmd = new MySqlCommand(query, conn);
                    exists = Convert.ToInt32(cmd.ExecuteScalar()) == 1;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error : CreateNewDatabase", MessageBoxButton.OK, MessageBoxImage.Hand);
                    // The inner finally closes the connection before this false is returned.
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : CreateNewDatabase", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns true unless executing the command throws. An exception from Open is not caught
        /// here and reaches the caller.
        /// </summary>
        public bool DeleteDatabase(string mySqlDBname)
        {
            bool exists;
            MySqlConnection conn = new MySqlConnection();
            string connectionString = Global.DbRmoteConnect;
            conn.ConnectionString = connectionString;
            // The name is placed between square brackets as given; any characters it contains go
            // straight into the statement.
            string query = "DROP DATABASE [" + mySqlDBname + "]";

            conn.Open();
            try
            {
                MySqlCommand cmd = new MySqlCommand(query, conn);
                exists = Convert.ToInt32(cmd.ExecuteScalar()) == 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : DeleteDatabase", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            finally
            {
                conn.Close();
            }

            return true;
        }

        /// <summary>
        /// Runs a three-statement batch on one connection: it creates a version table, adds a
        /// primary key on Version, and inserts a row with version 0. Errors are only shown in a
        /// message box, and the method returns nothing.
        /// </summary>
        public void CreateNewTable(string mySqlDBname)
        {
            bool exists;
            MySqlConnection conn = new MySqlConnection();
            string connectionString = Global.DbRmoteConnect;
            conn.ConnectionString = connectionString;
            string query = @"
                CREATE TABLE AAASchemaVersion 
                (
                    Version         int             NOT NULL,
                    DateCreated     datetime        NOT NULL,
                    Author          nvarchar(30)    NOT NULL,
                    Notes           nvarchar(MAX)   NULL 
                );

                ALTER TABLE AAASchemaVersion ADD CONSTRAINT PK_Version PRIMARY KEY CLUSTERED
                (
                    Version
                );

                INSERT INTO AAASchemaVersion
                    (Version, DateCreated, Author, Notes)
                VALUES
                    (0, GETDATE(), 'Alex Sample', 'Empty Database')
            ";

            // pooling=false means Close ends the physical connection instead of returning it to
            // the pool.
            conn.ConnectionString += ";pooling=false";
            conn.Open();
            try
            {
                MySqlCommand cmd = new MySqlCommand(query, conn);
                exists = Convert.ToInt32(cmd.ExecuteScalar()) == 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : CreateNewTable", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Uses a connection string fixed in code rather than the Global settings, and reports
        /// errors only in a message box.
        /// </summary>
        public void AttachDatabase()
        {
            MySqlConnection conn = new MySqlConnection();
            string connectionString = @"Data Source=dbhost.example\SQLEXPRESS;Initial Catalog=master;User ID=sa;Pwd=<password>";
            conn.ConnectionString = connectionString;

            try
            {
                conn.Open();
                // Asks the server to create a database from two existing files at fixed paths,
                // attaching them rather than creating new ones.
                MySqlCommand command = new MySqlCommand("CREATE DATABASE Salon ON ( FILENAME = 'C:\\MyMySQLDB.mdf' ), ( FILENAME = 'C:\\MyMySQLDB.ldf' ) FOR ATTACH", conn);
                command.ExecuteScalar();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error ", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Reads the whole file, splits it into batches at GO lines, and runs the non-blank batches
        /// in order on one connection. The first failing batch stops the run; batches already
        /// executed stay applied, since no transaction wraps them. Returns true after a "Complete."
        /// box, or false after an error box.
        /// </summary>
        public virtual bool ExecuteSqlScript(string filename)
        {
            bool error = true;

            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = Global.DbRmoteConnect;
            try
            {
                string script = File.ReadAllText(filename);

                // split script on GO command
                string[] commandStrings = Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline);

                conn.Open();
                int x = 0;

                foreach (string commandString in commandStrings)
                {
                    // Skips empty or whitespace-only pieces, such as the text after a final GO.
                    if (commandString.Trim() != string.Empty)
                    {
                        MySqlCommand cmd = new MySqlCommand(commandString, conn);
                        // The counter counts only executed pieces, while the total counts every
                        // piece. For three pieces with one blank, it prints 0 / 3 and 1 / 3.
                        Console.WriteLine(string.Format("{0} / {1}", x++, commandStrings.Count()));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // The finally block closes the connection before this false is returned.
                error = false;
                MessageBox.Show(ex.Message, "Error : checkExistColumnInMySQLDB", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            finally
            {
                conn.Close();
            }
            // Reached only when every non-blank piece ran without an exception.
            MessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
            return error;
        }

        public bool DoUpdate()
        {
            string tableName = string.Empty;
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : DoUpdate ", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 각종 테이블 생성
        /// </summary>
        public bool CreateAllTables()
        {
            string tableName = string.Empty;
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }

    }
}
