// Stand-in for the account backend of the use-case API, which cannot be reached here: a small
// HTTP server on 127.0.0.1 that answers the only request the app sends it, the deletion of the
// signed-in account (DELETE with a bearer token).
using System;
using System.Collections.Generic;
using System.Net;

namespace AccountBackend
{
    public class AccountServer : LoopbackServer
    {
        public const string AccountPath = "/api/v1/user/account";

        private AccountServer(int port)
            : base(port)
        {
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
        public static AccountServer On(int port) => On(port, started => new AccountServer(started));

        protected override (HttpStatusCode, string, string) Answer(string method, Uri url, string token, string content)
        {
            if (method != "DELETE" || url.AbsolutePath != AccountPath)
            {
                return (HttpStatusCode.NotFound, null, null);
            }
            if (string.IsNullOrEmpty(token))
            {
                return (HttpStatusCode.Unauthorized, null, null);
            }
            if (FailWith.HasValue)
            {
                return (FailWith.Value, null, null);
            }
            lock (DeletedAccounts)
            {
                DeletedAccounts.Add(token);
            }
            return (HttpStatusCode.NoContent, null, null);
        }
    }
}
