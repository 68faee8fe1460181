/*
 * Stops forms authentication from turning 401 responses into login redirects for selected URLs.
 * PathToSupress is a static list of regular expressions that callers fill and every module
 * instance shares. After request state is released, a 401 response whose path and query match any
 * pattern is flagged so the client receives the 401 itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace VelnoLia.Infrastructure {
  // supresses return challenge with 401
  public class SuppressFormsAuthenticationRedirectModule : IHttpModule {
    public static List<string> PathToSupress { get; private set; }

    static SuppressFormsAuthenticationRedirectModule() {
      PathToSupress = new List<string>();
    }

    #region Implementation of IHttpModule

    public virtual void Init(HttpApplication context) {
      context.PostReleaseRequestState += OnPostReleaseRequestState;
    }

    private bool IsPathToSupress(string pathAndQuery) {
      // An empty list skips pattern matching entirely.
      if (PathToSupress.Count == 0) {
        return false;
      }

      // Patterns are unanchored: "api/" matches "/de-DE/api/items?x=1", so "^/api" is needed to
      // match only a prefix.
      return PathToSupress.Any(p => Regex.IsMatch(pathAndQuery, p));
    }

    public void Dispose() {
    }

    #endregion

    private void OnPostReleaseRequestState(object source, EventArgs args) {
      HttpApplication httpApplication = (HttpApplication) source;
      // This runs before the forms module's EndRequest handling, which is where a 401 would be
      // turned into a redirect.
      if (httpApplication.Response.StatusCode == 401 && IsPathToSupress(httpApplication.Request.Url.PathAndQuery)) {
        httpApplication.Response.SuppressFormsAuthenticationRedirect = true;
      }
    }
  }
}
