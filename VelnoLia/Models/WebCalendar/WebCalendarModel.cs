/*
 * Holds the view and form models for the web calendar pages and reads web calendar settings from a
 * config file. PersonalAppointmentsWebCalendarProfileModel converts to and from the service's
 * PersonalAppointmentsWebCalendarProfile, carrying which appointment kinds to include and how many
 * days back and ahead to cover. The section and list models pair arrays of profiles with forwarded
 * header data. WebCalendarSettings supplies the webcals switch and the ports, keeping its defaults
 * when the file or a value is missing or invalid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using Jalbeno.WCF.WebCalendarService.Contracts.DataContracts;
using VelnoLia.Controllers;
using VelnoLia.Infrastructure;
using VelnoLia.Properties;

namespace VelnoLia.Models.WebCalendar
{
    /// <summary>
    /// Form model for creating a personal calendar; only Name is required.
    /// </summary>
    public class NewPersonalWebCalendarModel
    {
        [Display(ResourceType = typeof(Resources), Name = "NewPersonalWebCalendarModel_ProviderId")]
        public string ProviderId { get; set; }

        [Display(ResourceType = typeof(Resources), Name = "NewPersonalWebCalendarModel_Name")]
        [Required]
        public string Name { get; set; }

        [Display(ResourceType = typeof(Resources), Name = "NewPersonalWebCalendarModel_Description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Splits profiles into public and personal arrays for the index page.
    /// </summary>
    public class WebCalendarIndexModel
    {
        public WebCalendarProfile[] PublicWebCalendarProfiles { get; set; }
        public WebCalendarProfile[] PersonalWebCalendarProfiles { get; set; }
    }

    public class PersonalAppointmentsWebCalendarProfileModel
    {
        /// <summary>
        /// These defaults match the DefaultValue attributes below: every appointment kind is
        /// included, with 90 days back and 730 days ahead. The attributes set nothing themselves,
        /// so a new model relies on these assignments.
        /// </summary>
        public PersonalAppointmentsWebCalendarProfileModel()
        {
            IncludeCastAppointments = true;
            IncludeDutyRosterAppointments = true;
            IncludeAbsenceAppointments = true;
			IncludeTravelAppointments = true;
			DaysOffsetInPast = DaysOffsetInPastDefault;
			DaysOffsetInFuture = DaysOffsetInFutureDefault;
        }

        /// <summary>
        /// Copies the identity fields from the profile. A profile with null Settings keeps the
        /// constructor defaults, so everything is included with 90 and 730 days. A null profile
        /// throws on the first read.
        /// </summary>
        public static PersonalAppointmentsWebCalendarProfileModel FromProfile(PersonalAppointmentsWebCalendarProfile profile)
        {
            var model = new PersonalAppointmentsWebCalendarProfileModel
                            {
                                Id = profile.Id,
                                Name = profile.Name,
                                Description = profile.Description,
                                WebCalendarProfileDataProviderId = profile.WebCalendarProfileDataProviderId
                            };

            // Stored settings replace every default, so a stored false or 0 wins over the default
            // true or 90.
            if (profile.Settings != null)
            {
                model.IncludeCastAppointments = profile.Settings.IncludeCastAppointments;
				model.IncludeDutyRosterAppointments = profile.Settings.IncludeDutyRosterAppointments;
                model.IncludeAbsenceAppointments = profile.Settings.IncludeAbsenceAppointments;
                model.IncludeTravelAppointments = profile.Settings.IncludeTravelAppointments;
                model.DaysOffsetInPast = profile.Settings.DaysOffsetInPast;
                model.DaysOffsetInFuture = profile.Settings.DaysOffsetInFuture;
            }

            return model;
        }

        /// <summary>
        /// Always builds a fresh Settings object from the current fields. A FromProfile then
        /// ToProfile round trip therefore turns null Settings into explicit defaults.
        /// </summary>
        public PersonalAppointmentsWebCalendarProfile ToProfile()
        {
            return new PersonalAppointmentsWebCalendarProfile
                              {
                                  Id = Id,
                                  Name = Name,
                                  Description = Description,
                                  WebCalendarProfileDataProviderId = WebCalendarProfileDataProviderId,
								  Settings = new PersonalAppointmentsWebCalendarSettings
								                 {
													 IncludeCastAppointments = IncludeCastAppointments,
													 IncludeDutyRosterAppointments = IncludeDutyRosterAppointments,
													 IncludeAbsenceAppointments = IncludeAbsenceAppointments,
													 IncludeTravelAppointments = IncludeTravelAppointments,
													 DaysOffsetInPast = DaysOffsetInPast,
													 DaysOffsetInFuture = DaysOffsetInFuture
								                 }
                              };
        }

        /// <summary>
        /// Id and WebCalendarProfileDataProviderId carry no Display attribute and pass through
        /// ToProfile unchanged.
        /// </summary>
        public Guid Id { get; set; }

        [Display(ResourceType = typeof (Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_Name")]
        [Required]
        public string Name { get; set; }

        [Display(ResourceType = typeof (Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_Description")]
        public string Description { get; set; }

        public string WebCalendarProfileDataProviderId { get; set; }

		/// <summary>
		/// These constants feed both the constructor and the DefaultValue attributes, so the two
		/// stay equal.
		/// </summary>
		private const int DaysOffsetInPastDefault = 90;
		private const int DaysOffsetInFutureDefault = 730;

        [Display(ResourceType = typeof(Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_IncludeCastAppointments")]
        [DefaultValue(true)]
        public bool IncludeCastAppointments { get; set; }

        [Display(ResourceType = typeof (Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_IncludeTravelAppointments")]
        [DefaultValue(true)]
        public bool IncludeTravelAppointments { get; set; }

        [Display(ResourceType = typeof (Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_IncludeDutyRosterAppointments")]
        [DefaultValue(true)]
        public bool IncludeDutyRosterAppointments { get; set; }

        [Display(ResourceType = typeof (Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_IncludeAbsenceAppointments")]
        [DefaultValue(true)]
        public bool IncludeAbsenceAppointments { get; set; }

        /// <summary>
        /// No Range applies, so zero or negative day offsets pass model validation.
        /// </summary>
        [Display(ResourceType = typeof(Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_DaysOffsetInPast")]
		[DefaultValue(DaysOffsetInPastDefault)]
        public int DaysOffsetInPast { get; set; }

        [Display(ResourceType = typeof(Resources), Name = "PersonalAppointmentsWebCalendarProfileModel_DaysOffsetInFuture")]
		[DefaultValue(DaysOffsetInFutureDefault)]
        public int DaysOffsetInFuture { get; set; }
    }

    /// <summary>
    /// Per-profile view data: prepared link strings, whether edit and delete are offered, and the
    /// id of the section holding it.
    /// </summary>
    public class WebCalendarProfileModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string WebcalsLink { get; set; }
        public string WebcalLink { get; set; }
        public string DownloadLink { get; set; }
        public string CopyLink { get; set; }
        public bool AllowEditAndDelete { get; set; }
        public string SectionId { get; set; }
    }

    /// <summary>
    /// One named section of profiles, carrying the forwarded host, protocol and port alongside
    /// them.
    /// </summary>
    public class WebCalendarProfileSectionModel
    {
        public ForwardedHeaderData ForwardedHeaderData { get; set; }
        public WebCalendarProfile[] WebCalendarProfiles { get; set; }
        public string SectionName { get; set; }
        public bool AllowEditAndDelete { get; set; }
        public string SectionId { get; set; }
    }

    /// <summary>
    /// The same as a section model but without a section name.
    /// </summary>
    public class WebCalendarProfilesModel
    {
        public ForwardedHeaderData ForwardedHeaderData { get; set; }
        public WebCalendarProfile[] WebCalendarProfiles { get; set; }
        public bool AllowEditAndDelete { get; set; }
        public string SectionId { get; set; }
    }

    /// <summary>
    /// Can be serialized as an XML root element, though LoadSettingsFromConfigFile reads
    /// appSettings from a .config file instead.
    /// </summary>
    [XmlRoot]
    public class WebCalendarSettings
    {
        /// <summary>
        /// Starts from the property defaults (enabled, port 80, forwarded port 80) and overrides
        /// each one from Config/settings.webcalendar.config under the application base folder. A
        /// missing file returns the defaults untouched.
        /// </summary>
        public static WebCalendarSettings LoadSettingsFromConfigFile()
        {
            var settings = new WebCalendarSettings();

            // When BaseDirectory ends with a separator, such as C:\app\, GetDirectoryName strips
            // only that separator and gives C:\app.
            var configFilename = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "Config", "settings.webcalendar.config");

            if (File.Exists(configFilename))
            {
                var configFileMap = new ExeConfigurationFileMap { ExeConfigFilename = configFilename };
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

                bool webcalsEnabled;
                // A missing key yields null through ?., which TryParse rejects, so WebcalsEnabled
                // stays true. Values such as "false" or "False" both parse.
                if (bool.TryParse(configuration.AppSettings.Settings["WebcalsEnabled"]?.Value, out webcalsEnabled))
                {
                    settings.WebcalsEnabled = webcalsEnabled;
                }

                int webcalPort;
                // The port is parsed with the invariant culture. Zero, a negative number,
                // non-numeric text or a missing key leaves the port at 80.
                if (int.TryParse(configuration.AppSettings.Settings["WebcalPort"]?.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out webcalPort) && webcalPort > 0)
                {
                    settings.WebcalPort = webcalPort;
                }

                // The forwarded port falls back to the resolved WebcalPort, not to 80. A file that
                // sets only WebcalPort=8080 therefore gives 8080 for both.
                int webcalForwardedPort;
                if (int.TryParse(configuration.AppSettings.Settings["WebcalForwardedPort"]?.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out webcalForwardedPort) && webcalForwardedPort > 0)
                {
                    settings.WebcalForwardedPort = webcalForwardedPort;
                }
                else
                {
                    // This runs after WebcalPort is parsed, so it copies the file's port rather
                    // than the default.
                    settings.WebcalForwardedPort = settings.WebcalPort;
                }
            }

            return settings;
        }

        public bool WebcalsEnabled { get; set; } = true;

        public int WebcalPort { get; set; } = 80;

        public int WebcalForwardedPort { get; set; } = 80;
    }
}
