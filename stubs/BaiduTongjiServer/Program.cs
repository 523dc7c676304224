// Stand-in for the Baidu Tongji open API (openapi.baidu.com, u.baidu.com, api.baidu.com), which can't be had here.
// Serves only what BaiduAccountService and BaiduBusinessAccountService call: the two token refreshes, getSiteList and
// getData for both account kinds, and the report methods they ask for, each computed from visits.csv (visit days are
// relative to the day the server starts) for the site, dates and metrics asked. accounts.json holds the sites and the
// credentials of one account of each kind. Listens on 127.0.0.1 at the port given as first argument.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Lanravia.BaiduTongjiServer
{
    public class Visit
    {
        public long Site;
        public DateTime Time;
        public string Visitor, Ip, Country, Province, Source, Engine, Word, Referrer, Domain;
        public string[] Urls;
        public int[] Stays;
        public int Duration, Frequency;
        public DateTime? LastTime;
        public bool IsNew => Frequency == 1;
        public List<View> Views;
    }

    public class View
    {
        public Visit Visit;
        public int Index;
        public string Url => Visit.Urls[Index];
        public bool Last => Index == Visit.Urls.Length - 1;
    }

    /// <summary>A row of a report: its visits and the page views counted in it.</summary>
    public class Group
    {
        public string Key;
        public List<Visit> Visits;
        public List<View> Views;
        public static Group OfVisits(string key, IEnumerable<Visit> visits)
        {
            var list = visits.ToList();
            return new Group { Key = key, Visits = list, Views = list.SelectMany(v => v.Views).ToList() };
        }
        public static Group OfViews(string key, IEnumerable<View> views)
        {
            var list = views.ToList();
            return new Group { Key = key, Views = list, Visits = list.Select(x => x.Visit).Distinct().ToList() };
        }
    }

    public class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: BaiduTongjiServer.exe <port>"); Environment.Exit(2); }
            new TongjiServer(AppDomain.CurrentDomain.BaseDirectory).Start(int.Parse(args[0]));
            Console.WriteLine("Baidu Tongji stand-in listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class TongjiServer
    {
        static readonly string[][] Engines =
        {
            new[] { "百度", "baidu", "www.baidu.com", "https://www.baidu.com/s?wd=" },
            new[] { "搜狗", "sogou", "www.sogou.com", "https://www.sogou.com/web?query=" },
            new[] { "360搜索", "so", "www.so.com", "https://www.so.com/s?q=" },
            new[] { "必应", "bing", "cn.bing.com", "https://cn.bing.com/search?q=" },
            new[] { "谷歌", "google", "www.google.com", "https://www.google.com/search?q=" },
        };
        static readonly Dictionary<string, string> SourceNames = new Dictionary<string, string> { { "through", "直接访问" }, { "search", "搜索引擎" }, { "link", "外部链接" } };

        readonly JObject accounts;
        readonly List<Visit> visits = new List<Visit>();

        public TongjiServer(string dataFolder)
        {
            accounts = JObject.Parse(File.ReadAllText(Path.Combine(dataFolder, "accounts.json")));
            var today = DateTime.Today;
            foreach (var line in File.ReadAllLines(Path.Combine(dataFolder, "visits.csv"), Encoding.UTF8).Skip(1))
            {
                var c = line.Split(',');
                if (c.Length < 14) continue;
                var v = new Visit
                {
                    Site = long.Parse(c[0]), Time = today.AddDays(int.Parse(c[1])) + TimeSpan.Parse(c[2], CultureInfo.InvariantCulture),
                    Visitor = c[3], Ip = c[4], Country = c[5], Province = c[6], Source = c[7], Engine = c[8], Word = c[9],
                    Domain = c[11], Duration = int.Parse(c[13])
                };
                var engine = Engines.FirstOrDefault(e => e[0] == v.Engine);
                v.Referrer = engine != null ? engine[3] + Uri.EscapeDataString(v.Word) : c[10];
                v.Urls = c[12].Split('|').Select(p => "http://" + v.Domain + p).ToArray();
                // The visit's time is split evenly over its pages; the last page takes what is left.
                int n = v.Urls.Length, each = v.Duration / n;
                v.Stays = Enumerable.Range(0, n).Select(i => i < n - 1 ? each : v.Duration - each * (n - 1)).ToArray();
                v.Views = Enumerable.Range(0, n).Select(i => new View { Visit = v, Index = i }).ToList();
                visits.Add(v);
            }
            foreach (var byVisitor in visits.GroupBy(v => v.Site + "/" + v.Visitor))
            {
                Visit previous = null;
                foreach (var v in byVisitor.OrderBy(v => v.Time))
                {
                    v.Frequency = (previous?.Frequency ?? 0) + 1;
                    v.LastTime = previous?.Time;
                    previous = v;
                }
            }
        }

        public void Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true }.Start();
        }

        void Serve(HttpListenerContext context)
        {
            int status = 200;
            object answer;
            try
            {
                var query = context.Request.QueryString;
                var q = query.AllKeys.Where(k => k != null).ToDictionary(k => k, k => query[k]);
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/oauth/2.0/token": answer = AccountRefresh(q, out status); break;
                    case "/oauth/refreshToken": answer = BusinessRefresh(q); break;
                    case "/rest/2.0/tongji/config/getSiteList":
                        answer = !AccountToken(Get(q, "access_token")) ? AccountError(110, "Access token invalid or no longer valid") : new { list = Sites() };
                        break;
                    case "/rest/2.0/tongji/report/getData":
                        if (!AccountToken(Get(q, "access_token"))) { answer = AccountError(110, "Access token invalid or no longer valid"); break; }
                        try { answer = new { result = Report(q) }; }
                        catch (ArgumentException e) { answer = AccountError(2, e.Message); }
                        break;
                    case "/json/tongji/v1/ReportService/getSiteList":
                    case "/json/tongji/v1/ReportService/getData":
                        answer = Business(context.Request.Url.AbsolutePath.EndsWith("getData"), body);
                        break;
                    default: status = 404; answer = AccountError(404, "Unknown address"); break;
                }
            }
            catch (Exception e)
            {
                status = 500;
                answer = AccountError(500, e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json;charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string Get(Dictionary<string, string> q, string key) { return q.TryGetValue(key, out var v) ? v ?? "" : ""; }
        static object AccountError(int code, string message) { return new { error_code = code, error_msg = message }; }

        #region tokens
        // Issued tokens carry a serial number and a signature made with the account's secret, so every copy of the server
        // accepts them, also after a restart: "<kind>-<purpose>-<serial>-<signature>".
        static string Sign(string secret, string kind, string purpose, int serial)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(secret + "|" + kind + "|" + purpose + "|" + serial)).Take(10).Select(b => b.ToString("x2")));
        }
        static string Issue(string secret, string kind, string purpose, int serial) { return kind + "-" + purpose + "-" + serial + "-" + Sign(secret, kind, purpose, serial); }

        /// <summary>The serial of a token: 0 for the account's configured token, the issued serial, or -1 when unknown.</summary>
        static int Serial(string token, string configured, string secret, string kind, string purpose)
        {
            if (string.IsNullOrEmpty(token)) return -1;
            if (token == configured) return 0;
            var p = token.Split('-');
            // Only the signature and serial are checked, so tokens never expire here: the
            // configured token and every token issued earlier keep working after a refresh, and
            // the 2592000-second lifetime returned at refresh is never enforced, while an OAuth
            // 2.0 server, which the account refresh follows, refuses an access token once its
            // expires_in lifetime has passed.
            return p.Length == 4 && int.TryParse(p[2], out var n) && token == Issue(secret, kind, purpose, n) ? n : -1;
        }

        bool AccountToken(string token)
        {
            var a = accounts["account"];
            return Serial(token, (string)a["access_token"], (string)a["client_secret"], "acc", "access") >= 0;
        }

        object AccountRefresh(Dictionary<string, string> q, out int status)
        {
            var a = accounts["account"];
            string secret = (string)a["client_secret"];
            status = 400;
            if (Get(q, "grant_type") != "refresh_token") return new { error = "unsupported_grant_type", error_description = "The authorization grant type is not supported" };
            if (Get(q, "client_id") != (string)a["client_id"] || Get(q, "client_secret") != secret) { status = 401; return new { error = "invalid_client", error_description = "unknown client id or secret" }; }
            int n = Serial(Get(q, "refresh_token"), (string)a["refresh_token"], secret, "acc", "refresh");
            if (n < 0) return new { error = "expired_token", error_description = "refresh token has been used or is invalid" };
            status = 200;
            return new { expires_in = 2592000, refresh_token = Issue(secret, "acc", "refresh", n + 1), access_token = Issue(secret, "acc", "access", n + 1) };
        }

        object BusinessRefresh(Dictionary<string, string> q)
        {
            var b = accounts["business"];
            string secret = (string)b["secretKey"];
            if (Get(q, "appId") != (string)b["appId"] || Get(q, "secretKey") != secret || Get(q, "userId") != (string)b["userId"])
                return new { code = 401, message = "appId, secretKey or userId is not valid", data = (object)null };
            int n = Serial(Get(q, "refreshToken"), (string)b["refreshToken"], secret, "biz", "refresh");
            if (n < 0) return new { code = 402, message = "refreshToken is not valid", data = (object)null };
            return new
            {
                code = 0, message = "success",
                data = new { accessToken = Issue(secret, "biz", "access", n + 1), refreshToken = Issue(secret, "biz", "refresh", n + 1), expiresIn = 2592000 }
            };
        }

        object Business(bool getData, string body)
        {
            var b = accounts["business"];
            JObject request;
            try { request = JObject.Parse(body); } catch { return BusinessError("request body is not JSON"); }
            var header = request["header"] as JObject;
            if ((string)header?["userName"] != (string)b["userName"]
                || Serial((string)header?["accessToken"], (string)b["accessToken"], (string)b["secretKey"], "biz", "access") < 0)
                return BusinessError("userName or accessToken is not valid");
            object data;
            if (!getData) data = new { list = Sites() };
            else
            {
                var q = (request["body"] as JObject)?.Properties().ToDictionary(p => p.Name, p => (string)p.Value) ?? new Dictionary<string, string>();
                try { data = new { result = Report(q) }; }
                catch (ArgumentException e) { return BusinessError(e.Message); }
            }
            return new { header = new { status = 0, err_msg = "" }, body = new { data = new[] { data } } };
        }

        static object BusinessError(string message)
        {
            return new { header = new { status = 3, err_msg = message } };
        }
        #endregion

        JToken Sites() { return accounts["sites"]; }

        #region reports
        object Report(Dictionary<string, string> q)
        {
            long.TryParse(Get(q, "site_id"), out var site);
            if (!Sites().Any(s => (long)s["site_id"] == site)) throw new ArgumentException("site_id is not valid");
            var method = Get(q, "method");
            var metrics = Get(q, "metrics").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(m => m.Trim()).ToList();
            int.TryParse(Get(q, "start_index"), out var start);
            int max = int.TryParse(Get(q, "max_results"), out var m2) && m2 > 0 ? m2 : 20;
            var now = DateTime.Now;
            var ofSite = visits.Where(v => v.Site == site && v.Time <= now).ToList();
            if (method == "trend/latest/a") return Latest(ofSite.Where(v => v.Time > now.AddDays(-1)), metrics, start, max);

            DateTime from = Day(Get(q, "start_date"), "start_date"), to = Day(Get(q, "end_date"), "end_date");
            if (to < from) throw new ArgumentException("end_date is before start_date");
            var range = ofSite.Where(v => v.Time.Date >= from && v.Time.Date <= to).ToList();
            var china = range.Where(v => v.Country == "中国").ToList();
            var views = range.SelectMany(v => v.Views).ToList();
            // A list report of the visits in list grouped by key, or of all page views grouped by key.
            Func<List<Visit>, Func<Visit, string>, string, Func<Group, object>, object> visitTable = (list, key, title, dimension) =>
                Table(Sorted(ByVisits(list, key), metrics), Group.OfVisits("", list), title, dimension, metrics, start, max);
            Func<Func<View, string>, string, Func<Group, object>, object> viewTable = (key, title, dimension) =>
                Table(Sorted(ByViews(views, key), metrics), Group.OfViews("", views), title, dimension, metrics, start, max);
            switch (method)
            {
                case "overview/getTimeTrendRpt":
                    return Simple(Trend(range, from, to, "day"), Group.OfVisits("", range), "simple_date_title", metrics);
                case "overview/getDistrictRpt":
                    return Simple(Sorted(ByVisits(china, v => v.Province), metrics), Group.OfVisits("", china), "simple_district_title", metrics);
                case "overview/getCommonTrackRpt":
                    return CommonTrack(range, metrics);
                case "trend/time/a":
                    return Table(Trend(range, from, to, Get(q, "gran")), Group.OfVisits("", range), "simple_date_title", g => g.Key, metrics, start, max);
                case "source/all/a":
                    return visitTable(range, v => v.Source, "source_type_title", g => new { name = SourceNames[g.Key], source = g.Key });
                case "source/engine/a":
                    return visitTable(range.Where(v => v.Source == "search").ToList(), v => v.Engine, "source_engine_title", g =>
                    {
                        var e = Engines.First(x => x[0] == g.Key);
                        return new { name = e[0], source = e[1], url = e[2], engineId = Array.IndexOf(Engines, e) + 1 };
                    });
                case "source/searchword/a":
                    return visitTable(range.Where(v => v.Word != "").ToList(), v => v.Word, "source_searchword_title",
                        g => new { name = g.Key, gbkName = Gbk(g.Key), encodeName = Uri.EscapeDataString(g.Key), keywordId = Id(v => v.Word, g.Key) });
                case "source/link/a":
                    return visitTable(range.Where(v => v.Source == "link").ToList(), v => Host(v.Referrer), "source_link_title",
                        g => new { name = g.Key, domainId = Id(v => v.Source == "link" ? Host(v.Referrer) : "", g.Key) });
                case "visit/toppage/a":
                    return viewTable(x => x.Url, "visit_page_title", g => new { name = g.Key, pageId = Id(null, g.Key) });
                case "visit/landingpage/a":
                    return visitTable(range, v => v.Urls[0], "visit_page_title", g => new { name = g.Key, pageId = Id(null, g.Key) });
                case "visit/topdomain/a":
                    return viewTable(x => Host(x.Url), "visit_domain_title", g => new { name = g.Key, domainId = Id(v => v.Domain, g.Key) });
                case "visit/district/a":
                    return visitTable(china, v => v.Province, "visit_district_title", g => new { name = g.Key, area = "中国" });
                case "visit/world/a":
                    return visitTable(range, v => v.Country, "visit_district_title", g => new { name = g.Key, countryId = Id(v => v.Country, g.Key) });
                default:
                    throw new ArgumentException("method is not valid");
            }
        }

        static IEnumerable<Group> ByVisits(IEnumerable<Visit> visits, Func<Visit, string> key) { return visits.GroupBy(key).Select(g => Group.OfVisits(g.Key, g)); }
        static IEnumerable<Group> ByViews(IEnumerable<View> views, Func<View, string> key) { return views.GroupBy(key).Select(g => Group.OfViews(g.Key, g)); }

        static DateTime Day(string text, string name)
        {
            if (!DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) throw new ArgumentException(name + " is not valid");
            return d;
        }
        static IEnumerable<DateTime> Days(DateTime from, DateTime to) { for (var d = from; d <= to; d = d.AddDays(1)) yield return d; }
        /// <summary>Rows with the most of the first metric asked first (page views when it is no number).</summary>
        static List<Group> Sorted(IEnumerable<Group> groups, List<string> metrics)
        {
            var list = groups.ToList();
            var total = Group.OfViews("", list.SelectMany(g => g.Views));
            Func<Group, double> order = g => Metric(metrics.FirstOrDefault() ?? "", g, total) is IConvertible n && !(n is string) ? n.ToDouble(null) : g.Views.Count;
            return list.OrderByDescending(order).ThenBy(g => g.Key, StringComparer.Ordinal).ToList();
        }
        static string Host(string url) { return Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.Host : url; }
        static string Fmt(DateTime d) { return d.ToString("yyyy/MM/dd"); }

        /// <summary>A stable id: the position of the value among all values of the data file (all page URLs when key is null).</summary>
        int Id(Func<Visit, string> key, string value)
        {
            var values = (key == null ? visits.SelectMany(v => v.Urls) : visits.Select(key)).Where(s => s != "").Distinct().OrderBy(s => s, StringComparer.Ordinal).ToList();
            return values.IndexOf(value) + 1;
        }

        static string Gbk(string text)
        {
            try { return string.Concat(Encoding.GetEncoding(936).GetBytes(text).Select(b => b < 128 && char.IsLetterOrDigit((char)b) ? ((char)b).ToString() : "%" + b.ToString("X2"))); }
            catch { return ""; }
        }

        static List<Group> Trend(List<Visit> range, DateTime from, DateTime to, string gran)
        {
            switch (string.IsNullOrEmpty(gran) ? "day" : gran)
            {
                case "hour":
                    return Enumerable.Range(0, 24).Select(h => Group.OfVisits(h.ToString("00") + ":00 - " + h.ToString("00") + ":59", range.Where(v => v.Time.Hour == h))).ToList();
                case "day":
                    return Days(from, to).Select(d => Group.OfVisits(Fmt(d), range.Where(v => v.Time.Date == d))).ToList();
                case "week":
                case "month":
                    var groups = new List<Group>();
                    for (var d = from; d <= to;)
                    {
                        var next = gran == "week" ? d.AddDays(7 - ((int)d.DayOfWeek + 6) % 7) : new DateTime(d.Year, d.Month, 1).AddMonths(1);
                        var last = next.AddDays(-1) < to ? next.AddDays(-1) : to;
                        var s = d;
                        groups.Add(Group.OfVisits(Fmt(s) + " - " + Fmt(last), range.Where(v => v.Time.Date >= s && v.Time.Date <= last)));
                        d = next;
                    }
                    return groups;
                default:
                    throw new ArgumentException("gran is not valid");
            }
        }

        static double Pct(int part, int whole) { return whole == 0 ? 0 : Math.Round(part * 100.0 / whole, 2); }

        /// <summary>One metric of a row; ratios are percentages of the report's total, times are seconds.</summary>
        static object Metric(string name, Group g, Group total)
        {
            int pv = g.Views.Count, visitCount = g.Visits.Count;
            int visitors = g.Visits.Select(v => v.Visitor).Distinct().Count();
            int newVisitors = g.Visits.Where(v => v.IsNew).Select(v => v.Visitor).Distinct().Count();
            switch (name)
            {
                case "pv_count": return pv;
                case "pv_ratio": case "ratio": return Pct(pv, total.Views.Count);
                case "visit_count": return visitCount;
                case "visitor_count": return visitors;
                case "new_visitor_count": return newVisitors;
                case "new_visitor_ratio": return Pct(newVisitors, visitors);
                case "ip_count": return g.Visits.Select(v => v.Ip).Distinct().Count();
                case "bounce_ratio": case "session_bounce_ratio": return Pct(g.Visits.Count(v => v.Urls.Length == 1), visitCount);
                case "avg_visit_time": return visitCount == 0 ? 0 : (int)Math.Round(g.Visits.Sum(v => v.Duration) / (double)visitCount);
                case "avg_visit_pages": return visitCount == 0 ? 0 : Math.Round(pv / (double)visitCount, 2);
                // In this stub, conversion counts and ratios are always 0, while Baidu Tongji
                // counts conversions toward the goals set up for a site.
                case "trans_count": case "trans_ratio": return 0;
                case "visit1_count": return g.Views.Count(x => x.Index == 0);
                case "outward_count": return g.Views.Count(x => !x.Last);
                case "exit_count": return g.Views.Count(x => x.Last);
                case "exit_ratio": return Pct(g.Views.Count(x => x.Last), pv);
                case "average_stay_time": return pv == 0 ? 0 : (int)Math.Round(g.Views.Average(x => x.Visit.Stays[x.Index]));
                case "out_pv_count": return g.Visits.Sum(v => v.Urls.Length - 1);
                default: return "--";
            }
        }

        static List<object> Values(List<string> metrics, Group g, Group total) { return metrics.Select(m => Metric(m, g, total)).ToList(); }

        /// <summary>The list-report shape: total, offset, fields (dimension first), items [dimensions, values], pageSum and sum.</summary>
        static object Table(List<Group> rows, Group total, string title, Func<Group, object> dimension, List<string> metrics, int start, int max)
        {
            var page = rows.Skip(start).Take(max).ToList();
            var pageTotal = new Group { Visits = page.SelectMany(g => g.Visits).Distinct().ToList(), Views = page.SelectMany(g => g.Views).Distinct().ToList() };
            return new
            {
                total = rows.Count, offset = start,
                fields = new[] { title }.Concat(metrics),
                items = new object[] { page.Select(g => new[] { dimension(g) }), page.Select(g => Values(metrics, g, total)) },
                pageSum = new[] { Values(metrics, pageTotal, total) },
                sum = new[] { Values(metrics, total, total) }
            };
        }

        static object Simple(List<Group> rows, Group total, string title, List<string> metrics)
        {
            metrics = metrics.Where(m => m != title).ToList();
            return new
            {
                fields = new[] { title }.Concat(metrics),
                items = new object[] { rows.Select(g => new[] { g.Key }), rows.Select(g => Values(metrics, g, total)) }
            };
        }

        static object CommonTrack(List<Visit> range, List<string> metrics)
        {
            var all = Group.OfVisits("", range);
            Func<string, IEnumerable<Group>, object> top = (title, groups) => new
            {
                fields = new[] { title }.Concat(metrics),
                items = Sorted(groups, metrics).Take(10).Select(g => new object[] { g.Key }.Concat(Values(metrics, g, all)))
            };
            Func<bool, object> visitType = isNew =>
            {
                var g = Group.OfVisits("", range.Where(v => v.IsNew == isNew));
                int visitors = g.Visits.Select(v => v.Visitor).Distinct().Count();
                int both = range.Where(v => v.IsNew).Select(v => v.Visitor).Distinct().Count() + range.Where(v => !v.IsNew).Select(v => v.Visitor).Distinct().Count();
                return new
                {
                    pv_count = g.Views.Count + "", visitor_count = visitors + "", bounce_ratio = Metric("bounce_ratio", g, all) + "",
                    avg_visit_time = Metric("avg_visit_time", g, all) + "", avg_visit_pages = Metric("avg_visit_pages", g, all) + "", ratio = Pct(visitors, both) + ""
                };
            };
            return new
            {
                sourceSite = top("simple_link_title", ByVisits(range, v => v.Source == "through" ? SourceNames["through"] : Host(v.Referrer))),
                word = top("simple_searchword_title", ByVisits(range.Where(v => v.Word != ""), v => v.Word)),
                landingPage = top("simple_landingpage_title", ByVisits(range, v => v.Urls[0])),
                visitPage = top("simple_visitpage_title", ByViews(range.SelectMany(v => v.Views), x => x.Url)),
                visitType = new { newVisitor = visitType(true), oldVisitor = visitType(false) }
            };
        }

        /// <summary>Visits of the last 24 hours, newest first, with each visitor's detail.</summary>
        object Latest(IEnumerable<Visit> recent, List<string> metrics, int start, int max)
        {
            var list = recent.OrderByDescending(v => v.Time).ToList();
            var page = list.Skip(start).Take(max).ToList();
            Func<Visit, object> from = v => new
            {
                fromType = SourceNames[v.Source],
                tip = v.Source == "search" ? v.Engine + " / " + v.Word : v.Source == "link" ? Host(v.Referrer) : "",
                url = v.Referrer
            };
            Func<Visit, string, object> cell = (v, m) =>
            {
                switch (m)
                {
                    case "area": return v.Country == "中国" ? v.Province : v.Country;
                    case "source": return from(v);
                    case "access_page": return v.Urls[0];
                    case "searchword": return v.Word;
                    case "visitorId": return v.Visitor;
                    case "ip": return v.Ip;
                    case "visit_time": return v.Duration;
                    case "visit_pages": return v.Urls.Length;
                    case "start_time": return v.Time.ToString("yyyy/MM/dd HH:mm:ss");
                    default: return "--";
                }
            };
            return new
            {
                total = list.Count,
                fields = new[] { "visitor_title" }.Concat(metrics),
                items = new object[]
                {
                    page.Select(v => new[] { new { detail = new
                    {
                        visitorType = v.IsNew ? "新访客" : "老访客", visitorFrequency = v.Frequency + "",
                        lastVisitTime = v.LastTime?.ToString("yyyy/MM/dd HH:mm:ss") ?? "", fromType = from(v), from_word = v.Word,
                        accessPage = v.Urls[0], endPage = v.Urls[v.Urls.Length - 1],
                        paths = v.Views.Select(x => new[] { v.Time.AddSeconds(v.Stays.Take(x.Index).Sum()).ToString("HH:mm:ss"), v.Stays[x.Index] + "", x.Url })
                    } } }),
                    page.Select(v => metrics.Select(m => cell(v, m)))
                }
            };
        }
        #endregion
    }
}
