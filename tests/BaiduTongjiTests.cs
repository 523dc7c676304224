/*
 * Drives the Baidu Tongji report helper and the API controller against a local HTTP server on a
 * free port, and checks the figures for one site over the seven days ending yesterday. Settings is
 * the shared entry point. It starts the server once per process, writes the account row for a mode
 * and token, and then calls the cache and service resets. Reports are reached directly, by
 * reflection on their names, or through the controller. Results are compared as JSON paths, as
 * joined strings or by serialising every call, and the last test feeds hand-written responses to
 * the non-public ConvertData overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Lanravia.BaiduTongjiServer;
using Lanravia.Controllers;
using Lanravia.DAL;
using Lanravia.Enum;
using Lanravia.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    /// <summary>
    /// Baidu Tongji report calls through BaiduTongjiHelper against the Baidu Tongji stand-in, started here on a free port
    /// (tests/App.config sends the Baidu hosts to http://127.0.0.1:%BAIDU_PORT%). Figures are those of
    /// stubs/BaiduTongjiServer/visits.csv for site 16847001 over the seven days before today.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class BaiduTongjiTests
    {
        /// <summary>
        /// Lock for the start check below, so that two concurrent callers cannot both start a
        /// server.
        /// </summary>
        static readonly object gate = new object();
        /// <summary>
        /// Set once the server is listening and BAIDU_PORT is exported, and never reset, so the
        /// server lives for the rest of the process.
        /// </summary>
        static bool started;
        /// <summary>
        /// From and To bound seven whole days, from seven days ago to yesterday inclusive, and both
        /// are read from DateTime.Today at each use.
        /// </summary>
        static DateTime From => DateTime.Today.AddDays(-7);
        static DateTime To => DateTime.Today.AddDays(-1);

        /// <summary>
        /// Saves one account mode for a test; siteId defaults to the site whose figures the tests
        /// check, and the developer-mode test passes an empty one to check which site gets adopted.
        /// </summary>
        static void Settings(BaiduTongjiAccountMode mode, string accessToken, string siteId = "16847001")
        {
            lock (gate)
            {
                if (!started)
                {
                    // Port 0 lets the OS choose a free port, and the listener is stopped at once
                    // so that the server can bind that port.
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    // The server reads from the test output folder, and the port is published in
                    // BAIDU_PORT only after it has started.
                    new TongjiServer(AppDomain.CurrentDomain.BaseDirectory).Start(port);
                    Environment.SetEnvironmentVariable("BAIDU_PORT", port.ToString());
                    started = true;
                }
            }
            // business is true for exactly the two modes compared here, and every other mode,
            // including 未设置, gets the second value of each pair below.
            bool business = mode == BaiduTongjiAccountMode.百度商业账号30天手动更新Token || mode == BaiduTongjiAccountMode.百度商业账号开发者;
            // Reuses the first stored config row when there is one, so repeated calls overwrite a
            // single row, and ID 0 marks a new row that has to be inserted.
            var c = VisitAnalyticsConfigManager.GetModelbyAsc() ?? new VisitAnalyticsConfig();
            c.BaiduAccountMode = mode;
            c.AccessToken = accessToken;
            c.SiteID = siteId;
            c.Username = business ? "demo-business" : "";
            c.UserId = business ? "27182818" : "";
            c.AppId = business ? "demo-biz-app" : "demo-app-key";
            c.SecretKey = business ? "demo-biz-secret" : "demo-app-secret";
            c.RefreshToken = business ? "demo-biz-refresh-token" : "demo-refresh-token";
            if (c.ID == 0) VisitAnalyticsConfigServices.Insert(c);
            else VisitAnalyticsConfigServices.Update(c);
            // Both resets run after the row is saved; the business comparison test switches modes
            // in the middle of a test and relies on them.
            CacheHelper.RemoveStart("VisitAnalyticsConfig");
            BaiduTongjiHelper.ResetBaiduTongjiService();
        }

        /// <summary>
        /// The plain account mode with a token that the report tests expect to be answered with
        /// real figures.
        /// </summary>
        static void Account() { Settings(BaiduTongjiAccountMode.百度账号30天手动更新Token, "demo-access-token"); }

        [Fact]
        public void EveryCallAnswers10001WhileTheAccountIsUnset()
        {
            Settings(BaiduTongjiAccountMode.未设置, "");
            var controller = new Analytics_ApiManagerController();
            // GetMethods returns public methods, inherited ones included, and the name filter must
            // find exactly 15, so adding or renaming a BaiduTongji action changes this count.
            var calls = typeof(Analytics_ApiManagerController).GetMethods().Where(m => m.Name.StartsWith("BaiduTongji")).ToList();
            Assert.Equal(15, calls.Count);
            foreach (var call in calls)
            {
                // Each long parameter gets 1 and any other parameter gets a new instance from its
                // parameterless constructor, since only the result code is read.
                var args = call.GetParameters().Select(p => p.ParameterType == typeof(long) ? (object)1L : Activator.CreateInstance(p.ParameterType)).ToArray();
                Assert.Equal(10001, ((ResultModel)call.Invoke(controller, args)).code);
            }
        }

        [Fact]
        public void SiteList()
        {
            Account();
            var result = new Analytics_ApiManagerController().BaiduTongjiSiteList(1);
            Assert.Equal(10002, result.code);
            // content is re-read as JSON so that its count and array entries can be reached by
            // name, whatever its CLR type.
            var content = JObject.FromObject(result.content);
            Assert.Equal(2, (int)content["count"]);
            Assert.Equal("16847001 www.example.com", content["array"][0]["site_id"] + " " + content["array"][0]["domain"]);
        }

        [Fact]
        public void OverviewTrend()
        {
            Account();
            var rows = BaiduTongjiHelper.GetSiteOverviewTrend(From, To);
            // Seven rows, one per day in date order, whose pageviews add up to 177:
            // 28+27+14+20+27+34+27.
            Assert.Equal(new[] { "28", "27", "14", "20", "27", "34", "27" }, rows.Select(r => r.pv_count));
            Assert.Equal(Enumerable.Range(0, 7).Select(i => From.AddDays(i)), rows.Select(r => r.Date));
            // The first day's visitor, IP, bounce ratio, average visit time and conversion
            // figures, joined with spaces.
            Assert.Equal("11 11 27.27 136 0", string.Join(" ", rows[0].visitor_count, rows[0].ip_count, rows[0].bounce_ratio, rows[0].avg_visit_time, rows[0].trans_count));
        }

        [Fact]
        public void OverviewRegion()
        {
            Account();
            var rows = BaiduTongjiHelper.GetSiteOverviewRegion(From, To);
            Assert.Equal(10, rows.Count);
            // Ratio 28.3 is 45 of the 159 pageviews that have a known region (45/159 = 28.30%).
            Assert.Equal("广东 45 28.3", rows[0].simple_district_title + " " + rows[0].pv_count + " " + rows[0].ratio);
        }

        /// <summary>Each report of a date range once through the account service: the values at the paths of its result.</summary>
        [Theory]
        [InlineData("GetSiteOverviewSource", "sourceSite[0].title sourceSite[0].pv_count sourceSite[0].ratio word[0].title word[0].pv_count landingPage[0].title landingPage[0].pv_count visitPage[0].title visitPage[0].pv_count visitType.newVisitor.visitor_count visitType.oldVisitor.visitor_count",
            "直接访问 53 29.94 百度统计 16 http://www.example.com/contact 24 http://www.example.com/products/shop 20 3 56")]
        [InlineData("GetAllSources", "list[0].source_type_title list[0].source_type_source list[0].pv_count list[0].pv_ratio list[0].visit_count sum.pv_count sum.visit_count sum.visitor_count sum.bounce_ratio sum.avg_visit_time sum.avg_visit_pages total",
            "搜索引擎 search 83 46.89 37 177 73 56 26.03 116 2.42 3")]
        [InlineData("GetSearchEngines", "list[0].source_engine_title list[0].source_engine_url list[0].pv_count list[0].pv_ratio list[0].visit_count total sum.pv_count", "百度 www.baidu.com 43 51.81 18 5 83")]
        [InlineData("GetSearchKeywords", "list[0].visit_district_name list[0].visit_district_encodeName list[0].pv_count list[0].visit_count total sum.pv_count", "百度统计 %E7%99%BE%E5%BA%A6%E7%BB%9F%E8%AE%A1 16 7 10 83")]
        [InlineData("GetExternalLinks", "list[0].source_link_title list[0].pv_count list[0].pv_ratio total sum.pv_count", "www.example-partner.cn 18 43.9 4 41")]
        [InlineData("GetVisitedPages", "list[0].visit_page_url list[0].pv_count list[0].visitor_count list[0].visit1_count list[0].outward_count list[0].exit_count list[0].average_stay_time list[0].exit_ratio total sum.pv_count sum.visit1_count",
            "http://www.example.com/products/shop 20 16 6 12 8 52 40 14 177 73")]
        [InlineData("GetEntryPages", "list[0].visit_page_url list[0].visit_count list[0].bounce_ratio list[0].out_pv_count sum.visit_count sum.out_pv_count", "http://www.example.com/news/2026-analytics 9 33.33 14 73 104")]
        [InlineData("GetVisitedDomains", "list[0].visit_domain list[0].pv_count list[0].pv_ratio list[0].visit_count list[0].session_bounce_ratio list[0].avg_visit_pages list[0].average_stay_time total sum.pv_count",
            "www.example.com 130 73.45 51 23.53 2.55 49 2 177")]
        [InlineData("GetRegionByProvince", "list[0].visit_district_title list[0].pv_count list[0].pv_ratio list[0].visit_count total sum.pv_count", "广东 45 28.3 19 10 159")]
        [InlineData("GetRegionByCountry", "list[0].visit_district_title list[0].pv_count list[0].pv_ratio total sum.pv_count", "中国 159 89.83 5 177")]
        public void Report(string report, string paths, string expected)
        {
            // The expected figures agree with each other: in the GetAllSources case, 83 of 177
            // pageviews is 46.89 percent, and 177 pages over 73 visits gives the 2.42 average.
            Account();
            // The helper method is found by name and invoked statically with (From, To), and its
            // result becomes a JToken so that nested paths can be queried.
            var result = JToken.FromObject(typeof(BaiduTongjiHelper).GetMethod(report).Invoke(null, new object[] { From, To }));
            // SelectToken with errorWhenNoMatch true throws on a missing path instead of returning
            // null; values are joined with single spaces, so no expected value may itself contain
            // a space.
            Assert.Equal(expected, string.Join(" ", paths.Split(' ').Select(p => (string)result.SelectToken(p, true))));
        }

        [Fact]
        public void TrendAnalysisByWeek()
        {
            Account();
            var r = BaiduTongjiHelper.GetTrendAnalysis(From, To, BaiduTongjiTrendTimeGran.week);
            // Groups the days by the Monday of their week, since ((int)DayOfWeek + 6) % 7 is the
            // number of days since Monday (0 for Monday, 6 for Sunday). If From is a Thursday,
            // Thursday to Sunday form one week and Monday to Wednesday the next, each titled by
            // its first and last day.
            var weeks = Enumerable.Range(0, 7).Select(i => From.AddDays(i)).GroupBy(d => d.AddDays(-(((int)d.DayOfWeek + 6) % 7)))
                .Select(g => g.First().ToString("yyyy/MM/dd") + " - " + g.Last().ToString("yyyy/MM/dd"));
            Assert.Equal(weeks, r.list.Select(x => x.simple_date_title));
            // Splitting into weeks must not lose pageviews, so the weeks sum to the same 177 as
            // the daily trend.
            Assert.Equal(177, r.list.Sum(x => int.Parse(x.pv_count)));
            // income has no figure and comes back as the text --.
            Assert.Equal("177 73 56 --", string.Join(" ", r.sum.pv_count, r.sum.visit_count, r.sum.visitor_count, r.sum.income));
        }

        [Fact]
        public void RealTimeVisitorsOfTheLastDay()
        {
            Account();
            var r = BaiduTongjiHelper.GetRealTimeVisitors();
            Assert.True(r.total > 0);
            Assert.Equal(r.total, r.list.Count);
            var times = r.list.Select(x => DateTime.Parse(x.start_time)).ToList();
            // Start times must be listed newest first, and all must fall within the last 24 hours.
            Assert.Equal(times.OrderByDescending(t => t), times);
            Assert.True(times.Last() > DateTime.Now.AddDays(-1) && times.First() <= DateTime.Now);
            foreach (var x in r.list)
            {
                // Each visitor's detail lists one path per visited page, starting with its access
                // page, and repeats the visitor's source type.
                Assert.Equal(int.Parse(x.visit_pages), x.detail.paths.Count);
                Assert.Equal(x.access_page, x.detail.paths[0].path);
                Assert.Equal(x.source.fromType, x.detail.fromType.fromType);
            }
        }

        static List<string> AllCalls()
        {
            // Runs all 15 helper calls in a fixed order and serialises each result to JSON, so
            // that two runs compare as lists of strings; index 4 is the week trend.
            return new List<object>
            {
                BaiduTongjiHelper.GetSiteList(), BaiduTongjiHelper.GetSiteOverviewTrend(From, To), BaiduTongjiHelper.GetSiteOverviewRegion(From, To),
                BaiduTongjiHelper.GetSiteOverviewSource(From, To), BaiduTongjiHelper.GetTrendAnalysis(From, To, BaiduTongjiTrendTimeGran.week),
                BaiduTongjiHelper.GetRealTimeVisitors(), BaiduTongjiHelper.GetAllSources(From, To), BaiduTongjiHelper.GetSearchEngines(From, To),
                BaiduTongjiHelper.GetSearchKeywords(From, To), BaiduTongjiHelper.GetExternalLinks(From, To), BaiduTongjiHelper.GetVisitedPages(From, To),
                BaiduTongjiHelper.GetEntryPages(From, To), BaiduTongjiHelper.GetVisitedDomains(From, To), BaiduTongjiHelper.GetRegionByProvince(From, To),
                BaiduTongjiHelper.GetRegionByCountry(From, To)
            }.Select(JsonConvert.SerializeObject).ToList();
        }

        [Fact]
        public void BusinessAccountAnswersTheSameFiguresAsTheAccount()
        {
            Account();
            var expected = AllCalls();
            // Guards against comparing two empty runs: the account run must hold the real week
            // total before the business mode is tried.
            Assert.Contains("\"pv_count\":\"177\"", expected[4]);
            Settings(BaiduTongjiAccountMode.百度商业账号30天手动更新Token, "demo-biz-access-token");
            Assert.Equal(expected, AllCalls());
        }

        [Theory]
        [InlineData(BaiduTongjiAccountMode.百度账号30天手动更新Token)]
        [InlineData(BaiduTongjiAccountMode.百度商业账号30天手动更新Token)]
        public void UnknownTokenGivesEmptyResults(BaiduTongjiAccountMode mode)
        {
            // An unknown token still yields values of the usual types, namely null for the site
            // list and empty lists and zero totals elsewhere, and the stored token is left as
            // given.
            Settings(mode, "no-such-token");
            Assert.Null(BaiduTongjiHelper.GetSiteList());
            Assert.Empty(BaiduTongjiHelper.GetSiteOverviewTrend(From, To));
            Assert.Equal(0, BaiduTongjiHelper.GetAllSources(From, To).total);
            Assert.Equal("no-such-token", VisitAnalyticsConfigManager.GetModelbyAsc().AccessToken);
        }

        [Theory]
        [InlineData(BaiduTongjiAccountMode.百度账号开发者, "acc-")]
        [InlineData(BaiduTongjiAccountMode.百度商业账号开发者, "biz-")]
        public void DeveloperModesRefreshTheTokenAndAdoptTheFirstSite(BaiduTongjiAccountMode mode, string prefix)
        {
            // With an empty token and site id, the test checks that the site list call stored a
            // new token pair and took the first listed site.
            Settings(mode, "", "");
            Assert.Equal(2, BaiduTongjiHelper.GetSiteList().Count);
            var saved = VisitAnalyticsConfigManager.GetModelbyAsc();
            // Each mode's token pair carries its own prefix, so the stored row shows which of the
            // two refresh paths ran.
            Assert.StartsWith(prefix + "access-1-", saved.AccessToken);
            Assert.StartsWith(prefix + "refresh-1-", saved.RefreshToken);
            Assert.Equal("16847001", saved.SiteID);
            Assert.True(BaiduTongjiHelper.ExpiresTime > DateTime.Now.AddDays(29));
            Assert.Equal(10, BaiduTongjiHelper.GetRegionByProvince(From, To).total);
            // A later report call leaves the stored token unchanged.
            Assert.Equal(saved.AccessToken, VisitAnalyticsConfigManager.GetModelbyAsc().AccessToken);
        }

        static T Convert<T>(object result)
        {
            // Selects the non-public static ConvertData overload whose single parameter has
            // exactly the runtime type of result.
            var method = typeof(IBaiduTongjiService).GetMethod("ConvertData", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { result.GetType() }, null);
            return (T)method.Invoke(null, new[] { result });
        }

        [Fact]
        public void ConvertDataSkipsEmptyRowsKeepingAlignmentAndFindsFieldsByName()
        {
            // items[0] holds each record's dimension row and items[1] its metric row, aligned by
            // index. The empty second dimension row drops the metric row [6,60] with it. Metrics
            // are matched to fields by name, so 5 becomes visitor_count and 50 becomes pv_count.
            var trend = Convert<List<BaiduTongjiResponse.ReturnOverviewModel>>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetOverviewModel>(
                "{fields:['simple_date_title','visitor_count','pv_count'],items:[[['2026/12/01'],[],['2026/12/03']],[[5,50],[6,60],[7,70]]]}"));
            Assert.Equal(new[] { "2026/12/01 50 5", "2026/12/03 70 7" }, trend.Select(r => r.Date.ToString("yyyy/MM/dd") + " " + r.pv_count + " " + r.visitor_count));

            // The visitor with an empty dimension row is dropped along with its metric row, and
            // the other two keep the ip and area of their own rows. A detail without paths gives
            // an empty list (count 0).
            var visitors = Convert<BaiduTongjiResponse.ReturnLatestVisitorsModel>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetLatestVisitorsResultModel>(
                "{total:3,fields:['visitor','ip','area'],items:[[[{detail:{os:'a'}}],[],[{detail:{os:'c',paths:[['10:00','5','/x']]}}]],[['1.1.1.1','A'],['2.2.2.2','B'],['3.3.3.3','C']]]}"));
            Assert.Equal(new[] { "1.1.1.1 A a 0", "3.3.3.3 C c 1" }, visitors.list.Select(v => v.ip + " " + v.area + " " + v.detail.os + " " + v.detail.paths.Count));

            // Two dimension rows but only one metric row, so the second record keeps its title
            // with empty figures, shown as B followed by two spaces. sum maps '3' to visit_count
            // and '30' to pv_count.
            var sources = Convert<BaiduTongjiResponse.ReturnAllSourcesModel>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetAllSourcesResultModel>(
                "{fields:['source_type_title','visit_count','pv_count'],items:[[[{name:'A',source:'a'}],[{name:'B',source:'b'}]],[[1,10]]],sum:[['3','30']]}"));
            Assert.Equal(new[] { "A 10 1", "B  " }, sources.list.Select(s => s.source_type_title + " " + s.pv_count + " " + s.visit_count));
            Assert.Equal("30 3", sources.sum.pv_count + " " + sources.sum.visit_count);

            // In the word section the title field comes last, after pv_count and ratio, and is
            // still found by name.
            var track = Convert<BaiduTongjiResponse.ReturnOverviewSourceModel>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetOverviewSourceResultModel>(
                "{word:{fields:['pv_count','ratio','simple_searchword_title'],items:[['4','12.5','w']]}}"));
            Assert.Equal("w 4 12.5", track.word[0].title + " " + track.word[0].pv_count + " " + track.word[0].ratio);
        }
    }
}
