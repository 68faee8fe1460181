// Stand-in: contracts of the MonthReport data service, written from the web application's calls.
namespace Jalbeno.WCF.MonthReportService.Contracts.DataContracts
{
	using System.Runtime.Serialization;
	using Jalbeno.WCF.Common.Contracts.DataContracts;

	[DataContract()]
	public class CreatePersonalMonthReportPrintParameter
	{
		[DataMember()]
		public YearMonth StartMonth { get; set; }

		[DataMember()]
		public int NumberOfMonths { get; set; }
	}
}

namespace Jalbeno.WCF.MonthReportService.Contracts.MessageContracts
{
	using System.IO;
	using System.ServiceModel;
	using Jalbeno.WCF.Common.Contracts.DataContracts;
	using Jalbeno.WCF.MonthReportService.Contracts.DataContracts;

	[MessageContract]
	public class CreatePersonalMonthReportPrintRequest
	{
		[MessageBodyMember]
		public CreatePersonalMonthReportPrintParameter CreatePersonalMonthReportPrintParameter { get; set; }
	}

	[MessageContract]
	public class CreatePersonalMonthReportPrintResponse
	{
		[MessageHeader]
		public CreateFileResultMetaData CreateFileResultMetaData { get; set; }

		[MessageBodyMember(Order = 1)]
		public Stream FileByteStream { get; set; }
	}
}

namespace Jalbeno.WCF.MonthReportService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.Common.Contracts.DataContracts;
	using Jalbeno.WCF.MonthReportService.Contracts.MessageContracts;

	[ServiceContract]
	public interface IMonthReportService
	{
		[OperationContract]
		Season[] GetSeasons();

		[OperationContract]
		CreatePersonalMonthReportPrintResponse CreatePersonalMonthReportPrint(CreatePersonalMonthReportPrintRequest request);
	}
}
