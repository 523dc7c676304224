namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 访问统计分析API的访问记录列表 枚举
    /// </summary>
    public enum VisitAnalyticsApiListLogType
    {
        /// <summary>
        /// 访问统计分析API的访问记录列表
        /// </summary>
        VisitAnalyticsApiListList = 8,
        }
}
