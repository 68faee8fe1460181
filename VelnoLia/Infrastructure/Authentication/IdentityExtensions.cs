using System.Security.Claims;
using System.Security.Principal;

namespace VelnoLia.Infrastructure.Authentication {
  public static class IdentityExtensions {
    /// <summary>
    /// The data service token that the request was signed in with, or null for an anonymous identity.
    /// </summary>
    public static string GetAuthentication(this IIdentity identity) {
      return (identity as ClaimsIdentity)?.BootstrapContext as string;
    }

    public static string GetUserLogonName(this ClaimsPrincipal principal) {
      return principal.Identity.Name;
    }
  }
}
