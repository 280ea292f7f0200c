// Stand-in for the DevExpress flip view: a plain WPF list that shows its items one after another.
using System.Windows.Controls;

namespace DevExpress.Xpf.WindowsUI
{
    /// <summary>
    /// 翻页浏览（图片）
    /// </summary>
    public class FlipView : ListBox
    {
    }
}
