/*
 * Hosts the shell's main window. On load it places the Layout page into gr_Content, subscribes to
 * Messenger messages for bubble prompts, yes/no dialogs and the loading overlay, and empties and
 * recreates three working folders under the plugin's bin directory. WebRequestHelper is given
 * OtherPlaceLogin as its callback, which shows a message and ends the process when the session is
 * lost. Dialogs come from MessageWindow, whose IsConfirm is read after ShowDialog returns. Bubble
 * prompts go to whichever window is active, with GetVisualChild used to find the main window's
 * bubble control. Title-bar handlers cover dragging, minimising, maximising and a close request
 * sent over Messenger.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.IO;

using System.Windows.Media;
using EmptyWindow;
using CommonHelper;
using CommonWindow;
using CustomControls;
using GalaSoft.MvvmLight.Messaging;
using MineTec.Models;
using MineTec.Models.Enum;
using MineTec.Models.Model;
using UIShell.OSGi;

namespace MineTec.ShellPlugin
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : EmptyWindowControl
    {
        public MainWindow()
        {
            InitializeComponent();

            // The view model is assigned after InitializeComponent so bindings declared in XAML
            // resolve against it; the rest of the setup waits for Loaded, when the visual tree
            // exists.
            this.DataContext = new ViewModel.MainWindowsViewModel();
            this.Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A fresh Layout page, which builds the plugin navigation, is added each time Loaded
            // fires.
            gr_Content.Children.Add(new Pages.Layout());
            // Prompt messages sent with the 弹出窗体气泡 token are shown as bubble text in the active
            // window.
            Messenger.Default.Register<PromptMessageModel>(this, MessengerTokenEnum.弹出窗体气泡, (M) =>
            {
                this.ShowBubbleText(M);
            });

            // Registered without a token, so it receives MesProperty messages sent on the default
            // Messenger without a token. The dialog is modal and owned by this window. Closing it
            // any way other than the confirm button leaves IsConfirm false and yields No. The
            // result is written into MesModel, and the sender's Execute callback is then called
            // with that same model.
            Messenger.Default.Register<MesProperty>(this, (msg) =>
            {
                 var dialog = new MessageWindow();
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.Owner = this;
                dialog.ShowMessage(msg.MesModel.Message,true);
                dialog.ShowDialog();

                msg.MesModel.MessagesResultValue = dialog.IsConfirm ? System.Windows.MessageBoxResult.Yes:System.Windows.MessageBoxResult.No;

                msg.Execute(msg.MesModel);
               
            });
            try
            {

                /*
                 * 第一次安装应用程序时，因为没有创建文件夹。
                 * 所以在主窗体加载的时候重新生成文件夹
                 */
                string plugin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    @"Plugins\MineTec.TuitionManagePlugins\bin\");
                string createExcelPath = Path.Combine(plugin, "CreateExcel");
                string scratchImagesPath = Path.Combine(plugin, "ScratchImages");
                string createImgsPath = Path.Combine(plugin, "CreateImgs");
                // Each folder is deleted recursively if it exists and is then recreated, so
                // whatever the previous run left is discarded and every load starts with three
                // empty folders.
                if (Directory.Exists(createExcelPath))
                    Directory.Delete(createExcelPath, true);
                Directory.CreateDirectory(createExcelPath);
                if (Directory.Exists(scratchImagesPath))
                    Directory.Delete(scratchImagesPath, true);
                Directory.CreateDirectory(scratchImagesPath);

                if (Directory.Exists(createImgsPath))
                    Directory.Delete(createImgsPath, true);
                Directory.CreateDirectory(createImgsPath);

                /////为WebRequest绑定其他地方登录事件

                WebRequestHelper.OtherPlaceLogin = OtherPlaceLogin;

                ////绑定加载动画
                Messenger.Default.Register<bool>(this, MessengerTokenEnum.登录状态窗体加载, LoadingGrid);
            }
            catch (Exception ex)
            {

                // The failure is logged with the full exception text and rethrown, so a folder
                // that cannot be removed or created stops the load handler.
                Log.SaveAs(this.GetType(), "【初始化文件夹异常】：" + ex);
                throw ex;
            }
        }
        /// <summary>
        /// 绑定加载控件显示隐藏方法
        /// </summary>
        /// <param name="isLoad"></param>
        void LoadingGrid(bool isLoad)
        {
            // true shows the loading overlay; false collapses it so it takes no layout space.
            LoadGrid.Visibility = isLoad ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OtherPlaceLogin(int type)
        {
            // Dispatcher.Invoke runs the dialog on this window's UI thread and blocks the caller
            // until it finishes, so the callback may come from a request thread.
            Dispatcher.Invoke(new Action(() =>
            {

                string Message = string.Empty;
                // Codes 0, 1 and 2 pick the text for a login elsewhere, a timeout and bad
                // parameters; any other code leaves Message empty and the dialog is still shown.
                switch (type)
                {
                    /*
                     *0:其他地方登录 
                     *1:长时间未操作，登录过期 
                     *2:客户端参数错误 
                     */
                    case 0:
                        Message = "您的账号已在其它地方登陆。\r\n如非自己操作，可能账号密码已泄露，请及时修改密码。";
                        break;
                    case 1:
                        Message = "登录超时，请重新登录。";
                        break;
                    case 2:
                        Message = "登录参数错误，请重新登录";
                        break;
                }

                MessageWindow msg = new MessageWindow();
                msg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                msg.Owner = this;
                // isReturn false hides the cancel button and labels the confirm button 退出, so the
                // user can only acknowledge; the process then exits with code 0 whatever was
                // clicked.
                msg.ShowMessage(Message, false);
                msg.ShowDialog();

                //关闭
                Environment.Exit(0);

            }));
        }

        private void ShowBubbleText(PromptMessageModel model)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // Only the first active window is handled, after which the loop stops; if no
                // window is active the message is dropped.
                foreach (Window win in Application.Current.Windows)
                {
                    if (win.IsActive)
                    {
                        // A NormalWindow shows the text through its own BubbleControl2.
                        if (win as NormalWindow != null)
                        {
                            (win as NormalWindow).BubbleControl2.ShowBubbleText(model.Message);
                        }
                        /*
                         *主窗口 
                         */
                        else if (win as EmptyWindowControl != null)
                        {
                            // Any other EmptyWindowControl falls back to a BubbleControl2 named
                            // "bubble", searched in this main window's own visual tree; if none is
                            // found, nothing is shown.
                            BubbleControl2 bubbleControl = this.GetVisualChild<BubbleControl2>(this, v => v.Name == "bubble");
                            if (bubbleControl != null)
                            {
                                bubbleControl.ShowBubbleText(model.Message);
                            }
                        }
                        break;
                    }
                }
            }));
        }

        /// <summary>  
        /// 寻找指定类型的子元素  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="parent">父元素</param>  
        /// <param name="predicate">限定条件</param>  
        /// <returns></returns>  
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : System.Windows.Media.Visual
        {
            // Depth-first search. A child of type T is returned only if the predicate accepts it;
            // a T that fails is skipped together with its subtree, while children of other types
            // are searched recursively. Example: Grid > Border > BubbleControl2 "bubble" is found
            // through the recursion into Border. Returns null when nothing matches.
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i) as T;
                if (child == null)
                {
                    var obj = VisualTreeHelper.GetChild(parent, i);
                    child = GetVisualChild<T>(obj, predicate);
                    if (child != null)
                    {
                        return child;
                    }
                }
                else
                {
                    if (predicate(child))
                    {
                        return child;
                    }
                }
            }
            return default(T);
        }

      
        /// <summary>
        /// 显示警告
        /// </summary>
        /// <param name="model"></param>
        private System.Windows.MessageBoxResult ShowMes(PromptMessageModel model)
        {
            System.Windows.MessageBoxResult result = System.Windows.MessageBoxResult.None;
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                // Invoke is synchronous, so result is set before the return below. The buttons
                // come from model.MessagesButType, and the box is owned by the window that
                // contains this control.
                result = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(System.Windows.Window.GetWindow(this),
                   model.Message, "", model.MessagesButType, MessageBoxImage.None,
                   MessageBoxResult.None, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
            }));
            return result;
        }
        private void EmptyWindowControl_Loaded(object sender, RoutedEventArgs e)
        {
            // KeyUp is subscribed again each time this handler runs.
            this.KeyUp += Shell_KeyUp;

        }

        private void Shell_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void Window_Down(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException when the left mouse button is not
                // pressed; in that case only the exception message is logged and no drag happens.
                this.DragMove();
            }
            catch (Exception ex)
            {
                Log.SaveAs(this.GetType(), "【主窗体拖动异常】" + ex.Message);
            }
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // The window is not closed here; false is sent with the 关闭软件 token, and the receivers
            // of that message handle the shutdown.
            Messenger.Default.Send<bool>(false, MessengerTokenEnum.关闭软件);
        }

        private void MaxButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = this.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            // The button style follows the new state: Button_Windows_Max when Normal,
            // Button_Windows_Restore when Maximized.
            MaxButton.Style = System.Windows.Application.Current.Resources[this.WindowState == WindowState.Normal ? "Button_Windows_Max" : "Button_Windows_Restore"] as Style;

            this.WindowStateChanged();
            // Restoring to Normal also resets the size to a fixed 1366 by 768, so a size chosen
            // before maximising is not kept.
            if (this.WindowState == WindowState.Normal)
            {
                this.Width = 1366;
                this.Height = 768;
            }
        }

        private void MiniButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
            this.WindowStateChanged();
        }

        /// <summary>
        /// 关闭处理程序
        /// </summary>
        private void CloseWin()
        {
            // Ends the process at once with exit code 0, without the usual window closing
            // sequence.
            Environment.Exit(0);
        }

        private void ComboBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var combox = sender as ComboBox;
            if (combox != null)
            {
                // If an item is selected, the selection is cleared on mouse down, so picking the
                // same item again counts as a new selection; if nothing is selected, the click
                // passes through unchanged.
                if (combox.SelectedIndex == -1)
                    return;
                combox.SelectedIndex = -1;
            }
        }
    }
}
