// Stand-in for the school's charging server: an HttpListener on 127.0.0.1 that routes each call
// by the end of its path (the client's server address may carry a path prefix), reads the form
// body and query string, and answers JSON from the data it loaded at start; calls that change data
// change it in memory. Sessions follow the client's protocol: a token from oauth/token.htm, bound
// to a user at login; a call with an unknown token answers status -10000, with a token whose user
// has logged in again elsewhere -10010, with an expired one -10001.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace TuitionServer
{
    /// <summary>
    /// 收费服务端替身
    /// </summary>
    public partial class ChargeServer
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly HttpListener listener = new HttpListener();

        private readonly Dictionary<string, Func<Dictionary<string, string>, Session, object>> routes = new Dictionary<string, Func<Dictionary<string, string>, Session, object>>();

        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();

        private readonly object sync = new object();

        /// <summary>
        /// 服务端数据
        /// </summary>
        public JsonObject Data { get; }

        public string Url { get; }

        public ChargeServer(int port, string dataFile)
        {
            Data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            MapLogin();
            MapUpdate();
            MapTuition();
            MapRefund();
            MapBill();
            MapReconciliation();
            MapCriterion();
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>
        /// 登记一个接口；需要登录的接口在会话无效时不会被调用
        /// </summary>
        private void Map(string path, Func<Dictionary<string, string>, Session, object> handler)
        {
            routes[path] = handler;
        }

        private void Handle(HttpListenerContext context)
        {
            object reply;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                var pars = Parse(context.Request.Url.Query.TrimStart('?'));
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    foreach (var p in Parse(reader.ReadToEnd())) pars[p.Key] = p.Value;
                }
                var route = routes.Where(r => path.EndsWith("/" + r.Key)).OrderByDescending(r => r.Key.Length).FirstOrDefault();
                if (route.Value == null)
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                lock (sync)
                {
                    reply = IsSessionCall(route.Key)
                        ? CheckSession(pars, out Session session) ?? route.Value(pars, session)
                        : route.Value(pars, null);
                }
            }
            catch (Exception e)
            {
                reply = Reply(0, "服务端异常：" + e.Message);
            }
            // 文件以字节返回，其余以 JSON 返回
            byte[] data = reply as byte[] ?? Encoding.UTF8.GetBytes(((JsonNode)reply).ToJsonString(JsonOptions));
            context.Response.ContentType = reply is byte[] ? "application/octet-stream" : "application/json;charset=UTF-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private static Dictionary<string, string> Parse(string form)
        {
            var pars = new Dictionary<string, string>();
            foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                string key = HttpUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
                pars[key] = i < 0 ? string.Empty : HttpUtility.UrlDecode(pair.Substring(i + 1));
            }
            return pars;
        }

        /// <summary>
        /// 以 third/ 开头的接口（登录与取服务端版本除外）都要求有效的会话
        /// </summary>
        private static bool IsSessionCall(string path)
        {
            return path.StartsWith("third/") && path != "third/chargeAssistantLogin/login.htm" && path != "third/version/getCurrentVersion.htm";
        }

        /// <summary>
        /// 会话无效时返回相应的回复
        /// </summary>
        private object CheckSession(Dictionary<string, string> pars, out Session session)
        {
            pars.TryGetValue("access_token", out string token);
            if (token == null || !sessions.TryGetValue(token, out session) || session.User == null)
            {
                session = null;
                return Reply(-10000, "登录参数错误");
            }
            if (session.Kicked)
            {
                return Reply(-10010, "账号已在其它地方登录");
            }
            if (session.LastUse.AddMinutes((double)Data["sessionMinutes"]) < DateTime.Now)
            {
                return Reply(-10001, "登录超时");
            }
            session.LastUse = DateTime.Now;
            return null;
        }

        private static JsonObject Reply(int status, string message, JsonNode result = null)
        {
            return new JsonObject { ["status"] = status, ["message"] = message, ["result"] = result };
        }

        /// <summary>
        /// 会话：Token 与登录的用户
        /// </summary>
        public class Session
        {
            public JsonObject User { get; set; }

            public bool Kicked { get; set; }

            public DateTime LastUse { get; set; }
        }
    }
}
