/*
 * Permanently deletes records dated on or before a cutoff from six tables: appointments,
 * appointment details, orders, order details, payments and card transactions. The cutoff starts as
 * January 1 five years before the current year and can be changed through a month-mode calendar
 * popup. After a confirmation, btnDelete_Click starts a BackgroundWorker whose DoWork runs each
 * delete on the UI thread through Dispatcher.Invoke, one table at a time. It reports steps 1 to 6
 * to a progress bar whose Maximum is 6. Each delete shows its own errors, so a failed table does
 * not stop the later ones.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using SalonDB;
using System.Windows.Threading;

namespace Salon
{
    /// <summary>
    /// ManagementData.xaml의 상호 작용 논리
    /// </summary>
    public partial class ManagementData : Window
    {       
        /// <summary>
        /// Mirrors the chosen cutoff; the delete queries read datePickerFrom.Text directly rather
        /// than this field.
        /// </summary>
        DateTime dtFrom = new DateTime();
        /// <summary>
        /// Captured when the window is created, then overwritten with January 1 of that year by
        /// setCalendarForTodayMinus5Years.
        /// </summary>
        DateTime today = DateTime.Now;       
        public Pos pos;

        BackgroundWorker myThread;
        public ManagementData()
        {
            InitializeComponent();

            Util.FullScreen(this);
        }

        /// <summary>
        /// The worker is wired once here, so btnDelete_Click only has to start it.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            myThread = new BackgroundWorker();
            myThread.WorkerReportsProgress = true;
            myThread.WorkerSupportsCancellation = true;
            myThread.DoWork += new DoWorkEventHandler(this.myThread_DoWork);
            myThread.ProgressChanged += new ProgressChangedEventHandler(this.myThread_ProgressChanged);
            myThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.myThread_RunWorkerCompleted);
        }

        private void ManagementDataUI_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarForTodayMinus5Years();
        }

        private void setCalendarForTodayMinus5Years()
        {
            // For a current year Y, today becomes January 1 of Y at midnight and dtFrom becomes
            // January 1 of Y minus 5; only the short date reaches the box.
            today = new DateTime(today.Year, 1, 1, 0, 0, 0);
            dtFrom = today.AddYears(-5);
            datePickerFrom.Text = dtFrom.ToShortDateString();
        }

        private void myThread_DoWork(object sender, DoWorkEventArgs e)
        {           
            int intCnt = (int)e.Argument;
            try
            {                             
                // The deletes read datePickerFrom.Text, a WPF control that only its own dispatcher
                // thread may access, so each delete is invoked on the UI thread. The worker thread
                // only sequences the deletes and reports progress, and the window is busy while
                // each query runs.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    deleteAppointment();
                }));
                // Each value is the number of tables done so far, matching progressBar.Maximum of
                // 6.
                myThread.ReportProgress(1);

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    deleteAppointmentDetails();
                }));
                myThread.ReportProgress(2);

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    deleteOrders();
                }));
                myThread.ReportProgress(3);

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    deleteOrderDetails();
                }));
                myThread.ReportProgress(4);

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    deletePayments();
                }));
                myThread.ReportProgress(5);

                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    deleteCCTransaction();
                }));
                myThread.ReportProgress(6);
            }
            catch (Exception ee)
            {
                // Each delete catches and shows its own errors, so this catch sees only failures
                // outside them.
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void myThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, so the bar can be set directly.
            progressBar.Value = e.ProgressPercentage;         
        }

        private void myThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shows one of three outcome messages depending on how DoWork ended.
            if (e.Cancelled)
                MyMessageBox.Show("Canceled!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
            else if (e.Error != null)
                MyMessageBox.Show("Error!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
            else
                MyMessageBox.Show("Complete!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
        }

        // X버튼 닫기
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // 달력 선택 버튼 
        private void BtnDateFrom_Click(object sender, RoutedEventArgs e)
        {
            PopCalendar(datePickerFrom, e);// 항상 1일 으로 리턴 한다.
            // If the calendar was cancelled, the text is unchanged and dtFrom is parsed from the
            // old text.
            dtFrom = Convert.ToDateTime(datePickerFrom.Text);
        }

        private void PopCalendar(object sender, RoutedEventArgs e)
        {
            try
            {
                string date = ((TextBox)sender).Text;
                CalendarWindow calendar = new CalendarWindow();
                calendar.DispalyMode = CalendarMode.Month;
                // An empty box opens the calendar on its own default date; text that does not
                // parse as a date goes to the catch, and the box is left as it was.
                if (!string.IsNullOrEmpty(date))
                    calendar.selectedDate = DateTime.Parse(date);

                calendar.ShowDialog();

                // The box changes only when the calendar closes with DialogResult true, and this
                // short date string is what the delete methods later parse.
                if (calendar.DialogResult == true)
                {
                    ((TextBox)sender).Text = calendar.returnDate.ToShortDateString();
                }
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : PopCalendar", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Answering No returns before anything runs.
            if(MyMessageBox.Show("Your data will be deleted PERMANENTLY! \nDo you really want to DELETE the data?", MyMessageBox.STR_WARNING, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)            
                return;

            try
            {              
                progressBar.Background = Brushes.White;               
                // Matches the six ReportProgress steps in myThread_DoWork.
                progressBar.Maximum      = 6;

                // RunWorkerAsync throws InvalidOperationException if the worker is still busy from
                // an earlier click, and the catch below shows it instead of starting a second run.
                myThread.RunWorkerAsync(5);                
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : db error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Each delete method uses its own connection and no transaction, so tables already purged
        /// stay purged if a later one fails.
        /// </summary>
        private void deleteAppointment()
        {
            try
            {
                // The <= makes the cutoff inclusive: with a midnight cutoff, rows stamped exactly
                // at that midnight are deleted, and later ones that day are kept.
                string deleteQuery = "delete from appointments where appointment_make_time <= @dateFrom";
                using (SqlConnection sqlCon = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                using (SqlCommand sqlCmd = new SqlCommand(deleteQuery, sqlCon))
                {
                    sqlCon.Open();
                    // The cutoff is parsed from the text box on the client and sent as a date.
                    sqlCmd.Parameters.AddWithValue("@dateFrom", Convert.ToDateTime(datePickerFrom.Text));
                    // A timeout of 0 lets a large delete run without a time limit.
                    sqlCmd.CommandTimeout = 0;
                    sqlCmd.ExecuteNonQuery();
                    sqlCon.Close();
                }
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : db error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return;
        }

        private void deleteAppointmentDetails()
        {
            try
            {
                // Same pattern as deleteAppointment, filtered on appointment_reg_date.
                string deleteQuery = "delete from appointment_details where appointment_reg_date <= @dateFrom";
                using (SqlConnection sqlCon = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                using (SqlCommand sqlCmd = new SqlCommand(deleteQuery, sqlCon))
                {
                    sqlCon.Open();
                    sqlCmd.Parameters.AddWithValue("@dateFrom", Convert.ToDateTime(datePickerFrom.Text));
                    sqlCmd.CommandTimeout = 0;
                    sqlCmd.ExecuteNonQuery();
                    sqlCon.Close();
                }
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : db error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return;
        }

        private void deleteOrders()
        {
            try
            {
                // Filtered on datetime_payment, the same column that deleteOrderDetails uses.
                string deleteQuery = "delete from orders where datetime_payment <= @dateFrom";
                using (SqlConnection sqlCon = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                using (SqlCommand sqlCmd = new SqlCommand(deleteQuery, sqlCon))
                {
                    sqlCon.Open();
                    sqlCmd.Parameters.AddWithValue("@dateFrom", Convert.ToDateTime(datePickerFrom.Text));
                    sqlCmd.CommandTimeout = 0;
                    sqlCmd.ExecuteNonQuery();
                    sqlCon.Close();
                }
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : db error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return;
        }

        private void deleteOrderDetails()
        {
            try
            {
                string deleteQuery = "delete from order_details where datetime_payment <= @dateFrom";
                using (SqlConnection sqlCon = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                using (SqlCommand sqlCmd = new SqlCommand(deleteQuery, sqlCon))
                {
                    sqlCon.Open();
                    sqlCmd.Parameters.AddWithValue("@dateFrom", Convert.ToDateTime(datePickerFrom.Text));
                    sqlCmd.CommandTimeout = 0;
                    sqlCmd.ExecuteNonQuery();
                    sqlCon.Close();
                }
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : db error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return;
        }

        private void deletePayments()
        {
            try
            {
                // Same pattern, filtered on payment_added_datetime.
                string deleteQuery = "delete from payments where payment_added_datetime <= @dateFrom";
                using (SqlConnection sqlCon = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                using (SqlCommand sqlCmd = new SqlCommand(deleteQuery, sqlCon))
                {
                    sqlCon.Open();
                    sqlCmd.Parameters.AddWithValue("@dateFrom", Convert.ToDateTime(datePickerFrom.Text));
                    sqlCmd.CommandTimeout = 0;
                    sqlCmd.ExecuteNonQuery();
                    sqlCon.Close();
                }
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : db error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return;
        }

        private void deleteCCTransaction()
        {
            try
            {
                // Same pattern, filtered on TrDate.
                string deleteQuery = "delete from ccTransactions where TrDate <= @dateFrom";
                using (SqlConnection sqlCon = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                using (SqlCommand sqlCmd = new SqlCommand(deleteQuery, sqlCon))
                {
                    sqlCon.Open();
                    sqlCmd.Parameters.AddWithValue("@dateFrom", Convert.ToDateTime(datePickerFrom.Text));
                    sqlCmd.CommandTimeout = 0;
                    sqlCmd.ExecuteNonQuery();
                    sqlCon.Close();
                }
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : db error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return;
        }
    }
}
