/*
 * Form model for a month report over a season and a date range, with a number of months.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Jalbeno.WCF.MonthReportService.Contracts.DataContracts;
using VelnoLia.Properties;

namespace VelnoLia.Models.MonthReport
{
	public class MonthReportModel
	{
		/// <summary>
		/// NumberOfMonths is set to 1 here because DefaultValue alone leaves the int at 0, which
		/// Range(1, Int32.MaxValue) rejects.
		/// </summary>
		public MonthReportModel()
		{
			NumberOfMonths = 1;
		}

        [Display(ResourceType = typeof(Resources), Name = "MonthReportModel_SeasonId")]
		public int SeasonId { get; set; }

        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources), Name = "MonthReportModel_Start")]
        public DateTime Start { get; set; }

        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources), Name = "MonthReportModel_End")]
        public DateTime End { get; set; }

        [Display(ResourceType = typeof(Resources), Name = "MonthReportModel_NumberOfMonths")]
        [DefaultValue(1)]
        [Range(1, Int32.MaxValue)]
        public int NumberOfMonths { get; set; }
    }
}
