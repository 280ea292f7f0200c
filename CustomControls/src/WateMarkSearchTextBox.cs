/*
 * Extends TextBox with a watermark TextBlock shown only while Text is empty and a bubbling
 * SearchChanged routed event raised after a 500 ms debounce. A threading Timer created stopped is
 * restarted as a one-shot countdown by each trigger, so a burst of triggers yields a single event.
 * When DisableAutoComplete is false, every text change triggers it. When it is true, only Enter, a
 * click on the search image and a click on the clear image do. The timer fires on a pool thread,
 * so the event is raised through the Dispatcher on the UI thread. IsNullOrEmpty mirrors whether
 * Text is empty so that styles can bind to it.
 */
namespace CustomControls
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// 附加控件:带有水印及搜索的文本框
    /// </summary>
    [TemplatePart(Name = WateMarkTextBlockName, Type = typeof(TextBlock))]
    public class WateMarkSearchTextBox : TextBox
    {

        #region 配置项

        /// <summary>
        /// When the template lacks this part, GetTemplateChild substitutes a detached TextBlock, so
        /// the field is never null after OnApplyTemplate.
        /// </summary>
        private const string WateMarkTextBlockName = "PART_WateMarkTextBlock";

        /// <summary>
        /// 搜索按钮名称
        /// </summary>
        private const string mImageSearchName = "imgSearch";

        /// <summary>
        /// 清除按钮名称
        /// </summary>
        private const string mImageSearchDelName = "imgSearchDel";

        /// <summary>
        /// 水印文本依赖属性
        /// </summary>
        public static DependencyProperty WateMarkProperty;

        /// <summary>
        /// 是否禁用自动响应
        /// </summary>
        public static DependencyProperty DisableAutoCompleteProperty;

        /// <summary>
        /// 是否为空依赖属性
        /// </summary>
        public static DependencyProperty IsNullOrEmptyProperty; 
        #endregion

        #region 附加属性

        /// <summary>
        /// 搜索文本变化事件
        /// </summary>
        public static readonly RoutedEvent SearchChangedEvent;

        #region 程序块资源

        /// <summary>
        /// 水印文本控件
        /// </summary>
        private TextBlock wateMarkBlock;

        /// <summary>
        /// 搜索按钮
        /// </summary>
        private Image mImageSearch;

        /// <summary>
        /// 清除按钮
        /// </summary>
        private Image mImageSearchDel;

        /// <summary>
        /// 计时器
        /// </summary>
        private Timer timer;
        #endregion

        /// <summary>
        /// Before the template is applied the block is null and the change is only stored;
        /// OnApplyTemplate copies WateMark across later.
        /// </summary>
        private static void OnWateMarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WateMarkSearchTextBox textBox = d as WateMarkSearchTextBox;
            if (textBox == null)
                return;
            if (textBox.wateMarkBlock != null)
            {
                textBox.wateMarkBlock.Text = (string) e.NewValue;
            }
        }

        #region 程序属性

        /// <summary>
        /// 获取或设置水印文本
        /// </summary>
        public string WateMark
        {
            get { return (string) GetValue(WateMarkProperty); }
            set { SetValue(WateMarkProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否禁用自动响应
        /// </summary>
        public bool DisableAutoComplete
        {
            get { return (bool) GetValue(DisableAutoCompleteProperty); }
            set { SetValue(DisableAutoCompleteProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否为空或者是否为空
        /// </summary>
        public bool IsNullOrEmpty
        {
            get { return (bool) GetValue(IsNullOrEmptyProperty); }
            set { SetValue(IsNullOrEmptyProperty, value); }
        } 
        #endregion

        #endregion

        #region 初始构造函数

        /// <summary>
        /// 注册相关属性
        /// </summary>
        static WateMarkSearchTextBox()
        {
            // The watermark has a default text; DisableAutoComplete defaults to false, so
            // searching follows typing; IsNullOrEmpty starts true, matching the initially empty
            // Text.
            WateMarkProperty = DependencyProperty.Register("WateMark", typeof (string), typeof (WateMarkSearchTextBox),
                                                           new FrameworkPropertyMetadata("水印",OnWateMarkChanged));
            DisableAutoCompleteProperty = DependencyProperty.Register("DisableAutoComplete", typeof (bool), typeof (WateMarkSearchTextBox));
            IsNullOrEmptyProperty = DependencyProperty.Register("IsNullOrEmpty", typeof (bool), typeof (WateMarkSearchTextBox),
                                                           new PropertyMetadata(true));
            // Bubbling routing lets an ancestor handle SearchChanged from several boxes through
            // one handler.
            SearchChangedEvent = EventManager.RegisterRoutedEvent("SearchChanged", RoutingStrategy.Bubble,
                                                                  typeof (RoutedEventHandler), typeof (WateMarkSearchTextBox));
            DefaultStyleKeyProperty.OverrideMetadata(typeof (WateMarkSearchTextBox),
                                                     new FrameworkPropertyMetadata(typeof (WateMarkSearchTextBox)));
           
        }

        /// <summary>
        /// 默认构造
        /// </summary> 
        public WateMarkSearchTextBox()
        { 
            this.TextChanged += OnTextChanged;
            this.KeyUp += WateMarkSearchTextBox_KeyUp;
            // The timer starts stopped, with an infinite due time and period. Each Change(500,
            // Infinite) restarts a single countdown, so changes at 0, 200 and 400 ms produce one
            // tick at 900 ms.
            timer = new Timer(SearchTimerTick, null, Timeout.Infinite, Timeout.Infinite);
        }

        void WateMarkSearchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter searches only in manual mode, because in automatic mode the typing itself has
            // already started the countdown.
            if (e.Key == Key.Return && DisableAutoComplete)
            {
                if (timer != null && DisableAutoComplete)
                {
                    timer.Change(500, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// 文本改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="textChangedEventArgs"></param>
        private void OnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // Programmatic changes such as clearing also land here, so in automatic mode they
            // restart the countdown too.
            if (timer != null && !DisableAutoComplete)
            {
                timer.Change(500, Timeout.Infinite);
            }
            if (string.IsNullOrEmpty(Text))
            {
                IsNullOrEmpty = true;
                if (wateMarkBlock != null)
                    wateMarkBlock.Visibility = Visibility.Visible;
            }
            else
            {
                IsNullOrEmpty = false;
                if (wateMarkBlock != null)
                    wateMarkBlock.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region 自定义方法

        /// <summary>
        /// 触动文本响应
        /// </summary>
        /// <param name="state"></param>
        private void SearchTimerTick(object state)
        {
            // The callback runs on a thread-pool thread, and RaiseEvent needs the UI thread, so
            // the call is queued with BeginInvoke.
            Dispatcher.BeginInvoke(new Action(RaiseSearchChanged));
        }

        #endregion

        #region 重写方法

        #region OnApplyTemplate

        /// <summary>
        /// 使模板生效
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Missing image parts come back as new, unattached Images, whose click handlers can
            // never fire.
            wateMarkBlock = GetTemplateChild<TextBlock>(WateMarkTextBlockName);
            mImageSearch = GetTemplateChild<Image>(mImageSearchName);
            mImageSearchDel = GetTemplateChild<Image>(mImageSearchDelName);
            if (mImageSearch != null)
            {
                mImageSearch.PreviewMouseLeftButtonUp += mImageSearch_PreviewMouseLeftButtonUp; 
            }
            if (mImageSearchDel != null)
            {
                mImageSearchDel.PreviewMouseLeftButtonUp += mImageSearchDel_PreviewMouseLeftButtonUp; 
            }
            // Shows any WateMark value that was set before the template existed.
            wateMarkBlock.Text = WateMark;
        }
        #endregion

        private void mImageSearchDel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (wateMarkBlock != null)
            {
                // Setting Text runs OnTextChanged, which restarts the timer in automatic mode, so
                // only manual mode needs the restart below.
                Text = string.Empty;
                if (timer != null && DisableAutoComplete)
                {
                    timer.Change(500, Timeout.Infinite);
                }
            }
        }

        private void mImageSearch_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // In automatic mode this click does nothing, because typing has already scheduled the
            // search.
            if (timer != null && DisableAutoComplete)
            {
                timer.Change(500, Timeout.Infinite);
            } 
        } 
        #endregion

        #region 自定义事件
        /// <summary>
        /// 搜索文本变化事件
        /// </summary>
        public event RoutedEventHandler SearchChanged
        {
            add { AddHandler(SearchChangedEvent, value); }
            remove { RemoveHandler(SearchChangedEvent, value); }
        }


        /// <summary>
        /// 触发搜索事件
        /// </summary>
        private void RaiseSearchChanged()
        { 
                RaiseEvent(new RoutedEventArgs(SearchChangedEvent));
           
        }
        #endregion

        #region 自定义方法

        /// <summary>
        /// 从模板中查找指定名称的子元素，找不到时创建一个新实例。
        /// </summary>
        /// <typeparam name="T">查询的类型参数</typeparam>
        /// <param name="childName">资源名称</param>
        /// <returns>查找到的实例</returns>
        private T GetTemplateChild<T>(string childName) where T : FrameworkElement, new()
        {
            // FindName returns null for an absent name, and the as cast yields null for a wrong
            // type; both cases fall back to a new instance, which is what the new() constraint
            // allows.
            var child = Template.FindName(childName, this) as T;
            if (child == null)
            {
                child = new T();
            }
            return child;
        }
        #endregion
    }
}
