// Stand-in for the digital assistant's backend services (dialog graph, ML solution, cloud
// persistency), which can't be had here: an HTTP server on 127.0.0.1 (on the account backend's
// LoopbackServer) that serves the dialog graph of graph.json, computes solutions from each
// request's problem and context (MlSolver), and keeps what the app stores in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using AccountBackend;
using Newtonsoft.Json.Linq;

namespace DigitalAssistant.Backend
{
    public class DigitalAssistantServer : LoopbackServer
    {
        /// <summary>
        /// The hosts it stands in for: the development, staging and production environments.
        /// </summary>
        public static readonly string[] HostNames = { "usecases-dev.draladex.example", "usecases-stage.draladex.example", "usecases.draladex.example" };

        private const string Json = "application/json";
        private const string StorePath = "/cloud-persistency/";
        private static readonly string Graph = ReadGraph();
        private static readonly string GraphETag = $"\"{Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(Graph))).Substring(0, 16)}\"";

        private DigitalAssistantServer(int port)
            : base(port)
        {
        }

        /// <summary>
        /// Answers every request with this status instead.
        /// </summary>
        public HttpStatusCode? FailWith { get; set; }

        /// <summary>
        /// The server on <paramref name="port"/>, started at the first call.
        /// </summary>
        public static DigitalAssistantServer On(int port) => On(port, started => new DigitalAssistantServer(started));

        protected override (HttpStatusCode, string, string) Answer(string method, Uri url, IDictionary<string, string> headers, IDictionary<string, string> answerHeaders, string content)
        {
            var path = url.AbsolutePath.TrimEnd('/');
            // Credentials follow the scheme ("Key ...", "Bearer ..."); without them the request is refused.
            if (!headers.TryGetValue("Authorization", out var authorization) || authorization.Split(' ', 2).Length < 2)
            {
                return (HttpStatusCode.Unauthorized, null, null);
            }
            if (FailWith.HasValue)
            {
                return (FailWith.Value, null, null);
            }
            if (path.EndsWith("/dialog-engine/graphdata"))
            {
                // HEAD tells the app the service is online; GET sends the graph, or 304 for the
                // ETag the app already has.
                answerHeaders["FullDialogGraphSupport"] = "true";
                if (method == "HEAD")
                {
                    return (HttpStatusCode.OK, null, null);
                }
                if (headers.TryGetValue("If-None-Match", out var etag) && etag == GraphETag)
                {
                    return (HttpStatusCode.NotModified, null, null);
                }
                answerHeaders["ETag"] = GraphETag;
                return (HttpStatusCode.OK, Json, Graph);
            }
            if (path.EndsWith("/ml-solution") && method == "POST")
            {
                return (HttpStatusCode.OK, Json, MlSolver.Solve(JObject.Parse(content)).ToString());
            }
            if (path.Contains(StorePath))
            {
                // Keeps the last body posted to a kind/id (e.g. original-fitting/GUID) and gives it
                // back; 404 for none.
                var key = path.Substring(path.IndexOf(StorePath) + StorePath.Length);
                if (method == "POST")
                {
                    Hold(key, content);
                    return (HttpStatusCode.OK, null, null);
                }
                var stored = Held(key);
                return stored != null ? (HttpStatusCode.OK, Json, stored) : (HttpStatusCode.NotFound, null, null);
            }
            return (HttpStatusCode.NotFound, null, null);
        }

        private static string ReadGraph()
        {
            using (var stream = typeof(DigitalAssistantServer).Assembly.GetManifestResourceStream("DigitalAssistant.Backend.graph.json"))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
