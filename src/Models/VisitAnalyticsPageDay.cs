using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 页面访问统计日（ t_visit_analytics_page_day ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsPageDay : VisitAnalyticsDay
    { }
}
