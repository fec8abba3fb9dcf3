/*
 * Lets the user back up or restore the SQL Server database from a full-screen window. The backup
 * button asks for confirmation and makes sure a folder named after today's weekday exists under
 * Global.DB_Backup_Location. It then opens dlgBackup and closes this window once that dialog
 * returns. The restore button asks for confirmation, then a PasswordWindow that receives the same
 * pos, then a .bak file. RestoreSqlDatabase then puts the SALON database in single-user mode,
 * restores over it and returns it to multi-user mode. backupDB and BackupSqlDatabase write a
 * backup, one through a plain T-SQL command and the other through SMO.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Data.OleDb;
using System.Data.SqlClient;
using SalonDB;
using System.Windows.Forms;
using Adastra.RichEditorLibrary;
using Microsoft.Win32;
using Microsoft.PointOfService;
using System.Management;
using System.IO;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace Salon
{
    /// <summary>
    /// ManagementDBWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementDBWindow : Window
    {
        /// <summary>
        /// Not assigned in this class; whatever the creator stores here is handed on to
        /// PasswordWindow before a restore.
        /// </summary>
        public Pos pos;
        #region CONSTRUCTOR

        public ManagementDBWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }

        #endregion

        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {
            if (SalonDB.MyMessageBox.Show("Do you want to backup the database?",
                SalonDB.MyMessageBox.STR_QUESTION,
                 MessageBoxButton.YesNo, MessageBoxImage.Question)
                 == MessageBoxResult.No)
            {

                return;
            }

            DateTime currTime = DateTime.Now;
            try
            {
                DateTime Today = DateTime.Now;
                // Each DayOfWeek maps to its English name, so backups rotate over seven folders,
                // Sunday through Saturday; the result equals Today.DayOfWeek.ToString().
                switch (Today.DayOfWeek)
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
                }

               

                dlgBackup win3 = new dlgBackup();
                win3.ShowDialog();
                
            }
            catch (Exception ex)
            {
                // A failure either in creating the folder or inside dlgBackup lands here;
                // returning skips Close, so the window stays open for another try.
                SalonDB.MyMessageBox.Show(ex.Message,
                    SalonDB.MyMessageBox.STR_ERROR,
                 MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        
            this.Close();
        }

        private void checkFolder(String strDayOfWeek)
        {
            // The trailing separator makes GetDirectoryName return the weekday folder itself: with
            // location C:\Bk and Monday, C:\Bk\Monday\ becomes C:\Bk\Monday.
            String SourceDirectory = Global.DB_Backup_Location + @"\" + strDayOfWeek + @"\";
            String pathDirectory = System.IO.Path.GetDirectoryName(SourceDirectory);
            // CreateDirectory also builds any missing parent folders, so a missing backup root is
            // created along with the weekday folder.
            if (!Directory.Exists(pathDirectory))
            {
                DirectoryInfo di = Directory.CreateDirectory(pathDirectory);
              
            }
        }
        private void backupDB(String strDayOfWeek)
        {

            try
            {
                // One file per weekday folder: the file from the same weekday a week earlier is
                // deleted first, so each folder holds only the latest backup.
                String destination = Global.DB_Backup_Location + "\\" + strDayOfWeek + "\\GlobalCleaner.bak";
                if (File.Exists(destination)) File.Delete(destination);

                // The path is sent as the @destination parameter, which BACKUP DATABASE accepts
                // for its DISK target, so no quoting is built into the text; the path is resolved
                // on the SQL Server machine.
                String sqlCommand = "Backup database GlobalCleaner to disk = @destination";
               
                
                SqlConnection sqlConnection = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                SqlCommand myCommand = new SqlCommand(sqlCommand, sqlConnection);
                myCommand.Parameters.AddWithValue("@destination", destination);
                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                sqlConnection.Close();
            }
     
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
    
    

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            if (SalonDB.MyMessageBox.Show("Do you want to restore the database?",
                SalonDB.MyMessageBox.STR_WARNING,
                 MessageBoxButton.YesNo, MessageBoxImage.Exclamation)
                 == MessageBoxResult.No)
            {
                return;
            }

            // A second gate after the confirmation: only a DialogResult of true from
            // PasswordWindow lets the restore go on.
            PasswordWindow win = new PasswordWindow();
            win.pos = this.pos;
            win.ShowDialog();

            if (win.DialogResult != true)
            {
                return;
            }

            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.InitialDirectory = @"c:\";
            openFileDialog1.Filter = "bak files (*.bak)|*.bak|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // RestoreSqlDatabase opens its connection from Global.DB_REMOTE_CONNECT_INFO and
            // restores the database named SALON.
            if (RestoreSqlDatabase(  Environment.MachineName,
                                    Global.DB_NAME,
                                    Global.DB_ID,
                                    Global.DB_PWD,
                                    openFileDialog1.FileName))
                {
                    SalonDB.MyMessageBox.Show("Database Restoration Complete." + "\nDB Name :" + Global.DB_NAME + "\nPath: " + openFileDialog1.FileName,
                                               "RESTORE DATABASE", 
                                               MessageBoxButton.OK, 
                                               MessageBoxImage.Asterisk);
                }

       
                // Runs after both outcomes; on failure RestoreSqlDatabase has already shown its
                // own error.
                this.Close();
    
        }

        public bool BackupSqlDatabase(string serverName, string databaseName, string userName, string password, string destinationPath)
        {
            // SMO connection with SQL Server authentication; the finally block disconnects it on
            // every path, including the early return.
            Microsoft.SqlServer.Management.Common.ServerConnection conn = new Microsoft.SqlServer.Management.Common.ServerConnection(serverName, userName, password);
            Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(conn);

            try
            {
                // Confirm the file is valid
                if (!File.Exists(destinationPath))
                {
                    SalonDB.MyMessageBox.Show("File does not exist.", SalonDB.MyMessageBox.STR_ERROR,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                Backup bkpDBFull = new Backup();
                bkpDBFull.Action = BackupActionType.Database;
                bkpDBFull.BackupSetDescription = "ArchiveDataBase:" + DateTime.Now.ToShortDateString();
                bkpDBFull.BackupSetName = "Archive";

                bkpDBFull.Database = databaseName;
                BackupDeviceItem bdi = new BackupDeviceItem(destinationPath, DeviceType.File);
                Database db = server.Databases[databaseName];

                // Initialize overwrites existing backup sets in the file instead of appending,
                // Checksum has the server verify page checksums, ContinueAfterError goes on past
                // checksum errors, and the set expires three days after it is written.
                bkpDBFull.Initialize = true;
                bkpDBFull.Checksum = true;
                bkpDBFull.ContinueAfterError = true;
                bkpDBFull.Devices.Add(bdi);
                bkpDBFull.Incremental = false;
                bkpDBFull.ExpirationDate = DateTime.Now.AddDays(3);
                bkpDBFull.LogTruncation = BackupTruncateLogType.TruncateOnly;
                bkpDBFull.FormatMedia = false;
                bkpDBFull.SqlBackup(server);
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message,SalonDB.MyMessageBox.STR_ERROR,
                    MessageBoxButton.OK, MessageBoxImage.Error);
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
            // All three steps share this one connection, so the session that takes single-user
            // mode is the same one that restores and then releases it.
            SqlConnection sqlConnection =  new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);

            try
            {


                // ROLLBACK IMMEDIATE rolls back other sessions' open transactions and disconnects
                // them, so the restore gets exclusive access; without it the ALTER would wait for
                // those sessions.
                String sqlCommand =  "ALTER DATABASE [SALON] SET SINGLE_USER WITH ROLLBACK IMMEDIATE ";
                            
                SqlCommand myCommand = new SqlCommand(sqlCommand, sqlConnection);
                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
 
                // STEP 2. RESTORE

                SqlCommand cmd2 = new SqlCommand ("USE MASTER RESTORE DATABASE [SALON] FROM DISK=@filePath WITH REPLACE", sqlConnection);
                // USE MASTER moves this session out of SALON, because a restore needs no session
                // using the target; the switch holds for step 3. WITH REPLACE overwrites the
                // existing database.
                cmd2.Parameters.AddWithValue("@filePath", filePath);
                cmd2.ExecuteNonQuery();
             

                // STEP 3. SET MULTI USER
                SqlCommand cmd3 =  new SqlCommand("ALTER DATABASE [SALON] SET MULTI_USER", sqlConnection);
                cmd3.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // If the failure came after single-user mode was set, this tries to reopen the
                // database to other sessions; a failure of that attempt is swallowed so the
                // original error is the one shown.
                if (sqlConnection.State == System.Data.ConnectionState.Open)
                {
                    try
                    {
                        SqlCommand cmdReset = new SqlCommand("USE MASTER ALTER DATABASE [SALON] SET MULTI_USER", sqlConnection);
                        cmdReset.ExecuteNonQuery();
                    }
                    catch (SqlException)
                    {
                    }
                }
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                // Also runs after the return in the catch, so the connection is closed on every
                // outcome.
                sqlConnection.Close();
            }

            return true;
        }

        public void ProgressEventHandler(object sender, PercentCompleteEventArgs e)
        {
        }

 

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


    



    }
}
