// Stand-in for the month report service: seasons, and the signed-in user's month report as a small text document.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using Jalbeno.WCF.MonthReportService.Contracts.MessageContracts;
using Jalbeno.WCF.MonthReportService.Contracts.ServiceContracts;

namespace DataService
{
    public class MonthReportService : IMonthReportService
    {
        public Season[] GetSeasons() => new MasterDataService().GetSeasons();

        public CreatePersonalMonthReportPrintResponse CreatePersonalMonthReportPrint(CreatePersonalMonthReportPrintRequest request)
        {
            var userName = Caller.UserName();
            var parameter = request.CreatePersonalMonthReportPrintParameter;
            var person = DutyRosterService.Persons.FirstOrDefault(p => p.UserName == userName);
            if (person == null || parameter.NumberOfMonths < 1)
            {
                return new CreatePersonalMonthReportPrintResponse { CreateFileResultMetaData = Print.Failed($"No contact for {userName} or no months."), FileByteStream = new MemoryStream() };
            }

            var start = new DateTime(parameter.StartMonth.Year, (int)parameter.StartMonth.Month + 1, 1);
            var end = start.AddMonths(parameter.NumberOfMonths).AddDays(-1);
            var text = new StringBuilder()
                .AppendLine($"Month report: {person.Name} ({userName})")
                .AppendLine($"Months: {start:yyyy-MM} to {end:yyyy-MM} ({parameter.NumberOfMonths})");
            foreach (var duty in DutyRosterService.Duties.Where(d => d.Person == person && d.Date >= start && d.Date <= end))
            {
                text.AppendLine($"{duty.Date:yyyy-MM-dd}\t{duty.ShiftType}");
            }

            return new CreatePersonalMonthReportPrintResponse
            {
                CreateFileResultMetaData = Print.Succeeded($"MonthReport_{userName}_{start:yyyy-MM}.txt"),
                FileByteStream = Print.Document(text.ToString())
            };
        }
    }
}
