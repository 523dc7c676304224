using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 页面访问统计日-分时（ t_visit_analytics_page_day_hour_group ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsPageDayHourGroup:VisitAnalyticsDayHourGroup
    { }
}
