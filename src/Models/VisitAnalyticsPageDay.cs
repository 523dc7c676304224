using System;
using Lanravia.Json;
using Lanravia.V8;
using Newtonsoft.Json;
using Z.EntityFramework.Plus;

namespace Lanravia.Models
{
    /// <summary>
    /// 页面访问统计日（ t_visit_analytics_page_day ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsPageDay : VisitAnalyticsDay
    { }
}
