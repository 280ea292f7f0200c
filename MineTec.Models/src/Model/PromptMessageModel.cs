/*
 * Carries a prompt's text, its buttons and the user's answer. Both enums are stored as plain ints
 * and converted on every get and set.
 */
using System.Windows;

namespace MineTec.Models.Model
{
    /// <summary>
    /// 提示消息（按钮与结果以数值保存，不含 WPF 类型的字段，使用它的帮助类不显示界面时也能加载）
    /// </summary>
    public class PromptMessageModel
    {
        private int messagesButType;
        private int messagesResultValue;

        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 消息按钮
        /// </summary>
        public MessageBoxButton MessagesButType
        {
            // The cast does no range check, so any stored int comes back as that numeric
            // MessageBoxButton value.
            get { return (MessageBoxButton)messagesButType; }
            set { messagesButType = (int)value; }
        }
        /// <summary>
        /// 用户的选择
        /// </summary>
        public MessageBoxResult MessagesResultValue
        {
            get { return (MessageBoxResult)messagesResultValue; }
            set { messagesResultValue = (int)value; }
        }
    }
}
