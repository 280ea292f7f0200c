/*
 * Keeps login history in loginInfo.xml under a root element. It holds ServiceInfos/ServiceInfo
 * entries (attributes Inturl and CreateTime) for server addresses and UserInofs/UserInfo for the
 * saved user, whose password is stored encoded with EncryptHelper and SECRET_KEY. Readers load the
 * whole file, map attributes onto model objects and sort them newest first. Writers load or create
 * the document, add any missing container elements, update nodes in place and save the whole file.
 * The public methods log exceptions through BundleActivator and return an empty list or false.
 */
using CommonHelper;
using MineTec.ShellPlugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace MineTec.ShellPlugin.Services
{
    public class XmlLoginInfoService
    {
        /// <summary>
        /// Encode in SaveUserInfo and Decode in SearchUser take this same constant, so passwords
        /// already on disk only decode while it stays unchanged.
        /// </summary>
        private const string SECRET_KEY = "<secret-key>";
        #region 检索服务器地址 保存服务器地址
        /// <summary>
        /// 检索服务器地址
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ServiceInfo> SearchServiceHistory()
        {
            try
            {
                // SearchService is an iterator, so it is read to the end here, where a malformed
                // or unreadable file is caught and gives an empty list.
                return SearchService().ToList();
            }
            catch (Exception ex)
            {
                BundleActivator.ILog.DefaultOrFirstService.SaveAs(this.GetType(), "获取服务器地址失败", ex);
                return new List<ServiceInfo>();
            }
        }
        /// <summary>
        /// Lazy iterator: it yields nothing when the file is missing. The //ServiceInfo query
        /// matches elements at any depth.
        /// </summary>
        IEnumerable<ServiceInfo> SearchService()
        {
            if (File.Exists(_configFileName))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external resources such as DTDs are not fetched while the file
                // loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(_configFileName);
                // Sorted newest CreateTime first, which SearchLastService relies on to pick the
                // current address.
                foreach (ServiceInfo service in xmlDoc.SelectNodes("//ServiceInfo").Cast<XmlElement>()
                    .Select(
                    xmlNode => new ServiceInfo
                    {
                        UseUrl = GetAttributeValue(xmlNode, "Inturl"),
                        CreateTime = GetAttributeDateTimeValue(xmlNode, "CreateTime"),
                    }).OrderByDescending(it => it.CreateTime))
                {
                    yield return service;
                }
            }
        }
        /// <summary>
        /// When parsing fails, dt keeps its default DateTime.MinValue. For example, a missing
        /// attribute gives "" and then MinValue, so that entry sorts last.
        /// </summary>
        DateTime GetAttributeDateTimeValue(XmlElement element, string attribute)
        {
            string val = GetAttributeValue(element, attribute);
            DateTime dt ;
            DateTime.TryParse(val, out dt);
            return dt;
        }
        /// <summary>
        /// XmlElement.GetAttribute returns an empty string, not null, when the attribute is absent.
        /// </summary>
        string GetAttributeValue(XmlElement element, string attribute)
        {
            return element.GetAttribute(attribute);
        }
        /// <summary>
        /// 保存服务器
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool SaveService(string url)
        {
            try
            {
                var dom = new XmlDocument();
                dom.XmlResolver = null;
                if (File.Exists(_configFileName))
                {
                    dom.Load(_configFileName);
                }
                // Finds root only as the document element; a new file gets it created here.
                var root = dom.SelectSingleNode("root");
                if (root == null)
                {
                    root = dom.CreateElement("root");
                    dom.AppendChild(root);
                }
                var infoNode = root.SelectSingleNode("ServiceInfos");
                if (infoNode == null)
                {
                    infoNode = dom.CreateElement("ServiceInfos");
                    root.AppendChild(infoNode);
                }
                // Looks for an entry by exact Inturl, treating a null url as the empty string.
                // Saving "a" twice leaves one node whose CreateTime is refreshed, not two nodes.
                var serviceNode = infoNode.SelectNodes("ServiceInfo").Cast<XmlElement>()
                    .FirstOrDefault(it => it.GetAttribute("Inturl") == (url ?? string.Empty));
                if (serviceNode == null)
                {
                    serviceNode = dom.CreateElement("ServiceInfo");
                    serviceNode.SetAttribute("Inturl", url);
                    // Written as yyyy-MM-dd HH:mm:ss and read back through DateTime.TryParse in
                    // GetAttributeDateTimeValue.
                    serviceNode.SetAttribute("CreateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    infoNode.AppendChild(serviceNode);
                }
                else
                {
                    serviceNode.SetAttribute("CreateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                // Rewrites the whole file, user data included, because it was loaded into the same
                // document.
                dom.Save(_configFileName);
                return true;
            }
            catch (Exception ex)
            {
                BundleActivator.ILog.DefaultOrFirstService.SaveAs(this.GetType(), "保存服务器信息失败", ex);
                return false;
            }
        }
        #endregion

        #region 用户登录记录 密码加密
        public IEnumerable<UserInfo> SearchUserHistory()
        {
            try
            {
                // As with SearchServiceHistory, the iterator is read to the end here, so read and
                // decrypt errors are caught.
                return SearchUser().ToList();


            }
            catch (Exception ex)
            {
                BundleActivator.ILog.DefaultOrFirstService.SaveAs(this.GetType(), "获取服务器地址失败", ex);
                return new List<UserInfo>();
            }
        }
        /// <summary>
        /// Reads every UserInfo element at any depth, so the container name does not affect
        /// reading. Each password is decoded as it is read, and a decoding exception surfaces in
        /// SearchUserHistory, which then returns an empty list.
        /// </summary>
        IEnumerable<UserInfo> SearchUser()
        {
            if (File.Exists(_configFileName))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(_configFileName);
                foreach (UserInfo user in xmlDoc.SelectNodes("//UserInfo").Cast<XmlElement>()
                    .Select(
                    xmlNode => new UserInfo
                    {
                        UserId = GetAttributeValue(xmlNode, "UserId"),
                        LoginName = GetAttributeValue(xmlNode, "LoginName"),
                        LoginPass = new EncryptHelper().Decode(GetAttributeValue(xmlNode, "LoginPass"), SECRET_KEY),//注意解密还原完整
                        LoginTime = GetAttributeDateTimeValue(xmlNode, "LoginTime"),
                        IsAutoLogin = GetAttributeValue(xmlNode, "IsAutoLogin") == "True"
                    }).OrderByDescending(it => it.LoginTime))
                {
                    yield return user;
                }
            }
        }
        /// <summary>
        /// 保存用户登录信息
        /// </summary>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        public bool SaveUserInfo(UserInfo userInfo)
        {
            // A null argument returns false without touching the file.
            if (userInfo == null) return false;
            try
            {
                var dom = new XmlDocument();
                dom.XmlResolver = null;
                if (File.Exists(_configFileName))
                {
                    dom.Load(_configFileName);
                }
                var root = dom.SelectSingleNode("root");
                if (root == null)
                {
                    root = dom.CreateElement("root");
                    dom.AppendChild(root);
                }
                var infoNode = root.SelectSingleNode("UserInofs");
                if (infoNode == null)
                {
                    infoNode = dom.CreateElement("UserInofs");
                    root.AppendChild(infoNode);
                }
                // Reuses the first child of UserInofs, so each save overwrites the previous user
                // instead of appending one. If that child is not an element, the cast below throws
                // and the method returns false.
                var userNode = infoNode.FirstChild;
                if (userNode == null)
                {
                    userNode = dom.CreateElement("UserInfo");
                    infoNode.AppendChild(userNode);
                }
                var element = ((XmlElement)userNode);
                element.SetAttribute("LoginName", userInfo.LoginName);
                // Stored encoded; SearchUser reverses this with the same key.
                element.SetAttribute("LoginPass", new EncryptHelper().Encode(userInfo.LoginPass, SECRET_KEY));//注意加密
                element.SetAttribute("UserId", userInfo.UserId);
                // bool.ToString gives "True" or "False", which matches the check in SearchUser.
                element.SetAttribute("IsAutoLogin", userInfo.IsAutoLogin.ToString());
                element.SetAttribute("LoginTime", userInfo.LoginTime.ToString("yyyy-MM-dd HH:mm:ss"));
                dom.Save(_configFileName);
                return true;
            }
            catch (Exception ex)
            {
                BundleActivator.ILog.DefaultOrFirstService.SaveAs(this.GetType(), "保存服务器信息失败", ex);
                return false;
            }
        }

        #endregion 

        #region 一些方法
        /// <summary>
        /// 检索上个使用的服务器
        /// </summary>
        /// <returns></returns>
        public string SearchLastService()
        {
            // Takes the first entry of the newest-first list. It gives null when there is no
            // history or reading failed.
            var res = SearchServiceHistory().FirstOrDefault();
            if (res == null) return null;
            return res.UseUrl;
        }
        /// <summary>
        /// 取消自动登录
        /// </summary>
        /// <returns></returns>
        public bool CancelAutoLogin()
        {
            try
            {
                // Returns false without creating the file.
                if (!File.Exists(_configFileName)) return false;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(_configFileName);
                // Takes the first UserInfo in document order, normally the node SaveUserInfo
                // writes. The file is saved, and true returned, even when no such node exists.
                var node =  xmlDoc.SelectSingleNode("//UserInfo");
                if (node != null)
                {
                    ((XmlElement)node).SetAttribute("IsAutoLogin", "False");
                }
                xmlDoc.Save(_configFileName);
                return true;
            }
            catch (Exception ex)
            {
                BundleActivator.ILog.DefaultOrFirstService.SaveAs(this.GetType(), "设置取消自动登录失败", ex);
                return false;
            }

        }

        #endregion
        /// <summary>
        /// Relative name, so it resolves against the process's current directory. It is static, so
        /// every instance shares the same file.
        /// </summary>
        static string _configFileName = "loginInfo.xml";
    }
}
