using System;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 访问统计列表（ t_visit_analytics_list ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsList : IModels
    {
        /// <summary>
        /// ID（ id ）（ bigint ）
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// ClientId（ client_id ）（ varchar(50) ）
        /// </summary>
        public string ClientId { get; set; } = string.Empty;
        /// <summary>
        /// Http Code（ http_code ）（ int(11) ）
        /// </summary>
        public int HttpCode { get; set; }
        /// <summary>
        /// ClientIP（ client_ip ）（ varchar(50) ）
        /// </summary>
        public string ClientIP { get; set; } = string.Empty;
        /// <summary>
        /// ISP（ isp ）（ varchar(50) ）
        /// </summary>
        public string ISP { get; set; } = string.Empty;

        /// <summary>
        /// CountryGroup（ country_group ）（ varchar(50) ）
        /// </summary>
        public string CountryGroup { get; set; } = string.Empty;
        /// <summary>
        /// Country（ country ）（ varchar(50) ）
        /// </summary>
        public string Country { get; set; } = string.Empty;

        /// <summary>
        /// ProvinceGroup（ province_group ）（ varchar(50) ）
        /// </summary>
        public string ProvinceGroup { get; set; } = string.Empty;
        /// <summary>
        /// Province（ province ）（ varchar(50) ）
        /// </summary>
        public string Province { get; set; } = string.Empty;
        /// <summary>
        /// City（ city ）（ varchar(50) ）
        /// </summary>
        public string City { get; set; } = string.Empty;

        /// <summary>
        /// Operating System（ operating_system ）（ varchar(100) ）
        /// </summary>
        public string OperatingSystem { get; set; } = string.Empty;
        /// <summary>
        /// OperatingSystemVersion（ operating_system_version ）（ varchar(50) ）
        /// </summary>
        public string OperatingSystemVersion { get; set; } = string.Empty;

        /// <summary>
        /// Browser（ browser ）（ varchar(100) ）
        /// </summary>
        public string Browser { get; set; } = string.Empty;
        /// <summary>
        /// Browser Version（ browser_version ）（ varchar(50) ）
        /// </summary>
        public string BrowserVersion { get; set; } = string.Empty;

        /// <summary>
        /// Page URL（ page_url ）（ varchar(300) ）
        /// </summary>
        public string PageUrl { get; set; } = string.Empty;
        /// <summary>
        /// URL（ url ）（ varchar(300) ）
        /// </summary>
        public string Url { get; set; } = string.Empty;
        /// <summary>
        /// Referer URL（ referer_url ）（ varchar(300) ）
        /// </summary>
        public string RefererUrl { get; set; } = string.Empty;

        /// <summary>
        /// Render Duration（ render_duration ）（ bigint ）
        /// </summary>
        public long RenderDuration { get; set; } = -1;

        /// <summary>
        /// UserAgent（ user_agent ）（ varchar(500) ）
        /// </summary>
        public string UserAgent { get; set; } = string.Empty;

        /// <summary>
        /// Add Time（ add_time ）（ datetime ）
        /// </summary>
        public DateTime AddTime { get; set; } = DateTime.Now;
    }
}
