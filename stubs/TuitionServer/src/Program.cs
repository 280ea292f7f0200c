// Stand-in for the school's charging server: serves the client's HTTP calls on 127.0.0.1 from the
// data in a JSON file. Usage: TuitionServer [port] [data file]; port 8080 and data.json beside the
// program when left out.
using System;
using System.IO;
using System.Threading;

namespace TuitionServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
            var server = new ChargeServer(port, dataFile);
            server.Start();
            Console.WriteLine("收费服务（替身）已启动：" + server.Url + "  登录时服务器地址填写此地址");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
