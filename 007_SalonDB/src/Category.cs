/*
 * Stores categories in a local SQL Server table and in a per-store MySQL cloud table, and moves
 * them between the two. Local reads and writes go through the DB helper and build SQL text with
 * EscapeSql. The cloud methods reset the shared MySQL connection singleton, point it at the cloud
 * database and mostly keep it in dbCon for the helper calls that follow. Each cloud row has a
 * SyncStatus: SyncCloudDB pushes local values, or pulls rows marked 0, and stamps 9 afterwards.
 * New cloud categories go through GetCategoryInfoFromCloud, then SyncCloudDBToLocal, then
 * updateCloudCategoryID, because each step fills ids that the next one reads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data.SqlClient;
using System.Collections;
using System.Globalization;

using SalonDB.Model;
using MySql.Data.MySqlClient;
using System.Data;

namespace SalonDB
{
    /// <summary>
    /// An instance is both one category record and the object whose methods load, save and sync
    /// categories. The read and sync methods overwrite this instance's own fields while they work,
    /// so a record used to call them ends up holding the last row processed instead of its own
    /// values.
    /// </summary>
    public class Category
    {
        /// <summary>
        /// Taken from the shared MySQL singleton when the object is built. GetCategoryInfoFromCloud
        /// and SyncCloudDB replace it with a fresh instance aimed at the cloud database.
        /// updateCloudCategoryInfo, updateCloudCategorySyncStatus and insertCloudCategoryInfo use
        /// whatever it holds at that moment, and they only run their command when IsConnect returns
        /// true.
        /// </summary>
        private SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();

        /// <summary>
        /// Local id from the identity column. In the cloud table it is also the Category_ID key,
        /// always matched together with the host store code.
        /// </summary>
        private int category_id;
        /// <summary>
        /// Set by SyncCloudDBToLocal to the id an item carried before its local insert, so
        /// updateCloudCategoryID can find Services rows that still refer to that earlier id.
        /// </summary>
        private int categoryTemp_id;
        /// <summary>
        /// The cloud table's own ID column, filled only by GetCategoryInfoFromCloud.
        /// updateCloudCategoryID uses it to address the cloud row.
        /// </summary>
        private int cloud_id;
        private string category_name;
        private string category_image;
        private int parent_id;
        private string parent_category_name;
        /// <summary>
        /// Becomes -1 after categoryValue_Clear, and stays -1 when the local column is NULL.
        /// </summary>
        private int sort_order;
        /// <summary>
        /// Dates are written and matched as invariant "s" text, precise to whole seconds. Rows are
        /// found again by this text after an insert.
        /// </summary>
        private DateTime date_added;
        private DateTime last_modified;
        /// <summary>
        /// CreateTable gives this column a width of one character. The code reads and writes it
        /// only as text.
        /// </summary>
        private string category_status;
        private string category_description;
        private string parent_name;

        private string category_backgroundcolor;
        private string category_fontcolor;

        #region [Properties]
        public int Category_id
        {
            get { return category_id; }
            set { category_id = value; }
        }

        public int CategoryTemp_id
        {
            get { return categoryTemp_id; }
            set { categoryTemp_id = value; }
        }

        public int Cloud_id
        {
            get { return cloud_id; }
            set { cloud_id = value; }
        }

        public string Category_name
        {
            get { return category_name; }
            set { category_name = value; }
        }

        public string Category_image
        {
            get { return category_image; }
            set { category_image = value; }
        }

        public int Parent_id
        {
            get { return parent_id; }
            set { parent_id = value; }
        }


        /// <summary>
        /// Top-level categories have parent_id 0, so they show the fixed label whatever name is
        /// stored. A cleared record (parent_id -1), or any other id, shows the stored name.
        /// </summary>
        public string Parent_category_name
        {
            get
            {
                if (parent_id == 0)
                    return "Parent Category";
                else
                    return parent_category_name;
            }
            set { parent_category_name = value; }
        }

        public int Sort_order
        {
            get { return sort_order; }
            set { sort_order = value; }
        }

        public DateTime Date_added
        {
            get { return date_added; }
            set { date_added = value; }
        }

        public DateTime Last_modified
        {
            get { return last_modified; }
            set { last_modified = value; }
        }

        public string Category_status
        {
            get { return category_status; }
            set { category_status = value; }
        }

        public string Category_description
        {
            get { return category_description; }
            set { category_description = value; }
        }

        public string Parent_name
        {
            get { return parent_name; }
            set { parent_name = value; }
        }

        public string Category_backgroundcolor
        {
            get { return category_backgroundcolor; }
            set { category_backgroundcolor = value; }
        }

        public string Category_fontcolor
        {
            get { return category_fontcolor; }
            set { category_fontcolor = value; }
        }

        #endregion

        /// <summary>
        /// Makes text fit inside a single-quoted SQL literal by doubling each apostrophe, so Men's
        /// becomes Men''s. Null becomes an empty string, so a null field is stored as '' rather
        /// than NULL.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Resets the per-row fields before GetCategoryInfo fills them, so a NULL sort order or
        /// date leaves a sentinel instead of the previous row's value. Ids and sort order become
        /// -1, text becomes empty, the image becomes null, and dates become DateTime.MinValue,
        /// which Convert.ToDateTime returns for null. cloud_id, categoryTemp_id and parent_name
        /// keep their values.
        /// </summary>
        private void categoryValue_Clear()
        {
            category_id = -1;
            category_name = string.Empty;
            category_image = null;
            parent_id = -1;
            parent_category_name = string.Empty;
            sort_order = -1;
            date_added = Convert.ToDateTime(null);
            last_modified = Convert.ToDateTime(null);
            category_status = string.Empty;
            category_description = string.Empty;

            category_backgroundcolor = string.Empty;
            category_fontcolor = string.Empty;			
        }

        public bool GetCategoryInfo(List<Category> categoryList)
        {
            bool blnResult = false;
            // The list is emptied first, so after a failure the caller gets an empty or partly
            // filled list, never its old contents.
            categoryList.Clear();

            SqlDataReader dataReader;
            DB db = new DB();
            try
            {
                
                #region [SELECT Category TABLE]
                // When DbConnect returns false, nothing is read and the method returns false
                // without showing a message.
                if (db.DbConnect())
                {
                    db.DbOpen();

                    db.DbCommand("SELECT * FROM categories");
                    dataReader = db.DbExecuteReader();

                    // Each row is loaded into this instance's fields and then copied into a new
                    // Category, so after the loop this object holds the values of the last row
                    // read.
                    while (dataReader.Read())
                    {
                        categoryValue_Clear();

                        // category_id and parent_id are converted without a DBNull check. A NULL
                        // in either makes Convert.ToInt32 throw, which lands in the catch and
                        // returns false.
                        category_id = Convert.ToInt32(dataReader["category_id"]);
                        category_name = dataReader["category_name"].ToString();
                        parent_id = Convert.ToInt32(dataReader["parent_id"]);
                        parent_category_name = dataReader["parent_category_name"].ToString();
                        // Nullable columns are read only when they hold a value; otherwise the
                        // sentinels from categoryValue_Clear remain, so a NULL sort_order gives
                        // -1.
                        if (dataReader["sort_order"] != DBNull.Value)
                            sort_order = Convert.ToInt32(dataReader["sort_order"]);
                        if (dataReader["date_added"] != DBNull.Value)
                            date_added = Convert.ToDateTime(dataReader["date_added"]);
                        if (dataReader["last_modified"] != DBNull.Value)
                            last_modified = Convert.ToDateTime(dataReader["last_modified"]);
                        category_status = dataReader["category_status"].ToString();
                        category_description = dataReader["category_description"].ToString();

                        category_backgroundcolor = dataReader["category_backgroundcolor"].ToString();
                        category_fontcolor = dataReader["category_fontcolor"].ToString();

                        // category_image is copied from the cleared field, so every record in the
                        // list has a null image. cloud_id and categoryTemp_id are not copied and
                        // stay 0.
                        categoryList.Add(new Category
                        {
                            category_id = category_id,
                            category_name = category_name,
                            category_image = category_image,
                            parent_id = parent_id,
                            parent_category_name = parent_category_name,
                            sort_order = sort_order,
                            date_added = date_added,
                            last_modified = last_modified,
                            category_status = category_status,
                            category_description = category_description,

                            category_backgroundcolor = category_backgroundcolor,
                            category_fontcolor = category_fontcolor,
                        });
                    }
                    dataReader.Close();

                    blnResult = true;
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Errors are shown to the user here and turned into a false result; callers only
                // see the boolean.
                System.Windows.MessageBox.Show(ex.Message, "Get Category Information", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                // Runs on success, on failure and after an exception alike.
                db.DbClose();
            }


            return blnResult;
        }

        /// <summary>
        /// Appends to categoryList, without clearing it, the cloud rows of this store that have the
        /// given sync status. Returns true whenever no exception occurs, including when IsConnect
        /// fails and nothing is read.
        /// </summary>
        public bool GetCategoryInfoFromCloud(List<Category> categoryList, int parSyncStatus)
        {
            bool blnResult = false;

            try
            {
                #region [Select Category DB From Clold]
                // The singleton is reset and recreated so that the next connection opens against
                // the cloud database name set below. The new instance is kept in dbCon for the
                // cloud update helpers that SyncCloudDB calls later.
                SalonDB.Model.MysqlConnection.SetInstanceToNull();
                dbCon = SalonDB.Model.MysqlConnection.Instance();
                dbCon.DatabaseName = "evsarel_nailreport";
                if (dbCon.IsConnect())
                {
                    // The store code and sync status are numbers placed directly in the SQL text,
                    // so only rows of this store in the requested state come back.
                    string query = "SELECT ID, Category_ID, SyncStatus, CategoryName, ParentID, ParentCategoryName, SortOrder, Status, Description, Category_ID FROM Categories " +
                                         "WHERE STORECODE = " + SalonDB.Global.HostStoreCode + " AND SyncStatus = " + parSyncStatus;

                    //Create Command
                    MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                    DataTable dataTable = new DataTable();

                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    // Fill reads the whole result into memory, so the rows can be walked by index
                    // once the command is done.
                    da.Fill(dataTable);

                    if (dataTable != null)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            for (int i = 0; i < dataTable.Rows.Count; i++)
                            {
                                // Values are staged in this instance before being copied, so after
                                // the loop they hold the last cloud row.
                                category_name = dataTable.Rows[i]["CategoryName"].ToString();
                                parent_id = Convert.ToInt32(dataTable.Rows[i]["ParentID"]);
                                parent_category_name = dataTable.Rows[i]["ParentCategoryName"].ToString();
                                sort_order = Convert.ToInt32(dataTable.Rows[i]["SortOrder"]);
                                category_status = dataTable.Rows[i]["Status"].ToString();
                                category_description = dataTable.Rows[i]["Description"].ToString();
                                // The cloud's own timestamps are not read. last_modified becomes
                                // the local time of the pull, and date_added is whatever this
                                // instance already held; SyncCloudDBToLocal replaces both before
                                // inserting.
                                last_modified = DateTime.Now;
                                category_id = Convert.ToInt32(dataTable.Rows[i]["Category_ID"]);
                                // ID is the cloud row key and is separate from Category_ID. Both
                                // are kept so updateCloudCategoryID can later point this cloud row
                                // at the new local id.
                                cloud_id = Convert.ToInt32(dataTable.Rows[i]["ID"]);

                                // Colors are not selected from the cloud, so the copies carry null
                                // colors, which EscapeSql turns into empty strings when
                                // SyncCloudDBToLocal inserts them.
                                categoryList.Add(new Category
                                {
                                    cloud_id = cloud_id,
                                    category_id = category_id,
                                    category_name = category_name,
                                    parent_id = parent_id,
                                    parent_category_name = parent_category_name,
                                    sort_order = sort_order,
                                    date_added = date_added,
                                    last_modified = last_modified,
                                    category_status = category_status,
                                    category_description = category_description,
                                });
                            }
                        }
                    }
                }

                // Close is called here and again in finally, so the connection is released on both
                // the normal and the error path.
                dbCon.Close();

                #endregion
                blnResult = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : SyncCloudDB", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                dbCon.Close();
            }

            return blnResult;
        }

        /// <summary>
        /// Finds the local row whose stored values equal every field of selectedCategory except its
        /// id, and returns a new Category built from that row. With no match, the result is a fresh
        /// Category with id 0 and empty fields. With several matches, the last row read wins.
        /// </summary>
        public Category getCategoryFromDB(Category selectedCategory)
        {
            Category category = new Category();
            SqlDataReader dataReader;
            DB db = new DB();
            try
            {
                
                #region [SELECT Category TABLE]
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // Every value goes into the SQL text: strings escaped with EscapeSql, numbers
                    // as they are.
                    string query = "SELECT * FROM categories WHERE ";
                    query += "category_name = '" + EscapeSql(selectedCategory.category_name) + "' AND ";
                    query += "parent_id = " + selectedCategory.parent_id + " AND ";
                    query += "sort_order = " + selectedCategory.sort_order + " AND ";
                    query += "category_status = '" + EscapeSql(selectedCategory.category_status) + "' AND ";
                    // With no wildcard added, LIKE acts like equality here, but a % or _ inside
                    // the description still matches any text at that spot.
                    query += "category_description LIKE '" + EscapeSql(selectedCategory.category_description) + "' AND ";

                    query += "category_backgroundcolor = '" + EscapeSql(selectedCategory.category_backgroundcolor) + "' AND ";
                    query += "category_fontcolor = '" + EscapeSql(selectedCategory.category_fontcolor) + "' AND ";

                    // Dates are compared as yyyy-MM-ddTHH:mm:ss text with no fractions, the form
                    // in which addCategoryToDB wrote them, so a value that went through these
                    // methods matches exactly.
                    query += "date_added = '" + selectedCategory.date_added.ToString("s", CultureInfo.InvariantCulture) + "' AND ";
                    query += "last_modified = '" + selectedCategory.last_modified.ToString("s", CultureInfo.InvariantCulture) + "'";

                    db.DbCommand(query);
                    dataReader = db.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        category.category_id = Convert.ToInt32(dataReader["category_id"]);
                        category.category_name = dataReader["category_name"].ToString();
                        category.parent_id = Convert.ToInt32(dataReader["parent_id"]);
                        category.parent_category_name = dataReader["parent_category_name"].ToString();
                        if (dataReader["sort_order"] != DBNull.Value)
                            category.sort_order = Convert.ToInt32(dataReader["sort_order"]);
                        if (dataReader["date_added"] != DBNull.Value)
                            category.date_added = Convert.ToDateTime(dataReader["date_added"]);
                        if (dataReader["last_modified"] != DBNull.Value)
                            category.last_modified = Convert.ToDateTime(dataReader["last_modified"]);
                        category.category_status = dataReader["category_status"].ToString();
                        category.category_description = dataReader["category_description"].ToString();

                        category.category_backgroundcolor = dataReader["category_backgroundcolor"].ToString();
                        category.category_fontcolor = dataReader["category_fontcolor"].ToString();
                    }
                    dataReader.Close();
                }
                #endregion

            }
            catch (Exception ex)
            {
                // After an error, the empty or partly filled category is still returned, and
                // nothing tells the caller that the lookup failed.
                System.Windows.MessageBox.Show(ex.Message, "Get Category Information", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }

            return category;


        }

        /// <summary>
        /// Inserts this instance as a new local row, then reads the identity value back into
        /// category_id. After success, the object can be passed on to updateCategoryToDB and
        /// deleteCategoryToDB.
        /// </summary>
        public bool addCategoryToDB()
        {
            bool blnResult = false;
            DB db = new DB();
            try
            {
                
                #region [INSERT Category TABLE]
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string query = "INSERT INTO categories ";
                    query += "(category_name, parent_id, parent_category_name, sort_order, category_status, category_description, ";
                    query += "category_backgroundcolor, category_fontcolor, ";
                    query += "date_added, last_modified) ";
                    query += "VALUES ('" + EscapeSql(category_name) + "', " + parent_id + ", '" + EscapeSql(parent_category_name) + "', "+ sort_order +"," + " " +
                        "'" + EscapeSql(category_status) + "', '" + EscapeSql(category_description) + "', '" + EscapeSql(category_backgroundcolor) + "', '" + EscapeSql(category_fontcolor) + "', ";
                    // Dates are written as quoted text in the invariant sortable ("s") format,
                    // which the database reads the same under any language setting.
                    query += "'" + date_added.ToString("s", CultureInfo.InvariantCulture) + "', '" + last_modified.ToString("s", CultureInfo.InvariantCulture) + "')";

                    // The new id is looked up by name, parent and the date_added text just
                    // written; if several rows share all three, the last one read is taken. If the
                    // insert reports failure, category_id stays unchanged, yet the method still
                    // returns true.
                    if (db.DbCommand(query))
                    {
                        query = "SELECT * FROM categories ";
                        query += "WHERE ";
                        query += "category_name = '" + EscapeSql(category_name) + "' ";
                        query += "AND parent_id = " + parent_id + " ";
                        query += "AND date_added = '" + date_added.ToString("s", CultureInfo.InvariantCulture) + "'";

                        db.DbCommand(query);
                        SqlDataReader dataReader = db.DbExecuteReader();
                        while (dataReader.Read())
                        {
                            category_id = Convert.ToInt32(dataReader["category_id"]);
                        }
                    }
                    blnResult = true;
                }
                #endregion

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : addCategoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                db.DbClose();
            }

            return blnResult;

        }

        /// <summary>
        /// Writes every editable field of this instance to the local row with its category_id and
        /// leaves date_added untouched. Returns true once the command is sent, whatever DbCommand
        /// reports, and the changed row count is not checked, so an id of 0 or -1 simply changes
        /// nothing.
        /// </summary>
        public bool updateCategoryToDB()
        {
            bool blnResult = false;
            DB db = new DB();
            try
            {
                
                //Category Information
                #region [UPDATE Category TABLE]
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string query = "UPDATE categories ";
                    query += "SET ";
                    query += "category_name = '" + EscapeSql(category_name) + "', ";
                    query += "parent_id = " + parent_id + ", ";
                    query += "parent_category_name = '" + EscapeSql(parent_category_name) + "', ";
                    query += "sort_order = " + sort_order + ", ";
                    query += "category_status = '" + EscapeSql(category_status) + "', ";
                    query += "category_description = '" + EscapeSql(category_description) + "', ";

                    query += "category_backgroundcolor = '" + EscapeSql(category_backgroundcolor) + "', ";
                    query += "category_fontcolor = '" + EscapeSql(category_fontcolor) + "', ";

                    query += "last_modified = '" + last_modified.ToString("s", CultureInfo.InvariantCulture) + "' ";
                    query += "WHERE category_id = " + category_id;

                    db.DbCommand(query);

                    blnResult = true;
                }
                #endregion

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : updateCategoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                db.DbClose();
            }

            return blnResult;

        }

        /// <summary>
        /// Same as updateCategoryToDB but leaves both color columns as they are. SyncCloudDB uses
        /// it when pulling cloud rows, which bring no colors.
        /// </summary>
        public bool updateCategoryToDB2()
        {
            bool blnResult = false;
            DB db = new DB();
            try
            {
                
                //Category Information
                #region [UPDATE Category TABLE]
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string query = "UPDATE categories ";
                    query += "SET ";
                    query += "category_name = '" + EscapeSql(category_name) + "', ";
                    query += "parent_id = " + parent_id + ", ";
                    query += "parent_category_name = '" + EscapeSql(parent_category_name) + "', ";
                    query += "sort_order = " + sort_order + ", ";
                    query += "category_status = '" + EscapeSql(category_status) + "', ";
                    query += "category_description = '" + EscapeSql(category_description) + "', ";
                    query += "last_modified = '" + last_modified.ToString("s", CultureInfo.InvariantCulture) + "' ";
                    query += "WHERE category_id = " + category_id;

                    db.DbCommand(query);

                    blnResult = true;
                }
                #endregion

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : updateCategoryToDB2", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                db.DbClose();
            }

            return blnResult;

        }

        /// <summary>
        /// Removes the local row with this instance's category_id; the cloud copy is removed
        /// separately by deleteCategoryToCloud.
        /// </summary>
        public bool deleteCategoryToDB()
        {
            bool blnResult = false;
            DB db = new DB();
            try
            {
                
                //Delete Category
                #region [DELETE Category TABLE]
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string query = "DELETE FROM categories ";
                    query += "WHERE category_id = " + category_id;

                    db.DbCommand(query);

                    blnResult = true;
                }
                #endregion

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : deleteServiceToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                db.DbClose();
            }

            return blnResult;

        }		

        /// <summary>
        /// Deletes the cloud row with the given Category_ID for this store. Returns true only when
        /// at least one row was removed; a failed connection or an exception returns false.
        /// </summary>
        public bool deleteCategoryToCloud(int parCategory_ID)
        {
            bool result = false;

            // A local dbCon shadows the field here, so the shared singleton is reset while the
            // field keeps its old instance.
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "evsarel_nailreport";

            try
            {
                if (dbCon.IsConnect())
                {
                    string query = "DELETE FROM Categories ";
                    query += "WHERE Category_id = " + parCategory_ID + " And ";
                    query += "StoreCode = " + SalonDB.Global.HostStoreCode;

                    MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);

                    if (cmd.ExecuteNonQuery() == 0)
                        result = false;
                    else
                        result = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : deleteCategoryToCloud", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                dbCon.Close();
            }

            return result;
        }

        /// <summary>
        /// Text values go in as parameters, with null sent as an empty string. Ids, sort order,
        /// sync status and dates are concatenated. Dates use the invariant sortable ("s")
        /// format. DateAdded is rewritten as well as LastModified.
        /// </summary>
        public void updateCloudCategoryInfo(Category parCategory, int parSyncStatus)
        {
            // Called from SyncCloudDB on the same object, so dbCon is already the cloud connection
            // set up there.
            if (dbCon.IsConnect())
            {
                
                string query = "UPDATE Categories ";
                query += "SET ";
                query += "CategoryName = @CategoryName, ";
                query += "parentId = " + parCategory.parent_id + ", ";
                query += "ParentCategoryName = @ParentCategoryName, ";
                query += "SortOrder = " + parCategory.sort_order + ", ";
                query += "Status = @Status, ";
                query += "Description = @Description, ";
                query += "BackColor = @BackColor, ";
                query += "FontColor = @FontColor, ";
                query += "LastModified = '" + parCategory.last_modified.ToString("s", CultureInfo.InvariantCulture) + "', ";
                query += "DateAdded = '" + parCategory.date_added.ToString("s", CultureInfo.InvariantCulture) + "', ";
                query += "SyncStatus = " + parSyncStatus + " ";
                // The row is addressed by Category_Id plus store code. If no such row exists,
                // nothing changes and no error is raised.
                query += "WHERE Category_Id = " + parCategory.category_id + " And ";
                query += "StoreCode = " + SalonDB.Global.HostStoreCode;

                //Create Command
                MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                cmd.Parameters.AddWithValue("@CategoryName", parCategory.category_name ?? string.Empty);
                cmd.Parameters.AddWithValue("@ParentCategoryName", parCategory.parent_category_name ?? string.Empty);
                cmd.Parameters.AddWithValue("@Status", parCategory.category_status ?? string.Empty);
                cmd.Parameters.AddWithValue("@Description", parCategory.category_description ?? string.Empty);
                cmd.Parameters.AddWithValue("@BackColor", parCategory.category_backgroundcolor ?? string.Empty);
                cmd.Parameters.AddWithValue("@FontColor", parCategory.category_fontcolor ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets one cloud row's sync state; SyncCloudDB calls it with 9 after pulling that row into
        /// the local table.
        /// </summary>
        public void updateCloudCategorySyncStatus(int parCategoryID, int parSyncStatus)
        {
            if (dbCon.IsConnect())
            {

                string query = "UPDATE Categories ";
                query += "SET ";
                query += "SyncStatus = " + parSyncStatus + " ";
                query += "WHERE Category_Id = " + parCategoryID + " And ";
                query += "StoreCode = " + SalonDB.Global.HostStoreCode;

                //Create Command
                MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs after SyncCloudDBToLocal. For each category just inserted locally, it stores the
        /// new local id in the cloud row found by cloud_id and marks that row 9. It then moves
        /// cloud Services rows in state 0 from the old id (CategoryTemp_id) to the new one.
        /// </summary>
        public void updateCloudCategoryID(List<Category> parCategoryList)
        {
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "evsarel_nailreport";


            try
            {
                string query = "";

                if (dbCon.IsConnect())
                {
                    foreach (var item in parCategoryList)
                    {
                        query = "UPDATE Categories ";
                        query += "SET ";
                        // Example: a cloud row with ID 42 that came with Category_ID 7 and got
                        // local id 15 gets Category_ID 15 here, and its services with CategoryID 7
                        // then move to 15.
                        query += "Category_ID = " + item.category_id + ", ";
                        query += "SyncStatus = 9 ";
                        query += "WHERE Id = " + item.cloud_id + " And ";
                        query += "StoreCode = " + SalonDB.Global.HostStoreCode;

                        //Create Command
                        MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                        cmd.ExecuteNonQuery();

                        // Services that refer to the old id follow the category to its new id in
                        // the same pass; only services still in state 0 are changed.
                        query = "UPDATE Services ";
                        query += "SET ";
                        query += "CategoryID = " + item.category_id + " ";
                        query += "WHERE CategoryID = " + item.CategoryTemp_id + " And ";
                        query += "SyncStatus = 0 And ";
                        query += "StoreCode = " + SalonDB.Global.HostStoreCode;

                        //Create Command
                        cmd = new MySqlCommand(query, dbCon.Connection);
                        cmd.ExecuteNonQuery();
                    }


                    // Closed here and again in finally.
                    dbCon.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Get Category Information", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                dbCon.Close();
            }

        }

        /// <summary>
        /// Run this after updateCloudCategoryID: writes each category, with its Parent_id rewired
        /// to the local ids, back to its local row.
        /// </summary>
        public void updateLocalParentID(List<Category> parCategoryList)
        {
            // Each item opens and closes its own local connection through updateCategoryToDB. Its
            // boolean result is not collected, so a failure shows only as that method's message
            // box.
            foreach (Category item in parCategoryList)
            {
                item.updateCategoryToDB();
            }
        }

        /// <summary>
        /// Adds a local category to the cloud table for the host store, already marked 9. It uses
        /// the dbCon that SyncCloudDB set up on this object.
        /// </summary>
        public void insertCloudCategoryInfo(Category parCartegory)
        {
            if (dbCon.IsConnect())
            {
                
                string query = "INSERT INTO Categories ";
                query += "(StoreCode,  Category_ID, CategoryName, ParentId, ParentCategoryName, SortOrder, Status, Description, BackColor, FontColor, DateAdded, LastModified, SyncStatus) ";
                // StoreCode and the numeric fields are concatenated, and the dates are quoted
                // invariant-formatted strings. Only the text fields are parameters.
                query += "VALUES ( " + SalonDB.Global.HostStoreCode + ", " + parCartegory.category_id + ", " + "@CategoryName, " + parCartegory.parent_id + ", " +
                    "@ParentCategoryName, " + parCartegory.sort_order + ", @Status, @Description, @BackColor, @FontColor, " +
                    "'" + parCartegory.date_added.ToString("s", CultureInfo.InvariantCulture) + "', '" + parCartegory.last_modified.ToString("s", CultureInfo.InvariantCulture) + "', 9)";

                //Create Command
                MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                cmd.Parameters.AddWithValue("@CategoryName", parCartegory.category_name ?? string.Empty);
                cmd.Parameters.AddWithValue("@ParentCategoryName", parCartegory.parent_category_name ?? string.Empty);
                cmd.Parameters.AddWithValue("@Status", parCartegory.category_status ?? string.Empty);
                cmd.Parameters.AddWithValue("@Description", parCartegory.category_description ?? string.Empty);
                cmd.Parameters.AddWithValue("@BackColor", parCartegory.category_backgroundcolor ?? string.Empty);
                cmd.Parameters.AddWithValue("@FontColor", parCartegory.category_fontcolor ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Pushes local categories to the cloud one at a time and decides by the cloud row's
        /// SyncStatus. A status of 1 or 9 sends the local values and sets 9. A status of 0 takes
        /// the cloud values into the local row and sets 9. A missing row is inserted with 9, and
        /// any other state is left alone.
        /// </summary>
        public bool SyncCloudDB(List<Category> CategoryList)
        {
            bool blnResult = false;

            try
            {
                #region [Select Category DB From Clold]
                SalonDB.Model.MysqlConnection.SetInstanceToNull();
                dbCon = SalonDB.Model.MysqlConnection.Instance();
                dbCon.DatabaseName = "evsarel_nailreport";
                if (dbCon.IsConnect())
                {
                    foreach (var item in CategoryList)
                    {
                        // Only the first returned row is used below; here the cloud is keyed by
                        // store code and Category_ID.
                        string query = "SELECT Category_ID, SyncStatus, CategoryName, ParentID, ParentCategoryName, SortOrder, Status, Description, Category_ID FROM Categories " +
                            "WHERE STORECODE = " + SalonDB.Global.HostStoreCode + " AND Category_ID = " + item.category_id;

                        //Create Command
                        MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);
                        DataTable dataTable = new DataTable();

                        MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                        da.Fill(dataTable);

                        if (dataTable != null)
                        {
                            if (dataTable.Rows.Count > 0)
                            {
                                // SyncStatus is compared as text, so the test works whether the
                                // column comes back as a number or a string.
                                if (dataTable.Rows[0]["SyncStatus"].ToString() == "1")
                                {
                                    updateCloudCategoryInfo(item, 9);
                                }
                                else if (dataTable.Rows[0]["SyncStatus"].ToString() == "9")
                                {
                                    updateCloudCategoryInfo(item, 9);
                                }
                                else if (dataTable.Rows[0]["SyncStatus"].ToString() == "0")
                                {
                                    // The pull writes the cloud values into this instance, not
                                    // into item, and then saves this instance. This object's
                                    // fields change while item keeps its local values. Colors and
                                    // date_added are not taken from the cloud.
                                    category_name = dataTable.Rows[0]["CategoryName"].ToString();
                                    parent_id = Convert.ToInt32(dataTable.Rows[0]["ParentID"]);
                                    parent_category_name = dataTable.Rows[0]["ParentCategoryName"].ToString();
                                    sort_order = Convert.ToInt32(dataTable.Rows[0]["SortOrder"]);
                                    category_status = dataTable.Rows[0]["Status"].ToString();
                                    category_description = dataTable.Rows[0]["Description"].ToString();
                                    last_modified = DateTime.Now;
                                    // The cloud row was matched on item.category_id, so the id
                                    // taken here is the same one, and the local row updated is
                                    // item's row.
                                    category_id = Convert.ToInt32(dataTable.Rows[0]["Category_ID"]);

                                    // Opens its own local connection, separate from the cloud
                                    // connection still open in dbCon.
                                    updateCategoryToDB2();

                                    updateCloudCategorySyncStatus(category_id, 9);
                                }
                            }
                            else
                            {
                                // The local record's colors and both of its dates go into the new
                                // cloud row.
                                insertCloudCategoryInfo(item);

                            }
                        }
                    }
                }   

                dbCon.Close();
                #endregion
                // Also true when IsConnect fails; only an exception returns false.
                blnResult = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : SyncCloudDB", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                dbCon.Close();
            }

            return blnResult;
        }

        /// <summary>
        /// Inserts each category fetched from the cloud as a new local row and rewrites the item's
        /// ids in place. CategoryTemp_id receives the id the item came with, and category_id
        /// receives the new local identity, ready for updateCloudCategoryID.
        /// </summary>
        public bool SyncCloudDBToLocal(List<Category> CategoryList)
        {
            bool blnResult = false;
            DB db = new DB();

            try
            {

                #region [INSERT Category TABLE]
                if (db.DbConnect())
                {
                    db.DbOpen();

                    foreach (var item in CategoryList)
                    {

                        // Both dates get the same moment. The id lookup below matches on that
                        // moment's text, which is precise to whole seconds.
                        item.date_added = item.last_modified = DateTime.Now;

                        string query = "INSERT INTO categories ";
                        query += "(category_name, parent_id, parent_category_name, sort_order, category_status, category_description, ";
                        query += "category_backgroundcolor, category_fontcolor, ";
                        query += "date_added, last_modified) ";
                        query += "VALUES ('" + EscapeSql(item.category_name) + "', " + item.parent_id + ", '" + EscapeSql(item.parent_category_name) + "', " + item.sort_order + "," + " " +
                            "'" + EscapeSql(item.category_status) + "', '" + EscapeSql(item.category_description) + "', '" + EscapeSql(item.category_backgroundcolor) + "', '" + EscapeSql(item.category_fontcolor) + "', ";
                        query += "'" + item.date_added.ToString("s", CultureInfo.InvariantCulture) + "', '" + item.last_modified.ToString("s", CultureInfo.InvariantCulture) + "')";

                        if (db.DbCommand(query))
                        {
                            query = "SELECT * FROM categories ";
                            query += "WHERE ";
                            query += "category_name = '" + EscapeSql(item.category_name) + "' ";
                            query += "AND parent_id = " + item.parent_id + " ";
                            query += "AND date_added = '" + item.date_added.ToString("s", CultureInfo.InvariantCulture) + "'";

                            db.DbCommand(query);
                            SqlDataReader dataReader = db.DbExecuteReader();
                            // The new id is first read into this instance's category_id and then
                            // copied into item.
                            while (dataReader.Read())
                            {
                                category_id = Convert.ToInt32(dataReader["category_id"]);
                            }

                            // The old id must be saved before category_id is overwritten; in the
                            // other order both would hold the new id.
                            item.categoryTemp_id = item.category_id;
                            item.category_id = category_id;
                        }
                    }
                    blnResult = true;
                }
                #endregion

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : addCategoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                blnResult = false;
            }
            finally
            {
                db.DbClose();
            }

            return blnResult;
        }

        /// <summary>
        /// Sorts ascending by Parent_id for List.Sort, so top-level categories (parent 0) come
        /// first; parents 3, 0, 1 sort to 0, 1, 3. List.Sort is not stable, so categories with
        /// equal parents end up in no set order.
        /// </summary>
        public class SortByParentCategoryId : IComparer<Category>
        {
            public int Compare(Category a, Category b)
            {
                return a.Parent_id.CompareTo(b.Parent_id);
            }
        }

        /// <summary>
        /// Sorts ascending by Sort_order; cleared records with -1 come before any real position.
        /// </summary>
        public class SortByCategoryOrder : IComparer<Category>
        {
            public int Compare(Category a, Category b)
            {
                return a.Sort_order.CompareTo(b.Sort_order);
            }
        }

        /// <summary>
        /// Passes the column list for the local Categories table to DBManager.CreateTableInDB.
        /// Returns false when that call reports failure or throws, and shows the error together
        /// with the column text.
        /// </summary>
        public static bool CreateTable()
        {
            string query = string.Empty;

            try
            {
                
                // IDENTITY(1,1) makes the database number new rows from 1 upward in steps of 1.
                // addCategoryToDB and SyncCloudDBToLocal read these numbers back after each
                // insert.
                query = "category_id bigint IDENTITY(1,1)  ";
                query += ", category_name nvarchar(50) ";
                query += ", category_image image ";
                query += ", parent_id int ";
                query += ", parent_category_name nvarchar(50) ";
                query += ", sort_order int ";
                query += ", last_modified datetime ";
                query += ", date_added datetime ";
                // One character wide, so category_status holds a single-letter code.
                query += ", category_status varchar(1) ";
                query += ", category_description ntext ";
                query += ", category_backgroundcolor varchar(50) ";
                query += ", category_fontcolor varchar(50) ";                
                
                DBManager dbManager = new DBManager();

				if (!dbManager.CreateTableInDB("Categories", query))
					return false;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (Category)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        public static bool UpdateTable()
        {
            string query = string.Empty;

            try
            {
                DBManager dbManager = new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }
    }
}
