/*
 * Defines the serializable owner group record, carrying its id and name.
 */
namespace Jalbeno.WCF.MasterDataService.Contracts.DataContracts
{
	using System.Runtime.Serialization;

	[DataContract()]
	public class OwnerGroup
	{

		[DataMember()]
		public int Id { get; set; }
		
		[DataMember()]
		public string Name { get; set; }		
	}
}
