/*
 * Registers one permission log type: each RegistTo call builds a new dictionary holding the
 * VisitAnalyticsApiDayProvinceGroupList enum name as its key and its Chinese display label as its
 * value.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站API访问统计(VisitAnalyticsApiDayProvinceGroup)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsApiDayProvinceGroupLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsApiDayProvinceGroupLogType.VisitAnalyticsApiDayProvinceGroupList.ToString(), "网站API统计省区分析管理");

            return BasicLogType;
        }
    }
}
