/*
 * Maps one row of the InvoiceHoldDetail table: parent category, category, item with price and
 * discount, employee, customer, hold and paid times, and status. GetInvoiceHoldDetailInfo reads
 * rows into this instance's properties and copies each row into a new object in the caller's
 * collection. AddInvoiceHoldDetailToDB and UpdateInvoiceHoldDetailToDB write the current property
 * values. Both build their column lists so that null strings and DateTime.MinValue times are left
 * out. The two delete methods remove rows by Id or by a clause the caller supplies, and
 * CreateTable builds the column definitions. Each database method creates its own DB object and
 * calls DbClose in a finally block, so no connection state is shared between calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using SIM;
using System.Management;

namespace SalonDB
{
    /// <summary>
    /// Each instance mirrors one table row, and several members each cover every stored field:
    /// Clone, IsSame, InvoiceHoldDetailClear, NotifyAllValues, the reader loop, both writers and
    /// CreateTable. A new column must be added in each of these places, or copies, comparisons and
    /// saved rows will silently miss it.
    /// </summary>
    public class InvoiceHoldDetail : INotifyPropertyChanged
    {
        //--------------------------------------------------------------------------
        // Variaveis
        //--------------------------------------------------------------------------

        private Int64 id;
        /// <summary>
        /// Links the line to its parent hold; GetInvoiceHoldDetailInfo filters on this column when
        /// it is given a nonzero id.
        /// </summary>
        private Int64 invoiceHoldId;
        private Int32 parentCategoryId;
        private String parentCategoryName;
        private Int32 categoryId;
        private String categoryName;
        private Int32 itemId;
        private Double itemPrice;
        private String itemName;
        private String itemDesc;
        private String itemType;
        private Double itemDiscount;
        private Int32 employeeId;
        private String employeeName;
        private Int32 customerId;
        private String customerName;
        /// <summary>
        /// DateTime.MinValue, the value Convert.ToDateTime(null) yields, marks an unset time. The
        /// writers leave the HoldTime column out in that case, and the lookup after an insert then
        /// matches on ItemId alone.
        /// </summary>
        private DateTime holdTime;
        /// <summary>
        /// Uses the same MinValue convention as holdTime. An unpaid line can keep this unset, and
        /// the writers then omit the PaidTime column.
        /// </summary>
        private DateTime paidTime;
        /// <summary>
        /// CreateTable gives this column nvarchar(10), so at most ten characters can be stored.
        /// </summary>
        private String status;

        //--------------------------------------------------------------------------
        // Implementacao da interface INotifyPropertyChanged
        //--------------------------------------------------------------------------

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for one property name. The null check covers the case where
        /// nothing has subscribed and the event delegate is null. Only NotifyAllValues calls this
        /// method, because none of the setters below do.
        /// </summary>
        private void OnPropertyChanged( string propertyName )
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //--------------------------------------------------------------------------
        // Propriedades 
        //--------------------------------------------------------------------------

        public Int64 Id
        {
            // Every setter in this class assigns the field directly and raises no PropertyChanged.
            // Bound views therefore show new values only after NotifyAllValues is called.
            get { return id; }
            // Id is the table's identity key. UpdateInvoiceHoldDetailToDB and
            // DeleteInvoiceHoldDetailToDB address the row by it, and AddInvoiceHoldDetailToDB
            // replaces it with the value read back after the insert.
            set { id = value; }
        }

        public Int64 InvoiceHoldId
        {
            get { return invoiceHoldId; }
            set { invoiceHoldId = value; }
        }

        public Int32 ParentCategoryId
        {
            get { return parentCategoryId; }
            set { parentCategoryId = value; }
        }

        public String ParentCategoryName
        {
            get { return parentCategoryName; }
            set { parentCategoryName = value; }
        }

        public Int32 CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public String CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }

        public Int32 ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public Double ItemPrice
        {
            get { return itemPrice; }
            set { itemPrice = value; }
        }

        public Double ItemDiscount
        {
            get { return itemDiscount; }
            set { itemDiscount = value; }
        }

        public String ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public String ItemDesc
        {
            get { return itemDesc; }
            set { itemDesc = value; }
        }

        public String ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }
        public Int32 EmployeeId
        {
            get { return employeeId; }
            set { employeeId = value; }
        }

        public String EmployeeName
        {
            get { return employeeName; }
            set { employeeName = value; }
        }

        public Int32 CustomerId
        {
            get { return customerId; }
            set { customerId = value; }
        }

        public String CustomerName
        {
            get { return customerName; }
            set { customerName = value; }
        }

        public DateTime HoldTime
        {
            get { return holdTime; }
            set { holdTime = value; }
        }

        public DateTime PaidTime
        {
            get { return paidTime; }
            set { paidTime = value; }
        }

        public String Status
        {
            get { return status; }
            set { status = value; }
        }

        //--------------------------- SPECIAL METHODS ------------------------------

        public void NotifyAllValues()
        {
            // Each string must match a property name exactly. If a property is renamed and its
            // string here is not, the binding to that property stops refreshing, with no error.
            OnPropertyChanged("Id");
            OnPropertyChanged("InvoiceHoldId");
            OnPropertyChanged("ParentCategoryId");
            OnPropertyChanged("ParentCategoryName");
            OnPropertyChanged("CategoryId");
            OnPropertyChanged("CategoryName");
            OnPropertyChanged("ItemId");
            OnPropertyChanged("ItemPrice");
            OnPropertyChanged("ItemDiscount");
            OnPropertyChanged("ItemName");
            OnPropertyChanged("ItemDesc");
            OnPropertyChanged("ItemType");
            OnPropertyChanged("EmployeeId");
            OnPropertyChanged("EmployeeName");
            OnPropertyChanged("CustomerId");
            OnPropertyChanged("CustomerName");
            OnPropertyChanged("HoldTime");
            OnPropertyChanged("PaidTime");
            OnPropertyChanged("Status");
        }

        public object Clone()
        {
            // Copies the fields one by one through an object initializer. Strings are shared
            // references rather than duplicated. The copy starts with no PropertyChanged
            // subscribers. The return type is object, so callers cast the result back to
            // InvoiceHoldDetail.
            return new InvoiceHoldDetail
            {
                id = id,
                invoiceHoldId = invoiceHoldId,
                parentCategoryId = parentCategoryId,
                parentCategoryName = parentCategoryName,
                categoryId = categoryId,
                categoryName = categoryName,
                itemId = itemId,
                itemPrice = itemPrice,
                itemName = itemName,
                itemDesc = itemDesc,
                itemType = itemType,
                itemDiscount = itemDiscount,
                employeeId = employeeId,
                employeeName = employeeName,
                customerId = customerId,
                customerName = customerName,
                holdTime = holdTime,
                paidTime = paidTime,
                status = status,

            };
        }

        public bool IsSame(InvoiceHoldDetail other)
        {
            // A null argument never matches.
            if (other == null)
            {
                return false;
            }

            // The same reference matches itself without any field checks.
            if (other == this)
            {
                return true;
            }

            // Fields are compared in declaration order, and the first difference returns false.
            // Strings compare by value through ==. The Double fields compare exactly, so 10.0 and
            // 10.000000001 count as different.
            if (other.id != id)
            {
                return false;
            }
            if (other.invoiceHoldId != invoiceHoldId)
            {
                return false;
            }
            if (other.parentCategoryId != parentCategoryId)
            {
                return false;
            }
            if (other.parentCategoryName != parentCategoryName)
            {
                return false;
            }
            if (other.categoryId != categoryId)
            {
                return false;
            }
            if (other.categoryName != categoryName)
            {
                return false;
            }
            if (other.itemId != itemId)
            {
                return false;
            }
            if (other.itemPrice != itemPrice)
            {
                return false;
            }
            if (other.itemName != itemName)
            {
                return false;
            }
            if (other.itemDesc != itemDesc)
            {
                return false;
            }
            if (other.itemType != itemType)
            {
                return false;
            }
            if (other.itemDiscount != itemDiscount)
            {
                return false;
            }
            if (other.employeeId != employeeId)
            {
                return false;
            }
            if (other.employeeName != employeeName)
            {
                return false;
            }
            if (other.customerId != customerId)
            {
                return false;
            }
            if (other.customerName != customerName)
            {
                return false;
            }
            // DateTime == compares ticks, so two unset times (both MinValue) are equal.
            if (other.holdTime != holdTime)
            {
                return false;
            }
            if (other.paidTime != paidTime)
            {
                return false;
            }
            if (other.status != status)
            {
                return false;
            }

            // Reached only when every stored field matches. PropertyChanged subscribers are not
            // part of the comparison.
            return true;
        }


        private void InvoiceHoldDetailClear()
        {
            // Called before each row is read, so a NULL column leaves a default value instead of
            // the previous row's value. Strings become String.Empty, not null. As a result,
            // objects loaded through GetInvoiceHoldDetailInfo later write every text column in Add
            // and Update.
            id = 0;
            invoiceHoldId = 0;
            itemId = 0;
            itemName = String.Empty;
            itemPrice = 0;
            itemDesc = String.Empty;
            itemType = String.Empty;
            itemDiscount = 0;
            parentCategoryId = 0;
            parentCategoryName = String.Empty;
            categoryId = 0;
            categoryName = String.Empty;
            employeeId = 0;
            employeeName = String.Empty;
            customerId = 0;
            customerName = String.Empty;
            // Convert.ToDateTime(null) returns DateTime.MinValue. That is the same sentinel the
            // writers test against when deciding whether to skip the time columns.
            holdTime = Convert.ToDateTime(null);
            paidTime = Convert.ToDateTime(null);
            status = String.Empty;
        }

        //--------------------------------------------------------------------------
        // Get Record
        // Metodos para acessar a DB ( SELECT )
        //--------------------------------------------------------------------------
        public Boolean GetInvoiceHoldDetailInfo(ObservableCollection<InvoiceHoldDetail> invoiceHoldDetailList, Int64 selectedInvoiceHoldId = 0)
        {
            // The caller's collection is emptied first. After an exception it holds only the rows
            // read before the failure. When no rows match, it stays empty and the method still
            // returns true.
            invoiceHoldDetailList.Clear();

            DB conn = new DB();
            try
            {
                // All reading is skipped when DbConnect returns false; the method then returns
                // true with the list empty.
                if (conn.DbConnect())
                {
                    SqlDataReader dataReader;
                    conn.DbOpen();
                    String query = String.Empty;

                    query = "SELECT * FROM InvoiceHoldDetail ";

                    // Zero means no filter, so every row in the table is loaded. A nonzero id such
                    // as 42 appends WHERE InvoiceHoldId = 42 to the SELECT.
                    if (selectedInvoiceHoldId != 0)
                    {
                        query += " WHERE InvoiceHoldId = " + selectedInvoiceHoldId;
                    }

                    conn.DbCommand(query);
                    dataReader = conn.DbExecuteReader();
                    // This instance serves as scratch space. Each row is read into its own
                    // properties and then copied into a new object, so after the loop this object
                    // holds the last row's values.
                    while (dataReader.Read())
                    {
                        InvoiceHoldDetailClear();

                        // Read without a DBNull test because CreateTable makes Id an identity
                        // column, which always has a value.
                        Id = Convert.ToInt64(dataReader["Id"]);

                        if (dataReader["InvoiceHoldId"] != DBNull.Value)
                        {
                            InvoiceHoldId = Convert.ToInt64(dataReader["InvoiceHoldId"]);
                        }

                        if (dataReader["ParentCategoryId"] != DBNull.Value)
                        {
                            ParentCategoryId = Convert.ToInt32(dataReader["ParentCategoryId"]);
                        }

                        if (dataReader["ParentCategoryName"] != DBNull.Value)
                        {
                            ParentCategoryName = dataReader["ParentCategoryName"].ToString();
                        }

                        if (dataReader["CategoryId"] != DBNull.Value)
                        {
                            CategoryId = Convert.ToInt32(dataReader["CategoryId"]);
                        }

                        if (dataReader["CategoryName"] != DBNull.Value)
                        {
                            CategoryName = dataReader["CategoryName"].ToString();
                        }

                        if (dataReader["ItemId"] != DBNull.Value)
                        {
                            ItemId = Convert.ToInt32(dataReader["ItemId"]);
                        }

                        if (dataReader["ItemName"] != DBNull.Value)
                        {
                            ItemName = dataReader["ItemName"].ToString();
                        }

                        if (dataReader["ItemPrice"] != DBNull.Value)
                        {
                            ItemPrice = Convert.ToDouble(dataReader["ItemPrice"]);
                        }

                        if (dataReader["ItemDesc"] != DBNull.Value)
                        {
                            ItemDesc = dataReader["ItemDesc"].ToString();
                        }

                        if (dataReader["ItemType"] != DBNull.Value)
                        {
                            ItemType = dataReader["ItemType"].ToString();
                        }

                        if (dataReader["ItemDiscount"] != DBNull.Value)
                        {
                            ItemDiscount = Convert.ToDouble(dataReader["ItemDiscount"]);
                        }

                        if (dataReader["EmployeeId"] != DBNull.Value)
                        {
                            EmployeeId = Convert.ToInt32(dataReader["EmployeeId"]);
                        }

                        if (dataReader["EmployeeName"] != DBNull.Value)
                        {
                            EmployeeName = dataReader["EmployeeName"].ToString();
                        }

                        if (dataReader["CustomerId"] != DBNull.Value)
                        {
                            CustomerId = Convert.ToInt32(dataReader["CustomerId"]);
                        }

                        if (dataReader["CustomerName"] != DBNull.Value)
                        {
                            CustomerName = dataReader["CustomerName"].ToString();
                        }

                        // DBNull.ToString() returns an empty string, so this test skips NULL times
                        // and leaves HoldTime at DateTime.MinValue. The PaidTime test below works
                        // the same way.
                        if (!String.IsNullOrEmpty(dataReader["HoldTime"].ToString()))
                        {
                            HoldTime = Convert.ToDateTime(dataReader["HoldTime"]);
                        }

                        if (!String.IsNullOrEmpty(dataReader["PaidTime"].ToString()))
                        {
                            PaidTime = Convert.ToDateTime(dataReader["PaidTime"]);
                        }

                        if (dataReader["Status"] != DBNull.Value)
                        {
                            Status = dataReader["Status"].ToString();
                        }

                        // A fresh object is created for every row. Adding this instance instead
                        // would put one shared reference in every slot, and every slot would show
                        // the last row.
                        invoiceHoldDetailList.Add(new InvoiceHoldDetail()
                        {
                            Id = Id,
                            InvoiceHoldId = InvoiceHoldId,
                            ParentCategoryId = ParentCategoryId,
                            ParentCategoryName = ParentCategoryName,
                            CategoryId = CategoryId,
                            CategoryName = CategoryName,
                            ItemId = ItemId,
                            ItemName = ItemName,
                            ItemPrice = ItemPrice,
                            ItemDesc = ItemDesc,
                            ItemType = ItemType,
                            ItemDiscount = ItemDiscount,
                            EmployeeId = EmployeeId,
                            EmployeeName = EmployeeName,
                            CustomerId = CustomerId,
                            CustomerName = CustomerName,
                            HoldTime = HoldTime,
                            PaidTime = PaidTime,
                            Status = Status,
                        }
                       );
                    }
                    dataReader.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and turned into a false return. The finally block
                // still calls DbClose.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : GetInvoiceHoldDetailInfo",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                conn.DbClose();
            }
            return true;
        }

        public Boolean AddInvoiceHoldDetailToDB()
        {
            // Inserts the current values and then reads the row's Id back into this instance.
            // Callers can use that Id afterwards for updates or deletes.
            String query = String.Empty;
            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();

                    // Three parts are built under identical conditions and in the same order: the
                    // column list, the value list, and the parameters added below. A change to one
                    // condition must be made in all three places, or the column, value and
                    // parameter counts stop matching.
                    query = "INSERT INTO InvoiceHoldDetail ( ";

                    query += "InvoiceHoldId";

                    query += ", ParentCategoryId";

                    // A null string leaves the column out of the INSERT, so the table's default or
                    // NULL applies. String.Empty, by contrast, is written as an empty string.
                    if (ParentCategoryName != null)
                    {
                        query += ", ParentCategoryName";
                    }

                    query += ", CategoryId";

                    if (CategoryName != null)
                    {
                        query += ", CategoryName";
                    }

                    query += ", ItemId";

                    if (ItemName != null)
                    {
                        query += ", ItemName";
                    }

                    query += ", ItemPrice";

                    if (ItemDesc != null)
                    {
                        query += ", ItemDesc";
                    }

                    if (ItemType != null)
                    {
                        query += ", ItemType";
                    }

                    query += ", ItemDiscount";

                    query += ", EmployeeId";

                    if (EmployeeName != null)
                    {
                        query += ", EmployeeName";
                    }

                    query += ", CustomerId";

                    if (CustomerName != null)
                    {
                        query += ", CustomerName";
                    }

                    // An unset time is omitted rather than sent, because SQL Server's datetime
                    // type cannot hold DateTime.MinValue.
                    if (HoldTime != Convert.ToDateTime(null))
                    {
                        query += ", HoldTime";
                    }

                    if (PaidTime != Convert.ToDateTime(null))
                    {
                        query += ", PaidTime";
                    }

                    if (Status != null)
                    {
                        query += ", Status";
                    }


                    query += ") VALUES (";
                    query += "@InvoiceHoldId";

                    query += ", @ParentCategoryId";

                    if (ParentCategoryName != null)
                    {
                        query += ", @ParentCategoryName";
                    }

                    query += ", @CategoryId";

                    if (CategoryName != null)
                    {
                        query += ", @CategoryName";
                    }

                    query += ", @ItemId";

                    if (ItemName != null)
                    {
                        query += ", @ItemName";
                    }

                    query += ", @ItemPrice";

                    if (ItemDesc != null)
                    {
                        query += ", @ItemDesc";
                    }

                    if (ItemType != null)
                    {
                        query += ", @ItemType";
                    }

                    query += ", @ItemDiscount";

                    query += ", @EmployeeId";

                    if (EmployeeName != null)
                    {
                        query += ", @EmployeeName";
                    }

                    query += ", @CustomerId";

                    if (CustomerName != null)
                    {
                        query += ", @CustomerName";
                    }

                    if (HoldTime != Convert.ToDateTime(null))
                    {
                        query += ", @HoldTime";
                    }

                    if (PaidTime != Convert.ToDateTime(null))
                    {
                        query += ", @PaidTime";
                    }

                    if (Status != null)
                    {
                        query += ", @Status";
                    }

                    query += ")";

                    // AddWithValue infers SQL types from the .NET values, so the Double fields are
                    // sent as float and the string fields as nvarchar.
                    SqlCommand cmd = new SqlCommand(query, conn.conn);

                    cmd.Parameters.AddWithValue("@InvoiceHoldId", InvoiceHoldId);

                    cmd.Parameters.AddWithValue("@ParentCategoryId", ParentCategoryId);

                    if (ParentCategoryName != null)
                    {
                        cmd.Parameters.AddWithValue("@ParentCategoryName", ParentCategoryName);
                    }

                    cmd.Parameters.AddWithValue("@CategoryId", CategoryId);

                    if (CategoryName != null)
                    {
                        cmd.Parameters.AddWithValue("@CategoryName", CategoryName);
                    }

                    cmd.Parameters.AddWithValue("@ItemId", ItemId);

                    if (ItemName != null)
                    {
                        cmd.Parameters.AddWithValue("@ItemName", ItemName);
                    }

                    cmd.Parameters.AddWithValue("@ItemPrice", ItemPrice);

                    if (ItemDesc != null)
                    {
                        cmd.Parameters.AddWithValue("@ItemDesc", ItemDesc);
                    }

                    if (ItemType != null)
                    {
                        cmd.Parameters.AddWithValue("@ItemType", ItemType);
                    }

                    cmd.Parameters.AddWithValue("@ItemDiscount", ItemDiscount);

                    cmd.Parameters.AddWithValue("@EmployeeId", EmployeeId);

                    if (EmployeeName != null)
                    {
                        cmd.Parameters.AddWithValue("@EmployeeName", EmployeeName);
                    }

                    cmd.Parameters.AddWithValue("@CustomerId", CustomerId);

                    if (CustomerName != null)
                    {
                        cmd.Parameters.AddWithValue("@CustomerName", CustomerName);
                    }

                    if (HoldTime != Convert.ToDateTime(null))
                    {
                        cmd.Parameters.AddWithValue("@HoldTime", HoldTime);
                    }

                    if (PaidTime != Convert.ToDateTime(null))
                    {
                        cmd.Parameters.AddWithValue("@PaidTime", PaidTime);
                    }

                    if (Status != null)
                    {
                        cmd.Parameters.AddWithValue("@Status", Status);
                    }


                    // Zero affected rows counts as failure. Returning from inside the try still
                    // passes through finally, so DbClose runs.
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }

                    // Finds the new Id by querying rows with the same ItemId, plus the same
                    // HoldTime when one is set, ordered by Id. The loop keeps the last Id it
                    // reads, which is the highest match. For example, matching Ids 3, 9 and 12
                    // leave Id at 12.
                    query = "SELECT * FROM InvoiceHoldDetail ";
                    query += "WHERE ";
                    query += "ItemId = @ItemId ";
                    if (HoldTime != Convert.ToDateTime(null))
                    {
                        query += "AND HoldTime = @HoldTime ";
                    }

                    query += "ORDER BY Id ";

                    SqlCommand lookupCmd = new SqlCommand(query, conn.conn);
                    lookupCmd.Parameters.AddWithValue("@ItemId", ItemId);
                    if (HoldTime != Convert.ToDateTime(null))
                    {
                        lookupCmd.Parameters.AddWithValue("@HoldTime", HoldTime);
                    }
                    lookupCmd.ExecuteNonQuery();

                    SqlDataReader dataReader;

                    dataReader = lookupCmd.ExecuteReader();
                    while (dataReader.Read())
                    {
                        Id = Convert.ToInt64(dataReader["Id"]);
                    }

                }

            }
            catch (Exception ex)
            {
                // Shows the message and returns false; the finally block still closes the
                // connection.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AddInvoiceHoldDetailToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                conn.DbClose();
            }
            return true;
        }

        public Boolean UpdateInvoiceHoldDetailToDB()
        {
            // ret stays false unless the UPDATE runs and touches a row, so a DbConnect that
            // returns false also yields false.
            Boolean ret = false;
            String query = String.Empty;

            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();

                    // The SET list follows the same rules as the insert. A null string or an unset
                    // time is left out, so that column keeps the value the row already holds
                    // instead of being cleared.
                    query += "UPDATE InvoiceHoldDetail ";
                    query += "SET ";

                    query += "InvoiceHoldId = @InvoiceHoldId";

                    query += ", ParentCategoryId = @ParentCategoryId";

                    if (ParentCategoryName != null)
                    {
                        query += ", ParentCategoryName = @ParentCategoryName";
                    }

                    query += ", CategoryId = @CategoryId";

                    if (CategoryName  != null)
                    {
                        query += ", CategoryName = @CategoryName";
                    }

                    query += ", ItemId = @ItemId";

                    query += ", ItemPrice = @ItemPrice";

                    query += ", ItemDiscount = @ItemDiscount";

                    if (ItemName != null)
                    {
                        query += ", ItemName = @ItemName";
                    }

                    if (ItemDesc  != null)
                    {
                        query += ", ItemDesc = @ItemDesc";
                    }

                    if (ItemType != null)
                    {
                        query += ", ItemType = @ItemType";
                    }

                    query += ", EmployeeId = @EmployeeId";

                    if (EmployeeName != null)
                    {
                        query += ", EmployeeName = @EmployeeName";
                    }

                    query += ", CustomerId = @CustomerId";

                    if (CustomerName != null)
                    {
                        query += ", CustomerName = @CustomerName";
                    }

                    if (HoldTime != Convert.ToDateTime(null))
                    {
                        query += ", HoldTime = @HoldTime";
                    }

                    if (PaidTime != Convert.ToDateTime(null))
                    {
                        query += ", PaidTime = @PaidTime";
                    }

                    if (Status != null)
                    {
                        query += ", Status = @Status";
                    }

                    // Addresses the row by Id. With Id 0, or an Id no longer in the table, nothing
                    // matches, ExecuteNonQuery returns 0, and the method returns false.
                    query += " WHERE Id = @Id";

                    SqlCommand cmd = new SqlCommand(query, conn.conn);

                    cmd.Parameters.AddWithValue("@InvoiceHoldId", InvoiceHoldId);
                    cmd.Parameters.AddWithValue("@ParentCategoryId", ParentCategoryId);
                    if (ParentCategoryName != null)
                    {
                        cmd.Parameters.AddWithValue("@ParentCategoryName", ParentCategoryName);
                    }
                    cmd.Parameters.AddWithValue("@CategoryId", CategoryId);
                    if (CategoryName != null)
                    {
                        cmd.Parameters.AddWithValue("@CategoryName", CategoryName);
                    }
                    cmd.Parameters.AddWithValue("@ItemId", ItemId);
                    cmd.Parameters.AddWithValue("@ItemPrice", ItemPrice);
                    cmd.Parameters.AddWithValue("@ItemDiscount", ItemDiscount);
                    if (ItemName != null)
                    {
                        cmd.Parameters.AddWithValue("@ItemName", ItemName);
                    }
                    if (ItemDesc != null)
                    {
                        cmd.Parameters.AddWithValue("@ItemDesc", ItemDesc);
                    }
                    if (ItemType != null)
                    {
                        cmd.Parameters.AddWithValue("@ItemType", ItemType);
                    }
                    cmd.Parameters.AddWithValue("@EmployeeId", EmployeeId);
                    if (EmployeeName != null)
                    {
                        cmd.Parameters.AddWithValue("@EmployeeName", EmployeeName);
                    }
                    cmd.Parameters.AddWithValue("@CustomerId", CustomerId);
                    if (CustomerName != null)
                    {
                        cmd.Parameters.AddWithValue("@CustomerName", CustomerName);
                    }
                    if (HoldTime != Convert.ToDateTime(null))
                    {
                        cmd.Parameters.AddWithValue("@HoldTime", HoldTime);
                    }
                    if (PaidTime != Convert.ToDateTime(null))
                    {
                        cmd.Parameters.AddWithValue("@PaidTime", PaidTime);
                    }
                    if (Status != null)
                    {
                        cmd.Parameters.AddWithValue("@Status", Status);
                    }
                    // @Id is added last, but SqlClient binds parameters by name, so their order in
                    // the collection need not follow the statement text.
                    cmd.Parameters.AddWithValue("@Id", Id);

                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is reported and false is returned after finally closes the
                // connection.
                ret = false;
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : UpdateInvoiceHoldDetailToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                conn.DbClose();
            }
            return ret;
        }

        public Boolean DeleteInvoiceHoldDetailToDB()
        {
            // Targets the row whose Id equals this instance's id field, which is written into the
            // statement text as a number. Rows loaded by GetInvoiceHoldDetailInfo or saved by
            // AddInvoiceHoldDetailToDB carry that value.
            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();

                    String query = "";

                    query = "DELETE FROM InvoiceHoldDetail ";
                    query += "WHERE Id = " + id + " ";

                    conn.DbCommand(query);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : DeleteInvoiceHoldDetailToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                conn.DbClose();
            }
            // Returns true unless an exception was caught; no affected-row count is checked here.
            return true;
        }

        public static Boolean DeleteInvoiceHoldDetailsWhere( String queryWhere)
        {
            // queryWhere is appended verbatim after "DELETE FROM InvoiceHoldDetail ", so the
            // caller supplies the whole clause, including the WHERE keyword, for example "WHERE
            // InvoiceHoldId = 42". An empty string leaves the statement with no filter at all.
            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();

                    String query = "";

                    query = "DELETE FROM InvoiceHoldDetail ";
                    query += queryWhere;

                    conn.DbCommand(query);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : DoInvoiceHoldDetailToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                conn.DbClose();
            }
            return true;
        }

        //--------------------------------------------------------------------------
        // Metodos para acessar a DB ( ALTERAR TABLE )
        //--------------------------------------------------------------------------

        public static Boolean CreateTable()
        {
            String query = String.Empty;
            try
            {
                // Only the column definitions are built here. The table name and this text go to
                // DBManager.CreateTableInDB, and a false result from it becomes this method's
                // return value. IDENTITY(1,1) makes SQL Server number rows from 1 upward in steps
                // of 1, which is why the insert never supplies Id.
                query = "Id bigint IDENTITY(1,1)  ";
                query += ", InvoiceHoldId bigint " ;
                query += ", ParentCategoryId int ";
                query += ", ParentCategoryName nvarchar(250) ";
                query += ", CategoryId int ";
                query += ", CategoryName nvarchar(250) ";
                query += ", ItemId int ";
                // Money columns keep two decimal places while the class holds Double, so a value
                // such as 12.346 is stored as 12.35 and reads back as 12.35.
                query += ", ItemPrice decimal(18,2) ";
                query += ", ItemName nvarchar(250) ";
                query += ", ItemDesc nvarchar(250) ";
                query += ", ItemDiscount decimal(18,2) ";
                // ItemType allows at most 20 characters; the name and description columns above
                // and below allow 250.
                query += ", ItemType nvarchar(20) ";
                query += ", EmployeeId int ";
                query += ", EmployeeName nvarchar(250) ";
                query += ", CustomerId int ";
                query += ", CustomerName nvarchar(250) ";
                query += ", HoldTime datetime ";
                query += ", PaidTime datetime ";
                query += ", Status nvarchar(10) ";

                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("InvoiceHoldDetail", query))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The message includes the column text built so far, to show which definition was
                // being processed.
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (InvoiceHoldDetail)",
                MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        public static Boolean UpdateTable()
        {
            String query = String.Empty;
            try
            {
                DBManager dbManager = new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable ",
                MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

    }

}
