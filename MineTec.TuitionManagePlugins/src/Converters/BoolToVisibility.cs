/*
 * Converts a boolean-like value to Visible or Collapsed, optionally inverted, and maps a
 * Visibility back to a boolean.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MineTec.TuitionManagePlugins.Converters
{
    public class BoolToVisibility : IValueConverter
    {
        public BoolToVisibility()
        {
            IsReverse = false;
        }

        #region 是否反转 IsReverse

        public bool IsReverse { get; set; }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = false;
            if (value != null)
            {
                bool.TryParse(value.ToString(), out val);
            }

            var reverseParameter = false;
            if (parameter != null)
            {
                bool.TryParse(parameter.ToString(), out reverseParameter);
            }
            // Inversion applies when IsReverse is set or the parameter parses as true, and having
            // both still inverts only once. For example, a null value with IsReverse gives false,
            // which is inverted to true, so the result is Visible.
            if (IsReverse || reverseParameter)
            {
                val = !val;
            }

            return val ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            Visibility vvalue;
            if (Enum.TryParse(value.ToString(), out vvalue))
            {
                // Hidden is not Collapsed, so it maps back to true, while text that is no
                // Visibility name gives null.
                return (vvalue == Visibility.Collapsed ? false : true);
            }
            return null;
        }

        #endregion
    }
}
