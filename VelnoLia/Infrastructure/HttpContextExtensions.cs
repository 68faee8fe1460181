/*
 * Writes and reads forms-authentication cookies and bearer tokens for the current request.
 * SetAuthCookie and GetAuthenticationUserData are one pair: the ticket's UserData holds JSON
 * written and read by JSONHelper. AddJwtAuthCookie and GetJwtTokenFromAuthenticationCookie are a
 * second pair: the JWT goes into its own cookie, protected with MachineKey, and the forms ticket's
 * UserData holds that cookie's name. Both pairs write the forms cookie name, so whichever ran last
 * decides what UserData means. GetJwtTokenFromAuthenticationHeader reads the token from the
 * Authorization header instead.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using Jalbeno.Framework.Annotations;
using Jalbeno.Framework.Authentication;
using VelnoLia.Infrastructure.Cookies;

namespace VelnoLia.Infrastructure {
  public static class HttpContextExtensions {
    public static void SetAuthCookie<T>(this HttpContext httpContext, string name, bool rememberMe, T userData) {
      // Reuses the default cookie and its ticket's name, expiry and path, and replaces only UserData
      // with the serialized JSON.
      System.Web.HttpCookie cookie = FormsAuthentication.GetAuthCookie(name, rememberMe);
      // GetAuthCookie gives an already encrypted ticket, and ticket fields are read-only, so it is
      // decrypted and rebuilt with new UserData.
      FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(cookie.Value);
      cookie.Value = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(ticket.Version, ticket.Name, ticket.IssueDate, ticket.Expiration, ticket.IsPersistent, JSONHelper.Serialize(userData), ticket.CookiePath));
      // The cookie keeps the forms settings; with rememberMe it expires with the ticket, else it
      // lasts for the browser session.
      if (ticket.IsPersistent) {
        cookie.Expires = ticket.Expiration;
      }

      httpContext.Response.Cookies.Add(cookie);
    }

    public static void AddJwtAuthCookie(this HttpContext httpContext, string name, bool rememberMe, string jwtToken) {
      System.Web.HttpCookie httpCookie = FormsAuthentication.GetAuthCookie(name, rememberMe);
      CookieOptions cookieOptions = CookieOptions.FromCookie(httpCookie);

      string cookieName = FormsAuthentication.FormsCookieName;
      string cookieValue;
      FormsAuthenticationTicket oldTicket = FormsAuthentication.Decrypt(httpCookie.Value);
      // The ticket's UserData holds only this name, for example ".ASPXAUTH_Token" under the
      // default forms cookie name; the cookie reader follows it to find the JWT.
      string tokenCookieName = cookieName + "_Token";
      FormsAuthenticationTicket newTicket = new FormsAuthenticationTicket(
        oldTicket.Version,
        oldTicket.Name,
        oldTicket.IssueDate,
        oldTicket.Expiration,
        oldTicket.IsPersistent,
        tokenCookieName,
        oldTicket.CookiePath);

      cookieValue = FormsAuthentication.Encrypt(newTicket);
      // The expiry is set whether or not the ticket is persistent, and both cookies share these
      // options.
      cookieOptions.Expires = oldTicket.Expiration;

      Cookies.HttpCookie cookieManager = new Cookies.HttpCookie(httpContext, new CookieManagerOptions());
      cookieManager.Remove(FormsAuthentication.FormsCookieName);
      cookieManager.Set(FormsAuthentication.FormsCookieName, cookieValue, cookieOptions);

      // Protect, encode, add as cookie
      byte[] protectedData = MachineKey.Protect(Encoding.UTF8.GetBytes(jwtToken));
      string encodedData = ByteArrayTools.ByteArrayToString(protectedData);
      cookieManager.Remove(tokenCookieName);
      cookieManager.Set(tokenCookieName, encodedData, cookieOptions);
    }

    [CanBeNull]
    public static T GetAuthenticationUserData<T>(this HttpContext httpContext, bool throwException = true) {
      System.Web.HttpCookie cookie = httpContext.Request.Cookies[FormsAuthentication.FormsCookieName];
      // With no cookie, the method either throws or returns default(T), which is null for
      // reference types.
      if (cookie == null) {
        if (throwException) {
          throw new Exception("Not Authorized");
        }

        return default(T);
      }

      // Reads back the JSON that SetAuthCookie stored in UserData; T must match the type that was
      // written there.
      return JSONHelper.Deserialize<T>(FormsAuthentication.Decrypt(cookie.Value).UserData);
    }

    [CanBeNull]
    public static string GetJwtTokenFromAuthenticationCookie(this HttpContext context, bool throwException = true) {
      Cookies.HttpCookie cookieManager = new Cookies.HttpCookie(context, new CookieManagerOptions());
      string value = cookieManager.Get(FormsAuthentication.FormsCookieName);

      if (string.IsNullOrEmpty(value)) {
        if (throwException) {
          throw new Exception("Not Authorized");
        }

        return null;
      }

      FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(value);
      // UserData is the token cookie's name written by AddJwtAuthCookie, not the token itself.
      string tokenCookieName = ticket.UserData;
      string encodedData = cookieManager.Get(tokenCookieName);

      if (string.IsNullOrEmpty(encodedData)) {
        if (throwException) {
          throw new Exception("Not Authorized");
        }

        return null;
      }

      // Reverses AddJwtAuthCookie: string back to bytes, then MachineKey.Unprotect, which throws
      // if the bytes were altered or protected under another machine key.
      byte[] protectedData = ByteArrayTools.StringToByteArray(encodedData);
      byte[] unprotectedData = MachineKey.Unprotect(protectedData);
      return Encoding.UTF8.GetString(unprotectedData);
    }

    [CanBeNull]
    public static string GetJwtTokenFromAuthenticationHeader(this HttpContext httpContext, bool throwException = true) {
      string authHeader = httpContext.Request.Headers["Authorization"];
      // A missing header returns null even when throwException is true; only a header that is
      // present but malformed is reported.
      if (string.IsNullOrEmpty(authHeader)) {
        return null;
      }

      // The check is case-sensitive, so "bearer abc" is rejected.
      if (!authHeader.StartsWith("Bearer ")) {
        if (throwException) {
          JalbenoDataServiceTokenValidator.ThrowJwtException("No Token");
        }

        return null;
      }

      // Takes the text after the first space. "Bearer abc" gives "abc", while "Bearer " or "Bearer
      // abc" (two spaces) gives an empty string and falls to the format check. Anything after a
      // second space is dropped.
      string bearerToken = authHeader.Split(' ')[1];
      if (string.IsNullOrEmpty(bearerToken)) {
        if (throwException) {
          JalbenoDataServiceTokenValidator.ThrowJwtException("Wrong Token Format");
        }

        return null;
      }

      return bearerToken;
    }
  }
}
