// Stand-in for the absent CMS framework that loads the module: visitor helpers (IP, URL, user agent, IP location, request body).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    public class HttpContext
    {
        public static System.Web.HttpContext Current { get { throw null; } }
        public static UserAgentInfo UserAgent { get { throw null; } }
    }

    /// <summary>Value of Lanravia.HttpContext.UserAgent.</summary>
    public class UserAgentInfo
    {
        public NameVersion OS { get { throw null; } }
        public NameVersion Browser { get { throw null; } }
        public class NameVersion { public string Name { get { throw null; } } public string Version { get { throw null; } } }
    }

    public static class IPUrlHelper
    {
        static System.Web.HttpRequest Request { get { return System.Web.HttpContext.Current?.Request; } }

        /// <summary>Full URL of the current request ("" outside a request).</summary>
        public static string GetUrl() { return Request?.Url.ToString() ?? ""; }

        /// <summary>The first X-Forwarded-For address, else the remote address ("" outside a request).</summary>
        public static string GetIP()
        {
            var request = Request;
            if (request == null) return "";
            var forwarded = (request.Headers["X-Forwarded-For"] ?? "").Split(',')[0].Trim();
            return forwarded != "" ? forwarded : request.UserHostAddress ?? "";
        }

        /// <summary>Path of the current request without its query string.</summary>
        public static string GetCurrentPage() { return Request?.Url.AbsolutePath ?? ""; }

        /// <summary>The referring URL.</summary>
        public static string GetLastUrl() { return Request?.UrlReferrer?.ToString() ?? ""; }

        /// <summary>Appends name/value pairs to the URL's query string, each URL-encoded.</summary>
        public static string SetRequest(string url, params string[] keyValuePairs)
        {
            var sb = new StringBuilder(url);
            for (int i = 0; i + 1 < keyValuePairs.Length; i += 2)
            {
                sb.Append(sb.ToString().Contains("?") ? "&" : "?");
                sb.Append(Uri.EscapeDataString(keyValuePairs[i] ?? "")).Append('=').Append(Uri.EscapeDataString(keyValuePairs[i + 1] ?? ""));
            }
            return sb.ToString();
        }
    }

    public static partial class PostHelper
    {
        public static MyDictionary<string, object> GetMyDictionary(System.Web.HttpContext context) { throw null; }
        public static string GetPostBodyString(System.Web.HttpContext context, Encoding encoding) { throw null; }
    }

    public static partial class GetHelper
    {
        public static MyDictionary<string, object> GetMyDictionary(System.Web.HttpContext context) { throw null; }
    }

    public class QueryIPAddressResult
    {
        public string Isp { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string City { get; set; }
    }

    public static class IPAddressHelper
    {
        public static QueryIPAddressResult GetAddressDataFromIP(string ip) { throw null; }
    }
}
