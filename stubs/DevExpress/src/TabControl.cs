// Stand-in for the DevExpress tab control: a plain WPF TabControl whose tabs may show a close
// button, and its selection-changed event.
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.Xpf.Core
{
    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    /// <summary>
    /// 选项卡控件
    /// </summary>
    public class DXTabControl : TabControl
    {
        public new event TabControlSelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs());
        }
    }

    /// <summary>
    /// 选项卡：AllowHide 为 True 时可关闭
    /// </summary>
    public class DXTabItem : TabItem
    {
        public static readonly DependencyProperty AllowHideProperty =
            DependencyProperty.Register("AllowHide", typeof(DefaultBoolean), typeof(DXTabItem), new PropertyMetadata(DefaultBoolean.Default));

        public DefaultBoolean AllowHide
        {
            get { return (DefaultBoolean)GetValue(AllowHideProperty); }
            set { SetValue(AllowHideProperty, value); }
        }
    }
}
