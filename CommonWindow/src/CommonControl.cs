/*
 * A WPF window base class that draws its own title bar and maximize, minimize and close buttons
 * from a templated default style. OnApplyTemplate finds the named template parts and shows or
 * collapses each button from the CanMax, CanMin and CanClose flags. RegisterEvent then wires
 * handlers to those parts and to the window. Dragging the title bar moves the window, the buttons
 * change WindowState or close it, and a size change swaps the max button's style and the border
 * spacing. Closing reaches Dispose, which unhooks the part handlers and clears their references.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CommonWindow
{
    public class CommonControl : Window
    {
        public CommonControl()
        {
        }

        /// <summary>
        /// The flags are registered without metadata, so each defaults to false and its button
        /// starts collapsed unless set to true.
        /// </summary>
        public static readonly DependencyProperty CanMaxProperty =
            DependencyProperty.Register("CanMax", typeof(bool), typeof(CommonControl));
        public static readonly DependencyProperty CanMinProperty =
            DependencyProperty.Register("CanMin", typeof(bool), typeof(CommonControl));
        public static readonly DependencyProperty CanCloseProperty =
            DependencyProperty.Register("CanClose", typeof(bool), typeof(CommonControl));

        public bool CanMax
        {
            get { return (bool)this.GetValue(CanMaxProperty); }
            set { this.SetValue(CanMaxProperty, value); }
        }

        public bool CanMin
        {
            get { return (bool)this.GetValue(CanMinProperty); }
            set { this.SetValue(CanMinProperty, value); }
        }

        public bool CanClose
        {
            get { return (bool)this.GetValue(CanCloseProperty); }
            set { this.SetValue(CanCloseProperty, value); }
        }

        static CommonControl()
        {
            // Makes WPF look up the default style keyed by this type, which supplies the template
            // holding the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommonControl), new FrameworkPropertyMetadata(typeof(CommonControl)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Caps the window at the primary screen's maximized size, so maximizing this window
            // stays within that area.
            MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth;
            MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;

            mFussWindowBorder = (Border)Template.FindName("FussWindowBorder", this);
            mTitleBar = (Border)Template.FindName("TitleBar", this);
            mMaxButton = (Button)Template.FindName("MaxButton", this);
            // Visibility is read from the flags only here, so changing them after the template is
            // applied does not show or hide a button.
            mMaxButton.Visibility = CanMax ? Visibility.Visible : Visibility.Collapsed;
            mMinButton = (Button)Template.FindName("MiniButton", this);
            mMinButton.Visibility = CanMin ? Visibility.Visible : Visibility.Collapsed;
            mCloseButton = (Button)Template.FindName("CloseButton", this);
            mCloseButton.Visibility = CanClose ? Visibility.Visible : Visibility.Collapsed;
            RegisterEvent();
        }

        private void mTitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler guarantees because it
            // runs on MouseLeftButtonDown.
            DragMove();
        }

        private void mMaxButton_Click(object sender, RoutedEventArgs e)
        {
            // Normal goes to Maximized; Maximized or Minimized goes back to Normal.
            WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        private void WindowBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // In Normal state the border gets a 12-unit margin and no padding; in Maximized it
            // gets no margin and 8 padding. The Minimized state matches neither branch, so nothing
            // changes.
            if (WindowState == WindowState.Normal)
            {
                mMaxButton.Style = (Style)Application.Current.Resources["Button_Windows_Max"];
                if (mFussWindowBorder != null)
                {
                    mFussWindowBorder.Margin = new Thickness(12);
                    mFussWindowBorder.Padding = new Thickness(0);
                }
            }
            else if (mMaxButton.Style != (Style)Application.Current.Resources["Button_Windows_Restore"]
                && WindowState == WindowState.Maximized)
            {
                mMaxButton.Style = (Style)Application.Current.Resources["Button_Windows_Restore"];
                if (mFussWindowBorder != null)
                {
                    mFussWindowBorder.Margin = new Thickness(0);
                    mFussWindowBorder.Padding = new Thickness(8);
                }
            }
        }


        private void mMinButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        private void mCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // Close raises Closed, whose handler also calls Dispose. The second pass finds the
            // part fields already null and skips them, and removing the absent SizeChanged handler
            // again has no effect.
            Dispose();
        }

        private void WindowBasicControl_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        private Border mFussWindowBorder = null;
        private Button mMaxButton = null;
        private Button mMinButton = null;
        private Button mCloseButton = null;
        private Border mTitleBar = null;

        private void RegisterEvent()
        {
            // SizeChanged is hooked only when CanMax is true, and UnloadEvent removes it under the
            // same condition.
            if (CanMax)
                SizeChanged += new SizeChangedEventHandler(WindowBase_SizeChanged);
            if (mTitleBar != null)
                mTitleBar.MouseLeftButtonDown += new MouseButtonEventHandler(mTitleBar_MouseLeftButtonDown);
            if (mMaxButton != null)
                mMaxButton.Click += new RoutedEventHandler(mMaxButton_Click);
            if (mMinButton != null)
                mMinButton.Click += new RoutedEventHandler(mMinButton_Click);
            if (mCloseButton != null)
                mCloseButton.Click += new RoutedEventHandler(mCloseButton_Click);
            this.Closed += new EventHandler(WindowBasicControl_Closed);
        }
        /// <summary>
        /// Each part's handler is removed before its field is set to null, so running this twice
        /// does no further work.
        /// </summary>
        private void UnloadEvent()
        {
            if (CanMax)
                SizeChanged -= new SizeChangedEventHandler(WindowBase_SizeChanged);
            if (mTitleBar != null)
            {
                mTitleBar.MouseLeftButtonDown -= new MouseButtonEventHandler(mTitleBar_MouseLeftButtonDown);
                mTitleBar = null;
            }

            if (mMaxButton != null)
            {
                mMaxButton.Click -= new RoutedEventHandler(mMaxButton_Click);
                mMaxButton = null;
            }
            if (mMinButton != null)
            {
                mMinButton.Click -= new RoutedEventHandler(mMinButton_Click);
                mMinButton = null;
            }
            if (mCloseButton != null)
            {
                mCloseButton.Click -= new RoutedEventHandler(mCloseButton_Click);
                mCloseButton = null;
            }
        }

        /// <summary>
        /// Virtual so derived windows can add their own cleanup; both the close button and the
        /// Closed handler reach it.
        /// </summary>
        public virtual void Dispose()
        {
            UnloadEvent();
        }

        public void Dispose(UIElement ui)
        {
        }
    }
}
