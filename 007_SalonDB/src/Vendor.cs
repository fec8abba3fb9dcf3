/*
 * Represents one row of the vendors table and moves it to and from the database. Each public
 * method creates its own DB object, builds a SQL string from this instance's fields, runs it, and
 * calls DbClose in a finally block. Errors are shown in a message box and reported as a false
 * return. GetVendorInfo reads every row into a list the caller supplies, using this instance's
 * fields as scratch space, so the instance is left holding the last row read. addVendorToDB writes
 * the current fields and then reads back the new vendor_id, which updateVendorToDB and
 * deleteVendorToDB use as their only row key.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;

namespace SalonDB {

    public class Vendor {

        /// <summary>
        /// Defaults to 0 on a new object, while vendorValue_Clear sets it to -1. addVendorToDB
        /// fills it from the database after the insert.
        /// </summary>
        private int vendor_id;
        private string vendor_name;
        private string vendor_address1;
        private string vendor_address2;
        private string vendor_city;
        private string vendor_state;
        private string vendor_zip;
        private string vendor_phone;
        private string vendor_email;
        private string vendor_fax;
        /// <summary>
        /// Written into SQL with the sortable "s" format (yyyy-MM-ddTHH:mm:ss) under the invariant
        /// culture, so the text does not depend on the machine's locale.
        /// </summary>
        private DateTime vendor_reg_date;

        public int Vendor_id
        {
            get { return this.vendor_id; }
            set { this.vendor_id = value; }
        }

        public string Vendor_name
        {
            get { return this.vendor_name; }
            set { this.vendor_name = value; }
        }

        public string Vendor_address1
        {
            get { return this.vendor_address1; }
            set { this.vendor_address1 = value; }
        }

        public string Vendor_address2
        {
            get { return this.vendor_address2; }
            set { this.vendor_address2 = value; }
        }

        public string Vendor_city
        {
            get { return this.vendor_city; }
            set { this.vendor_city = value; }
        }

        public string Vendor_state
        {
            get { return this.vendor_state; }
            set { this.vendor_state = value; }
        }

        public string Vendor_zip
        {
            get { return this.vendor_zip; }
            set { this.vendor_zip = value; }
        }
        public string Vendor_phone
        {
            get { return this.vendor_phone; }
            set { this.vendor_phone = value; }
        }

        //Convert Double
        public double Vendor_phone_double
        {
            get
            {
                if (vendor_phone != "")
                {
                    return Convert.ToDouble(vendor_phone);
                }
                else
                    return 0;
                
            }
        }
        public string Vendor_email
        {
            get { return this.vendor_email; }
            set { this.vendor_email = value; }
        }

        public string Vendor_fax
        {
            get { return this.vendor_fax; }
            set { this.vendor_fax = value; }
        }
        //Convert Double
        public double Vendor_fax_double
        {
            get
            {
                // Same rule as Vendor_phone_double: empty text yields 0, and any other fax text
                // must parse as a number under the current culture or the getter throws.
                if (vendor_fax != "")
                {
                    return Convert.ToDouble(vendor_fax);
                }
                else
                    return 0;
            }
        }

        public DateTime Vendor_reg_date
        {
            get { return this.vendor_reg_date; }
            set { this.vendor_reg_date = value; }
        }

        /// <summary>
        /// 클래스 안의 변수들을 문자 Empty, 0, -1로 초기화 시켜주는 함수
        /// </summary>
        private void vendorValue_Clear()
        {
            // -1 marks an id that has not been read from the database.
            vendor_id = -1;
            vendor_name = string.Empty;
            vendor_address1 = string.Empty;
            vendor_address2 = string.Empty;
            vendor_city = string.Empty;
            vendor_state = string.Empty;
            vendor_zip = string.Empty;
            vendor_phone = string.Empty;
            vendor_email = string.Empty;
            vendor_fax = string.Empty;
            // Converting null yields DateTime.MinValue, so in GetVendorInfo a row whose
            // vendor_reg_date is DBNull keeps this value.
            vendor_reg_date = Convert.ToDateTime(null);
        }

        private static string SqlEscape(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil. Null is returned unchanged and concatenates as an
            // empty string.
            return value == null ? value : value.Replace("'", "''");
        }

        public bool GetVendorInfo(List<Vendor> vendorList)
        {
            bool getVendorOK = false;
            // The list is emptied first, so on failure the caller gets only the rows added before
            // the exception, or none at all.
            vendorList.Clear();
            SqlDataReader dataReader;
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    string sqlStr = "SELECT * FROM vendors";
                    db.DbCommand(sqlStr);
                    

                    dataReader = db.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        // The fields are reset for every row so that a NULL vendor_reg_date does
                        // not carry over the previous row's date.
                        vendorValue_Clear();
                        vendor_id = Convert.ToInt32(dataReader["vendor_id"]);
                        // ToString on a DBNull value gives an empty string, so NULL text columns
                        // become "" rather than null.
                        vendor_name = dataReader["vendor_name"].ToString();
                        vendor_address1 = dataReader["vendor_address1"].ToString();
                        vendor_address2 = dataReader["vendor_address2"].ToString();
                        vendor_city = dataReader["vendor_city"].ToString();
                        vendor_state = dataReader["vendor_state"].ToString();
                        vendor_zip = dataReader["vendor_zip"].ToString();
                        vendor_phone = dataReader["vendor_phone"].ToString();
                        vendor_email = dataReader["vendor_email"].ToString();
                        vendor_fax = dataReader["vendor_fax"].ToString();
                        if (dataReader["vendor_reg_date"] != DBNull.Value)
                        {
                            vendor_reg_date = Convert.ToDateTime(dataReader["vendor_reg_date"]);
                        }

                        // A new Vendor is built from the scratch fields. The object initializer
                        // can set the private fields because it runs inside the Vendor class.
                        vendorList.Add(new Vendor
                        {
                            vendor_id = vendor_id,
                            vendor_name = vendor_name,
                            vendor_address1 = vendor_address1,
                            vendor_address2 = vendor_address2,
                            vendor_city = vendor_city,
                            vendor_state = vendor_state,
                            vendor_zip = vendor_zip,
                            vendor_phone = vendor_phone,
                            vendor_email = vendor_email,
                            vendor_fax = vendor_fax,
                            vendor_reg_date = vendor_reg_date
                        });
                    }

                    dataReader.Close();
                    // True is set only after every row has been read. If DbConnect returns false,
                    // the method returns false without showing a message.
                    getVendorOK = true;

                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Get Vendor Information", MessageBoxButton.OK, MessageBoxImage.Error);
                getVendorOK = false;
            }
            finally
            {
                // Runs on success, on an exception and on the DbConnect-false path, so DbClose is
                // called once for each DB object this method creates.
                db.DbClose();
            }

            return getVendorOK;
        }

        public class SortByVendorId : IComparer<Vendor>
        {
            public int Compare(Vendor x, Vendor y)
            {
                // Sorts in ascending order of vendor_id, for use with List<Vendor>.Sort. It can
                // read the private field directly because it is nested inside Vendor.
                return x.vendor_id.CompareTo(y.vendor_id);
            }
        }

        /// <summary>
        /// vendor 등록하는 부분
        /// </summary>
        /// <returns></returns>
        public bool addVendorToDB()
        {
            bool addOK = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string sqlStr = "INSERT INTO vendors ";
                    sqlStr += "(vendor_name, vendor_address1, vendor_address2, vendor_city, vendor_state, vendor_zip, ";
                    sqlStr += "vendor_phone, vendor_email, vendor_fax, vendor_reg_date) ";
                    // Every text field is escaped and wrapped in single quotes. The date is
                    // inserted as invariant "s" text so the lookup below can match it exactly.
                    sqlStr += "VALUES ('" + SqlEscape(vendor_name) + "', '" + SqlEscape(vendor_address1) + "', '" + SqlEscape(vendor_address2) + "', '" + SqlEscape(vendor_city) + "', '" + SqlEscape(vendor_state) + "', '" + SqlEscape(vendor_zip) + "', '";
                    sqlStr += SqlEscape(vendor_phone) + "', '" + SqlEscape(vendor_email) + "', '" + SqlEscape(vendor_fax) + "', '" + vendor_reg_date.ToString("s", CultureInfo.InvariantCulture) + "'";
                    sqlStr += ")";

                    if (db.DbCommand(sqlStr))
                    {
                        // The new id is recovered by selecting on name, zip and registration date,
                        // and this lookup runs only when DbCommand returns true. If several rows
                        // match, the loop keeps the last id read. If none match, addOK stays false
                        // even though the insert ran.
                        sqlStr = "SELECT * FROM vendors ";
                        sqlStr += "WHERE ";
                        sqlStr += "vendor_name = '" + SqlEscape(vendor_name);
                        sqlStr += "' AND vendor_zip = '" + SqlEscape(vendor_zip);
                        sqlStr += "' AND vendor_reg_date = '" + vendor_reg_date.ToString("s", CultureInfo.InvariantCulture) + "'";

                        db.DbCommand(sqlStr);
                        SqlDataReader dataReader;

                        dataReader = db.DbExecuteReader();

                        while (dataReader.Read())
                        {
                            vendor_id = Convert.ToInt32(dataReader["vendor_id"]);
                            addOK = true;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                addOK = false;
                MessageBox.Show(err.Message, "Error : addVendorToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }


            return addOK;
        }

        /// <summary>
        /// Vendor 정보 업데이트
        /// </summary>
        /// <returns></returns>
        public bool updateVendorToDB()
        {
            bool updateOK = false;

            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // vendor_reg_date is not in the SET list, so the stored date is left as it is.
                    // The row is chosen only by vendor_id, so an object that was never saved (id
                    // -1 or 0) targets whatever row has that id, if any.
                    string sqlStr = "UPDATE vendors ";
                    sqlStr += "SET ";
                    sqlStr += "vendor_name = '" + SqlEscape(vendor_name) + "', ";
                    sqlStr += "vendor_address1 = '" + SqlEscape(vendor_address1) + "', ";
                    sqlStr += "vendor_address2 = '" + SqlEscape(vendor_address2) + "', ";
                    sqlStr += "vendor_city = '" + SqlEscape(vendor_city) + "', ";
                    sqlStr += "vendor_state = '" + SqlEscape(vendor_state) + "', ";
                    sqlStr += "vendor_zip = '" + SqlEscape(vendor_zip) + "', ";
                    sqlStr += "vendor_phone = '" + SqlEscape(vendor_phone) + "', ";
                    sqlStr += "vendor_email = '" + SqlEscape(vendor_email) + "', ";
                    sqlStr += "vendor_fax = '" + SqlEscape(vendor_fax) + "' ";
                    sqlStr += "WHERE vendor_id = " + vendor_id;

                    db.DbCommand(sqlStr);

                    updateOK = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : updateVendorToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                updateOK = false;
            }
            finally
            {
                db.DbClose();
            }

            return updateOK;
        }

        /// <summary>
        /// 업체를 삭제하는 함수
        /// </summary>
        /// <returns></returns>
        public bool deleteVendorToDB()
        {
            bool deleteOK = false;

            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    string sqlStr = "DELETE FROM vendors ";
                    // vendor_id is an int, so it is concatenated without quotes or escaping.
                    sqlStr += "WHERE vendor_id = " + vendor_id;

                    db.DbCommand(sqlStr);

                    deleteOK = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : deleteVendorToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                deleteOK = false;
            }
            finally
            {
                db.DbClose();
            }

            return deleteOK;
        }
    }
}
