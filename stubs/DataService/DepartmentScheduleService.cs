// Stand-in for the department schedule service: orchestras, musicians' contracts by instrument, activities with roles and needs, casts, formulas, filters and the cast print.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Jalbeno.Framework.Tools;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;
using Jalbeno.WCF.DepartmentScheduleService.Contracts.MessageContracts;
using Jalbeno.WCF.DepartmentScheduleService.Contracts.ServiceContracts;

namespace DataService
{
    public class DepartmentScheduleService : IDepartmentScheduleService
    {
        private class Musician { public int Id, DepartmentId, WorkAreaId; public string Name; public bool Production; }
        private class Role { public int Id, WorkAreaId; public string Name; }
        private class Act { public int Id, DepartmentId; public string Name; public DateTime Start, End; public int[] RoleIds, Needs; }
        private class CastEntry { public int Id, ActivityId, ContractId, RoleId; public bool ReadOnly; }

        private static readonly object Sync = new object();
        private static readonly Department[] Orchestras =
        {
            new Department { DepartmentId = 1, Name = "Opera orchestra" },
            new Department { DepartmentId = 2, Name = "Chamber orchestra" }
        };

        private static readonly string[] WorkAreaNames = { null, "Violin", "Viola", "Cello", "Flute" };

        private static readonly Role[] Roles = new[] { (1, "Violin tutti"), (1, "Concertmaster"), (2, "Viola tutti"), (3, "Cello tutti"), (3, "Solo cello"), (4, "Flute"), (4, "Piccolo") }
            .Select((r, i) => new Role { Id = i + 1, WorkAreaId = r.Item1, Name = r.Item2 }).ToArray();

        private static readonly Musician[] Contracts = new[]
        {
            (1, 1, "Anna Berg", false), (1, 1, "Jonas Keller", false), (1, 1, "Mira Sand", true), (1, 2, "Paul Lind", false), (1, 2, "Eva Roth", false),
            (1, 3, "Lena Vogt", false), (1, 3, "Tom Hahn", true), (1, 4, "Ida Brand", false), (2, 1, "Ole Fink", false), (2, 3, "Sara Moos", false)
        }.Select((c, i) => new Musician { Id = i + 1, DepartmentId = c.Item1, WorkAreaId = c.Item2, Name = c.Item3, Production = c.Item4 }).ToArray();

        private static readonly Formula[] Formulas = { new Formula { Id = 1, Name = "Services" }, new Formula { Id = 2, Name = "Hours" } };
        private static readonly List<Act> Activities = new List<Act>();
        private static readonly List<CastEntry> Casts = new List<CastEntry>();
        private static readonly Dictionary<string, int[]> WorkAreaFilters = new Dictionary<string, int[]>();
        private static readonly HashSet<string> ProductionFilterUsers = new HashSet<string>();

        /// <summary>Six weeks around today: rehearsals on weekdays, performances Wednesday, Friday and Saturday; Sundays are free.</summary>
        static DepartmentScheduleService()
        {
            var monday = DateTime.Today.GetLastWeekday(DayOfWeek.Monday);
            for (var day = monday.AddDays(-14); day < monday.AddDays(28); day = day.AddDays(1))
            {
                if (day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
                    AddActivity(1, "Rehearsal", day.AddHours(10), 3, new[] { 1, 2, 3, 4, 6 }, new[] { 0, 3, 1, 1, 1 });
                if (day.DayOfWeek == DayOfWeek.Wednesday || day.DayOfWeek == DayOfWeek.Friday || day.DayOfWeek == DayOfWeek.Saturday)
                    AddActivity(1, "Performance", day.AddHours(19.5), 2.5, new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { 0, 3, 2, 2, 1 });
                if (day.DayOfWeek == DayOfWeek.Tuesday)
                    AddActivity(2, "Rehearsal", day.AddHours(11), 2, new[] { 1, 4 }, new[] { 0, 1, 0, 1, 0 });
            }

            foreach (var activity in Activities)
            foreach (var contract in Contracts.Where(c => c.DepartmentId == activity.DepartmentId))
            {
                var role = contract.Id == 1 && activity.DepartmentId == 1 ? Roles[1]
                    : Roles.FirstOrDefault(r => r.Id != 2 && r.WorkAreaId == contract.WorkAreaId && activity.RoleIds.Contains(r.Id));
                if (role != null && (contract.Id == 1 || (activity.Id + contract.Id) % 3 != 0))
                    Casts.Add(new CastEntry { Id = Casts.Count + 1, ActivityId = activity.Id, ContractId = contract.Id, RoleId = role.Id, ReadOnly = contract.Id == 1 });
            }
        }

        private static void AddActivity(int departmentId, string name, DateTime start, double hours, int[] roleIds, int[] needs) =>
            Activities.Add(new Act { Id = Activities.Count + 1, DepartmentId = departmentId, Name = name, Start = start, End = start.AddHours(hours), RoleIds = roleIds, Needs = needs });

        private static bool InPeriod(Act activity, Period period) => activity.Start.Date >= period.Start.Date && activity.Start.Date <= period.End.Date;

        private static Func<Musician, bool> Shown(string user, int departmentId)
        {
            WorkAreaFilters.TryGetValue(user + "/" + departmentId, out var workAreas);
            var productionOnly = ProductionFilterUsers.Contains(user);
            return c => (workAreas == null || workAreas.Contains(c.WorkAreaId)) && (!productionOnly || c.Production);
        }

        private static DepartmentScheduleData Grid(int departmentId, Period period, Func<Musician, bool> shown)
        {
            var workAreas = new Dictionary<int, WorkArea>();
            var contracts = Contracts.Where(c => c.DepartmentId == departmentId && shown(c)).OrderBy(c => c.WorkAreaId).ThenBy(c => c.Id)
                .Select(c => new ContractData
                {
                    ContractId = c.Id,
                    Name = c.Name,
                    WorkArea = workAreas.TryGetValue(c.WorkAreaId, out var w) ? w : workAreas[c.WorkAreaId] = new WorkArea { WorkAreaId = c.WorkAreaId, Name = WorkAreaNames[c.WorkAreaId] }
                }).ToList();
            var data = new DepartmentScheduleData
            {
                Department = Orchestras.First(d => d.DepartmentId == departmentId),
                Period = period,
                Contracts = contracts,
                DayColumns = new List<DayColumnSet>(),
                ScheduledData = new Dictionary<Tuple<ActivityOrPeriodColumn, ContractData>, CellData>(),
                Formulas = Formulas.ToList(),
                FormulaResults = new Dictionary<Tuple<ContractData, Formula>, FormulaResult>(),
                WorkAreaNeeds = new Dictionary<Tuple<int, int>, int>()
            };
            for (var day = period.Start.Date; day <= period.End.Date; day = day.AddDays(1))
            {
                var columns = Activities.Where(a => a.DepartmentId == departmentId && a.Start.Date == day).Select(a => new ActivityOrPeriodColumn
                {
                    Activity = new Activity { ActivityId = a.Id, Name = a.Name, Start = a.Start, End = a.End },
                    Period = new Period { Start = a.Start, End = a.End }
                }).ToList();
                if (columns.Count == 0)
                    columns.Add(new ActivityOrPeriodColumn { Period = new Period { Start = day, End = day.AddDays(1) } });
                data.DayColumns.Add(new DayColumnSet { Day = day, Columns = columns });

                foreach (var column in columns.Where(c => c.Activity != null))
                {
                    var activity = Activities[column.Activity.ActivityId - 1];
                    for (var workArea = 1; workArea < activity.Needs.Length; workArea++)
                        if (activity.Needs[workArea] > 0) data.WorkAreaNeeds[Tuple.Create(activity.Id, workArea)] = activity.Needs[workArea];
                    foreach (var contract in contracts)
                    {
                        var casts = Casts.Where(c => c.ActivityId == activity.Id && c.ContractId == contract.ContractId).ToArray();
                        if (casts.Length == 0) continue;
                        var performance = activity.Name == "Performance";
                        data.ScheduledData[Tuple.Create(column, contract)] = new CellData
                        {
                            Casts = casts.Select(ToCast).ToArray(),
                            Style = new FontStyleAndColor
                            {
                                FontStyle = (performance ? FontStyle.Bold : FontStyle.Regular) | (casts.All(c => c.ReadOnly) ? FontStyle.Italic : FontStyle.Regular),
                                BackColor = performance ? Color.LightYellow : Color.Empty
                            }
                        };
                    }
                }
            }

            foreach (var contract in contracts)
            {
                var served = Casts.Where(c => c.ContractId == contract.ContractId).Select(c => c.ActivityId).Distinct()
                    .Select(id => Activities[id - 1]).Where(a => InPeriod(a, period)).ToList();
                data.FormulaResults[Tuple.Create(contract, Formulas[0])] = new FormulaResult { Value = served.Count.ToString(CultureInfo.InvariantCulture) };
                data.FormulaResults[Tuple.Create(contract, Formulas[1])] = new FormulaResult { Value = served.Sum(a => (a.End - a.Start).TotalHours).ToString("0.#", CultureInfo.InvariantCulture) };
            }

            return data;
        }

        private static Cast ToCast(CastEntry cast) => new Cast { CastId = cast.Id, RoleName = Roles[cast.RoleId - 1].Name, IsReadOnly = cast.ReadOnly };

        public Department[] GetDepartmentsUserCanReadOrWrite()
        {
            Caller.User();
            return Orchestras;
        }

        public DepartmentScheduleData GetScheduleData(int departmentId, Period period)
        {
            var user = Caller.UserName();
            if (Orchestras.All(d => d.DepartmentId != departmentId)) throw Caller.Fault("The orchestra does not exist.");
            lock (Sync) return Grid(departmentId, period, Shown(user, departmentId));
        }

        public DepartmentScheduleData GetScheduleDataForContract(int contractId, Period period)
        {
            var user = Caller.UserName();
            var contract = Contracts.FirstOrDefault(c => c.Id == contractId) ?? throw Caller.Fault("The contract does not exist.");
            lock (Sync)
            {
                var shown = Shown(user, contract.DepartmentId);
                return Grid(contract.DepartmentId, period, c => c == contract || (c.WorkAreaId == contract.WorkAreaId && shown(c)));
            }
        }

        public bool GetProductionContractFilterEnabled()
        {
            var user = Caller.UserName();
            lock (Sync) return ProductionFilterUsers.Contains(user);
        }

        public void SetProductionContractFilterEnabled(bool enabled)
        {
            var user = Caller.UserName();
            lock (Sync)
            {
                if (enabled) ProductionFilterUsers.Add(user);
                else ProductionFilterUsers.Remove(user);
            }
        }

        public CastableRole[] GetCastableRoles(int contractId, int activityId)
        {
            Caller.User();
            var contract = Contracts.FirstOrDefault(c => c.Id == contractId);
            var activity = Activities.FirstOrDefault(a => a.Id == activityId);
            if (contract == null || activity == null || contract.DepartmentId != activity.DepartmentId) return new CastableRole[0];
            return Roles.Where(r => r.WorkAreaId == contract.WorkAreaId && activity.RoleIds.Contains(r.Id))
                .Select(r => new CastableRole { RoleId = r.Id, RoleName = r.Name }).ToArray();
        }

        public Cast[] GetCast(int activityId, int contractId)
        {
            Caller.User();
            lock (Sync) return Casts.Where(c => c.ActivityId == activityId && c.ContractId == contractId).Select(ToCast).ToArray();
        }

        public OperationResult CanAddCast(int activityId, int contractId, int roleId)
        {
            Caller.User();
            lock (Sync) return CheckAdd(activityId, contractId, roleId);
        }

        private static OperationResult CheckAdd(int activityId, int contractId, int roleId)
        {
            var contract = Contracts.FirstOrDefault(c => c.Id == contractId);
            var activity = Activities.FirstOrDefault(a => a.Id == activityId);
            var role = Roles.FirstOrDefault(r => r.Id == roleId);
            string message = null;
            if (contract == null || activity == null || contract.DepartmentId != activity.DepartmentId)
                message = "The contract and the activity do not belong to the same orchestra.";
            else if (role == null || !activity.RoleIds.Contains(roleId))
                message = "The activity has no such role.";
            else if (role.WorkAreaId != contract.WorkAreaId)
                message = $"The role {role.Name} does not fit the work area {WorkAreaNames[contract.WorkAreaId]} of {contract.Name}.";
            else if (Casts.Any(c => c.ActivityId == activityId && c.ContractId == contractId && c.RoleId == roleId))
                message = $"{contract.Name} is already cast as {role.Name}.";
            return new OperationResult { Success = message == null, Message = message };
        }

        public void AddCast(int activityId, int roleId, int contractId)
        {
            Caller.User();
            lock (Sync)
            {
                var check = CheckAdd(activityId, contractId, roleId);
                if (!check.Success) throw Caller.Fault(check.Message);
                Casts.Add(new CastEntry { Id = Casts.Max(c => c.Id) + 1, ActivityId = activityId, ContractId = contractId, RoleId = roleId });
            }
        }

        public OperationResult CanDeleteCast(int castId, int contractId)
        {
            Caller.User();
            lock (Sync) return CheckDelete(castId, contractId);
        }

        private static OperationResult CheckDelete(int castId, int contractId)
        {
            var cast = Casts.FirstOrDefault(c => c.Id == castId && c.ContractId == contractId);
            var message = cast == null ? "The cast does not exist." : cast.ReadOnly ? "The cast is read-only." : null;
            return new OperationResult { Success = message == null, Message = message };
        }

        public void DeleteCast(int castId, int contractId)
        {
            Caller.User();
            lock (Sync)
            {
                var check = CheckDelete(castId, contractId);
                if (!check.Success) throw Caller.Fault(check.Message);
                Casts.RemoveAll(c => c.Id == castId);
            }
        }

        public WorkAreaFilterEntry[] GetWorkareaFilter(int departmentId)
        {
            var user = Caller.UserName();
            lock (Sync)
            {
                WorkAreaFilters.TryGetValue(user + "/" + departmentId, out var selected);
                return Contracts.Where(c => c.DepartmentId == departmentId).Select(c => c.WorkAreaId).Distinct().OrderBy(id => id)
                    .Select(id => new WorkAreaFilterEntry { WorkAreaId = id, WorkAreaName = WorkAreaNames[id], IsSelected = selected == null || selected.Contains(id) }).ToArray();
            }
        }

        public void SaveWorkAreaFilter(int departmentId, int[] selectedWorkAreaIds)
        {
            var user = Caller.UserName();
            lock (Sync) WorkAreaFilters[user + "/" + departmentId] = selectedWorkAreaIds ?? new int[0];
        }

        /// <summary>A plain text list: each activity of the period with its roles and the cast musicians.</summary>
        public PrintCastResponse PrintCast(PrintCastRequest request)
        {
            Caller.User();
            var parameter = request.PrintCastParameter;
            var orchestra = Orchestras.FirstOrDefault(d => d.DepartmentId == parameter.DepartmentId) ?? throw Caller.Fault("The orchestra does not exist.");
            var period = new Period { Start = parameter.Start, End = parameter.End };
            var text = new StringBuilder($"Cast: {orchestra.Name}, {period.Start:yyyy-MM-dd} to {period.End:yyyy-MM-dd}\n");
            lock (Sync)
            {
                foreach (var activity in Activities.Where(a => a.DepartmentId == orchestra.DepartmentId && InPeriod(a, period)))
                {
                    text.Append($"\n{activity.Start:yyyy-MM-dd HH:mm} {activity.Name}\n");
                    foreach (var role in Casts.Where(c => c.ActivityId == activity.Id).GroupBy(c => c.RoleId).OrderBy(g => g.Key))
                        text.Append($"  {Roles[role.Key - 1].Name}: {string.Join(", ", role.Select(c => Contracts[c.ContractId - 1].Name))}\n");
                }
            }

            return new PrintCastResponse
            {
                CreateFileResultMetaData = Print.Succeeded($"Cast {orchestra.Name} {period.Start:yyyy-MM-dd}.txt"),
                FileByteStream = Print.Document(text.ToString())
            };
        }
    }
}
