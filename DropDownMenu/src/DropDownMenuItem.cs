/*
 * A WPF control for one drop-down menu entry, with its header, checkable flag and checked state
 * held as dependency properties. When the template is applied, it finds the named Container,
 * gdLayout and imgCheck elements in its visual tree and attaches mouse handlers. It then sets the
 * check image and the first grid column from Checking and IsCheck. Later changes to IsCheck reach
 * the image through the static property-changed callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DropDownMenu
{
    public class DropDownMenuItem : Control
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(DropDownMenuItem));
        public static readonly DependencyProperty CheckingProperty = DependencyProperty.Register("Checking", typeof(bool), typeof(DropDownMenuItem));
        /// <summary>
        /// Only IsCheck has a change callback, so toggling it updates the image at runtime, while
        /// Checking is read once in InitControl.
        /// </summary>
        public static readonly DependencyProperty IsCheckProperty = DependencyProperty.Register("IsCheck", typeof(bool), typeof(DropDownMenuItem), new PropertyMetadata(new PropertyChangedCallback(OnIsCheckChanged)));

        static void OnIsCheckChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue) return;
            (d as DropDownMenuItem).SetIsCheck(Convert.ToBoolean(e.NewValue));
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public bool Checking
        {
            get { return (bool)GetValue(CheckingProperty); }
            set { SetValue(CheckingProperty, value); }
        }
        public bool IsCheck
        {
            get { return (bool)GetValue(IsCheckProperty); }
            set { SetValue(IsCheckProperty, value); }
        }

        static DropDownMenuItem()
        {
            // Points the default style key at this type so that the theme style and template for
            // DropDownMenuItem are applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownMenuItem), new FrameworkPropertyMetadata(typeof(DropDownMenuItem)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Lookups run before InitControl because it reads mImgCheck and mGdLayout, and a null
            // field there makes it skip that setup.
            RegisterControls();
            RegisterEvent();
            InitControl();
        }

        private void RegisterControls()
        {
            // If no Border named Container exists, container is null, so both later lookups return
            // null.
            Border container = this.GetChildObject<Border>(this, "Container");
            mGdLayout = this.GetChildObject<Grid>(container, "gdLayout");
            mImgCheck = this.GetChildObject<Image>(mGdLayout, "imgCheck");
        }

        private void RegisterEvent()
        {
            this.PreviewMouseMove += DropDownMenuItem_PreviewMouseMove;
            this.MouseLeave += DropDownMenuItem_MouseLeave;
        }

        private void InitControl()
        {
            if (mImgCheck != null)
            {
                // Non-checkable items hide the image and zero column 0 below, while checkable
                // items show or collapse it according to IsCheck.
                if (!Checking)
                    mImgCheck.Visibility = Visibility.Hidden;
                else
                    mImgCheck.Visibility = IsCheck ? Visibility.Visible : Visibility.Collapsed;
            }
            if (!Checking && mGdLayout != null)
            {
                // Uses ColumnDefinitions[0], so the template's grid must define at least one
                // column.
                mGdLayout.ColumnDefinitions[0].Width = new GridLength(0);
            }
        }

        private void SetIsCheck(bool isCheck)
        {
            // Before the template is applied mImgCheck is null, so the new value only shows once
            // InitControl reads IsCheck.
            if (mImgCheck != null)
                mImgCheck.Visibility = isCheck ? Visibility.Visible : Visibility.Collapsed;
        }

        private Image mImgCheck = null;
        private Grid mGdLayout = null;

        private void DropDownMenuItem_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void DropDownMenuItem_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Searches depth-first in child index order and returns the first match. Returns null when
        /// nothing matches or obj is null.
        /// </summary>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            if (obj == null) return null;
            DependencyObject child = null;
            T grandChild = null;
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                // Because | binds tighter than &&, this is child is T && (name matches | name
                // empty), so a null or empty name returns the first T found.
                if (child is T && ((T)child).Name == name | string.IsNullOrEmpty(name))
                {
                    return (T)child;
                }
                else
                {
                    // Descends into a non-matching child before trying its next sibling, which
                    // gives depth-first order.
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }
    }
}
