/*
 * Configures the application once at start-up, then sets the user of each request from the data
 * service's security token. Start-up takes the default culture from settings and registers a
 * logger in a Unity container. It shares one resolver between Web API, which is routed under api/,
 * and MVC, which uses localized routes. It also adds a global error filter and a DateTime model
 * binder. Per request, after authentication, a token from the Authorization header, or else from
 * the sign-in cookies, is validated into a ClaimsPrincipal. That principal replaces the user on
 * both the HTTP context and the thread.
 */
using System;
using System.Security.Claims;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Common.Logging;
using Jalbeno.Framework.Authentication;
using Unity;
using VelnoLia.Infrastructure;

namespace VelnoLia
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            Locale.DefaultCultureName = Properties.Settings.Default.DefaultCulture;

            var container = new UnityContainer();
            container.RegisterInstance<ILog>(LogManager.GetLogger("VelnoLia"));
            var resolver = new UnityResolver(container);
            GlobalConfiguration.Configure(config =>
            {
                config.DependencyResolver = resolver;
                config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
            });
            // MVC gets the same resolver as Web API, so controllers of both frameworks are built
            // from the one container and share its ILog instance.
            DependencyResolver.SetResolver(resolver.GetService, resolver.GetServices);

            GlobalFilters.Filters.Add(new HandleErrorAttribute());
            ModelBinders.Binders.Add(typeof(DateTime), new DateTimeBinder());
            // The pattern ^/api/ matches the same prefix as the Web API route registered above.
            SuppressFormsAuthenticationRedirectModule.PathToSupress.Add("^/api/");

            // Requests for .axd handler resources are kept out of MVC routing.
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // An empty path goes to Home/Index, and id may be left out.
            RouteTable.Routes.MapLocalizedRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }

        /// <summary>
        /// Makes the request's user the principal of the token from the Authorization header or the sign-in cookies;
        /// without a valid token the request is anonymous.
        /// </summary>
        protected void Application_PostAuthenticateRequest()
        {
            ClaimsPrincipal principal = null;
            try
            {
                // The header wins; the cookie is read only when the header gives null.
                var token = Context.GetJwtTokenFromAuthenticationHeader(false) ?? Context.GetJwtTokenFromAuthenticationCookie(false);
                if (token != null)
                {
                    principal = new JalbenoDataServiceTokenValidator(new JalbenoDataServiceOptions(Properties.Settings.Default.DataServiceOptions)).ValidateToken(token);
                }
            }
            catch (Exception ex)
            {
                // A token that fails validation is only logged, and the request goes on with
                // principal still null.
                LogManager.GetLogger("VelnoLia").Warn("Invalid security token.", ex);
            }

            // Nothing changes when there is no valid token and ASP.NET has not marked the request
            // authenticated. If ASP.NET did mark it but no valid token came, the user becomes an
            // empty ClaimsIdentity. That identity has no authentication type and so reports
            // IsAuthenticated false, making the request anonymous.
            if (principal != null || Request.IsAuthenticated)
            {
                // Context and thread get the same principal, so code reading either sees the same
                // user.
                Context.User = Thread.CurrentPrincipal = principal ?? new ClaimsPrincipal(new ClaimsIdentity());
            }
        }
    }
}
