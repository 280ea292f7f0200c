/*
 * Implements ILoginServer by handing the last-server lookup to an XmlLoginInfoService that is
 * created on first access and then reused.
 */
using V8PKTool.Services;

namespace MineTec.IServer
{
    /// <summary>
    /// 登录服务
    /// </summary>
    /// 首次使用：加载默认服务器，
    /// 获取登陆历史服务器，
    /// 每次登陆保存服务器信息
    public class LoginServer : ILoginServer
    {
        private XmlLoginInfoService xmlServer;
        public XmlLoginInfoService XmlServer
        {
            get
            {
                // The service is built only on the first read of XmlServer, so every later call
                // shares one instance.
                if (xmlServer == null)
                {
                    xmlServer = new XmlLoginInfoService();
                }
                return xmlServer;
            }
        }


        public string SearchLastService()
        {
            return XmlServer.SearchLastService();
        }
    }
}
