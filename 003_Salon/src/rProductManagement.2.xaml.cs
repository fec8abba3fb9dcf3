/*
 * Lists every product with its current stock, reorder level and price, and totals how many units
 * were sold in a chosen period. getProductsFromDB fills the shared reports collection from each
 * service's latest inventory row. It then appends Product-type services that have no inventory
 * row, with a stock of 0. Loading the window raises the month button once, so the grid opens with
 * month-to-date sales in Column08. The reorder toggle filters reports in place or reloads it,
 * print sends the rows to the receipt printer, and a double-click opens the history window for one
 * row.
 */
namespace Salon
{
  using System;
  using System.Collections.Generic;
  using System.Data;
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
  using System.Windows.Input;


  public partial class rProductManagement : Window
  {
    public Pos pos;

    public int FromScreen { set; get; }

    /// <summary>
    /// Every method edits this one instance in place with Clear and Add rather than replacing it,
    /// so anything holding it through Reports sees the changes.
    /// </summary>
    private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
    public ObservableCollection<ReportTemplate> Reports
    {
      get { return reports; }
      set { reports = value; }
    }

    public rProductManagement()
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
      getProductsFromDB();
      btnMonth.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
    }

    /// <summary>
    /// Period bounds set by btnDuration_Click; an unrecognized button name leaves the previous
    /// values in place.
    /// </summary>
    private DateTime dtFrom;
    private DateTime dtTo;

    /// <summary>
    /// If any conversion throws, the catch shows the message and the rows added before the failure
    /// stay in reports.
    /// </summary>
    private void getProductsFromDB()
    {
      try
      {

        SqlConnection dbConnect = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);


        // The correlated subquery keeps only the row with the highest inventory_id for each
        // service, so Qty_After is the stock after the latest transaction; services with no
        // inventory row drop out of this inner join.
        SqlCommand cmd = new SqlCommand(" select * from services s inner join " +
                                 " (select * from product_inventory as a where inventory_id =  " +
                                                " ( select max(inventory_id) from product_inventory as b  " +
                                                "where a.service_id = b.service_id ) " +
                                   " ) pi " +
                                 "on pi.service_id = s.service_id " +
                               " inner join categories as c " +
                                 "on s.service_category_id = c.category_id " +
                               " order by c.category_name asc, s.service_name asc", dbConnect);
        cmd.CommandType = CommandType.Text;


        SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
        DataSet ds = new DataSet();
        dataAdapter.Fill(ds);


        reports.Clear();
        if (ds.Tables[0].Rows.Count > 0)
        {
          foreach (DataRow dr in ds.Tables[0].Rows)
          {
            ReportTemplate rpt = new ReportTemplate();

            // Columns are 01 name, 02 product code, 03 reorder level, 04 current stock, 05 price
            // as currency text, 06 category, 07 service id (the key the other methods match on),
            // 08 quantity of that latest transaction until a period button overwrites it.
            rpt.Column01 = System.Convert.ToString(dr["Service_Name"]) ?? "";
            rpt.Column02 = System.Convert.ToString(dr["Product_Code"]) ?? "";
            rpt.Column03 = System.Convert.ToString(dr["Reorder_Level"]) ?? "";
            rpt.Column04 = System.Convert.ToString(dr["Qty_After"]) ?? "";
            rpt.Column05 = System.Convert.ToDecimal(dr["Service_Price"]).ToString("C") ?? "";
            rpt.Column06 = System.Convert.ToString(dr["Category_Name"]) ?? "";
            rpt.Column07 = System.Convert.ToString(dr["Service_ID"]) ?? "";
            rpt.Column08 = System.Convert.ToString(dr["Qty_Transaction"]) ?? "";
            reports.Add(rpt);
          }
        }

        // A service whose id is not yet in Column07 had no inventory row, so it is appended with
        // stock "0"; these rows follow the first pass, so the category order holds only within
        // each pass.
        SqlCommand cmd2 = new SqlCommand(" select * from services s inner join " +
                               " categories as c " +
                                 "on s.service_category_id = c.category_id and s.service_type = 'Product' " + 
                               " order by c.category_name asc, s.service_name asc", dbConnect);
        cmd2.CommandType = CommandType.Text;


        SqlDataAdapter dataAdapter2 = new SqlDataAdapter(cmd2);
        DataSet ds2 = new DataSet();
        dataAdapter2.Fill(ds2);

        if (ds2.Tables[0].Rows.Count > 0)
        {
          foreach (DataRow dr in ds2.Tables[0].Rows)
          {
            if (reports.Where(p => p.Column07 == Convert.ToString(dr["Service_ID"])).Count() < 1)
            {
              ReportTemplate rpt = new ReportTemplate();

              rpt.Column01 = System.Convert.ToString(dr["Service_Name"]) ?? "";
              rpt.Column02 = System.Convert.ToString(dr["Product_Code"]) ?? "";
              rpt.Column03 = System.Convert.ToString(dr["Reorder_Level"]) ?? "";
              rpt.Column04 = "0";
              rpt.Column05 = System.Convert.ToDecimal(dr["Service_Price"]).ToString("C") ?? "";
              rpt.Column06 = System.Convert.ToString(dr["Category_Name"]) ?? "";
              rpt.Column07 = System.Convert.ToString(dr["Service_ID"]) ?? "";
              reports.Add(rpt);
            }
          }
        }

        dbConnect.Close();

      }
      catch (Exception ex)
      {
        MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
      }
    }

    private void btnPrint_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        string tmpPrinterName = Global.ReceiptPrinterName;

        // EPSON RECEIPT FORMAT
        string printString = "";
        printString = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + "Product Summary \n";
        // Each row is a space, the name cut or padded to 13 plus a space, three spaces, then
        // reorder level, stock and price right-aligned in 4, 8 and 10, giving 40 characters.
        // PadLeft never cuts, so a longer value widens its row.
        printString += EscPrinterHelper.escClear + "     Name      R. Level    Qty    U.Price\n";
        printString += "==========================================\n";
        string tmpPrint = "";

        for (int i = 0; i < reports.Count; i++)
        {
          tmpPrint = " ";

          if (reports[i].Column01.Length > 13)
          {
            tmpPrint += reports[i].Column01.Substring(0, 13) + " ";
          }
          else
          {
            tmpPrint += reports[i].Column01.PadRight(13) + " ";
          }
          tmpPrint += "   ";

          tmpPrint += reports[i].Column03.PadLeft(4);
          tmpPrint += reports[i].Column04.PadLeft(8);
          tmpPrint += reports[i].Column05.PadLeft(10);

          printString += tmpPrint + "\n";
        }// for

        printString += "\n";
        printString += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
        printString += "\n";
        printString += "\n\n\n";
        printString += EscPrinterHelper.escCutPaperAfterFeed;
        printString += "\n\n\n";

        EscPrinterHelper.PrintString(tmpPrinterName, printString);
      }
      catch (Exception ex)
      {
        MessageBox.Show("Product Management() : " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// Keeps rows whose reorder level is at or above the stock: reorder 5 with stock 5 stays, and
    /// with stock 6 it is dropped. Both columns must hold Int16 whole numbers or the conversion
    /// throws, and nothing here catches it. Matches are collected first and then copied back,
    /// because changing reports while foreach enumerates it would throw.
    /// </summary>
    private void showReorderOnly()
    {
      List<ReportTemplate> lst = new List<ReportTemplate>();
      foreach (ReportTemplate rpt in reports)
      {
        short reorderQty = System.Convert.ToInt16(rpt.Column03);
        int qty = System.Convert.ToInt16(rpt.Column04);
        if (reorderQty >= qty)
        {
          lst.Add(rpt);
        }
      }

      reports.Clear();
      foreach (ReportTemplate rpt in lst)
      {
        reports.Add(rpt);
      }
    }

    private void dgBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }

    private void dgBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      try
      {
        ReportTemplate selectedReport = (ReportTemplate)dgBox.SelectedItem;
        if (selectedReport == null)
        {
          return;
        }

        // The details window reads ServiceID and ServiceName when it loads, so they are set before
        // ShowDialog, which blocks until it closes; Column07 must parse as an Int32.
        rProductManagementDetails dialogWindow = new rProductManagementDetails();
        dialogWindow.pos = this.pos;
          dialogWindow.ServiceID = Convert.ToInt32(selectedReport.Column07);
          dialogWindow.ServiceName = Convert.ToString(selectedReport.Column01);
        dialogWindow.ShowDialog();

      }
      catch (Exception err)
      {
        MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : dgBox_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private void btnReorderOnly_Click(object sender, RoutedEventArgs e)
    {
      // The label text doubles as the toggle state: while it contains "Reorder" the filter is
      // applied, otherwise all rows are reloaded.
      if (lblReorder.Content.ToString().Contains("Reorder"))
      {
        showReorderOnly();

        lblReorder.Content = "Show All";
      }
      else
      {
        // Reloading puts back the latest-transaction quantities, so the month button is raised
        // again and the period returns to month-to-date.
        getProductsFromDB();
        btnMonth.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        lblReorder.Content = "Show Reorder Only";
      }
    }

    private void btnDuration_Click(object sender, RoutedEventArgs e)
    {
      DateTime dtTemp = System.DateTime.Now;

      // dtTemp is today at midnight; every period ends at today 23:59:59.
      dtTemp = new DateTime(dtTemp.Year, dtTemp.Month, dtTemp.Day, 0, 0, 0);
      switch (((Button)sender).Name)
      {
        // Sunday is day 0, so the week starts on the latest Sunday: on a Wednesday DayOfWeek is 3
        // and dtFrom is three days back.
        case "btnWeek":
          // The DayOfWeek enumeration.
          dtFrom = System.DateTime.Today.AddDays(-(int)System.DateTime.Today.DayOfWeek);
          dtTo = dtTemp.AddHours(23).AddMinutes(59).AddSeconds(59);
          break;
        case "btnMonth":
          dtFrom = new DateTime(dtTemp.Year, dtTemp.Month, 1);
          dtTo = dtTemp.AddHours(23).AddMinutes(59).AddSeconds(59);
          break;
        // For March 15 this goes back 2 months to January 15, then 14 days to January 1.
        case "btnYear":
          // day of the year on YYYY-01-01.
          dtFrom = dtTemp.AddMonths((dtTemp.Month - 1) * -1).AddDays((dtTemp.Day - 1) * -1);
          dtTo = dtTemp.AddHours(23).AddMinutes(59).AddSeconds(59);
          break;
      }

      // Column08 is zeroed first because it still holds the latest-transaction quantity or an
      // earlier period's totals, and the loop below only adds to it.
      foreach (ReportTemplate rpt in reports)
      {
        rpt.Column08 = "0";
      }
      dgBox.Items.Refresh();

      SqlConnection dbConnect = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);

      // Only tr_type 1 is summed, the code the history window labels Sales(-); BETWEEN includes
      // both ends.
      SqlCommand cmd = new SqlCommand("select * from product_inventory where ( tr_date between @dtFrom and @dtTo )  and tr_type = 1", dbConnect);
      cmd.CommandType = CommandType.Text;
      cmd.Parameters.AddWithValue("@dtFrom", dtFrom);
      cmd.Parameters.AddWithValue("@dtTo", dtTo);

      SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
      DataSet ds = new DataSet();
      dataAdapter.Fill(ds);

      if (ds.Tables[0].Rows.Count > 0)
      {
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
          // Each transaction is added to the row with the same service id, so quantities 2 and 3
          // give "5". Services not in reports, such as rows removed by the reorder filter, are
          // skipped.
          var m1 = reports.Where(x => x.Column07 == Convert.ToString(dr["Service_ID"])).FirstOrDefault();
          if (m1 != null)
          {
            m1.Column08 = (Convert.ToInt16(m1.Column08) + Convert.ToInt16(dr["Qty_Transaction"])).ToString();
            dgBox.Items.Refresh();
          }
        }
      }
    }
  }


}
