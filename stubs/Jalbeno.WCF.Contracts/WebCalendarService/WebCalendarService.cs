// Stand-in: contracts of the WebCalendar data service, written from the web application's calls.
namespace Jalbeno.WCF.WebCalendarService.Contracts.DataContracts
{
	using System;
	using System.Runtime.Serialization;

	[DataContract()]
	[KnownType(typeof(PersonalAppointmentsWebCalendarProfile))]
	public class WebCalendarProfile
	{
		[DataMember()]
		public Guid Id { get; set; }

		[DataMember()]
		public string Name { get; set; }

		[DataMember()]
		public string Description { get; set; }
	}

	/// <summary>A personal calendar of the user's own appointments.</summary>
	[DataContract()]
	public class PersonalAppointmentsWebCalendarProfile : WebCalendarProfile
	{
		/// <summary>Id of a WebCalendarProfileDataProvider.</summary>
		[DataMember()]
		public string WebCalendarProfileDataProviderId { get; set; }

		[DataMember()]
		public PersonalAppointmentsWebCalendarSettings Settings { get; set; }
	}

	[DataContract()]
	public class PersonalAppointmentsWebCalendarSettings
	{
		/// <summary>A new calendar's settings: every kind, 90 days back and 730 ahead.</summary>
		public PersonalAppointmentsWebCalendarSettings()
		{
			IncludeCastAppointments = IncludeDutyRosterAppointments = IncludeAbsenceAppointments = IncludeTravelAppointments = true;
			DaysOffsetInPast = 90;
			DaysOffsetInFuture = 730;
		}

		[DataMember()]
		public bool IncludeCastAppointments { get; set; }

		[DataMember()]
		public bool IncludeDutyRosterAppointments { get; set; }

		[DataMember()]
		public bool IncludeAbsenceAppointments { get; set; }

		[DataMember()]
		public bool IncludeTravelAppointments { get; set; }

		/// <summary>How many days back from today the calendar reaches.</summary>
		[DataMember()]
		public int DaysOffsetInPast { get; set; }

		/// <summary>How many days ahead from today the calendar reaches.</summary>
		[DataMember()]
		public int DaysOffsetInFuture { get; set; }
	}

	[DataContract()]
	public class WebCalendarProfileDataProvider
	{
		[DataMember()]
		public string Id { get; set; }

		[DataMember()]
		public string Name { get; set; }
	}

	[DataContract]
	public enum CalendarMethod
	{
		[EnumMember]
		Basic = 0,
	}
}

namespace Jalbeno.WCF.WebCalendarService.Contracts.ServiceContracts
{
	using System;
	using System.IO;
	using System.ServiceModel;
	using Jalbeno.WCF.WebCalendarService.Contracts.DataContracts;

	[ServiceContract]
	public interface IWebCalendarService
	{
		[OperationContract]
		WebCalendarProfile[] GetPublicWebCalendarProfiles();

		[OperationContract]
		WebCalendarProfile[] GetPersonalWebCalendarProfiles();

		[OperationContract]
		WebCalendarProfileDataProvider[] GetPersonalWebCalendarProfileDataProviders();

		[OperationContract]
		WebCalendarProfile GetPersonalWebCalendarProfile(Guid id);

		[OperationContract]
		void AddPersonalWebCalendarProfile(WebCalendarProfile profile);

		[OperationContract]
		void UpdatePersonalWebCalendarProfile(WebCalendarProfile profile);

		[OperationContract]
		void DeletePersonalWebCalendarProfile(Guid id);

		/// <summary>The profile's calendar as an iCalendar (.ics) file; empty when there is no such profile (a null stream can't be sent).</summary>
		[OperationContract]
		Stream GetCalendarFile(Guid profileId, CalendarMethod method);
	}
}
