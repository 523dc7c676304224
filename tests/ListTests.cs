using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using Lanravia.BLL;
using Lanravia.Controllers;
using Lanravia.DAL;
using Lanravia.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    /// <summary>The four statistics lists (jobs 9-12) through the example site's routes: page, list call, delete call.</summary>
    public class ListTests
    {
        /// <summary>Posts the form to the admin API as the site does: its Web API route and pipeline, the request in HttpContext.Current.</summary>
        static JObject Post(string action, string form, long webId = 1)
        {
            var path = "/api/" + webId + "/Analytics_ApiManager/" + action;
            System.Web.HttpContext.Current = new System.Web.HttpContext(new WorkerRequest(path, "", form));
            var config = new HttpConfiguration();
            ExampleSite.MvcApplication.RegisterApiRoutes(config);
            using (var client = new HttpClient(new HttpServer(config)))
            {
                var response = client.PostAsync("http://127.0.0.1" + path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
                var json = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                json["status"] = (int)response.StatusCode;
                return json;
            }
        }

        static string[] Cells(JObject result, string field)
        {
            return result["content"]["rows"].Select(r => (string)r["cell"][field]).ToArray();
        }

        /// <summary>Deletes the ids; then again (now missing): each time one log entry of the outcome, of a registered log type; no ids: code 10000.</summary>
        static void DeleteJob(string action, string form, long[] ids, Func<long, object> find)
        {
            ExampleSite.MvcApplication.RegisterPermissionsLogTypes();
            var idText = string.Join(",", ids);
            var done = Post(action, form + "&id=" + idText);
            Assert.True((bool)done["success"], (string)done["showMessage"]);
            Assert.Equal("2000", (string)done["content"]);
            Assert.All(ids, id => Assert.Null(find(id)));
            var again = Post(action, form + "&id=" + idText);
            Assert.False((bool)again["success"]);
            var entries = PermissionsLogManager.Entries.Where(e => e.Action.Contains("[ID:[" + idText + "]]")).ToList();
            Assert.All(entries, e => Assert.NotEqual("", e.LogTypeName));
            var log = entries.Select(e => e.Action).ToList();
            Assert.Equal(2, log.Count);
            Assert.StartsWith("成功", log[0]);
            Assert.Contains("失败", log[1]);
            Assert.Equal(10000, (int)Post(action, form)["code"]);
        }

        /// <summary>The list page renders the grid fetching from the list call, with the delete button; site 2 answers 404.</summary>
        static void PageJob(Func<Analytics_ManagerController, long, System.Web.Mvc.ActionResult> page, string list, string delete)
        {
            System.Web.HttpContext.Current = new System.Web.HttpContext(new WorkerRequest("/Manager/1/Analytics_Manager/" + list));
            var controller = new Analytics_ManagerController();
            var view = Assert.IsType<System.Web.Mvc.ViewResult>(page(controller, 1));
            var html = ((ManagerDefaultController.ListModel)view.Model).Content.ToHtmlString();
            Assert.Contains("\"url\":\"/api/1/Analytics_ApiManager/" + list + "\"", html);
            Assert.Contains("data-url=\"/api/1/Analytics_ApiManager/" + delete + "\"", html);
            Assert.IsType<System.Web.Mvc.HttpNotFoundResult>(page(controller, 2));
            Assert.Equal(404, (int)Post(list, "IsPage=True", 2)["status"]);
        }

        [Fact]
        public void DailyList()
        {
            var ids = new[] { 1, 2, 3 }.Select(d => VisitAnalyticsPageDayServices.Insert(new VisitAnalyticsPageDay { AnalyticsDay = new DateTime(2001, 1, d), PageViews = d })).ToArray();
            var apiId = VisitAnalyticsApiDayServices.Insert(new VisitAnalyticsApiDay { AnalyticsDay = new DateTime(2001, 1, 2), PageViews = 7 });
            PageJob((c, w) => c.VisitAnalyticsDayList(w), "VisitAnalyticsDayList", "VisitAnalyticsDayDelete");

            var range = "MinTime=2001-01-01 15:00&MaxTime=2001-01-03 09:00";
            var page2 = Post("VisitAnalyticsDayList", "IsPage=True&" + range + "&page=2&rp=1");
            Assert.Equal(2, (long)page2["content"]["total"]);
            Assert.Equal(new[] { "2001-01-01" }, Cells(page2, "AnalyticsDay"));
            var api = Post("VisitAnalyticsDayList", "IsPage=False&" + range);
            Assert.Equal(new[] { apiId.ToString() }, Cells(api, "ID"));

            DeleteJob("VisitAnalyticsDayDelete", "IsPage=True", ids.Take(2).ToArray(), id => VisitAnalyticsPageDayServices.GetModelbyId(id));
        }

        [Fact]
        public void HourlyList()
        {
            var ids = new[] { 5, 15, 25 }.Select(n => VisitAnalyticsPageDayHourGroupServices.Insert(new VisitAnalyticsPageDayHourGroup { AnalyticsDay = new DateTime(2002, 1, 1, n / 5, 0, 0), PageViews = n })).ToArray();
            var apiId = VisitAnalyticsApiDayHourGroupServices.Insert(new VisitAnalyticsApiDayHourGroup { AnalyticsDay = new DateTime(2002, 1, 1, 9, 0, 0), PageViews = 15 });
            PageJob((c, w) => c.VisitAnalyticsDayHourGroupList(w), "VisitAnalyticsDayHourGroupList", "VisitAnalyticsDayHourGroupDelete");

            var filter = "MinTime=2002-01-01&MaxTime=2002-01-02&MinCount=10&MaxCount=30";
            var page1 = Post("VisitAnalyticsDayHourGroupList", "IsPage=True&" + filter + "&page=1&rp=1");
            Assert.Equal(2, (long)page1["content"]["total"]);
            Assert.Equal(new[] { ids[2].ToString() }, Cells(page1, "ID"));
            Assert.Equal(new[] { "05 - 06" }, Cells(page1, "Hour"));
            var api = Post("VisitAnalyticsDayHourGroupList", "IsPage=False&" + filter);
            Assert.Equal(new[] { apiId.ToString() }, Cells(api, "ID"));

            DeleteJob("VisitAnalyticsDayHourGroupDelete", "IsPage=False", new[] { apiId }, id => VisitAnalyticsApiDayHourGroupServices.GetModelbyId(id));
        }

        [Fact]
        public void ProvinceList()
        {
            var ids = new[] { "广东", "广东", "海外" }.Select((p, i) => VisitAnalyticsPageDayProvinceGroupServices.Insert(new VisitAnalyticsPageDayProvinceGroup { AnalyticsDay = new DateTime(2003, 1, 1 + i), ProvinceGroup = p, IPViews = i })).ToArray();
            var apiId = VisitAnalyticsApiDayProvinceGroupServices.Insert(new VisitAnalyticsApiDayProvinceGroup { AnalyticsDay = new DateTime(2003, 1, 1), ProvinceGroup = "广东" });
            PageJob((c, w) => c.VisitAnalyticsDayProvinceGroupList(w), "VisitAnalyticsDayProvinceGroupList", "VisitAnalyticsDayProvinceGroupDelete");

            var filter = "ProvinceGroup=广东&MinTime=2003-01-01&MaxTime=2003-01-09";
            var page2 = Post("VisitAnalyticsDayProvinceGroupList", "IsPage=True&" + filter + "&page=2&rp=1");
            Assert.Equal(2, (long)page2["content"]["total"]);
            Assert.Equal(new[] { ids[0].ToString() }, Cells(page2, "ID"));
            var api = Post("VisitAnalyticsDayProvinceGroupList", "IsPage=False&" + filter);
            Assert.Equal(new[] { apiId.ToString() }, Cells(api, "ID"));

            DeleteJob("VisitAnalyticsDayProvinceGroupDelete", "IsPage=True", ids, id => VisitAnalyticsPageDayProvinceGroupServices.GetModelbyId(id));
        }

        static VisitAnalyticsPageList Visit(string clientId, int code, string city, int day)
        {
            return new VisitAnalyticsPageList
            {
                ClientId = clientId, ClientIP = "10.0.0.1", PageUrl = "/home/index", Url = "http://127.0.0.1/home/index?q=" + city, RefererUrl = "http://127.0.0.1/from",
                HttpCode = code, Country = "中国", Province = "广东", City = city, AddTime = new DateTime(2004, 1, day, 12, 0, 0), UserAgent = "", OperatingSystem = "", OperatingSystemVersion = "",
                Browser = "", BrowserVersion = "", ISP = "", CountryGroup = "", ProvinceGroup = ""
            };
        }

        [Fact]
        public void VisitList()
        {
            var ids = new[] { Visit("list-test", 200, "深圳", 1), Visit("list-test", 200, "深圳", 2), Visit("list-test", 404, "深圳", 3), Visit("list-test", 200, "广州", 4) }
                .Select(VisitAnalyticsPageListServices.Insert).ToArray();
            PageJob((c, w) => c.VisitAnalyticsListList(w), "VisitAnalyticsListList", "VisitAnalyticsListDelete");

            var filter = "ClientId=list-test&ClientIP=10.0.0.1&PageUrl=/home/index&Url=q%3D%E6%B7%B1&RefererUrl=from&HttpCode=200&Province=广东&City=深圳&MinTime=2004-01-01&MaxTime=2004-01-05";
            var page2 = Post("VisitAnalyticsListList", "IsPage=True&" + filter + "&page=2&rp=1");
            Assert.Equal(2, (long)page2["content"]["total"]);
            Assert.Equal(new[] { ids[0].ToString() }, Cells(page2, "ID"));
            Assert.Equal(new[] { "广东 深圳" }, Cells(page2, "Address"));
            Assert.Equal(0, (long)Post("VisitAnalyticsListList", "IsPage=False&" + filter)["content"]["total"]);

            DeleteJob("VisitAnalyticsListDelete", "IsPage=True", ids, id => VisitAnalyticsPageListServices.GetModelbyId(id));
        }

        /// <summary>The visit log's cells through its column functions: client id encoded, a visit abroad placed by country, duration, a failed status in red, time.</summary>
        [Fact]
        public void VisitListCellsThroughColumnFunctions()
        {
            var visit = new VisitAnalyticsList { ClientId = "<b>", Country = "中国", Province = "广东", City = "深圳", RenderDuration = 12, HttpCode = 404, AddTime = new DateTime(2020, 5, 6, 7, 8, 9) };
            var abroad = new VisitAnalyticsList { Country = "美国", Province = "加州", City = "x", HttpCode = 200 };
            var json = JObject.Parse(JsonHelper.ToJsonString(VisitAnalyticsListManager.GetGrid().ToResultJson(1, 2, new[] { visit, abroad })));
            var cell = json["rows"][0]["cell"];
            Assert.Equal("&lt;b&gt;", (string)cell["ClientId"]);
            Assert.Equal("美国 加州", (string)json["rows"][1]["cell"]["Address"]);
            Assert.Equal("12ms", (string)cell["RenderDuration"]);
            Assert.Equal("<span style=\"color:red;\">404</span>", (string)cell["HttpCode"]);
            Assert.Equal("200", (string)json["rows"][1]["cell"]["HttpCode"]);
            Assert.Equal("2020-05-06 07:08:09", (string)cell["AddTime"]);
        }
    }
}
