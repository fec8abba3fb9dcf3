/*
 * Serves as the back-office menu window, where each button opens a management, report, SMS or
 * utility window and hands it the shared Pos object held in the pos field. It also backs up the
 * SQL Server database to a user-chosen folder through SMO. A cloud sync runs CloudAync on a worker
 * task while a progress bar is shown, then rebuilds the in-memory service and category lists of
 * pos from the local database. CloudAync calls its steps in a fixed order: employees first, then
 * deleting the cloud category and service sets fetched with 8, pushing local rows up, pulling
 * cloud rows down, and finally deleting cloud rows whose ids no longer exist locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SalonDB;
using VB = Microsoft.VisualBasic;

namespace Salon
{
    /// <summary>
    /// ManagementWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ManagementWindow : Window
    {

        /// <summary>
        /// Shared Pos object, set by the caller with an object initializer and passed to every
        /// child window; the sync handler clears and refills its serviceList and categoryList
        /// directly, so it must be assigned before that button is used.
        /// </summary>
        public Pos pos;
        String strError = "";
        public ManagementWindow()
        {
            InitializeComponent();

            // Resizing happens in the constructor, before Loaded fires, so the background set in
            // Window_Loaded is painted at full-screen size.
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            String currentPath = System.IO.Directory.GetCurrentDirectory();
            // The background image is optional; the path is built from the working directory, so
            // it is only found when the app is started from the folder holding the image.
            if (System.IO.File.Exists(currentPath + "/bobackground.jpg"))
            {
                var backgroundUri = new Uri(currentPath+"/bobackground.jpg", UriKind.Absolute);
                this.Background = new ImageBrush(new BitmapImage(backgroundUri));
            }
            // Only the value "0" hides the sync button here; Window_Activated runs on every
            // activation and decides its final visibility from the full set of host settings.
            if(Global.UseCloudingReport=="0")
            {
                btnSyncCloudDB.Visibility = Visibility.Hidden;
            }
            // The progress bar and its label stay hidden until a sync starts, and are hidden again
            // when it ends.
            probarSync.Visibility = Visibility.Hidden;
            lblSync.Visibility = Visibility.Hidden;

            if(Global.UsePremiumSMS=="1")
            {
                BtnSMS.IsEnabled = true;
            }
            else
            {
                BtnSMS.IsEnabled = false;
            }

        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void btnManagementService_Click(object sender, RoutedEventArgs e)
        {


            var width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            var height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;


            // The primary screen width picks the layout: at 1920 pixels the full-HD window opens
            // modally, while at 1366 the standard window opens modeless and this menu stays
            // usable.
            if (width >= 1600)
            { 
                ManagementServiceWindowFHD msw = new ManagementServiceWindowFHD() { pos = this.pos };
                msw.ShowDialog();
            }
            else
            {
                ManagementServiceWindow msw = new ManagementServiceWindow() { pos = this.pos };
                msw.Show();
            }
            
        }
        private void btnManagementSystem_Click(object sender, RoutedEventArgs e)
        {

            ManagementSystemConfigWindow mscw = new ManagementSystemConfigWindow() { pos = this.pos };
            mscw.ShowDialog();


        }

        private void btnManagementCustomer_Click(object sender, RoutedEventArgs e)
        {
            CustomerNewWindow mcw = new CustomerNewWindow() { pos = this.pos };
            mcw.Show();
        }

        private void btnManagementEmployee_Click(object sender, RoutedEventArgs e)
        {
            EmployeeWindow mew = new EmployeeWindow() { pos = this.pos };
            mew.Show();
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            ReportWindow rw = new ReportWindow() { pos = this.pos };
            rw.Show();
        }

        private void btnGiftCard_Click(object sender, RoutedEventArgs e)
        {
            GiftCardWindow gcw = new GiftCardWindow() { pos = this.pos };
            gcw.Show();
        }

        private void btnVIP_Click(object sender, RoutedEventArgs e)
        {

            RewardCardWindow rcw = new RewardCardWindow() { pos = this.pos };
            rcw.Show();

        }

        private void BtnEmail_Click(object sender, RoutedEventArgs e)
        {
            EmailWindowBirthday birthday = new EmailWindowBirthday(this.pos);
            birthday.ShowDialog();
        }

        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {

            // Answering No ends the backup before a folder dialog or file is created.
            MessageBoxResult result = MyMessageBox.Show("Do you want to backup the database?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
            {
                return;
            }
            DateTime now = DateTime.Now;
            try
            {
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

                dialog.SelectedPath = @"C:\";  //default
                dialog.ShowNewFolderButton = true; //Can we let user create new folder
                System.Windows.Forms.DialogResult resultRs = dialog.ShowDialog();

                // The dialog result is compared by its enum name, so Cancel or closing the dialog
                // returns without creating any file.
                if(resultRs.ToString() != "OK")
                {
                    return;
                }

                String full_path = dialog.SelectedPath;
                // The backup name joins the database name with the current time in yyyyMMdd-HHmmss
                // form, so each backup within a different second gets its own file.
                String fileName = Global.DB_NAME + "-" + String.Format("{0:yyyyMMdd-HHmmss}", DateTime.Now) + ".bak";
                String file_full_path = full_path + @"\" + fileName;

                // An empty file is created first because BackupSqlDatabase refuses to run unless
                // the destination file already exists; closing it releases the handle so the
                // server can write to it.
                var myFile = System.IO.File.Create(file_full_path);

                // to remove the lock. You can also create a separate stream
                myFile.Close();
                // The server name is the local machine name, so the backup is made by the default
                // SQL Server instance on this computer and the path is opened by that server
                // process.
                if (BackupSqlDatabase(
                                  Environment.MachineName,
                                  Global.DB_NAME,
                                  Global.DB_ID,
                                  Global.DB_PWD,
                                  file_full_path) == false)
                {
                    // BackupSqlDatabase has already shown its own error message when it returns
                    // false, so this handler just stops without a success message.
                    return;
                }

                MyMessageBox.Show("Success!\nPath: "+ file_full_path, MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.None);
                
            }
            catch(Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs a full database backup through SMO and returns true only when SqlBackup completes;
        /// a missing destination file or any exception shows an error box and returns false, and
        /// the connection is disconnected in every case.
        /// </summary>
        public bool BackupSqlDatabase(String serverName, String databaseName, String userName, String password, String destinationPath)
        {
            Microsoft.SqlServer.Management.Common.ServerConnection connection =
                new Microsoft.SqlServer.Management.Common.ServerConnection(serverName, userName, password);
            Microsoft.SqlServer.Management.Smo.Server sqlServer = new Microsoft.SqlServer.Management.Smo.Server(
                connection);
            try
            {

                if (System.IO.File.Exists(destinationPath) == false)
                {
                    MyMessageBox.Show("Not exist file", MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                Microsoft.SqlServer.Management.Smo.Backup bkpDBFull = new Microsoft.SqlServer.Management.Smo.Backup()
                {
                    Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Database
                };
                bkpDBFull.BackupSetDescription = "ArchiveDataBase:" + DateTime.Now.ToShortDateString();
                bkpDBFull.BackupSetName = "Archive";

                bkpDBFull.Database = databaseName;
                Microsoft.SqlServer.Management.Smo.BackupDeviceItem bkpDevice =
                    new Microsoft.SqlServer.Management.Smo.BackupDeviceItem(destinationPath, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                Microsoft.SqlServer.Management.Smo.Database db = sqlServer.Databases[databaseName];
                // Initialize set to true overwrites any backup sets already on the device, so the
                // pre-created file holds only this backup.
                bkpDBFull.Initialize = true;
                bkpDBFull.Checksum = true;
                bkpDBFull.ContinueAfterError = true;
                bkpDBFull.Devices.Add(bkpDevice);
                bkpDBFull.Incremental = false;
                // The backup set is marked as expiring three days after it is taken.
                bkpDBFull.ExpirationDate = DateTime.Now.AddDays(3);
                bkpDBFull.LogTruncation = Microsoft.SqlServer.Management.Smo.BackupTruncateLogType.Truncate;
                bkpDBFull.FormatMedia = false;
                bkpDBFull.SqlBackup(sqlServer);
                return true;
            }
            catch(Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        private void btnDB_Click(object sender, RoutedEventArgs e)
        {
            ManagementDBWindow mdw = new ManagementDBWindow() { pos = this.pos };
            mdw.Show();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            ManagementSalesReturnMenuWindow msrmw = new ManagementSalesReturnMenuWindow() { pos = this.pos };
            msrmw.Show();
        }

        private void BtnSMS_Click(object sender, RoutedEventArgs e)
        {
            // The flag is checked again on click, even though Window_Loaded disables the button
            // when premium SMS is off.
            if(Global.UsePremiumSMS =="1")
            {
                SmsWindow smsWindow = new SmsWindow(this.pos);
                smsWindow.ShowDialog();
            }
        }

        private void BtnCarrier_Click(object sender, RoutedEventArgs e)
        {
            SmsCarrierWindow smsWindow = new SmsCarrierWindow(this.pos);
            smsWindow.ShowDialog();
        }

        private void btnUtil_Click(object sender, RoutedEventArgs e)
        {
            dlgUtility dlg = new dlgUtility();
            dlg.ShowDialog();
        }

        private async void btnSyncCloudDB_Click(object sender, RoutedEventArgs e)
        {
            // Every host setting must be non-empty and cloud reporting must be "1"; this matches
            // the test in Window_Activated that shows the button.
            if (Global.UseCloudingReport != "1" || Global.HostAddress == "" || Global.HostUsername == "" || Global.HostPasscode == "" || Global.HostStoreCode == "")
            {
                MyMessageBox.Show("Failed. Please check connection parameters.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                return;
            }

            // CloudAync runs on a thread-pool task so the window keeps repainting the progress bar
            // while the sync steps block on database and cloud calls.
            Task<string> slowTask = Task<string>.Factory.StartNew(() => CloudAync());
            probarSync.Visibility = Visibility.Visible;
            lblSync.Visibility = Visibility.Visible;

            await slowTask;
            // The task has finished at this point, so reading Result does not block; it is always
            // "Done!", because each step catches its own exceptions.
            var result = slowTask.Result.ToString();


            probarSync.Visibility = Visibility.Hidden;
            lblSync.Visibility = Visibility.Hidden;

            Service service = new Service();
            Category category = new Category();
            // Both lists are cleared and reloaded from the local database after the sync, which
            // replaces the rows the sync steps appended to them.
            pos.serviceList.Clear();
            service.GetServiceInfo(pos.serviceList);

            pos.categoryList.Clear();
            category.GetCategoryInfo(pos.categoryList);
            MyMessageBox.Show(result, MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);

            
        }

        /// <summary>
        /// Fetches the cloud category set selected with 8, then removes each of those categories
        /// from the cloud, from the local database and from the in-memory list of pos, matching on
        /// Category_id.
        /// </summary>
        private void deleteLocalAndCloudingCategory()
        {
            try
            {
                Category cat = new Category();
                List<Category> catList = new List<Category>();
                cat.GetCategoryInfoFromCloud(catList, 8);

                foreach (Category aCat in catList)
                {
                    cat.deleteCategoryToCloud(aCat.Category_id);
                    aCat.deleteCategoryToDB();

                    // RemoveAll drops every entry with that id, so duplicates in the in-memory
                    // list are removed as well.
                    pos.categoryList.RemoveAll(x => x.Category_id == aCat.Category_id);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("deleteLocalAndCloudingCategory - " + ex.Message);
            }
        }
        /// <summary>
        /// Handles the service set fetched from the cloud with 8 the same way
        /// deleteLocalAndCloudingCategory handles categories, matching on Service_Id.
        /// </summary>
        private void deleteLocalAndCloudingService()
        {
            try
            {
                Service service = new Service();
                List<Service> serviceList = new List<Service>();
                service.GetServiceInfoFromCloud(serviceList, 8);

                foreach (Service aSer in serviceList)
                {
                    service.deleteServiceToCloud(aSer.Service_Id);
                    aSer.deleteServiceToDB();

                    pos.serviceList.RemoveAll(x => x.Service_Id == aSer.Service_Id);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("deleteLocalAndCloudingService - " + ex.Message);
            }
        }
        /// <summary>
        /// Each step traps its own exceptions and shows a message, so a failure in one step does
        /// not stop the steps after it; categories are pushed and pulled before services, and the
        /// unmatched-row cleanup runs last, after both directions have been synced.
        /// </summary>
        public string CloudAync()
        {

            syncEmployeeDBToCloud();
            deleteLocalAndCloudingCategory();
            deleteLocalAndCloudingService();
            syncCategoryDBToCloud();
            syncServicesDBToCloud();
            syncCategoryDBToLocal();
            syncServicesDBToLocal();
            deleteUnmatchedCategoryCloud();
            deleteUnmatchedServiceCloud();

            return "Done!";
        }
        private void syncEmployeeDBToCloud()
        {

            try
            {
                Employee emp = new Employee();
                // All employees in the cloud are deleted first and then the full local employee
                // list is uploaded, so the cloud ends up mirroring the local table rather than
                // being merged with it.
                emp.deleteEmployeesToCloud();


                List<Employee> emp_list = new List<Employee>();
                emp.GetEmployeeInfo(emp_list);
                emp.SyncCloudDB(emp_list);

                List<EmployeeService> employeeServices = pos.employeeServiceList;

                EmployeeService es = new EmployeeService();
                // Cloud employee-service links are also cleared, then rebuilt from the in-memory
                // pos.employeeServiceList, not from the database.
                es.deleteCloudEmployeesServices();
                foreach (EmployeeService employeeService in employeeServices)
                {
                    // An ID of -1 marks a link that is not yet in the local database; it is
                    // inserted, and its ID is changed to 1 so a later sync updates it instead of
                    // inserting it again.
                    if (employeeService.ID == -1)
                    {
                        employeeService.addEmployeeServiceToDB();
                        employeeService.ID = 1;
                    }
                    else
                    {
                        employeeService.updateEmployeeServiceToDB();
                    }

                    // Each link is uploaded after its local insert or update, so the cloud
                    // receives the same entries the local database now holds.
                    employeeService.insertCloudEmployeesServices();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Reads every local category and pushes the list to the cloud through SyncCloudDB.
        /// </summary>
        private void syncCategoryDBToCloud()
        {

            try
            {
                try
                {
                    Category cat = new Category();
                    List<Category> category_list = new List<Category>();
                    cat.GetCategoryInfo(category_list);
                    cat.SyncCloudDB(category_list);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(" syncCategoryDBToCloud - " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" syncCategoryDBToCloud - " + ex.Message);
            }


        }
        /// <summary>
        /// Reads every local service and pushes the list to the cloud through SyncCloudDB.
        /// </summary>
        private void syncServicesDBToCloud()
        {
            
            try
            {
                Service service = new Service();
                List<Service> service_list = new List<Service>();
                service.GetServiceInfo(service_list);
                service.SyncCloudDB(service_list);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" syncServicesDBToCloud - " + ex.Message);
            }
        }

        /// <summary>
        /// Pulls the cloud category set selected with 0 into the local database, then repoints
        /// child categories from the parent's temporary id to its local Category_id before saving
        /// ids and parents back.
        /// </summary>
        private void syncCategoryDBToLocal()
        {

            try
            {
                Category cat = new Category();
                List<Category> category_list = new List<Category>();
                cat.GetCategoryInfoFromCloud(category_list,0);
                cat.SyncCloudDBToLocal(category_list);

                // Tracks children already repointed so none is moved twice: if parent A has
                // CategoryTemp_id 5 and Category_id 12, a child with Parent_id 5 becomes 12; if
                // parent C has CategoryTemp_id 12, the set keeps that child from being moved again
                // to C.
                HashSet<Category> rewired = new HashSet<Category>();
                // Only categories whose Parent_id is 0 are treated as parents, so just one level
                // of children is repointed.
                foreach (Category parentCategory in category_list.Where(category => category.Parent_id == 0))
                {
                    foreach (Category childCategory in category_list.Where(child => child.Parent_id == parentCategory.CategoryTemp_id && !rewired.Contains(child)))
                    {
                        childCategory.Parent_id = parentCategory.Category_id;
                        rewired.Add(childCategory);
                    }
                }

                // The ids are written back to the cloud before the local parent links are updated,
                // and both calls use the list with the repointed Parent_id values.
                cat.updateCloudCategoryID(category_list);
                cat.updateLocalParentID(category_list);

                foreach (Category item in category_list)
                {
                   
                    // The pulled categories are appended to the shared list; the sync button
                    // handler later clears and reloads that list from the database.
                    pos.categoryList.Add(item);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("syncCategoryDBToLocal - " + ex.Message);
            }
        }

        /// <summary>
        /// Removes from the cloud any category in the set fetched with 9 whose Category_id is not
        /// found among local categories; local rows are never deleted here.
        /// </summary>
        private void deleteUnmatchedCategoryCloud()
        {

            try

            {
                Category cat = new Category();
                List<Category> localCategory_list = new List<Category>();
                cat.GetCategoryInfo(localCategory_list);


                List<Category> cloudCategory_list = new List<Category>();
                cat.GetCategoryInfoFromCloud(cloudCategory_list, 9);

                foreach (Category aCat in cloudCategory_list)
                {
                    // FindIndex returns -1 when no local category has the id, which is the only
                    // case that deletes the cloud row.
                    int mIndex = localCategory_list.FindIndex(x => x.Category_id == aCat.Category_id);
                    if (mIndex < 0)
                    {
                        aCat.deleteCategoryToCloud(aCat.Category_id);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("deleteUnmatchedCategoryCloud - " + ex.Message);
            }
        }

        /// <summary>
        /// Removes from the cloud any service in the set fetched with 9 whose Service_Id has no
        /// local match; the local table is only read.
        /// </summary>
        private void deleteUnmatchedServiceCloud()
        {
            try
            {
                Service ser = new Service();
                List<Service> localService_list = new List<Service>();
                ser.GetServiceInfo(localService_list);


                List<Service> cloudService_list = new List<Service>();
                ser.GetServiceInfoFromCloud(cloudService_list, 9);

                foreach (Service aSer in cloudService_list)
                {
                    int mIndex = localService_list.FindIndex(x => x.Service_Id == aSer.Service_Id);
                    if (mIndex < 0)
                    {
                        aSer.deleteServiceToCloud(aSer.Service_Id);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("deleteUnmatchedServiceCloud - " + ex.Message);
            }
        }
        /// <summary>
        /// Pulls the cloud service set selected with 0 into the local database, writes the ids back
        /// to the cloud and appends the services to the shared list; unlike categories, services
        /// have no parent links to repoint.
        /// </summary>
        private void syncServicesDBToLocal()
        {

            try
            {
                Service service = new Service();
                List<Service> service_list = new List<Service>();
                service.GetServiceInfoFromCloud(service_list,0);
                service.SyncCloudDBToLocal(service_list);
                service.updateCloudServiceID(service_list);

                foreach (Service item in service_list)
                {
                 
                    pos.serviceList.Add(item);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("syncServicesDBToLocal - " + ex.Message);
            }
        }

        /// <summary>
        /// Only shows the progress bar and its label; nothing in this handler hides them again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            probarSync.Visibility = Visibility.Visible;
            lblSync.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs on every activation, including when a child dialog closes, so changes to the cloud
        /// settings made elsewhere take effect as soon as this window regains focus.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (Global.UseCloudingReport == "1" && Global.HostAddress != "" && Global.HostUsername != "" && Global.HostPasscode != "" && Global.HostStoreCode != "")
            {
                btnSyncCloudDB.Visibility = Visibility.Visible;
            }
            else
            {
                btnSyncCloudDB.Visibility = Visibility.Hidden;
            }
        }
    }
}
