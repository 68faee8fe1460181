/*
 * An MVC controller that lets a user pick a schedule, a season and an output format, and then
 * downloads a schedule file that the schedules service generates. The GET Index fills the
 * dropdowns from the schedules service and the master-data seasons. It preselects the season whose
 * period contains today. The POST Index validates the form, looks up the chosen schedule and asks
 * the service to create the file. It returns that file, or rebuilds every dropdown and shows the
 * form again. GetSchedule does the same through query-string values and answers any failure with
 * an empty response. GetProductions returns a season's productions as JSON.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using Common.Logging;
using Jalbeno.Framework.Tools;
using Jalbeno.WCF.SchedulesService.Contracts.MessageContracts;
using VelnoLia.Infrastructure;
using VelnoLia.Infrastructure.Authorization;
using VelnoLia.Models.Schedules;
using VelnoLia.Properties;

namespace VelnoLia.Controllers
{
    [AuthorizeJalbeno(JalbenoProduct.theaDispoWeb)]
    public class SchedulesController : LocalizedControllerBase
    {
        public SchedulesController(ILog log) : base(log)
        {
        }

        /// <summary>
        /// MVC's Json without JsonRequestBehavior.AllowGet refuses GET requests, so this action is
        /// reachable only by POST, matching the attribute.
        /// </summary>
        [HttpPost]
        public ActionResult GetProductions(int seasonId)
        {
            var service = ServiceClientFactory.CreateProductionServiceClient(HttpContext);
            var productions = service.Return(s =>
                s.GetProductions(new Jalbeno.WCF.ProductionService.Contracts.DataContracts.GetProductionsRequest
                {
                    Seasons = new[] { seasonId }
                })).Productions;
            // If the service returns no Productions collection, the null-conditional leaves result
            // null and the JSON body is null rather than an empty array.
            var result = productions?.Select(p => new Production { Id = p.ProductionId, Title = p.Title });
            return Json(result);
        }

        /// <summary>
        /// Builds the empty form; the data-* attributes carry each option's settings into the
        /// markup, where they are read client-side by the names given here.
        /// </summary>
        public ActionResult Index()
        {
            // SchedulePeriodType is an enum written as its integer value; the start and end dates
            // use the current culture's short date format.
            var schedulesList = ServiceClientFactory.CreateSchedulesServiceClient(HttpContext).Return(s => s.GetSchedules())
                .Select(s => new SelectListItemWithAttributes
                {
                    Text = s.Name,
                    Value = s.Id.ToString(),
                    HtmlAttributes = new Dictionary<string, string>
                    {
                        {"data-isproductionrequired", s.IsProductionRequired ? "1" : "0"},
                        {"data-scheduleperiodtype", ((int) s.SchedulePeriodType).ToString("D")},
                        {"data-scheduleperiodcount", s.SchedulePeriodCount.ToString()},
                        {"data-start", s.AvailableOutputPeriod.Start.ToShortDateString()},
                        {"data-end", s.AvailableOutputPeriod.End.ToShortDateString()}
                    }
                }).ToList();
            var seasons = ServiceClientFactory.CreateMasterDataServiceClient(HttpContext.User).Return(s => s.GetAllSeasons());
            var seasonsList = seasons.Select(s => new SelectListItemWithAttributes
            {
                Text = s.Name,
                Value = s.SeasonId.ToString(),
                HtmlAttributes = new Dictionary<string, string> { { "data-start", s.Period.Start.ToShortDateString() }, { "data-end", s.Period.End.ToShortDateString() } }
            }).ToList();
            // Both ends are inclusive, so a season ending today still counts; when several seasons
            // overlap today, the first one in service order wins.
            var actualSeason = seasons.FirstOrDefault(s => s.Period.Start <= DateTime.Today && s.Period.End >= DateTime.Today);

            ViewBag.Title = Resources.SchedulesIndexView_Title;
            ViewBag.SchedulesList = schedulesList;
            ViewBag.SeasonsList = seasonsList;
            // Only Html and Pdf are offered, with Html preselected to match the default used by
            // GetSchedule.
            ViewBag.FormatList = new SelectList(
                ts_Tools.GetLocalizedEnumValues(Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Html,
                    Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Pdf), "Key", "Value", Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Html);
            // Set to an empty string so the view always receives a string, never null, when no
            // error occurred.
            ViewBag.Error = string.Empty;
            // With no season covering today, both dates fall back to today and SeasonId is 0, so
            // nothing is preselected.
            var model = new ScheduleModel
            {
                Start = actualSeason == null ? DateTime.Today : actualSeason.Period.Start,
                End = actualSeason == null ? DateTime.Today : actualSeason.Period.End,
                ScheduleId = 0,
                SeasonId = actualSeason == null ? 0 : actualSeason.SeasonId
            };

            return View(model);
        }

        /// <summary>
        /// Accepts either a whole-day offset from today or an exact yyyy-MM-dd date. For example,
        /// "-3" gives three days before today and "0" gives today; anything else, including an
        /// empty string, yields null.
        /// </summary>
        [NonAction]
        private DateTime? ParseDateOrOffsetString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            int days;
            // The integer check runs first and NumberStyles.Integer allows a sign and surrounding
            // whitespace; a yyyy-MM-dd string fails here because of its dashes and falls through.
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out days))
            {
                return DateTime.Today.AddDays(days);
            }

            DateTime date;
            // The parsed value is midnight with DateTimeKind.Unspecified, the same time of day as
            // DateTime.Today.
            if (DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }

            return null;
        }

        /// <summary>
        /// A GET form of schedule creation suited to links. Every failure yields an EmptyResult
        /// with no message, so callers cannot tell a bad date from a missing schedule or a refused
        /// creation.
        /// </summary>
        [HttpGet]
        public ActionResult GetSchedule(string scheduleId, string start, string end, Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat? format, int? productionId)
        {
            // A missing end makes a single-day range; a missing start still fails below, because
            // end then copies the empty value.
            if (string.IsNullOrEmpty(end))
            {
                end = start;
            }

            var parsedStart = ParseDateOrOffsetString(start);
            var parsedEnd = ParseDateOrOffsetString(end);
            if (!parsedStart.HasValue || !parsedEnd.HasValue)
            {
                return new EmptyResult();
            }

            var service = ServiceClientFactory.CreateSchedulesServiceClient(HttpContext);
            // The schedule is looked up by its string id on the same client that later creates the
            // file.
            var schedule = service.Return(s => s.GetSchedule(scheduleId));
            if (schedule == null)
            {
                return new EmptyResult();
            }

            // A missing productionId is sent as 0 and a missing format as Html.
            var request = new CreateScheduleMessage
            {
                CreateScheduleParameter = new Jalbeno.WCF.SchedulesService.Contracts.DataContracts.CreateScheduleParameter
                {
                    Schedule = schedule,
                    Start = parsedStart.Value,
                    End = parsedEnd.Value,
                    ProductionId = productionId ?? 0,
                    Format = format ?? Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Html
                }
            };
            var result = service.Return(s => s.CreateSchedule(request));
            if (!result.CreateFileResultMetaData.OperationResult
                    .Success)
            {
                return new EmptyResult();
            }

            // The content type and download file name both come from the service's metadata.
            return File(result.FileByteStream, result.CreateFileResultMetaData.FileMetaData.FileType, result.CreateFileResultMetaData.FileMetaData.FileName);
        }

        /// <summary>
        /// Handles the submitted form. The lists live only in ViewBag for one request, so every
        /// path that shows the form again has to rebuild them.
        /// </summary>
        [HttpPost]
        public ActionResult Index(ScheduleModel model)
        {
            var service = ServiceClientFactory.CreateSchedulesServiceClient(HttpContext);
            // An end date before the start is treated like invalid model state, but ViewBag.Error
            // stays empty, so no message text explains the rejection.
            if (!ModelState.IsValid || model.End < model.Start)
            {
                var schedulesList = service.Return(s => s.GetSchedules())
                    .Select(s => new SelectListItemWithAttributes
                    {
                        Text = s.Name,
                        Value = s.Id.ToString(),
                        HtmlAttributes = new Dictionary<string, string>
                        {
                            {"data-isproductionrequired", s.IsProductionRequired ? "1" : "0"},
                            {"data-scheduleperiodtype", ((int) s.SchedulePeriodType).ToString("D")},
                            {"data-scheduleperiodcount", s.SchedulePeriodCount.ToString()},
                            {"data-start", s.AvailableOutputPeriod.Start.ToShortDateString()},
                            {"data-end", s.AvailableOutputPeriod.End.ToShortDateString()}
                        }
                    }).ToList();
                var seasons = ServiceClientFactory.CreateMasterDataServiceClient(HttpContext.User).Return(s => s.GetAllSeasons());
                var seasonsList = seasons.Select(s => new SelectListItemWithAttributes { Text = s.Name, Value = s.SeasonId.ToString(), HtmlAttributes = new Dictionary<string, string> { {"data-start",s.Period.Start.ToShortDateString()}, {"data-end",s.Period.End.ToShortDateString()} } }).ToList();
                ViewBag.SchedulesList = schedulesList;
                ViewBag.SeasonsList = seasonsList;
                // Unlike the GET Index, the format the user posted is preselected here.
                ViewBag.FormatList = new SelectList(
                    ts_Tools.GetLocalizedEnumValues(Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Html,
                        Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Pdf), "Key", "Value", model.Format);
                ViewBag.Error = string.Empty;
                ViewBag.Title = Resources.SchedulesIndexView_Title;

                return View("Index", model);
            }
            // The schedules are fetched again and matched by id. If no schedule has that id,
            // schedule is null and is passed to CreateSchedule as it is.
            var availableSchedules = service.Return(s => s.GetSchedules());
            var schedule = availableSchedules.FirstOrDefault(p => p.Id == model.ScheduleId);
            var request = new CreateScheduleMessage
            {
                CreateScheduleParameter = new Jalbeno.WCF.SchedulesService.Contracts.DataContracts.CreateScheduleParameter
                {
                    Schedule = schedule,
                    Start = model.Start,
                    End = model.End,
                    ProductionId = model.ProductionId,
                    Format = model.Format
                }
            };
            var result = service.Return(s => s.CreateSchedule(request));
            // Any unsuccessful result shows the permission-denied resource text, whatever the
            // service's actual reason was.
            if (!result.CreateFileResultMetaData.OperationResult
                .Success)
            {
                // Reuses the schedules already fetched instead of calling the service a second
                // time.
                var schedulesList = availableSchedules
                    .Select(s => new SelectListItemWithAttributes
                    {
                        Text = s.Name,
                        Value = s.Id.ToString(),
                        HtmlAttributes = new Dictionary<string, string>
                        {
                            { "data-isproductionrequired", s.IsProductionRequired ? "1" : "0" },
                            { "data-scheduleperiodtype", ((int)s.SchedulePeriodType).ToString("D") },
                            { "data-scheduleperiodcount", s.SchedulePeriodCount.ToString() },
                            { "data-start", s.AvailableOutputPeriod.Start.ToShortDateString() },
                            { "data-end", s.AvailableOutputPeriod.End.ToShortDateString() }
                        }
                    }).ToList();
                var seasons = ServiceClientFactory.CreateMasterDataServiceClient(HttpContext.User).Return(s => s.GetAllSeasons());
                var seasonsList = seasons.Select(s => new SelectListItemWithAttributes { Text = s.Name, Value = s.SeasonId.ToString(), HtmlAttributes = new Dictionary<string, string> { { "data-start", s.Period.Start.ToShortDateString() }, { "data-end", s.Period.End.ToShortDateString() } } }).ToList();
                ViewBag.SchedulesList = schedulesList;
                ViewBag.SeasonsList = seasonsList;
                ViewBag.FormatList = new SelectList(
                    ts_Tools.GetLocalizedEnumValues(Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Html,
                        Jalbeno.WCF.Common.Contracts.DataContracts.PrintFileFormat.Pdf), "Key", "Value", model.Format);
                ViewBag.Error = Resources.SchedulesController_PermissionToCreateScheduleDenied;
                ViewBag.Title = Resources.SchedulesIndexView_Title;
                return View("Index", model);
            }

            // On success the file goes straight to the browser and no view is rendered.
            return File(result.FileByteStream, result.CreateFileResultMetaData.FileMetaData.FileType, result.CreateFileResultMetaData.FileMetaData.FileName);
        }
    }
}
