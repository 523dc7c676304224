/*
 * Serves visitor-analytics endpoints in two groups, each action guarded by ApiAdminValidate and
 * answering with a ResultModel passed through SetCurrentPostLang on every return path. The Baidu
 * Tongji actions read the cached analytics configuration and refuse with code 10001 while the
 * account mode is 未设置. Otherwise they forward the posted date range to BaiduTongjiHelper and wrap
 * its result under code 10002, and any exception becomes a failure with code 0 carrying the
 * exception message. The configuration action and the local statistics actions read posted form
 * fields through PostHelper and write audit entries through PermissionsLogManager with the admin's
 * identity. The local statistics actions list and delete day, hour-group, province-group and raw
 * access records; the body's IsPage flag chooses between the page-visit tables and the API-visit
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Lanravia.BLL;
using Lanravia.Models;
using System.ComponentModel;
using Lanravia;

//api统计分析

namespace Lanravia.Controllers
{
    /// <summary>
    /// The Baidu actions wrap their whole body, including the configuration lookup, in try/catch,
    /// so a failure while loading the cached config is reported like any other error with code 0.
    /// The configuration and statistics actions have no try block, so exceptions thrown by their
    /// managers leave the action unhandled.
    /// </summary>
    public class Analytics_ApiManagerController : MyApiController
    {
        #region 百度统计分析
        /// <summary>
        /// Lists the sites of the configured Baidu account; it takes no body because GetSiteList is
        /// called without arguments.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiSiteList", false)]
        [Description("获取百度统计站点列表")]
        public ResultModel BaiduTongjiSiteList(long webId)
        {
            // The name passed here labels the response; on every path below Set then overwrites
            // success, code and message.
            ResultModel apiResult = new ResultModel("BaiduTongjiSiteList", 0, false);
            try
            {
                // The guard runs before any helper call, so an unconfigured system answers with
                // the 10001 message and never reaches BaiduTongjiHelper.
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                // list may come back null; the payload on the next line tolerates that instead of
                // throwing.
                var list = BaiduTongjiHelper.GetSiteList();
                // Wraps the sites in a table-style object. count falls back to 0 when list is
                // null, so a null list gives count 0 and array null, while a list of 3 sites gives
                // count 3. code is fixed at 0, and msg is cast to object because an anonymous type
                // cannot hold an untyped null literal.
                apiResult.Set(true, 10002, "获取站点列表成功！", new { count = list?.Count ?? 0, code = 0, msg = (object)null, array = list });
            }
            catch (Exception ex)
            {
                // Code 0 plus the exception text marks every failure of this action, including one
                // thrown while reading the configuration.
                apiResult.Set(false, 0, "获取站点列表失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Body of the date-ranged Baidu actions. Both dates go to the helper unchanged, with no
        /// order or range check here. A field missing from the body stays at default(DateTime),
        /// because nothing in this class assigns it.
        /// </summary>
        [Serializable]
        public class BaiduTongjiDateRangeModel
        {
            public DateTime startDate { get; set; }
            public DateTime endDate { get; set; }
        }

        /// <summary>
        /// Fetches the overview trend for the posted range; apart from the helper it calls and its
        /// message texts, it works exactly like the other date-ranged Baidu actions.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiOverviewTrend", false)]
        [Description("获取网站概况趋势数据")]
        public ResultModel BaiduTongjiOverviewTrend(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiOverviewTrend", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                // With no body, model is null and reading startDate throws inside the try, so the
                // caller gets the code-0 failure message rather than an unhandled error.
                var data = BaiduTongjiHelper.GetSiteOverviewTrend(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取趋势数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取趋势数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Overview of the regional distribution for the range, served by GetSiteOverviewRegion.
        /// This is a different helper from the per-province and per-country actions further down.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiOverviewRegion", false)]
        [Description("获取网站概况地域分布数据")]
        public ResultModel BaiduTongjiOverviewRegion(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiOverviewRegion", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                // Whatever the helper returns, null included, becomes the response payload as-is,
                // with success true and code 10002.
                var data = BaiduTongjiHelper.GetSiteOverviewRegion(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取地域分布数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取地域分布数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Overview of traffic sources for the range; the full source breakdown is served
        /// separately by BaiduTongjiAllSources.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiOverviewSource", false)]
        [Description("获取网站概况来源数据")]
        public ResultModel BaiduTongjiOverviewSource(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiOverviewSource", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                // The start and end dates pass through in that order; swapping them here would
                // silently change what the helper is asked for.
                var data = BaiduTongjiHelper.GetSiteOverviewSource(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取来源数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取来源数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Extends the date range with the granularity that GetTrendAnalysis receives as its third
        /// argument; the enum value is taken from the body unchanged.
        /// </summary>
        [Serializable]
        public class BaiduTongjiTrendAnalysisModel : BaiduTongjiDateRangeModel
        {
            /// <summary>
            /// A value missing from the body leaves the enum's default value, which is then
            /// forwarded to the helper as-is.
            /// </summary>
            public Lanravia.Enum.BaiduTongjiTrendTimeGran timeUnit { get; set; }
        }

        /// <summary>
        /// Trend analysis is the only Baidu action whose body carries more than two dates, so it
        /// binds the derived model instead of BaiduTongjiDateRangeModel.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiTrendAnalysis", false)]
        [Description("获取趋势分析数据")]
        public ResultModel BaiduTongjiTrendAnalysis(long webId, [FromBody] BaiduTongjiTrendAnalysisModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiTrendAnalysis", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                // The time unit travels with the dates; no other Baidu helper here receives it.
                var data = BaiduTongjiHelper.GetTrendAnalysis(model.startDate, model.endDate, model.timeUnit);
                apiResult.Set(true, 10002, "获取趋势分析数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取趋势分析数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Real-time visitors, like the site list, take no body: GetRealTimeVisitors is called with
        /// no date range, so the only input checked is the configuration guard.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiRealTimeVisitors", false)]
        [Description("获取实时访客数据")]
        public ResultModel BaiduTongjiRealTimeVisitors(long webId)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiRealTimeVisitors", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetRealTimeVisitors();
                apiResult.Set(true, 10002, "获取实时访客数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取实时访客数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Full source breakdown for the range via GetAllSources; the response shape is whatever
        /// that helper returns.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiAllSources", false)]
        [Description("获取全部来源数据")]
        public ResultModel BaiduTongjiAllSources(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiAllSources", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetAllSources(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取全部来源数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取全部来源数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Search-engine breakdown for the range. The configuration guard and error wrapping are
        /// the same as in every other Baidu action.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiSearchEngines", false)]
        [Description("获取搜索引擎数据")]
        public ResultModel BaiduTongjiSearchEngines(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiSearchEngines", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetSearchEngines(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取搜索引擎数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取搜索引擎数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Search-keyword data for the range via GetSearchKeywords.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiSearchKeywords", false)]
        [Description("获取搜索词数据")]
        public ResultModel BaiduTongjiSearchKeywords(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiSearchKeywords", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetSearchKeywords(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取搜索词数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取搜索词数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// External-link referrals for the range via GetExternalLinks.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiExternalLinks", false)]
        [Description("获取外部链接数据")]
        public ResultModel BaiduTongjiExternalLinks(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiExternalLinks", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetExternalLinks(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取外部链接数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取外部链接数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Visited-page statistics for the range. They come from the Baidu account through
        /// GetVisitedPages, not from the local page tables that VisitAnalyticsListList reads.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiVisitedPages", false)]
        [Description("获取受访页面数据")]
        public ResultModel BaiduTongjiVisitedPages(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiVisitedPages", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetVisitedPages(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取受访页面数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取受访页面数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Entry-page statistics for the range via GetEntryPages.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiEntryPages", false)]
        [Description("获取入口页面数据")]
        public ResultModel BaiduTongjiEntryPages(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiEntryPages", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetEntryPages(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取入口页面数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取入口页面数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Visited-domain statistics for the range via GetVisitedDomains.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiVisitedDomains", false)]
        [Description("获取受访域名数据")]
        public ResultModel BaiduTongjiVisitedDomains(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiVisitedDomains", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetVisitedDomains(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取受访域名数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取受访域名数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Regional data grouped by province via GetRegionByProvince. It comes from Baidu, unlike
        /// VisitAnalyticsDayProvinceGroupList, which reads local tables.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiRegionProvince", false)]
        [Description("获取地域分布（按省）数据")]
        public ResultModel BaiduTongjiRegionProvince(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiRegionProvince", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetRegionByProvince(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取地域分布（按省）数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取地域分布（按省）数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Regional data grouped by country via GetRegionByCountry; it has the same guard and
        /// payload handling as the province variant.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("BaiduTongjiRegionCountry", false)]
        [Description("获取地域分布（按国家）数据")]
        public ResultModel BaiduTongjiRegionCountry(long webId, [FromBody] BaiduTongjiDateRangeModel model)
        {
            ResultModel apiResult = new ResultModel("BaiduTongjiRegionCountry", 0, false);
            try
            {
                var config = VisitAnalyticsConfigManager.GetConfigByCache();
                if (config.BaiduAccountMode == Lanravia.Enum.BaiduTongjiAccountMode.未设置)
                {
                    apiResult.Set(false, 10001, "当前还未设置百度统计参数，请先配置百度统计账号信息");
                    return apiResult.SetCurrentPostLang();
                }
                var data = BaiduTongjiHelper.GetRegionByCountry(model.startDate, model.endDate);
                apiResult.Set(true, 10002, "获取地域分布（按国家）数据成功！", data);
            }
            catch (Exception ex)
            {
                apiResult.Set(false, 0, "获取地域分布（按国家）数据失败：" + ex.Message);
            }
            return apiResult.SetCurrentPostLang();
        }
        #endregion

        #region 统计分析配置
        /// <summary>
        /// Saves the analytics configuration from posted form fields rather than a JSON body. The
        /// response name set first is replaced by whatever ResultModel InsertOrUpdate returns.
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsConfig", false)]
        [Description("编辑统计分析配置")]
        public ResultModel VisitAnalyticsConfig(long webId)
        {
            ResultModel apiResult = new ResultModel("VisitAnalyticsConfigAPI", 0, false);
            // The principal is fetched before the save so that both audit entries below can record
            // the admin's ID, user name and display name.
            var principal = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            var action = "修改统计分析配置";

            Lanravia.Models.VisitAnalyticsConfig model = new Lanravia.Models.VisitAnalyticsConfig();
            // The account mode is read first, with 未设置 as the fallback passed to GetEnum, because
            // the validator set on the next line is chosen from it.
            model.BaiduAccountMode = PostHelper.GetEnum("BaiduAccountMode", Lanravia.Enum.BaiduTongjiAccountMode.未设置);

            // Fills the rest of the model from the post, using the validators GetFormValidator
            // returns for this mode and the literal "1". Moving this above the previous line would
            // build the validators from the enum's default value instead of the posted mode.
            UI.GetPostValue(model, VisitAnalyticsConfigManager.GetFormValidator(model.BaiduAccountMode, "1").formValidatorArray);

            // The manager's ResultModel replaces apiResult entirely, so success, message and
            // content now come from InsertOrUpdate.
            apiResult = VisitAnalyticsConfigManager.InsertOrUpdate(model);

            if (apiResult.success)
            {//成功 
                // The success entry prefixes the action text with 成功; the failure entry below
                // appends the manager's showMessage instead.
                PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsConfigLogType.VisitAnalyticsConfig, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                // content becomes "location" only after a successful save; after a failure it
                // keeps whatever InsertOrUpdate returned.
                apiResult.content = "location";
            }
            else
            {
                PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsConfigLogType.VisitAnalyticsConfig, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
            }

            return apiResult.SetCurrentPostLang();
        }
        #endregion

        #region VisitAnalyticsDay 天数据统计表
        /// <summary>
        /// 网站统计分析信息列表获取
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsDayList", false)]
        [Description("获取网站统计分析列表")]
        public ResultModel VisitAnalyticsDayList(long webId, [FromBody] GetVisitAnalyticsDayListModel model)
        {
            // Lists daily statistics: filters come from the JSON body, while paging comes from
            // posted form fields.
            ResultModel apiResult = new ResultModel("VisitAnalyticsDayList", 0, false);

            // The page and rp fields are read from the post independently of the body, so a client
            // supplies filters and paging through two separate channels.
            int curpage = PostHelper.GetInt("page", 1);
            int pageRecord = PostHelper.GetInt("rp", 23);

            // Clamping rules: a page below 1 becomes 1, and an rp outside 1 to 2000 becomes 20,
            // not the 23 used when rp is absent. For example, rp=0 or rp=5000 yields 20, while a
            // request with no rp keeps 23.
            if (curpage < 1) curpage = 1;
            if (pageRecord < 1 || pageRecord > 2000) pageRecord = 20;

            // GetAllList fills this through its out parameter, and ToResultJson then receives it
            // as the total for the grid.
            long totalCount = 0;
            // A true IsPage queries the page-visit day table, and false queries the API-visit day
            // table; both branches apply identical filters to different entity types.
            if (model.IsPage)
            {//网站
                #region 搜索
                // Starts from the predicate returned by MyExtensions.True and ANDs each filter
                // onto it; when the body sets no filter, only this starting predicate is passed to
                // GetAllList.
                var expList = MyExtensions.True<VisitAnalyticsPageDay>();

                if (model.MinTime != null)
                {
                    // Both bounds are cut to midnight and written back into model, because the
                    // expression captures model and reads MinTime when the query runs. MinTime is
                    // inclusive and MaxTime exclusive. For example, MinTime at 15:00 on day D and
                    // MaxTime at 09:00 on day D+3 select days D, D+1 and D+2.
                    model.MinTime = model.MinTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    // Truncating MaxTime excludes the whole of its own day; to include day D the
                    // caller must send a MaxTime on day D+1.
                    model.MaxTime = model.MaxTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay < model.MaxTime);
                }
                #endregion

                // Ordering handed to GetAllList: AnalyticsDay first, then ID, each with the flag
                // true.
                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDay, object>>, bool> {

                { a => a.AnalyticsDay, true },
                { a => a.ID, true }
                };

                // Returns only the requested page of rows; totalCount receives the count for the
                // full filter.
                var list = VisitAnalyticsPageDayManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);

                // Each page-day row is explicitly converted to VisitAnalyticsDay, so both branches
                // feed the same grid from VisitAnalyticsDayManager. A null list reaches
                // ToResultJson as null rows.
                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsDayManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsDay)x)));
            }
            else
            {//api
                #region 搜索
                // Mirrors the page branch against VisitAnalyticsApiDay; a filter changed in one
                // branch must be changed in the other to keep both views consistent.
                var expList = MyExtensions.True<VisitAnalyticsApiDay>();

                if (model.MinTime != null)
                {
                    model.MinTime = model.MinTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    model.MaxTime = model.MaxTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay < model.MaxTime);
                }
                #endregion

                // Same ordering as the page branch, typed for the API-day entity.
                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsApiDay, object>>, bool> {

                { a => a.AnalyticsDay, true },
                { a => a.ID, true }
                };

                // Same paging values and out count as the page branch, against the API-day
                // manager.
                var list = VisitAnalyticsApiDayManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);


                // API-day rows go through the same conversion and grid as page-day rows, so the
                // client receives one format whichever table was queried.
                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsDayManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsDay)x)));
            }

            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// The list and delete actions for day statistics share this body; deletion reads only
        /// IsPage from it, so the time fields matter only when listing.
        /// </summary>
        public class GetVisitAnalyticsDayListModel
        {
            public bool IsPage { get; set; } = true;//默认选中网站访问，api访问填写false
            /// <summary>
            /// Only the date part of this value takes effect, because the list action truncates it
            /// before filtering.
            /// </summary>
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
        }

        /// <summary>
        /// 删除网站统计分析信息
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsDayDelete", false)]
        [Description("删除网站统计分析信息")]
        public ResultModel VisitAnalyticsDayDelete(long webId, [FromBody] GetVisitAnalyticsDayListModel model)
        {
            // This response name survives only on the empty-ID path; otherwise DeleteList's result
            // replaces it.
            ResultModel apiResult = new ResultModel("VisitAnalyticsDayDeleteAPI", 0, false);
            // The principal is used by the audit entries written after the delete.
            var principal = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();

            // IDs come from the posted id field split on commas, not from the body. A null or
            // empty list returns code 10000 before any table is touched.
            List<long> ids = PostHelper.GetLongList("id", ',');

            if (ids == null || ids.Count == 0)
            {
                apiResult.Set(false, 10000, "请选择要操作的信息");
                return apiResult.SetCurrentPostLang();
            }

            // An ID is deleted only from the table IsPage selects, so the same body flag that
            // chose the listed table must be sent again on delete.
            if (model.IsPage)
            {//网站

                // The audit text embeds the ID list serialized by JsonHelper, so the log shows
                // exactly which rows were targeted.
                var action = "删除网站页面统计分析信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                // DeleteList's ResultModel becomes the response, carrying its own success flag and
                // showMessage.
                apiResult = VisitAnalyticsPageDayManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageDayLogType.VisitAnalyticsPageDayList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    // content is set to "2000" only after a successful delete.
                    apiResult.content = "2000";
                }
                else
                {
                    // On failure, the manager's showMessage is appended to the audit text so the
                    // reason is kept with the attempt.
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageDayLogType.VisitAnalyticsPageDayList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }
            else
            {
                // Same flow as the page branch, but it deletes from the API-day table and logs
                // under the API-day log type.
                var action = "删除网站Api统计分析信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                apiResult = VisitAnalyticsApiDayManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiDayLogType.VisitAnalyticsApiDayList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    apiResult.content = "2000";
                }
                else
                {
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiDayLogType.VisitAnalyticsApiDayList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }

            return apiResult.SetCurrentPostLang();
        }

        #endregion


        #region VisitAnalyticsDayHourGroup 天的小时内访问数分组表
        /// <summary>
        /// 网站统计分时分析信息列表获取
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsDayHourGroupList", false)]
        [Description("获取网站统计分时分析列表")]
        public ResultModel VisitAnalyticsDayHourGroupList(long webId, [FromBody] GetVisitAnalyticsDayHourGroupListModel model)
        {
            // Lists hour-grouped statistics. Paging and clamping work as in the day list, with an
            // extra filter on view counts.
            ResultModel apiResult = new ResultModel("VisitAnalyticsDayHourGroupList", 0, false);

            // Absent page and rp fields give page 1 and 23 rows, before the clamp below.
            int curpage = PostHelper.GetInt("page", 1);
            int pageRecord = PostHelper.GetInt("rp", 23);

            if (curpage < 1) curpage = 1;
            if (pageRecord < 1 || pageRecord > 2000) pageRecord = 20;

            long totalCount = 0;
            if (model.IsPage)
            {//网站
                #region 搜索
                // Page-branch predicate for hour groups; the API branch below builds the same
                // filters on VisitAnalyticsApiDayHourGroup.
                var expList = MyExtensions.True<VisitAnalyticsPageDayHourGroup>();


                // Count bounds apply to PageViews: MinCount is inclusive and MaxCount exclusive,
                // so MinCount 10 with MaxCount 20 keeps rows with 10 to 19 views. Each bound is
                // applied only when it is present.
                if (model.MinCount != null)
                {
                    expList = expList.And(li => li.PageViews >= model.MinCount);
                }
                if (model.MaxCount != null)
                {
                    expList = expList.And(li => li.PageViews < model.MaxCount);
                }

                // Day bounds behave as in the day list: they are truncated to midnight, MinTime is
                // inclusive and MaxTime is exclusive.
                if (model.MinTime != null)
                {
                    model.MinTime = model.MinTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    model.MaxTime = model.MaxTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay < model.MaxTime);
                }
                #endregion

                // Orders by AnalyticsDay, then ID; rows of one day are told apart only by ID here,
                // not by their hour.
                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, object>>, bool> {

                { a => a.AnalyticsDay, true },
                { a => a.ID, true }
                };

                // Fetches one page from the page-visit hour-group table, with the total written to
                // totalCount.
                var list = VisitAnalyticsPageDayHourGroupManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);

                // Rows are converted to VisitAnalyticsDayHourGroup so that page and API results
                // share the grid from VisitAnalyticsDayHourGroupManager.
                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsDayHourGroupManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsDayHourGroup)x)));
            }
            else
            {//api
                #region 搜索
                // The API entity is filtered on the same PageViews and AnalyticsDay members as the
                // page entity.
                var expList = MyExtensions.True<VisitAnalyticsApiDayHourGroup>();


                if (model.MinCount != null)
                {
                    expList = expList.And(li => li.PageViews >= model.MinCount);
                }
                if (model.MaxCount != null)
                {
                    expList = expList.And(li => li.PageViews < model.MaxCount);
                }

                if (model.MinTime != null)
                {
                    model.MinTime = model.MinTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    model.MaxTime = model.MaxTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay < model.MaxTime);
                }
                #endregion

                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsApiDayHourGroup, object>>, bool> {

                { a => a.AnalyticsDay, true },
                { a => a.ID, true }
                };

                // Fetches one page from the API-visit hour-group table.
                var list = VisitAnalyticsApiDayHourGroupManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);

                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsDayHourGroupManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsDayHourGroup)x)));
            }

            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Shared by the hour-group list and delete actions; the delete action ignores everything
        /// except IsPage.
        /// </summary>
        public class GetVisitAnalyticsDayHourGroupListModel
        {
            public bool IsPage { get; set; } = true;//默认选中网站访问，api访问填写false
            /// <summary>
            /// Both count bounds are long?, so an omitted bound stays null and its filter is
            /// skipped, while 0 is still applied.
            /// </summary>
            public long? MinCount { get; set; }
            public long? MaxCount { get; set; }
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
        }

        /// <summary>
        /// 删除网站统计分时分析信息
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsDayHourGroupDelete", false)]
        [Description("删除网站统计分时分析信息")]
        public ResultModel VisitAnalyticsDayHourGroupDelete(long webId, [FromBody] GetVisitAnalyticsDayHourGroupListModel model)
        {
            // Deletes hour-group rows by the posted comma-separated IDs; it follows the same
            // validate, delete, audit and content sequence as the day delete.
            ResultModel apiResult = new ResultModel("VisitAnalyticsDayHourGroupDeleteAPI", 0, false);
            var principal = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();

            // Parsed from the id form field; the body supplies only the table choice.
            List<long> ids = PostHelper.GetLongList("id", ',');

            if (ids == null || ids.Count == 0)
            {
                apiResult.Set(false, 10000, "请选择要操作的信息");
                return apiResult.SetCurrentPostLang();
            }

            // True deletes from the page-visit hour-group table and false from the API one; each
            // branch logs under its own log type.
            if (model.IsPage)
            {//网站

                var action = "删除网站页面统计分时分析信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                // The manager's result replaces the response built above.
                apiResult = VisitAnalyticsPageDayHourGroupManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageDayHourGroupLogType.VisitAnalyticsPageDayHourGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    apiResult.content = "2000";
                }
                else
                {
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageDayHourGroupLogType.VisitAnalyticsPageDayHourGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }
            else
            {
                var action = "删除网站API统计分时分析信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                // API-branch delete; its audit text differs from the page branch only in the table
                // it names.
                apiResult = VisitAnalyticsApiDayHourGroupManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiDayHourGroupLogType.VisitAnalyticsApiDayHourGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    apiResult.content = "2000";
                }
                else
                {
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiDayHourGroupLogType.VisitAnalyticsApiDayHourGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }

            return apiResult.SetCurrentPostLang();
        }

        #endregion


        #region VisitAnalyticsDayProvinceGroup 天的省区访问数分组表
        /// <summary>
        /// 网站统计省区分析信息列表获取
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsDayProvinceGroupList", false)]
        [Description("获取网站统计省区分析列表")]
        public ResultModel VisitAnalyticsDayProvinceGroupList(long webId, [FromBody] GetVisitAnalyticsDayProvinceGroupListModel model)
        {
            // Lists province-grouped statistics with an optional exact province-group filter on
            // top of the day range.
            ResultModel apiResult = new ResultModel("VisitAnalyticsDayProvinceGroupList", 0, false);

            // Paging fields are read and clamped exactly as in the other list actions.
            int curpage = PostHelper.GetInt("page", 1);
            int pageRecord = PostHelper.GetInt("rp", 23);

            if (curpage < 1) curpage = 1;
            if (pageRecord < 1 || pageRecord > 2000) pageRecord = 20;

            long totalCount = 0;
            if (model.IsPage)
            {//网站
                #region 搜索
                var expList = MyExtensions.True<VisitAnalyticsPageDayProvinceGroup>();

                // ProvinceGroup is skipped only when null or empty. A whitespace-only value is
                // still applied as an exact filter, unlike the access list, whose string filters
                // use IsNullOrWhiteSpace.
                if (!string.IsNullOrEmpty(model.ProvinceGroup))
                {
                    expList = expList.And(li => li.ProvinceGroup == model.ProvinceGroup);
                }

                // Truncated day bounds, with MinTime inclusive and MaxTime exclusive, as in the
                // day list.
                if (model.MinTime != null)
                {
                    model.MinTime = model.MinTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    model.MaxTime = model.MaxTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay < model.MaxTime);
                }

                #endregion

                // Orders by AnalyticsDay, then ID, as the other grouped lists do.
                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, object>>, bool> {

                { a => a.AnalyticsDay, true },
                { a => a.ID, true }
                };

                // Fetches one page from the page-visit province table.
                var list = VisitAnalyticsPageDayProvinceGroupManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);

                // Rows are converted to VisitAnalyticsDayProvinceGroup for the shared province
                // grid.
                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsDayProvinceGroupManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsDayProvinceGroup)x)));
            }
            else
            {//api
                #region 搜索
                // The API branch applies the identical province and day filters to
                // VisitAnalyticsApiDayProvinceGroup.
                var expList = MyExtensions.True<VisitAnalyticsApiDayProvinceGroup>();

                if (!string.IsNullOrEmpty(model.ProvinceGroup))
                {
                    expList = expList.And(li => li.ProvinceGroup == model.ProvinceGroup);
                }

                if (model.MinTime != null)
                {
                    model.MinTime = model.MinTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    model.MaxTime = model.MaxTime.Value.Date;
                    expList = expList.And(li => li.AnalyticsDay < model.MaxTime);
                }
                #endregion

                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsApiDayProvinceGroup, object>>, bool> {

                { a => a.AnalyticsDay, true },
                { a => a.ID, true }
                };

                // Fetches one page from the API-visit province table.
                var list = VisitAnalyticsApiDayProvinceGroupManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);

                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsDayProvinceGroupManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsDayProvinceGroup)x)));
            }

            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Shared by the province list and delete actions; a province value sent to the delete
        /// action has no effect.
        /// </summary>
        public class GetVisitAnalyticsDayProvinceGroupListModel
        {
            public bool IsPage { get; set; } = true;//默认选中网站访问，api访问填写false
            /// <summary>
            /// Compared with == against the stored group, so it must match exactly.
            /// </summary>
            public string ProvinceGroup { get; set; }
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
        }

        /// <summary>
        /// 删除网站统计省区分析信息
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsDayProvinceGroupDelete", false)]
        [Description("删除网站统计省区分析信息")]
        public ResultModel VisitAnalyticsDayProvinceGroupDelete(long webId, [FromBody] GetVisitAnalyticsDayProvinceGroupListModel model)
        {
            // Deletes province-group rows; it follows the same empty-ID guard, table choice and
            // audit pattern as the other delete actions.
            ResultModel apiResult = new ResultModel("VisitAnalyticsDayProvinceGroupDeleteAPI", 0, false);
            var principal = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();

            // A body alone is not enough: without the id field the action stops with code 10000.
            List<long> ids = PostHelper.GetLongList("id", ',');

            if (ids == null || ids.Count == 0)
            {
                apiResult.Set(false, 10000, "请选择要操作的信息");
                return apiResult.SetCurrentPostLang();
            }
            if (model.IsPage)
            {//网站

                var action = "删除网站页面统计省区分析信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                // The page-table delete result becomes the response.
                apiResult = VisitAnalyticsPageDayProvinceGroupManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageDayProvinceGroupLogType.VisitAnalyticsPageDayProvinceGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    apiResult.content = "2000";
                }
                else
                {
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageDayProvinceGroupLogType.VisitAnalyticsPageDayProvinceGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }
            else
            {
                var action = "删除网站Api统计省区分析信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                // The API-table delete result becomes the response.
                apiResult = VisitAnalyticsApiDayProvinceGroupManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiDayProvinceGroupLogType.VisitAnalyticsApiDayProvinceGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    apiResult.content = "2000";
                }
                else
                {
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiDayProvinceGroupLogType.VisitAnalyticsApiDayProvinceGroupList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }
            return apiResult.SetCurrentPostLang();
        }
        #endregion


        #region VisitAnalyticsList 网站访问列表
        /// <summary>
        /// 网站访问信息列表获取
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsListList", false)]
        [Description("获取网站访问列表")]
        public ResultModel VisitAnalyticsListList(long webId, [FromBody] GetVisitAnalyticsListListModel model)
        {
            // Lists raw access records. Unlike the grouped tables, they filter on client, URL,
            // HTTP status, location and exact timestamps.
            ResultModel apiResult = new ResultModel("VisitAnalyticsListList", 0, false);

            // Paging uses the same form fields, defaults and clamp as the grouped lists.
            int curpage = PostHelper.GetInt("page", 1);
            int pageRecord = PostHelper.GetInt("rp", 23);

            if (curpage < 1) curpage = 1;
            if (pageRecord < 1 || pageRecord > 2000) pageRecord = 20;

            long totalCount = 0;
            if (model.IsPage)
            {//网站
                #region 搜索
                // Starting predicate for page-visit access records; each string filter below is
                // skipped when blank or whitespace-only.
                var expList = MyExtensions.True<VisitAnalyticsPageList>();

                // ClientId, ClientIP and PageUrl must match the stored value exactly.
                if (!string.IsNullOrWhiteSpace(model.ClientId))
                {
                    expList = expList.And(li => li.ClientId == model.ClientId);
                }

                if (!string.IsNullOrWhiteSpace(model.ClientIP))
                {
                    expList = expList.And(li => li.ClientIP == model.ClientIP);
                }


                if (!string.IsNullOrWhiteSpace(model.PageUrl))
                {
                    expList = expList.And(li => li.PageUrl == model.PageUrl);
                }


                // Url and RefererUrl are substring matches through Contains, so a fragment such as
                // a path segment finds every record whose URL includes it.
                if (!string.IsNullOrWhiteSpace(model.Url))
                {
                    expList = expList.And(li => li.Url.Contains(model.Url));
                }


                if (!string.IsNullOrWhiteSpace(model.RefererUrl))
                {
                    expList = expList.And(li => li.RefererUrl.Contains(model.RefererUrl));
                }

                // HttpCode is matched exactly whenever it is present, 0 included.
                if (model.HttpCode != null)
                {
                    expList = expList.And(li => li.HttpCode == model.HttpCode);
                }

                // Province and City are exact matches, applied independently of each other.
                if (!string.IsNullOrWhiteSpace(model.Province))
                {
                    expList = expList.And(li => li.Province == model.Province);
                }


                if (!string.IsNullOrWhiteSpace(model.City))
                {
                    expList = expList.And(li => li.City == model.City);
                }

                // Unlike the day tables, AddTime bounds keep their time of day and both are
                // inclusive. MinTime 08:00 and MaxTime 18:00 on one day return records added in
                // that window, endpoints included.
                if (model.MinTime != null)
                {
                    expList = expList.And(li => li.AddTime >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    expList = expList.And(li => li.AddTime <= model.MaxTime);
                }


                #endregion

                // Ordered by ID alone, with the same true flag as the other lists.
                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageList, object>>, bool> {

                { a => a.ID, true }
                };

                // Fetches one page from the page-visit access table.
                var list = VisitAnalyticsPageListManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);

                // Rows are converted to VisitAnalyticsList so that page and API records share the
                // grid from VisitAnalyticsListManager.
                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsListManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsList)x)));
            }
            else
            {//api
                #region 搜索
                // The API branch repeats every filter against VisitAnalyticsApiList; both branches
                // must change together.
                var expList = MyExtensions.True<VisitAnalyticsApiList>();

                if (!string.IsNullOrWhiteSpace(model.ClientId))
                {
                    expList = expList.And(li => li.ClientId == model.ClientId);
                }

                if (!string.IsNullOrWhiteSpace(model.ClientIP))
                {
                    expList = expList.And(li => li.ClientIP == model.ClientIP);
                }


                if (!string.IsNullOrWhiteSpace(model.PageUrl))
                {
                    expList = expList.And(li => li.PageUrl == model.PageUrl);
                }


                if (!string.IsNullOrWhiteSpace(model.Url))
                {
                    expList = expList.And(li => li.Url.Contains(model.Url));
                }


                if (!string.IsNullOrWhiteSpace(model.RefererUrl))
                {
                    expList = expList.And(li => li.RefererUrl.Contains(model.RefererUrl));
                }

                if (model.HttpCode != null)
                {
                    expList = expList.And(li => li.HttpCode == model.HttpCode);
                }

                if (!string.IsNullOrWhiteSpace(model.Province))
                {
                    expList = expList.And(li => li.Province == model.Province);
                }


                if (!string.IsNullOrWhiteSpace(model.City))
                {
                    expList = expList.And(li => li.City == model.City);
                }

                if (model.MinTime != null)
                {
                    expList = expList.And(li => li.AddTime >= model.MinTime);
                }
                if (model.MaxTime != null)
                {
                    expList = expList.And(li => li.AddTime <= model.MaxTime);
                }


                #endregion

                var listOrder = new Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsApiList, object>>, bool> {

                { a => a.ID, true }
                };

                // Fetches one page from the API-visit access table.
                var list = VisitAnalyticsApiListManager.GetAllList(pageRecord, curpage, out totalCount, listOrder, expList);


                // API records go through the same conversion and grid as page records.
                apiResult.Set(true, 0, "获取数据成功！", VisitAnalyticsListManager.GetGrid().ToResultJson(curpage, totalCount, list?.Select(x => (VisitAnalyticsList)x)));
            }

            return apiResult.SetCurrentPostLang();
        }

        /// <summary>
        /// Shared by the access list and delete actions; deletion uses only IsPage.
        /// </summary>
        public class GetVisitAnalyticsListListModel
        {
            public bool IsPage { get; set; } = true;//默认选中网站访问，api访问填写false
            public string ClientId { get; set; }
            public string ClientIP { get; set; }
            public string PageUrl { get; set; }
            public string Url { get; set; }
            public string RefererUrl { get; set; }
            /// <summary>
            /// Nullable, so null skips the status filter while any number is compared exactly.
            /// </summary>
            public int? HttpCode { get; set; }
            public string Province { get; set; }
            public string City { get; set; }
            /// <summary>
            /// Compared against AddTime with full time of day; no truncation is applied in this
            /// action.
            /// </summary>
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
        }

        /// <summary>
        /// 删除网站访问信息
        /// </summary>
        [HttpPost]
        [ApiAdminValidate("VisitAnalyticsListDelete", false)]
        [Description("删除网站访问信息")]
        public ResultModel VisitAnalyticsListDelete(long webId, [FromBody] GetVisitAnalyticsListListModel model)
        {
            // Deletes access records from the table IsPage selects, using the posted
            // comma-separated IDs.
            ResultModel apiResult = new ResultModel("VisitAnalyticsListDeleteAPI", 0, false);
            var principal = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();

            // IDs are parsed from the id form field; nothing in the body selects rows.
            List<long> ids = PostHelper.GetLongList("id", ',');

            if (ids == null || ids.Count == 0)
            {
                apiResult.Set(false, 10000, "请选择要操作的信息");
                return apiResult.SetCurrentPostLang();
            }

            // True deletes page-visit access records; false deletes API-visit records under the
            // API log type.
            if (model.IsPage)
            {
                var action = "删除网站页面访问信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                // The page-table delete result replaces the response, and its success decides
                // which audit entry is written.
                apiResult = VisitAnalyticsPageListManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageListLogType.VisitAnalyticsPageListList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    apiResult.content = "2000";
                }
                else
                {
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsPageListLogType.VisitAnalyticsPageListList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }
            else
            {//api

                var action = "删除网站API访问信息[ID:" + JsonHelper.ToJsonString(ids) + "]资料";

                // The API-table delete result replaces the response the same way.
                apiResult = VisitAnalyticsApiListManager.DeleteList(ids);
                if (apiResult.success)
                {//成功 
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiListLogType.VisitAnalyticsApiListList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, "成功" + action);

                    apiResult.content = "2000";
                }
                else
                {
                    PermissionsLogManager.Insert(PermissionsLogType.VisitAnalyticsApiListLogType.VisitAnalyticsApiListList, principal.UserModel.ID, principal.UserModel.UserName, principal.UserModel.Name, action + "失败:" + apiResult.showMessage);
                }
            }
            // Language adjustment is applied to whichever ResultModel the chosen branch produced.
            return apiResult.SetCurrentPostLang();
        }
        #endregion
    }
}
