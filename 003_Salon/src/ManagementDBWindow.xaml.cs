/*
 * Drives a maintenance screen for the salon database, with buttons for backup, restore, data
 * management and closing. Backup asks for confirmation, makes sure a folder named after today's
 * weekday exists under Global.DB_Backup_Location, then hands over to the dlgBackup dialog. Restore
 * and data management are each gated by PasswordWindow, which receives the shared pos object.
 * Restore then picks a .bak file and runs T-SQL through Global.DB_REMOTE_CONNECT_INFO that puts
 * the database in single-user mode, restores it and reopens it. Two further helpers write a
 * backup, one with a T-SQL BACKUP statement and one through SQL Server Management Objects.
 */
using System;
using System.IO;
using SalonDB;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Salon
{
    /// <summary>
    /// managementdbwindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementDBWindow : Window
    {
        /// <summary>
        /// Shared point-of-sale context, passed as is to the password and data management windows
        /// this screen opens.
        /// </summary>
        public Pos pos;

        public ManagementDBWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {
            if (MyMessageBox.Show("Do you want to backup the database?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;

            DateTime date1 = DateTime.Now;

            try
            {

                DateTime indate = DateTime.Now;


                // The seven cases cover every DayOfWeek value, so each weekday maps to its own
                // folder, and the default branch is never reached. For example, a Wednesday backup
                // uses the Wednesday folder.
                switch (indate.DayOfWeek)
                {
                    case DayOfWeek.Sunday:                        
                        checkFolder("Sunday");
                        break;
                    case DayOfWeek.Monday:                        
                        checkFolder("Monday");
                        break;
                    case DayOfWeek.Tuesday:                        
                        checkFolder("Tuesday");
                        break;
                    case DayOfWeek.Wednesday:                        
                        checkFolder("Wednesday");
                        break;
                    case DayOfWeek.Thursday:                        
                        checkFolder("Thursday");
                        break;
                    case DayOfWeek.Friday:                        
                        checkFolder("Friday");
                        break;
                    case DayOfWeek.Saturday:                        
                        checkFolder("Saturday");
                        break;

                    default:
                        break;
                }

                

                // The day folder is only prepared above, and the dlgBackup dialog runs modally
                // from here.
                dlgBackup windlg = new dlgBackup();
                windlg.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }            
            
            // Reached only when nothing above threw; after an error the catch has already
            // returned, so the window stays open.
            this.Close();
        }

        private void checkFolder(string strDayOfWeek)
        {
            // The trailing backslash matters: Path.GetDirectoryName of Location\Monday\ returns
            // Location\Monday. So the day folder itself is checked, and CreateDirectory also
            // creates any missing parent folders.
            string destinationPath = Global.DB_Backup_Location + "\\" + strDayOfWeek + "\\";
            if (!Directory.Exists(Path.GetDirectoryName(destinationPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
            }
        }

        private void backupDB(string strDayOfWeek)
        {
            try
            {
                
                // Each weekday has one fixed file name, so a backup replaces the one taken on the
                // same weekday a week earlier, giving a seven-file rotation.
                string destinationPath = Global.DB_Backup_Location + "\\" + strDayOfWeek +  "\\TalneNo.bak";

                // Deleting first makes the BACKUP statement write a new file instead of adding
                // another backup set to the existing one.
                if (File.Exists(destinationPath))
                {
                    File.Delete(destinationPath);
                }
                // The path goes in as a parameter value rather than being spliced into the SQL
                // text.
                string qry = "Backup database TalneNo to disk = @destinationPath";

                SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlCommand command;
                command = new SqlCommand(qry, conn);
                command.Parameters.AddWithValue("@destinationPath", destinationPath);

                command.Connection.Open();
                command.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing folder or a server that cannot write to the path,
                // is shown with the full exception text instead of being thrown to the caller.
                System.Windows.MessageBox.Show(ex.ToString());
            }
            
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            //restore database;
            if (MyMessageBox.Show("Do you want to restore the database?", MyMessageBox.STR_WARNING, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                return;

            // Restore goes on only when the password dialog sets DialogResult to true; closing it
            // any other way leaves it false or null and returns here.
            PasswordWindow passwordWindow = new PasswordWindow();
            passwordWindow.pos = pos;
            passwordWindow.ShowDialog();

            if (passwordWindow.DialogResult != true)
                return;

            // This is the Windows Forms file dialog, which is why its result is compared with
            // System.Windows.Forms.DialogResult.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = @"c:\"; // 첫 시작의 경로
            openFileDialog.Filter = @"bak files (*.bak)|*.bak|All files (*.*)|*.*"; // bak 나 모든 파일의 설정
            openFileDialog.FilterIndex = 1; // 처음에 작동하는 필터 설정 1번이므로 bak파일이 먼저 나옴      
            openFileDialog.RestoreDirectory = true; // 창을 닫기 전에 이전에 작업하던 전에 위치한 곳으로 복귀            
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            
                // RestoreSqlDatabase reports its own failures, so only success needs a message
                // here. The window closes after either outcome.
                if (RestoreSqlDatabase(System.Environment.MachineName, Global.DB_NAME, Global.DB_ID, Global.DB_PWD, openFileDialog.FileName))
                {
                    MyMessageBox.Show("Database Restoration Complete." + "\nDB Name :" + Global.DB_NAME + "\nPath: " + openFileDialog.FileName, "RESTORE DATABASE"
                        , MessageBoxButton.OK, MessageBoxImage.Information);
                }
            

            this.Close();
        }

        public bool BackupSqlDatabase(string serverName, string databaseName, string userName, string password, string destinationPath)
        {
            Microsoft.SqlServer.Management.Smo.Server sqlServer = null;
            Microsoft.SqlServer.Management.Smo.BackupDeviceItem deviceItem = null;
            // The SMO connection opens on demand, and the finally block disconnects it whether the
            // backup succeeded, failed or returned early.
            Microsoft.SqlServer.Management.Common.ServerConnection conn = new Microsoft.SqlServer.Management.Common.ServerConnection(serverName, userName, password);
            sqlServer = new Microsoft.SqlServer.Management.Smo.Server(conn);
            Microsoft.SqlServer.Management.Smo.Backup bk = new Microsoft.SqlServer.Management.Smo.Backup();

            try
            {
                if (!File.Exists(destinationPath))
                {
                    MyMessageBox.Show("File does not exist.", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // Action Database together with Incremental false below requests a full backup
                // rather than a differential one.
                bk.Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Database;
                bk.BackupSetDescription = "ArchiveDataBase:" + DateTime.Now.ToShortDateString();
                bk.BackupSetName = "Archive";
                bk.Database = databaseName;

                deviceItem = new Microsoft.SqlServer.Management.Smo.BackupDeviceItem(destinationPath, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                Microsoft.SqlServer.Management.Smo.Database db = sqlServer.Databases[databaseName];

                bk.Initialize = true; //Initialize whether existing backup sets should be overwritten.
                bk.Checksum = true;
                bk.ContinueAfterError = true; //Checksum-Specify whether the backup operation should verify the backup checksum.
                bk.Devices.Add(deviceItem);
                bk.Incremental = false;
                // The backup set is marked to expire three days after the moment it is taken.
                bk.ExpirationDate = DateTime.Now.AddDays(3);
                bk.LogTruncation = Microsoft.SqlServer.Management.Smo.BackupTruncateLogType.TruncateOnly;
                bk.FormatMedia = false;

                // SqlBackup runs synchronously against the connected server. Any error lands in
                // the catch, which shows the message and returns false.
                bk.SqlBackup(sqlServer);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                conn.Disconnect();
            }

            return true;
        }

        public bool RestoreSqlDatabase(string serverName, string databaseName, string userName, string password, string filePath)
        {
            // All three commands run on this one connection, which stays open from the first
            // command until the finally block closes it.
            SqlConnection myConn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
            try
            {
                // ROLLBACK IMMEDIATE rolls back open transactions and disconnects every other
                // session, so the restore can get exclusive access to SALON.
                SqlCommand singleUserCommand = new SqlCommand("ALTER DATABASE [SALON] SET SINGLE_USER WITH ROLLBACK IMMEDIATE "
                                                       ,myConn);

                singleUserCommand.Connection.Open();
                singleUserCommand.ExecuteNonQuery();

                // USE MASTER moves this connection off SALON before restoring it. Doubling single
                // quotes keeps the path a valid literal, so C:\Salon's.bak becomes
                // C:\Salon''s.bak. WITH REPLACE overwrites the existing database.
                SqlCommand restoreCommand = new SqlCommand("USE MASTER RESTORE DATABASE [SALON] " +
                                                       "FROM DISK='"+filePath.Replace("'", "''")+"' WITH REPLACE"
                                                       , myConn);
                restoreCommand.ExecuteNonQuery();

                // Reopens the database to normal sessions once the restore has finished.
                SqlCommand multiUserCommand = new SqlCommand("ALTER DATABASE [SALON] SET MULTI_USER"
                                                       , myConn);
                multiUserCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // If the failure came after single-user mode was set, this puts the database back
                // into multi-user mode. Errors here, for instance when the connection never
                // opened, are ignored so the original message is the one shown.
                try
                {
                    // Let other sessions connect again after a failed restore.
                    new SqlCommand("ALTER DATABASE [SALON] SET MULTI_USER", myConn).ExecuteNonQuery();
                }
                catch (Exception)
                {
                }
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                myConn.Close();
            }
            return true;
        }

        public void ProgressEventHandler(object sender, Microsoft.SqlServer.Management.Smo.PercentCompleteEventArgs e)
        {
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordWindow passwordWindow = new PasswordWindow();
                passwordWindow.pos = pos;
                passwordWindow.ShowDialog();
                // Data management opens only after a successful password check, the same gate the
                // restore path uses.
                if (passwordWindow.DialogResult != true)
                {
                    return;
                }

                // ManagementData receives the same pos and runs modally; this window stays open
                // afterwards.
                ManagementData window = new ManagementData();
                window.pos = pos;
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnProductManagement_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
