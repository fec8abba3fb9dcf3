using System;
using System.Windows;

namespace SalonDB {
  /// <summary>
  /// One card terminal answer, a row of the CCTransactions table that the card payment dialogs
  /// write: the sale's amount, card and approval data, and the tip added later.
  /// </summary>
  public class CCTransaction {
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
    public string StrExt1 { get; set; }
    public string StrExt2 { get; set; }

    public static bool CreateTable() {
      string cmd = string.Empty;
      try {
        cmd = "ID int IDENTITY(1,1) ";
        cmd += ", TrDate datetime, Amount money, Name varchar(20), BogusNum varchar(4), ExpDate varchar(6) ";
        cmd += ", AuthCode varchar(15), RefNum varchar(5), Message varchar(20), Comment varchar(20), Kinds int ";
        cmd += ", InvoiceNos varchar(20), Tip money, Status int, NameOnCard varchar(20), CardType varchar(20) ";
        cmd += ", BatchNum varchar(10), Zeropay money, AID varchar(30), TC varchar(30), EntryMode varchar(15) ";
        DBManager DBMan = new DBManager();
        if (!DBMan.CreateTableInDB("CCTransactions", cmd)) {
          return false;
        }
      }
      catch (Exception ex) {
        MyMessageBox.Show(ex.Message + "\n\n" + cmd, "Error : CreateTable (CCTransaction)"
                        , MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
      return true;
    }
  }
}
