// Example host site: one of the host's own pages, carrying the module's [PageAnalytics] so each visit is recorded.
using System.Web.Mvc;
using Lanravia.Models;

namespace ExampleSite.Controllers
{
    public class SampleController : Controller
    {
        /// <summary>A content page of the site (its URL may carry a page name such as "about.html").</summary>
        [PageAnalytics]
        public ActionResult Index(string name)
        {
            ViewBag.Name = name ?? "";
            return View("~/Views/Sample/Index.cshtml");
        }
    }
}
