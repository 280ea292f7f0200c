using System.Windows;

namespace MineTec.Models.Model
{
    /// <summary>
    /// 提示消息
    /// </summary>
    public class PromptMessageModel
    {
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 消息按钮
        /// </summary>
        public MessageBoxButton MessagesButType { get; set; }
        /// <summary>
        /// 用户的选择
        /// </summary>
        public MessageBoxResult MessagesResultValue { get; set; }
    }
}
