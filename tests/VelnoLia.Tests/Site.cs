/*
 * Runs the site for the tests as an xUnit collection fixture and gives them small HTTP helpers.
 * The constructor starts the program and polls the start page until it answers successfully, and
 * Dispose ends the whole process group. The static helpers build a cookie-keeping client, sign in
 * or fetch an API token, encode form fields and read response bodies, blocking on each async call.
 * Monday counts back ((int)DayOfWeek + 6) % 7 days: Sunday (0) goes back 6, Monday (1) goes back
 * 0, and Saturday (6) goes back 5.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace VelnoLia.Tests
{
    /// <summary>Starts the program with the README's start command once for all tests, and stops it after them.</summary>
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// Every client's BaseAddress comes from here, so the start script must serve on exactly
        /// this address.
        /// </summary>
        public const string Address = "http://127.0.0.1:8080";

        /// <summary>The Monday of this week, where the pages' default periods start.</summary>
        public static readonly DateTime Monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        /// <summary>
        /// The process started under setsid; its id is also the id of its process group, which
        /// Dispose signals.
        /// </summary>
        private readonly Process m_process;

        public Site()
        {
            // Goes five folders up from the test assembly's output folder to the folder that holds
            // start.sh.
            var root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
            // setsid puts the script in a new session whose group id is this process's id, so
            // everything it starts can be stopped together.
            m_process = Process.Start(new ProcessStartInfo("setsid", "bash start.sh") { WorkingDirectory = root });
            // Up to 300 tries one second apart, about five minutes in all.
            for (var i = 0; i < 300; i++)
            {
                try
                {
                    using var client = new HttpClient();
                    // Refused connections surface from .Result as AggregateException and are
                    // ignored, and a non-success status simply waits for the next try.
                    if (client.GetAsync(Address + "/Home/Index").Result.IsSuccessStatusCode) return;
                }
                catch (AggregateException) { }
                Thread.Sleep(1000);
            }

            throw new TimeoutException("The program did not start.");
        }

        public void Dispose()
        {
            // Sends SIGTERM to the whole process group; WaitForExit waits only for the kill
            // command, not for the program itself to finish.
            Process.Start("kill", "-TERM -- -" + m_process.Id).WaitForExit();
        }

        /// <summary>A browser-like client that keeps cookies and does not follow redirects.</summary>
        public static HttpClient Browser() =>
            new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Address) };

        /// <summary>A browser signed in as the user.</summary>
        public static HttpClient SignedIn(string user, string password)
        {
            // Only the redirect after sign-in is checked; the cookie it sets stays in this
            // client's container.
            var browser = Browser();
            var response = browser.PostAsync("/Account/LogOn", Form(("UserName", user), ("Password", password))).Result;
            // A failed sign-in shows the form again with OK, so wrong credentials fail the calling
            // test right here.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            return browser;
        }

        /// <summary>A token from api/Accounts.</summary>
        public static string Token(string user, string password)
        {
            // This client is disposed after use; only the token string leaves the method.
            using var client = Browser();
            var body = new StringContent(JsonSerializer.Serialize(new { UserName = user, Password = password }), Encoding.UTF8, "application/json");
            var response = client.PostAsync("/api/Accounts", body).Result;
            // Throws on any non-success status, for example the 400 given for a wrong password.
            response.EnsureSuccessStatusCode();
            return JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement.GetProperty("AccessToken").GetString();
        }

        public static FormUrlEncodedContent Form(params (string, string)[] fields)
        {
            // A list keeps the fields in order and allows repeated keys, which the instrument
            // filter posts use for CheckedInstruments.
            var pairs = new List<KeyValuePair<string, string>>();
            foreach (var (key, value) in fields) pairs.Add(new KeyValuePair<string, string>(key, value));
            return new FormUrlEncodedContent(pairs);
        }

        /// <summary>
        /// Blocks until the whole body is read as a string.
        /// </summary>
        public static string Text(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Ties the "site" collection name to Site, so xUnit creates one Site for all classes in the
    /// collection and disposes it after the last of them.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
