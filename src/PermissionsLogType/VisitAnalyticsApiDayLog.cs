/*
 * Registers one permission log type: each RegistTo call returns a new dictionary whose only entry
 * maps the VisitAnalyticsApiDayList enum name to its Chinese display label.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站API访问统计(VisitAnalyticsApiDay)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsApiDayLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsApiDayLogType.VisitAnalyticsApiDayList.ToString(), "网站API统计分析管理");

            return BasicLogType;
        }
    }
}
