/*
 * A WPF settings window that moves configuration between the shared Global fields and its
 * controls, and runs SQL Server setup actions from the values typed into the form. On load it
 * fills the two combo boxes, has PosSystemConfig read the XML settings, then copies Global into
 * the controls; Save copies the controls back into Global before PosSystemConfig writes them out.
 * Each database button first builds a connection string in Global.DB_REMOTE_CONNECT_INFO from the
 * current form, aimed at master or at the named database, and then calls DB or DBManager. The
 * Encrypt and Decrypt buttons convert between config.xml and config.dat one line at a time, and
 * the user level decides which of these controls are visible.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Controls;

using BizSystemConfigurator;
using Microsoft.Win32;

using SalonDB;
using ActivationCryptoEngine;
namespace SetupConfig
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These are relative paths, so both files are found against the process's current working
        /// directory rather than the executable's folder.
        /// </summary>
        private string XMLFileName = "config.xml";
        private string dataFileName = "config.dat";

        private string DbTypeLocal = "Local";
        private string DbTypeNetwork = "Network";
        /// <summary>
        /// These strings are compared with Global.DB_TYPE; GetOnScreen only ever writes the IP or
        /// Network value back.
        /// </summary>
        private string DbTypeIP = "IP";
        private string LocalIP = "127.0.0.1";
        private string dbname = "Salon";

        /// <summary>
        /// These entries fill comBoxProcessor in this order; PutOnScreen later selects one by
        /// setting the box's Text to the saved processor string.
        /// </summary>
        private static string[] processorArray =
        {
            "GSAR", "FDCN", "BPS", "CES", "FDNN", "FDC", "NDC", "LYNK", "VISA",
        };

        /// <summary>
        /// These fill comBoxBusinessType; the saved Global.sBusinessType is matched against them
        /// through the box's Text.
        /// </summary>
        private static string[] businessTypeArray =
        {
           "Nail", "Hair", "Facial", "Massage"
        };

        /// <summary>
        /// Opening the window without a level gives the full admin view.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            SetUIUserLevel(User.Level.Admin);
        }

        /// <summary>
        /// The caller picks the level, which decides the visible tabs and buttons.
        /// </summary>
        public MainWindow(User.Level user)
        {
            InitializeComponent();

            SetUIUserLevel(user);
        }

        /// <summary>
        /// User hides only the activation tab, and Admin shows that tab plus the encrypt and
        /// decrypt buttons. Any other level leaves the visibilities set in XAML.
        /// </summary>
        private void SetUIUserLevel(User.Level user)
        {
            switch (user)
            {
                case User.Level.User:
                    TabActivation.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case User.Level.Admin:
                    TabActivation.Visibility = System.Windows.Visibility.Visible;
                    btnEncrypt.Visibility = System.Windows.Visibility.Visible;
                    btnDecrypt.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Both combo boxes are filled before PutOnScreen runs, so the Text values it assigns can
        /// match existing items. If the XML read fails, the controls keep their XAML defaults.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (string businessType in businessTypeArray)
                {
                    // Create the new item
                    ComboBoxItem newItem = new ComboBoxItem();

                    // Add the Content
                    newItem.Content = businessType;
                    newItem.HorizontalContentAlignment = HorizontalAlignment.Center;

                    // Format the text
                    newItem.FontSize = 18;
                    newItem.Margin = new Thickness(0, 0, 0, 0);

                    comBoxBusinessType.Items.Add(newItem);

                }

                foreach (string processor in processorArray)
                {
                    // Create the new item
                    ComboBoxItem newItem = new ComboBoxItem();

                    // Add the Content
                    newItem.Content = processor;
                    newItem.HorizontalContentAlignment = HorizontalAlignment.Center;

                    // Format the text
                    newItem.FontSize = 18;
                    newItem.Margin = new Thickness(0, 0, 0, 0);

                    comBoxProcessor.Items.Add(newItem);

                }

                // PutOnScreen only runs after Global has been loaded from the XML file; an
                // unsuccessful read stops here without showing anything.
                bool success = PosSystemConfig.ReadXmlSystemFile();
                if (!success) return;

                success = PutOnScreen();
                if (!success) return;
             
            }
            catch (Exception err)
            {
               MessageBox.Show(err.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies every Global setting into its control, the reverse of GetOnScreen. It returns
        /// false after showing the error, and controls filled before the exception keep their new
        /// values.
        /// </summary>
        private bool PutOnScreen()
        {
            try
            {
                comBoxBusinessType.Text = Global.sBusinessType;

                //Network
                if (Global.DB_TYPE==DbTypeIP)  RadBtnIP.IsChecked = true;
                else  RadBtnNetwork.IsChecked = true; 
               
                // Any type other than IP checks the Network button, and the server text goes to
                // the instance box for every such type.
                if (Global.DB_TYPE != DbTypeIP) ComBoxDBInstanceNetwork.Text = Global.DB_SERVER;
                else txtBoxDBIPAddress.Text = Global.DB_SERVER;
                    
                txtBoxDBPort.Text = Global.DB_PORT;

                txtBoxDBID.Text = Global.DB_ID;
                txtBoxDBPassword.Text = Global.DB_PWD;

                // The name goes into two boxes: txtBoxDBName feeds import and the
                // database-targeted connection string, and TxtBoxDatabaseName feeds the create and
                // delete buttons.
                txtBoxDBName.Text = Global.DB_NAME; 
                TxtBoxDatabaseName.Text = Global.DB_NAME;
               

                TxtBoxServerIP.Text = Global.ServerIP;
                TxtBoxPort.Text = Global.ServerPort;

                TxtBoxPhone.Text = Global.Phone;
                TxtBoxAddress.Text = Global.Address;
                TxtBoxEmail.Text = Global.Email;

                TxtBoxRegPath.Text = Global.RegPath;
                TxtBoxRegName.Text = Global.RegName;
                
                // The trial counters are integers in Global and are shown as text; GetOnScreen
                // parses them back.
                TxtBoxTrialDays.Text = Global.TrialDays.ToString();
                TxtBoxTrialRunTimes.Text = Global.TrialRunTimes.ToString();


                //PC Charge
                chkBoxUse.IsChecked = Global.bPC_Use;
                comBoxProcessor.Text = Global.sPC_Processor;
                txtBoxServerIP.Text = Global.sPC_IP;
                txtBoxPort.Text = Global.sPC_Port;
                txtBoxTimeOut.Text = Global.sPC_TimeOut;
                txtBoxUserID.Text = Global.sPC_UserId;
                txtBoxManagerID.Text = Global.sPC_ManagerId;
                txtBoxManagerPwd.Text = Global.sPC_ManagerPwd;
                txtBoxMerchantID.Text = Global.sPC_MerchantId;

            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : PutOnScreen", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }

            return true;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies the controls into Global field by field. An exception returns false after a
        /// message, but the fields assigned before the throw have already changed in Global.
        /// </summary>
        private bool GetOnScreen()
        {
            try
            {
                //Business
                Global.sBusinessType = comBoxBusinessType.Text;

                //DB
                Global.DB_TYPE = (bool)RadBtnIP.IsChecked? DbTypeIP : DbTypeNetwork;
                // The server text comes from the IP box or the instance combo, matching the
                // DB_TYPE chosen just above. A saved Local type therefore comes back as Network
                // here.
                if ((bool)RadBtnIP.IsChecked)  Global.DB_SERVER = txtBoxDBIPAddress.Text;
                else Global.DB_SERVER = ComBoxDBInstanceNetwork.Text;
                    
                Global.DB_PORT = txtBoxDBPort.Text;

                Global.DB_ID = txtBoxDBID.Text;
                Global.DB_PWD = txtBoxDBPassword.Text;

                Global.DB_NAME = txtBoxDBName.Text; 
                     
                Global.ServerIP = TxtBoxServerIP.Text;
                Global.ServerPort = TxtBoxPort.Text;

                Global.Phone = TxtBoxPhone.Text;
                Global.Address = TxtBoxAddress.Text;
                Global.Email = TxtBoxEmail.Text;

                Global.RegPath = TxtBoxRegPath.Text;
                Global.RegName = TxtBoxRegName.Text;

                
                // Convert.ToInt32 throws FormatException on text such as "" or "abc". The catch
                // then returns false, so the trial fields and every PC Charge field below keep
                // their old Global values.
                Global.TrialDays = Convert.ToInt32(TxtBoxTrialDays.Text);
                Global.TrialRunTimes = Convert.ToInt32(TxtBoxTrialRunTimes.Text);


                //PC Charge
                Global.bPC_Use = (bool)chkBoxUse.IsChecked;
                Global.sPC_Processor = comBoxProcessor.Text;
                Global.sPC_IP = txtBoxServerIP.Text;
                Global.sPC_Port = txtBoxPort.Text;
                Global.sPC_TimeOut = txtBoxTimeOut.Text;
                Global.sPC_UserId = txtBoxUserID.Text;
                Global.sPC_ManagerId = txtBoxManagerID.Text;
                Global.sPC_ManagerPwd = txtBoxManagerPwd.Text;
                Global.sPC_MerchantId = txtBoxMerchantID.Text;

            }
            catch (Exception err)
            {
                MyMessageBox.Show(err.Message, MyMessageBox.STR_ERROR + " : GetOnScreen", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Global has to hold the form values before SaveXmlConfig writes them, so GetOnScreen runs
        /// first. The first step that returns false ends the handler without the success message.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            bool success = GetOnScreen();
            if (!success) return;

            success = PosSystemConfig.SaveXmlConfig();
            if (!success) return;

            MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
        }
     
        /// <summary>
        /// Reads config.xml one line at a time, passes each line through Crypto.Encrypt and writes
        /// one output line per input line to config.dat, replacing that file. Line structure is
        /// kept, so DecryptXmlFile can reverse the file line by line.
        /// </summary>
        private bool EncryptXmlFile()
        {
            string strLine;
            string eStrLine;
            StreamReader sr = null;
            StreamWriter sw = null;

            try
            {
                sr = new StreamReader(XMLFileName);
                // StreamWriter with a path replaces any existing config.dat; if opening it throws,
                // the finally block still closes the reader already opened.
                sw = new StreamWriter(dataFileName);
                while ((strLine = sr.ReadLine()) != null)
                {
                    eStrLine = Crypto.Encrypt(strLine, true);
                    sw.WriteLine(eStrLine);
                }


            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : EncryptXmlFile");
                return false;
            }
            finally
            {
                // Closing the writer flushes its buffer, so config.dat is only complete once this
                // finally block has run.
                if (sr != null) sr.Close();
                if (sw != null) sw.Close();
            }

            return true;
        }

        /// <summary>
        /// The mirror of EncryptXmlFile: each config.dat line goes through Crypto.Decrypt and the
        /// result replaces config.xml. A line that fails to decrypt stops the loop, and the lines
        /// written before it stay in config.xml.
        /// </summary>
        private bool DecryptXmlFile()
        {
            string strLine;
            string eStrLine;
            StreamReader sr = null;
            StreamWriter sw = null;

            try
            {
                sr = new StreamReader(dataFileName);
                sw = new StreamWriter(XMLFileName);
                while ((strLine = sr.ReadLine()) != null)
                {
                    eStrLine = Crypto.Decrypt(strLine, true);
                    sw.WriteLine(eStrLine);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : DecryptXmlFile");
                return false;
            }
            finally
            {
                if (sr != null) sr.Close();
                if (sw != null) sw.Close();
            }

            return true;
        }

        /// <summary>
        /// Replaces config.xml with only a declaration and an empty ROOT element. Any exception
        /// returns false without a message.
        /// </summary>
        private bool CreateXmlFile()
        {
            // Create xml document
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Create XmlDeclaration and append it
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));

                // Create root node
                XmlNode rootNode = xmlDoc.CreateElement("", "ROOT", "");
                xmlDoc.AppendChild(rootNode);

                // save the document            
                xmlDoc.Save(XMLFileName);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// InnerXml parses the text as markup, so "&lt;a/&gt;" becomes a child element and
        /// malformed text throws XmlException. The node is created but not appended; the caller
        /// must attach it.
        /// </summary>
        protected XmlNode CreateNode(XmlDocument xmlDoc, string name, string innerXml)
        {
            XmlNode node = xmlDoc.CreateElement(string.Empty, name, string.Empty);
            node.InnerXml = innerXml;
            return node;
        }

        /// <summary>
        /// The bool result is discarded; failure is reported only through the message box inside
        /// EncryptXmlFile.
        /// </summary>
        private void btnEncrypt_Click(object sender, RoutedEventArgs e)
        {
            EncryptXmlFile();
        }

        private void btnDecrypt_Click(object sender, RoutedEventArgs e)
        {
            // The result is discarded here as well; DecryptXmlFile shows its own error.
            DecryptXmlFile();
        }

        /// <summary>
        /// One handler serves every database-type radio button and switches on the control's Name,
        /// so renaming a button in XAML removes its case. Local and IP both show the IP grid.
        /// </summary>
        private void RadBtnDBType_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The cast throws if the sender is not a RadioButton; the catch below reports
                // that.
                string sButtonName = ((RadioButton)sender).Name;

                switch (sButtonName)
                {
                    case "RadBtnLocal":
                        GrdIP.Visibility = System.Windows.Visibility.Visible;
                        GrdNetwork.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "RadBtnNetwork":
                        GrdIP.Visibility = System.Windows.Visibility.Collapsed;
                        GrdNetwork.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case "RadBtnIP":
                        GrdIP.Visibility = System.Windows.Visibility.Visible;
                        GrdNetwork.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : RadBtnDBType_Checked", MessageBoxButton.OK, MessageBoxImage.Error);
            }//end catch
        }

        private void BtnImportFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The connection targets master for the existence check and any creation step.
                // After a creation, the script runs in the new database.
                string sqlFilePath = TxtBoxSqlFilePath.Text;

                //SetDBConnInfo
                DB db = new DB();
                // The master-targeted string is stored in Global before any DBManager call below.
                bool success = SetDBConnInfo(db);
                if (!success) return;

                DBManager dbManager = new DBManager();
               
                //1. Create New Databse
                if (dbManager.Exists(txtBoxDBName.Text) == DBManager.eDBResult.OK)
                {
                    success = dbManager.ExecuteSqlScript(sqlFilePath);
                    if (!success) return;
                }
                else
                {
                    success = dbManager.CreateNewDatabase(txtBoxDBName.Text);
                    if (!success) return;

                    // The string is switched to the new catalog only after CreateNewDatabase
                    // succeeds, because before that the name does not exist on the server.
                    success = SetDBUpdateConnInfo(db);
                    if (!success) return;

                    success = dbManager.ExecuteSqlScript(sqlFilePath);
                    if (!success) return;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : BtnImportFile_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds the master-targeted connection string and then calls AttachDatabase. It has no
        /// try block of its own.
        /// </summary>
        private void BtnIAttachFile_Click(object sender, RoutedEventArgs e)
        {
            //SetDBConnInfo
            DB db = new DB();
            DBManager dbManager = new DBManager();
            if (!SetDBConnInfo(db)) return;

            dbManager.AttachDatabase();
        }

        /// <summary>
        /// Puts the chosen .sql path into TxtBoxSqlFilePath for the import handler to read.
        /// Cancelling or closing the dialog leaves the previous path in place.
        /// </summary>
        private void BtnGetSqlFilePath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".sql";
                openFileDialog.Filter = "sql files (*.sql)|*.sql|All files (*.*)|*.*";
                bool? result = openFileDialog.ShowDialog();

                // ShowDialog returns a nullable bool; both null and false mean no file was chosen.
                if (result == null || result == false) return;

                TxtBoxSqlFilePath.Text = openFileDialog.FileName;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : BtnGetSqlFilePath_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Creates the database named in TxtBoxDatabaseName, not txtBoxDBName, after a non-empty
        /// check and a confirmation.
        /// </summary>
        private void BtnCreateDatabase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string dbname = TxtBoxDatabaseName.Text;
                if (string.IsNullOrEmpty(dbname))
                {
                    MessageBox.Show("Database name is empty.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                MessageBoxResult result = MessageBox.Show("Do you want to create new database?", "Question",
                                                           MessageBoxButton.OKCancel, MessageBoxImage.Question);
                // With OKCancel, closing the dialog also returns Cancel, so only an explicit OK
                // goes on.
                if (result == MessageBoxResult.Cancel) return;

                DB db = new DB();
                DBManager dbManager = new DBManager();
                if (!SetDBConnInfo(db)) return;
                if (!dbManager.CreateNewDatabase(dbname)) return;

                MessageBox.Show("A new database has been created.\nDB Name : " + dbname, "Success", MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : BtnCreateDatabase_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Tests the master-targeted settings in two stages, each with its own message: DbConnect
        /// for the server and DbOpen for the connection. DbClose is reached only when both succeed.
        /// </summary>
        private void BtnConnectDatabase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DB db = new DB();
                bool success = SetDBConnInfo(db);
                if (!success)
                {
                    return;
                }

                success = db.DbConnect();
                if (!success)
                {
                    MessageBox.Show("It cannot connect to the database server.", "Database", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                success = db.DbOpen();
                if (!success)
                {
                    MessageBox.Show("It can't connect to database.", "Database", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                db.DbClose();
                MessageBox.Show("Connected.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : BtnConnectDatabase_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// The result is written to the shared Global.DB_REMOTE_CONNECT_INFO rather than returned.
        /// It always targets master, whatever database name is on screen.
        /// </summary>
        private bool SetDBConnInfo(DB db)
        {
            try
            {
                string network = null;
                // If neither radio button is checked, network stays null and the string starts
                // with "Data Source=;".
                if ((bool)RadBtnNetwork.IsChecked)
                {
                    network = ComBoxDBInstanceNetwork.Text;
                }
                else if ((bool)RadBtnIP.IsChecked)
                {
                    network = txtBoxDBIPAddress.Text;
                }

                string port = txtBoxDBPort.Text;

                string id = txtBoxDBID.Text;
                string pwd = txtBoxDBPassword.Text;
                
                // Example: server "DBHOST", port "1433", id "u", password "p" gives "Data
                // Source=DBHOST,1433;Initial Catalog=master;User ID=u;Pwd=p". An empty port drops
                // the ",1433" part.
                Global.DB_REMOTE_CONNECT_INFO = "Data Source=" + network + (string.IsNullOrEmpty(port) ? "" : "," + port) + ";Initial Catalog=" + "master" + ";User ID=" + id + ";Pwd=" + pwd; ;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : SetDBConnInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the same string as SetDBConnInfo, but the catalog is the name in txtBoxDBName, so
        /// later calls work inside that database.
        /// </summary>
        private bool SetDBUpdateConnInfo(DB db)
        {
            try
            {
                string network = null;
                if ((bool)RadBtnNetwork.IsChecked)
                {
                    network = ComBoxDBInstanceNetwork.Text;
                }
                else if ((bool)RadBtnIP.IsChecked)
                {
                    network = txtBoxDBIPAddress.Text;
                }

                string port = txtBoxDBPort.Text;

                string id = txtBoxDBID.Text;
                string pwd = txtBoxDBPassword.Text;

                string dbName = txtBoxDBName.Text;

                // Example: with txtBoxDBName "Salon" and an empty port this gives "Data
                // Source=DBHOST;Initial Catalog=Salon;User ID=u;Pwd=p".
                Global.DB_REMOTE_CONNECT_INFO = "Data Source=" + network + (string.IsNullOrEmpty(port) ? "" : "," + port) + ";Initial Catalog=" + dbName + ";User ID=" + id + ";Pwd=" + pwd; ;

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : SetDBConnInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks DBManager for the SQL Server instances it can see on the network and loads them
        /// into the instance combo. The user can then pick one instead of typing it.
        /// </summary>
        private void BtnDBInstance_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DB db = new DB();
                DBManager dbManager = new DBManager();
                ObservableCollection<DBServer> instanceCollection = dbManager.GetSQLNetworkInstances();
                ObservableCollection<string> instanceNames = new ObservableCollection<string>();

                foreach (DBServer instance in instanceCollection)
                {
                    string instanceName = instance.Name + "\\" + instance.Instance;
                    // Only the server Name is added, so the picked text has no instance part.
                    instanceNames.Add(instance.Name);
                }

                // ItemsSource is cleared first because WPF throws if Items is changed while an
                // ItemsSource is bound. This order also drops any items that were added directly.
                ComBoxDBInstanceNetwork.ItemsSource = null;
                ComBoxDBInstanceNetwork.Items.Clear();
                ComBoxDBInstanceNetwork.ItemsSource = instanceNames;

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : BtnDBInstance_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs DBManager.DoUpdate against the database named in txtBoxDBName and reports the
        /// outcome. It has no try block.
        /// </summary>
        private void BtnUpdateDatabase_Click(object sender, RoutedEventArgs e)
        {
            bool ret = false;

            //SetDBConnInfo
            DB db = new DB();
            DBManager dbManager = new DBManager();

            bool success = SetDBUpdateConnInfo(db);
            if (!success) return;

            // ret only mirrors success, so the message below depends on DoUpdate alone.
            success = dbManager.DoUpdate();
            if (!success)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }

            // DbClose runs on this method's own DB instance, whatever DoUpdate returned.
            db.DbClose();

            if (ret)
                MessageBox.Show("Updated.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
            else
                MessageBox.Show("Failed to update the database.", "Failure", MessageBoxButton.OK, MessageBoxImage.Error);

        }

        /// <summary>
        /// Same flow as BtnUpdateDatabase_Click, but it calls CreateAllTables against the
        /// database-targeted string.
        /// </summary>
        private void BtnCreateAllTables_Click(object sender, RoutedEventArgs e)
        {
            bool ret = false;

            //SetDBConnInfo
            DB db = new DB();
            DBManager dbManager = new DBManager();

            bool success = SetDBUpdateConnInfo(db);
            if (!success) return;

            success = dbManager.CreateAllTables();
            if (!success)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }

            db.DbClose();

            if (ret)
                MessageBox.Show("Created.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
            else
                MessageBox.Show("Failed to create the database.", "Failure", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Same guard and confirmation as BtnCreateDatabase_Click, then a delete through the
        /// master-targeted string. An empty TxtBoxDatabaseName stops it before any connection is
        /// built.
        /// </summary>
        private void BtnDeleteDatabase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string dbname = TxtBoxDatabaseName.Text;
                if (string.IsNullOrEmpty(dbname))
                {
                    MessageBox.Show("Database name is empty.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                string delMsg = "Are you sure you want to delete this database?";

                MessageBoxResult result = MessageBox.Show(delMsg, MyMessageBox.STR_WARNING,
                                                           MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Cancel) return;
                
                DB db = new DB();
                DBManager dbManager = new DBManager();
                if (!SetDBConnInfo(db)) return;
                // A false result returns without the success message.
                if (!dbManager.DeleteDatabase(dbname)) return;

                MessageBox.Show("Database Deleted. '" + dbname + "'.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error : BtnCreateDatabase_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }//end class

}//end namespace
