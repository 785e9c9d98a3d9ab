// The HTTP side of the backends' stand-ins (the account backend here; the pairing, licence and
// wellbeing upload backends too): a small server on 127.0.0.1 that reads one request a connection
// (request line, headers, a body of Content-Length bytes) and writes the stand-in's answer.
using System;
using System.Collections.Generic;
using System.IO;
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
        /// The answer to a request with <paramref name="token"/> as bearer (null: none): its
        /// status, and its content type and body (null: none).
        /// </summary>
        protected abstract (HttpStatusCode Status, string ContentType, string Body) Answer(string method, Uri url, string token, string content);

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
                string line, token = null;
                var length = 0;
                while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                {
                    if (line.StartsWith("Authorization: Bearer ", StringComparison.OrdinalIgnoreCase))
                    {
                        token = line.Substring("Authorization: Bearer ".Length);
                    }
                    else if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    {
                        length = int.Parse(line.Substring("Content-Length:".Length).Trim());
                    }
                }
                // The app sends ASCII JSON, so the body's length in bytes is its length in characters.
                var content = new char[length];
                if (length > 0)
                {
                    await reader.ReadBlockAsync(content, 0, length);
                }
                var url = new Uri(new Uri("http://127.0.0.1"), request.Length > 1 ? request[1] : "/");
                var (status, contentType, body) = Answer(request[0], url, token, new string(content));
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                var type = contentType == null ? string.Empty : $"Content-Type: {contentType}\r\n";
                var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {(int)status} {status}\r\n{type}Content-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head, 0, head.Length);
                await stream.WriteAsync(bytes, 0, bytes.Length);
            }
        }
    }
}
