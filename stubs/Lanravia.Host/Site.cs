// Stand-in for the absent CMS framework that loads the module: language, scripts, site, admin, permission log, filters and controller bases.
// The site and the admin come from the host site's Web.config appSettings (WebId, WebLanguage; AdminID, AdminUserName,
// AdminName, AdminMenus); sign-in is a plain stand-in: the configured admin is the principal of every request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Configuration;

namespace Lanravia
{
    /// <summary>appSettings of the host site's Web.config; the default where a key is absent or no site configuration can be read.</summary>
    internal static class HostSettings
    {
        public static string Get(string name, string defaultValue)
        {
            try
            {
                return ConfigurationManager.AppSettings[name] ?? defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }

    // ---------- language / scripts / UI ----------
    public static class LangHelper
    {
        /// <summary>The stand-in has no language resources: every text is its default text.</summary>
        public static string GetLang(long language, string group, string key, string defaultStr, bool isMainTranslate) { return defaultStr; }
    }

    public enum ScriptType { JS, CSS }

    public static class ScriptHelper
    {
        /// <summary>Admin pages live in the frame of the admin main page: opened on their own, they reload inside it.</summary>
        public static string GetInIframeScript(string mainUrl)
        {
            return "<script type=\"text/javascript\">if (window.top === window.self) { window.location.href = " + JsString(mainUrl)
                + " + \"#\" + window.location.pathname + window.location.search; }</script>\n";
        }

        /// <summary>A script tag per JS entry and a stylesheet link per CSS entry, in order.</summary>
        public static string GetScriptPath(MyDictionary<string, ScriptType> scripts)
        {
            var sb = new StringBuilder();
            foreach (var item in scripts)
            {
                var src = System.Web.HttpUtility.HtmlAttributeEncode(item.Key);
                sb.Append(item.Value == ScriptType.CSS
                    ? "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + src + "\" />\n"
                    : "<script type=\"text/javascript\" src=\"" + src + "\"></script>\n");
            }
            return sb.ToString();
        }

        /// <summary>Runs the script when the document is ready; the second script runs at once.</summary>
        public static string GetJqueryScript(string script, string x)
        {
            return "<script type=\"text/javascript\">" + x + "\n$(function () {\n" + script + "\n});</script>\n";
        }

        /// <summary>Binds the script to the event of the selector (delegated from the document when <paramref name="b"/>), delayed by <paramref name="i"/> ms when above 0.</summary>
        public static string GetBindScript(string selector, string eventName, string script, bool b, int i)
        {
            var body = i > 0 ? "var that = this; setTimeout(function () { (function () { " + script + " }).call(that); }, " + i + ");" : script;
            return b
                ? "$(document).on(" + JsString(eventName) + ", " + JsString(selector) + ", function () { " + body + " });\n"
                : "$(" + JsString(selector) + ").on(" + JsString(eventName) + ", function () { " + body + " });\n";
        }

        internal static string JsString(string s) { return System.Web.HttpUtility.JavaScriptStringEncode(s ?? "", true); }
    }

    public static class Common
    {
        /// <summary>The site's virtual root, ending with "/".</summary>
        public static string GetRootDirectory()
        {
            var root = System.Web.HttpRuntime.AppDomainAppVirtualPath ?? "/";
            return root.EndsWith("/") ? root : root + "/";
        }

        /// <summary>Folder of the client scripts under the site root (appSetting ScriptPath).</summary>
        public static string ScriptPath = HostSettings.Get("ScriptPath", "scripts/");
    }

    public class WebConfig
    {
        /// <summary>When the site settings last changed: the time Web.config was written (used to refresh cached scripts).</summary>
        public DateTime LastTime
        {
            get
            {
                var file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Web.config");
                return System.IO.File.Exists(file) ? System.IO.File.GetLastWriteTime(file) : DateTime.MinValue;
            }
        }
    }

    public static class WebConfigManager
    {
        static readonly WebConfig config = new WebConfig();
        public static WebConfig GetConfigByCache() { return config; }
    }

    public static class SystemUIHelper
    {
        /// <summary>Folder of the admin theme under /content/manager/ (appSetting UIFolder).</summary>
        public static string GetUIFolder() { return HostSettings.Get("UIFolder", "default"); }

        /// <summary>The scripts every admin page needs: jQuery, the host's admin script and style, and layui when <paramref name="b"/>.</summary>
        public static MyDictionary<string, ScriptType> GetRequiredScriptList(bool b)
        {
            var t = "?t=" + WebConfigManager.GetConfigByCache().LastTime.Ticks;
            var path = Common.GetRootDirectory() + Common.ScriptPath;
            var list = new MyDictionary<string, ScriptType>();
            list.Add(path + "js/jQuery/jquery.min.js" + t, ScriptType.JS);
            if (b)
            {
                list.Add(path + "js/layui/css/layui.css" + t, ScriptType.CSS);
                list.Add(path + "js/layui/layui.js" + t, ScriptType.JS);
            }
            list.Add(path + "host/manager.js" + t, ScriptType.JS);
            list.Add(Common.GetRootDirectory() + "content/manager/" + GetUIFolder() + "/css/right.css" + t, ScriptType.CSS);
            return list;
        }
    }

    // ---------- site / admin / permissions ----------
    public class WebInfo
    {
        /// <summary>ID of the one site configured in Web.config (appSetting WebId).</summary>
        internal static long ConfiguredId { get { long id; return long.TryParse(HostSettings.Get("WebId", "1"), out id) ? id : 1; } }

        internal WebInfo(long id, bool exists)
        {
            ID = id;
            Exists = exists;
            if (exists)
            {
                long language;
                long.TryParse(HostSettings.Get("WebLanguage", "0"), out language);
                Language = language;
            }
        }

        public long ID { get; }
        public bool Exists { get; }
        public long Language { get; }
        // One language only: nothing is translated.
        public bool MainTranslate { get { return false; } }
        public bool AddEditTranslate { get { return false; } }
        public bool ListSearchTranslate { get { return false; } }
        public bool ListButtonTranslate { get { return false; } }
        public bool ListGridTranslate { get { return false; } }
        public bool AlertTranslate { get { return false; } }

        /// <summary>False when the page must answer 404: the site does not exist (<paramref name="b"/>: the request is an admin one, so a closed site still counts).</summary>
        public bool Check404(bool b) { return Exists; }
    }

    public static class WebInfoManager
    {
        /// <summary>The site with that ID; for an unknown ID a site whose Check404 is false.</summary>
        public static WebInfo GetModelbyCacheId(long webId)
        {
            return CacheHelper.GetOrSet("WebInfo_" + webId, () => new WebInfo(webId, webId == WebInfo.ConfiguredId));
        }

        /// <summary>True when the route value webId names a site that does not exist.</summary>
        internal static bool IsUnknownSite(object webIdValue)
        {
            long webId;
            return webIdValue != null && long.TryParse(webIdValue.ToString(), out webId) && !GetModelbyCacheId(webId).Check404(false);
        }
    }

    /// <summary>Value of PermissionsAdmin.UserModel.</summary>
    public class AdminUserModel
    {
        public long ID { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        /// <summary>Menu keys granted to the admin; "*" grants every key.</summary>
        public string[] Menus { get; set; }
    }

    public class PermissionsAdmin
    {
        public AdminUserModel UserModel { get; set; }
    }

    public static class AuthorizeIHelper
    {
        /// <summary>Sign-in stand-in: the admin configured in Web.config is the principal; no other principal type is signed in.</summary>
        public static T GetPrincipal<T>() where T : class
        {
            if (typeof(T) != typeof(PermissionsAdmin)) return null;
            long id;
            var admin = new PermissionsAdmin
            {
                UserModel = new AdminUserModel
                {
                    ID = long.TryParse(HostSettings.Get("AdminID", "1"), out id) ? id : 1,
                    UserName = HostSettings.Get("AdminUserName", "admin"),
                    Name = HostSettings.Get("AdminName", "Administrator"),
                    Menus = HostSettings.Get("AdminMenus", "*").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(m => m.Trim()).ToArray()
                }
            };
            return admin as T;
        }
    }

    public static class AdminHelper
    {
        /// <summary>Succeeds when the admin is granted the menu key.</summary>
        public static ResultModel CheckMenus(AdminUserModel userModel, string command)
        {
            var result = new ResultModel(command);
            if (userModel != null && userModel.Menus != null && (userModel.Menus.Contains("*") || userModel.Menus.Contains(command, StringComparer.OrdinalIgnoreCase)))
            {
                return result.Set(true, 0, "");
            }
            return result.Set(false, 403, "没有权限：" + command);
        }

        /// <summary>Why the command is refused: 401 when no admin is signed in, 403 when checkMenu and the admin is not granted it; null when allowed.</summary>
        internal static ResultModel Refusal(string command, bool checkMenu)
        {
            var principal = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            if (principal == null || principal.UserModel == null) return new ResultModel(command).Set(false, 401, "请先登录");
            var check = checkMenu ? CheckMenus(principal.UserModel, command) : null;
            return check == null || check.success ? null : check;
        }
    }

    /// <summary>One entry of the permission log.</summary>
    public class PermissionsLogEntry
    {
        public string LogType { get; set; }
        public string LogTypeName { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Action { get; set; }
        public DateTime AddTime { get; set; }
    }

    public static class PermissionsLogManager
    {
        static readonly object sync = new object();

        /// <summary>Log types registered by the modules (key: enum name, value: label).</summary>
        public static readonly MyDictionary<string, string> Types = new MyDictionary<string, string>();

        static readonly List<PermissionsLogEntry> entries = new List<PermissionsLogEntry>();

        /// <summary>Entries written since the site started, oldest first (a copy).</summary>
        public static List<PermissionsLogEntry> Entries { get { lock (sync) return entries.ToList(); } }

        /// <summary>Adds a module's log types (the result of its IPermissionsLogType.RegistTo) to the host's list.</summary>
        public static void RegistType(MyDictionary<string, string> types)
        {
            lock (sync)
            {
                foreach (var item in types) Types[item.Key] = item.Value;
            }
        }

        public static void Insert(System.Enum logType, long userId, string userName, string name, string action)
        {
            lock (sync)
            {
                string typeName;
                Types.TryGetValue(logType.ToString(), out typeName);
                entries.Add(new PermissionsLogEntry { LogType = logType.ToString(), LogTypeName = typeName ?? "", UserId = userId, UserName = userName, Name = name, Action = action, AddTime = TimeHelper.Now });
            }
        }
    }

    // ---------- filters / controllers ----------
    /// <summary>Base of the host's page filters: a page of a site that does not exist answers 404.</summary>
    public class PageValidateAttribute : System.Web.Mvc.ActionFilterAttribute
    {
        public override void OnActionExecuting(System.Web.Mvc.ActionExecutingContext filterContext)
        {
            if (WebInfoManager.IsUnknownSite(filterContext.RouteData.Values["webId"]))
            {
                filterContext.Result = new System.Web.Mvc.HttpNotFoundResult();
            }
            base.OnActionExecuting(filterContext);
        }
    }

    /// <summary>Base of the host's API filters: a call for a site that does not exist answers 404.</summary>
    public class ApiValidateAttribute : System.Web.Http.Filters.ActionFilterAttribute
    {
        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            object value;
            actionContext.ControllerContext.RouteData.Values.TryGetValue("webId", out value);
            if (WebInfoManager.IsUnknownSite(value))
            {
                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.NotFound, new ResultModel("NotFound").Set(false, 404, "站点不存在"));
            }
            base.OnActionExecuting(actionContext);
        }
    }

    /// <summary>Admin page filter: the admin must be signed in (401) and, when <paramref name="b1"/>, granted the command (403); <paramref name="b2"/> answers JSON instead of a text page.</summary>
    public class PageAdminValidateAttribute : System.Web.Mvc.ActionFilterAttribute
    {
        readonly string command;
        readonly bool checkMenu;
        readonly bool json;

        public PageAdminValidateAttribute(string command, bool b1, bool b2)
        {
            this.command = command;
            checkMenu = b1;
            json = b2;
        }

        public override void OnActionExecuting(System.Web.Mvc.ActionExecutingContext filterContext)
        {
            var denied = AdminHelper.Refusal(command, checkMenu);
            if (denied != null)
            {
                filterContext.HttpContext.Response.StatusCode = denied.code;
                filterContext.Result = json
                    ? (System.Web.Mvc.ActionResult)new System.Web.Mvc.ContentResult { Content = JsonHelper.ToJsonString(denied), ContentType = "application/json" }
                    : new System.Web.Mvc.ContentResult { Content = denied.showMessage, ContentType = "text/plain" };
            }
            base.OnActionExecuting(filterContext);
        }
    }

    /// <summary>Admin API filter: the admin must be signed in (401) and, unless <paramref name="b"/>, granted the command (403); answers a ResultModel.</summary>
    public class ApiAdminValidateAttribute : System.Web.Http.Filters.ActionFilterAttribute
    {
        readonly string command;
        readonly bool signInOnly;

        public ApiAdminValidateAttribute(string command, bool b)
        {
            this.command = command;
            signInOnly = b;
        }

        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            var denied = AdminHelper.Refusal(command, !signInOnly);
            if (denied != null)
            {
                actionContext.Response = actionContext.Request.CreateResponse((HttpStatusCode)denied.code, denied);
            }
            base.OnActionExecuting(actionContext);
        }
    }

    /// <summary>Base of the modules' admin API controllers: an API controller whose calls for an unknown site answer 404.</summary>
    [ApiValidate]
    public abstract class MyApiController : System.Web.Http.ApiController { }

    /// <summary>Base of the modules' admin page controllers.</summary>
    public abstract class ManagerDefaultController : System.Web.Mvc.Controller
    {
        public class PublicModel
        {
            public PublicModel(WebInfo w) : this(w, "") { }
            /// <summary>The page's keywords and description go in no host page: the host views show the title.</summary>
            public PublicModel(WebInfo w, string title, string key = "", string des = "")
            {
                WebInfo = w;
                Title = title;
            }
            public WebInfo WebInfo { get; }
            public string Title { get; set; }
            public System.Web.IHtmlString ScriptCss { get; set; }

            /// <summary>URL of a host admin page of this site, e.g. "main" (the admin main page).</summary>
            public string GetSysUrl(string name)
            {
                return Common.GetRootDirectory() + "Manager/" + WebInfo.ID + "/Home/" + name;
            }
        }
        public class AddModel : PublicModel
        {
            public AddModel(WebInfo w, string title, string key, string des) : base(w, title, key, des) { }
            public System.Web.IHtmlString FormItemList { get; set; }
        }
        public class ListModel : PublicModel
        {
            public ListModel(WebInfo w, string title, string key, string des) : base(w, title, key, des) { }
            public System.Web.IHtmlString Content { get; set; }
        }
    }
}
