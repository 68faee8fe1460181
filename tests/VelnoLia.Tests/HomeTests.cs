/*
 * Checks pages anyone can open without signing in: the start page, a page behind a culture prefix,
 * the about page with its version numbers, and the cache-clear redirect.
 */
using System.Net;
using Xunit;

namespace VelnoLia.Tests
{
    [Collection("site")]
    public class HomeTests
    {
        [Fact]
        public void StartPageHasMenuAndSignInBox()
        {
            // An anonymous client is used, so the start page must show both menu entries and a
            // link to sign in.
            var page = Site.Text(Site.Browser().GetAsync("/Home/Index").Result);
            Assert.Contains("Duty roster", page);
            Assert.Contains("Web calendar", page);
            Assert.Contains("/Account/Logon", page);
        }

        [Fact]
        public void CulturePrefixServesThePage()
        {
            // The en-US prefix is routed to the same start page with status OK.
            var response = Site.Browser().GetAsync("/en-US/Home/Index").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }

        [Fact]
        public void AboutShowsServiceAndWebVersions()
        {
            var page = Site.Text(Site.Browser().GetAsync("/Home/About").Result);
            Assert.Contains("(stand-in)</span>", page);
            // The web version is shown as at least two dot-separated number groups.
            Assert.Matches("webVersion\">\\d+\\.\\d+", page);
        }

        [Fact]
        public void ClearCacheGoesBackToAbout()
        {
            var response = Site.Browser().GetAsync("/Home/ClearCache").Result;
            // ClearCache answers with a redirect to the about page; only the end of Location is
            // checked, so either an absolute or a relative URL passes.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.EndsWith("/Home/About", response.Headers.Location.ToString());
        }
    }
}
