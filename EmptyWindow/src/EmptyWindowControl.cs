/*
 * A borderless window whose default style is looked up under its own type. WindowStateChanged
 * keeps a maximized window inside the desktop work area.
 */
using System.Windows;

namespace EmptyWindow
{
    /// <summary>
    /// 无边框的空白窗体，标题栏与按钮由使用它的窗体自己提供
    /// </summary>
    public class EmptyWindowControl : Window
    {
        static EmptyWindowControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EmptyWindowControl), new FrameworkPropertyMetadata(typeof(EmptyWindowControl)));
        }

        /// <summary>
        /// 窗体状态改变后调用：最大化时限制在工作区内，不遮住任务栏
        /// </summary>
        public void WindowStateChanged()
        {
            // Any other state sets the limits back to infinity, so a restored window can be
            // resized freely again.
            MaxWidth = WindowState == WindowState.Maximized ? SystemParameters.WorkArea.Width : double.PositiveInfinity;
            MaxHeight = WindowState == WindowState.Maximized ? SystemParameters.WorkArea.Height : double.PositiveInfinity;
        }
    }
}
