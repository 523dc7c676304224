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
        static readonly object gate = new object();
        static bool started;
        static DateTime From => DateTime.Today.AddDays(-7);
        static DateTime To => DateTime.Today.AddDays(-1);

        static void Settings(BaiduTongjiAccountMode mode, string accessToken, string siteId = "16847001")
        {
            lock (gate)
            {
                if (!started)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    new TongjiServer(AppDomain.CurrentDomain.BaseDirectory).Start(port);
                    Environment.SetEnvironmentVariable("BAIDU_PORT", port.ToString());
                    started = true;
                }
            }
            bool business = mode == BaiduTongjiAccountMode.百度商业账号30天手动更新Token || mode == BaiduTongjiAccountMode.百度商业账号开发者;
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
            CacheHelper.RemoveStart("VisitAnalyticsConfig");
            BaiduTongjiHelper.ResetBaiduTongjiService();
        }

        static void Account() { Settings(BaiduTongjiAccountMode.百度账号30天手动更新Token, "demo-access-token"); }

        [Fact]
        public void EveryCallAnswers10001WhileTheAccountIsUnset()
        {
            Settings(BaiduTongjiAccountMode.未设置, "");
            var controller = new Analytics_ApiManagerController();
            var calls = typeof(Analytics_ApiManagerController).GetMethods().Where(m => m.Name.StartsWith("BaiduTongji")).ToList();
            Assert.Equal(15, calls.Count);
            foreach (var call in calls)
            {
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
            var content = JObject.FromObject(result.content);
            Assert.Equal(2, (int)content["count"]);
            Assert.Equal("16847001 www.example.com", content["array"][0]["site_id"] + " " + content["array"][0]["domain"]);
        }

        [Fact]
        public void OverviewTrend()
        {
            Account();
            var rows = BaiduTongjiHelper.GetSiteOverviewTrend(From, To);
            Assert.Equal(new[] { "28", "27", "14", "20", "27", "34", "27" }, rows.Select(r => r.pv_count));
            Assert.Equal(Enumerable.Range(0, 7).Select(i => From.AddDays(i)), rows.Select(r => r.Date));
            Assert.Equal("11 11 27.27 136 0", string.Join(" ", rows[0].visitor_count, rows[0].ip_count, rows[0].bounce_ratio, rows[0].avg_visit_time, rows[0].trans_count));
        }

        [Fact]
        public void OverviewRegion()
        {
            Account();
            var rows = BaiduTongjiHelper.GetSiteOverviewRegion(From, To);
            Assert.Equal(10, rows.Count);
            Assert.Equal("广东 45 28.3", rows[0].simple_district_title + " " + rows[0].pv_count + " " + rows[0].ratio);
        }

        [Fact]
        public void OverviewSource()
        {
            Account();
            var r = BaiduTongjiHelper.GetSiteOverviewSource(From, To);
            Assert.Equal("直接访问 53 29.94", r.sourceSite[0].title + " " + r.sourceSite[0].pv_count + " " + r.sourceSite[0].ratio);
            Assert.Equal("百度统计 16", r.word[0].title + " " + r.word[0].pv_count);
            Assert.Equal("http://www.example.com/contact 24", r.landingPage[0].title + " " + r.landingPage[0].pv_count);
            Assert.Equal("http://www.example.com/products/shop 20", r.visitPage[0].title + " " + r.visitPage[0].pv_count);
            Assert.Equal("3 56", r.visitType.newVisitor.visitor_count + " " + r.visitType.oldVisitor.visitor_count);
        }

        [Theory]
        [InlineData(BaiduTongjiTrendTimeGran.hour)]
        [InlineData(BaiduTongjiTrendTimeGran.day)]
        [InlineData(BaiduTongjiTrendTimeGran.week)]
        [InlineData(BaiduTongjiTrendTimeGran.month)]
        public void TrendAnalysisHonoursTheGranularity(BaiduTongjiTrendTimeGran gran)
        {
            Account();
            var r = BaiduTongjiHelper.GetTrendAnalysis(From, To, gran);
            var days = Enumerable.Range(0, 7).Select(i => From.AddDays(i)).ToList();
            var titles = gran == BaiduTongjiTrendTimeGran.hour ? Enumerable.Range(0, 24).Select(h => h.ToString("00") + ":00 - " + h.ToString("00") + ":59")
                : gran == BaiduTongjiTrendTimeGran.day ? days.Select(d => d.ToString("yyyy/MM/dd"))
                : days.GroupBy(d => gran == BaiduTongjiTrendTimeGran.week ? d.AddDays(-(((int)d.DayOfWeek + 6) % 7)) : new DateTime(d.Year, d.Month, 1))
                    .Select(g => g.First().ToString("yyyy/MM/dd") + " - " + g.Last().ToString("yyyy/MM/dd"));
            Assert.Equal(titles, r.list.Select(x => x.simple_date_title));
            Assert.Equal(177, r.list.Sum(x => int.Parse(x.pv_count)));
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
            Assert.Equal(times.OrderByDescending(t => t), times);
            Assert.True(times.Last() > DateTime.Now.AddDays(-1) && times.First() <= DateTime.Now);
            foreach (var x in r.list)
            {
                Assert.Equal(int.Parse(x.visit_pages), x.detail.paths.Count);
                Assert.Equal(x.access_page, x.detail.paths[0].path);
                Assert.Equal(x.source.fromType, x.detail.fromType.fromType);
            }
        }

        [Fact]
        public void AllSources()
        {
            Account();
            var r = BaiduTongjiHelper.GetAllSources(From, To);
            Assert.Equal("搜索引擎 search 83 46.89 37", string.Join(" ", r.list[0].source_type_title, r.list[0].source_type_source, r.list[0].pv_count, r.list[0].pv_ratio, r.list[0].visit_count));
            Assert.Equal("177 73 56 26.03 116 2.42", string.Join(" ", r.sum.pv_count, r.sum.visit_count, r.sum.visitor_count, r.sum.bounce_ratio, r.sum.avg_visit_time, r.sum.avg_visit_pages));
            Assert.Equal(3, r.total);
        }

        [Fact]
        public void SearchEngines()
        {
            Account();
            var r = BaiduTongjiHelper.GetSearchEngines(From, To);
            Assert.Equal("百度 www.baidu.com 43 51.81 18", string.Join(" ", r.list[0].source_engine_title, r.list[0].source_engine_url, r.list[0].pv_count, r.list[0].pv_ratio, r.list[0].visit_count));
            Assert.Equal("5 83", r.total + " " + r.sum.pv_count);
        }

        [Fact]
        public void SearchKeywords()
        {
            Account();
            var r = BaiduTongjiHelper.GetSearchKeywords(From, To);
            Assert.Equal("百度统计 %E7%99%BE%E5%BA%A6%E7%BB%9F%E8%AE%A1 16 7", string.Join(" ", r.list[0].visit_district_name, r.list[0].visit_district_encodeName, r.list[0].pv_count, r.list[0].visit_count));
            Assert.Equal("10 83", r.total + " " + r.sum.pv_count);
        }

        [Fact]
        public void ExternalLinks()
        {
            Account();
            var r = BaiduTongjiHelper.GetExternalLinks(From, To);
            Assert.Equal("www.example-partner.cn 18 43.9", string.Join(" ", r.list[0].source_link_title, r.list[0].pv_count, r.list[0].pv_ratio));
            Assert.Equal("4 41", r.total + " " + r.sum.pv_count);
        }

        [Fact]
        public void VisitedPages()
        {
            Account();
            var r = BaiduTongjiHelper.GetVisitedPages(From, To);
            var p = r.list[0];
            Assert.Equal("http://www.example.com/products/shop 20 16 6 12 8 52 40", string.Join(" ", p.visit_page_url, p.pv_count, p.visitor_count, p.visit1_count, p.outward_count, p.exit_count, p.average_stay_time, p.exit_ratio));
            Assert.Equal("14 177 73", r.total + " " + r.sum.pv_count + " " + r.sum.visit1_count);
        }

        [Fact]
        public void EntryPages()
        {
            Account();
            var r = BaiduTongjiHelper.GetEntryPages(From, To);
            Assert.Equal("http://www.example.com/news/2026-analytics 9 33.33 14", string.Join(" ", r.list[0].visit_page_url, r.list[0].visit_count, r.list[0].bounce_ratio, r.list[0].out_pv_count));
            Assert.Equal("73 104", r.sum.visit_count + " " + r.sum.out_pv_count);
        }

        [Fact]
        public void VisitedDomains()
        {
            Account();
            var r = BaiduTongjiHelper.GetVisitedDomains(From, To);
            var d = r.list[0];
            Assert.Equal("www.example.com 130 73.45 51 23.53 2.55 49", string.Join(" ", d.visit_domain, d.pv_count, d.pv_ratio, d.visit_count, d.session_bounce_ratio, d.avg_visit_pages, d.average_stay_time));
            Assert.Equal("2 177", r.total + " " + r.sum.pv_count);
        }

        [Fact]
        public void RegionByProvince()
        {
            Account();
            var r = BaiduTongjiHelper.GetRegionByProvince(From, To);
            Assert.Equal("广东 45 28.3 19", string.Join(" ", r.list[0].visit_district_title, r.list[0].pv_count, r.list[0].pv_ratio, r.list[0].visit_count));
            Assert.Equal("10 159", r.total + " " + r.sum.pv_count);
        }

        [Fact]
        public void RegionByCountry()
        {
            Account();
            var r = BaiduTongjiHelper.GetRegionByCountry(From, To);
            Assert.Equal("中国 159 89.83", string.Join(" ", r.list[0].visit_district_title, r.list[0].pv_count, r.list[0].pv_ratio));
            Assert.Equal("5 177", r.total + " " + r.sum.pv_count);
        }

        static List<string> AllCalls()
        {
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
            Assert.Contains("\"pv_count\":\"177\"", expected[4]);
            Settings(BaiduTongjiAccountMode.百度商业账号30天手动更新Token, "demo-biz-access-token");
            Assert.Equal(expected, AllCalls());
        }

        [Theory]
        [InlineData(BaiduTongjiAccountMode.百度账号30天手动更新Token)]
        [InlineData(BaiduTongjiAccountMode.百度商业账号30天手动更新Token)]
        public void UnknownTokenGivesEmptyResults(BaiduTongjiAccountMode mode)
        {
            Settings(mode, "no-such-token");
            Assert.Null(BaiduTongjiHelper.GetSiteList());
            Assert.Empty(BaiduTongjiHelper.GetSiteOverviewTrend(From, To));
            Assert.Equal(0, BaiduTongjiHelper.GetAllSources(From, To).total);
            Assert.Equal("no-such-token", VisitAnalyticsConfigManager.GetModelbyAsc().AccessToken);
        }

        [Theory]
        [InlineData(BaiduTongjiAccountMode.百度账号开发者, "", "acc-")]
        [InlineData(BaiduTongjiAccountMode.百度商业账号开发者, "", "biz-")]
        [InlineData(BaiduTongjiAccountMode.百度账号开发者, "expired-token", "acc-")]
        public void DeveloperModesRefreshTheTokenAndAdoptTheFirstSite(BaiduTongjiAccountMode mode, string accessToken, string prefix)
        {
            Settings(mode, accessToken, "");
            Assert.Equal(2, BaiduTongjiHelper.GetSiteList().Count);
            var saved = VisitAnalyticsConfigManager.GetModelbyAsc();
            Assert.StartsWith(prefix + "access-1-", saved.AccessToken);
            Assert.StartsWith(prefix + "refresh-1-", saved.RefreshToken);
            Assert.Equal("16847001", saved.SiteID);
            Assert.True(BaiduTongjiHelper.ExpiresTime > DateTime.Now.AddDays(29));
            Assert.Equal(10, BaiduTongjiHelper.GetRegionByProvince(From, To).total);
            Assert.Equal(saved.AccessToken, VisitAnalyticsConfigManager.GetModelbyAsc().AccessToken);
        }

        static T Convert<T>(object result)
        {
            var method = typeof(IBaiduTongjiService).GetMethod("ConvertData", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { result.GetType() }, null);
            return (T)method.Invoke(null, new[] { result });
        }

        [Fact]
        public void ConvertDataSkipsEmptyRowsKeepingAlignmentAndFindsFieldsByName()
        {
            var trend = Convert<List<BaiduTongjiResponse.ReturnOverviewModel>>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetOverviewModel>(
                "{fields:['simple_date_title','visitor_count','pv_count'],items:[[['2026/12/01'],[],['2026/12/03']],[[5,50],[6,60],[7,70]]]}"));
            Assert.Equal(new[] { "2026/12/01 50 5", "2026/12/03 70 7" }, trend.Select(r => r.Date.ToString("yyyy/MM/dd") + " " + r.pv_count + " " + r.visitor_count));

            var visitors = Convert<BaiduTongjiResponse.ReturnLatestVisitorsModel>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetLatestVisitorsResultModel>(
                "{total:3,fields:['visitor','ip','area'],items:[[[{detail:{os:'a'}}],[],[{detail:{os:'c',paths:[['10:00','5','/x']]}}]],[['1.1.1.1','A'],['2.2.2.2','B'],['3.3.3.3','C']]]}"));
            Assert.Equal(new[] { "1.1.1.1 A a 0", "3.3.3.3 C c 1" }, visitors.list.Select(v => v.ip + " " + v.area + " " + v.detail.os + " " + v.detail.paths.Count));

            var sources = Convert<BaiduTongjiResponse.ReturnAllSourcesModel>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetAllSourcesResultModel>(
                "{fields:['source_type_title','visit_count','pv_count'],items:[[[{name:'A',source:'a'}],[{name:'B',source:'b'}]],[[1,10]]],sum:[['3','30']]}"));
            Assert.Equal(new[] { "A 10 1", "B  " }, sources.list.Select(s => s.source_type_title + " " + s.pv_count + " " + s.visit_count));
            Assert.Equal("30 3", sources.sum.pv_count + " " + sources.sum.visit_count);

            var track = Convert<BaiduTongjiResponse.ReturnOverviewSourceModel>(JsonConvert.DeserializeObject<BaiduTongjiResponse.GetOverviewSourceResultModel>(
                "{word:{fields:['pv_count','ratio','simple_searchword_title'],items:[['4','12.5','w']]}}"));
            Assert.Equal("w 4 12.5", track.word[0].title + " " + track.word[0].pv_count + " " + track.word[0].ratio);
        }
    }
}
