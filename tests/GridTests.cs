using System;
using System.Linq;
using Lanravia.BLL;
using Lanravia.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    public class GridTests
    {
        /// <summary>The list calls' content: each cell computed through its column function, the row id from ID.</summary>
        [Fact]
        public void ResultJsonComputesCellsThroughColumnFunctions()
        {
            var visit = new VisitAnalyticsList { ID = 7, ClientId = "<b>", Country = "中国", Province = "广东", City = "深圳", RenderDuration = 12, HttpCode = 404, AddTime = new DateTime(2020, 5, 6, 7, 8, 9) };
            var abroad = new VisitAnalyticsList { ID = 8, Country = "美国", Province = "加州", City = "x", HttpCode = 200 };
            var json = JObject.Parse(JsonHelper.ToJsonString(VisitAnalyticsListManager.GetGrid().ToResultJson(3, 40, new[] { visit, abroad })));
            Assert.Equal(3, (int)json["page"]);
            Assert.Equal(40, (long)json["total"]);
            var cell = json["rows"][0]["cell"];
            Assert.Equal(7, (long)json["rows"][0]["id"]);
            Assert.Equal("&lt;b&gt;", (string)cell["ClientId"]);
            Assert.Equal("广东 深圳", (string)cell["Address"]);
            Assert.Equal("美国 加州", (string)json["rows"][1]["cell"]["Address"]);
            Assert.Equal("12ms", (string)cell["RenderDuration"]);
            Assert.Equal("<span style=\"color:red;\">404</span>", (string)cell["HttpCode"]);
            Assert.Equal("200", (string)json["rows"][1]["cell"]["HttpCode"]);
            Assert.Equal("2020-05-06 07:08:09", (string)cell["AddTime"]);

            var hour = VisitAnalyticsDayHourGroupManager.GetGrid().ToResultJson(1, 1, new[] { new VisitAnalyticsDayHourGroup { AnalyticsDay = new DateTime(2020, 5, 6, 9, 0, 0) } });
            Assert.Equal("09 - 10", ((GridResult)hour).rows.Single().cell["Hour"]);
            Assert.Empty(((GridResult)VisitAnalyticsDayManager.GetGrid().ToResultJson<VisitAnalyticsDay>(1, 0, null)).rows);
        }
    }
}
