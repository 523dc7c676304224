// Example host site: one of the host's own APIs, carrying the module's [ApiAnalytics] so each call is recorded.
using System.Web.Http;
using Lanravia.Models;

namespace ExampleSite.Controllers
{
    public class SampleApiController : ApiController
    {
        /// <summary>A client call (client_id sent as a form field or in a JSON body).</summary>
        [HttpPost]
        [ApiAnalytics]
        public IHttpActionResult Echo()
        {
            return Ok(new { ok = true });
        }
    }
}
