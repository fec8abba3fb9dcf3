/*
 * Formats a serial number for WPF display by putting a dash before each group of five characters
 * after the first; ConvertBack returns null, so only the source-to-target direction yields a
 * value.
 */
using System;
using System.Windows.Data;
using System.Globalization;


namespace ActivationDB
{
    public class SNConverter : IValueConverter 
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valueString = (string)value ?? string.Empty;

            string resultString = string.Empty;
            
            char[] resultArray = valueString.ToCharArray();

            for (int i=0;i<resultArray.Length;i++)
            {
                // Null input gives an empty result; "ABCDE12345XY" becomes "ABCDE-12345-XY", with
                // no dash at index 0 or after the last group.
                if(i!=0 && i % 5 == 0)
                {
                    resultString += "-";
                }

                resultString += resultArray[i];
            }

            return resultString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
