/*
 * Wraps every server call of the derived services in one generic POST. Any failure, in the request
 * or in parsing the reply, becomes a log entry and a null or zero result instead of an exception.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using CommonHelper;
using CommonHelper.Json;

namespace MineTec.TuitionManagePlugins.Server
{
    /// <summary>
    /// TuitionService 与 BillMangeServer 共用的请求：发送到 third/ynAssistant/ 下的接口，
    /// 回复转成 T，异常记入日志并返回默认值，不抛给视图模型
    /// </summary>
    public abstract class AssistantServiceBase : ServiceV8
    {
        protected async Task<T> Post<T>(string method, Hashtable ht, string title)
        {
            // Declared before the try so that, when deserialization fails, the log still shows the
            // raw reply; if the request itself fails, it is still empty.
            string res = string.Empty;
            try
            {
                // ConfigureAwait(false) means the continuation does not return to the caller's
                // context, which the derived services depend on when they block with .Result.
                res = await WebRequestHelper.HttpPost(GetServerUrlPrefix(null), "third/ynAssistant/" + method + ".htm?", ht).ConfigureAwait(false);
                return res.ToObject<T>();
            }
            catch (Exception ex)
            {
                Log.SaveAs(GetType(), $"【{title}】异常!信息：{ex.Message}，返回报文：{res}");
                return default(T);
            }
        }
    }
}
