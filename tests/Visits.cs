using System;
using System.IO;
using System.Text;
using System.Web.Hosting;
using Lanravia.BLL;
using Lanravia.DAL;
using Lanravia.Models;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    /// <summary>Tests that read or write the host's in-memory store or the settings row run one at a time in this collection.</summary>
    [CollectionDefinition(Name)]
    public class StoreCollection { public const string Name = "Store"; }

    /// <summary>Settings row and visits as the module's own managers write them.</summary>
    static class Visits
    {
        /// <summary>Page and API logging on, "css" and "js" excluded, nothing on the Baidu side.</summary>
        public static void Settings(int saveDays = 31)
        {
            var config = VisitAnalyticsConfigManager.GetModelbyAsc() ?? new VisitAnalyticsConfig();
            config.BaiduAccountMode = Lanravia.Enum.BaiduTongjiAccountMode.未设置;
            config.EnableLogPages = config.EnableLogApis = true;
            config.SaveDays = saveDays;
            config.ExcludeSuffixNames = "CSS\r\njs\n\n";
            if (config.ID == 0) VisitAnalyticsConfigServices.Insert(config);
            else VisitAnalyticsConfigServices.Update(config);
            CacheHelper.RemoveStart("VisitAnalyticsConfig");
        }

        /// <summary>Runs f with the host clock fixed at now.</summary>
        public static T At<T>(DateTime now, Func<T> f)
        {
            TimeHelper.SetNow(now);
            try { return f(); }
            finally { TimeHelper.SetNow(null); }
        }

        /// <summary>One page visit (api false) or API call recorded through the list manager at the given time.</summary>
        public static ResultModel Add(bool api, DateTime at, string ip, string clientId = "c", string pageUrl = "/p")
        {
            return At(at, () => api
                ? VisitAnalyticsApiListManager.Insert(new VisitAnalyticsApiList { ClientIP = ip, ClientId = clientId, PageUrl = pageUrl })
                : VisitAnalyticsPageListManager.Insert(new VisitAnalyticsPageList { ClientIP = ip, ClientId = clientId, PageUrl = pageUrl }));
        }
    }

    /// <summary>A request as the web server hands it to ASP.NET: path, query string, a body (then a POST of that content type),
    /// User-Agent, X-Forwarded-For and the remote address 127.0.0.1.</summary>
    class WorkerRequest : SimpleWorkerRequest
    {
        readonly string type, ua, xff; readonly byte[] body;
        public WorkerRequest(string page, string query = "", string body = null, string type = "application/x-www-form-urlencoded; charset=utf-8", string ua = null, string xff = null)
            : base("/", Path.GetTempPath(), page.TrimStart('/'), query, new StringWriter())
        { this.body = body == null ? null : Encoding.UTF8.GetBytes(body); this.type = type; this.ua = ua; this.xff = xff; }
        public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override string GetKnownRequestHeader(int index)
        {
            return index == HeaderUserAgent ? ua : body == null ? base.GetKnownRequestHeader(index)
                : index == HeaderContentType ? type : index == HeaderContentLength ? body.Length.ToString() : base.GetKnownRequestHeader(index);
        }
        public override string[][] GetUnknownRequestHeaders() { return xff == null ? null : new[] { new[] { "X-Forwarded-For", xff } }; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
    }
}
