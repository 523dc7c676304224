// Stand-in for the absent CMS framework that loads the module: visitor helpers (IP, URL, user agent, IP location, request body).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lanravia
{
    public class HttpContext
    {
        public static System.Web.HttpContext Current { get { return System.Web.HttpContext.Current; } }

        /// <summary>OS and browser parsed from the current request's User-Agent header.</summary>
        public static UserAgentInfo UserAgent { get { return new UserAgentInfo(Current?.Request.UserAgent); } }
    }

    /// <summary>Value of Lanravia.HttpContext.UserAgent.</summary>
    public class UserAgentInfo
    {
        // Tried in order; the first pattern found names the OS / browser, its group 1 is the version.
        static readonly string[][] OSRules =
        {
            new[] { "Windows Phone", @"Windows Phone(?: OS)? ([\d.]+)" },
            new[] { "Windows", @"Windows NT ([\d.]+)" },
            new[] { "Android", @"Android ([\d.]+)" },
            new[] { "iOS", @"(?:iPhone|CPU) OS ([\d_]+)" },
            new[] { "Mac OS X", @"Mac OS X ([\d_.]+)" },
            new[] { "Linux", @"Linux()" },
        };
        static readonly string[][] BrowserRules =
        {
            new[] { "Edge", @"Edg(?:e|A|iOS)?/([\d.]+)" },
            new[] { "Opera", @"OPR/([\d.]+)" },
            new[] { "WeChat", @"MicroMessenger/([\d.]+)" },
            new[] { "Chrome", @"(?:Chrome|CriOS)/([\d.]+)" },
            new[] { "Firefox", @"(?:Firefox|FxiOS)/([\d.]+)" },
            new[] { "Safari", @"Version/([\d.]+).*Safari/" },
            new[] { "IE", @"(?:MSIE |Trident/.*rv:)([\d.]+)" },
            new[] { "curl", @"curl/([\d.]+)" },
        };
        static readonly Dictionary<string, string> WindowsVersions = new Dictionary<string, string>
        { { "10.0", "10" }, { "6.3", "8.1" }, { "6.2", "8" }, { "6.1", "7" }, { "6.0", "Vista" }, { "5.1", "XP" } };

        public UserAgentInfo(string userAgent)
        {
            OS = Match(userAgent ?? "", OSRules);
            Browser = Match(userAgent ?? "", BrowserRules);
            string windows;
            if (OS.Name == "Windows" && WindowsVersions.TryGetValue(OS.Version, out windows)) OS.Version = windows;
            OS.Version = OS.Version.Replace('_', '.');
        }

        static NameVersion Match(string userAgent, string[][] rules)
        {
            foreach (var rule in rules)
            {
                var m = System.Text.RegularExpressions.Regex.Match(userAgent, rule[1]);
                if (m.Success) return new NameVersion { Name = rule[0], Version = m.Groups[1].Value };
            }
            return new NameVersion { Name = "Other", Version = "" };
        }

        public NameVersion OS { get; private set; }
        public NameVersion Browser { get; private set; }
        public class NameVersion { public string Name { get; internal set; } public string Version { get; internal set; } }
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
        /// <summary>The request's form fields (last value of a repeated name wins).</summary>
        public static MyDictionary<string, object> GetMyDictionary(System.Web.HttpContext context)
        {
            return ToDictionary(context.Request.Form);
        }

        /// <summary>The whole request body, read from its start, in the given encoding (the stream is left where it was).</summary>
        public static string GetPostBodyString(System.Web.HttpContext context, Encoding encoding)
        {
            var stream = context.Request.InputStream;
            var position = stream.CanSeek ? stream.Position : 0;
            if (stream.CanSeek) stream.Position = 0;
            var text = new System.IO.StreamReader(stream, encoding).ReadToEnd();
            if (stream.CanSeek) stream.Position = position;
            return text;
        }

        internal static MyDictionary<string, object> ToDictionary(System.Collections.Specialized.NameValueCollection values)
        {
            var dict = new MyDictionary<string, object>();
            foreach (string key in values.AllKeys)
            {
                if (key != null) dict[key] = values[key];
            }
            return dict;
        }
    }

    public static partial class GetHelper
    {
        /// <summary>The request's query-string values.</summary>
        public static MyDictionary<string, object> GetMyDictionary(System.Web.HttpContext context)
        {
            return PostHelper.ToDictionary(context.Request.QueryString);
        }
    }

    public class QueryIPAddressResult
    {
        public string Isp { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string City { get; set; }
    }

    /// <summary>
    /// Stands in for the host's outside IP-location service: looks IPv4 addresses up in the IP-range
    /// file ipdata.txt embedded in this assembly (lines "first-ip last-ip country region city isp", tab-separated).
    /// </summary>
    public static class IPAddressHelper
    {
        class Range { public uint First, Last; public QueryIPAddressResult Data; }

        static readonly Lazy<List<Range>> Ranges = new Lazy<List<Range>>(Load);

        static List<Range> Load()
        {
            var list = new List<Range>();
            using (var stream = typeof(IPAddressHelper).Assembly.GetManifestResourceStream("Lanravia.Host.ipdata.txt"))
            using (var reader = new System.IO.StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var f = line.Split('\t');
                    if (f.Length < 6 || line.StartsWith("#")) continue;
                    list.Add(new Range
                    {
                        First = ToNumber(f[0]).Value,
                        Last = ToNumber(f[1]).Value,
                        Data = new QueryIPAddressResult { Country = f[2], Region = f[3], City = f[4], Isp = f[5] },
                    });
                }
            }
            return list.OrderBy(r => r.First).ToList();
        }

        static uint? ToNumber(string ip)
        {
            System.Net.IPAddress address;
            if (!System.Net.IPAddress.TryParse((ip ?? "").Trim(), out address)) return null;
            if (address.IsIPv4MappedToIPv6) address = address.MapToIPv4();
            if (address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork) return null;
            var b = address.GetAddressBytes();
            return (uint)b[0] << 24 | (uint)b[1] << 16 | (uint)b[2] << 8 | b[3];
        }

        /// <summary>The place and ISP of an IPv4 address; null when it is not an IPv4 address or lies in no listed range.</summary>
        public static QueryIPAddressResult GetAddressDataFromIP(string ip)
        {
            var n = ToNumber(ip);
            if (n == null) return null;
            var ranges = Ranges.Value;
            int lo = 0, hi = ranges.Count - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (ranges[mid].Last < n) lo = mid + 1;
                else if (ranges[mid].First > n) hi = mid - 1;
                else
                {
                    var d = ranges[mid].Data;
                    return new QueryIPAddressResult { Country = d.Country, Region = d.Region, City = d.City, Isp = d.Isp };
                }
            }
            return null;
        }
    }
}
