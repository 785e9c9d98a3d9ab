// Stand-in for the wellbeing upload backend, which cannot be reached here: a small HTTP server on
// 127.0.0.1 that accepts the only request the app sends it, the upload of the aggregated activity
// (POST api/FitbitData, a bearer token and a JSON body), and keeps what it received. It reads the
// request itself: the phone keeps the backend's host name in the Host header, which an
// HttpListener bound to 127.0.0.1 would refuse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace WellbeingBackend
{
    public class WellbeingServer
    {
        public const string UploadPath = "/api/FitbitData";
        private static readonly Dictionary<int, WellbeingServer> Running = new Dictionary<int, WellbeingServer>();
        private readonly TcpListener _listener;

        private WellbeingServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Answers the uploads with this status instead of 200 OK, and keeps none.
        /// </summary>
        public HttpStatusCode? FailWith { get; set; }

        /// <summary>
        /// Each accepted upload: its Authorization header and its body.
        /// </summary>
        public List<(string Authorization, JObject Body)> Received { get; } = new List<(string, JObject)>();

        /// <summary>
        /// The backend on <paramref name="port"/>, started at the first call.
        /// </summary>
        public static WellbeingServer On(int port)
        {
            lock (Running)
            {
                if (!Running.TryGetValue(port, out var backend))
                {
                    Running[port] = backend = new WellbeingServer(port);
                }
                return backend;
            }
        }

        private async Task Serve()
        {
            while (true)
            {
                var client = await _listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Answer(client));
            }
        }

        /// <summary>
        /// Answers the requests of one connection until the app closes it.
        /// </summary>
        private async Task Answer(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                try
                {
                    string requestLine;
                    while (!string.IsNullOrEmpty(requestLine = await reader.ReadLineAsync()))
                    {
                        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string line;
                        while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                        {
                            var colon = line.IndexOf(':');
                            headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
                        }
                        var body = await ReadBody(reader, headers.TryGetValue("Content-Length", out var length) ? int.Parse(length) : 0);
                        var status = Accept(requestLine.Split(' '), headers, body);
                        var response = Encoding.ASCII.GetBytes($"HTTP/1.1 {(int)status} {status}\r\nContent-Length: 0\r\n\r\n");
                        await stream.WriteAsync(response, 0, response.Length);
                    }
                }
                catch (IOException)
                {
                    // The app closed the connection.
                }
            }
        }

        private static async Task<string> ReadBody(StreamReader reader, int byteCount)
        {
            var body = new StringBuilder();
            var buffer = new char[1];
            for (var read = 0; read < byteCount && await reader.ReadAsync(buffer, 0, 1) == 1; read += Encoding.UTF8.GetByteCount(buffer))
            {
                body.Append(buffer[0]);
            }
            return body.ToString();
        }

        private HttpStatusCode Accept(string[] request, IDictionary<string, string> headers, string body)
        {
            if (request[0] != "POST" || request.Length < 2 || request[1] != UploadPath)
            {
                return HttpStatusCode.NotFound;
            }
            if (!headers.TryGetValue("Authorization", out var authorization) || !authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return HttpStatusCode.Unauthorized;
            }
            if (FailWith.HasValue)
            {
                return FailWith.Value;
            }
            JObject upload;
            try
            {
                upload = JObject.Parse(body);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return HttpStatusCode.BadRequest;
            }
            lock (Received)
            {
                Received.Add((authorization, upload));
            }
            return HttpStatusCode.OK;
        }
    }
}
