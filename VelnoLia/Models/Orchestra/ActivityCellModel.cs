/*
 * View model for one activity or period cell, with flags marking it as first or last.
 */
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

namespace VelnoLia.Models.Orchestra
{
    public class ActivityCellModel
    {
        public ActivityOrPeriodColumn ActivityOrPeriod { get; set; }

        public bool IsFirst { get; set; }

        public bool IsLast { get; set; }
    }
}
