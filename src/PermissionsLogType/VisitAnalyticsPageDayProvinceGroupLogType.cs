namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析页面的日访问统计按省统计 枚举
    /// </summary>
    public enum VisitAnalyticsPageDayProvinceGroupLogType
    {
        /// <summary>
        /// 访问统计分析页面的日访问统计按省统计
        /// </summary>
        VisitAnalyticsPageDayProvinceGroupList = 8,
        }
}
