/*
 * Form model for changing a password, checked by data annotations with labels and error texts
 * taken from resources.
 */
using System.ComponentModel.DataAnnotations;
using VelnoLia.Properties;

namespace VelnoLia.Models.Account
{
	public class ChangePasswordModel
	{
		[Required]
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof(Resources), Name = "ChangePasswordModel_OldPassword")]
		public string OldPassword { get; set; }

		/// <summary>
		/// NewPassword must be between 6 and 100 characters long.
		/// </summary>
		[Required]
		[StringLength(100, ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "ChangePasswordModel_NewPasswordLengthError", MinimumLength = 6)]
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof(Resources), Name = "ChangePasswordModel_NewPassword")]        
		public string NewPassword { get; set; }

		/// <summary>
		/// ConfirmPassword has no Required attribute, yet Compare still fails when it differs from
		/// NewPassword, including when it is left empty while NewPassword is set.
		/// </summary>
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof(Resources), Name = "ChangePasswordModel_ConfirmPassword")]
		[Compare("NewPassword", ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "ChangePasswordModel_ConfirmPasswordValidationError")]
		public string ConfirmPassword { get; set; }
	}
}
