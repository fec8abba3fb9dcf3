/*
 * Wraps SQL Server maintenance on top of the inherited DB connection: creating databases, tables
 * and columns with conditional T-SQL, inserting configuration rows, running script files,
 * bulk-copying rows, finding server instances, and applying version upgrades. Most instance
 * methods follow one pattern: DbConnect, DbOpen, DbCommand, then DbClose in a finally block, with
 * any exception shown in a message box and turned into a false result. Exists, CreateNewDatabase
 * and DeleteDatabase work differently: each opens its own SqlConnection to master, built from the
 * Global server settings. DoUpdate runs Do_2_0_0 and then Do_3_0_0, which build on
 * CreateTableInDB, InsertNewSystemConfigToDB and the model classes' CreateTable and UpdateTable.
 * CreateAllTables builds the full table set for a new database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;
using MySql.Data.Types;
using System.Data;
using System.Windows;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.IO;

using System.Data.Common;
using System.Data.Sql;
using System.Management;
using Microsoft.Win32;
using System.Collections.ObjectModel;

namespace SalonDB
{
    /// <summary>
    /// Most methods call DbConnect, DbOpen, DbCommand, DbClose and the conn field on this same
    /// instance, so those calls share the inherited connection state. CheckExistColumnInDB and the
    /// master-database methods are the exceptions.
    /// </summary>
    public class DBManager :DB
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' T-SQL literal; for
        /// example O'Brien becomes O''Brien. A null value is returned as null, which C# string
        /// concatenation then adds as empty text.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles every closing bracket so the value can sit inside [...] as a T-SQL identifier;
        /// for example a]b becomes a]]b. CreateNewDatabase and DeleteDatabase apply it to the
        /// database name.
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// Runs any caller-built statement on the inherited connection. The result is false when
        /// DbConnect fails or when an exception is shown; otherwise it is true as soon as DbCommand
        /// returns, because its return value is not checked here.
        /// </summary>
        public bool SendQueryToDB(string inputQuery)
        {
            bool isSuccess = false;

            try
            {
                if (this.DbConnect() != true)
                    return false;

                // DbOpen must come before DbCommand; the same order is kept in every method that
                // uses the inherited connection.
                this.DbOpen();
                this.DbCommand(inputQuery);
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : SendQueryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // The finally block also runs after the early return when DbConnect fails, so
                // DbClose is reached even for a connection that was never opened.
                this.DbClose();
            }

            return isSuccess;
        }

        /// <summary>
        /// Adds a nullable column only when the table exists and the column does not, so repeated
        /// calls change nothing and still return true. dataType is spliced in as raw type text; for
        /// example ("Customer", "Email", "nvarchar(64)") yields ALTER TABLE Customer ADD Email
        /// nvarchar(64) DEFAULT NULL.
        /// </summary>
        public bool CheckExistColumnInDB(string tableName, string columnName, string dataType)
        {
            bool isSuccess = false;
            string query = string.Empty;

            // Uses a separate DB instance instead of this, so the connection state of this
            // DBManager is left untouched.
            DB db = new DB();

            try
            {
                if (db.DbConnect() != true)
                    return false;

                db.DbOpen();

                // The outer IF skips the whole batch when the table is missing. The inner IF makes
                // the ALTER run only once per column. Both checks match names in
                // INFORMATION_SCHEMA without restricting the schema.
                query = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + tableName + "' ) BEGIN ";
                query += "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + tableName + "' AND COLUMN_NAME = '" + columnName + "') BEGIN ";
                query += "ALTER TABLE " + tableName + " ";
                query += "ADD " + columnName + " " + dataType + " DEFAULT NULL ";
                query += "END ";
                query += "END ";

                db.DbCommand(query);
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : CheckExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }

            return isSuccess;
        }

        /// <summary>
        /// Renames through sp_rename with the 'COLUMN' type, and only when the old column exists.
        /// For example (Customer, Phone, PhoneNum) runs sp_rename 'Customer.Phone', 'PhoneNum',
        /// 'COLUMN'. When the rename has already happened, the batch does nothing and the method
        /// still returns true.
        /// </summary>
        public bool ChangeColumnNameInDB(string tableName, string oldColumnName, string newColumnName)
        {
            bool isSuccess = false;
            string query = string.Empty;

            try
            {

                if (DbConnect() != true)
                    return false;

                DbOpen();

                query = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + tableName + "' AND COLUMN_NAME = '" + oldColumnName + "') ";
                query += "EXEC sp_rename '" + tableName + "." + oldColumnName + "', '" + newColumnName + "', 'COLUMN' ";

                DbCommand(query);
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : ChangeColumnNameInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }

            return isSuccess;
        }

        /// <summary>
        /// tableColumns is the full column-definition list that goes between the parentheses, built
        /// the way Do_2_0_0 builds it. The existence check looks at every object name in
        /// sysobjects, so any existing object with that name makes the CREATE TABLE step get
        /// skipped.
        /// </summary>
        public bool CreateTableInDB(string tableName, string tableColumns)
        {
            bool isSuccess = false;
            string query = string.Empty;

            try
            {
                if (DbConnect() != true)
                    return false;

                DbOpen();

                query = "IF NOT EXISTS(SELECT * FROM sysobjects WHERE name = '" + tableName + "') ";
                query += "BEGIN ";
                query += "CREATE TABLE [dbo].[" + tableName + "] ";
                query += "(";
                query += tableColumns;
                query += ") ";
                query += "END ";

                DbCommand(query);
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : CreateTableInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }

            return isSuccess;
        }

        ///////////////////////      system configure        /////////////////////////////////
        public bool InsertNewSystemConfigToDB(string tableName, string data1, string data2)
        {
            // Inserts a name/value pair only when no row already has that system_configure_name.
            // An existing name keeps its stored value, so a second call with a different data2
            // leaves the row unchanged. For example ("systems", "SmtpPort", "587") adds a row only
            // if SmtpPort is absent.
            bool isSuccess = false;
            string query = string.Empty;

            try
            {
                if (DbConnect() != true)
                    return false;

                DbOpen();

                query = "IF NOT EXISTS (SELECT * FROM dbo." + tableName + " WHERE system_configure_name = '" + EscapeSqlLiteral(data1) + "' ) ";
                query += "BEGIN ";
                query += "INSERT INTO " + tableName + " ";
                query += "(system_configure_name, system_configure_value) VALUES ('" + EscapeSqlLiteral(data1) + "', '" + EscapeSqlLiteral(data2) + "') ";
                query += "END";

                // A false result from DbCommand ends the method with false and no message box; the
                // finally block still closes the connection. This check is what lets the upgrade
                // steps stop at the first failed insert.
                if (!DbCommand(query))
                    return false;

                isSuccess = true;

            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : InsertNewSystemConfigToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }

            return isSuccess;
        }

        ///////////////////////      company             /////////////////////////////////
        public bool InsertNewCompanyRecordToDB(string tableName, string data1, string data2)
        {
            // Same insert-if-absent pattern as the system-config insert, keyed on
            // company_info_name. Here the result of DbCommand is ignored, so the method returns
            // true whenever no exception is thrown.
            bool isSuccess = false;
            string query = string.Empty;

            try
            {
                if (DbConnect() != true)
                    return false;

                DbOpen();

                query = "IF NOT EXISTS(SELECT * FROM " + tableName + " WHERE company_info_name = '" + EscapeSqlLiteral(data1) + "' ) ";
                query += "BEGIN ";
                query += "INSERT INTO " + tableName + " ";
                query += "(company_info_name, company_info_value )VALUES ('" + EscapeSqlLiteral(data1) + "', '" + EscapeSqlLiteral(data2) + "')";
                query += "END";

                DbCommand(query);
                isSuccess = true;

            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : InsertNewCompanyRecordToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }

            return isSuccess;
        }


        /// <summary>
        /// Handles SqlBulkCopy.SqlRowsCopied. With NotifyAfter set to 50 it fires after each full
        /// block of 50 rows and prints the running total; a 120-row copy prints 50 and 100 but not
        /// 120.
        /// </summary>
        private static void OnSqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            Console.WriteLine("Copied {0} so far...", e.RowsCopied);
        }

        /// <summary>
        /// Helper method to build connection string
        /// </summary>
        private static string GetConnectionString()
        {
            // Builds a Windows-authentication connection string for the default instance on the
            // local machine, with a fixed initial catalog.
            return "Data Source=(local); "
                   + " Integrated Security=true;"
                   + "Initial Catalog=AdventureWorks;";
        }

        /// <summary>
        /// Counts the rows in the fixed destination table, streams a fixed three-column SELECT
        /// through SqlBulkCopy into that table on the same inherited connection, then counts again
        /// and prints the difference to the console.
        /// </summary>
        public bool ImportSqlFileToDB(string tableName, string tableColumns)
        {
            bool isSuccess = false;

            try
            {
                if (this.DbConnect() != true)
                    return false;

                this.DbOpen();

                // Get the source row count
                SqlCommand cmd = new SqlCommand(
                    "SELECT COUNT(*) FROM dbo.BulkCopyDemoMatchingColumns;", this.conn);
                // cmd is kept and run again after the copy, so countEnd - countStart is the number
                // of rows added; for example 10 before and 514 after prints 504. ExecuteScalar's
                // result is converted with ToInt32 and then widened to long.
                long countStart = System.Convert.ToInt32(cmd.ExecuteScalar());
                Console.WriteLine("NotifyAfter Sample");
                Console.WriteLine("Starting row count = {0}", countStart);

                // Get data from the source table as a SqlDataReader. 

                SqlCommand sqlCommand =
                    new SqlCommand("SELECT ProductID, Name, ProductNumber "
                        + "FROM Production.Product;", this.conn);
                // The reader holds the connection open until it is closed in the inner finally
                // block; closing it there lets the second count on cmd run on the same connection.
                SqlDataReader reader = sqlCommand.ExecuteReader();

                // Get the SqlBulkCopy object. Add an event handler and set 
                // NotifyAfter to 50 so that we only process this event every
                // 50 rows.
                using (SqlBulkCopy bulkCopy =
                           new SqlBulkCopy(this.conn))
                {
                    // Define the target table 
                    bulkCopy.DestinationTableName =
                        "dbo.BulkCopyDemoMatchingColumns";

                    // The event to use with NotifyAfter and SqlRowsCopied
                    bulkCopy.SqlRowsCopied +=
                        new SqlRowsCopiedEventHandler(OnSqlRowsCopied);
                    bulkCopy.NotifyAfter = 50;

                    // Write to the destination table by using the 
                    // IDataReader returned by the SqlCommand.
                    try
                    {
                        // A failure inside WriteToServer is written to the console and rethrown, so
                        // the outer method shows a message box and returns false.
                        bulkCopy.WriteToServer(reader);
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine(err.Message);
                        throw;
                    }
                    finally
                    {
                        // Close the SqlDataReader. The SqlBulkCopy
                        // object is automatically closed at the end
                        // of the using block.
                        reader.Close();
                    }
                }

                // Get the destination row count. The rowcount should match the
                // SqlBulkCopy.SqlRowsCopied event row count.
                long countEnd = System.Convert.ToInt32(
                    cmd.ExecuteScalar());
                Console.WriteLine("Ending row count = {0}", countEnd);
                Console.WriteLine("{0} rows were added.", countEnd - countStart);
                Console.WriteLine("Press Enter to finish.");
                Console.ReadLine();

                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.DbClose();
            }

            return isSuccess;
        }

        public static void ImportSqlFileBySqlCmd()
        {
            // The script runs as one batch with no GO splitting. Errors are written to the console
            // and shown in a message box; the caller gets no result.
            string script = File.ReadAllText(@"C:\inserts.sql");

            // The using block disposes the connection on every path. cmd.Connection is this same
            // object, so no separate Close is needed.
            using (SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
            {
                var cmd = new SqlCommand(script, conn);

                try
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();

                }
                catch (Exception err)
                {
                    Console.WriteLine(err.Message);
                    MessageBox.Show(err.Message, "Error : ImportSqlFileBySqlCmd", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// The tableName argument is used as the database name and is bracketed as-is. The N''
        /// prefix makes the lookup value a Unicode literal. The database is created only when
        /// sys.databases has no row with that name, so a second call does nothing and returns true.
        /// </summary>
        public bool CreateDatabaseInDB(string tableName, string tableColumns)
        {
            bool isSuccess = false;
            string query = string.Empty;

            try
            {
                if (this.DbConnect() != true)
                    return false;

                this.DbOpen();

                query = "IF NOT EXISTS(SELECT * FROM sys.databases WHERE name = N'" + tableName + "') BEGIN ";
                query += "CREATE DATABASE [" + tableName + "] ";
                query += "END ";

                this.DbCommand(query);
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.DbClose();
            }

            return isSuccess;
        }

        /// <summary>
        /// The values are OK = 0, NotConnect = 1 and NoDatabase = 2; the last two come from
        /// implicit numbering. Exists is the method that returns them.
        /// </summary>
        public enum eDBResult
        {
            OK = 0,
            NotConnect,
            NoDatabase
        }

        /// <summary>
        /// Opens master on port 18033. Only a login failure whose message matches this exact text
        /// for the user sa maps to NotConnect; every other exception maps to NoDatabase. A query
        /// that finds no database of that name returns NoDatabase, else OK.
        /// </summary>
        public DBManager.eDBResult Exists(string dbname)
        {
            // The comma form "server,18033" selects the TCP port explicitly, which the other
            // master connections in this class do not do.
            SqlConnection conn = new SqlConnection();
            string connStr = "Data Source=" + Global.DB_SERVER + ",18033;" + "Initial Catalog=master;User ID=" + Global.DB_ID + ";Pwd=" + Global.DB_PWD;

            conn.ConnectionString = connStr;

            try
            {
                conn.Open();

                string cmdStr = "SELECT COUNT(name) FROM sys.databases WHERE name = @DBName";
                SqlCommand cmd = new SqlCommand(cmdStr, conn);
                cmd.Parameters.AddWithValue("@DBName", dbname);
                // The 10-second timeout applies to the count query only, not to conn.Open.
                cmd.CommandTimeout = 10;

                // COUNT(name) is 0 when no database matches. Any other count falls through, after
                // the finally block closes the connection, to the OK return.
                int numDb = Convert.ToInt32(cmd.ExecuteScalar());
                if (numDb == 0)
                    return DBManager.eDBResult.NoDatabase;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : Exists", MessageBoxButton.OK, MessageBoxImage.Error);
                if (err.Message == "Login failed for user 'sa'.")
                    return DBManager.eDBResult.NotConnect;

                // 찾는 DB없음
                return DBManager.eDBResult.NoDatabase;
            }
            finally
            {
                // Runs on every path, including the early NoDatabase return and both returns from
                // the catch block.
                conn.Close();
            }

            return DBManager.eDBResult.OK;
        }

        // 새로운 DB
        public bool CreateNewDatabase(string dbname)
        {
            // Connects to master through Global.DB_SERVER with the default port, using the same
            // account as Exists.
            SqlConnection conn = new SqlConnection();
            string connStr = "Data Source=" + Global.DB_SERVER + ";Initial Catalog=master;User ID=" + Global.DB_ID + ";Pwd=" + Global.DB_PWD;
            conn.ConnectionString = connStr;
            String createDB = "CREATE DATABASE [" + EscapeSqlIdentifier(dbname) + "]";
            // Open is called outside the try block, so a failure to connect reaches the caller as
            // an exception instead of a message box and a false result.
            conn.Open();

            try
            {
                // CREATE DATABASE returns no row, so ExecuteScalar yields null and Convert.ToInt32
                // turns that into 0. Success is judged only by the absence of an exception.
                int i = Convert.ToInt32(
                    new SqlCommand(createDB, conn).ExecuteScalar());
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : CreateNewDatabase", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                conn.Close();
            }

            return true;
        }

        // DB 삭제
        public bool DeleteDatabase(string dbname)
        {
            SqlConnection conn = new SqlConnection();
            string connStr = "Data Source=" + Global.DB_SERVER + ";Initial Catalog=master;User ID=" + Global.DB_ID + ";Pwd=" + Global.DB_PWD;
            conn.ConnectionString = connStr;
            // The name is bracketed and escaped the same way as in CreateNewDatabase. As there,
            // Open comes before the try block, so a connection failure is thrown to the caller.
            String dropDB = "DROP DATABASE [" + EscapeSqlIdentifier(dbname) + "]";

            conn.Open();

            try
            {
                int i = Convert.ToInt32(new SqlCommand(dropDB, conn).ExecuteScalar());
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : DeleteDatabase", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                conn.Close();
            }

            return true;
        }

        /// <summary>
        /// Runs one batch on Global.DB_REMOTE_CONNECT_INFO. The batch creates a schema-version
        /// table, makes Version its clustered primary key, and seeds a row with version 0 and the
        /// current server time. Errors are shown in a message box only, and the caller gets no
        /// result.
        /// </summary>
        public void CreateNewTable(string dbname)
        {
            SqlConnection conn = new SqlConnection();
            string connStr = Global.DB_REMOTE_CONNECT_INFO;

            conn.ConnectionString = connStr;
            string createTable = @"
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
                    (0, GETDATE(), 'Jane Roe', 'Empty Database')
            ";

            // Appending pooling=false means Close ends the physical connection instead of
            // returning it to the pool. Open is again outside the try block.
            conn.ConnectionString += ";pooling=false";

            conn.Open();

            try
            {
                int i = Convert.ToInt32(
                    new SqlCommand(createTable, conn).ExecuteScalar());
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : CreateNewTable", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Attaches a database named Salon from fixed data and log file paths with CREATE DATABASE
        /// ... FOR ATTACH. It uses its own fixed connection string instead of the Global settings,
        /// and on failure shows a message box and returns.
        /// </summary>
        public void AttachDatabase()
        {
            SqlConnection conn = new SqlConnection();
            string connStr = "Data Source=dbhost.example\\SQLEXPRESS;Initial Catalog=master;User ID=sa;Pwd=YOUR_PASSWORD";

            conn.ConnectionString = connStr;

            try
            {
                conn.Open();

                string cmdStr = "CREATE DATABASE Salon ON ( FILENAME = 'C:\\SalonDB.mdf' ), ( FILENAME = 'C:\\SalonDB.ldf' ) FOR ATTACH";
                SqlCommand cmd = new SqlCommand(cmdStr, conn);

                cmd.ExecuteScalar();

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error ", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Reads the whole file, splits it on the text GO, and runs each non-blank piece in order
        /// on one connection with no transaction. A failing piece stops the run, returns false
        /// after a message box, and leaves earlier pieces applied. "Complete." is shown only when
        /// every piece ran.
        /// </summary>
        public virtual bool ExecuteSqlScript(string filename)
        {
            bool isSuccess = true;

            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Global.DB_REMOTE_CONNECT_INFO;

            try
            {
                // The split matches the uppercase substring GO anywhere in the text, not only on
                // separator lines, so a word such as GOAL is also cut at that point. A lowercase
                // go does not split.
                string[] command = System.IO.File.ReadAllText(filename)
                    .Split(new string[] { "GO" }, StringSplitOptions.RemoveEmptyEntries);

                connection.Open();

                var commandNumber = 0;
                foreach (string CommandString in command)
                {
                    if (CommandString.Trim() != String.Empty)
                    {
                        SqlCommand cmd = new SqlCommand(CommandString, connection);
                        // commandNumber counts only the pieces that run, starting at 0, while
                        // Count() includes blank pieces. A file split into three pieces with one
                        // blank prints "0 / 3" and "1 / 3".
                        Console.WriteLine(String.Format("{0} / {1}", commandNumber++, command.Count()));
                        cmd.ExecuteNonQuery();
                    }
                }

            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                connection.Close();
            }

            MessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);

            return isSuccess;
        }

        /// <summary>
        /// Runs the file's whole text as a query on the inherited connection and streams its result
        /// rows into SqlBulkCopy, with the same progress handler as the table-copy overload.
        /// </summary>
        public bool ImportSqlFileToDB(string filename)
        {
            bool isSuccess = false;

            try
            {
                if (DbConnect() != true)
                    return false;

                DbOpen();

                SqlCommand cmd = new SqlCommand(
                    File.ReadAllText(filename), this.conn);
                // The reader stays open across WriteToServer and is closed in the inner finally
                // block, before DbClose runs in the outer one.
                SqlDataReader reader = cmd.ExecuteReader();

                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(conn))
                {
                    // The event to use with NotifyAfter and SqlRowsCopied
                    bulkCopy.SqlRowsCopied += new SqlRowsCopiedEventHandler(OnSqlRowsCopied);
                    bulkCopy.NotifyAfter = 50;

                    // Write to the destination table by using the 
                    // IDataReader returned by the SqlCommand.
                    try
                    {
                        // As above, a bulk-copy error is written to the console and rethrown, so
                        // the method shows a message box and returns false.
                        bulkCopy.WriteToServer(reader);
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine(err.Message);
                        throw;
                    }
                    finally
                    {
                        // Close the SqlDataReader. The SqlBulkCopy
                        // object is automatically closed at the end
                        // of the using block.
                        reader.Close();
                    }
                }

                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
                MessageBox.Show(e.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.DbClose();
            }

            return isSuccess;
        }

        // DB Network Instance
        public ObservableCollection<DBServer> GetSQLNetworkInstances()
        {
            // Returns an empty collection when no server answers, and null when the enumeration
            // throws, unlike the local variant, which still returns its collection after an error.
            var ret = new ObservableCollection<DBServer>();

            try
            {
                // GetDataSources searches the network for SQL Server instances and returns a table
                // with ServerName and InstanceName columns. A default instance has no instance
                // name, and its DBNull value turns into empty text through ToString.
                DataTable instances = SqlDataSourceEnumerator.Instance.GetDataSources();
                foreach (DataRow row in instances.Rows)
                {
                    string serverName = row["ServerName"].ToString();
                    string instanceName = row["InstanceName"].ToString();

                    DBServer dbServer = new DBServer();
                    dbServer.Name = serverName;
                    dbServer.Instance = instanceName;

                    ret.Add(dbServer);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : GetSQLNetworkInstances", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            return ret;
        }

        // DB Local Instance
        public ObservableCollection<DBServer> GetSQLLocalInstances()
        {
            // Returns null when no usable WMI namespace is found or the query matches nothing.
            // After any exception it shows a message box and returns whatever entries were added
            // before the error. Each entry pairs the service name with the instance name taken
            // from it.
            ObservableCollection<DBServer> ret = new ObservableCollection<DBServer>();

            try
            {
                string correctSqlWMINameSpace = GetCorrectWmiNameSpace();
                if (string.Equals(correctSqlWMINameSpace, string.Empty))
                    return null;

                // SQLServiceType = 1 together with the instanceID property selects one row per
                // database-engine service.
                string query = string.Format("select * from SqlServiceAdvancedProperty where SQLServiceType = 1 and PropertyName = 'instanceID'");
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(correctSqlWMINameSpace, query);

                // Get() runs the WMI query here and runs it again in the foreach below, so the
                // count and the loop use separate query results.
                if (managementObjectSearcher.Get().Count == 0)
                    return null;

                string instanceName = string.Empty;
                string serviceName = string.Empty;

                foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                {
                    serviceName = managementObject["ServiceName"].ToString();
                    instanceName = GetInstanceNameFromServiceName(serviceName);

                    DBServer dbServer = new DBServer();
                    dbServer.Name = serviceName;
                    dbServer.Instance = instanceName;

                    ret.Add(dbServer);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : EnumerateSQLInstances", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return ret;
        }

        /// <summary>
        /// Lists the child namespaces under root\Microsoft\sqlserver and appends
        /// ComputerManagement10 when present, otherwise ComputerManagement. For example, with both
        /// present the result is root\Microsoft\sqlserver\ComputerManagement10. An empty string
        /// means neither was found or the listing failed.
        /// </summary>
        private string GetCorrectWmiNameSpace()
        {
            string correctSqlWMINameSpace = @"root\Microsoft\sqlserver";

            List<string> namespaces = new List<string>();

            try
            {
                ManagementClass managementClass = new ManagementClass(new ManagementScope(correctSqlWMINameSpace), new ManagementPath("__namespace"), null);

                foreach (ManagementObject managementObject in managementClass.GetInstances())
                {
                    namespaces.Add(managementObject["Name"].ToString());
                }
            }
            catch (ManagementException err)
            {
                // Only a ManagementException is caught here; it leaves the list empty, so the
                // method returns the empty string. Other exception types propagate to
                // GetSQLLocalInstances, which catches them.
                Console.WriteLine("Exception = " + err.Message);
            }


            if (namespaces.Count > 0)
            {
                if (namespaces.Contains("ComputerManagement10"))
                {
                    correctSqlWMINameSpace += @"\ComputerManagement10";
                }
                else if (namespaces.Contains("ComputerManagement"))
                {
                    correctSqlWMINameSpace += @"\ComputerManagement";
                }
                else
                {
                    correctSqlWMINameSpace = string.Empty;
                }
            }
            else
            {
                correctSqlWMINameSpace = string.Empty;
            }

            return correctSqlWMINameSpace;
        }

        /// <summary>
        /// Returns MSSQLSERVER unchanged, in any letter case, and otherwise returns the text after
        /// the first '$'. For example MSSQL$SQLEXPRESS has '$' at index 5 and length 16, so
        /// Substring(6, 10) gives SQLEXPRESS. Without a '$', IndexOf returns -1 and the whole name
        /// comes back. Null or empty input returns empty text.
        /// </summary>
        private string GetInstanceNameFromServiceName(string serviceName)
        {
            string ret = string.Empty;
            if (!string.IsNullOrEmpty(serviceName))
            {
                if (string.Equals(serviceName, "MSSQLSERVER", StringComparison.OrdinalIgnoreCase))
                {
                    ret = serviceName;
                }
                else
                {
                    ret = serviceName.Substring((serviceName.IndexOf('$') + 1), (serviceName.Length - serviceName.IndexOf('$') - 1));
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns PropertyStrValue for the engine service and property named. If several objects
        /// match, the last one wins; if none match, the result is empty text.
        /// </summary>
        private string GetWmiPropertyValueForEngineService(string serviceName, string wmiNamespace, string propertyName)
        {
            string ret = string.Empty;

            string query = string.Format("select * from SqlServiceAdvancedProperty where SQLServiceType = 1 and PropertyName = '{0}' and ServiceName = '{1}'", propertyName, serviceName);
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(wmiNamespace, query);

            foreach (ManagementObject managementObject in managementObjectSearcher.Get())
            {
                ret = managementObject["PropertyStrValue"].ToString();
            }

            return ret;
        }


        /// <summary>
        /// Chooses the 64-bit registry view on a 64-bit OS, so even a 32-bit process reads the
        /// 64-bit instance list. It then prints machine\instance for each value name under the SQL
        /// instance-names key.
        /// </summary>
        public void CheckSQLInstance()
        {
            //RegistryView 집합의 첫 번째 값을 검색한다.

            // Value Enumeration:
            //RegistryView.Default 	0 	현재 결과 뷰는 하드웨어와 운영 체제에 따라 달라진다. 이 값은 .NET Framework 버전 4.0에서 처음 도입되었다.
            // .NET Framework 버전 4.0 이전의 .NET Framework 버전에서는 64비트 소프트웨어를 실행하는 64비트의 운영 체제를 기반으로 하는 컴퓨터에서는 64비트
            //레지스트리 뷰가 사용되고 다른 모든 구성에서는 32비트 레지스트리 뷰가 사용된다.

            // RegistryView.Registry32 	512 	32비트 Windows 레지스트리 보기이다. 이 값을 현재 소프트웨어에서 사용하는 비트 수와는 관계없이 사용할 수 있다.
            // RegistryView.Registry64 	256 	64비트 Windows 레지스트리 보기이다. 이 값을 현재 소프트웨어에서 사용하는 비트 수와는 관계없이 사용할 수 있다.
            RegistryView registryView = System.Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            {
                // The key is opened read-only. A machine without that key yields null, and nothing
                // is printed.
                RegistryKey instanceKey = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", false);
                if (instanceKey != null)
                {
                    foreach (var instanceName in instanceKey.GetValueNames())
                    {
                        // log the instance name
                        Console.WriteLine(Environment.MachineName + @"\" + instanceName);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the key through Registry.LocalMachine, which uses the process's own registry view,
        /// unlike CheckSQLInstance. It shows one message box per value name under every subkey of
        /// Instance Names.
        /// </summary>
        private void LoadRegKey()
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names");


            foreach (String subKeyName in rk.GetSubKeyNames())
            {
                foreach (String instanceName in rk.OpenSubKey(subKeyName).GetValueNames())
                {
                    MessageBox.Show("Sql instance name:" + instanceName);
                }
            }
        }

        //////////////version update        ////////////////

        public bool Step1_VeryOld()
        {
            return true;
        }

        /// <summary>
        /// Migrates existing order data in four passes; each pass loads its own fresh list, so it
        /// sees the writes of the passes before it. Only the first two passes are inside try blocks
        /// that return false. Exceptions from the status rename and customer fill pass up to the
        /// caller.
        /// </summary>
        public bool Step2_Old()
        {
            // order_details 의 결제일, Card_tip, Discount 정리
            try
            {
                List<Order> orders = new List<Order>();
                Order orderLoader = new Order();
                orderLoader.GetOrderInfo(orders, null, null);

                foreach (Order order in orders)
                {
                    foreach (OrderDetail orderDetail in order.OrderDetail)
                    {
                        // Copies the order's payment date onto every detail and saves each detail.
                        // The tip and discount loops below save each detail again, so one detail
                        // can be written up to three times.
                        orderDetail.DateTime_payment = order.DateTime_payment;
                        orderDetail.updateOrderDetailToDB();
                    }

                    int discountCount = 0;
                    int tipCount = 0;

                    foreach (OrderDetail orderDetail in order.OrderDetail)
                    {
                        // Puts the whole order tip on the first detail only and zero on the rest.
                        // An order with tip 5 and three details ends with 5, 0 and 0. A zero tip
                        // zeroes every detail.
                        if (order.Order_tip == 0 || tipCount != 0)
                        {
                            orderDetail.Card_tip = 0;
                            orderDetail.updateOrderDetailToDB();
                        }
                        else
                        {
                            orderDetail.Card_tip = order.Order_tip;
                            orderDetail.updateOrderDetailToDB();
                            tipCount++;
                        }
                    }

                    foreach (OrderDetail orderDetail in order.OrderDetail)
                    {
                        // Uses the same first-detail-only rule for the discount; a discount of 10
                        // over two details becomes 10 and 0.
                        if (order.Discount_amount == 0 || discountCount != 0)
                        {
                            orderDetail.Discount = 0;
                            orderDetail.updateOrderDetailToDB();
                        }
                        else
                        {
                            orderDetail.Discount = order.Discount_amount;
                            orderDetail.updateOrderDetailToDB();
                            discountCount++;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error: Update order_details Table", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // orders 의 서비스/제품 커미션 합계 정리
            try
            {
                List<Order> orders = new List<Order>();
                Order orderLoader = new Order();
                orderLoader.GetOrderInfo(orders, null, null);

                foreach (Order order in orders)
                {
                    double serviceCommission = 0;
                    double productCommission = 0;

                    foreach (OrderDetail orderDetail in order.OrderDetail)
                    {
                        // Only the exact Item_type strings "Service" and "Product" are counted.
                        // For example, details Service 3.0, Service 2.5 and Product 1.0 give 5.5
                        // and 1.0. Any other type adds to neither total.
                        if (orderDetail.Item_type == "Service")
                            serviceCommission += orderDetail.Commission_amount;

                        if (orderDetail.Item_type == "Product")
                            productCommission += orderDetail.Commission_amount;
                    }

                    // The order is written only when a stored total differs from the recomputed
                    // one.
                    if (order.Commission_amount_service != serviceCommission || order.Commission_amount_product != productCommission)
                    {
                        order.Commission_amount_service = serviceCommission;
                        order.Commission_amount_product = productCommission;
                        order.updateOrderToDB();
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error: Update order_details Table", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // 카드 상태 이름 변경
            List<Order> statusOrders = new List<Order>();
            Order statusLoader = new Order();
            statusLoader.GetOrderInfo(statusOrders, null, null);

            foreach (Order order in statusOrders)
            {
                if (order.Card_status == "SALE_VOIDED")
                    order.Card_status = "VOID SALE";
                else if (order.Card_status == "ACTIVE_VOIDED")
                    order.Card_status = "VOID ACTIVE";

                // The order is saved even when its status was left unchanged, so every order is
                // written in this pass.
                order.updateOrderToDB();
            }

            // order_details 에 고객 정보 채우기
            OrderDetail detailLoader = new OrderDetail();
            List<OrderDetail> orderDetails = new List<OrderDetail>();
            detailLoader.GetOrderDetailInfo(orderDetails);

            Order customerOrder = new Order();
            foreach (OrderDetail orderDetail in orderDetails)
            {
                if (string.IsNullOrEmpty(orderDetail.Customer_name))
                {
                    // One Order object is reused and refilled by getOneOrder for each detail that
                    // has no customer name. The parent order's customer ID and name are then
                    // copied onto that detail.
                    customerOrder.getOneOrder("SELECT * FROM orders WHERE order_id = " + orderDetail.Order_id);
                    orderDetail.Customer_id = customerOrder.Customer_id;
                    orderDetail.Customer_name = customerOrder.Customer_name;
                    orderDetail.updateOrderDetailToDB();
                }
            }

            return true;
        }

        ///////////////////        Ver <2.0.0>       //////////////////////////////
        public bool Do_2_0_0()
        {
            // Builds the CallerID column list for CreateTableInDB, which makes the table only if
            // the name is absent. The two settings below are added only when missing. A false
            // result at any step stops the upgrade.
            string qryStr = string.Empty;

            try
            {
                // CallerID Table 추가
                qryStr = "ID bigint IDENTITY(1,1) PRIMARY KEY ";
                qryStr += ", CustomerID bigint ";
                qryStr += ", Name nvarchar(64) ";
                qryStr += ", PhoneNum nvarchar(64) ";
                qryStr += ", LineNum nvarchar(2) ";
                qryStr += ", Status nvarchar(64) ";
                qryStr += ", AddedDate DateTime";

                if (!this.CreateTableInDB("CallerID", qryStr))
                    return false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message + "\n\n" + qryStr, "Error : Create CallerID Table", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // 시스템 설정 추가.
            if (!InsertNewSystemConfigToDB("systems", "CallerID_PopupTime", "5"))
                return false;

            if (!InsertNewSystemConfigToDB("systems", "CallerID_DisplayDate", "5"))
                return false;

            return true;
        }

        /// <summary>
        /// Adds default settings for mail, receipt printing, caller ID, line display and admin use.
        /// Each one is inserted only if its name is absent, so a rerun keeps values already set.
        /// The model tables are then created or updated in the listed order. The first false result
        /// stops the method and leaves earlier changes in place.
        /// </summary>
        public bool Do_3_0_0()
        {
            // 시스템 설정 추가.
            if (!InsertNewSystemConfigToDB("systems", "Smtp", "smtp.gmail.com"))
                return false;

            if (!InsertNewSystemConfigToDB("systems", "SmtpId", ""))
                return false;

            if (!InsertNewSystemConfigToDB("systems", "SmtpPwd", ""))
                return false;

            if (!InsertNewSystemConfigToDB("systems", "SmtpPort", "587"))
                return false;

            if (!InsertNewSystemConfigToDB("systems", "SmtpSsl", "No"))
                return false;

            if (!InsertNewSystemConfigToDB("systems", "SmtpFrom", "test@test.com"))
                return false;

            //윈도우 프린터 출력
            if (!InsertNewSystemConfigToDB("systems", "AvailWinReceiptPrinter", "Yes"))
                return false;

            //윈도우 캐쉬 드로우어 처리
            if (!InsertNewSystemConfigToDB("systems", "AvailWinCashDrawer", "Yes"))
                return false;

            //로고 출력
            if (!InsertNewSystemConfigToDB("systems", "EnReceiptPrintLogo", "Yes"))
                return false;

            // 로고 파일
            if (!InsertNewSystemConfigToDB("systems", "LogoFile", string.Empty))
                return false;

            //회사명 출력
            if (!InsertNewSystemConfigToDB("systems", "EnReceiptPrintCompanyName", "Yes"))
                return false;

            //기업명 출력
            if (!InsertNewSystemConfigToDB("systems", "EnReceiptPrintCorpName", "Yes"))
                return false;

            // 영수증 프린터 이름
            if (!InsertNewSystemConfigToDB("systems", "ReceiptPrinterName", string.Empty))
                return false;

            //영수증 프린트에 직원이름 출력
            if (!InsertNewSystemConfigToDB("systems", "EnPrintControlEmployeeName", "Yes"))
                return false;

            //영수증 타이틀 폰트사이즈
            if (!InsertNewSystemConfigToDB("systems", "ReceiptTitleFontSize", "22"))
                return false;

            //영수증 텍스트 폰트사이즈
            if (!InsertNewSystemConfigToDB("systems", "ReceiptFontSize", "14"))
                return false;

            //영수증 Bottom에 출력할 메시지 사용
            if (!InsertNewSystemConfigToDB("systems", "UseReceiptFooterMessage", "On"))
                return false;

            //영수증 Top에 출력할 메시지 사용
            if (!InsertNewSystemConfigToDB("systems", "UseReceiptHeaderMessage", "On"))
                return false;

            //영수증 Top에 출력할 메시지
            if (!InsertNewSystemConfigToDB("systems", "ReceiptHeaderMessage", string.Empty))
                return false;

            // 콜러ID사용
            if (!InsertNewSystemConfigToDB("systems", "UseCallerID", "Off"))
                return false;

            // 콜러ID 콤포트
            if (!InsertNewSystemConfigToDB("systems", "CallerIDComPort", string.Empty))
                return false;

            // 라인 디스플레이
            if (!InsertNewSystemConfigToDB("systems", "OposLineDisplayLDN", string.Empty))
                return false;

            // 라인 디스플레이 사용
            if (!InsertNewSystemConfigToDB("systems", "UseLineDisplay", "On"))
                return false;

            // Admin 비번
            if (!InsertNewSystemConfigToDB("systems", "AdminPwd", "0"))
                return false;

            // 예약 다시 불러오기 여부
            if (!InsertNewSystemConfigToDB("systems", "ReloadAppointment", "False"))
                return false;

            // ### Tables ###
            // Carrier
            if (!Carrier.CreateTable())
                return false;

            // Invoice Hold
            if (!InvoiceHold.CreateTable())
                return false;

            // InvoiceHoldDetail
            if (!InvoiceHoldDetail.CreateTable())
                return false;

            // Customer 테이블 업데이트
            if (!Customer.UpdateTable())
                return false;

            // Appointments Status column
            if (!Appointment.UpdateTable())
                return false;

            // Reward Point Change History
            if (!RewardPointChangeHistory.CreateTable())
                return false;

            return true;
        }

        public bool ViewManage()
        {
            return true;
        }

        /// <summary>
        /// Applies the 2.0.0 step and then the 3.0.0 step, stopping at the first false. The table
        /// and setting inserts in this class skip names that already exist. Exceptions are shown
        /// through MyMessageBox instead of MessageBox.
        /// </summary>
        public bool DoUpdate()
        {
            string qryStr = string.Empty;
            try
            {
                // Ver <2.0.0>
                if (!Do_2_0_0()) return false;

                // Ver <3.0.0>
                if (!Do_3_0_0()) return false;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, "Error : Update Values on Table ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Calls each model's CreateTable in the listed order, then creates the appointment view.
        /// The first false result returns false and leaves the tables already created in place. Any
        /// exception is shown through MyMessageBox and also gives false.
        /// </summary>
        public bool CreateAllTables()
        {
            string qryStr = string.Empty;

            try
            {

                if (!Appointment.CreateTable())
                    return false;

                if (!AppointmentDetail.CreateTable())
                    return false;

                if (!CallerID.CreateTable())
                    return false;

                if (!Carrier.CreateTable())
                    return false;

                if (!Category.CreateTable())
                    return false;

                if (!Company.CreateTable())
                    return false;

                if (!Customer.CreateTable())
                    return false;

                if (!CustomerNote.CreateTable())
                    return false;

                if (!Employee.CreateTable())
                    return false;

                if (!EmployeeService.CreateTable())
                    return false;

                if (!EmployeeClockInOut.CreateTable())
                    return false;

                if (!GiftCard.CreateTable())
                    return false;

                if (!GiftCardHistory.CreateTable()) return false;
                if (!GiftCardWeborder.CreateTable()) return false;

                if (!InvoiceHold.CreateTable()) return false;

                if (!InvoiceHoldDetail.CreateTable()) return false;

                if (!Order.CreateTable()) return false;

                if (!OrderDetail.CreateTable()) return false;

                if (!Payment.CreateTable()) return false;
                if (!CCTransaction.CreateTable()) return false;

                if (!PosSystemConfig.CreateTable()) return false;

                if (!RewardCard.CreateTable()) return false;

                if (!RewardCardHistory.CreateTable()) return false;

                if (!Service.CreateTable()) return false;
                if (!Model.ProductInventory.CreateTable()) return false;

                if (!RewardPointChangeHistory.CreateTable())
                    return false;

                // Views
                if (Appointment.CreateViewTable() == false)
                    return false;
            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }

            return true;
        }

        private bool CreateNewRewardCardTable()
        {
            return true;
        }
    }

}
