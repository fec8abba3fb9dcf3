/*
 * Holds one reward point change record and moves it to and from the RewardPointChangeHistory table
 * through the DB helper. Each instance method opens its own connection, builds a SQL string from
 * the current field values, runs it and closes the connection in a finally block. Errors are
 * caught, shown in a message box together with the SQL text, and reported as a false return.
 * Reading reuses this instance's fields as a scratch row and adds copies to a caller's list.
 * Adding writes a row and then reads back its generated ID. CreateTable defines the columns the
 * other methods expect.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;

namespace SalonDB
{
    public class RewardPointChangeHistory
    {
        /// <summary>
        /// Filled from the bigint IDENTITY column, so it is only meaningful after a row is read or
        /// AddRewardPointHistoryToDB succeeds; Update and Delete target the row with this value.
        /// </summary>
        private ulong id;
        public ulong ID
        {
            get { return id; }
            set { id = value; }
        }


        private string rewardCardID;
        public string RewardCardID
        {
            get { return rewardCardID; }
            set { rewardCardID = value; }
        }

        private int customerID;
        public int CustomerID
        {
            get { return customerID; }
            set { customerID = value; }
        }

        private string customerName;
        public string CustomerName
        {
            get { return customerName; }
            set { customerName = value; }
        }

        private double beforePoint;
        public double BeforePoint
        {
            get { return beforePoint; }
            set { beforePoint = value; }
        }

        private double afterPoint;
        public double AfterPoint
        {
            get { return afterPoint; }
            set { afterPoint = value; }
        }

        private int employeeID;
        public int EmployeeID
        {
            get { return employeeID; }
            set { employeeID = value; }
        }

        private string employeeName;
        public string EmployeeName
        {
            get { return employeeName; }
            set { employeeName = value; }
        }

        private string reason;
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        /// <summary>
        /// DateTime.MinValue here means "no date set"; UpdateRewardPointHistoryToDB then leaves the
        /// stored AddedDate unchanged.
        /// </summary>
        private DateTime addedDate;
        public DateTime AddedDate
        {
            get { return addedDate; }
            set { addedDate = value; }
        }

        /// <summary>
        /// Resets every field before a row is read, so a NULL column leaves an empty string or zero
        /// instead of the previous row's value. Convert.ToDateTime(null) yields DateTime.MinValue.
        /// </summary>
        private void ClearAllValues()
        {
            id = 0;
            rewardCardID = string.Empty;
            customerID = 0;
            customerName = string.Empty;
            beforePoint = 0;
            afterPoint = 0;
            employeeID = 0;
            employeeName = string.Empty;
            reason = string.Empty;
            addedDate = Convert.ToDateTime(null);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: "it's" becomes
        /// "it''s". Null is returned as is, and concatenating null gives an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Appends one new object per row to rewardPointHistoryList without clearing it first. Rows
        /// for a single customer are returned when selectedCustomer is given, otherwise every row.
        /// An empty result still returns true and leaves the list unchanged. A failed DbConnect
        /// returns false with no message. After the call, this instance holds the last row's
        /// values.
        /// </summary>
        public bool GetRewardPointHistoryInfo(List<SalonDB.RewardPointChangeHistory> rewardPointHistoryList, SalonDB.Customer selectedCustomer = null)
        {
            bool Result = false;

            string commandString = "";
            SqlDataReader dr;

            DB mydb = new DB();

            try
            {
                if (mydb.DbConnect())
                {
                    mydb.DbOpen();

                    commandString += "SELECT * FROM RewardPointChangeHistory ";
                    // Filters by the customer's Customer_id. Leaving the WHERE clause off returns
                    // the whole table.
                    if (selectedCustomer != null)
                    {
                        commandString += "WHERE customerID = " + selectedCustomer.Customer_id;
                    }
                    mydb.DbCommand(commandString);
                    dr = mydb.DbExecuteReader();

                    while (dr.Read())
                    {
                        // Clears the fields first, because the same fields are reused for every
                        // row.
                        ClearAllValues();
                        if (dr["ID"] != DBNull.Value) { ID = Convert.ToUInt64(dr["ID"]); }
                        if (dr["RewardCardID"] != DBNull.Value) { RewardCardID = dr["RewardCardID"].ToString(); }
                        if (dr["CustomerID"] != DBNull.Value) { CustomerID = Convert.ToInt32(dr["CustomerID"]); }
                        if (dr["CustomerName"] != DBNull.Value) { CustomerName = dr["CustomerName"].ToString(); }
                        if (dr["BeforePoint"] != DBNull.Value) { BeforePoint = Convert.ToDouble(dr["BeforePoint"]); }
                        if (dr["AfterPoint"] != DBNull.Value) { AfterPoint = Convert.ToDouble(dr["AfterPoint"]); }
                        if (dr["EmployeeID"] != DBNull.Value) { EmployeeID = Convert.ToInt32(dr["EmployeeID"]); }
                        if (dr["EmployeeName"] != DBNull.Value) { EmployeeName = dr["EmployeeName"].ToString(); }
                        if (dr["Reason"] != DBNull.Value) { Reason = dr["Reason"].ToString(); }
                        if (dr["AddedDate"] != DBNull.Value) { AddedDate = Convert.ToDateTime(dr["AddedDate"]); }

                        // Copies the scratch values into a new instance. Adding this would put the
                        // same object in the list for every row.
                        rewardPointHistoryList.Add(new RewardPointChangeHistory
                        {
                            ID = ID,
                            RewardCardID = RewardCardID,
                            CustomerID = CustomerID,
                            CustomerName = CustomerName,
                            BeforePoint = BeforePoint,
                            AfterPoint = AfterPoint,
                            EmployeeID = EmployeeID,
                            EmployeeName = EmployeeName,
                            Reason = Reason,
                            AddedDate = AddedDate
                        });
                    }
                    dr.Close();
                    Result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + commandString, 
                    "Error : GetRewardCardHistoryInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                Result = false;
            }
            finally
            {
                mydb.DbClose();
            }

            return Result;
        }

        /// <summary>
        /// Inserts the current values and then fetches the new row's ID into the ID field. Returns
        /// true only when the insert succeeds and the read-back finds a row. An insert that
        /// succeeds but cannot be matched still returns false.
        /// </summary>
        public bool AddRewardPointHistoryToDB()
        {
            bool Result = false;

            string commandString = "";
            DB mydb = new DB();

            try
            {
                if (mydb.DbConnect())
                {
                    mydb.DbOpen();

                    // ID is left out of the column list because the table generates it as
                    // IDENTITY(1,1).
                    commandString = "INSERT INTO RewardPointChangeHistory ";
                    commandString += "(";
                    commandString += "RewardCardID ";
                    commandString += ", CustomerID ";
                    commandString += ", CustomerName ";
                    commandString += ", BeforePoint ";
                    commandString += ", AfterPoint ";
                    commandString += ", EmployeeID ";
                    commandString += ", EmployeeName ";
                    commandString += ", Reason ";
                    commandString += ", AddedDate ";
                    commandString += ") VALUES (";
                    commandString += "'" + EscapeSql(RewardCardID) + "' ";
                    commandString += ", " + CustomerID + " ";
                    commandString += ", '" + EscapeSql(CustomerName) + "' ";
                    // Invariant culture keeps '.' as the decimal separator. Under a culture that
                    // writes 12,5, the value would split into two SQL values and break the column
                    // count.
                    commandString += ", " + BeforePoint.ToString(CultureInfo.InvariantCulture) + " ";
                    commandString += ", " + AfterPoint.ToString(CultureInfo.InvariantCulture) + " ";
                    commandString += ", " + EmployeeID + " ";
                    commandString += ", '" + EscapeSql(EmployeeName) + "' ";
                    commandString += ", '" + EscapeSql(Reason) + "' ";
                    // The "s" format gives yyyy-MM-ddTHH:mm:ss, which drops fractional seconds.
                    // The same string is used in the read-back query below, so the stored value
                    // and the compared value match.
                    commandString += ", '" + AddedDate.ToString("s", CultureInfo.InvariantCulture) + "' ";
                    commandString += ")";

                    if (mydb.DbCommand(commandString))
                    {
                        // Finds the inserted row by customer and exact second. ORDER BY ID DESC
                        // makes the first row read the highest ID when several rows share that
                        // customer and second.
                        commandString = "SELECT * FROM RewardPointChangeHistory ";
                        commandString += "WHERE ";
                        commandString += "CustomerID = " + CustomerID;
                        commandString += " AND AddedDate = '" + AddedDate.ToString("s", CultureInfo.InvariantCulture) + "' ";
                        commandString += "ORDER BY ID DESC ";
                        mydb.DbCommand(commandString);
                        SqlDataReader dr = mydb.DbExecuteReader();
                        if (dr.Read())
                        {
                            ID = Convert.ToUInt64(dr["ID"]);
                            Result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + commandString,
                    "Error : AddRewardPointHistoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Result = false;
            }
            finally
            {
                mydb.DbClose();
            }

            return Result;
        }

        /// <summary>
        /// Overwrites every column of the row whose ID equals the ID field. Result is whatever
        /// DbCommand returns for the UPDATE.
        /// </summary>
        public bool UpdateRewardPointHistoryToDB()
        {
            bool Result = false;

            string commandString = "";
            DB mydb = new DB();

            try
            {
                if (mydb.DbConnect())
                {
                    mydb.DbOpen();

                    commandString = "UPDATE RewardPointChangeHistory ";
                    commandString += "SET ";
                    commandString += " CustomerID = " + CustomerID + " ";
                    commandString += ", CustomerName = '" + EscapeSql(CustomerName) + "' ";
                    commandString += ", RewardCardID = '" + EscapeSql(RewardCardID) + "' ";
                    commandString += ", BeforePoint = " + BeforePoint.ToString(CultureInfo.InvariantCulture) + " ";
                    commandString += ", AfterPoint = " + AfterPoint.ToString(CultureInfo.InvariantCulture) + " ";
                    commandString += ", EmployeeID = " + EmployeeID + " ";
                    commandString += ", EmployeeName = '" + EscapeSql(EmployeeName) + "' ";
                    commandString += ", Reason = '" + EscapeSql(Reason) + "' ";

                    // Sets AddedDate only when it differs from DateTime.MinValue, the value
                    // ClearAllValues uses for "unset". An instance without a date therefore keeps
                    // the stored date.
                    if (AddedDate != Convert.ToDateTime(null))
                    {
                        commandString += ", AddedDate = '" + AddedDate.ToString("s", CultureInfo.InvariantCulture) + "'";
                    }

                    // Comes last because the optional AddedDate clause above must be added before
                    // the WHERE clause.
                    commandString += " WHERE ID = " + ID;
                    Result = mydb.DbCommand(commandString);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + commandString,
                    "Error : UpdateRewardPointHistoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Result = false;
            }
            finally
            {
                mydb.DbClose();
            }

            return Result;
        }

        /// <summary>
        /// Removes the single row matching the ID field. Result is whatever DbCommand returns for
        /// the DELETE.
        /// </summary>
        public bool DeleteRewardPointHistoryToDB()
        {
            bool Result = false;

            string commandString = "";
            DB mydb = new DB();

            try
            {
                if (mydb.DbConnect())
                {
                    mydb.DbOpen();

                    commandString += "DELETE FROM RewardPointChangeHistory ";
                    commandString += "WHERE ID = " + ID + " ";
                    Result = mydb.DbCommand(commandString);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + commandString,
                    "Error : DeleteRewardPointHistoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Result = false;
            }
            finally
            {
                mydb.DbClose();
            }

            return Result;
        }

        /// <summary>
        /// Builds only the column definition list and passes it, with the table name, to
        /// DBManager.CreateTableInDB. Returns false if that call reports failure or throws.
        /// </summary>
        public static bool CreateTable()
        {
            string commandString = string.Empty;

            try
            {

                // IDENTITY(1,1) numbers rows from 1 in steps of 1. The insert relies on this and
                // reads the value back with Convert.ToUInt64.
                commandString = "ID bigint IDENTITY(1,1)  ";
                commandString += ", RewardCardID nvarchar(50) ";
                commandString += ", CustomerID int ";
                commandString += ", CustomerName nvarchar(200) ";
                commandString += ", BeforePoint decimal(18, 2) ";
                commandString += ", AfterPoint decimal(18, 2) ";
                commandString += ", EmployeeID int ";
                commandString += ", EmployeeName nvarchar(200) ";
                // Column names match the ones read in GetRewardPointHistoryInfo and written by the
                // insert and update commands.
                commandString += ", Reason ntext ";
                commandString += ", AddedDate datetime ";

                DBManager dbmgr = new DBManager();
                if(!dbmgr.CreateTableInDB("RewardPointChangeHistory", commandString))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + commandString, 
                    "Error : CreateTable (RewardPointChangeHistory)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only constructs a DBManager. It returns true unless that constructor throws, in which
        /// case the message box shows an empty command string.
        /// </summary>
        public static bool UpdateTable()
        {
            string commandString = string.Empty;
            try
            {
                DBManager dbmgr = new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + commandString, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }

            return true;
        }
    }
}
