using System;
using Lanravia.Json;
using Lanravia.V8;
using Newtonsoft.Json;
using Z.EntityFramework.Plus;

namespace Lanravia.Models
{
    /// <summary>
    /// 页面访问统计列表（ t_visit_analytics_page_list ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsPageList : VisitAnalyticsList
    { }
}
