/*
 * Carries the activity, contract and role ids for adding a cast entry.
 */
namespace VelnoLia.Models.Orchestra
{
    public class AddCastData
    {
        public int ActivityId { get; set; }
        public int ContractId { get; set; }
        public int RoleId { get; set; }
    }
}
