/*
 * Stores activation fields as string values under the current user's registry key at
 * Global.RegFullPath, one single-letter value name per field. While bEncryption is true, values
 * pass through Crypto.Encrypt before writing and Crypto.Decrypt after reading.
 * MakeRegActivationCode must create the key first, because reads and writes both open the existing
 * key and fail without it.
 */
using System;
using Microsoft.Win32;
using ActivationCryptoEngine;
using System.Windows;

namespace ActivationDB
{
    public class RegManager
    {

        /// <summary>
        /// Read and write both consult this one static flag, so a value must be read under the same
        /// setting it was written with.
        /// </summary>
        public static bool bEncryption = true;
        public static string RegActivationCode = "A";
        public static string RegProcessorID = "B";
        public static string RegDiskDriveSN = "C";
        public static string RegSerialNumber = "D";
        public static string RegTick = "E";
        public static string RegDays = "F";
        public static string RegRuned = "G";
        public static string RegRunType = "H";
        //Expiry Date
        public static string RegExpiryDate = "I";

        public static void MakeRegActivationCode()
        {

            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Global.RegFullPath);
        }


        /// <summary>
        /// On any failure (missing key, missing value or a failed decrypt) it writes an empty value
        /// for category and returns null, so a later read finds a stored value.
        /// </summary>
        public static string ReadRegKey(string category)
        {
            try
            {
                RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Global.RegFullPath, true);

                string strTemp = rk.GetValue(category).ToString();
                if (bEncryption)
                {
                    strTemp = ActivationCryptoEngine.Crypto.Decrypt(strTemp, true);
                }

                return strTemp;
            }
            catch
            {
                SetRegKeyValue(category, string.Empty);
                return null;
            }
        }
        /// <summary>
        /// Returns false on any failure, including when the key has not been created yet, because
        /// OpenSubKey then returns null.
        /// </summary>
        public static bool SetRegKeyValue(string category, string value)
        {
            try
            {
                RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Global.RegFullPath, true);
                string strTemp = value;
                if (bEncryption)
                {
                    strTemp = Crypto.Encrypt(strTemp, true);
                }

                rk.SetValue(category, strTemp, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }
    }
}
