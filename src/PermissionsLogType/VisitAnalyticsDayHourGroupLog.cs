/*
 * Registers the permission log type for hour-of-day visit statistics: RegistTo maps the name of
 * the enum member, valued 8, to its Chinese display label in a new dictionary.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    [Serializable]
    public class VisitAnalyticsDayHourGroupLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            MyDictionary<string, string> dic = new MyDictionary<string, string>();
            dic.Add(VisitAnalyticsDayHourGroupLogType.VisitAnalyticsDayHourGroupList.ToString(), "网站统计分时分析管理");
            return dic;
        }
    }

    public enum VisitAnalyticsDayHourGroupLogType
    {
        VisitAnalyticsDayHourGroupList = 8
    }
}
