/*
 * Checks the duty roster and month report forms and their text downloads for a signed-in user who
 * lacks the schedule product. A valid post returns a text/plain attachment whose file name carries
 * the department or user name and the start date. An invalid or failing post shows the form again
 * instead. Dates are posted as dd.MM.yyyy and printed as yyyy-MM-dd, and a culture prefix in the
 * path changes how dates are both shown and read.
 */
using System;
using System.Net.Http;
using Xunit;

namespace VelnoLia.Tests
{
    [Collection("site")]
    public class DutyRosterTests
    {

        /// <summary>
        /// Signs in anew on each call and fixes season, period length and both print flags, so only
        /// path, department and dates vary between tests.
        /// </summary>
        private static HttpResponseMessage PostDutyRoster(string path, string department, string start, string end) =>
            Site.SignedIn("perso", "perso-pass").PostAsync(path, Site.Form(("DepartmentId", department), ("SeasonId", "0"),
                ("Start", start), ("End", end), ("PeriodLength", "1"),
                ("PrintDocumentHeaderTextOnEachPage", "false"), ("PrintTableHeaderOnEachPage", "false"))).Result;

        [Fact]
        public void DutyRosterFormListsDepartmentsAndSeasonsAndPrintsTheChosenWeek()
        {
            var page = Site.Text(Site.SignedIn("perso", "perso-pass").GetAsync("/DutyRoster/Index").Result);
            // Each department option carries its latest end date (digits and dots) and its print
            // period as data attributes for the page's script.
            Assert.Matches("<option value=\"1\" data-max_end=\"[0-9.]+\" data-printperiod=\"1\">Orchestra</option>", page);
            // Season options are labelled as a four-digit year, a slash and two digits.
            Assert.Matches("<option value=\"\\d+\">\\d{4}/\\d{2}</option>", page);
            // The start field defaults to the Monday of the current week.
            Assert.Contains($"value=\"{Site.Monday:dd.MM.yyyy}\"", page);

            var response = PostDutyRoster("/DutyRoster/Index", "1", $"{Site.Monday:dd.MM.yyyy}", $"{Site.Monday.AddDays(6):dd.MM.yyyy}");
            Assert.Equal("text/plain", response.Content.Headers.ContentType.MediaType);
            // The file name joins the department id and the ISO start date, for example
            // DutyRoster_1_ followed by Monday in yyyy-MM-dd and .txt.
            Assert.Equal($"DutyRoster_1_{Site.Monday:yyyy-MM-dd}.txt", response.Content.Headers.ContentDisposition.FileName);
            var print = Site.Text(response);
            Assert.Contains($"Duty roster: Orchestra", print);
            Assert.Contains($"Period: {Site.Monday:yyyy-MM-dd} to {Site.Monday.AddDays(6):yyyy-MM-dd}", print);
            // Each print row starts with the ISO date, a tab, the person's name and another tab.
            Assert.Contains($"{Site.Monday:yyyy-MM-dd}\tPaula Perso\t", print);
        }

        [Fact]
        public void MonthReportFormListsSeasonsAndPrintsTheUsersMonths()
        {
            var browser = Site.SignedIn("perso", "perso-pass");
            Assert.Matches("<option value=\"\\d+\">\\d{4}/\\d{2}</option>", Site.Text(browser.GetAsync("/MonthReport/Index").Result));

            // The report starts on the first day of the current month.
            var start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            var response = browser.PostAsync("/MonthReport/Index", Site.Form(("SeasonId", "0"), ("Start", $"{start:dd.MM.yyyy}"),
                ("End", "01.01.0001"), ("NumberOfMonths", "1"))).Result;
            // The month report file name carries the user name and the start month in yyyy-MM.
            Assert.Equal($"MonthReport_perso_{start:yyyy-MM}.txt", response.Content.Headers.ContentDisposition.FileName);
            var print = Site.Text(response);
            Assert.Contains("Month report: Paula Perso (perso)", print);
            Assert.Contains($"Months: {start:yyyy-MM} to {start:yyyy-MM} (1)", print);
        }

        [Fact]
        public void EndBeforeStartGivesTheFormAgain()
        {
            // An end one day before the start is refused: no attachment header, and the form is
            // rendered again.
            var response = PostDutyRoster("/DutyRoster/Index", "1", $"{Site.Monday:dd.MM.yyyy}", $"{Site.Monday.AddDays(-1):dd.MM.yyyy}");
            Assert.Null(response.Content.Headers.ContentDisposition);
            Assert.Contains("<form action=\"/DutyRoster/Index\"", Site.Text(response));
        }

        [Fact]
        public void FailedPrintShowsItsError()
        {
            // Department 99 makes the print fail; the error page still lists the season options so
            // the user can try again.
            var page = Site.Text(PostDutyRoster("/DutyRoster/Index", "99", $"{Site.Monday:dd.MM.yyyy}", $"{Site.Monday.AddDays(6):dd.MM.yyyy}"));
            Assert.Contains("The duty roster could not be created.", page);
            Assert.Matches("<option value=\"\\d+\">\\d{4}/\\d{2}</option>", page);
        }

        [Fact]
        public void DatesAreShownAndReadInTheCultureOfThePrefix()
        {
            // Under en-US the default start is shown as month/day/year, with no leading zeros
            // because the date parts are interpolated as plain integers.
            Assert.Contains($"value=\"{Site.Monday.Month}/{Site.Monday.Day}/{Site.Monday.Year}\"",
                Site.Text(Site.SignedIn("perso", "perso-pass").GetAsync("/en-US/DutyRoster/Index").Result));

            var admin = Site.SignedIn("admin", "admin-pass");
            var schedules = Site.Text(admin.GetAsync("/en-US/Schedules").Result);
            // The culture prefix is kept in the form's action, so a post from this page stays in
            // en-US.
            Assert.Contains("<form action=\"/en-US/Schedules\"", schedules);
            // Fields copies the Start and End values back exactly as the en-US page rendered them,
            // and the print spans a season from 1 August to 31 July.
            Assert.Contains($"Period: {SchedulesTests.CurrentSeason}-08-01 to {SchedulesTests.CurrentSeason + 1}-07-31",
                Site.Text(admin.PostAsync("/en-US/Schedules", Site.Form(SchedulesTests.Fields(schedules, "1"))).Result));

            var year = DateTime.Today.Year - 1;
            // The same text 02/03 is read as 3 February under en-US and as 2 March under de-DE,
            // which the two printed periods show.
            Assert.Contains($"Period: {year}-02-03", Site.Text(PostDutyRoster("/en-US/DutyRoster/Index", "1", $"02/03/{year}", $"12/12/{year}")));
            Assert.Contains($"Period: {year}-03-02", Site.Text(PostDutyRoster("/de-DE/DutyRoster/Index", "1", $"02/03/{year}", $"12/12/{year}")));
        }
    }
}
