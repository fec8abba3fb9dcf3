/*
 * Keeps a business's settings (names, contact details, point and tax ratios, a status and opening
 * and closing times for each weekday, receipt text) and moves them between a name/value table in
 * the local SQL Server database and a store row in a MySQL database. GetCompanyInfo fills the
 * instance fields from rows keyed by company_info_name and copies the contact fields into Global.
 * updateCompanyToDB writes either one named row or all 37 rows back. updateCompanyToCloud pushes
 * the weekday statuses and times to the store row chosen by Global.HostStoreCode. CreateTable
 * builds the table and seeds the same 37 names that the reader and writer use, so it must run
 * before any UPDATE here can match a row. The instance fields are the shared state between these
 * methods, so load before saving: unloaded strings are written as empty text, decimals as 0 and
 * times as DateTime.MinValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using System.Windows.Media.TextFormatting;

using System.Data.SqlClient;
using MySql.Data;
using MySql.Data.MySqlClient;

using SalonDB.Model;


namespace SalonDB
{
    /// <summary>
    /// One instance holds one full set of settings; the methods read and write its private backing
    /// fields directly, so the properties only expose them to callers.
    /// </summary>
    public class Company
    {
        /// <summary>
        /// Null until GetCompanyInfo finds a company_name row; a null here is saved as an empty SQL
        /// literal because string concatenation treats null as empty.
        /// </summary>
        string company_name;
        public string Company_name
        {
            get { return company_name; }
            set { company_name = value; }
        }

        string company_corporation_name;
        public string Company_corporation_name
        {
            get { return company_corporation_name; }
            set { company_corporation_name = value; }
        }

        string company_address1;
        public string Company_address1
        {
            get { return company_address1; }
            set { company_address1 = value; }
        }

        string company_address2;
        public string Company_address2
        {
            get { return company_address2; }
            set { company_address2 = value; }
        }

        string company_city;
        public string Company_city
        {
            get { return company_city; }
            set { company_city = value; }
        }

        string company_state;
        public string Company_state
        {
            get { return company_state; }
            set { company_state = value; }
        }

        string company_zip;
        public string Company_zip
        {
            get { return company_zip; }
            set { company_zip = value; }
        }

        string company_phone;
        public string Company_phone
        {
            get { return company_phone; }
            set { company_phone = value; }
        }

        string company_email;
        public string Company_email
        {
            get { return company_email; }
            set { company_email = value; }
        }

        string company_fax;
        public string Company_fax
        {
            get { return company_fax; }
            set { company_fax = value; }
        }

        /// <summary>
        /// Starts as empty text, so a table without a company_website row still gives a non-null
        /// value to both updateCompanyToDB and callers.
        /// </summary>
        public string Company_website { get; set; } = "";
        /// <summary>
        /// "1" lets appointments run past business hours, "0" keeps them inside.
        /// </summary>
        public string Company_allow_beyond_hours { get; set; } = "1";

        /// <summary>
        /// Stays 0 until loaded. CreateTable seeds its row as the text "1.00", and GetCompanyInfo
        /// turns that text into a decimal with Convert.ToDecimal.
        /// </summary>
        decimal company_point_ratio;
        public decimal Company_point_ratio
        {
            get { return company_point_ratio; }
            set { company_point_ratio = value; }
        }

        /// <summary>
        /// Service and product tax values are stored as text and parsed into decimals. Both rows
        /// are seeded with "0.875" and written back through decimal.ToString in the current
        /// culture.
        /// </summary>
        decimal company_tax_services;
        public decimal Company_tax_services
        {
            get { return company_tax_services; }
            set { company_tax_services = value; }
        }

        decimal company_tax_products;
        public decimal Company_tax_products
        {
            get { return company_tax_products; }
            set { company_tax_products = value; }
        }

        /// <summary>
        /// Per-day status strings that CreateTable seeds as "Open". updateCompanyToCloud sends them
        /// as the store's *_status columns, with a null replaced by empty text.
        /// </summary>
        string company_mon;
        public string Company_mon
        {
            get { return company_mon; }
            set { company_mon = value; }
        }

        string company_tue;
        public string Company_tue
        {
            get { return company_tue; }
            set { company_tue = value; }
        }

        string company_wed;
        public string Company_wed
        {
            get { return company_wed; }
            set { company_wed = value; }
        }

        string company_thu;
        public string Company_thu
        {
            get { return company_thu; }
            set { company_thu = value; }
        }

        string company_fri;
        public string Company_fri
        {
            get { return company_fri; }
            set { company_fri = value; }
        }

        string company_sat;
        public string Company_sat
        {
            get { return company_sat; }
            set { company_sat = value; }
        }

        string company_sun;
        public string Company_sun
        {
            get { return company_sun; }
            set { company_sun = value; }
        }

        /// <summary>
        /// Opening and closing times use one DateTime per day per edge, fourteen fields in all. An
        /// empty stored value leaves the field unchanged, so a field never loaded stays at
        /// DateTime.MinValue and is saved and uploaded as that value.
        /// </summary>
        DateTime company_mon_open;
        public DateTime Company_mon_open
        {
            get { return company_mon_open; }
            set { company_mon_open = value; }
        }

        DateTime company_mon_close;
        public DateTime Company_mon_close
        {
            get { return company_mon_close; }
            set { company_mon_close = value; }
        }

        DateTime company_tue_open;
        public DateTime Company_tue_open
        {
            get { return company_tue_open; }
            set { company_tue_open = value; }
        }

        DateTime company_tue_close;
        public DateTime Company_tue_close
        {
            get { return company_tue_close; }
            set { company_tue_close = value; }
        }

        DateTime company_wed_open;
        public DateTime Company_wed_open
        {
            get { return company_wed_open; }
            set { company_wed_open = value; }
        }

        DateTime company_wed_close;
        public DateTime Company_wed_close
        {
            get { return company_wed_close; }
            set { company_wed_close = value; }
        }

        DateTime company_thu_open;
        public DateTime Company_thu_open
        {
            get { return company_thu_open; }
            set { company_thu_open = value; }
        }

        DateTime company_thu_close;
        public DateTime Company_thu_close
        {
            get { return company_thu_close; }
            set { company_thu_close = value; }
        }

        DateTime company_fri_open;
        public DateTime Company_fri_open
        {
            get { return company_fri_open; }
            set { company_fri_open = value; }
        }

        DateTime company_fri_close;
        public DateTime Company_fri_close
        {
            get { return company_fri_close; }
            set { company_fri_close = value; }
        }

        DateTime company_sat_open;
        public DateTime Company_sat_open
        {
            get { return company_sat_open; }
            set { company_sat_open = value; }
        }

        DateTime company_sat_close;
        public DateTime Company_sat_close
        {
            get { return company_sat_close; }
            set { company_sat_close = value; }
        }

        DateTime company_sun_open;
        public DateTime Company_sun_open
        {
            get { return company_sun_open; }
            set { company_sun_open = value; }
        }

        DateTime company_sun_close;
        public DateTime Company_sun_close
        {
            get { return company_sun_close; }
            set { company_sun_close = value; }
        }

        /// <summary>
        /// Skipped when its stored value is empty, so an empty receipt_message row keeps whatever
        /// this field held before the load.
        /// </summary>
        string receipt_message;
        public string Receipt_message
        {
            get { return receipt_message; }
            set { receipt_message = value; }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal. For
        /// example, the input It's open becomes It''s open, and the database then stores the
        /// original text. A null input stays null.
        /// </summary>
        static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns null into empty text, so MySQL parameters always get a string value rather than a
        /// null object.
        /// </summary>
        static string CloudText(string value)
        {
            return value ?? String.Empty;
        }

        /// <summary>
        /// Loads every company row into the fields and returns true only when the connection opens
        /// and all rows are read without an exception. When DbConnect returns false it returns
        /// false with no message. Any exception, including a value that will not convert, shows a
        /// message box and returns false.
        /// </summary>
        public bool GetCompanyInfo()
        {
            bool result = false;

            // The Global contact values are cleared first, so a missing row leaves them empty
            // rather than holding values from an earlier load or another instance.
            Global.BusinessName = "";
            Global.BusinessPhoneNo = "";
            Global.BusinessAddress = "";
            Global.BusinessCity = "";
            Global.BusinessState = "";
            Global.BusinessZipcode = "";
            Global.BusinessEmail = "";

            SqlDataReader reader;
            DB db = new DB();

            try
            {
                // DbOpen and DbCommand run only after DbConnect reports success; otherwise nothing
                // is read and result stays false.
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // Each row is one setting: company_info_name is the key and company_info_value
                    // is the text value, so the whole set is read in one query.
                    db.DbCommand("SELECT * FROM company");

                    reader = db.DbExecuteReader();

                    // Rows can come in any order because each one is dispatched by its key. If a
                    // key appears twice, the later row overwrites the earlier one.
                    while (reader.Read())
                    {
                        // The key column is converted with ToString, so a null key becomes empty
                        // text and falls through to the default branch.
                        switch (reader["company_info_name"].ToString())
                        {
                            case "company_name":
                                company_name = reader["company_info_value"].ToString();
                                // Only name, address1, city, state, zip, phone and email are
                                // copied into Global. The corporation name, address2, fax, website
                                // and other settings stay on this instance only.
                                Global.BusinessName = company_name;
                                break;
                            case "company_corporation_name":
                                company_corporation_name = reader["company_info_value"].ToString();
                                break;
                            case "company_address1":
                                company_address1 = reader["company_info_value"].ToString();
                                Global.BusinessAddress = company_address1;
                                break;
                            case "company_address2":
                                company_address2 = reader["company_info_value"].ToString();
                                break;
                            case "company_city":
                                company_city = reader["company_info_value"].ToString();
                                Global.BusinessCity = company_city;
                                break;
                            case "company_state":
                                company_state = reader["company_info_value"].ToString();
                                Global.BusinessState = company_state;
                                break;
                            case "company_zip":
                                company_zip = reader["company_info_value"].ToString();
                                Global.BusinessZipcode = company_zip;
                                break;
                            case "company_phone":
                                company_phone = reader["company_info_value"].ToString();
                                Global.BusinessPhoneNo = company_phone;
                                break;
                            case "company_email":
                                company_email = reader["company_info_value"].ToString();
                                Global.BusinessEmail = company_email;
                                break;
                            case "company_fax":
                                company_fax = reader["company_info_value"].ToString();
                                break;
                            case "company_website":
                                Company_website = reader["company_info_value"].ToString();
                                break;
                            case "company_allow_beyond_hours":
                                Company_allow_beyond_hours = reader["company_info_value"].ToString();
                                break;
                            case "company_point_ratio":
                                // Convert.ToDecimal parses the stored text using the current
                                // culture. A value such as "1.00" becomes 1.00m, while empty or
                                // non-numeric text throws and ends the whole load through the
                                // catch below.
                                company_point_ratio = System.Convert.ToDecimal(reader["company_info_value"]);
                                break;
                            case "company_tax_services":
                                company_tax_services = System.Convert.ToDecimal(reader["company_info_value"]);
                                break;
                            case "company_tax_products":
                                company_tax_products = System.Convert.ToDecimal(reader["company_info_value"]);
                                break;
                            case "company_mon":
                                // Convert.ToString turns a database null into empty text, so a day
                                // status is never null after its row has been read.
                                company_mon = System.Convert.ToString(reader["company_info_value"]);
                                break;
                            case "company_tue":
                                company_tue = System.Convert.ToString(reader["company_info_value"]);
                                break;
                            case "company_wed":
                                company_wed = System.Convert.ToString(reader["company_info_value"]);
                                break;
                            case "company_thu":
                                company_thu = System.Convert.ToString(reader["company_info_value"]);
                                break;
                            case "company_fri":
                                company_fri = System.Convert.ToString(reader["company_info_value"]);
                                break;
                            case "company_sat":
                                company_sat = System.Convert.ToString(reader["company_info_value"]);
                                break;
                            case "company_sun":
                                company_sun = System.Convert.ToString(reader["company_info_value"]);
                                break;
                            case "company_mon_open":
                                // A database null becomes empty text through ToString, so both a
                                // null value and an empty string skip the conversion. The field
                                // then keeps its previous value instead of making
                                // Convert.ToDateTime throw.
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_mon_open = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_mon_close":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_mon_close = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_tue_open":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_tue_open = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_tue_close":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_tue_close = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_wed_open":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_wed_open = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_wed_close":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_wed_close = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_thu_open":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break; 
                                company_thu_open = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_thu_close":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break; 
                                company_thu_close = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_fri_open":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_fri_open = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_fri_close":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_fri_close = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_sat_open":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_sat_open = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_sat_close":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_sat_close = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_sun_open":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_sun_open = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "company_sun_close":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                company_sun_close = System.Convert.ToDateTime(reader["company_info_value"]);
                                break;
                            case "receipt_message":
                                if (String.IsNullOrEmpty(reader["company_info_value"].ToString()))
                                    break;
                                // This line is reached only when the stored text is non-empty, so
                                // an empty row never clears a receipt message that was already
                                // loaded.
                                receipt_message = Convert.ToString(reader["company_info_value"]);
                                break;
                            default:
                                // A key with no matching field is not stored anywhere; it is only
                                // logged to the console and the loop moves on, so extra rows do
                                // not fail the load.
                                System.Console.WriteLine("  => Missing Company Information: company_info_name: {0}, company_info_value: {1}", reader["company_info_name"].ToString(), reader["company_info_value"].ToString());
                                break;
                        }
                    }

                    // The reader is closed and success recorded only after the last row, so result
                    // is true only when every row went through the switch.
                    reader.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user rather than thrown, so callers see only the false
                // return.
                MessageBox.Show(ex.Message + "\r\n\r\n", "Error : GetCompanyInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                // DbClose runs on success, failure and the not-connected path alike.
                db.DbClose();
            }

            return result;
        }


        /// <summary>
        /// Has three modes. With both arguments it updates the single row named by field_name. With
        /// neither argument it writes all 37 fields from this instance. With only one argument it
        /// writes nothing but still returns true once connected. It returns false when DbConnect
        /// fails or a statement throws.
        /// </summary>
        public bool updateCompanyToDB(string field_name = null, string field_value = null)
        {
            bool result = false;
            DB db = new DB();

            string sqlQuery = "";

            try
            {

                if (db.DbConnect())
                {
                    db.DbOpen();

                    // Both the value and the key pass through SqlText before going into the
                    // literal. For example, field_name "company_city" with value "It's" produces
                    // SET company_info_value = 'It''s' WHERE company_info_name = 'company_city'.
                    if (field_name != null && field_value != null) {
                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(field_value) + "' WHERE company_info_name = '" + SqlText(field_name) + "'";
                        db.DbCommand(sqlQuery);
                    }
                    else if(field_name == null && field_value == null)
                    { 
                        // Every statement is an UPDATE, so it changes only a row that already
                        // exists. Keys that CreateTable never seeded are left unchanged, and no
                        // error is raised for them.
                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_name) + "' WHERE company_info_name = 'company_name'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_corporation_name) + "' WHERE company_info_name = 'company_corporation_name'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_address1) + "' WHERE company_info_name = 'company_address1'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_address2) + "' WHERE company_info_name = 'company_address2'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_city) + "' WHERE company_info_name = 'company_city'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_state) + "' WHERE company_info_name = 'company_state'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_zip) + "' WHERE company_info_name = 'company_zip'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_phone) + "' WHERE company_info_name = 'company_phone'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_fax) + "' WHERE company_info_name = 'company_fax'";
                        db.DbCommand(sqlQuery);

                        // Only these two settings are sent as SqlParameter values. A null falls
                        // back to "" for the website and to "1" for allow-beyond-hours, the same
                        // defaults the properties start with.
                        sqlQuery = "UPDATE company SET company_info_value = @value WHERE company_info_name = @name";
                        db.DbCommand(sqlQuery, new SqlParameter("@value", Company_website ?? ""), new SqlParameter("@name", "company_website"));
                        db.DbCommand(sqlQuery, new SqlParameter("@value", Company_allow_beyond_hours ?? "1"), new SqlParameter("@name", "company_allow_beyond_hours"));

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_email) + "' WHERE company_info_name = 'company_email'";
                        db.DbCommand(sqlQuery);

                        // Decimals are put into the SQL text with their default ToString, which
                        // uses the current culture. GetCompanyInfo later parses them with
                        // Convert.ToDecimal in the current culture, so the round trip assumes both
                        // run under the same culture settings.
                        sqlQuery = "UPDATE company SET company_info_value = '" + company_point_ratio + "' WHERE company_info_name = 'company_point_ratio'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_tax_services + "' WHERE company_info_name = 'company_tax_services'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_tax_products + "' WHERE company_info_name = 'company_tax_products'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_mon) + "' WHERE company_info_name = 'company_mon'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_tue) + "' WHERE company_info_name = 'company_tue'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_wed) + "' WHERE company_info_name = 'company_wed'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_thu) + "' WHERE company_info_name = 'company_thu'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_fri) + "' WHERE company_info_name = 'company_fri'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_sat) + "' WHERE company_info_name = 'company_sat'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(company_sun) + "' WHERE company_info_name = 'company_sun'";
                        db.DbCommand(sqlQuery);

                        // Each DateTime goes into the SQL text in its default current-culture
                        // form, which includes the date part. GetCompanyInfo reads it back with
                        // Convert.ToDateTime, so a field that was never loaded is saved as
                        // DateTime.MinValue.
                        sqlQuery = "UPDATE company SET company_info_value = '" + company_mon_open + "' WHERE company_info_name = 'company_mon_open'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_mon_close + "' WHERE company_info_name = 'company_mon_close'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_tue_open + "' WHERE company_info_name = 'company_tue_open'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_tue_close + "' WHERE company_info_name = 'company_tue_close'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_wed_open + "' WHERE company_info_name = 'company_wed_open'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_wed_close + "' WHERE company_info_name = 'company_wed_close'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_thu_open + "' WHERE company_info_name = 'company_thu_open'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_thu_close + "' WHERE company_info_name = 'company_thu_close'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_fri_open + "' WHERE company_info_name = 'company_fri_open'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_fri_close + "' WHERE company_info_name = 'company_fri_close'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_sat_open + "' WHERE company_info_name = 'company_sat_open'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_sat_close + "' WHERE company_info_name = 'company_sat_close'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_sun_open + "' WHERE company_info_name = 'company_sun_open'";
                        db.DbCommand(sqlQuery);

                        sqlQuery = "UPDATE company SET company_info_value = '" + company_sun_close + "' WHERE company_info_name = 'company_sun_close'";
                        db.DbCommand(sqlQuery);

                        // This is the last of the 37 statements. If any earlier one throws, the
                        // statements after it are never built, and sqlQuery still holds the
                        // failing text for the message.
                        sqlQuery = "UPDATE company SET company_info_value = '" + SqlText(receipt_message) + "' WHERE company_info_name = 'receipt_message'";
                        db.DbCommand(sqlQuery);
                    }

                    // Reached after either branch or neither, so a call with only one argument
                    // still reports success even though no statement was built.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // sqlQuery is included in the message so the user sees the exact statement that
                // was being built or run when the exception happened.
                MessageBox.Show(ex.Message + "\r\n\r\n" + sqlQuery, "Error : updateCompanyToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// Copies the seven weekday statuses and fourteen opening and closing times to the store
        /// row whose StoreCode equals Global.HostStoreCode, and marks that row as connected. It
        /// returns true only when the update reports at least one affected row. It returns false
        /// when no row matches, when IsConnect fails or on an exception.
        /// </summary>
        public bool updateCompanyToCloud()
        {
            bool result = false;

            // The reset is called before Instance(), so the connection configured and closed below
            // is the one obtained after the reset.
            MysqlConnection.SetInstanceToNull();

            MysqlConnection conn = MysqlConnection.Instance();
            // The database name is set on the connection object before IsConnect is checked, so
            // the check uses this name.
            conn.DatabaseName = "evsarel_callalio";

            string sqlQuery = "";

            try
            {

                if (conn.IsConnect())
                {

                    // One statement updates all twenty-one schedule columns plus the connected
                    // flag, so the cloud row never receives only some of the days from a single
                    // call.
                    sqlQuery = "UPDATE store SET store_mon_status = @mon_status ,";
                    sqlQuery += " store_tue_status = @tue_status , ";
                    sqlQuery += " store_wed_status = @wed_status , ";
                    sqlQuery += " store_thu_status = @thu_status , ";
                    sqlQuery += " store_fri_status = @fri_status , ";
                    sqlQuery += " store_sat_status = @sat_status , ";
                    sqlQuery += " store_sun_status = @sun_status , ";

                    sqlQuery += " store_mon_open = @mon_open , ";
                    sqlQuery += " store_mon_close = @mon_close , ";
                    sqlQuery += " store_tue_open = @tue_open , ";
                    sqlQuery += " store_tue_close = @tue_close , ";
                    sqlQuery += " store_wed_open = @wed_open , ";
                    sqlQuery += " store_wed_close = @wed_close , ";
                    sqlQuery += " store_thu_open = @thu_open , ";
                    sqlQuery += " store_thu_close = @thu_close , ";
                    sqlQuery += " store_fri_open = @fri_open , ";
                    sqlQuery += " store_fri_close = @fri_close , ";
                    sqlQuery += " store_sat_open = @sat_open , ";
                    sqlQuery += " store_sat_close = @sat_close , ";
                    sqlQuery += " store_sun_open = @sun_open , ";
                    sqlQuery += " store_sun_close = @sun_close, ";
                    // The connected flag is written as the constant 1 on every successful update
                    // rather than taken from a parameter.
                    sqlQuery += " connected = 1 ";

                    sqlQuery += "WHERE StoreCode = @store_code";

                    // All values go in as MySQL parameters: 7 statuses, 14 times and the store
                    // code, 22 in all. Quotes in the values therefore need no escaping here,
                    // unlike the SqlText path.
                    MySqlCommand cmd = new MySqlCommand(sqlQuery, conn.Connection);
                    cmd.Parameters.AddWithValue("@mon_status", CloudText(this.company_mon));
                    cmd.Parameters.AddWithValue("@tue_status", CloudText(this.company_tue));
                    cmd.Parameters.AddWithValue("@wed_status", CloudText(this.company_wed));
                    cmd.Parameters.AddWithValue("@thu_status", CloudText(this.company_thu));
                    cmd.Parameters.AddWithValue("@fri_status", CloudText(this.company_fri));
                    cmd.Parameters.AddWithValue("@sat_status", CloudText(this.company_sat));
                    cmd.Parameters.AddWithValue("@sun_status", CloudText(this.company_sun));
                    // Times are sent as their DateTime.ToString() text in the current culture, not
                    // as DateTime values, so the store columns receive the same text form as the
                    // local table.
                    cmd.Parameters.AddWithValue("@mon_open", this.company_mon_open.ToString());
                    cmd.Parameters.AddWithValue("@mon_close", this.company_mon_close.ToString());
                    cmd.Parameters.AddWithValue("@tue_open", this.company_tue_open.ToString());
                    cmd.Parameters.AddWithValue("@tue_close", this.company_tue_close.ToString());
                    cmd.Parameters.AddWithValue("@wed_open", this.company_wed_open.ToString());
                    cmd.Parameters.AddWithValue("@wed_close", this.company_wed_close.ToString());
                    cmd.Parameters.AddWithValue("@thu_open", this.company_thu_open.ToString());
                    cmd.Parameters.AddWithValue("@thu_close", this.company_thu_close.ToString());
                    cmd.Parameters.AddWithValue("@fri_open", this.company_fri_open.ToString());
                    cmd.Parameters.AddWithValue("@fri_close", this.company_fri_close.ToString());
                    cmd.Parameters.AddWithValue("@sat_open", this.company_sat_open.ToString());
                    cmd.Parameters.AddWithValue("@sat_close", this.company_sat_close.ToString());
                    cmd.Parameters.AddWithValue("@sun_open", this.company_sun_open.ToString());
                    cmd.Parameters.AddWithValue("@sun_close", this.company_sun_close.ToString());
                    // The store code is read from Global when the call runs, so it must be set
                    // before this method is called or the WHERE clause matches the wrong row or
                    // none.
                    cmd.Parameters.AddWithValue("@store_code", Global.HostStoreCode);
                    // ExecuteNonQuery returns the number of rows the server reports as affected.
                    // Zero, for example when no store has this code, gives false without any
                    // message.
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        result = false;
                    }
                    else {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the local update, the message includes the statement text so the failing
                // query can be seen.
                MessageBox.Show(ex.Message + "\r\n\r\n" + sqlQuery, "Error : updateCompanyToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                // The connection is closed in every case, including when IsConnect returned false.
                conn.Close();
            }

            return result;
        }

        /// <summary>
        /// Creates the Company table and inserts one default row for each of the 37 keys that
        /// GetCompanyInfo reads and updateCompanyToDB updates. It returns false as soon as any step
        /// reports failure, and rows inserted before that step remain. Exceptions show a message
        /// and return false.
        /// </summary>
        public static bool CreateTable()
        {
            String query = String.Empty;

            try
            {

                // 1. Create new table in DB
                query = "company_info_name varchar(50) ";
                // Two columns only: a key of up to 50 characters and a text value. Every setting,
                // including decimals and times, is stored as text and parsed when loaded.
                query += ", company_info_value ntext ";

                DBManager manager = new DBManager();

                // If the table cannot be created, no default rows are attempted.
                if (!manager.CreateTableInDB("Company", query))
                    return false;

                // 2. Insert default record into DB
                if (!manager.InsertNewCompanyRecordToDB("Company", "company_name", ""))
                    return false;

                // Text settings start as empty strings, so the first load gives empty text rather
                // than null and the Global contact values stay empty.
                if (!manager.InsertNewCompanyRecordToDB("Company", "company_corporation_name", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_address1", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_address2", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_city", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_state", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_zip", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_phone", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_email", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_fax", ""))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_website", ""))
                    return false;

                // "1" matches the property's own default, so a fresh table and an unloaded
                // instance agree on this setting.
                if (!manager.InsertNewCompanyRecordToDB("Company", "company_allow_beyond_hours", "1"))
                    return false;

                // Numeric defaults are stored as text that GetCompanyInfo parses with
                // Convert.ToDecimal: "1.00" gives 1.00m and "0.875" gives 0.875m under a culture
                // that uses a dot as the decimal separator.
                if (!manager.InsertNewCompanyRecordToDB("Company", "company_point_ratio", "1.00"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_tax_services", "0.875"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_tax_products", "0.875"))
                    return false;

                // Each day is seeded as a status row followed by its open and close rows, all
                // three keys for a day before moving to the next day.
                if (!manager.InsertNewCompanyRecordToDB("Company", "company_mon", "Open"))
                    return false;

                // The seeded opening and closing values are full date-and-time strings with 9:00
                // AM and 10:00 PM as the times, written in a month/day/year form that
                // Convert.ToDateTime must be able to parse in the current culture.
                if (!manager.InsertNewCompanyRecordToDB("Company", "company_mon_open", "7/21/2014 9:00:00 AM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_mon_close", "7/21/2014 10:00:00 PM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_tue", "Open"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_tue_open", "7/21/2014 9:00:00 AM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_tue_close", "7/21/2014 10:00:00 PM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_wed", "Open"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_wed_open", "7/21/2014 9:00:00 AM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_wed_close", "7/21/2014 10:00:00 PM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_thu", "Open"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_thu_open", "7/21/2014 9:00:00 AM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_thu_close", "7/21/2014 10:00:00 PM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_fri", "Open"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_fri_open", "7/21/2014 9:00:00 AM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_fri_close", "7/21/2014 10:00:00 PM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_sat", "Open"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_sat_open", "7/21/2014 9:00:00 AM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_sat_close", "7/21/2014 10:00:00 PM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_sun", "Open"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_sun_open", "7/21/2014 9:00:00 AM"))
                    return false;

                if (!manager.InsertNewCompanyRecordToDB("Company", "company_sun_close", "7/21/2014 10:00:00 PM"))
                    return false;

                // The default receipt text is the key name itself, so a fresh table shows that
                // text until a real message is saved.
                if (!manager.InsertNewCompanyRecordToDB("Company", "receipt_message", "receipt_message"))
                    return false;

            }
            catch (Exception ex)
            {
                // This uses MyMessageBox rather than MessageBox, and shows the column definition
                // held in query alongside the error text.
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (Company)", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only constructs a DBManager and returns true. It returns false only if that constructor
        /// throws, in which case the error is shown first.
        /// </summary>
        public static bool UpdateTable()
        {
            String query = String.Empty;

            try
            {
                // The manager is created but never used here, so no table change is made by this
                // method.
                DBManager manager = new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable ", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }

            return true;
        }
    }
}
