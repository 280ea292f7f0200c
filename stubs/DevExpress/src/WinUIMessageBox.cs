// Stand-in for the DevExpress message box (DevExpress.Xpf.WindowsUI.WinUIMessageBox) and its
// FloatingMode (DevExpress.Xpf.Core): shows the plain WPF MessageBox.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// 消息框的显示方式
    /// </summary>
    public enum FloatingMode
    {
        Window
    }
}

namespace DevExpress.Xpf.WindowsUI
{
    using DevExpress.Xpf.Core;

    /// <summary>
    /// 消息框
    /// </summary>
    public static class WinUIMessageBox
    {
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon,
            MessageBoxResult defaultResult, MessageBoxOptions options, FloatingMode floatingMode)
        {
            return owner == null
                ? MessageBox.Show(messageBoxText, caption, button, icon, defaultResult, options)
                : MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult, options);
        }
    }
}
