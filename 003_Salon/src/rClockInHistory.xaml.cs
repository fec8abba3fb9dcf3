/*
 * Shows staff clock-in and clock-out records whose clock-in time falls in a chosen range, lets the
 * user correct one record's times, and prints the list on the receipt printer. Every range change
 * (window load, the Today/Week/Month buttons, the two calendar buttons) sets dtFrom and dtTo,
 * writes them into the read-only date boxes, and then calls getClockHistoryFromDB. That method
 * clears and refills the reports collection the grid is bound to. Selecting a row copies its
 * formatted times into the In and Out boxes, and Change Time writes them back by the row's hidden
 * record id and reloads. Both print handlers read only reports and the date box texts, so they
 * print whatever the last load produced.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SalonDB;
using System.Data;
using System.Data.SqlClient;

namespace Salon
{
    /// <summary>
    /// rClockInHistory.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class rClockInHistory : Window
    {
        /// <summary>
        /// Handed to each popup keyboard window that ExcuteFocused opens.
        /// </summary>
        public Pos pos;
        public int FromScreen { get; set; }
        /// <summary>
        /// The grid's ItemsSource binds to this property through the window's x:Name. Rows change
        /// by changing the same collection, which raises change notifications, rather than by
        /// assigning a new one.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        public rClockInHistory()
        {
            InitializeComponent();
            Util.FullScreen(this);
            
        }

        #region Variables
        /// <summary>
        /// Each entry is one record. Column01 holds employee_clockinout_id and is not shown in the
        /// grid. Column02 is "Last, First". Column03 and Column04 are the in and out times as
        /// "MM/dd/yy h:mm tt" or empty. Column05 is the duration as "hh:mm" or empty.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// Captured when the window is constructed and truncated to midnight at window load. Each
        /// duration button resets it to the current day at midnight.
        /// </summary>
        DateTime today = DateTime.Now;
        /// <summary>
        /// dtFrom and dtTo are inclusive bounds on employee_clockin_time in the query. Every path
        /// that changes them also rewrites the matching date text box.
        /// </summary>
        DateTime dtFrom;
        DateTime dtTo;
        decimal decTotal;
        decimal decTotalTerminal;
        decimal decTotalRecurring;

        private WaitForm waitForm = new WaitForm();
         
        #endregion

        #region Functions
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        /// <summary>
        /// 화면 Open시 오늘 날짜로 검색한다.
        /// </summary>
        private void setCalendarAsToday()
        {
            // Truncating to midnight and adding 23:59:59 gives a range such as 00:00:00 to
            // 23:59:59 on the same day, with both ends inclusive.
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            dtFrom = today;
            dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

            datePickerFrom.Text = dtFrom.ToShortDateString();
            datePickerTo.Text = dtTo.ToShortDateString();

            getClockHistoryFromDB();
        }

        /// <summary>
        /// 사용자가 보고 싶어하는 기간 버튼중 한개를 누르면, 기간에 맞춰져서 검색
        /// </summary>
        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {  
           
            today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

            // The case labels match the buttons' x:Name values, so renaming a button in the XAML
            // makes its click do nothing.
            string name = ((Button)sender).Name;
            switch (name)
            {
                case "btnToday":
                    dtFrom = today;
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getClockHistoryFromDB();
                    break;

                case "btnDay":
                    break;

                case "btnWeek":
                    // DayOfWeek counts Sunday as 0, so on a Wednesday (3) this goes back three
                    // days to Sunday at midnight. dtTo is then the following Saturday at 23:59:59.
                    dtFrom = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek); // 일요일부터..
                    dtTo = dtFrom.AddDays(6).AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getClockHistoryFromDB();
                    break;

                case "btnMonth":

                    var now = DateTime.Today;
                    dtFrom = new DateTime(now.Year, now.Month, 1);
                    // For March, dtFrom is March 1. AddMonths(1) gives April 1, one day less gives
                    // March 31, and then 23:59:59 is added. This works for months of 28 to 31
                    // days.
                    dtTo = dtFrom.AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getClockHistoryFromDB();
                    break;

                case "btnYear":
                    dtFrom = today.AddYears(-1);
                    dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    datePickerFrom.Text = dtFrom.ToShortDateString();
                    datePickerTo.Text = dtTo.ToShortDateString();

                    getClockHistoryFromDB();
                    break;
            }
        }

        /// <summary>
        /// 달력화면을 Popup 한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                // sender is the date TextBox that the BtnDate handlers pass in directly, not the
                // button that was clicked.
                var target = (TextBox)sender;
                string txtDate = target.Text;

                CalendarWindow window = new CalendarWindow();
                window.DispalyMode = CalendarMode.Month;
                // 만약 Textbox에 날짜가 있으면, 그날짜로 캘린더에서 표시, 없으면 오늘치.
                if (!String.IsNullOrEmpty(txtDate)) {
                    // The box text was produced by ToShortDateString, so parsing it in the same
                    // culture reads back the same date. An empty box leaves the calendar at its
                    // own default.
                    window.selectedDate = DateTime.Parse(txtDate);
                }
                window.ShowDialog();

                // If the dialog is cancelled, the text is left as it was.
                if (window.DialogResult == true) {
                    DateTime? date = window.returnDate;
                    target.Text = window.returnDate.ToShortDateString();
                }

                btnClose.Focusable = true;
                btnClose.Focus();

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnDateTo_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(this.datePickerTo, e);
            // The box text is read again and the query runs again even when the calendar was
            // cancelled.
            dtTo = Convert.ToDateTime(datePickerTo.Text).AddHours(23).AddMinutes(59).AddSeconds(59);
            getClockHistoryFromDB();
        }

        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(this.datePickerFrom, e);
            // Converting the short date text gives midnight at the start of the chosen day.
            dtFrom = Convert.ToDateTime(datePickerFrom.Text);
            getClockHistoryFromDB();
        }

        /// <summary>
        /// Report한 데이터를 DB에서 가져온다.
        /// </summary>
        private void getClockHistoryFromDB()
        {
            try
            {
                decTotal = 0;
                decTotalTerminal = 0;
                decTotalRecurring = 0;

                SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                // The bounds are passed as parameters. Ordering by employee_id keeps each
                // employee's rows together, and both print routines rely on that to group rows by
                // name.
                SqlCommand selectCommand = new SqlCommand(" select * from employee_clockinout " + 
                    " where employee_clockin_time >= @dtFrom and "+
                    " employee_clockin_time <= @dtTo " +
                    " order by employee_id ASC " ,conn) { CommandType = CommandType.Text };
                selectCommand.Parameters.AddWithValue("@dtFrom", dtFrom);
                selectCommand.Parameters.AddWithValue("@dtTo", dtTo);
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                DataSet RptClockIn = new DataSet();
                // Fill opens the closed connection itself and closes it again after reading, so no
                // explicit Open is needed here.
                adapter.Fill(RptClockIn);                
                // The collection is cleared only after a successful fill. If the query throws, the
                // grid keeps the rows from the previous load.
                reports.Clear();

                if (RptClockIn.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in RptClockIn.Tables[0].Rows)
                    {
                        ReportTemplate data = new ReportTemplate();

                        string strTimeIn = "";
                        string strTimeOut = "";
                        string strDuration = "";
                        string strPattern = "MM/dd/yy h:mm tt";

                        // A null clock-out time, such as for someone still clocked in, becomes an
                        // empty string. The print code treats a time of five characters or fewer
                        // as blank.
                        strTimeIn = (row["employee_clockin_time"] == System.DBNull.Value) ? "" : Convert.ToDateTime(row["employee_clockin_time"]).ToString(strPattern);
                        strTimeOut = (row["employee_clockout_time"] == System.DBNull.Value) ? "" : Convert.ToDateTime(row["employee_clockout_time"]).ToString(strPattern);
                        if (row["employee_duration_time"] == System.DBNull.Value)
                        {
                            strDuration = "";
                        }
                        else
                        {
                           // Stored duration text such as "08:30:00" splits into "08", "30" and
                           // "00" and is shown as "08:30", so seconds are dropped. The value must
                           // contain at least one colon.
                           string[] duration = Convert.ToString(row["employee_duration_time"]).Split(':');
                           strDuration = duration[0] + ":" + duration[1];
                        }
                        
                        // The record id is kept so that Change Time can target this record, even
                        // though the grid shows no id.
                        data.Column01 = Convert.ToString(row["employee_clockinout_id"]) ?? "";
                        data.Column02 = Convert.ToString(row["employee_last_name"]) + ", " + Convert.ToString(row["employee_first_name"]);
                        data.Column03 = strTimeIn ?? "";
                        data.Column04 = strTimeOut ?? "";
                        data.Column05 = strDuration ?? "";
                        
                        reports.Add(data);

                        
                    }  // end of foreach - 

                }
                conn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// 인쇄
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string PrinterName = Global.ReceiptPrinterName;
                string strData = "";


                // The report is built as one string containing EscPrinterHelper sequences and is
                // sent in a single PrintString call.
                strData = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + " Time Card Report \n";

                string strPeriod = datePickerFrom.Text + " - " + datePickerTo.Text;
                strData += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strPeriod + "\n";

                // The column heading is spaced to line up with the fixed-width rows built below.
                strData += EscPrinterHelper.escClear + "      Time In        Time Out     Duration\n";
                strData += "==========================================\n";


                string strInfo = "";
                string strEmployee = "";
                for (int i = 0; i < reports.Count; i++)
                {
                    strInfo = "";

                    // A "** Name ---" header line is written whenever the name differs from the
                    // previous row's. Because rows arrive ordered by employee_id, each employee
                    // gets one header.
                    if (strEmployee != reports[i].Column02)
                    {

                        strInfo = "** " + strInfo + reports[i].Column02.PadRight(30) + " --------" + "\n";
                        strEmployee = reports[i].Column02;
                    }

                    // Time strings are 16 or 17 characters (for example "03/05/24 9:05 AM") and
                    // are padded to 18. An empty time is replaced by 16 spaces.
                    if (reports[i].Column03.Length > 5) { strInfo += reports[i].Column03.PadRight(18); }
                    else { strInfo += "                "; }

                    if (reports[i].Column04.Length > 5) { strInfo += reports[i].Column04.PadRight(18); }
                    else { strInfo += "                "; }

                    // A duration such as "08:30" is padded on the left to " 08:30". An empty
                    // duration simply ends the line.
                    if (reports[i].Column05.Length > 3) { strInfo += reports[i].Column05.PadLeft(6) + "\n"; }
                    else { strInfo +=  "\n"; }

                    strData += strInfo ;
                
                }

                strData += "\n";
                strData += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;

                strData += "\n\n";
                strData += "\n\n\n";
                // The report ends with blank lines, the helper's cut sequence and more blank
                // lines, all sent together in the one call.
                strData += EscPrinterHelper.escCutPaperAfterFeed;
                strData += "\n\n\n";

                EscPrinterHelper.PrintString(PrinterName, strData);

                
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + ex.Message.ToString());
            }


        }


        /// <summary>
        /// 선택한 출퇴근 기록의 출근/퇴근 시간을 변경한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChangeTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens when no row is selected or when both boxes are empty.
                if (dgBox.SelectedIndex < 0) return;
                if (txtIn.Text == "" && txtOut.Text == "") return;


                using (SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                {
                conn.Open();
                SqlCommand command = conn.CreateCommand();

                string strSql = "" ;

                // There are three cases. If only In is filled, only clock-in is updated. If both
                // are filled, clock-in, clock-out and a recomputed duration are updated. If only
                // Out is filled, only clock-out is updated and the stored duration stays as it is.
                if (txtIn.Text != "" )
                {
                    strSql = " Set employee_clockin_time = @clockInTime";
                    // Times are sent as the raw box text and converted by the database. The grid
                    // format "MM/dd/yy h:mm tt", or whatever was typed on the keyboard, must
                    // therefore be a form the database accepts.
                    command.Parameters.AddWithValue("@clockInTime", txtIn.Text);
                    if (txtOut.Text != "")
                    {
                        strSql +=  ", employee_clockout_time = @clockOutTime";
                        command.Parameters.AddWithValue("@clockOutTime", txtOut.Text);
                        strSql += ", employee_duration_time = @durationTime";
                        // The duration is TimeSpan text: in at 9:00 AM and out at 5:30 PM on the
                        // same day gives "08:30:00", the form getClockHistoryFromDB splits on ':'.
                        // If either box fails to parse, Convert.ToDateTime throws before
                        // ExecuteNonQuery, so no update is made and the error is shown.
                        command.Parameters.AddWithValue("@durationTime", (Convert.ToDateTime(txtOut.Text) - Convert.ToDateTime(txtIn.Text)).ToString());
                    }
                    
                }
                else 
                {
                    if (txtOut.Text != "")
                    {
                        strSql = " Set employee_clockout_time = @clockOutTime";
                        command.Parameters.AddWithValue("@clockOutTime", txtOut.Text);
                    }
                }

                if (strSql != "")
                {
                    
                    command.CommandText = "Update employee_clockinout " +
                                          strSql + " Where employee_clockinout_id = @clockInOutId";
                    // Column01 of the selected report is the employee_clockinout_id stored at load
                    // time.
                    command.Parameters.AddWithValue("@clockInOutId", reports[dgBox.SelectedIndex].Column01);

                    command.ExecuteNonQuery();
                    
                }


                conn.Close();
                }

                // Reloading shows the changed values. Because the collection is rebuilt, the grid
                // selection is lost.
                getClockHistoryFromDB();
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnChangeTime_Click() : " + ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// DataGrid에서 선택한 기록의 출근/퇴근 시간을 입력칸에 표시한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (dgBox.SelectedIndex  < 0 || dgBox.SelectedIndex == dgBox.Items.Count - 1) return;

                // Copies the display-format text into the boxes so that an edit starts from the
                // current values. If left unedited, these strings are sent back to the database as
                // they are.
                txtIn.Text = reports[dgBox.SelectedIndex].Column03.ToString();
                txtOut.Text = reports[dgBox.SelectedIndex].Column04.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString()) ;
            }
        }

        /// <summary>
        /// 키보드를 팝업하고 키보드의 입력값을 가지고 온다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                // Handles GotFocus on both txtIn and txtOut.
                var target = (TextBox)sender;
                string name = ((TextBox)sender).Name;
                string txtValue = ((TextBox)sender).Text;

                // 키보드를 팝업하고 키보드의 입력값을 가지고 온다.
                PopupKeyboardWindow window = new PopupKeyboardWindow();
                window.pos = this.pos;
                window.inputText = txtValue;
                // ShowDialog blocks until the keyboard closes. The box then takes
                // window.inputText, whatever it holds.
                window.ShowDialog();
                target.Text = window.inputText;


                // Popup가 끝나고, 버튼을 누를수 있때록 btnclose로 포커스 이동.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 직원 개인 Report를 인쇄한다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrintIndividual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selected index is checked against reports because it is used to index that
                // collection directly.
                if (dgBox.SelectedIndex < 0 || dgBox.SelectedIndex >= reports.Count) return;
                if (reports[dgBox.SelectedIndex].Column02 == "") return;

                string PrinterName = Global.ReceiptPrinterName;
                string strData = "";
                // The name of the selected row decides which rows are printed.
                string strEmployee = reports[dgBox.SelectedIndex].Column02;


                strData = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + " Time Card Report \n";

                string strPeriod = datePickerFrom.Text + " - " + datePickerTo.Text;
                strData += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strPeriod + "\n";
                // Adds a Name line below the Period line.
                strData += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Name : " + strEmployee + "\n";
                strData += EscPrinterHelper.escClear + "      Time In        Time Out     Duration\n";
                strData += "==========================================\n";


                string strInfo = "";

                // Starts at the employee's first row, whichever of their rows is selected, and
                // walks forward until the name changes. With the employee_id ordering, this covers
                // all of that employee's rows.
                int firstRow = dgBox.SelectedIndex;
                while (firstRow > 0 && reports[firstRow - 1].Column02 == strEmployee) firstRow--;
                for (int i = firstRow; i < reports.Count; i++)
                {
                
                    strInfo = "";

                    // 직원 이름
                    if (strEmployee != reports[i].Column02) break; 

                    if (reports[i].Column03.Length > 5) { strInfo += reports[i].Column03.PadRight(18); }
                    else { strInfo += "                "; }

                    if (reports[i].Column04.Length > 5) { strInfo += reports[i].Column04.PadRight(18); }
                    else { strInfo += "                "; }

                    if (reports[i].Column05.Length > 3) { strInfo += reports[i].Column05.PadLeft(6) + "\n"; }
                    else { strInfo +=  "\n"; }

                    strData += strInfo ;
                
                }


              

                // The footer, cut sequence and single send are the same as in the full report.
                strData += "\n";
                strData += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;

                strData += "\n\n";
                strData += "\n\n\n";
                strData += EscPrinterHelper.escCutPaperAfterFeed;
                strData += "\n\n\n";

                EscPrinterHelper.PrintString(PrinterName, strData);

                
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + ex.Message.ToString());
            }

        }
        #endregion

        #region variables
        /// <summary>
        /// 메인 스레드 변수
        /// </summary>
        private static volatile int iThreadRunFlag = 0;
        #endregion variables
    }

}
