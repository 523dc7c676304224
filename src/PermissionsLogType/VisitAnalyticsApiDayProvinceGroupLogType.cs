namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析API的日访问统计按省统计 枚举
    /// </summary>
    public enum VisitAnalyticsApiDayProvinceGroupLogType
    {
        /// <summary>
        /// 访问统计分析API的日访问统计按省统计
        /// </summary>
        VisitAnalyticsApiDayProvinceGroupList = 8,
        }
}
