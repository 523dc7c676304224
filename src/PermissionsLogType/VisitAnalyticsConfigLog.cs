/*
 * Registers the permission log type for the analytics config: each RegistTo call returns a new
 * dictionary whose only entry maps the VisitAnalyticsConfig enum name to its label.
 */
namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 统计分析配置(VisitAnalyticsConfig)管理权限
    /// </summary>
    public class VisitAnalyticsConfigLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsConfigLogType.VisitAnalyticsConfig.ToString(), "统计分析配置管理");

            return BasicLogType;
        }
    }
}
