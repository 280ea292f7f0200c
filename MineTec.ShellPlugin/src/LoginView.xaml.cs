/*
 * Login window code-behind. It binds a new LoginViewModel. On load it copies the stored password
 * into the password box, starts auto-login, and listens for a message under the MainWindow token
 * that opens MainWindow and closes this view. The login button passes the box's password to the
 * view model.
 */
using System;
using System.Windows;
using CommonWindow;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using MineTec.ShellPlugin.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace MineTec.ShellPlugin
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : CommonControl
    {
        public LoginView()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(LoginView_Loaded);
            this.DataContext = new LoginViewModel();
        }

        void LoginView_Loaded(object sender, RoutedEventArgs e)
        {
            // The bool payload is ignored, so any message on this token swaps the windows; this
            // view is the registered recipient.
            Messenger.Default.Register<bool>(this, Models.Enum.MessengerTokenEnum.MainWindow, (M) =>
            {
                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
                this.Close();
            });
            var viewModel = (LoginViewModel)DataContext;
            // PasswordBox.Password is not a dependency property and cannot be bound, so the
            // password is copied in here and read out by hand in btnLogin_Click.
            txtPass.Password = viewModel.Password;
            // The returned task is discarded, so the Loaded handler finishes without waiting for
            // auto-login.
            _ = viewModel.AutoLogin();
        }

        /// <summary>
        ///登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = (LoginViewModel)DataContext;
            await viewModel.Login(viewModel.LoginName, txtPass.Password, viewModel.IsAutoLogin);
        }


    }
}
