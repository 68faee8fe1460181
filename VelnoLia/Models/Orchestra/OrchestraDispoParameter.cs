/*
 * Form parameters for an orchestra view: the orchestra id plus a start date and an end date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VelnoLia.Properties;

namespace VelnoLia.Models.Orchestra
{
    public class OrchestraDispoParameter
    {
        [Display(ResourceType = typeof(Resources), Name = "OrchestraDispoParameter_OrchestraId")]
        public int OrchestraId { get; set; }

        /// <summary>
        /// Start and End are marked as dates without a time part, for editors and display
        /// templates.
        /// </summary>
        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources), Name = "OrchestraDispoParameter_Start")]
        public DateTime Start { get; set; }

        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources), Name = "OrchestraDispoParameter_End")]
        public DateTime End { get; set; }
    }
}
