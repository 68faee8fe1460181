/*
 * Drives the orchestra scheduling grid as admin for orchestra 1 over the current week, using dates
 * written as dd.MM.yyyy. Tests fetch the grid's HTML and pull activity ids out of it with regular
 * expressions. They then post forms to actions that answer with JSON: castable roles, casts,
 * adding or deleting a cast, and the refreshed cell with its sums and formulas. Tests that change
 * server state (a cast, the instrument filter, the production-contract switch) put it back before
 * asserting. That way a failed assertion does not leave a changed grid for later tests.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace VelnoLia.Tests
{
    [Collection("site")]
    public class OrchestraTests
    {
        /// <summary>
        /// The invariant culture keeps dots as separators whatever the machine culture is, matching
        /// what the forms expect.
        /// </summary>
        private static readonly string Start = Site.Monday.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        private static readonly string End = Site.Monday.AddDays(6).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// Grid always asks for orchestra 1 from this week's Monday to Sunday.
        /// </summary>
        private static string Grid(HttpClient browser) =>
            Site.Text(browser.PostAsync("/Orchestra/ShowDisposition", Site.Form(("OrchestraId", "1"), ("Start", Start), ("End", End))).Result);

        /// <summary>
        /// Every action used through Post must answer with JSON; any other body makes
        /// JsonDocument.Parse throw.
        /// </summary>
        private static JsonElement Post(HttpClient browser, string action, params (string, string)[] fields) =>
            JsonDocument.Parse(Site.Text(browser.PostAsync("/Orchestra/" + action, Site.Form(fields)).Result)).RootElement;

        private static JsonElement Cast(HttpClient browser, string activity, string contract) =>
            Post(browser, "GetCast", ("ActivityId", activity), ("ContractId", contract));

        /// <summary>
        /// Cell always asks for contract 2 in orchestra 1 and this week, so only the activity
        /// varies.
        /// </summary>
        private static JsonElement Cell(HttpClient browser, string activity) =>
            Post(browser, "GetUpdatedCellContent", ("contractId", "2"), ("activityId", activity), ("orchestraId", "1"), ("start", Start), ("end", End));

        [Fact]
        public void IndexOffersOrchestrasAndTheWeek()
        {
            var page = Site.Text(Site.SignedIn("admin", "admin-pass").GetAsync("/Orchestra/Index").Result);
            Assert.Contains("Opera orchestra", page);
            Assert.Contains("value=\"" + Start + "\"", page);
        }

        [Fact]
        public void GridShowsInstrumentBlocksCastsSumsAndFormulas()
        {
            var grid = Grid(Site.SignedIn("admin", "admin-pass"));
            Assert.Contains(">Violin</th>", grid);
            Assert.Contains(">Anna Berg</td>", grid);
            Assert.Contains("10:00 Rehearsal", grid);
            Assert.Contains("font-weight: bold;", grid);
            Assert.Contains(">Services</th>", grid);
            // The sum cell s-1-<activity> shows how many are cast out of 3, for example "2 / 3".
            Assert.Matches(@"id=""s-1-\d+"">\s*<span[^>]*>\d+ / 3</span>", grid);
        }

        [Fact]
        public void AddAndDeleteCastChangeCellFormulasAndSum()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            // Picks the first activity whose cell for contract 2 is empty, so adding one cast
            // there cannot clash with an existing cast.
            var activity = Regex.Match(Grid(browser), @"id=""c-2-(\d+)""[^>]*>\s*</td>").Groups[1].Value;
            Assert.Contains(Post(browser, "GetCastableRoles", ("ContractId", "2"), ("ActivityId", activity)).EnumerateArray(), r => r.GetProperty("RoleName").GetString() == "Concertmaster");
            var before = Cell(browser, activity);

            // Role 2 is added to the empty cell for contract 2.
            Assert.True(Post(browser, "AddCast", ("ActivityId", activity), ("ContractId", "2"), ("RoleId", "2")).GetProperty("Success").GetBoolean());
            var after = Cell(browser, activity);
            Assert.Contains("Concertmaster", after.GetProperty("CastCellHtml").GetString());
            // Formula results come back as strings; fr-2-1 must rise by exactly one, for example
            // from "4" to "5".
            Assert.Equal(int.Parse(before.GetProperty("FormulaResults").GetProperty("fr-2-1").GetString()) + 1, int.Parse(after.GetProperty("FormulaResults").GetProperty("fr-2-1").GetString()));
            Assert.NotEqual(before.GetProperty("CastSumCell").GetProperty("Html").GetString(), after.GetProperty("CastSumCell").GetProperty("Html").GetString());

            // The cell was empty before, so contract 2 now has exactly one cast on this activity,
            // and Single fails otherwise.
            var castId = Cast(browser, activity, "2").EnumerateArray().Single().GetProperty("CastId").GetInt32();
            Assert.True(Post(browser, "DeleteCast", ("castId", castId.ToString()), ("contractId", "2")).GetProperty("Success").GetBoolean());
            // After the delete, the whole cell JSON must match the text from before the add,
            // including formulas and the sum cell.
            Assert.Equal(before.ToString(), Cell(browser, activity).ToString());
        }

        [Fact]
        public void RefusedAddOrDeleteGivesItsMessageAndChangesNothing()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            // Takes the first activity that has a data-activity attribute in the grid.
            var activity = Regex.Match(Grid(browser), @"data-activity=""(\d+)""").Groups[1].Value;
            var casts = Cast(browser, activity, "2").ToString();
            // Role 3 is refused for contract 2 because it does not fit the work area, and the cast
            // list must stay unchanged.
            var add = Post(browser, "AddCast", ("ActivityId", activity), ("ContractId", "2"), ("RoleId", "3"));
            Assert.False(add.GetProperty("Success").GetBoolean());
            Assert.Contains("does not fit the work area", add.GetProperty("Message").GetString());
            Assert.Equal(casts, Cast(browser, activity, "2").ToString());

            var readOnly = Cast(browser, activity, "1").ToString();
            // The first cast of contract 1 is read-only, so deleting it must be refused and its
            // list must stay as it was.
            var castId = JsonDocument.Parse(readOnly).RootElement[0].GetProperty("CastId").GetInt32();
            var delete = Post(browser, "DeleteCast", ("castId", castId.ToString()), ("contractId", "1"));
            Assert.False(delete.GetProperty("Success").GetBoolean());
            Assert.Equal("The cast is read-only.", delete.GetProperty("Message").GetString());
            Assert.Equal(readOnly, Cast(browser, activity, "1").ToString());
        }

        [Fact]
        public void ZeroIdsGiveEmptyLists()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            // An activity or contract id of 0 gives an empty array, not an error.
            Assert.Equal(0, Post(browser, "GetCastableRoles", ("ContractId", "2"), ("ActivityId", "0")).GetArrayLength());
            Assert.Equal(0, Cast(browser, "1", "0").GetArrayLength());
        }

        [Fact]
        public void InstrumentFilterNarrowsTheGrid()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            var dialog = Site.Text(browser.GetAsync("/Orchestra/InstrumentFilterContent?DepartmentId=1").Result);
            // By default the dialog has instrument 2 checked.
            Assert.Contains("checked=\"checked\" id=\"CheckedInstruments_1\" name=\"CheckedInstruments\" type=\"checkbox\" value=\"2\"", dialog);

            // Keeps only instruments 1 and 4, reads the grid, then checks all four again before
            // any assertion runs.
            Post(browser, "SaveInstrumentFilter", ("OrchestraId", "1"), ("CheckedInstruments", "1"), ("CheckedInstruments", "4"));
            var grid = Grid(browser);
            Post(browser, "SaveInstrumentFilter", ("OrchestraId", "1"), ("CheckedInstruments", "1"), ("CheckedInstruments", "2"), ("CheckedInstruments", "3"), ("CheckedInstruments", "4"));
            // The narrowed grid keeps a player from a kept instrument and drops one from a removed
            // instrument, and the grid read after restoring shows that player again.
            Assert.Contains(">Ida Brand</td>", grid);
            Assert.DoesNotContain(">Paul Lind</td>", grid);
            Assert.Contains(">Paul Lind</td>", Grid(browser));
        }

        [Fact]
        public void ProductionContractSwitchNarrowsTheGrid()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            // The switch is turned on only for one grid read and turned off again before the
            // asserts.
            Post(browser, "SetProductionContractFilterEnabled", ("IsEnabled", "true"));
            var grid = Grid(browser);
            Post(browser, "SetProductionContractFilterEnabled", ("IsEnabled", "false"));
            // The narrowed grid marks its checkbox as checked and lists only some players, and the
            // grid read after switching back is complete again.
            Assert.Contains("id=\"productionFilter\" checked=\"checked\"", grid);
            Assert.Contains(">Mira Sand</td>", grid);
            Assert.DoesNotContain(">Anna Berg</td>", grid);
            Assert.Contains(">Anna Berg</td>", Grid(browser));
        }

        [Fact]
        public void CastPrintDownloads()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            // PrintCast takes department and dates from the query string, in the same dd.MM.yyyy
            // form.
            var response = browser.GetAsync($"/Orchestra/PrintCast?department=1&start={Start}&end={End}").Result;
            Assert.Equal("text/plain", response.Content.Headers.ContentType.MediaType);
            // The file name may come back quoted, so quotes are trimmed before checking the
            // extension.
            Assert.EndsWith(".txt", response.Content.Headers.ContentDisposition.FileName.Trim('"'));
            Assert.Contains("Concertmaster: Anna Berg", Site.Text(response));
            // A left-out date binds nothing, so the error names the missing parameter.
            Assert.Contains("null entry for parameter &#39;start&#39;", Site.Text(browser.GetAsync($"/Orchestra/PrintCast?department=1&end={End}").Result));
        }
    }
}
