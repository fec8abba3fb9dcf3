/*
 * Loads, adds, updates and deletes serial-number records in a SerialNumbers SQL Server table, and
 * exposes the loaded rows to a bound view through change-notifying properties. Every read goes
 * through GetSerialNumberListDB. It opens a fresh DB connection, picks parameter bindings by
 * matching the query text against the static query strings at the end of the class, fills a typed
 * dataset table and copies each row into a SerialNumber object. The write methods build their SQL
 * from only the fields that hold a value, so null strings, DateTime.MinValue dates and negative
 * counts are left out. Errors appear in message boxes; reads then rethrow, while writes return
 * false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ActivationDB
{
    /// <summary>
    /// Holds the list a view binds to plus its current selection. SelectedSerialNumber and
    /// SelectedIndex are stored independently, so nothing here keeps them in step with each other
    /// or with SerialNumberList.
    /// </summary>
    public class SerialNumberVM : System.ComponentModel.INotifyPropertyChanged
    {

        #region Constructors

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        // Raised by the setter of each property.
        private void OnPropertyChanged(string propertyName)
        {
            // The null check skips raising the event when no handler has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets or sets the SerialNumberList property 
        /// </summary>
        public ObservableCollection<SerialNumber> SerialNumberList
        {
            get { return serialNumberList; }
            set
            {
                // Assigning a new collection raises the change for SerialNumberList itself; adding
                // or removing items inside the existing ObservableCollection notifies through the
                // collection instead.
                this.serialNumberList = value;
                OnPropertyChanged("SerialNumberList");
            }
        }
        private ObservableCollection<SerialNumber> serialNumberList;

        /// <summary>
        /// Gets or sets the SelectedSerialNumber property 
        /// </summary>
        public SerialNumber SelectedSerialNumber
        {
            get { return selectedSerialNumber; }
            set
            {
                this.selectedSerialNumber = value;
                OnPropertyChanged("SelectedSerialNumber");
            }
        }
        private SerialNumber selectedSerialNumber = null;

        /// <summary>
        /// Gets or sets the SelectedIndex number property 
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                this.selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }
        private int selectedIndex;

        #endregion   Constructors

        #region Methods

        #region   Clone list

        /// <summary>
        /// Builds a new collection of copies, so changes to the result leave the source items alone
        /// as far as SerialNumber.Clone copies them. Null entries are dropped, so the result can be
        /// shorter than the source.
        /// </summary>
        public ObservableCollection<SerialNumber> CloneList(ObservableCollection<SerialNumber> sourceList)
        {
            ObservableCollection<SerialNumber> destList = new ObservableCollection<SerialNumber>();
            try
            {
                foreach (SerialNumber item in sourceList)
                {
                    if (item != null)
                    {
                        SerialNumber newItem = new SerialNumber();
                        // The object created on the line above is replaced by the clone. If Clone
                        // returns something that is not a SerialNumber, the as cast yields null,
                        // and that null is added to the list.
                        newItem = item.Clone() as SerialNumber;
                        destList.Add(newItem);
                    }
                }

            }
            catch (Exception ex)
            {
                // A null sourceList or a failing Clone ends up here. The items copied so far are
                // still returned, so an empty or partial list does not by itself mean the source
                // was empty.
                System.Windows.MessageBox.Show(ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            return destList;
        }

        #endregion   Clone list


        #region   Load List

        /// <summary>
        /// Does no work, so SerialNumberList stays null until LoadAllSerialNumberList runs or a
        /// caller assigns it.
        /// </summary>
        public SerialNumberVM()
        {
            try
            {
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : SerialNumberVM()", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Replaces SerialNumberList with every row of the table. GetSerialNumberListDB shows its
        /// own message box and rethrows, so false comes back after the user has already seen the
        /// error, and SerialNumberList keeps its previous value.
        /// </summary>
        public bool LoadAllSerialNumberList()
        {
            try
            {
                this.SerialNumberList = this.GetSerialNumberList(QueryGetAllSerialNumbers);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #endregion   Load List

        #region   Get Obj with DB options

        /// <summary>
        /// Public entry for any query. Passing one of the static query strings gets its parameters
        /// bound from par1 and par2, for example QueryGetSerialNumberByStatus with the status in
        /// par1. Any other text runs as written, with no parameters.
        /// </summary>
        public ObservableCollection<SerialNumber> GetSerialNumberList(string query, object par1 = null, object par2 = null)
        {
            return this.GetSerialNumberListDB(query, par1, par2);
        }

        /// <summary>
        /// Returns the first matching row, or null when none match. Unlike LoadAllSerialNumberList,
        /// database errors reach the caller as exceptions after the message box.
        /// </summary>
        public SerialNumber GetSerialNumberByID(object serialNumberID)
        {
            SerialNumber serialNumber = null;
            ObservableCollection<SerialNumber> serialNumberList_temp = GetSerialNumberListDB(SerialNumberVM.QueryGetSerialNumberByID, serialNumberID);
            if (serialNumberList_temp.Count > 0)
            {
                // first item
                serialNumber = serialNumberList_temp.First();
            }
            return serialNumber;
        }

        /// <summary>
        /// With the UNIQUE constraint that CreateTable puts on the SerialNumber column, at most one
        /// row can match; with no match the result is null.
        /// </summary>
        public SerialNumber GetSerialNumberBySerialNumber(string serialNumber)
        {
            SerialNumber sn = null;
            ObservableCollection<SerialNumber> serialNumberList_temp = GetSerialNumberListDB(SerialNumberVM.QueryGetSerialNumberBySerialNumber, serialNumber);
            if (serialNumberList_temp.Count > 0)
            {
                // first item
                sn = serialNumberList_temp.First();
            }
            return sn;
        }

        /// <summary>
        /// Both the serial number text and the Status value must match. Null comes back both for an
        /// unknown number and for a known number with a different status, so a caller cannot tell
        /// the two cases apart from the result.
        /// </summary>
        public SerialNumber GetSerialNumberBySNStatus(string serialNumber, string Status)
        {
            SerialNumber sn = null;
            ObservableCollection<SerialNumber> serialNumberList_temp = GetSerialNumberListDB(SerialNumberVM.QueryGetSerialNumberBySNStatus, serialNumber, Status);
            if (serialNumberList_temp.Count > 0)
            {
                // first item
                sn = serialNumberList_temp.First();
            }
            return sn;
        }
        
        #endregion   Get Obj with DB options

        #region GetMotorMasterDB

        /// <summary>
        /// Each call uses its own DB instance and closes it in finally, so no connection is held
        /// between calls. When DbConnect returns false, the empty list is returned and no error is
        /// shown.
        /// </summary>
        private ObservableCollection<SerialNumber> GetSerialNumberListDB(string query, object par1 = null, object par2 = null)
        {
            DB db = new DB();
            ObservableCollection<SerialNumber> serialNumberList_temp = new ObservableCollection<SerialNumber>();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    SqlDataAdapter adapter = null;
                    ActivationDataSet sn_ds = new ActivationDataSet();
                    // The branch is chosen by string value equality with the static query text,
                    // not by reference, so a caller who builds an identical string still gets its
                    // parameters bound.
                    if (query == QueryGetSerialNumberByID)
                    {
                        SqlCommand getSN_cmd = new SqlCommand(SerialNumberVM.QueryGetSerialNumberByID, db.conn);
                        getSN_cmd.Parameters.AddWithValue("@ID", par1);
                        adapter = new SqlDataAdapter(getSN_cmd);
                    }
                    else if (query == QueryGetSerialNumberBySerialNumber)
                    {
                        SqlCommand getSN_cmd = new SqlCommand(SerialNumberVM.QueryGetSerialNumberBySerialNumber, db.conn);
                        getSN_cmd.Parameters.AddWithValue("@SerialNumber", par1);
                        adapter = new SqlDataAdapter(getSN_cmd);
                    }
                    else if (query == QueryGetSerialNumberBySNStatus)
                    {
                        SqlCommand getSN_cmd = new SqlCommand(SerialNumberVM.QueryGetSerialNumberBySNStatus, db.conn);
                        getSN_cmd.Parameters.AddWithValue("@SerialNumber", par1);
                        getSN_cmd.Parameters.AddWithValue("@Status", par2);
                        adapter = new SqlDataAdapter(getSN_cmd);
                    }
                    else if (query == QueryGetSerialNumberByStatus)
                    {
                        SqlCommand getSN_cmd = new SqlCommand(SerialNumberVM.QueryGetSerialNumberByStatus, db.conn);
                        getSN_cmd.Parameters.AddWithValue("@Status", par1);
                        adapter = new SqlDataAdapter(getSN_cmd);
                    }
                    else
                    {
                        // general
                        adapter = new SqlDataAdapter(query, db.conn);

                    }
                    // Fill loads the rows into the typed dataset's SerialNumbers table. The column
                    // lookups by name below depend on that table's schema, so the SELECT must
                    // return columns with those names.
                    adapter.Fill(sn_ds.SerialNumbers);

                    foreach (DataRow row in sn_ds.SerialNumbers.Rows)
                    {
                        SerialNumber sn = new SerialNumber();
                        // Null database values are skipped, so the matching SerialNumber property
                        // keeps whatever value the new object started with.
                        if (!(row[sn_ds.SerialNumbers.Columns["ID"]] == DBNull.Value)) sn.ID = Convert.ToInt64(row[sn_ds.SerialNumbers.Columns["ID"]]);
                        if (!(row[sn_ds.SerialNumbers.Columns["SerialNumber"]] == DBNull.Value)) sn.SN = Convert.ToString(row[sn_ds.SerialNumbers.Columns["SerialNumber"]]);
                        // Date columns test for null in a different way: DBNull.ToString() returns
                        // an empty string, so a null date is skipped just like the DBNull checks
                        // on the other columns.
                        if (!String.IsNullOrEmpty(row[sn_ds.SerialNumbers.Columns["CreatedDate"]].ToString())) sn.CreatedDate = Convert.ToDateTime(row[sn_ds.SerialNumbers.Columns["CreatedDate"]]);
                        if (!String.IsNullOrEmpty(row[sn_ds.SerialNumbers.Columns["ActivatedDate"]].ToString())) sn.ActivatedDate = Convert.ToDateTime(row[sn_ds.SerialNumbers.Columns["ActivatedDate"]]);
                        if (!String.IsNullOrEmpty(row[sn_ds.SerialNumbers.Columns["ModifiedDate"]].ToString())) sn.ModifiedDate = Convert.ToDateTime(row[sn_ds.SerialNumbers.Columns["ModifiedDate"]]);
                        if (!(row[sn_ds.SerialNumbers.Columns["ModelID"]] == DBNull.Value)) sn.ModelID = Convert.ToString(row[sn_ds.SerialNumbers.Columns["ModelID"]]);
                        if (!(row[sn_ds.SerialNumbers.Columns["ModelName"]] == DBNull.Value)) sn.ModelName = Convert.ToString(row[sn_ds.SerialNumbers.Columns["ModelName"]]);
                        if (!(row[sn_ds.SerialNumbers.Columns["Status"]] == DBNull.Value)) sn.Status = Convert.ToString(row[sn_ds.SerialNumbers.Columns["Status"]]);
                        if (!(row[sn_ds.SerialNumbers.Columns["Type"]] == DBNull.Value)) sn.Type = Convert.ToString(row[sn_ds.SerialNumbers.Columns["Type"]]);
                        if (!(row[sn_ds.SerialNumbers.Columns["Count"]] == DBNull.Value)) sn.Count = System.Convert.ToInt32(row[sn_ds.SerialNumbers.Columns["Count"]]);
                        if (!(row[sn_ds.SerialNumbers.Columns["Description"]] == DBNull.Value)) sn.Description = Convert.ToString(row[sn_ds.SerialNumbers.Columns["Description"]]);

                        serialNumberList_temp.Add(sn);
                    }
                }
            }
            catch (Exception ex)
            {
                // The query text is appended to the message so the failing statement is visible.
                // The exception is then rethrown, and the finally block still closes the
                // connection.
                System.Windows.MessageBox.Show(ex.Message + "\n\n" + query, "Error : GetSerialNumberListDB", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                throw ex;
            }
            finally
            {
                db.DbClose();
            }

            return serialNumberList_temp;

        }

        #endregion   GetMotorMasterDB

        #region   Data Access

        /// <summary>
        /// Inserts one record and, on success, writes the new database ID back into
        /// serialNumber.ID. Returns false when the insert affects no rows or throws. When DbConnect
        /// returns false, no SQL runs and true is still returned.
        /// </summary>
        public bool AddSerialNumberDB(SerialNumber serialNumber)
        {
            DB db = new DB();
            string query = "INSERT INTO SerialNumbers ";
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    query += "( ";
                    // Every column after SerialNumber gets a leading comma, so when SN is null the
                    // list starts with "( , ". The Replace further down removes that leading
                    // comma.
                    if (serialNumber.SN != null) query += "SerialNumber ";
                    if (serialNumber.CreatedDate != DateTime.MinValue) query += ", CreatedDate ";
                    if (serialNumber.ActivatedDate != DateTime.MinValue) query += ", ActivatedDate ";
                    if (serialNumber.ModifiedDate != DateTime.MinValue) query += ", ModifiedDate ";
                    if (serialNumber.ModelID != null) query += ", ModelID ";
                    if (serialNumber.ModelName != null) query += ", ModelName ";
                    if (serialNumber.Status != null) query += ", Status ";
                    if (serialNumber.Type != null) query += ", Type ";
                    // Count is sent when it is zero or greater; a negative Count leaves the column
                    // out of the insert.
                    if (serialNumber.Count >= 0) query += ", Count ";
                    if (serialNumber.Description != null) query += ", Description ";
                    query += ") ";
                    query += "VALUES ";
                    query += "( ";
                    if (serialNumber.SN != null) query += "@SerialNumber ";
                    if (serialNumber.CreatedDate != DateTime.MinValue) query += ", @CreatedDate ";
                    if (serialNumber.ActivatedDate != DateTime.MinValue) query += ", @ActivatedDate ";
                    if (serialNumber.ModifiedDate != DateTime.MinValue) query += ", @ModifiedDate ";
                    if (serialNumber.ModelID != null) query += ", @ModelID ";
                    if (serialNumber.ModelName != null) query += ", @ModelName ";
                    if (serialNumber.Status != null) query += ", @Status ";
                    if (serialNumber.Type != null) query += ", @Type ";
                    if (serialNumber.Count >= 0) query += ", @Count ";
                    if (serialNumber.Description != null) query += ", @Description ";
                    query += ") ";
                    // Example: with SN null and only CreatedDate and Count set, the text holds "(
                    // , CreatedDate , Count ) VALUES ( , @CreatedDate , @Count ) ". This one
                    // Replace turns both openings into "( CreatedDate" and "( @CreatedDate", which
                    // fixes the column list and the value list together.
                    query = query.Replace("( , ", "( ");
                    
                    SqlCommand addSM_cmd = new SqlCommand(query, db.conn);
                    // Parameters are added under the same conditions as the column list, so every
                    // placeholder in the SQL gets a value and no extra one is sent.
                    if (serialNumber.SN != null) addSM_cmd.Parameters.AddWithValue("@SerialNumber", serialNumber.SN);
                    if (serialNumber.CreatedDate != DateTime.MinValue) addSM_cmd.Parameters.AddWithValue("@CreatedDate", serialNumber.CreatedDate);
                    if (serialNumber.ActivatedDate != DateTime.MinValue) addSM_cmd.Parameters.AddWithValue("@ActivatedDate", serialNumber.ActivatedDate);
                    if (serialNumber.ModifiedDate != DateTime.MinValue) addSM_cmd.Parameters.AddWithValue("@ModifiedDate", serialNumber.ModifiedDate);
                    if (serialNumber.ModelID != null) addSM_cmd.Parameters.AddWithValue("@ModelID", serialNumber.ModelID);
                    if (serialNumber.ModelName != null) addSM_cmd.Parameters.AddWithValue("@ModelName", serialNumber.ModelName);
                    if (serialNumber.Status != null) addSM_cmd.Parameters.AddWithValue("@Status", serialNumber.Status);
                    if (serialNumber.Type != null) addSM_cmd.Parameters.AddWithValue("@Type", serialNumber.Type);
                    if (serialNumber.Count >= 0) addSM_cmd.Parameters.AddWithValue("@Count", serialNumber.Count);
                    if (serialNumber.Description != null) addSM_cmd.Parameters.AddWithValue("@Description", serialNumber.Description);

                    int numAffected = addSM_cmd.ExecuteNonQuery();
                    if (numAffected == 0)
                    {
                        // no records affected
                        return false;
                    }

                    // Get ID after save
                    string query_getID = "SELECT ID FROM SerialNumbers ";
                    // The new row is found again by SerialNumber and CreatedDate rather than by an
                    // identity function, so these two values must single it out. When SN is null,
                    // the lookup uses CreatedDate alone.
                    query_getID += "WHERE ";
                    if (serialNumber.SN != null) query_getID += "SerialNumber = @SerialNumber ";
                    // AND is inserted only when both conditions are present, so either condition
                    // alone still forms a valid clause.
                    if ((serialNumber.SN != null) && (serialNumber.CreatedDate != DateTime.MinValue)) query_getID += "AND ";
                    if (serialNumber.CreatedDate != DateTime.MinValue) query_getID += "CreatedDate = @CreatedDate ";

                    SqlCommand getID_cmd = new SqlCommand(query_getID, db.conn);
                    if (serialNumber.SN != null) getID_cmd.Parameters.AddWithValue("@SerialNumber", serialNumber.SN);
                    if (serialNumber.CreatedDate != DateTime.MinValue) getID_cmd.Parameters.AddWithValue("@CreatedDate", serialNumber.CreatedDate);

                    getID_cmd.ExecuteNonQuery();
                    // If several rows match, the loop keeps overwriting ID, so the last row read
                    // wins. With no match, ID keeps the value it had before the insert.
                    SqlDataReader getID_rdr = getID_cmd.ExecuteReader();
                    while (getID_rdr.Read())
                    {
                        serialNumber.ID = Convert.ToInt64(getID_rdr["ID"]);
                    }
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message + "\n\n" + query, "Error : AddSerialNumberDB", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }
            return true;
        }
   
        /// <summary>
        /// Writes the set fields of serialNumber to the row with the same ID. Fields that are null,
        /// DateTime.MinValue or a negative Count keep their current database values. Returns false
        /// when no row has that ID, or on error.
        /// </summary>
        public bool UpdateSerialNumberDB(SerialNumber serialNumber)
        {
            DB db = new DB();
            string query = "UPDATE SerialNumbers ";
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    query += "SET ";

                    if (serialNumber.SN != null) query += "SerialNumber = @SerialNumber ";
                    if (serialNumber.CreatedDate != DateTime.MinValue) query += ", CreatedDate = @CreatedDate ";
                    if (serialNumber.ActivatedDate != DateTime.MinValue) query += ", ActivatedDate = @ActivatedDate ";
                    if (serialNumber.ModifiedDate != DateTime.MinValue) query += ", ModifiedDate = @ModifiedDate ";
                    if (serialNumber.ModelID != null) query += ", ModelID = @ModelID ";
                    if (serialNumber.ModelName != null) query += ", ModelName = @ModelName ";
                    if (serialNumber.Status != null) query += ", Status = @Status ";
                    if (serialNumber.Type != null) query += ", Type = @Type ";
                    if (serialNumber.Count >= 0) query += ", Count = @Count ";
                    if (serialNumber.Description != null) query += ", Description = @Description ";
                    // Example: with SN null and Status set, the clause starts "SET , Status =
                    // @Status ", and this Replace turns it into "SET Status = @Status ".
                    query = query.Replace("SET , ", "SET ");
                    query += "WHERE ID = @ID ";
                    
                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    // @ID is added only for a non-negative ID. The WHERE clause always names @ID,
                    // so with a negative ID the command fails, lands in the catch, and the method
                    // returns false.
                    if (serialNumber.ID >= 0) cmd.Parameters.AddWithValue("@ID", serialNumber.ID);
                    if (serialNumber.SN != null) cmd.Parameters.AddWithValue("@SerialNumber", serialNumber.SN);
                    if (serialNumber.CreatedDate != DateTime.MinValue) cmd.Parameters.AddWithValue("@CreatedDate", serialNumber.CreatedDate);
                    if (serialNumber.ActivatedDate != DateTime.MinValue) cmd.Parameters.AddWithValue("@ActivatedDate", serialNumber.ActivatedDate);
                    if (serialNumber.ModifiedDate != DateTime.MinValue) cmd.Parameters.AddWithValue("@ModifiedDate", serialNumber.ModifiedDate);
                    if (serialNumber.ModelID != null) cmd.Parameters.AddWithValue("@ModelID", serialNumber.ModelID);
                    if (serialNumber.ModelName != null) cmd.Parameters.AddWithValue("@ModelName", serialNumber.ModelName);
                    if (serialNumber.Status != null) cmd.Parameters.AddWithValue("@Status", serialNumber.Status);
                    if (serialNumber.Type != null) cmd.Parameters.AddWithValue("@Type", serialNumber.Type);
                    if (serialNumber.Count >= 0) cmd.Parameters.AddWithValue("@Count", serialNumber.Count);
                    if (serialNumber.Description != null) cmd.Parameters.AddWithValue("@Description", serialNumber.Description);

                    int numAffected = cmd.ExecuteNonQuery();
                    if (numAffected == 0)
                    {
                        // no records affected
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message + "\n\n" + query, "Error : UpdateSerialNumberDB", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }

            return true;
        }

        /// <summary>
        /// Removes the row whose ID matches serialNumber.ID; no other field of the object is read.
        /// Returns false when no row matched or on error, and true otherwise, including when
        /// DbConnect returns false.
        /// </summary>
        public bool DeleteSerialNumberDB(SerialNumber serialNumber)
        {
            DB db = new DB();
            string query = "DELETE From SerialNumbers ";
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    query += "WHERE ID = @ID ";
                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    cmd.Parameters.AddWithValue("@ID", serialNumber.ID);
                    int numAffected = cmd.ExecuteNonQuery();
                    if (numAffected == 0)
                    {
                        // no records affected
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message + "\n\n" + query, "Error : DeleteSerialNumberDB", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }

            return true;
        }

        #endregion Data Access

        #region   Create Tables

        /// <summary>
        /// Builds only the column definitions, with no CREATE TABLE keyword or surrounding
        /// parentheses, and hands them to DBManager.CreateTableInDB along with the table name. The
        /// read, insert and update methods use these same column names, so renaming a column means
        /// changing it in all of them.
        /// </summary>
        public static bool CreateTable()
        {
            string query = string.Empty;
            // 1. SerialNumber Table
            try
            {
                query += "ID int IDENTITY(1,1) PRIMARY KEY ";
                // UNIQUE on SerialNumber makes inserting a duplicate number throw, which
                // AddSerialNumberDB turns into false. It also keeps the single-row lookup by
                // serial number unambiguous.
                query += ", SerialNumber nvarchar(100) UNIQUE ";
                query += ", CreatedDate datetime ";
                query += ", ActivatedDate datetime ";
                query += ", ModifiedDate datetime ";
                query += ", ModelID nvarchar(50) ";
                query += ", ModelName nvarchar(50) ";
                query += ", Status nvarchar(15) ";
                query += ", Type nvarchar(15) ";
                query += ", Count int ";
                query += ", Description ntext ";

                DBManager dbm = new DBManager();

                if (!dbm.CreateTableInDB("SerialNumbers", query))
                    return false;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (SerialNumbers)");
                return false;
            }

            return true;

        }

        /// <summary>
        /// Makes no database call and returns true.
        /// </summary>
        public static bool UpdateTable()
        {

            string query = string.Empty;
            // 1. SerialNumber Table

            return true;

        }

        #endregion   Create Tables

        #endregion   Methods

        public static string QueryGetAllSerialNumbers = "SELECT * FROM SerialNumbers ";
        public static string QueryGetSerialNumberByID = "SELECT * FROM SerialNumbers WHERE ID = @ID ";
        public static string QueryGetSerialNumberBySerialNumber = "SELECT * FROM SerialNumbers WHERE SerialNumber = @SerialNumber ";
        public static string QueryGetSerialNumberBySNStatus = "SELECT * FROM SerialNumbers WHERE SerialNumber = @SerialNumber AND Status = @Status";
        public static string QueryGetSerialNumberByStatus = "SELECT * FROM SerialNumbers WHERE Status = @Status";
    }
}
