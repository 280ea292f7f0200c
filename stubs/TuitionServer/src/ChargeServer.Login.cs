// Stand-in for the school's charging server: token, login and logout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        private void MapLogin()
        {
            // 取Token：每次一个新的Token，登录时与用户关联
            Map("oauth/token.htm", (pars, session) =>
            {
                string token = Guid.NewGuid().ToString("N");
                sessions[token] = new Session { LastUse = DateTime.Now };
                return new JsonObject { ["access_token"] = token };
            });

            // 登录：用户名密码正确时返回学校、用户与可用插件；同一用户之前的会话被挤下线
            Map("third/chargeAssistantLogin/login.htm", (pars, session) =>
            {
                pars.TryGetValue("access_token", out string token);
                if (token == null || !sessions.TryGetValue(token, out session))
                {
                    return Reply(-10000, "登录参数错误");
                }
                JsonObject user = Data["users"].AsArray().Select(u => u.AsObject())
                    .FirstOrDefault(u => (string)u["loginName"] == pars.GetValueOrDefault("loginUserName"));
                if (user == null || (string)user["password"] != pars.GetValueOrDefault("loginPassword"))
                {
                    return Reply(0, "用户名或密码错误");
                }
                foreach (Session other in sessions.Values.Where(s => s.User == user))
                {
                    other.Kicked = true;
                }
                session.User = user;
                session.Kicked = false;
                session.LastUse = DateTime.Now;
                var plugins = new JsonArray(Data["plugins"].AsArray()
                    .Where(p => user["plugins"].AsArray().Any(code => (string)code == (string)p["plusNo"]))
                    .Select(p => p.DeepClone()).ToArray());
                return Reply(1, "登录成功", new JsonObject
                {
                    ["userId"] = (string)user["userId"],
                    ["schoolName"] = (string)Data["schoolName"],
                    ["userNum"] = (string)user["userNum"],
                    ["xfThirdChargeAssisPlusVOS"] = plugins
                });
            });

            // 退出登录
            Map("third/chargeAssistantLogin/logout.htm", (pars, session) =>
            {
                sessions.Remove(pars["access_token"]);
                return Reply(1, "退出成功");
            });
        }
    }
}
