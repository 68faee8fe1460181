// Stand-in: contracts of the DutyRoster data service, written from the web application's calls.
namespace Jalbeno.WCF.DutyRosterService.Contracts.DataContracts
{
	using System;
	using System.Runtime.Serialization;
	using Jalbeno.WCF.Common.Contracts.DataContracts;

	[DataContract()]
	public class Department
	{
		[DataMember()]
		public int Id { get; set; }

		[DataMember()]
		public string Name { get; set; }

		/// <summary>The last week whose duty roster is released: no print may end after it.</summary>
		[DataMember()]
		public DateTime LastReleasedWeek { get; set; }

		[DataMember()]
		public DutyRosterPrintPeriod PrintPeriod { get; set; }
	}

	[DataContract]
	public enum DutyRosterPrintPeriod
	{
		[EnumMember]
		Weekly = 0,
		[EnumMember]
		Monthly = 1,
	}

	[DataContract()]
	public class CreateDutyRosterPrintParameter
	{
		[DataMember()]
		public int DepartmentId { get; set; }

		[DataMember()]
		public DateTime PeriodStart { get; set; }

		/// <summary>In units of the department's PrintPeriod.</summary>
		[DataMember()]
		public int PeriodLength { get; set; }

		[DataMember()]
		public PrintFileFormat Format { get; set; }

		[DataMember()]
		public bool PrintDocumentHeaderTextOnEachPage { get; set; }

		[DataMember()]
		public bool PrintTableHeaderOnEachPage { get; set; }
	}
}

namespace Jalbeno.WCF.DutyRosterService.Contracts.MessageContracts
{
	using System.IO;
	using System.ServiceModel;
	using Jalbeno.WCF.Common.Contracts.DataContracts;
	using Jalbeno.WCF.DutyRosterService.Contracts.DataContracts;

	[MessageContract]
	public class CreateDutyRosterPrintRequest
	{
		[MessageBodyMember]
		public CreateDutyRosterPrintParameter CreateDutyRosterPrintParameter { get; set; }
	}

	[MessageContract]
	public class CreateDutyRosterPrintResponse
	{
		[MessageHeader]
		public CreateFileResultMetaData CreateFileResultMetaData { get; set; }

		[MessageBodyMember(Order = 1)]
		public Stream FileByteStream { get; set; }
	}
}

namespace Jalbeno.WCF.DutyRosterService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.DutyRosterService.Contracts.DataContracts;
	using Jalbeno.WCF.DutyRosterService.Contracts.MessageContracts;

	[ServiceContract]
	public interface IDutyRosterService
	{
		[OperationContract]
		Department[] GetDepartments();

		[OperationContract]
		CreateDutyRosterPrintResponse CreateDutyRosterPrint(CreateDutyRosterPrintRequest request);
	}
}
