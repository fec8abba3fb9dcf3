/*
 * Reads, writes and deletes staff rows in the SQL Server employees table, and copies their names
 * to a MySQL Employees table. Reads go through ReadEmployees, which clears the caller's list and
 * adds one ReadEmployee result per row. Insert, update and delete go through
 * ExecuteEmployeeCommand, which binds every field with AddParameters and shows any exception in a
 * message box. storedEmployeeId is the state these share: ReadEmployee and each successful write
 * set it, and the update's WHERE uses it. The MySQL copy is rebuilt by calling
 * deleteEmployeesToCloud and then SyncCloudDB; the static CreateTable makes the local table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using MySql.Data.MySqlClient;
using SalonDB.Model;

namespace SalonDB
{
    /// <summary>
    /// A staff member: a row of the employees table, keyed by the employee_id that the user
    /// gives. Employee_work_xxx is "Work" or "Off" for each weekday.
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// The table's PRIMARY KEY has no IDENTITY, so the number comes from the user. Inserting an
        /// id already in use throws on the key, which ExecuteEmployeeCommand turns into an error
        /// box and a false result.
        /// </summary>
        public int Employee_id { get; set; }
        /// <summary>
        /// The employee_id of the row this employee was read from or last written to. An update
        /// finds its row by it, so the update may change the ID.
        /// </summary>
        private int storedEmployeeId;
        public string Employee_password { get; set; }
        public string Employee_first_name { get; set; }
        public string Employee_last_name { get; set; }
        /// <summary>
        /// DateTime.MinValue, the default, stands for no date. ReadEmployee leaves it there when
        /// the column is NULL, and AddParameters writes it back as NULL, so an unset date stays
        /// unset through a read and a save.
        /// </summary>
        public DateTime Employee_dob { get; set; }
        public string Employee_mobile { get; set; }
        public string Employee_email { get; set; }
        public string Employee_address1 { get; set; }
        public string Employee_address2 { get; set; }
        public string Employee_city { get; set; }
        public string Employee_state { get; set; }
        public string Employee_zip { get; set; }
        public string Employee_position { get; set; }
        public string Employee_salary_type { get; set; }
        /// <summary>
        /// This is a double, but its column is decimal(18,2), so the stored value keeps two decimal
        /// places; 1234.567 is read back as 1234.57.
        /// </summary>
        public double Employee_salary_amount { get; set; }
        /// <summary>
        /// It has the same column type as the salary, so a rate of 12.347 comes back as 12.35.
        /// </summary>
        public double Employee_commission_rate_service { get; set; }
        public double Employee_commission_rate_product { get; set; }
        public DateTime Employee_added_date { get; set; }
        /// <summary>
        /// Each weekday has a status string plus a start and an end time. The times are full
        /// DateTime values from datetime columns, and any left at DateTime.MinValue are saved as
        /// NULL.
        /// </summary>
        public string Employee_work_mon { get; set; }
        public DateTime Employee_work_mon_start { get; set; }
        public DateTime Employee_work_mon_end { get; set; }
        public string Employee_work_tue { get; set; }
        public DateTime Employee_work_tue_start { get; set; }
        public DateTime Employee_work_tue_end { get; set; }
        public string Employee_work_wed { get; set; }
        public DateTime Employee_work_wed_start { get; set; }
        public DateTime Employee_work_wed_end { get; set; }
        public string Employee_work_thu { get; set; }
        public DateTime Employee_work_thu_start { get; set; }
        public DateTime Employee_work_thu_end { get; set; }
        public string Employee_work_fri { get; set; }
        public DateTime Employee_work_fri_start { get; set; }
        public DateTime Employee_work_fri_end { get; set; }
        public string Employee_work_sat { get; set; }
        public DateTime Employee_work_sat_start { get; set; }
        public DateTime Employee_work_sat_end { get; set; }
        public string Employee_work_sun { get; set; }
        public DateTime Employee_work_sun_start { get; set; }
        public DateTime Employee_work_sun_end { get; set; }
        /// <summary>
        /// Read as 0 when its column is NULL, and always written as a number, never as NULL.
        /// </summary>
        public int No_open_drawer { get; set; }
        public string Employee_Btn_Color { get; set; }

        /// <summary>
        /// Joins the names with one space, and a null part becomes empty. An employee with only a
        /// first name gets that name plus a trailing space, and one with neither name gets a single
        /// space.
        /// </summary>
        public string Employee_name
        {
            get { return Employee_first_name + " " + Employee_last_name; }
        }

        /// <summary>
        /// A copy of every field, the stored ID too, so the copy updates the same row.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies field by field. Every field is an int, double, DateTime or
            // immutable string, so editing the copy never changes the original.
            return MemberwiseClone();
        }

        /// <summary>
        /// Orders employees by Employee_id.
        /// </summary>
        public class SortByEmployeeId : IComparer<Employee>
        {
            /// <summary>
            /// Sorts ascending by the numeric id, so 3 comes before 10 as numbers do, not as text
            /// would. Both arguments must be non-null, or the property access throws.
            /// </summary>
            public int Compare(Employee x, Employee y)
            {
                return x.Employee_id.CompareTo(y.Employee_id);
            }
        }

        /// <summary>
        /// Fills employeeList with every employee, ordered by id; the list is cleared first.
        /// </summary>
        public bool GetEmployeeInfo(List<Employee> employeeList)
        {
            // No id is given, so the shared reader binds no parameter.
            return ReadEmployees(employeeList, "SELECT * FROM employees ORDER BY employee_id", null);
        }

        /// <summary>
        /// Fills employeeList with the employee whose id is employeeID; it stays empty when none.
        /// </summary>
        public bool GetEmployeerInfoUseID(List<Employee> employeeList, string employeeID)
        {
            // The id is converted before any query. A non-numeric string throws FormatException to
            // the caller, with no error box and the list untouched. A null string converts to 0
            // and finds no row unless an employee has id 0.
            return ReadEmployees(employeeList, "SELECT * FROM employees WHERE employee_id = @employee_id", Convert.ToInt32(employeeID));
        }

        /// <summary>
        /// Returns true once every row has been read, even when there are none. Returns false when
        /// the connection is not made or when the query or a row read throws.
        /// </summary>
        private bool ReadEmployees(List<Employee> employeeList, string query, int? employeeID)
        {
            bool bRet = false;
            // Cleared before connecting, so after a failure the caller never keeps rows from an
            // earlier call; a throw partway through can leave the rows read so far.
            employeeList.Clear();
            DB db = new DB();
            try
            {
                // When DbConnect fails, nothing runs and false comes back with no message.
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    // Only the single-id query uses @employee_id; the list query is sent with no
                    // parameters.
                    if (employeeID.HasValue)
                    {
                        cmd.Parameters.AddWithValue("@employee_id", employeeID.Value);
                    }
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // ReadEmployee builds a new object for each row, so the list holds no
                        // shared instances.
                        employeeList.Add(ReadEmployee(dr));
                    }
                    dr.Close();
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : GetEmployeeInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                // Runs on every path: success, failure or no connection.
                db.DbClose();
            }
            return bRet;
        }

        /// <summary>
        /// Each column is copied only when it is not NULL, so a NULL leaves the property's default:
        /// null for strings, 0 for numbers, DateTime.MinValue for times. Strings and times then go
        /// back as NULL through AddParameters, but numbers are saved back as 0.
        /// </summary>
        private static Employee ReadEmployee(SqlDataReader dr)
        {
            Employee employee = new Employee();
                if (dr["employee_id"] != DBNull.Value) employee.Employee_id = Convert.ToInt32(dr["employee_id"]);
                // Both ids start equal here; when employee_id is NULL, both stay 0.
                employee.storedEmployeeId = employee.Employee_id;
                if (dr["employee_password"] != DBNull.Value) employee.Employee_password = dr["employee_password"].ToString();
                if (dr["employee_first_name"] != DBNull.Value) employee.Employee_first_name = dr["employee_first_name"].ToString();
                if (dr["employee_last_name"] != DBNull.Value) employee.Employee_last_name = dr["employee_last_name"].ToString();
                if (dr["employee_dob"] != DBNull.Value) employee.Employee_dob = Convert.ToDateTime(dr["employee_dob"]);
                if (dr["employee_mobile"] != DBNull.Value) employee.Employee_mobile = dr["employee_mobile"].ToString();
                if (dr["employee_email"] != DBNull.Value) employee.Employee_email = dr["employee_email"].ToString();
                if (dr["employee_address1"] != DBNull.Value) employee.Employee_address1 = dr["employee_address1"].ToString();
                if (dr["employee_address2"] != DBNull.Value) employee.Employee_address2 = dr["employee_address2"].ToString();
                if (dr["employee_city"] != DBNull.Value) employee.Employee_city = dr["employee_city"].ToString();
                if (dr["employee_state"] != DBNull.Value) employee.Employee_state = dr["employee_state"].ToString();
                if (dr["employee_zip"] != DBNull.Value) employee.Employee_zip = dr["employee_zip"].ToString();
                if (dr["employee_position"] != DBNull.Value) employee.Employee_position = dr["employee_position"].ToString();
                if (dr["employee_salary_type"] != DBNull.Value) employee.Employee_salary_type = dr["employee_salary_type"].ToString();
                if (dr["employee_salary_amount"] != DBNull.Value) employee.Employee_salary_amount = Convert.ToDouble(dr["employee_salary_amount"]);
                if (dr["employee_commission_rate_service"] != DBNull.Value) employee.Employee_commission_rate_service = Convert.ToDouble(dr["employee_commission_rate_service"]);
                if (dr["employee_commission_rate_product"] != DBNull.Value) employee.Employee_commission_rate_product = Convert.ToDouble(dr["employee_commission_rate_product"]);
                if (dr["employee_added_date"] != DBNull.Value) employee.Employee_added_date = Convert.ToDateTime(dr["employee_added_date"]);
                if (dr["employee_work_mon"] != DBNull.Value) employee.Employee_work_mon = dr["employee_work_mon"].ToString();
                // The datetime column returns a full date and time, so the date part comes along
                // with the hour.
                if (dr["employee_work_mon_start"] != DBNull.Value) employee.Employee_work_mon_start = Convert.ToDateTime(dr["employee_work_mon_start"]);
                if (dr["employee_work_mon_end"] != DBNull.Value) employee.Employee_work_mon_end = Convert.ToDateTime(dr["employee_work_mon_end"]);
                if (dr["employee_work_tue"] != DBNull.Value) employee.Employee_work_tue = dr["employee_work_tue"].ToString();
                if (dr["employee_work_tue_start"] != DBNull.Value) employee.Employee_work_tue_start = Convert.ToDateTime(dr["employee_work_tue_start"]);
                if (dr["employee_work_tue_end"] != DBNull.Value) employee.Employee_work_tue_end = Convert.ToDateTime(dr["employee_work_tue_end"]);
                if (dr["employee_work_wed"] != DBNull.Value) employee.Employee_work_wed = dr["employee_work_wed"].ToString();
                if (dr["employee_work_wed_start"] != DBNull.Value) employee.Employee_work_wed_start = Convert.ToDateTime(dr["employee_work_wed_start"]);
                if (dr["employee_work_wed_end"] != DBNull.Value) employee.Employee_work_wed_end = Convert.ToDateTime(dr["employee_work_wed_end"]);
                if (dr["employee_work_thu"] != DBNull.Value) employee.Employee_work_thu = dr["employee_work_thu"].ToString();
                if (dr["employee_work_thu_start"] != DBNull.Value) employee.Employee_work_thu_start = Convert.ToDateTime(dr["employee_work_thu_start"]);
                if (dr["employee_work_thu_end"] != DBNull.Value) employee.Employee_work_thu_end = Convert.ToDateTime(dr["employee_work_thu_end"]);
                if (dr["employee_work_fri"] != DBNull.Value) employee.Employee_work_fri = dr["employee_work_fri"].ToString();
                if (dr["employee_work_fri_start"] != DBNull.Value) employee.Employee_work_fri_start = Convert.ToDateTime(dr["employee_work_fri_start"]);
                if (dr["employee_work_fri_end"] != DBNull.Value) employee.Employee_work_fri_end = Convert.ToDateTime(dr["employee_work_fri_end"]);
                if (dr["employee_work_sat"] != DBNull.Value) employee.Employee_work_sat = dr["employee_work_sat"].ToString();
                if (dr["employee_work_sat_start"] != DBNull.Value) employee.Employee_work_sat_start = Convert.ToDateTime(dr["employee_work_sat_start"]);
                if (dr["employee_work_sat_end"] != DBNull.Value) employee.Employee_work_sat_end = Convert.ToDateTime(dr["employee_work_sat_end"]);
                if (dr["employee_work_sun"] != DBNull.Value) employee.Employee_work_sun = dr["employee_work_sun"].ToString();
                if (dr["employee_work_sun_start"] != DBNull.Value) employee.Employee_work_sun_start = Convert.ToDateTime(dr["employee_work_sun_start"]);
                if (dr["employee_work_sun_end"] != DBNull.Value) employee.Employee_work_sun_end = Convert.ToDateTime(dr["employee_work_sun_end"]);
                if (dr["no_open_drawer"] != DBNull.Value) employee.No_open_drawer = Convert.ToInt32(dr["no_open_drawer"]);
                if (dr["employee_btn_color"] != DBNull.Value) employee.Employee_Btn_Color = dr["employee_btn_color"].ToString();
            return employee;
        }

        /// <summary>
        /// Inserts every column, employee_id included. On success the stored id is set to
        /// Employee_id, so an update made right after on the same object changes the new row.
        /// </summary>
        public bool addEmployeeToDB()
        {
            return ExecuteEmployeeCommand("INSERT INTO employees (employee_id, employee_password, employee_first_name, employee_last_name, employee_dob, employee_mobile, employee_email, employee_address1, employee_address2, employee_city, employee_state, employee_zip, employee_position, employee_salary_type, employee_salary_amount, employee_commission_rate_service, employee_commission_rate_product, employee_added_date, employee_work_mon, employee_work_mon_start, employee_work_mon_end, employee_work_tue, employee_work_tue_start, employee_work_tue_end, employee_work_wed, employee_work_wed_start, employee_work_wed_end, employee_work_thu, employee_work_thu_start, employee_work_thu_end, employee_work_fri, employee_work_fri_start, employee_work_fri_end, employee_work_sat, employee_work_sat_start, employee_work_sat_end, employee_work_sun, employee_work_sun_start, employee_work_sun_end, no_open_drawer, employee_btn_color) VALUES (@employee_id, @employee_password, @employee_first_name, @employee_last_name, @employee_dob, @employee_mobile, @employee_email, @employee_address1, @employee_address2, @employee_city, @employee_state, @employee_zip, @employee_position, @employee_salary_type, @employee_salary_amount, @employee_commission_rate_service, @employee_commission_rate_product, @employee_added_date, @employee_work_mon, @employee_work_mon_start, @employee_work_mon_end, @employee_work_tue, @employee_work_tue_start, @employee_work_tue_end, @employee_work_wed, @employee_work_wed_start, @employee_work_wed_end, @employee_work_thu, @employee_work_thu_start, @employee_work_thu_end, @employee_work_fri, @employee_work_fri_start, @employee_work_fri_end, @employee_work_sat, @employee_work_sat_start, @employee_work_sat_end, @employee_work_sun, @employee_work_sun_start, @employee_work_sun_end, @no_open_drawer, @employee_btn_color)", "addEmployeeToDB");
        }

        public bool updateEmployeeToDB()
        {
            // Writes every column except employee_id to the row whose id is the stored one, so the
            // table's employee_id stays as it was. When no row matches, 0 rows are touched and the
            // result is false with no message.
            return ExecuteEmployeeCommand("UPDATE employees SET employee_password = @employee_password, employee_first_name = @employee_first_name, employee_last_name = @employee_last_name, employee_dob = @employee_dob, employee_mobile = @employee_mobile, employee_email = @employee_email, employee_address1 = @employee_address1, employee_address2 = @employee_address2, employee_city = @employee_city, employee_state = @employee_state, employee_zip = @employee_zip, employee_position = @employee_position, employee_salary_type = @employee_salary_type, employee_salary_amount = @employee_salary_amount, employee_commission_rate_service = @employee_commission_rate_service, employee_commission_rate_product = @employee_commission_rate_product, employee_added_date = @employee_added_date, employee_work_mon = @employee_work_mon, employee_work_mon_start = @employee_work_mon_start, employee_work_mon_end = @employee_work_mon_end, employee_work_tue = @employee_work_tue, employee_work_tue_start = @employee_work_tue_start, employee_work_tue_end = @employee_work_tue_end, employee_work_wed = @employee_work_wed, employee_work_wed_start = @employee_work_wed_start, employee_work_wed_end = @employee_work_wed_end, employee_work_thu = @employee_work_thu, employee_work_thu_start = @employee_work_thu_start, employee_work_thu_end = @employee_work_thu_end, employee_work_fri = @employee_work_fri, employee_work_fri_start = @employee_work_fri_start, employee_work_fri_end = @employee_work_fri_end, employee_work_sat = @employee_work_sat, employee_work_sat_start = @employee_work_sat_start, employee_work_sat_end = @employee_work_sat_end, employee_work_sun = @employee_work_sun, employee_work_sun_start = @employee_work_sun_start, employee_work_sun_end = @employee_work_sun_end, no_open_drawer = @no_open_drawer, employee_btn_color = @employee_btn_color WHERE employee_id = @stored_employee_id", "updateEmployeeToDB");
        }

        public bool deleteEmployeeToDB()
        {
            // Deletes by the current Employee_id, not the stored one, so after the id is edited
            // this deletes the row with the new number, if there is one.
            return ExecuteEmployeeCommand("DELETE FROM employees WHERE employee_id = @employee_id", "deleteEmployeeToDB");
        }

        /// <summary>
        /// True when a row was written; false when none matched or on error.
        /// </summary>
        private bool ExecuteEmployeeCommand(string query, string caller)
        {
            bool bRet = false;
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    // All parameters are bound for each of the three queries, and a statement
                    // ignores those it does not name; the delete, for example, uses only
                    // @employee_id.
                    AddParameters(cmd);
                    // ExecuteNonQuery returns the number of rows touched, so only a count above 0
                    // counts as success. An update or delete that matches nothing returns false
                    // without an error box.
                    bRet = cmd.ExecuteNonQuery() > 0;
                    // After any successful write, the stored id takes the current Employee_id,
                    // which the next update then uses in its WHERE.
                    if (bRet) storedEmployeeId = Employee_id;
                }
            }
            catch (Exception ex)
            {
                // Errors such as a duplicate id on insert or a lost connection show a box titled
                // with the calling method's name and return false.
                MessageBox.Show(ex.Message, "Error : " + caller, MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                db.DbClose();
            }
            return bRet;
        }

        /// <summary>
        /// Unset strings and times (null, DateTime.MinValue) are stored as NULL.
        /// </summary>
        private void AddParameters(SqlCommand cmd)
        {
            cmd.Parameters.AddWithValue("@employee_id", Employee_id);
            // Only the update's WHERE uses this; insert and delete ignore it.
            cmd.Parameters.AddWithValue("@stored_employee_id", storedEmployeeId);
            cmd.Parameters.AddWithValue("@employee_password", (object)Employee_password ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_first_name", (object)Employee_first_name ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_last_name", (object)Employee_last_name ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_dob", Employee_dob == DateTime.MinValue ? (object)DBNull.Value : Employee_dob);
            cmd.Parameters.AddWithValue("@employee_mobile", (object)Employee_mobile ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_email", (object)Employee_email ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_address1", (object)Employee_address1 ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_address2", (object)Employee_address2 ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_city", (object)Employee_city ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_state", (object)Employee_state ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_zip", (object)Employee_zip ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_position", (object)Employee_position ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_salary_type", (object)Employee_salary_type ?? DBNull.Value);
            // Sent as a float and converted by the server into the decimal(18,2) column, which
            // rounds it to two places.
            cmd.Parameters.AddWithValue("@employee_salary_amount", Employee_salary_amount);
            cmd.Parameters.AddWithValue("@employee_commission_rate_service", Employee_commission_rate_service);
            cmd.Parameters.AddWithValue("@employee_commission_rate_product", Employee_commission_rate_product);
            cmd.Parameters.AddWithValue("@employee_added_date", Employee_added_date == DateTime.MinValue ? (object)DBNull.Value : Employee_added_date);
            cmd.Parameters.AddWithValue("@employee_work_mon", (object)Employee_work_mon ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_work_mon_start", Employee_work_mon_start == DateTime.MinValue ? (object)DBNull.Value : Employee_work_mon_start);
            cmd.Parameters.AddWithValue("@employee_work_mon_end", Employee_work_mon_end == DateTime.MinValue ? (object)DBNull.Value : Employee_work_mon_end);
            cmd.Parameters.AddWithValue("@employee_work_tue", (object)Employee_work_tue ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_work_tue_start", Employee_work_tue_start == DateTime.MinValue ? (object)DBNull.Value : Employee_work_tue_start);
            cmd.Parameters.AddWithValue("@employee_work_tue_end", Employee_work_tue_end == DateTime.MinValue ? (object)DBNull.Value : Employee_work_tue_end);
            cmd.Parameters.AddWithValue("@employee_work_wed", (object)Employee_work_wed ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_work_wed_start", Employee_work_wed_start == DateTime.MinValue ? (object)DBNull.Value : Employee_work_wed_start);
            cmd.Parameters.AddWithValue("@employee_work_wed_end", Employee_work_wed_end == DateTime.MinValue ? (object)DBNull.Value : Employee_work_wed_end);
            cmd.Parameters.AddWithValue("@employee_work_thu", (object)Employee_work_thu ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_work_thu_start", Employee_work_thu_start == DateTime.MinValue ? (object)DBNull.Value : Employee_work_thu_start);
            cmd.Parameters.AddWithValue("@employee_work_thu_end", Employee_work_thu_end == DateTime.MinValue ? (object)DBNull.Value : Employee_work_thu_end);
            cmd.Parameters.AddWithValue("@employee_work_fri", (object)Employee_work_fri ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_work_fri_start", Employee_work_fri_start == DateTime.MinValue ? (object)DBNull.Value : Employee_work_fri_start);
            cmd.Parameters.AddWithValue("@employee_work_fri_end", Employee_work_fri_end == DateTime.MinValue ? (object)DBNull.Value : Employee_work_fri_end);
            cmd.Parameters.AddWithValue("@employee_work_sat", (object)Employee_work_sat ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_work_sat_start", Employee_work_sat_start == DateTime.MinValue ? (object)DBNull.Value : Employee_work_sat_start);
            cmd.Parameters.AddWithValue("@employee_work_sat_end", Employee_work_sat_end == DateTime.MinValue ? (object)DBNull.Value : Employee_work_sat_end);
            cmd.Parameters.AddWithValue("@employee_work_sun", (object)Employee_work_sun ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@employee_work_sun_start", Employee_work_sun_start == DateTime.MinValue ? (object)DBNull.Value : Employee_work_sun_start);
            cmd.Parameters.AddWithValue("@employee_work_sun_end", Employee_work_sun_end == DateTime.MinValue ? (object)DBNull.Value : Employee_work_sun_end);
            cmd.Parameters.AddWithValue("@no_open_drawer", No_open_drawer);
            cmd.Parameters.AddWithValue("@employee_btn_color", (object)Employee_Btn_Color ?? DBNull.Value);
        }

        /// <summary>
        /// True when this employee's latest clock record of today is still "Clock In".
        /// </summary>
        public bool checkEmployeeClockInToday()
        {
            // Passes this employee, today's midnight, "Clock In" and "LastValue" to
            // GetEmployeeClockInOutInfo. The && stops at the first false, so the record's fields
            // are checked only after the lookup reports success.
            EmployeeClockInOut employeeClockInOut = new EmployeeClockInOut();
            // A record clocked in before today's midnight, such as 23:50 yesterday, fails here
            // even if its status is still Clock In.
            return employeeClockInOut.GetEmployeeClockInOutInfo(this, DateTime.Now.Date, "Clock In", "LastValue")
                && employeeClockInOut.Employee_clockin_time >= DateTime.Now.Date
                && employeeClockInOut.Employee_clockinout_status == "Clock In";
        }

        /// <summary>
        /// Removes every cloud employee row of the host store.
        /// </summary>
        public bool deleteEmployeesToCloud()
        {
            bool result = false;
            MysqlConnection.SetInstanceToNull();
            MysqlConnection dbCon = MysqlConnection.Instance();
            dbCon.DatabaseName = "evsarel_nailreport";
            try
            {
                // When IsConnect is false, no delete is sent and false comes back with no message.
                if (dbCon.IsConnect())
                {
                    // Only rows whose StoreCode equals Global.HostStoreCode are removed; rows with
                    // other store codes stay in the table.
                    MySqlCommand cmd = new MySqlCommand("DELETE FROM Employees WHERE StoreCode = @storeCode", dbCon.Connection);
                    cmd.Parameters.AddWithValue("@storeCode", Global.HostStoreCode);
                    cmd.ExecuteNonQuery();
                    // Returns true even when no row matched, because the deleted count is not
                    // checked.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : deleteEmployeesToCloud", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Closed on every path, including after an error.
                dbCon.Close();
            }
            return result;
        }

        /// <summary>
        /// Inserts each employee of the list as a cloud row of the host store; run after
        /// deleteEmployeesToCloud, so the cloud holds a full copy.
        /// </summary>
        public bool SyncCloudDB(List<Employee> employeeList)
        {
            bool result = false;
            MysqlConnection.SetInstanceToNull();
            MysqlConnection dbCon = MysqlConnection.Instance();
            dbCon.DatabaseName = "evsarel_nailreport";
            try
            {
                if (dbCon.IsConnect())
                {
                    // Sends one INSERT per employee over the same connection with no transaction.
                    // An error partway through leaves the rows already inserted in place and
                    // returns false.
                    foreach (Employee employee in employeeList)
                    {
                        string query = "INSERT INTO Employees (Employee_ID, FirstName, LastName, StoreCode) ";
                        query += "VALUES (@employeeId, @firstName, @lastName, @storeCode)";
                        MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                        // Only the id, both names and the store code go to the MySQL row; no other
                        // field is copied.
                        cmd.Parameters.AddWithValue("@employeeId", employee.Employee_id);
                        // A null name is sent as an empty string, not as NULL.
                        cmd.Parameters.AddWithValue("@firstName", employee.Employee_first_name ?? string.Empty);
                        cmd.Parameters.AddWithValue("@lastName", employee.Employee_last_name ?? string.Empty);
                        cmd.Parameters.AddWithValue("@storeCode", Global.HostStoreCode);
                        cmd.ExecuteNonQuery();
                    }
                    // An empty list inserts nothing and still returns true.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : SyncCloudDB (Employee)", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                dbCon.Close();
            }
            return result;
        }

        public static bool CreateTable()
        {
            string query = string.Empty;
            try
            {
                // These names must match the ones ReadEmployee reads and AddParameters binds.
                // Renaming a column means changing all three places, or reads and writes fail.
                query = "employee_id int PRIMARY KEY ";
                query += ", employee_password nvarchar(250) ";
                query += ", employee_first_name nvarchar(250) ";
                query += ", employee_last_name nvarchar(250) ";
                query += ", employee_dob datetime ";
                query += ", employee_mobile nvarchar(250) ";
                query += ", employee_email nvarchar(250) ";
                query += ", employee_address1 nvarchar(250) ";
                query += ", employee_address2 nvarchar(250) ";
                query += ", employee_city nvarchar(250) ";
                query += ", employee_state nvarchar(250) ";
                query += ", employee_zip nvarchar(250) ";
                query += ", employee_position nvarchar(250) ";
                query += ", employee_salary_type nvarchar(250) ";
                query += ", employee_salary_amount decimal(18,2) ";
                query += ", employee_commission_rate_service decimal(18,2) ";
                query += ", employee_commission_rate_product decimal(18,2) ";
                query += ", employee_added_date datetime ";
                query += ", employee_work_mon nvarchar(250) ";
                query += ", employee_work_mon_start datetime ";
                query += ", employee_work_mon_end datetime ";
                query += ", employee_work_tue nvarchar(250) ";
                query += ", employee_work_tue_start datetime ";
                query += ", employee_work_tue_end datetime ";
                query += ", employee_work_wed nvarchar(250) ";
                query += ", employee_work_wed_start datetime ";
                query += ", employee_work_wed_end datetime ";
                query += ", employee_work_thu nvarchar(250) ";
                query += ", employee_work_thu_start datetime ";
                query += ", employee_work_thu_end datetime ";
                query += ", employee_work_fri nvarchar(250) ";
                query += ", employee_work_fri_start datetime ";
                query += ", employee_work_fri_end datetime ";
                query += ", employee_work_sat nvarchar(250) ";
                query += ", employee_work_sat_start datetime ";
                query += ", employee_work_sat_end datetime ";
                query += ", employee_work_sun nvarchar(250) ";
                query += ", employee_work_sun_start datetime ";
                query += ", employee_work_sun_end datetime ";
                query += ", no_open_drawer int ";
                query += ", employee_btn_color nvarchar(250) ";

                DBManager dbManager = new DBManager();
                // A false from CreateTableInDB returns false with no message of its own.
                if (!dbManager.CreateTableInDB("employees", query))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The column text is shown with the error so a bad definition can be seen.
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (Employee)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
    }
}
