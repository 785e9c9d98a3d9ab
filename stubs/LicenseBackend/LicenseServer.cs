// Stand-in for the licence backend of hearing as a service (contracts and usage hours), which
// cannot be reached here: a small HTTP server on 127.0.0.1 that refuses every call with
// 403 Forbidden, so the licence check stays in force.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace LicenseBackend
{
    public class LicenseServer
    {
        /// <summary>
        /// The backend's host names, one for each environment.
        /// </summary>
        public static readonly string[] HostNames =
        {
            "rtapp-api.cloudapi-dev.vendor.example",
            "rtapp-api.cloudapi-staging.vendor.example",
            "rtapp-api.cloudapi.vendor.example",
        };

        private static readonly Dictionary<int, LicenseServer> Running = new Dictionary<int, LicenseServer>();
        private readonly TcpListener _listener;

        private LicenseServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Each request received, as "METHOD path", oldest first.
        /// </summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>
        /// The backend on <paramref name="port"/>, started at the first call.
        /// </summary>
        public static LicenseServer On(int port)
        {
            lock (Running)
            {
                if (!Running.TryGetValue(port, out var backend))
                {
                    Running[port] = backend = new LicenseServer(port);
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
                    await Refuse();
                }
                catch (IOException)
                {
                    // The app closed the connection early; wait for the next request.
                }
            }
        }

        private async Task Refuse()
        {
            using (var client = await _listener.AcceptTcpClientAsync())
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream))
            {
                var request = (await reader.ReadLineAsync() ?? string.Empty).Split(' ');
                lock (Requests)
                {
                    Requests.Add($"{request[0]} {(request.Length > 1 ? request[1] : string.Empty)}");
                }
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
                {
                }
                var response = Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(response, 0, response.Length);
            }
        }
    }
}
