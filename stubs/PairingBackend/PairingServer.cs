// Stand-in for the backend API's device endpoints and for the cloud fitting web app, which cannot
// be reached here: an HTTP server on 127.0.0.1. The API stores the JSON the app sends to a path
// (with a bearer token) and answers a GET of that path with what it holds. The web app's pages
// are the plain pages in FittingApp/, each ending with a link to the exit URL the app watches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace PairingBackend
{
    public class PairingServer
    {
        public const string ApiPath = "/vibeapi/";
        private static readonly Dictionary<int, PairingServer> Running = new Dictionary<int, PairingServer>();
        private readonly Dictionary<string, string> _held = new Dictionary<string, string>();
        private readonly TcpListener _listener;

        private PairingServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Answers every API request with this status instead.
        /// </summary>
        public HttpStatusCode? FailWith { get; set; }

        /// <summary>
        /// The JSON last sent to <paramref name="path"/>, or null.
        /// </summary>
        public string Held(string path)
        {
            lock (_held)
            {
                return _held.TryGetValue(path, out var json) ? json : null;
            }
        }

        /// <summary>
        /// The server on <paramref name="port"/>, started at the first call.
        /// </summary>
        public static PairingServer On(int port)
        {
            lock (Running)
            {
                if (!Running.TryGetValue(port, out var server))
                {
                    Running[port] = server = new PairingServer(port);
                }
                return server;
            }
        }

        private async Task Serve()
        {
            while (true)
            {
                try
                {
                    await AnswerNext();
                }
                catch (IOException)
                {
                    // The app closed the connection early; wait for the next request.
                }
            }
        }

        private async Task AnswerNext()
        {
            using (var client = await _listener.AcceptTcpClientAsync())
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream))
            {
                var request = (await reader.ReadLineAsync() ?? string.Empty).Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string line;
                while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                {
                    var colon = line.IndexOf(':');
                    headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
                }
                // The app sends JSON of ASCII characters, so its length in bytes is its length in characters.
                var content = new char[headers.TryGetValue("Content-Length", out var length) ? int.Parse(length) : 0];
                if (content.Length > 0)
                {
                    await reader.ReadBlockAsync(content, 0, content.Length);
                }
                var url = new Uri(new Uri("http://localhost"), request.Length > 1 ? request[1] : "/");
                var (status, type, body) = url.AbsolutePath.StartsWith(ApiPath)
                    ? Api(request[0], url.AbsolutePath, headers.TryGetValue("Authorization", out var authorization) ? authorization : string.Empty, new string(content))
                    : Page(url);
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {(int)status} {status}\r\nContent-Type: {type}\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head, 0, head.Length);
                await stream.WriteAsync(bytes, 0, bytes.Length);
            }
        }

        private (HttpStatusCode, string, string) Api(string method, string path, string authorization, string content)
        {
            const string json = "application/json";
            if (!authorization.StartsWith("Bearer ") || authorization.Trim() == "Bearer")
            {
                return (HttpStatusCode.Unauthorized, json, null);
            }
            if (FailWith.HasValue)
            {
                return (FailWith.Value, json, null);
            }
            lock (_held)
            {
                switch (method)
                {
                    case "GET":
                        return _held.TryGetValue(path, out var held) ? (HttpStatusCode.OK, json, held) : (HttpStatusCode.NotFound, json, null);
                    case "POST":
                        _held[path] = content;
                        return (HttpStatusCode.NoContent, json, null);
                    default:
                        return (HttpStatusCode.MethodNotAllowed, json, null);
                }
            }
        }

        /// <summary>
        /// The fitting web app: /app/fitting (first fit and redo fit), /app/finetuning (fine
        /// tuning; with pageState=RedoLoudness the loudness adjustment).
        /// </summary>
        private static (HttpStatusCode, string, string) Page(Uri url)
        {
            var name = url.AbsolutePath == "/app/fitting" ? "fitting"
                : url.AbsolutePath == "/app/finetuning" ? (url.Query.Contains("pageState=RedoLoudness") ? "loudness" : "finetuning")
                : null;
            var page = name == null ? null : typeof(PairingServer).Assembly.GetManifestResourceStream($"FittingApp.{name}.html");
            if (page == null)
            {
                return (HttpStatusCode.NotFound, "text/html", null);
            }
            using (var reader = new StreamReader(page))
            {
                return (HttpStatusCode.OK, "text/html", reader.ReadToEnd());
            }
        }
    }
}
