// Stand-in for the absent CMS framework that loads the module: request, IP and HTTP helpers.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    // ---------- http / request helpers ----------
    public class HttpContext
    {
        public static System.Web.HttpContext Current { get { throw null; } }
        public static UserAgentInfo UserAgent { get { throw null; } }
    }

    /// <summary>Type name unknown: value of Lanravia.HttpContext.UserAgent.</summary>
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

    public static class PostHelper
    {
        public static MyDictionary<string, object> GetMyDictionary(System.Web.HttpContext context) { throw null; }
        public static string GetPostBodyString(System.Web.HttpContext context, Encoding encoding) { throw null; }
        public static T GetEnum<T>(string name, T defaultValue) { throw null; }
        public static int GetInt(string name, int defaultValue) { throw null; }
        public static List<long> GetLongList(string name, char separator) { throw null; }
    }

    public static class GetHelper
    {
        public static MyDictionary<string, object> GetMyDictionary(System.Web.HttpContext context) { throw null; }
        public static T GetEnum<T>(string name, T defaultValue) { throw null; }
    }

    public class HttpHelper
    {
        public static HttpHelper GetHttpHelper(bool flag = true) { throw null; }
        public KeyValuePair<bool, string> GetWithStatus(string url, int timeout = 0) { throw null; }
        public KeyValuePair<bool, string> PostWithStatus(string url, string body) { throw null; }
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
