using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 页面访问统计列表（ t_visit_analytics_page_list ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsPageList : VisitAnalyticsList
    { }
}
