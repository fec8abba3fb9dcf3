/*
 * WPF binding converter that passes a DateTime through unchanged but shows DateTime.MinValue (what
 * Convert.ToDateTime returns for a null string) and any non-DateTime value as an empty string.
 */
using System;
using System.Windows.Data;

namespace SalonDB {
  public class BirthdayConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      if (value is DateTime) {
        if ((DateTime)value == System.Convert.ToDateTime((string)null)) {
          return string.Empty;
        }
        else {
          return value;
        }
      }
      else {
        return string.Empty;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      return 0;
    }
  }
}
