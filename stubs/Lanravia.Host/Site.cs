// Stand-in for the absent CMS framework that loads the module: language, scripts, site, admin, permission log, filters and controller bases.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    // ---------- language / scripts / UI ----------
    public static class LangHelper
    {
        public static string GetLang(long language, string group, string key, string defaultStr, bool isMainTranslate) { throw null; }
    }

    public enum ScriptType { JS, CSS }

    public static class ScriptHelper
    {
        public static string GetInIframeScript(string mainUrl) { throw null; }
        public static string GetScriptPath(MyDictionary<string, ScriptType> scripts) { throw null; }
        public static string GetJqueryScript(string script, string x) { throw null; }
        public static string GetBindScript(string selector, string eventName, string script, bool b, int i) { throw null; }
    }

    public static class Common
    {
        public static string GetRootDirectory() { throw null; }
        public static string ScriptPath;
    }

    public class WebConfig { public DateTime LastTime { get { throw null; } } }
    public static class WebConfigManager { public static WebConfig GetConfigByCache() { throw null; } }

    public static class SystemUIHelper
    {
        public static string GetUIFolder() { throw null; }
        public static MyDictionary<string, ScriptType> GetRequiredScriptList(bool b) { throw null; }
    }

    // ---------- site / admin / permissions ----------
    public class WebInfo
    {
        public long Language { get { throw null; } }
        public bool MainTranslate { get { throw null; } }
        public bool AddEditTranslate { get { throw null; } }
        public bool ListSearchTranslate { get { throw null; } }
        public bool ListButtonTranslate { get { throw null; } }
        public bool ListGridTranslate { get { throw null; } }
        public bool AlertTranslate { get { throw null; } }
        public bool Check404(bool b) { throw null; }
    }

    public static class WebInfoManager
    {
        public static WebInfo GetModelbyCacheId(long webId) { throw null; }
    }

    /// <summary>Value of PermissionsAdmin.UserModel.</summary>
    public class AdminUserModel
    {
        public long ID { get { throw null; } }
        public string UserName { get { throw null; } }
        public string Name { get { throw null; } }
    }

    public class PermissionsAdmin
    {
        public AdminUserModel UserModel { get { throw null; } }
    }

    public static class AuthorizeIHelper
    {
        public static T GetPrincipal<T>() where T : class { throw null; }
    }

    public static class AdminHelper
    {
        public static ResultModel CheckMenus(AdminUserModel userModel, string command) { throw null; }
    }

    public static class PermissionsLogManager
    {
        public static void Insert(System.Enum logType, long userId, string userName, string name, string action) { throw null; }
    }

    // ---------- filters / controllers ----------
    public class PageValidateAttribute : System.Web.Mvc.ActionFilterAttribute { }
    public class ApiValidateAttribute : System.Web.Http.Filters.ActionFilterAttribute { }

    public class PageAdminValidateAttribute : System.Web.Mvc.ActionFilterAttribute
    {
        public PageAdminValidateAttribute(string command, bool b1, bool b2) { }
    }

    public class ApiAdminValidateAttribute : System.Web.Http.Filters.ActionFilterAttribute
    {
        public ApiAdminValidateAttribute(string command, bool b) { }
    }

    public abstract class MyApiController : System.Web.Http.ApiController { }

    public abstract class ManagerDefaultController : System.Web.Mvc.Controller
    {
        public class PublicModel
        {
            public PublicModel(WebInfo w) { }
            public PublicModel(WebInfo w, string title, string key = "", string des = "") { }
            public WebInfo WebInfo { get { throw null; } }
            public System.Web.IHtmlString ScriptCss { get; set; }
            public string GetSysUrl(string name) { throw null; }
        }
        public class AddModel : PublicModel
        {
            public AddModel(WebInfo w, string title, string key, string des) : base(w) { }
            public System.Web.IHtmlString FormItemList { get; set; }
        }
        public class ListModel : PublicModel
        {
            public ListModel(WebInfo w, string title, string key, string des) : base(w) { }
            public System.Web.IHtmlString Content { get; set; }
        }
    }
}
