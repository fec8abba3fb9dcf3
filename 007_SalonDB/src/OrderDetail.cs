/*
 * Represents one line of an order (item, price, quantity, tax, commission, category, employee,
 * customer, gift card, tip, discount and payment time) and moves it between the local SQL Server
 * table order_details and a cloud MySQL OrderDetails table. The read methods use the instance's
 * own fields as a scratch row. For each row they reset the fields with orderDetailValue_Clear,
 * fill them from the reader, then copy them into a new OrderDetail added to the caller's
 * collection, so after a read the instance itself holds the last row. The insert and update
 * methods build SQL text from the current field values and bind those values as parameters. A
 * local insert of a "Product" line also writes a stock transaction through ProductInventory, and a
 * cloud insert creates the employee's cloud record when it is missing. CloneAndCancel builds the
 * negated counterpart of a line, and CreateTable defines the local table layout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using MySql.Data.MySqlClient;
using SalonDB.Model;

namespace SalonDB
{
    /// <summary>
    /// Combines the row data with its own persistence code. No constructor is declared, so a new
    /// instance starts with every number at 0, every string null, datetime_payment at
    /// DateTime.MinValue and a fresh GiftCard from the field initializer. This differs from the
    /// state after orderDetailValue_Clear, which uses -1 and empty strings.
    /// </summary>
    public class OrderDetail
    {
        #region OrderDetail field
        /// <summary>
        /// Identity key assigned by the local database (IDENTITY(1,1) in CreateTable). Inserts
        /// never send it, and updateOrderDetailToDB uses it alone in the WHERE clause.
        /// </summary>
        private long order_detail_id;
        /// <summary>
        /// A long never equals null, so every local insert, local update and cloud insert includes
        /// this column. In the update it is also the first SET item, which carries no leading
        /// comma.
        /// </summary>
        private long order_id;
        /// <summary>
        /// Is -1 after orderDetailValue_Clear and 0 on a fresh instance. For Product lines it is
        /// also the service id passed to the Service lookup that finds the product code.
        /// </summary>
        private int item_id;
        private string item_name;
        /// <summary>
        /// Stored as decimal(18,2) locally. CloneAndCancel negates it, and it stays -1 when a read
        /// row has NULL in item_price.
        /// </summary>
        private Double item_price;
        /// <summary>
        /// Negated by CloneAndCancel. For Product lines it is also the quantity of the inventory
        /// transaction, so a negative value raises stock instead of lowering it.
        /// </summary>
        private int item_qty;
        /// <summary>
        /// The exact value "Product" (compared with ==, so case matters) triggers the inventory
        /// step in addOrderDetailToDB. Any other value, empty included, skips it.
        /// </summary>
        private string item_type;
        /// <summary>
        /// Copied unchanged by CloneAndCancel. Only the amount below is negated.
        /// </summary>
        private Double tax_rate;
        /// <summary>
        /// Negated by CloneAndCancel along with the price, quantity, commission amount, tip and
        /// discount.
        /// </summary>
        private Double tax_amount;

        /// <summary>
        /// Sent to the local table only. The cloud insert leaves both commission fields out.
        /// </summary>
        private Double commission_rate;
        /// <summary>
        /// Negated by CloneAndCancel. The rate on the line above is kept as is.
        /// </summary>
        private Double commission_amount;

        /// <summary>
        /// Sent to the local table, not to the cloud table.
        /// </summary>
        private int parent_category_id;
        private string parent_category_name;
        private int category_id;
        private string category_name;
        /// <summary>
        /// Also drives the cloud employee check: after a cloud insert, checkEmployee looks this id
        /// up for the host store code.
        /// </summary>
        private int employee_id;
        /// <summary>
        /// Split on spaces by createEmpolyeeInfo into first and last name when the cloud store has
        /// no employee record for employee_id.
        /// </summary>
        private string employee_name;
        private int customer_id;
        private string customer_name;
        /// <summary>
        /// employee_lastName and employee_firstName are copied by Clone and CloneAndCancel but are
        /// never read from or written to any table by this class.
        /// </summary>
        private string employee_lastName;
        private string employee_firstName;
        /// <summary>
        /// Filled from the row and mirrored by the GiftCard setter. Inserts and updates take the id
        /// from giftcard.GiftCard_id instead, so changing only this field does not reach the
        /// database.
        /// </summary>
        private string giftcard_id;
        /// <summary>
        /// orderDetailValue_Clear replaces this with a new GiftCard on every row read. Each
        /// OrderDetail added by the read methods therefore keeps its own card object, while Clone
        /// and CloneAndCancel share the reference with the source.
        /// </summary>
        private GiftCard giftcard = new GiftCard();

        /// <summary>
        /// Exposed through Item_description and stored in the description column. The property name
        /// and field name differ.
        /// </summary>
        private string description;
        /// <summary>
        /// Written by the local insert and update only. The cloud insert leaves both control
        /// employee fields out.
        /// </summary>
        private int control_employee_id;
        private string control_employee_name;

        /// <summary>
        /// Negated by CloneAndCancel. Stored as decimal(10,2) locally.
        /// </summary>
        private Double card_tip;
        /// <summary>
        /// Negated by CloneAndCancel. Stored as decimal(10,2) locally.
        /// </summary>
        private Double discount;
        /// <summary>
        /// DateTime.MinValue, which is what Convert.ToDateTime(null) returns, marks "no payment
        /// time". When it holds that value, every insert and update leaves the payment column out.
        /// </summary>
        private DateTime datetime_payment;

        /// <summary>
        /// Exposed only through Item_Employee. No method in this class reads, writes, clears or
        /// clones it.
        /// </summary>
        private string item_employee;
        #endregion


        #region DB Only field
        /// <summary>
        /// Not a column of order_details and never read from it. It is filled lazily by
        /// addOrderDetailToDB through the Service lookup, or set by callers and the clone methods.
        /// </summary>
        string product_code;
        #endregion

        #region OrderDetail Property
        /// <summary>
        /// Plain pass-through properties over the fields above. None of them validate or notify, so
        /// a value set here is what the next insert or update sends.
        /// </summary>
        public long Order_detail_id { get { return order_detail_id; } set { order_detail_id = value; } }
        public long Order_id { get { return order_id; } set { order_id = value; } }
        public int Item_id { get { return item_id; } set { item_id = value; } }
        public string Item_name { get { return item_name; } set { item_name = value; } }
        public Double Item_price { get { return item_price; } set { item_price = value; } }
        public int Item_qty { get { return item_qty; } set { item_qty = value; } }
        public string Item_type { get { return item_type; } set { item_type = value; } }
        public Double Tax_rate { get { return tax_rate; } set { tax_rate = value; } }
        public Double Tax_amount { get { return tax_amount; } set { tax_amount = value; } }

        public int Parent_category_id { get { return parent_category_id; } set { parent_category_id = value; } }
        public string Parent_category_name { get { return parent_category_name; } set { parent_category_name = value; } }
        public int Category_id { get { return category_id; } set { category_id = value; } }
        public string Category_name { get { return category_name; } set { category_name = value; } }

        //Commission

        public Double Commission_rate { get { return commission_rate; } set { commission_rate = value; } }
        public Double Commission_amount { get { return commission_amount; } set { commission_amount = value; } }

        public int Employee_id { get { return employee_id; } set { employee_id = value; } }
        public string Employee_name { get { return employee_name; } set { employee_name = value; } }
        public string Employee_FirstName { get { return employee_firstName; } set { employee_firstName = value; } }
        public string Employee_LastName { get { return employee_lastName; } set { employee_lastName = value; } }

        public int Customer_id { get { return customer_id; } set { customer_id = value; } }
        public string Customer_name { get { return customer_name; } set { customer_name = value; } }

        /// <summary>
        /// Storing a card also copies its id into giftcard_id. Assigning null throws a
        /// NullReferenceException when the setter reads GiftCard_id.
        /// </summary>
        public GiftCard GiftCard { get { return giftcard; } set { giftcard = value; giftcard_id = giftcard.GiftCard_id; } }
        /// <summary>
        /// Setting this does not change the card object. Inserts and updates read
        /// giftcard.GiftCard_id, so set the GiftCard property when the stored id must change.
        /// </summary>
        public string GiftCard_id { get { return giftcard_id; } set { giftcard_id = value; } }

        public string Item_description { get { return description; } set { description = value; } }
        public string Item_Employee { get { return item_employee; } set { item_employee = value; } }

        public int Control_employee_id { get { return control_employee_id; } set { control_employee_id = value; } }
        public string Control_employee_name { get { return control_employee_name; } set { control_employee_name = value; } }

        public Double Card_tip { get { return card_tip; } set { card_tip = value; } }
        public Double Discount { get { return discount; } set { discount = value; } }
        public DateTime DateTime_payment { get { return datetime_payment; } set { datetime_payment = value; } }
        //DB Only Property
        public string Product_code{ get { return product_code; } set { product_code = value; } }

        #endregion

        #region Clone Function

        /// <summary>
        /// Makes a field-by-field shallow copy. The GiftCard reference is shared, so a change made
        /// to the card through either object shows on both. item_employee is not copied, so the
        /// copy's Item_Employee is null. The result is typed object and needs a cast.
        /// </summary>
        public object Clone()
        {
            return new OrderDetail
            {
                order_detail_id = this.order_detail_id,
                order_id = this.order_id,
                item_id = this.item_id,
                item_name = this.item_name,
                item_price = this.item_price,
                discount = this.discount,
                item_qty = this.item_qty,
                item_type = this.item_type,
                tax_rate = this.tax_rate,
                tax_amount = this.tax_amount,
                commission_rate = this.commission_rate,
                commission_amount = this.commission_amount,

                parent_category_id = this.parent_category_id,
                parent_category_name = this.parent_category_name,
                category_id = this.category_id,
                category_name = this.category_name,
                employee_id = this.employee_id,
                employee_name = this.employee_name,
                customer_id = this.customer_id,
                customer_name = this.customer_name,
                description = this.description,
                control_employee_id = this.control_employee_id,
                control_employee_name = this.control_employee_name,
                giftcard_id = this.giftcard_id,
                giftcard = this.giftcard,
                card_tip = this.card_tip,
                datetime_payment = this.datetime_payment,
                employee_firstName = this.employee_firstName,
                employee_lastName = this.employee_lastName,
                product_code = this.product_code
            };
        }

        /// <summary>
        /// Builds the cancelling counterpart of this line. item_price, item_qty, tax_amount,
        /// commission_amount, card_tip and discount are negated; rates, ids, names and the payment
        /// time are kept. For example, price 30, qty 2 and tax 4.8 become -30, -2 and -4.8, and
        /// their product stays (-30)*(-2)=60. Inserting this copy as a Product line records a stock
        /// increase, because the inventory quantity is then negative.
        /// </summary>
        public object CloneAndCancel()
        {

            return new OrderDetail
            {
                order_detail_id = this.order_detail_id,
                order_id = this.order_id,
                item_id = this.item_id,
                item_name = this.item_name,
                item_price = this.item_price*-1,
                item_qty = this.item_qty*-1,
                item_type = this.item_type,
                tax_rate = this.tax_rate,
                tax_amount = this.tax_amount*-1,

                commission_rate = this.commission_rate,
                commission_amount = this.commission_amount*-1,

                parent_category_id = this.parent_category_id,
                parent_category_name = this.parent_category_name,
                category_id = this.category_id,
                category_name = this.category_name,
                employee_id = this.employee_id,
                employee_name = this.employee_name,
                customer_id = this.customer_id,
                customer_name = this.customer_name,
                description = this.description,
                control_employee_id = this.control_employee_id,
                control_employee_name = this.control_employee_name,
                giftcard_id = this.giftcard_id,
                giftcard = this.giftcard,
                card_tip = this.card_tip*-1,
                discount = this.discount *-1,
                datetime_payment = this.datetime_payment,
                employee_firstName = this.employee_firstName,
                employee_lastName = this.employee_lastName,
                product_code = this.product_code
            };
        }

        #endregion
        /// <summary>
        /// Clear Field and Parameter in OrderDetail
        /// </summary>
        private void orderDetailValue_Clear()
        {
            // Resets the scratch fields before each row is read. This is needed because the
            // readers assign a field only when its column is not NULL. Afterwards item_id and
            // item_price are -1, other numbers 0, strings empty rather than null, and the payment
            // time DateTime.MinValue. Empty strings are not null, so a later insert or update
            // writes them as empty text.
            this.order_detail_id = 0;
            this.order_id = 0;
            this.item_id = -1;
            this.item_name = string.Empty;
            this.item_price = (-1);
            this.item_qty = 0;
            this.item_type = string.Empty;
            this.tax_rate = 0;
            this.tax_amount = 0;

            this.commission_rate = 0;
            this.commission_amount = 0;

            this.parent_category_id = 0;
            this.parent_category_name = string.Empty;
            this.category_id = 0;
            this.category_name = string.Empty;
            this.employee_id = 0;
            this.employee_name = string.Empty;
            this.customer_id = 0;
            this.customer_name = string.Empty;
            this.employee_lastName = string.Empty;
            this.employee_firstName = string.Empty;
            this.description = string.Empty;
            this.control_employee_id = 0;
            this.control_employee_name = string.Empty;
            this.giftcard_id = string.Empty;
            // Replaced rather than cleared, so the GiftCard handed to the previous row's
            // OrderDetail is not overwritten by the next row's gift card values.
            this.giftcard = new GiftCard();
            this.card_tip = 0;
            this.discount = 0;
            // Convert.ToDateTime(null) yields DateTime.MinValue, the same marker the insert and
            // update methods test for.
            this.datetime_payment = Convert.ToDateTime(null);
            // product_code is reset here, but the readers never fill it.
            this.product_code = "";
        }

        #region View in the terminal
        /// <summary>
        /// get OrderDetail information - View in the terminal
        /// </summary>
        /// <param name="inputOrder_id"></param>
        /// <returns></returns>
        public bool GetOrderDetailInfo(ObservableCollection<OrderDetail> orderDetail, long? inputOrder_id = null)
        {
            // Fills orderDetail with rows of order_details left-joined to giftcards: every row
            // when inputOrder_id is null, or only that order's rows otherwise. It returns true
            // once the reader is drained, even with no rows. It returns false when DbConnect
            // fails, or when any step throws, after showing the message and SQL text. The
            // connection is closed in finally on every path.
            bool result = false;
            string sql = "";

            // Cleared before connecting, so a failed load leaves the collection empty rather than
            // holding rows from an earlier call.
            orderDetail.Clear();

            SqlDataReader dataReader;

            DB dbConn = new DB();

            try
            {
                if (dbConn.DbConnect() == true)
                {
                    dbConn.DbOpen();

                    // The LEFT JOIN keeps order lines that have no gift card; their giftcards
                    // columns come back NULL. The trailing space lets the WHERE clause be appended
                    // directly.
                    sql = "SELECT * FROM order_details LEFT JOIN giftcards ON order_details.giftcard_id = giftcards.giftcard_id ";

                    if (inputOrder_id != null)
                    {
                        // inputOrder_id is a long?, so the concatenation yields only digits. For
                        // example, 42 gives "... WHERE order_id = 42".
                        sql += "WHERE order_id = " + inputOrder_id;
                    }

                    // DbCommand and DbExecuteReader run on the connection opened by DbOpen above.
                    // This order (connect, open, command, reader) is what every local read in this
                    // class follows.
                    dbConn.DbCommand(sql);

                    dataReader = dbConn.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        // Without this reset, a NULL column would keep the previous row's value,
                        // because each field below is assigned only when its column is not DBNull.
                        orderDetailValue_Clear();

                        // Every column is read by name. A result set missing one of these names
                        // throws, which sends control to the catch block.
                        if (dataReader["order_detail_id"] != DBNull.Value) order_detail_id = Convert.ToInt64(dataReader["order_detail_id"]);
                        if (dataReader["order_id"] != DBNull.Value) order_id = Convert.ToInt64(dataReader["order_id"]);
                        if (dataReader["item_id"] != DBNull.Value) item_id = Convert.ToInt32(dataReader["item_id"]);
                        if (dataReader["item_price"] != DBNull.Value) item_price = Convert.ToDouble(dataReader["item_price"]);
                        if (dataReader["item_qty"] != DBNull.Value) item_qty = Convert.ToInt32(dataReader["item_qty"]);
                        if (dataReader["description"] != DBNull.Value) description = dataReader["description"].ToString();
                        if (dataReader["item_type"] != DBNull.Value) item_type = dataReader["item_type"].ToString();
                        if (dataReader["tax_rate"] != DBNull.Value) tax_rate = Convert.ToDouble(dataReader["tax_rate"]);
                        if (dataReader["tax_amount"] != DBNull.Value) tax_amount = Convert.ToDouble(dataReader["tax_amount"]);

                        if (dataReader["commission_rate"] != DBNull.Value) commission_rate = Convert.ToDouble(dataReader["commission_rate"]);
                        if (dataReader["commission_amount"] != DBNull.Value) commission_amount = Convert.ToDouble(dataReader["commission_amount"]);

                        if (dataReader["employee_id"] != DBNull.Value) employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        if (dataReader["customer_id"] != DBNull.Value) customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        if (dataReader["control_employee_id"] != DBNull.Value) control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        if (dataReader["control_employee_name"] != DBNull.Value) control_employee_name = dataReader["control_employee_name"].ToString();

                        // The gift card columns come from the joined giftcards table and are read
                        // only when this row references a card. Otherwise the fresh GiftCard from
                        // orderDetailValue_Clear stays empty and giftcard_id stays an empty
                        // string.
                        if (dataReader["giftcard_id"] != DBNull.Value)
                        {
                            giftcard_id = dataReader["giftcard_id"].ToString();
                            // Keeps the card object's id in step with giftcard_id, since inserts
                            // and updates read the id from the card object.
                            giftcard.GiftCard_id = giftcard_id;
                            if (dataReader["giftcard_amount"] != DBNull.Value) giftcard.GiftCard_amount = Convert.ToDouble(dataReader["giftcard_amount"]);
                            if (dataReader["giftCard_reg_date"] != DBNull.Value) giftcard.GiftCard_reg_date = Convert.ToDateTime(dataReader["giftCard_reg_date"]);
                            if (dataReader["giftCard_last_use_date"] != DBNull.Value) giftcard.GiftCard_last_use_date = Convert.ToDateTime(dataReader["giftCard_last_use_date"]);
                            if (dataReader["giftCard_status"] != DBNull.Value) giftcard.GiftCard_status = dataReader["giftCard_status"].ToString();
                            if (dataReader["giftCard_used"] != DBNull.Value) giftcard.GiftCard_used = dataReader["giftCard_used"].ToString();

                            
                        }

                        if (dataReader["item_name"] != DBNull.Value) item_name = dataReader["item_name"].ToString();
                        if (dataReader["employee_name"] != DBNull.Value) employee_name = dataReader["employee_name"].ToString();
                        if (dataReader["customer_name"] != DBNull.Value) customer_name = dataReader["customer_name"].ToString();
                        if (dataReader["parent_category_id"] != DBNull.Value) parent_category_id = Convert.ToInt32(dataReader["parent_category_id"]);
                        if (dataReader["parent_category_name"] != DBNull.Value) parent_category_name = dataReader["parent_category_name"].ToString();
                        if (dataReader["category_id"] != DBNull.Value) category_id = Convert.ToInt32(dataReader["category_id"]);
                        if (dataReader["category_name"] != DBNull.Value) category_name = dataReader["category_name"].ToString();

                        if (dataReader["card_tip"] != DBNull.Value) card_tip = Convert.ToDouble(dataReader["card_tip"]);
                        if (dataReader["discount"] != DBNull.Value) discount = Convert.ToDouble(dataReader["discount"]);
                        if (dataReader["datetime_payment"] != DBNull.Value) datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);

                        // Copies the scratch fields into a new OrderDetail. product_code, the
                        // employee first and last names and item_employee are not copied, so they
                        // are null in the added items. The giftcard reference is handed over, and
                        // later rows do not alter it because the next clear replaces
                        // this.giftcard.
                        orderDetail.Add(new OrderDetail
                        {
                            order_detail_id = this.order_detail_id,
                            order_id = this.order_id,
                            item_id = this.item_id,
                            item_price = this.item_price,
                            item_qty = this.item_qty,
                            description = this.description,
                            item_type = this.item_type,
                            tax_rate = this.tax_rate,
                            tax_amount = this.tax_amount,
                            commission_rate = this.commission_rate,
                            commission_amount = this.commission_amount,
                            employee_id = this.employee_id,
                            customer_id = this.customer_id,
                            control_employee_id = this.control_employee_id,
                            control_employee_name = this.control_employee_name,

                            giftcard_id = this.giftcard_id,
                            giftcard = this.giftcard,
                            item_name = this.item_name,
                            employee_name = this.employee_name,
                            customer_name = this.customer_name,
                            parent_category_id = this.parent_category_id,
                            parent_category_name = this.parent_category_name,
                            category_id = this.category_id,
                            category_name = this.category_name,
                            card_tip = this.card_tip,
                            discount = this.discount,
                            datetime_payment = this.datetime_payment
                        });
                    }

                    // Reached only after all rows are read. A failure partway through leaves the
                    // rows added so far in the collection and returns false.
                    dataReader.Close();

                    // Set only when DbConnect succeeded. If it returned false, nothing inside this
                    // block runs and result stays false.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Shows the SQL text along with the error. The exception is not rethrown, so
                // callers see only the false return.
                MessageBox.Show(ex.Message + "\r\n\r\n" + sql, "Error : GetOrderDetailInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            finally
            {
                // Runs on success, on failure and when DbConnect returned false, so DbClose is
                // called on every path.
                dbConn.DbClose();
            }
            return result;
        }

        /// <summary>
        /// Same mapping as the ObservableCollection overload, but for a List and with no filter, so
        /// it always loads every order_details row with its gift card.
        /// </summary>
        public bool GetOrderDetailInfo(List<OrderDetail> orderDetail)
        {
            bool result = false;
            string sql = "";

            // Cleared first, so a failed call leaves an empty list.
            orderDetail.Clear();

            SqlDataReader dataReader;

            DB dbConn = new DB();

            try
            {
                if (dbConn.DbConnect() == true)
                {
                    dbConn.DbOpen();

                    // No WHERE clause: the whole table is read.
                    sql = "SELECT * FROM order_details LEFT JOIN giftcards ON order_details.giftcard_id = giftcards.giftcard_id ";


                    dbConn.DbCommand(sql);

                    dataReader = dbConn.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        // Per-row reset, for the same reason as in the overload above: NULL
                        // columns must not inherit the previous row's values.
                        orderDetailValue_Clear();

                        if (dataReader["order_detail_id"] != DBNull.Value) order_detail_id = Convert.ToInt64(dataReader["order_detail_id"]);
                        if (dataReader["order_id"] != DBNull.Value) order_id = Convert.ToInt64(dataReader["order_id"]);
                        if (dataReader["item_id"] != DBNull.Value) item_id = Convert.ToInt32(dataReader["item_id"]);
                        if (dataReader["item_price"] != DBNull.Value) item_price = Convert.ToDouble(dataReader["item_price"]);
                        if (dataReader["item_qty"] != DBNull.Value) item_qty = Convert.ToInt32(dataReader["item_qty"]);
                        if (dataReader["description"] != DBNull.Value) description = dataReader["description"].ToString();
                        if (dataReader["item_type"] != DBNull.Value) item_type = dataReader["item_type"].ToString();
                        if (dataReader["tax_rate"] != DBNull.Value) tax_rate = Convert.ToDouble(dataReader["tax_rate"]);
                        if (dataReader["tax_amount"] != DBNull.Value) tax_amount = Convert.ToDouble(dataReader["tax_amount"]);

                        if (dataReader["commission_rate"] != DBNull.Value) commission_rate = Convert.ToDouble(dataReader["commission_rate"]);
                        if (dataReader["commission_amount"] != DBNull.Value) commission_amount = Convert.ToDouble(dataReader["commission_amount"]);

                        if (dataReader["employee_id"] != DBNull.Value) employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        if (dataReader["customer_id"] != DBNull.Value) customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        if (dataReader["control_employee_id"] != DBNull.Value) control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        if (dataReader["control_employee_name"] != DBNull.Value) control_employee_name = dataReader["control_employee_name"].ToString();

                        // Gift card fields are filled only for rows that reference a card. The
                        // card object is the new one created by the reset above.
                        if (dataReader["giftcard_id"] != DBNull.Value)
                        {
                            giftcard_id = dataReader["giftcard_id"].ToString();
                            giftcard.GiftCard_id = giftcard_id;
                            if (dataReader["giftcard_amount"] != DBNull.Value) giftcard.GiftCard_amount = Convert.ToDouble(dataReader["giftcard_amount"]);
                            if (dataReader["giftCard_reg_date"] != DBNull.Value) giftcard.GiftCard_reg_date = Convert.ToDateTime(dataReader["giftCard_reg_date"]);
                            if (dataReader["giftCard_last_use_date"] != DBNull.Value) giftcard.GiftCard_last_use_date = Convert.ToDateTime(dataReader["giftCard_last_use_date"]);
                            if (dataReader["giftCard_status"] != DBNull.Value) giftcard.GiftCard_status = dataReader["giftCard_status"].ToString();
                            if (dataReader["giftCard_used"] != DBNull.Value) giftcard.GiftCard_used = dataReader["giftCard_used"].ToString();


                        }

                        if (dataReader["item_name"] != DBNull.Value) item_name = dataReader["item_name"].ToString();
                        if (dataReader["employee_name"] != DBNull.Value) employee_name = dataReader["employee_name"].ToString();
                        if (dataReader["customer_name"] != DBNull.Value) customer_name = dataReader["customer_name"].ToString();
                        if (dataReader["parent_category_id"] != DBNull.Value) parent_category_id = Convert.ToInt32(dataReader["parent_category_id"]);
                        if (dataReader["parent_category_name"] != DBNull.Value) parent_category_name = dataReader["parent_category_name"].ToString();
                        if (dataReader["category_id"] != DBNull.Value) category_id = Convert.ToInt32(dataReader["category_id"]);
                        if (dataReader["category_name"] != DBNull.Value) category_name = dataReader["category_name"].ToString();
                        if (dataReader["card_tip"] != DBNull.Value) card_tip = Convert.ToDouble(dataReader["card_tip"]);
                        if (dataReader["discount"] != DBNull.Value) discount = Convert.ToDouble(dataReader["discount"]);
                        if (dataReader["datetime_payment"] != DBNull.Value) datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);

                        // Same partial copy as the other overload. product_code and the employee
                        // first and last names are left null in the added items.
                        orderDetail.Add(new OrderDetail
                        {
                            order_detail_id = this.order_detail_id,
                            order_id = this.order_id,
                            item_id = this.item_id,
                            item_price = this.item_price,
                            item_qty = this.item_qty,
                            description = this.description,
                            item_type = this.item_type,
                            tax_rate = this.tax_rate,
                            tax_amount = this.tax_amount,
                            commission_rate = this.commission_rate,
                            commission_amount = this.commission_amount,
                            employee_id = this.employee_id,
                            customer_id = this.customer_id,
                            control_employee_id = this.control_employee_id,
                            control_employee_name = this.control_employee_name,

                            giftcard_id = this.giftcard_id,
                            giftcard = this.giftcard,
                            item_name = this.item_name,
                            employee_name = this.employee_name,
                            customer_name = this.customer_name,
                            parent_category_id = this.parent_category_id,
                            parent_category_name = this.parent_category_name,
                            category_id = this.category_id,
                            category_name = this.category_name,
                            card_tip = this.card_tip,
                            discount = this.discount,
                            datetime_payment = this.datetime_payment
                        });
                    }

                    // Closes the reader before finally closes the connection. result becomes true
                    // only after every row was read.
                    dataReader.Close();

                    result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + sql, "Error : GetOrderDetailInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            finally
            {
                dbConn.DbClose();
            }
            return result;
        }

        /// <summary>
        /// Runs the caller's SQL text as given and maps its rows the same way. The result set must
        /// expose every column the loop reads by name, order_detail_id through datetime_payment.
        /// The giftcards columns are needed only for rows whose giftcard_id is not NULL. A missing
        /// column throws on the first row, so the list stays empty and false is returned.
        /// </summary>
        public bool QueryGetOrderDetailInfo(List<OrderDetail> orderDetail, string query)
        {
            bool result = false;

            // Cleared first, so any failure leaves an empty list.
            orderDetail.Clear();

            SqlDataReader dataReader;

            DB dbConn = new DB();

            try
            {
                if (dbConn.DbConnect() == true)
                {
                    dbConn.DbOpen();

                    // The query string is passed straight to the command with no parameters.
                    // Whatever it filters or joins is decided entirely by the caller.
                    dbConn.DbCommand(query);

                    dataReader = dbConn.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        // Same per-row reset as the other readers.
                        orderDetailValue_Clear();

                        if (dataReader["order_detail_id"] != DBNull.Value) order_detail_id = Convert.ToInt64(dataReader["order_detail_id"]);
                        if (dataReader["order_id"] != DBNull.Value) order_id = Convert.ToInt64(dataReader["order_id"]);
                        if (dataReader["item_id"] != DBNull.Value) item_id = Convert.ToInt32(dataReader["item_id"]);
                        if (dataReader["item_price"] != DBNull.Value) item_price = Convert.ToDouble(dataReader["item_price"]);
                        if (dataReader["item_qty"] != DBNull.Value) item_qty = Convert.ToInt32(dataReader["item_qty"]);
                        if (dataReader["description"] != DBNull.Value) description = dataReader["description"].ToString();
                        if (dataReader["item_type"] != DBNull.Value) item_type = dataReader["item_type"].ToString();
                        if (dataReader["tax_rate"] != DBNull.Value) tax_rate = Convert.ToDouble(dataReader["tax_rate"]);
                        if (dataReader["tax_amount"] != DBNull.Value) tax_amount = Convert.ToDouble(dataReader["tax_amount"]);

                        if (dataReader["commission_rate"] != DBNull.Value) commission_rate = Convert.ToDouble(dataReader["commission_rate"]);
                        if (dataReader["commission_amount"] != DBNull.Value) commission_amount = Convert.ToDouble(dataReader["commission_amount"]);

                        if (dataReader["employee_id"] != DBNull.Value) employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        if (dataReader["customer_id"] != DBNull.Value) customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        if (dataReader["control_employee_id"] != DBNull.Value) control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        if (dataReader["control_employee_name"] != DBNull.Value) control_employee_name = dataReader["control_employee_name"].ToString();

                        // Reads the gift card columns only when this row references a card.
                        if (dataReader["giftcard_id"] != DBNull.Value)
                        {
                            giftcard_id = dataReader["giftcard_id"].ToString();
                            giftcard.GiftCard_id = giftcard_id;
                            if (dataReader["giftcard_amount"] != DBNull.Value) giftcard.GiftCard_amount = Convert.ToDouble(dataReader["giftcard_amount"]);
                            if (dataReader["giftCard_reg_date"] != DBNull.Value) giftcard.GiftCard_reg_date = Convert.ToDateTime(dataReader["giftCard_reg_date"]);
                            if (dataReader["giftCard_last_use_date"] != DBNull.Value) giftcard.GiftCard_last_use_date = Convert.ToDateTime(dataReader["giftCard_last_use_date"]);
                            if (dataReader["giftCard_status"] != DBNull.Value) giftcard.GiftCard_status = dataReader["giftCard_status"].ToString();
                            if (dataReader["giftCard_used"] != DBNull.Value) giftcard.GiftCard_used = dataReader["giftCard_used"].ToString();


                        }

                        if (dataReader["item_name"] != DBNull.Value) item_name = dataReader["item_name"].ToString();
                        if (dataReader["employee_name"] != DBNull.Value) employee_name = dataReader["employee_name"].ToString();
                        if (dataReader["customer_name"] != DBNull.Value) customer_name = dataReader["customer_name"].ToString();
                        if (dataReader["parent_category_id"] != DBNull.Value) parent_category_id = Convert.ToInt32(dataReader["parent_category_id"]);
                        if (dataReader["parent_category_name"] != DBNull.Value) parent_category_name = dataReader["parent_category_name"].ToString();
                        if (dataReader["category_id"] != DBNull.Value) category_id = Convert.ToInt32(dataReader["category_id"]);
                        if (dataReader["category_name"] != DBNull.Value) category_name = dataReader["category_name"].ToString();
                        if (dataReader["card_tip"] != DBNull.Value) card_tip = Convert.ToDouble(dataReader["card_tip"]);
                        if (dataReader["discount"] != DBNull.Value) discount = Convert.ToDouble(dataReader["discount"]);
                        if (dataReader["datetime_payment"] != DBNull.Value) datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);

                        // Same partial copy as the other readers. The giftcard reference handed
                        // over is not touched by later rows.
                        orderDetail.Add(new OrderDetail
                        {
                            order_detail_id = this.order_detail_id,
                            order_id = this.order_id,
                            item_id = this.item_id,
                            item_price = this.item_price,
                            item_qty = this.item_qty,
                            description = this.description,
                            item_type = this.item_type,
                            tax_rate = this.tax_rate,
                            tax_amount = this.tax_amount,
                            commission_rate = this.commission_rate,
                            commission_amount = this.commission_amount,
                            employee_id = this.employee_id,
                            customer_id = this.customer_id,
                            control_employee_id = this.control_employee_id,
                            control_employee_name = this.control_employee_name,

                            giftcard_id = this.giftcard_id,
                            giftcard = this.giftcard,
                            item_name = this.item_name,
                            employee_name = this.employee_name,
                            customer_name = this.customer_name,
                            parent_category_id = this.parent_category_id,
                            parent_category_name = this.parent_category_name,
                            category_id = this.category_id,
                            category_name = this.category_name,
                            card_tip = this.card_tip,
                            discount = this.discount,
                            datetime_payment = this.datetime_payment
                        });
                    }

                    dataReader.Close();

                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Shows the caller's query with the error. The caption is shared with
                // GetOrderDetailInfo.
                MessageBox.Show(ex.Message + "\r\n\r\n" + query, "Error : GetOrderDetailInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            finally
            {
                // The connection is closed whether the query succeeded, failed or never ran.
                dbConn.DbClose();
            }
            return result;
        }
        #endregion

        #region IUD : LocalDB
        /// <summary>
        /// Add OrderDetail to DB
        /// </summary>
        /// <returns></returns>
        public bool addOrderDetailToDB()
        {
            // Inserts this line into order_details, then, for Product lines, records a stock
            // decrease. The column list, the VALUES list and the parameters are built in three
            // passes with the same conditions in the same order, so the nth column pairs with the
            // nth placeholder. Returns false when no row is inserted or anything throws. An early
            // return inside try still closes the connection in finally.
            bool result = false;

            DB dbConn = new DB();

            try
            {
                if (dbConn.DbConnect() == true)
                {
                    dbConn.DbOpen();

                    // The column list is assembled piece by piece. Its first entry carries no
                    // comma, and each later entry starts with ", ".
                    string sql = "INSERT INTO order_details (";

                    // order_id is a long, so this comparison is always true. The list therefore
                    // always starts with "order_id", and every later entry can begin with a comma.
                    // The same holds for each numeric field, so only the strings, the card id and
                    // the payment time can actually be left out.
                    if (order_id != null)
                    {
                        sql += "order_id";
                    }
                    if (item_id != null)
                    {
                        sql += ", item_id";
                    }
                    if (item_price != null)
                    {
                        sql += ", item_price";
                    }
                    if (item_qty != null)
                    {
                        sql += ", item_qty";
                    }
                    // String columns are skipped only when null. After orderDetailValue_Clear they
                    // are empty strings and are sent as such.
                    if (description != null)
                    {
                        sql += ", description";
                    }
                    if (item_type != null)
                    {
                        sql += ", item_type";
                    }
                    if (tax_rate != null)
                    {
                        sql += ", tax_rate";
                    }
                    if (tax_amount != null)
                    {
                        sql += ", tax_amount";
                    }

                    if (commission_rate != null)
                    {
                        sql += ", commission_rate";
                    }
                    if (commission_amount != null)
                    {
                        sql += ", commission_amount";
                    }

                    if (employee_id != null)
                    {
                        sql += ", employee_id";
                    }
                    if (customer_id != null)
                    {
                        sql += ", customer_id";
                    }
                    // Tests the card object's id, not giftcard_id. The column is giftcard_id, but
                    // its placeholder and parameter below are named @giftcard.
                    if (giftcard.GiftCard_id != null)
                    {
                        sql += ", giftcard_id";
                    }
                    if (control_employee_id != null)
                    {
                        sql += ", control_employee_id";
                    }
                    if (control_employee_name != null)
                    {
                        sql += ", control_employee_name";
                    }

                    if (item_name != null)
                    {
                        sql += ", item_name";
                    }
                    if (employee_name != null)
                    {
                        sql += ", employee_name";
                    }
                    if (customer_name != null)
                    {
                        sql += ", customer_name";
                    }
                    if (parent_category_id != null)
                    {
                        sql += ", parent_category_id";
                    }
                    if (parent_category_name != null)
                    {
                        sql += ", parent_category_name";
                    }
                    if (category_id != null)
                    {
                        sql += ", category_id";
                    }
                    if (category_name != null)
                    {
                        sql += ", category_name";
                    }
                    if (card_tip != null)
                    {
                        sql += ", card_tip";
                    }
                    if (discount != null)
                    {
                        sql += ", discount";
                    }
                    // The payment column is left out when datetime_payment is DateTime.MinValue,
                    // leaving the table's default in place. CreateTable declares no default for
                    // it.
                    if (datetime_payment != Convert.ToDateTime(null))
                    {
                        sql += ", datetime_payment";
                    }

                    // Closes the column list. The VALUES list below must repeat the same
                    // conditions in the same order, or columns and values misalign.
                    sql += ") ";
                    sql += "VALUES (";

                    // Mirrors the column conditions one for one. Always true for order_id, so the
                    // first placeholder has no comma.
                    if (order_id != null)
                    {
                        sql += "@order_id";
                    }
                    if (item_id != null)
                    {
                        sql += ", @item_id";
                    }
                    if (item_price != null)
                    {
                        sql += ", @item_price";
                    }
                    if (item_qty != null)
                    {
                        sql += ", @item_qty";
                    }
                    if (description != null)
                    {
                        sql += ", @description";
                    }
                    if (item_type != null)
                    {
                        sql += ", @item_type";
                    }
                    if (tax_rate != null)
                    {
                        sql += ", @tax_rate";
                    }
                    if (tax_amount != null)
                    {
                        sql += ", @tax_amount";
                    }

                    if (commission_rate != null)
                    {
                        sql += ", @commission_rate";
                    }
                    if (commission_amount != null)
                    {
                        sql += ", @commission_amount";
                    }


                    if (employee_id != null)
                    {
                        sql += ", @employee_id";
                    }
                    if (customer_id != null)
                    {
                        sql += ", @customer_id";
                    }
                    // Placeholder @giftcard pairs with the giftcard_id column listed above.
                    if (giftcard.GiftCard_id != null)
                    {
                        sql += ", @giftcard";
                    }
                    if (control_employee_id != null)
                    {
                        sql += ", @control_employee_id";
                    }
                    if (control_employee_name != null)
                    {
                        sql += ", @control_employee_name";
                    }

                    if (item_name != null)
                    {
                        sql += ", @item_name";
                    }
                    if (employee_name != null)
                    {
                        sql += ", @employee_name";
                    }
                    if (customer_name != null)
                    {
                        sql += ", @customer_name";
                    }
                    if (parent_category_id != null)
                    {
                        sql += ", @parent_category_id";
                    }
                    if (parent_category_name != null)
                    {
                        sql += ", @parent_category_name";
                    }
                    if (category_id != null)
                    {
                        sql += ", @category_id";
                    }
                    if (category_name != null)
                    {
                        sql += ", @category_name";
                    }
                    if (card_tip != null)
                    {
                        sql += ", @card_tip";
                    }
                    if (discount != null)
                    {
                        sql += ", @discount";
                    }
                    // Same MinValue test as the column list, so the placeholder appears exactly
                    // when the column does.
                    if (datetime_payment != Convert.ToDateTime(null))
                    {
                        sql += ", @datetime_payment";
                    }

                    // Closes the VALUES list, completing the statement that the parameters below
                    // fill in.
                    sql += ")";

                    // Built directly on dbConn.conn, the connection opened by DbOpen, rather than
                    // through DbCommand.
                    SqlCommand cmd = new SqlCommand(sql, dbConn.conn);

                    // Each parameter is added under the same condition as its placeholder, so no
                    // placeholder is left without a value. AddWithValue takes the SQL type from
                    // the CLR value: double as float, string as nvarchar, long as bigint.
                    if (order_id != null)
                    {
                        cmd.Parameters.AddWithValue("@order_id", order_id);
                    }
                    if (item_id != null)
                    {
                        cmd.Parameters.AddWithValue("@item_id", item_id);
                    }
                    if (item_price != null)
                    {
                        cmd.Parameters.AddWithValue("@item_price", item_price);
                    }
                    if (item_qty != null)
                    {
                        cmd.Parameters.AddWithValue("@item_qty", item_qty);
                    }
                    if (description != null)
                    {
                        cmd.Parameters.AddWithValue("@description", description);
                    }
                    if (item_type != null)
                    {
                        cmd.Parameters.AddWithValue("@item_type", item_type);
                    }
                    if (tax_rate != null)
                    {
                        cmd.Parameters.AddWithValue("@tax_rate", tax_rate);
                    }
                    if (tax_amount != null)
                    {
                        cmd.Parameters.AddWithValue("@tax_amount", tax_amount);
                    }

                    if (commission_rate != null)
                    {
                        cmd.Parameters.AddWithValue("@commission_rate", commission_rate);
                    }
                    if (commission_amount != null)
                    {
                        cmd.Parameters.AddWithValue("@commission_amount", commission_amount);
                    }

                    if (employee_id != null)
                    {
                        cmd.Parameters.AddWithValue("@employee_id", employee_id);
                    }
                    if (customer_id != null)
                    {
                        cmd.Parameters.AddWithValue("@customer_id", customer_id);
                    }
                    // Binds the card object's id to @giftcard, the name used in the VALUES list.
                    if (giftcard.GiftCard_id != null)
                    {
                        cmd.Parameters.AddWithValue("@giftcard", giftcard.GiftCard_id);
                    }
                    if (control_employee_id != null)
                    {
                        cmd.Parameters.AddWithValue("@control_employee_id", control_employee_id);
                    }
                    if (control_employee_name != null)
                    {
                        cmd.Parameters.AddWithValue("@control_employee_name", control_employee_name);
                    }

                    if (item_name != null)
                    {
                        cmd.Parameters.AddWithValue("@item_name", item_name);
                    }
                    if (employee_name != null)
                    {
                        cmd.Parameters.AddWithValue("@employee_name", employee_name);
                    }
                    if (customer_name != null)
                    {
                        cmd.Parameters.AddWithValue("@customer_name", customer_name);
                    }
                    if (parent_category_id != null)
                    {
                        cmd.Parameters.AddWithValue("@parent_category_id", parent_category_id);
                    }
                    if (parent_category_name != null)
                    {
                        cmd.Parameters.AddWithValue("@parent_category_name", parent_category_name);
                    }
                    if (category_id != null)
                    {
                        cmd.Parameters.AddWithValue("@category_id", category_id);
                    }
                    if (category_name != null)
                    {
                        cmd.Parameters.AddWithValue("@category_name", category_name);
                    }
                    if (card_tip != null)
                    {
                        cmd.Parameters.AddWithValue("@card_tip", card_tip);
                    }
                    if (discount != null)
                    {
                        cmd.Parameters.AddWithValue("@discount", discount);
                    }
                    // Added only when the payment placeholder was emitted. A parameter without a
                    // placeholder would be ignored, but a placeholder without its parameter fails
                    // at execution.
                    if (datetime_payment != Convert.ToDateTime(null))
                    {
                        cmd.Parameters.AddWithValue("@datetime_payment", datetime_payment);
                    }

                    // Zero affected rows returns false before any inventory step. The finally
                    // block still closes the connection.
                    if (cmd.ExecuteNonQuery() == 0) return false;

                    // Only lines typed exactly "Product" adjust stock. An exception in this block
                    // is caught below and makes the method return false, even though the
                    // order_details insert above has already executed.
                    if (Item_type == "Product") // Remove Product qty from store
                    {
                        ProductInventory productInventory = new ProductInventory();

                        // The service id is the line's item_id.
                        productInventory.Service_id = this.item_id;
                        // When no product code is cached, it is looked up through Service by
                        // item_id (as text) and stored on this instance. A second insert of the
                        // same object then skips the lookup.
                        if (this.product_code == null)
                        {
                            Service service = new Service();
                            Service serviceInfo = service.getServiceUsingID(this.item_id.ToString());
                            productInventory.Product_code = serviceInfo.Product_Code;
                            this.product_code = productInventory.Product_code;
                        }
                        else
                        {
                            productInventory.Product_code = this.product_code;
                        }
                        // Links the stock transaction to the order through the Order_id property.
                        productInventory.Order_id = Order_id;
                        // The identity of the row just inserted is not read back, so -1 is passed
                        // instead of an order detail id.
                        productInventory.OrderDetail_id = -1;
                        // The date is passed as text built from the local clock.
                        productInventory.Tr_date = DateTime.Now.ToString();
                        productInventory.Tr_type = 1; // 0 : qty 추가, 1: qty 감소
                        // Current stock for this product code. this.product_code is set on both
                        // branches above before this call.
                        productInventory.Qty_before = productInventory.GetCurrentInventory(this.product_code);
                        productInventory.Qty_transaction = item_qty;
                        // For example, stock 10 and quantity 2 give 8. A cancelled line from
                        // CloneAndCancel with quantity -2 gives 10 - (-2) = 12.
                        productInventory.Qty_after = productInventory.Qty_before - productInventory.Qty_transaction;
                        productInventory.Active = true;

                        // The result of this insert is not checked, so result below becomes true
                        // either way.
                        productInventory.addProductInventoryToDB();

                    } 

                    // Reached only after the insert affected a row and, for Product lines, after
                    // the inventory step ran without throwing.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and swallowed, so callers see only the false return.
                MessageBox.Show(ex.Message, "Error : addOrderDetailToDB", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            finally
            {
                // Closes the local connection on every path, including the early return above.
                dbConn.DbClose();
            }
            return result;
        }
        #endregion

        #region IUD : CloudDB
        /// <summary>
        /// Inserts this line into the cloud OrderDetails table for the host store, then makes sure
        /// the cloud has an Employees record for employee_id. Returns false when the connection
        /// cannot be made or the insert affects no row. It returns true otherwise. Column names
        /// differ from the local table (employeename, payment_date), and commission, parent
        /// category, customer name, control employee and gift card fields are not sent.
        /// </summary>
        public bool addOrderDetailsToCloudDB()
        {

            bool result = false;
            // Drops any existing shared instance so Instance() below creates a fresh connection
            // object. The database name has to be set on it before IsConnect.
            MysqlConnection.SetInstanceToNull();
            MysqlConnection dbCon = MysqlConnection.Instance();
            dbCon.DatabaseName = "evsarel_nailreport";

            // When the connection cannot be made, nothing is sent and result stays false.
            if (dbCon.IsConnect())
            {
                string query = "INSERT INTO OrderDetails (";


                // Order_ID and StoreCode are always sent. The list then continues with " item_id"
                // and no comma, which works because item_id is an int and the check below is
                // always true.
                query += "Order_ID, StoreCode, ";

                if (item_id != null)
                {
                    query += " item_id";
                }
                if (item_name != null)
                {
                    query += ", item_name";
                }
                if (item_price != null)
                {
                    query += ", item_price";
                }
                if (item_qty != null)
                {
                    query += ", item_qty";
                }
                if (item_type != null)
                {
                    query += ", item_type";
                }
                if (tax_rate != null)
                {
                    query += ", tax_rate";
                }
                if (tax_amount != null)
                {
                    query += ", tax_amount";
                }
                if (category_id != null)
                {
                    query += ", category_id";
                }
                if (category_name != null)
                {
                    query += ", category_name";
                }
                if (employee_id != null)
                {
                    query += ", employee_id";
                }
                if (employee_name != null)
                {
                    // The cloud column is employeename, with no underscore, unlike the local
                    // employee_name.
                    query += ", employeename";
                }
                if (customer_id != null)
                {
                    query += ", customer_id";
                }
                if (description != null)
                {
                    query += ", description";
                }
                if (card_tip != null)
                {
                    query += ", card_tip";
                }
                if (discount != null)
                {
                    query += ", discount";
                }
                if (datetime_payment != Convert.ToDateTime(null))
                {
                    // The cloud column is payment_date. It is left out when datetime_payment is
                    // DateTime.MinValue.
                    query += ", payment_date";
                }

                // Closes the column list. The VALUES list below repeats the same conditions in the
                // same order.
                query += ") ";
                query += "VALUES (";

                // Matches the two fixed columns. The next placeholder follows without a comma,
                // mirroring the column list.
                query += "@order_id,  @storeCode, ";
                if (item_id != null)
                {
                    query += " @item_id";
                }
                if (item_name != null)
                {
                    query += ", @item_name";
                }
                if (item_price != null)
                {
                    query += ", @item_price";
                }
                if (item_qty != null)
                {
                    query += ", @item_qty";
                }
                if (item_type != null)
                {
                    query += ", @item_type";
                }
                if (tax_rate != null)
                {
                    query += ", @tax_rate";
                }
                if (tax_amount != null)
                {
                    query += ", @tax_amount";
                }
                if (category_id != null)
                {
                    query += ", @category_id";
                }
                if (category_name != null)
                {
                    query += ", @category_name";
                }
                if (employee_id != null)
                {
                    query += ", @employee_id";
                }
                if (employee_name != null)
                {
                    query += ", @employeename";
                }
                if (customer_id != null)
                {
                    query += ", @customer_id";
                }
                if (description != null)
                {
                    query += ", @description";
                }
                if (card_tip != null)
                {
                    query += ", @card_tip";
                }
                if (discount != null)
                {
                    query += ", @discount";
                }
                if (datetime_payment != Convert.ToDateTime(null))
                {
                    query += ", @payment_date";
                }

                query += ")";

                // Uses the connection opened by IsConnect on the fresh instance.
                MySqlCommand cmd = new MySqlCommand(query, dbCon.Connection);


                // Bound without conditions, matching the two fixed placeholders.
                cmd.Parameters.AddWithValue("@order_id", order_id);
                // Global.HostStoreCode scopes this row to the current store. The employee check
                // and insert below use the same value.
                cmd.Parameters.AddWithValue("@storeCode", Global.HostStoreCode);


                if (item_id != null)
                {
                    cmd.Parameters.AddWithValue("@item_id", item_id);
                }
                if (item_name != null)
                {
                    cmd.Parameters.AddWithValue("@item_name", item_name);
                }
                if (item_price != null)
                {
                    cmd.Parameters.AddWithValue("@item_price", item_price);
                }
                if (item_qty != null)
                {
                    cmd.Parameters.AddWithValue("@item_qty", item_qty);
                }
                if (item_type != null)
                {
                    cmd.Parameters.AddWithValue("@item_type", item_type);
                }
                if (tax_rate != null)
                {
                    cmd.Parameters.AddWithValue("@tax_rate", tax_rate);
                }
                if (tax_amount != null)
                {
                    cmd.Parameters.AddWithValue("@tax_amount", tax_amount);
                }
                if (category_id != null)
                {
                    cmd.Parameters.AddWithValue("@category_id", category_id);
                }
                if (category_name != null)
                {
                    cmd.Parameters.AddWithValue("@category_name", category_name);
                }
                if (employee_id != null)
                {
                    cmd.Parameters.AddWithValue("@employee_id", employee_id);
                }
                if (employee_name != null)
                {
                    cmd.Parameters.AddWithValue("@employeename", employee_name);
                }
                if (customer_id != null)
                {
                    cmd.Parameters.AddWithValue("@customer_id", customer_id);
                }
                if (description != null)
                {
                    cmd.Parameters.AddWithValue("@description", description);
                }
                if (card_tip != null)
                {
                    cmd.Parameters.AddWithValue("@card_tip", card_tip);
                }
                if (discount != null)
                {
                    cmd.Parameters.AddWithValue("@discount", discount);
                }
                if (datetime_payment != Convert.ToDateTime(null))
                {
                    cmd.Parameters.AddWithValue("@payment_date", datetime_payment);
                }

                // Closes the connection and returns false when no row was inserted. A MySQL
                // exception closes the connection and reaches the caller.
                int affected;
                try { affected = cmd.ExecuteNonQuery(); }
                catch { dbCon.Close(); throw; }
                if (affected == 0) { dbCon.Close(); return false; }

                result = true;


                // Runs only after a row was inserted, on the same open connection. An exception
                // from the check is not caught here and reaches the caller.
                if (!(checkEmployee(Employee_id, dbCon)))
                {
                    // The cloud record is built from employee_name alone. The employee_firstName
                    // and employee_lastName fields are not used.
                    createEmpolyeeInfo(Employee_id, Employee_name, dbCon);
                }

                // Closes the connection on the success path. The two earlier exits close it
                // themselves.
                dbCon.Close();
                result = true;
            }
                // Still false here only when IsConnect failed.
                return result;
        }
        #endregion
        /// <summary>
        /// Splits parEmployee_name on single spaces: the last word becomes the last name, and up to
        /// three words before it form the first name. For example, "A B C" gives first "A B", last
        /// "C". With five or more words only the first word is kept as first name, so "A B C D E"
        /// gives first "A", last "E". A null name throws at Split, outside the try block, so that
        /// exception reaches the caller.
        /// </summary>
        private void createEmpolyeeInfo(int parEmployee_id, string parEmployee_name, MysqlConnection parDbCon)
        {
            string firstName = "";
            string lastName = "";

            // Split always returns at least one element, so the count check below always passes.
            // An empty name gives [""], with both names empty. Double spaces create empty words:
            // "A  B" splits to ["A","","B"] and yields first "A ", last "B".
            List<String> nameWords = parEmployee_name.Split(' ').ToList();

            if (nameWords.Count >= 1)
            {
                lastName = nameWords[nameWords.Count - 1];
                if (nameWords.Count == 1)
                {
                    firstName = "";
                }
                else if (nameWords.Count == 2)
                {
                    firstName = nameWords[0];
                }
                else if (nameWords.Count == 3)
                {
                    firstName = nameWords[0] + " " + nameWords[1];
                }
                else if (nameWords.Count == 4)
                {
                    firstName = nameWords[0] + " " + nameWords[1] + " " + nameWords[2];
                }
                else
                {
                    // Five or more words: every word between the first and the last is dropped.
                    firstName = nameWords[0];
                }
            }

            //------------------------
            // DB Insert
            //------------------------

            string query = "";

            try
            {
                query = "INSERT INTO Employees (";
                query += "Employee_ID, StoreCode, FirstName, LastName";
                query += ") ";
                query += "VALUES (";
                query += "@Employee_ID,  @StoreCode, @FirstName, @LastName";
                query += ")";

                MySqlCommand cmd = new MySqlCommand(query, parDbCon.Connection);

                cmd.Parameters.AddWithValue("@Employee_ID", parEmployee_id);
                cmd.Parameters.AddWithValue("@StoreCode", Global.HostStoreCode);
                cmd.Parameters.AddWithValue("@FirstName", firstName);
                cmd.Parameters.AddWithValue("@LastName", lastName);

                // The affected-row count is ignored. Errors are shown in the catch below and not
                // rethrown, so addOrderDetailsToCloudDB still returns true.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + query, "Error : createEmpolyeeInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Returns true when the cloud Employees table has any row with this employee id for the
        /// host store code. It has no catch block, so query errors propagate.
        /// </summary>
        private bool checkEmployee(int employee_id, MysqlConnection parDbCon)
        {
            bool result = false;
            MySqlCommand cmd = new MySqlCommand("SELECT * from Employees WHERE employee_id = @Employee_ID and StoreCode = @StoreCode", parDbCon.Connection);

            cmd.Parameters.AddWithValue("@Employee_ID", employee_id);
            cmd.Parameters.AddWithValue("@StoreCode", Global.HostStoreCode);
            MySqlDataReader MyDataReader;
            // Runs on the caller's open connection. The reader has to be closed before that
            // connection runs another command, such as the insert in createEmpolyeeInfo.
            MyDataReader = cmd.ExecuteReader();

            if (MyDataReader.HasRows)
            {
                result = true;
            }
            // Closed before returning, so the connection is free for the employee insert that may
            // follow.
            MyDataReader.Close();

            return result;
        }

        /// <summary>
        /// Rewrites the order_details row whose order_detail_id matches this instance, using the
        /// same null tests as the insert. It returns false when no row matches or anything throws,
        /// after showing the error and SQL text. The connection is closed in finally on every path.
        /// </summary>
        public bool updateOrderDetailToDB()
        {
            bool result = false;

            string sql = "";

            DB dbConn = new DB();

            try
            {
                if (dbConn.DbConnect() == true)
                {
                    dbConn.DbOpen();

                    // The SET clause is assembled item by item. Its first item carries no comma
                    // and each later one starts with ", ".
                    sql = "UPDATE order_details ";
                    sql += "SET ";

                    // order_id is a long and always present, so the SET list starts with it and
                    // every later item can begin with a comma. Numeric columns are always
                    // overwritten; strings are skipped only when null.
                    if (order_id != null)
                    {
                        sql += "order_id = @order_id";
                    }
                    if (item_id != null)
                    {
                        sql += ", item_id = @item_id";
                    }
                    if (item_name != null)
                    {
                        sql += ", item_name = @item_name";
                    }
                    if (item_price != null)
                    {
                        sql += ", item_price = @item_price";
                    }
                    if (item_qty != null)
                    {
                        sql += ", item_qty = @item_qty";
                    }
                    if (description != null)
                    {
                        sql += ", description = @description";
                    }
                    if (item_type != null)
                    {
                        sql += ", item_type = @item_type";
                    }
                    if (tax_rate != null)
                    {
                        sql += ", tax_rate = @tax_rate";
                    }
                    if (tax_amount != null)
                    {
                        sql += ", tax_amount = @tax_amount";
                    }

                    if (commission_rate != null)
                    {
                        sql += ", commission_rate = @commission_rate";
                    }
                    if (commission_amount != null)
                    {
                        sql += ", commission_amount = @commission_amount";
                    }

                    if (parent_category_id != null)
                    {
                        sql += ", parent_category_id = @parent_category_id";
                    }
                    if (parent_category_name != null)
                    {
                        sql += ", parent_category_name = @parent_category_name";
                    }
                    if (category_id != null)
                    {
                        sql += ", category_id = @category_id";
                    }
                    if (category_name != null)
                    {
                        sql += ", category_name = @category_name";
                    }
                    if (employee_id != null)
                    {
                        sql += ", employee_id = @employee_id";
                    }
                    if (employee_name != null)
                    {
                        sql += ", employee_name = @employee_name";
                    }
                    if (customer_id != null)
                    {
                        sql += ", customer_id = @customer_id";
                    }
                    if (customer_name != null)
                    {
                        sql += ", customer_name = @customer_name";
                    }
                    if (control_employee_id != null)
                    {
                        sql += ", control_employee_id = @control_employee_id";
                    }
                    if (control_employee_name != null)
                    {
                        sql += ", control_employee_name = @control_employee_name";
                    }
                    // The card id is written only when non-empty, so an empty or null card id
                    // leaves the stored giftcard_id unchanged instead of clearing it.
                    if ((giftcard.GiftCard_id != null) && (giftcard.GiftCard_id != ""))
                    {
                        sql += ", giftcard_id = @giftcard_id";
                    }
                    if (card_tip != null)
                    {
                        sql += ", card_tip = @card_tip";
                    }
                    if (discount != null)
                    {
                        sql += ", discount = @discount";
                    }
                    // A DateTime.MinValue payment time leaves the stored payment column unchanged.
                    if (datetime_payment != Convert.ToDateTime(null))
                    {
                        sql += ", datetime_payment = @datetime_payment";
                    }

                    // Only order_detail_id identifies the row. Other fields, order_id included,
                    // are overwritten by the SET list.
                    sql += " WHERE order_detail_id = @order_detail_id";

                    SqlCommand cmd = new SqlCommand(sql, dbConn.conn);

                    // The parameters are added in a different order from the SET items. SqlClient
                    // binds named parameters by name, so only the condition for each pair has to
                    // match.
                    if (order_id != null)
                    {
                        cmd.Parameters.AddWithValue("@order_id", order_id);
                    }
                    if (item_id != null)
                    {
                        cmd.Parameters.AddWithValue("@item_id", item_id);
                    }
                    if (item_price != null)
                    {
                        cmd.Parameters.AddWithValue("@item_price", item_price);
                    }
                    if (item_qty != null)
                    {
                        cmd.Parameters.AddWithValue("@item_qty", item_qty);
                    }
                    if (description != null)
                    {
                        cmd.Parameters.AddWithValue("@description", description);
                    }
                    if (item_type != null)
                    {
                        cmd.Parameters.AddWithValue("@item_type", item_type);
                    }
                    if (tax_rate != null)
                    {
                        cmd.Parameters.AddWithValue("@tax_rate", tax_rate);
                    }
                    if (tax_amount != null)
                    {
                        cmd.Parameters.AddWithValue("@tax_amount", tax_amount);
                    }
                    if (commission_rate != null)
                    {
                        cmd.Parameters.AddWithValue("@commission_rate", commission_rate);
                    }
                    if (commission_amount != null)
                    {
                        cmd.Parameters.AddWithValue("@commission_amount", commission_amount);
                    }

                    if (employee_id != null)
                    {
                        cmd.Parameters.AddWithValue("@employee_id", employee_id);
                    }
                    if (customer_id != null)
                    {
                        cmd.Parameters.AddWithValue("@customer_id", customer_id);
                    }
                    // Same non-empty test as the SET clause, so @giftcard_id is bound exactly when
                    // it is referenced.
                    if ((giftcard.GiftCard_id != null) && (giftcard.GiftCard_id != ""))
                    {
                        cmd.Parameters.AddWithValue("@giftcard_id", giftcard.GiftCard_id);
                    }
                    if (control_employee_id != null)
                    {
                        cmd.Parameters.AddWithValue("@control_employee_id", control_employee_id);
                    }
                    if (control_employee_name != null)
                    {
                        cmd.Parameters.AddWithValue("@control_employee_name", control_employee_name);
                    }


                    if (item_name != null)
                    {
                        cmd.Parameters.AddWithValue("@item_name", item_name);
                    }
                    if (employee_name != null)
                    {
                        cmd.Parameters.AddWithValue("@employee_name", employee_name);
                    }
                    if (customer_name != null)
                    {
                        cmd.Parameters.AddWithValue("@customer_name", customer_name);
                    }
                    if (parent_category_id != null)
                    {
                        cmd.Parameters.AddWithValue("@parent_category_id", parent_category_id);
                    }
                    if (parent_category_name != null)
                    {
                        cmd.Parameters.AddWithValue("@parent_category_name", parent_category_name);
                    }
                    if (category_id != null)
                    {
                        cmd.Parameters.AddWithValue("@category_id", category_id);
                    }
                    if (category_name != null)
                    {
                        cmd.Parameters.AddWithValue("@category_name", category_name);
                    }
                    if (card_tip != null)
                    {
                        cmd.Parameters.AddWithValue("@card_tip", card_tip);
                    }
                    if (discount != null)
                    {
                        cmd.Parameters.AddWithValue("@discount", discount);
                    }
                    if (datetime_payment != Convert.ToDateTime(null))
                    {
                        cmd.Parameters.AddWithValue("@datetime_payment", datetime_payment);
                    }
                    // Always bound, since the WHERE clause always references it.
                    cmd.Parameters.AddWithValue("@order_detail_id", order_detail_id);

                    // No matching row returns false. The finally block still closes the
                    // connection.
                    if (cmd.ExecuteNonQuery() == 0) return false;
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // The caption reads updateOrderToDB even though this method updates order details.
                MessageBox.Show(ex.Message + "\r\n\r\n" + sql, "Error : updateOrderToDB", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            finally
            {
                dbConn.DbClose();
            }
            return result;
        }

        #region Create/Update Table

        /// <summary>
        /// Passes the order_details column definitions to DBManager.CreateTableInDB under the name
        /// "Order_Details". Returns false when that call reports failure or throws, after showing
        /// the error and the definition text. The decimal(…,2) columns keep two fractional digits,
        /// so a double like 3.14159 is stored as 3.14.
        /// </summary>
        public static bool CreateTable()
        {
            string sql = String.Empty;

            try
            {

                // IDENTITY(1,1): the first row gets 1 and each new row the next integer. This is
                // the key that inserts leave out and updates match on.
                sql = "order_detail_id bigint IDENTITY(1,1)  "; // pk, auto increment
                sql += ", order_id bigint ";
                sql += ", item_id int ";
                // nvarchar holds Unicode text, while several other name columns here are varchar.
                sql += ", item_name nvarchar(50) ";
                sql += ", item_price decimal(18, 2) ";
                sql += ", item_qty int ";
                sql += ", item_type varchar(20) ";
                sql += ", tax_rate decimal(18,2) ";
                sql += ", tax_amount decimal(18,2) ";

                sql += ", commission_rate decimal(18,2) ";
                sql += ", commission_amount decimal(18,2) ";

                sql += ", parent_category_id int ";
                sql += ", parent_category_name varchar(50) ";
                sql += ", category_id int ";
                sql += ", category_name varchar(50) ";
                sql += ", employee_id int ";
                sql += ", employee_name nvarchar(50) ";
                sql += ", customer_id int ";
                sql += ", customer_name nvarchar(50) ";
                sql += ", description varchar(50) ";
                sql += ", giftcard_id varchar(50) ";
                sql += ", control_employee_id int ";
                sql += ", control_employee_name varchar(50) ";
                // decimal(10, 2) allows up to eight integer digits for tip and discount, fewer
                // than the decimal(18,2) amount columns.
                sql += ", card_tip decimal(10, 2) ";
                sql += ", discount decimal(10, 2) ";
                sql += ", datetime_payment datetime ";

                DBManager dbManager = new DBManager();

                // Only the definition list is built here. The rest of the table creation happens
                // in DBManager.CreateTableInDB.
                if (!dbManager.CreateTableInDB("Order_Details", sql))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown through MyMessageBox here, rather than MessageBox as elsewhere
                // in this class.
                MyMessageBox.Show(ex.Message + "\n\n" + sql, "Error : CreateTable (OrderDetail)", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only constructs a DBManager and returns true. It returns false only if that constructor
        /// throws, after showing the error.
        /// </summary>
        public static bool UpdateTable()
        {
            string sql = String.Empty;

            try
            {
                DBManager dbManager = new DBManager();

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + sql, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }
        #endregion

        #region Check Completed Payment Information
        /// <summary>
        /// Loads the order_details row with the given id into this instance's own fields and adds
        /// nothing to any collection. It returns true whenever the query ran, even if no row
        /// matched, in which case the fields keep their earlier values. It returns false after
        /// showing the error when anything throws.
        /// </summary>
        public bool GetOneOrderDetailFromOrderDetailID(ulong parOrderDetailsID)
        {
            bool result = false;

            string sql = "";

            SqlDataReader dataReader;

            DB dbConn = new DB();

            try
            {
                if (dbConn.DbConnect() == true)
                {
                    dbConn.DbOpen();

                    // parOrderDetailsID is a ulong, so only digits are concatenated. There is no
                    // join here, so the giftcards columns are not available.
                    sql = "SELECT * FROM order_details where order_detail_id = " + parOrderDetailsID;

                    dbConn.DbCommand(sql);

                    dataReader = dbConn.DbExecuteReader();

                    // There is no orderDetailValue_Clear call, so a NULL column keeps whatever
                    // value the field held before. Only giftcard_id is set; the GiftCard object is
                    // not updated to match it.
                    while (dataReader.Read())
                    {

                        if (dataReader["order_detail_id"] != DBNull.Value) order_detail_id = Convert.ToInt64(dataReader["order_detail_id"]);
                        if (dataReader["order_id"] != DBNull.Value) order_id = Convert.ToInt64(dataReader["order_id"]);
                        if (dataReader["item_id"] != DBNull.Value) item_id = Convert.ToInt32(dataReader["item_id"]);
                        if (dataReader["item_name"] != DBNull.Value) item_name = dataReader["item_name"].ToString();
                        if (dataReader["item_price"] != DBNull.Value) item_price = Convert.ToDouble(dataReader["item_price"]);
                        if (dataReader["item_qty"] != DBNull.Value) item_qty = Convert.ToInt32(dataReader["item_qty"]);
                        if (dataReader["item_type"] != DBNull.Value) item_type = dataReader["item_type"].ToString();
                        if (dataReader["tax_rate"] != DBNull.Value) tax_rate = Convert.ToDouble(dataReader["tax_rate"]);
                        if (dataReader["tax_amount"] != DBNull.Value) tax_amount = Convert.ToDouble(dataReader["tax_amount"]);

                        if (dataReader["commission_rate"] != DBNull.Value) commission_rate = Convert.ToDouble(dataReader["commission_rate"]);
                        if (dataReader["commission_amount"] != DBNull.Value) commission_amount = Convert.ToDouble(dataReader["commission_amount"]);

                        if (dataReader["parent_category_id"] != DBNull.Value) parent_category_id = Convert.ToInt32(dataReader["parent_category_id"]);
                        if (dataReader["parent_category_name"] != DBNull.Value) parent_category_name = dataReader["parent_category_name"].ToString();
                        if (dataReader["category_id"] != DBNull.Value) category_id = Convert.ToInt32(dataReader["category_id"]);
                        if (dataReader["category_name"] != DBNull.Value) category_name = dataReader["category_name"].ToString();
                        if (dataReader["employee_id"] != DBNull.Value) employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        if (dataReader["employee_name"] != DBNull.Value) employee_name = dataReader["employee_name"].ToString();
                        if (dataReader["customer_id"] != DBNull.Value) customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        if (dataReader["customer_name"] != DBNull.Value) customer_name = dataReader["customer_name"].ToString();
                        if (dataReader["description"] != DBNull.Value) description = dataReader["description"].ToString();
                        // Setting giftcard_id alone leaves giftcard.GiftCard_id as it was. A later
                        // insert or update sends the card object's id, not this one.
                        if (dataReader["giftcard_id"] != DBNull.Value) giftcard_id = dataReader["giftcard_id"].ToString();
                        if (dataReader["control_employee_id"] != DBNull.Value) control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        if (dataReader["control_employee_name"] != DBNull.Value) control_employee_name = dataReader["control_employee_name"].ToString();
                        if (dataReader["card_tip"] != DBNull.Value) card_tip = Convert.ToDouble(dataReader["card_tip"]);
                        if (dataReader["discount"] != DBNull.Value) discount = Convert.ToDouble(dataReader["discount"]);
                        if (dataReader["datetime_payment"] != DBNull.Value) datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);

                    }
                    // If several rows matched, the fields hold the last one read.
                    dataReader.Close();

                    result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + sql, "Error : GetOneOrderDetailFromOrderDetailID", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            finally
            {
                // Closes the connection on every path, including when DbConnect failed and result
                // stayed false.
                dbConn.DbClose();
            }
            return result;
        }
        #endregion
    }
}
