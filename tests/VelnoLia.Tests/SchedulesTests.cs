/*
 * Checks the schedule form, the productions list and the GetSchedule endpoint as admin, and that a
 * user without the product is redirected. The season id is the year in which the current season
 * began on 1 August. Fields reads the default Start and End back from the rendered form, so a post
 * always uses the date format the page's culture produced.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace VelnoLia.Tests
{
    [Collection("site")]
    public class SchedulesTests
    {
        /// <summary>
        /// In July of a given year the current season is the previous year; from August on it is
        /// the same year.
        /// </summary>
        internal static readonly int CurrentSeason = DateTime.Today.Month >= 8 ? DateTime.Today.Year : DateTime.Today.Year - 1;

        /// <summary>
        /// If the form lacks a Start or End field, Groups[1].Value is an empty string and an empty
        /// date is posted; production 0 and the Html format are always sent.
        /// </summary>
        internal static (string, string)[] Fields(string page, string scheduleId) => new[]
        {
            ("ScheduleId", scheduleId), ("SeasonId", CurrentSeason.ToString()), ("ProductionId", "0"), ("Format", "Html"),
            ("Start", Regex.Match(page, "name=\"Start\" type=\"text\" value=\"([^\"]+)\"").Groups[1].Value),
            ("End", Regex.Match(page, "name=\"End\" type=\"text\" value=\"([^\"]+)\"").Groups[1].Value)
        };

        [Fact]
        public void FormShowsSchedulesAndCurrentSeasonAndPostGivesTheFile()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            var page = Site.Text(browser.GetAsync("/Schedules/Index").Result);
            // At least one schedule in the form is marked as needing a production.
            Assert.Contains("data-isproductionrequired=\"1\"", page);
            // The current season's option is preselected and carries its start date as data.
            Assert.Matches($"<option selected=\"selected\" value=\"{CurrentSeason}\" data-start=", page);
            Assert.Contains("<option value=\"Pdf\">", page);

            var response = browser.PostAsync("/Schedules/Index", Site.Form(Fields(page, "1"))).Result;
            // The Html format returns an HTML attachment instead of a page.
            Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            Assert.Contains("Weekly plan", Site.Text(response));
            Assert.EndsWith(".html", response.Content.Headers.ContentDisposition.FileName);
        }

        [Fact]
        public void GetProductionsListsTheSeasonsProductions()
        {
            // Productions for the season come back as JSON objects that have a Title field.
            var response = Site.SignedIn("admin", "admin-pass").PostAsync("/Schedules/GetProductions", Site.Form(("seasonId", CurrentSeason.ToString()))).Result;
            Assert.Contains("\"Title\":\"Carmen\"", Site.Text(response));
        }

        [Fact]
        public void GetScheduleTakesDayOffsets()
        {
            // Numeric start and end are day offsets from today, so 0 and 7 print a period from
            // today to a week from today.
            var response = Site.SignedIn("admin", "admin-pass").GetAsync("/Schedules/GetSchedule?scheduleId=1&start=0&end=7").Result;
            Assert.Contains($"Period: {DateTime.Today:yyyy-MM-dd} to {DateTime.Today.AddDays(7):yyyy-MM-dd}", Site.Text(response));
        }

        [Fact]
        public void RefusedScheduleShowsTheError()
        {
            var browser = Site.SignedIn("admin", "admin-pass");
            var page = Site.Text(browser.GetAsync("/Schedules/Index").Result);
            // Schedule 4 is refused for admin, and the refusal is shown on the page.
            var response = browser.PostAsync("/Schedules/Index", Site.Form(Fields(page, "4"))).Result;
            Assert.Contains("You are not permitted to create this schedule.", Site.Text(response));
        }

        [Fact]
        public void GetScheduleTakesDatesAndAMissingEndFromTheStart()
        {
            // An ISO date is accepted as start, and when end is left out the period ends on the
            // start day.
            var response = Site.SignedIn("admin", "admin-pass").GetAsync($"/Schedules/GetSchedule?scheduleId=1&start={CurrentSeason}-09-01").Result;
            Assert.Contains($"Period: {CurrentSeason}-09-01 to {CurrentSeason}-09-01", Site.Text(response));
        }

        [Theory]
        [InlineData("scheduleId=1&start=2020-13-45&end=7")]
        [InlineData("scheduleId=99&start=0&end=7")]
        public void GetScheduleGivesAnEmptyResultForBadDatesOrAnUnknownSchedule(string query)
        {
            // A month of 13 or an unknown schedule id still gives status OK, but with an empty
            // body.
            var response = Site.SignedIn("admin", "admin-pass").GetAsync("/Schedules/GetSchedule?" + query).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("", Site.Text(response));
        }

        [Fact]
        public void UserWithoutDispoWebIsKeptOut()
        {
            var response = Site.SignedIn("perso", "perso-pass").GetAsync("/Schedules/GetSchedule?scheduleId=1&start=0&end=7").Result;
            // This user lacks the product, so even the data endpoint redirects to sign in rather
            // than answering with an error.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        }
    }
}
