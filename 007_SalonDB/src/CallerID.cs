/*
 * Keeps caller-ID records in the CallerID table: it lists them (optionally only recent ones),
 * inserts, updates and deletes by ID, and defines the table. A null string property, or an
 * AddedDate equal to DateTime.MinValue, means 'not set'. Insert and update build their column
 * lists only from fields that are set, and bind parameters under the same conditions, so SQL text
 * and parameters always match. GetCallerIDInfo uses this instance as a scratch row and copies each
 * row into a new list item. AddCallerIDToDB writes the generated ID back into this instance. Each
 * method opens its own connection and closes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;

namespace SalonDB
{
    /// <summary>
    /// IVR
    /// CallerID : 전화호출자정보표
    /// </summary>
    public class CallerID
    {
        #region Variables

        /// <summary>
        /// Identity key. It is assigned by the server and copied back by AddCallerIDToDB.
        /// UpdateCallerIDToDB and DeleteCallerIDToDB select their row by it.
        /// </summary>
        private Int64 id;
        /// <summary>
        /// Held as text, but CreateTable declares the column bigint. The server must convert the
        /// string on insert and update, so non-numeric text makes the statement fail.
        /// </summary>
        private string customerID;
        private string name;
        private string phoneNum;
        private string lineNum;
        private string status;
        /// <summary>
        /// DateTime.MinValue, produced by Convert.ToDateTime(null), acts as the 'not set' marker
        /// that insert and update test against.
        /// </summary>
        private DateTime addedDate;

        #endregion
        public Int64 ID
        {
            set { this.id = value; }
            get { return id; }
        }
        public string CustomerID
        {
            set { this.customerID = value; }
            get { return customerID; }
        }
        public string Name
        {
            set { this.name = value; }
            get { return name; }
        }
        public string PhoneNum
        {
            set { this.phoneNum = value; }
            get { return phoneNum; }
        }
        public string LineNum
        {
            set { this.lineNum = value; }
            get { return lineNum; }
        }
        public string Status
        {
            set { this.status = value; }
            get { return status; }
        }
        public DateTime AddedDate
        {
            set { this.addedDate = value; }
            get { return addedDate; }
        }
        /// <summary>
        /// Resets all fields so that a NULL column in the current row yields an empty string or
        /// MinValue instead of the previous row's value.
        /// </summary>
        private void Clear_CallerID()
        {
            this.id = 0;
            this.customerID = string.Empty;
            this.name = string.Empty;
            this.phoneNum = string.Empty;
            this.lineNum = string.Empty;
            this.status = string.Empty;
            this.addedDate = Convert.ToDateTime(null);
        }
        /// <summary>
        /// Replaces the caller's list with CallerID rows. displayDay 0 loads all rows. A positive
        /// value loads rows added after midnight displayDay days ago. It returns true when the
        /// query ran, even if it found no rows. It returns false if the connection fails or an
        /// error occurs, showing the error in a message box.
        /// </summary>
        public Boolean GetCallerIDInfo(List<CallerID> callerIDList, int displayDay = 0)
        {
            Boolean isSuccess = false;
            callerIDList.Clear();

            SqlDataReader sqlReader;
            DB db = new DB();
            String queryStr = string.Empty;

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    DateTime now = DateTime.Now;
                    // Truncating to midnight makes the window whole days. If the method runs at
                    // 15:00, the cutoff starts from 00:00 today, not from 15:00.
                    now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                    // For example, displayDay 1 run on the 10th gives a cutoff of the 9th at
                    // 00:00. Rows with AddedDate strictly later than that are returned, so a row
                    // stamped exactly at midnight is excluded. A negative value moves the cutoff
                    // into the future.
                    DateTime from = now.AddDays(displayDay * -1);

                    queryStr = "SELECT * FROM CallerID ";
                    // The WHERE clause and its parameter are added under the same condition, so
                    // @From is bound only when it is referenced.
                    if ( displayDay != 0)
                    {
                        queryStr += " WHERE AddedDate > @From ";
                    }

                    SqlCommand selectCommand = new SqlCommand(queryStr, db.conn);
                    if (displayDay != 0)
                    {
                        selectCommand.Parameters.AddWithValue("@From", from);
                    }
                    sqlReader = selectCommand.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        Clear_CallerID();
                        // ID is read without a DBNull guard. It is the identity column, so the
                        // server always fills it.
                        this.ID = Convert.ToInt64(sqlReader["ID"]);
                        if (sqlReader["CustomerID"] != DBNull.Value)
                        {
                            this.CustomerID = sqlReader["CustomerID"].ToString();
                        }

                        if (sqlReader["Name"] != DBNull.Value)
                        {
                            this.Name = sqlReader["Name"].ToString();
                        }
                        if (sqlReader["PhoneNum"] != DBNull.Value)
                        {
                            this.PhoneNum = sqlReader["PhoneNum"].ToString();
                        }
                        if (sqlReader["LineNum"] != DBNull.Value)
                        {
                            this.LineNum = sqlReader["LineNum"].ToString();
                        }
                        if (sqlReader["Status"] != DBNull.Value)
                        {
                            this.Status = sqlReader["Status"].ToString();
                        }
                        if (sqlReader["AddedDate"] != DBNull.Value)
                        {
                            // The date goes through its default string form and is parsed back in
                            // the current culture. That form has no milliseconds, so fractional
                            // seconds are dropped.
                            this.AddedDate = Convert.ToDateTime(sqlReader["AddedDate"].ToString());
                        }

                        // A new object is added per row so that list items do not share this
                        // scratch instance.
                        callerIDList.Add(new CallerID
                        {
                            ID =  this.ID,
                            CustomerID = this.CustomerID,
                            Name = this.Name,
                            PhoneNum = this.PhoneNum,
                            LineNum = this.LineNum,
                            Status = this.Status,
                            AddedDate = this.AddedDate
                        });
                    }
                    // isSuccess becomes true only after every row has been read, so an exception
                    // part-way through leaves it false while the list keeps the rows added so far.
                    isSuccess = true;
                    sqlReader.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message
                        , "Error : GetCallerIDInfo"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);

                isSuccess = false;
            }
            finally
            {
                db.DbClose();
            }

            return isSuccess;
        }
        /// <summary>
        /// Inserts a CallerID row containing only the fields that are set, then looks the row up
        /// again to store its generated ID in this instance. It returns true only if the insert
        /// affected a row and the lookup found at least one match.
        /// </summary>
        public Boolean AddCallerIDToDB()
        {
            Boolean isSuccess = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    #region ADD

                    string queryStr = "INSERT INTO CallerID (";

                    // Each set field adds ", Column", except CustomerID, which has no leading
                    // comma. Whenever CustomerID is unset, the list therefore starts with a stray
                    // comma that the Replace below removes.
                    if (this.CustomerID != null)
                    {
                        queryStr += "CustomerID";
                    }
                    if (this.Name != null)
                    {
                        queryStr += ", Name";
                    }
                    if (this.PhoneNum != null)
                    {
                        queryStr += ", PhoneNum";
                    }
                    if (this.LineNum != null)
                    {
                        queryStr += ", LineNum";
                    }
                    if (this.Status != null)
                    {
                        queryStr += ", Status";
                    }
                    // MinValue marks an unset date, so AddedDate is omitted and the column is left
                    // to the server's default.
                    if (this.AddedDate != Convert.ToDateTime(null))
                    {
                        queryStr += ", AddedDate";
                    }

                    queryStr += " ) VALUES ( ";

                    if (this.CustomerID != null)
                    {
                        queryStr += "@CustomerID";
                    }
                    if (this.Name != null)
                    {
                        queryStr += ", @Name";
                    }
                    if (this.PhoneNum != null)
                    {
                        queryStr += ", @PhoneNum";
                    }
                    if (this.LineNum != null)
                    {
                        queryStr += ", @LineNum";
                    }
                    if (this.Status != null)
                    {
                        queryStr += ", @Status";
                    }
                    if (this.AddedDate != Convert.ToDateTime(null))
                    {
                        queryStr += ", @AddedDate";
                    }
                    queryStr += ")";
                    // For example, with only Name and PhoneNum set, "INSERT INTO CallerID (, Name,
                    // PhoneNum ) VALUES ( , @Name, @PhoneNum)" becomes "INSERT INTO CallerID
                    // (Name, PhoneNum ) VALUES ( @Name, @PhoneNum)". If no field is set, both
                    // lists stay empty and the server rejects the statement, which lands in the
                    // catch block.
                    queryStr = queryStr.Replace("(, ", "(").Replace("( , ", "( ");

                    SqlCommand insertCommand = new SqlCommand(queryStr, db.conn);
                    if (this.CustomerID != null)
                    {
                        insertCommand.Parameters.AddWithValue("@CustomerID", this.CustomerID);
                    }
                    if (this.Name != null)
                    {
                        insertCommand.Parameters.AddWithValue("@Name", this.Name);
                    }
                    if (this.PhoneNum != null)
                    {
                        insertCommand.Parameters.AddWithValue("@PhoneNum", this.PhoneNum);
                    }
                    if (this.LineNum != null)
                    {
                        insertCommand.Parameters.AddWithValue("@LineNum", this.LineNum);
                    }
                    if (this.Status != null)
                    {
                        insertCommand.Parameters.AddWithValue("@Status", this.Status);
                    }
                    if (this.AddedDate != Convert.ToDateTime(null))
                    {
                        insertCommand.Parameters.AddWithValue("@AddedDate", this.AddedDate);
                    }

                    // Returning from inside try still runs the finally block, so the connection is
                    // closed.
                    if (insertCommand.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }
                    
                    // The new row is found again by phone number and added date. Rows are read in ID
                    // order, so when several match, the newest one supplies the ID.
                    queryStr = "SELECT * FROM CallerID ";
                    // "1 = 1" lets each optional condition start with AND. When PhoneNum and
                    // AddedDate are both unset, the query matches every row, and the ID taken is
                    // the highest in the table.
                    queryStr += "WHERE 1 = 1 ";
                    if (this.PhoneNum != null)
                    {
                        queryStr += "AND PhoneNum = @PhoneNum ";
                    }
                    if (this.AddedDate != Convert.ToDateTime(null))
                    {
                        queryStr += "AND AddedDate = @AddedDate ";
                    }
                    queryStr += "ORDER BY ID";
                    
                    SqlCommand selectCommand = new SqlCommand(queryStr, db.conn);
                    if (this.PhoneNum != null)
                    {
                        selectCommand.Parameters.AddWithValue("@PhoneNum", this.PhoneNum);
                    }
                    if (this.AddedDate != Convert.ToDateTime(null))
                    {
                        selectCommand.Parameters.AddWithValue("@AddedDate", this.AddedDate);
                    }

                    // The SELECT is executed once here without using its result. The reader on the
                    // next line runs it again to obtain the rows.
                    selectCommand.ExecuteNonQuery();
                    SqlDataReader sqlReader = selectCommand.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        this.ID = Convert.ToInt64(sqlReader["ID"]);
                        // The loop keeps the last ID read. Because rows are ordered by ID, this is
                        // the largest matching ID.
                        isSuccess = true;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                isSuccess = false;
                MessageBox.Show(ex.Message
                        , "Error : AddCallerIDToDB",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                db.DbClose();
            }

            return isSuccess;
        }
        /// <summary>
        /// Updates the row whose ID equals this.ID. Only non-null strings and a set AddedDate are
        /// written, so a column cannot be cleared to NULL through this method. It returns false
        /// when no row has that ID, when the connection fails, or on error.
        /// </summary>
        public Boolean UpdateCallerIDToDB()
        {
            Boolean isSuccess = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    #region Update

                    string queryStr = "UPDATE CallerID ";
                    queryStr += "SET ";

                    // As with insert, only CustomerID lacks a leading comma, so the SET list may
                    // begin with ", " and is repaired below.
                    if (this.CustomerID != null)
                    {
                        queryStr += "CustomerID = @CustomerID ";
                    }
                    if (this.Name != null)
                    {
                        queryStr += ", Name = @Name ";
                    }
                    if (this.PhoneNum != null)
                    {
                        queryStr += ", PhoneNum = @PhoneNum ";
                    }
                    if (this.LineNum != null)
                    {
                        queryStr += ", LineNum = @LineNum ";
                    }
                    if (this.Status != null)
                    {
                        queryStr += ", Status = @Status ";
                    }
                    if (this.AddedDate != Convert.ToDateTime(null))
                    {
                        queryStr += ", AddedDate = @AddedDate ";
                    }
                    // For example, with CustomerID unset and Name set, "SET , Name = @Name "
                    // becomes "SET Name = @Name ". If every field is unset, "SET WHERE ..." is
                    // left, and the server rejects it.
                    queryStr = queryStr.Replace("SET , ", "SET ");
                    queryStr += "WHERE ID = @ID";

                    SqlCommand updateCommand = new SqlCommand(queryStr, db.conn);
                    if (this.CustomerID != null)
                    {
                        updateCommand.Parameters.AddWithValue("@CustomerID", this.CustomerID);
                    }
                    if (this.Name != null)
                    {
                        updateCommand.Parameters.AddWithValue("@Name", this.Name);
                    }
                    if (this.PhoneNum != null)
                    {
                        updateCommand.Parameters.AddWithValue("@PhoneNum", this.PhoneNum);
                    }
                    if (this.LineNum != null)
                    {
                        updateCommand.Parameters.AddWithValue("@LineNum", this.LineNum);
                    }
                    if (this.Status != null)
                    {
                        updateCommand.Parameters.AddWithValue("@Status", this.Status);
                    }
                    if (this.AddedDate != Convert.ToDateTime(null))
                    {
                        updateCommand.Parameters.AddWithValue("@AddedDate", this.AddedDate);
                    }
                    // @ID is always bound because the WHERE clause always uses it.
                    updateCommand.Parameters.AddWithValue("@ID", this.ID);
                    // Zero affected rows means no row has this ID, and the method reports false.
                    if (updateCommand.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }

                    isSuccess = true;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message
                        , "Error : UpdateCallerIDToDB"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);

                isSuccess = false;
            }
            finally
            {
                db.DbClose();
            }

            return isSuccess;
        }
        /// <summary>
        /// Deletes the row whose ID equals this.ID. It returns true once DbCommand returns without
        /// throwing, without checking whether a row matched.
        /// </summary>
        public Boolean DeleteCallerIDToDB()
        {
            Boolean isSuccess = false;
            DB db = new DB();

            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    #region Delete
                    string queryStr = "DELETE FROM CallerID ";
                    // The ID is written into the statement as digits. For example, ID 7 gives
                    // "DELETE FROM CallerID WHERE ID = 7".
                    queryStr += "WHERE ID = " + this.ID;
                    db.DbCommand(queryStr);

                    isSuccess = true;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message
                        , "Error : DeleteCallerIDToDB"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
                isSuccess = false;
            }
            finally
            {
                db.DbClose();
            }

            return isSuccess;
        }
        /// <summary>
        /// Defines the CallerID table as a column list passed to DBManager.CreateTableInDB. It
        /// returns false if that call reports failure or throws, and shows the column text with the
        /// error.
        /// </summary>
        public static Boolean CreateTable()
        {
            string queryStr = string.Empty;
            try
            {
                queryStr = "ID bigint IDENTITY(1,1)  ";
                queryStr += ", CustomerID bigint ";
                queryStr += ", PhoneNum nvarchar(20) ";
                queryStr += ", Name nvarchar(100) ";
                // Only two characters fit in LineNum and ten in Status. SQL Server rejects longer
                // values, so inserts and updates with them fail.
                queryStr += ", LineNum nvarchar(2) ";
                queryStr += ", Status nvarchar(10) ";
                queryStr += ", AddedDate datetime ";
                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("CallerID", queryStr))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + queryStr
                        , "Error : CreateTable (CallerID)"
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only constructs a DBManager and reports true unless that throws. queryStr stays empty,
        /// so the error message carries just the exception text.
        /// </summary>
        public static Boolean UpdateTable()
        {
            string queryStr = string.Empty;
            try
            {
                new DBManager();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + queryStr
                        , "Error : CreateTable "
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            return true;
        }

    }
}
