/*
 * Serves the home, about and cache-clearing pages. About asks the system service for its version
 * and tag and pairs them with the web assembly's version. ClearCache tells the same service to
 * clear its cache and then redirects to About.
 */
using System.Reflection;
using System.Web.Mvc;
using Common.Logging;
using Jalbeno.Framework.Extensions;
using Jalbeno.Framework.ServiceProxy;
using VelnoLia.Infrastructure;
using VelnoLia.Models.Home;

namespace VelnoLia.Controllers
{
    public class HomeController : LocalizedControllerBase
    {
        public HomeController(ILog log) : base(log)
        {
        }

        public ActionResult Index()
        {
            ViewBag.Title = "Home";
            ViewBag.Message = "";

            return View();
        }

        public ActionResult About()
        {
            var response = ServiceClientFactory.CreateSystemServiceClient().Return(s => s.GetServiceInfo());
            // The web version is read from the assembly that holds this controller's runtime type.
            var version = Assembly.GetAssembly(GetType()).GetName().Version.ToString();
            var model = new AboutModel
            {
                WcfVersion = response.ServiceVersion.AddWithBrackets(response.Tag),
                WebVersion = version
            };
            ViewBag.Title = "Home";

            return View(model);
        }

        public ActionResult ClearCache()
        {
            // The redirect to About means the page shown after clearing lists the service version
            // again.
            ServiceClientFactory.CreateSystemServiceClient().Use(s => s.ClearCache());
            return RedirectToAction("About");
        }
    }
}
