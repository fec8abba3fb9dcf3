/*
 * Holds process-wide settings and constants as static members of one class: database and server
 * connection values, contact details, trial and key settings, auto-update timing, socket limits,
 * serial-number status text and the activation limit. Apart from the few initialized here, the
 * fields keep their default values until other code assigns them.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Net;

namespace ActivationDB
{
    public class Global
    {
        public const string StrEnable = "Enable";
        public const string StrDisable = "Disable";

        // Config.xml
        public const string XmlFileName = "config.xml";
        public const string DataFileName = "config.dat";

        /// <summary>
        /// Read once from the application settings when the class is first used; later changes to
        /// that setting do not update this field.
        /// </summary>
        public static string DbRmoteConnect = Properties.Settings.Default.ActivationConnectionString;
        public static string DbType;
        public static string DbServer;
        public static string DbPort;
        public static string DbID;
        public static string DbPwd;
        public static string DbName;

        public static string ServerIP;
        public static string ServerPort;

        public static string MySQLID;
        public static string MySQLPassword;
        public static string MySQLDatabase;

        public static string Phone;
        public static string Address;
        public static string Email;
    
       

        public static string RegPath;
        public static string RegName;
        public static string RegFullPath;

        public static int TrialDays;
        public static int TrialRunTimes;
        
        public static DateTime StartDate;
        public static DateTime EndDate;

        public static string PublicKey;
        public static string PrivateKey;

        //Auto Update
        public static string PublicAddress;
        public static string PublicId;
        public static string PublicPwd;
        public static string PublicPort;
        public static int PrdDay;
        public static int PrdHour;
        public static int PrdMin;
        public static bool AutoUpdate;
        public static TrialMaker.RunModes RunMode;


        // Action status
        public enum Status
        {
            Run,
            Stop,
            Suppend
        };



        /// <summary>
        /// Cast to int, these values index SN_Status: New, Available and Unavailable are 0 to 2 and
        /// match its first three entries, so both must keep the same order.
        /// </summary>
        public enum SN_eStatus
        {
            New,
            Available,
            Unavailable
        }

        public enum ActivateStatus
        {
            Activated,
            Deactivated
        }

        // SocketServer 
        public static int MaxClientConnections = 10;
        /// <summary>
        /// When true, the socket server decrypts incoming register and unregister data and encrypts
        /// the activation code it returns.
        /// </summary>
        public static bool EncyptSendCode = true;


        // Socket
        public static int BUF_SIZE = 1024;

        // Serial Number STATUS
        public static string[] SN_Status = new String[]   { 
            "New", 
            "Available", 
            "Unavailable", 
            "Activated" ,
            "Deactivated"
        };

        // Security Key
        public static string ServerKeyPairing = "KeyParing";

        /// <summary>
        /// Registration is refused once a serial's stored count reaches this value, so with 3 the
        /// counts 0, 1 and 2 may still register.
        /// </summary>
        public static int ActivateCount = 3;

        /// <summary>
        /// Resolves the local host name and returns the first address listed, so the loop body runs
        /// at most once; with an empty list it returns an empty string.
        /// </summary>
        public static string GetIP()
        {
            string strHostName = Dns.GetHostName();

            IPHostEntry ipEntry = Dns.GetHostByName(strHostName);

            string addr = "";

            foreach (IPAddress ipAddress in ipEntry.AddressList)
            {
                addr = ipAddress.ToString();

                return addr;
            }

            return addr;
        }
    }
}
