/*
 * Keeps one employee clock-in/out record in its fields and moves it between a local SQL Server
 * table and a cloud MySQL table. The read methods clear and refill those same fields for each row
 * read. The list overload copies each row into a new object, and the write methods build their
 * statements from whatever the fields hold at call time. The cloud insert sends
 * employee_clockinout_id, so addEmployeeClockInOutToDB must fill that id in first; a clock-out
 * then sets status, clock-out time and duration before updateEmployeeClockInOutToDB and
 * updateCloudClockInOutInfo run. Local methods show failures in a message box and return false,
 * while the cloud methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Globalization;

using SalonDB.Model;

namespace SalonDB
{
    /// <summary>
    /// One instance is both the record the caller edits and the scratch space the read methods
    /// overwrite, so calling a Get method replaces any unsaved values.
    /// </summary>
    public class EmployeeClockInOut
    {
        #region Variable

        /// <summary>
        /// Holds the bigint identity from the local table as a double; -1 after a clear, which no
        /// identity row can have since the column starts at 1.
        /// </summary>
        private double employee_clockinout_id;
        private int employee_id;
        private string employee_first_name;
        private string employee_last_name;
        /// <summary>
        /// Free text stored in an nvarchar(100) column; the shown code never checks its value.
        /// </summary>
        private string employee_clockinout_status;
        private DateTime employee_clockin_time;
        private DateTime employee_clockout_time;
        /// <summary>
        /// Kept as text in a varchar(50) column; nothing shown computes it, it is only written by
        /// the update methods.
        /// </summary>
        private string employee_duration_time;

        #endregion

        #region Get / Set

        public double Employee_clockinout_id
        {
            get { return employee_clockinout_id; }
            set { employee_clockinout_id = value; }
        }

        public int Employee_id
        {
            get { return employee_id; }
            set { employee_id = value; }
        }

        public string Employee_first_name
        {
            get { return employee_first_name; }
            set { employee_first_name = value; }
        }

        public string Employee_last_name
        {
            get { return employee_last_name; }
            set { employee_last_name = value; }
        }

        /// <summary>
        /// Always derived from the two name fields, so assignments are ignored; with both names
        /// empty it returns a single space.
        /// </summary>
        public string Employee_name
        {
            get { return employee_first_name + " " + employee_last_name; }
            set { }
        }

        public string Employee_clockinout_status
        {
            get { return employee_clockinout_status; }
            set { employee_clockinout_status = value; }
        }

        public DateTime Employee_clockin_time
        {
            get { return employee_clockin_time; }
            set { employee_clockin_time = value; }
        }

        public DateTime Employee_clockout_time
        {
            get { return employee_clockout_time; }
            set { employee_clockout_time = value; }
        }

        public string Employee_duration_time
        {
            get { return employee_duration_time; }
            set { employee_duration_time = value; }
        }

        #endregion

        #region Logic

        /// <summary>
        /// Resets every field so a row with NULL time columns cannot inherit times from the row
        /// read before it.
        /// </summary>
        private void employeeClockInOutValue_Clear()
        {
            Employee_clockinout_id = -1;
            Employee_id = -1;
            Employee_first_name = string.Empty;
            Employee_last_name = string.Empty;
            Employee_clockinout_status = string.Empty;
            // Convert.ToDateTime(null) yields DateTime.MinValue, which stands in for "no time" in
            // these fields.
            Employee_clockin_time = Convert.ToDateTime(null);
            Employee_clockout_time = Convert.ToDateTime(null);
            Employee_duration_time = string.Empty;
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL string, e.g. O'Neil
        /// becomes O''Neil; null stays null and concatenates as nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region CRUD

        /// <summary>
        /// Only employee is used to filter. Every clock entry for that employee is read, oldest
        /// first, and this instance ends up holding the latest one. Returns true whenever the
        /// query ran, even if it found no rows.
        /// </summary>
        public bool GetEmployeeClockInOutInfo(Employee employee, DateTime today, string clockInOutStatus=null,string clockInOutLastValue=null)
        {
            SqlDataReader objectReader;
            string sqlQuery = string.Empty;
            bool functionReturnValue = false;

            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sqlQuery = "SELECT ";
                    // The match is exact and case-sensitive, so only the string "LastValue" adds
                    // DISTINCT.
                    if (clockInOutLastValue == "LastValue")
                    {
                        sqlQuery += " DISTINCT ";
                    }
                    sqlQuery += " * ";
                    sqlQuery += "FROM employee_clockinout ";
                    // A null employee throws here; the catch shows the message and the method
                    // returns false.
                    sqlQuery += "WHERE employee_id = " + employee.Employee_id + " ";
                    // Sorting by clock-in time and then by id makes the last row read the newest
                    // entry; two entries in the same second fall back to the higher id.
                    sqlQuery += "ORDER BY employee_clockin_time, employee_clockinout_id";
                    
                    db.DbCommand(sqlQuery);
                    objectReader = db.DbExecuteReader();

                    while (objectReader.Read())
                    {
                        // Clearing happens only inside the loop, so when no rows come back the
                        // fields keep whatever they held before the call.
                        employeeClockInOutValue_Clear();

                        employee_clockinout_id = Convert.ToDouble(objectReader["employee_clockinout_id"]);
                        employee_id = Convert.ToInt32(objectReader["employee_id"]);
                        employee_first_name = objectReader["employee_first_name"].ToString();
                        employee_last_name = objectReader["employee_last_name"].ToString();
                        employee_clockinout_status = objectReader["employee_clockinout_status"].ToString();
                        if (objectReader["employee_clockin_time"] != DBNull.Value)
                        {
                            employee_clockin_time = Convert.ToDateTime(objectReader["employee_clockin_time"]);
                        }
                        if (objectReader["employee_clockout_time"] != DBNull.Value)
                        {
                            employee_clockout_time = Convert.ToDateTime(objectReader["employee_clockout_time"]);
                        } 
                    }

                    objectReader.Close();
                    functionReturnValue = true;
                }

            }
            catch (Exception ex)
            {
                // The failing query text is appended to the message so the statement can be seen
                // with the error.
                MessageBox.Show(ex.Message + "\r\n\r\n" + sqlQuery, "Error: GetEmployeeClockInOutInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                functionReturnValue = false;
            }
            finally
            {
                db.DbClose();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Fills the given list with every clock entry in the table; on return this instance still
        /// holds the values of the last row read.
        /// </summary>
        public bool GetEmployeeClockInOutInfo(List<EmployeeClockInOut> employeeClockInOutList)
        {
            SqlDataReader objectReader;
            bool functionReturnValue = false;
            // The list is emptied first, so after an exception partway through it holds only the
            // rows read before the failure.
            employeeClockInOutList.Clear();

            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // No filter and no ORDER BY, so rows for all employees come back in whatever
                    // order the server returns them.
                    string sqlQuery = "SELECT * FROM employee_clockinout";

                    db.DbCommand(sqlQuery);
                    objectReader = db.DbExecuteReader();


                    while (objectReader.Read())
                    {
                        employeeClockInOutValue_Clear();

                        employee_clockinout_id = Convert.ToDouble(objectReader["employee_clockinout_id"]);
                        employee_id = Convert.ToInt32(objectReader["employee_id"]);
                        employee_first_name = objectReader["employee_first_name"].ToString();
                        employee_last_name = objectReader["employee_last_name"].ToString();
                        employee_clockinout_status = objectReader["employee_clockinout_status"].ToString();
                        if (objectReader["employee_clockin_time"] != DBNull.Value)
                        {
                            employee_clockin_time = Convert.ToDateTime(objectReader["employee_clockin_time"]);
                        }
                        if (objectReader["employee_clockout_time"] != DBNull.Value)
                        {
                            employee_clockout_time = Convert.ToDateTime(objectReader["employee_clockout_time"]);
                        }
                        // Each entry gets its own copy of the current field values, so list items
                        // do not share this instance; duration is not read from the reader, so
                        // each copy carries the empty string from the clear.
                        employeeClockInOutList.Add(new EmployeeClockInOut
                        {
                            employee_clockinout_id=employee_clockinout_id,
                            employee_id=employee_id,
                            employee_first_name=employee_first_name,
                            employee_last_name=employee_last_name,
                            employee_clockinout_status=employee_clockinout_status,
                            employee_clockin_time=employee_clockin_time,
                            employee_clockout_time=employee_clockout_time,
                            employee_duration_time=employee_duration_time
                        });
                    }
                    objectReader.Close();

                    functionReturnValue = true;
                }

            }
            catch (Exception ex)
            {
                // Unlike the other overload, the query text is not shown here.
                MessageBox.Show(ex.Message, "Error: GetEmployeeClockInOutInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                functionReturnValue = false;
            }
            finally
            {
                db.DbClose();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Inserts only the clock-in half of the record, then reads back the identity the table
        /// assigned so later updates and the cloud insert can refer to it.
        /// </summary>
        public bool addEmployeeClockInOutToDB()
        {
            // This starts as false and is set to true only once the insert has run, so a failed
            // DbConnect, a failed insert or an exception returns false.
            bool functionReturnValue = false;

            string sqlQuery = string.Empty;

            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sqlQuery = "INSERT INTO employee_clockinout ";
                    // Clock-out time and duration are not part of the insert; they are written
                    // later by updateEmployeeClockInOutToDB.
                    sqlQuery += "(employee_id, employee_first_name, employee_last_name, employee_clockinout_status, employee_clockin_time ";                    
                    sqlQuery += ") ";
                    // The clock-in time goes in as text in the invariant sortable ("s") DateTime
                    // format. The lookup below and updateEmployeeClockInOutToDB build it the same
                    // way, so all three strings match only while that format stays unchanged.
                    sqlQuery += "VALUES (" + employee_id +", '" + SqlText(employee_first_name) + "', '" + SqlText(employee_last_name) + "', '" + SqlText(employee_clockinout_status) + "', '" + employee_clockin_time.ToString("s", CultureInfo.InvariantCulture) + "' ";
                    sqlQuery += ")";

                    // The id lookup runs only when DbCommand reports true for the insert text.
                    if (db.DbCommand(sqlQuery))
                    {
                        // Finds the new row by employee and clock-in time; if several rows match,
                        // the loop keeps the last id read, and if none match the id keeps its
                        // earlier value.
                        sqlQuery = "SELECT * FROM employee_clockinout ";
                        sqlQuery += "WHERE ";
                        sqlQuery += "employee_id = '" + employee_id;
                        sqlQuery += "' AND employee_clockin_time = '" + employee_clockin_time.ToString("s", CultureInfo.InvariantCulture) + "'";
                        db.DbCommand(sqlQuery);
                        using (SqlDataReader objectReader = db.DbExecuteReader())
                        {
                            while (objectReader.Read())
                            {
                                employee_clockinout_id = Convert.ToDouble(objectReader["employee_clockinout_id"]);
                            }
                        }
                        // Set even when the lookup read no rows, so true does not prove the id was
                        // refreshed.
                        functionReturnValue = true;
                    }
                }
            }
            catch(Exception ex)
            {
                functionReturnValue = false;
                MessageBox.Show(ex.Message + "\r\n\r\n" + sqlQuery, "Error : addEmployeeClockInOutToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Writes the clock-out half of the record onto the row chosen by both id and clock-in
        /// time.
        /// </summary>
        public bool updateEmployeeClockInOutToDB()
        {
            bool functionReturnValue = false;

            string sqlQuery = string.Empty;

            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sqlQuery = "UPDATE employee_clockinout ";
                    sqlQuery += "SET ";
                    sqlQuery += "employee_clockinout_status = '" + SqlText(employee_clockinout_status) + "', ";
                    sqlQuery += "employee_clockout_time = '" + employee_clockout_time.ToString("s", CultureInfo.InvariantCulture) + "', ";
                    sqlQuery += "employee_duration_time = '" + SqlText(employee_duration_time) + "' ";
                    sqlQuery += "WHERE employee_clockinout_id = " + employee_clockinout_id + " ";
                    // Both sides use the "s" format, which drops fractions of a second, so a
                    // clock-in of 14:05:30.7 in memory still matches the stored 14:05:30; a
                    // clock-in changed after the insert matches no row.
                    sqlQuery += "AND employee_clockin_time = '" + employee_clockin_time.ToString("s", CultureInfo.InvariantCulture) + "' ";
                    
                    db.DbCommand(sqlQuery);
                    // Set once the command was issued, whether or not a row matched.
                    functionReturnValue = true;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + sqlQuery, "Error : updateEmployeeClockInOutToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                functionReturnValue = false;
            }
            finally
            {
                db.DbClose();
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Removes one row by id alone; after a clear the id is -1 and no row is removed.
        /// </summary>
        public bool deleteEmployeeClockInOutToDB()
        {
            bool functionReturnValue = false;

            string sqlQuery = string.Empty;

            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sqlQuery += "DELETE FROM employee_clockinout ";
                    // The double is concatenated as text, e.g. 42 becomes "42".
                    sqlQuery += "WHERE employee_clockinout_id = " + employee_clockinout_id;

                    db.DbCommand(sqlQuery);
                    functionReturnValue = true;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + sqlQuery, "Error : deleteEmployeeClockInOutToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                functionReturnValue = false;
            }
            finally
            {
                db.DbClose();
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Mirrors updateEmployeeClockInOutToDB on the cloud table, using parameters rather than
        /// quoted text.
        /// </summary>
        public void updateCloudClockInOutInfo()
        {
            try
            {
                // The shared connection instance is cleared and fetched again, then pointed at the
                // database named below before connecting.
                SalonDB.Model.MysqlConnection.SetInstanceToNull();
                MysqlConnection objMysqlConn = SalonDB.Model.MysqlConnection.Instance();
                objMysqlConn.DatabaseName = "evsarel_nailreport";
                // When IsConnect returns false the method returns without running the update and
                // without any message.
                if (objMysqlConn.IsConnect())
                {
                    string cloudQuery = "UPDATE Employee_ClockInOut ";
                    cloudQuery += "SET ";
                    cloudQuery += "employee_clockinout_status = @status, ";
                    cloudQuery += "employee_clockout_time = @clockOutTime, ";
                    cloudQuery += "employee_ClockInOut_duration = @duration ";
                    cloudQuery += "WHERE employee_clockinout_id = @clockInOutId ";
                    cloudQuery += "AND employee_clockin_time = @clockInTime ";
                    cloudQuery += "AND StoreCode = @storeCode ";
                    MySql.Data.MySqlClient.MySqlCommand cloudCmd = new MySql.Data.MySqlClient.MySqlCommand(cloudQuery, objMysqlConn.Connection);
                    cloudCmd.Parameters.AddWithValue("@status", employee_clockinout_status ?? string.Empty);
                    // Times are sent as yyyy-MM-dd HH:mm:ss text, so sub-second parts are dropped.
                    // Example: 2:05:30.7 PM becomes "… 14:05:30". The clock-in value must be
                    // formatted as in insertCloudClockInOutInfo, or the WHERE above finds no row.
                    cloudCmd.Parameters.AddWithValue("@clockOutTime", employee_clockout_time.ToString("yyyy-MM-dd HH:mm:ss"));
                    cloudCmd.Parameters.AddWithValue("@duration", employee_duration_time ?? string.Empty);
                    // The local identity id is reused as the cloud id. Ids from different shops
                    // can repeat, so StoreCode in the WHERE keeps each shop's rows apart.
                    cloudCmd.Parameters.AddWithValue("@clockInOutId", employee_clockinout_id);
                    cloudCmd.Parameters.AddWithValue("@clockInTime", employee_clockin_time.ToString("yyyy-MM-dd HH:mm:ss"));
                    // Global.HostStoreCode must be the same value used by
                    // insertCloudClockInOutInfo for this row to be found.
                    cloudCmd.Parameters.AddWithValue("@storeCode", Global.HostStoreCode);
                    try
                    {
                        cloudCmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        // The connection is closed even when ExecuteNonQuery throws; the exception
                        // then continues to the outer catch.
                        objMysqlConn.Close();
                    }

                }
                
            }
            catch (Exception)
            {
                // Rethrowing keeps the original exception for the caller, who must handle cloud
                // failures, since nothing here shows a message.
                throw;
            }
        }

        /// <summary>
        /// Copies the clock-in half of the record to the cloud table, tagged with this shop's store
        /// code.
        /// </summary>
        public void insertCloudClockInOutInfo()
        {
            try
            {
                SalonDB.Model.MysqlConnection.SetInstanceToNull();
                MysqlConnection objMysqlConn = SalonDB.Model.MysqlConnection.Instance();
                objMysqlConn.DatabaseName = "evsarel_nailreport";
                if (objMysqlConn.IsConnect())
                {
                    string cloudQuery = "INSERT INTO Employee_ClockInOut ";
                    // The cloud column names differ from the local ones (employee_firstname,
                    // employee_lastname), so a rename on either side must change only its own
                    // statements.
                    cloudQuery += "(employee_clockinout_id, employee_id, employee_firstname, employee_lastname, employee_clockinout_status, employee_clockin_time, StoreCode ";
                    cloudQuery += ") ";
                    cloudQuery += "VALUES (@clockInOutId, @employeeId, @firstName, @lastName, @status, @clockInTime, @storeCode";
                    cloudQuery += ")";
                    
                    MySql.Data.MySqlClient.MySqlCommand cloudCmd = new MySql.Data.MySqlClient.MySqlCommand(cloudQuery, objMysqlConn.Connection);
                    // This is the local identity id, so it is meaningful only after
                    // addEmployeeClockInOutToDB has set it.
                    cloudCmd.Parameters.AddWithValue("@clockInOutId", employee_clockinout_id);
                    cloudCmd.Parameters.AddWithValue("@employeeId", employee_id);
                    cloudCmd.Parameters.AddWithValue("@firstName", employee_first_name ?? string.Empty);
                    cloudCmd.Parameters.AddWithValue("@lastName", employee_last_name ?? string.Empty);
                    cloudCmd.Parameters.AddWithValue("@status", employee_clockinout_status ?? string.Empty);
                    cloudCmd.Parameters.AddWithValue("@clockInTime", employee_clockin_time.ToString("yyyy-MM-dd HH:mm:ss"));
                    cloudCmd.Parameters.AddWithValue("@storeCode", Global.HostStoreCode);
                    try
                    {
                        cloudCmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        objMysqlConn.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions reach the caller unchanged, as in updateCloudClockInOutInfo.
                throw;
            }
        }

        #endregion

        #region Table

        /// <summary>
        /// Passes the column list to DBManager.CreateTableInDB; returns false when that call
        /// reports failure or throws, true otherwise.
        /// </summary>
        public static bool CreateTable()
        {
            string sqlQuery = string.Empty;
            try
            {
                // IDENTITY(1,1) numbers rows from 1 upward in steps of 1, which the id lookups in
                // addEmployeeClockInOutToDB and the -1 cleared value rely on.
                sqlQuery = "employee_clockinout_id bigint IDENTITY(1,1)  ";
                sqlQuery += ", employee_id int ";
                sqlQuery += ", employee_first_name nvarchar(50) ";
                sqlQuery += ", employee_last_name nvarchar(50) ";
                sqlQuery += ", employee_clockinout_status nvarchar(100) ";
                sqlQuery += ", employee_clockin_time datetime ";
                sqlQuery += ", employee_clockout_time datetime ";
                // Duration is plain text, so any formatting of the value is up to the code that
                // sets it.
                sqlQuery += ", employee_duration_time varchar(50) ";


                DBManager dbMgr = new DBManager();
                if (!dbMgr.CreateTableInDB("Employee_ClockInOut", sqlQuery))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The message includes the column list so the failing definition can be seen.
                MyMessageBox.Show(ex.Message + "\n\n" + sqlQuery, "Error : CreateTable (EmployeeClockInOut)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        // Update Table
        public static bool UpdateTable()
        {
            // Returns true unless constructing the DBManager throws, in which case a message box
            // is shown and false is returned.
            string sqlQuery = string.Empty;

            try
            {
                DBManager dbMgr = new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + sqlQuery, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        #endregion

    }
}
