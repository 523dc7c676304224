namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析API的日访问统计的小时统计(横坐标的24小时左右) 枚举
    /// </summary>
    public enum VisitAnalyticsApiDayHourGroupLogType
    {
        /// <summary>
        /// 访问统计分析API的日访问统计的小时统计(横坐标的24小时左右)
        /// </summary>
        VisitAnalyticsApiDayHourGroupList = 8,
        }
}
