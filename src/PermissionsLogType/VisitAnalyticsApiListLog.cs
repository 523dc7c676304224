/*
 * Registers one permission log type: each RegistTo call returns a new dictionary whose only entry
 * maps the VisitAnalyticsApiListList enum name to its Chinese display label.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站API访问(VisitAnalyticsApiList)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsApiListLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsApiListLogType.VisitAnalyticsApiListList.ToString(), "网站API访问管理");

            return BasicLogType;
        }
    }
}
