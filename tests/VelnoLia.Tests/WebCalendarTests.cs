/*
 * Drives the web calendar pages of a running site over HTTP, using clients from Site that are
 * either signed in as a seeded user or anonymous. The tests reach pages through small GET and POST
 * helpers, and they read profile ids back out of rendered HTML with IdOf. This lets a test that
 * creates a profile find its id by the name it gave. Each test that adds a profile deletes it
 * again at its end once its asserts pass. The Collection attribute places the class in xUnit's
 * "site" collection, whose tests run one after another.
 */
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace VelnoLia.Tests
{
    [Collection("site")]
    public class WebCalendarTests
    {
        /// <summary>
        /// This is the exact JSON body a successful POST action returns. It is compared by string
        /// equality, so key order and spacing must match.
        /// </summary>
        private const string Ok = "{\"Success\":true}";

        /// <summary>
        /// The helper blocks on .Result so every helper and test stays synchronous. Site.Text reads
        /// the response body.
        /// </summary>
        private static string Get(HttpClient client, string url) => Site.Text(client.GetAsync(url).Result);

        /// <summary>
        /// Fields are name/value pairs that Site.Form turns into the posted form.
        /// </summary>
        private static string Post(HttpClient client, string url, params (string, string)[] fields) => Site.Text(client.PostAsync(url, Site.Form(fields)).Result);

        /// <summary>The profile id in the first export link after the profile's name.</summary>
        private static string IdOf(string page, string name) =>
            Regex.Match(page, ">" + Regex.Escape(name) + "<.*?Export/([0-9a-f-]{36})", RegexOptions.Singleline).Groups[1].Value;

        /// <summary>
        /// The helper asserts the add succeeded, then finds the new id by name in the personal
        /// section. If the name is missing, IdOf returns an empty string. If the name appears
        /// twice, IdOf takes the first profile, so each test uses its own name.
        /// </summary>
        private static string Add(HttpClient client, string name)
        {
            Assert.Equal(Ok, Post(client, "/WebCalendar/AddNewPersonalWebCalendar", ("ProviderId", "PersonalAppointments"), ("Name", name)));
            return IdOf(Get(client, "/WebCalendar/PersonalWebCalendarProfilesContent"), name);
        }

        /// <summary>
        /// The helper always posts the whole form with only travel appointments turned on and the
        /// future offset fixed at 1000 days. Callers vary only the name and the days in the past,
        /// as in 90 or 200.
        /// </summary>
        private static string Edit(HttpClient client, string id, string name, string daysInPast) =>
            Post(client, "/WebCalendar/EditPersonalAppointmentsWebCalendar", ("Id", id), ("WebCalendarProfileDataProviderId", "PersonalAppointments"), ("Name", name),
                ("IncludeCastAppointments", "false"), ("IncludeDutyRosterAppointments", "false"), ("IncludeAbsenceAppointments", "false"),
                ("IncludeTravelAppointments", "true"), ("DaysOffsetInPast", daysInPast), ("DaysOffsetInFuture", "1000"));

        /// <summary>
        /// The field name here is lower-case "id", unlike the "Id" field that Edit posts.
        /// </summary>
        private static string Delete(HttpClient client, string id) => Post(client, "/WebCalendar/DeletePersonalWebCalendar", ("id", id));

        [Fact]
        public void IndexListsProfilesWithTheirLinks()
        {
            var page = Get(Site.SignedIn("admin", "admin-pass"), "/WebCalendar");
            var id = IdOf(page, "Performances");
            // Each profile offers a webcal link, a webcals link, an absolute http link and a
            // relative download link. The download link carries ?name=<profile>.ics and wraps an
            // image.
            Assert.Matches("webcal://127.0.0.1:8080/\\S*Export/" + id, page);
            Assert.Matches("webcals://127.0.0.1:8080/\\S*Export/" + id, page);
            Assert.Matches("href=\"http://127.0.0.1:8080/\\S*Export/" + id, page);
            Assert.Matches("href=\"/\\S*Export/" + id + "\\?name=Performances.ics\"><img", page);
            var personal = IdOf(page, "My appointments");
            Assert.Contains("EditPersonalAppointmentsWebCalendarContent/" + personal, page);
            Assert.Contains("DeletePersonalAppointmentsWebCalendarContent/" + personal, page);
            Assert.Contains("AddNewPersonalWebCalendarContent\">", page);
        }

        [Fact]
        public void ExportGivesTheCalendarWithoutSignIn()
        {
            // The id is read while signed in, but the export is fetched by Site.Browser() with no
            // sign-in. The name query parameter becomes the download file name.
            var id = IdOf(Get(Site.SignedIn("perso", "perso-pass"), "/WebCalendar"), "Performances");
            var response = Site.Browser().GetAsync($"/WebCalendar/Export/{id}?name=plays.ics").Result;
            Assert.Equal("text/calendar", response.Content.Headers.ContentType.MediaType);
            Assert.Equal("plays.ics", response.Content.Headers.ContentDisposition.FileName);
            Assert.StartsWith("BEGIN:VCALENDAR\r\n", Site.Text(response));
            Assert.Contains("SUMMARY:La traviata\r\n", Site.Text(response));
        }

        [Fact]
        public void AddedCalendarShowsInTheIndex()
        {
            var perso = Site.SignedIn("perso", "perso-pass");
            Assert.Contains("<option value=\"PersonalAppointments\">", Get(perso, "/WebCalendar/AddNewPersonalWebCalendarContent"));
            var id = Add(perso, "Added one");
            Assert.Contains("EditPersonalAppointmentsWebCalendarContent/" + id, Get(perso, "/WebCalendar"));
            Assert.Equal(Ok, Delete(perso, id));
        }

        [Fact]
        public void PersonalSectionHoldsOnlyTheUsersCalendars()
        {
            // For perso, the personal section holds perso's own profile but neither admin's
            // personal profile nor the shared "Performances" one.
            var section = Get(Site.SignedIn("perso", "perso-pass"), "/WebCalendar/PersonalWebCalendarProfilesContent");
            Assert.Contains(">My duties<", section);
            Assert.DoesNotContain("My appointments", section);
            Assert.DoesNotContain("Performances", section);
        }

        [Fact]
        public void EditChangesTheCalendar()
        {
            var perso = Site.SignedIn("perso", "perso-pass");
            var id = Add(perso, "To edit");
            Assert.Contains("value=\"To edit\"", Get(perso, "/WebCalendar/EditPersonalAppointmentsWebCalendarContent/" + id));
            Assert.Equal(Ok, Edit(perso, id, "Edited", "90"));
            var form = Get(perso, "/WebCalendar/EditPersonalAppointmentsWebCalendarContent/" + id);
            Assert.Contains("value=\"Edited\"", form);
            // After Edit, only the travel checkbox renders as checked and the cast one does not.
            Assert.Contains("checked=\"checked\" id=\"IncludeTravelAppointments\"", form);
            Assert.DoesNotContain("checked=\"checked\" id=\"IncludeCastAppointments\"", form);
            Assert.Equal(Ok, Delete(perso, id));
        }

        [Fact]
        public void DeleteRemovesTheCalendar()
        {
            var perso = Site.SignedIn("perso", "perso-pass");
            var id = Add(perso, "To delete");
            Assert.Contains("Do you really want to delete this calendar?", Get(perso, "/WebCalendar/DeletePersonalAppointmentsWebCalendarContent/" + id));
            Assert.Equal(Ok, Delete(perso, id));
            Assert.DoesNotContain(id, Get(perso, "/WebCalendar/PersonalWebCalendarProfilesContent"));
        }

        [Fact]
        public void ExportWithBadIdIsEmpty()
        {
            // A malformed id and a well-formed GUID that matches no profile both give an empty
            // body.
            Assert.Equal("", Get(Site.Browser(), "/WebCalendar/Export/not-a-guid"));
            Assert.Equal("", Get(Site.Browser(), "/WebCalendar/Export/00000000-0000-0000-0000-000000000001"));
        }

        [Fact]
        public void SettingsOfAPersonalCalendarChangeItsFile()
        {
            var perso = Site.SignedIn("perso", "perso-pass");
            var id = Add(perso, "Settings");
            var before = Get(Site.Browser(), "/WebCalendar/Export/" + id);
            // A newly added profile's export contains Cast entries before any edit.
            Assert.Contains("CATEGORIES:Cast", before);
            Assert.Equal(Ok, Edit(perso, id, "Settings", "200"));
            var after = Get(Site.Browser(), "/WebCalendar/Export/" + id);
            // After Edit turns cast and duty roster off and sets 200 days in the past, those
            // categories vanish. The test then requires strictly more Travel entries than before
            // the edit.
            Assert.DoesNotContain("CATEGORIES:Cast", after);
            Assert.DoesNotContain("CATEGORIES:DutyRoster", after);
            Assert.True(Regex.Matches(after, "CATEGORIES:Travel").Count > Regex.Matches(before, "CATEGORIES:Travel").Count);
            Assert.Equal(Ok, Delete(perso, id));
        }

        [Fact]
        public void DeletingAnotherUsersCalendarFailsWithItsMessage()
        {
            // The id belongs to admin's personal profile. Perso's delete must fail with the
            // ownership message, and admin must still see the profile afterwards.
            var id = IdOf(Get(Site.SignedIn("admin", "admin-pass"), "/WebCalendar"), "My appointments");
            Assert.Equal("{\"Message\":\"This calendar belongs to another user.\",\"Success\":false}", Delete(Site.SignedIn("perso", "perso-pass"), id));
            Assert.Contains(id, Get(Site.SignedIn("admin", "admin-pass"), "/WebCalendar"));
        }

        [Fact]
        public void LinksFollowTheForwardedHeaders()
        {
            var admin = Site.SignedIn("admin", "admin-pass");
            // The forwarded host, scheme and port replace the request's own address in every link.
            // The webcal link uses port 80, while the webcals and https links use the forwarded
            // port 8443.
            var request = new HttpRequestMessage(HttpMethod.Get, "/WebCalendar");
            request.Headers.Add("X-Forwarded-Host", "cal.example.org");
            request.Headers.Add("X-Forwarded-Proto", "https");
            request.Headers.Add("X-Forwarded-Port", "8443");
            var page = Site.Text(admin.SendAsync(request).Result);
            Assert.Contains("\"webcal://cal.example.org:80/", page);
            Assert.Contains("\"webcals://cal.example.org:8443/", page);
            Assert.Contains("\"https://cal.example.org:8443/", page);
            Assert.DoesNotContain("127.0.0.1", page);
        }
    }
}
