namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析页面路径的日访问统计小时统计(横坐标的24小时左右) 枚举
    /// </summary>
    public enum VisitAnalyticsPageDayHourGroupLogType
    {
        /// <summary>
        /// 访问统计分析页面路径的日访问统计小时统计(横坐标的24小时左右)
        /// </summary>
        VisitAnalyticsPageDayHourGroupList = 8,
        }
}
