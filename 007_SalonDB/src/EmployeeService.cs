/*
 * Keeps one flag per employee and service category saying whether the employee does that category.
 * The flag is stored in the local employee_services table and in a cloud MySQL table scoped to a
 * store. GetEmployeeService reads every local row, and the add and update methods write this
 * object's three values through Execute. The two cloud methods write through ExecuteCloud under
 * Global.HostStoreCode. Each call opens its own connection and closes it in a finally block;
 * errors are shown in a message box and end as a false return.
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
    /// Whether an employee does the services of a category: a row of employee_services per
    /// employee and category. ID -1 marks a row not yet stored.
    /// </summary>
    public class EmployeeService
    {
        /// <summary>
        /// Set only when a row is read back; neither write query sends it, so a new row's value
        /// comes from the identity column, which starts at 1.
        /// </summary>
        public int ID { get; set; }
        public int Employee_id { get; set; }
        public int Category_id { get; set; }
        public bool Selected { get; set; }

        /// <summary>
        /// Fills employeeServiceList with every row; the list is cleared first.
        /// </summary>
        public bool GetEmployeeService(List<EmployeeService> employeeServiceList)
        {
            bool bRet = false;
            // The list is cleared before connecting, so after a failed connection or query the
            // caller holds an empty list, not stale rows.
            employeeServiceList.Clear();
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    db.DbCommand("SELECT * FROM employee_services");
                    // DbCommand sets the query that DbExecuteReader then runs; both must follow
                    // DbOpen on the same DB object.
                    SqlDataReader dr = db.DbExecuteReader();
                    while (dr.Read())
                    {
                        // Columns are read by name, so the column order of SELECT * does not
                        // matter. A NULL selected becomes false instead of reaching
                        // Convert.ToBoolean.
                        employeeServiceList.Add(new EmployeeService()
                        {
                            ID = Convert.ToInt32(dr["id"]),
                            Employee_id = Convert.ToInt32(dr["employee_id"]),
                            Category_id = Convert.ToInt32(dr["category_id"]),
                            Selected = dr["selected"] != DBNull.Value && Convert.ToBoolean(dr["selected"]),
                        });
                    }
                    dr.Close();
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : GetEmployeeService", MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                db.DbClose();
            }
            return bRet;
        }

        /// <summary>
        /// ID is left to the table's identity column and is not set on this object after the
        /// insert.
        /// </summary>
        public bool addEmployeeServiceToDB()
        {
            return Execute("INSERT INTO employee_services (employee_id, category_id, selected) VALUES (@employee_id, @category_id, @selected)", "addEmployeeServiceToDB");
        }

        /// <summary>
        /// The row is found by employee and category, not by ID.
        /// </summary>
        public bool updateEmployeeServiceToDB()
        {
            // Every row with this employee and category gets the new flag. If no such row exists,
            // nothing changes and the method returns false without a message.
            return Execute("UPDATE employee_services SET selected = @selected WHERE employee_id = @employee_id AND category_id = @category_id", "updateEmployeeServiceToDB");
        }

        /// <summary>
        /// Binds the same three parameters for any query it is given; caller only names the method
        /// in the error box title.
        /// </summary>
        private bool Execute(string query, string caller)
        {
            bool bRet = false;
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    cmd.Parameters.AddWithValue("@employee_id", Employee_id);
                    cmd.Parameters.AddWithValue("@category_id", Category_id);
                    cmd.Parameters.AddWithValue("@selected", Selected);
                    // True only when at least one row changed: an UPDATE matching 0 rows gives
                    // false, one matching 2 rows gives true.
                    bRet = cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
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
        /// Removes every cloud row of the host store.
        /// </summary>
        public bool deleteCloudEmployeesServices()
        {
            // ExecuteCloud also binds the employee, category and selected values, which this
            // statement does not use.
            return ExecuteCloud("DELETE FROM EmployeesServices WHERE StoreCode = @storeCode", "deleteCloudEmployeesServices");
        }

        public bool insertCloudEmployeesServices()
        {
            // StoreCode comes from Global.HostStoreCode, not from this object, so every inserted
            // row is filed under the host store.
            return ExecuteCloud("INSERT INTO EmployeesServices (Employee_ID, Category_ID, Selected, StoreCode) VALUES (@employeeId, @categoryId, @selected, @storeCode)", "insertCloudEmployeesServices");
        }

        private bool ExecuteCloud(string query, string caller)
        {
            bool result = false;
            // The shared instance is reset and fetched again, and DatabaseName is set on it before
            // IsConnect runs on that same object.
            MysqlConnection.SetInstanceToNull();
            MysqlConnection dbCon = MysqlConnection.Instance();
            dbCon.DatabaseName = "evsarel_nailreport";
            try
            {
                if (dbCon.IsConnect())
                {
                    MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                    cmd.Parameters.AddWithValue("@employeeId", Employee_id);
                    cmd.Parameters.AddWithValue("@categoryId", Category_id);
                    cmd.Parameters.AddWithValue("@selected", Selected);
                    cmd.Parameters.AddWithValue("@storeCode", Global.HostStoreCode);
                    cmd.ExecuteNonQuery();
                    // Unlike Execute, the result is true as soon as the statement runs, whatever
                    // the row count; a DELETE for a store with no rows still gives true.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : " + caller, MessageBoxButton.OK, MessageBoxImage.Error);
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
                // Only a column list is built here, and CreateTableInDB receives it with the table
                // name. IDENTITY(1,1) numbers rows from 1, so the -1 used for unsaved rows never
                // equals a stored id.
                query = "id int IDENTITY(1,1) ";
                query += ", employee_id int ";
                query += ", category_id int ";
                query += ", selected bit ";

                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("employee_services", query))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (EmployeeService)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
    }
}
