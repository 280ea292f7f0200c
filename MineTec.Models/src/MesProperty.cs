using System;
using MineTec.Models.Model;

namespace MineTec.Models
{
    /// <summary>
    /// 询问消息：主窗体弹出对话框，用户选择后执行 Execute
    /// </summary>
    public class MesProperty
    {
        /// <summary>
        /// 消息
        /// </summary>
        public PromptMessageModel MesModel { get; set; }
        /// <summary>
        /// 用户选择后执行的操作
        /// </summary>
        public Action<PromptMessageModel> Execute { get; set; }
    }
}
