// Example host site: the admin main page (menu + frame), the job screen action and the permission-log list of the CMS.
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using Lanravia;

namespace ExampleSite.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>Admin main page: a menu of the module's admin pages (its GET actions) and a frame showing the chosen one.</summary>
        [HttpGet]
        [PageAdminValidate("Main", true, false)]
        public ActionResult Main(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }
            ViewBag.WebId = webId;
            ViewBag.Menu = typeof(Lanravia.Controllers.Analytics_ManagerController).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => m.GetCustomAttribute<HttpGetAttribute>() != null)
                .Select(m => new[] { m.Name, m.GetCustomAttribute<DescriptionAttribute>()?.Description ?? m.Name })
                .ToList();
            ViewBag.Jobs = MvcApplication.ModuleInstances<IMySubmitJob>().Select(j => j.GetType().Name).ToList();
            return View("~/Views/Home/Main.cshtml");
        }

        /// <summary>Runs one job of the module by its class name with a JSON payload, as the CMS job screen submits it; answers the job's result.</summary>
        [HttpPost]
        [PageAdminValidate("SubmitJob", true, false)]
        public ActionResult RunJob(long webId, string name, string json)
        {
            var job = MvcApplication.ModuleInstances<IMySubmitJob>().FirstOrDefault(j => j.GetType().Name == name);
            if (job == null)
            {
                return HttpNotFound("no job named " + name);
            }
            var result = job.Execute(string.IsNullOrWhiteSpace(json) ? null : json);
            return Json(new { result.Key, result.Value });
        }

        /// <summary>The permission-log types the module registered and the entries written so far.</summary>
        [HttpGet]
        [PageAdminValidate("PermissionsLog", true, false)]
        public ActionResult PermissionsLog(long webId)
        {
            return Content(JsonHelper.ToJsonString(new { types = PermissionsLogManager.Types, entries = PermissionsLogManager.Entries }), "application/json");
        }
    }
}
