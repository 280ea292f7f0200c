/*
 * Computes a left margin for a TreeViewItem from how deeply it is nested, so a template can indent
 * its own row. Depth is found by walking the visual tree upward and counting TreeViewItem
 * ancestors.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace MineTec.TuitionManagePlugins.Converters
{
    [ValueConversion(typeof(TreeViewItem), typeof(Thickness))]
    public sealed class IndentConverter : IValueConverter
    {
        private double _indent;
        public double Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }
        private double _marginLeft;
        public double MarginLeft
        {
            get { return _marginLeft; }
            set { _marginLeft = value; }
        }
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TreeViewItem item = value as TreeViewItem;

            if (item == null)
            {
                return new Thickness(0);
            }

            // For example, with MarginLeft 4 and Indent 16, an item inside two parent items gets 4
            // + 16 × 2 = 36 on the left and zero on every other side.
            return new Thickness(MarginLeft + Indent * GetDepth(item), 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        public static int GetDepth(TreeViewItem item)
        {
            int depth = 0;

            // Each loop step restarts the search from the ancestor just found, so depth counts
            // every TreeViewItem above the item but not the item itself, and a root item gives 0.
            while ((item = GetAncestor<TreeViewItem>(item)) != null)
            {
                depth++;
            }

            return depth;
        }

        public static T GetAncestor<T>(DependencyObject source) where T : DependencyObject
        {
            do
            {
                // The first step always moves off the source, so a source of type T is never
                // returned as its own ancestor; reaching the root returns null.
                source = VisualTreeHelper.GetParent(source);
            }
            while (source != null && !(source is T));

            return source as T;
        }
    }
}
