/*
 * Stores held sales in SQL Server as a header row in InvoiceHold plus its lines, which are loaded
 * through InvoiceHoldDetail. GetInvoiceHoldInfo reads all matching headers, closes that
 * connection, and then fetches each hold's lines. Insert, update and delete act on the header row
 * only and share AddParameters, which writes unset values as NULL; reading turns NULL back into
 * the same unset values. Each call opens its own connection, closes it in finally, and reports
 * errors through MyMessageBox before returning false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Data.SqlClient;

namespace SalonDB
{
    /// <summary>
    /// A held sale: the header row of the InvoiceHold table, with its lines in
    /// InvoiceHoldDetailList (rows of InvoiceHoldDetail with InvoiceHoldId = Id).
    /// </summary>
    public class InvoiceHold
    {
        /// <summary>
        /// 0 on a new object until AddInvoiceHoldToDB sets it from the identity column. It is the
        /// key for update, delete and the lookup of the hold's lines.
        /// </summary>
        public Int64 Id { get; set; }
        public Int32 CustomerId { get; set; }
        public String CustomerName { get; set; }
        public Int32 EmployeeId { get; set; }
        public String EmployeeName { get; set; }
        public Double Balance { get; set; }
        public Double Tax { get; set; }
        public Double Total { get; set; }
        public Double Discount { get; set; }
        /// <summary>
        /// DateTime.MinValue means not set: it is written as NULL, and a NULL column is read back
        /// as MinValue, so an unset time survives a save and reload.
        /// </summary>
        public DateTime HoldTime { get; set; }
        public DateTime PaidTime { get; set; }
        /// <summary>
        /// The column is nvarchar(10), so a longer status does not fit in the table.
        /// </summary>
        public String Status { get; set; }
        public String Subject { get; set; }
        public String Memo { get; set; }
        /// <summary>
        /// Starts empty, and only GetInvoiceHoldInfo fills it; none of the write methods here store
        /// its lines.
        /// </summary>
        public ObservableCollection<InvoiceHoldDetail> InvoiceHoldDetailList { get; set; } = new ObservableCollection<InvoiceHoldDetail>();

        /// <summary>
        /// Fills invoiceHoldList from the InvoiceHold table, with each hold's lines; queryWhere is
        /// appended to the SELECT as given, e.g. "WHERE Status = 'Hold'".
        /// </summary>
        public Boolean GetInvoiceHoldInfo(List<InvoiceHold> invoiceHoldList, String queryWhere = "")
        {
            // Cleared before connecting, so a failed load never returns stale holds.
            invoiceHoldList.Clear();
            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();
                    // queryWhere becomes part of the SQL text exactly as given: an empty string
                    // returns every hold, and any other value must be valid SQL after the table
                    // name.
                    conn.DbCommand("SELECT * FROM InvoiceHold " + queryWhere);
                    SqlDataReader dataReader = conn.DbExecuteReader();
                    while (dataReader.Read())
                    {
                        InvoiceHold hold = new InvoiceHold();
                        // Id is read without a NULL check. Each other column is guarded, so a NULL
                        // leaves the default: 0 for numbers, null for strings and
                        // DateTime.MinValue for times.
                        hold.Id = Convert.ToInt64(dataReader["Id"]);
                        if (dataReader["CustomerId"] != DBNull.Value) hold.CustomerId = Convert.ToInt32(dataReader["CustomerId"]);
                        if (dataReader["CustomerName"] != DBNull.Value) hold.CustomerName = dataReader["CustomerName"].ToString();
                        if (dataReader["EmployeeId"] != DBNull.Value) hold.EmployeeId = Convert.ToInt32(dataReader["EmployeeId"]);
                        if (dataReader["EmployeeName"] != DBNull.Value) hold.EmployeeName = dataReader["EmployeeName"].ToString();
                        if (dataReader["Balance"] != DBNull.Value) hold.Balance = Convert.ToDouble(dataReader["Balance"]);
                        if (dataReader["Tax"] != DBNull.Value) hold.Tax = Convert.ToDouble(dataReader["Tax"]);
                        if (dataReader["Total"] != DBNull.Value) hold.Total = Convert.ToDouble(dataReader["Total"]);
                        if (dataReader["Discount"] != DBNull.Value) hold.Discount = Convert.ToDouble(dataReader["Discount"]);
                        if (dataReader["HoldTime"] != DBNull.Value) hold.HoldTime = Convert.ToDateTime(dataReader["HoldTime"]);
                        if (dataReader["PaidTime"] != DBNull.Value) hold.PaidTime = Convert.ToDateTime(dataReader["PaidTime"]);
                        if (dataReader["Status"] != DBNull.Value) hold.Status = dataReader["Status"].ToString();
                        if (dataReader["Subject"] != DBNull.Value) hold.Subject = dataReader["Subject"].ToString();
                        if (dataReader["Memo"] != DBNull.Value) hold.Memo = dataReader["Memo"].ToString();
                        invoiceHoldList.Add(hold);
                    }
                    dataReader.Close();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : GetInvoiceHoldInfo",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                // The list keeps the holds read before the error, without their lines.
                return false;
            }
            finally
            {
                conn.DbClose();
            }

            // Runs after the header connection is closed. If DbConnect failed above, the list is
            // empty, this loop does nothing, and the method returns true. The first hold whose
            // lines fail to load stops the loop with false, and the holds after it are left
            // without lines.
            foreach (InvoiceHold hold in invoiceHoldList)
            {
                if (!new InvoiceHoldDetail().GetInvoiceHoldDetailInfo(hold.InvoiceHoldDetailList, hold.Id))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Inserts this hold and sets Id to the new row's identity.
        /// </summary>
        public Boolean AddInvoiceHoldToDB()
        {
            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();
                    String query = "INSERT INTO InvoiceHold (CustomerId, CustomerName, EmployeeId, EmployeeName, Balance, Tax, Total, Discount, HoldTime, PaidTime, Status, Subject, Memo) ";
                    // OUTPUT INSERTED.Id returns the new identity from the INSERT itself, and
                    // ExecuteScalar reads it as the first column of the first row.
                    query += "OUTPUT INSERTED.Id ";
                    query += "VALUES (@CustomerId, @CustomerName, @EmployeeId, @EmployeeName, @Balance, @Tax, @Total, @Discount, @HoldTime, @PaidTime, @Status, @Subject, @Memo)";
                    SqlCommand cmd = new SqlCommand(query, conn.conn);
                    AddParameters(cmd);
                    // Only the header is saved; InvoiceHoldDetailList is not written here.
                    Id = Convert.ToInt64(cmd.ExecuteScalar());
                    return true;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AddInvoiceHoldToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                conn.DbClose();
            }
            // Reached when DbConnect fails or after an error has been shown.
            return false;
        }

        public Boolean UpdateInvoiceHoldToDB()
        {
            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();
                    String query = "UPDATE InvoiceHold SET CustomerId = @CustomerId, CustomerName = @CustomerName";
                    query += ", EmployeeId = @EmployeeId, EmployeeName = @EmployeeName, Balance = @Balance, Tax = @Tax";
                    query += ", Total = @Total, Discount = @Discount, HoldTime = @HoldTime, PaidTime = @PaidTime";
                    query += ", Status = @Status, Subject = @Subject, Memo = @Memo WHERE Id = @Id";
                    SqlCommand cmd = new SqlCommand(query, conn.conn);
                    AddParameters(cmd);
                    // @Id is bound only here; AddParameters binds the thirteen other values. True
                    // only when a row with this Id was found.
                    cmd.Parameters.AddWithValue("@Id", Id);
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : UpdateInvoiceHoldToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                conn.DbClose();
            }
            return false;
        }

        public Boolean DeleteInvoiceHoldToDB()
        {
            DB conn = new DB();
            try
            {
                if (conn.DbConnect())
                {
                    conn.DbOpen();
                    // Removes only the header row; rows of InvoiceHoldDetail with this
                    // InvoiceHoldId are not touched by this statement. Returns false when no row
                    // has this Id.
                    SqlCommand cmd = new SqlCommand("DELETE FROM InvoiceHold WHERE Id = @Id", conn.conn);
                    cmd.Parameters.AddWithValue("@Id", Id);
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : DeleteInvoiceHoldToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                conn.DbClose();
            }
            return false;
        }

        /// <summary>
        /// Unset strings and times (null, DateTime.MinValue) are stored as NULL.
        /// </summary>
        private void AddParameters(SqlCommand cmd)
        {
            // Used by both the insert and the update, so its parameter names must match both
            // statements. Numbers are always sent, so an unset 0 is stored as 0, not NULL.
            cmd.Parameters.AddWithValue("@CustomerId", CustomerId);
            cmd.Parameters.AddWithValue("@CustomerName", (object)CustomerName ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@EmployeeId", EmployeeId);
            cmd.Parameters.AddWithValue("@EmployeeName", (object)EmployeeName ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@Balance", Balance);
            cmd.Parameters.AddWithValue("@Tax", Tax);
            cmd.Parameters.AddWithValue("@Total", Total);
            cmd.Parameters.AddWithValue("@Discount", Discount);
            // Besides marking an unset time, this keeps DateTime.MinValue out of the datetime
            // column, whose range starts in the year 1753.
            cmd.Parameters.AddWithValue("@HoldTime", HoldTime == DateTime.MinValue ? (object)DBNull.Value : HoldTime);
            cmd.Parameters.AddWithValue("@PaidTime", PaidTime == DateTime.MinValue ? (object)DBNull.Value : PaidTime);
            cmd.Parameters.AddWithValue("@Status", (object)Status ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@Subject", (object)Subject ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@Memo", (object)Memo ?? DBNull.Value);
        }

        public static Boolean CreateTable()
        {
            String query = String.Empty;
            try
            {
                // Id bigint IDENTITY(1,1) matches the Int64 Id and numbers rows from 1. The money
                // columns are decimal(18,2) and keep two decimal places.
                query = "Id bigint IDENTITY(1,1)  ";
                query += ", CustomerId int ";
                query += ", CustomerName nvarchar(250) ";
                query += ", EmployeeId int ";
                query += ", EmployeeName nvarchar(250) ";
                query += ", Balance decimal(18,2) ";
                query += ", Tax decimal(18,2) ";
                query += ", Total decimal(18,2) ";
                query += ", Discount decimal(18,2) ";
                query += ", HoldTime datetime ";
                query += ", PaidTime datetime ";
                query += ", Status nvarchar(10) ";
                query += ", Subject nvarchar(250) ";
                query += ", Memo nvarchar(max) ";

                DBManager dbManager = new DBManager();
                if (!dbManager.CreateTableInDB("InvoiceHold", query))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The column list is shown with the error message, so a failing definition can be
                // read as sent.
                MyMessageBox.Show(ex.Message + "\n\n" + query, "Error : CreateTable (InvoiceHold)",
                MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
    }
}
