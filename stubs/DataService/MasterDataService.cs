// Stand-in for the master-data service: departments, owner groups, contact categories, trait types, seasons, shift types.
using System;
using System.Linq;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using Jalbeno.WCF.MasterDataService.Contracts.DataContracts;
using Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts;

namespace DataService
{
    public class MasterDataService : IMasterDataService
    {
        public static readonly Department[] Departments =
        {
            new Department { DepartmentId = 1, Name = "Orchestra", ShortName = "ORCH" },
            new Department { DepartmentId = 2, Name = "Choir", ShortName = "CHOR" },
            new Department { DepartmentId = 3, Name = "Stage technology", ShortName = "TECH" }
        };

        public static readonly OwnerGroup[] OwnerGroups =
        {
            new OwnerGroup { Id = 1, Name = "Opera house" },
            new OwnerGroup { Id = 2, Name = "Playhouse" }
        };

        public static readonly ContactCategory[] ContactCategories =
        {
            new ContactCategory { ContactCategoryId = 1, Name = "Employee", ShortName = "EMP" },
            new ContactCategory { ContactCategoryId = 2, Name = "Guest", ShortName = "GST" }
        };

        public static readonly PersonTraitType[] PersonTraitTypes =
        {
            new PersonTraitType { Id = 1, Name = "Instrument", DataType = PersonTraitDataType.Text },
            new PersonTraitType { Id = 2, Name = "Years in house", DataType = PersonTraitDataType.Integer },
            new PersonTraitType { Id = 3, Name = "Member since", DataType = PersonTraitDataType.Date },
            new PersonTraitType { Id = 4, Name = "Soloist", DataType = PersonTraitDataType.Bool }
        };

        /// <summary>Seasons run from August to July: the last, the current and the next one.</summary>
        public static readonly Season[] Seasons = Enumerable.Range(-1, 3).Select(offset =>
        {
            var startYear = (DateTime.Today.Month >= 8 ? DateTime.Today.Year : DateTime.Today.Year - 1) + offset;
            return new Season
            {
                SeasonId = startYear,
                Name = $"{startYear}/{(startYear + 1) % 100:00}",
                Period = new Period { Start = new DateTime(startYear, 8, 1), End = new DateTime(startYear + 1, 7, 31) }
            };
        }).ToArray();

        public static readonly ShiftType[] ShiftTypes =
        {
            new ShiftType { Id = 1, Name = "Early", StartTime = new DateTime(1, 1, 1, 6, 0, 0), EndTime = new DateTime(1, 1, 1, 14, 0, 0) },
            new ShiftType { Id = 2, Name = "Late", StartTime = new DateTime(1, 1, 1, 14, 0, 0), EndTime = new DateTime(1, 1, 1, 22, 0, 0) },
            new ShiftType { Id = 3, Name = "Vacation" },
            new ShiftType { Id = 4, Name = "Overtime account" }
        };

        public Department[] GetDepartments()
        {
            Caller.User();
            return Departments;
        }

        public OwnerGroup[] GetOwnerGroups()
        {
            Caller.User();
            return OwnerGroups;
        }

        public ContactCategory[] GetContactCategories()
        {
            Caller.User();
            return ContactCategories;
        }

        public PersonTraitType[] GetPersonTraitTypes()
        {
            Caller.User();
            return PersonTraitTypes;
        }

        public ShiftType[] GetShiftTypes()
        {
            Caller.User();
            return ShiftTypes;
        }

        public ShiftType[] GetShiftTypesByPerson(Period period, int personId) => GetShiftTypes().Where(s => s.StartTime.HasValue).ToArray();

        /// <summary>Shift types without times: absences and accounts.</summary>
        public ShiftType[] GetAbsentAndAccountShiftTypesByPerson(Period period, int personId) => GetShiftTypes().Where(s => !s.StartTime.HasValue).ToArray();

        /// <summary>The seasons that have begun.</summary>
        public Season[] GetSeasons() => GetAllSeasons().Where(s => s.Period.Start <= DateTime.Today).ToArray();

        public Season[] GetAllSeasons()
        {
            Caller.User();
            return Seasons;
        }
    }
}
