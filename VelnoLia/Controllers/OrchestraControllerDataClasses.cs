/*
 * Hold the values that MVC model binding fills from posted requests for the orchestra controller's
 * cast lookups, instrument filter saving and contract filter toggle.
 */
namespace VelnoLia.Controllers
{
    public class GetCastableRolesData
    {
        public int ContractId { get; set; }
        public int ActivityId { get; set; }
    }

    public class GetCastData
    {
        public int ContractId { get; set; }
        public int ActivityId { get; set; }
    }

    public class InstrumentFilterModel
    {
        public int OrchestraId { get; set; }
        public int[] CheckedInstruments { get; set; }
    }

    public class ProductionContractFilterModel
    {
        public bool IsEnabled { get; set; }
    }
}
