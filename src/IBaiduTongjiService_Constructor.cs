/*
 * Gives the abstract partial class an empty constructor that only subclasses can call.
 */
using System.Web;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Lanravia
{
    abstract public partial class IBaiduTongjiService
    {
        protected IBaiduTongjiService()
        {
        }
    }
}
