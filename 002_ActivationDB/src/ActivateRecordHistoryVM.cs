/*
 * Reads, inserts, updates and deletes rows of the ActivateRecordHistorys SQL Server table, and
 * exposes them to WPF bindings as an observable list with a selected item and a selected index,
 * each raising PropertyChanged when replaced. All reads go through GetActivateRecordHistoryListDB.
 * It opens a new DB connection, chooses a parameterized command by matching the query text against
 * the static query strings, fills a typed dataset and maps each row to an ActivateRecordHistory.
 * The write methods also open their own connection, build SQL naming only the fields that are set,
 * and close the connection in a finally block. Read errors are shown in a message box and
 * rethrown, while write errors are shown and returned as false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;

namespace ActivationDB
{
    /// <summary>
    /// Holds no database connection between calls, because each data method creates its own DB
    /// object; the only state kept on an instance is the bound list and the two selection values.
    /// </summary>
    public class ActivateRecordHistoryVM : INotifyPropertyChanged
    {
        #region [ Declaration ]

        #region [ Queries ]
        /// <summary>
        /// Unfiltered query used by LoadAllActivateRecordHistoryList; it matches neither
        /// parameterized query in GetActivateRecordHistoryListDB, so it runs as plain text with no
        /// parameters.
        /// </summary>
        public static string QueryGetAllActivateRecordHistorys =
            "SELECT * FROM ActivateRecordHistorys ";

        public static string QueryGetActivateRecordHistoryByID =
            "SELECT * FROM ActivateRecordHistorys " +
            "WHERE ID = @ID ";

        public static string QueryGetActivateRecordHistoryBySerialNumber =
            "SELECT * FROM ActivateRecordHistorys " +
            "WHERE SerialNumber = @SerialNumber ";
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, which must match the property name exactly
        /// or bindings listening for it won't refresh; with no subscribers the null check makes it
        /// a no-op.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Backing field that stays null until a list is loaded or assigned.
        /// </summary>
        ObservableCollection<ActivateRecordHistory> activateRecordHistoryList;
        public ObservableCollection<ActivateRecordHistory> ActivateRecordHistoryList
        {
            get
            {
                return this.activateRecordHistoryList;
            }
            set
            {
                // Only replacing the whole collection is announced here; items added to or removed
                // from the current collection are reported by the ObservableCollection itself.
                this.activateRecordHistoryList = value;
                this.OnPropertyChanged("ActivateRecordHistoryList");
            }
        }

        /// <summary>
        /// Nothing in this class assigns the selection, so it changes only through bindings or
        /// outside callers.
        /// </summary>
        ActivateRecordHistory selectedActivateRecordHistory;
        public ActivateRecordHistory SelectedActivateRecordHistory
        {
            get
            {
                return this.selectedActivateRecordHistory;
            }
            set
            {
                this.selectedActivateRecordHistory = value;
                this.OnPropertyChanged("SelectedActivateRecordHistory");
            }
        }

        /// <summary>
        /// Stored independently of SelectedActivateRecordHistory, and nothing here keeps the two
        /// consistent; it starts at 0.
        /// </summary>
        int selectedIndex;
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                this.selectedIndex = value;
                this.OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Builds a new collection of item clones so that edits to the copy don't reach the source
        /// items; null entries are skipped, so [A, null, B] gives [clone of A, clone of B].
        /// </summary>
        public ObservableCollection<ActivateRecordHistory> CloneList(ObservableCollection<ActivateRecordHistory> sourceList)
        {
            ObservableCollection<ActivateRecordHistory> newList = new ObservableCollection<ActivateRecordHistory>();

            try
            {
                ActivateRecordHistory eachObject;

                // Clone List Items
                foreach (ActivateRecordHistory eachItem in sourceList)
                {
                    if (eachItem != null)
                    {
                        eachObject = new ActivateRecordHistory();
                        eachObject = eachItem.Clone() as ActivateRecordHistory;
                        newList.Add(eachObject);
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, such as a null sourceList, the error is shown and the items
                // cloned so far are returned instead of throwing.
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return newList;
        }
        #endregion [ Declaration ]

        #region [ Constructor ]
        /// <summary>
        /// Does no set-up; the list stays null until LoadAllActivateRecordHistoryList runs or a
        /// caller assigns it.
        /// </summary>
        public ActivateRecordHistoryVM()
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : ActivateRecordHistoryVM()", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion [ Constructor ]

        #region [ Methode : LoadAllActivateRecordHistoryList ]
        /// <summary>
        /// Replaces ActivateRecordHistoryList with every row of the table and returns true; on any
        /// failure it returns false and keeps the previous list. By then the user has already seen
        /// the error box from GetActivateRecordHistoryListDB.
        /// </summary>
        public bool LoadAllActivateRecordHistoryList()
        {
            try
            {
                ActivateRecordHistoryList = GetActivateRecordHistoryList(QueryGetAllActivateRecordHistorys);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion [ Methode : LoadAllActivateRecordHistoryList ]

        #region [ Methode : GetActivateRecordHistoryList ]
        /// <summary>
        /// Passes 0 as the parameter value, which reaches the database only when the query is one
        /// of the two parameterized static queries; for example, passing
        /// QueryGetActivateRecordHistoryByID here looks up ID 0.
        /// </summary>
        public ObservableCollection<ActivateRecordHistory> GetActivateRecordHistoryList(string query)
        {
            return GetActivateRecordHistoryListDB(query, 0);
        }
        #endregion [ Methode : GetActivateRecordHistoryList ]

        #region [ Methode : GetActivateRecordHistoryByID ]
        /// <summary>
        /// Returns the first row whose ID equals the argument, or null if none matches; exceptions
        /// from the read reach the caller after the error box is shown.
        /// </summary>
        public ActivateRecordHistory GetActivateRecordHistoryByID(object activateRecordHistoryID)
        {
            ActivateRecordHistory activateRecordHistory = null;
            ObservableCollection<ActivateRecordHistory> list
                = GetActivateRecordHistoryListDB(QueryGetActivateRecordHistoryByID, activateRecordHistoryID);

            if (list.Count > 0)
            {
                activateRecordHistory = list.First();
            }

            return activateRecordHistory;
        }
        #endregion [ Methode : GetActivateRecordHistoryByID ]

        #region [ Methode : GetActivateRecordHistoryBySerialNumber ]
        /// <summary>
        /// Returns the first record with this serial number, or null if none has it; when several
        /// rows share it, the database decides which comes first because the query has no ORDER BY.
        /// </summary>
        public ActivateRecordHistory GetActivateRecordHistoryBySerialNumber(string serialNumber)
        {
            ActivateRecordHistory activateRecordHistory = null;
            ObservableCollection<ActivateRecordHistory> list
                = GetActivateRecordHistoryListDB(QueryGetActivateRecordHistoryBySerialNumber, serialNumber);

            if (list.Count > 0)
            {
                activateRecordHistory = list.First();
            }

            return activateRecordHistory;
        }
        #endregion [ Methode : GetActivateRecordHistoryBySerialNumber ]

        #region [ Methode : GetActivateRecordHistoryListDB ]
        /// <summary>
        /// Shared reader for every lookup: it opens a fresh connection, picks the command by
        /// comparing the query text, fills the typed dataset table and converts each row. If
        /// DbConnect returns false, nothing runs and an empty collection is returned.
        /// </summary>
        private ObservableCollection<ActivateRecordHistory> GetActivateRecordHistoryListDB(string query, object someID = null)
        {
            #region [ Prepare Fail Safe ]
            // Created before the try so that the finally block can close it on every path,
            // including after an exception.
            DB myConnection = new DB();
            // Comes back empty when the connection can't be made or when no rows match.
            ObservableCollection<ActivateRecordHistory> activaterecordhistoryList = new ObservableCollection<ActivateRecordHistory>();
            #endregion [ Prepare Fail Safe ]

            try
            {
                #region [ Open Connection]
                if (myConnection.DbConnect())
                {
                    // DB is now connected
                    myConnection.DbOpen();  // Open Database
                    #endregion [ Open Connection]

                    // Execute Command
                    SqlDataAdapter myAdapter = null;
                    ActivationDataSet myDataSet = new ActivationDataSet();

                    // String == compares contents, so a caller's own string with the same text
                    // also takes this branch.
                    if (query == QueryGetActivateRecordHistoryByID)
                    {
                        SqlCommand myCommand = new SqlCommand(QueryGetActivateRecordHistoryByID, myConnection.conn);
                        // AddWithValue infers the SQL parameter type from the runtime type of
                        // someID.
                        myCommand.Parameters.AddWithValue("@ID", someID);
                        myAdapter = new SqlDataAdapter(myCommand);
                    }
                    else if (query == QueryGetActivateRecordHistoryBySerialNumber)
                    {
                        SqlCommand myCommand = new SqlCommand(QueryGetActivateRecordHistoryBySerialNumber, myConnection.conn);
                        myCommand.Parameters.AddWithValue("@SerialNumber", someID);
                        myAdapter = new SqlDataAdapter(myCommand);
                    }
                    else
                    {
                        // Any other text runs exactly as given, with no parameters bound.
                        myAdapter = new SqlDataAdapter(query, myConnection.conn);
                    }

                    // Fill Data
                    myAdapter.Fill(myDataSet.ActivateRecordHistorys);

                    // Translate Data to List
                    ActivateRecordHistory eachActivateRecordHistory;
                    // Each column is copied only when it isn't DBNull, so a NULL column leaves
                    // that property as the new object set it; IDs are widened to long and
                    // RemainCount narrowed to int by Convert.
                    foreach (DataRow dataRow in myDataSet.ActivateRecordHistorys.Rows)
                    {
                        eachActivateRecordHistory = new ActivateRecordHistory();
                        // Get each column
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["ID"]] != DBNull.Value)
                            eachActivateRecordHistory.ID = Convert.ToInt64(dataRow[myDataSet.ActivateRecordHistorys.Columns["ID"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["SerialNumber"]] != DBNull.Value)
                            eachActivateRecordHistory.SerialNumber = Convert.ToString(dataRow[myDataSet.ActivateRecordHistorys.Columns["SerialNumber"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["ProcessorID"]] != DBNull.Value)
                            eachActivateRecordHistory.ProcessorID = Convert.ToString(dataRow[myDataSet.ActivateRecordHistorys.Columns["ProcessorID"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["BaseboardSN"]] != DBNull.Value)
                            eachActivateRecordHistory.BaseboardSN = Convert.ToString(dataRow[myDataSet.ActivateRecordHistorys.Columns["BaseboardSN"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["MacAddr"]] != DBNull.Value)
                            eachActivateRecordHistory.MacAddr = Convert.ToString(dataRow[myDataSet.ActivateRecordHistorys.Columns["MacAddr"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["Version"]] != DBNull.Value)
                            eachActivateRecordHistory.Version = Convert.ToString(dataRow[myDataSet.ActivateRecordHistorys.Columns["Version"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["Status"]] != DBNull.Value)
                            eachActivateRecordHistory.Status = Convert.ToString(dataRow[myDataSet.ActivateRecordHistorys.Columns["Status"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["RemainCount"]] != DBNull.Value)
                            eachActivateRecordHistory.RemainCount = Convert.ToInt32(dataRow[myDataSet.ActivateRecordHistorys.Columns["RemainCount"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["ActivatedDate"]] != DBNull.Value)
                            eachActivateRecordHistory.ActivatedDate = Convert.ToDateTime(dataRow[myDataSet.ActivateRecordHistorys.Columns["ActivatedDate"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["AddedDate"]] != DBNull.Value)
                            eachActivateRecordHistory.AddedDate = Convert.ToDateTime(dataRow[myDataSet.ActivateRecordHistorys.Columns["AddedDate"]]);
                        if (dataRow[myDataSet.ActivateRecordHistorys.Columns["Description"]] != DBNull.Value)
                            eachActivateRecordHistory.Description = Convert.ToString(dataRow[myDataSet.ActivateRecordHistorys.Columns["Description"]]);

                        // Add To List
                        activaterecordhistoryList.Add(eachActivateRecordHistory);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the error together with the query text and then rethrows, so callers get
                // both the message box and the exception; the finally block still closes the
                // connection.
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : GetActivateRecordHistoryListDB", MessageBoxButton.OK, MessageBoxImage.Error);
                throw ex;
            }
            finally
            {
                // Runs after a normal return and after the rethrow alike.
                myConnection.DbClose();
            }
            return activaterecordhistoryList;
        }
        #endregion [ Methode : GetActivateRecordHistoryListDB ]

        #region [ Methode : AddActivateRecordHistoryDB ]
        /// <summary>
        /// Inserts one row holding only the fields that are set, then reads the generated ID back
        /// into the passed object. Strings count as set when non-null and dates when not
        /// DateTime.MinValue. RemainCount is always written, so a 0 is stored as 0 rather than
        /// NULL.
        /// </summary>
        public bool AddActivateRecordHistoryDB(ActivateRecordHistory activateRecordHistory)
        {
            DB myConnection = new DB();
            // Declared outside the try so the error box can show the query as far as it was built,
            // or the follow-up SELECT if that step failed.
            string query = "INSERT INTO ActivateRecordHistorys ";

            try
            {
                #region [ Open Connection]
                if (myConnection.DbConnect())
                {
                    // DB is now connected
                    myConnection.DbOpen();  // Open Database
                    #endregion [ Open Connection]

                    // Query
                    query += "( ";
                    // Every column after the first gets a leading comma, so a null SerialNumber
                    // leaves '( , ' at the start, which the Replace below repairs.
                    if (activateRecordHistory.SerialNumber != null)
                        query += "SerialNumber ";
                    if (activateRecordHistory.ProcessorID != null)
                        query += ", ProcessorID ";
                    if (activateRecordHistory.BaseboardSN != null)
                        query += ", BaseboardSN ";
                    if (activateRecordHistory.MacAddr != null)
                        query += ", MacAddr ";
                    if (activateRecordHistory.Version != null)
                        query += ", Version ";
                    if (activateRecordHistory.Status != null)
                        query += ", Status ";
                    // Always present, so the column list is never empty.
                    query += ", RemainCount ";
                    if (activateRecordHistory.ActivatedDate != DateTime.MinValue)
                        query += ", ActivatedDate ";
                    if (activateRecordHistory.AddedDate != DateTime.MinValue)
                        query += ", AddedDate ";
                    if (activateRecordHistory.Description != null)
                        query += ", Description ";
                    query += ") ";
                    query += "VALUES ";
                    query += "( ";
                    // Placeholders use the same conditions and order as the column names above;
                    // changing one list without the other pairs values with the wrong columns.
                    if (activateRecordHistory.SerialNumber != null)
                        query += "@SerialNumber ";
                    if (activateRecordHistory.ProcessorID != null)
                        query += ", @ProcessorID ";
                    if (activateRecordHistory.BaseboardSN != null)
                        query += ", @BaseboardSN ";
                    if (activateRecordHistory.MacAddr != null)
                        query += ", @MacAddr ";
                    if (activateRecordHistory.Version != null)
                        query += ", @Version ";
                    if (activateRecordHistory.Status != null)
                        query += ", @Status ";
                    query += ", @RemainCount ";
                    if (activateRecordHistory.ActivatedDate != DateTime.MinValue)
                        query += ", @ActivatedDate ";
                    if (activateRecordHistory.AddedDate != DateTime.MinValue)
                        query += ", @AddedDate ";
                    if (activateRecordHistory.Description != null)
                        query += ", @Description ";
                    query += ") ";
                    // Example: with only Status set and RemainCount 3, the text is '( , Status ,
                    // RemainCount ) VALUES ( , @Status , @RemainCount ) ', and Replace turns both
                    // occurrences of '( , ' into '( '.
                    query = query.Replace("( , ", "( ");

                    // Execute Command
                    SqlCommand myCommand = new SqlCommand(query, myConnection.conn);
                    // Parameter Value
                    if (activateRecordHistory.SerialNumber != null)
                        myCommand.Parameters.AddWithValue("@SerialNumber", activateRecordHistory.SerialNumber);
                    // Values are added under the same conditions as their placeholders, because a
                    // placeholder in the text with no added value makes the command fail.
                    if (activateRecordHistory.ProcessorID != null)
                        myCommand.Parameters.AddWithValue("@ProcessorID", activateRecordHistory.ProcessorID);
                    if (activateRecordHistory.BaseboardSN != null)
                        myCommand.Parameters.AddWithValue("@BaseboardSN", activateRecordHistory.BaseboardSN);
                    if (activateRecordHistory.MacAddr != null)
                        myCommand.Parameters.AddWithValue("@MacAddr", activateRecordHistory.MacAddr);
                    if (activateRecordHistory.Version != null)
                        myCommand.Parameters.AddWithValue("@Version", activateRecordHistory.Version);
                    if (activateRecordHistory.Status != null)
                        myCommand.Parameters.AddWithValue("@Status", activateRecordHistory.Status);
                    myCommand.Parameters.AddWithValue("@RemainCount", activateRecordHistory.RemainCount);
                    if (activateRecordHistory.ActivatedDate != DateTime.MinValue)
                        myCommand.Parameters.AddWithValue("@ActivatedDate", activateRecordHistory.ActivatedDate);
                    if (activateRecordHistory.AddedDate != DateTime.MinValue)
                        myCommand.Parameters.AddWithValue("@AddedDate", activateRecordHistory.AddedDate);
                    if (activateRecordHistory.Description != null)
                        myCommand.Parameters.AddWithValue("@Description", activateRecordHistory.Description);

                    // Results
                    int rows = myCommand.ExecuteNonQuery();
                    // Zero inserted rows counts as failure; the finally block still closes the
                    // connection.
                    if (rows == 0)
                        return false;

                    #region [ Get New ID ]
                    // The new row's ID is found by matching SerialNumber and AddedDate rather than
                    // by asking the server for the identity value, so both values need to be set
                    // for the match to be narrow.
                    query = "SELECT ID FROM ActivateRecordHistorys ";
                    query += "WHERE ";
                    if (activateRecordHistory.SerialNumber != null)
                        query += "SerialNumber = @SerialNumber ";
                    if (activateRecordHistory.AddedDate != DateTime.MinValue)
                        query += "AND AddedDate = @AddedDate ";

                    myCommand = new SqlCommand(query, myConnection.conn);
                    // Parameter Value
                    if (activateRecordHistory.SerialNumber != null)
                        myCommand.Parameters.AddWithValue("@SerialNumber", activateRecordHistory.SerialNumber);
                    if (activateRecordHistory.AddedDate != DateTime.MinValue)
                        myCommand.Parameters.AddWithValue("@AddedDate", activateRecordHistory.AddedDate);

                    // Results
                    myCommand.ExecuteNonQuery();

                    // If several rows match, the loop overwrites ID each time and the last row
                    // read wins; with no match, ID keeps the value it had before.
                    SqlDataReader reader = myCommand.ExecuteReader();
                    while (reader.Read())
                    {
                        activateRecordHistory.ID = Convert.ToInt64(reader["ID"]);
                    } // while
                    #endregion [ Get New ID ]
                }
            } // try
            catch (Exception ex)
            {
                // Any exception returns false; if it came after the INSERT, the inserted row stays
                // in the table.
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : AddActivateRecordHistoryDB", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            } // catch
            finally
            {
                myConnection.DbClose();
            }
            return true;
        }
        #endregion [ Methode : AddActivateRecordHistoryDB ]

        #region [ Methode : UpdateActivateRecordHistoryDB ]
        /// <summary>
        /// Writes the set fields to the row with the object's ID. Null strings and MinValue dates
        /// are left out of SET, so those columns keep their stored values instead of being cleared,
        /// while RemainCount is always written.
        /// </summary>
        public bool UpdateActivateRecordHistoryDB(ActivateRecordHistory activateRecordHistory)
        {
            DB myConnection = new DB();
            string query = "UPDATE ActivateRecordHistorys ";

            try
            {
                #region [ Open Connection]
                if (myConnection.DbConnect())
                {
                    // DB is now connected
                    myConnection.DbOpen();  // Open Database
                    #endregion [ Open Connection]

                    // Query
                    query += "SET ";
                    // As in the insert, every SET item after the first begins with ', ', and the
                    // Replace below removes the stray comma when SerialNumber is null.
                    if (activateRecordHistory.SerialNumber != null)
                        query += "SerialNumber = @SerialNumber ";
                    if (activateRecordHistory.ProcessorID != null)
                        query += ", ProcessorID = @ProcessorID ";
                    if (activateRecordHistory.BaseboardSN != null)
                        query += ", BaseboardSN = @BaseboardSN ";
                    if (activateRecordHistory.MacAddr != null)
                        query += ", MacAddr = @MacAddr ";
                    if (activateRecordHistory.Version != null)
                        query += ", Version = @Version ";
                    if (activateRecordHistory.Status != null)
                        query += ", Status = @Status ";
                    query += ", RemainCount = @RemainCount ";
                    if (activateRecordHistory.ActivatedDate != DateTime.MinValue)
                        query += ", ActivatedDate = @ActivatedDate ";
                    if (activateRecordHistory.AddedDate != DateTime.MinValue)
                        query += ", AddedDate = @AddedDate ";
                    if (activateRecordHistory.Description != null)
                        query += ", Description = @Description ";
                    // Must run before WHERE is appended. Example: with only Version set, 'SET ,
                    // Version = @Version , RemainCount = @RemainCount ' becomes 'SET Version =
                    // @Version , RemainCount = @RemainCount '.
                    query = query.Replace("SET , ", "SET ");
                    query += "WHERE ID = @ID ";

                    // Execute Command
                    SqlCommand myCommand = new SqlCommand(query, myConnection.conn);
                    // Parameter Value
                    if (activateRecordHistory.SerialNumber != null)
                        myCommand.Parameters.AddWithValue("@SerialNumber", activateRecordHistory.SerialNumber);
                    if (activateRecordHistory.ProcessorID != null)
                        myCommand.Parameters.AddWithValue("@ProcessorID", activateRecordHistory.ProcessorID);
                    if (activateRecordHistory.BaseboardSN != null)
                        myCommand.Parameters.AddWithValue("@BaseboardSN", activateRecordHistory.BaseboardSN);
                    if (activateRecordHistory.MacAddr != null)
                        myCommand.Parameters.AddWithValue("@MacAddr", activateRecordHistory.MacAddr);
                    if (activateRecordHistory.Version != null)
                        myCommand.Parameters.AddWithValue("@Version", activateRecordHistory.Version);
                    if (activateRecordHistory.Status != null)
                        myCommand.Parameters.AddWithValue("@Status", activateRecordHistory.Status);
                    myCommand.Parameters.AddWithValue("@RemainCount", activateRecordHistory.RemainCount);
                    if (activateRecordHistory.ActivatedDate != DateTime.MinValue)
                        myCommand.Parameters.AddWithValue("@ActivatedDate", activateRecordHistory.ActivatedDate);
                    if (activateRecordHistory.AddedDate != DateTime.MinValue)
                        myCommand.Parameters.AddWithValue("@AddedDate", activateRecordHistory.AddedDate);
                    if (activateRecordHistory.Description != null)
                        myCommand.Parameters.AddWithValue("@Description", activateRecordHistory.Description);
                    // ID selects the row; an ID that no row has changes 0 rows, and the method
                    // then returns false.
                    myCommand.Parameters.AddWithValue("@ID", activateRecordHistory.ID);

                    // Results
                    int rows = myCommand.ExecuteNonQuery();
                    if (rows == 0)
                        return false;
                }
            } // try
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : UpdateActivateRecordHistoryDB", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            } // catch
            finally
            {
                myConnection.DbClose();
            }
            return true;
        }
        #endregion [ Methode : UpdateActivateRecordHistoryDB ]

        #region [ Methode : DeleteActivateRecordHistoryDB ]
        /// <summary>
        /// Deletes the row whose ID matches the object's ID, reading no other field; returns false
        /// when no row had that ID or when an error occurs.
        /// </summary>
        public bool DeleteActivateRecordHistoryDB(ActivateRecordHistory activateRecordHistory)
        {
            DB myConnection = new DB();
            string query = "DELETE From ActivateRecordHistorys ";

            try
            {
                #region [ Open Connection]
                if (myConnection.DbConnect())
                {
                    // DB is now connected
                    myConnection.DbOpen();  // Open Database
                    #endregion [ Open Connection]

                    // Query
                    query += "WHERE ID = @ID ";

                    // Execute Command
                    SqlCommand myCommand = new SqlCommand(query, myConnection.conn);
                    // Parameter Value                    
                    myCommand.Parameters.AddWithValue("@ID", activateRecordHistory.ID);

                    // Results
                    int rows = myCommand.ExecuteNonQuery();
                    if (rows == 0)
                        return false;
                }
            } // try
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : DeleteActivateRecordHistoryDB", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            } // catch
            finally
            {
                myConnection.DbClose();
            }
            return true;
        }
        #endregion [ Methode : DeleteActivateRecordHistoryDB ]

        #region [ Methode : CreateTable ]
        /// <summary>
        /// Builds the column definitions without CREATE TABLE or parentheses and hands them with
        /// the table name to DBManager.CreateTableInDB; a false result from it and any exception
        /// both give false.
        /// </summary>
        public static bool CreateTable()
        {
            string query = string.Empty;
            try
            {
                // IDENTITY(1,1) makes the server assign IDs starting at 1 and rising by 1, which
                // is why the insert never supplies ID.
                query += "ID int IDENTITY(1,1) PRIMARY KEY ";
                // nvarchar(100) caps these strings at 100 characters, so longer values from the
                // insert or update are rejected by the server.
                query += ", SerialNumber nvarchar(100) ";
                query += ", ProcessorID nvarchar(100) ";
                query += ", BaseboardSN nvarchar(100) ";
                query += ", MacAddr nvarchar(100) ";
                query += ", Version nvarchar(100) ";
                query += ", Status nvarchar(100) ";
                query += ", RemainCount int ";
                // Both dates are nullable datetime columns; the write methods leave them out when
                // the object holds DateTime.MinValue.
                query += ", ActivatedDate datetime ";
                query += ", AddedDate datetime ";
                query += ", Description ntext ";

                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("ActivateRecordHistorys", query))
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (ActivateRecordHistorys)");
                return false;
            }
            return true;
        }
        #endregion [ Methode : CreateTable ]

        #region [ Methode : UpdateTable ]
        /// <summary>
        /// Returns true without touching the database, so callers always see success.
        /// </summary>
        public static bool UpdateTable()
        {
            return true;
        }
        #endregion [ Methode : UpdateTable ]
    } // Class ActivateRecordHistoryVM
} // namespace
