/*
 * View model for one cast cell: a contract set against an activity or period column, with its cell
 * data and first/last flags.
 */
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

namespace VelnoLia.Models.Orchestra
{
    public class CastCellModel
    {
        public ContractData Contract { get; set; }

        public ActivityOrPeriodColumn ActivityOrPeriod { get; set; }

        public bool IsFirst { get; set; }

        public bool IsLast { get; set; }

        public CellData Data { get; set; }
    }
}
