/*
 * Pairs one contract with the department schedule data for rendering its row.
 */
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

namespace VelnoLia.Models.Orchestra
{
    public class ContractRowModel
    {
        public ContractData Contract { get; set; }

        public DepartmentScheduleData ScheduleData { get; set; }
    }
}
