/*
 * View model for a formula cell, with flags marking it as first or last.
 */
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

namespace VelnoLia.Models.Orchestra
{
    public class FormulaCellModel
    {
        public bool IsFirst { get; set; }

        public bool IsLast { get; set; }

        public Formula Formula { get; set; }
    }
}
