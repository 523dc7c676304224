/*
 * Registers one permission log type: each RegistTo call builds a new dictionary holding the
 * VisitAnalyticsPageDayHourGroupList enum name as its key and its Chinese display label as its
 * value.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站页面统计(VisitAnalyticsPageDayHourGroup)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsPageDayHourGroupLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsPageDayHourGroupLogType.VisitAnalyticsPageDayHourGroupList.ToString(), "网站页面统计分时分析管理");

            return BasicLogType;
        }
    }
}
