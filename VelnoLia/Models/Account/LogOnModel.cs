/*
 * Log-on form model. Only UserName is required, so an empty password passes annotation validation.
 */
using System.ComponentModel.DataAnnotations;
using VelnoLia.Properties;

namespace VelnoLia.Models.Account
{
	public class LogOnModel
	{
		[Required]
		[Display(ResourceType = typeof(Resources), Name = "LogOnModel_UserName")]
		public string UserName { get; set; }

		[DataType(DataType.Password)]
		[Display(ResourceType = typeof(Resources), Name = "LogOnModel_Password")]
		public string Password { get; set; }
	}
}
