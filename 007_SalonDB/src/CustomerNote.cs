/*
 * Maps one row of the customer_note table to an object and carries the database work for it:
 * reading a filtered list, inserting, updating and deleting a note, and creating the table. Each
 * instance method opens its own DB connection and builds SQL text with the ids spliced in and the
 * dates and description passed as parameters. It closes the connection in a finally block. On an
 * exception it shows the message in a box together with the failing query text and returns false.
 * GetCustomerNoteInfo uses the instance's own fields as scratch space, so after it runs this
 * instance holds the values of the last row read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Data.Common;
using System.Data.SqlClient;

namespace SalonDB
{
	 public class CustomerNote
    {
        /// <summary>
        /// The key is assigned by the database through IDENTITY, so it stays 0 until an insert
        /// reads it back or a query fills it.
        /// </summary>
        private ulong customer_note_id;
        private int customer_id;
        private int employee_id;
        private DateTime created_date;
        private DateTime last_edited_date;
        private string description;

        public ulong Customer_note_id
        {
            get { return customer_note_id; }
            set { customer_note_id = value; }
        }

        public int Customer_id
        {
            get { return customer_id; }
            set { customer_id = value; }
        }

        public int Employee_id
        {
            get { return employee_id; }
            set { employee_id = value; }
        }

        public DateTime Created_date
        {
            get { return created_date; }
            set { created_date = value; }
        }

        public DateTime Last_edited_date
        {
            get { return last_edited_date; }
            set { last_edited_date = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Resets every field before a row is read. Convert.ToDateTime(null) gives
        /// DateTime.MinValue, so a NULL date column leaves MinValue rather than the previous row's
        /// date.
        /// </summary>
        private void CustomerNoteValue_Clear()
        {
            customer_note_id = 0;
            customer_id = 0;
            employee_id = 0;
            created_date = Convert.ToDateTime(null);
            last_edited_date = Convert.ToDateTime(null);
            description = string.Empty;
        }

        /// <summary>
        /// Clears CustomerNoteList and refills it with the notes matching the optional filters;
        /// with no filter every note in the table is returned. Returns true once all rows are read.
        /// If anything throws it returns false, and the list may then hold the rows read so far.
        /// </summary>
        public bool GetCustomerNoteInfo(List<SalonDB.CustomerNote> CustomerNoteList, Customer customer = null, DateTime? StartDate = null, DateTime? EndDate = null)
        {
            bool result = false;
            string sQuery = string.Empty;
            List<SqlParameter> parameters = new List<SqlParameter>();
            CustomerNoteList.Clear();


            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sQuery += "SELECT * FROM customer_note ";
                    // WHERE is added only when at least one filter is present, and the conditions
                    // below are then joined with AND.
                    if (customer != null || StartDate != null || EndDate != null)
                    {
                        sQuery += "WHERE ";
                    }

                    //검색 조건이 있을경우 조건 추가
                    if (customer != null)
                    {
                        // The customer id goes into the text as a number, while the dates go in as
                        // parameters.
                        sQuery += "customer_id = " + customer.Customer_id + " ";
                    }

                    //검색 조건이 있을경우 조건 추가
                    if (customer != null)
                    {
                        // Example: customer 5 with both dates gives WHERE customer_id = 5 AND
                        // created_date > @StartDate AND created_date < @EndDate; with only EndDate
                        // it gives WHERE created_date < @EndDate.
                        if (StartDate != null || EndDate != null)
                            sQuery += "AND ";
                    }
                    if (StartDate != null)
                    {
                        // Both bounds are strict, so a note created exactly at StartDate or
                        // EndDate is left out.
                        sQuery += "created_date > @StartDate ";
                        parameters.Add(new SqlParameter("@StartDate", StartDate.Value));
                    }

                    if (StartDate != null && EndDate != null)
                        sQuery += "AND ";

                    if (EndDate != null)
                    {
                        sQuery += "created_date < @EndDate ";
                        parameters.Add(new SqlParameter("@EndDate", EndDate.Value));
                    }

                    // DbCommand keeps the command on db, and DbExecuteReader opens its reader on
                    // that same command, so the two calls must come in this order.
                    db.DbCommand(sQuery, parameters.ToArray());
                    SqlDataReader DbReader = db.DbExecuteReader();

                    while (DbReader.Read())
                    {
                        CustomerNoteValue_Clear();

                        customer_note_id = Convert.ToUInt64(DbReader["customer_note_id"]);
                        customer_id = Convert.ToInt32(DbReader["customer_id"]);
                        employee_id = Convert.ToInt32(DbReader["employee_id"]);

                        if (DbReader["created_date"] != DBNull.Value)
                        {
                            created_date = Convert.ToDateTime(DbReader["created_date"]);
                        }
                        if (DbReader["last_edited_date"] != DBNull.Value)
                        {
                            last_edited_date = Convert.ToDateTime(DbReader["last_edited_date"]);
                        }

                        // A NULL description becomes an empty string, because
                        // DBNull.Value.ToString() returns an empty string.
                        description = DbReader["description"].ToString();

                        //리스트에 항목 넣기
                        CustomerNoteList.Add(new SalonDB.CustomerNote()
                        {
                            customer_note_id = this.customer_note_id,
                            customer_id = this.customer_id,
                            employee_id = this.employee_id,
                            created_date = this.created_date,
                            last_edited_date = this.last_edited_date,
                            description = this.description
                        });
                    }

                    // result turns true only after every row has been read.
                    result = true;

                    DbReader.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + sQuery, "GetCustomerNoteInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// Inserts this note without customer_note_id, so the database assigns it, then reads the
        /// new key back into customer_note_id. Returns true only when the read-back finds a
        /// matching row; if DbCommand reports a failed insert, the method returns false without
        /// reading.
        /// </summary>
        public bool addCustomerNoteToDB()
        {
            bool result = false;
            string sQuery = string.Empty;

            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sQuery = "INSERT INTO customer_note ";
                    sQuery += "(customer_id, employee_id, created_date, last_edited_date, description) ";
                    sQuery += "VALUES ( ";
                    // customer_id and employee_id are written into the text directly, and a null
                    // description is stored as an empty string.
                    sQuery += customer_id + ", " + employee_id + ", @created_date, @last_edited_date, @description ";
                    sQuery += ")";

                    if (db.DbCommand(sQuery,
                        new SqlParameter("@created_date", created_date),
                        new SqlParameter("@last_edited_date", last_edited_date),
                        new SqlParameter("@description", description ?? string.Empty)))
                    {
                        //삽입한 기본키를 받아오기위하여 기본키를 SELECT

                        sQuery = "SELECT * FROM customer_note ";
                        // The new key is found by matching customer, employee and created_date; rows
                        // are read in key order, so the newest matching row wins.
                        sQuery += "WHERE ";
                        sQuery += "customer_id = " + customer_id;
                        sQuery += " AND employee_id = " + employee_id;
                        sQuery += " AND created_date = @created_date";
                        sQuery += " ORDER BY customer_note_id";

                        // A fresh SqlParameter is needed because the one given to the insert
                        // already belongs to the earlier command's parameter collection, and one
                        // parameter cannot be added to two collections.
                        db.DbCommand(sQuery, new SqlParameter("@created_date", created_date));

                        SqlDataReader DbReader = db.DbExecuteReader();

                        while (DbReader.Read())
                        {
                            customer_note_id = Convert.ToUInt64(DbReader["customer_note_id"]);
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                MessageBox.Show(ex.Message + "\n\n" + sQuery, "Error : addCustomerNoteToDB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// Writes every column of this note to the row with the same customer_note_id, including
        /// customer_id and employee_id.
        /// </summary>
        public bool updateCustomerNoteToDB()
        {
            bool result = false;
            string sQuery = string.Empty;
            DB db = new DB();

            // A note with customer_id 0 writes nothing and still counts as saved.
            if (customer_id == 0)
                return true;

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sQuery = "UPDATE customer_note ";
                    sQuery += "SET ";
                    sQuery += "customer_id = " + customer_id + ", ";
                    sQuery += "employee_id = " + employee_id + ", ";
                    sQuery += "created_date = @created_date, ";
                    sQuery += "last_edited_date = @last_edited_date, ";
                    sQuery += "description = @description ";
                    sQuery += "WHERE customer_note_id = " + customer_note_id;


                    // DateTime.MinValue, which CustomerNoteValue_Clear leaves for an unread date,
                    // is stored as NULL rather than as a date.
                    result = db.DbCommand(sQuery,
                        new SqlParameter("@created_date", created_date == DateTime.MinValue ? (object)DBNull.Value : created_date),
                        new SqlParameter("@last_edited_date", last_edited_date == DateTime.MinValue ? (object)DBNull.Value : last_edited_date),
                        new SqlParameter("@description", description ?? string.Empty));

                    // The result of DbCommand is returned, so false means the update failed and
                    // DbCommand showed its own error.

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + sQuery, "Error : updateCustomerNoteToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// Removes the row whose key equals customer_note_id; the object's other fields play no
        /// part.
        /// </summary>
        public bool deleteCustomerNoteToDB()
        {
            bool result = false;
            string sQuery = string.Empty;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    sQuery += "DELETE FROM customer_note ";
                    sQuery += "WHERE customer_note_id = " + customer_note_id;

                    result = db.DbCommand(sQuery);

                    // True is returned whether or not a row with this id existed, but not if
                    // DbCommand reported a failure.

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + sQuery, "Error : deleteCustomerNoteToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                db.DbClose();
            }

            return result;
        }

        /// <summary>
        /// Builds the column list and passes it with the table name to DBManager.CreateTableInDB.
        /// IDENTITY(1,1) numbers rows from 1 upward in steps of 1, which is why the insert leaves
        /// customer_note_id out. Returns false if that call fails or throws.
        /// </summary>
        public static bool CreateTable()
        {
            string Query = string.Empty;
            try
            {
                //Table Create
                Query = "customer_note_id bigint IDENTITY(1,1)  ";
                Query += ", customer_id int ";
                Query += ", employee_id int ";
                Query += ", created_date datetime ";
                Query += ", last_edited_date datetime ";
                Query += ", description ntext ";


                DBManager dbManager = new DBManager();
                if (dbManager.CreateTableInDB("Customer_Note", Query) == false)
                    return false;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + Query, "Error : CreateTable (CustomerNote)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Returns true unless constructing DBManager throws; it makes no change to the table.
        /// </summary>
        public static bool UpdateTable()
        {
            string Query = string.Empty;

            try
            {
                DBManager dbManager = new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + Query, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }
    }
}
