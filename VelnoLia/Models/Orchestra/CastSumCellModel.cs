/*
 * View model for an instrument's sum cell under one activity. It carries the schedule data, a list
 * of contracts and a needs count.
 */
using System.Collections.Generic;
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

namespace VelnoLia.Models.Orchestra
{
    public class CastSumCellModel
    {
        public WorkArea Instrument { get; set; }

        public ActivityCellModel ActivityCellModel { get; set; }

        public DepartmentScheduleData ScheduleData { get; set; }

        public List<ContractData> Contracts { get; set; }

        public int Needs { get; set; }
    }
}
