using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 接口访问统计所（ t_visit_analytics_api_day_hour_group ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsApiDayHourGroup : VisitAnalyticsDayHourGroup
    { }
}
