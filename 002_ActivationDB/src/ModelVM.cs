/*
 * Gives a WPF view read and write access to rows of the Models table, holding the loaded rows in
 * ModelList and the current choice in SelectedModel and SelectedIndex for binding. Each row method
 * creates its own DB object, checks DbConnect, opens it, runs a SqlCommand on db.conn and calls
 * DbClose in a finally block. Reads go through GetModelListDB, which fills the typed
 * ActivationDataSet.Models table and copies each row into a new Model. Inserts and updates build
 * their column lists from whichever Model fields are set and pass every value as a parameter.
 * Failures are shown in a MessageBox; writes then return false, while reads rethrow to the caller.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ActivationDB
{
    public class ModelVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; the null check skips the call when no
        /// handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Data

        /// <summary>
        /// Both query strings are public, static and writable. GetModelListDB picks its
        /// parameterized path by comparing the query text to QueryGetModelByID, so changing either
        /// string changes which path a caller gets.
        /// </summary>
        public static string QueryGetAllModels  = "SELECT * FROM Models ";
        public static string QueryGetModelByID  = "SELECT * FROM Models WHERE ID = @ID ";

        private ObservableCollection<Model> modelList;
        public ObservableCollection<Model> ModelList
        {
            get { return modelList; }
            // Replacing the whole collection notifies bound views here; adds and removes inside
            // the collection are reported by the ObservableCollection itself.
            set
            {
                modelList = value;
                OnPropertyChanged("ModelList");
            }
        }
        
        private Model selectedModel;
        public Model SelectedModel
        {
            get { return selectedModel; }
            set
            {
                selectedModel = value;
                OnPropertyChanged("SelectedModel");
            }
        }

        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        #endregion Data


        #region functionality

        /// <summary>
        /// Builds a new list holding a Clone of each non-null item, so edits to the copies do not
        /// touch the source items. Null entries are skipped. Any exception, including a null
        /// sourceList failing in the foreach, is shown in a MessageBox, and the items cloned so far
        /// are returned.
        /// </summary>
        public ObservableCollection<Model> CloneList(ObservableCollection<Model> sourceList)
        {
            var clonedList = new ObservableCollection<Model>();

            try
            {
                Model clonedItem;

                foreach (var sourceItem in sourceList)
                {
                    if (sourceItem != null)
                    {
                        clonedItem = new Model();
                        clonedItem = sourceItem.Clone() as Model;
                        clonedList.Add(clonedItem);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return clonedList;
        }

        #endregion functionality


#region Model

        public ModelVM()
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : ModelVM()", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces ModelList with every row of Models. An exception from the read, already shown
        /// by GetModelListDB, becomes false, and the assignment never happens, so the previous
        /// ModelList stays in place.
        /// </summary>
        public bool LoadAllModelList()
        {
            try
            {
                ModelList = GetModelList(QueryGetAllModels);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the given query text without parameters. The 0 passed as ID only takes effect if
        /// the text equals QueryGetModelByID, in which case rows with ID 0 are looked up.
        /// </summary>
        public ObservableCollection<Model> GetModelList(string query)
        {
            return GetModelListDB(query, 0);
        }

        /// <summary>
        /// Returns the first row whose ID matches modelID, or null when none does. Database errors
        /// are not caught here; they reach the caller after GetModelListDB has shown them.
        /// </summary>
        public Model GetModelByID(object modelID)
        {
            Model model = null;
            ObservableCollection<Model> tempModelList = GetModelListDB(QueryGetModelByID, modelID);
            
            if (tempModelList.Count > 0)
            {
                model = tempModelList.First();
            }
            return model;
        }

        /// <summary>
        /// Shared reader for all lookups. When DbConnect returns false, nothing is queried and an
        /// empty list comes back, and the finally block still calls DbClose.
        /// </summary>
        private ObservableCollection<Model> GetModelListDB(string query, object someID = null)
        {
            DB db = new DB();
            ObservableCollection<Model> modelList = new ObservableCollection<Model>();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    SqlDataAdapter adapter = null;
                    ActivationDataSet activation = new ActivationDataSet();

                    // The choice is made by string equality. Only the exact QueryGetModelByID text
                    // gets @ID bound to someID; any other text runs as given, with no parameters.
                    if (query == QueryGetModelByID)
                    {
                        var cmd = new SqlCommand(QueryGetModelByID, db.conn);
                        cmd.Parameters.AddWithValue("@ID", someID);

                        adapter = new SqlDataAdapter(cmd);
                    }
                    else
                    {
                        adapter = new SqlDataAdapter(query, db.conn);
                    }

                    // Fill loads the result into the typed Models table of a fresh dataset, so
                    // each call starts with no rows left over from an earlier call.
                    adapter.Fill(activation.Models);
                    Model model;
                    foreach (DataRow row in activation.Models.Rows)
                    {
                        model = new Model();


                        // Each column is copied only when it is not DBNull, so a NULL column
                        // leaves the Model's default value for that property.
                        if (row[activation.Models.Columns["ID"]] != DBNull.Value)
                            model.ID = Convert.ToInt64(row[activation.Models.Columns["ID"]]);
                        if (row[activation.Models.Columns["Name"]] != DBNull.Value)
                            model.Name = Convert.ToString(row[activation.Models.Columns["Name"]]);
                        if (row[activation.Models.Columns["Code"]] != DBNull.Value)
                            model.Code = Convert.ToString(row[activation.Models.Columns["Code"]]);
                        if (row[activation.Models.Columns["Type"]] != DBNull.Value)
                            model.Type = Convert.ToString(row[activation.Models.Columns["Type"]]);
                        // AddedDate is tested through ToString instead of a DBNull check.
                        // DBNull.Value.ToString() is an empty string, so a NULL date is skipped in
                        // the same way.
                        if (!string.IsNullOrEmpty(row[activation.Models.Columns["AddedDate"]].ToString()))
                            model.AddedDate = Convert.ToDateTime(row[activation.Models.Columns["AddedDate"]]);
                        if (row[activation.Models.Columns["Status"]] != DBNull.Value)
                            model.Status = Convert.ToString(row[activation.Models.Columns["Status"]]);
                        if (row[activation.Models.Columns["Desc"]] != DBNull.Value)
                            model.Desc = Convert.ToString(row[activation.Models.Columns["Desc"]]);
            
                        modelList.Add(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failing query text is shown under the message. The exception is then
                // rethrown, so callers such as LoadAllModelList decide what to return.
                MessageBox.Show(ex.Message + "\n\n" + query, 
                                "Error : GetModelListDB", MessageBoxButton.OK, MessageBoxImage.Error);
                throw ex;
            }
            finally
            {
                db.DbClose();
            }
            return modelList;
        }

        /// <summary>
        /// Inserts the model using only the fields that are set, then reads the new row's ID back
        /// into model.ID. Returns false when DbConnect fails, when no row is inserted, or on any
        /// exception.
        /// </summary>
        public bool AddModelDB(Model model)
        {
            DB db = new DB();
            string query = "INSERT INTO Models ";

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    query += "( ";

                    // A null string field, or an AddedDate equal to default(DateTime), is left out
                    // of both the column list and the value list, so the table's own default or
                    // NULL applies. Every column after Name carries a leading comma.
                    if (model.Name != null)    query += "Name ";
                    if (model.Code != null)    query += ", Code ";
                    if (model.Type != null)    query += ", Type ";
                    if (model.AddedDate != default(DateTime)) query += ", AddedDate ";
                    if (model.Status != null) query += ", Status ";
                    // Desc is bracketed because DESC is an SQL keyword.
                    if (model.Desc != null) query += ", [Desc] ";

                    query += ") ";

                    query += "VALUES ";
                    query += "( ";

                    if (model.Name != null)    query += "@Name ";
                    if (model.Code != null)    query += ", @Code ";
                    if (model.Type != null)    query += ", @Type ";
                    if (model.AddedDate != default(DateTime)) query += ", @AddedDate ";
                    if (model.Status != null) query += ", @Status ";
                    if (model.Desc != null) query += ", @Desc ";

                    query += ") ";
                    // Removes the leading comma left when Name is null. For example, with only
                    // Code set, "( , Code ) VALUES ( , @Code ) " becomes "( Code ) VALUES ( @Code
                    // ) ". Replace changes both occurrences in one call.
                    query = query.Replace("( , ", "( ");

                    SqlCommand cmd = new SqlCommand(query, db.conn);

                    // Parameters are added under the same conditions as the columns, so every
                    // placeholder in the text has exactly one value.
                    if (model.Name != null)    cmd.Parameters.AddWithValue("@Name", model.Name);
                    if (model.Code != null)    cmd.Parameters.AddWithValue("@Code", model.Code);
                    if (model.Type != null)    cmd.Parameters.AddWithValue("@Type", model.Type);
                    if (model.AddedDate != default(DateTime)) cmd.Parameters.AddWithValue("@AddedDate", model.AddedDate);
                    if (model.Status != null) cmd.Parameters.AddWithValue("@Status", model.Status);
                    if (model.Desc != null) cmd.Parameters.AddWithValue("@Desc", model.Desc);

                    int n = cmd.ExecuteNonQuery();
                    if (n == 0) return false;

                    // Update IDs

                    string query2 = "SELECT ID FROM Models ";
                    // The new row is found again by Name and AddedDate, whichever of the two are
                    // set, joined with AND when both are present.
                    query2 += "WHERE ";
                    if (model.Name != null) query2 += "Name = @Name ";
                    if (model.Name != null && model.AddedDate != default(DateTime))
                        query2 += "AND ";
                    if (model.AddedDate != default(DateTime)) query2 += "AddedDate = @AddedDate ";

                    SqlCommand cmd2 = new SqlCommand(query2, db.conn);

                    if (model.Name != null) cmd2.Parameters.AddWithValue("@Name", model.Name);
                    if (model.AddedDate != default(DateTime)) cmd2.Parameters.AddWithValue("@AddedDate", model.AddedDate);
                    cmd2.ExecuteNonQuery();

                    SqlDataReader reader = cmd2.ExecuteReader();
                    // If several rows match, model.ID ends as the ID of the last row read. If none
                    // match, model.ID keeps its prior value.
                    while (reader.Read())
                    {
                        model.ID = Convert.ToInt64(reader["ID"]);
                    }
                }
                else return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : AddModelDB", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }
            return true;
        }

        /// <summary>
        /// Updates the row with model.ID, writing only the fields that are set. A null string or a
        /// default AddedDate leaves that column unchanged in the database. Returns false when no
        /// row has that ID or on an exception.
        /// </summary>
        public bool UpdateModelDB(Model model)
        {
            DB db = new DB();

            // 다음은 일반적인 UPDATE문입니다:
            // UPDATE <테이블명> SET <필드명1> = <수정값1>, <필드명2> = <수정값2>, ... , <필드명n> = <수정값n> [WHERE 조건];
            string query = "UPDATE Models ";

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    query += "SET ";

                    if (model.Name != null)    query += "Name = @Name ";
                    if (model.Code != null)    query += ", Code = @Code ";
                    if (model.Type != null)    query += ", Type = @Type ";
                    if (model.AddedDate != default(DateTime)) query += ", AddedDate = @AddedDate ";
                    if (model.Status != null) query += ", Status = @Status ";
                    if (model.Desc != null) query += ", [Desc] = @Desc ";
                    // Drops the leading comma when Name is null. For example, "SET , Code = @Code
                    // " becomes "SET Code = @Code ".
                    query = query.Replace("SET , ", "SET ");
                    query += "WHERE ID = @ID ";

                    SqlCommand cmd = new SqlCommand(query, db.conn);

                    // @ID is always bound, since the WHERE clause always uses it.
                    cmd.Parameters.AddWithValue("@ID", model.ID);

                    if (model.Name != null)    cmd.Parameters.AddWithValue("@Name", model.Name);
                    if (model.Code != null)    cmd.Parameters.AddWithValue("@Code", model.Code);
                    if (model.Type != null)    cmd.Parameters.AddWithValue("@Type", model.Type);
                    if (model.AddedDate != default(DateTime)) cmd.Parameters.AddWithValue("@AddedDate", model.AddedDate);
                    if (model.Status != null) cmd.Parameters.AddWithValue("@Status", model.Status);
                    if (model.Desc != null) cmd.Parameters.AddWithValue("@Desc", model.Desc);

                    int n = cmd.ExecuteNonQuery();
                    if (n == 0) return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : UpdateModelDB", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }
            return true;
        }

        /// <summary>
        /// Deletes the row with model.ID; only the ID is read from the model. Returns false when no
        /// row matched or on an exception.
        /// </summary>
        public bool DeleteModelDB(Model model)
        {
            DB db = new DB();

            string query = "DELETE From Models ";

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    query += "WHERE ID = @ID ";

                    SqlCommand cmd = new SqlCommand(query, db.conn);
                    cmd.Parameters.AddWithValue("@ID", model.ID);

                    int n = cmd.ExecuteNonQuery();
                    if (n == 0) return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : DeleteModelDB", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }
            return true;
        }

        ///////////////////////////////////////
        // CreateTable
        public static bool CreateTable()
        {
            // Builds the column definition list for a table named ActivateRecords and hands it to
            // DBManager.CreateTableInDB. A false result from that call, or any exception, gives
            // false.
            string query = string.Empty;

            try
            {
                // 실제 활성화 기록
                query += "ID int IDENTITY(1,1) PRIMARY KEY ";
                // The ID line above makes ID an identity key that starts at 1 and steps by 1. Name
                // is UNIQUE, so inserting a row with a Name that already exists fails.
                query += ", Name nvarchar(100) UNIQUE ";
                query += ", Code nvarchar(250) ";
                query += ", Type nvarchar(250) ";
                query += ", Status nvarchar(250) ";
                query += ", AddedDate datetime ";
                query += ", ExpireDate datetime ";
                query += ", ActivateType nvarchar(50) ";
                query += ", [Desc] ntext ";

                DBManager dbMgr = new DBManager();

                if (!dbMgr.CreateTableInDB("ActivateRecords", query)) return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (ActivateRecords)");
                return false;
            }

            return true;
        }

        ///////////////////////////////////////
        // UpdateTable
        public static bool UpdateTable()
        {
            return true;
        }

        #endregion Model

    }
}
