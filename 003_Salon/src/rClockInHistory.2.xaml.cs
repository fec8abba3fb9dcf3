/*
 * Shows employee clock-in/out records whose clock-in time falls between dtFrom and dtTo, lets a
 * selected record's times be edited, and prints time card reports to the receipt printer. Each
 * range change (preset buttons, calendar pop-ups or window load) sets dtFrom/dtTo and calls
 * getClockHistoryFromDB, which rebuilds the shared reports list. The edit, selection and
 * individual-print handlers use dgBox.SelectedIndex directly as an index into reports, so they
 * depend on the grid listing those rows in the same order. Both print handlers build one ESC/POS
 * text string and send it through EscPrinterHelper.PrintString.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using SalonDB;
using System.Collections.ObjectModel;
using System.Printing;
using System.Drawing.Printing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Data;


namespace Salon
{
    /// <summary>
    /// Interaction logic for rClockInHistory.xaml
    /// </summary>
    public partial class rClockInHistory : Window
    {
        /// <summary>
        /// Handed to PopupKeyboardWindow in ExcuteFocused.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Inclusive bounds for employee_clockin_time in the query; dtFrom is a midnight and dtTo
        /// is normally the last second (23:59:59) of its day.
        /// </summary>
        private DateTime dtFrom, dtTo;
        private decimal decTotal;
        private decimal decTotalTerminal;
        private decimal decTotalRecurring;

        public int FromScreen { get; set; }

        /// <summary>
        /// One ReportTemplate per clock record from the latest query, in employee_id order:
        /// Column01 record id, Column02 "Last, First", Column03/Column04 formatted in/out times,
        /// Column05 "hh:mm" duration.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        /// <summary>
        /// Captured when the window is constructed; setCalendarAsToday truncates it to midnight,
        /// and btnDuration_Click resets it to the current day.
        /// </summary>
        private DateTime today = DateTime.Now;

        WaitForm waitform_sample1 = new WaitForm();
        private static volatile int iThreadRunFlag;

        public rClockInHistory()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Loading the window shows today's records straight away.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
        }

        /// <summary>
        /// Sets the range to the whole of the day in today, writes it to both date boxes, then
        /// queries.
        /// </summary>
        private void setCalendarAsToday()
        {
            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            dtFrom = today;
            dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

            datePickerFrom.Text = dtFrom.ToShortDateString();
            datePickerTo.Text = dtTo.ToShortDateString();

            getClockHistoryFromDB();
        }



        /// <summary>
        /// Chooses a preset range from the clicked button's Name, updates both date boxes and
        /// requeries; unknown names leave everything unchanged.
        /// </summary>
        private void btnDuration_Click(object sender, RoutedEventArgs e)
        {
            // Set today to the current day at midnight before each range is built from it.
            today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

            String strSender = ((Button)sender).Name;

            if (strSender == "btnToday")
            {
                dtFrom = today;
                dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                datePickerFrom.Text = dtFrom.ToShortDateString();
                datePickerTo.Text = dtTo.ToShortDateString();

                getClockHistoryFromDB();
                return;
            }
            else if (strSender == "btnDay")
            {
                // btnDay returns without changing the range or requerying.
                return;
            }
            else if (strSender == "btnWeek")
            {
                // Weeks start on Sunday because DayOfWeek counts from Sunday as 0: on a Wednesday
                // (3) dtFrom moves back 3 days and dtTo is the following Saturday at 23:59:59.
                dtFrom = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                dtTo = dtFrom.AddDays(6).AddHours(23).AddMinutes(59).AddSeconds(59);


                datePickerFrom.Text = dtFrom.ToShortDateString();
                datePickerTo.Text = dtTo.ToShortDateString();

                getClockHistoryFromDB();
                return;
            }
            else if (strSender == "btnMonth")
            {
                DateTime currentDate = DateTime.Today;

                // First day of this month; adding one month and subtracting one day gives the last
                // day, e.g. day 30 for a 30-day month, then 23:59:59 is added.
                dtFrom = new DateTime(currentDate.Year, currentDate.Month, 1);
                dtTo = dtFrom.AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59).AddSeconds(59);

                datePickerFrom.Text = dtFrom.ToShortDateString();
                datePickerTo.Text = dtTo.ToShortDateString();

                getClockHistoryFromDB();
                return;
            }
            else if (strSender == "btnYear")
            {
                // Spans from this date one year ago at midnight through the end of today.
                dtFrom = today.AddYears(-1);
                dtTo = today.AddHours(23).AddMinutes(59).AddSeconds(59);

                datePickerFrom.Text = dtFrom.ToShortDateString();
                datePickerTo.Text = dtTo.ToShortDateString();

                getClockHistoryFromDB();
                return;
            }
        }

        /// <summary>
        /// Opens a month calendar preset to the box's current date and, only when the dialog
        /// returns true, writes the chosen short date back to the box; errors, including
        /// unparseable text, are shown instead of thrown.
        /// </summary>
        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                String date = ((TextBox)sender).Text;

                CalendarWindow w = new CalendarWindow();

                w.DispalyMode = CalendarMode.Month;

                if (!String.IsNullOrEmpty(date))
                {
                    // DateTime.Parse throws on text it cannot read, which lands in the catch
                    // below.
                    w.selectedDate = DateTime.Parse(date);
                }

                w.ShowDialog();

                if (w.DialogResult == true)
                {
                    DateTime DepartureDateFromCalendar = w.returnDate;

                    ((TextBox)sender).Text = w.returnDate.ToShortDateString();
                }

                // Moves keyboard focus onto the close button after the dialog.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception pce)
            {
                MyMessageBox.Show(pce.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnDateTo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopCalendar(datePickerTo, e);
            // The text box holds only a short date, so dtTo becomes the last second of the chosen day.
            dtTo = Convert.ToDateTime(datePickerTo.Text).AddHours(23).AddMinutes(59).AddSeconds(59);
            getClockHistoryFromDB();
        }

        /// <summary>
        /// A short date converts to midnight, so dtFrom is the start of the chosen day; if the
        /// dialog is cancelled the box keeps its old date and that is reread.
        /// </summary>
        private void BtnDateFrom_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopCalendar(datePickerFrom, e);
            dtFrom = Convert.ToDateTime(datePickerFrom.Text);
            getClockHistoryFromDB();
        }

        /// <summary>
        /// Reloads reports for dtFrom..dtTo; any exception is shown in a message box rather than
        /// thrown.
        /// </summary>
        private void getClockHistoryFromDB()
        {
            try
            {
                decTotal = 0;
                decTotalTerminal = 0;
                decTotalRecurring = 0;

                SqlConnection DB = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                // Both ends are inclusive and passed as parameters; ordering by employee_id keeps
                // each employee's rows adjacent, which both print routines rely on.
                SqlCommand DB_Command = new SqlCommand(" select * from employee_clockinout " +
                       " where employee_clockin_time >= @dtFrom and  employee_clockin_time <= @dtTo " +
                       " order by employee_id ASC ", DB);
                DB_Command.Parameters.AddWithValue("@dtFrom", dtFrom);
                DB_Command.Parameters.AddWithValue("@dtTo", dtTo);

                DB_Command.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(DB_Command);
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself when it is closed.
                da.Fill(ds);

                // Cleared only after Fill succeeds, so a failed query leaves the previous rows in
                // place.
                reports.Clear();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ReportTemplate template = new ReportTemplate();
                        string inTim = "";
                        string outTim = "";
                        string durTim = "";
                        // Gives strings of 16 or 17 characters, e.g. "03/05/24 9:05 AM"; the print
                        // code treats any value longer than 5 characters as a time.
                        string Format = "MM/dd/yy h:mm tt";

                        inTim = dr["employee_clockin_time"] == DBNull.Value ? "" :
                            Convert.ToDateTime(dr["employee_clockin_time"]).ToString(Format);
                        outTim = dr["employee_clockout_time"] == DBNull.Value ? "" :
                            Convert.ToDateTime(dr["employee_clockout_time"]).ToString(Format);

                        if (dr["employee_duration_time"] == DBNull.Value)
                        {
                            durTim = "";
                        }
                        else
                        {
                            // Keeps hours and minutes of the stored duration text, e.g. "08:30:00"
                            // becomes "08:30".
                            string[] str = Convert.ToString(dr["employee_duration_time"]).Split(':');
                            durTim = str[0] + ":" + str[1];
                        }
                        template.Column01 = Convert.ToString(dr["employee_clockinout_id"]) == null ? "" : Convert.ToString(dr["employee_clockinout_id"]); ;
                        // Column02 is also the key the print routines use to group rows by
                        // employee.
                        template.Column02 = Convert.ToString(dr["employee_last_name"]) + ", " + Convert.ToString(dr["employee_first_name"]);
                        template.Column03 = inTim == null ? "" : inTim;
                        template.Column04 = outTim == null ? "" : outTim;
                        template.Column05 = durTim == null ? "" : durTim;

                        reports.Add(template);
                    }
                }
                DB.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("VoidInvoice-getVoidInvoiceDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Prints every loaded row on the receipt printer, with a header line whenever the name
        /// changes.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String PrinterName = Global.ReceiptPrinterName;
                String strPrintText = "";

                strPrintText = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + " Time Card Report \n";
                String strDate;
                strDate = datePickerFrom.Text + " - " + datePickerTo.Text;
                strPrintText += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strDate + "\n";
                // Column heading and ruler; each row is then in-time, out-time and right-aligned
                // duration.
                strPrintText += EscPrinterHelper.escClear + "      Time In        Time Out     Duration\n";
                strPrintText += "==========================================\n";

                string strEmpName = "";
                string strTemp = "";

                for (int i = 0; i < reports.Count; i++)
                {
                    strTemp = "";
                    // Because rows arrive in employee_id order, this prints one "** Name --------"
                    // line before each employee's run of records; strTemp is still empty here, so
                    // the line starts with "** ".
                    if (strEmpName != reports[i].Column02)
                    {
                        strTemp = "** " + strTemp;
                        strTemp += reports[i].Column02.PadRight(30) + " --------\n";
                        strEmpName = reports[i].Column02;

                    }
                    // A missing time (empty string) is replaced by 16 spaces; a present one is
                    // padded to 18.
                    if (reports[i].Column03.Length > 5)
                    {
                        strTemp += reports[i].Column03.PadRight(18);
                    }
                    else
                    {
                        strTemp += "                ";
                    }

                    if (reports[i].Column04.Length > 5)
                    {
                        strTemp += reports[i].Column04.PadRight(18);
                    }
                    else
                    {
                        strTemp += "                ";
                    }
                    // A duration such as "08:30" (length 5) is right-aligned in 6 columns; an
                    // empty one just ends the line.
                    if (reports[i].Column05.Length > 3)
                    {
                        strTemp += reports[i].Column05.PadLeft(6) + "\n";
                    }
                    else
                    {
                        strTemp += "\n";
                    }
                    strPrintText += strTemp;
                }
                strPrintText += "\n";
                strPrintText += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
                strPrintText += "\n\n";

                strPrintText += "\n\n\n";
                // The blank lines around the cut command feed the printed text past the cutter.
                strPrintText += EscPrinterHelper.escCutPaperAfterFeed;
                strPrintText += "\n\n\n";

                EscPrinterHelper.PrintString(
                        PrinterName,
                        strPrintText
                    );
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes the edited in/out times of the selected record back to employee_clockinout and
        /// then reloads the list.
        /// </summary>
        private void btnChangeTime_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Needs a selected row and at least one non-empty time box; otherwise nothing is
                // written or reloaded.
                if (dgBox.SelectedIndex < 0) return;
                if (txtIn.Text == "" && txtOut.Text == "") return;

                using (SqlConnection DB = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                {
                DB.Open();
                SqlCommand DB_Command = DB.CreateCommand();
                String strQuery = "";

                // With an in time, the in time is always set; an out time as well also sets the
                // out time and recalculates the duration.
                if (txtIn.Text != "")
                {
                    strQuery = " Set employee_clockin_time = @clockIn";
                    DB_Command.Parameters.AddWithValue("@clockIn", txtIn.Text);
                    if (txtOut.Text != "")
                    {
                        strQuery += ", employee_clockout_time = @clockOut";
                        DB_Command.Parameters.AddWithValue("@clockOut", txtOut.Text);
                        strQuery += ", employee_duration_time = @duration";
                        // Duration is the TimeSpan text of out minus in, e.g. 9:00 AM to 5:30 PM
                        // gives "08:30:00", shown as "08:30" after reload; a time that cannot be
                        // parsed throws here, before anything is executed.
                        DB_Command.Parameters.AddWithValue("@duration",
                            (Convert.ToDateTime(txtOut.Text) - Convert.ToDateTime(txtIn.Text)).ToString());

                    }
                }
                else if (txtOut.Text != "")
                {
                    // With only an out time, the stored duration is left as it is.
                    strQuery = " Set employee_clockout_time = @clockOut";
                    DB_Command.Parameters.AddWithValue("@clockOut", txtOut.Text);
                }

                if (strQuery != "")
                {
                    DB_Command.CommandText = "Update employee_clockinout "
                         + strQuery + " Where employee_clockinout_id = @clockInOutId";
                    // Record id comes from the reports row at the grid's selected index.
                    DB_Command.Parameters.AddWithValue("@clockInOutId", reports[dgBox.SelectedIndex].Column01);
                    DB_Command.ExecuteNonQuery();
                }
                DB.Close();
                }
                // Reloads so the grid shows the stored values and the new duration.
                getClockHistoryFromDB();
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnChangeTime_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies the selected record's formatted in/out times into the edit boxes for
        /// btnChangeTime_Click.
        /// </summary>
        private void dgBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (dgBox.SelectedIndex < 0) return;
                // The last item in the grid leaves the edit boxes unchanged.
                if (dgBox.SelectedIndex == dgBox.Items.Count - 1) return;
                txtIn.Text = reports[dgBox.SelectedIndex].Column03.ToString();
                txtOut.Text = reports[dgBox.SelectedIndex].Column04.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the on-screen keyboard with the text box's current text and copies its inputText
        /// back into the box when the dialog closes.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                String s = ((TextBox)sender).Name;
                String str = ((TextBox)sender).Text;

                PopupKeyboardWindow w = new PopupKeyboardWindow();
                w.pos = pos;
                w.inputText = str;

                w.ShowDialog();

                ((TextBox)sender).Text = w.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();

            }
            catch (Exception pce)
            {
                MyMessageBox.Show(pce.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Prints a time card for the employee named on the selected row only, covering that
        /// employee's adjacent rows in the loaded range.
        /// </summary>
        private void btnPrintIndividual_Click(object sender, RoutedEventArgs e)
        {
            if (dgBox.SelectedIndex < 0) return;
            if (dgBox.SelectedIndex >= reports.Count) return;
            // A selection beyond reports or a row with an empty name prints nothing.
            if (reports[dgBox.SelectedIndex].Column02 == "") return;
            try
            {
                String PrinterName = Global.ReceiptPrinterName;
                String strPrintText = "";
                string strEmpName = "";
                string strTemp = "";

                strEmpName = reports[dgBox.SelectedIndex].Column02;
                strPrintText = EscPrinterHelper.escCenter + EscPrinterHelper.escBigCharOn + " Time Card Report \n";
                String strDate = "";
                strDate = datePickerFrom.Text + " - " + datePickerTo.Text;
                strPrintText += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Period : " + strDate + "\n";
                // Adds a name line under the period, since this report has no per-employee header
                // rows.
                strPrintText += EscPrinterHelper.escBigCharOff + "\n" + EscPrinterHelper.escRight + "Name : " + strEmpName + "\n";

                strPrintText += EscPrinterHelper.escClear + "      Time In        Time Out     Duration\n";
                strPrintText += "==========================================\n";

                // The report starts at the person's first row, whichever of their rows is
                // selected, and stops at the first row with another name.
                int firstRow = dgBox.SelectedIndex;
                while (firstRow > 0 && reports[firstRow - 1].Column02 == strEmpName) firstRow--;
                for (int i = firstRow; i < reports.Count; i++)
                {
                    strTemp = "";
                    // Rows are ordered by employee_id, so the first different name marks the end
                    // of this employee's records.
                    if (strEmpName != reports[i].Column02) break;

                    if (reports[i].Column03.Length > 5)
                    {
                        strTemp += reports[i].Column03.PadRight(18);
                    }
                    else
                    {
                        strTemp += "                ";
                    }

                    if (reports[i].Column04.Length > 5)
                    {
                        strTemp += reports[i].Column04.PadRight(18);
                    }
                    else
                    {
                        strTemp += "                ";
                    }

                    if (reports[i].Column05.Length > 3)
                    {
                        strTemp += reports[i].Column05.PadLeft(6) + "\n";
                    }
                    else
                    {
                        strTemp += "\n";
                    }

                    strPrintText += strTemp;
                }

                strPrintText += "\n";
                strPrintText += EscPrinterHelper.escClear + EscPrinterHelper.escEmpOn;
                strPrintText += "\n\n";

                strPrintText += "\n\n\n";
                strPrintText += EscPrinterHelper.escCutPaperAfterFeed;
                strPrintText += "\n\n\n";

                // Sent to the same receipt printer as the full report, with the same row layout.
                EscPrinterHelper.PrintString(
                        PrinterName,
                        strPrintText
                    );
            }
            catch (Exception ex)
            {
                MessageBox.Show("btnThermal() : btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
