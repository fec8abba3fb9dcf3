/*
 * Formats DateTime values as strings for WPF bindings: DateConverter shows only the date as
 * yyyy-MM-dd, and DateTimeConverter adds a 12-hour time with an AM/PM designator. Both turn null
 * or default(DateTime) into an empty string. Both ConvertBack methods parse the edited text and
 * return it re-formatted as a string, not as a DateTime. Errors appear in a message box, and the
 * result falls back to an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ActivationDB
{
    // Define an IValueConverter implementation.
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String date = string.Empty;

            try
            {
                if (value != null)
                {
                    // A value that is not a DateTime makes this cast throw, which lands in the
                    // catch and yields an empty string.
                    DateTime param = (DateTime)value;

                    if (param != default(DateTime))
                        date = String.Format("{0:yyyy-MM-dd}", param);
                    else
                        date = string.Empty;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : DateConverter", MessageBoxButton.OK, MessageBoxImage.Error);
                
            }
            
            return date;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String date = string.Empty;

            try
            {
                // Convert.ToDateTime parses with the current thread culture, not the culture
                // argument. A null value throws NullReferenceException here and unparsable text
                // throws FormatException; both end in the message box.
                DateTime param = System.Convert.ToDateTime(value.ToString());

                if (param != default(DateTime))
                    date = String.Format("{0:yyyy-MM-dd}", param);
                else
                    date = string.Empty;
                    
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\nPlease, enter correct date format.", "Error : DateConverter", MessageBoxButton.OK, MessageBoxImage.Error);
            
            }
            
            return date;  
        }
    }

    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String date = string.Empty;            

            try
            {
                if (value != null)
                {
                    DateTime param = (DateTime)value;

                    // hh is the 12-hour clock and tt the designator, so 15:07:09 shows as 03:07:09
                    // PM under a culture whose PM designator is PM.
                    if (param != default(DateTime))
                        date = String.Format("{0:yyyy-MM-dd hh:mm:ss tt}", param);
                    else
                        date = string.Empty;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : DateTimeConverter", MessageBoxButton.OK, MessageBoxImage.Error);

            }

            return date;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String date = string.Empty;

            try
            {
                DateTime param = System.Convert.ToDateTime(value.ToString());

                if (param != default(DateTime))
                    date = String.Format("{0:yyyy-MM-dd hh:mm:ss tt}", param);
                else
                    date = string.Empty;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\nPlease, enter correct date format.", "Error : DateTimeConverter", MessageBoxButton.OK, MessageBoxImage.Error);

            }

            return date;
        }
    }    
    
}
