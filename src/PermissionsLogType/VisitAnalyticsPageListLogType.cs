namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析页面的访问记录列表 枚举
    /// </summary>
    public enum VisitAnalyticsPageListLogType
    {
        /// <summary>
        /// 访问统计分析页面的访问记录列表
        /// </summary>
        VisitAnalyticsPageListList = 8,
        }
}
