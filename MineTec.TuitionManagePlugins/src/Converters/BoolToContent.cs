/*
 * Maps a value's text to one of two strings for one-way WPF bindings: text that parses as true
 * gives TrueStr, anything else gives FalseStr, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MineTec.TuitionManagePlugins.Converters
{
    public class BoolToContent : IValueConverter
    {
        private string _trueStr;
        public string TrueStr { get { return _trueStr; } set { _trueStr = value; } }
        private string _falseStr;
        public string FalseStr { get { return _falseStr; } set { _falseStr = value; } }
        private string _normal;
        public string Normal { get { return _normal; } set { _normal = value; } }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool val = false;
            // Text that is not "true" or "false" in any letter case leaves val false, so for
            // example "1" yields FalseStr.
            bool.TryParse(value.ToString(), out val);
            return val ? TrueStr : FalseStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
