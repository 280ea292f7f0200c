namespace MineTec.IServer
{
    /// <summary>
    /// 登录服务
    /// </summary>
    /// 首次使用：加载默认服务器，
    /// 获取登陆历史服务器，
    /// 每次登陆保存服务器信息
    public interface ILoginServer
    {
        /// <summary>
        /// 获取上次登录保存的服务器
        /// </summary>
        /// <returns></returns>
        string SearchLastService();
    }
}
