/*
 * Keeps login history in loginInfo.xml: server URLs under root/ServiceInfos and one saved user
 * under root/UserInofs. Readers load the file, turn each element's attributes into models and
 * return them newest first. Writers reload the whole file, create any missing container elements,
 * set attributes and save the file back. Failures are logged through BundleActivator.Log's default
 * service and returned as an empty list or false.
 */
using CommonHelper;
using MineTec.IServer;
using MineTec.Models.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace V8PKTool.Services
{
    public class XmlLoginInfoService
    {
        /// <summary>
        /// EncryptHelper uses this key both to encode passwords in SaveUserInfo and to decode them
        /// in SearchUser, so both must use the same key or stored passwords cannot be read back.
        /// </summary>
        private const string SECRET_KEY = "YOUR_SECRET_KEY";
        /// <summary>
        /// The path is relative, so File.Exists, Load and Save resolve it against the process's
        /// current working directory.
        /// </summary>
        private static string _configFileName = "loginInfo.xml";

        #region 获取服务器信息
        /// <summary>
        /// The lazy iterator is read to the end inside the try, so load or parse errors are caught
        /// and give an empty list.
        /// </summary>
        public IEnumerable<ServiceInfo> SearchServiceHistory()
        {
            try
            {
                return SearchService().ToList();
            }
            catch (Exception ex)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(GetType(), "获取服务器地址失败", ex);
                return new List<ServiceInfo>();
            }
        }

        private IEnumerable<ServiceInfo> SearchService()
        {
            // This is an iterator: the file is read only when it is enumerated, which
            // SearchServiceHistory does inside its try.
            if (!File.Exists(_configFileName)) yield break;
            var doc = new XmlDocument();
            doc.Load(_configFileName);
            // Readers match ServiceInfo at any depth, while SaveService writes only under
            // root/ServiceInfos. A missing attribute reads as an empty string, and a missing or
            // unparsable CreateTime becomes DateTime.MinValue, so such entries sort last.
            var items = doc.SelectNodes("//ServiceInfo").Cast<XmlElement>().Select(xmlNode => new ServiceInfo()
            {
                UseUrl = GetAttributeValue(xmlNode, "Inturl"),
                CreateTime = GetAttributeDateTimeValue(xmlNode, "CreateTime"),
            });
            // The sort is stable, so entries with equal CreateTime keep their order in the file.
            foreach (var item in items.OrderByDescending(it => it.CreateTime))
            {
                yield return item;
            }
        }

        /// <summary>
        /// The TryParse result is ignored because a failed parse leaves DateTime.MinValue. Parsing
        /// uses the current culture, while the writers store yyyy-MM-dd HH:mm:ss.
        /// </summary>
        private DateTime GetAttributeDateTimeValue(XmlElement element, string attribute)
        {
            string strVal = GetAttributeValue(element, attribute);
            DateTime dateTime;
            DateTime.TryParse(strVal, out dateTime);
            return dateTime;
        }

        private string GetAttributeValue(XmlElement element, string attribute)
        {
            return element.GetAttribute(attribute);
        }

        /// <summary>
        /// Inserts or updates a server entry, matched by its Inturl attribute. An existing entry
        /// only gets a new CreateTime, which moves it to the top of SearchServiceHistory.
        /// </summary>
        public bool SaveService(string url)
        {
            try
            {
                var doc = new XmlDocument();
                if (File.Exists(_configFileName))
                {
                    doc.Load(_configFileName);
                }

                // Only a top-level element named root is found here. If the file's document
                // element has another name, appending a second top-level element throws, and the
                // method logs the error and returns false.
                var root = doc.SelectSingleNode("root");
                if (root == null)
                {
                    root = doc.CreateElement("root");
                    doc.AppendChild(root);
                }

                var serviceRoot = root.SelectSingleNode("ServiceInfos");
                if (serviceRoot == null)
                {
                    serviceRoot = doc.CreateElement("ServiceInfos");
                    root.AppendChild(serviceRoot);
                }

                XmlElement service = null;
                foreach (XmlElement node in serviceRoot.SelectNodes("ServiceInfo"))
                {
                    // A null url is compared as the empty string, so it matches an entry whose
                    // Inturl is empty or missing.
                    if (node.GetAttribute("Inturl") == (url ?? string.Empty))
                    {
                        service = node;
                        break;
                    }
                }
                if (service == null)
                {
                    service = doc.CreateElement("ServiceInfo");
                    service.SetAttribute("Inturl", url);
                    // Times are stored to the second, so two saves within the same second tie when
                    // sorted.
                    service.SetAttribute("CreateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    serviceRoot.AppendChild(service);
                }
                else
                {
                    service.SetAttribute("CreateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                doc.Save(_configFileName);
                return true;
            }
            catch (Exception ex)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(GetType(), "保存服务器信息失败", ex);
                return false;
            }
        }
        #endregion

        #region 获取用户信息
        /// <summary>
        /// Enumeration happens inside the try, so a load, parse or decode error is logged and gives
        /// an empty list.
        /// </summary>
        public IEnumerable<UserInfo> SearchUserHistory()
        {
            try
            {
                return SearchUser().ToList();
            }
            catch (Exception ex)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(GetType(), "获取服务器地址失败", ex);
                return new List<UserInfo>();
            }
        }

        private IEnumerable<UserInfo> SearchUser()
        {
            if (!File.Exists(_configFileName)) yield break;
            var doc = new XmlDocument();
            doc.Load(_configFileName);

            var items = doc.SelectNodes("//UserInfo").Cast<XmlElement>().Select(xmlNode => new UserInfo()
            {
                UserId = GetAttributeValue(xmlNode, "UserId"),
                LoginName = GetAttributeValue(xmlNode, "LoginName"),
                LoginPass = new EncryptHelper().Decode(GetAttributeValue(xmlNode, "LoginPass"), SECRET_KEY),
                LoginTime = GetAttributeDateTimeValue(xmlNode, "LoginTime"),
                IsAutoLogin = GetAttributeValue(xmlNode, "IsAutoLogin") == "True",
            });
            foreach (var item in items.OrderByDescending(it => it.LoginTime))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Only one user is kept: the first child of UserInofs is overwritten, so saving another
        /// user replaces the previous one. A null userInfo returns false without logging.
        /// </summary>
        public bool SaveUserInfo(UserInfo userInfo)
        {
            if (userInfo == null) return false;
            try
            {
                var doc = new XmlDocument();
                if (File.Exists(_configFileName))
                {
                    doc.Load(_configFileName);
                }

                var root = doc.SelectSingleNode("root");
                if (root == null)
                {
                    root = doc.CreateElement("root");
                    doc.AppendChild(root);
                }

                var userRoot = root.SelectSingleNode("UserInofs");
                if (userRoot == null)
                {
                    userRoot = doc.CreateElement("UserInofs");
                    root.AppendChild(userRoot);
                }

                var user = userRoot.FirstChild;
                if (user == null)
                {
                    user = doc.CreateElement("UserInfo");
                    userRoot.AppendChild(user);
                }
                // If the first child is not an element, such as a comment, this cast throws, and
                // the method logs the error and returns false.
                var element = (XmlElement)user;
                element.SetAttribute("LoginName", userInfo.LoginName);
                element.SetAttribute("LoginPass", new EncryptHelper().Encode(userInfo.LoginPass, SECRET_KEY));
                element.SetAttribute("UserId", userInfo.UserId);
                element.SetAttribute("IsAutoLogin", userInfo.IsAutoLogin.ToString());
                element.SetAttribute("LoginTime", userInfo.LoginTime.ToString("yyyy-MM-dd HH:mm:ss"));
                doc.Save(_configFileName);
                return true;
            }
            catch (Exception ex)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(GetType(), "保存服务器信息失败", ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Returns the URL of the most recently saved server. It returns null when there is no
        /// history or when the read fails.
        /// </summary>
        public string SearchLastService()
        {
            var it = SearchServiceHistory().FirstOrDefault();
            if (it == null) return null;
            return it.UseUrl;
        }

        /// <summary>
        /// Clears auto-login on the first UserInfo found anywhere in the file. It returns false if
        /// the file does not exist. If no UserInfo exists, the file is still saved and true is
        /// returned.
        /// </summary>
        public bool CancelAutoLogin()
        {
            try
            {
                if (!File.Exists(_configFileName)) return false;
                var doc = new XmlDocument();
                doc.Load(_configFileName);
                var user = doc.SelectSingleNode("//UserInfo");
                if (user != null)
                {
                    ((XmlElement)user).SetAttribute("IsAutoLogin", "False");
                }
                doc.Save(_configFileName);
                return true;
            }
            catch (Exception ex)
            {
                BundleActivator.Log.DefaultOrFirstService.SaveAs(GetType(), "设置取消自动登录失败", ex);
                return false;
            }
        }
    }
}
