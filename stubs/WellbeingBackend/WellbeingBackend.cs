// Stand-in for the wellbeing upload backend, which cannot be reached here: a small HTTP server on
// 127.0.0.1 (the backends' LoopbackServer) that accepts the only request the app sends it, the
// upload of the aggregated activity (POST api/FitbitData, a bearer token and a JSON body), and
// keeps what it received.
using System;
using System.Collections.Generic;
using System.Net;
using AccountBackend;
using Newtonsoft.Json.Linq;

namespace WellbeingBackend
{
    public class WellbeingServer : LoopbackServer
    {
        public const string UploadPath = "/api/FitbitData";

        private WellbeingServer(int port)
            : base(port)
        {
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
        public static WellbeingServer On(int port) => On(port, free => new WellbeingServer(free));

        protected override (HttpStatusCode Status, string ContentType, string Body) Answer(string method, Uri url, string token, string content)
        {
            return (Accept(method, url, token, content), null, null);
        }

        private HttpStatusCode Accept(string method, Uri url, string token, string body)
        {
            if (method != "POST" || url.AbsolutePath != UploadPath)
            {
                return HttpStatusCode.NotFound;
            }
            if (token == null)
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
                Received.Add(($"Bearer {token}", upload));
            }
            return HttpStatusCode.OK;
        }
    }
}
