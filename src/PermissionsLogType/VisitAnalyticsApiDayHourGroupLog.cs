/*
 * Registers one permission log type: each RegistTo call builds a new dictionary holding the
 * VisitAnalyticsApiDayHourGroupList enum name as its key and its Chinese display label as its
 * value.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站API访问统计(VisitAnalyticsApiDayHourGroup)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsApiDayHourGroupLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsApiDayHourGroupLogType.VisitAnalyticsApiDayHourGroupList.ToString(), "网站API统计分时分析管理");

            return BasicLogType;
        }
    }
}
