using System;
using Lanravia.Json;
using Lanravia.V8;
using Newtonsoft.Json;
using Z.EntityFramework.Plus;

namespace Lanravia.Models
{
    /// <summary>
    /// 页面访问统计日-省份（ t_visit_analytics_page_day_province_group ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsPageDayProvinceGroup: VisitAnalyticsDayProvinceGroup
    { }
}
