/*
 * Records page and API visits through the list managers and checks which URLs are refused, how an
 * IP is grouped by country and province, and how clearing removes old rows in batches. Visits.Add
 * builds each visit, and Visits.At fixes the clock for the clear job.
 */
using System;
using Lanravia.BLL;
using Lanravia.Models;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    /// <summary>Recording visits through the list managers, their clean-up and the clean-up job.</summary>
    [Collection(StoreCollection.Name)]
    public class ListManagerTests
    {
        public ListManagerTests() { Visits.Settings(); }

        /// <summary>
        /// Reads a stored row back from the page or API list as their shared base type.
        /// </summary>
        static VisitAnalyticsList Stored(bool api, long id)
        {
            return api ? (VisitAnalyticsList)VisitAnalyticsApiListManager.GetModelbyId(id) : VisitAnalyticsPageListManager.GetModelbyId(id);
        }

        [Theory]
        [InlineData(false, "/static/Site.CSS", 1001)]
        [InlineData(true, "/api/app.js", 1001)]
        [InlineData(false, "/static/site.css?v=1", 1002)]
        [InlineData(true, "/api/mycss", 1002)]
        public void InsertRefusesExcludedSuffixes(bool api, string url, int code)
        {
            // Refused URLs answer code 1001 and store nothing, while accepted ones answer 1002
            // with success and are stored once. The suffix check ignores case (.CSS is refused),
            // yet a query string after .css, or a name ending in css without a dot, passes.
            var result = Visits.Add(api, new DateTime(2005, 1, 1), "1.1.1.1", "c", url);
            Assert.Equal(code, result.code);
            Assert.Equal(code == 1002, result.success);
            var count = api ? VisitAnalyticsApiListManager.GetCount(m => m.PageUrl == url) : VisitAnalyticsPageListManager.GetCount(m => m.PageUrl == url);
            Assert.Equal(code == 1002 ? 1 : 0, count);
        }

        [Theory]
        [InlineData(false, "1.24.0.1", "中国大陆", "内蒙古")]
        [InlineData(true, "124.88.0.1", "中国大陆", "新疆")]
        [InlineData(false, "113.16.0.1", "中国大陆", "广西")]
        [InlineData(true, "113.56.0.1", "中国大陆", "宁夏")]
        [InlineData(false, "27.8.0.1", "中国大陆", "重庆")]
        [InlineData(true, "1.0.8.1", "中国大陆", "广东")]
        [InlineData(true, "210.59.0.1", "台湾", "台湾")]
        [InlineData(false, "8.8.8.8", "海外", "海外")]
        [InlineData(true, "10.1.2.3", "海外", "海外")]
        public void InsertGroupsTheCountryAndTrimsTheProvince(bool api, string ip, string countryGroup, string provinceGroup)
        {
            var result = Visits.Add(api, new DateTime(2005, 2, 1), ip);
            var row = Stored(api, ((VisitAnalyticsList)result.content).ID);
            Assert.Equal(new[] { countryGroup, provinceGroup }, new[] { row.CountryGroup, row.ProvinceGroup });
        }

        [Fact]
        public void ClearDeletesAtMost300RowsBeforeTheCutOff()
        {
            var cut = new DateTime(1992, 1, 2);
            // 302 rows one minute apart lie before the cut-off and one lies exactly on it. The
            // first Clear removes 300, the second the last 2 and the third none, and the row on
            // the cut-off stays.
            for (var i = 0; i < 302; i++) Visits.Add(false, cut.AddMinutes(-1 - i), "1.1.1.1");
            Visits.Add(false, cut, "1.1.1.1");
            Assert.Equal(new long[] { 300, 2, 0 }, new[] { VisitAnalyticsPageListManager.Clear(cut), VisitAnalyticsPageListManager.Clear(cut), VisitAnalyticsPageListManager.Clear(cut) });
            Assert.Equal(1, VisitAnalyticsPageListManager.GetCount(m => m.AddTime == cut));
        }

        [Fact]
        public void ClearTaskReportsWhatItDeleted()
        {
            // saveDays 3 with the clock at noon puts the cut-off at midnight three days earlier.
            // Two page rows and one API row lie before it and are deleted, while the API row on
            // the cut-off is kept.
            Visits.Settings(saveDays: 3);
            var cut = new DateTime(1991, 3, 7);
            Visits.Add(false, cut.AddHours(-1), "1.1.1.1");
            Visits.Add(false, cut.AddHours(-2), "1.1.1.1");
            Visits.Add(true, cut.AddHours(-3), "1.1.1.1");
            Visits.Add(true, cut, "1.1.1.1");
            var result = Visits.At(new DateTime(1991, 3, 10, 12, 0, 0), () => new VisitAnalyticsClearTask().Execute());
            Assert.Equal(new System.Collections.Generic.KeyValuePair<bool, string>(true, "成功清理[1991-03-07]前3条数据[2条页面数据,1条API数据]"), result);
            Assert.Equal(1, VisitAnalyticsApiListManager.GetCount(m => m.AddTime == cut));

            Visits.Settings(saveDays: 999999); // a cut-off before year 1 fails, and the job says so
            Assert.False(Visits.At(new DateTime(1991, 3, 10, 12, 0, 0), () => new VisitAnalyticsClearTask().Execute()).Key);
        }
    }
}
