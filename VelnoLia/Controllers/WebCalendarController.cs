/*
 * Serves the web calendar pages: it lists public and personal calendar profiles, builds partial
 * views for adding, editing and deleting personal profiles, carries out those changes, and streams
 * a profile's calendar file as an .ics download. Each action that reaches the service creates its
 * own web calendar service client from the current HttpContext. It calls the service through Use
 * when no value is needed and through Return when one is. No state is kept between requests. Edit
 * and delete are split into a Content action that loads the profile and a POST action that sends
 * the change, and every changing action answers with a JSON ajaxResult instead of a view.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;
using Common.Logging;
using Jalbeno.Framework.Annotations;
using Jalbeno.Framework.ServiceProxy;
using Jalbeno.Framework.Tools;
using Jalbeno.WCF.WebCalendarService.Contracts.DataContracts;
using Jalbeno.WCF.WebCalendarService.Contracts.ServiceContracts;
using VelnoLia.Infrastructure;
using VelnoLia.Infrastructure.Authorization;
using VelnoLia.Models.WebCalendar;
using VelnoLia.Properties;
using VelnoLia.Utilities.Reporting;

namespace VelnoLia.Controllers
{
    /// <summary>
    /// Use this controller to manage web calendar profiles and contents.
    /// </summary>
    /// <seealso cref="LocalizedControllerBase" />
    [AuthorizeJalbeno(JalbenoProduct.theaDispoWeb, JalbenoProduct.theaOrchesterWeb, JalbenoProduct.theaPersoWeb)]
    [SuppressMessage("ReSharper", "RequiredBaseTypesIsNotAncestor")]
    public class WebCalendarController : LocalizedControllerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebCalendarController"/> class.
        /// </summary>
        /// <param name="log">a logger instance.</param>
        public WebCalendarController(ILog log)
            : base(log)
        {
        }

        /// <summary>Web-Kalenderprofile</summary>
        public ActionResult Index()
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);
            var model = new WebCalendarIndexModel();

            // Both profile lists are read in one Use call on the same client, so the model is
            // filled before the view is rendered.
            client.Use(
                s =>
                    {
                        model.PublicWebCalendarProfiles = s.GetPublicWebCalendarProfiles();
                        model.PersonalWebCalendarProfiles = s.GetPersonalWebCalendarProfiles();
                    });

            this.ViewBag.Title = Resources.WebCalendarIndexView_Title;

            return this.View(model);
        }

        /// <summary>Liefert eine Datei als Download aus</summary>
        [AllowAnonymous]
        public ActionResult Export(string id, string name = null)
        {
            // An id that is not a Guid, for example "abc", ends the request with an empty response
            // before any service client is created.
            if (!Guid.TryParse(id, out var profileId))
            {
                return new EmptyResult();
            }

            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);
            // Only the basic calendar method is requested, and a null stream from the service is
            // also answered with an empty response rather than an error.
            var stream = client.Return(s => s.GetCalendarFile(profileId, CalendarMethod.Basic));

            if (stream == null)
            {
                return new EmptyResult();
            }

            // Without a name the download is called basic.ics; a supplied name comes straight from
            // the request and is passed through ts_FileTools.GetSafeFileName first.
            name = string.IsNullOrEmpty(name) ? "basic.ics" : ts_FileTools.GetSafeFileName(name);

            return this.File(stream, "text/calendar; charset=UTF-8", name);
        }

        /// <summary>Erstellt ein Formular zum hinzufügen eines neuen persönlichen Web-Kalenders.</summary>
        public ActionResult AddNewPersonalWebCalendarContent()
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);

            // The providers become ViewBag.Providers as a SelectList whose option values are each
            // provider's Id and whose text is its Name.
            var calendarProfileDataProviders = client.Return(s => s.GetPersonalWebCalendarProfileDataProviders());

            this.ViewBag.Providers = new SelectList(calendarProfileDataProviders, "Id", "Name");

            var model = new NewPersonalWebCalendarModel();
            return this.PartialView(model);
        }

        /// <summary>Fügt einen neuen persönlichen Web-Kalender hinzu.</summary>
        [HttpPost]
        public ActionResult AddNewPersonalWebCalendar(NewPersonalWebCalendarModel model)
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);

            // The new profile is sent with Guid.Empty as its id and fresh default settings; the
            // model supplies only the name, description and provider.
            var profile = new PersonalAppointmentsWebCalendarProfile
                              {
                                  Name = model.Name,
                                  Description = model.Description,
                                  Id = Guid.Empty,
                                  WebCalendarProfileDataProviderId = model.ProviderId,
                                  Settings = new PersonalAppointmentsWebCalendarSettings(),
                              };

            client.Use(s => s.AddPersonalWebCalendarProfile(profile));

            // Unlike DeletePersonalWebCalendar, this action has no try/catch around the service
            // call.
            return this.Json(new ajaxResult<bool>(true));
        }

        /// <summary>Liefert alle persönlichen Web-Kalenderprofile</summary>
        public ActionResult PersonalWebCalendarProfilesContent()
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);

            var profiles = client.Return(s => s.GetPersonalWebCalendarProfiles());

            // Configures the shared _WebCalendarProfiles partial for the personal list: editing
            // and deleting are allowed, SectionId identifies this list, and the request's
            // forwarded header data is passed along.
            var model = new WebCalendarProfilesModel
                            {
                                AllowEditAndDelete = true,
                                ForwardedHeaderData = this.Request.GetForwardedHeaderData(),
                                WebCalendarProfiles = profiles,
                                SectionId = "personalWebCalendarProfiles",
                            };

            return this.PartialView("_WebCalendarProfiles", model);
        }

        /// <summary>Bearbeitet einen persönlichen Termin-Web-Kalender</summary>
        [HttpPost]
        public ActionResult EditPersonalAppointmentsWebCalendar(PersonalAppointmentsWebCalendarProfileModel model)
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);
            // ToProfile converts the posted model into the service's profile type before the
            // update call.
            var profile = model.ToProfile();

            client.Use(s => s.UpdatePersonalWebCalendarProfile(profile));

            return this.Json(new ajaxResult<bool>(true));
        }

        /// <summary>Liefert eine Ansicht zum Bearbeiten einen persönlichen Termin-Web-Kalenders.</summary>
        public ActionResult EditPersonalAppointmentsWebCalendarContent(Guid id)
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);

            var profile = client.Return(s => s.GetPersonalWebCalendarProfile(id));

            // The fetched profile is cast to PersonalAppointmentsWebCalendarProfile, so a profile
            // of any other type makes the cast throw InvalidCastException.
            var model = PersonalAppointmentsWebCalendarProfileModel.FromProfile(
                (PersonalAppointmentsWebCalendarProfile)profile);
            return this.PartialView("EditPersonalAppointmentsWebCalendarContent", model);
        }

        /// <summary>Liefert eine Ansicht zum Löschen einen persönlichen Termin-Web-Kalender.</summary>
        public ActionResult DeletePersonalAppointmentsWebCalendarContent(Guid id)
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);

            var profile = client.Return(s => s.GetPersonalWebCalendarProfile(id));

            // The delete confirmation reuses the same cast and model as the edit view.
            var model = PersonalAppointmentsWebCalendarProfileModel.FromProfile(
                (PersonalAppointmentsWebCalendarProfile)profile);

            return this.PartialView("DeletePersonalWebCalendarContent", model);
        }

        /// <summary>Löscht einen persönlichen Web-Kalender</summary>
        [HttpPost]
        public ActionResult DeletePersonalWebCalendar(Guid id)
        {
            var client = Infrastructure.ServiceClientFactory.CreateWebCalendarServiceClient(this.HttpContext);
            // Only this action catches service failures: it returns a JSON ajaxResult with false
            // and the exception message instead of letting the error propagate.
            try
            {
                client.Use(s => s.DeletePersonalWebCalendarProfile(id));
                return this.Json(new ajaxResult<bool>(true));
            }
            catch (Exception ex)
            {
                return this.Json(new ajaxResult<bool, string>(false, ex.Message));
            }
        }
    }
}
