using System;
using System.Text;

namespace ActivationDB
{
    public class Util
    {
        /// <summary>
        /// The packet length as four ASCII hex digits, as the checksum is framed: 1016 gives "03F8".
        /// </summary>
        public static byte[] ConvertDecimalToHex(int value)
        {
            return Encoding.ASCII.GetBytes(value.ToString("X4"));
        }

        public static int ConvertHexToDecimal(byte[] hex)
        {
            return Convert.ToInt32(Encoding.ASCII.GetString(hex), 16);
        }

        /// <summary>
        /// Now to the whole second, so that a row written with it is found again by that date.
        /// </summary>
        public static DateTime GetNowTime()
        {
            DateTime now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
        }
    }
}
