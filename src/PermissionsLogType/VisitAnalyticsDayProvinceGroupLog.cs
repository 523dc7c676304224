/*
 * Registers the permission log type for province-based visit statistics: RegistTo maps the name of
 * the enum member, valued 8, to its Chinese display label in a new dictionary.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    [Serializable]
    public class VisitAnalyticsDayProvinceGroupLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            MyDictionary<string, string> dic = new MyDictionary<string, string>();
            dic.Add(VisitAnalyticsDayProvinceGroupLogType.VisitAnalyticsDayProvinceGroupList.ToString(), "网站统计省区分析管理");
            return dic;
        }
    }

    public enum VisitAnalyticsDayProvinceGroupLogType
    {
        VisitAnalyticsDayProvinceGroupList = 8
    }
}
