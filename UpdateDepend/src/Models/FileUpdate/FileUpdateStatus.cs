namespace UpdateDepend.Models.FileUpdate
{
    /// <summary>
    /// Result of applying a downloaded update.
    /// </summary>
    public enum FileUpdateStatus
    {
        /// <summary>
        /// 成功。
        /// </summary>
        Success,
        /// <summary>
        /// 出现异常。
        /// </summary>
        Faild,
        /// <summary>
        /// 退出。
        /// </summary>
        Exit
    }

}
