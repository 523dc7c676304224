// Example host site: start-up of the CMS that loads the module (routes, start-up registers, permission-log types, job timer).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Lanravia;

namespace ExampleSite
{
    public class MvcApplication : System.Web.HttpApplication
    {
        static readonly List<IGlobalRegister> registers = new List<IGlobalRegister>();
        static Timer jobTimer;

        /// <summary>Module types the host loads by contract, as the CMS scans its module assemblies.</summary>
        public static IEnumerable<T> ModuleInstances<T>() where T : class
        {
            return typeof(Lanravia.AnalyticsGlobalRegister).Assembly.GetTypes()
                .Where(t => typeof(T).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.FullName)
                .Select(t => (T)Activator.CreateInstance(t));
        }

        /// <summary>Web API route of the admin API: /api/{webId}/{controller}/{action}.</summary>
        public static void RegisterApiRoutes(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute("ManagerApi", "api/{webId}/{controller}/{action}", null, new { webId = @"\d+" });
        }

        /// <summary>MVC routes of the admin pages: /Manager/{webId}/{controller}/{action}; the sample page at /Sample/{name}.</summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapRoute("Manager", "Manager/{webId}/{controller}/{action}", new { controller = "Home", action = "Main" }, new { webId = @"\d+" });
            routes.MapRoute("Sample", "Sample/{name}", new { controller = "Sample", action = "Index", name = "" });
        }

        /// <summary>The module's permission-log types join the host's list of types.</summary>
        public static void RegisterPermissionsLogTypes()
        {
            foreach (var type in ModuleInstances<IPermissionsLogType>())
            {
                PermissionsLogManager.RegistType(type.RegistTo());
            }
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            GlobalConfiguration.Configure(config => RegisterApiRoutes(config));
            // JSON in and out by property name: the module's [Serializable] models would otherwise go as backing fields
            GlobalConfiguration.Configuration.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver();
            RegisterRoutes(RouteTable.Routes);

            RegisterPermissionsLogTypes();
            foreach (var register in ModuleInstances<IGlobalRegister>())
            {
                registers.Add(register);
                register.Application_Start(sender, e);
            }

            int minutes;
            if (!int.TryParse(ConfigurationManager.AppSettings["JobIntervalMinutes"], out minutes) || minutes < 1) minutes = 5;
            jobTimer = new Timer(_ => RunAllJobs(), null, TimeSpan.FromMinutes(minutes), TimeSpan.FromMinutes(minutes));
        }

        /// <summary>Runs every job of the module once, as the CMS scheduler does on each tick.</summary>
        static void RunAllJobs()
        {
            foreach (var job in ModuleInstances<IMySubmitJob>())
            {
                try
                {
                    var result = job.Execute(null);
                    LogHelper.Write("job " + job.GetType().Name + ": " + result.Key + " " + result.Value);
                }
                catch (Exception ex)
                {
                    LogHelper.Write("job " + job.GetType().Name + " failed: " + ex.Message);
                }
            }
        }

        protected void Application_End(object sender, EventArgs e)
        {
            jobTimer?.Dispose();
            foreach (var register in registers)
            {
                register.Application_End(sender, e);
            }
        }
    }
}
