/*
 * A department as the master data service sends it over WCF, with its id, name and short name.
 */
namespace Jalbeno.WCF.MasterDataService.Contracts.DataContracts
{
	using System.Runtime.Serialization;

	[DataContract()]
	public class Department
	{
		[DataMember()]
		public int DepartmentId { get; set; }

		[DataMember()]
		public string Name { get; set; }

		[DataMember()]
		public string ShortName { get; set; }
	}
}
