// Stand-in: contracts of the System data service, written from the web application's calls.
namespace Jalbeno.WCF.SystemService.Contracts.DataContracts
{
	using System.Runtime.Serialization;

	[DataContract()]
	public class GetServiceInfoResponse
	{
		[DataMember()]
		public string ServiceVersion { get; set; }

		[DataMember()]
		public string Tag { get; set; }

		[DataMember()]
		public ServiceMessageEncoding MessageEncoding { get; set; }

		[DataMember()]
		public string DatabaseIdentifier { get; set; }
	}

	[DataContract]
	public enum ServiceMessageEncoding
	{
		[EnumMember]
		Text = 0,
		[EnumMember]
		Mtom = 1,
	}
}

namespace Jalbeno.WCF.SystemService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.SystemService.Contracts.DataContracts;

	[ServiceContract]
	public interface ISystemService
	{
		[OperationContract]
		GetServiceInfoResponse GetServiceInfo();

		[OperationContract]
		void ClearCache();
	}
}
