/*
 * Registers the permission log type for site visit records: RegistTo maps the name of the enum
 * member, valued 8, to its Chinese display label.
 */
using System;

namespace Lanravia.PermissionsLogType
{
    [Serializable]
    public class VisitAnalyticsListLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            MyDictionary<string, string> dic = new MyDictionary<string, string>();
            dic.Add(VisitAnalyticsListLogType.VisitAnalyticsListList.ToString(), "网站访问管理");
            return dic;
        }
    }

    public enum VisitAnalyticsListLogType
    {
        VisitAnalyticsListList = 8
    }
}
