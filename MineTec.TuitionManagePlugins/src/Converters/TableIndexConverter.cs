/*
 * Value converter that reads a bound index through its text form and returns a one-based row
 * number as a boxed int, not a string.
 */
using System;
using System.Windows.Data;

namespace MineTec.TuitionManagePlugins.Converters
{
    class TableIndexConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var index = 0;
            // Converts a zero-based index to one-based. Unparsable input yields 0, and a null
            // value throws.
            if (Int32.TryParse(value.ToString(),out index))
            {
                // Pre-increment returns the raised value, e.g. 0 becomes 1.
                return ++index;
            }
            return index;
        }

        /// <summary>
        /// Throws, so a binding that writes back through this converter would fail.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
