// Stand-in for the web calendar service: public and personal calendar profiles, their data providers, and iCalendar files of seeded appointments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Jalbeno.WCF.WebCalendarService.Contracts.DataContracts;
using Jalbeno.WCF.WebCalendarService.Contracts.ServiceContracts;

namespace DataService
{
    public class WebCalendarService : IWebCalendarService
    {
        private class Appointment
        {
            public string User;
            public string Kind;
            public DateTime Start;
            public string Summary;
        }

        private static readonly WebCalendarProfileDataProvider[] Providers =
        {
            new WebCalendarProfileDataProvider { Id = "PersonalAppointments", Name = "My appointments" }
        };

        /// <summary>The public profiles, each with the kind of the house's appointments it shows.</summary>
        private static readonly Dictionary<WebCalendarProfile, string> PublicProfiles = new Dictionary<WebCalendarProfile, string>
        {
            [new WebCalendarProfile { Id = Guid.NewGuid(), Name = "Performances", Description = "All performances of the house" }] = "Performance",
            [new WebCalendarProfile { Id = Guid.NewGuid(), Name = "Concerts", Description = "Concerts of the orchestra" }] = "Concert"
        };

        private static readonly List<Appointment> Appointments = Seed();

        /// <summary>The personal profiles by id, with the name of the user they belong to.</summary>
        private static readonly Dictionary<Guid, (string Owner, PersonalAppointmentsWebCalendarProfile Profile)> Personal =
            new[] { Profile("admin", "My appointments", true), Profile("perso", "My duties", false) }.ToDictionary(p => p.Profile.Id);

        private static (string, PersonalAppointmentsWebCalendarProfile Profile) Profile(string owner, string name, bool all) => (owner, new PersonalAppointmentsWebCalendarProfile
        {
            Id = Guid.NewGuid(),
            Name = name,
            WebCalendarProfileDataProviderId = Providers[0].Id,
            Settings = new PersonalAppointmentsWebCalendarSettings
            {
                IncludeDutyRosterAppointments = true,
                IncludeCastAppointments = all,
                IncludeAbsenceAppointments = all,
                IncludeTravelAppointments = all,
                DaysOffsetInPast = 90,
                DaysOffsetInFuture = 730
            }
        });

        /// <summary>Performances and concerts through the coming weeks; for each user each kind of appointment long ago, lately, soon and far ahead.</summary>
        private static List<Appointment> Seed()
        {
            var list = new List<Appointment>();
            for (var day = -14; day <= 42; day += 7)
            {
                list.Add(new Appointment { Kind = "Performance", Start = DateTime.Today.AddDays(day).AddHours(19.5), Summary = day % 14 == 0 ? "La traviata" : "Don Giovanni" });
                list.Add(new Appointment { Kind = "Concert", Start = DateTime.Today.AddDays(day + 3).AddHours(20), Summary = "Symphony concert" });
            }

            var kinds = new[] { ("Cast", 18, "Cast: Don Giovanni"), ("DutyRoster", 14, "Duty: late shift"), ("Absence", 0, "Absence: vacation"), ("Travel", 8, "Travel: guest tour to Vienna") };
            foreach (var user in new[] { "admin", "perso" })
            foreach (var (kind, hour, summary) in kinds)
            foreach (var day in new[] { -120, -5, 10, 800 })
            {
                list.Add(new Appointment { User = user, Kind = kind, Start = DateTime.Today.AddDays(day).AddHours(hour), Summary = summary });
            }

            return list;
        }

        public WebCalendarProfile[] GetPublicWebCalendarProfiles()
        {
            Caller.User();
            return PublicProfiles.Keys.ToArray();
        }

        public WebCalendarProfile[] GetPersonalWebCalendarProfiles()
        {
            var user = Caller.UserName();
            lock (Personal)
            {
                return Personal.Values.Where(p => Owns(user, p.Owner)).Select(p => (WebCalendarProfile)p.Profile).OrderBy(p => p.Name).ToArray();
            }
        }

        public WebCalendarProfileDataProvider[] GetPersonalWebCalendarProfileDataProviders()
        {
            Caller.User();
            return Providers;
        }

        public WebCalendarProfile GetPersonalWebCalendarProfile(Guid id)
        {
            var user = Caller.UserName();
            lock (Personal)
            {
                return Own(user, id);
            }
        }

        public void AddPersonalWebCalendarProfile(WebCalendarProfile profile)
        {
            var user = Caller.UserName();
            var personal = (PersonalAppointmentsWebCalendarProfile)profile;
            if (Providers.All(p => p.Id != personal.WebCalendarProfileDataProviderId))
            {
                throw Caller.Fault("There is no such calendar type.");
            }

            personal.Id = Guid.NewGuid();
            lock (Personal)
            {
                Personal[personal.Id] = (user, personal);
            }
        }

        public void UpdatePersonalWebCalendarProfile(WebCalendarProfile profile)
        {
            var user = Caller.UserName();
            lock (Personal)
            {
                var stored = Own(user, profile.Id);
                stored.Name = profile.Name;
                stored.Description = profile.Description;
                stored.Settings = ((PersonalAppointmentsWebCalendarProfile)profile).Settings;
            }
        }

        public void DeletePersonalWebCalendarProfile(Guid id)
        {
            var user = Caller.UserName();
            lock (Personal)
            {
                Own(user, id);
                Personal.Remove(id);
            }
        }

        /// <summary>Needs no token: calendar programs fetch the file by the profile's id alone. An unknown profile gives an empty stream,
        /// since a null stream can't be sent.</summary>
        public Stream GetCalendarFile(Guid profileId, CalendarMethod method)
        {
            string name;
            IEnumerable<Appointment> appointments;
            var publicProfile = PublicProfiles.Keys.FirstOrDefault(p => p.Id == profileId);
            if (publicProfile != null)
            {
                name = publicProfile.Name;
                appointments = Appointments.Where(a => a.User == null && a.Kind == PublicProfiles[publicProfile]);
            }
            else
            {
                (string Owner, PersonalAppointmentsWebCalendarProfile Profile) personal;
                lock (Personal)
                {
                    if (!Personal.TryGetValue(profileId, out personal))
                    {
                        return new MemoryStream();
                    }
                }

                var settings = personal.Profile.Settings ?? new PersonalAppointmentsWebCalendarSettings();
                name = personal.Profile.Name;
                appointments = Appointments.Where(a => Owns(personal.Owner, a.User) && Includes(settings, a.Kind)
                    && a.Start >= DateTime.Today.AddDays(-settings.DaysOffsetInPast) && a.Start < DateTime.Today.AddDays(settings.DaysOffsetInFuture + 1));
            }

            var ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//VelnoLia//Data service stand-in//EN\r\nCALSCALE:GREGORIAN\r\n");
            Line(ics, "X-WR-CALNAME:" + Text(name));
            foreach (var a in appointments)
            {
                ics.Append("BEGIN:VEVENT\r\n");
                Line(ics, $"UID:{a.Kind}-{a.User}-{a.Start:yyyyMMddHHmm}@velnolia.invalid");
                Line(ics, $"DTSTAMP:{DateTime.UtcNow:yyyyMMdd'T'HHmmss'Z'}");
                Line(ics, $"DTSTART:{a.Start.ToUniversalTime():yyyyMMdd'T'HHmmss'Z'}");
                Line(ics, $"DTEND:{a.Start.AddHours(3).ToUniversalTime():yyyyMMdd'T'HHmmss'Z'}");
                Line(ics, "SUMMARY:" + Text(a.Summary));
                Line(ics, "CATEGORIES:" + a.Kind);
                ics.Append("END:VEVENT\r\n");
            }

            ics.Append("END:VCALENDAR\r\n");
            return new MemoryStream(Encoding.UTF8.GetBytes(ics.ToString()));
        }

        private static bool Owns(string user, string owner) => string.Equals(user, owner, StringComparison.OrdinalIgnoreCase);

        private static PersonalAppointmentsWebCalendarProfile Own(string user, Guid id)
        {
            if (!Personal.TryGetValue(id, out var personal))
            {
                throw Caller.Fault("There is no such calendar.");
            }

            if (!Owns(user, personal.Owner))
            {
                throw Caller.Fault("This calendar belongs to another user.");
            }

            return personal.Profile;
        }

        private static bool Includes(PersonalAppointmentsWebCalendarSettings settings, string kind) =>
            kind == "Cast" ? settings.IncludeCastAppointments
            : kind == "DutyRoster" ? settings.IncludeDutyRosterAppointments
            : kind == "Absence" ? settings.IncludeAbsenceAppointments
            : settings.IncludeTravelAppointments;

        private static string Text(string value) =>
            (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r", "").Replace("\n", "\\n");

        /// <summary>Appends a content line, folded after 74 characters as iCalendar asks.</summary>
        private static void Line(StringBuilder ics, string line)
        {
            for (var i = 0; i < line.Length; i += 74)
            {
                ics.Append(i == 0 ? "" : " ").Append(line, i, Math.Min(74, line.Length - i)).Append("\r\n");
            }
        }
    }
}
