// Stand-in for the digital assistant's backend services (dialog graph, ML solution, cloud
// persistency), which can't be had here: an HTTP server on 127.0.0.1 that serves the dialog graph
// of graph.json, computes solutions from each request's problem and context (MlSolver), and keeps
// what the app stores in memory.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace DigitalAssistant.Backend
{
    public sealed class DigitalAssistantBackend : IDisposable
    {
        /// <summary>
        /// The hosts it stands in for: the development, staging and production environments.
        /// </summary>
        public static readonly string[] HostNames = { "usecases-dev.draladex.example", "usecases-stage.draladex.example", "usecases.draladex.example" };

        private static readonly byte[] Graph = ReadGraph();
        private static readonly string GraphETag = $"\"{Convert.ToHexString(SHA256.HashData(Graph)).Substring(0, 16)}\"";

        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> _store = new ConcurrentDictionary<string, string>();

        public DigitalAssistantBackend(int port)
        {
            Port = port;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public int Port { get; }

        /// <summary>
        /// A port on 127.0.0.1 that no one listens on.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public DigitalAssistantBackend Start()
        {
            _listener.Start();
            Task.Run(Listen);
            return this;
        }

        public void Dispose() => _listener.Close();

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private async Task Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var body = await new StreamReader(request.InputStream).ReadToEndAsync();
                var path = request.Url.AbsolutePath.TrimEnd('/');
                if (string.IsNullOrEmpty(request.Headers["Authorization"]))
                {
                    response.StatusCode = 401;
                }
                else if (path.EndsWith("/dialog-engine/graphdata"))
                {
                    ServeGraph(request, response);
                }
                else if (path.EndsWith("/ml-solution") && request.HttpMethod == "POST")
                {
                    Write(response, MlSolver.Solve(JObject.Parse(body)).ToString());
                }
                else if (path.Contains("/cloud-persistency/"))
                {
                    ServeStore(request, response, path.Substring(path.IndexOf("/cloud-persistency/") + 19), body);
                }
                else
                {
                    response.StatusCode = 404;
                }
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            response.Close();
        }

        /// <summary>
        /// HEAD tells the app the service is online; GET sends the graph, or 304 for the ETag the
        /// app already has.
        /// </summary>
        private static void ServeGraph(HttpListenerRequest request, HttpListenerResponse response)
        {
            response.Headers["FullDialogGraphSupport"] = "true";
            if (request.HttpMethod == "HEAD")
            {
                return;
            }
            if (request.Headers["If-None-Match"] == GraphETag)
            {
                response.StatusCode = 304;
                return;
            }
            response.Headers["ETag"] = GraphETag;
            response.ContentType = "application/json";
            response.OutputStream.Write(Graph, 0, Graph.Length);
        }

        /// <summary>
        /// Keeps the last body posted to a path (kind/id) and gives it back; 404 for none.
        /// </summary>
        private void ServeStore(HttpListenerRequest request, HttpListenerResponse response, string key, string body)
        {
            if (request.HttpMethod == "POST")
            {
                _store[key] = body;
            }
            else if (_store.TryGetValue(key, out var stored))
            {
                Write(response, stored);
            }
            else
            {
                response.StatusCode = 404;
            }
        }

        private static void Write(HttpListenerResponse response, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            response.ContentType = "application/json";
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] ReadGraph()
        {
            using (var stream = typeof(DigitalAssistantBackend).Assembly.GetManifestResourceStream("DigitalAssistant.Backend.graph.json"))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
