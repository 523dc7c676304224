using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 访问统计日-省份（ t_visit_analytics_day_province_group ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsDayProvinceGroup:IModels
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
        /// 省份（ province_group ）（ varchar(50) ）
        /// </summary>
        public string ProvinceGroup { get; set; } = string.Empty;
        /// <summary>
        /// 页面访问次数（ ip_views ）（ bigint ）
        /// </summary>
        public long IPViews { get; set; }

        /// <summary>
        /// 添加时间（ add_time ）（ datetime ）
        /// </summary>
        public DateTime AddTime { get; set; } = TimeHelper.Now;

    }
}
