using System.Windows;

namespace CustomControls
{
    /// <summary>
    /// 分页已改变事件参数
    /// </summary>
    public class PageChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>
    /// 分页将改变事件参数
    /// </summary>
    public class PageChangingEventArgs : RoutedEventArgs
    {
    }
}
