/*
 * Pairs an instrument work area with the department schedule data for one block.
 */
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

namespace VelnoLia.Models.Orchestra
{
    public class InstrumentBlockModel
    {
        public WorkArea Instrument { get; set; }

        public DepartmentScheduleData ScheduleData { get; set; }
    }
}
