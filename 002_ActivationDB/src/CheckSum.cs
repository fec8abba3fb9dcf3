/*
 * Computes additive checksums over ASCII text: a two-digit one for messages and a one-digit one
 * that forms the 25th character of a serial number.
 */
using System.Text;



namespace ActivationDB

{
    public class CheckSum

    {

        /// <summary>

        /// CheckSum

        /// </summary>

        /// <param name="dataToCalculate"></param>

        public static string CalculateChecksum( string dataToCalculate)

        {

            byte[] byteToCalculate = Encoding.ASCII.GetBytes(dataToCalculate);

            int checksum = 0;



            foreach (byte b in byteToCalculate)

            {

                checksum += b;

            }

            // Keeps the low byte of the sum; for "AB", 65 + 66 = 131 = 0x83 gives "83".
            checksum = checksum & 0xFF;



            return checksum.ToString("X2");

        }



        public static string ChecksumSerialLastOneChar(string serial24)

        {

            byte[] byteToCalculate = Encoding.ASCII.GetBytes(serial24);



            byte checksum = 0;



            foreach (byte b in byteToCalculate)

            {

                checksum += b;

            }

            // The byte sum wraps at 256, then only the low four bits remain; for "AB", 131 & 0xF =
            // 3 gives "3".
            checksum = (byte)(checksum & 0xF);



            return checksum.ToString("X");

        }



        public static bool IsChecksumSerialNumber(string serial25)

        {

            byte[] serial = System.Text.Encoding.ASCII.GetBytes(serial25);

            byte sum = 0;



            // Calculate Checksum

            int i = 0;

            for (; i < 24; i++)

                sum += serial[i];



            sum &= 0xF;



            string strChecksum = sum.ToString("X");

            // The computed digit is uppercase hex, so a lowercase 25th character fails the
            // compare; the input needs at least 25 characters.
            string strRcvChecksum = serial25[24].ToString();



            if (strChecksum != strRcvChecksum)

                return false;

            else

                return true;

        }

    }

}
