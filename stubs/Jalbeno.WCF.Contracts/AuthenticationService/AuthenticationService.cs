// Stand-in: contracts of the Authentication data service, written from the web application's calls.
namespace Jalbeno.WCF.AuthenticationService.Contracts.DataContracts
{
	using System.Runtime.Serialization;

	[DataContract()]
	public class JsonWebToken
	{
		[DataMember()]
		public string AccessToken { get; set; }
	}

	/// <summary>Values equal those of System.Web.Security.MembershipCreateStatus, so a cast maps them.</summary>
	[DataContract]
	public enum CreateUserStatus
	{
		[EnumMember]
		Success = 0,
		[EnumMember]
		InvalidUserName = 1,
		[EnumMember]
		InvalidPassword = 2,
		[EnumMember]
		InvalidEmail = 5,
		[EnumMember]
		DuplicateUserName = 6,
		[EnumMember]
		DuplicateEmail = 7,
		[EnumMember]
		UserRejected = 8,
		[EnumMember]
		ProviderError = 11,
	}
}

namespace Jalbeno.WCF.AuthenticationService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.AuthenticationService.Contracts.DataContracts;
	using Jalbeno.WCF.Common.Contracts.DataContracts;

	[ServiceContract]
	public interface IAuthenticationService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceException))]
		JsonWebToken Authenticate(string userName, string password);

		[OperationContract]
		[FaultContract(typeof(ServiceException))]
		bool ChangePassword(string userName, string oldPassword, string newPassword);

		[OperationContract]
		bool ValidateUser(string userName, string password);

		[OperationContract]
		CreateUserStatus CreateUser(string userName, string password, string email);

		[OperationContract]
		int GetUserId(string userName);
	}
}
