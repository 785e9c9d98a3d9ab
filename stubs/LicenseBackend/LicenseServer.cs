// Stand-in for the licence backend of hearing as a service (contracts and usage hours), which
// cannot be reached here: a small HTTP server on 127.0.0.1 (the backends' LoopbackServer) that
// refuses every call with 403 Forbidden, so the licence check stays in force.
using System;
using System.Collections.Generic;
using System.Net;
using AccountBackend;

namespace LicenseBackend
{
    public class LicenseServer : LoopbackServer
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

        private LicenseServer(int port)
            : base(port)
        {
        }

        /// <summary>
        /// Each request received, as "METHOD path", oldest first.
        /// </summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>
        /// The backend on <paramref name="port"/>, started at the first call.
        /// </summary>
        public static LicenseServer On(int port) => On(port, free => new LicenseServer(free));

        protected override (HttpStatusCode Status, string ContentType, string Body) Answer(string method, Uri url, string token, string content)
        {
            lock (Requests)
            {
                Requests.Add($"{method} {url.PathAndQuery}");
            }
            return (HttpStatusCode.Forbidden, null, null);
        }
    }
}
