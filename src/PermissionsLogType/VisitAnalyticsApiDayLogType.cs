namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析API的日访问统计 枚举
    /// </summary>
    public enum VisitAnalyticsApiDayLogType
    {
        /// <summary>
        /// 访问统计分析API的日访问统计
        /// </summary>
        VisitAnalyticsApiDayList = 8,
        }
}
