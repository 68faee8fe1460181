/*
 * Form model for a schedule printout. It takes a date range, the schedule, production and season
 * ids, and the output file format. Production pairs an id with a title.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using VelnoLia.Properties;

namespace VelnoLia.Models.Schedules
{
	public class Production
	{
		public string Title { get; set; }
		public int Id { get; set; }
	}

    public class ScheduleModel
    {
        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources), Name = "ScheduleModel_Start")]
        public DateTime Start { get; set; }

        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources), Name = "ScheduleModel_End")]
        public DateTime End { get; set; }

        [Display(ResourceType = typeof(Resources), Name = "ScheduleModel_ScheduleId")]
        public int ScheduleId { get; set; }

        [Display(ResourceType = typeof(Resources), Name = "ScheduleModel_ProductionId")]
        public int ProductionId { get; set; }

        [Display(ResourceType = typeof(Resources), Name = "ScheduleModel_Season")]
        public int SeasonId { get; set; }
        
		/// <summary>
		/// Format is a PrintFileFormat enum, so if no value is bound it holds that enum's zero
		/// member.
		/// </summary>
		[Display(ResourceType = typeof(Resources), Name = "ScheduleModel_Format")]
        public PrintFileFormat Format { get; set; }
    }
}
