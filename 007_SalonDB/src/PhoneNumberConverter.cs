/*
 * WPF binding converter that formats a digit string as a phone number, e.g. "5551234567" becomes
 * "(555) 123-4567". Text that does not parse as Int64 becomes empty, and non-string values pass
 * through unchanged.
 */
using System;
using System.Windows.Data;

namespace SalonDB {
  public class PhoneNumberConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      if (value is string) {
        try {
          value = String.Format("{0:(###) ###-####}", System.Convert.ToInt64((string)value));
        }
        catch (Exception) {
          value = string.Empty;
        }
      }
      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      return 0;
    }
  }
}
