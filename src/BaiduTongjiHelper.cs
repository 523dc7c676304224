/*
 * Builds and caches one Baidu Tongji statistics service from the stored visit-analytics
 * configuration and exposes thin static wrappers over its report queries. GetBaiduTongjiService
 * creates the service lazily under a lock and rebuilds it after ResetBaiduTongjiService raises the
 * reset flag. The service is given a callback that writes refreshed tokens back to the
 * configuration store and moves ExpiresTime forward. Separately, the file can copy Razor views
 * embedded in the assembly under the Lanravia.Analytics.Views.Manager prefix out to the site's
 * Views/Manager folder on disk.
 */
using Lanravia.DAL;
using Lanravia.Enum;
using Lanravia.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Lanravia
{
    public static class BaiduTongjiHelper
    {
        /// <summary>
        /// Cached service instance shared by every wrapper; null until first built, or when the
        /// configured account mode matches none of the handled modes.
        /// </summary>
        private static IBaiduTongjiService baiduTongjiService = null;
        /// <summary>
        /// Guards the cache, the reset flag and the reset-time write of ExpiresTime so concurrent
        /// callers never build two services at once.
        /// </summary>
        private static readonly object lockObj = new object();
        /// <summary>
        /// Set by ResetBaiduTongjiService and cleared after a rebuild, so the next
        /// GetBaiduTongjiService call builds again even though the cache is not null.
        /// </summary>
        private static bool isReset = false;
        public static DateTime ExpiresTime { get; private set; }
        /// <summary>
        /// Marks the cache stale and sets ExpiresTime to one minute short of a day ahead, e.g. a
        /// reset at 10:00 gives 09:59 the next day; the service itself is only rebuilt on the next
        /// GetBaiduTongjiService call.
        /// </summary>
        public static void ResetBaiduTongjiService()
        {
            lock (lockObj)
            {
                ExpiresTime=DateTime.Now.AddDays(1).AddMinutes(-1);
                isReset = true;
            }
        }
        /// <summary>
        /// Callback shape a service uses to report new credentials; expiresIn, when given, is a
        /// lifetime in seconds counted from the moment the callback runs.
        /// </summary>
        public delegate void UpdateBaiduConfig(string accessToken, string refreshToken, string siteID, int? expiresIn = null);
        public static IBaiduTongjiService GetBaiduTongjiService()
        {
            lock (lockObj)
            {
                // A null cache is retried on every call, so an unsupported account mode rereads
                // the configuration each time rather than being remembered.
                if (baiduTongjiService == null || isReset)
                {
                    VisitAnalyticsConfig _config = VisitAnalyticsConfigManager.GetConfigByCache();

                    // The two manual-token modes pass empty strings for app credentials and
                    // refresh token, so only the stored access token is available to them; the
                    // developer modes also pass the app id, secret key and refresh token.
                    if (_config.BaiduAccountMode == BaiduTongjiAccountMode.百度账号30天手动更新Token)
                    {
                        baiduTongjiService = new BaiduAccountService("", "", _config.AccessToken, "", _config.SiteID);
                    }
                    else if (_config.BaiduAccountMode == BaiduTongjiAccountMode.百度账号开发者)
                    {
                        baiduTongjiService = new BaiduAccountService(_config.AppId, _config.SecretKey, _config.AccessToken, _config.RefreshToken, _config.SiteID);
                    }
                    else if (_config.BaiduAccountMode == BaiduTongjiAccountMode.百度商业账号30天手动更新Token)
                    {
                        baiduTongjiService = new BaiduBusinessAccountService(_config.Username, "", "", "", _config.AccessToken, "", _config.SiteID);
                    }
                    else if (_config.BaiduAccountMode == BaiduTongjiAccountMode.百度商业账号开发者)
                    {
                        baiduTongjiService = new BaiduBusinessAccountService(_config.Username, _config.UserId, _config.AppId, _config.SecretKey, _config.AccessToken, _config.RefreshToken, _config.SiteID);
                    }
                    else
                    {
                        baiduTongjiService = null;
                    }

                    if (baiduTongjiService !=null)
                    {
                        // The callback loads the configuration record fresh, copies in the
                        // reported tokens and site id, then saves it, so the next rebuild after a
                        // reset starts from the refreshed tokens.
                        baiduTongjiService.SetBaiduConfigUpdateCallback(new UpdateBaiduConfig((_accessToken, _refreshToken, _siteID, _expiresIn) => {
                            VisitAnalyticsConfig _model = VisitAnalyticsConfigManager.GetModelbyAsc();
                            _model.AccessToken = _accessToken;
                            _model.RefreshToken = _refreshToken;
                            _model.SiteID = _siteID;
                            // Without an expiry the previous ExpiresTime stands; with, e.g., 3600
                            // it becomes one hour after the callback runs.
                            if (_expiresIn != null)
                            {
                                ExpiresTime = DateTime.Now.AddSeconds(_expiresIn.Value);
                            }
                            VisitAnalyticsConfigServices.Update(_model);
                        }));
                    }
                    // Cleared inside the lock after the rebuild, so a reset raised while another
                    // thread waits is consumed by whichever call builds next.
                    isReset = false;
                }
            }
            return baiduTongjiService;
        }

        /// <summary>
        /// Each wrapper below returns null instead of throwing when no service could be built for
        /// the configured mode.
        /// </summary>
        public static string GetAccessToken()
        {
            return GetBaiduTongjiService()?.GetAccessToken();
        }
        public static List<BaiduTongjiResponse.GetSiteListModel> GetSiteList()
        {
            return GetBaiduTongjiService()?.GetSiteList();
        }
        public static List<BaiduTongjiResponse.ReturnOverviewModel> GetSiteOverviewTrend(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetSiteOverviewTrend(startDate, endDate);
        }
        public static List<BaiduTongjiResponse.ReturnLocationOverviewModel> GetSiteOverviewRegion(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetSiteOverviewRegion(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnOverviewSourceModel GetSiteOverviewSource(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetSiteOverviewSource(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnTrendAnalysisModel GetTrendAnalysis(DateTime startDate, DateTime endDate, BaiduTongjiTrendTimeGran gran)
        {
            return GetBaiduTongjiService()?.GetTrendAnalysis(startDate, endDate, gran);
        }
        public static BaiduTongjiResponse.ReturnLatestVisitorsModel GetRealTimeVisitors()
        {
            return GetBaiduTongjiService()?.GetRealTimeVisitors();
        }
        public static BaiduTongjiResponse.ReturnAllSourcesModel GetAllSources(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetAllSources(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnSearchEnginesModel GetSearchEngines(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetSearchEngines(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnExternalLinksModel GetExternalLinks(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetExternalLinks(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnVisitedPagesModel GetVisitedPages(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetVisitedPages(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnEntryPagesModel GetEntryPages(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetEntryPages(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnVisitedDomainsModel GetVisitedDomains(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetVisitedDomains(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnRegionByProvinceModel GetRegionByProvince(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetRegionByProvince(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnRegionByCountryModel GetRegionByCountry(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetRegionByCountry(startDate, endDate);
        }
        public static BaiduTongjiResponse.ReturnSearchKeywordsModel GetSearchKeywords(DateTime startDate, DateTime endDate)
        {
            return GetBaiduTongjiService()?.GetSearchKeywords(startDate, endDate);
        }

        /// <summary>
        /// True only after ExportAllBaiduTongjiViews has written every matching resource without an
        /// exception; it stays false if any step throws.
        /// </summary>
        public static bool isExportBaiduTongjiViews { get; private set; }

        public static void ExportAllBaiduTongjiViews()
        {
            try
            {
                // Views go under the application base directory, not the working directory, so the
                // target is the same however the process was started.
                string targetFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Views", "Manager");
                Directory.CreateDirectory(targetFolder);
                var assembly = Assembly.GetExecutingAssembly();
                // 获取所有以"Lanravia.Analytics.Views.Manager."开头且以".cshtml"结尾的资源名
                var viewResources = assembly.GetManifestResourceNames()
                    .Where(name => name.StartsWith("Lanravia.Analytics.Views.Manager.") && name.EndsWith(".cshtml"));

                foreach (var resourceName in viewResources)
                {
                    // Strips the prefix and the extension, e.g.
                    // "Lanravia.Analytics.Views.Manager.Stats.Trend.cshtml" becomes "Stats.Trend".
                    string relativePath = resourceName
                        .Substring("Lanravia.Analytics.Views.Manager.".Length)
                        .Replace(".cshtml", "");

                    // Every remaining dot becomes a directory separator, so "Stats.Trend" is
                    // written as Views\Manager\Stats\Trend.cshtml; a view whose own file name
                    // holds a dot is therefore split into extra folders.
                    string targetPath = Path.Combine(targetFolder, relativePath.Replace("/", "\\").Replace(".", "\\") + ".cshtml");
                    FileHelper.EnsureParentDirectory(targetPath);

                    using (Stream resourceStream = assembly.GetManifestResourceStream(resourceName))
                    {
                        // A resource listed by name but returning no stream is skipped silently,
                        // leaving only its created parent directory behind.
                        if (resourceStream != null)
                        {
                            using (StreamReader reader = new StreamReader(resourceStream, Encoding.UTF8))
                            {
                                // Existing files at the target are overwritten, so repeated
                                // exports replace any edited copies on disk.
                                File.WriteAllText(targetPath, reader.ReadToEnd(), Encoding.UTF8);
                            }
                        }
                    }
                }
                isExportBaiduTongjiViews = true;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Exports one view by its slash-separated name; any exception, including a null viewName,
        /// is swallowed and nothing signals failure to the caller.
        /// </summary>
        public static void ExportSingleBaiduTongjiView(string viewName)
        {
            try
            {
                string targetFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Views", "Manager");
                Directory.CreateDirectory(targetFolder);
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Slashes in the view name become dots to match the manifest resource naming. For
                // example, "Stats/Trend" maps to
                // "Lanravia.Analytics.Views.Manager.Stats.Trend.cshtml".
                string name= "Lanravia.Analytics.Views.Manager." + viewName.Replace("/",".") + ".cshtml";
                // Dots in viewName also become folders here, matching the mapping used by the bulk
                // export.
                string path =Path.Combine(targetFolder, viewName.Replace("/", "\\").Replace(".", "\\") + ".cshtml");
                FileHelper.EnsureParentDirectory(path);
                using (Stream resourceStream = assembly.GetManifestResourceStream(name))
                {
                    // When no embedded resource has that name, nothing is written, but the parent
                    // directory has already been created above.
                    if (resourceStream != null)
                    {
                        using (StreamReader reader = new StreamReader(resourceStream, Encoding.UTF8))
                        {
                            File.WriteAllText(path, reader.ReadToEnd(), Encoding.UTF8);
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
