// Stand-in: contracts of the Production data service, written from the web application's calls.
namespace Jalbeno.WCF.ProductionService.Contracts.DataContracts
{
	using System.Runtime.Serialization;

	[DataContract()]
	public class GetProductionsRequest
	{
		/// <summary>Season ids.</summary>
		[DataMember()]
		public int[] Seasons { get; set; }
	}

	[DataContract()]
	public class GetProductionsResponse
	{
		[DataMember()]
		public Production[] Productions { get; set; }
	}

	[DataContract()]
	public class Production
	{
		[DataMember()]
		public int ProductionId { get; set; }

		[DataMember()]
		public string Title { get; set; }
	}
}

namespace Jalbeno.WCF.ProductionService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.ProductionService.Contracts.DataContracts;

	[ServiceContract]
	public interface IProductionService
	{
		[OperationContract]
		GetProductionsResponse GetProductions(GetProductionsRequest request);
	}
}
