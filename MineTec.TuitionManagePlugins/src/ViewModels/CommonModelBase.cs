/*
 * Base for view models: the constructor records the creating thread's synchronization context and
 * then calls the three virtual setup hooks in a fixed order, so subclasses put their setup in
 * overrides. Prompts are not drawn here. They go out as a message, and the answer is read back
 * from the same model object once the send returns.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using MineTec.Models;
using MineTec.Models.Model;
using System.Threading;
using System.Windows;

namespace MineTec.TuitionManagePlugins.ViewModels
{
    /// <summary>
    /// 视图模型基类：构造时依次调用 Initialize、RegisterEvent、RegisterMessenger；
    /// 询问与提示经外壳主窗体的对话框显示；加载提示；关闭窗体的事件
    /// </summary>
    public class CommonModelBase : ViewModelBase
    {
        /// <summary>
        /// 创建视图模型的线程（界面线程）的同步上下文
        /// </summary>
        protected SynchronizationContext syncContext;

        public CommonModelBase()
        {
            // Read on the constructing thread; when the object is built on a thread without a
            // context, this is null.
            syncContext = SynchronizationContext.Current;
            // These hooks run after subclass field initializers but before any subclass
            // constructor body, so overrides can use initialized fields but not values set in a
            // derived constructor.
            Initialize();
            RegisterEvent();
            RegisterMessenger();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// 注册命令与事件
        /// </summary>
        protected virtual void RegisterEvent()
        {
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        protected virtual void RegisterMessenger()
        {
        }

        private string loadText = "正在加载...";
        /// <summary>
        /// 加载提示文字
        /// </summary>
        public string LoadText
        {
            get { return loadText; }
            set { Set(ref loadText, value); }
        }

        private bool isShowloadControl;
        /// <summary>
        /// 是否显示加载提示
        /// </summary>
        public bool IsShowloadControl
        {
            get { return isShowloadControl; }
            set { Set(ref isShowloadControl, value); }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public event ClosedWindowHandel ClosedWindow;

        public void CloseWindow()
        {
            // Does nothing when no one has subscribed.
            ClosedWindow?.Invoke();
        }

        /// <summary>
        /// 经外壳主窗体的对话框显示消息，返回用户的选择；没有外壳接收时为 None
        /// </summary>
        public MessageBoxResult ShowMessage(string message, MessageBoxButton button = MessageBoxButton.OK)
        {
            var model = new PromptMessageModel { Message = message, MessagesButType = button, MessagesResultValue = MessageBoxResult.None };
            // Messenger delivers synchronously, so any recipient has already run before the next
            // line reads the result; with no recipient, the preset None is returned.
            Messenger.Default.Send(new MesProperty { MesModel = model, Execute = m => { } });
            return model.MessagesResultValue;
        }

        /// <summary>
        /// 询问用户，选“是”时返回 true
        /// </summary>
        public static bool ShowTipMessage(string message)
        {
            var model = new PromptMessageModel { Message = message, MessagesButType = MessageBoxButton.YesNo, MessagesResultValue = MessageBoxResult.None };
            Messenger.Default.Send(new MesProperty { MesModel = model, Execute = m => { } });
            // Only an explicit Yes returns true; No, or None when nothing answered, gives false.
            return model.MessagesResultValue == MessageBoxResult.Yes;
        }
    }
}
