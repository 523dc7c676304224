/*
 * Refreshes per-province daily visit groupings for pages and for APIs, each section gated by its
 * own flag in the cached configuration. Each section recomputes today's date, or the date of a Day
 * value from the JSON payload, and within the first six minutes after midnight it also recomputes
 * yesterday. Payload errors are ignored, and the job always returns success.
 */
using System;
using System.Collections.Generic;

namespace Lanravia
{
    public class VisitAnalyticsDayProvinceGroupTask : IMySubmitJob
    {
        public class ExecuteData
        {
            public DateTime? Day { get; set; }
        }

        public KeyValuePair<bool, string> Execute(string json = null)
        {
            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogPages)
            {
                var day = TimeHelper.Now.Date;

                // With Minutes at -6, at 00:03 the shifted time is 23:57 of the previous day,
                // earlier than today's midnight, so yesterday is regrouped; from 00:06 onward the
                // check is false.
                if (TimeHelper.Now.AddMinutes(VisitAnalyticsDayTask.Minutes) < day)
                {
                    Lanravia.BLL.VisitAnalyticsPageDayProvinceGroupManager.InsertOrUpdate(day.AddDays(-1));
                }

                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        var data = Lanravia.JsonHelper.StringToJson<ExecuteData>(json);
                        if (data != null)
                        {
                            if (data.Day != null)
                            {
                                // Only the date part is used, so any time of day in the payload is
                                // dropped.
                                day = data.Day.Value.Date;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                // Runs even when the payload was missing or invalid, and then uses today's date.
                Lanravia.BLL.VisitAnalyticsPageDayProvinceGroupManager.InsertOrUpdate(day);
            }

            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogApis)
            {
                var day = TimeHelper.Now.Date;
                if (TimeHelper.Now.AddMinutes(VisitAnalyticsDayTask.Minutes) < day)
                {
                    Lanravia.BLL.VisitAnalyticsApiDayProvinceGroupManager.InsertOrUpdate(day.AddDays(-1));
                }
                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        var data = Lanravia.JsonHelper.StringToJson<ExecuteData>(json);
                        if (data != null)
                        {
                            if (data.Day != null)
                            {
                                day = data.Day.Value.Date;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                Lanravia.BLL.VisitAnalyticsApiDayProvinceGroupManager.InsertOrUpdate(day);
            }

            return new KeyValuePair<bool, string>(true, "操作完成");
        }
    }
}
