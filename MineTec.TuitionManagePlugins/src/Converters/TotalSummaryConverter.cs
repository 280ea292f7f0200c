/*
 * Turns a DevExpress grid total-summary object into display text, and passes any other value
 * through unchanged.
 */
using System;
using System.Windows.Data;
using DevExpress.Xpf.Grid;

namespace MineTec.TuitionManagePlugins.Converters
{
    public class TotalSummaryConverter : IValueConverter
    {

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is GridTotalSummaryData)
            {
                GridTotalSummaryData gv = value as GridTotalSummaryData;
                // The value is first formatted with N under the current culture, so 1234.5 gives
                // "1,234.50" in en-US, and then placed into the item's DisplayFormat; a null value
                // inserts an empty string.
                return string.Format(gv.Item.DisplayFormat,(gv.Value == null?"":string.Format("{0:N}", gv.Value)));
            }
            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
