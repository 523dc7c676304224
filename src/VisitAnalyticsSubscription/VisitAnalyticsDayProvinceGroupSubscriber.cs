/*
 * Subscribes to VisitAnalyticsList subjects and identifies itself through the fixed key string
 * returned by GetKey.
 */
using Lanravia.Models;
namespace Lanravia.VisitAnalyticsSubscription
{
    /// <summary>
    /// 更新当前省市分组分析数据
    /// </summary>
    public class VisitAnalyticsDayProvinceGroupSubscriber : ISubscriber<VisitAnalyticsList>
    {
        public override string GetKey()
        {
            return "更新当前省市分组分析数据";
        }
        public override void Accept(VisitAnalyticsList subject)
        {

        }
    }
}
