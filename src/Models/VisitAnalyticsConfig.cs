using System;
using Lanravia.Enum;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 访问统计配置（ t_visit_analytics_config ）
    /// </summary>
    [Serializable]
    public class VisitAnalyticsConfig : IModels
    {
        /// <summary>
        /// ID（ id ）（ bigint ）
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// 百度统计账号模式（ cron_state_mode ）（ bigint ）
        /// </summary>
        public BaiduTongjiAccountMode BaiduAccountMode { get; set; }

        /// <summary>
        /// 网站后台统计模式（ business_state_mode ）（ bigint ）
        /// </summary>
        public SystemShowTongjiMode SystemShowTongji { get; set; }

        /// <summary>
        /// 百度账号（ username ）（ varchar(50) ）
        /// </summary>
        public string Username { get; set; } = string.Empty;

        /// <summary>
        /// 百度账号UID（ user_id ）（ varchar(50) ）
        /// </summary>
        public string UserId { get; set; } = string.Empty;

        /// <summary>
        /// AppID（ app_id ）（ varchar(50) ）
        /// </summary>
        public string AppId { get; set; } = string.Empty;

        /// <summary>
        /// SecretKey（ secret_key ）（ varchar(50) ）
        /// </summary>
        public string SecretKey { get; set; } = string.Empty;

        /// <summary>
        /// AccessToken（ access_token ）（ varchar(300) ）
        /// </summary>
        public string AccessToken { get; set; } = string.Empty;

        /// <summary>
        /// RefreshToken（ refresh_token ）（ varchar(300) ）
        /// </summary>
        public string RefreshToken { get; set; } = string.Empty;

        /// <summary>
        /// 站点Id（ site_id ）（ varchar(50) ）
        /// </summary>
        public string SiteID { get; set; } = string.Empty;

        /// <summary>
        /// 启用页面访问统计（ enable_log_pages ）（ bigint ）
        /// </summary>
        public bool EnableLogPages { get; set; } = true;

        /// <summary>
        /// 启用接口访问统计（ enable_log_apis ）（ bigint ）
        /// </summary>
        public bool EnableLogApis { get; set; }

        /// <summary>
        /// 记录非法接口访问统计（ log_illegal_access ）（ bigint ）
        /// </summary>
        public bool LogIllegalAccess { get; set; }

        /// <summary>
        /// 访问统计保存天数（ save_days ）（ int(11) ）
        /// </summary>
        public int SaveDays { get; set; } = 31;

        /// <summary>
        /// 排除后缀（ exclude_suffix_names ）（ varchar(300) ）
        /// </summary>
        public string ExcludeSuffixNames { get; set; } = string.Empty;

        /// <summary>
        /// 添加时间（ add_time ）（ datetime ）
        /// </summary>
        public DateTime AddTime { get; set; } = DateTime.Now;

        /// <summary>
        /// 添加IP（ add_ip ）（ varchar(50) ）
        /// </summary>
        public string AddIP { get; set; } = string.Empty;

        /// <summary>
        /// 修改时间（ update_time ）（ datetime ）
        /// </summary>
        public DateTime UpdateTime { get; set; } = DateTime.Now;

        /// <summary>
        /// 修改IP（ update_ip ）（ varchar(50) ）
        /// </summary>
        public string UpdateIP { get; set; } = string.Empty;

        /// <summary>
        /// 复制一份配置（缓存中的配置不被调用方修改）
        /// </summary>
        public VisitAnalyticsConfig Clone()
        {
            return (VisitAnalyticsConfig)MemberwiseClone();
        }
    }
}
