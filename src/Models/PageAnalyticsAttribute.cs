/*
 * An MVC filter that logs page views, mirroring the API filter. When page logging is enabled,
 * OnActionExecuting captures a VisitAnalyticsPageList record in HttpContext.Items and then runs
 * the inherited permission check. OnResultExecuted runs the base handler and, unless the result is
 * a RedirectResult, adds the status code and elapsed time, then inserts the record on a background
 * task. Timing therefore covers the action and result rendering.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Http.ExceptionHandling;
using Lanravia.Models;
using System.Web.Http.Filters;
using System.Web.Http.Controllers;

namespace Lanravia.Models
{
    public class PageAnalyticsAttribute : PageValidateAttribute
    {
        /// <summary>
        /// Key of the request item that carries the record from OnActionExecuting to
        /// OnResultExecuted: the filter instance is shared by concurrent requests.
        /// </summary>
        const string VisitAnalyticsKey = "Lanravia.PageAnalytics.VisitAnalytics";
        public PageAnalyticsAttribute() : base()
        {
        }

        /// <summary>
        /// 在控制器初始化之前
        /// </summary>
        /// <param name="filterContext">The filter context.</param>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogPages)
            {
                if (filterContext.HttpContext != null)
                {

                    // The session ID serves as the client identifier for pages, instead of a
                    // request parameter.
                    string clientId = filterContext.HttpContext.Session.SessionID ?? "";

                    string url = IPUrlHelper.GetUrl();

                    var ip = Lanravia.IPUrlHelper.GetIP();
                    {


                        // Url is passed through Lanravia_SubStringPading(10000), and UserAgent is
                        // limited via StringHelper.GetLength2 to 2000. A missing referrer becomes
                        // "", and RenderDuration -1 marks the view as unmeasured.
                        filterContext.HttpContext.Items[VisitAnalyticsKey] = new VisitAnalyticsPageList()
                        {
                            AddTime = TimeHelper.Now,
                            ClientId = clientId,
                            ClientIP = ip,
                            ISP = "",
                            PageUrl = IPUrlHelper.GetCurrentPage(),
                            Url = url.Lanravia_SubStringPading(10000),
                            RefererUrl = filterContext.HttpContext.Request.UrlReferrer?.ToString() ?? "",
                            UserAgent = StringHelper.GetLength2(filterContext.HttpContext.Request.UserAgent, 2000),
                            OperatingSystem = HttpContext.UserAgent.OS.Name,
                            OperatingSystemVersion = HttpContext.UserAgent.OS.Version,
                            Browser = HttpContext.UserAgent.Browser.Name,
                            BrowserVersion = HttpContext.UserAgent.Browser.Version,
                            RenderDuration = -1,
                            Country = "",
                            CountryGroup = "",
                            Province = "",
                            ProvinceGroup = "",
                            City = "",
                        };
                    }
                }
            }
            #region  权限检查
            // The permission check runs after capture, so denied requests still leave a record in
            // Items.
            base.OnActionExecuting(filterContext);
            #endregion
        }


        public override void OnResultExecuted(ResultExecutedContext context)
        {
            base.OnResultExecuted(context);
            // When nothing was stored, the indexer returns null and the as-cast keeps it null,
            // which skips logging.
            var visitAnalytics = context.HttpContext.Items[VisitAnalyticsKey] as VisitAnalyticsPageList;
            // The exact type is compared, so only RedirectResult itself is skipped; other result
            // types are still logged.
            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogPages && visitAnalytics != null &&context.Result.GetType() != typeof(RedirectResult))
            {
                // The response's status code is used here; if there is no response, 200 is
                // recorded.
                if (context?.HttpContext?.Response?.StatusCode != null)
                {
                    visitAnalytics.HttpCode = context.HttpContext.Response.StatusCode;
                }
                else
                {
                    visitAnalytics.HttpCode = 200;
                }
                // Elapsed milliseconds between AddTime and now, covering both the action and the
                // result execution.
                visitAnalytics.RenderDuration = (long)TimeHelper.DateDiffMilliseconds(TimeHelper.Now, visitAnalytics.AddTime);
                // The insert runs on a background task so the page response is not held up by the
                // write.
                TaskHelper.Run(() =>
                {
                    BLL.VisitAnalyticsPageListManager.Insert(visitAnalytics);

                });
            }
        }

    }
}
