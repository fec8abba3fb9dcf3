/*
 * Represents one salon service or product and moves it between the local SQL Server table services
 * and this store's rows in the cloud MySQL table Services, reading stock from PRODUCT_INVENTORY
 * and sales from order_details. Most read methods use the instance's own fields as scratch space
 * for each row and then add a fresh Service built from them, so the instance that ran a read keeps
 * the last row's values. Cloud writes share the dbCon field, which GetServiceInfoFromCloud and
 * SyncCloudDB reset and point at the cloud database first. A pull needs three steps in order:
 * GetServiceInfoFromCloud fills cloud_id, SyncCloudDBToLocal inserts rows and swaps in local ids,
 * and updateCloudServiceID writes those ids back.
 */
namespace SalonDB
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Windows;

    // SalonDB
    public class Service
    {
        #region variables

        /// <summary>
        /// Shared cloud connection for the methods that take no connection of their own. The
        /// initializer takes the singleton as it is at construction time. GetServiceInfoFromCloud
        /// and SyncCloudDB replace it with a fresh instance set to the cloud database.
        /// updateCloudServiceInfo, updateCloudServiceSyncStatus and insertCloudServiceInfo use
        /// whatever it holds when they are called.
        /// </summary>
        private SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
        public static string QueryAllServices = "SELECT * FROM services Order By SortOrder ";
        public static string QueryGetService = "SELECT * FROM services WHERE ID = @CategoryID Order By SortOrder ";

        private int service_id;
        private int service_category_id;
        private string service_name;
        private double service_price;
        private string service_description;
        private int service_pos_x;
        private int service_pos_y;
        private string service_btn_color;
        private string service_font_color;
        private string service_status;
        /// <summary>
        /// Besides recording when the row was created, this is part of the key that addServiceToDB
        /// and SyncCloudDBToLocal use to find a row they have just inserted.
        /// </summary>
        private DateTime service_added_date;
        private string service_type;
        private double service_tax_rate;
        private string service_commission_from;
        private double service_commission_rate_or_amount;
        private string service_point_from;
        private double service_point_rate_or_amount;

        // For Clinic application
        private string item_type;
        private string service_manual_price;

        // For Product
        private long current_inventory;
        private int reorder_level;
        private string product_code;

        /// <summary>
        /// GetServiceInfoFromCloud sets it to the cloud row's Service_ID. SyncCloudDBToLocal then
        /// overwrites it with the id the item carried before its local insert, so the old and new
        /// ids stay paired on one object.
        /// </summary>
        private int serviceTemp_id;       //DBType=Temp ID used in Pull
        /// <summary>
        /// Primary key ID of the cloud row, filled only by GetServiceInfoFromCloud.
        /// updateCloudServiceID uses it to find the cloud row that should receive the new local id.
        /// Clone does not copy it.
        /// </summary>
        private int cloud_id;

        /// <summary>
        /// Scratch results that getInventorySalesTotal writes and updateCloudProductTotal reads
        /// straight after: the quantity sold and the sum of price times quantity for one product
        /// since the start of the current year.
        /// </summary>
        private int intTotalCount;
        private decimal decSalesTotal;
        public static string QueryGetCurrentInventory = "SELECT * FROM PRODUCT_INVENTORY WHERE SERVICE_ID = @SERVICEID ORDER BY INVENTORY_ID DESC";

        #endregion
        #region properties

        public int ServiceTemp_id { get { return serviceTemp_id; } set { serviceTemp_id = value; } }      //DBType=Temp ID used in Pull

        public int Cloud_id { get { return cloud_id; } set { cloud_id = value; } }


        public int Service_Id
        {
            get { return service_id; }
            set { service_id = value; }
        }
        public int Service_Category_Id
        {
            get { return service_category_id; }
            set { service_category_id = value; }
        }
        public string Service_Name
        {
            get { return service_name; }
            set { service_name = value; }
        }
        public double Service_Price
        {
            get { return service_price; }
            set { service_price = value; }
        }
        public string Service_Description
        {
            get { return service_description; }
            set { service_description = value; }
        }
        public int Service_Pos_X
        {
            get { return service_pos_x; }
            set { service_pos_x = value; }
        }
        public int Service_Pos_Y
        {
            get { return service_pos_y; }
            set { service_pos_y = value; }
        }
        public string Service_Btn_Color
        {
            get { return service_btn_color; }
            set { service_btn_color = value; }
        }
        public string Service_Font_Color
        {
            get { return service_font_color; }
            set { service_font_color = value; }
        }
        public string Service_Status
        {
            get { return service_status; }
            set { service_status = value; }
        }
        public DateTime Service_added_date
        {
            get { return service_added_date; }
            set { service_added_date = value; }
        }
        public string Service_Type
        {
            get { return service_type; }
            set { service_type = value; }
        }
        public double Service_Tax_Rate
        {
            get { return service_tax_rate; }
            set { service_tax_rate = value; }
        }
        public string Service_commission_from
        {
            get { return service_commission_from; }
            set { service_commission_from = value; }
        }
        public double Service_commission_rate_or_amount
        {
            get { return service_commission_rate_or_amount; }
            set { service_commission_rate_or_amount = value; }
        }
        public string Service_point_from
        {
            get { return service_point_from; }
            set { service_point_from = value; }
        }
        public double Service_point_rate_or_amount
        {
            get { return service_point_rate_or_amount; }
            set { service_point_rate_or_amount = value; }
        }

        // For Clinic application
        public string Item_type
        {
            get { return item_type; }
            set { item_type = value; }
        }

        public string Service_manual_price
        {
            get { return service_manual_price; }
            set { service_manual_price = value; }
        }

        // For Product
        public long Current_Inventory
        {
            get { return current_inventory; }
            set { current_inventory = value; }
        }

        public int Reorder_Level
        {
            get { return reorder_level; }
            set { reorder_level = value; }
        }

        public string Product_Code
        {
            get { return product_code; }
            set { product_code = value; }
        }

        // "Y" when the item is shown on the cloud (web) side, else "N".
        public string Service_cloud { get; set; }
        // Length of the service in minutes, as text; an appointment takes it as its duration.
        public string Service_Duration { get; set; }

        #endregion

        // CREATE TABLE
        public static bool CreateTable()
        {
            // Builds only the comma-separated column list and hands it to
            // DBManager.CreateTableInDB with the table name Services; wrapping it into a statement
            // is left to that method. service_id is an identity column seeded at 1 with step 1, so
            // the database assigns ids. That is why addServiceToDB has to look the id up after
            // inserting. Money and rate columns are decimal(10, 2), so they keep two decimal
            // places.
            string Query = string.Empty;
            try
            {
                Query += "service_id int IDENTITY(1,1) ";
                Query += ", service_category_id int ";
                Query += ", service_pos_x int ";
                Query += ", service_pos_y int ";
                Query += ", service_name nvarchar(50) ";
                Query += ", service_description ntext ";
                Query += ", service_price decimal(10, 2) ";
                Query += ", service_btn_color varchar(50) ";
                Query += ", service_font_color varchar(50) ";
                Query += ", service_status char(1) ";
                Query += ", service_added_date datetime ";
                Query += ", service_type varchar(20) ";
                Query += ", service_tax_rate decimal(10, 2) ";
                Query += ", service_commission_from varchar(50) ";
                Query += ", service_commission_rate_or_amount decimal(10, 2) ";
                Query += ", item_type varchar(50) ";
                Query += ", service_point_from varchar(50) ";
                Query += ", service_point_rate_or_amount decimal(10, 2) ";
                Query += ", service_manual_price varchar(3) ";
                // service_manual_price holds at most three characters. service_duration is
                // varchar(10) text rather than a number, which matches the string property
                // Service_Duration.
                Query += ", reorder_level int, product_code varchar(50), service_cloud char(1), service_duration varchar(10) ";

                DBManager db = new DBManager();
                // A false result from CreateTableInDB is passed straight back. In that case no
                // message is shown here; the message box below is only for exceptions.
                if (!db.CreateTableInDB("Services", Query))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // The column list is added to the message so a bad column definition can be seen.
                // Query holds whatever had been built when the exception was raised.
                MyMessageBox.Show(e.Message + "\n\n" + Query, "Error : CreateTable (Service)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        // UPDATE TABLE
        public static bool UpdateTable()
        {
            string Query = string.Empty;
            try
            {
                DBManager db = new DBManager();
            }
            catch (Exception e)
            {
                MyMessageBox.Show(e.Message + "\n\n" + Query, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        // METHODS

        // Clone
        public object Clone()
        {
            // Copies the row's column values into a new Service, including Service_cloud and
            // Service_Duration. serviceTemp_id, cloud_id and the two sales scratch fields are not
            // copied, so they start at zero in the copy. Strings are shared between the two
            // objects, and because they are immutable neither side can change the other's. The
            // result is typed object, so callers cast it back.
            return new Service
            {
                service_id = this.service_id,
                service_category_id = this.service_category_id,
                service_name = this.service_name,
                service_price = this.service_price,
                service_pos_x = this.service_pos_x,
                service_pos_y = this.service_pos_y,
                service_description = this.service_description,
                service_btn_color = this.service_btn_color,
                service_font_color = this.service_font_color,
                service_status = this.service_status,
                service_added_date = this.service_added_date,
                service_type = this.service_type,
                service_tax_rate = this.service_tax_rate,
                service_commission_from = this.service_commission_from,
                service_commission_rate_or_amount = this.service_commission_rate_or_amount,
                service_point_from = this.service_point_from,
                service_point_rate_or_amount = this.service_point_rate_or_amount,

                item_type = this.item_type,
                service_manual_price = this.service_manual_price,
                current_inventory = this.current_inventory,
                reorder_level = this.reorder_level,
                product_code = this.product_code,
                Service_cloud = this.Service_cloud,
                Service_Duration = this.Service_Duration
            };
        }


        // CLEAR PROPERTIES
        private void serviceClear()
        {
            service_id = -1;
            service_category_id = -1;
            service_name = string.Empty;
            service_price = Convert.ToDouble(null);
            service_pos_x = Convert.ToInt32(null);
            service_pos_y = Convert.ToInt32(null);
            service_description = string.Empty;
            service_btn_color = string.Empty;
            service_font_color = string.Empty;
            service_status = string.Empty;
            // Convert.ToDateTime(null) returns DateTime.MinValue, so a row whose
            // service_added_date is NULL leaves the field at that value.
            service_added_date = Convert.ToDateTime(null);
            service_type = string.Empty;
            service_tax_rate = 0;
            service_commission_from = string.Empty;
            service_commission_rate_or_amount = 0.00;
            service_point_from = string.Empty;
            service_point_rate_or_amount = 0;

            // For clinic application
            item_type = string.Empty;
            service_manual_price = string.Empty;
            current_inventory = 0;
            reorder_level = 0;
            // Service_cloud and Service_Duration are not reset here. GetServiceInfo reads those
            // two straight from the data reader into each new object instead of through fields.
            product_code = "";
        }

        // GET ALL SERVICES INFORMATION
        public bool GetServiceInfo(List<Service> serviceList)
        {
            // Replaces the contents of serviceList with the rows of services in the order the
            // database returns them, since there is no ORDER BY, subject to the trial cap below.
            // Returns true only when the connection succeeded and the whole read finished. It
            // returns false when DbConnect fails or any row throws, and in that case the list
            // keeps the rows added before the failure.
            bool result = false;

            // The list is cleared before connecting, so when the connection fails the caller's
            // list ends up empty rather than holding old entries.
            serviceList.Clear();
            SqlDataReader reader;
            var db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string Query = "SELECT * FROM services";
                    db.DbCommand(Query);
                    reader = db.DbExecuteReader();
                    while (reader.Read())
                    {
                        // Each row starts from serviceClear, so a NULL column skipped by the
                        // checks below falls back to its default instead of keeping the previous
                        // row's value. For example, if row one has a tax rate of 8.25 and row
                        // two's is NULL, row two gets 0, not 8.25.
                        serviceClear();
                        // The two id columns are converted without a NULL check, so a NULL in
                        // either throws and ends the read with false. Text columns read with
                        // ToString turn NULL into an empty string, because DBNull.ToString returns
                        // empty.
                        service_id = Convert.ToInt32(reader["service_id"]);
                        service_category_id = Convert.ToInt32(reader["service_category_id"]);
                        service_name = reader["service_name"].ToString();
                        service_description = reader["service_description"].ToString();
                        service_btn_color = reader["service_btn_color"].ToString();
                        service_font_color = reader["service_font_color"].ToString();
                        service_status = reader["service_status"].ToString();

                        if (reader["service_price"] != DBNull.Value)
                        {
                            service_price = Convert.ToDouble(reader["service_price"].ToString());
                        }
                        if (reader["service_pos_x"] != DBNull.Value)
                        {
                            service_pos_x = Convert.ToInt32(reader["service_pos_x"].ToString());
                        }
                        if (reader["service_pos_y"] != DBNull.Value)
                        {
                            service_pos_y = Convert.ToInt32(reader["service_pos_y"].ToString());
                        }
                        if (reader["service_added_date"] != DBNull.Value)
                        {
                            service_added_date = Convert.ToDateTime(reader["service_added_date"]);
                        }
                        if (reader["service_type"] != DBNull.Value)
                        {
                            service_type = reader["service_type"].ToString();
                        }
                        if (reader["service_tax_rate"] != DBNull.Value)
                        {
                            service_tax_rate = Convert.ToDouble(reader["service_tax_rate"].ToString());
                        }
                        service_commission_from = reader["service_commission_from"].ToString();
                        if (reader["service_commission_rate_or_amount"] != DBNull.Value)
                        {
                            service_commission_rate_or_amount = Convert.ToDouble(reader["service_commission_rate_or_amount"].ToString());
                        }
                        service_point_from = reader["service_point_from"].ToString();
                        if (reader["service_point_rate_or_amount"] != DBNull.Value)
                        {
                            service_point_rate_or_amount = Convert.ToDouble(reader["service_point_rate_or_amount"].ToString());
                        }
                        if (reader["item_type"] != DBNull.Value)
                        {
                            item_type = reader["item_type"].ToString();
                        }
                        if (reader["service_manual_price"] != DBNull.Value)
                        {
                            service_manual_price = reader["service_manual_price"].ToString();
                        }
                        if (reader["reorder_level"] != DBNull.Value)
                        {
                            // reorder_level is an int column, so it converts directly without a
                            // text step.
                            reorder_level = Convert.ToInt32(reader["reorder_level"]);
                        }
                        // A NULL product code becomes an empty string in both branches, matching
                        // the serviceClear default.
                        if (reader["product_code"] != DBNull.Value)
                        {
                            product_code = reader["product_code"].ToString();
                        }
                        else
                        {
                            product_code = "";
                        }

                        // For Product type of service, get current inventory
                        if (reader["service_type"].ToString() == "Product")
                        {
                            service_manual_price = reader["service_manual_price"].ToString();
                            // TOP(1) with ORDER BY INVENTORY_ID DESC picks the latest inventory
                            // entry for this service, and its qty_after becomes the stock.
                            // Example: entries 5, 9 and 7 with qty_after 10, 4 and 6 give a stock
                            // of 4, from entry 9. A product with no entries falls to the else
                            // branch and gets 0.
                            SqlCommand cmdCurrentInv = new SqlCommand("SELECT TOP(1)* FROM PRODUCT_INVENTORY WHERE SERVICE_ID = " + service_id + " ORDER BY INVENTORY_ID DESC", db.conn)
                        {
                            CommandType = CommandType.Text
                        };
                            DataSet dsCurrentInv = new DataSet();
                            SqlDataAdapter daCurrentInv = new SqlDataAdapter(cmdCurrentInv);
                            daCurrentInv.Fill(dsCurrentInv);
                            if (dsCurrentInv.Tables[0].Rows.Count > 0)
                            {
                                // A NULL qty_after on the newest entry throws here and ends the
                                // whole read with false.
                                current_inventory = Convert.ToInt32(dsCurrentInv.Tables[0].Rows[0]["qty_after"]);
                            }
                            else
                            {
                                current_inventory = 0;
                            }
                        }
                        else
                        {
                            current_inventory = 0;
                        }
                        
                        // for trial version to limit the items
                        if (Global.TrialLimitItems == false || ActivationDB.Global.RunMode != ActivationDB.TrialMaker.RunModes.Trial || serviceList.Count < Global.TrialServices) 
                        {
                            // A new object is built because this instance's fields are overwritten
                            // on the next row. After the loop they still hold the last row read,
                            // whether or not that row was added.
                            serviceList.Add(new Service
                                {
                                    service_id = service_id,
                                    service_category_id = service_category_id,
                                    service_name = service_name,
                                    service_price = service_price,
                                    service_pos_x = service_pos_x,
                                    service_pos_y = service_pos_y,
                                    service_description = service_description,
                                    service_btn_color = service_btn_color,
                                    service_font_color = service_font_color,
                                    service_status = service_status,
                                    service_type = service_type,
                                    service_added_date = service_added_date,
                                    service_tax_rate = service_tax_rate,
                                    service_commission_from = service_commission_from,
                                    service_commission_rate_or_amount = service_commission_rate_or_amount,
                                    service_point_from = service_point_from,
                                    service_point_rate_or_amount = service_point_rate_or_amount,
                                    item_type = item_type,
                                    service_manual_price = service_manual_price,
                                    reorder_level = reorder_level,
                                    product_code = product_code,
                                    current_inventory = current_inventory,
                                    Service_cloud = reader["service_cloud"].ToString(),
                                    // A NULL duration reads as "0", the form the edit windows store for none.
                                    Service_Duration = reader["service_duration"] == DBNull.Value ? "0" : reader["service_duration"].ToString()
                                });
                        }
                    }
                    // The reader is closed only on the success path. The finally block closes the
                    // connection in every case.
                    reader.Close();
                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Get Service Information");
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }


        /// <summary>
        /// Appends, without clearing the list first, the cloud Services rows for this store whose
        /// SyncStatus equals parSyncStatus. Each item gets service_id and serviceTemp_id from the
        /// cloud's Service_ID, cloud_id from the cloud row's ID, and an added date of now. Returns
        /// false only when an exception has been shown. If the cloud connection cannot be made,
        /// nothing is read and the result is still true.
        /// </summary>
        public bool GetServiceInfoFromCloud(List<Service> serviceList, int parSyncStatus)
        {
            bool result = false;

            try
            {
                // Drops the shared singleton, makes a new one, names the cloud database, and keeps
                // the new connection in the dbCon field.
                SalonDB.Model.MysqlConnection.SetInstanceToNull();
                dbCon = SalonDB.Model.MysqlConnection.Instance();
                dbCon.DatabaseName = "acctname_nailreport";

                if (dbCon.IsConnect())
                {
                    // The store code filter keeps other stores' rows out. The status filter lets a
                    // caller pull only the rows in one sync state, such as 0.
                    string Query = "SELECT ID, Service_ID, SyncStatus, ServiceName, Price, PosX, PosY, Status, Description,  ServiceType, TaxRate, ItemType, ManualPrice, ReorderLevel, ProductCode, BackColor, FontColor, CommissionFrom, CommissionRateOrAmount, PointFrom, PointRateOrAmount,  CategoryID FROM Services WHERE STORECODE = " + Global.HostStoreCode
                        + " AND SyncStatus = " + parSyncStatus;

                    MySql.Data.MySqlClient.MySqlCommand myCommand = new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection);

                    DataTable dataTable = new DataTable();
                    MySql.Data.MySqlClient.MySqlDataAdapter mySqlDataAdapter = new MySql.Data.MySqlClient.MySqlDataAdapter(myCommand);
                    // Fill reads the whole result into an in-memory table, so no reader stays open
                    // while the rows are processed.
                    mySqlDataAdapter.Fill(dataTable);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            // Numeric columns go through Convert without NULL checks. A NULL
                            // price, position, tax rate, reorder level, ID or rate therefore
                            // throws, the catch reports false, and any items already appended stay
                            // in serviceList.
                            service_name = dataTable.Rows[i]["ServiceName"].ToString();
                            service_id = Convert.ToInt32(dataTable.Rows[i]["Service_ID"]);
                            service_category_id = Convert.ToInt32(dataTable.Rows[i]["CategoryID"]);
                            service_price = Convert.ToDouble(dataTable.Rows[i]["Price"]);
                            service_pos_x = Convert.ToInt32(dataTable.Rows[i]["PosX"]);
                            service_pos_y = Convert.ToInt32(dataTable.Rows[i]["PosY"]);
                            service_description = dataTable.Rows[i]["Description"].ToString();
                            // The cloud's AddedDate is not selected, so each pulled item is
                            // stamped with the local clock. SyncCloudDBToLocal later uses this
                            // stamp, together with name and category, to find the row it inserts.
                            service_added_date = System.DateTime.Now;
                            service_status = dataTable.Rows[i]["Status"].ToString();
                            service_type = dataTable.Rows[i]["ServiceType"].ToString();
                            service_tax_rate = Convert.ToDouble(dataTable.Rows[i]["TaxRate"]);
                            item_type = dataTable.Rows[i]["ItemType"].ToString();
                            service_manual_price = dataTable.Rows[i]["ManualPrice"].ToString();
                            reorder_level = Convert.ToInt32(dataTable.Rows[i]["ReorderLevel"]);
                            product_code = dataTable.Rows[i]["ProductCode"].ToString();
                            cloud_id = Convert.ToInt32(dataTable.Rows[i]["ID"]);
                            // This starts equal to service_id. SyncCloudDBToLocal later replaces
                            // service_id with the local id and keeps the cloud value here.
                            serviceTemp_id = Convert.ToInt32(dataTable.Rows[i]["Service_ID"]);

                            // A NULL button or font color is replaced by a fixed default string,
                            // so a pulled item never carries a NULL color into the local table.
                            if(dataTable.Rows[i]["BackColor"] == DBNull.Value )
                                service_btn_color = "#FFFFFFFF" ;
                            else
                                service_btn_color = dataTable.Rows[i]["BackColor"].ToString();

                            if (dataTable.Rows[i]["FontColor"] == DBNull.Value)
                                service_font_color = "#00000000";
                            else
                                service_font_color = dataTable.Rows[i]["FontColor"].ToString();

                            // The cloud marks no commission with the text No Commission, while the
                            // local side uses an empty string; No Point is mapped the same way
                            // below. Any other text is kept unchanged.
                            if (dataTable.Rows[i]["CommissionFrom"].ToString() == "No Commission")
                                service_commission_from = "";
                            else
                                service_commission_from = dataTable.Rows[i]["CommissionFrom"].ToString();

                            if (dataTable.Rows[i]["PointFrom"].ToString() == "No Point")
                                service_point_from = "";
                            else
                                service_point_from = dataTable.Rows[i]["PointFrom"].ToString();

                            service_point_rate_or_amount = Convert.ToDouble(dataTable.Rows[i]["PointRateOrAmount"]);
                            service_commission_rate_or_amount = Convert.ToDouble(dataTable.Rows[i]["CommissionRateOrAmount"]);

                            // The new item leaves Service_cloud and Service_Duration null and
                            // current_inventory at 0, because none of them is selected from the
                            // cloud.
                            serviceList.Add(new Service
                            {
                                service_id = service_id,
                                service_category_id = service_category_id,
                                service_name = service_name,
                                service_price = service_price,
                                service_pos_x = service_pos_x,
                                service_pos_y = service_pos_y,
                                service_description = service_description,
                                service_status = service_status,
                                service_type = service_type,
                                service_added_date = service_added_date,
                                service_tax_rate = service_tax_rate,
                                item_type = item_type,
                                service_manual_price = service_manual_price,
                                reorder_level = reorder_level,
                                product_code = product_code,
                                cloud_id = cloud_id,
                                serviceTemp_id = serviceTemp_id,
                                service_btn_color = service_btn_color,
                                service_font_color = service_font_color,
                                service_point_rate_or_amount = service_point_rate_or_amount,
                                service_commission_rate_or_amount = service_commission_rate_or_amount,
                                service_point_from = service_point_from,
                                service_commission_from = service_commission_from
                            });
                        }
                    }
                }
                // Close runs only after a normal pass. There is no finally block here, so an
                // exception skips it.
                dbCon.Close();
                result = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : SyncCloudDB", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }

            return result;
        }

        // ADD NEW SERVICE TO DB AND GET SERVICE ID
        public bool addServiceToDB()
        {
            // Inserts this instance as a new row in services and then reads the identity value
            // back into service_id, because the insert statement does not return it. Returns false
            // when the connection fails, when no row was inserted, or on an exception. The finally
            // block closes the connection even after the early return.
            bool result = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string Query = "INSERT INTO services ";
                    Query += "(service_category_id, service_name, service_price, service_pos_x, service_pos_y, service_description, service_btn_color, service_font_color, service_status, service_added_date, ";
                    Query += "service_type, service_tax_rate, ";
                    Query += "service_commission_from, service_commission_rate_or_amount, service_point_from, service_point_rate_or_amount, item_type, ";
                    Query += "service_manual_price, reorder_level, product_code, service_cloud, service_duration";
                    Query += ") VALUES ( ";
                    Query += "@service_category_id, @service_name, @service_price, @service_pos_x, @service_pos_y, @service_description, ";
                    Query += "@service_btn_color, @service_font_color, @service_status, @service_added_date, ";
                    Query += "@service_type, @service_tax_rate, ";
                    Query += "@service_commission_from, @service_commission_rate_or_amount, ";
                    Query += "@service_point_from, @service_point_rate_or_amount, ";
                    Query += "@item_type, ";
                    Query += "@service_manual_price, @reorder_level, @product_code, @service_cloud, @service_duration";
                    Query += ")";

                    // Every value goes through a named parameter, so names and descriptions
                    // containing quotes are stored exactly as typed.
                    SqlCommand cmd = new SqlCommand(Query, db.conn);
                    cmd.Parameters.AddWithValue("@service_category_id", service_category_id);
                    cmd.Parameters.AddWithValue("@service_name", service_name);
                    cmd.Parameters.AddWithValue("@service_price", service_price);
                    cmd.Parameters.AddWithValue("@service_pos_x", service_pos_x);
                    cmd.Parameters.AddWithValue("@service_pos_y", service_pos_y);
                    cmd.Parameters.AddWithValue("@service_description", service_description);
                    cmd.Parameters.AddWithValue("@service_btn_color", service_btn_color);
                    cmd.Parameters.AddWithValue("@service_font_color", service_font_color);
                    cmd.Parameters.AddWithValue("@service_status", service_status);
                    cmd.Parameters.AddWithValue("@service_added_date", service_added_date);
                    cmd.Parameters.AddWithValue("@service_type", service_type);
                    cmd.Parameters.AddWithValue("@service_tax_rate", service_tax_rate);
                    cmd.Parameters.AddWithValue("@service_commission_from", service_commission_from);
                    cmd.Parameters.AddWithValue("@service_commission_rate_or_amount", service_commission_rate_or_amount);
                    cmd.Parameters.AddWithValue("@service_point_from", service_point_from);
                    cmd.Parameters.AddWithValue("@service_point_rate_or_amount", service_point_rate_or_amount);
                    cmd.Parameters.AddWithValue("@item_type", item_type);
                    cmd.Parameters.AddWithValue("@service_manual_price", service_manual_price);
                    cmd.Parameters.AddWithValue("@reorder_level", reorder_level);
                    cmd.Parameters.AddWithValue("@product_code", product_code);
                    // Service_cloud and Service_Duration can be null on an object that never set
                    // them. Casting to object and applying ?? sends DBNull.Value, which is written
                    // as SQL NULL; GetServiceInfo later shows such a duration as 0.
                    cmd.Parameters.AddWithValue("@service_cloud", (object)Service_cloud ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@service_duration", (object)Service_Duration ?? DBNull.Value);

                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }

                    // The new id is found by matching the category and added date just inserted,
                    // so service_added_date must be set before this call to a value that picks out
                    // this row.
                    Query = "SELECT * FROM services ";
                    Query += "WHERE ";
                    Query += "service_category_id = @service_category_id ";
                    Query += "AND service_added_date = @service_added_date ";

                    SqlCommand lookupCmd = new SqlCommand(Query, db.conn);
                    lookupCmd.Parameters.AddWithValue("@service_category_id", service_category_id);
                    lookupCmd.Parameters.AddWithValue("@service_added_date", service_added_date);
                    lookupCmd.ExecuteNonQuery();

                    SqlDataReader reader = lookupCmd.ExecuteReader();

                    // When several rows match, the loop keeps the id of the last row returned.
                    // When none match, service_id keeps the value it had before the call.
                    while (reader.Read())
                    {
                        service_id = Convert.ToInt32(reader["service_id"]);
                    }

                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "addServiceToDB");
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }

        // UPDATE SERVICE TO DB
        public bool updateServiceToDB()
        {
            // Writes every stored column of this instance, including status, added date, cloud
            // flag and duration, over the row whose service_id matches. Returns false when the
            // connection fails, when no row has that id, or on an exception.
            bool result = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string Query = "UPDATE services ";
                    Query += "SET ";
                    Query += "service_category_id = @service_category_id , ";
                    Query += "service_name = @service_name , ";
                    Query += "service_price = @service_price , ";
                    Query += "service_pos_x =  @service_pos_x , ";
                    Query += "service_pos_y = @service_pos_y , ";
                    Query += "service_description = @service_description , ";
                    Query += "service_btn_color = @service_btn_color , ";
                    Query += "service_font_color = @service_font_color , ";
                    Query += "service_status = @service_status , ";
                    Query += "service_added_date = @service_added_date , ";
                    Query += "service_type = @service_type , ";
                    Query += "service_tax_rate = @service_tax_rate , ";
                    Query += "service_commission_from = @service_commission_from , ";
                    Query += "service_commission_rate_or_amount = @service_commission_rate_or_amount , ";
                    Query += "service_point_from = @service_point_from , ";
                    Query += "service_point_rate_or_amount = @service_point_rate_or_amount , ";
                    Query += "item_type = @item_type , ";
                    Query += "service_manual_price = @service_manual_price , ";
                    Query += "reorder_level = @reorder_level , ";
                    Query += "product_code = @product_code , service_cloud = @service_cloud , service_duration = @service_duration ";
                    // Only service_id selects the row, so this instance must carry the id of an
                    // existing row, as set by addServiceToDB or by a read. A new instance has id
                    // 0, which the identity seeded at 1 never produces, so it matches nothing and
                    // the method returns false.
                    Query += "WHERE service_id = @service_id";
                    SqlCommand cmd = new SqlCommand(Query, db.conn);
                    cmd.Parameters.AddWithValue("@service_category_id", service_category_id);
                    cmd.Parameters.AddWithValue("@service_name", service_name);
                    cmd.Parameters.AddWithValue("@service_price", service_price);
                    cmd.Parameters.AddWithValue("@service_pos_x", service_pos_x);
                    cmd.Parameters.AddWithValue("@service_pos_y", service_pos_y);
                    cmd.Parameters.AddWithValue("@service_description", service_description);
                    cmd.Parameters.AddWithValue("@service_btn_color", service_btn_color);
                    cmd.Parameters.AddWithValue("@service_font_color", service_font_color);
                    cmd.Parameters.AddWithValue("@service_status", service_status);
                    cmd.Parameters.AddWithValue("@service_added_date", service_added_date);
                    cmd.Parameters.AddWithValue("@service_type", service_type);
                    cmd.Parameters.AddWithValue("@service_tax_rate", service_tax_rate);
                    cmd.Parameters.AddWithValue("@service_commission_from", service_commission_from);
                    cmd.Parameters.AddWithValue("@service_commission_rate_or_amount", service_commission_rate_or_amount);
                    cmd.Parameters.AddWithValue("@service_point_from", service_point_from);
                    cmd.Parameters.AddWithValue("@service_point_rate_or_amount", service_point_rate_or_amount);
                    cmd.Parameters.AddWithValue("@item_type", item_type);
                    cmd.Parameters.AddWithValue("@service_manual_price", service_manual_price);
                    cmd.Parameters.AddWithValue("@reorder_level", reorder_level);
                    cmd.Parameters.AddWithValue("@product_code", product_code);
                    cmd.Parameters.AddWithValue("@service_cloud", (object)Service_cloud ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@service_duration", (object)Service_Duration ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@service_id", service_id);

                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }
                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "updateServiceToDB");
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }

        // UPDATE SERVICE TO DB
        public bool updateServiceFromCloudToDB()
        {
            // Writes only the columns the cloud sync carries: category, name, price, position,
            // description, type, tax rate, reorder level, product code, both colors, and the
            // commission and point settings. Local columns outside this list, such as the cloud
            // flag and duration, keep their values. SyncCloudDB fills this instance from a cloud
            // row before calling it.
            bool result = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string Query = "UPDATE services ";
                    Query += "SET ";
                    Query += "service_category_id = @service_category_id , ";
                    Query += "service_name = @service_name , ";
                    Query += "service_price = @service_price , ";
                    Query += "service_pos_x =  @service_pos_x , ";
                    Query += "service_pos_y = @service_pos_y , ";
                    Query += "service_description = @service_description , ";
                    Query += "service_type = @service_type , ";
                    Query += "service_tax_rate = @service_tax_rate , ";
                    Query += "reorder_level = @reorder_level , ";
                    Query += "product_code = @product_code, ";
                    Query += "service_btn_color = @service_btn_color , ";
                    Query += "service_font_color = @service_font_color , ";
                    Query += "service_commission_from = @service_commission_from , ";
                    Query += "service_commission_rate_or_amount = @service_commission_rate_or_amount , ";
                    Query += "service_point_from = @service_point_from , ";
                    Query += "service_point_rate_or_amount = @service_point_rate_or_amount  ";

                    // SqlClient binds these parameters by name, so the order in which they are
                    // added below does not need to match the SET order.
                    Query += "WHERE service_id = @service_id";
                    SqlCommand cmd = new SqlCommand(Query, db.conn);
                    cmd.Parameters.AddWithValue("@service_category_id", service_category_id);
                    cmd.Parameters.AddWithValue("@service_name", service_name);
                    cmd.Parameters.AddWithValue("@service_price", service_price);
                    cmd.Parameters.AddWithValue("@service_pos_x", service_pos_x);
                    cmd.Parameters.AddWithValue("@service_pos_y", service_pos_y);
                    cmd.Parameters.AddWithValue("@service_description", service_description);
                    cmd.Parameters.AddWithValue("@service_type", service_type);
                    cmd.Parameters.AddWithValue("@service_tax_rate", service_tax_rate);
                    cmd.Parameters.AddWithValue("@reorder_level", reorder_level);
                    cmd.Parameters.AddWithValue("@product_code", product_code);
                    cmd.Parameters.AddWithValue("@service_id", service_id);
                    cmd.Parameters.AddWithValue("@service_btn_color", service_btn_color);
                    cmd.Parameters.AddWithValue("@service_font_color", service_font_color);
                    cmd.Parameters.AddWithValue("@service_commission_from", service_commission_from);
                    cmd.Parameters.AddWithValue("@service_commission_rate_or_amount", service_commission_rate_or_amount);
                    cmd.Parameters.AddWithValue("@service_point_from", service_point_from);
                    cmd.Parameters.AddWithValue("@service_point_rate_or_amount", service_point_rate_or_amount);
                    // Zero rows affected means no local row has this service_id, which is reported
                    // as false.
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }
                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "updateServiceToDB");
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }


        // DELETE SERVICE IN DATABASE
        public void deleteServiceToDB()
        {
            // Deletes the local row whose service_id matches this instance. Nothing is returned,
            // so a missing row or a failed connection goes unreported, and only exceptions reach
            // the user through a message box. Rows in other tables that refer to the id are not
            // touched here.
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string Query = "DELETE FROM services ";
                    // service_id is an int, so the appended text is always a plain number, for
                    // example WHERE service_id = 42.
                    Query += "WHERE service_id = " + service_id;
                    db.DbCommand(Query);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "deleteServiceToDB");
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// Return the service with the given ID, or null if none is found
        /// </summary>
        /// <param name="parID"></param>
        /// <returns></returns>
        public Service getServiceUsingID(string parID)
        {
            // Reads one row by id using the same field rules as GetServiceInfo, including the
            // current stock for products. It applies no trial cap and does not fill Service_cloud
            // or Service_Duration, which stay null in the result. Returns null when the connection
            // fails, when no row matches, or when an exception is shown. As with GetServiceInfo,
            // this instance's fields are left holding the row that was read.
            Service foundService = null;
            SqlDataReader reader;
            var db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string Query = "SELECT * FROM services WHERE service_id = @service_id";

                    SqlCommand cmd = new SqlCommand(Query, db.conn);
                    // parID is sent as a string parameter, and SQL Server converts it to compare
                    // it with the int column. Text that is not a number raises a conversion error,
                    // which the catch turns into a null result.
                    cmd.Parameters.AddWithValue("@service_id", parID);
                    reader = cmd.ExecuteReader();
                    // If more than one row came back, each one would replace foundService and the
                    // last would be returned.
                    while (reader.Read())
                    {
                        serviceClear();
                        service_id = Convert.ToInt32(reader["service_id"]);
                        service_category_id = Convert.ToInt32(reader["service_category_id"]);
                        service_name = reader["service_name"].ToString();
                        service_description = reader["service_description"].ToString();
                        service_btn_color = reader["service_btn_color"].ToString();
                        service_font_color = reader["service_font_color"].ToString();
                        service_status = reader["service_status"].ToString();

                        if (reader["service_price"] != DBNull.Value)
                        {
                            service_price = Convert.ToDouble(reader["service_price"].ToString());
                        }
                        if (reader["service_pos_x"] != DBNull.Value)
                        {
                            service_pos_x = Convert.ToInt32(reader["service_pos_x"].ToString());
                        }
                        if (reader["service_pos_y"] != DBNull.Value)
                        {
                            service_pos_y = Convert.ToInt32(reader["service_pos_y"].ToString());
                        }
                        if (reader["service_added_date"] != DBNull.Value)
                        {
                            service_added_date = Convert.ToDateTime(reader["service_added_date"]);
                        }
                        if (reader["service_type"] != DBNull.Value)
                        {
                            service_type = reader["service_type"].ToString();
                        }
                        if (reader["service_tax_rate"] != DBNull.Value)
                        {
                            service_tax_rate = Convert.ToDouble(reader["service_tax_rate"].ToString());
                        }
                        service_commission_from = reader["service_commission_from"].ToString();
                        if (reader["service_commission_rate_or_amount"] != DBNull.Value)
                        {
                            service_commission_rate_or_amount = Convert.ToDouble(reader["service_commission_rate_or_amount"].ToString());
                        }
                        service_point_from = reader["service_point_from"].ToString();
                        if (reader["service_point_rate_or_amount"] != DBNull.Value)
                        {
                            service_point_rate_or_amount = Convert.ToDouble(reader["service_point_rate_or_amount"].ToString());
                        }
                        if (reader["item_type"] != DBNull.Value)
                        {
                            item_type = reader["item_type"].ToString();
                        }
                        if (reader["service_manual_price"] != DBNull.Value)
                        {
                            service_manual_price = reader["service_manual_price"].ToString();
                        }
                        if (reader["reorder_level"] != DBNull.Value)
                        {
                            reorder_level = Convert.ToInt32(reader["reorder_level"]);
                        }
                        if (reader["product_code"] != DBNull.Value)
                        {
                            product_code = reader["product_code"].ToString();
                        }
                        else
                        {
                            product_code = "";
                        }

                        // For Product type of service, get current inventory
                        if (reader["service_type"].ToString() == "Product")
                        {
                            service_manual_price = reader["service_manual_price"].ToString();
                            // This is the same latest-entry lookup as in GetServiceInfo: the
                            // PRODUCT_INVENTORY row with the highest INVENTORY_ID supplies
                            // qty_after as the stock.
                            SqlCommand cmdCurrentInv = new SqlCommand("SELECT TOP(1)* FROM PRODUCT_INVENTORY WHERE SERVICE_ID = " + service_id + " ORDER BY INVENTORY_ID DESC", db.conn)
                            {
                                CommandType = CommandType.Text
                            };
                            DataSet dsCurrentInv = new DataSet();
                            SqlDataAdapter daCurrentInv = new SqlDataAdapter(cmdCurrentInv);
                            daCurrentInv.Fill(dsCurrentInv);
                            if (dsCurrentInv.Tables[0].Rows.Count > 0)
                            {
                                current_inventory = Convert.ToInt32(dsCurrentInv.Tables[0].Rows[0]["qty_after"]);
                            }
                            else
                            {
                                current_inventory = 0;
                            }
                        }
                        else
                        {
                            current_inventory = 0;
                        }
                        foundService = new Service
                        {
                            service_id = service_id,
                            service_category_id = service_category_id,
                            service_name = service_name,
                            service_price = service_price,
                            service_pos_x = service_pos_x,
                            service_pos_y = service_pos_y,
                            service_description = service_description,
                            service_btn_color = service_btn_color,
                            service_font_color = service_font_color,
                            service_status = service_status,
                            service_type = service_type,
                            service_added_date = service_added_date,
                            service_tax_rate = service_tax_rate,
                            service_commission_from = service_commission_from,
                            service_commission_rate_or_amount = service_commission_rate_or_amount,
                            service_point_from = service_point_from,
                            service_point_rate_or_amount = service_point_rate_or_amount,
                            item_type = item_type,
                            service_manual_price = service_manual_price,
                            reorder_level = reorder_level,
                            product_code = product_code,
                            current_inventory = current_inventory
                        };
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Get Service Information");
                // An exception discards any object already built, so the caller gets null both for
                // not found and for a failure.
                foundService = null;
            }
            finally
            {
                db.DbClose();
            }
            return foundService;
        }

        // Cloud

        /// <summary>
        /// Sets the cloud flag ("Y" or "N") of every service in the local database.
        /// </summary>
        public void updateCloudOptionsForServices(string parCloud)
        {
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // The flag is passed as a parameter. Nothing is returned, so a failed
                    // connection leaves the table unchanged without any message.
                    db.DbCommand("UPDATE services SET service_cloud = @cloud", new SqlParameter("@cloud", parCloud));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : updateCloudOptionsForServices", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// Deletes this store's cloud row for the given Service_ID. It works on a new local
        /// connection variable that hides the dbCon field, so the field is not changed by this
        /// call. Exceptions are shown in a message box, and the finally block closes the
        /// connection.
        /// </summary>
        public void deleteServiceToCloud(int parService_ID)
        {
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "acctname_nailreport";

            try
            {
                if (dbCon.IsConnect())
                {
                    // Delete Services in Cloud
                    string Query = "DELETE FROM Services ";
                    // Both values are concatenated into the statement. The id is an int, and the
                    // store code limits the delete to this store, so another store's row with the
                    // same Service_ID is kept.
                    Query += "WHERE service_id = " + parService_ID + " And ";
                    Query += "StoreCode = " + Global.HostStoreCode;

                    new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection).ExecuteNonQuery();

                    dbCon.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Get Category Information", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                dbCon.Close();
            }
        }

        /// <summary>
        /// Overwrites this store's cloud row for parService.service_id with the local values and
        /// the given sync status. It uses the dbCon field as the caller set it up, here
        /// SyncCloudDB. It has no error handling, so exceptions reach the caller, and if dbCon
        /// cannot connect nothing happens and nothing is reported.
        /// </summary>
        public void updateCloudServiceInfo(Service parService, int parSyncStatus)
        {
            if (dbCon.IsConnect())
            {
                // Update Services in Cloud
                string Query = "UPDATE Services ";
                Query += "SET ";
                Query += "CategoryID = @service_category_id , ";
                Query += "ServiceName = @service_name , ";
                Query += "Price = @service_price , ";
                Query += "PosX =  @service_pos_x , ";
                Query += "PosY = @service_pos_y , ";
                Query += "Description = @service_description , ";
                Query += "BackColor = @service_btn_color , ";
                Query += "FontColor = @service_font_color , ";
                Query += "Status = @service_status , ";
                // The cloud AddedDate gets the local added date here, but GetServiceInfoFromCloud
                // does not read it back and stamps pulled items with the current time instead.
                Query += "AddedDate = @service_added_date , ";
                Query += "ServiceType = @service_type , ";
                Query += "TaxRate = @service_tax_rate , ";
                Query += "CommissionFrom = @service_commission_from , ";
                Query += "CommissionRateOrAmount = @service_commission_rate_or_amount , ";
                Query += "PointFrom = @service_point_from , ";
                Query += "PointRateOrAmount = @service_point_rate_or_amount , ";
                Query += "ItemType = @item_type , ";
                Query += "ManualPrice = @service_manual_price , ";
                Query += "ReorderLevel = @reorder_level , ";
                Query += "ProductCode = @product_code, ";
                // Service_cloud and Service_Duration are not part of this update.
                Query += "SyncStatus = @SyncStatus ";
                Query += "WHERE service_id = @service_id And ";
                // StoreCode is concatenated rather than bound like the other values. It restricts
                // the update to this store's row.
                Query += "StoreCode = " + Global.HostStoreCode;

                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection);
                cmd.Parameters.AddWithValue("@service_category_id", parService.service_category_id);
                cmd.Parameters.AddWithValue("@service_name", parService.service_name);
                cmd.Parameters.AddWithValue("@service_price", parService.service_price);
                cmd.Parameters.AddWithValue("@service_pos_x", parService.service_pos_x);
                cmd.Parameters.AddWithValue("@service_pos_y", parService.service_pos_y);
                cmd.Parameters.AddWithValue("@service_description", parService.service_description);
                cmd.Parameters.AddWithValue("@service_btn_color", parService.service_btn_color);
                cmd.Parameters.AddWithValue("@service_font_color", parService.service_font_color);
                cmd.Parameters.AddWithValue("@service_status", parService.service_status);
                cmd.Parameters.AddWithValue("@service_added_date", parService.service_added_date);
                cmd.Parameters.AddWithValue("@service_type", parService.service_type);
                cmd.Parameters.AddWithValue("@service_tax_rate", parService.service_tax_rate);
                cmd.Parameters.AddWithValue("@service_commission_from", parService.service_commission_from);
                cmd.Parameters.AddWithValue("@service_commission_rate_or_amount", parService.service_commission_rate_or_amount);
                cmd.Parameters.AddWithValue("@service_point_from", parService.service_point_from);
                cmd.Parameters.AddWithValue("@service_point_rate_or_amount", parService.service_point_rate_or_amount);
                cmd.Parameters.AddWithValue("@item_type", parService.item_type);
                cmd.Parameters.AddWithValue("@service_manual_price", parService.service_manual_price);
                cmd.Parameters.AddWithValue("@reorder_level", parService.reorder_level);
                cmd.Parameters.AddWithValue("@product_code", parService.product_code);
                cmd.Parameters.AddWithValue("@SyncStatus", parSyncStatus);
                cmd.Parameters.AddWithValue("@service_id", parService.service_id);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets only SyncStatus on this store's cloud row for the given Service_ID, using the dbCon
        /// field. Like updateCloudServiceInfo, it neither catches errors nor reports a failed
        /// connection. SyncCloudDB calls it with 9 after pulling a row into the local table.
        /// </summary>
        public void updateCloudServiceSyncStatus(int parServiceID, int parSyncStatus)
        {
            if (dbCon.IsConnect())
            {
                // Update Services in Cloud
                string Query = "UPDATE Services ";
                Query += "SET ";
                Query += "SyncStatus = @SyncStatus ";
                Query += "WHERE service_id = @service_id And ";
                Query += "StoreCode = " + Global.HostStoreCode;

                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection);
                cmd.Parameters.AddWithValue("@SyncStatus", parSyncStatus);
                cmd.Parameters.AddWithValue("@service_id", parServiceID);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds a cloud row for a local service the cloud does not have yet. It copies the local
        /// values and stores the local id as Service_ID, together with this store's code.
        /// SyncStatus is the literal 9 in the SQL text, the same value SyncCloudDB sets on rows it
        /// has just handled. It uses dbCon as set up by the caller and has no error handling.
        /// </summary>
        public void insertCloudServiceInfo(Service parService)
        {
            if (dbCon.IsConnect())
            {
                // Insert Services in Cloud
                string Query = "INSERT INTO Services ";
                Query += "(CategoryID, ServiceName, Price, PosX, PosY, Description, BackColor, FontColor, Status, AddedDate, ";
                Query += "ServiceType, TaxRate, ";
                Query += "CommissionFrom, CommissionRateOrAmount, PointFrom, PointRateOrAmount, ItemType, ";
                Query += "ManualPrice, ReorderLevel, ProductCode, Service_ID, StoreCode, SyncStatus";
                Query += ") VALUES ( ";
                Query += "@service_category_id, @service_name, @service_price, @service_pos_x, @service_pos_y, @service_description, ";
                Query += "@service_btn_color, @service_font_color, @service_status, @service_added_date, ";
                Query += "@service_type, @service_tax_rate, ";
                Query += "@service_commission_from, @service_commission_rate_or_amount, ";
                Query += "@service_point_from, @service_point_rate_or_amount, ";
                Query += "@item_type, ";
                Query += "@service_manual_price, @reorder_level, @product_code, @Service_ID, @StoreCode, 9";
                Query += ")";

                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection);
                cmd.Parameters.AddWithValue("@service_category_id", parService.service_category_id);
                cmd.Parameters.AddWithValue("@service_name", parService.service_name);
                cmd.Parameters.AddWithValue("@service_price", parService.service_price);
                cmd.Parameters.AddWithValue("@service_pos_x", parService.service_pos_x);
                cmd.Parameters.AddWithValue("@service_pos_y", parService.service_pos_y);
                cmd.Parameters.AddWithValue("@service_description", parService.service_description);
                cmd.Parameters.AddWithValue("@service_btn_color", parService.service_btn_color);
                cmd.Parameters.AddWithValue("@service_font_color", parService.service_font_color);
                cmd.Parameters.AddWithValue("@service_status", parService.service_status);
                cmd.Parameters.AddWithValue("@service_added_date", parService.service_added_date);
                cmd.Parameters.AddWithValue("@service_type", parService.service_type);
                cmd.Parameters.AddWithValue("@service_tax_rate", parService.service_tax_rate);
                cmd.Parameters.AddWithValue("@service_commission_from", parService.service_commission_from);
                cmd.Parameters.AddWithValue("@service_commission_rate_or_amount", parService.service_commission_rate_or_amount);
                cmd.Parameters.AddWithValue("@service_point_from", parService.service_point_from);
                cmd.Parameters.AddWithValue("@service_point_rate_or_amount", parService.service_point_rate_or_amount);
                cmd.Parameters.AddWithValue("@item_type", parService.item_type);
                cmd.Parameters.AddWithValue("@service_manual_price", parService.service_manual_price);
                cmd.Parameters.AddWithValue("@reorder_level", parService.reorder_level);
                cmd.Parameters.AddWithValue("@product_code", parService.product_code);
                cmd.Parameters.AddWithValue("@service_id", parService.service_id);
                // Here the store code is bound as a parameter, unlike the concatenated store code
                // in the update and delete statements.
                cmd.Parameters.AddWithValue("@StoreCode", Global.HostStoreCode);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reconciles each local service with this store's cloud row of the same Service_ID. With
        /// status 1 or 9, the local values overwrite the cloud row, which is then marked 9. With
        /// status 0, the cloud values overwrite the local row, and the cloud row is then marked 9.
        /// With no cloud row, the service is inserted with status 9. Any other status leaves both
        /// sides unchanged. Returns false only when the cloud connection fails.
        /// </summary>
        public bool SyncCloudDB(List<Service> ServiceList)
        {
            bool result = false;
            // Resets the singleton and stores the new connection in dbCon. updateCloudServiceInfo,
            // updateCloudServiceSyncStatus and insertCloudServiceInfo use it for every service in
            // the loop. There is no catch here, so an exception from any step leaves the method,
            // skips the final Close, and leaves the services before it already synced.
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "acctname_nailreport";

            if (dbCon.IsConnect())
            {
                foreach (Service s in ServiceList)
                {
                    // Runs one lookup per service, matched on store code and id, and selects only
                    // the columns a pull needs. For service id 42 the condition ends with
                    // Service_ID = 42.
                    string Query = "SELECT Service_ID, SyncStatus, CategoryID, ServiceName, Price,  Description,  PosX, PosY,  ServiceType, TaxRate, ReorderLevel, ProductCode, BackColor, FontColor, CommissionFrom, CommissionRateOrAmount, PointFrom, PointRateOrAmount   FROM Services WHERE STORECODE = " + Global.HostStoreCode
                        + " AND Service_ID = " + s.service_id;

                    MySql.Data.MySqlClient.MySqlCommand myCommand = new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection);

                    DataTable dataTable = new DataTable();
                    MySql.Data.MySqlClient.MySqlDataAdapter mySqlDataAdapter = new MySql.Data.MySqlClient.MySqlDataAdapter(myCommand);
                    mySqlDataAdapter.Fill(dataTable);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // SyncStatus is compared as text, so it must read back exactly as 1, 9 or
                        // 0. The 1 and 9 branches do the same thing; for example, a cloud row at 1
                        // receives the local values and ends at 9.
                        if (dataTable.Rows[0]["SyncStatus"].ToString() == "1")
                        {
                            updateCloudServiceInfo(s, 9);
                        }
                        else if (dataTable.Rows[0]["SyncStatus"].ToString() == "9")
                        {
                            updateCloudServiceInfo(s, 9);
                        }
                        else if (dataTable.Rows[0]["SyncStatus"].ToString() == "0")
                        {
                            // The cloud values go into this instance's fields, not into s, because
                            // updateServiceFromCloudToDB writes from this instance. They must all be
                            // filled before that call.
                            service_category_id = Convert.ToInt32(dataTable.Rows[0]["CategoryID"]);
                            service_name = dataTable.Rows[0]["ServiceName"].ToString();
                            service_price = Convert.ToDouble(dataTable.Rows[0]["Price"]);

                            service_description = dataTable.Rows[0]["Description"].ToString();
                            service_pos_x = Convert.ToInt32(dataTable.Rows[0]["PosX"]);
                            service_pos_y = Convert.ToInt32(dataTable.Rows[0]["PosY"]);
                            service_type = dataTable.Rows[0]["ServiceType"].ToString();
                            service_tax_rate = Convert.ToDouble(dataTable.Rows[0]["TaxRate"]);
                            reorder_level = Convert.ToInt32(dataTable.Rows[0]["ReorderLevel"]);
                            product_code = dataTable.Rows[0]["ProductCode"].ToString();
                            // This equals s.service_id, because of the WHERE clause, so
                            // updateServiceFromCloudToDB updates the local row that s came from.
                            service_id = Convert.ToInt32(dataTable.Rows[0]["Service_ID"]);

                            if (dataTable.Rows[0]["BackColor"] == DBNull.Value)
                                service_btn_color = "#FFFFFFFF";
                            else
                                service_btn_color = dataTable.Rows[0]["BackColor"].ToString();

                            if (dataTable.Rows[0]["FontColor"] == DBNull.Value)
                                service_font_color = "#00000000";
                            else
                                service_font_color = dataTable.Rows[0]["FontColor"].ToString();

                            if (dataTable.Rows[0]["CommissionFrom"].ToString() == "No Commission")
                                service_commission_from = "";
                            else
                                service_commission_from = dataTable.Rows[0]["CommissionFrom"].ToString();

                            if (dataTable.Rows[0]["PointFrom"].ToString() == "No Point")
                                service_point_from = "";
                            else
                                service_point_from = dataTable.Rows[0]["PointFrom"].ToString();

                            service_point_rate_or_amount = Convert.ToDouble(dataTable.Rows[0]["PointRateOrAmount"]);
                            service_commission_rate_or_amount = Convert.ToDouble(dataTable.Rows[0]["CommissionRateOrAmount"]);

                            // updateServiceFromCloudToDB does not write status, added date, item type or
                            // manual price. Those local columns keep their values, and the fields
                            // not copied above never reach the table.
                            updateServiceFromCloudToDB();
                            // This runs after the local write, whatever updateServiceFromCloudToDB
                            // returned, and marks the cloud row as handled.
                            updateCloudServiceSyncStatus(service_id, 9);
                        }
                    }
                    else
                    {
                        // There is no cloud row for this store and id yet, so the local service is
                        // created in the cloud, where insertCloudServiceInfo gives it status 9.
                        insertCloudServiceInfo(s);
                    }
                }
                result = true;
            }
            dbCon.Close();
            return result;
        }

        /// <summary>
        /// Inserts every item of the list as a new local row; the items are normally filled by
        /// GetServiceInfoFromCloud. Each item then gets its new local id in service_id and keeps
        /// the id it arrived with in serviceTemp_id. Returns false when the connection fails or an
        /// exception stops the loop. Items handled before the exception keep their new ids.
        /// </summary>
        public bool SyncCloudDBToLocal(List<Service> ServiceList)
        {
            bool result = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {

                    db.DbOpen();
                    foreach (Service s in ServiceList)
                    {
                        // SQL
                        string Query = "INSERT INTO services ";
                        // The cloud flag and duration columns are left out of this insert, and
                        // CreateTable gives them no default, so the new rows start with NULL
                        // there.
                        Query += "(service_category_id, service_name, service_price, service_pos_x, service_pos_y, service_description, service_status, service_added_date, ";
                        Query += "service_type, service_tax_rate, ";
                        Query += "item_type, service_manual_price, reorder_level, product_code, service_btn_color, service_font_color, ";
                        Query += " service_point_rate_or_amount, service_commission_rate_or_amount , service_point_from, service_commission_from ";
                        Query += ") VALUES ( ";
                        Query += "@service_category_id, @service_name, @service_price, @service_pos_x, @service_pos_y, @service_description, ";
                        Query += "@service_status, @service_added_date, ";
                        Query += "@service_type, @service_tax_rate, ";
                        Query += "@item_type, ";
                        Query += "@service_manual_price, @reorder_level, @product_code, @service_btn_color, @service_font_color, ";
                        Query += "@service_point_rate_or_amount, @service_commission_rate_or_amount , @service_point_from, @service_commission_from";
                        Query += ")";

                        SqlCommand cmd = new SqlCommand(Query, db.conn);
                        cmd.Parameters.AddWithValue("@service_category_id", s.service_category_id);
                        cmd.Parameters.AddWithValue("@service_name", s.service_name);
                        cmd.Parameters.AddWithValue("@service_price", s.service_price);
                        cmd.Parameters.AddWithValue("@service_pos_x", s.service_pos_x);
                        cmd.Parameters.AddWithValue("@service_pos_y", s.service_pos_y);
                        cmd.Parameters.AddWithValue("@service_description", s.service_description);

                        cmd.Parameters.AddWithValue("@service_status", s.service_status);
                        cmd.Parameters.AddWithValue("@service_added_date", s.service_added_date);
                        cmd.Parameters.AddWithValue("@service_type", s.service_type);
                        cmd.Parameters.AddWithValue("@service_tax_rate", s.service_tax_rate);

                        cmd.Parameters.AddWithValue("@item_type", s.item_type);
                        cmd.Parameters.AddWithValue("@service_manual_price", s.service_manual_price);
                        cmd.Parameters.AddWithValue("@reorder_level", s.reorder_level);
                        cmd.Parameters.AddWithValue("@product_code", s.product_code);
                        cmd.Parameters.AddWithValue("@service_btn_color", s.service_btn_color);
                        cmd.Parameters.AddWithValue("@service_font_color", s.service_font_color);

                        cmd.Parameters.AddWithValue("@service_commission_from", s.service_commission_from);
                        cmd.Parameters.AddWithValue("@service_point_from", s.service_point_from);
                        cmd.Parameters.AddWithValue("@service_commission_rate_or_amount", s.service_commission_rate_or_amount);
                        cmd.Parameters.AddWithValue("@service_point_rate_or_amount", s.service_point_rate_or_amount);

                        // When no row was inserted, the id lookup is skipped and that item's ids
                        // stay unchanged.
                        if (cmd.ExecuteNonQuery() != 0)
                        {
                            // The new row is found by name, category and added date. If several
                            // rows match, the last one read supplies the id.
                            Query = "SELECT * FROM Services ";
                            Query += "WHERE ";
                            Query += "service_name = @service_name ";
                            Query += "AND service_category_id = @service_category_id ";
                            Query += "AND service_added_date = @service_added_date";

                            SqlCommand lookupCmd = new SqlCommand(Query, db.conn);
                            lookupCmd.Parameters.AddWithValue("@service_name", s.service_name);
                            lookupCmd.Parameters.AddWithValue("@service_category_id", s.service_category_id);
                            lookupCmd.Parameters.AddWithValue("@service_added_date", s.service_added_date);
                            SqlDataReader reader = lookupCmd.ExecuteReader();
                            while (reader.Read())
                            {
                                // This instance's own service_id field is used as scratch space
                                // here; it is separate from s.service_id.
                                service_id = Convert.ToInt32(reader["service_id"]);
                            }
                            reader.Close();

                            // The order matters: the incoming id must be copied to serviceTemp_id
                            // before s.service_id is overwritten. Example: a cloud item with
                            // Service_ID 7 that is inserted locally as identity 31 ends with
                            // serviceTemp_id 7 and service_id 31. updateCloudServiceID then writes
                            // 31 back to the cloud.
                            s.serviceTemp_id = s.service_id;
                            s.service_id = service_id;

                        }
                    }
                    result = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : addCategoryToDB", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            finally
            {
                db.DbClose();
            }
            return result;
        }

        /// <summary>
        /// Writes each item's local service_id back into its cloud row, found by the cloud key
        /// cloud_id, and marks the row 9. The SyncStatus = 0 condition limits it to rows still
        /// waiting to be pulled, so a second run changes nothing. The items need cloud_id from
        /// GetServiceInfoFromCloud and the local id from SyncCloudDBToLocal.
        /// </summary>
        public void updateCloudServiceID(List<Service> ServiceList)
        {
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "acctname_nailreport";

            try
            {
                string Query = "";
                if (dbCon.IsConnect())
                {
                    foreach (Service s in ServiceList)
                    {
                        // Update Services in Cloud
                        Query = "UPDATE Services ";
                        Query += "SET ";
                        // The values are ints or the store code, concatenated. For service_id 31
                        // and cloud_id 12, the statement sets Service_ID = 31 on the row with ID =
                        // 12.
                        Query += "Service_ID = " + s.service_id + ", ";
                        Query += "SyncStatus = 9 ";
                        Query += "WHERE ID = " + s.cloud_id + " And ";
                        Query += "SyncStatus = 0 And ";
                        Query += "StoreCode = " + Global.HostStoreCode;

                        new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection).ExecuteNonQuery();
                    }
                    dbCon.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Get Category Information", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                dbCon.Close();
            }
        }

        /// <summary>
        /// For each product in the list, totals this year's local sales and writes the count and
        /// amount into the cloud columns SalesCount and SalesTotal. Items that are not products are
        /// skipped. Each product's totals are read from local order_details through a separate
        /// local connection while the cloud connection stays open.
        /// </summary>
        public void updateCloudProductTotal(List<Service> ServiceList)
        {
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "acctname_nailreport";

            try
            {
                string Query = "";
                if (dbCon.IsConnect())
                {
                    foreach (Service s in ServiceList)
                    {
                        if (s.service_type == "Product")
                        {
                            // Both fields are reset before each call because
                            // getInventorySalesTotal leaves them untouched when it cannot connect
                            // or hits an exception. In that case the product gets zeros rather
                            // than the previous product's totals.
                            intTotalCount = 0;
                            decSalesTotal = 0;
                            getInventorySalesTotal(s.service_id);

                            Query = "UPDATE Services ";
                            Query += "SET ";
                            // InvariantCulture always writes a dot as the decimal separator, so
                            // 1234.5 appears as 1234.5 and never as 1234,5, which SQL would read
                            // as two separate values.
                            Query += "SalesTotal = " + decSalesTotal.ToString(CultureInfo.InvariantCulture) + ", ";
                            Query += "SalesCount = " + intTotalCount + " ";
                            Query += "WHERE Service_ID = " + s.service_id + " And ";
                            Query += "StoreCode = " + Global.HostStoreCode;

                            new MySql.Data.MySqlClient.MySqlCommand(Query, dbCon.Connection).ExecuteNonQuery();
                        }
                    }
                    dbCon.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Get Category Information", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                dbCon.Close();
            }
        }

        /// <summary>
        /// Sends a product's reorder level and current stock to its row in the cloud.
        /// </summary>
        public void updateCloudProductReorder(string parReorderLevel, string parInventory, int parServiceID)
        {
            SalonDB.Model.MysqlConnection.SetInstanceToNull();
            SalonDB.Model.MysqlConnection dbCon = SalonDB.Model.MysqlConnection.Instance();
            dbCon.DatabaseName = "acctname_nailreport";

            try
            {
                if (dbCon.IsConnect())
                {
                    // Both values are bound as strings, and the server converts them to the column
                    // types. The store code is bound as well. Nothing is returned, so when this
                    // store has no row with that Service_ID the call changes nothing and reports
                    // nothing.
                    MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(
                        "UPDATE Services SET ReorderLevel = @reorder_level, Inventory = @inventory WHERE Service_ID = @service_id And StoreCode = @store_code", dbCon.Connection);
                    cmd.Parameters.AddWithValue("@reorder_level", parReorderLevel);
                    cmd.Parameters.AddWithValue("@inventory", parInventory);
                    cmd.Parameters.AddWithValue("@service_id", parServiceID);
                    cmd.Parameters.AddWithValue("@store_code", Global.HostStoreCode);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "updateCloudProductReorder", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                dbCon.Close();
            }
        }

        /// <summary>
        /// Totals the local order_details lines for one item from January 1 of the current year
        /// onward. The quantity goes into intTotalCount and the sum of price times quantity into
        /// decSalesTotal. The results exist only in those fields, so the caller must read them
        /// right after the call. On a failed connection or an exception, both fields keep their
        /// previous values.
        /// </summary>
        public void getInventorySalesTotal(int parServiceID)
        {
            SqlDataReader reader;
            var db = new DB();

            string query = "";

            // The year start is written in the sortable s pattern, yyyy-MM-ddTHH:mm:ss, which SQL
            // Server reads the same way under any language or date format setting. The item id is
            // an int, so it appears as a plain number.
            query = "SELECT SUM(item_qty) as TotalQty, SUM(item_price*item_qty) as TotalAmount FROM order_details WHERE item_id = " + parServiceID +
                " AND datetime_payment >='" + new DateTime(DateTime.Now.Year, 1, 1).ToString("s", CultureInfo.InvariantCulture) + "'";

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    db.DbCommand(query);
                    reader = db.DbExecuteReader();
                    // An aggregate without GROUP BY always returns one row, so the outer else is a
                    // fallback. When no order lines match, that row holds NULLs, and the IsDBNull
                    // checks turn them into 0 and 0.
                    if (reader.HasRows && reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // For lines of 2 units at 10.00 and 1 unit at 5.50, TotalQty is 3 and
                            // TotalAmount is 25.50. These become intTotalCount 3 and decSalesTotal
                            // 25.50.
                            intTotalCount = Convert.ToInt32( reader["TotalQty"]);
                        }
                        else
                        {
                            intTotalCount = 0;
                        }
                        if (!reader.IsDBNull(1))
                        {
                            decSalesTotal = Convert.ToDecimal(reader["TotalAmount"]);
                        }
                        else
                        {
                            decSalesTotal = 0;
                        }
                    }
                    else
                    {
                        intTotalCount = 0;
                        decSalesTotal = 0;
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Get Service Information");
            }
            finally
            {
                db.DbClose();
            }
        }

    }
}
