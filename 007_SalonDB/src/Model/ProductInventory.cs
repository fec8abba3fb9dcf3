/*
 * Holds one product inventory ledger row and moves such rows between the Product_Inventory table
 * and the program. The read methods create their own DB object, load each row newest first into
 * this instance's fields, and add a Clone of the instance to the caller's list, so the instance
 * acts as a reusable row buffer. The add and update methods write whatever the fields hold at call
 * time. Most methods show errors in a message box and return false or 0 instead, and all of them
 * close the connection in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;


namespace SalonDB.Model
{
    public class ProductInventory
    {
        /// <summary>
        /// After a reset this is -1. The database assigns the real value on insert, so a new
        /// instance needs no id before addProductInventoryToDB.
        /// </summary>
        private long inventory_id;
        public long Inventory_id
        {
            set { inventory_id = value; }
            get { return inventory_id; }
        }

        private long service_id;
        public long Service_id
        {
            set { service_id = value; }
            get { return service_id; }
        }

        /// <summary>
        /// Only null drops product_code from the insert's column list and from the update's SET
        /// list. An empty string is still written.
        /// </summary>
        private string product_code;
        public string Product_code
        {
            set { product_code = value; }
            get { return product_code; }
        }

        private long order_id;
        public long Order_id
        {
            set { order_id = value; }
            get { return order_id; }
        }

        private long orderDetail_id;
        public long OrderDetail_id
        {
            set { orderDetail_id = value; }
            get { return orderDetail_id; }
        }

        /// <summary>
        /// Null here makes addProductInventoryToDB leave the tr_date column out of its insert. An
        /// empty string keeps the column.
        /// </summary>
        private string tr_date;
        public string Tr_date
        {
            set { tr_date = value; }
            get { return tr_date; }
        }

        private int tr_type;
        public int Tr_type
        {
            set { tr_type = value; }
            get { return tr_type; }
        }

        private int qty_transaction;
        public int Qty_transaction
        {
            set { qty_transaction = value; }
            get { return qty_transaction; }
        }

        private int qty_before;
        public int Qty_before
        {
            set { qty_before = value; }
            get { return qty_before; }
        }

        private int qty_after;
        public int Qty_after
        {
            set { qty_after = value; }
            get { return qty_after; }
        }

        /// <summary>
        /// The reads keep only rows where this is true. Setting it false and updating hides the row
        /// from both GetInventoryInfo overloads and from GetCurrentInventory.
        /// </summary>
        private bool active;
        public bool Active
        {
            set { active = value; }
            get { return active; }
        }
        /// <summary>
        /// The readers need a copy because they reuse this instance for each row. The string fields
        /// of the copy refer to the same string objects.
        /// </summary>
        public Object Clone()
        {
            return new ProductInventory
            {
                inventory_id = this.inventory_id,
                service_id = this.service_id,
                product_code = this.product_code,
                order_id = this.order_id,
                orderDetail_id = this.orderDetail_id,
                tr_date = this.tr_date,
                tr_type = this.tr_type,
                qty_transaction = this.qty_transaction,
                qty_before = this.qty_before,
                qty_after = this.qty_after,
                active = this.active
            };
        }
        /// <summary>
        /// Resets the row buffer so a NULL column leaves a known value: -1 for ids and type, empty
        /// text, zero quantities, active true.
        /// </summary>
        private void productInventoryValue_Clear()
        {
            inventory_id = -1;
            service_id = -1;
            product_code = "";
            order_id = -1;
            orderDetail_id = -1;
            tr_date = System.String.Empty;
            tr_type = -1;
            qty_transaction = 0;
            qty_before = 0;
            qty_after = 0;
            active = true;
        }
        //PRODUCT INVENTORY
        public bool GetInventoryInfo(List<ProductInventory> productInventoryList, string parProductCode)
        {
            // The caller's list is emptied before connecting. On a failed connection or an error
            // it comes back empty, or holding only the rows read before the failure.
            bool Result = false;
            string SQL = "";
            SqlDataReader MyRs;
            DB MyDB = new DB();
            productInventoryList.Clear();
            try
            {
                // When DbConnect returns false nothing is queried, and the method returns false
                // without a message.
                if (MyDB.DbConnect() == true)
                {
                    MyDB.DbOpen();
                    // Active is a bit column, and SQL Server converts the literal 'True' to 1, so
                    // only active rows match. Ordering by the identity inventory_id descending
                    // puts the latest entry first.
                    SQL = "SELECT * FROM product_inventory Where Active = 'True' and product_code = @product_code";
                    SQL = SQL + " order by inventory_id desc";
                    SqlCommand MyCmd = new SqlCommand(SQL, MyDB.conn);
                    // A null code is sent as DBNull. Under the default ANSI_NULLS setting,
                    // product_code = NULL matches no row, so the list stays empty.
                    MyCmd.Parameters.AddWithValue("@product_code", (object)parProductCode ?? DBNull.Value);
                    MyRs = MyCmd.ExecuteReader();
                    while (MyRs.Read())
                    {
                        // Resetting before each row stops a NULL column from keeping the previous
                        // row's value.
                        productInventoryValue_Clear();

                        // This is taken from the argument rather than the row, since the WHERE
                        // clause already fixes it.
                        product_code = parProductCode;
                        // The id columns are bigint but are read with Convert.ToInt32. An id above
                        // Int32.MaxValue throws OverflowException, which the catch below reports.
                        if (!DBNull.Value.Equals(MyRs["inventory_id"])) inventory_id = Convert.ToInt32(MyRs["inventory_id"]);
                        if (!DBNull.Value.Equals(MyRs["service_id"])) service_id = Convert.ToInt32(MyRs["service_id"]);
                        if (!DBNull.Value.Equals(MyRs["order_id"])) order_id = Convert.ToInt32(MyRs["order_id"]);
                        if (!DBNull.Value.Equals(MyRs["orderDetail_id"])) orderDetail_id = Convert.ToInt32(MyRs["orderDetail_id"]);
                        // Kept as text from DateTime.ToString(), so its format follows the current
                        // thread culture. The add and update methods parse this text back into a
                        // DateTime for the tr_date parameter.
                        if (!DBNull.Value.Equals(MyRs["tr_date"])) tr_date = Convert.ToDateTime(MyRs["tr_date"]).ToString();
                        // A stored value outside the short range makes Convert.ToInt16 throw,
                        // which ends the read through the catch.
                        if (!DBNull.Value.Equals(MyRs["tr_type"])) tr_type = Convert.ToInt16(MyRs["tr_type"]);
                        if (!DBNull.Value.Equals(MyRs["qty_transaction"])) qty_transaction = Convert.ToInt32(MyRs["qty_transaction"]);
                        if (!DBNull.Value.Equals(MyRs["qty_before"])) qty_before = Convert.ToInt32(MyRs["qty_before"]);
                        if (!DBNull.Value.Equals(MyRs["qty_after"])) qty_after = Convert.ToInt32(MyRs["qty_after"]);
                        if (!DBNull.Value.Equals(MyRs["active"])) active = Convert.ToBoolean(MyRs["active"]);
                        // After the loop, this instance still holds the last row read, which is
                        // the oldest matching entry because of the descending order. With no rows,
                        // its fields are unchanged.
                        productInventoryList.Add((ProductInventory)this.Clone());
                    }
                    MyRs.Close();
                    Result = true;
                }
            }
            catch (Exception ex)
            {
                // The message shows the exception text followed by the SQL text, so the failing
                // statement can be seen.
                MessageBox.Show(ex.Message + "\r\n\r\n" + SQL, "Get Order Information", MessageBoxButton.OK, MessageBoxImage.Error);
                Result = false;
            }
            finally
            {
                // This runs after a return or an exception too, so the connection is closed on
                // every path.
                MyDB.DbClose();
            }
            return Result;
        }

        //PRODUCT INVENTORY
        public bool GetInventoryInfo(List<ProductInventory> productInventoryList, int parServiceID)
        {
            bool Result = false;
            string SQL = "";
            SqlDataReader MyRs;
            DB MyDB = new DB();
            productInventoryList.Clear();
            try
            {
                if (MyDB.DbConnect() == true)
                {
                    MyDB.DbOpen();
                    // parServiceID is an int and is appended as digits. With 42, the clause reads
                    // Service_id = 42.
                    SQL = "SELECT * FROM product_inventory Where Active = 'True' and Service_id = " + parServiceID;
                    SQL = SQL + " order by inventory_id desc";
                    // This overload uses DB's own command and reader helpers instead of a
                    // SqlCommand on MyDB.conn.
                    MyDB.DbCommand(SQL);
                    MyRs = MyDB.DbExecuteReader();
                    while (MyRs.Read())
                    {
                        productInventoryValue_Clear();

                        service_id = parServiceID;
                        if (!DBNull.Value.Equals(MyRs["inventory_id"])) inventory_id = Convert.ToInt32(MyRs["inventory_id"]);
                        // Here product_code comes from the row, while service_id is taken from the
                        // argument on the line above.
                        if (!DBNull.Value.Equals(MyRs["product_code"])) product_code = Convert.ToString(MyRs["product_code"]);
                        if (!DBNull.Value.Equals(MyRs["order_id"])) order_id = Convert.ToInt32(MyRs["order_id"]);
                        if (!DBNull.Value.Equals(MyRs["orderDetail_id"])) orderDetail_id = Convert.ToInt32(MyRs["orderDetail_id"]);
                        if (!DBNull.Value.Equals(MyRs["tr_date"])) tr_date = Convert.ToDateTime(MyRs["tr_date"]).ToString();
                        if (!DBNull.Value.Equals(MyRs["tr_type"])) tr_type = Convert.ToInt16(MyRs["tr_type"]);
                        if (!DBNull.Value.Equals(MyRs["qty_transaction"])) qty_transaction = Convert.ToInt32(MyRs["qty_transaction"]);
                        if (!DBNull.Value.Equals(MyRs["qty_before"])) qty_before = Convert.ToInt32(MyRs["qty_before"]);
                        if (!DBNull.Value.Equals(MyRs["qty_after"])) qty_after = Convert.ToInt32(MyRs["qty_after"]);
                        if (!DBNull.Value.Equals(MyRs["active"])) active = Convert.ToBoolean(MyRs["active"]);
                        productInventoryList.Add((ProductInventory)this.Clone());
                    }
                    MyRs.Close();
                    Result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + SQL, "Get Order Information", MessageBoxButton.OK, MessageBoxImage.Error);
                Result = false;
            }
            finally
            {
                MyDB.DbClose();
            }
            return Result;
        }

        //ADD INVENTORY
        public bool addProductInventoryToDB()
        {
            bool Result = false;
            string SQL = "";
            DB MyDB = new DB();
            try
            {
                if (MyDB.DbConnect() == true)
                {
                    MyDB.DbOpen();
                    // The column list and the VALUES list are built in step. Each optional column
                    // (product_code, tr_date) must go into both at the same position, or SQL
                    // Server rejects the insert for a column and value count mismatch.
                    // inventory_id is left out because the table assigns it as an identity.
                    SQL = "INSERT INTO Product_Inventory (";

                    SQL = SQL + "service_id ";
                    if (product_code != null)
                        SQL = SQL + ", product_code";
                    SQL = SQL + ", order_id";
                    SQL = SQL + ", orderDetail_id";
                    if (tr_date != null)
                        SQL = SQL + ", tr_date";
                    SQL = SQL + ", tr_type";
                    SQL = SQL + ", qty_transaction";
                    SQL = SQL + ", qty_before";
                    SQL = SQL + ", qty_after";
                    SQL = SQL + ", active";
                    SQL = SQL + ") VALUES (";
                    SQL = SQL + "@service_id";
                    if (product_code != null)
                        SQL = SQL + ", @product_code";
                    SQL = SQL + ", @order_id";
                    SQL = SQL + ", @orderDetail_id";
                    if (tr_date != null)
                        SQL = SQL + ", @tr_date";
                    SQL = SQL + ", @tr_type";
                    SQL = SQL + ", @qty_transaction";
                    SQL = SQL + ", @qty_before";
                    SQL = SQL + ", @qty_after";
                    SQL = SQL + ", @active";
                    SQL = SQL + ")";
                    SqlCommand MyCmd = new SqlCommand(SQL, MyDB.conn);
                    MyCmd.Parameters.AddWithValue("@service_id", service_id);
                    if (product_code != null)
                        MyCmd.Parameters.AddWithValue("@product_code", product_code);
                    MyCmd.Parameters.AddWithValue("@order_id", order_id);
                    MyCmd.Parameters.AddWithValue("@orderDetail_id", orderDetail_id);
                    // Null or empty text is passed unchanged. Any other text is parsed with
                    // Convert.ToDateTime under the current culture, and text that does not parse
                    // throws FormatException, caught below.
                    MyCmd.Parameters.AddWithValue("@tr_date", string.IsNullOrEmpty(tr_date) ? (object)tr_date : Convert.ToDateTime(tr_date));
                    MyCmd.Parameters.AddWithValue("@tr_type", tr_type);
                    MyCmd.Parameters.AddWithValue("@qty_transaction", qty_transaction);
                    MyCmd.Parameters.AddWithValue("@qty_before", qty_before);
                    MyCmd.Parameters.AddWithValue("@qty_after", qty_after);
                    MyCmd.Parameters.AddWithValue("@active", active);
                    // When no row is affected, the method returns false without a message. The
                    // finally block still closes the connection.
                    if (MyCmd.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }
                    Result = true;
                }
            }
            catch (Exception ex)
            {
                Result = false;
                MessageBox.Show(ex.Message + "\n\n" + SQL, "Error : addOrderToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                MyDB.DbClose();
            }
            return Result;
        }

        //UPDATE INVENTORY
        public bool updateProductInventoryToDB()
        {
            bool Result = false;
            string SQL = "";
            DB MyDB = new DB();
            try
            {
                if (MyDB.DbConnect() == true)
                {
                    MyDB.DbOpen();
                    // The row whose inventory_id equals this instance's is rewritten. If
                    // inventory_id is still -1 from a reset, or no row matches, nothing changes
                    // and the method returns false.
                    SQL = "UPDATE Product_Inventory ";
                    SQL = SQL + "SET ";
                    SQL = SQL + "service_id = @service_id";
                    // A null product_code leaves the stored code as it is, because the column is
                    // not named in SET.
                    if (product_code != null)
                        SQL = SQL + ", product_code = @product_code";
                    SQL = SQL + ", order_id = @order_id";
                    SQL = SQL + ", orderDetail_id = @orderDetail_id";
                    // Unlike product_code, tr_date is always part of SET, whatever the field
                    // holds.
                    SQL = SQL + ", tr_date = @tr_date";
                    SQL = SQL + ", qty_transaction = @qty_transaction";
                    SQL = SQL + ", qty_before = @qty_before";
                    SQL = SQL + ", qty_after = @qty_after";
                    SQL = SQL + ", active = @active";
                    SQL = SQL + " WHERE inventory_id  = @inventory_id";

                    SqlCommand MyCmd = new SqlCommand(SQL, MyDB.conn);
                    MyCmd.Parameters.AddWithValue("@service_id", service_id);
                    if (product_code != null)
                        MyCmd.Parameters.AddWithValue("@product_code", product_code);
                    MyCmd.Parameters.AddWithValue("@order_id", order_id);
                    MyCmd.Parameters.AddWithValue("@orderDetail_id", orderDetail_id);
                    // This uses the same rule as the insert: null or empty text is sent as is, and
                    // any other text is parsed under the current culture.
                    MyCmd.Parameters.AddWithValue("@tr_date", string.IsNullOrEmpty(tr_date) ? (object)tr_date : Convert.ToDateTime(tr_date));
                    MyCmd.Parameters.AddWithValue("@qty_transaction", qty_transaction);
                    MyCmd.Parameters.AddWithValue("@qty_before", qty_before);
                    MyCmd.Parameters.AddWithValue("@qty_after", qty_after);
                    MyCmd.Parameters.AddWithValue("@active", active);
                    MyCmd.Parameters.AddWithValue("@inventory_id", inventory_id);
                    if (MyCmd.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }
                    Result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + SQL, "Error : updateOrderToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                Result = false;
            }
            finally
            {
                MyDB.DbClose();
            }
            return Result;
        }

        /// <summary>
        /// Defines the Product_Inventory table, the stock ledger of the products.
        /// </summary>
        public static bool CreateTable()
        {
            // inventory_id is an identity that starts at 1 and rises by 1, so a larger id is a
            // later entry. The newest-first reads in this class rely on that order.
            string query = "inventory_id bigint IDENTITY(1,1), service_id int, product_code varchar(50), order_id bigint, orderDetail_id bigint, ";
            query += "tr_date datetime, tr_type int, qty_transaction int, qty_before int, qty_after int, active bit ";
            // The column text is passed to DBManager.CreateTableInDB together with the table name,
            // and its bool is returned as is.
            return new DBManager().CreateTableInDB("Product_Inventory", query);
        }

        /// <summary>
        /// The stock after the latest movement of this service's product; 0 when it has none.
        /// </summary>
        public long GetCurrentInventoryByServiceID(int parServiceID)
        {
            DB MyDB = new DB();
            // There is no catch here. A database error reaches the caller after the finally block
            // closes the connection, so callers must handle it.
            try
            {
                if (MyDB.DbConnect() == true)
                {
                    MyDB.DbOpen();
                    // The query text comes from Service.QueryGetCurrentInventory with @SERVICEID
                    // bound, and only qty_after of its first row is used.
                    SqlCommand MyCmd = new SqlCommand(Service.QueryGetCurrentInventory, MyDB.conn);
                    MyCmd.Parameters.AddWithValue("@SERVICEID", parServiceID);
                    // The using block disposes the reader, even on the early return, before the
                    // finally closes the connection.
                    using (SqlDataReader MyRs = MyCmd.ExecuteReader())
                    {
                        if (MyRs.Read())
                            return Convert.ToInt64(MyRs["qty_after"]);
                    }
                }
            }
            finally
            {
                MyDB.DbClose();
            }
            // This is reached when the connection fails or the query returns no row.
            return 0;
        }

        //CURRENT INVENTORY
        public int GetCurrentInventory(string parProductCode)
        {
            string SQL = "";
            SqlDataReader MyRs;
            DB MyDB = new DB();
            try
            {
                if (MyDB.DbConnect() == true)
                {
                    MyDB.DbOpen();
                    // This uses the same filter and order as the product-code read, so the first
                    // row is the newest active entry. For example, active rows with ids 5
                    // (qty_after 12) and 7 (qty_after 9) give 9.
                    SQL = "SELECT * FROM Product_Inventory Where Active = 'True' and product_code = @product_code";
                    SQL = SQL + " Order By Inventory_id desc";
                    SqlCommand MyCmd = new SqlCommand(SQL, MyDB.conn);
                    MyCmd.Parameters.AddWithValue("@product_code", (object)parProductCode ?? DBNull.Value);
                    MyRs = MyCmd.ExecuteReader();
                    if (MyRs.Read())
                    {
                        // A NULL qty_after makes Convert.ToInt32 throw InvalidCastException. The
                        // catch reports it and 0 is returned.
                        return Convert.ToInt32(MyRs["qty_after"]);
                    }
                    else
                    {
                        return 0;
                    }

                }
            }
            catch (Exception ex)
            {
                // After the message, the method falls through to return 0. An error and a product
                // with no entries therefore both yield 0.
                MessageBox.Show(ex.Message + "\r\n\r\n" + SQL, "Get Order Information", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                MyDB.DbClose();
            }
            return 0;
        }
    }
}
