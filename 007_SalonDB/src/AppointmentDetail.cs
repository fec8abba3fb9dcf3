/*
 * Loads, inserts and deletes the service lines of salon appointments in the appointment_details
 * table, and defines that table's columns. Each method opens its own DB connection and closes it
 * in a finally block, so no connection is held between calls. The reader-based loaders fill this
 * instance row by row as a scratch record and copy each row into a new list item, so after they
 * run the instance holds the last row read. The DataSet-based overload builds each item directly
 * instead. addAppointmentDetailToDB writes the current field values and then stores the new row's
 * identity key back into this instance.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;

namespace SalonDB
{
    /// <summary>
    /// Every private field except service_type carries the appointment_details column of the same
    /// name. Properties give plain get/set access with no checks.
    /// </summary>
    public class AppointmentDetail
    {
        #region Variables

        /// <summary>
        /// Identity key of the row. The database assigns it, and addAppointmentDetailToDB copies it
        /// back after an insert.
        /// </summary>
        private Int64 appointmentdetail_id;
        private Int64 appointment_id;
        private Int32 service_id;
        private double service_price;
        private String service_name;
        private String service_description;
        /// <summary>
        /// None of the database methods here read or write service_type, and CreateTable defines no
        /// column for it. Only the property and the reset method touch it.
        /// </summary>
        private String service_type;
        private DateTime appointment_reg_date;
        private Int32 parent_category_id;
        private String parent_category_name;
        private Int32 category_id;
        private String category_name;
        #endregion
        /// <summary>
        /// Exposes appointmentdetail_id, the row's own key. The parent appointment's key is
        /// Appointment_id.
        /// </summary>
        public Int64 Appointments_id
        {
            set { this.appointmentdetail_id = value; }
            get { return appointmentdetail_id; }
        }
        public Int64 Appointment_id
        {
            set { this.appointment_id = value; }
            get { return appointment_id; }
        }
        public Int32 Service_id
        {
            set { this.service_id = value; }
            get { return service_id; }
        }
        public double Service_price
        {
            set { this.service_price = value; }
            get { return service_price; }
        }
        public String Service_name
        {
            set { this.service_name = value; }
            get { return service_name; }
        }
        public String Service_description
        {
            set { this.service_description = value; }
            get { return service_description; }
        }
        public String Service_type
        {
            set { this.service_type = value; }
            get { return service_type; }
        }
        public DateTime Appointment_reg_date
        {
            set { this.appointment_reg_date = value; }
            get { return appointment_reg_date; }
        }
        public Int32 Parent_category_id
        {
            set { this.parent_category_id = value; }
            get { return parent_category_id; }
        }
        public String Parent_category_name
        {
            set { this.parent_category_name = value; }
            get { return parent_category_name; }
        }
        /// <summary>
        /// Set by the booking window while a booking is made: who does the service and for how
        /// many minutes.
        /// </summary>
        public int Employee_id { get; set; }
        /// <summary>
        /// The loaders never fill these three properties and do not copy them into list items, and
        /// neither the insert nor the table definition includes them.
        /// </summary>
        public string Item_Employee { get; set; }
        public int ServiceDuration { get; set; }
        public Int32 Category_id
        {
            set { this.category_id = value; }
            get { return category_id; }
        }
        public String Category_name
        {
            set { this.category_name = value; }
            get { return category_name; }
        }
        /// <summary>
        /// Resets every stored field to a 'not read' marker before a row is parsed. Ids and price
        /// become -1, category ids become 0 and strings become empty. Without this reset, a NULL
        /// column would keep the previous row's value, because the loaders assign only non-NULL
        /// columns.
        /// </summary>
        private void appointmentDetailClear()
        {
            this.appointmentdetail_id = -1;
            this.appointment_id = -1;
            this.service_id = -1;
            this.service_name = String.Empty;
            this.service_price = -1;
            this.service_description = String.Empty;
            this.service_type = String.Empty;
            // Convert.ToDateTime(null) yields DateTime.MinValue, which therefore marks an unset
            // registration date.
            this.appointment_reg_date = Convert.ToDateTime(null);
            this.parent_category_id = 0;
            this.parent_category_name = String.Empty;
            this.category_id = 0;
            this.category_name = String.Empty;
        }
        /// <summary>
        /// Replaces the contents of the caller's list with every row of appointment_details. If the
        /// connection fails, the list is left empty. If an error occurs, the list keeps the rows
        /// added before the failure, and the error is shown in a message box instead of being
        /// thrown.
        /// </summary>
        public void GetAppointmentDetailInfo(List<AppointmentDetail> appointmentDetailList)
        {
            // The list is emptied before connecting, so a failed connect still leaves it empty
            // rather than holding old items.
            appointmentDetailList.Clear();
            SqlDataReader sqlReader;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    db.DbCommand("SELECT * FROM appointment_details");
                    sqlReader = db.DbExecuteReader();
                    while (sqlReader.Read())
                    {
                        // Clearing per row makes each NULL-guarded column fall back to the reset
                        // marker, for example -1 for a missing price read on an earlier row.
                        appointmentDetailClear();
                        this.appointmentdetail_id = Convert.ToInt32(sqlReader["appointmentdetail_id"]);
                        this.appointment_id = Convert.ToInt32(sqlReader["appointment_id"]);
                        this.service_id = Convert.ToInt32(sqlReader["service_id"]);
                        if (sqlReader["service_name"] != DBNull.Value)
                        {
                            this.service_name = sqlReader["service_name"].ToString();
                        }
                        this.service_price = Convert.ToDouble(sqlReader["service_price"]);
                        // There is no DBNull guard here. DBNull.ToString() returns an empty
                        // string, so a NULL description becomes "".
                        this.service_description = sqlReader["service_description"].ToString();
                        if (sqlReader["appointment_reg_date"] != DBNull.Value)
                        {
                            this.appointment_reg_date = Convert.ToDateTime(sqlReader["appointment_reg_date"]);
                        }
                        if (sqlReader["parent_category_id"] != DBNull.Value)
                        {
                            this.parent_category_id = Convert.ToInt32(sqlReader["parent_category_id"]);
                        }
                        if (sqlReader["parent_category_name"] != DBNull.Value)
                        {
                            this.parent_category_name = sqlReader["parent_category_name"].ToString();
                        }
                        if (sqlReader["category_id"] != DBNull.Value)
                        {
                            this.category_id = Convert.ToInt32(sqlReader["category_id"]);
                        }
                        if (sqlReader["category_name"] != DBNull.Value)
                        {
                            this.category_name = sqlReader["category_name"].ToString();
                        }
                        // A new object is added for each row. Adding this instance would put the
                        // same reference into the list many times, and it would end up showing
                        // only the last row.
                        appointmentDetailList.Add(new AppointmentDetail
                        {
                            appointmentdetail_id = this.appointmentdetail_id,
                            appointment_id = this.appointment_id,
                            service_id = this.service_id,
                            service_name = this.service_name,
                            service_price = this.service_price,
                            service_description = this.service_description,
                            appointment_reg_date = this.appointment_reg_date,
                            parent_category_id = this.parent_category_id,
                            parent_category_name = this.parent_category_name,
                            category_id = this.category_id,
                            category_name = this.category_name,
                        });
                    }
                    // The reader is closed only on the normal path. The finally block closes the
                    // connection in every case.
                    sqlReader.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message
                        , "Get AppointmentDetail Information"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }
        }
        /// <summary>
        /// Returns the service lines of one appointment, or of all appointments when
        /// selectedAppointment_Id is 0. The result is null if an exception occurred, and an empty
        /// list if the connection could not be made or no row matched. Callers must therefore tell
        /// null apart from empty.
        /// </summary>
        public List<AppointmentDetail> GetAppointmentDetailInfo(Int64 selectedAppointment_Id)
        {
            string queryStr = "";
            List<AppointmentDetail> appointmentDetailList = new List<AppointmentDetail>();
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlDataAdapter sqlDataAdapter = null;
                    SalonDataSet salonDataSet = new SalonDataSet();

                    queryStr = "SELECT * FROM appointment_details ";
                    // Zero acts as 'no filter'. For example, id 42 produces "SELECT * FROM
                    // appointment_details WHERE appointment_id = @selectedAppointment_Id" with 42
                    // bound as the parameter. The value 0 sends the bare SELECT.
                    if (selectedAppointment_Id != 0)
                    {
                        queryStr += "WHERE appointment_id = @selectedAppointment_Id";

                        SqlCommand myCommand = new SqlCommand(queryStr, db.conn);
                        myCommand.Parameters.AddWithValue("@selectedAppointment_Id", selectedAppointment_Id);
                        sqlDataAdapter = new SqlDataAdapter(myCommand);
                    }
                    else
                    {
                        sqlDataAdapter = new SqlDataAdapter(queryStr, db.conn);                       
                    }
                    // Fill copies every result row into the typed Appointment_Details table, so
                    // the loop below works on memory after the query has finished.
                    sqlDataAdapter.Fill(salonDataSet.Appointment_Details);
                    appointmentDetailList.Clear();
                    foreach (System.Data.DataRow dbRow in salonDataSet.Appointment_Details.Rows)
                    {
                        // A fresh instance is not passed through appointmentDetailClear. Columns
                        // that are NULL here leave CLR defaults (0, null, DateTime.MinValue), not
                        // the -1 and "" markers the reader-based loaders produce.
                        AppointmentDetail detail = new AppointmentDetail();

                        if (dbRow[salonDataSet.Appointment_Details.Columns["appointmentdetail_id"]] != DBNull.Value)
                        {
                            detail.appointmentdetail_id = Convert.ToInt64(dbRow[salonDataSet.Appointment_Details.Columns["appointmentdetail_id"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["appointment_id"]] != DBNull.Value)
                        {
                            detail.appointment_id = Convert.ToInt64(dbRow[salonDataSet.Appointment_Details.Columns["appointment_id"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["service_id"]] != DBNull.Value)
                        {
                            detail.service_id = Convert.ToInt32(dbRow[salonDataSet.Appointment_Details.Columns["service_id"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["service_name"]] != DBNull.Value)
                        {
                            detail.service_name = Convert.ToString(dbRow[salonDataSet.Appointment_Details.Columns["service_name"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["service_price"]] != DBNull.Value)
                        {
                            detail.service_price = Convert.ToDouble(dbRow[salonDataSet.Appointment_Details.Columns["service_price"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["service_description"]] != DBNull.Value)
                        {
                            detail.service_description = Convert.ToString(dbRow[salonDataSet.Appointment_Details.Columns["service_description"]]);
                        }
                        // The date is tested through its string form. DBNull gives "", so this
                        // guard skips NULL dates just like the DBNull comparisons do.
                        if (!string.IsNullOrEmpty(dbRow[salonDataSet.Appointment_Details.Columns["appointment_reg_date"]].ToString()))
                        {
                            detail.appointment_reg_date = Convert.ToDateTime(dbRow[salonDataSet.Appointment_Details.Columns["appointment_reg_date"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["parent_category_id"]] != DBNull.Value)
                        {
                            detail.parent_category_id = Convert.ToInt32(dbRow[salonDataSet.Appointment_Details.Columns["parent_category_id"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["parent_category_name"]] != DBNull.Value)
                        {
                            detail.parent_category_name = Convert.ToString(dbRow[salonDataSet.Appointment_Details.Columns["parent_category_name"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["category_id"]] != DBNull.Value)
                        {
                            detail.category_id = Convert.ToInt32(dbRow[salonDataSet.Appointment_Details.Columns["category_id"]]);
                        }
                        if (dbRow[salonDataSet.Appointment_Details.Columns["category_name"]] != DBNull.Value)
                        {
                            detail.category_name = Convert.ToString(dbRow[salonDataSet.Appointment_Details.Columns["category_name"]]);
                        }

                        appointmentDetailList.Add(detail);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message
                        , "Get AppointmentDetail Information"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);

                // Null signals failure, unlike the empty list returned when the connection is
                // refused.
                return null;
            }
            finally
            {
                db.DbClose();
            }

            return appointmentDetailList;
        }
        /// <summary>
        /// Appends the rows of one appointment to the caller's list without clearing it first,
        /// using the same scratch-field parsing as the parameterless loader. Repeated calls with
        /// different ids therefore accumulate rows.
        /// </summary>
        public void GetAppointmentDetailInfo_Old(List<AppointmentDetail> appointmentDetailList, Int64 selectedAppointment_Id)
        {
            SqlDataReader sqlReader;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // The id is placed into the SQL text as digits. For example, 15 gives "SELECT
                    // * FROM appointment_details WHERE appointment_id = 15". A value of 0 is not
                    // treated specially and matches only rows whose appointment_id is 0.
                    db.DbCommand("SELECT * FROM appointment_details " 
                                                + "WHERE appointment_id = " + selectedAppointment_Id);
                    sqlReader = db.DbExecuteReader();
                    while (sqlReader.Read())
                    {
                        appointmentDetailClear();
                        this.appointmentdetail_id = Convert.ToInt32(sqlReader["appointmentdetail_id"]);
                        this.appointment_id = Convert.ToInt32(sqlReader["appointment_id"]);
                        this.service_id = Convert.ToInt32(sqlReader["service_id"]);
                        if (sqlReader["service_name"] != DBNull.Value)
                        {
                            this.service_name = sqlReader["service_name"].ToString();
                        }
                        this.service_price = Convert.ToDouble(sqlReader["service_price"]);
                        this.service_description = sqlReader["service_description"].ToString();
                       if (sqlReader["appointment_reg_date"] != DBNull.Value)
                        {
                            this.appointment_reg_date = Convert.ToDateTime(sqlReader["appointment_reg_date"]);
                        }
                        if (sqlReader["parent_category_id"] != DBNull.Value)
                        {
                            this.parent_category_id = Convert.ToInt32(sqlReader["parent_category_id"]);
                        }
                        if (sqlReader["parent_category_name"] != DBNull.Value)
                        {
                            this.parent_category_name = sqlReader["parent_category_name"].ToString();
                        }
                        if (sqlReader["category_id"] != DBNull.Value)
                        {
                            this.category_id = Convert.ToInt32(sqlReader["category_id"]);
                        }
                        if (sqlReader["category_name"] != DBNull.Value)
                        {
                            this.category_name = sqlReader["category_name"].ToString();
                        }
                        appointmentDetailList.Add(new AppointmentDetail
                        {
                            appointmentdetail_id = this.appointmentdetail_id,
                            appointment_id = this.appointment_id,
                            service_id = this.service_id,
                            service_name = this.service_name,
                            service_price = this.service_price,
                            service_description = this.service_description,
                            appointment_reg_date = this.appointment_reg_date,
                            parent_category_id = this.parent_category_id,
                            parent_category_name = this.parent_category_name,
                            category_id = this.category_id,
                            category_name = this.category_name,
                        });
                    }
                    sqlReader.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message
                        , "Get AppointmentDetail Information"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }

        }
        /// <summary>
        /// Inserts this instance as a new appointment_details row. On success, it sets
        /// appointmentdetail_id to the key the server assigned and returns true. It returns false
        /// if the connection fails, if no row was inserted, if the follow-up lookup finds nothing,
        /// or if any exception occurs.
        /// </summary>
        public bool addAppointmentDetailToDB()
        {
            bool isSuccess = false;
            String queryStr = "";
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    queryStr = "INSERT INTO appointment_details ";
                    // appointmentdetail_id is absent from the column list because it is an
                    // identity column and the server generates it.
                    queryStr += "(appointment_id, service_id, service_name, service_price, service_description, appointment_reg_date ";
                    queryStr += ", parent_category_id, parent_category_name, category_id, category_name ";
                    queryStr += ") ";
                    queryStr += "VALUES (";
                    queryStr += "@appointment_id, @service_id, @service_name, @service_price, @service_description, @appointment_reg_date";
                    queryStr += ", @parent_category_id, @parent_category_name, @category_id, @category_name ";
                    queryStr += ")";
                    Console.WriteLine("addAppointmentDetailToDB: {0}", queryStr);

                    SqlCommand insertCommand = new SqlCommand(queryStr, db.conn);
                    insertCommand.Parameters.AddWithValue("@appointment_id", appointment_id);
                    insertCommand.Parameters.AddWithValue("@service_id", service_id);
                    // Null strings are sent as empty strings, because AddWithValue with a null
                    // value leaves the parameter unset.
                    insertCommand.Parameters.AddWithValue("@service_name", service_name ?? String.Empty);
                    insertCommand.Parameters.AddWithValue("@service_price", service_price);
                    insertCommand.Parameters.AddWithValue("@service_description", service_description ?? String.Empty);
                    // The date is bound as an SQL Server datetime, whose range starts in 1753. An
                    // unset DateTime.MinValue therefore cannot be stored, and the insert ends in
                    // the catch block.
                    insertCommand.Parameters.AddWithValue("@appointment_reg_date", appointment_reg_date);
                    insertCommand.Parameters.AddWithValue("@parent_category_id", parent_category_id);
                    insertCommand.Parameters.AddWithValue("@parent_category_name", parent_category_name ?? String.Empty);
                    insertCommand.Parameters.AddWithValue("@category_id", category_id);
                    insertCommand.Parameters.AddWithValue("@category_name", category_name ?? String.Empty);

                    // The key lookup runs only when the server reports at least one affected row.
                    // Otherwise isSuccess stays false.
                    if (insertCommand.ExecuteNonQuery() > 0)
                    {
                        // The new row is found again by appointment_id, service_id and
                        // appointment_reg_date. When several rows match, the loop keeps the id of
                        // the last row read, which the ordering makes the newest row.
                        queryStr = "SELECT * FROM appointment_details ";
                        queryStr += "WHERE ";
                        queryStr += "appointment_id = @appointment_id";
                        queryStr += " AND service_id = @service_id";
                        queryStr += " AND appointment_reg_date = @appointment_reg_date";
                        queryStr += " ORDER BY appointmentdetail_id";
                        Console.WriteLine("getEmployeeIDDB: {0}", queryStr);
                        SqlCommand selectCommand = new SqlCommand(queryStr, db.conn);
                        selectCommand.Parameters.AddWithValue("@appointment_id", appointment_id);
                        selectCommand.Parameters.AddWithValue("@service_id", service_id);
                        selectCommand.Parameters.AddWithValue("@appointment_reg_date", appointment_reg_date);
                        SqlDataReader sqlReader = selectCommand.ExecuteReader();

                        while (sqlReader.Read())
                        {
                            appointmentdetail_id = Convert.ToInt32(sqlReader["appointmentdetail_id"]);
                            isSuccess = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                isSuccess = false;
                // queryStr holds whichever statement was built last, so an error in the lookup
                // shows the SELECT text rather than the INSERT.
                MessageBox.Show(ex.Message + "\r\n\r\n" + queryStr
                        , "Error : addAppointmentToDB",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }
            return isSuccess;
        }
        /// <summary>
        /// Deletes every service row of the appointment given by the appointmentID argument.
        /// The method returns true once the command has run, whether or not
        /// any row matched.
        /// </summary>
        public bool deleteAppointmentDetailToDB(Int64 appointmentID)
        {
            bool isSuccess = false;
            String queryStr = "";
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    queryStr = "DELETE FROM appointment_details ";
                    // The id is written into the statement as text. For example, 15 yields "DELETE
                    // FROM appointment_details WHERE appointment_id = 15 ".
                    queryStr += "WHERE appointment_id = " + appointmentID + " ";
                    db.DbCommand(queryStr);

                    // Success is recorded as soon as DbCommand returns without throwing. No
                    // affected-row count is checked.
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + queryStr
                        , "Error : deleteAppointmentDetailToDB",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                isSuccess = false;
            }
            finally
            {
                db.DbClose();
            }
            return isSuccess;
        }
        /// <summary>
        /// Defines the Appointment_Details table as a comma-separated column list passed to
        /// DBManager.CreateTableInDB. It returns false if that call reports failure or throws, and
        /// shows the exception and the column text in that case.
        /// </summary>
        public static Boolean CreateTable()
        {
            string queryStr = string.Empty;
            try
            {
                // IDENTITY(1,1) numbers rows 1, 2, 3 and so on. This is why inserts omit
                // appointmentdetail_id and read it back afterwards.
                queryStr = "appointmentdetail_id bigint IDENTITY(1,1)  ";
                queryStr += ", appointment_id bigint ";
                queryStr += ", service_id int ";
                // decimal(18,2) stores prices with two decimal places. A double such as 12.345 is
                // rounded by the server when written, so a reload returns 12.35.
                queryStr += ", service_price decimal(18,2) ";
                queryStr += ", service_description nvarchar(50) ";
                queryStr += ", appointment_reg_date datetime ";
                queryStr += ", service_name nvarchar(50) ";
                queryStr += ", parent_category_id int ";
                queryStr += ", parent_category_name nvarchar(50) ";
                queryStr += ", category_id int ";
                queryStr += ", category_name nvarchar(50) ";
                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("Appointment_Details", queryStr))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + queryStr
                        , "Error : CreateTable (AppointmentDetail)"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only constructs a DBManager and returns true unless that constructor throws. No table
        /// change is issued here.
        /// </summary>
        public static Boolean UpdateTable()
        {
            string queryStr = string.Empty;
            try
            {
                new DBManager();
            }
            catch (Exception ex)
            {
                // queryStr is never assigned in this method, so the message shows only the
                // exception text.
                MyMessageBox.Show(ex.Message + "\n\n" + queryStr
                        , "Error : CreateTable "
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }
    }
}
