using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 访问统计日（ t_visit_analytics_day ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsDay:IModels
    {
        /// <summary>
        /// ID（ id ）（ bigint ）
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// 统计日（ analytics_day ）（ date ）
        /// </summary>
        public DateTime AnalyticsDay { get; set; } = DateTime.Now.Date;
        /// <summary>
        /// 页面访问次数（ page_views ）（ bigint ）
        /// </summary>
        public long PageViews { get; set; }
        /// <summary>
        /// 页面访问次数（ ip_views ）（ bigint ）
        /// </summary>
        public long IPViews { get; set; }
        /// <summary>
        /// 页面访问次数（ client_id_views ）（ bigint ）
        /// </summary>
        public long ClientIdViews { get; set; }

        /// <summary>
        /// 页面访问次数（ yesterday_page_views ）（ bigint ）
        /// </summary>
        public long YesterdayPageViews { get; set; }
        /// <summary>
        /// 页面访问次数（ yesterday_ip_views ）（ bigint ）
        /// </summary>
        public long YesterdayIPViews { get; set; }
        /// <summary>
        /// 页面访问次数（ yesterday_client_id_views ）（ bigint ）
        /// </summary>
        public long YesterdayClientIdViews { get; set; }

        /// <summary>
        /// 添加时间（ add_time ）（ datetime ）
        /// </summary>
        public DateTime AddTime { get; set; } = TimeHelper.Now;
    }
}
