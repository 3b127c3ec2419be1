// Stands in for the game's server: a loopback HTTP server that answers each call name with the JSON its starter gave.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Zaltanix.Stubs
{
    public class GameServerStandIn : IDisposable
    {
        public string url;
        public List<KeyValuePair<string, string>> received = new List<KeyValuePair<string, string>>();
        private readonly Dictionary<string, string> _replies = new Dictionary<string, string>();
        private HttpListener _listener;

        public GameServerStandIn()
        {
            for (int tries = 0; ; tries++)
            {
                var tcp = new TcpListener(IPAddress.Loopback, 0);
                tcp.Start();
                int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
                tcp.Stop();
                url = "http://127.0.0.1:" + port + "/";
                _listener = new HttpListener();
                _listener.Prefixes.Add(url);
                try
                {
                    _listener.Start();
                    break;
                }
                catch (HttpListenerException)
                {
                    _listener.Close();
                    if (tries >= 4) throw;
                }
            }
            new Thread(Serve) { IsBackground = true, Name = "GameServerStandIn" }.Start();
        }

        public void Reply(string callName, string json)
        {
            lock (_replies) _replies[callName] = json;
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(ctx);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string name = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.Substring(1)), body, json = null;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            lock (received) received.Add(new KeyValuePair<string, string>(name, body));
            bool post = ctx.Request.HttpMethod == "POST", found;
            lock (_replies) found = _replies.TryGetValue(name, out json);
            var res = ctx.Response;
            res.StatusCode = !post ? 405 : found ? 200 : 500;
            byte[] bytes = Encoding.UTF8.GetBytes(found && post ? json : "{\"error\":\"no reply for '" + name + "'\"}");
            res.ContentType = "application/json";
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
            res.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
