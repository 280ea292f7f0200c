namespace UpdateDetection.Enum
{
    /// <summary>
    /// 云平台返回的更新状态（JSON 中的数值）
    /// </summary>
    public enum JsonUpdateStatus
    {
        /// <summary>
        /// 已是最新版本
        /// </summary>
        NoRefresh = 0,
        /// <summary>
        /// 出错
        /// </summary>
        Error = 1,
        /// <summary>
        /// 缓存出错
        /// </summary>
        RedisError = 2,
        /// <summary>
        /// 有新版本
        /// </summary>
        Success = 3,
        /// <summary>
        /// 当前版本不存在
        /// </summary>
        VersionUnExists = 4,
        /// <summary>
        /// 当前版本高于最新版本
        /// </summary>
        VersionHigh = 5
    }
}
