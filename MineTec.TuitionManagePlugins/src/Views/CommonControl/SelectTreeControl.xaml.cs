/*
 * Turns any left mouse press inside the control into the bubbling routed event MyRoutedEvent,
 * which outer elements can handle through the MyEvent wrapper or in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace MineTec.TuitionManagePlugins.Views.CommonControl
{
    /// <summary>
    /// SelectTreeControl.xaml 的交互逻辑
    /// </summary>
    public partial class SelectTreeControl : UserControl
    {
        // 声明并注册路由事件
        public static readonly RoutedEvent MyRoutedEvent = EventManager.RegisterRoutedEvent("MyRoutedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SelectTreeControl));

        // 提供CLR事件包装
        public event RoutedEventHandler MyEvent
        {
            add { this.AddHandler(MyRoutedEvent, value); }
            remove { this.RemoveHandler(MyRoutedEvent, value); }
        }



        public SelectTreeControl()
        {
            InitializeComponent();

            // The Preview (tunnelling) event fires before child elements see the press, so even a
            // click that a child handles still raises MyRoutedEvent.
            this.PreviewMouseLeftButtonDown += SelectTreeControl_MouseLeftButtonDown;
        }

        private void SelectTreeControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The control itself is the event source, so handlers receive this SelectTreeControl
            // whichever child was clicked.
            this.RaiseEvent(new RoutedEventArgs(MyRoutedEvent, this));
        }
    }
}
