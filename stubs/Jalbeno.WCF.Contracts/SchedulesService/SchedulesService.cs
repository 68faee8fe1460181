// Stand-in: contracts of the Schedules data service, written from the web application's calls.
namespace Jalbeno.WCF.SchedulesService.Contracts.DataContracts
{
	using System;
	using System.Runtime.Serialization;
	using Jalbeno.WCF.Common.Contracts.DataContracts;

	/// <summary>A printable schedule (report).</summary>
	[DataContract()]
	public class Schedule
	{
		[DataMember()]
		public int Id { get; set; }

		[DataMember()]
		public string Name { get; set; }

		[DataMember()]
		public bool IsProductionRequired { get; set; }

		/// <summary>With SchedulePeriodCount, the length of the period to print.</summary>
		[DataMember()]
		public SchedulePeriodType SchedulePeriodType { get; set; }

		[DataMember()]
		public int SchedulePeriodCount { get; set; }

		[DataMember()]
		public Period AvailableOutputPeriod { get; set; }
	}

	[DataContract]
	public enum SchedulePeriodType
	{
		[EnumMember]
		Day = 0,
		[EnumMember]
		Week = 1,
		[EnumMember]
		Month = 2,
	}

	[DataContract()]
	public class CreateScheduleParameter
	{
		[DataMember()]
		public Schedule Schedule { get; set; }

		[DataMember()]
		public DateTime Start { get; set; }

		[DataMember()]
		public DateTime End { get; set; }

		/// <summary>0 for none.</summary>
		[DataMember()]
		public int ProductionId { get; set; }

		[DataMember()]
		public PrintFileFormat Format { get; set; }
	}
}

namespace Jalbeno.WCF.SchedulesService.Contracts.MessageContracts
{
	using System.IO;
	using System.ServiceModel;
	using Jalbeno.WCF.Common.Contracts.DataContracts;
	using Jalbeno.WCF.SchedulesService.Contracts.DataContracts;

	[MessageContract]
	public class CreateScheduleMessage
	{
		[MessageBodyMember]
		public CreateScheduleParameter CreateScheduleParameter { get; set; }
	}

	[MessageContract]
	public class CreateScheduleResponse
	{
		[MessageHeader]
		public CreateFileResultMetaData CreateFileResultMetaData { get; set; }

		[MessageBodyMember(Order = 1)]
		public Stream FileByteStream { get; set; }
	}
}

namespace Jalbeno.WCF.SchedulesService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.SchedulesService.Contracts.DataContracts;
	using Jalbeno.WCF.SchedulesService.Contracts.MessageContracts;

	[ServiceContract]
	public interface ISchedulesService
	{
		[OperationContract]
		Schedule[] GetSchedules();

		/// <summary>Null when there is no such schedule.</summary>
		[OperationContract]
		Schedule GetSchedule(string id);

		[OperationContract]
		CreateScheduleResponse CreateSchedule(CreateScheduleMessage request);
	}
}
