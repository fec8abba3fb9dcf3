/*
 * Keeps the application's settings in an XML file whose ROOT element holds Database, PcCharge,
 * Activation and PosSystem sections, and converts that file to and from an encrypted data file one
 * line at a time. CreateXmlFile makes an empty ROOT document, WriteXmlFile fills it from the
 * static Global settings, and EncryptXmlFile turns the result into the data file. DecryptXmlFile
 * restores the XML from the data file, and each ReadXml method copies one section's values back
 * into Global. The readers and the writer find elements through the same public static name
 * fields, so the file format rests on those strings. Boolean settings are stored as the text
 * "Enable" or "Disable".
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;
using System.Management;
using ActivationDB;

namespace SalonDB
{
	/// <summary>
    /// config.xml 파일 관리 클래스
	/// </summary>
	public class FileManager
	{
		/// <summary>
		/// Element names for the PosSystem section and its children, used by both ReadXmlPosSystem
		/// and WriteXmlFile. They are plain static fields, not constants or readonly, so
		/// reassigning one at run time changes the element name for every later read and write.
		/// Renaming one also means older files stop matching.
		/// </summary>
		public static string emPosSystem = "PosSystem";
		public static string emBusinessType = "BusinessType";
		public static string emSwipeCard = "SwipeCard";
		public static string emCashDrawer = "CashDrawer";
		public static string emReceiptPrinter = "ReceiptPrinter";
		public static string emLineDisplay = "LineDisplay";
		public static string emCallerID = "CallerID";
		public static string emCallerPort = "CallerPort";
		public static string emAvailWinReceiptPrinter = "AvailWinReceiptPrinter";
		public static string emEnReceiptPrintLogo = "EnReceiptPrintLogo";
		public static string emEnReceiptPrintCompanyName = "EnReceiptPrintCompanyName";
		public static string emEnReceiptPrintCorpName = "EnReceiptPrintCorpName";
		public static string emReceiptPrinterName = "ReceiptPrinterName";
		public static string emEnPrintControlEmployeeName = "EnPrintControlEmployeeName";
		public static string emReceiptTitleFontSize = "ReceiptTitleFontSize";
		public static string emReceiptFontSize = "ReceiptFontSize";
		public static string emPrintReceipts = "PrintReceipts";
		public static string emReceiptPrinterMargin = "ReceiptPrinterMargin";
		public static string emReceiptHeaderMessage = "ReceiptHeaderMessage";
		public static string emReceiptFooterMessage = "ReceiptFooterMessage";
		public static string emUseReceiptFooterMessage = "UseReceiptFooterMessage";
		public static string emUseReceiptHeaderMessage = "UseReceiptHeaderMessage";
		public static string emAvailWinCashDrawer = "AvailWinCashDrawer";
		public static string emUseCallerID = "UseCallerID";
		public static string emCallerIDComPort = "CallerIDComPort";
		public static string emCallerIDPopupTime = "CallerIDPopupTime";
		public static string emCallerIDDisplayDays = "CallerIDDisplayDays";
		public static string emLogoFile = "LogoFile";
		public static string emOposLineDisplayLDN = "OposLineDisplayLDN";
		public static string  emUseLineDisplay = "UseLineDisplay"; 
		public static string emLineDisplayAfterMsg = "LineDisplayAfterMsg"; 
		public static string  emLineDisplayBlinkTime = "LineDisplayBlinkTime";  
		public static string  emLineDisplayRow0 = "LineDisplayRow0";
		public static string  emLineDisplayRow1 = "LineDisplayRow1"; 
		public static string emLineDisplayTime = "LineDisplayTime"; 
		/// <summary>
		/// The field name and the stored element name differ here: files hold this setting under
		/// "CreditCardOption", and both the reader and the writer use this field, so they agree on
		/// that name.
		/// </summary>
		public static string emCreditCardIntegrationOption = "CreditCardOption";
		public static string emCreditCardIntegration = "CreditCardIntegration";
		public static string emCreditCardIP = "CreditCardIPAddress";
		public static string emCreditCardPort = "CreditCardPort";
		public static string emCreditCardTimeout = "CreditCardTimeOut";
		/// <summary>
		/// Names for the PcCharge section and its children, read by ReadXmlPcCharge and written by
		/// WriteXmlFile.
		/// </summary>
		public static string emPcCharge = "PcCharge";
		public static string emPcOnOff = "PcOnOff";
		public static string emPcProcessor = "PcProcessor";
		public static string emPcIP = "PcIP";
		public static string emPcPort = "PcPort";
		public static string emPcTimeout = "PcTimeout";
		public static string emPcUserID = "PcUserID";
		public static string emPcManagerID = "PcManagerID";
		public static string emPcManagerPwd = "PcManagerPwd";
		public static string emPcMerchantNumber = "PcMerchantNumber";
		
		/// <summary>
		/// Names for the Database section, followed by the children of the Activation section.
		/// Short names such as "Name" or "Port" are only looked up inside their own section
		/// element, so they do not clash with names in other sections.
		/// </summary>
		public static string emDatabase = "Database";
		public static string emDBType = "Type";
		public static string emDBServer = "Server";
		public static string emPort = "Port";
		public static string emID = "ID";
		public static string emPwd = "Pwd";
		public static string emName = "Name";
		public static string emServerIP = "ServerIP" ;
		public static string emServerPort = "ServerPort" ;
		public static string emPhone = "Phone" ;
		public static string emAddress = "Address" ;
		public static string emEmail = "Email" ;
		public static string emRegName = "RegName" ;
		public static string emRegPath = "RegPath" ;
		public static string emTrialDays = "TrialDays" ;
		public static string emTrialRunTimes = "TrialRunTimes" ;
		public static string emEndDate = "EndDate" ;

		/// <summary>
		/// SysConfig.dat 파일을 복호화 SysConfig.xml 파일 쓰기
		/// </summary>
        public bool DecryptXmlFile(string xmlFileName, string dataFileName)
		{
			// Each line of the data file is decrypted on its own, so the data file must have been
			// produced line by line, as EncryptXmlFile does. The XML text is rebuilt one line per
			// encrypted line.
			string readLine;
			
			// Both streams are opened before the try block. If a file can't be opened, that
			// exception is not handled here and reaches the caller instead of producing a false
			// result. The writer replaces any existing XML file.
			StreamReader sr = new StreamReader(dataFileName);
			StreamWriter sw = new StreamWriter(xmlFileName);

			try
			{
				while ((readLine = sr.ReadLine()) != null)
				{
					// A line that fails to decrypt lands in the catch below. Lines already written
					// stay in the XML file, which is then closed in its partial state.
					String decryptedTag = ActivationCryptoEngine.Crypto.Decrypt(readLine, true);
					sw.WriteLine(decryptedTag);
				}
			}
			catch(Exception ex)
			{
                // Shows the error to the user and reports failure with false. The finally block
                // still closes both files.
                MessageBox.Show(ex.Message, "Error : DecryptSysConfigFile");
				return false;
			}
			finally
			{
				// Closing the writer flushes the buffered output. Without this, the last decrypted
				// lines would not reach the XML file.
				sr.Close();
				sw.Close();			
			}

			return true;
		}

		/// <summary>
        /// SysConfig.xml 파일을 암호화 SysConfig.dat로 파일 쓰기
		/// </summary>
		public bool EncryptXmlFile(string xmlFileName, string dataFileName)
		{
			// This mirrors DecryptXmlFile: every line of the XML text becomes one encrypted line,
			// which lets the decryptor work line by line.
			string readLine;

			// Opened outside the try, so a missing XML file throws to the caller rather than
			// returning false. The data file is overwritten.
			StreamReader sr = new StreamReader(xmlFileName);
            StreamWriter sw = new StreamWriter(dataFileName);
			
			try
			{
				while ((readLine = sr.ReadLine()) != null)
				{
					// The same flag value is passed as in DecryptXmlFile, so a file written here
					// can be read back by that method.
					String encryptedTag = ActivationCryptoEngine.Crypto.Encrypt(readLine, true);
					sw.WriteLine(encryptedTag);
				}
			}
			catch(Exception ex)
			{
                // On failure the data file may hold only the lines encrypted so far.
                MessageBox.Show(ex.Message, "Error : EncryptXmlFile");
				return false;
			}
			finally
			{
				sr.Close();
				sw.Close();
			}

			return true;
		}

        /// <summary>
        /// Writes a new document holding only an XML declaration and an empty ROOT element,
        /// replacing any file at that path. WriteXmlFile expects a file of this shape. Any
        /// exception gives false, and no message is shown.
        /// </summary>
        public bool CreateXmlFile(string fileName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", "yes")); // Declaration instruction 추가 
                // An empty prefix and namespace give a plain ROOT element. ReadXmlPosSystem looks
                // for the path "ROOT/PosSystem", so the root name must stay "ROOT".
                XmlNode root = doc.CreateElement("", "ROOT", ""); // Root Element 생성 
                doc.AppendChild(root); // Root Element 추가  
                doc.Save(fileName); 
            }
            catch
            {
                return false; 
            }

            return true; 
        }

        /// <summary>
        /// Builds an element whose content is the value as plain text, so a value holding '&lt;'
        /// or '&amp;' is escaped on save and read back unchanged.
        /// </summary>
        public XmlNode CreateNode(XmlDocument xmlDoc, string name, string innerXml)
        {
            // An empty prefix and namespace URI make the element name exactly the given name, so
            // readers that look children up by plain name can find it.
            XmlElement xmlElem = xmlDoc.CreateElement(string.Empty, name, string.Empty); // 노드 생성
            xmlElem.InnerText = innerXml;
            return xmlElem;
        }

		/// <summary>
        /// XML에서 Database 정보 파일 읽기
		/// </summary>
        public bool ReadXmlDatabase(string xmlFileName)
		{
			try
			{
				// Reads the Database section into Global and then builds the SQL Server connection
				// string from it.
				XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops Load from fetching external DTDs or entities named
                // in the file. The same setting is used by every loader in this class.
                doc.XmlResolver = null;
                doc.Load(xmlFileName);

                // Only direct children of the root are examined. If there are several Database
                // sections, each one overwrites the globals, so the last one wins.
                foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
                {
                    string emTag = childNode.Name;

                    if (emTag == "Database")
                    {
                        // Unlike the other readers, this one has no null checks. If one of the six
                        // children is missing, the indexer returns null and a
                        // NullReferenceException is thrown. Only IOException is caught below, so
                        // that exception, like an XmlException from a malformed file, reaches the
                        // caller.
                        Global.DB_TYPE = childNode[emDBType].InnerText;
                        Global.DB_SERVER = childNode[emDBServer].InnerText;
                        Global.DB_PORT = childNode[emPort].InnerText;
                        Global.DB_ID = childNode[emID].InnerText;
                        Global.DB_PWD = childNode[emPwd].InnerText;
                        Global.DB_NAME = childNode[emName].InnerText;
                        Global.DB_PWD = "<DB_PASSWORD>";
                    }
                }
                 
				// This string is built even when no Database element was found, using whatever
				// values Global already held. The comma form gives host and port together; for
				// example, server "db1" with port "1433" produces "Server=db1,1433;".
				// MultipleActiveResultSets lets several readers stay open on one connection.
				Global.DB_REMOTE_CONNECT_INFO = 
                    "Server=" + Global.DB_SERVER + "," + Global.DB_PORT + ";" +
					"Initial Catalog=" + Global.DB_NAME + ";" +
					"User ID=" + Global.DB_ID + ";" +
					"Password=" + Global.DB_PWD + "; MultipleActiveResultSets = True;";     // DataReader 중복 호출 가능    
            }
			catch (System.IO.IOException ex)
			{
                // Only I/O failures such as a missing or locked file are reported here, with a
                // stop icon, and give false.
                MessageBox.Show(ex.Message, "Error : ReadXmlDatabase", MessageBoxButton.OK, MessageBoxImage.Stop);
				return false;
			}

			return true;
		}

        public bool ReadXmlPcCharge(string xmlFileName)
        {
            try
            {
                // Reads the PcCharge section. Any child that is absent leaves its Global value
                // unchanged, so earlier or default values survive an older file.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlFileName);

                foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
                {
                    string emTag = childNode.Name;

                    if (emTag == "PcCharge")
                    {
                        if (childNode[emPcOnOff] != null)
                            Global.bPC_Use = childNode[emPcOnOff].InnerText == "Enable" ? true : false;

                        if (childNode[emPcProcessor] != null)
                            Global.sPC_Processor = childNode[emPcProcessor].InnerText;

                        if (childNode[emPcIP] != null)
                            Global.sPC_IP = childNode[emPcIP].InnerText;

                        if (childNode[emPcPort] != null)
                            Global.sPC_Port = childNode[emPcPort].InnerText;

                        if (childNode[emPcTimeout] != null)
                            Global.sPC_TimeOut = childNode[emPcTimeout].InnerText;

                        if (childNode[emPcUserID] != null)
                            Global.sPC_UserId = childNode[emPcUserID].InnerText;

                        if (childNode[emPcManagerID] != null)
                            Global.sPC_ManagerId = childNode[emPcManagerID].InnerText;

                        if (childNode[emPcManagerPwd] != null)
                            Global.sPC_ManagerPwd = childNode[emPcManagerPwd].InnerText;

                        // The file element is named PcMerchantNumber, but its value is stored in
                        // the Global field sPC_MerchantId. WriteXmlFile writes the same field back
                        // under the same name.
                        if (childNode[emPcMerchantNumber] != null)
                            Global.sPC_MerchantId = childNode[emPcMerchantNumber].InnerText;
                    }
                }
            }
            catch (System.IO.IOException ex)
            {
                MessageBox.Show(ex.Message, "Error : ReadXmlPcCharge", MessageBoxButton.OK, MessageBoxImage.Stop);
                return false;
            }

            return true;
        }


        public bool ReadXmlActivation(string xmlFileName)
        {
            try
            {
                // Reads the Activation section. As in ReadXmlPcCharge, absent children leave their
                // Global values as they were.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlFileName);

                foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
                {
                    string emTag = childNode.Name;

                    if (emTag == "Activation")
                    {
                        if (childNode[emServerIP] != null)
                            Global.ServerIP = childNode[emServerIP].InnerText;

                        if (childNode[emServerPort] != null)
                            Global.ServerPort = childNode[emServerPort].InnerText;

                        if (childNode[emPhone] != null)
                            Global.Phone = childNode[emPhone].InnerText;

                        if (childNode[emAddress] != null)
                            Global.Address = childNode[emAddress].InnerText;

                        if (childNode[emEmail] != null)
                            Global.Email = childNode[emEmail].InnerText;

                        if (childNode[emRegPath] != null)
                            Global.RegPath = childNode[emRegPath].InnerText;

                        if (childNode[emRegName] != null)
                            Global.RegName = childNode[emRegName].InnerText;

                        if (childNode[emTrialDays] != null)
                            Global.TrialDays = Convert.ToInt32(childNode[emTrialDays].InnerText);

                        if (childNode[emTrialRunTimes] != null)
                            Global.TrialRunTimes = Convert.ToInt32(childNode[emTrialRunTimes].InnerText);

                        if (childNode[emEndDate] != null)
                            ActivationDB.Global.EndDate = Convert.ToDateTime(childNode[emEndDate].InnerText);
                    }
                }
            }
            catch (System.IO.IOException ex)
            {
                // Only IOException is handled. Parse errors from the numeric and date fields above
                // propagate to the caller.
                MessageBox.Show(ex.Message, "Error : ReadXmlPcCharge", MessageBoxButton.OK, MessageBoxImage.Stop);
                return false;
            }

            return true;
        }


		/// <summary>
		/// XML에서 Pos 정보 파일 읽기
		/// </summary>
        public bool ReadXmlPosSystem(string xmlFileName)
		{
			try
			{
				// Reads the PosSystem section. Every child is optional, but the five credit-card
				// settings are handled differently: each one that is missing gets a default, both
				// in Global and as a new element saved back to the file.
				XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlFileName);

                foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
                {
                    string emTag = childNode.Name;

                    if (emTag == "PosSystem")
                    {
                        if(childNode[emBusinessType] != null)
                            Global.sBusinessType = childNode[emBusinessType].InnerText;

                        if (childNode[emSwipeCard] != null)
                            Global.AvailOposSwipeCard = childNode[emSwipeCard].InnerText == "Enable" ? true : false;
					    
                        if (childNode[emCashDrawer] != null)
                            Global.AvailOposCashDrawer = childNode[emCashDrawer].InnerText == "Enable" ? true : false;

                        if (childNode[emReceiptPrinter] != null)
                            Global.AvailOposReceiptPrinter = childNode[emReceiptPrinter].InnerText == "Enable" ? true : false;

                        if (childNode[emAvailWinReceiptPrinter] != null)
                            Global.AvailWinReceiptPrinter = childNode[emAvailWinReceiptPrinter].InnerText == "Enable" ? true : false;

                        if (childNode[emEnReceiptPrintLogo] != null)
                            Global.EnReceiptPrintLogo = childNode[emEnReceiptPrintLogo].InnerText == "Enable" ? true : false;

                        if (childNode[emEnReceiptPrintCompanyName] != null)
                            Global.EnReceiptPrintCompanyName = childNode[emEnReceiptPrintCompanyName].InnerText == "Enable" ? true : false;

                        if (childNode[emEnReceiptPrintCorpName] != null)
                            Global.EnReceiptPrintCorpName = childNode[emEnReceiptPrintCorpName].InnerText == "Enable" ? true : false;

                        if (childNode[emReceiptPrinterName] != null)
                            Global.ReceiptPrinterName = childNode[emReceiptPrinterName].InnerText;

                        if (childNode[emEnPrintControlEmployeeName] != null)
                            Global.EnPrintControlEmployeeName = childNode[emEnPrintControlEmployeeName].InnerText == "Enable" ? true : false;

                        if (childNode[emReceiptTitleFontSize] != null)
                            Global.ReceiptTitleFontSize = Convert.ToInt32(childNode[emReceiptTitleFontSize].InnerText);

                        if (childNode[emReceiptFontSize] != null)
                            Global.ReceiptFontSize = Convert.ToInt32(childNode[emReceiptFontSize].InnerText);

                        if (childNode[emPrintReceipts] != null)
                            Global.PrintReceipts = Convert.ToInt32(childNode[emPrintReceipts].InnerText);

                        if (childNode[emReceiptPrinterMargin] != null)
                            Global.ReceiptPrinterMargin = Convert.ToInt32(childNode[emReceiptPrinterMargin].InnerText);

                        if (childNode[emUseReceiptHeaderMessage] != null)
                            Global.UseReceiptHeaderMessage = childNode[emUseReceiptHeaderMessage].InnerText == "Enable" ? true : false;

                        if (childNode[emReceiptHeaderMessage] != null)
                            Global.ReceiptHeaderMessage = childNode[emReceiptHeaderMessage].InnerText;

                        if (childNode[emUseReceiptFooterMessage] != null)
                            Global.UseReceiptFooterMessage = childNode[emUseReceiptFooterMessage].InnerText == "Enable" ? true : false;

                        if (childNode[emReceiptFooterMessage] != null)
                            Global.ReceiptFooterMessage = childNode[emReceiptFooterMessage].InnerText;

                        if (childNode[emAvailWinCashDrawer] != null)
                            Global.AvailWinCashDrawer = childNode[emAvailWinCashDrawer].InnerText == "Enable" ? true : false;

                        if (childNode[emUseCallerID] != null)
                            Global.UseCallerID = childNode[emUseCallerID].InnerText == "Enable" ? true : false;
					    
                        if (childNode[emCallerIDComPort] != null)
                            Global.CallerIDComPort = childNode[emCallerIDComPort].InnerText;

                        if (childNode[emCallerIDPopupTime] != null)
                            Global.CallerIDPopupTime = Convert.ToInt32(childNode[emCallerIDPopupTime].InnerText);

                        if (childNode[emCallerIDDisplayDays] != null)
                            Global.CallerIDDisplayDays = Convert.ToInt32(childNode[emCallerIDDisplayDays].InnerText);

                        if (childNode[emLogoFile] != null)
                            Global.LogoFile = childNode[emLogoFile].InnerText;

                        if (childNode[emOposLineDisplayLDN] != null)
                            Global.OposLineDisplayLDN = childNode[emOposLineDisplayLDN].InnerText;
					    
                        if (childNode[emUseLineDisplay] != null)
                            Global.UseLineDisplay = childNode[emUseLineDisplay].InnerText;

                        if (childNode[emLineDisplayAfterMsg] != null)
                            Global.LineDisplayAfterMsg = childNode[emLineDisplayAfterMsg].InnerText;

                        if (childNode[emLineDisplayBlinkTime] != null)
                            Global.LineDisplayBlinkTime = Convert.ToInt32(childNode[emLineDisplayBlinkTime].InnerText);

                        if (childNode[emLineDisplayRow0] != null)
                            Global.LineDisplayRow0 = childNode[emLineDisplayRow0].InnerText;
					
                        if (childNode[emLineDisplayRow1] != null)
                            Global.LineDisplayRow1 = childNode[emLineDisplayRow1].InnerText;

                        if (childNode[emLineDisplayTime] != null)
                            Global.LineDisplayTime = Convert.ToInt32(childNode[emLineDisplayTime].InnerText);

                        // Files written before this setting existed lack the element. The else
                        // branch disables the feature and adds the element with the text
                        // "Disable", so the next read takes the normal path.
                        if (childNode[emCreditCardIntegration] != null)
                            Global.CreditCardIntegration = childNode[emCreditCardIntegration].InnerText == "Enable" ? true : false;
                        else
                        {
                            // Global is set first, so the default is in effect even if the save
                            // below fails.
                            Global.CreditCardIntegration = false;
                            // This literal must stay equal to emCreditCardIntegration. Otherwise
                            // the added element would not be found on the next read, and another
                            // one would be appended each time.
                            XmlElement elem = doc.CreateElement("CreditCardIntegration");
                            elem.InnerText = "Disable";
                            // Appends to the first PosSystem element under ROOT, found by path.
                            // This is the section being read unless the file has several. If the
                            // root is not named ROOT, SelectSingleNode returns null and the append
                            // throws. The file is saved right away, once for each missing setting.
                            doc.SelectSingleNode("ROOT/PosSystem").AppendChild(elem);
                            doc.Save(xmlFileName);
                        }

                        if (childNode[emCreditCardIntegrationOption] != null)
                            Global.CreditCardIntegrationOption = childNode[emCreditCardIntegrationOption].InnerText;
                        else
                        {
                            // The option defaults to the text "0". It is stored as a string, not
                            // converted to a number.
                            Global.CreditCardIntegrationOption = "0";
                            XmlElement elem = doc.CreateElement(emCreditCardIntegrationOption);
                            elem.InnerText = "0";
                            doc.SelectSingleNode("ROOT/PosSystem").AppendChild(elem);
                            doc.Save(xmlFileName);
                        }

                        // When the address element is missing, a fixed default address is put into
                        // both Global and the file.
                        if (childNode[emCreditCardIP] != null)
                            Global.CreditCardIPAddress = childNode[emCreditCardIP].InnerText;
                        else
                        {
                            Global.CreditCardIPAddress = "192.168.1.100";
                            XmlElement elem = doc.CreateElement("CreditCardIPAddress");
                            elem.InnerText = "192.168.1.100";
                            doc.SelectSingleNode("ROOT/PosSystem").AppendChild(elem);
                            doc.Save(xmlFileName);
                        }

                        if (childNode[emCreditCardPort] != null)
                            Global.CreditCardPort = childNode[emCreditCardPort].InnerText;
                        else
                        {
                            // The same default text is stored in Global and in the new element so
                            // that the two agree.
                            Global.CreditCardPort = "10009";
                            XmlElement elem = doc.CreateElement("CreditCardPort");
                            elem.InnerText = "10009";
                            doc.SelectSingleNode("ROOT/PosSystem").AppendChild(elem);
                            doc.Save(xmlFileName);
                        }

                        if (childNode[emCreditCardTimeout] != null)
                            Global.CreditCardTimeOut = childNode[emCreditCardTimeout].InnerText;
                        else
                        {
                            // The timeout default is "-1", kept as text like the other credit-card
                            // values.
                            Global.CreditCardTimeOut = "-1";
                            XmlElement elem = doc.CreateElement("CreditCardTimeOut");
                            elem.InnerText = "-1";
                            doc.SelectSingleNode("ROOT/PosSystem").AppendChild(elem);
                            doc.Save(xmlFileName);
                        }
                    }
                }
			}
			catch (System.IO.IOException ex)
			{
                // Only file I/O errors are reported here. Format errors in the numeric elements
                // and a missing ROOT/PosSystem path propagate to the caller.
                MessageBox.Show(ex.Message, "Error : ReadXmlPosSystem", MessageBoxButton.OK, MessageBoxImage.Stop);
				return false;
			}

			return true;
		}

        public bool WriteXmlFile(string xmlFileName)
        {
            try
            {
                // Loads the existing file and appends all four sections built from the current
                // Global values. Existing sections are not removed, so the method expects a file
                // with an empty ROOT, such as CreateXmlFile makes. On a file that already has
                // these sections, a second copy is added; the readers apply each copy in document
                // order, so the later values end up in Global.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlFileName);

                XmlElement elemRoot = doc.DocumentElement;
                // Each section is assembled with CreateNode, so the values are stored as escaped
                // text and come back unchanged through InnerText in the readers.
                XmlElement elemDatabase = doc.CreateElement(emDatabase);
                elemDatabase.AppendChild(CreateNode(doc, emDBType, Global.DB_TYPE));
                elemDatabase.AppendChild(CreateNode(doc, emDBServer, Global.DB_SERVER));
                elemDatabase.AppendChild(CreateNode(doc, emPort, Global.DB_PORT));
                elemDatabase.AppendChild(CreateNode(doc, emID, Global.DB_ID));
                elemDatabase.AppendChild(CreateNode(doc, emPwd, Global.DB_PWD));
                elemDatabase.AppendChild(CreateNode(doc, emName, Global.DB_NAME));
                elemRoot.AppendChild(elemDatabase);

                XmlElement elemPcChagre = doc.CreateElement(emPcCharge);
                // Booleans are written as "Enable" or "Disable", the only pair the readers
                // understand. Writing any other text would read back as false.
                elemPcChagre.AppendChild(CreateNode(doc, emPcOnOff, Global.bPC_Use ? "Enable" : "Disable"));
                elemPcChagre.AppendChild(CreateNode(doc, emPcProcessor, Global.sPC_Processor));
                elemPcChagre.AppendChild(CreateNode(doc, emPcIP, Global.sPC_IP));
                elemPcChagre.AppendChild(CreateNode(doc, emPcPort, Global.sPC_Port));
                elemPcChagre.AppendChild(CreateNode(doc, emPcTimeout, Global.sPC_TimeOut));
                elemPcChagre.AppendChild(CreateNode(doc, emPcUserID, Global.sPC_UserId));
                elemPcChagre.AppendChild(CreateNode(doc, emPcManagerID, Global.sPC_ManagerId));
                elemPcChagre.AppendChild(CreateNode(doc, emPcManagerPwd, Global.sPC_ManagerPwd));
                elemPcChagre.AppendChild(CreateNode(doc, emPcMerchantNumber, Global.sPC_MerchantId));
                elemRoot.AppendChild(elemPcChagre);

                XmlElement elemActivation = doc.CreateElement("Activation");
                elemActivation.AppendChild(CreateNode(doc, emServerIP, Global.ServerIP));
                elemActivation.AppendChild(CreateNode(doc, emServerPort, Global.ServerPort));
                elemActivation.AppendChild(CreateNode(doc, emPhone, Global.Phone));
                elemActivation.AppendChild(CreateNode(doc, emAddress, Global.Address));                
                elemActivation.AppendChild(CreateNode(doc, emEmail, Global.Email));
                elemActivation.AppendChild(CreateNode(doc, emRegPath, Global.RegPath));
                elemActivation.AppendChild(CreateNode(doc, emRegName, Global.RegName));
                elemActivation.AppendChild(CreateNode(doc, emTrialDays, Global.TrialDays.ToString()));
                elemActivation.AppendChild(CreateNode(doc, emTrialRunTimes, Global.TrialRunTimes.ToString()));
                // Uses DateTime.ToString() in the current culture, which ReadXmlActivation parses
                // with Convert.ToDateTime.
                elemActivation.AppendChild(CreateNode(doc, emEndDate, ActivationDB.Global.EndDate.ToString()));
                elemRoot.AppendChild(elemActivation);

                // The element order here does not match the order the reader checks them in. That
                // is harmless, because ReadXmlPosSystem looks each child up by name.
                XmlElement elemPos = doc.CreateElement(emPosSystem);
                elemPos.AppendChild(CreateNode(doc, emBusinessType, Global.sBusinessType));
                elemPos.AppendChild(CreateNode(doc, emSwipeCard, Global.AvailOposSwipeCard ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emReceiptPrinter, Global.AvailOposReceiptPrinter ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emCashDrawer, Global.AvailOposCashDrawer ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emAvailWinReceiptPrinter, Global.AvailWinReceiptPrinter ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emEnReceiptPrintLogo, Global.EnReceiptPrintLogo ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emEnReceiptPrintCompanyName, Global.EnReceiptPrintCompanyName ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emEnReceiptPrintCorpName, Global.EnReceiptPrintCorpName ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emReceiptPrinterName, Global.ReceiptPrinterName));
                elemPos.AppendChild(CreateNode(doc, emEnPrintControlEmployeeName, Global.EnPrintControlEmployeeName ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emReceiptTitleFontSize, Global.ReceiptTitleFontSize.ToString()));
                elemPos.AppendChild(CreateNode(doc, emReceiptFontSize, Global.ReceiptFontSize.ToString()));
                elemPos.AppendChild(CreateNode(doc, emPrintReceipts, Global.PrintReceipts.ToString()));
                elemPos.AppendChild(CreateNode(doc, emReceiptPrinterMargin, Global.ReceiptPrinterMargin.ToString()));
                elemPos.AppendChild(CreateNode(doc, emReceiptHeaderMessage, Global.ReceiptHeaderMessage));
                elemPos.AppendChild(CreateNode(doc, emReceiptFooterMessage, Global.ReceiptFooterMessage));
                elemPos.AppendChild(CreateNode(doc, emUseReceiptFooterMessage, Global.UseReceiptFooterMessage ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emUseReceiptHeaderMessage, Global.UseReceiptHeaderMessage ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emAvailWinCashDrawer, Global.AvailWinCashDrawer ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emUseCallerID, Global.UseCallerID ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emCallerIDComPort, Global.CallerIDComPort));
                elemPos.AppendChild(CreateNode(doc, emCallerIDPopupTime, Global.CallerIDPopupTime.ToString()));
                elemPos.AppendChild(CreateNode(doc, emCallerIDDisplayDays, Global.CallerIDDisplayDays.ToString()));         
                elemPos.AppendChild(CreateNode(doc, emLogoFile, Global.LogoFile));

                elemPos.AppendChild(CreateNode(doc, emOposLineDisplayLDN, Global.OposLineDisplayLDN));
                elemPos.AppendChild(CreateNode(doc, emUseLineDisplay, Global.UseLineDisplay));               
                elemPos.AppendChild(CreateNode(doc, emLineDisplayAfterMsg, Global.LineDisplayAfterMsg));                          
                elemPos.AppendChild(CreateNode(doc, emLineDisplayBlinkTime, Global.LineDisplayBlinkTime.ToString()));               
                elemPos.AppendChild(CreateNode(doc, emLineDisplayRow0, Global.LineDisplayRow0));
                elemPos.AppendChild(CreateNode(doc, emLineDisplayRow1, Global.LineDisplayRow1));                
                elemPos.AppendChild(CreateNode(doc, emLineDisplayTime, Global.LineDisplayTime.ToString()));
                // Writing all five credit-card elements means a file produced here never triggers
                // the default-filling branches in ReadXmlPosSystem.
                elemPos.AppendChild(CreateNode(doc, emCreditCardIntegration, Global.CreditCardIntegration ? "Enable" : "Disable"));
                elemPos.AppendChild(CreateNode(doc, emCreditCardIntegrationOption, Global.CreditCardIntegrationOption));
                elemPos.AppendChild(CreateNode(doc, emCreditCardIP, Global.CreditCardIPAddress));
                elemPos.AppendChild(CreateNode(doc, emCreditCardPort, Global.CreditCardPort));
                elemPos.AppendChild(CreateNode(doc, emCreditCardTimeout, Global.CreditCardTimeOut));

                elemRoot.AppendChild(elemPos);

                // The document is saved only after every section has been built. A failure partway
                // through leaves the file on disk unchanged.
                doc.Save(xmlFileName);
            }
            catch (Exception ex)
            {
                // Unlike the readers, this method catches every exception type, shows a stop
                // message and returns false.
                MessageBox.Show(ex.Message, "Error : AddXmlNode (Write XML)", MessageBoxButton.OK, MessageBoxImage.Stop);
                return false;
            }

            return true;
        }
	}
}
