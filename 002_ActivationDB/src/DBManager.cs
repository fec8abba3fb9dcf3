/*
 * Manages SQL Server schema and data from a WPF application. It adds or renames columns, creates
 * tables and databases only when they are absent, inserts name/value rows only when the name is
 * new, runs script files and bulk copies rows. Most instance methods share one pattern inherited
 * from DB: DbConnect, then DbOpen, then a T-SQL batch built as a string and run by DbCommand, with
 * DbClose in a finally block; an exception becomes an error message box and a false result.
 * Exists, CreateNewDatabase, DeleteDatabase, CreateNewTable, ExecuteSqlScript and
 * ImportSqlFileBySqlCmd instead open their own SqlConnection from Global.DbRmoteConnect. Text
 * placed inside quoted literals goes through QuoteLiteral, and names placed inside brackets go
 * through QuoteIdentifier, while WMI and registry helpers look up local SQL Server instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Windows;
using System.IO;
using System.Management;
using Microsoft.Win32;
using System.Security;


namespace ActivationDB
{
    /// <summary>
    /// The DbConnect, DbOpen, DbCommand and DbClose members and conn come from DB and hold one
    /// shared connection per instance, so calls on the same instance should not overlap: each one
    /// closes that connection in its finally block.
    /// </summary>
    public class DBManager : DB
    {
        /// <summary>
        /// Runs the text exactly as given. True means DbConnect succeeded and DbCommand returned
        /// true. If DbConnect returns false, the result is false and no message is shown.
        /// </summary>
        public bool SendQueryToDB(string inputQuery)
        {
            // Stays false when DbConnect fails, so a false result alone does not tell a connection
            // failure apart from a failed command.
            bool bResult = false;
            string query = inputQuery;
            try  
            {
                if (DbConnect())
                {
                    DbOpen();
                    bResult = DbCommand(query);
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : SendQueryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally 
            {
                // The finally block runs on every path, including when DbConnect returned false
                // and DbOpen never ran, so DbClose is called on a connection that may never have
                // been opened.
                DbClose();
            }
            return bResult;
        }

        /// <summary>
        /// Adds columnName with type dataType to tableName only when the table exists and lacks
        /// that column; in every other case the batch does nothing. It works through a fresh DB
        /// object, so its connection is separate from the one this instance inherits. Example:
        /// ("Users", "Email", "nvarchar(100)") ends in ALTER TABLE Users ADD Email nvarchar(100)
        /// DEFAULT NULL, and existing rows get NULL in the new column.
        /// </summary>
        public bool CheckExistColumnInDB(string tableName, string columnName, string dataType)
        {
            bool bResult = false;
            string query = "";
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // The INFORMATION_SCHEMA lookups compare against escaped literals, but the
                    // ALTER TABLE line places tableName, columnName and dataType into the batch as
                    // given, so they must already be valid T-SQL text.
                    query = "IF EXISTS("
                        + "SELECT * FROM INFORMATION_SCHEMA.TABLES "
                        + "WHERE TABLE_NAME = '" + QuoteLiteral(tableName) + "' "
                        + ") "
                        + "BEGIN "
                        + "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + QuoteLiteral(tableName) + "' AND COLUMN_NAME = '" + QuoteLiteral(columnName) + "') "
                        + "BEGIN "
                        + "ALTER TABLE " + tableName + " "
                        + "ADD " + columnName + " " + dataType + " DEFAULT NULL "
                        + "END "
                        + "END "
                        ;

                    bResult = db.DbCommand(query);
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : CheckExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Closes the local DB object opened above, not the connection inherited by this
                // instance.
                db.DbClose();
            }
            return bResult;

        }

        /// <summary>
        /// Renames through sp_rename, which takes the qualified 'table.column' form and the new
        /// bare name. When the table has no column called oldColumnName, the IF skips the rename
        /// and the batch still succeeds. Example: ("Orders", "Qty", "Quantity") runs EXEC sp_rename
        /// 'Orders.Qty', 'Quantity', 'COLUMN'.
        /// </summary>
        public bool ChangeColumnNameInDB(string tableName, string oldColumnName, string newColumnName)
        {
            bool bResult = false;
            string query = "";
            try
            {
                if (DbConnect())
                {
                    DbOpen();
                    query = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + QuoteLiteral(tableName) + "' AND COLUMN_NAME = '" + QuoteLiteral(oldColumnName) + "') "
                        + "EXEC sp_rename '" + QuoteLiteral(tableName) + "." + QuoteLiteral(oldColumnName) + "', '" + QuoteLiteral(newColumnName) + "', 'COLUMN' ";
                    bResult = DbCommand(query);
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : ChangeColumnNameInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }
            return bResult;

        }

        /// <summary>
        /// tableColumns goes verbatim between the parentheses, for example "id int PRIMARY KEY,
        /// name nvarchar(50)". The existence test searches sysobjects by name alone, so any object
        /// with that name, such as a view, a procedure or a table in another schema, makes the
        /// batch skip the CREATE. A table that is created always lands in dbo.
        /// </summary>
        public bool CreateTableInDB(string tableName, string tableColumns)
        {
            bool bResult = false;
            string query = "";
            try
            {
                if (DbConnect())
                {

                    DbOpen();
                    query = "IF NOT EXISTS(SELECT * FROM sysobjects WHERE name = '" + QuoteLiteral(tableName) + "') ";
                    query += "BEGIN ";
                    query += "CREATE TABLE [dbo].[" + QuoteIdentifier(tableName) + "] ";
                    query += "(";
                    query += tableColumns;
                    query += ") ";
                    query += "END ";

                    bResult = DbCommand(query);

                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : CreateTableInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }
            return bResult;

        }

        /// <summary>
        /// Inserts (data1, data2) as system_configure_name and system_configure_value only when no
        /// row already has data1 as its name. An existing row keeps its old value; nothing is
        /// updated. tableName goes bare into both the FROM and the INTO clauses.
        /// </summary>
        public bool InsertNewSystemConfigToDB(string tableName, string data1, string data2)
        {
            bool bResult = false;
            string query = "";
            try
            {
                if (DbConnect())
                {

                    DbOpen();
                    query = "IF NOT EXISTS (SELECT * FROM dbo." + tableName + " WHERE system_configure_name = '" + QuoteLiteral(data1) + "' ) ";
                    query += "BEGIN ";
                    query += "INSERT INTO " + tableName + " ";
                    query += "(system_configure_name, system_configure_value) VALUES ('" + QuoteLiteral(data1) + "', '" + QuoteLiteral(data2) + "') ";
                    query += "END";

                    // The early return still runs the finally, so the connection is closed.
                    if (DbCommand(query))
                        bResult = true;
                    else
                        return false;

                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : InsertNewSystemConfigToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }
            return bResult;

        }

        /// <summary>
        /// Same insert-if-absent rule as InsertNewSystemConfigToDB, keyed on company_info_name.
        /// </summary>
        public bool InsertNewCompanyRecordToDB(string tableName, string data1, string data2)
        {
            bool bResult = false;
            string query = "";
            try
            {
                if (DbConnect())
                {

                    DbOpen();
                    // Unlike the system-config insert, the FROM has no dbo. prefix, so SQL Server
                    // resolves the table through the connecting user's default schema.
                    query = "IF NOT EXISTS(SELECT * FROM " + tableName + " WHERE company_info_name = '" + QuoteLiteral(data1) + "' ) ";
                    query += "BEGIN ";
                    query += "INSERT INTO " + tableName + " ";
                    query += "(company_info_name, company_info_value )VALUES ('" + QuoteLiteral(data1) + "', '" + QuoteLiteral(data2) + "')";
                    query += "END";

                    bResult = DbCommand(query);

                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : InsertNewCompanyRecordToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }
            return bResult;

        }
        /// <summary>
        /// SqlBulkCopy raises this each time another NotifyAfter rows have been sent, and
        /// RowsCopied is the running total. With NotifyAfter at 50 and 120 rows, it prints 50 and
        /// 100, and nothing is printed for the last 20. It is static so both bulk copy methods can
        /// attach it.
        /// </summary>
        static void OnSqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            Console.WriteLine("Copied {0} so far...", e.RowsCopied);
        }
        
        /// <summary>
        /// Get the connection string to connect to the database
        /// </summary>
        /// <returns></returns>
        private static string GetConnectionString()
        {
            // To avoid storing the connection string in your code, 
            // you can retrieve it from a configuration file, 
            // using the System.Configuration.ConfigurationSettings.AppSettings property 
            return "Data Source=(local);  Integrated Security=true;" +
                "Initial Catalog=AdventureWorks;";
        }
        /// <summary>
        /// Copies product rows into the demo table using bulk copy
        /// </summary>
        public bool ImportSqlFileToDB(string tableName, string tableColumns)
        {
            bool bResult = false;
            string query = "";
            try 
            {         
                if (DbConnect())
                {

                    DbOpen();

                    // This command is kept and run again after the copy, so the difference between
                    // the two scalars is the number of rows the copy added. For example, 0 before
                    // and 120 after prints "120 rows were added".
                    SqlCommand cmd = new SqlCommand(
                        "SELECT COUNT(*) FROM dbo.BulkCopyDemoMatchingColumns;", conn);

                    // Perform an initial count on the destination table.
                    long countStart = System.Convert.ToInt32(
                        cmd.ExecuteScalar());
                    Console.WriteLine("NotifyAfter Sample");
                    Console.WriteLine("Starting row count = {0}", countStart);

                    // Get data from the source table as a SqlDataReader. 
                    SqlCommand commandSourceData = new SqlCommand(
                        "SELECT ProductID, Name, ProductNumber " +
                        "FROM Production.Product;", conn);
                    // The reader stays open on conn while the bulk copy writes, and the inner
                    // finally closes it whether or not WriteToServer throws.
                    SqlDataReader reader =
                        commandSourceData.ExecuteReader();

                    // Create the SqlBulkCopy instance. 
                    using (SqlBulkCopy bulkCopy =
                        new SqlBulkCopy(conn)
                       )
                    {
                        bulkCopy.DestinationTableName =
                            "dbo.BulkCopyDemoMatchingColumns";

                        // Set up the event handler to notify after 50 rows.           
                        bulkCopy.SqlRowsCopied +=
                            new SqlRowsCopiedEventHandler(OnSqlRowsCopied);
                        bulkCopy.NotifyAfter = 50;

                        // A failed bulk copy is written to the console and rethrown, so the method
                        // shows a message box and returns false.
                        try 
                        {
                            // Write from the source to the destination. 
                            bulkCopy.WriteToServer(reader);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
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

                    // Perform a final count on the destination  
                    // table to see how many rows were added. 
                    long countEnd = System.Convert.ToInt32(
                        cmd.ExecuteScalar());
                    Console.WriteLine("Ending row count = {0}", countEnd);
                    Console.WriteLine("{0} rows were added.", countEnd - countStart);
                    Console.WriteLine("Press Enter to finish.");
                    // Blocks until a line is read from standard input, so success is only reported
                    // after that read returns.
                    Console.ReadLine();
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }
            return bResult;
        }

        /// <summary>
        /// Sends the whole file as one batch. Unlike ExecuteSqlScript it does not split on GO, and
        /// the server does not accept GO as a statement. Errors go to the console and a message box;
        /// callers get no result.
        /// </summary>
        public static void  ImportSqlFileBySqlCmd()
        {
            string cmdText = File.ReadAllText(@"C:\\inserts.sql");

            string connectionString = "Data Source=[server];Initial Catalog=[database];User Id=[username];Password=[password];";
            // The using block disposes the connection whether the command succeeds or throws, so
            // no explicit Close is needed.
            using (SqlConnection connection = new SqlConnection(Global.DbRmoteConnect))
            {
                SqlCommand command = new SqlCommand(cmdText, connection);
                try
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    MessageBox.Show(e.Message, "Error : ImportSqlFileBySqlCmd", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// tableName here is the database name. It is compared as an N'' Unicode literal and
        /// bracket-quoted in CREATE DATABASE; for example "a]b" becomes [a]]b]. The database is
        /// created on whatever server DbConnect targets.
        /// </summary>
        public bool CreateDatabaseInDB(string tableName, string tableColumns)
        {
            bool bResult = false;
            string query = "";
            try
            {
                if (DbConnect())
                {

                    DbOpen();
                    query = "IF NOT EXISTS(SELECT * FROM sys.databases WHERE name = N'" + QuoteLiteral(tableName) + "') BEGIN ";
                    query += "CREATE DATABASE [" + QuoteIdentifier(tableName) + "] ";
                    query += "END ";

                    bResult = DbCommand(query);

                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }
            return bResult;

        }

        /// <summary>
        /// The name is sent as a parameter, so it needs no escaping. The result is true only when
        /// exactly one row in sysdatabases has that name. A connection or query error shows a
        /// message and leaves the result false, so false alone does not mean the database is
        /// absent.
        /// </summary>
        public bool Exists(string dbname)
        {
            bool bResult = false;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = Global.DbRmoteConnect;
            try
            {
                connection.Open();
                SqlCommand da = new SqlCommand("SELECT COUNT(name) FROM sysdatabases WHERE name = @DBName", connection);
                da.Parameters.AddWithValue("@DBName", dbname);
                bResult = Convert.ToInt32(da.ExecuteScalar()) == 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Exists", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                connection.Close();
            }
            return bResult;

        }

        /// <summary>
        /// The outer catch covers failures before the command runs, such as Open throwing, and the
        /// inner catch covers the CREATE itself. Both show the error and return false. True is
        /// returned whenever CREATE DATABASE runs without throwing, whatever the scalar comparison
        /// gives.
        /// </summary>
        public bool CreateNewDatabase(string dbname)
        {
            try
            {
                SqlConnection CurrentConnection = new SqlConnection();
                string connString = Global.DbRmoteConnect;
                CurrentConnection.ConnectionString = connString;
                string sqlStmt = "CREATE DATABASE [" + QuoteIdentifier(dbname) + @"]";
                CurrentConnection.Open();
                SqlCommand CurrentCommand;
                bool lDBCreated;
                try
                {
                    CurrentCommand = new SqlCommand(sqlStmt, CurrentConnection);
                    lDBCreated = (Convert.ToInt32(CurrentCommand.ExecuteScalar()) == 1);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error : CreateNewDatabase", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                finally
                {
                    CurrentConnection.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : CreateNewDatabase", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Open runs before the try, so a connection failure throws to the caller instead of
        /// returning false. A failed DROP, for example on a database still in use or one that does
        /// not exist, shows the error and returns false.
        /// </summary>
        public bool DeleteDatabase(string dbname)
        {

            SqlConnection CurrentConnection = new SqlConnection();
            string connString = Global.DbRmoteConnect;
            CurrentConnection.ConnectionString = connString;
            string sqlStmt = "DROP DATABASE [" + QuoteIdentifier(dbname) + @"]";
            CurrentConnection.Open();
            try
            {
                SqlCommand CurrentCommand = new SqlCommand(sqlStmt, CurrentConnection);
                bool lDBDeleted = (Convert.ToInt32(CurrentCommand.ExecuteScalar()) == 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : DeleteDatabase", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                CurrentConnection.Close();
            }
            return true;

        }

        /// <summary>
        /// Creates a version table in the database named by Global.DbRmoteConnect, adds a clustered
        /// primary key on Version, and seeds one row with Version 0 and the server's current time.
        /// All three statements go to the server as one batch, and any error is shown in a message
        /// box with nothing returned to the caller.
        /// </summary>
        public void CreateNewTable(string dbname)
        {
            SqlConnection connection = new SqlConnection();
            string connString = Global.DbRmoteConnect;
            connection.ConnectionString = connString;
            string sqlStmt = @"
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
                    (0, GETDATE(), 'Jordan Example', 'Empty Database')
            ";
            // Appending pooling=false makes Close release the physical connection instead of
            // returning it to the connection pool.
            connection.ConnectionString = connection.ConnectionString + ";pooling=false";
            connection.Open();
            
            try
            {
                SqlCommand CurrentCommand = new SqlCommand(sqlStmt, connection);
                bool lDBDeleted = (Convert.ToInt32(CurrentCommand.ExecuteScalar()) == 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : CreateNewTable", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                connection.Close();
            }


        }

        /// <summary>
        /// Attach mdf and ldf
        /// </summary>
        public void AttachDatabase()
        {
            //set db connection
            SqlConnection con = new SqlConnection();
            string connString = "Data Source=dbhost.example\\SQLEXPRESS;Initial Catalog=master;User ID=<user>;Pwd=<password>";
            con.ConnectionString = connString;
            try
            {
                con.Open();
                // FOR ATTACH registers existing data and log files as a new database instead of
                // creating empty ones. It fails if a database with that name already exists or the
                // files cannot be opened by the server.
                SqlCommand cmd = new SqlCommand(@"CREATE DATABASE Salon ON ( FILENAME = 'C:\MyDB.mdf' ), ( FILENAME = 'C:\MyDB.ldf' ) FOR ATTACH", con);
                cmd.ExecuteScalar();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                con.Close();
            }


        }

        /// <summary>
        /// Runs each GO-separated batch of the file in order on one connection, using
        /// ExecuteNonQuery. No transaction wraps them, so batches that ran before a failing one
        /// stay applied. On success it shows "Complete." and returns true. Any failure, including a
        /// file that cannot be read, shows the error and returns false. It is virtual so a subclass
        /// can replace the whole procedure.
        /// </summary>
        public virtual bool ExecuteSqlScript(string filename)
        {
            bool bResult = true;

            SqlConnection CurrentConnection = new SqlConnection();
            CurrentConnection.ConnectionString = Global.DbRmoteConnect;

            try
            {
                string script = File.ReadAllText(filename);
                // Multiline lets ^ and $ match at every line, so only a line holding GO alone, in
                // any case, with optional surrounding whitespace, acts as a separator; "GO 5" or
                // GO followed by a comment is not split. Two batches that each end with a GO line
                // give three pieces, the last one blank.
                string[] statements = Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                CurrentConnection.Open();

                int i = 0;
                foreach (string line in statements)
                {
                    // Blank pieces, such as the text after a final GO, are skipped because an
                    // empty command text cannot be executed.
                    if (line.Trim() == string.Empty)
                        continue;
                    SqlCommand cmd = new SqlCommand(line, CurrentConnection);
                    // i counts executed batches from 0 while the total counts every piece, blanks
                    // included, so the three-piece example prints "0 / 3" and then "1 / 3".
                    Console.WriteLine(string.Format("{0} / {1}", i++, statements.Count()));

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning here still runs the finally block, but the success box below is
                // skipped.
                return false;
            }
            finally
            {
                CurrentConnection.Close();
            }
            MessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);

            return bResult;
        }

        /// <summary>
        /// Runs the SQL file as a query and bulk copies its result rows
        /// </summary>
        /// <param name="filename"></param>
        public bool ImportSqlFileToDB(string filename)
        {
            bool bResult = false;
            string query = "";
            try
            {
                if (DbConnect())
                {

                    DbOpen();
                    string script = File.ReadAllText(filename);

                    // The whole file runs as one command. It must return rows, because its result
                    // set, read forward once, is what WriteToServer sends.
                    SqlCommand cmd = new SqlCommand(script, conn);
                    SqlDataReader reader = cmd.ExecuteReader();


                    // Set up the bulk copy object.  
                    // The column positions in the source data reader  
                    // match the column positions in the destination table,  
                    // so there is no need to map columns.  
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(conn))
                    {
                        // Set up the event handler to notify after 50 rows.
                        bulkCopy.SqlRowsCopied += new SqlRowsCopiedEventHandler(OnSqlRowsCopied);
                        bulkCopy.NotifyAfter = 50;
                        try 
                        {
                            // Write from the source to the destination. 
                            bulkCopy.WriteToServer(reader);

                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            // Rethrowing lets the outer catch show the message and return false
                            // after the inner finally has closed the reader.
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

                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                MessageBox.Show(ex.Message, "Error : checkExistColumnInDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DbClose();
            }
            return bResult;
        }

        /// <summary>
        /// Lists the child namespaces under root\Microsoft\sqlserver through __namespace instances,
        /// prefers ComputerManagement10 and falls back to ComputerManagement. It returns an empty
        /// string when neither is present or when enumeration throws a ManagementException, which
        /// leaves the list empty. Other exception types are not caught and reach the caller.
        /// </summary>
        private string GetCorrectWmiNameSpace()
        {
            string wmiNamespace = "root\\Microsoft\\sqlserver";

            // create a List to contain the available namespaces found
            List<string> namespaces = new List<string>();

            // grab namespaces meeting the "\\rootMicrosoft\sqlserver" portion of the naming convention
            try
            {
                ManagementClass nsClass = new ManagementClass(new ManagementScope(wmiNamespace),new ManagementPath("__namespace"),null);
                foreach (ManagementObject ns in nsClass.GetInstances())
                {
                    namespaces.Add(ns["Name"].ToString());
                }
            }
            catch (ManagementException me)
            {
                Console.WriteLine("Exception = " + me.Message);
            }

            // determine the last part of the name of the correct namespace to work in
            if (namespaces.Count > 0)
            {
                // check for the namespace that Usually holds the data we need
                if (namespaces.Contains("ComputerManagement10"))
                {
                    wmiNamespace += "\\ComputerManagement10";
                }
                // if the ComputerManagement10 wasn't found, then try ComputerManagement
                else if (namespaces.Contains("ComputerManagement"))
                {
                    wmiNamespace += "\\ComputerManagement";
                }
                // if an appropriate namespace cannot be found, return an empty string
                else
                {
                    wmiNamespace = string.Empty;
                }
            }
            // if an appropriate namespace cannot be found, return an empty string
            else
            {
                wmiNamespace = string.Empty;
            }

            return wmiNamespace;
        }
        /// <summary>
        /// Returns MSSQLSERVER unchanged, and otherwise the text after the first '$'. Example:
        /// "MSSQL$SQLEXPRESS" has '$' at index 5 and length 16, so Substring(6, 10) gives
        /// "SQLEXPRESS". A name without '$' gives IndexOf -1 and comes back whole.
        /// </summary>
        private string GetInstanceNameFromServiceName(string serviceName)
        {
            //sql service names are of two types:
            //1. MSSQLSERVER(only one instance can have this name) OR 
            //2. MSSQL$INSTANCENAME(if all other instances, the service will have the instance name appended to MSSQL$)
            if (!string.IsNullOrEmpty(serviceName))
            {
                if (string.Equals(serviceName, "MSSQLSERVER", StringComparison.OrdinalIgnoreCase))
                {
                    return serviceName;
                }
                else
                {
                    return serviceName.Substring(serviceName.IndexOf('$') + 1,
                        serviceName.Length - serviceName.IndexOf('$') - 1);
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Both arguments are placed inside quotes in the WQL text. wmiNamespace is expected to be
        /// the path from GetCorrectWmiNameSpace. If several objects match, the last one's value
        /// wins; if none match, the result stays empty.
        /// </summary>
        private string GetWmiPropertyValueForEngineService(string serviceName, string wmiNamespace, string propertyName)
        {
            string strResult = string.Empty;
            string strWMIQuery = string.Format("select * from SqlServiceAdvancedProperty where SQLServiceType = 1 and PropertyName = '{0}' and Name = '{1}'", propertyName, serviceName);

            ManagementObjectSearcher objMOS = new ManagementObjectSearcher(wmiNamespace, strWMIQuery);

            // loop through any instances found, for a single server there should be just one.
            foreach (ManagementObject objMgmt in objMOS.Get())
            {
                //get the value - PropertyStrValue - we queried for the result
                strResult = objMgmt["PropertyStrValue"].ToString();
            }

            return strResult;
        }
        //method to find the sql server instances on server
        public void CheckSQLInstance()
        {
            // Identify what registry locations to open.
            RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
            // On a 64-bit OS, choosing Registry64 reads the native key even from a 32-bit process,
            // which would otherwise be redirected to the WOW6432Node view. Each value name under
            // Instance Names\SQL is one instance, printed as MACHINE\instance. If the key is
            // missing, nothing is printed.
            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            {
                RegistryKey instanceKey = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", false);
                if (instanceKey != null)
                {
                    foreach (var instanceName in instanceKey.GetValueNames())
                    {
                        Console.WriteLine(Environment.MachineName + @"\" + instanceName);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the process's default registry view and walks every subkey under Instance Names,
        /// showing one message box per value name it finds.
        /// </summary>
        private void LoadRegKey()
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names");
            foreach (string skName in rk.GetSubKeyNames())
            {
                RegistryKey sk = rk.OpenSubKey(skName);
                foreach (string instName in sk.GetValueNames())
                {
                    MessageBox.Show("Sql instance name:" + instName);
                }
            }
        }

        public bool ViewManage()
        {
            return true;
        }
        public bool DoUpdate()
        {
            string query = string.Empty;
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : DoUpdate ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;

        }
        public bool CreateAllTables()
        {
            string query = string.Empty;
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a '...' literal; for example it's
        /// becomes it''s. Null passes through, and string concatenation then treats it as empty.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles each closing bracket so the name can sit inside [...]; for example a]b becomes
        /// a]]b.
        /// </summary>
        private static string QuoteIdentifier(string value)
        {
            return value == null ? value : value.Replace("]", "]]");
        }

    }
}
