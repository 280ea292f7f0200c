/*
 * Serves HTTP on a free loopback port. The constructor picks the port, starts an HttpListener and
 * runs a background loop that hands each request to the handler and then closes the response.
 * Dispose closes the listener, which ends the loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace MineTec.Tests
{
    /// <summary>
    /// 测试用的本机 HTTP 服务（127.0.0.1 上的空闲端口），每个请求交给 handler 处理
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        public LoopbackServer(Action<HttpListenerContext> handler)
        {
            // Binding a TcpListener to port 0 lets the operating system choose a free port, which
            // is released at once for the HttpListener to take.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(async () =>
            {
                // Requests are handled one at a time, so a slow handler delays the next request.
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    handler(context);
                    // Closing the response after the handler sends the reply even when the handler
                    // wrote nothing.
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// Writes the body as UTF-8 without closing the response, which the loop closes after the
        /// handler returns.
        /// </summary>
        public static void Reply(HttpListenerContext context, string body, string contentType = "application/json")
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = contentType;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
