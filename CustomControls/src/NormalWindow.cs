/*
 * Turns a WPF window into one whose title bar, caption buttons and resize edges come from its
 * template rather than the system frame. The constructor subscribes to Loaded. Loaded looks up the
 * named template parts, and RegisterEvent then wires the buttons, title-bar dragging and size
 * tracking according to CanMax, CanMin, CanClose and IsCloseEnable. Once the native handle exists,
 * WndProc answers WM_NCHITTEST so that the edges, corners and a top strip act as sizing borders
 * and caption. SizeChanged swaps the maximize button style and border spacing between normal and
 * maximized, and closing runs Dispose, which detaches the handlers and clears the part fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Point = System.Windows.Point;
 
namespace CustomControls
{
    public class NormalWindow : Window
    {
        readonly ResourceDictionary mWindowResouce = new ResourceDictionary(); 
        /// <summary>
        /// 电脑鼠标点
        /// </summary>
        private Point mMousePoint = new Point(); 

        /// <summary>
        /// 最大化按钮是否可用 true 按钮显示 否则说明控件不可用
        /// </summary> 
        private bool mCanMax = true;

        /// <summary>
        /// 最小化按钮是否可用 true 按钮显示
        /// </summary>
        private bool mCanMin = true;

        /// <summary>
        /// 关闭按钮是否可用 true 按钮显示
        /// </summary>
        private bool mCanClose = true;  
        /// <summary>
        /// 包含元素的边框
        /// </summary>
        private Border mFussWindowBorder = null;

        /// <summary>
        /// 最大化按钮
        /// </summary>
        private Button mMaxButton = null;

        /// <summary>
        /// 最小化按钮
        /// </summary>
        private Button mMinButton = null;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private Button mCloseButton = null;

        /// <summary>
        /// TitleBar标题栏
        /// </summary>
        private Border mTitleBar = null;

        /// <summary>
        /// 最大化
        /// </summary>
        public bool CanMax
        {
            // Button visibility and the native maximize-box bit follow this value only once, when
            // RegisterEvent runs during Loaded, but the title-bar double-click reads it on every
            // click.
            get { return mCanMax; }
            set { mCanMax = value; }
        }

        /// <summary>
        /// 最小化
        /// </summary>
        public bool CanMin
        {
            // Read only in RegisterEvent during Loaded, so it must be set before the window loads
            // to hide the minimize button.
            get { return mCanMin; }
            set { mCanMin = value; }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public bool CanClose
        {
            // Read only in RegisterEvent during Loaded; it controls visibility, while
            // IsCloseEnable controls whether the visible button responds.
            get { return mCanClose; }
            set { mCanClose = value; }
        }

        /// <summary>
        /// Filled in OnLoaded from the template part named bubble, so it stays null until Loaded
        /// has run.
        /// </summary>
        public BubbleControl2 BubbleControl2
        {
            get;
            set;
        }

        /// <summary>
        /// 是否可用关闭按钮 
        /// 取值：可用为true 不可用为false
        /// </summary>
        public bool IsCloseEnable
        {
            get { return (bool)GetValue(IsCloseEnableProperty); }
            set { SetValue(IsCloseEnableProperty, value); }
        } 
        //定义依赖属性
        public static DependencyProperty IsCloseEnableProperty = DependencyProperty.Register("IsCloseEnable", typeof(bool), typeof(NormalWindow), new FrameworkPropertyMetadata(true, OnCloseEnableChanged));
        /// <summary>
        /// 当关闭按用性发生改变时（加载前的设置由 RegisterEvent 应用）
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnCloseEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Before Loaded the button field is still null, so only the property value changes
            // here, and RegisterEvent applies it later.
            NormalWindow window = d as NormalWindow;
            if (window.mCloseButton != null)
            {
                window.mCloseButton.IsEnabled = (bool)e.NewValue;
            }
        }
        #region 程序集GetWindowLong,SetWindowLong
        /// <summary>
        /// 获得乎叫获取指定窗口的信息   
        /// </summary>
        /// <param name="hwnd">窗口句柄</param>
        /// <param name="nIndex">获取值的从0开始的偏移量</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public extern static int GetWindowLong(IntPtr hwnd, int nIndex); 

        /// <summary>
        /// 获得乎叫设置指定窗口的信息
        /// </summary>
        /// <param name="hwnd">窗口句柄</param>
        /// <param name="nIndex">指定值设置的从0开始的偏移量</param>
        /// <param name="dwNewLong">要替代的新值</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public extern static int SetWindowLong(IntPtr hwnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern int SetWindowPos(IntPtr hWnd,// handle to window
                                               IntPtr hWndInsertAfter,//placement-order handle
                                               int X,//horizontal position
                                               int Y,//vertical position
                                               int cx,//width
                                               int cy,//height
                                               int uFlags);//window-positioning flags

        #endregion

        #region 构造函数
        const int WM_NCHITTEST = 132;//发生于当光标在窗口一个非工作区范围内移动时的消息事件
        //鼠标移动到窗口的边缘时窗口限制大小
        const int CORNER_WIDTH = 3;
        /// <summary>
        /// An edge test of the form offset - MARGIN_WIDTH &lt;= MARGIN_WIDTH makes each resize band
        /// 8 units wide, while corners use the narrower CORNER_WIDTH of 3.
        /// </summary>
        const int MARGIN_WIDTH = 4;
        /// <summary>
        /// 如果你的window控件是继承了NormalWindow控件,并对NormalWindow控件中的大小或者用途有更改。
        /// 可以通过继承它。去ovrride掉控件，来达到你想要的效果
        /// </summary>
        static NormalWindow()
        {   
            // Makes WPF look up a style keyed by NormalWindow; its template must supply the parts
            // that OnLoaded finds by name.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NormalWindow), new FrameworkPropertyMetadata(typeof(NormalWindow)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// The native handle is only available from SourceInitialized onward, which is why the hook
        /// is added here and not in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // 挂接窗口消息，使边缘可拖动改变大小
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        /// <summary>
        /// 初始化一个NormalWindow实例
        /// </summary>
        public NormalWindow()
        {
            // Caps the window at the primary screen's maximized size, so maximizing fills that
            // area and does not exceed it.
            MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth;
            MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The explicit casts yield null when a name is missing, and the later null checks cope
            // with that; a part of a different type would throw instead.
            mFussWindowBorder = (Border)Template.FindName("FussWindowBorder", this);
            mTitleBar = (Border)Template.FindName("TitleBar", this);
            mMaxButton = (Button)Template.FindName("MaxButton", this);
            mMinButton = (Button)Template.FindName("MiniButton", this);
            mCloseButton = (Button)Template.FindName("CloseButton", this);
            BubbleControl2 = (BubbleControl2)Template.FindName("bubble", this);
            RegisterEvent();
        }
        #endregion 
        /// <summary>
        ///用于Windows7中的最大化与还原切换中.若简单粗暴的disable最大化按钮.会导致
        ///窗口在Normal时边框露出去一部分。(目前猜测原因:当无最大化窗体时Win7会在外部加一个固定边框)
        ///因此采用SetWindowLong（WinAPi） 取消最大化按钮。
        /// </summary> 
        private void DisableMaxmizebox(bool isDisable)
        {
            // Clearing or setting one style bit keeps every other style flag. For example, a style
            // of 0x00CF0000 becomes 0x00CE0000 when disabling and returns to 0x00CF0000 when
            // enabling.
            const int GWL_STYLE = -16;
            const int MAXIMIZEBOX = 0x00010000;
            const int SWP_NOSIZE = 0x0001;
            const int SWP_NOMOVE = 0x0002;
            const int SWP_FRAMECHANGED = 0x0020;
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            int v = GetWindowLong(hwnd, GWL_STYLE);//得到原窗口信息
            if (isDisable)
            {
                v = (v & ~MAXIMIZEBOX); 
            }
            else
            {
                v = (v | MAXIMIZEBOX);
            }
            SetWindowLong(hwnd, GWL_STYLE, v);
            // The style change only shows after a frame-change notification; NOSIZE and NOMOVE
            // make the zero position and size arguments ignored.
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_FRAMECHANGED);
        }

        private void RegisterEvent()
        {
            SizeChanged += WindowBase_SizeChanged;
            if (mMaxButton != null)
            {
                // Collapsed buttons keep no Click handler for maximize, so with CanMax false the
                // button cannot maximize even if shown later.
                mMaxButton.Visibility = CanMax ? Visibility.Visible : Visibility.Collapsed;
                if (CanMax)
                {
                    mMaxButton.Click += mMaxButton_Click;
                }  
            }

            if (!CanMax)
            {
                // Removing the native maximize box as well means system shortcuts and menus lose
                // maximize too, not just the template button.
                DisableMaxmizebox(true);
            }

            if (mTitleBar != null)
            {
                mTitleBar.MouseLeftButtonDown += mTitleBar_MouseLeftButtonDown;
            } 

            if (mMinButton != null)
            {
                mMinButton.Visibility = CanMin ? Visibility.Visible : Visibility.Collapsed;
                mMinButton.Click += mMinButton_Click;
            }  

            if (mCloseButton != null)
            {
                mCloseButton.Visibility = CanClose ? Visibility.Visible : Visibility.Collapsed;
                // Applies any IsCloseEnable value set before loading; later changes arrive through
                // OnCloseEnableChanged.
                mCloseButton.IsEnabled = IsCloseEnable;
                mCloseButton.Click += mCloseButton_Click;
            }

            Closed += WindowBasicControl_Closed;
        }

        private void mTitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {  
            // A double-click toggles between maximized and normal, and DragMove still follows.
            // DragMove needs the left button to be down, which holds here because it is called
            // from the left-button-down event.
            if (e.ClickCount == 2 && CanMax)
            {
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }
                else
                {
                    WindowState = WindowState.Maximized;
                }  
            }
            DragMove();
        }

        private void mMaxButton_Click(object sender, RoutedEventArgs e)
        {
            // Any state other than Normal, including Minimized, maps to Normal; only Normal
            // maximizes.
            WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        private void WindowBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Normal gives the border a 12-unit margin. Maximized gives zero margin and 8 units of
            // padding, and is applied only when the restore style is not already set. Minimized
            // matches neither branch and leaves everything unchanged.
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

        public event EventHandler<EventArgs> ClosingEvent;

        private void mCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // When a handler is attached, closing is left entirely to it, and the window neither
            // closes nor disposes on its own.
            if (ClosingEvent != null)
                ClosingEvent(this, e);
            else
            {
                Close();
                // A Closing handler may cancel the close; the window then keeps its handle and its
                // handlers. A closed window has none, and Closed has already called Dispose, so
                // UnloadEvent runs twice; its null checks make the second run do nothing.
                if (new WindowInteropHelper(this).Handle == IntPtr.Zero)
                    Dispose();
            }
        }

        private void WindowBasicControl_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Overrides should call the base method so the template handlers are still detached.
        /// </summary>
        public virtual void Dispose()
        {
            UnloadEvent();
        }

        private void UnloadEvent()
        {
            // SizeChanged is detached before mMaxButton is cleared, because the SizeChanged
            // handler uses that button.
            SizeChanged -= WindowBase_SizeChanged;
            if (mTitleBar != null)
            {
                mTitleBar.MouseLeftButtonDown -= mTitleBar_MouseLeftButtonDown;
                mTitleBar = null;
            }

            if (mMaxButton != null)
            {
                mMaxButton.Click -= mMaxButton_Click;
                mMaxButton = null;
            }

            if (mMinButton != null)
            {
                mMinButton.Click -= mMinButton_Click;
                mMinButton = null;
            }

            if (mCloseButton != null)
            {
                mCloseButton.Click -= mCloseButton_Click;
                mCloseButton = null;
            } 
        }

        /// <summary>
        /// Added as a hook in OnSourceInitialized, so it sees every message for the window before
        /// WPF's own handling.
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            switch (msg)
            {
                case WM_NCHITTEST: //当光标在窗口内移动时发出的消息 (主要营造:当光标在边框内时会出现相应的光标动画)
                    // lParam packs signed screen pixels, X in the low 16 bits and Y in the high 16
                    // bits; for example 0x00C80064 gives X = 100 and Y = 200, and a monitor left of
                    // or above the primary gives negative values. They are turned into the
                    // device-independent units of Left, Top and ActualWidth.
                    mMousePoint.X = (short)(lParam.ToInt64() & 0xFFFF); //获取X坐标
                    mMousePoint.Y = (short)(lParam.ToInt64() >> 16); //获取Y坐标
                    // pixel keeps the raw device coordinates for the maximized case below, and
                    // mMousePoint is overwritten with device-independent units.
                    Point pixel = mMousePoint;
                    // At 150 percent display scaling, pixel X = 150 becomes 100 units, which can
                    // be compared directly with Left and ActualWidth.
                    mMousePoint = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(pixel);
                    // Marking the message handled makes the returned hit-test code the answer, so
                    // even plain interior points report Client.
                    handled = true;

                    // The tests run in order and the first match wins, so corners within 3 units
                    // of two edges come before single edges. For example, with Left = 100, X = 106
                    // gives 106 - 104 = 2 <= 4, which yields Left. The caption covers the top 25
                    // units, except the rightmost 100 units.
                    if (WindowState == WindowState.Normal)
                    {
                        //左上角
                        if (mMousePoint.Y - Top <= CORNER_WIDTH && mMousePoint.X - Left <= CORNER_WIDTH)
                        { return new IntPtr((int)HitTest.TopLeft); }
                        //左下角
                        if ((ActualHeight + Top - mMousePoint.Y) <= CORNER_WIDTH && mMousePoint.X - Left <= CORNER_WIDTH)
                        { return new IntPtr((int)HitTest.BottomLeft); }
                        //右上角
                        if (mMousePoint.Y - Top <= CORNER_WIDTH && (ActualWidth + Left - mMousePoint.X) <= CORNER_WIDTH)
                        { return new IntPtr((int)HitTest.TopRight); }
                        //右下角
                        if ((ActualWidth + Left - mMousePoint.X) <= CORNER_WIDTH &&
                            ActualHeight + Top - mMousePoint.Y <= CORNER_WIDTH)
                        { return new IntPtr((int)HitTest.BottomRight); }
                        //左
                        if (mMousePoint.X - (Left + MARGIN_WIDTH) <= MARGIN_WIDTH)
                        { return new IntPtr((int)HitTest.Left); }
                        //右
                        if (ActualWidth + Left - MARGIN_WIDTH - mMousePoint.X <= MARGIN_WIDTH)
                        { return new IntPtr((int)HitTest.Right); }
                        //上
                        if (mMousePoint.Y - (Top + MARGIN_WIDTH) <= MARGIN_WIDTH)
                        { return new IntPtr((int)HitTest.Top); }
                        //下
                        if (ActualHeight + Top - MARGIN_WIDTH - mMousePoint.Y <= MARGIN_WIDTH)
                        { return new IntPtr((int)HitTest.Bottom); }
                        //标题栏
                        if (mMousePoint.Y - Top > 0 && mMousePoint.Y - Top < 25 && Left + ActualWidth - mMousePoint.X > 100)
                        { return new IntPtr((int)HitTest.Caption); }
                    }
                    //特殊情况：最大化窗口时候 点击恢复最大化窗体时会变为Normal状态后此时随即会拖动鼠标引起问题。因此特殊处理
                    if (WindowState == WindowState.Maximized)//仿Win7:如果是鼠标上下拖动时，导致还原前的界面错误，因此特殊处理
                    {
                        // When maximized, a strip 40 units high acts as a caption, except the
                        // rightmost 110 units, so the window can be dragged back to normal. Left and
                        // Top hold the restored position then, so the point is taken within the window.
                        Point inWindow = PointFromScreen(pixel);
                        if (inWindow.Y < 40 && ActualWidth - inWindow.X > 110)
                        { return new IntPtr((int)HitTest.Caption); }
                    }

                    // Everything else reports Client, so the template content receives mouse input
                    // as usual.
                    return new IntPtr((int)HitTest.Client);//未知区域
            }
            // Other messages return zero with handled left false, so WPF and the default procedure
            // still process them.
            return IntPtr.Zero;
        } 
         
    }
}
