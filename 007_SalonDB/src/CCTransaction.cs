/*
 * Describes one card terminal transaction and creates the table that holds such records. The
 * properties only carry a row's values. CreateTable is static and needs no instance: it joins the
 * column definitions into one string and passes it, with the name CCTransactions, to
 * DBManager.CreateTableInDB. It returns true only when that call succeeds and nothing throws.
 */
using System;
using System.Windows;

namespace SalonDB
{
    /// <summary>
    /// One card terminal transaction, with the fields mirroring the columns of the CCTransactions
    /// table that the card payment, void and batch windows write and read.
    /// </summary>
    public class CCTransaction
    {
        public int ID { get; set; }
        public DateTime TrDate { get; set; }
        public decimal Amount { get; set; }
        public string Name { get; set; }
        public string BogusNum { get; set; }
        public string ExpDate { get; set; }
        public string AuthCode { get; set; }
        public string RefNum { get; set; }
        public string Message { get; set; }
        public string Comment { get; set; }
        public int Kinds { get; set; }
        /// <summary>
        /// CreateTable names this column InvoiceNos.
        /// </summary>
        public string InvoiceNo { get; set; }
        public decimal Tip { get; set; }
        public int Status { get; set; }
        public string NameOnCard { get; set; }
        public string CardType { get; set; }
        public string BatchNum { get; set; }
        public decimal Zeropay { get; set; }
        public string AID { get; set; }
        public string TC { get; set; }
        public string EntryMode { get; set; }
        /// <summary>
        /// CreateTable makes no column for StrExt1 or StrExt2.
        /// </summary>
        public string StrExt1 { get; set; }
        public string StrExt2 { get; set; }

        public static bool CreateTable()
        {
            string strFields = string.Empty;

            try
            {
                // IDENTITY(1,1) has the server number rows 1, 2, 3 and onward, so the database
                // assigns ID.
                strFields = "ID int IDENTITY(1,1)  ";
                strFields += ", TrDate datetime ";
                // Amount, Tip and Zeropay use decimal(18, 2), matching the decimal properties to
                // two places.
                strFields += ", Amount decimal(18, 2) ";
                strFields += ", Name nvarchar(100) ";
                strFields += ", BogusNum nvarchar(50) ";
                strFields += ", ExpDate nvarchar(10) ";
                strFields += ", AuthCode nvarchar(50) ";
                strFields += ", RefNum nvarchar(50) ";
                strFields += ", Message nvarchar(250) ";
                strFields += ", Comment nvarchar(250) ";
                strFields += ", Kinds int ";
                strFields += ", InvoiceNos nvarchar(250) ";
                strFields += ", Tip decimal(18, 2) ";
                strFields += ", Status int ";
                strFields += ", NameOnCard nvarchar(100) ";
                strFields += ", CardType nvarchar(50) ";
                strFields += ", BatchNum nvarchar(50) ";
                strFields += ", Zeropay decimal(18, 2) ";
                strFields += ", AID nvarchar(50) ";
                strFields += ", TC nvarchar(50) ";
                strFields += ", EntryMode nvarchar(50) ";

                DBManager d1 = new DBManager();
                // A false from CreateTableInDB is passed on with no message here; only an
                // exception shows the error box.
                if (d1.CreateTableInDB("CCTransactions", strFields) == false)
                    return false;
            }
            catch (Exception E)
            {
                // The column text is shown under the error so a bad definition can be spotted.
                MyMessageBox.Show(E.Message + "\n\n" + strFields,
                        "Error : CreateTable (CCTransaction)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }
    }
}
