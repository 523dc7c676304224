/*
 * Wraps the Baidu Tongji open API behind IBaiduTongjiService: it keeps an OAuth access token,
 * refreshes it with the stored refresh token, finds a site id, and fetches one analytics report
 * per public method. Every report method follows the same path: build a getData URL from the
 * current access token, the stored site id, a report method name, dates and a metrics list; send a
 * GET; deserialize the JSON into a response type; and hand its result to the ConvertData overload
 * for that type. The token, refresh token and site id are instance state shared by all calls, and
 * any change to them is pushed out through the optional config-update callback. Failed requests or
 * unparsable bodies never throw to the caller: report methods fall back to an empty model or list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Lanravia
{
    /// <summary>
    /// 百度账户服务
    /// </summary>
    public class BaiduAccountService : IBaiduTongjiService
    {
                #region 基础
        /// <summary>
        /// 百度Token结果
        /// </summary>
        [Serializable]
        public class BaiduTokenModel
        {
            /// <summary>
            /// Property names match the JSON keys of the token response, so JsonHelper can fill
            /// them without mapping; only access_token, refresh_token and expires_in are read back
            /// in GetAccessToken.
            /// </summary>
            public int expires_in { get; set; }
            public string refresh_token { get; set; }
            public string access_token { get; set; }
            public string session_secret { get; set; }
            public string session_key { get; set; }
            public string scope { get; set; }
        }
        #endregion

        /// <summary>
        /// Optional persistence hook; it stays null until SetBaiduConfigUpdateCallback is called,
        /// and every call site uses ?.Invoke, so without it token and site changes live only in
        /// this instance.
        /// </summary>
        private BaiduTongjiHelper.UpdateBaiduConfig _configUpdate;
        private string _apiKey = string.Empty;
        private string _secretKey = string.Empty;
        /// <summary>
        /// Replaced by each successful refresh, so the value here after a refresh is the one
        /// returned by the token endpoint, not the one passed to the constructor.
        /// </summary>
        private string _refreshToken = string.Empty;
        /// <summary>
        /// Sent as site_id by every report method; when blank, GetSiteList fills it with the first
        /// site in the account, so calling GetSiteList first gives the reports a site to query.
        /// </summary>
        private string _siteID = string.Empty;
        /// <summary>
        /// Cached token that every request carries; GetAccessToken decides whether it is reused as
        /// is or refreshed before use.
        /// </summary>
        private string _accessToken = string.Empty;
        /// <summary>
        /// 构造
        /// </summary>
        public BaiduAccountService(string apiKey, string secretKey, string accessToken, string refreshToken, string siteID)
        {
            // The constructor only stores the values; no network call happens until the first
            // method that needs a token runs.
            _apiKey = apiKey;
            _secretKey = secretKey;
            _accessToken = accessToken;
            _refreshToken = refreshToken;
            _siteID = siteID;
        }

        #region 内部逻辑
        /// <summary>
        /// 获得请求Token的跳转URL
        /// </summary>
        private string GetAuthorizeUrl()
        {
            // Builds the authorization page link for this api key with response_type=code, the
            // literal redirect_uri oob and scope basic; it needs no secret or token, only _apiKey.
            return "http://openapi.baidu.com/oauth/2.0/authorize?response_type=code&client_id=" + _apiKey + "&redirect_uri=oob&scope=basic&display=popup";
        }
        /// <summary>
        /// 设置配置更新后的回调
        /// </summary>
        /// <param name="configUpdate"></param>
        public override void SetBaiduConfigUpdateCallback(BaiduTongjiHelper.UpdateBaiduConfig configUpdate)
        {
            // Overwrites any earlier callback, so only the last one set receives later token and
            // site updates.
            _configUpdate = configUpdate;
        }
        /// <summary>
        /// 获得AccessToken
        /// </summary>
        public override string GetAccessToken()
        {
            //已经过期 或 ACEESSTOKEN为空
            if (BaiduTongjiHelper.ExpiresTime < DateTime.Now.AddDays(1) || string.IsNullOrWhiteSpace(_accessToken))
            {
                // The three strings are joined before the blank test, so the refresh is attempted
                // when at least one of them holds non-whitespace text.
                if (!string.IsNullOrWhiteSpace(_apiKey + _secretKey + _refreshToken))
                {
                    // The refresh request carries the refresh token and the secret key in the
                    // query string. This is a GET, so those values appear in the request URL, which
                    // HTTPS keeps from anyone on the path.
                    var url = "https://openapi.baidu.com/oauth/2.0/token?grant_type=refresh_token&refresh_token=" + _refreshToken + "&client_id=" + _apiKey + "&client_secret=" + _secretKey;
                    // Key is read as the success flag and Value as the response body; on a failed
                    // call the block is skipped and the cached token is returned unchanged.
                    var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
                    if (httpResult.Key == true)
                    {
                        try
                        {
                            // A body that does not parse throws here, and the empty catch below
                            // leaves the cached token in place.
                            var data = JsonHelper.StringToJson<BaiduTokenModel>(httpResult.Value);
                            // Only a response carrying a non-blank access_token updates state, so
                            // an error body that parses but has no token changes nothing.
                            if (!string.IsNullOrWhiteSpace(data.access_token))
                            {
                                _accessToken = data.access_token;
                                // The endpoint returns a new refresh token with each grant;
                                // storing it means the next refresh sends the new value rather
                                // than the one from the constructor.
                                _refreshToken = data.refresh_token;
                                // Passes the new pair, the current site id and expires_in so the
                                // caller can persist them; the refresh itself does not set
                                // BaiduTongjiHelper.ExpiresTime.
                                _configUpdate?.Invoke(_accessToken, _refreshToken, _siteID, data.expires_in);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // Returns the refreshed token on success, otherwise whatever was cached, which may be
            // empty or stale; callers get no signal of which happened.
            return _accessToken;
        }
        /// <summary>
        /// 获得网站列表
        /// </summary>
        public override List<BaiduTongjiResponse.GetSiteListModel> GetSiteList()
        {
            // GetAccessToken runs while the URL is built, so listing sites can itself trigger a
            // token refresh and callback before the request goes out.
            var url = IPUrlHelper.SetRequest("https://openapi.baidu.com/rest/2.0/tongji/config/getSiteList", "access_token", GetAccessToken());
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetSiteListResponseBodyData>(httpResult.Value);
                    // An already set site id is never replaced here, so a configured site keeps
                    // priority over the account's first site.
                    if (string.IsNullOrWhiteSpace(_siteID))
                    {
                        // Each step is null-guarded: no data, no list or an empty list all end in
                        // an empty string, and a numeric site_id becomes its decimal text.
                        _siteID = data?.list?.FirstOrDefault()?.site_id.ToString() ?? "";
                        // Fires whenever the site id started blank, even if it is still blank
                        // after the lookup; the fourth argument is null because no new token
                        // lifetime is known.
                        _configUpdate?.Invoke(_accessToken, _refreshToken, _siteID, null);
                    }
                    // Returns the deserialized list, which may be null if the body had no list.
                    return data?.list;
                }
                catch
                {
                }
            }
            // Unlike the report methods, a failure here yields null rather than an empty list.
            return null;
        }
        #endregion

        #region 访客-概况
        /// <summary>
        /// 获取时间趋势数据
        /// 最多查询一个时间段 最多15天
        /// </summary>
        public override List<BaiduTongjiResponse.ReturnOverviewModel> GetSiteOverviewTrend(DateTime startDate, DateTime endDate)
        {
            // Dates go out as eight digits, year then month then day; the arguments after the base
            // URL are name and value pairs, so their order in pairs matters but the order of the
            // pairs does not change the query meaning.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken()
                , "site_id", _siteID
                , "method", "overview/getTimeTrendRpt"
                , "start_date", startDate.ToString("yyyyMMdd")
                , "end_date", endDate.ToString("yyyyMMdd")
                , "metrics", "pv_count,visitor_count,ip_count,bounce_ratio,avg_visit_time,trans_count"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetOverviewResponseBodyData>(httpResult.Value);
                    // ConvertData is picked by overload on the result type; a null result is
                    // passed through as null.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // A failed request or parse returns an empty list, so callers can iterate without a
            // null check.
            return new List<BaiduTongjiResponse.ReturnOverviewModel>();
        }
        /// <summary>
        /// 获取访客归属地数据
        /// 最多查询一个时间段 最多15天
        /// </summary>
        public override List<BaiduTongjiResponse.ReturnLocationOverviewModel> GetSiteOverviewRegion(DateTime startDate, DateTime endDate)
        {
            // Same request shape as the trend report, only the method name and metrics differ; the
            // metrics list includes simple_district_title so region names come back beside the
            // counts.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken()
                , "site_id", _siteID
                , "method", "overview/getDistrictRpt"
                , "start_date", startDate.ToString("yyyyMMdd")
                , "end_date", endDate.ToString("yyyyMMdd")
                , "metrics", "simple_district_title,pv_count,ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetLocationOverviewResponseBodyData>(httpResult.Value);
                    // The response type here is the location one, which selects the ConvertData
                    // overload producing ReturnLocationOverviewModel rows.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Empty list on failure, matching GetSiteOverviewTrend.
            return new List<BaiduTongjiResponse.ReturnLocationOverviewModel>();
        }
        /// <summary>
        /// 获取流量来源概况
        /// 最多查询一个时间段 最多15天
        /// </summary>
        public override BaiduTongjiResponse.ReturnOverviewSourceModel GetSiteOverviewSource(DateTime startDate, DateTime endDate)
        {
            // overview/getCommonTrackRpt is requested with only pv_count and ratio, so the
            // converted model can hold no other figures.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken()
                , "site_id", _siteID
                , "method", "overview/getCommonTrackRpt"
                , "start_date", startDate.ToString("yyyyMMdd")
                , "end_date", endDate.ToString("yyyyMMdd")
                , "metrics", "pv_count,ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetOverviewSourceResponseBodyData>(httpResult.Value);
                    // The result goes through the source overview overload of ConvertData.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnOverviewSourceModel();
        }
        #endregion

        #region 访客-实时访客
        /// <summary>
        /// 获取实时访客数据
        /// 直接获取 每次一组数据
        /// </summary>
        public override BaiduTongjiResponse.ReturnLatestVisitorsModel GetRealTimeVisitors()
        {
            // Takes no dates; the report is ordered newest start_time first, starting at index 0,
            // so the first rows of the result are the most recent visits.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken()
                , "site_id", _siteID
                , "method", "trend/latest/a"
                , "metrics", "area,source,access_page,keyword,searchword,is_ad,visitorId,ip,visit_time,visit_pages,start_time" //全部参数
                , "order", "start_time,desc" //默认
                , "start_index", "0" //最大 17280=24*60*12
                , "max_results", "100000"//最大10万条
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetLatestVisitorsResponseBodyData>(httpResult.Value);
                    // The latest-visitors response type selects the ConvertData overload that
                    // builds ReturnLatestVisitorsModel.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnLatestVisitorsModel();
        }
        #endregion






        #region 来源分析-来源网站
        /// <summary>
        /// 来源网站
        /// </summary>
        public override BaiduTongjiResponse.ReturnAllSourcesModel GetAllSources(DateTime startDate, DateTime endDate)
        {
            // From here on each report asks for rows from index 0 up to the same max_results cap
            // and sends both dates in the same eight-digit format.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "source/all/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetAllSourcesResponseBodyData>(httpResult.Value);
                    // The all-sources response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnAllSourcesModel();
        }
        #endregion

        #region 受访分析-受访页面
        /// <summary>
        /// 受访页面
        /// </summary>
        public override BaiduTongjiResponse.ReturnVisitedPagesModel GetVisitedPages(DateTime startDate, DateTime endDate)
        {
            // visit/toppage/a is asked for page-level counts such as exit_count and exit_ratio,
            // which the other reports here do not request.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "visit/toppage/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,visitor_count,ip_count,visit1_count,outward_count,exit_count,average_stay_time,exit_ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetVisitedPagesResponseBodyData>(httpResult.Value);
                    // The visited-pages response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnVisitedPagesModel();
        }
        #endregion

        #region 受访分析-入口页面
        /// <summary>
        /// 入口页面
        /// </summary>
        public override BaiduTongjiResponse.ReturnEntryPagesModel GetEntryPages(DateTime startDate, DateTime endDate)
        {
            // visit/landingpage/a is the only report here that requests out_pv_count.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "visit/landingpage/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio,out_pv_count"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetEntryPagesResponseBodyData>(httpResult.Value);
                    // The entry-pages response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnEntryPagesModel();
        }
        #endregion


        #region 来源分析-受访域名
        /// <summary>
        /// 受访域名
        /// </summary>
        public override BaiduTongjiResponse.ReturnVisitedDomainsModel GetVisitedDomains(DateTime startDate, DateTime endDate)
        {
            // visit/topdomain/a asks for session_bounce_ratio and average_stay_time where most
            // other reports ask for bounce_ratio and avg_visit_time.
            var url = IPUrlHelper.SetRequest(
               "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
               , "access_token", GetAccessToken(),
               "site_id", _siteID,
                "method", "visit/topdomain/a",
                 "start_index", "0", //最大 17280=24*60*12
                 "max_results", "100000",//最大10万条
                 "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                 "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                 "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,session_bounce_ratio,avg_visit_pages,average_stay_time"
               );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetVisitedDomainsResponseBodyData>(httpResult.Value);
                    // The visited-domains response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnVisitedDomainsModel();
        }
        #endregion

        #region 来源分析-地域分布
        /// <summary>
        /// 地域分布
        /// </summary>
        public override BaiduTongjiResponse.ReturnRegionByProvinceModel GetRegionByProvince(DateTime startDate, DateTime endDate)
        {
            // visit/district/a and visit/world/a below send the same metrics list; only the method
            // name and response type tell them apart.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "visit/district/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetRegionByProvinceResponseBodyData>(httpResult.Value);
                    // The province response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnRegionByProvinceModel();
        }

        /// <summary>
        /// 国外分布
        /// </summary>
        public override BaiduTongjiResponse.ReturnRegionByCountryModel GetRegionByCountry(DateTime startDate, DateTime endDate)
        {
            // Same request as GetRegionByProvince except for the method name visit/world/a.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "visit/world/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetRegionByCountryResponseBodyData>(httpResult.Value);
                    // The country response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnRegionByCountryModel();
        }
        #endregion

        #region 来源分析-搜索词分析
        /// <summary>
        /// 搜索词分析
        /// </summary>
        public override BaiduTongjiResponse.ReturnSearchKeywordsModel GetSearchKeywords(DateTime startDate, DateTime endDate)
        {
            // source/searchword/a uses the common twelve-metric list shared with the source and
            // region reports.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "source/searchword/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetSearchKeywordsResponseBodyData>(httpResult.Value);
                    // The search-keywords response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnSearchKeywordsModel();
        }
        #endregion

        #region 趋势分析-时间趋势
        /// <summary>
        /// 时间趋势
        /// </summary>
        /// <param name="gran">细粒度</param>
        public override BaiduTongjiResponse.ReturnTrendAnalysisModel GetTrendAnalysis(DateTime startDate, DateTime endDate, Enum.BaiduTongjiTrendTimeGran gran)
        {
            // gran is sent as the enum member's name text, so the member names of
            // BaiduTongjiTrendTimeGran are the exact values the API receives; this report also
            // adds cost and income metrics that no other report requests.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "trend/time/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "gran", gran.ToString(),
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio,avg_trans_cost,income,profit,roi"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetTrendAnalysisResponseBodyData>(httpResult.Value);
                    // The trend-analysis response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnTrendAnalysisModel();
        }
        #endregion



        #region 来源分析-搜索引擎
        /// <summary>
        /// 搜索引擎
        /// </summary>
        public override BaiduTongjiResponse.ReturnSearchEnginesModel GetSearchEngines(DateTime startDate, DateTime endDate)
        {
            // source/engine/a uses the common twelve-metric list shared with the other source
            // reports.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "source/engine/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetSearchEnginesResponseBodyData>(httpResult.Value);
                    // The search-engines response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnSearchEnginesModel();
        }
        #endregion


        #region 来源分析-外部链接
        /// <summary>
        /// 外部链接
        /// </summary>
        public override BaiduTongjiResponse.ReturnExternalLinksModel GetExternalLinks(DateTime startDate, DateTime endDate)
        {
            // source/link/a uses the same common metric list as the other source reports.
            var url = IPUrlHelper.SetRequest(
                "https://openapi.baidu.com/rest/2.0/tongji/report/getData"
                , "access_token", GetAccessToken(),
                "site_id", _siteID,
                 "method", "source/link/a",
                  "start_index", "0", //最大 17280=24*60*12
                  "max_results", "100000",//最大10万条
                  "start_date", startDate.ToString("yyyyMMdd"), //最大 37天
                  "end_date", endDate.ToString("yyyyMMdd"), //最大 37天
                  "metrics", "pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"
                );
            var httpResult = HttpHelper.GetHttpHelper().GetWithStatus(url);
            if (httpResult.Key == true)
            {
                try
                {
                    var data = JsonHelper.StringToJson<BaiduTongjiResponse.GetExternalLinksResponseBodyData>(httpResult.Value);
                    // The external-links response type selects its own ConvertData overload.
                    return ConvertData(data?.result);
                }
                catch
                {
                }
            }
            // Failure yields a new, unfilled model instead of null.
            return new BaiduTongjiResponse.ReturnExternalLinksModel();
        }
        #endregion

    }
}
