// Stand-in for the duty roster service: departments with their released weeks and print periods, and duty roster prints as small text documents.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Jalbeno.Framework.Tools;
using Jalbeno.WCF.DutyRosterService.Contracts.DataContracts;
using Jalbeno.WCF.DutyRosterService.Contracts.MessageContracts;
using Jalbeno.WCF.DutyRosterService.Contracts.ServiceContracts;

namespace DataService
{
    public class DutyRosterService : IDutyRosterService
    {
        public class Person
        {
            public int Id, DepartmentId;
            public string Name, UserName;
        }

        public class Duty
        {
            public DateTime Date;
            public Person Person;
            public string ShiftType;
        }

        public static readonly Person[] Persons =
        {
            new Person { Id = 1, DepartmentId = 1, Name = "Paula Perso", UserName = "perso" },
            new Person { Id = 2, DepartmentId = 1, Name = "Otto Oboe" },
            new Person { Id = 3, DepartmentId = 2, Name = "Clara Chor" },
            new Person { Id = 4, DepartmentId = 2, Name = "Bruno Bass" },
            new Person { Id = 5, DepartmentId = 3, Name = "Theo Technik" }
        };

        private static readonly DateTime ThisSunday = DateTime.Today.GetNextWeekday(DayOfWeek.Sunday);

        /// <summary>Choir prints by month, the others by week; each department has released two to four weeks ahead.</summary>
        public static readonly Department[] Departments = MasterDataService.Departments.Select(d => new Department
        {
            Id = d.DepartmentId,
            Name = d.Name,
            LastReleasedWeek = ThisSunday.AddDays(7 * (d.DepartmentId + 1)),
            PrintPeriod = d.DepartmentId == 2 ? DutyRosterPrintPeriod.Monthly : DutyRosterPrintPeriod.Weekly
        }).ToArray();

        /// <summary>Early and late shifts in turns by week, Monday to Friday, over the seeded seasons.</summary>
        public static readonly Duty[] Duties = Persons.SelectMany(p =>
            Enumerable.Range(0, (MasterDataService.Seasons.Last().Period.End - MasterDataService.Seasons[0].Period.Start).Days + 1)
                .Select(day => MasterDataService.Seasons[0].Period.Start.AddDays(day))
                .Where(date => date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                .Select(date => new Duty { Date = date, Person = p, ShiftType = MasterDataService.ShiftTypes[(date.DayOfYear / 7 + p.Id) % 2].Name }))
            .ToArray();

        public Department[] GetDepartments()
        {
            Caller.User();
            return Departments;
        }

        public CreateDutyRosterPrintResponse CreateDutyRosterPrint(CreateDutyRosterPrintRequest request)
        {
            Caller.User();
            var parameter = request.CreateDutyRosterPrintParameter;
            var department = Departments.FirstOrDefault(d => d.Id == parameter.DepartmentId);
            if (department == null || parameter.PeriodLength < 1)
            {
                return new CreateDutyRosterPrintResponse { CreateFileResultMetaData = Print.Failed($"No department {parameter.DepartmentId} or no period."), FileByteStream = new MemoryStream() };
            }

            var start = parameter.PeriodStart.Date;
            var end = (department.PrintPeriod == DutyRosterPrintPeriod.Monthly ? start.AddMonths(parameter.PeriodLength) : start.AddDays(7 * parameter.PeriodLength)).AddDays(-1);
            if (end > department.LastReleasedWeek)
            {
                return new CreateDutyRosterPrintResponse { CreateFileResultMetaData = Print.Failed($"Released only until {department.LastReleasedWeek:yyyy-MM-dd}."), FileByteStream = new MemoryStream() };
            }

            var text = new StringBuilder()
                .AppendLine($"Duty roster: {department.Name}")
                .AppendLine($"Period: {start:yyyy-MM-dd} to {end:yyyy-MM-dd} ({parameter.PeriodLength} x {department.PrintPeriod})")
                .AppendLine($"Format: {parameter.Format}; document header on each page: {parameter.PrintDocumentHeaderTextOnEachPage}; table header on each page: {parameter.PrintTableHeaderOnEachPage}");
            foreach (var duty in Duties.Where(d => d.Person.DepartmentId == department.Id && d.Date >= start && d.Date <= end))
            {
                text.AppendLine($"{duty.Date:yyyy-MM-dd}\t{duty.Person.Name}\t{duty.ShiftType}");
            }

            return new CreateDutyRosterPrintResponse
            {
                CreateFileResultMetaData = Print.Succeeded($"DutyRoster_{department.Id}_{start:yyyy-MM-dd}.txt"),
                FileByteStream = Print.Document(text.ToString())
            };
        }
    }
}
