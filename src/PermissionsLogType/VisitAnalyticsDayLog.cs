/*
 * Registers the permission log type for daily visit statistics: RegistTo maps the name of the enum
 * member, valued 8, to its Chinese display label.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    [Serializable]
    public class VisitAnalyticsDayLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            MyDictionary<string, string> dic = new MyDictionary<string, string>();
            dic.Add(VisitAnalyticsDayLogType.VisitAnalyticsDayList.ToString(), "网站统计分析管理");
            return dic;
        }
    }

    public enum VisitAnalyticsDayLogType
    {
        VisitAnalyticsDayList = 8
    }
}
