using System;
using System.Windows;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Configuration;

namespace ActivationCryptoEngine
{
    public class Crypto
    {

        #region FIELDS
        public static string SecurityKey = "ActivationCryptoSecurityKey";
        #endregion FIELDS

        #region ENCRYPT
        public static string Encrypt(String toEncrypt, bool useHashing)
        {
            Byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
            byte[] results = null;

            try
            {
                // Get the key from config file
                System.Configuration.AppSettingsReader settingsReader = new System.Configuration.AppSettingsReader();

                string key = (string)settingsReader.GetValue(SecurityKey, typeof(String));

                if (key == null)
                {
                    MessageBox.Show("No Private Key.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }

                //if hashing was used get the hash code with regards to your key
                if (useHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                    hashmd5.Clear();
                }
                else
                {
                    //if hashing was not implemented get the byte code of the key
                    keyArray = UTF8Encoding.UTF8.GetBytes(key);
                }

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

                //set the secret key for the tripleDES algorithm
                tdes.Key = keyArray;

                //mode of operation. there are other 4 modes. We choose ECB(Electronic code Book)
                tdes.Mode = CipherMode.ECB;

                //padding mode(if any extra byte added)
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateEncryptor();

                //transform the specified region of bytes array to resultArray
                results = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

                //Release resources of the TripleDESCryptoServiceProvider instance
                tdes.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Encrypt", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            //return the Base64 encoded string
            return Convert.ToBase64String(results, 0, results.Length);
        }
        #endregion ENCRYPT

        #region DECRYPT
        public static string Decrypt(String cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toDecryptArray = Convert.FromBase64String(cipherString);
            byte[] results = null;

            try
            {
                // Get the key from config file
                System.Configuration.AppSettingsReader settingsReader = new System.Configuration.AppSettingsReader();

                string key = (string)settingsReader.GetValue(SecurityKey, typeof(String));

                if (key == null)
                {
                    MessageBox.Show("No Private Key.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }

                //if hashing was used get the hash code with regards to your key
                if (useHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                    hashmd5.Clear();
                }
                else
                {
                    //if hashing was not implemented get the byte code of the key
                    keyArray = UTF8Encoding.UTF8.GetBytes(key);
                }

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

                //set the secret key for the tripleDES algorithm
                tdes.Key = keyArray;

                //mode of operation. there are other 4 modes. We choose ECB(Electronic code Book)
                tdes.Mode = CipherMode.ECB;

                //padding mode(if any extra byte added)
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateDecryptor();

                //transform the specified region of bytes array to resultArray
                results = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

                //Release resources of the TripleDESCryptoServiceProvider instance
                tdes.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : Decrypt", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            //return the Byte decoded string
            return UTF8Encoding.UTF8.GetString(results);
        }
        #endregion DECRYPT

        #region HASH
        public static string HashMD5(string input)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] data = UTF32Encoding.UTF32.GetBytes(input);
            data = md5.ComputeHash(data);
            StringBuilder sb = new StringBuilder();
            int c = 1;
            foreach (byte b in data)
            {
                switch (c)
                {
                    case 1:
                        sb.Append(b.ToString("x4").ToLower());
                        break;
                    case 2:
                        sb.Append(b.ToString("x3").ToLower());
                        break;
                    case 3:
                        sb.Append(b.ToString("x2").ToLower());
                        break;
                    case 4:
                        sb.Append(b.ToString("x1").ToLower());
                        break;
                }
                c += 1;
                if (c > 4) c = 1;
            }
            return sb.ToString();
        }
        #endregion HASH
    }
}
