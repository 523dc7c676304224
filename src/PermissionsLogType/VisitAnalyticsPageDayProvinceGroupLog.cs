/*
 * Registers one permission log type: each RegistTo call builds a new dictionary holding the
 * VisitAnalyticsPageDayProvinceGroupList enum name as its key and its Chinese display label as its
 * value.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站页面统计(VisitAnalyticsPageDayProvinceGroup)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsPageDayProvinceGroupLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsPageDayProvinceGroupLogType.VisitAnalyticsPageDayProvinceGroupList.ToString(), "网站页面统计省区分析管理");

            return BasicLogType;
        }
    }
}
