/*
 * Describes a shift type with its id, a required name and optional start and end times for
 * transfer over WCF.
 */
namespace Jalbeno.WCF.MasterDataService.Contracts.DataContracts
{
	using System;
	using System.Runtime.Serialization;

	[DataContract()]
	public class ShiftType
	{
		[DataMember()]
		public int Id { get; set; }
		
		/// <summary>
		/// Deserialization throws if the Name element is absent from incoming data.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string Name { get; set; }
		
		/// <summary>
		/// Has no DataMember, so it is left out of the contract and arrives unset on the other
		/// side.
		/// </summary>
		public string TimesAllowed { get; set; }
		
		
		[DataMember()]
		public Nullable<DateTime> StartTime { get; set; }
		
		[DataMember()]
		public Nullable<DateTime> EndTime { get; set; }		
	}
}
