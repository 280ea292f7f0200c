/*
 * Runs WebRequestHelper.HttpPost and HttpGet against a LoopbackServer that echoes the path, form
 * or query, and checks that session status codes in a reply call the static OtherPlaceLogin
 * callback with a matching number.
 */
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using global::CommonHelper;
using Xunit;

namespace MineTec.Tests.CommonHelper
{
    [Collection("Session")]
    public class WebRequestHelperTests
    {
        [Fact]
        public async Task HttpPost_SendsFormAndReturnsBody()
        {
            // The reply echoes the request path and the raw form body, so the assertion sees
            // exactly what was sent.
            using var server = new LoopbackServer(c =>
                LoopbackServer.Reply(c, "{\"status\":1,\"path\":\"" + c.Request.Url.AbsolutePath + "\",\"form\":\"" + new StreamReader(c.Request.InputStream).ReadToEnd() + "\"}"));

            // The trailing question mark on the relative path is not part of the path the server
            // sees, /third/login.htm.
            string body = await WebRequestHelper.HttpPost(server.Url, "third/login.htm?", new Hashtable { ["loginUserName"] = "张三" });

            // The name is form-encoded as six percent-escaped bytes, three per character, in
            // lower-case hex.
            Assert.Equal("{\"status\":1,\"path\":\"/third/login.htm\",\"form\":\"loginUserName=%e5%bc%a0%e4%b8%89\"}", body);
        }

        /// <summary>
        /// Each session status maps to one callback argument: -10010 gives 0, -10001 gives 1 and
        /// -10000 gives 2.
        /// </summary>
        [Theory]
        [InlineData(-10010, 0)]
        [InlineData(-10001, 1)]
        [InlineData(-10000, 2)]
        public async Task HttpPost_SessionStatusRaisesOtherPlaceLogin(int status, int expected)
        {
            using var server = new LoopbackServer(c => LoopbackServer.Reply(c, "{\"status\":" + status + ",\"message\":\"\"}"));
            int? raised = null;
            // OtherPlaceLogin is static, so the finally block clears it before other tests in the
            // collection run.
            WebRequestHelper.OtherPlaceLogin = type => raised = type;
            try
            {
                await WebRequestHelper.HttpPost(server.Url, "third/any.htm?");
            }
            finally
            {
                WebRequestHelper.OtherPlaceLogin = null;
            }

            Assert.Equal(expected, raised);
        }

        [Fact]
        public async Task HttpGet_PutsParametersInQuery()
        {
            using var server = new LoopbackServer(c => LoopbackServer.Reply(c, c.Request.Url.PathAndQuery, "text/plain"));

            string body = await WebRequestHelper.HttpGet(server.Url, "version/get.htm", new Hashtable { ["code"] = "a b" });

            // The space in the value is sent as a plus sign, and the parameters follow the path
            // after a question mark.
            Assert.Equal("/version/get.htm?code=a+b", body);
        }
    }
}
