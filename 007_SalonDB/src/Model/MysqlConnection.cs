using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace SalonDB.Model
{
    public class MysqlConnection
    {
        private MySqlConnection connection;
        private static MysqlConnection _instance = null;
        private string databaseName = string.Empty;
        /// <summary>
        /// Constructor
        /// </summary>
        MysqlConnection()
        {
        }

        /// <summary>
        /// return database name
        /// </summary>
        public string DatabaseName
        {
            // A change here only affects a connection built later, not one that already exists.
            set { databaseName = value; }
            get { return databaseName; }
        }

        /// <summary>
        /// Gets or sets password of database
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// property for connection
        /// </summary>
        public MySqlConnection Connection
        {
            get { return connection; }
        }
        
        /// <summary>
        /// Gets insatence of MySQL connection
        /// </summary>
        /// <returns></returns>
        public static MysqlConnection Instance()
        {
            if (_instance == null)
                _instance = new MysqlConnection();
            return _instance;
        }


        /// <summary>
        /// Sets MySQL connection instance to null
        /// </summary>
        public static void SetInstanceToNull()
        {
            // The old connection is not closed here; the next Instance() call gives a fresh object
            // with no database name.
            _instance = null;
        }

        /// <summary>
        /// Checks whether connection to database is open or not
        /// </summary>
        /// <returns></returns>
        public bool IsConnect()
        {
            // The connection is built and opened again whenever it is missing, not open or no longer
            // answers; otherwise the call returns true without opening it again.
            if (Connection == null || Connection.State != ConnectionState.Open || !Connection.Ping())
            {
                // An empty name returns false without building a connection, so DatabaseName must
                // be set first.
                if (String.IsNullOrEmpty(databaseName))
                    return false;
                string host = Global.HostAddress;
                string user = Global.HostUsername;
                string password = Global.HostPasscode;
                string connstring = "Server=" + host + "; database=" + databaseName + "; UID=" + user + "; password =" + password;
                connection = new MySqlConnection(connstring);
                connection.Open();
            }

            return true;
        }

        /// <summary>
        /// Why the last test connection failed.
        /// </summary>
        public string ErrorMessage { get; private set; } = string.Empty;

        /// <summary>
        /// Tests a connection to the given host with the given user and the saved passcode, before
        /// they are saved; the test connection is closed again. On failure ErrorMessage tells why.
        /// </summary>
        public bool IsConnect(string host, string user)
        {
            try
            {
                string connstring = "Server=" + host + "; database=" + databaseName + "; UID=" + user + "; password =" + Global.HostPasscode;
                using (MySqlConnection test = new MySqlConnection(connstring))
                {
                    test.Open();
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Close connection
        /// </summary>
        public void Close()
        {
            connection.Close();
        }
    }
}
