/*
 * Recomputes daily visit totals for pages and for APIs, each section gated by its own flag in the
 * cached configuration. Without a payload, each section regroups yesterday during the first six
 * minutes after midnight and then regroups today. A JSON payload can also name a Day to regroup
 * and can widen the after-midnight window through Minutes. The hourly and province tasks reuse the
 * Minutes constant as their look-back offset.
 */
using System;
using System.Collections.Generic;

namespace Lanravia
{
    public class VisitAnalyticsDayTask : IMySubmitJob
    {
        /// <summary>
        /// Negative look-back in minutes, added to the current time; -6 gives a six-minute window
        /// after each midnight, or after each hour in the hourly task.
        /// </summary>
        public const int Minutes = -6;

        public class ExecuteData
        {
            public DateTime? Day { get; set; }

            public int? Minutes { get; set; }
        }

        public KeyValuePair<bool, string> Execute(string json = null)
        {
            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogPages)
            {
                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        // A parse error jumps to the empty catch, which skips both the Day regroup
                        // and the yesterday check; today is still regrouped below.
                        var data = Lanravia.JsonHelper.StringToJson<ExecuteData>(json);
                        if (data != null)
                        {
                            if (data.Day != null)
                            {
                                // Has its own try, so a failure for the requested day still lets
                                // the yesterday check run.
                                try
                                {
                                    Lanravia.BLL.VisitAnalyticsPageDayManager.InsertOrUpdate(data.Day.Value);
                                }
                                catch { }
                            }
                        }

                        var today = TimeHelper.Now.Date;
                        // A null payload or a missing Minutes value falls back to -6.
                        var lookBackMinutes = data?.Minutes == null ? Minutes : data.Minutes.Value;
                        // Normalizes the window to at least six minutes: values above 6 are
                        // negated (20 becomes -20), values from -5 to 6 become -6, and values of
                        // -6 or less are kept (-30 stays -30).
                        if (lookBackMinutes > 6)
                        {
                            lookBackMinutes = 0 - lookBackMinutes;
                        }
                        else if (lookBackMinutes > Minutes)
                        {
                            lookBackMinutes = Minutes;
                        }
                        // With a look-back of lookBackMinutes, yesterday is recomputed only while
                        // the current time is less than |lookBackMinutes| minutes past midnight.
                        // For example, with -20 this happens at 00:15 but not at 00:25.
                        if (TimeHelper.Now.AddMinutes(lookBackMinutes) < today)
                        {
                            Lanravia.BLL.VisitAnalyticsPageDayManager.InsertOrUpdate(today.AddDays(-1));
                        }
                    }
                    catch
                    {
                    }

                }
                else
                {
                    var today = TimeHelper.Now.Date;
                    if (TimeHelper.Now.AddMinutes(Minutes) < today)
                    {
                        Lanravia.BLL.VisitAnalyticsPageDayManager.InsertOrUpdate(today.AddDays(-1));
                    }
                }
                // Today is regrouped last, whatever the payload held.
                Lanravia.BLL.VisitAnalyticsPageDayManager.InsertOrUpdate(TimeHelper.Now.Date);
            }

            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogApis)
            {
                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        var data = Lanravia.JsonHelper.StringToJson<ExecuteData>(json);
                        if (data != null)
                        {
                            if (data.Day != null)
                            {
                                try
                                {
                                    Lanravia.BLL.VisitAnalyticsApiDayManager.InsertOrUpdate(data.Day.Value);
                                }
                                catch { }
                            }
                        }

                        var today = TimeHelper.Now.Date;
                        var lookBackMinutes = data?.Minutes == null ? Minutes : data.Minutes.Value;
                        if (lookBackMinutes > 6)
                        {
                            lookBackMinutes = 0 - lookBackMinutes;
                        }
                        else if (lookBackMinutes > Minutes)
                        {
                            lookBackMinutes = Minutes;
                        }
                        if (TimeHelper.Now.AddMinutes(lookBackMinutes) < today)
                        {
                            Lanravia.BLL.VisitAnalyticsApiDayManager.InsertOrUpdate(today.AddDays(-1));
                        }
                    }
                    catch
                    {
                    }

                }
                else
                {
                    var today = TimeHelper.Now.Date;
                    if (TimeHelper.Now.AddMinutes(Minutes) < today)
                    {
                        Lanravia.BLL.VisitAnalyticsApiDayManager.InsertOrUpdate(today.AddDays(-1));
                    }
                }
                Lanravia.BLL.VisitAnalyticsApiDayManager.InsertOrUpdate(TimeHelper.Now.Date);
            }
            // Success is returned even when errors inside the payload handling were swallowed.
            return new KeyValuePair<bool, string>(true, "操作完成");
        }
    }
}
