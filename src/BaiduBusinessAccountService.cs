/*
 * Queries the Tongji statistics API with the credentials of one account. Each report method posts
 * JSON with two parts. The header holds the user name and an access token. The body holds the site
 * id, the date range, the metrics and a report method name. The reply is parsed into the nested
 * response classes, and the first data entry's result goes to IBaiduTongjiService.ConvertData.
 * Every request first calls GetAccessToken, which refreshes the token near expiry and reports new
 * values through the callback set by SetBaiduConfigUpdateCallback. The report methods send
 * whatever site id is held when they are called, so an instance built without one needs
 * GetSiteList to run first to fill it.
 */
using Lanravia.Enum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using static Lanravia.BaiduTongjiHelper;
using static Lanravia.BaiduTongjiResponse;

namespace Lanravia
{
    /// <summary>
    /// Keeps one account's credentials, tokens and site id in mutable fields. Token refreshes and
    /// the site lookup overwrite these fields as calls are made, so an instance carries state from
    /// one call to the next.
    /// </summary>
    public class BaiduBusinessAccountService : IBaiduTongjiService
    {
        /// <summary>
        /// Receives refreshed tokens and a discovered site id. It is null until
        /// SetBaiduConfigUpdateCallback runs, and every invocation uses ?., so nothing is reported
        /// while it is unset.
        /// </summary>
        UpdateBaiduConfig _configUpdate;
        /// <summary>
        /// Sent as the userName header of every request, the site list included.
        /// </summary>
        string _userName = string.Empty;
        /// <summary>
        /// _userId, _appId and _secretKey are read only when the token refresh URL is built.
        /// </summary>
        string _userId = string.Empty;
        string _appId = string.Empty;
        string _secretKey = string.Empty;
        /// <summary>
        /// Replaced whenever a refresh returns a non-blank token, and the refresh token is replaced
        /// in the same step, so the next refresh uses the newest refresh token.
        /// </summary>
        string _accessToken = string.Empty;
        string _refreshToken = string.Empty;
        /// <summary>
        /// Sent as site_id in every getData body. It stays empty until the constructor is given one
        /// or GetSiteList fills it.
        /// </summary>
        string _siteID = string.Empty;


        /// <summary>
        /// Stores the values as given, with no checks. A null argument replaces the field's
        /// empty-string default.
        /// </summary>
        public BaiduBusinessAccountService(string userName, string userId, string appId, string secretKey, string accessToken, string refreshToken, string siteID)
        {
            _userName = userName;
            _userId = userId;
            _appId = appId;
            _secretKey = secretKey;
            _accessToken = accessToken;
            _refreshToken = refreshToken;
            _siteID = siteID;
        }
        /// <summary>
        /// Can be set at any time, but a token refresh or site lookup that happens before it is set
        /// is not reported anywhere.
        /// </summary>
        public override void SetBaiduConfigUpdateCallback(UpdateBaiduConfig configUpdate)
        {
            _configUpdate = configUpdate;
        }

        ///<summary>
        ///1.Call BaiduTongjiHelper's ExpiresTime field to determine whether the token has expired.
        ///2.If the token expires, call the refresh token interface to update the token, and call the configUpdate(the BaiduTongjiHelper's update configuration function) provided in the second step to update the token.
        ///3.Return token
        ///</summary>
        public override string GetAccessToken()
        {
            // A refresh is attempted when the shared BaiduTongjiHelper.ExpiresTime is less than a
            // day after the local clock, or already past, or when no token is held. For example,
            // an expiry 20 hours away satisfies ExpiresTime < now + 1 day and triggers a refresh;
            // one 30 hours away does not, unless the token is blank. This class never writes
            // ExpiresTime itself.
            if (BaiduTongjiHelper.ExpiresTime < DateTime.Now.AddDays(1) || string.IsNullOrWhiteSpace(_accessToken))
            {
                // The check runs on the four values joined into one string, so the refresh is
                // tried when at least one of them is non-blank, not only when all four are set.
                if (!string.IsNullOrWhiteSpace(_userId + _appId + _secretKey + _refreshToken))
                {
                    // The refresh is a GET request, with appId, secretKey, refreshToken and userId
                    // built into the query string by plain concatenation.
                    string url = "https://u.baidu.com/oauth/refreshToken?appId=" + _appId + "&secretKey=" + _secretKey + "&refreshToken=" + _refreshToken + "&userId=" + _userId;
                    var response = HttpHelper.GetHttpHelper(false).GetWithStatus(url, 10);
                    // response.Key is treated as the success flag and response.Value as the reply
                    // text. When the request fails, control skips straight to returning the stored
                    // token.
                    if (response.Key)
                    {
                        // Any exception while parsing or reading the reply is swallowed, and the
                        // old tokens stay in place.
                        try
                        {
                            var data = JsonHelper.StringToJson<BaiduBusinessTokenModel>(response.Value);
                            // A code of 0 is the only reply taken as success; any other code keeps
                            // the previous tokens.
                            if (data.Code == 0)
                            {
                                // A reply with no data or a blank token changes nothing, so a
                                // reply like that cannot overwrite the stored token with an empty
                                // one.
                                if (!string.IsNullOrWhiteSpace(data.Data?.AccessToken))
                                {
                                    _accessToken = data.Data.AccessToken;
                                    // Only the access token was checked above, so whatever refresh
                                    // token the reply carries is stored as it is.
                                    _refreshToken = data.Data.RefreshToken;
                                    // Reports both tokens, the current site id and the reply's
                                    // ExpiresIn. The callback runs synchronously, before the new
                                    // token is returned to the caller.
                                    _configUpdate?.Invoke(_accessToken, _refreshToken, _siteID, data.Data.ExpiresIn);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // Returns the stored token whether or not a refresh happened or succeeded, so a failed
            // refresh yields the old, possibly expired or empty token.
            return _accessToken;
        }
        ///<summary>
        ///1.Request the specified API and return the result.
        ///2.Manual deserialization implementation.
        ///</summary>
        public override List<GetSiteListModel> GetSiteList()
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getSiteList", new ResponseHeaderPostModel { header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } } }.Lanravia_ToJsonString());
            // The request above sends only the header, and body stays null in the request model.
            // The token is fetched, and possibly refreshed, while the header dictionary is built,
            // which happens before the POST goes out. A failed request falls through to the null
            // return at the end.
            if (response.Key)
            {
                try
                {
                    // The reply's body holds a data list, and only the first entry's list of sites
                    // is used. A missing body makes the ?. chain return null rather than throw.
                    var res = JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetSiteListResponseBody>>(response.Value);

                    //获取 site_id
                    if (string.IsNullOrWhiteSpace(_siteID))
                    {
                        // When no site id is held, the first site of the first data entry is
                        // taken, and appending an empty string turns the value into text. If any
                        // link in the chain is null, the id stays empty, and the next call to this
                        // method looks it up again.
                        _siteID = res?.body?.data?.FirstOrDefault()?.list?.FirstOrDefault()?.site_id + "";
                        // The three-argument invocation reports the chosen site id with the
                        // current tokens. It also runs when the id came out empty.
                        _configUpdate?.Invoke(_accessToken, _refreshToken, _siteID);
                    }
                    //2.Manual deserialization implementation.
                    return res?.body?.data?.FirstOrDefault()?.list;
                }
                catch
                {
                }
            }
            // A failed request or a parse error gives null here, while the report methods return
            // empty objects instead, so callers of this method must check for null.
            return default(List<GetSiteListModel>);
        }

        /// <summary>
        /// Get the visit overview information of the website under your account every day within the specified time range.
        /// </summary>
        /// <param name="startDate">开始时间
        ///
        /// Start Time</param>
        /// <param name="endDate">结束时间
        /// 
        /// End Time</param>
        /// <returns></returns>
        public override List<ReturnOverviewModel> GetSiteOverviewTrend(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,visitor_count,ip_count,bounce_ratio,avg_visit_time,trans_count"},
                        {"method",$"overview/getTimeTrendRpt"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // Dates are sent as yyyyMMdd text (four-digit year, then two-digit month and day,
                // with no separators), so any time of day is dropped. A null parse result ends the
                // ?. chain, but a reply that parses without a body throws on .body.data inside
                // this try and reaches the empty fallback below. Only the first data entry's
                // result goes to ConvertData.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetOverviewResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty list, not null, when the request fails or parsing throws.
            return new List<ReturnOverviewModel> { };
        }

        /// <summary>
        /// Get the source region information of the visitors of the website under your account within the specified time range.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override List<ReturnLocationOverviewModel> GetSiteOverviewRegion(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                         {"metrics",$"simple_district_title,pv_count,ratio"},
                        {"method",$"overview/getDistrictRpt"},

                    }
            }.Lanravia_ToJsonString());
            // The body asks overview/getDistrictRpt for district title, page views and ratio for
            // the held site id. If the id was never filled, site_id is sent empty.
            if (response.Key)
            {
                try
                {
                    // Follows the same path as the time trend, but reads the reply as
                    // GetLocationOverviewResponseBody, so the generic argument alone decides which
                    // data shape is read.
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetLocationOverviewResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty list on any failure, matching GetSiteOverviewTrend.
            return new List<ReturnLocationOverviewModel> { };
        }

        /// <summary>
        /// Get the source information of the website under your account within the specified time range.
        /// 
        /// 单日 pv量 占比
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnOverviewSourceModel GetSiteOverviewSource(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,ratio"},
                        {"method",$"overview/getCommonTrackRpt"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // Asks overview/getCommonTrackRpt for only page views and ratio over the date
                // range. The reply is read as GetOverviewSourceResponseBody, and only the first
                // data entry's result is converted.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetOverviewSourceResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns a default-constructed model, not null, on failure, so callers get an object
            // whose members hold their defaults.
            return new ReturnOverviewSourceModel();
        }

        /// <summary>
        /// Get the display information of real-time visitors on your site.
        /// </summary>
        /// <returns></returns>
        public override BaiduTongjiResponse.ReturnLatestVisitorsModel GetRealTimeVisitors()
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"order",$"start_time,desc"},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"metrics",$"area,source,access_page,keyword,searchword,is_ad,visitorId,ip,visit_time,visit_pages,start_time"},
                        {"method",$"trend/latest/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // This request has no date range. It orders rows by start_time descending and asks
                // for rows from index 0, at most 100000, in a single page, so visitors past that
                // count are never fetched.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetLatestVisitorsResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnLatestVisitorsModel();
        }

        /// <summary>
        /// Get all the source information of the website under your account within the specified time range
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnAllSourcesModel GetAllSources(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"},
                        {"method",$"source/all/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // Paging is fixed at start_index 0 with max_results 100000, so one request is made
                // and any rows after the first 100000 are never asked for. The report method
                // source/all/a selects this report.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetAllSourcesResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnAllSourcesModel();
        }

        /// <summary>
        /// Get the source access page information of the website under your account within the specified time range.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnVisitedPagesModel GetVisitedPages(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,visitor_count,ip_count,visit1_count,outward_count,exit_count,average_stay_time,exit_ratio"},
                        {"method",$"visit/toppage/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // Uses the same paging and date handling as GetAllSources. The report method
                // visit/toppage/a and the GetVisitedPagesResponseBody type are the only
                // differences in how the reply is read.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetVisitedPagesResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnVisitedPagesModel();
        }

        /// <summary>
        /// Get the source landing page information of the website under your account within the specified time range.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnEntryPagesModel GetEntryPages(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio,out_pv_count"},
                        {"method",$"visit/landingpage/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // Asks visit/landingpage/a for visit-based metrics plus out_pv_count, and reads
                // the reply as GetEntryPagesResponseBody.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetEntryPagesResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnEntryPagesModel();
        }

        /// <summary>
        /// Get the source domain name information of the website under your account within the specified time range.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnVisitedDomainsModel GetVisitedDomains(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,session_bounce_ratio,avg_visit_pages,average_stay_time"},
                        {"method",$"visit/topdomain/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // Asks visit/topdomain/a for per-domain metrics, including session_bounce_ratio
                // and average_stay_time, which the other source reports do not request.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetVisitedDomainsResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnVisitedDomainsModel();
        }

        /// <summary>
        /// Get the source area information of the website under your account within the specified time range. It supports multi-dimensional analysis of regions.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnRegionByProvinceModel GetRegionByProvince(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"},
                        {"method",$"visit/district/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                try
                {
                    // Asks visit/district/a for the standard twelve-metric set and reads the reply
                    // as GetRegionByProvinceResponseBody.
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetRegionByProvinceResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnRegionByProvinceModel();
        }

        /// <summary>
        /// Get the source area information of the website under your account within the specified time range. It supports multi-dimensional analysis of regions.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnRegionByCountryModel GetRegionByCountry(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"},
                        {"method",$"visit/world/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                try
                {
                    // The request matches GetRegionByProvince except for the report method
                    // visit/world/a, so the two differ only in the report requested and the
                    // response type parsed.
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetRegionByCountryResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnRegionByCountryModel();
        }

        /// <summary>
        /// Get the source keyword information of the website under your account within the specified time range.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnSearchKeywordsModel GetSearchKeywords(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"},
                        {"method",$"source/searchword/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                try
                {
                    // Uses the same metrics and paging as the region reports, with
                    // source/searchword/a as the report method.
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetSearchKeywordsResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnSearchKeywordsModel();
        }

        /// <summary>
        /// Get the trend analysis information of the website under your account within a specified period
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <param name="gran">Time granularity
        /// 时间粒度</param>
        /// <returns></returns>
        public override ReturnTrendAnalysisModel GetTrendAnalysis(DateTime startDate, DateTime endDate, BaiduTongjiTrendTimeGran gran)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {$"{nameof(gran)}",$"{gran}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio,avg_trans_cost,income,profit,roi"},
                        {"method",$"trend/time/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                // The body also has a key built with nameof(gran), which is the text gran. Its
                // value is the enum member's name from string interpolation, not its number. The
                // metric list adds avg_trans_cost, income, profit and roi to the standard set.
                try
                {
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetTrendAnalysisResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnTrendAnalysisModel();
        }

        /// <summary>
        /// Get the search engine statistics of the website you own within the specified time range.
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnSearchEnginesModel GetSearchEngines(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"},
                        {"method",$"source/engine/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                try
                {
                    // Uses the same metrics and paging as GetSearchKeywords, with source/engine/a
                    // as the report method, and reads the reply as GetSearchEnginesResponseBody.
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetSearchEnginesResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnSearchEnginesModel();
        }

        /// <summary>
        /// Get the external link details information of the website under your account within the specified time range
        /// </summary>
        /// <param name="startDate">Start Time
        /// 开始时间</param>
        /// <param name="endDate">End Time
        /// 结束时间</param>
        /// <returns></returns>
        public override ReturnExternalLinksModel GetExternalLinks(DateTime startDate, DateTime endDate)
        {
            //1.Request the specified API.
            var response = HttpHelper.GetHttpHelper(false).PostWithStatus("https://api.baidu.com/json/tongji/v1/ReportService/getData", new ResponseHeaderPostModel
            {
                header = new Dictionary<string, string>() { { "userName", _userName }, { "accessToken", GetAccessToken() } }
                ,
                body = new Dictionary<string, string>{
                        {"site_id",_siteID},
                        {"start_index",$"0"},
                        {"max_results",$"{100000}"},
                        {"start_date",$"{startDate.ToString("yyyyMMdd")}"},
                        {"end_date",$"{endDate.ToString("yyyyMMdd")}"},
                        {"metrics",$"pv_count,pv_ratio,visit_count,visitor_count,new_visitor_count,new_visitor_ratio,ip_count,bounce_ratio,avg_visit_time,avg_visit_pages,trans_count,trans_ratio"},
                        {"method",$"source/link/a"},

                    }
            }.Lanravia_ToJsonString());
            //2.Manual deserialization implementation.
            if (response.Key)
            {
                try
                {
                    // Uses the same metrics and paging again, with source/link/a as the report
                    // method, and reads the reply as GetExternalLinksResponseBody.
                    return IBaiduTongjiService.ConvertData(JsonHelper.StringToJson<BaiduTongjiAccountResponse<GetExternalLinksResponseBody>>(response.Value)?.body.data?.FirstOrDefault()?.result);
                }
                catch
                {
                }
            }
            // Returns an empty model when the request fails or the reply cannot be read.
            return new ReturnExternalLinksModel();
        }


        #region 账户中心API

        /// <summary>
        /// 获取Access Token
        /// </summary>
        public class BaiduBusinessTokenModel
        {

            /// <summary>
            /// GetAccessToken compares Code with 0 to decide whether the refresh succeeded.
            /// </summary>
            [JsonProperty(PropertyName = "code")]
            public int Code { get; set; }


            /// <summary>
            /// No method in this class reads Message.
            /// </summary>
            [JsonProperty(PropertyName = "message")]
            public string Message { get; set; }


            /// <summary>
            /// Data may be missing from a reply, so GetAccessToken reads it through ?. before using
            /// the token.
            /// </summary>
            [JsonProperty(PropertyName = "data")]
            public BaiduBusinessTokenData Data { get; set; }

            /// <summary>
            /// Holds the payload of a token refresh reply. Only AccessToken, RefreshToken and
            /// ExpiresIn are read here.
            /// </summary>
            public class BaiduBusinessTokenData
            {
                /// <summary>
                /// A blank value here makes GetAccessToken keep its previous tokens.
                /// </summary>
                [JsonProperty(PropertyName = "accessToken")]
                public string AccessToken { get; set; }

                /// <summary>
                /// Stored without a check and used as the refresh token in the next refresh URL.
                /// </summary>
                [JsonProperty(PropertyName = "refreshToken")]
                public string RefreshToken { get; set; }

                /// <summary>
                /// ExpiresTime and RefreshExpiresTime are kept as raw strings and are not parsed by
                /// this class.
                /// </summary>
                [JsonProperty(PropertyName = "expiresTime")]
                public string ExpiresTime { get; set; }
                [JsonProperty(PropertyName = "refreshExpiresTime")]
                public string RefreshExpiresTime { get; set; }
                /// <summary>
                /// Passed to the config callback as its fourth argument.
                /// </summary>
                [JsonProperty(PropertyName = "expiresIn")]
                public int ExpiresIn { get; set; }
                /// <summary>
                /// Parsed from the reply but not read anywhere in this class.
                /// </summary>
                [JsonProperty(PropertyName = "refreshExpiresIn")]
                public int RefreshExpiresIn { get; set; }
                /// <summary>
                /// An int here, while the refresh URL sends the stored user id as text.
                /// </summary>
                [JsonProperty(PropertyName = "userId")]
                public int UserId { get; set; }
                /// <summary>
                /// Parsed but not read by this class.
                /// </summary>
                [JsonProperty(PropertyName = "openId")]
                public string OpenId { get; set; }
            }
        }

        /// <summary>
        /// 统一请求体
        /// </summary>
        [Serializable]
        public class ResponseHeaderPostModel
        {
            /// <summary>
            /// Carries userName and accessToken for every request, the site list included.
            /// </summary>
            public Dictionary<string, string> header { get; set; }
            /// <summary>
            /// Holds report parameters as strings, numeric ones such as max_results included.
            /// GetSiteList leaves it null.
            /// </summary>
            public Dictionary<string, string> body { get; set; }
        }

        /// <summary>
        /// BaiduTongji response data format
        /// </summary>
        [Serializable]
        public class BaiduTongjiAccountResponse<BaiduTongjiBodyT>
        {
            /// <summary>
            /// No method here checks status or err_msg. Success is judged only by the HTTP flag and
            /// by whether the body can be read.
            /// </summary>
            public ResponseHeader header { get; set; }
            /// <summary>
            /// The type is chosen per call, for example GetOverviewResponseBody for the time trend,
            /// so the same envelope serves every report.
            /// </summary>
            public BaiduTongjiBodyT body { get; set; }
            public class ResponseHeader
            {
                /// <summary>
                /// Parsed but not compared with any value in this class.
                /// </summary>
                public int status { get; set; }
                public string err_msg { get; set; }
            }
        }
        /// <summary>
        /// GetSiteList reads only the first data entry and takes its list of sites.
        /// </summary>
        [Serializable]
        public class GetSiteListResponseBody
        {
            public List<GetSiteListResponseBodyData> data { get; set; }
        }

        /// <summary>
        /// GetSiteOverviewTrend reads only the result of the first data entry.
        /// </summary>
        [Serializable]
        public class GetOverviewResponseBody
        {
            public List<GetOverviewResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetSiteOverviewRegion reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetLocationOverviewResponseBody
        {
            public List<GetLocationOverviewResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetSiteOverviewSource reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetOverviewSourceResponseBody
        {
            public List<GetOverviewSourceResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetRealTimeVisitors reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetLatestVisitorsResponseBody
        {
            public List<GetLatestVisitorsResponseBodyData> data { get; set; }
        }

        /// <summary>
        /// GetAllSources reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetAllSourcesResponseBody
        {
            public List<GetAllSourcesResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetVisitedPages reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetVisitedPagesResponseBody
        {
            public List<GetVisitedPagesResponseBodyData> data { get; set; }
        }

        /// <summary>
        /// GetEntryPages reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetEntryPagesResponseBody
        {
            public List<GetEntryPagesResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetVisitedDomains reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetVisitedDomainsResponseBody
        {
            public List<GetVisitedDomainsResponseBodyData> data { get; set; }
        }

        /// <summary>
        /// GetRegionByProvince reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetRegionByProvinceResponseBody
        {
            public List<GetRegionByProvinceResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetRegionByCountry reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetRegionByCountryResponseBody
        {
            public List<GetRegionByCountryResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetSearchKeywords reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetSearchKeywordsResponseBody
        {
            public List<GetSearchKeywordsResponseBodyData> data { get; set; }
        }
        /// <summary>
        /// GetTrendAnalysis reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetTrendAnalysisResponseBody
        {
            public List<GetTrendAnalysisResponseBodyData> data { get; set; }
        }

        /// <summary>
        /// GetSearchEngines reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetSearchEnginesResponseBody
        {
            public List<GetSearchEnginesResponseBodyData> data { get; set; }
        }

        /// <summary>
        /// GetExternalLinks reads only the first entry's result.
        /// </summary>
        [Serializable]
        public class GetExternalLinksResponseBody
        {
            public List<GetExternalLinksResponseBodyData> data { get; set; }
        }


        #endregion
    }
}
