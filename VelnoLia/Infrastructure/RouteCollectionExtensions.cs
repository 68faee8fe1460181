using System.Web.Mvc;
using System.Web.Routing;

namespace VelnoLia.Infrastructure {
  public static class RouteCollectionExtensions {
    public static void MapLocalizedRoute(this RouteCollection routes, string name, string url) {
      MapLocalizedRoute(routes, name, url, null, null);
    }

    public static void MapLocalizedRoute(this RouteCollection routes, string name, string url, object defaults) {
      MapLocalizedRoute(routes, name, url, defaults, null);
    }

    public static void MapLocalizedRoute(this RouteCollection routes, string name, string url, string[] namespaces) {
      MapLocalizedRoute(routes, name, url, null, null, namespaces);
    }

    public static void MapLocalizedRoute(this RouteCollection routes, string name, string url, object defaults, object constraints) {
      MapLocalizedRoute(routes, name, url, defaults, constraints, null);
    }

    public static void MapLocalizedRoute(this RouteCollection routes, string name, string url, object defaults, string[] namespaces) {
      MapLocalizedRoute(routes, name, url, defaults, null, namespaces);
    }

    /// <summary>
    /// Registers one route per supported culture first, then the plain route. For example, "Home"
    /// with "de-DE" becomes route "Home-de-DE" on "{culture}/{url}", with "culture" constrained to
    /// "de-DE". Prefixed URLs hit their culture route, and URLs made for a prefixed request keep its
    /// culture; the plain route serves the rest. Names must stay unique, so mapping the same name twice throws.
    /// </summary>
    public static void MapLocalizedRoute(this RouteCollection routes, string name, string url, object defaults, object constraints, string[] namespaces) {
      foreach (CultureConfig item in Locale.SupportedCultures) {
        routes.MapRoute(
            string.Format("{0}-{1}", name, item.CultureName),
            string.Format("{{{0}}}/{1}", Locale.CultureSegmentName, url),
            defaults,
            constraints,
            namespaces).Constraints[Locale.CultureSegmentName] = item.CultureName;
      }

      routes.MapRoute(
          name,
          url,
          defaults,
          constraints,
          namespaces);
    }
  }
}
