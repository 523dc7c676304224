using System;
using System.Collections.Generic;

namespace Lanravia
{
    /// <summary>
    /// Scheduled job that recomputes per-province daily page and API statistics for today, plus
    /// yesterday just after midnight.
    /// </summary>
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
                var now = TimeHelper.Now.Date;

                // This holds only during the first six minutes after midnight. For example, at
                // 00:04 the time six minutes earlier is 23:58 on the previous day, so yesterday
                // gets a final recompute.
                if (TimeHelper.Now.AddMinutes(-6) < now)
                {
                    Lanravia.BLL.VisitAnalyticsPageDayProvinceGroupManager.InsertOrUpdate(now.AddDays(-1));
                }

                // A Day in the payload replaces today as the target, truncated to midnight. Parse
                // errors are swallowed, and the default target of today is kept.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        var ex = Lanravia.JsonHelper.StringToJson<ExecuteData>(json);
                        if (ex != null)
                        {
                            if (ex.Day != null)
                            {
                                now = ex.Day.Value.Date;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                Lanravia.BLL.VisitAnalyticsPageDayProvinceGroupManager.InsertOrUpdate(now);
            }

            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogApis)
            {
                var now = TimeHelper.Now.Date;
                // Uses the same midnight grace window as the page branch.
                if (TimeHelper.Now.AddMinutes(-6) < now)
                {
                    Lanravia.BLL.VisitAnalyticsApiDayProvinceGroupManager.InsertOrUpdate(now.AddDays(-1));
                }
                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        var ex = Lanravia.JsonHelper.StringToJson<ExecuteData>(json);
                        if (ex != null)
                        {
                            if (ex.Day != null)
                            {
                                now = ex.Day.Value.Date;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                Lanravia.BLL.VisitAnalyticsApiDayProvinceGroupManager.InsertOrUpdate(now);
            }

            return new KeyValuePair<bool, string>(true, "操作完成");
        }
    }
}
