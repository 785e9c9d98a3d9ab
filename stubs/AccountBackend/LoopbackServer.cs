// The HTTP side of the backends' stand-ins (the account backend here; the pairing, licence,
// wellbeing upload and digital assistant backends too): a small server on 127.0.0.1 that reads one
// request a connection (request line, headers, a body of Content-Length bytes) and writes the
// stand-in's answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace AccountBackend
{
    public abstract class LoopbackServer
    {
        private static readonly Dictionary<int, LoopbackServer> Running = new Dictionary<int, LoopbackServer>();
        private readonly TcpListener _listener;
        private readonly Dictionary<string, string> _held = new Dictionary<string, string>();

        protected LoopbackServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// The stand-in on <paramref name="port"/>, started by <paramref name="start"/> at the
        /// first call.
        /// </summary>
        protected static T On<T>(int port, Func<int, T> start) where T : LoopbackServer
        {
            lock (Running)
            {
                if (!Running.TryGetValue(port, out var server))
                {
                    Running[port] = server = start(port);
                }
                return (T)server;
            }
        }

        /// <summary>
        /// The body last held under <paramref name="key"/>, or null.
        /// </summary>
        public string Held(string key)
        {
            lock (_held)
            {
                return _held.TryGetValue(key, out var content) ? content : null;
            }
        }

        /// <summary>
        /// Keeps <paramref name="content"/> under <paramref name="key"/>, in place of what was there.
        /// </summary>
        protected void Hold(string key, string content)
        {
            lock (_held)
            {
                _held[key] = content;
            }
        }

        /// <summary>
        /// The answer to a request with <paramref name="token"/> as bearer (null: none): its
        /// status, and its content type and body (null: none).
        /// </summary>
        protected virtual (HttpStatusCode Status, string ContentType, string Body) Answer(string method, Uri url, string token, string content) => (HttpStatusCode.NotFound, null, null);

        /// <summary>
        /// The answer to a request with its <paramref name="headers"/>; headers added to
        /// <paramref name="answerHeaders"/> go with it. By default the answer to its bearer token.
        /// </summary>
        protected virtual (HttpStatusCode Status, string ContentType, string Body) Answer(string method, Uri url, IDictionary<string, string> headers, IDictionary<string, string> answerHeaders, string content)
        {
            headers.TryGetValue("Authorization", out var authorization);
            var bearer = authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase);
            return Answer(method, url, bearer ? authorization.Substring("Bearer ".Length) : null, content);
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
                    var header = line.Split(':', 2);
                    headers[header[0]] = header.Length > 1 ? header[1].Trim() : string.Empty;
                }
                var length = headers.TryGetValue("Content-Length", out var contentLength) ? int.Parse(contentLength) : 0;
                // The app sends ASCII JSON, so the body's length in bytes is its length in characters.
                var content = new char[length];
                if (length > 0)
                {
                    await reader.ReadBlockAsync(content, 0, length);
                }
                var url = new Uri(new Uri("http://127.0.0.1"), request.Length > 1 ? request[1] : "/");
                var answerHeaders = new Dictionary<string, string>();
                var (status, contentType, body) = Answer(request[0], url, headers, answerHeaders, new string(content));
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                if (contentType != null)
                {
                    answerHeaders["Content-Type"] = contentType;
                }
                var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {(int)status} {status}\r\n{string.Concat(answerHeaders.Select(header => $"{header.Key}: {header.Value}\r\n"))}Content-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head, 0, head.Length);
                await stream.WriteAsync(bytes, 0, bytes.Length);
            }
        }
    }
}
