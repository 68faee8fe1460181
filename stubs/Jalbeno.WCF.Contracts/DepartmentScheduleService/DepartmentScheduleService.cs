// Stand-in: contracts of the DepartmentSchedule data service, written from the web application's calls.
namespace Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Jalbeno.WCF.Common.Contracts.DataContracts;

	[DataContract()]
	public class Department
	{
		[DataMember()]
		public int DepartmentId { get; set; }

		[DataMember()]
		public string Name { get; set; }
	}

	/// <summary>
	/// The schedule grid of a department: rows are Contracts, columns are the Columns of DayColumns.
	/// The dictionaries are keyed by the very objects the lists hold; the key types are marked
	/// IsReference, so that this still holds after deserialization.
	/// </summary>
	[DataContract()]
	public class DepartmentScheduleData
	{
		[DataMember()]
		public Department Department { get; set; }

		[DataMember()]
		public Period Period { get; set; }

		[DataMember()]
		public List<ContractData> Contracts { get; set; }

		[DataMember()]
		public List<DayColumnSet> DayColumns { get; set; }

		/// <summary>Cells that hold data; a missing key is an empty cell.</summary>
		[DataMember()]
		public Dictionary<Tuple<ActivityOrPeriodColumn, ContractData>, CellData> ScheduledData { get; set; }

		[DataMember()]
		public List<Formula> Formulas { get; set; }

		[DataMember()]
		public Dictionary<Tuple<ContractData, Formula>, FormulaResult> FormulaResults { get; set; }

		/// <summary>Keyed by (ActivityId, WorkAreaId): the number of casts the work area needs.</summary>
		[DataMember()]
		public Dictionary<Tuple<int, int>, int> WorkAreaNeeds { get; set; }
	}

	/// <summary>The columns of one day.</summary>
	[DataContract(IsReference = true)]
	public class DayColumnSet
	{
		[DataMember()]
		public DateTime Day { get; set; }

		[DataMember()]
		public List<ActivityOrPeriodColumn> Columns { get; set; }
	}

	/// <summary>A column for an activity, or, with Activity null, for a period without one.</summary>
	[DataContract(IsReference = true)]
	public class ActivityOrPeriodColumn
	{
		[DataMember()]
		public Activity Activity { get; set; }

		[DataMember()]
		public Period Period { get; set; }
	}

	[DataContract(IsReference = true)]
	public class Activity
	{
		[DataMember()]
		public int ActivityId { get; set; }

		[DataMember()]
		public string Name { get; set; }

		[DataMember()]
		public DateTime Start { get; set; }

		[DataMember()]
		public DateTime End { get; set; }
	}

	/// <summary>A row: a person's contract, in one work area (instrument).</summary>
	[DataContract(IsReference = true)]
	public class ContractData
	{
		[DataMember()]
		public int ContractId { get; set; }

		[DataMember()]
		public string Name { get; set; }

		[DataMember()]
		public WorkArea WorkArea { get; set; }
	}

	[DataContract(IsReference = true)]
	public class WorkArea
	{
		[DataMember()]
		public int WorkAreaId { get; set; }

		[DataMember()]
		public string Name { get; set; }
	}

	[DataContract()]
	public class CellData
	{
		[DataMember()]
		public Cast[] Casts { get; set; }

		[DataMember()]
		public FontStyleAndColor Style { get; set; }
	}

	[DataContract()]
	public class Cast
	{
		[DataMember()]
		public int CastId { get; set; }

		[DataMember()]
		public string RoleName { get; set; }

		[DataMember()]
		public bool IsReadOnly { get; set; }
	}

	[DataContract()]
	public class CastableRole
	{
		[DataMember()]
		public int RoleId { get; set; }

		[DataMember()]
		public string RoleName { get; set; }
	}

	[DataContract(IsReference = true)]
	public class Formula
	{
		[DataMember()]
		public int Id { get; set; }

		[DataMember()]
		public string Name { get; set; }
	}

	[DataContract()]
	public class FormulaResult
	{
		[DataMember()]
		public string Value { get; set; }
	}

	[DataContract()]
	public class WorkAreaFilterEntry
	{
		[DataMember()]
		public int WorkAreaId { get; set; }

		[DataMember()]
		public string WorkAreaName { get; set; }

		[DataMember()]
		public bool IsSelected { get; set; }
	}

	[DataContract()]
	public class PrintCastParameter
	{
		[DataMember()]
		public int DepartmentId { get; set; }

		[DataMember()]
		public DateTime Start { get; set; }

		[DataMember()]
		public DateTime End { get; set; }
	}
}

namespace Jalbeno.WCF.DepartmentScheduleService.Contracts.MessageContracts
{
	using System.IO;
	using System.ServiceModel;
	using Jalbeno.WCF.Common.Contracts.DataContracts;
	using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;

	[MessageContract]
	public class PrintCastRequest
	{
		[MessageBodyMember]
		public PrintCastParameter PrintCastParameter { get; set; }
	}

	[MessageContract]
	public class PrintCastResponse
	{
		[MessageHeader]
		public CreateFileResultMetaData CreateFileResultMetaData { get; set; }

		[MessageBodyMember(Order = 1)]
		public Stream FileByteStream { get; set; }
	}
}

namespace Jalbeno.WCF.DepartmentScheduleService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.Common.Contracts.DataContracts;
	using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;
	using Jalbeno.WCF.DepartmentScheduleService.Contracts.MessageContracts;

	[ServiceContract]
	public interface IDepartmentScheduleService
	{
		[OperationContract]
		Department[] GetDepartmentsUserCanReadOrWrite();

		[OperationContract]
		DepartmentScheduleData GetScheduleData(int departmentId, Period period);

		/// <summary>The grid of the contract's department: the cast sum cell reads the other contracts of its work area.</summary>
		[OperationContract]
		DepartmentScheduleData GetScheduleDataForContract(int contractId, Period period);

		[OperationContract]
		bool GetProductionContractFilterEnabled();

		[OperationContract]
		void SetProductionContractFilterEnabled(bool enabled);

		[OperationContract]
		CastableRole[] GetCastableRoles(int contractId, int activityId);

		[OperationContract]
		Cast[] GetCast(int activityId, int contractId);

		[OperationContract]
		OperationResult CanAddCast(int activityId, int contractId, int roleId);

		[OperationContract]
		void AddCast(int activityId, int roleId, int contractId);

		[OperationContract]
		OperationResult CanDeleteCast(int castId, int contractId);

		[OperationContract]
		void DeleteCast(int castId, int contractId);

		[OperationContract]
		WorkAreaFilterEntry[] GetWorkareaFilter(int departmentId);

		[OperationContract]
		void SaveWorkAreaFilter(int departmentId, int[] selectedWorkAreaIds);

		[OperationContract]
		PrintCastResponse PrintCast(PrintCastRequest request);
	}
}
