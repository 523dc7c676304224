/*
 * Scheduled job that deletes page and API visit records older than the configured retention
 * period, then reports a success flag plus a log message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanravia.BLL;
using Lanravia.Models;

namespace Lanravia
{
    /// <summary>
    /// 清理过期的访问统计记录
    /// </summary>
    public class VisitAnalyticsClearTask : IMySubmitJob
    {
        /// <returns>Key：是否成功，Value：综合的日志结果</returns>
        public KeyValuePair<bool, string> Execute(string json = null)
        {
            try
            {
                var minDate = TimeHelper.Now.Date;
                int saveDays = VisitAnalyticsConfigManager.GetConfigByCache().SaveDays;
                // With SaveDays 30 the cutoff is midnight 30 days before today; SaveDays 0 makes
                // it midnight today.
                minDate = minDate.AddDays(0 - saveDays);

                if (VisitAnalyticsConfigManager.GetConfigByCache().BaiduAccountMode != Enum.BaiduTongjiAccountMode.未设置)
                {
                    // Runs only when an account mode is set; its return value is not used.
                    BaiduTongjiHelper.GetAccessToken();
                }

                var pageCount = VisitAnalyticsPageListManager.Clear(minDate);
                var apiCount = VisitAnalyticsApiListManager.Clear(minDate);

                // A negative count is read as failure, so the task succeeds if either Clear
                // returns zero or more; negatives count as 0 in the total, e.g. -1 and 5 report 5.
                if (pageCount > -1 || apiCount > -1)
                {
                    return new KeyValuePair<bool, string>(true, string.Format("成功清理[{0}]前{1}条数据[{2}条页面数据,{3}条API数据]", minDate.ToString("yyyy-MM-dd"), Math.Max(0, pageCount) + Math.Max(0, apiCount), pageCount, apiCount));
                }
                return new KeyValuePair<bool, string>(false, "清理失败");
            }
            catch (Exception e)
            {
                return new KeyValuePair<bool, string>(false, e.Message);
            }
        }
    }
}
