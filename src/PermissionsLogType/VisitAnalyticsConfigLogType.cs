namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 统计分析配置 枚举
    /// </summary>
    public enum VisitAnalyticsConfigLogType
    {
        /// <summary>
        /// 统计分析配置
        /// </summary>
        VisitAnalyticsConfig = 0,
        }
}
