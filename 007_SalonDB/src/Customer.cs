/*
 * Maps one row of the customers table to an object and carries every database action on that row:
 * listing, phone lookup, insert, update, delete, saved-point update, and creating or extending the
 * table. Each instance method works on this object's own fields. The two list loaders also use
 * those fields as a scratch buffer for each row read, then copy them into a fresh Customer added
 * to the caller's list. The insert and update methods build their SQL text and parameter set from
 * the same null or DateTime.MinValue checks, so a field that is unset is left out of the statement
 * entirely. Every database method creates its own DB object, reaches DbClose in a finally block,
 * and reports exceptions in a message box instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace SalonDB
{
    /// <summary>
    /// One customer record. customer_id 0 is the walk-in entry that GetCustomerInfo puts at the
    /// head of its list; updateCustomerToDB treats id 0 as having no row.
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// Filled from the identity column on load, or from the insert's returned id by
        /// addCustomerToDB and addCustomerToDBrID. The value 0 marks the walk-in entry and makes
        /// updateCustomerToDB return true without touching the database.
        /// </summary>
        int customer_id;

        string customer_first_name;
        string customer_last_name;
        /// <summary>
        /// Written only by the setter, by the loaders as first name + " " + last name, and by
        /// customerValue_Clear; the Customer_name getter never reads it.
        /// </summary>
        string customer_name;
        string customer_mid_name;
        /// <summary>
        /// DateTime.MinValue, which Convert.ToDateTime(null) returns, stands for "no date". The
        /// insert and update methods leave the column out when the field holds that value.
        /// </summary>
        DateTime customer_dob;
        string customer_address1;
        string customer_address2;
        string customer_city;
        string customer_state;
        string customer_zip;
        string customer_phone;
        string customer_mobile;
        /// <summary>
        /// Unlike most fields here, this one is written to the table on every insert and update,
        /// even when it is still 0.
        /// </summary>
        int mobileCarrierId;
        string mobileCarrierName;
        string mobileCarrierUrl;
        string customer_email;
        DateTime customer_reg_date;
        DateTime customer_lastvisit_date;
        /// <summary>
        /// Kept as a double here, while CreateTable declares the column as decimal(18,2). It is
        /// always included in inserts and updates, and updateRewardCardToDB writes it alone.
        /// </summary>
        double customer_saved_point;
        string customer_memo;
        string customer_reward_card_id;
        string customer_check_reward_card_pin;
        
        /// <summary>
        /// No method in this class loads, clears or saves this value, so it holds only what a
        /// caller sets.
        /// </summary>
        decimal customer_sales_total;

        public int Customer_id
        {
            get { return customer_id; }
            set { customer_id = value; }
        }

        public string Customer_first_name
        {
            get { return customer_first_name; }
            set { customer_first_name = value; }
        }

        public string Customer_last_name
        {
            get { return customer_last_name; }
            set { customer_last_name = value; }
        }
        /// <summary>
        /// The getter always builds the name from first and last name, so "Ann" and "Lee" read back
        /// as "Ann Lee", whatever was last set. With both parts null the result is a single space.
        /// </summary>
        public string Customer_name
        {
            get { return customer_first_name + " " + customer_last_name; }
            set { customer_name = value; }
        }
        public string Customer_mid_name
        {
            get { return customer_mid_name; }
            set { customer_mid_name = value; }
        }
        public DateTime Customer_dob
        {
            get { return customer_dob; }
            set { customer_dob = value; }
        }
        public string Customer_address1
        {
            get { return customer_address1; }
            set { customer_address1 = value; }
        }
        public string Customer_address2
        {
            get { return customer_address2; }
            set { customer_address2 = value; }
        }
        public string Customer_city
        {
            get { return customer_city; }
            set { customer_city = value; }
        }
        public string Customer_state
        {
            get { return customer_state; }
            set { customer_state = value; }
        }
        public string Customer_zip
        {
            get { return customer_zip; }
            set { customer_zip = value; }
        }
        public string Customer_phone
        {
            get { return customer_phone; }
            set { customer_phone = value; }
        }
        public string Customer_mobile
        {
            get { return customer_mobile; }
            set { customer_mobile = value; }
        }

        public double Customer_phone_double 
        {
            get 
            { 
                if (customer_phone != "")
                    return Convert.ToDouble(customer_phone);

                return 0;
            }
        }
        /// <summary>
        /// Same rule as Customer_phone_double, applied to customer_mobile: "" gives 0, digits
        /// parse, and other text throws FormatException.
        /// </summary>
        public double Customer_mobile_double 
        {
            get
            {
                if (customer_mobile != "")
                    return Convert.ToDouble(customer_mobile);
                return 0;
            }
        }

        /// <summary>
        /// Carrier id, name and URL are stored on the customer row itself. The id is always written
        /// on insert and update. Name and URL are written only when they are not null.
        /// </summary>
        public int MobileCarrierId
        {
            get { return mobileCarrierId; }
            set { mobileCarrierId = value; }
        }
        public string MobileCarrierName
        {
            get { return mobileCarrierName; }
            set { mobileCarrierName = value; }
        }
        public string MobileCarrierUrl
        {
            get { return mobileCarrierUrl; }
            set { mobileCarrierUrl = value; }
        }

        public string Customer_email
        {
            get { return customer_email; }
            set { customer_email = value; }
        }
        public DateTime Customer_regDate
        {
            get { return customer_reg_date; }
            set { customer_reg_date = value; }
        }
        public DateTime Customer_lastVisitDate
        {
            get { return customer_lastvisit_date; }
            set { customer_lastvisit_date = value; }
        }
        public double Customer_saved_point
        {
            get { return customer_saved_point; }
            set { customer_saved_point = value; }
        }
        public string Customer_memo
        {
            get { return customer_memo; }
            set { customer_memo = value; }
        }
        public string Customer_reward_card_id
        {
            get { return customer_reward_card_id; }
            set { customer_reward_card_id = value; }
        }
        public string Customer_check_reward_card_pin
        {
            get { return customer_check_reward_card_pin; }
            set { customer_check_reward_card_pin = value; }
        }

        public decimal Customer_sales_total
        {
            get { return customer_sales_total; }
            set { customer_sales_total = value; }
        }

        // Paths of the customer's pictures, stored in the Pic_Path1 to Pic_Path4 columns.
        public string Customer_picture1 { get; set; }
        public string Customer_picture2 { get; set; }
        public string Customer_picture3 { get; set; }
        public string Customer_picture4 { get; set; }

        /// <summary>
        /// Resets the scratch fields before each row is read, so a column that is DBNull in the
        /// current row does not carry over the previous row's value. Strings become empty, numbers
        /// 0 and dates DateTime.MinValue. The picture paths and customer_sales_total are not reset
        /// here; the loaders set the pictures straight from the reader.
        /// </summary>
        private void customerValue_Clear()
        {
            customer_id = 0;

            customer_first_name = string.Empty;
            customer_last_name = string.Empty;
            customer_name = string.Empty;
            customer_mid_name = string.Empty;
            // Convert.ToDateTime(null) yields DateTime.MinValue, the same "no date" value the
            // insert and update checks compare against.
            customer_dob = Convert.ToDateTime(null);
            customer_address1 = string.Empty;
            customer_address2 = string.Empty;
            customer_city = string.Empty;
            customer_state = string.Empty;
            customer_zip = string.Empty;
            customer_phone = string.Empty;
            customer_mobile = string.Empty;
            mobileCarrierId = 0;
            mobileCarrierName = string.Empty;
            mobileCarrierUrl = string.Empty;
            customer_email = string.Empty;
            customer_reg_date = Convert.ToDateTime(null); 
            customer_lastvisit_date = Convert.ToDateTime(null); 
            customer_saved_point = 0;
            customer_memo = string.Empty;
            customer_reward_card_id = string.Empty;
            customer_check_reward_card_pin = string.Empty;
        }

        /// <summary>
        /// A copy of every field, so the copy updates the same row.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies each field's value; the strings are shared references, which
            // is harmless because strings cannot change. Callers get an object and must cast it
            // back to Customer.
            return MemberwiseClone();
        }

        /// <summary>
        /// Orders customers by ascending id, so the walk-in entry (0) sorts before every stored
        /// row. As a nested class it can read the private customer_id field directly.
        /// </summary>
        public class SortByCustomerId : IComparer<Customer>
        {
            public int Compare(Customer a, Customer b)
            {
                // Throws NullReferenceException if either argument is null, since no null check is
                // made.
                return (a.customer_id.CompareTo(b.customer_id));
            }
        }

        /// <summary>
        /// Replaces the contents of customerList with a walk-in entry followed by every customer
        /// row, highest id first. Returns true once all rows are read. Returns false when DbConnect
        /// fails or any exception occurs; in that case the list may hold only part of the rows.
        /// After the call, this instance's fields hold the last row read, which is the lowest id,
        /// or the cleared values of the walk-in entry if there were none.
        /// </summary>
        public bool GetCustomerInfo(List<Customer> customerList)
        {
            bool bRet = false;

            // The list is emptied first, so on failure the caller never sees stale entries mixed
            // with new ones.
            customerList.Clear();

            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // Descending order puts the newest customers first, right after the walk-in
                    // entry added below.
                    db.DbCommand("SELECT * FROM customers order by customer_id desc");

                    System.Data.SqlClient.SqlDataReader drTable = db.DbExecuteReader();

                    // Fixed first entry with id 0, named "Walk In". It is added before any row and
                    // counts toward the trial limit checked further down.
                    Customer customerFirstRow = new Customer { customer_id = 0, customer_first_name = "Walk", customer_last_name = "In", customer_mid_name = "" };
                    customerList.Add(customerFirstRow);

                    // Each row is decoded into this instance's fields and then copied into a new
                    // Customer. The list never holds a reference to this instance.
                    while (drTable.Read())
                    {
                        customerValue_Clear();

                        // customer_id is read without a DBNull check. It is an identity column,
                        // and Convert.ToInt32 throws if the id does not fit in an int, which would
                        // end the load through the catch block.
                        customer_id = Convert.ToInt32(drTable["customer_id"]);

                        if (drTable["customer_first_name"] != DBNull.Value)
                            customer_first_name = drTable["customer_first_name"].ToString();
                        if (drTable["customer_last_name"] != DBNull.Value)
                            customer_last_name = drTable["customer_last_name"].ToString();
                        if (drTable["customer_mid_name"] != DBNull.Value)
                            customer_mid_name = drTable["customer_mid_name"].ToString();

                        // Rebuilt after the name checks, so a row with a NULL last name gives "Ann
                        // " (a trailing space), because the field was reset to empty first.
                        customer_name = customer_first_name + " " + customer_last_name;

                        if (drTable["customer_dob"] != DBNull.Value)
                            customer_dob = Convert.ToDateTime(drTable["customer_dob"].ToString());

                        // The address fields have no DBNull check. DBNull.ToString() returns an
                        // empty string, so NULL columns end up as "".
                        customer_address1 = drTable["customer_address1"].ToString();
                        customer_address2 = drTable["customer_address2"].ToString();
                        customer_city = drTable["customer_city"].ToString();
                        customer_state = drTable["customer_state"].ToString();
                        customer_zip = drTable["customer_zip"].ToString();

                        if (drTable["customer_phone"] != DBNull.Value)
                            customer_phone = drTable["customer_phone"].ToString();
                        if (drTable["customer_mobile"] != DBNull.Value)
                            customer_mobile = drTable["customer_mobile"].ToString();

                        // The null check uses "MobileCarrierId" while the read uses
                        // "mobileCarrierId". SqlDataReader looks up names case-insensitively when
                        // there is no exact match, so both resolve to the same column.
                        if (drTable["MobileCarrierId"] != DBNull.Value)
                            mobileCarrierId = Convert.ToInt32(drTable["mobileCarrierId"]);
                        if (drTable["MobileCarrierName"] != DBNull.Value)
                            mobileCarrierName = drTable["mobileCarrierName"].ToString();
                        if (drTable["MobileCarrierUrl"] != DBNull.Value)
                            mobileCarrierUrl = drTable["mobileCarrierUrl"].ToString(); 

                        if (drTable["customer_email"] != DBNull.Value)
                            customer_email = drTable["customer_email"].ToString();
                        if (drTable["customer_reg_date"] != DBNull.Value)
                            customer_reg_date = Convert.ToDateTime(drTable["customer_reg_date"]);
                        if (drTable["customer_lastvisit_date"] != DBNull.Value)
                            customer_lastvisit_date = Convert.ToDateTime(drTable["customer_lastvisit_date"]);
                        // The column value is converted to double, so a decimal(18,2) value such
                        // as 12.50 becomes 12.5.
                        if (drTable["customer_saved_point"] != DBNull.Value)
                            customer_saved_point = Convert.ToDouble(drTable["customer_saved_point"]);

                        if (drTable["customer_memo"] != DBNull.Value)
                            customer_memo = drTable["customer_memo"].ToString();
                        if (drTable["customer_reward_card_id"] != DBNull.Value)
                            customer_reward_card_id = drTable["customer_reward_card_id"].ToString();
                        if (drTable["customer_check_reward_card_pin"] != DBNull.Value)
                            customer_check_reward_card_pin = drTable["customer_check_reward_card_pin"].ToString();

                        // A row is added unless trial limits apply: Global.TrialLimitItems is on,
                        // the run mode is Trial, and the list already holds Global.TrialCustomers
                        // entries. Because the walk-in entry is counted, a limit of 10 gives the
                        // walk-in plus 9 customers. Rows past the limit are still read, but
                        // dropped. Picture paths come straight from the Pic_Path1 to Pic_Path4
                        // columns, and NULL gives "".
                        if (!Global.TrialLimitItems || ActivationDB.Global.RunMode != ActivationDB.TrialMaker.RunModes.Trial || customerList.Count < Global.TrialCustomers)
                            customerList.Add(new Customer
                            {
                                customer_id = customer_id,
                                customer_first_name = customer_first_name,
                                customer_last_name = customer_last_name,
                                customer_mid_name = customer_mid_name,
                                customer_name = customer_name,
                                customer_dob = customer_dob,
                                customer_address1 = customer_address1,
                                customer_address2 = customer_address2,
                                customer_city = customer_city,
                                customer_state = customer_state,
                                customer_zip = customer_zip,
                                customer_phone = customer_phone,
                                customer_mobile = customer_mobile,
                                mobileCarrierId = mobileCarrierId,
                                mobileCarrierName = mobileCarrierName,
                                mobileCarrierUrl = mobileCarrierUrl,
                                customer_email = customer_email,
                                customer_reg_date = customer_reg_date,
                                customer_lastvisit_date = customer_lastvisit_date,
                                customer_saved_point = customer_saved_point,
                                customer_memo = customer_memo,
                                customer_reward_card_id = customer_reward_card_id,
                                customer_check_reward_card_pin = customer_check_reward_card_pin,
                                Customer_picture1 = drTable["Pic_Path1"].ToString(),
                                Customer_picture2 = drTable["Pic_Path2"].ToString(),
                                Customer_picture3 = drTable["Pic_Path3"].ToString(),
                                Customer_picture4 = drTable["Pic_Path4"].ToString()
                            });
                    }

                    // Success is set only after the loop ends, so any exception while reading rows
                    // leaves bRet false.
                    bRet = true;
                    drTable.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user here and not rethrown, so the caller learns of a
                // failure only from the false return.
                System.Windows.MessageBox.Show(ex.Message, "Get Category Information",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                // Runs on every path, including failed DbConnect and exceptions.
                db.DbClose();
            }

            return bRet;
        }

        /// <summary>
        /// Fills customerList with every customer whose mobile or phone column equals parPhoneNo
        /// exactly, highest id first. Unlike GetCustomerInfo, no walk-in entry is added and the
        /// picture paths are not read. An empty list with a true result means no row matched.
        /// </summary>
        public bool GetCustomerInfoUsePhoneNo(List<Customer> customerList, string parPhoneNo)
        {
            bool bRet = false;

            customerList.Clear();

            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // A single parameter serves both comparisons, so a number stored in either
                    // column matches. The match is exact text equality, so "555-1234" will not
                    // match "5551234".
                    string strSql = "SELECT * FROM customers Where customer_mobile = @phone_no or customer_phone = @phone_no order by customer_id desc";

                    System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand(strSql, db.conn);
                    // A null phone number is sent as an empty string, so it matches only rows
                    // whose mobile or phone is "".
                    sqlCmd.Parameters.AddWithValue("@phone_no", parPhoneNo ?? string.Empty);

                    System.Data.SqlClient.SqlDataReader drTable = sqlCmd.ExecuteReader();

                    // Same decode-into-scratch-then-copy pattern as GetCustomerInfo, including
                    // customerValue_Clear before each row so NULLs do not inherit the previous
                    // match's values.
                    while (drTable.Read())
                    {                        
                        customerValue_Clear();

                        customer_id = Convert.ToInt32(drTable["customer_id"]);

                        if (drTable["customer_first_name"] != DBNull.Value)
                            customer_first_name = drTable["customer_first_name"].ToString();
                        if (drTable["customer_last_name"] != DBNull.Value)
                            customer_last_name = drTable["customer_last_name"].ToString();
                        if (drTable["customer_mid_name"] != DBNull.Value)
                            customer_mid_name = drTable["customer_mid_name"].ToString();

                        customer_name = customer_first_name + " " + customer_last_name;

                        if (drTable["customer_dob"] != DBNull.Value)
                            customer_dob = Convert.ToDateTime(drTable["customer_dob"].ToString());

                        customer_address1 = drTable["customer_address1"].ToString();
                        customer_address2 = drTable["customer_address2"].ToString();
                        customer_city = drTable["customer_city"].ToString();
                        customer_state = drTable["customer_state"].ToString();
                        customer_zip = drTable["customer_zip"].ToString();

                        if (drTable["customer_phone"] != DBNull.Value)
                            customer_phone = drTable["customer_phone"].ToString();
                        if (drTable["customer_mobile"] != DBNull.Value)
                            customer_mobile = drTable["customer_mobile"].ToString();

                        if (drTable["MobileCarrierId"] != DBNull.Value)
                            mobileCarrierId = Convert.ToInt32(drTable["mobileCarrierId"]);
                        if (drTable["MobileCarrierName"] != DBNull.Value)
                            mobileCarrierName = drTable["mobileCarrierName"].ToString();
                        if (drTable["MobileCarrierUrl"] != DBNull.Value)
                            mobileCarrierUrl = drTable["mobileCarrierUrl"].ToString(); 

                        if (drTable["customer_email"] != DBNull.Value)
                            customer_email = drTable["customer_email"].ToString();
                        if (drTable["customer_reg_date"] != DBNull.Value)
                            customer_reg_date = Convert.ToDateTime(drTable["customer_reg_date"]);
                        if (drTable["customer_lastvisit_date"] != DBNull.Value)
                            customer_lastvisit_date = Convert.ToDateTime(drTable["customer_lastvisit_date"]);
                        if (drTable["customer_saved_point"] != DBNull.Value)
                            customer_saved_point = Convert.ToDouble(drTable["customer_saved_point"]);

                        if (drTable["customer_memo"] != DBNull.Value)
                            customer_memo = drTable["customer_memo"].ToString();
                        if (drTable["customer_reward_card_id"] != DBNull.Value)
                            customer_reward_card_id = drTable["customer_reward_card_id"].ToString();
                        if (drTable["customer_check_reward_card_pin"] != DBNull.Value)
                            customer_check_reward_card_pin = drTable["customer_check_reward_card_pin"].ToString();

                        // Same trial rule as GetCustomerInfo, but with no walk-in entry in the
                        // list. A limit of 10 therefore allows 10 matching customers.
                        if (!Global.TrialLimitItems || ActivationDB.Global.RunMode != ActivationDB.TrialMaker.RunModes.Trial || customerList.Count < Global.TrialCustomers)
                            customerList.Add(new Customer
                            {
                                customer_id = customer_id,
                                customer_first_name = customer_first_name,
                                customer_last_name = customer_last_name,
                                customer_mid_name = customer_mid_name,
                                customer_name = customer_name,
                                customer_dob = customer_dob,
                                customer_address1 = customer_address1,
                                customer_address2 = customer_address2,
                                customer_city = customer_city,
                                customer_state = customer_state,
                                customer_zip = customer_zip,
                                customer_phone = customer_phone,
                                customer_mobile = customer_mobile,
                                mobileCarrierId = mobileCarrierId,
                                mobileCarrierName = mobileCarrierName,
                                mobileCarrierUrl = mobileCarrierUrl,
                                customer_email = customer_email,
                                customer_reg_date = customer_reg_date,
                                customer_lastvisit_date = customer_lastvisit_date,
                                customer_saved_point = customer_saved_point,
                                customer_memo = customer_memo,
                                customer_reward_card_id = customer_reward_card_id,
                                customer_check_reward_card_pin = customer_check_reward_card_pin
                            });
                    }

                    // Reached only after every row has been read without an exception.
                    bRet = true;
                    drTable.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Get Category Information",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                db.DbClose();
            }

            return bRet;
        }

        /// <summary>
        /// Inserts this object as a new row and stores the generated id in customer_id. It then
        /// reads the rows that match first name and registration date, and returns true only if the
        /// new id is among them. Returns false if DbConnect fails, the insert yields no id, the
        /// check finds no match, or an exception occurs.
        /// </summary>
        public bool addCustomerToDB()
        {
            bool bRet = false;
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // The column list and the VALUES list are built with the same conditions in
                    // the same order, so each column lines up with its placeholder. Every column
                    // after customer_first_name is appended with a leading comma, so the statement
                    // is valid only when customer_first_name is set.
                    string strSql = "INSERT INTO customers (";

                    if (customer_first_name != null)
                        strSql += "customer_first_name";
                    if (customer_last_name != null)
                        strSql += ", customer_last_name";
                    if (customer_mid_name != null)
                        strSql += ", customer_mid_name";
                    // A DateTime.MinValue date is omitted, so the column receives its database
                    // default instead of year 1.
                    if (customer_dob != Convert.ToDateTime(null))
                        strSql += ", customer_dob";
                    if (customer_address1 != null)
                        strSql += ", customer_address1";
                    if (customer_address2 != null)
                        strSql += ", customer_address2";
                    if (customer_city != null)
                        strSql += ", customer_city";
                    if (customer_state != null)
                        strSql += ", customer_state";
                    if (customer_zip != null)
                        strSql += ", customer_zip";
                    if (customer_phone != null)
                        strSql += ", customer_phone";
                    if (customer_mobile != null)
                        strSql += ", customer_mobile";

                    // Always included, so it is inserted as 0 when no carrier was chosen.
                    strSql += ", MobileCarrierId";
                    if (MobileCarrierName != null)
                        strSql += ", MobileCarrierName";
                    if (MobileCarrierUrl != null)
                        strSql += ", MobileCarrierUrl"; 

                    if (customer_email != null)
                        strSql += ", customer_email";
                    if (customer_reg_date != Convert.ToDateTime(null))
                        strSql += ", customer_reg_date";
                    if (customer_lastvisit_date != Convert.ToDateTime(null))
                        strSql += ", customer_lastvisit_date";
                    // Always included; a new customer with no points is stored as 0.
                    strSql += ", customer_saved_point";
                    if (customer_memo != null)
                        strSql += ", customer_memo";
                    if (customer_reward_card_id != null)
                        strSql += ", customer_reward_card_id";
                    if (customer_check_reward_card_pin != null)
                        strSql += ", customer_check_reward_card_pin";
                    
                    // Mirrors the column list above placeholder by placeholder. A condition
                    // changed on one side must be changed on the other, or the column and value
                    // counts will differ.
                    strSql += " ) VALUES ( ";

                    if (customer_first_name != null)
                        strSql += "@customer_first_name";
                    if (customer_last_name != null)
                        strSql += ", @customer_last_name";
                    if (customer_mid_name != null)
                        strSql += ", @customer_mid_name";
                    if (customer_dob != Convert.ToDateTime(null))
                        strSql += ", @customer_dob";
                    if (customer_address1 != null)
                        strSql += ", @customer_address1";
                    if (customer_address2 != null)
                        strSql += ", @customer_address2";
                    if (customer_city != null)
                        strSql += ", @customer_city";
                    if (customer_state != null)
                        strSql += ", @customer_state";
                    if (customer_zip != null)
                        strSql += ", @customer_zip";
                    if (customer_phone != null)
                        strSql += ", @customer_phone";
                    if (customer_mobile != null)
                        strSql += ", @customer_mobile";

                    strSql += ", @MobileCarrierId";
                    if (MobileCarrierName != null)
                        strSql += ", @MobileCarrierName";
                    if (MobileCarrierUrl != null)
                        strSql += ", @MobileCarrierUrl"; 

                    if (customer_email != null)
                        strSql += ", @customer_email";
                    if (customer_reg_date != Convert.ToDateTime(null))
                        strSql += ", @customer_reg_date";
                    if (customer_lastvisit_date != Convert.ToDateTime(null))
                        strSql += ", @customer_lastvisit_date";
                    strSql += ", @customer_saved_point";
                    if (customer_memo != null)
                        strSql += ", @customer_memo";
                    if (customer_reward_card_id != null)
                        strSql += ", @customer_reward_card_id";
                    if (customer_check_reward_card_pin != null)
                        strSql += ", @customer_check_reward_card_pin";
                    
                    // Running SCOPE_IDENTITY in the same batch returns the identity created by
                    // this INSERT. ExecuteScalar reads it as the first column of the first row.
                    strSql += ") SELECT SCOPE_IDENTITY()";

                    System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand(strSql, db.conn);

                    // Parameters are added under the same conditions as the placeholders, so every
                    // placeholder in the text has a value.
                    if (customer_first_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_first_name", customer_first_name);
                    if (customer_last_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_last_name", customer_last_name);
                    if (customer_mid_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_mid_name", customer_mid_name);
                    if (customer_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_name", customer_name);
                    if (customer_dob != Convert.ToDateTime(null))
                        sqlCmd.Parameters.AddWithValue("@customer_dob", customer_dob);
                    if (customer_address1 != null)
                        sqlCmd.Parameters.AddWithValue("@customer_address1", customer_address1);
                    if (customer_address2 != null)
                        sqlCmd.Parameters.AddWithValue("@customer_address2", customer_address2);
                    if (customer_city != null)
                        sqlCmd.Parameters.AddWithValue("@customer_city", customer_city);
                    if (customer_state != null)
                        sqlCmd.Parameters.AddWithValue("@customer_state", customer_state);
                    if (customer_zip != null)
                        sqlCmd.Parameters.AddWithValue("@customer_zip", customer_zip);
                    if (customer_phone != null)
                        sqlCmd.Parameters.AddWithValue("@customer_phone", customer_phone);
                    if (customer_mobile != null)
                        sqlCmd.Parameters.AddWithValue("@customer_mobile", customer_mobile);

                    // Added unconditionally, matching the unconditional MobileCarrierId column and
                    // placeholder.
                    sqlCmd.Parameters.AddWithValue("@MobileCarrierId", MobileCarrierId);
                    if (MobileCarrierName != null)
                        sqlCmd.Parameters.AddWithValue("@MobileCarrierName", MobileCarrierName);
                    if (MobileCarrierUrl != null)
                        sqlCmd.Parameters.AddWithValue("@MobileCarrierUrl", MobileCarrierUrl); 

                    if (customer_email != null)
                        sqlCmd.Parameters.AddWithValue("@customer_email", customer_email);
                    if (customer_reg_date != Convert.ToDateTime(null))
                        sqlCmd.Parameters.AddWithValue("@customer_reg_date", customer_reg_date);
                    if (customer_lastvisit_date != Convert.ToDateTime(null))
                        sqlCmd.Parameters.AddWithValue("@customer_lastvisit_date", customer_lastvisit_date);
                    sqlCmd.Parameters.AddWithValue("@customer_saved_point", customer_saved_point);
                    if (customer_memo != null)
                        sqlCmd.Parameters.AddWithValue("@customer_memo", customer_memo);
                    if (customer_reward_card_id != null)
                        sqlCmd.Parameters.AddWithValue("@customer_reward_card_id", customer_reward_card_id);
                    if (customer_check_reward_card_pin != null)
                        sqlCmd.Parameters.AddWithValue("@customer_check_reward_card_pin", customer_check_reward_card_pin);

                    // If the insert returns no new id, the method returns false before the lookup
                    // runs. The finally block still closes the connection.
                    object newId = sqlCmd.ExecuteScalar();
                    if (newId == null || newId == DBNull.Value)
                        return false;
                    // SCOPE_IDENTITY comes back as a decimal, and Convert.ToInt32 converts it. An
                    // id beyond the int range throws OverflowException, which the catch block
                    // reports.
                    customer_id = Convert.ToInt32(newId);

                    // The new row is looked up again by first name and registration date.
                    // bRet becomes true only if the row with the new id is among the matches.
                    string strSqlLookup = "SELECT * FROM customers ";
                    strSqlLookup += "WHERE ";

                    if (customer_first_name != null)
                        strSqlLookup += "customer_first_name = @customer_first_name ";
                    if (customer_first_name != null && customer_reg_date != Convert.ToDateTime(null))
                        strSqlLookup += "AND ";
                    if (customer_reg_date != Convert.ToDateTime(null))
                        strSqlLookup += "customer_reg_date = @customer_reg_date ";

                    System.Data.SqlClient.SqlCommand sqlCmdLookup = new System.Data.SqlClient.SqlCommand(strSqlLookup, db.conn);
                    if (customer_first_name != null)
                        sqlCmdLookup.Parameters.AddWithValue("@customer_first_name", customer_first_name);
                    // The registration date is bound to the parameter on every path, even when it
                    // is DateTime.MinValue.
                    sqlCmdLookup.Parameters.AddWithValue("@customer_reg_date", customer_reg_date);

                    sqlCmdLookup.ExecuteNonQuery();

                    System.Data.SqlClient.SqlDataReader drTable = sqlCmdLookup.ExecuteReader();

                    // Several customers can share a first name and registration date. The loop
                    // therefore scans all matches and sets bRet only when one carries the id just
                    // inserted.
                    while (drTable.Read())
                    {
                        if (Convert.ToInt32(drTable["customer_id"]) == customer_id)
                            bRet = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the insert or the check makes the result false, even if the
                // row was already inserted.
                bRet = false;
                System.Windows.MessageBox.Show(ex.Message, "Error : addCustomerToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                
            }
            finally
            {
                db.DbClose();
            }

            return bRet;

        }

        /// <summary>
        /// Inserts this object as a new row with the same conditional column rules as
        /// addCustomerToDB. Returns the new id and also stores it in customer_id. Returns -1 when
        /// DbConnect fails or any exception occurs.
        /// </summary>
        public int addCustomerToDBrID() // return customerid
        {
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string strSql = "INSERT INTO customers (";

                    if (customer_first_name != null)
                        strSql += "customer_first_name";
                    if (customer_last_name != null)
                        strSql += ", customer_last_name";
                    if (customer_mid_name != null)
                        strSql += ", customer_mid_name";
                    if (customer_dob != Convert.ToDateTime(null))
                        strSql += ", customer_dob";
                    if (customer_address1 != null)
                        strSql += ", customer_address1";
                    if (customer_address2 != null)
                        strSql += ", customer_address2";
                    if (customer_city != null)
                        strSql += ", customer_city";
                    if (customer_state != null)
                        strSql += ", customer_state";
                    if (customer_zip != null)
                        strSql += ", customer_zip";
                    if (customer_phone != null)
                        strSql += ", customer_phone";
                    if (customer_mobile != null)
                        strSql += ", customer_mobile";

                    strSql += ", MobileCarrierId";
                    if (MobileCarrierName != null)
                        strSql += ", MobileCarrierName";
                    if (MobileCarrierUrl != null)
                        strSql += ", MobileCarrierUrl"; 

                    if (customer_email != null)
                        strSql += ", customer_email";
                    if (customer_reg_date != Convert.ToDateTime(null))
                        strSql += ", customer_reg_date";
                    if (customer_lastvisit_date != Convert.ToDateTime(null))
                        strSql += ", customer_lastvisit_date";
                    strSql += ", customer_saved_point";
                    if (customer_memo != null)
                        strSql += ", customer_memo";
                    if (customer_reward_card_id != null)
                        strSql += ", customer_reward_card_id";
                    if (customer_check_reward_card_pin != null)
                        strSql += ", customer_check_reward_card_pin";

                    strSql += " ) VALUES ( ";

                    if (customer_first_name != null)
                        strSql += "@customer_first_name";
                    if (customer_last_name != null)
                        strSql += ", @customer_last_name";
                    if (customer_mid_name != null)
                        strSql += ", @customer_mid_name";
                    if (customer_dob != Convert.ToDateTime(null))
                        strSql += ", @customer_dob";
                    if (customer_address1 != null)
                        strSql += ", @customer_address1";
                    if (customer_address2 != null)
                        strSql += ", @customer_address2";
                    if (customer_city != null)
                        strSql += ", @customer_city";
                    if (customer_state != null)
                        strSql += ", @customer_state";
                    if (customer_zip != null)
                        strSql += ", @customer_zip";
                    if (customer_phone != null)
                        strSql += ", @customer_phone";
                    if (customer_mobile != null)
                        strSql += ", @customer_mobile";

                    strSql += ", @MobileCarrierId";
                    if (MobileCarrierName != null)
                        strSql += ", @MobileCarrierName";
                    if (MobileCarrierUrl != null)
                        strSql += ", @MobileCarrierUrl"; 

                    if (customer_email != null)
                        strSql += ", @customer_email";
                    if (customer_reg_date != Convert.ToDateTime(null))
                        strSql += ", @customer_reg_date";
                    if (customer_lastvisit_date != Convert.ToDateTime(null))
                        strSql += ", @customer_lastvisit_date";
                    strSql += ", @customer_saved_point";
                    if (customer_memo != null)
                        strSql += ", @customer_memo";
                    if (customer_reward_card_id != null)
                        strSql += ", @customer_reward_card_id";
                    if (customer_check_reward_card_pin != null)
                        strSql += ", @customer_check_reward_card_pin";

                    strSql += ") SELECT SCOPE_IDENTITY()";

                    System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand(strSql, db.conn);

                    if (customer_first_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_first_name", customer_first_name);
                    if (customer_last_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_last_name", customer_last_name);
                    if (customer_mid_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_mid_name", customer_mid_name);
                    if (customer_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_name", customer_name);
                    if (customer_dob != Convert.ToDateTime(null))
                        sqlCmd.Parameters.AddWithValue("@customer_dob", customer_dob);
                    if (customer_address1 != null)
                        sqlCmd.Parameters.AddWithValue("@customer_address1", customer_address1);
                    if (customer_address2 != null)
                        sqlCmd.Parameters.AddWithValue("@customer_address2", customer_address2);
                    if (customer_city != null)
                        sqlCmd.Parameters.AddWithValue("@customer_city", customer_city);
                    if (customer_state != null)
                        sqlCmd.Parameters.AddWithValue("@customer_state", customer_state);
                    if (customer_zip != null)
                        sqlCmd.Parameters.AddWithValue("@customer_zip", customer_zip);
                    if (customer_phone != null)
                        sqlCmd.Parameters.AddWithValue("@customer_phone", customer_phone);
                    if (customer_mobile != null)
                        sqlCmd.Parameters.AddWithValue("@customer_mobile", customer_mobile);

                    sqlCmd.Parameters.AddWithValue("@MobileCarrierId", MobileCarrierId);
                    if (MobileCarrierName != null)
                        sqlCmd.Parameters.AddWithValue("@MobileCarrierName", MobileCarrierName);
                    if (MobileCarrierUrl != null)
                        sqlCmd.Parameters.AddWithValue("@MobileCarrierUrl", MobileCarrierUrl); 

                    if (customer_email != null)
                        sqlCmd.Parameters.AddWithValue("@customer_email", customer_email);
                    if (customer_reg_date != Convert.ToDateTime(null))   
                        sqlCmd.Parameters.AddWithValue("@customer_reg_date", customer_reg_date);
                    if (customer_lastvisit_date != Convert.ToDateTime(null)) 
                        sqlCmd.Parameters.AddWithValue("@customer_lastvisit_date", customer_lastvisit_date);
                    sqlCmd.Parameters.AddWithValue("@customer_saved_point", customer_saved_point);
                    if (customer_memo != null)
                        sqlCmd.Parameters.AddWithValue("@customer_memo", customer_memo);
                    if (customer_reward_card_id != null)
                        sqlCmd.Parameters.AddWithValue("@customer_reward_card_id", customer_reward_card_id);
                    if (customer_check_reward_card_pin != null)
                        sqlCmd.Parameters.AddWithValue("@customer_check_reward_card_pin", customer_check_reward_card_pin);


                    // Convert.ToInt32 throws InvalidCastException if the scalar is DBNull and
                    // OverflowException beyond int range; either case is caught and ends with -1.
                    int newId = Convert.ToInt32(sqlCmd.ExecuteScalar());
                    this.customer_id = newId;
                    // Returning from inside try still runs the finally block, so DbClose is
                    // reached on success as well.
                    return newId;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : addCustomerToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);

            }
            finally
            {
                db.DbClose();
            }

            // Reached when DbConnect returns false or after an exception has been shown.
            return -1;

        }

        /// <summary>
        /// Writes this object's fields over the row with the same customer_id. customer_reg_date is
        /// never updated, so the registration date stays as first inserted. Returns true for the
        /// walk-in id 0 without any database work. Returns true when a row was changed; returns
        /// false when no row matched, DbConnect failed or an exception occurred.
        /// </summary>
        public bool updateCustomerToDB()
        {
            bool bRet = false;
            DB db = new DB();

            // The walk-in entry has no row, so saving it counts as success. This check comes
            // before the try block, so no connection is attempted.
            if (customer_id == 0) // walk in
                return true;

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // Columns whose field is null, or whose date is DateTime.MinValue, are left
                    // out, so the stored value stays unchanged instead of being cleared. As with
                    // the insert, every SET item after customer_first_name starts with a comma, so
                    // customer_first_name must be non-null.
                    string strSql = "UPDATE customers ";
                    strSql += "SET ";

                    if (customer_first_name != null)
                        strSql += "customer_first_name = @customer_first_name ";

                    if (customer_last_name != null)
                        strSql += ", customer_last_name = @customer_last_name ";

                    if (customer_mid_name != null)
                        strSql += ", customer_mid_name = @customer_mid_name ";

                    if (customer_dob != Convert.ToDateTime(null))
                        strSql += ", customer_dob = @customer_dob ";

                    if (customer_address1 != null)
                        strSql += ", customer_address1 = @customer_address1 ";

                    if (customer_address2 != null)
                        strSql += ", customer_address2 = @customer_address2 ";

                    if (customer_city != null)
                        strSql += ", customer_city = @customer_city ";

                    if (customer_state != null)
                        strSql += ", customer_state = @customer_state ";

                    if (customer_zip != null)
                        strSql += ", customer_zip = @customer_zip ";

                    if (customer_phone != null)
                        strSql += ", customer_phone = @customer_phone ";

                    if (customer_mobile != null)
                        strSql += ", customer_mobile = @customer_mobile ";

                    // Always written, so a carrier id of 0 on this object overwrites whatever
                    // carrier id the row held.
                    strSql += ", MobileCarrierId = @MobileCarrierId ";
                   
                    if (mobileCarrierName != null)
                        strSql += ", MobileCarrierName = @MobileCarrierName ";
                    
                    if (mobileCarrierUrl != null)
                        strSql += ", MobileCarrierUrl = @MobileCarrierUrl "; 

                    if (customer_email != null)
                        strSql += ", customer_email = @customer_email ";

                    // Only the last visit date is updatable. The registration date is not in the
                    // SET list.
                    if (customer_lastvisit_date != Convert.ToDateTime(null))
                        strSql += ", customer_lastvisit_date = @customer_lastvisit_date ";

                    // Always written, so this object's point total replaces the stored one.
                    strSql += ", customer_saved_point = @customer_saved_point ";

                    if (customer_memo != null)
                        strSql += ", customer_memo = @customer_memo ";

                    if (customer_reward_card_id != null)
                        strSql += ", customer_reward_card_id = @customer_reward_card_id ";

                    if (customer_check_reward_card_pin != null)
                        strSql += ", customer_check_reward_card_pin = @customer_check_reward_card_pin ";
                    
                    // The customer_id parameter is the only filter, so at most the row with that
                    // id changes.
                    strSql += "WHERE customer_id = @customer_id";

                    System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand(strSql, db.conn);

                    // Parameter conditions match the SET conditions above one for one, so no
                    // placeholder is left without a value.
                    if (customer_first_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_first_name", customer_first_name);
                    if (customer_last_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_last_name", customer_last_name);
                    if (customer_mid_name != null)
                        sqlCmd.Parameters.AddWithValue("@customer_mid_name", customer_mid_name);
                    if (customer_dob != Convert.ToDateTime(null))
                        sqlCmd.Parameters.AddWithValue("@customer_dob", customer_dob);
                    if (customer_address1 != null)
                        sqlCmd.Parameters.AddWithValue("@customer_address1", customer_address1);
                    if (customer_address2 != null)
                        sqlCmd.Parameters.AddWithValue("@customer_address2", customer_address2);
                    if (customer_city != null)
                        sqlCmd.Parameters.AddWithValue("@customer_city", customer_city);
                    if (customer_state != null)
                        sqlCmd.Parameters.AddWithValue("@customer_state", customer_state);
                    if (customer_zip != null)
                        sqlCmd.Parameters.AddWithValue("@customer_zip", customer_zip);
                    if (customer_phone != null)
                        sqlCmd.Parameters.AddWithValue("@customer_phone", customer_phone);
                    if (customer_mobile != null)
                        sqlCmd.Parameters.AddWithValue("@customer_mobile", customer_mobile);

                    sqlCmd.Parameters.AddWithValue("@MobileCarrierId", MobileCarrierId);
                    if (MobileCarrierName != null)
                        sqlCmd.Parameters.AddWithValue("@MobileCarrierName", MobileCarrierName);
                    if (MobileCarrierUrl != null)
                        sqlCmd.Parameters.AddWithValue("@MobileCarrierUrl", MobileCarrierUrl); 

                    if (customer_email != null)
                        sqlCmd.Parameters.AddWithValue("@customer_email", customer_email);
                    if (customer_lastvisit_date != Convert.ToDateTime(null))
                        sqlCmd.Parameters.AddWithValue("@customer_lastvisit_date", customer_lastvisit_date);
                    sqlCmd.Parameters.AddWithValue("@customer_saved_point", customer_saved_point);
                    if (customer_memo != null)
                        sqlCmd.Parameters.AddWithValue("@customer_memo", customer_memo);
                    if (customer_reward_card_id != null)
                        sqlCmd.Parameters.AddWithValue("@customer_reward_card_id", customer_reward_card_id);
                    if (customer_check_reward_card_pin != null)
                        sqlCmd.Parameters.AddWithValue("@customer_check_reward_card_pin", customer_check_reward_card_pin);

                    sqlCmd.Parameters.AddWithValue("@customer_id", customer_id);

                    // Zero affected rows means no row has this id, for example one that was
                    // deleted. The early return still runs the finally block.
                    if (sqlCmd.ExecuteNonQuery() == 0)
                        return false;

                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : updateCustomerToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                db.DbClose();
            }

            return bRet;
        }

        /// <summary>
        /// Updates this customer's row with a ready SET list, such as " Pic_Path1 = 'C:\a.jpg' ".
        /// </summary>
        public bool updateCustomerToDBwString(string setFields)
        {
            // setFields is placed into the SQL text as given, so the caller must supply valid
            // column assignments with their own quoting. Only the customer_id filter is passed as
            // a parameter.
            DB db = new DB();
            try
            {
                // On a failed DbConnect this returns false; the finally block still calls DbClose.
                if (!db.DbConnect())
                    return false;
                db.DbOpen();
                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand("UPDATE customers SET " + setFields + " WHERE customer_id = @customer_id", db.conn);
                sqlCmd.Parameters.AddWithValue("@customer_id", customer_id);
                // True when at least one row with this id was changed; false when none matched.
                return sqlCmd.ExecuteNonQuery() > 0;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : updateCustomerToDBwString",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// Deletes the row with this object's customer_id. Returns true once DbCommand completes
        /// without an exception, which happens whether or not a row was removed. Returns false when
        /// DbConnect fails or an exception occurs.
        /// </summary>
        public bool deleteCustomerToDB()
        {
            bool bRet = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string strSql = "DELETE FROM customers ";
                    // customer_id is an int, so concatenating it puts only digits into the SQL
                    // text. For example, 42 gives "WHERE customer_id = 42".
                    strSql += "WHERE customer_id = " + customer_id;

                    db.DbCommand(strSql);

                    // Success here means only that no exception occurred; a missing id still
                    // returns true.
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error : deleteCustomerToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                db.DbClose();
            }

            return bRet;        
        }

        /// <summary>
        /// Writes only the saved points for this customer_id. The double is concatenated using the
        /// invariant culture, so the resulting SQL text always uses a period as the decimal
        /// separator.
        /// </summary>
        public bool updateRewardCardToDB()
        {
            // Starts false so that a failed DbConnect returns false without running any SQL.
            bool bRet = false;

            // Declared outside the try block so the catch handler can show the statement that
            // failed.
            string strSql = "";

            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    strSql = "UPDATE Customers ";
                    strSql += "SET ";
                    strSql += "customer_saved_point = " + customer_saved_point.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // The id is concatenated as an int, the same way deleteCustomerToDB builds its
                    // filter.
                    strSql += "where customer_id = " + customer_id;

                    db.DbCommand(strSql);

                    // Like deleteCustomerToDB, this reports true without checking whether any row
                    // had this id.
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                // The error message includes the generated SQL, so the exact statement can be read
                // from the dialog.
                System.Windows.MessageBox.Show(ex.Message + "\r\n\r\n" + strSql, "Error : updateRewardCardToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                bRet = false;
            }
            finally
            {
                db.DbClose();
            }

            return bRet;
        } 

        /// <summary>
        /// Builds the column definitions for the Customers table and passes them to
        /// DBManager.CreateTableInDB. Returns its result, or false after showing any exception
        /// together with the definition text. The Pic_Path and mobile carrier columns also appear
        /// in UpdateTable, which checks them one by one on an existing table.
        /// </summary>
        public static bool CreateTable()
        {
            string strSql = string.Empty;

            try
            {
                // The identity starts at 1 and grows by 1, so no stored customer ever gets id 0,
                // the value reserved for the walk-in entry.
                strSql = "customer_id bigint IDENTITY(1,1)  ";
                
                strSql += ", customer_first_name nvarchar(50) ";               
                strSql += ", customer_last_name nvarchar(50) ";
                strSql += ", customer_mid_name nvarchar(50) ";             
                strSql += ", customer_dob datetime ";
                strSql += ", customer_address1 nvarchar(50) ";
                strSql += ", customer_address2 nvarchar(50) ";
                strSql += ", customer_city nvarchar(50) ";
                strSql += ", customer_state nvarchar(50) ";
                strSql += ", customer_zip nvarchar(50) ";              
                strSql += ", customer_phone nvarchar(50) ";
                strSql += ", customer_mobile nvarchar(50) ";
                strSql += ", customer_email nvarchar(50) ";
                strSql += ", customer_reg_date datetime ";
                strSql += ", customer_lastvisit_date datetime ";
                // The column holds two decimal places, while the class keeps points as a double. A
                // value read back therefore shows at most two fractional digits.
                strSql += ", customer_saved_point decimal(18,2) ";
                strSql += ", customer_giftcard_id nvarchar(50) ";
                strSql += ", customer_memo ntext ";                
                strSql += ", customer_reward_card_id nvarchar(50) ";
                strSql += ", customer_check_reward_card_pin nvarchar(50) ";

                strSql += ", MobileCarrierId int ";
                strSql += ", MobileCarrierName nvarchar(100) ";
                strSql += ", MobileCarrierUrl nvarchar(100) "; 
                // Four fixed picture slots, read by GetCustomerInfo into Customer_picture1 to
                // Customer_picture4.
                strSql += ", Pic_Path1 nvarchar(500), Pic_Path2 nvarchar(500), Pic_Path3 nvarchar(500), Pic_Path4 nvarchar(500) ";
                
                DBManager dbManager = new DBManager();
                // A false result from CreateTableInDB makes this method return false without a
                // message of its own.
                if (!dbManager.CreateTableInDB("Customers", strSql))
                    return false;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + strSql, "Error : CreateTable (Customer)",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the later-added columns on an existing Customers table through
        /// DBManager.CheckExistColumnInDB: the three mobile carrier columns, then Pic_Path1 to
        /// Pic_Path4. Their types match the definitions in CreateTable. Stops at the first check
        /// that returns false and returns false; later columns are not checked. Returns true when
        /// all seven checks pass.
        /// </summary>
        public static bool UpdateTable()
        {
            string strSql = string.Empty;

            try
            {
               
                DBManager dbManager = new DBManager();

                // The order matters only for stopping: if this check fails, no later column is
                // checked.
                if (!dbManager.CheckExistColumnInDB("Customers", "MobileCarrierId", "int"))
                    return false;
                if (!dbManager.CheckExistColumnInDB("Customers", "MobileCarrierName", "nvarchar(100)"))
                    return false;
                if (!dbManager.CheckExistColumnInDB("Customers", "MobileCarrierUrl", "nvarchar(100)"))
                    return false;  
                // Checks Pic_Path1, Pic_Path2, Pic_Path3 and Pic_Path4 in turn, each as
                // nvarchar(500), the same as in CreateTable.
                for (int i = 1; i <= 4; i++)
                    if (!dbManager.CheckExistColumnInDB("Customers", "Pic_Path" + i, "nvarchar(500)"))
                        return false;
                
            }
            catch (Exception ex)
            {
                // strSql is never assigned in this method, so the message shows only the exception
                // text followed by blank lines.
                MyMessageBox.Show(ex.Message + "\n\n" + strSql, "Error : CreateTable ",
                   MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }  
        
    }
}
