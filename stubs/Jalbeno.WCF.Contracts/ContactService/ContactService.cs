// Stand-in: contracts of the Contact data service, written from the web application's calls.
namespace Jalbeno.WCF.ContactService.Contracts.DataContracts
{
	using System;
	using System.Runtime.Serialization;
	using Jalbeno.WCF.MasterDataService.Contracts.DataContracts;

	/// <summary>Every filter member left null (or false) does not filter.</summary>
	[DataContract()]
	public class SearchContactsRequest
	{
		[DataMember()]
		public string AnyName { get; set; }

		[DataMember()]
		public string SearchName { get; set; }

		[DataMember()]
		public string FirstName { get; set; }

		[DataMember()]
		public string LastName { get; set; }

		[DataMember()]
		public int? PersonId { get; set; }

		/// <summary>Id of a ContactCategory.</summary>
		[DataMember()]
		public int? ContactAreaId { get; set; }

		[DataMember()]
		public int? DepartmentId { get; set; }

		[DataMember()]
		public DateTime? ContractStart { get; set; }

		[DataMember()]
		public DateTime? ContractEnd { get; set; }

		[DataMember()]
		public int? ContractOwnerId { get; set; }

		[DataMember()]
		public int? PersonOwnerId { get; set; }

		[DataMember()]
		public string PersonalNumber { get; set; }

		[DataMember()]
		public PersonTraitFilterCriteria[] TraitFilter { get; set; }

		[DataMember()]
		public bool ApplyContractFilterToData { get; set; }

		[DataMember()]
		public bool ApplyTraitFilterToData { get; set; }

		[DataMember()]
		public bool IncludeContractData { get; set; }

		[DataMember()]
		public bool IncludeTraitData { get; set; }

		[DataMember()]
		public bool IncludeProfilePictureData { get; set; }
	}

	[DataContract()]
	public class PersonTraitFilterCriteria
	{
		[DataMember()]
		public int TraitTypeId { get; set; }

		[DataMember()]
		public PersonTraitFilterConditionOperator ConditionOperator { get; set; }

		[DataMember()]
		public string Value { get; set; }
	}

	[DataContract]
	public enum PersonTraitFilterConditionOperator
	{
		[EnumMember]
		Auto = 0,
		[EnumMember]
		Equals = 1,
		[EnumMember]
		NotEquals = 2,
		[EnumMember]
		Less = 3,
		[EnumMember]
		Greater = 4,
		[EnumMember]
		LessOrEquals = 5,
		[EnumMember]
		GreaterOrEquals = 6,
		[EnumMember]
		Like = 7,
		[EnumMember]
		NotLike = 8,
		[EnumMember]
		Exists = 9,
		[EnumMember]
		NotExists = 10,
	}

	[DataContract()]
	public class SearchContactsResponse
	{
		[DataMember()]
		public ContactSearchResult[] SearchResults { get; set; }
	}

	/// <summary>One person found; Contracts and Traits are null unless asked for.</summary>
	[DataContract()]
	public class ContactSearchResult
	{
		[DataMember()]
		public int PersonId { get; set; }

		[DataMember()]
		public int OwnerId { get; set; }

		[DataMember()]
		public string OwnerName { get; set; }

		[DataMember()]
		public ContactCategory[] ContactCategories { get; set; }

		[DataMember()]
		public string AcademicTitle { get; set; }

		[DataMember()]
		public string CivilFirstName { get; set; }

		[DataMember()]
		public string CivilLastName { get; set; }

		[DataMember()]
		public string FirstName { get; set; }

		[DataMember()]
		public string LastName { get; set; }

		[DataMember()]
		public string SearchName { get; set; }

		[DataMember()]
		public string PersonnelNumber { get; set; }

		/// <summary>Null when the person has no profile picture.</summary>
		[DataMember()]
		public int? ProfilePictureId { get; set; }

		[DataMember()]
		public string ProfilePictureExtension { get; set; }

		/// <summary>In bytes.</summary>
		[DataMember()]
		public long ProfilePictureSize { get; set; }

		[DataMember()]
		public ContactSearchResultContract[] Contracts { get; set; }

		[DataMember()]
		public ContactSearchResultTrait[] Traits { get; set; }
	}

	[DataContract()]
	public class ContactSearchResultContract
	{
		[DataMember()]
		public int ContractId { get; set; }

		[DataMember()]
		public DateTime Start { get; set; }

		/// <summary>Null for an open-ended contract.</summary>
		[DataMember()]
		public DateTime? End { get; set; }

		[DataMember()]
		public int DepartmentId { get; set; }

		[DataMember()]
		public string DepartmentName { get; set; }

		[DataMember()]
		public int OwnerGroupId { get; set; }

		[DataMember()]
		public string OwnerGroupName { get; set; }
	}

	[DataContract()]
	public class ContactSearchResultTrait
	{
		[DataMember()]
		public int TraitId { get; set; }

		[DataMember()]
		public int TraitTypeId { get; set; }

		[DataMember()]
		public string TraitTypeName { get; set; }

		[DataMember()]
		public string Value { get; set; }
	}
}

namespace Jalbeno.WCF.ContactService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.ContactService.Contracts.DataContracts;

	[ServiceContract]
	public interface IContactService
	{
		[OperationContract]
		SearchContactsResponse SearchContacts(SearchContactsRequest request);
	}
}
