/*
 * A Web API action filter that logs API calls. When API logging is enabled in the cached config,
 * OnActionExecuting builds a VisitAnalyticsApiList record from the request and stores it in the
 * request's properties before the inherited permission check runs. OnActionExecuted first runs the
 * base handler, then fills in the status code and elapsed time and queues an insert on a
 * background task. Finally it removes the property whether or not anything was logged.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Http.ExceptionHandling;
using Lanravia.Models;
using System.Web.Http.Filters;
using System.Web.Http.Controllers;

namespace Lanravia.Models
{
    public class ApiAnalyticsAttribute : ApiValidateAttribute
    {
        /// <summary>
        /// Key of the request property that carries the record from OnActionExecuting to
        /// OnActionExecuted. The filter instance is shared by concurrent calls, so the record is
        /// kept with its own request; it is missing when logging is off or there is no request.
        /// </summary>
        const string VisitAnalyticsKey = "Lanravia.ApiAnalytics.VisitAnalytics";
        public ApiAnalyticsAttribute():base()
        {
        }

        /// <summary>
        /// 在控制器初始化之前
        /// </summary>
        /// <param name="filterContext">The filter context.</param>
        public override void OnActionExecuting(HttpActionContext filterContext)
        {
            // The flag is read on every call, and OnActionExecuted checks it again, so a record
            // already captured is dropped if logging is switched off mid-request.
            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogApis)
            {
                if (filterContext.Request != null)
                {
                    MyDictionary<string, object> Dict = new MyDictionary<string, object>();

                    // For POST and PUT, form fields are read first. If there are none, the body is
                    // parsed as UTF-8 JSON, and a parse failure is swallowed, leaving the empty
                    // dictionary. Other methods read the query string.
                    if (filterContext.Request.Method == HttpMethod.Post || filterContext.Request.Method == HttpMethod.Put)
                    {
                        Dict = PostHelper.GetMyDictionary(Lanravia.HttpContext.Current);
                        if (Dict.Count == 0)
                        {
                            try
                            {
                                Dict = JsonHelper.JsonToMyDictionary(PostHelper.GetPostBodyString(Lanravia.HttpContext.Current, Encoding.UTF8));
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        Dict = GetHelper.GetMyDictionary(Lanravia.HttpContext.Current);
                    }

                    var ip = Lanravia.IPUrlHelper.GetIP();
                    {


                        // client_id is passed through Lanravia_SubStringPading(100), and a missing
                        // key gives "". RenderDuration -1 marks the call as not yet measured, and
                        // the location fields start blank.
                        filterContext.Request.Properties[VisitAnalyticsKey] = new VisitAnalyticsApiList()
                        {
                            AddTime = TimeHelper.Now,
                            ClientId = Dict.GetStringValue("client_id", "").Lanravia_SubStringPading(100),
                            ClientIP = ip,
                            ISP = "",
                            PageUrl = IPUrlHelper.GetCurrentPage(),
                            Url = IPUrlHelper.GetUrl(),
                            RefererUrl = IPUrlHelper.GetLastUrl(),
                            UserAgent = filterContext.Request.Headers.UserAgent.ToString(),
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
            // This runs after the record is stored, so a record exists even if the base check then
            // handles the request.
            base.OnActionExecuting(filterContext);
            #endregion
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            base.OnActionExecuted(actionExecutedContext);

            // A missing key, because logging was off or there was no request, yields null and
            // skips logging.
            var visitAnalytics = actionExecutedContext.Request.Properties.TryGetValue(VisitAnalyticsKey, out var stored) ? stored as VisitAnalyticsApiList : null;
            if (VisitAnalyticsConfigManager.GetConfigByCache().EnableLogApis)
            {
                if (visitAnalytics != null)
                {
                    // When there is no response object, the call is recorded as 200.
                    if (actionExecutedContext?.Response?.StatusCode != null)
                    {
                        visitAnalytics.HttpCode = (int)actionExecutedContext.Response.StatusCode;
                    }
                    else
                    {
                        visitAnalytics.HttpCode = 200;
                    }
                    // Elapsed milliseconds between AddTime, set in OnActionExecuting, and now,
                    // cast to long.
                    visitAnalytics.RenderDuration = (long)TimeHelper.DateDiffMilliseconds(TimeHelper.Now, visitAnalytics.AddTime);
                    // The insert runs through TaskHelper.Run so the response does not wait on it;
                    // the lambda captures this request's record.
                    TaskHelper.Run(() =>
                    {
                        BLL.VisitAnalyticsApiListManager.Insert(visitAnalytics);

                    });
                }
            }
            // The key is removed whether or not logging happened.
            actionExecutedContext.Request.Properties.Remove(VisitAnalyticsKey);
        }
    }
}
