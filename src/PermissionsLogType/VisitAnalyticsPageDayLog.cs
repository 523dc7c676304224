/*
 * Registers one permission log type: each RegistTo call returns a new dictionary whose only entry
 * maps the VisitAnalyticsPageDayList enum name to its Chinese display label.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站页面统计(VisitAnalyticsPageDay)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsPageDayLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsPageDayLogType.VisitAnalyticsPageDayList.ToString(), "网站页面统计分析管理");

            return BasicLogType;
        }
    }
}
