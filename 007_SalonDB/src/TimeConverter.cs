/*
 * WPF binding converter that shows a DateTime as a 12-hour clock time, e.g. 14:05:09 becomes
 * "02:05:09 PM". DateTime.MinValue and non-DateTime values become an empty string.
 */
using System;
using System.Windows.Data;

namespace SalonDB {
  public class TimeConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      if (value is DateTime) {
        if ((DateTime)value == System.Convert.ToDateTime((string)null)) {
          return string.Empty;
        }
        else {
          // string.Format without a provider uses the current thread culture, not the culture
          // argument.
          return string.Format("{0:hh:mm:ss tt}", value);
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
