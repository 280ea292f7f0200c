using System;
using UpdateDetection.Enum;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 更新检测完成的参数：程序是继续运行还是退出
    /// </summary>
    public class UpdateArgs : EventArgs
    {
        public UpdateStatus Status { get; set; }

        /// <summary>
        /// 提示给用户的信息
        /// </summary>
        public string StatusMessage { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// 是否继续运行（登录）
        /// </summary>
        public bool IsRun { get; set; }

        /// <summary>
        /// 是否退出程序
        /// </summary>
        public bool IsExit { get; set; }
    }
}
