/*
 * Gives Web API controllers a culture for each request: after base initialization, the optional
 * "culture" route value is checked against the supported cultures. Both the formatting culture and
 * the UI culture of the current thread are then set to that value, or to the default when it is
 * missing or unsupported.
 */
using System.Globalization;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Routing;
using Common.Logging;
using VelnoLia.Infrastructure;

namespace VelnoLia.Controllers
{
	public abstract class LocalizedApiControllerBase : ApiController
	{
		private readonly ILog m_log;

		public LocalizedApiControllerBase(ILog log)
		{
			m_log = log;
		}

		protected override void Initialize(HttpControllerContext controllerContext)
		{
			base.Initialize(controllerContext);
			// The culture is set during initialization, before the action runs, so formatting and
			// resource lookups inside the action use it.
			SetLocale(controllerContext);
		}

		private void SetLocale(HttpControllerContext requestContext)
		{
			if (!requestContext.RouteData.Values.ContainsKey("culture"))
			{
				SetCurrentCultures(Locale.DefaultCultureName);
				return;
			}

			SetCurrentCultures(requestContext.RouteData.Values["culture"].ToString());
		}
		private static void SetCurrentCultures(string cultureName)
		{
			if (!Locale.IsCultureSupported(cultureName))
			{
				cultureName = Locale.DefaultCultureName;
			}

			// Both cultures receive the same name, so an unsupported value such as an unknown code
			// falls back to the default for formatting and text alike.
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(cultureName);
			Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(cultureName);
		}
		private static void RedirectToDefaultCultureUrl(RequestContext requestContext)
		{
			// Strip out a specific culture info from the raw URL
			var rawUrl = Locale.StripCultureFromRawUrl(requestContext.HttpContext.Request.RawUrl);

			requestContext.HttpContext.Response.Redirect(rawUrl, true);
		}
	}
}
