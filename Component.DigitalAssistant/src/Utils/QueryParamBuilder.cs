/*
 * Collects key and value pairs fluently and renders them as a query string that starts with a
 * question mark.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Component.DigitalAssistant.Utils
{
    public class QueryParamBuilder
    {
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        public QueryParamBuilder Add(string key, string value)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key and ArgumentNullException
            // on a null key.
            _fields.Add(key, value);
#pragma warning disable SA1118 // Parameter must not span multiple lines
            return this;
        }

        /// <summary>
        /// Both key and value are URL-encoded, so Add("a b", "x&amp;y") gives "?a+b=x%26y". With no
        /// fields the result is just "?".
        /// </summary>
        public string Build()
            => "?" + string.Join(
                   "&",
                   _fields.Select(pair =>
                       $"{HttpUtility.UrlEncode(pair.Key)}={HttpUtility.UrlEncode(pair.Value)}"));
#pragma warning restore SA1118 // Parameter must not span multiple lines

        /// <summary>
        /// Creates a new instance of <see cref="QueryParamBuilder"/>
        /// </summary>
        public static QueryParamBuilder New => new QueryParamBuilder();
    }
}
