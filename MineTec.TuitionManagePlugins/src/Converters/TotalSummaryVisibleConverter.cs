/*
 * Value converter that shows the summary element for any non-null value, even an empty string or
 * zero, and hides it only for null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace MineTec.TuitionManagePlugins.Converters
{
    public class TotalSummaryVisibleConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden, not Collapsed, keeps the summary's layout space when there is no value.
            var val = Visibility.Hidden;
            if (value != null)
            {
                val = Visibility.Visible;
            }
            return val;
        }

        /// <summary>
        /// Throws, so the converter only suits bindings that never write back.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
