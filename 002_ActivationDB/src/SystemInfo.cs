/*
 * Gathers hardware identifiers through WMI and the network interface list and turns them into
 * codes tied to one machine. MakeActivationCode joins a serial number, processor ID, baseboard
 * serial and MAC address with ';' through MergeCode and, when bEncryption is set, passes the
 * result to ActivationCryptoEngine.Crypto.Encrypt; SplitCode undoes the join. GetSystemInfo builds
 * a separate 25-character uppercase string from the WMI properties whose Use flags are set.
 * GetProcessorID, GetHddSN, GetBaseboardSN and GetMacAddress show failures in a MessageBox and
 * return a string instead of throwing.
 */
using System;
using System.Windows;
using System.Net.NetworkInformation;
using System.Linq;
using System.Management;
using System.Collections.Generic;

namespace ActivationDB
{ 
    public class SystemInfo
    {
        // MakeActivationCode
        // SerialNumber + ';' + ProcessorID + ';' + BaseboardSN + ';' + MAC Address
        public const char SpliterData = ';';

        /// <summary>
        /// Placeholders returned when WMI gives an empty value, so an empty hardware value still
        /// yields a fixed, non-empty part.
        /// </summary>
        private static string DefaultCPUID = "NoCPUID";
        private static string DefaultHddSN = "NoHddSN";
        private static string DefaultBaseboardSN = "NoBaseboardSN";

        /// <summary>
        /// Public and static, so turning it off makes MakeActivationCode return the plain merged
        /// text for every caller.
        /// </summary>
        public static bool bEncryption = true;

        /// <summary>
        /// Process-wide values set through the Set methods; of the three, only SerialNumber has a
        /// getter.
        /// </summary>
        protected static string SerialNumber;
        protected static string PocessorID;
        protected static string BaseboardSN;

        /// <summary>
        /// Each flag adds one WMI property to the string built by GetSystemInfo; all start false.
        /// </summary>
        public static bool UseProcessorID = false;
        public static bool UseBaseBoardProduct = false;
        public static bool UseBaseBoardManufacturer = false;
        public static bool UseDiskDriveSignature = false;
        public static bool UseVideoControllerCaption = false;
        public static bool UsePhysicalMediaSerialNumber = false;
        public static bool UseBiosVersion = false;
        public static bool UseBiosManufacturer = false;
        public static bool UseWindowsSerialNumber = false;

        public static void SetSerialNumber(string sn)
        {
            SerialNumber = sn;
        }

        public static void SetProcessorID(string id)
        {
            PocessorID = id;
        }

        public static void SetBaseboardSN(string sn)
        {
            BaseboardSN = sn;
        }

        public static string GetSerialNumber()
        {
            return SerialNumber;
        }


        /// <summary>
        /// On an exception, the message is shown and whatever activationCode held at that point is
        /// returned: the merged text if encryption failed, otherwise an empty string.
        /// </summary>
        public string MakeActivationCode(string serialNumber, string processorID, string baseBoardSN, string macAddr)
        {
            string activationCode = string.Empty;
            try
            {
                activationCode = MergeCode(serialNumber, processorID, baseBoardSN, macAddr);
                if (bEncryption)
                {
                    activationCode = ActivationCryptoEngine.Crypto.Encrypt(activationCode, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : MakeActivationCode", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return activationCode;
        }

        /// <summary>
        /// Null arguments become empty parts, because string concatenation treats null as empty;
        /// for example, ("S1", "CPU", null, "MAC") gives "S1;CPU;;MAC".
        /// </summary>
        public string MergeCode(string serialNumber, string processorID, string baseBoardSN, string macAddr)
        {
            string mergedData = serialNumber + SpliterData + processorID + SpliterData + baseBoardSN + SpliterData + macAddr;
            return mergedData;
        }

        /// <summary>
        /// This is the inverse of MergeCode only while no part contains ';'. A part such as "A;B"
        /// splits into an extra element and shifts the rest. A null mergedData throws here.
        /// </summary>
        public string[] SplitCode(string mergedData)
        {
            string[] splitedData = mergedData.Split(SpliterData);
            return splitedData;
        }

        /// <summary>
        /// If GetHardwareInfo returns null after a WMI failure, Trim throws, the catch shows the
        /// message, and the method returns an empty string rather than DefaultCPUID.
        /// </summary>
        public static string GetProcessorID()
        {
            string cpuID = string.Empty;
            try
            {
                cpuID = GetHardwareInfo("Win32_Processor", "ProcessorId").Trim();
                if (string.IsNullOrEmpty(cpuID))
                {
                    // Desktop CPU cannot get CPU ID.
                    // So, If there is no CPU ID for ID, assign DefaultCPUID.
                    cpuID = DefaultCPUID;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : GetProcessorID", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return cpuID;
        }

        /// <summary>
        /// Same pattern as GetProcessorID, with DefaultHddSN as the fallback. When several disks
        /// exist, GetHardwareInfo yields the serial of the last one enumerated.
        /// </summary>
        public static string GetHddSN()
        {
            string hddSN = string.Empty;
            try
            {
                hddSN = GetHardwareInfo("Win32_DiskDrive ", "SerialNumber").Trim();
                if (string.IsNullOrEmpty(hddSN))
                {
                    hddSN = DefaultHddSN;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : GetHddSN", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return hddSN;
        }

        /// <summary>
        /// Same pattern again, falling back to DefaultBaseboardSN.
        /// </summary>
        public static string GetBaseboardSN()
        {
            string baseboardSN = string.Empty;
            try
            {
                baseboardSN = GetHardwareInfo("Win32_BaseBoard ", "SerialNumber").Trim();
                if (string.IsNullOrEmpty(baseboardSN))
                {
                    baseboardSN = DefaultBaseboardSN;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : GetBaseBoardSN", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return baseboardSN;
        }

        /// <summary>
        /// Get First Mac Address of Network Interface (Ethernet, Wireless, Wi-fi)
        /// </summary>
        public static string GetMacAddress()
        {
            string macAddress = string.Empty;
            try
            {
                // Interfaces are sorted by their numeric NetworkInterfaceType value, so the first
                // match taken is the one with the lowest type value. PhysicalAddress.ToString
                // gives hex digits with no separators, for example "001A2B3C4D5E". If nothing
                // matches, the result is an empty string.
                var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces().OrderBy(x => x.NetworkInterfaceType).ToList();

                foreach (var item in networkInterfaces)
                {
                    // The type name must contain Ethernet, Wireless or Wi-Fi, and Bluetooth must
                    // appear in none of the type name, the interface name or the description.
                    if ((item.NetworkInterfaceType.ToString().Contains("Ethernet")
                        || item.NetworkInterfaceType.ToString().Contains("Wireless")
                        || item.NetworkInterfaceType.ToString().Contains("Wi-Fi"))
                        && !item.NetworkInterfaceType.ToString().Contains("Bluetooth")
                        && !item.Name.ToString().Contains("Bluetooth")
                        && !item.Description.ToString().Contains("Bluetooth")
                        )
                    {
                        macAddress = item.GetPhysicalAddress().ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : GetMacAddress", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return macAddress;
        }

        /// <summary>
        /// Queries all instances of a WMI class and keeps the property from the last instance
        /// enumerated; no instances leaves string.Empty. Any exception, including a null property
        /// whose ToString throws, returns null instead.
        /// </summary>
        private static string GetHardwareInfo(string hardware, string infoType)
        {
            string sn = string.Empty;
            try
            {

                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM " + hardware);
                foreach (ManagementObject mo in mos.Get())
                {
                    sn = mo[infoType].ToString();
                }
            }
            catch (Exception)
            {
                return null;
            }

            return sn;
        }

        /// <summary>
        /// Appends the value of each enabled WMI property to SoftwareName, removes every character
        /// that is not an ASCII letter or digit, and returns the first 25 characters in upper case.
        /// While the cleaned text is shorter than 25, the method calls itself with that text, which
        /// appends the enabled values again. For example, "App" plus a 16-character processor ID
        /// gives 19, and a second pass reaches 35.
        /// </summary>
        public static string GetSystemInfo(string SoftwareName)
        {
            if (UseProcessorID == true) SoftwareName += RunQuery("Processor", "ProcessorId");
            if (UseBaseBoardProduct == true) SoftwareName += RunQuery("BaseBoard", "Product");
            if (UseBaseBoardManufacturer == true) SoftwareName += RunQuery("BaseBoard", "Manufacturer");
            if (UseDiskDriveSignature == true) SoftwareName += RunQuery("DiskDrive", "Signature");
            if (UseVideoControllerCaption == true) SoftwareName += RunQuery("VideoController", "Caption");
            if (UsePhysicalMediaSerialNumber == true) SoftwareName += RunQuery("PhysicalMedia", "SerialNumber");
            if (UseBiosVersion == true) SoftwareName += RunQuery("BIOS", "Version");
            if (UseWindowsSerialNumber == true) SoftwareName += RunQuery("OperatingSystem", "SerialNumber");
            SoftwareName = RemoveUseLess(SoftwareName);

            if (SoftwareName.Length < 25) return GetSystemInfo(SoftwareName);
            else return SoftwareName.Substring(0, 25).ToUpper();
        }

        /// <summary>
        /// Walks from the end so that removing a character never shifts one that has not been
        /// checked yet. ToUpper is used only for the test, so the kept characters keep their case;
        /// for example, "ab-1 C" becomes "ab1C".
        /// </summary>
        private static string RemoveUseLess(string st)
        {
            char ch;
            for (int i = st.Length - 1; i >= 0; i--)
            {
                ch = Char.ToUpper(st[i]);
                if (((ch < 'A' || ch > 'Z') && (ch < '0' || ch > '9')))
                {
                    st = st.Remove(i, 1);
                }
            }
            return st;
        }

        /// <summary>
        /// Returns the property from the first WMI instance that yields a value. If its ToString
        /// throws, a Windows Forms message box is shown and the next instance is tried; an empty
        /// string comes back when none succeeds. Exceptions from the search itself are not caught
        /// here.
        /// </summary>
        private static string RunQuery(string TableName, string MethodName)
        {
            ManagementObjectSearcher myScope =
                       new ManagementObjectSearcher("Select * from Win32_"
                           + TableName);
            foreach (ManagementObject queryObj in myScope.Get())
            {
                try
                {
                    return queryObj[MethodName].ToString();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
            return "";
        }
    }
}
