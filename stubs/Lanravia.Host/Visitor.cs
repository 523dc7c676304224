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
        public static string GetUrl() { throw null; }
        public static string GetIP() { throw null; }
        public static string GetCurrentPage() { throw null; }
        public static string GetLastUrl() { throw null; }
        public static string SetRequest(string url, params string[] keyValuePairs) { throw null; }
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
