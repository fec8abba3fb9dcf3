/*
 * Holds one salon booking as a data-bound object and moves bookings between that object, a local
 * SQL Server appointments table and a cloud MySQL Appointment table. GetAppointmentInfo reads
 * local rows into new Appointment objects and loads each one's AppointmentDetail list. The insert,
 * update, status and delete methods write the fields already set on this instance, so a caller
 * sets the properties first and then calls them. getOnlineAppointFromCloudDB reuses this same
 * instance as a working record for every cloud row it imports. Each imported row goes through
 * addAppointmentToDB and is then marked with Status 1 in the cloud through updateCloudStatus.
 * Errors are shown in a message box and reported as a false or null result rather than thrown,
 * except in getLocalAppointmentFromCloudDB and updateCloudStatus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using MySql.Data.MySqlClient;
using SalonDB.Model;

namespace SalonDB
{
    /// <summary>
    /// A WPF-bindable booking record. Each setter raises PropertyChanged with a hard-coded name,
    /// and that name must match the property name exactly, or bound controls will not refresh.
    /// </summary>
    public class Appointment : INotifyPropertyChanged
    {
        /// <summary>
        /// The text values kept in Appointment_status. This is separate from the integer Status
        /// field, which the cloud import sets to 1.
        /// </summary>
        public const string APT_STATUS_APT = "Appointment";
        public const string APT_STATUS_WAIT = "Waiting";
        public const string APT_STATUS_ENTRY = "Entry";
        public const string APT_STATUS_DONE = "Done";
        public const string APT_STATUS_PAID = "Paid";

        /// <summary>
        /// The services booked in this appointment. The insert, update and delete methods loop over
        /// this list to write or remove detail rows, so it must be filled before those calls.
        /// </summary>
        private List<AppointmentDetail> appointmentDetailList = new List<AppointmentDetail>();
        /// <summary>
        /// Receives customers that getOnlineAppointFromCloudDB creates while importing. Inside that
        /// method a local list of the same name hides this field, so the method reaches it through
        /// this.customerList.
        /// </summary>
        private List<Customer> customerList = new List<Customer>();

        public List<Customer> CustomerList
        {
            get { return customerList; }
            set
            {
                customerList = value;
                OnPropertyChanged("CustomerList");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached. With no handler, setting a
        /// property just stores the value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region Properties
        private long appointment_id;
        private string appointment_subject;
        private int appointment_employee_id;
        private int appointment_customer_id;
        private DateTime appointment_start_time;
        private DateTime appointment_end_time;
        private DateTime appointment_make_time;
        private string appointment_status;
        private DateTime appointment_waiting_time;
        private string appointment_employee_name;
        private string appointment_customer_name;
        /// <summary>
        /// An integer status stored in the Status column. It is set apart from appointment_status
        /// and written by updateAppointmentStatus2ToDB and by the insert.
        /// </summary>
        private int status;

        public long Appointment_id
        {
            get { return appointment_id; }
            set
            {
                appointment_id = value;
                OnPropertyChanged("Appointment_id");
            }
        }
        public string Appointment_subject
        {
            get { return appointment_subject; }
            set
            {
                appointment_subject = value;
                OnPropertyChanged("Appointment_subject");
            }
        }
        public int Appointment_employee_id
        {
            get { return appointment_employee_id; }
            set
            {
                appointment_employee_id = value;
                OnPropertyChanged("Appointment_employee_id");
            }
        }
        public int Appointment_customer_id
        {
            get { return appointment_customer_id; }
            set
            {
                appointment_customer_id = value;
                OnPropertyChanged("Appointment_customer_id");
            }
        }
        public DateTime Appointment_startTime
        {
            get { return appointment_start_time; }
            set
            {
                appointment_start_time = value;
                OnPropertyChanged("Appointment_startTime");
            }
        }
        public DateTime Appointment_endTime
        {
            get { return appointment_end_time; }
            set
            {
                appointment_end_time = value;
                OnPropertyChanged("Appointment_endTime");
            }
        }
        public DateTime Appointment_makeTime
        {
            get { return appointment_make_time; }
            set
            {
                appointment_make_time = value;
                OnPropertyChanged("Appointment_makeTime");
            }
        }
        public string Appointment_status
        {
            get { return appointment_status; }
            set
            {
                appointment_status = value;
                OnPropertyChanged("Appointment_status");
            }
        }
        public DateTime Appointment_waiting_time
        {
            get { return appointment_waiting_time; }
            set
            {
                appointment_waiting_time = value;
                OnPropertyChanged("Appointment_waiting_time");
            }
        }
        public string Appointment_employee_name
        {
            get { return appointment_employee_name; }
            set
            {
                appointment_employee_name = value;
                OnPropertyChanged("Appointment_employee_name");
            }
        }
        public string Appointment_customer_name
        {
            get { return appointment_customer_name; }
            set
            {
                appointment_customer_name = value;
                OnPropertyChanged("Appointment_customer_name");
            }
        }
        /// <summary>
        /// The booked customer's phone numbers, sent with the booking to the cloud copy. A booking
        /// window sets them; GetAppointmentInfo fills the phone from the customer's row.
        /// </summary>
        public string Appointment_customer_phone { get; set; }
        public string Appointment_customer_mobilephone { get; set; }
        /// <summary>
        /// Besides being stored locally, this value is set to 1 for every booking imported from the
        /// cloud.
        /// </summary>
        public int Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }
        /// <summary>
        /// Replacing the list raises a change notification. Adding to or removing from the existing
        /// list does not raise one.
        /// </summary>
        public System.Collections.Generic.List<AppointmentDetail> AppointmentDetailList
        {
            get { return appointmentDetailList; }
            set
            {
                appointmentDetailList = value;
                OnPropertyChanged("AppointmentDetailList");
            }
        }

        /// <summary>
        /// The loading and import code writes the backing fields directly and skips the setters.
        /// Call this afterwards to make bound controls read every value again. CustomerList and the
        /// two phone properties are not included.
        /// </summary>
        public void NotifyAllValues()
        {
            OnPropertyChanged("Appointment_id");
            OnPropertyChanged("Appointment_subject");
            OnPropertyChanged("Appointment_employee_id");
            OnPropertyChanged("Appointment_customer_id");
            OnPropertyChanged("Appointment_startTime");
            OnPropertyChanged("Appointment_endTime");
            OnPropertyChanged("Appointment_makeTime");
            OnPropertyChanged("Appointment_status");
            OnPropertyChanged("Appointment_waiting_time");
            OnPropertyChanged("Appointment_employee_name");
            OnPropertyChanged("Appointment_customer_name");
            OnPropertyChanged("AppointmentDetailList");
            OnPropertyChanged("Status");
        }


        #endregion
        /// <summary>
        /// Copies each backing field and Status into a new object. The detail list is the same list
        /// object, not a copy, so changes to its items or entries show in both appointments. The
        /// phone properties and CustomerList are not carried over. The return type is object, so
        /// callers must cast the result.
        /// </summary>
        public object Clone()
        {
            return new Appointment
            {
                appointment_id = this.appointment_id,
                appointment_subject = this.appointment_subject,
                appointment_employee_id = this.appointment_employee_id,
                appointment_customer_id = this.appointment_customer_id,
                appointment_start_time = this.appointment_start_time,
                appointment_end_time = this.appointment_end_time,
                appointment_make_time = this.appointment_make_time,
                appointment_status = this.appointment_status,
                appointment_waiting_time = this.appointment_waiting_time,
                appointment_employee_name = this.appointment_employee_name,
                appointment_customer_name = this.appointment_customer_name,
                Status = this.Status,
                appointmentDetailList = this.appointmentDetailList
            };
        }

        /// <summary>
        /// Compares the scalar fields one by one and returns at the first difference. Strings use
        /// ==, which compares by value. The detail list and the phone properties are not compared,
        /// so two appointments that differ only in their services count as the same.
        /// </summary>
        public bool IsSame(Appointment other)
        {
            if (other == null) return false;
            if (other == this) return true;
            if (other.appointment_id != this.appointment_id) return false;
            if (other.appointment_subject != this.appointment_subject) return false;
            if (other.appointment_employee_id != this.appointment_employee_id) return false;
            if (other.appointment_customer_id != this.appointment_customer_id) return false;
            if (other.appointment_start_time != this.appointment_start_time) return false;
            if (other.appointment_end_time != this.appointment_end_time) return false;
            if (other.appointment_make_time != this.appointment_make_time) return false;
            if (other.appointment_status != this.appointment_status) return false;
            if (other.appointment_waiting_time != this.appointment_waiting_time) return false;
            if (other.appointment_employee_name != this.appointment_employee_name) return false;
            if (other.appointment_customer_name != this.appointment_customer_name) return false;
            if (other.Status != this.Status) return false;
            return true;
        }

        /// <summary>
        /// Resets every field to a marker value: -1 for ids and status, an empty string for text,
        /// and DateTime.MinValue for times. Convert.ToDateTime(null) yields DateTime.MinValue. The
        /// detail list is cleared in place, which also empties it for any clone that shares it.
        /// </summary>
        private void appointmentClear()
        {
            appointment_id = -1;
            appointment_subject = string.Empty;
            appointment_employee_id = -1;
            appointment_customer_id = -1;
            appointment_start_time = Convert.ToDateTime(null);
            appointment_end_time = Convert.ToDateTime(null);
            appointment_make_time = Convert.ToDateTime(null);
            appointment_status = string.Empty;
            appointment_waiting_time = Convert.ToDateTime(null);
            appointment_employee_name = string.Empty;
            appointment_customer_name = string.Empty;
            status = -1;
            appointmentDetailList.Clear();
        }
        /// <summary>
        /// Builds a new list of Appointment objects, one per row of the appointments table. When
        /// prevDate is given, only rows starting after it are read. Customer phones come from a
        /// second query. Each appointment's details are then fetched with one more call per row.
        /// The result is an empty list if the connection cannot be made or no row matches, and null
        /// on any exception.
        /// </summary>
        public List<Appointment> GetAppointmentInfo(DateTime? prevDate = null)
        {
         
            var query = "";
            var appointments = new List<Appointment>();

            DB aDB = new DB();
            try
            {
                if (aDB.DbConnect() == true)
                {
                    aDB.DbOpen();
                    SqlDataAdapter dataAdapter = null;
                    var dataSet = new SalonDataSet();
                    query = @"SELECT * FROM appointments ";

                    // The comparison is strictly later. With prevDate at 09:00, an appointment
                    // starting exactly at 09:00 is left out.
                    if (prevDate.HasValue)
                    {
                        query += @"WHERE appointment_start_time > @PrevDate";
                        var command = new SqlCommand(query, aDB.conn);
                        command.Parameters.AddWithValue("@PrevDate", prevDate);
                        dataAdapter = new SqlDataAdapter(command);
                    } 
                    else
                    {
                        // With no prevDate, every row of the table is read.
                        dataAdapter = new SqlDataAdapter(query, aDB.conn);
                    }
        

                        dataAdapter.Fill(dataSet.Appointments);
                    // The booked customers' phones, which the cloud copy of each booking sends.
                    new SqlDataAdapter("SELECT customer_id, customer_phone FROM customers", aDB.conn).Fill(dataSet.customers);

                    appointments.Clear();
                    foreach (DataRow dataRow in dataSet.Appointments.Rows)
                    {                        
                        var appointment = new Appointment();
                        // A NULL column is skipped, so the field keeps its default value: 0 for
                        // numbers, null for text and DateTime.MinValue for times.
                        if (dataRow[dataSet.Appointments.Columns["appointment_id"]] != DBNull.Value)
                            appointment.appointment_id = Convert.ToInt64(dataRow[dataSet.Appointments.Columns["appointment_id"]]);

                        if (dataRow[dataSet.Appointments.Columns["appointment_subject"]] != DBNull.Value)
                            appointment.appointment_subject = Convert.ToString(dataRow[dataSet.Appointments.Columns["appointment_subject"]]);

                        if (dataRow[dataSet.Appointments.Columns["appointment_employee_id"]] != DBNull.Value)
                            appointment.appointment_employee_id = Convert.ToInt32(dataRow[dataSet.Appointments.Columns["appointment_employee_id"]]);

                        if (dataRow[dataSet.Appointments.Columns["appointment_customer_id"]] != DBNull.Value)
                            appointment.appointment_customer_id = Convert.ToInt32(dataRow[dataSet.Appointments.Columns["appointment_customer_id"]]);

                        if (dataRow[dataSet.Appointments.Columns["appointment_status"]] != DBNull.Value)
                            appointment.appointment_status = Convert.ToString(dataRow[dataSet.Appointments.Columns["appointment_status"]]);

                        // Time columns are tested through ToString, because
                        // DBNull.Value.ToString() returns an empty string. A NULL time therefore
                        // stays DateTime.MinValue.
                        if (!String.IsNullOrEmpty(dataRow[dataSet.Appointments.Columns["appointment_start_time"]].ToString()))
                            appointment.appointment_start_time = Convert.ToDateTime(dataRow[dataSet.Appointments.Columns["appointment_start_time"]]);

                        if (!String.IsNullOrEmpty(dataRow[dataSet.Appointments.Columns["appointment_end_time"]].ToString()))
                            appointment.appointment_end_time = Convert.ToDateTime(dataRow[dataSet.Appointments.Columns["appointment_end_time"]]);

                        if (!String.IsNullOrEmpty(dataRow[dataSet.Appointments.Columns["appointment_make_time"]].ToString()))
                            appointment.appointment_make_time = Convert.ToDateTime(dataRow[dataSet.Appointments.Columns["appointment_make_time"]]);

                        if (!String.IsNullOrEmpty(dataRow[dataSet.Appointments.Columns["appointment_waiting_time"]].ToString()))
                            appointment.appointment_waiting_time = Convert.ToDateTime(dataRow[dataSet.Appointments.Columns["appointment_waiting_time"]]);

                        if (dataRow[dataSet.Appointments.Columns["appointment_employee_name"]] != DBNull.Value)
                            appointment.appointment_employee_name = Convert.ToString(dataRow[dataSet.Appointments.Columns["appointment_employee_name"]]);

                        if (dataRow[dataSet.Appointments.Columns["appointment_customer_name"]] != DBNull.Value)
                            appointment.appointment_customer_name = Convert.ToString(dataRow[dataSet.Appointments.Columns["appointment_customer_name"]]);

                        // Finds the customer with a DataTable filter expression built from the id;
                        // for id 12 it reads "customer_id = 12". With no matching customer, or a
                        // NULL phone, the phone stays null.
                        DataRow customer = dataSet.customers.Select("customer_id = " + appointment.appointment_customer_id).FirstOrDefault();
                        if (customer != null && customer["customer_phone"] != DBNull.Value)
                            appointment.Appointment_customer_phone = Convert.ToString(customer["customer_phone"]);

                        if (dataRow[dataSet.Appointments.Columns["Status"]] != DBNull.Value)
                            appointment.status = Convert.ToInt32(dataRow[dataSet.Appointments.Columns["Status"]]);

                        var appointmentDetail = new AppointmentDetail();
                        // Fetches the detail rows for this appointment in a separate call. Loading
                        // N appointments therefore means N further detail reads after the two
                        // table fills.
                        appointment.AppointmentDetailList = appointmentDetail.GetAppointmentDetailInfo(appointment.appointment_id);
                        appointments.Add(appointment);
            
                    }


                }
            }
            catch (Exception Ex)
            {
                // Returns null here, unlike the empty list returned when nothing matches. Callers
                // must tell these two results apart.
                MessageBox.Show(Ex.Message , "Get Appointment Information", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            finally
            { aDB.DbClose(); }

            return appointments;
        }
        /// <summary>
        /// Fills the caller's list in place and reports success as a bool. It uses this instance's
        /// own fields as a scratch record for each row, so afterwards this object holds the values
        /// of the last row read. Status and the phone properties are not read, so the new objects
        /// keep Status 0.
        /// </summary>
        public bool GetAppointmentInfo_Old(List<Appointment> appointmentList, DateTime? prevDate = null)
        {
            bool Method_Result = false;
            String query = "";

            // The caller's list is emptied before connecting, so it comes back empty when the
            // connection fails or an error occurs.
            appointmentList.Clear();
            DB aDB = new DB();
            try
            {
                if (aDB.DbConnect() == true)
                {
                    aDB.DbOpen();
                    query = @"SELECT * FROM appointments ";
                    if (prevDate != null)
                    { query += "WHERE appointment_start_time > @PrevDate"; }
                    var command = new SqlCommand(query, aDB.conn);
                    if (prevDate != null)
                    { command.Parameters.AddWithValue("@PrevDate", prevDate.Value); }
                    SqlDataReader aDataReader = command.ExecuteReader();
                    while (aDataReader.Read())
                    {
                        // Clears the scratch fields before each row. Without this, a NULL time or
                        // name column would keep the previous row's value.
                        appointmentClear();
                        // These five columns are converted without a DBNull check. A NULL in any
                        // of them throws, and the catch then ends the whole read. An id above
                        // 2,147,483,647 also overflows Convert.ToInt32.
                        appointment_id = Convert.ToInt32(aDataReader["appointment_id"]);
                        appointment_subject = aDataReader["appointment_subject"].ToString();
                        appointment_employee_id = Convert.ToInt32(aDataReader["appointment_employee_id"]);
                        appointment_customer_id = Convert.ToInt32(aDataReader["appointment_customer_id"]);
                        appointment_status = aDataReader["appointment_status"].ToString();

                        if (aDataReader["appointment_start_time"] != DBNull.Value) { appointment_start_time = Convert.ToDateTime(aDataReader["appointment_start_time"]); }
                        if (aDataReader["appointment_end_time"] != DBNull.Value) { appointment_end_time = Convert.ToDateTime(aDataReader["appointment_end_time"]); }
                        if (aDataReader["appointment_make_time"] != DBNull.Value) { appointment_make_time = Convert.ToDateTime(aDataReader["appointment_make_time"]); }
                        if (aDataReader["appointment_waiting_time"] != DBNull.Value) { appointment_waiting_time = Convert.ToDateTime(aDataReader["appointment_waiting_time"]); }
                        if (aDataReader["appointment_employee_name"] != DBNull.Value) { appointment_employee_name = aDataReader["appointment_employee_name"].ToString(); }
                        if (aDataReader["appointment_customer_name"] != DBNull.Value) { appointment_customer_name = aDataReader["appointment_customer_name"].ToString(); }

                        // This local list hides the appointmentDetailList field. The object
                        // initializer below assigns it to the new appointment, so each appointment
                        // gets its own list.
                        List<AppointmentDetail> appointmentDetailList = new List<AppointmentDetail>();
                        AppointmentDetail appointmentDetail = new AppointmentDetail();
                        appointmentDetail.GetAppointmentDetailInfo_Old(appointmentDetailList, appointment_id);



                        appointmentList.Add(new Appointment()
                        {
                            appointment_id = appointment_id,
                            appointment_subject = appointment_subject,
                            appointment_employee_id = appointment_employee_id,
                            appointment_customer_id = appointment_customer_id,
                            appointment_start_time = appointment_start_time,
                            appointment_end_time = appointment_end_time,
                            appointment_make_time = appointment_make_time,
                            appointment_status = appointment_status,
                            appointment_waiting_time = appointment_waiting_time,
                            appointment_employee_name = appointment_employee_name,
                            appointment_customer_name = appointment_customer_name,
                            appointmentDetailList = appointmentDetailList
                        });



                    }

                    // The reader is closed before the method returns true. The connection itself
                    // is closed in finally.
                    aDataReader.Close();


                    Method_Result = true;
                }

            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Get Appointment Information", MessageBoxButton.OK, MessageBoxImage.Error);
                Method_Result = false;
            }
            finally
            { aDB.DbClose(); }
            return Method_Result;
        }
        /// <summary>
        /// Inserts the row, then reads back the generated id by matching the three times.
        /// Method_Result is true only when that lookup returns at least one row. Start, end and
        /// make times must lie within the SQL datetime range (from 1753). A default
        /// DateTime.MinValue makes the insert throw. appointment_waiting_time is not inserted and
        /// stays NULL.
        /// </summary>
        /// <remarks>The booking windows pass true for a booking made at the counter; the insert is
        /// the same either way.</remarks>
        public bool addAppointmentToDB(bool local = true)
        {
            bool Method_Result = false;
            String query = "";
            DB aDB = new DB();
            try
            {
                if (aDB.DbConnect() == true)
                {
                    aDB.DbOpen();

                    // appointment_id is left out of the column list, so the table's identity
                    // column assigns it. appointment_waiting_time is left out as well.
                    query = @"INSERT INTO appointments ";
                    query += "(appointment_subject, appointment_employee_id, appointment_customer_id, appointment_start_time, appointment_end_time, appointment_make_time, appointment_status, appointment_employee_name, appointment_customer_name, status) ";
                    query += "VALUES (";
                    query += "@Subject, @EmployeeId, @CustomerId, @StartTime, @EndTime, @MakeTime, @AppointmentStatus ";
                    query += ", @EmployeeName, @CustomerName, @Status";
                    query += ")";

                    var insertCommand = new SqlCommand(query, aDB.conn);
                    // Null text fields are sent as empty strings. A parameter whose value is null
                    // is treated by SqlClient as not supplied, and the command would fail.
                    insertCommand.Parameters.AddWithValue("@Subject", appointment_subject ?? string.Empty);
                    insertCommand.Parameters.AddWithValue("@EmployeeId", appointment_employee_id);
                    insertCommand.Parameters.AddWithValue("@CustomerId", appointment_customer_id);
                    insertCommand.Parameters.AddWithValue("@StartTime", appointment_start_time);
                    insertCommand.Parameters.AddWithValue("@EndTime", appointment_end_time);
                    insertCommand.Parameters.AddWithValue("@MakeTime", appointment_make_time);
                    insertCommand.Parameters.AddWithValue("@AppointmentStatus", appointment_status ?? string.Empty);
                    insertCommand.Parameters.AddWithValue("@EmployeeName", appointment_employee_name ?? string.Empty);
                    insertCommand.Parameters.AddWithValue("@CustomerName", appointment_customer_name ?? string.Empty);
                    insertCommand.Parameters.AddWithValue("@Status", status);
                    insertCommand.ExecuteNonQuery();

                    // There is no returned identity, so the new row is found again by its three
                    // times. When several rows share them, each Read overwrites appointment_id,
                    // and the id of the last row returned is kept.
                    query = @"SELECT * FROM appointments ";
                    query += "WHERE ";
                    query += "appointment_start_time = @StartTime";
                    query += " AND appointment_end_time = @EndTime";
                    query += " AND appointment_make_time = @MakeTime";
                    Console.WriteLine("getEmployeeIDDB: {0}", query);
                    var selectCommand = new SqlCommand(query, aDB.conn);
                    selectCommand.Parameters.AddWithValue("@StartTime", appointment_start_time);
                    selectCommand.Parameters.AddWithValue("@EndTime", appointment_end_time);
                    selectCommand.Parameters.AddWithValue("@MakeTime", appointment_make_time);
                    SqlDataReader aDataReader = selectCommand.ExecuteReader();
                    while (aDataReader.Read())
                    {
                        // The id is converted through Int32 but stored in the long field.
                        appointment_id = Convert.ToInt32(aDataReader["appointment_id"]);
                        Method_Result = true;
                    }

                    // Details are written only after the lookup, because each one needs the new
                    // appointment id. Each detail also takes the make time as its registration
                    // date. If the lookup found no row, the details receive whatever
                    // appointment_id held before.
                    foreach (AppointmentDetail item in appointmentDetailList)
                    {
                        item.Appointment_id = appointment_id;
                        item.Appointment_reg_date = appointment_make_time;
                        item.addAppointmentDetailToDB();
                    }
                }
            }
            catch (Exception Ex)
            {
                Method_Result = false;
                // The message includes the last query text built, which is the SELECT if the
                // failure came after the insert.
                MessageBox.Show(Ex.Message + "\r\n\r\n" + query, "Error : addAppointmentToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            { aDB.DbClose(); }
            return Method_Result;
        }
        /// <summary>
        /// Deletes this appointment's row by appointment_id. Only when that command reports success
        /// does it ask each detail in the list to delete by the same appointment id. With an empty
        /// list, only the appointment row is removed.
        /// </summary>
        public bool deleteAppointmentToDB()
        {
            bool Method_Result = false;
            DB aDB = new DB();
            string query = "";
            try
            {
                if (aDB.DbConnect() == true)
                {
                    aDB.DbOpen();
                    query = @"DELETE FROM appointments ";
                    query += "WHERE appointment_id = " + appointment_id;
                    Console.WriteLine(query);
                    if (aDB.DbCommand(query) == true)
                    {
                        foreach (AppointmentDetail item in appointmentDetailList)
                        {
                            item.deleteAppointmentDetailToDB(appointment_id);
                        }
                        Method_Result = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\r\n\r\n" + query, "Error : deleteAppointmentToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Method_Result = false;
            }
            finally
            { aDB.DbClose(); }
            return Method_Result;
        }
 
        /// <summary>
        /// Writes the text status. The waiting time is written only when it has been set, meaning
        /// it is not DateTime.MinValue. Resetting the waiting time back to MinValue therefore
        /// leaves the stored value unchanged.
        /// </summary>
        public bool updateAppointmentStatusToDB()
        {
            bool Method_Result = false;
            string query = string.Empty;
            DB aDB = new DB();
            try
            {
                if (aDB.DbConnect() == true)
                {
                    aDB.DbOpen();
                    query = @"UPDATE appointments ";
                    query += "SET ";
                    query += "appointment_status = @AppointmentStatus ";
                    // This check and the one before AddWithValue below must stay the same, so the
                    // @WaitingTime placeholder and its parameter appear together or not at all.
                    if (appointment_waiting_time != Convert.ToDateTime(null)) {
                       query += ", appointment_waiting_time = @WaitingTime " ;
                    }
                    query += "WHERE appointment_id = " + appointment_id;

                    var command = new SqlCommand(query, aDB.conn);
                    command.Parameters.AddWithValue("@AppointmentStatus", appointment_status ?? string.Empty);
                    if (appointment_waiting_time != Convert.ToDateTime(null))
                        command.Parameters.AddWithValue("@WaitingTime", appointment_waiting_time);
                    command.ExecuteNonQuery();
                    Method_Result = true;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message +  "\r\n\r\n" + query, "Error : updateAppointmentStatusToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Method_Result = false;
            }
            finally
            { aDB.DbClose(); }
            return Method_Result;
        }
        /// <summary>
        /// Stores only the integer Status for this appointment_id. The text status and every other
        /// column are left unchanged.
        /// </summary>
        public bool updateAppointmentStatus2ToDB()
        {
            bool Method_Result = false;
            string query = string.Empty;
            DB aDB = new DB();
            try
            {
                if (aDB.DbConnect() == true)
                {
                    aDB.DbOpen();
                    query = @"UPDATE appointments ";
                    query += "SET ";
                    query += "Status = " + Status;
                    query += " WHERE appointment_id = " + appointment_id;


                    aDB.DbCommand(query);
                    Method_Result = true;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\r\n\r\n" + query, "Error : updateAppointmentStatusToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Method_Result = false;
            }
            finally
            { aDB.DbClose(); }
            return Method_Result;
        }
        /// <summary>
        /// Updates the subject, employee, customer, start and end times. The make time, the text
        /// and integer status, the names and the waiting time are left unchanged. The detail rows
        /// are then rebuilt from the current list.
        /// </summary>
        public bool updateAppointmentToDB()
        {
            bool Method_Result = false;
            string query = string.Empty;
            DB aDB = new DB();
            try
            {
                if (aDB.DbConnect() == true)
                {
                    aDB.DbOpen();
                    query += @"UPDATE appointments ";
                    query += "SET ";
                    query += "appointment_subject = @Subject, ";
                    query += "appointment_employee_id = " + appointment_employee_id + ", ";
                    query += "appointment_customer_id = " + appointment_customer_id + ", ";
                    query += "appointment_start_time = @StartTime, ";
                    query += "appointment_end_time = @EndTime ";
                    query += "WHERE appointment_id = " + appointment_id;

                    var command = new SqlCommand(query, aDB.conn);
                    command.Parameters.AddWithValue("@Subject", appointment_subject ?? string.Empty);
                    command.Parameters.AddWithValue("@StartTime", appointment_start_time);
                    command.Parameters.AddWithValue("@EndTime", appointment_end_time);
                    command.ExecuteNonQuery();

                    // Every delete runs before any insert. This keeps the newly added rows from
                    // being removed, and keeps the rows being replaced from staying beside the new
                    // ones. With an empty list neither loop runs, and no detail delete or insert
                    // is issued.
                    foreach (AppointmentDetail item in appointmentDetailList)
                    {
                        item.deleteAppointmentDetailToDB(appointment_id);
                    }

                    foreach (AppointmentDetail item in appointmentDetailList)
                    {
                        // Re-added details take the appointment id and the make time, as they do
                        // in addAppointmentToDB.
                        item.Appointment_id = appointment_id;
                        item.Appointment_reg_date = appointment_make_time;
                        item.addAppointmentDetailToDB();

                    }
                    Method_Result = true;
                }
            }
            catch (Exception Ex)
            {
                Method_Result = false;
                MessageBox.Show(Ex.Message + "\r\n\r\n" + query, "Error : addAppointmentToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            { aDB.DbClose(); }
            return Method_Result;
        }
        /// <summary>
        /// Passes the column definitions for the Appointments table to DBManager.CreateTableInDB.
        /// The column names must match the ones GetAppointmentInfo reads. IDENTITY(1,1) numbers
        /// rows from 1, stepping by 1. Returns false when that call fails or throws.
        /// </summary>
        public static bool CreateTable()
        {

            string sqlQuery = string.Empty;
            try
            {

                sqlQuery = "appointment_id bigint IDENTITY(1,1)  ";
                sqlQuery += ", appointment_subject nvarchar(50) ";
                sqlQuery += ", appointment_employee_id int ";
                sqlQuery += ", appointment_customer_id int ";
                sqlQuery += ", appointment_start_time datetime ";
                sqlQuery += ", appointment_end_time datetime ";
                sqlQuery += ", appointment_make_time datetime ";
                sqlQuery += ", appointment_status nvarchar(50) ";
                sqlQuery += ", appointment_waiting_time datetime ";
                sqlQuery += ", appointment_employee_name nvarchar(100) ";
                sqlQuery += ", appointment_customer_name nvarchar(100) ";
                // Status is part of the new-table definition. UpdateTable handles this column for
                // tables created before it was added here.
                sqlQuery += ", Status int ";


                var aDBManager = new DBManager();
                if (!aDBManager.CreateTableInDB("Appointments", sqlQuery))
                    return false;
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message + "\n\n" + sqlQuery, "Error : CreateTable (Appointment)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Defines ViewAppointment with one row per appointment detail. It joins customer contact
        /// columns and appointment columns to each service line. Because every join is INNER,
        /// appointments with no matching customer, or with no details, do not appear.
        /// </summary>
        public static bool CreateViewTable()
        {

            string sqlQuery = string.Empty;
            string viewName = "ViewAppointment";
            try
            {
                // This code is for creating view in DB
                sqlQuery += "IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[" + viewName + "]') )  ";
                sqlQuery += "BEGIN ";
                // The CREATE VIEW text goes through EXEC because T-SQL requires CREATE VIEW to be
                // the first statement in its batch, so it cannot follow the IF directly. A single
                // quote added inside this text would have to be doubled.
                sqlQuery += "EXEC ('";
                sqlQuery += "CREATE VIEW " + viewName + " ";
                sqlQuery += "AS ";
                sqlQuery += "SELECT ";
                sqlQuery += "  Appointment_Details.appointmentdetail_id ";
                sqlQuery += ", Appointments.appointment_employee_id ";
                sqlQuery += ", Appointments.appointment_employee_name AS employee_name ";
                sqlQuery += ", Appointments.appointment_customer_id ";
                sqlQuery += ", Appointments.appointment_customer_name AS customer_name ";
                sqlQuery += ", Customers.customer_mobile ";
                sqlQuery += ", Customers.customer_email ";
                sqlQuery += ", Customers.customer_phone ";
                sqlQuery += ", Appointments.appointment_start_time ";
                sqlQuery += ", Appointments.appointment_end_time ";
                sqlQuery += ", Appointments.appointment_status ";
                sqlQuery += ", Appointments.appointment_make_time ";
                sqlQuery += ", Appointment_Details.service_name ";
                sqlQuery += ", Appointment_Details.service_price ";
                sqlQuery += ", Appointment_Details.service_description ";
                sqlQuery += ", Appointment_Details.appointment_reg_date ";

                sqlQuery += "FROM ";
                sqlQuery += "Customers INNER JOIN ";
                sqlQuery += "Appointments ON Customers.customer_id = Appointments.appointment_customer_id INNER JOIN ";
                sqlQuery += "Appointment_Details ON Appointments.appointment_id = Appointment_Details.appointment_id ";

                sqlQuery += "') ";
                // When the view already exists nothing runs, so later column changes made here
                // never reach an existing view.
                sqlQuery += "END ";

                var aDBManager = new DBManager();
                if (!aDBManager.SendQueryToDB(sqlQuery))
                    return false;
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message + "\n\n" + sqlQuery,
                                "Error : CreateTable (Appointment)",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Passes the table, column and type to DBManager.CheckExistColumnInDB and returns false
        /// when that call returns false or throws. sqlQuery stays empty, so an error shows only the
        /// exception message.
        /// </summary>
        public static bool UpdateTable()
        {
            string sqlQuery = string.Empty;
            try
            {
                var aDBManager = new DBManager();
                if (!aDBManager.CheckExistColumnInDB("Appointments", "Status", "int"))
                    return false;
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message + "\n\n" + sqlQuery,
                                "Error : CreateTable ",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                return false;
            }
            return true;

        }
        /// <summary>
        /// Imports this store's cloud bookings that still have Status 0 and start after this time
        /// yesterday. For each row it fills this instance's fields, finds or creates the customer
        /// by phone, and builds one detail from the matching service. It then inserts the booking
        /// locally and marks the cloud row. After the call, this object holds the last imported
        /// booking. Once the query has run the result is true, even if single inserts failed.
        /// </summary>
        public bool getOnlineAppointFromCloudDB(List<Service> serviceList, List<Category> categoryList = null)
        {
            bool Method_Result = false;
            String query = "";

 
            try
            {
                MysqlConnection mysqlConnection = MysqlConnection.Instance();
                mysqlConnection.DatabaseName = "evsarel_nailreport";

                
                string customerPhone = "";
                List<Customer> customerList = new List<Customer>();
                List<Employee> employeeList = new List<Employee>();

                if (mysqlConnection.IsConnect())
                {
                     query = @"Select * from Appointment where AppointmentDateTime > @FromTime And Status = 0 and StoreCode = @StoreCode";
                    MySqlCommand cmd = new MySqlCommand(query, mysqlConnection.Connection);
                    // The lower bound is one day back and is sent as formatted text. A run at
                    // 10:00 reads bookings after 10:00 the previous day.
                    cmd.Parameters.AddWithValue("@FromTime", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
                    cmd.Parameters.AddWithValue("@StoreCode", Global.HostStoreCode);

                    DataTable dataTable = new DataTable();
                    MySqlDataAdapter dataAdapter = new MySqlDataAdapter(cmd);
                    dataAdapter.Fill(dataTable);
                            
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            DataRow dataRow = dataTable.Rows[i];

                            employeeList.Clear();
                            Employee employee = new Employee();
                            // The employee list is cleared and refilled for each row. If the
                            // lookup adds no employee, employeeList[0] below throws, and the catch
                            // ends the whole import.
                            employee.GetEmployeerInfoUseID(employeeList, dataRow["Employee_ID"].ToString());

                            // The cloud Appointment_ID is kept as the local subject. The call to
                            // updateCloudStatus below passes it back to find the cloud row.
                            appointment_subject = dataRow["Appointment_ID"].ToString();
                            appointment_employee_id = Convert.ToInt32(dataRow["Employee_ID"].ToString());
                            appointment_customer_id = 1;
                            appointment_start_time = Convert.ToDateTime(dataRow["AppointmentDateTime"]);
                            // Every imported booking lasts 30 minutes, so a 14:00 start ends at
                            // 14:30.
                            appointment_end_time = appointment_start_time.AddMinutes(30);
                            appointment_make_time = DateTime.Now;
                            appointment_status = "Appointment";
                            appointment_employee_name = employeeList[0].Employee_first_name + " " + employeeList[0].Employee_last_name;
                            appointment_customer_name = dataRow["CustomerFirstName"].ToString() + " " + dataRow["CustomerLastName"].ToString();
                            // Dashes are removed so phones compare digit for digit, for example
                            // "555-123-4567" becomes "5551234567".
                            customerPhone = dataRow["CustomerPhoneNo"].ToString().Replace("-", "");
                            status = 1;
                            
                            customerList.Clear();
                            Customer customer = new Customer();
                            customer.GetCustomerInfoUsePhoneNo(customerList, customerPhone.Replace("-",""));
                            // When no customer has this phone, a new one is saved from the cloud
                            // row's name, email and phone, and the id it returns is used.
                            // Otherwise the id of the first customer found is used.
                            if (customerList.Count == 0)
                            {

                                customer.Customer_first_name = dataRow["CustomerFirstName"].ToString();
                                customer.Customer_last_name = dataRow["CustomerLastName"].ToString();
                                customer.Customer_email = dataRow["CustomerEmail"].ToString();
                                customer.Customer_mobile = customerPhone;

                                appointment_customer_id = customer.addCustomerToDBrID();
                                customer.Customer_id = appointment_customer_id;
                                this.customerList.Add(customer);
                            }
                            else
                            {
                                appointment_customer_id = customerList[0].Customer_id;
                            }

                            AppointmentDetail appointmentDetail = new AppointmentDetail();
                            // Find returns null when no service has this ServiceID. The next line
                            // then throws a NullReferenceException, and the catch ends the import.
                            Service service = serviceList.Find(x => x.Service_Id == Convert.ToInt32(dataRow["ServiceID"]));
                            appointmentDetail.Service_description = service.Service_Description;
                            appointmentDetail.Category_id = service.Service_Category_Id;
                            appointmentDetail.Service_name = service.Service_Name;
                            appointmentDetail.Service_price = service.Service_Price;
                            appointmentDetail.Service_type = service.Service_Type;
                            appointmentDetail.Service_id = service.Service_Id;
                            // Category_name stays null when categoryList is not passed or holds no
                            // matching category.
                            appointmentDetail.Category_name = categoryList?.Find(x => x.Category_id == service.Service_Category_Id)?.Category_name;

                            // A fresh list is made for each row, so the insert writes only this
                            // row's service and not those of earlier rows.
                            this.AppointmentDetailList = new List<AppointmentDetail>();
                            this.AppointmentDetailList.Add(appointmentDetail);

                            // The cloud row is marked imported only when the local insert
                            // succeeded, so a failed booking is pulled again on the next run.
                            if (addAppointmentToDB())
                                updateCloudStatus(appointment_subject, "1");


                        }
                    }
                    // The result is set after the loop. Rows whose local insert failed have
                    // already shown their own error and do not change it.
                    Method_Result = true;
                }
             
                

                mysqlConnection.Close();


         
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\r\n\r\n" + query, "Error : getOnlineAppointFromCloudDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Method_Result = false;
            }

            return Method_Result;
        }
        /// <summary>
        /// Copies a booking made at the counter to the cloud Appointment table, one row per booked
        /// service found in serviceList. The row is marked imported (Status 1) and carries the local
        /// id as Local_ID, so getOnlineAppointFromCloudDB never pulls it back.
        /// </summary>
        public bool addAppointmentToCloudDB(string parPhone, string parEmail, DateTime parStartTime, long parLocalId, List<Service> serviceList)
        {
            // The result becomes true as soon as the connection is made, even if the detail list
            // is empty and nothing is written. It is false only when the connection fails or an
            // insert throws.
            bool Method_Result = false;
            try
            {
                MysqlConnection mysqlConnection = MysqlConnection.Instance();
                mysqlConnection.DatabaseName = "evsarel_nailreport";
                if (mysqlConnection.IsConnect())
                {
                    string name = appointment_customer_name ?? "";
                    // The customer name is split at its first space. "Ana Maria Lopez" becomes
                    // first name "Ana" and last name "Maria Lopez". A name with no space goes
                    // wholly into the first name, with an empty last name.
                    int space = name.IndexOf(' ');
                    foreach (AppointmentDetail detail in appointmentDetailList)
                    {
                        // A detail whose service id is not in serviceList is skipped, and no cloud
                        // row is written for it.
                        if (!serviceList.Exists(x => x.Service_Id == detail.Service_id))
                        {
                            continue;
                        }
                        MySqlCommand cmd = new MySqlCommand(
                            "Insert Into Appointment (StoreCode, Employee_ID, AppointmentDateTime, CustomerFirstName, CustomerLastName, CustomerPhoneNo, CustomerEmail, ServiceID, Status, Local_ID) "
                            + "Values (@StoreCode, @EmployeeId, @DateTime, @FirstName, @LastName, @Phone, @Email, @ServiceId, 1, @LocalId)", mysqlConnection.Connection);
                        cmd.Parameters.AddWithValue("@StoreCode", Global.HostStoreCode);
                        cmd.Parameters.AddWithValue("@EmployeeId", appointment_employee_id);
                        // The start time is sent as text in the same yyyy-MM-dd HH:mm:ss form the
                        // cloud queries use.
                        cmd.Parameters.AddWithValue("@DateTime", parStartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        cmd.Parameters.AddWithValue("@FirstName", space < 0 ? name : name.Substring(0, space));
                        cmd.Parameters.AddWithValue("@LastName", space < 0 ? "" : name.Substring(space + 1));
                        cmd.Parameters.AddWithValue("@Phone", parPhone ?? "");
                        cmd.Parameters.AddWithValue("@Email", parEmail ?? "");
                        cmd.Parameters.AddWithValue("@ServiceId", detail.Service_id);
                        cmd.Parameters.AddWithValue("@LocalId", parLocalId);
                        cmd.ExecuteNonQuery();
                    }
                    mysqlConnection.Close();
                    Method_Result = true;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : addAppointmentToCloudDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return Method_Result;
        }

        /// <summary>
        /// This store's cloud bookings from now on, or null when the cloud cannot be reached.
        /// </summary>
        public DataTable getLocalAppointmentFromCloudDB()
        {
            // There is no try block here, so an exception from the query reaches the caller.
            MysqlConnection mysqlConnection = MysqlConnection.Instance();
            mysqlConnection.DatabaseName = "evsarel_nailreport";
            if (!mysqlConnection.IsConnect())
            {
                return null;
            }
            MySqlCommand cmd = new MySqlCommand("Select * from Appointment where AppointmentDateTime > @FromTime and StoreCode = @StoreCode", mysqlConnection.Connection);
            // The lower bound is the current time, with no one-day margin and no Status filter, so
            // imported and unimported rows both come back.
            cmd.Parameters.AddWithValue("@FromTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            cmd.Parameters.AddWithValue("@StoreCode", Global.HostStoreCode);
            DataTable dataTable = new DataTable();
            new MySqlDataAdapter(cmd).Fill(dataTable);
            mysqlConnection.Close();
            return dataTable;
        }

        /// <summary>
        /// Sets the Status of the cloud row whose Appointment_ID equals parID.
        /// getOnlineAppointFromCloudDB calls it inside its loop after the cloud rows are already
        /// held in its DataTable.
        /// </summary>
        public void updateCloudStatus(string parID, string parStatus)
        {

            // The shared instance is reset before Instance() is requested, which none of the other
            // cloud methods do.
            MysqlConnection.SetInstanceToNull();
            MysqlConnection mysqlConnection = MysqlConnection.Instance();
            mysqlConnection.DatabaseName = "evsarel_nailreport";

            // When the connection cannot be made, the method returns without any update or report.
            // There is no catch here, so an exception from the update reaches the caller; inside
            // getOnlineAppointFromCloudDB, that caller's catch ends the import.
            if (mysqlConnection.IsConnect())
            {
                MySqlCommand cmd = new MySqlCommand(
                   "Update Appointment Set Status = @Status Where   Appointment_ID = @AppointmentId", mysqlConnection.Connection);
                cmd.Parameters.AddWithValue("@Status", parStatus);
                cmd.Parameters.AddWithValue("@AppointmentId", parID);
                cmd.ExecuteNonQuery();

                mysqlConnection.Close();

            }

        }
    }
}
