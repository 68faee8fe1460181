/*
 * Form model for printing a duty roster for a season, department and date range, with a period
 * length and header-repeat options.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Jalbeno.WCF.DutyRosterService.Contracts.DataContracts;
using VelnoLia.Properties;

namespace VelnoLia.Models.DutyRoster
{
	public class DutyRosterPrintModel
	{
		/// <summary>
		/// DefaultValue does not set a property, so the constructor sets PeriodLength to 1.
		/// Otherwise the int would start at 0, below the Range minimum.
		/// </summary>
		public DutyRosterPrintModel()
		{
			PeriodLength = 1;
		}

		[Display(ResourceType = typeof(Resources), Name = "DutyRosterPrintModel_SeasonId")]
		public int SeasonId { get; set; }

		[DataType(DataType.Date)]
		[Display(ResourceType = typeof(Resources), Name = "DutyRosterPrintModel_Start")]
		public DateTime Start { get; set; }

		[DataType(DataType.Date)]
		[Display(ResourceType = typeof(Resources), Name = "DutyRosterPrintModel_End")]
		public DateTime End { get; set; }

		[Display(ResourceType = typeof(Resources), Name = "DutyRosterPrintModel_DepartmentId")]
		public int DepartmentId { get; set; }

		[Display(ResourceType = typeof(Resources), Name = "DutyRosterPrintModel_PeriodLength")]
		[DefaultValue(1)]
		[Range(1, Int32.MaxValue)]
		public int PeriodLength { get; set; }

		/// <summary>
		/// Both print options start false because that is the bool default; the attribute sets
		/// nothing itself.
		/// </summary>
		[Display(ResourceType = typeof(Resources), Name = "DutyRosterPrintModel_PrintTableHeaderOnEachPage")]
		[DefaultValue(false)]
		public bool PrintTableHeaderOnEachPage { get; set; }

		[Display(ResourceType = typeof(Resources), Name = "DutyRosterPrintModel_PrintDocumentHeaderTextOnEachPage")]
		[DefaultValue(false)]
		public bool PrintDocumentHeaderTextOnEachPage { get; set; }
	}
}
