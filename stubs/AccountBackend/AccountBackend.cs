// Stand-in for the account backend of the use-case API, which cannot be reached here: a small
// HTTP server on 127.0.0.1 that answers the only request the app sends it, the deletion of the
// signed-in account (DELETE with a bearer token).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace AccountBackend
{
    public class AccountServer
    {
        public const string AccountPath = "/api/v1/user/account";
        private static readonly Dictionary<int, AccountServer> Running = new Dictionary<int, AccountServer>();
        private readonly TcpListener _listener;

        private AccountServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Answers the deletion with this status instead of 204 No Content.
        /// </summary>
        public HttpStatusCode? FailWith { get; set; }

        /// <summary>
        /// The bearer token of each account deletion that succeeded.
        /// </summary>
        public List<string> DeletedAccounts { get; } = new List<string>();

        /// <summary>
        /// The backend on <paramref name="port"/>, started at the first call.
        /// </summary>
        public static AccountServer On(int port)
        {
            lock (Running)
            {
                if (!Running.TryGetValue(port, out var backend))
                {
                    Running[port] = backend = new AccountServer(port);
                }
                return backend;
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
                string line, token = null;
                while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                {
                    if (line.StartsWith("Authorization: Bearer ", StringComparison.OrdinalIgnoreCase))
                    {
                        token = line.Substring("Authorization: Bearer ".Length);
                    }
                }
                var status = Answer(request[0], request.Length > 1 ? request[1] : null, token);
                var response = System.Text.Encoding.ASCII.GetBytes($"HTTP/1.1 {(int)status} {status}\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(response, 0, response.Length);
            }
        }

        private HttpStatusCode Answer(string method, string path, string token)
        {
            if (method != "DELETE" || path != AccountPath)
            {
                return HttpStatusCode.NotFound;
            }
            if (string.IsNullOrEmpty(token))
            {
                return HttpStatusCode.Unauthorized;
            }
            if (FailWith.HasValue)
            {
                return FailWith.Value;
            }
            lock (DeletedAccounts)
            {
                DeletedAccounts.Add(token);
            }
            return HttpStatusCode.NoContent;
        }
    }
}
