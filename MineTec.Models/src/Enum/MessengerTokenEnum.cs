namespace MineTec.Models.Enum
{
    /// <summary>
    /// 外壳与插件之间消息（Messenger）的标识
    /// </summary>
    public enum MessengerTokenEnum
    {
        /// <summary>
        /// 登录成功打开主窗体；插件向主窗体发送提示
        /// </summary>
        MainWindow,
        /// <summary>
        /// 在当前窗体显示气泡提示
        /// </summary>
        弹出窗体气泡,
        /// <summary>
        /// 主窗体显示或隐藏加载遮罩
        /// </summary>
        登录状态窗体加载,
        /// <summary>
        /// 关闭软件
        /// </summary>
        关闭软件,
        /// <summary>
        /// 清除插件页面，回到菜单
        /// </summary>
        清除控轩集合,
        /// <summary>
        /// 插件的提示消息
        /// </summary>
        MessageBoxModel,
        /// <summary>
        /// 插件的成功消息
        /// </summary>
        ShowSuccessMessageBox,
        /// <summary>
        /// 插件的提示消息
        /// </summary>
        ShowPromptMessage,
        /// <summary>
        /// 插件的忙碌状态
        /// </summary>
        ShellBusyIndicatorIsBusyMessage,
        /// <summary>
        /// 插件返回主页
        /// </summary>
        ReusltReportMainControl,
        /// <summary>
        /// 插件主控件关闭
        /// </summary>
        CloseAccountWindow
    }
}
