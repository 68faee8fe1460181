// Stand-in for the Schedules data service: seeded schedules; a created schedule is a small plain document, not a rendered report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using Jalbeno.WCF.SchedulesService.Contracts.DataContracts;
using Jalbeno.WCF.SchedulesService.Contracts.MessageContracts;
using Jalbeno.WCF.SchedulesService.Contracts.ServiceContracts;

namespace DataService
{
    public class SchedulesService : ISchedulesService
    {
        private static Period Seasons(int first, int last) => new Period
        {
            Start = MasterDataService.Seasons[first].Period.Start,
            End = MasterDataService.Seasons[last].Period.End
        };

        private static readonly Schedule[] Schedules =
        {
            new Schedule { Id = 1, Name = "Weekly plan", SchedulePeriodType = SchedulePeriodType.Week, SchedulePeriodCount = 1, AvailableOutputPeriod = Seasons(0, 2) },
            new Schedule { Id = 2, Name = "Rehearsal plan", IsProductionRequired = true, SchedulePeriodType = SchedulePeriodType.Day, SchedulePeriodCount = 14, AvailableOutputPeriod = Seasons(1, 2) },
            new Schedule { Id = 3, Name = "Month overview", SchedulePeriodType = SchedulePeriodType.Month, SchedulePeriodCount = 1, AvailableOutputPeriod = Seasons(1, 1) },
            new Schedule { Id = 4, Name = "Budget plan", SchedulePeriodType = SchedulePeriodType.Month, SchedulePeriodCount = 3, AvailableOutputPeriod = Seasons(1, 1) }
        };

        /// <summary>The users who may create a schedule, where not everyone may.</summary>
        private static readonly Dictionary<int, string[]> Creators = new Dictionary<int, string[]> { [4] = new[] { "budget" } };

        public Schedule[] GetSchedules()
        {
            Caller.User();
            return Schedules;
        }

        public Schedule GetSchedule(string id) => GetSchedules().FirstOrDefault(s => s.Id.ToString() == id);

        public CreateScheduleResponse CreateSchedule(CreateScheduleMessage request)
        {
            var user = Caller.UserName();
            var parameter = request.CreateScheduleParameter;
            var schedule = GetSchedule(parameter.Schedule?.Id.ToString());
            var production = ProductionService.Productions.Select(p => p.Production).FirstOrDefault(p => p.ProductionId == parameter.ProductionId);
            string error = null;
            if (schedule == null)
                error = "There is no such schedule.";
            else if (Creators.TryGetValue(schedule.Id, out var creators) && !creators.Contains(user, StringComparer.OrdinalIgnoreCase))
                error = "You may not create this schedule.";
            else if (parameter.Start > parameter.End || parameter.Start < schedule.AvailableOutputPeriod.Start || parameter.End > schedule.AvailableOutputPeriod.End)
                error = "The period is outside the schedule's available output period.";
            else if (schedule.IsProductionRequired && production == null)
                error = "The schedule needs a production.";
            if (error != null)
            {
                return new CreateScheduleResponse { CreateFileResultMetaData = Print.Failed(error), FileByteStream = new MemoryStream() };
            }

            var lines = new[]
            {
                schedule.Name,
                $"Period: {parameter.Start:yyyy-MM-dd} to {parameter.End:yyyy-MM-dd}",
                $"Production: {production?.Title ?? "-"}"
            };
            var html = parameter.Format == PrintFileFormat.Html;
            var text = html
                ? $"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(schedule.Name)}</title></head><body>\n"
                  + string.Join("\n", lines.Select(l => $"<p>{WebUtility.HtmlEncode(l)}</p>")) + "\n</body></html>\n"
                : string.Join("\n", lines) + "\n";
            return new CreateScheduleResponse
            {
                CreateFileResultMetaData = Print.Succeeded($"schedule-{schedule.Id}-{parameter.Start:yyyy-MM-dd}.{(html ? "html" : "txt")}", html ? "text/html" : "text/plain"),
                FileByteStream = Print.Document(text)
            };
        }
    }
}
