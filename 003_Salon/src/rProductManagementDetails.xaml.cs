/*
 * Shows the inventory history of one product and can print it on the receipt printer. On load the
 * product name goes to the label, and getInventoryHistoryFromDB fills the shared reports
 * collection from the ProductInventory model. getTrsactionType turns each transaction code into a
 * text label.
 */
namespace Salon
{
  using System;
  using System.Collections.Generic;
  using System.Data.SqlClient;
  using System.Linq;
  using System.Windows;
  using Microsoft.VisualBasic;
  using SalonDB;
  using System.Printing;
  using System.Windows.Controls;
  using CrystalDecisions.Shared;
  using CrystalDecisions.CrystalReports.Engine;
  using System.Collections.ObjectModel;

  public partial class rProductManagementDetails : Window
  {
    public Pos pos;

    public int ServiceID { set; get; }
    public string ServiceName { set; get; }

    private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
    public ObservableCollection<ReportTemplate> Reports
    {
      get { return reports; }
      set { reports = value; }
    }

    public rProductManagementDetails()
    {
      this.InitializeComponent();
      Util.FullScreen(this);
    }

    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }


    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Set before the rows load, so the name shows even when the product has no history.
      this.lblItemName.Content = this.ServiceName;
      getInventoryHistoryFromDB();
    }

    private void getInventoryHistoryFromDB()
    {
      try
      {
        SalonDB.Model.ProductInventory model = new SalonDB.Model.ProductInventory();
        List<SalonDB.Model.ProductInventory> inventoryRows = new List<SalonDB.Model.ProductInventory>();
        // Fills inventoryRows with the inventory rows for this ServiceID; ServiceID and ServiceName must be
        // set before the window loads.
        model.GetInventoryInfo(inventoryRows, this.ServiceID);

        // With no rows the method returns before Clear, leaving the grid as it was; the same holds
        // when the model call throws, after the message is shown.
        if (inventoryRows.Count() <= 0)
        {
          return;
        }


        reports.Clear();
        foreach (SalonDB.Model.ProductInventory item in inventoryRows)
        {
          ReportTemplate rpt = new ReportTemplate();

          // Columns are 01 date text, 02 type label, 03 stock before, 04 transaction quantity, 05
          // stock after.
          rpt.Column01 = item.Tr_date ?? "";
          rpt.Column02 = this.getTrsactionType(item.Tr_type) ?? "";
          rpt.Column03 = item.Qty_before.ToString() ?? "";
          rpt.Column04 = item.Qty_transaction.ToString() ?? "";
          rpt.Column05 = item.Qty_after.ToString() ?? "";
          reports.Add(rpt);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// The sign in each label shows whether stock goes down (1, 20, 21) or up (10, 11, 12). Code 22
    /// and any unknown code give an empty string, never null.
    /// </summary>
    private String getTrsactionType(int parTrType)
    {
      string retString = "";

      try
      {
        switch (parTrType)
        {
          case 1:
            retString = "Sales(-)";
            break;
          case 10:
            retString = "Receiving(PO+)";
            break;
          case 11:
            retString = "Adjustment(+)";
            break;
          case 12:
            retString = "Return(+)";
            break;
          case 20:
            retString = "Shortage(-)";
            break;
          case 21:
            retString = "Adjustment(-)";
            break;
          case 22:
            retString = "";
            break;
          default:
            retString = "";
            break;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("getTrsactionType() : " + ex.Message.ToString());
      }

      return retString;
    }

    private void btnPrint_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        string printerName = Global.ReceiptPrinterName;

        // EPSON RECEIPT FORMAT
        string printString = "";
        // The receipt has a centered large title, a column header and a rule, one line per history
        // row, and line feeds around the paper-cut command.
        printString = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Inventory History \n";
        printString += EscPrinterHelper.escClear + " Date       Type        Before   Qty After\n";
        printString += "==========================================\n";
        string printLine = "";

        for (int i = 0; i < reports.Count; i++)
        {
          printLine = " ";

          // The date is cut or padded to 10 characters and the type to 12; the three quantities
          // are right-aligned in 6, so a row is 42 characters wide.
          if (reports[i].Column01.Length > 10)
          {
            printLine += reports[i].Column01.Substring(0, 10) + " ";
          }
          else
          {
            printLine += reports[i].Column01.PadRight(10) + " ";
          }

          if (reports[i].Column02.Length > 12)
          {
            printLine += reports[i].Column02.Substring(0, 12);
          }
          else
          {
            printLine += reports[i].Column02.PadRight(12);
          }
          // PadLeft never cuts, so a quantity wider than 6 characters pushes the row past 42. A
          // date text longer than 10 characters, such as one with a time part, keeps only its
          // first 10.
          printLine += reports[i].Column03.PadLeft(6);
          printLine += reports[i].Column04.PadLeft(6);
          printLine += reports[i].Column05.PadLeft(6);

          printString += printLine + "\n";
        }// for

        printString += "\n";
        printString += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
        printString += "\n";
        printString += "\n\n\n";
        printString += EscPrinterHelper.escCutPaperAfterFeed;
        printString += "\n\n\n";

        // The whole string, control codes included, goes to the printer named in
        // Global.ReceiptPrinterName; any failure is shown in a message box.
        EscPrinterHelper.PrintString(printerName, printString);
      }
      catch (Exception ex)
      {
        MessageBox.Show("SalesSummary-btnThermal() : btnPrint_Click() : " + ex.Message.ToString());
      }
    }
  }


}
