/*
 * WPF binding converter between bool and Visibility: true shows and false collapses. The mapping
 * flips when IsReverse is set or when the converter parameter parses as true. Values are read
 * through ToString and bool.TryParse, so a bool or a string such as "True" or "false" works, and
 * null or any other value counts as false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace MineTec.ShellPlugin.Converters
{
    /// <summary>
    /// bool 转换为 visibility
    /// </summary>
    public class BoolToVisibility : IValueConverter
    {
        private bool _IsReverse;
        #region Other

        public BoolToVisibility()
        {
            IsReverse = false;
        }
        #region 是否反转 绑定的值，默认是 Visible ==》 True
        /// <summary>
        /// 是否反转 绑定的值，默认是 Visible ==》 True
        /// </summary>
        public bool IsReverse
        {
            get { return _IsReverse; }
            set { _IsReverse = value; }
        }
        #endregion

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool executeValue = false;
            if (value != null)
            {
                // For a value of "yes", TryParse fails and leaves executeValue false, which gives
                // Collapsed, or Visible when reversed.
                bool.TryParse(value.ToString(), out executeValue);
            }

            bool objReverse = false;
            if (parameter != null)
            {
                bool.TryParse(parameter.ToString(), out objReverse);
            }

            // The two flags are ORed, so setting both reverses once rather than cancelling out.
            if (IsReverse || objReverse)
            {
                executeValue = !executeValue;
            }
            return executeValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            bool objReverse = false;
            if (parameter != null)
            {
                bool.TryParse(parameter.ToString(), out objReverse);
            }

            Visibility visibility;
            // Enum.TryParse also accepts a numeric string; "2" parses as Collapsed and so maps
            // back to false before reversal.
            if (Enum.TryParse(value.ToString(), out visibility))
            {
                // Hidden maps back to true; only Collapsed gives false, and the same reversal as in
                // Convert applies. Input that is not a Visibility name returns null.
                return (visibility != Visibility.Collapsed) != (IsReverse || objReverse);
            }
            return null;
        }

        #endregion
        #endregion
    }
}
