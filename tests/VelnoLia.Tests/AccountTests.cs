/*
 * Drives sign-in, sign-out, password change and the token API of the running site over HTTP, using
 * the shared Site fixture. Each test makes its own cookie-keeping client that does not follow
 * redirects, so the tests can read the status code and Location header directly. On guarded pages
 * OK means the request was let through, and a redirect means it was sent back to sign in. The API
 * tests send JSON bodies and bearer tokens instead of form posts and cookies.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

namespace VelnoLia.Tests
{
    /// <summary>
    /// Joining the "site" collection shares one started program with the other test classes, and
    /// xUnit runs the tests of one collection one after another, not in parallel.
    /// </summary>
    [Collection("site")]
    public class AccountTests
    {
        [Fact]
        public void SignInGoesToLocalReturnUrlAndOpensGuardedPages()
        {
            // The same client is kept so the sign-in cookie set by the post goes along with the
            // later ChangePassword request.
            var browser = Site.Browser();
            var response = browser.PostAsync("/Account/LogOn?returnUrl=/Home/About", Site.Form(("UserName", "admin"), ("Password", "admin-pass"))).Result;
            // Because redirects are not followed, Location holds the local return path exactly as
            // the site wrote it.
            Assert.Equal("/Home/About", response.Headers.Location.ToString());
            Assert.Equal(HttpStatusCode.OK, browser.GetAsync("/Account/ChangePassword").Result.StatusCode);
        }

        [Fact]
        public void NonLocalReturnUrlGoesHome()
        {
            // Only the absence of the foreign host is checked here; the exact home path is not
            // pinned.
            var response = Site.Browser().PostAsync("/Account/LogOn?returnUrl=http://example.com/", Site.Form(("UserName", "admin"), ("Password", "admin-pass"))).Result;
            Assert.DoesNotContain("example.com", response.Headers.Location.ToString());
        }

        [Fact]
        public void WrongPasswordShowsItsMessage()
        {
            // A failed sign-in gives no redirect; the form page comes back with the message in its
            // body.
            var page = Site.Text(Site.Browser().PostAsync("/Account/LogOn", Site.Form(("UserName", "admin"), ("Password", "wrong"))).Result);
            Assert.Contains("The user name or password is incorrect.", page);
        }

        [Fact]
        public void LogOffEndsTheSignIn()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            browser.GetAsync("/Account/LogOff").Wait();
            // The cookie container still holds whatever LogOff left, and the guarded page now
            // answers with a redirect instead of OK.
            Assert.Equal(HttpStatusCode.Redirect, browser.GetAsync("/Account/ChangePassword").Result.StatusCode);
        }

        [Fact]
        public void ChangedPasswordSignsIn()
        {
            var browser = Site.SignedIn("perso", "perso-pass");
            var response = browser.PostAsync("/Account/ChangePassword", Site.Form(("OldPassword", "perso-pass"), ("NewPassword", "secret99"), ("ConfirmPassword", "secret99"))).Result;
            Assert.EndsWith("/Account/ChangePasswordSuccess", response.Headers.Location.ToString());
            var again = Site.SignedIn("perso", "secret99");
            // Sets the first password back with a fresh sign-in, so that later calls to SignedIn
            // with the first password, here and in other classes, still succeed.
            again.PostAsync("/Account/ChangePassword", Site.Form(("OldPassword", "secret99"), ("NewPassword", "perso-pass"), ("ConfirmPassword", "perso-pass"))).Wait();
            // The first client signed in before both changes and is still accepted; a wrong old
            // password makes the page show its message instead of redirecting.
            var wrongOld = browser.PostAsync("/Account/ChangePassword", Site.Form(("OldPassword", "wrong-old"), ("NewPassword", "secret99"), ("ConfirmPassword", "secret99"))).Result;
            Assert.Contains("The current password is incorrect", Site.Text(wrongOld));
        }

        [Fact]
        public void UserWithoutTheProductIsSentToSignIn()
        {
            // This user is signed in but lacks the product, so the page redirects to sign-in
            // rather than answering with an error status.
            var response = Site.SignedIn("perso", "perso-pass").GetAsync("/Schedules/Index").Result;
            Assert.Contains("/Account/Logon", response.Headers.Location.ToString());
        }

        [Fact]
        public void ApiTokenOpensPagesAndTamperedTokenDoesNot()
        {
            var token = Site.Token("admin", "admin-pass");
            // The second pair appends one character to a valid token, which must be enough to make
            // it fail.
            foreach (var (bearer, expected) in new[] { (token, HttpStatusCode.OK), (token + "x", HttpStatusCode.Redirect) })
            {
                // A new request message is built each round because HttpClient refuses to send the
                // same message twice.
                var request = new HttpRequestMessage(HttpMethod.Get, "/Account/ChangePassword");
                request.Headers.Add("Authorization", "Bearer " + bearer);
                // A fresh client has no cookies, so only the bearer header can authenticate the
                // request.
                Assert.Equal(expected, Site.Browser().SendAsync(request).Result.StatusCode);
            }
        }

        [Fact]
        public void ApiAccountsWithWrongPasswordGives400()
        {
            var body = new StringContent("{\"UserName\":\"admin\",\"Password\":\"wrong\"}", Encoding.UTF8, "application/json");
            // Wrong API credentials give 400, not 401.
            Assert.Equal(HttpStatusCode.BadRequest, Site.Browser().PostAsync("/api/Accounts", body).Result.StatusCode);
        }

        [Fact]
        public void ApiWithoutTokenGives401NotARedirect()
        {
            var body = new StringContent("{}", Encoding.UTF8, "application/json");
            // Unlike the pages, an API route without a token answers 401 instead of redirecting to
            // sign-in.
            Assert.Equal(HttpStatusCode.Unauthorized, Site.Browser().PostAsync("/api/Persons", body).Result.StatusCode);
        }
    }
}
