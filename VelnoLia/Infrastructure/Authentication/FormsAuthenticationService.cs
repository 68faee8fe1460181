/*
 * Signs a user in by writing sign-in cookies that carry the data service token. Signs out by
 * removing the separate token cookie before the forms authentication cookie.
 */
using System.Web;
using System.Web.Security;
using VelnoLia.Infrastructure.Cookies;

namespace VelnoLia.Infrastructure.Authentication
{
    public class FormsAuthenticationService : IFormsAuthenticationService
    {
        /// <summary>
        /// Sets the sign-in cookies; userData is the data service token.
        /// </summary>
        public void SignIn(string userName, bool createPersistentCookie, HttpContextBase httpContextBase, string userData)
        {
            httpContextBase.ApplicationInstance.Context.AddJwtAuthCookie(userName, createPersistentCookie, userData);
        }

        public void SignOut()
        {
            // The token cookie is named after the forms cookie plus "_Token"; with the default
            // name that gives ".ASPXAUTH_Token".
            new Cookies.HttpCookie(HttpContext.Current, new CookieManagerOptions()).Remove(FormsAuthentication.FormsCookieName + "_Token");
            FormsAuthentication.SignOut();
        }
    }
}
