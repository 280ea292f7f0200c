using MineTec.Models.JsonData;
using MineTec.ShellPlugin.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MineTec.IServices
{
    /// <summary>
    /// 登录服务：服务器与用户的历史、测试服务器、登录与退出
    /// </summary>
    public interface ILoginServer
    {
        /// <summary>
        /// 上次使用的服务器
        /// </summary>
        string SearchLastService();

        /// <summary>
        /// 用过的服务器，最近的在前
        /// </summary>
        ObservableCollection<ServiceInfo> SearchServiceHistory();

        /// <summary>
        /// 保存服务器
        /// </summary>
        bool SaveService(string url);

        /// <summary>
        /// 测试服务器能否取得Token
        /// </summary>
        Task<bool> CheckLogin(string testUrl);

        /// <summary>
        /// 登录过的用户（密码已解密）
        /// </summary>
        ObservableCollection<UserInfo> SearchHistory();

        /// <summary>
        /// 登录
        /// </summary>
        Task<Json_Login> Login(string loginName, string loginPass, bool IsAutoLogin);

        /// <summary>
        /// 退出登录
        /// </summary>
        Task<bool> ExitLogin();

        /// <summary>
        /// 取消自动登录
        /// </summary>
        bool UpdateLastHistoryAutoLogin();
    }
}
