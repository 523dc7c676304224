using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 接口访问统计所（ t_visit_analytics_api_day ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsApiDay : VisitAnalyticsDay
    { }
}
