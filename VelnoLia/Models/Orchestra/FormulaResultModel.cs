/*
 * Groups a formula result with its formula and its contract for display.
 */
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

namespace VelnoLia.Models.Orchestra
{
    public class FormulaResultModel
    {
        public FormulaResult Result { get; set; }

        public ContractData Contract { get; set; }

        public Formula Formula { get; set; }
    }
}
