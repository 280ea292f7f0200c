/*
 * Picks TrueColor or FalseColor from a value's text for one-way bindings and returns a Color
 * struct rather than a brush. The colors are set as properties, and an unset one stays at
 * default(Color), with every channel including alpha at zero. Converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace MineTec.TuitionManagePlugins.Converters
{
    public class BoolToForeground : IValueConverter
    {
        private System.Windows.Media.Color _trueColor;
        public System.Windows.Media.Color TrueColor
        {
            get { return _trueColor; }
            set { _trueColor = value; }
        }
        private System.Windows.Media.Color _falseColor;
        public System.Windows.Media.Color FalseColor
        {
            get { return _falseColor; }
            set { _falseColor = value; }
        }
        private System.Windows.Media.Color _normal;
        public System.Windows.Media.Color Normal
        {
            get { return _normal; }
            set { _normal = value; }
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool val = false;
            // Only text that parses as boolean true selects TrueColor; "1", "yes" or any
            // unparsable text falls to FalseColor.
            bool.TryParse(value.ToString(), out val);
            return val ? TrueColor : FalseColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
