using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 页面访问统计日-省份（ t_visit_analytics_page_day_province_group ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsPageDayProvinceGroup: VisitAnalyticsDayProvinceGroup
    { }
}
