/*
 * Refreshes hourly visit groupings for pages and for APIs, each section running only when its own
 * flag in the cached configuration is on. Each section recomputes the current hour and, in the
 * first six minutes of a new hour, also the hour just ended. A Day value in the JSON payload
 * replaces the current time for the final recompute only; the previous-hour check always uses the
 * clock.
 */
using System;
using System.Collections.Generic;

namespace Lanravia
{
    public class VisitAnalyticsDayHourGroupTask : IMySubmitJob
    {
        public class ExecuteData
        {
            public DateTime? Day { get; set; }
        }

        public KeyValuePair<bool, string> Execute(string json = null)
        {
            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogPages)
            {
                var now = TimeHelper.Now;
                var oldTime = TimeHelper.Now;
                // Minutes is -6, so at 10:04 oldTime is 09:58, the hours differ and the previous
                // hour is regrouped; at 10:30 oldTime is 10:24, the hours match and that step is
                // skipped.
                oldTime = oldTime.AddMinutes(VisitAnalyticsDayTask.Minutes);
                if (oldTime.Hour != now.Hour)
                {
                    Lanravia.BLL.VisitAnalyticsPageDayHourGroupManager.InsertOrUpdateHour(now.AddHours(-1));
                }

                if (!string.IsNullOrWhiteSpace(json))
                {
                    // Unreadable JSON is ignored, leaving the current hour as the one to regroup.
                    try
                    {
                        var data = Lanravia.JsonHelper.StringToJson<ExecuteData>(json);
                        if (data != null)
                        {
                            if (data.Day != null)
                            {
                                // The full timestamp is kept, so the payload's time of day picks
                                // the hour.
                                now = data.Day.Value;
                            }
                        }
                    }
                    catch
                    {
                    }

                }

                Lanravia.BLL.VisitAnalyticsPageDayHourGroupManager.InsertOrUpdateHour(now);
            }

            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogApis)
            {
                var now = TimeHelper.Now;
                var oldTime = TimeHelper.Now;
                oldTime = oldTime.AddMinutes(VisitAnalyticsDayTask.Minutes);
                if (oldTime.Hour != now.Hour)
                {
                    Lanravia.BLL.VisitAnalyticsApiDayHourGroupManager.InsertOrUpdateHour(now.AddHours(-1));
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
                                now = data.Day.Value;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                Lanravia.BLL.VisitAnalyticsApiDayHourGroupManager.InsertOrUpdateHour(now);
            }

            // Success is reported even when both flags are off.
            return new KeyValuePair<bool, string>(true, "操作完成");
        }
    }
}
