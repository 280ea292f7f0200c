namespace UpdateDetection.Enum
{
    /// <summary>
    /// 更新检测的结果
    /// </summary>
    public enum UpdateStatus
    {
        /// <summary>
        /// 已是最新版本
        /// </summary>
        NoRefresh,
        /// <summary>
        /// 有可选更新，但已设为不再提醒
        /// </summary>
        ReminUpdate,
        /// <summary>
        /// 获取服务端（依赖）版本失败
        /// </summary>
        GetDependVersionError,
        /// <summary>
        /// 获取更新信息失败
        /// </summary>
        GetVersionError,
        /// <summary>
        /// 获取更新信息失败，当前版本仍可登录
        /// </summary>
        GetUpdateErrorLogin,
        /// <summary>
        /// 获取更新信息失败，当前版本不可用
        /// </summary>
        GetUpdateErrorUnLogin,
        /// <summary>
        /// 取消可选更新，继续登录
        /// </summary>
        CancelUpdateLogin,
        /// <summary>
        /// 取消必须的更新，退出
        /// </summary>
        CancelUpdateExit,
        /// <summary>
        /// 当前版本在服务端不存在
        /// </summary>
        VersionUnExist,
        /// <summary>
        /// 当前版本高于服务端版本
        /// </summary>
        VersionHigh,
        /// <summary>
        /// 启动更新程序失败
        /// </summary>
        StartUpdateError
    }
}
