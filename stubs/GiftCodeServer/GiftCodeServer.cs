// Stand-in for the gift-code server: answers GET /littlegametime.php?gameid=CODE&exchange=yes with
// base64 of {"code":0,"num":"N"}, N from the code table read at start ("CODE N" a line); a code is
// good once, a used or unknown code gets num "0". Listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GiftCode
{
    public class GiftCodeServer : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<string, string> m_Codes = new Dictionary<string, string>();
        public int Port { get; }

        /// <summary>Reads the code table and listens on 127.0.0.1:port (0: a free port).</summary>
        public GiftCodeServer(string codeFile, int port = 0)
        {
            foreach (string line in File.ReadAllLines(codeFile))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2) m_Codes[parts[0]] = parts[1];
            }
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_Listener.Start();
            m_Listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try { context = m_Listener.EndGetContext(result); m_Listener.BeginGetContext(OnRequest, null); }
            catch (Exception) { return; }
            HttpListenerResponse response = context.Response;
            if (context.Request.Url.AbsolutePath != "/littlegametime.php" || context.Request.QueryString["exchange"] != "yes")
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            string code = context.Request.QueryString["gameid"] ?? string.Empty;
            string num;
            lock (m_Codes)
            {
                if (m_Codes.TryGetValue(code, out num)) m_Codes.Remove(code);
                else num = "0";
            }
            Console.WriteLine("gift code " + code + " -> " + num);
            string json = "{\"code\":0,\"num\":\"" + num + "\"}";
            byte[] body = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        /// <summary>dotnet run --project stubs/GiftCodeServer [port] [code table]</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8087;
            string table = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "codes.txt");
            using (new GiftCodeServer(table, port))
            {
                Console.WriteLine("gift-code server on http://127.0.0.1:" + port + "/");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
