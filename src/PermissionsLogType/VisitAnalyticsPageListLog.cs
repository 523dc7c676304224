/*
 * Registers one permission log type: each RegistTo call returns a new dictionary whose only entry
 * maps the VisitAnalyticsPageListList enum name to its Chinese display label.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 网站页面(VisitAnalyticsPageList)管理权限
    /// </summary>
    [Serializable()]
    public class VisitAnalyticsPageListLog: IPermissionsLogType
    {

        public MyDictionary<string,string> RegistTo()
        {
            MyDictionary<string, string> BasicLogType = new MyDictionary<string, string>();

            BasicLogType.Add(PermissionsLogType.VisitAnalyticsPageListLogType.VisitAnalyticsPageListList.ToString(), "网站页面访问管理");

            return BasicLogType;
        }
    }
}
