// Stand-in for the absent CMS framework that loads the module: HTTP client. Requests for the Baidu hosts (*.baidu.com)
// go to the address named by the appSettings key "BaiduTongjiAddress" (environment variables in it such as %BAIDU_PORT%
// are expanded): the Baidu Tongji open API stand-in on 127.0.0.1 (stubs/BaiduTongjiServer).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace Lanravia
{
    public class HttpHelper
    {
        static readonly HttpHelper shared = new HttpHelper();
        readonly CookieContainer cookies = new CookieContainer();

        /// <summary>The shared client (its cookies kept across calls), or a new one when <paramref name="shared"/> is false.</summary>
        public static HttpHelper GetHttpHelper(bool shared = true) { return shared ? HttpHelper.shared : new HttpHelper(); }

        /// <summary>Key: whether the answer had a 2xx status; Value: the answer's body (or the error when none came). Timeout in seconds, 0 for the default.</summary>
        public KeyValuePair<bool, string> GetWithStatus(string url, int timeout = 0) { return Send("GET", url, null, timeout); }

        /// <summary>Posts a JSON body; Key and Value as for GetWithStatus.</summary>
        public KeyValuePair<bool, string> PostWithStatus(string url, string body) { return Send("POST", url, body ?? "", 0); }

        static string Address()
        {
            const string key = "BaiduTongjiAddress";
            var value = ConfigurationManager.AppSettings[key];
            var file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // Outside a web application (the tests), once anything has loaded Mono's web configuration (HttpUtility does),
            // it answers in place of the program's own config file: that file is read itself then.
            if (value == null && File.Exists(file))
                value = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None).AppSettings.Settings[key]?.Value;
            return Environment.ExpandEnvironmentVariables(value ?? "").TrimEnd('/');
        }

        static string Route(string url)
        {
            var address = Address();
            return address != "" && Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Host == "baidu.com" || uri.Host.EndsWith(".baidu.com"))
                ? address + uri.PathAndQuery : url;
        }

        KeyValuePair<bool, string> Send(string method, string url, string body, int timeout)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Route(url));
                request.Method = method;
                request.CookieContainer = cookies;
                if (timeout > 0) request.Timeout = timeout * 1000;
                if (body != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(body);
                    request.ContentType = "application/json;charset=utf-8";
                    request.ContentLength = bytes.Length;
                    using (var stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                    return new KeyValuePair<bool, string>(true, Read(response));
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                using (response) return new KeyValuePair<bool, string>(false, Read(response));
            }
            catch (Exception e)
            {
                return new KeyValuePair<bool, string>(false, e.Message);
            }
        }

        static string Read(HttpWebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) return reader.ReadToEnd();
        }
    }
}
