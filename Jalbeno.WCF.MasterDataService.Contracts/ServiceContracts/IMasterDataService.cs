/*
 * Declares the WCF service contract for reading master data, where each operation returns an array
 * of records. Most operations take no input, while the two per-person shift type queries filter by
 * a Period and a person id.
 */
using Jalbeno.WCF.MasterDataService.Contracts.DataContracts;

namespace Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.Common.Contracts.DataContracts;

	[ServiceContract]
	public interface IMasterDataService
	{
		[OperationContract]
		Department[] GetDepartments();

		[OperationContract]
		OwnerGroup[] GetOwnerGroups();

		[OperationContract]
		ContactCategory[] GetContactCategories();

		[OperationContract]
		PersonTraitType[] GetPersonTraitTypes();

		[OperationContract]
		ShiftType[] GetShiftTypes();

		/// <summary>
		/// Takes the Period and the person id as separate parameters of the operation's message.
		/// </summary>
		[OperationContract]
		ShiftType[] GetShiftTypesByPerson(Period period, int personId);

		[OperationContract]
		ShiftType[] GetAbsentAndAccountShiftTypesByPerson(Period period, int personId);

		[OperationContract]
		Season[] GetSeasons();

		[OperationContract]
		Season[] GetAllSeasons();
	}
}
