namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析页面的日访问统计 枚举
    /// </summary>
    public enum VisitAnalyticsPageDayLogType
    {
        /// <summary>
        /// 访问统计分析页面的日访问统计
        /// </summary>
        VisitAnalyticsPageDayList = 8,
        }
}
