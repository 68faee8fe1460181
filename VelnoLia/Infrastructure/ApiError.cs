/*
 * Carries an HTTP status code and its description for an API error reply. The optional message is
 * left out of Newtonsoft.Json output while it is null.
 */
using Newtonsoft.Json;
using VelnoLia.Properties;

namespace VelnoLia.Infrastructure
{
	public class ApiError
	{
		public ApiError(int statusCode, string statusDescription, string message) : this(statusCode, statusDescription)
		{
			this.Message = message;
		}

		public ApiError(int statusCode, string statusDescription)
		{
			this.StatusCode = statusCode;
			this.StatusDescription = statusDescription;
		}

		public int StatusCode { get; }
		public string StatusDescription { get; }

		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Message { get; private set; }
	}
}
