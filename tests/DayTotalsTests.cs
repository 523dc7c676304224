/*
 * Computes daily, hourly and province totals from visits recorded through the Visits helper and
 * checks the stored rows, with a bool choosing the API or page managers. Each case uses its own
 * year and month, so no two cases share a date. TotalsTaskTests runs the three scheduled jobs with
 * the clock fixed by Visits.At and checks which days or hours each job recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanravia.BLL;
using Lanravia.Models;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    /// <summary>Daily, hourly and province totals computed from the visit log; each case uses its own dates.</summary>
    [Collection(StoreCollection.Name)]
    public class DayTotalsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Visits.Settings runs before each case.
        /// </summary>
        public DayTotalsTests() { Visits.Settings(); }

        /// <summary>
        /// Picks the API or page manager, and the row helpers below cast to the shared base row
        /// types so that one assertion covers both.
        /// </summary>
        static ResultModel Daily(bool api, DateTime day)
        {
            return api ? VisitAnalyticsApiDayManager.InsertOrUpdate(day) : VisitAnalyticsPageDayManager.InsertOrUpdate(day);
        }
        static List<VisitAnalyticsDay> DailyRows(bool api, DateTime day)
        {
            return api ? VisitAnalyticsApiDayManager.GetAllList(0, m => m.AnalyticsDay == day).Cast<VisitAnalyticsDay>().ToList()
                       : VisitAnalyticsPageDayManager.GetAllList(0, m => m.AnalyticsDay == day).Cast<VisitAnalyticsDay>().ToList();
        }
        /// <summary>
        /// Hour rows are stored with AnalyticsDay set to the start of their hour, so a day is
        /// fetched as the half-open range [day, day+1).
        /// </summary>
        static List<VisitAnalyticsDayHourGroup> HourRows(bool api, DateTime day)
        {
            var next = day.AddDays(1);
            return api ? VisitAnalyticsApiDayHourGroupManager.GetAllList(0, m => m.AnalyticsDay >= day && m.AnalyticsDay < next).Cast<VisitAnalyticsDayHourGroup>().ToList()
                       : VisitAnalyticsPageDayHourGroupManager.GetAllList(0, m => m.AnalyticsDay >= day && m.AnalyticsDay < next).Cast<VisitAnalyticsDayHourGroup>().ToList();
        }
        static List<VisitAnalyticsDayProvinceGroup> ProvinceRows(bool api, DateTime day)
        {
            return api ? VisitAnalyticsApiDayProvinceGroupManager.GetAllList(0, m => m.AnalyticsDay == day).Cast<VisitAnalyticsDayProvinceGroup>().ToList()
                       : VisitAnalyticsPageDayProvinceGroupManager.GetAllList(0, m => m.AnalyticsDay == day).Cast<VisitAnalyticsDayProvinceGroup>().ToList();
        }

        [Theory, InlineData(false), InlineData(true)]
        public void DailyTotalsCountTheDayAndCarryYesterdayInOneRow(bool api)
        {
            var day = new DateTime(api ? 2001 : 2002, 3, 5);
            Visits.Add(api, day.AddHours(-1), "1.1.1.1", "a");
            Visits.Add(api, day.AddHours(1), "1.1.1.1", "a");
            Visits.Add(api, day.AddHours(2), "1.1.1.1", "b");
            Visits.Add(api, day.AddHours(23.9), "8.8.8.8", "b");
            Visits.Add(api, day.AddDays(1), "8.8.4.4", "c");
            // The previous day is computed first, then a time of day in place of a midnight
            // answers code 1002, and then the day itself is computed.
            Assert.True(Daily(api, day.AddDays(-1)).success);
            Assert.Equal(1002, Daily(api, day.AddHours(12)).code);
            Assert.True(Daily(api, day).success);

            var row = Assert.Single(DailyRows(api, day));
            // The day has 3 views from 2 IPs and 2 clients; yesterday's figures come from the
            // single 23:00 visit (1 each) and are stored in the same row.
            Assert.Equal(new long[] { 3, 2, 2, 1, 1, 1 },
                new[] { row.PageViews, row.IPViews, row.ClientIdViews, row.YesterdayPageViews, row.YesterdayIPViews, row.YesterdayClientIdViews });
            // a range starting at a time of day lists that day's stored row
            var listed = api ? VisitAnalyticsApiDayManager.GetAllListByDay(day.AddHours(12), day.AddDays(1)).Cast<VisitAnalyticsDay>()
                             : VisitAnalyticsPageDayManager.GetAllListByDay(day.AddHours(12), day.AddDays(1)).Cast<VisitAnalyticsDay>();
            Assert.Equal(3, Assert.Single(listed).PageViews);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void HourlyTotalsMergeIntoOneRowPerHour(bool api)
        {
            var day = new DateTime(api ? 2001 : 2002, 4, 10);
            // Hour 9 first gets two visits and hour 10 one; the day is computed, then a third
            // hour-9 visit is added and only that hour is recomputed.
            Visits.Add(api, day.AddHours(9.1), "1.1.1.1", "a");
            Visits.Add(api, day.AddHours(9.9), "1.1.1.1", "b");
            Visits.Add(api, day.AddHours(10), "8.8.8.8", "a");
            Assert.True((api ? VisitAnalyticsApiDayHourGroupManager.InsertOrUpdateDay(day) : VisitAnalyticsPageDayHourGroupManager.InsertOrUpdateDay(day)).success);
            Visits.Add(api, day.AddHours(9.5), "8.8.8.8", "a");
            var hour = day.AddHours(9.5);
            Assert.True((api ? VisitAnalyticsApiDayHourGroupManager.InsertOrUpdateHour(hour) : VisitAnalyticsPageDayHourGroupManager.InsertOrUpdateHour(hour)).success);

            var rows = HourRows(api, day);
            // Every hour of the day has a row, 24 in all, even hours without visits, and
            // recomputing hour 9 updated its row rather than adding one.
            Assert.Equal(24, rows.Count);
            var nine = rows.Single(m => m.AnalyticsDay == day.AddHours(9));
            var ten = rows.Single(m => m.AnalyticsDay == day.AddHours(10));
            Assert.Equal(new long[] { 3, 2, 2, 1, 1, 1 }, new[] { nine.PageViews, nine.IPViews, nine.ClientIdViews, ten.PageViews, ten.IPViews, ten.ClientIdViews });

            var tomorrow = DateTime.Now.AddDays(1);
            // A day in the future answers code 1000.
            Assert.Equal(1000, (api ? VisitAnalyticsApiDayHourGroupManager.InsertOrUpdateDay(tomorrow) : VisitAnalyticsPageDayHourGroupManager.InsertOrUpdateDay(tomorrow)).code);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void ProvinceTotalsCountDistinctIpsPerGroup(bool api)
        {
            var day = new DateTime(api ? 2001 : 2002, 5, 20);
            foreach (var ip in new[] { "1.0.8.1", "1.0.8.1", "14.16.0.1", "124.88.0.1", "8.8.8.8" })
                Visits.Add(api, day.AddHours(3), ip);
            // Running the computation twice must not add rows, since the dictionary below would
            // throw on a repeated group and its size must equal the group list.
            for (var i = 0; i < 2; i++)
                Assert.True((api ? VisitAnalyticsApiDayProvinceGroupManager.InsertOrUpdate(day) : VisitAnalyticsPageDayProvinceGroupManager.InsertOrUpdate(day)).success);

            var rows = ProvinceRows(api, day).ToDictionary(m => m.ProvinceGroup, m => m.IPViews);
            Assert.Equal(VisitAnalyticsPageDayProvinceGroupManager.ProvinceGroupList.Count, rows.Count);
            Assert.Equal(new long[] { 2, 1, 1, 0 }, new[] { rows["广东"], rows["新疆"], rows["海外"], rows["北京"] });
        }
    }

    /// <summary>The scheduled jobs' rules, run with the host clock fixed at the given time.</summary>
    [Collection(StoreCollection.Name)]
    public class TotalsTaskTests
    {
        public TotalsTaskTests() { Visits.Settings(); }

        /// <summary>
        /// Each job runs with the clock fixed at now and must report success with its fixed
        /// message; json is the payload, and null stands for a plain scheduled run.
        /// </summary>
        static void Run(IMySubmitJob job, string now, string json)
        {
            var result = Visits.At(DateTime.Parse(now), () => job.Execute(json));
            Assert.Equal(new KeyValuePair<bool, string>(true, "操作完成"), result);
        }

        [Theory]
        [InlineData("2003-01-02 00:03", null, true)]
        [InlineData("2003-01-05 00:07", null, false)]
        [InlineData("2003-01-08 00:05", "{\"Minutes\":-1}", true)]
        [InlineData("2003-01-14 00:15", "{\"Minutes\":20}", true)]
        [InlineData("2003-01-17 00:25", "{\"Minutes\":-20}", false)]
        public void DayTaskRecomputesYesterdayOnlyInsideTheLookBack(string now, string json, bool yesterday)
        {
            // Without a payload, yesterday is recomputed at 00:03 but not at 00:07. Minutes 20
            // widens the window so that 00:15 qualifies. A negative Minutes neither closes the
            // window (-1 still allows 00:05) nor widens it (-20 refuses 00:25). Today is
            // recomputed in every case.
            Run(new VisitAnalyticsDayTask(), now, json);
            var today = DateTime.Parse(now).Date;
            Assert.Equal(new[] { yesterday, yesterday, true, true }, new[] {
                VisitAnalyticsPageDayManager.GetModelbyDate(today.AddDays(-1)) != null, VisitAnalyticsApiDayManager.GetModelbyDate(today.AddDays(-1)) != null,
                VisitAnalyticsPageDayManager.GetModelbyDate(today) != null, VisitAnalyticsApiDayManager.GetModelbyDate(today) != null });
        }

        [Fact]
        public void DayTaskRecomputesThePayloadDay()
        {
            var day = new DateTime(2003, 2, 1);
            Visits.Add(false, day.AddHours(10), "1.1.1.1");
            Visits.Add(true, day.AddHours(11), "1.1.1.1");
            Visits.Add(true, day.AddHours(12), "8.8.8.8");
            // The payload Day carries 08:00 and the whole day is recomputed anyway, well after the
            // fact: 1 page view, and the two API visits give 2 IPs.
            Run(new VisitAnalyticsDayTask(), "2003-02-20 12:00", "{\"Day\":\"2003-02-01T08:00:00\"}");
            Assert.Equal(1, VisitAnalyticsPageDayManager.GetModelbyDate(day).PageViews);
            Assert.Equal(2, VisitAnalyticsApiDayManager.GetModelbyDate(day).IPViews);
        }

        [Theory]
        [InlineData("2003-03-02 10:04", null, "2003-03-02 09:00", true)]
        [InlineData("2003-03-04 10:07", null, "2003-03-04 09:00", false)]
        [InlineData("2003-03-06 00:02", null, "2003-03-05 23:00", true)]
        [InlineData("2003-03-08 12:30", "{\"Day\":\"2003-03-07T15:20:00\"}", "2003-03-07 15:00", true)]
        public void HourTaskRecomputesThePreviousHourInsideTheFirstSixMinutes(string now, string json, string hour, bool recomputed)
        {
            var h = DateTime.Parse(hour);
            // One page visit at half past the hour; a recomputed hour still gets an API row even
            // though no API visit was added.
            Visits.Add(false, h.AddMinutes(30), "1.1.1.1");
            // At 10:04 the 09:00 hour is recomputed and at 10:07 it is not. At 00:02 the hour is
            // 23:00 of the day before, and a payload time of 15:20 selects the 15:00 hour whatever
            // the run time.
            Run(new VisitAnalyticsDayHourGroupTask(), now, json);
            var page = VisitAnalyticsPageDayHourGroupManager.GetAllList(0, m => m.AnalyticsDay == h);
            Assert.Equal(recomputed ? 1 : 0, page.Count);
            Assert.Equal(recomputed ? 1 : 0, page.Sum(m => m.PageViews));
            Assert.Equal(recomputed ? 1 : 0, VisitAnalyticsApiDayHourGroupManager.GetCount(m => m.AnalyticsDay == h));
        }

        [Theory]
        [InlineData("2003-04-02 00:03", null, "2003-04-01", true)]
        [InlineData("2003-04-05 12:00", null, "2003-04-04", false)]
        [InlineData("2003-04-08 12:00", "{\"Day\":\"2003-04-06\"}", "2003-04-06", true)]
        public void ProvinceTaskRecomputesYesterdayAfterMidnightAndThePayloadDay(string now, string json, string day, bool recomputed)
        {
            var d = DateTime.Parse(day);
            Visits.Add(true, d.AddHours(1), "124.88.0.1");
            // Shortly after midnight yesterday is recomputed, at noon it is not, and a payload Day
            // is recomputed at any time.
            Run(new VisitAnalyticsDayProvinceGroupTask(), now, json);
            var groups = VisitAnalyticsPageDayProvinceGroupManager.ProvinceGroupList.Count;
            Assert.Equal(recomputed ? groups : 0, VisitAnalyticsPageDayProvinceGroupManager.GetCount(m => m.AnalyticsDay == d));
            var api = VisitAnalyticsApiDayProvinceGroupManager.GetAllList(0, m => m.AnalyticsDay == d);
            Assert.Equal(recomputed ? 1 : 0, api.Where(m => m.ProvinceGroup == "新疆").Sum(m => m.IPViews));
        }
    }
}
