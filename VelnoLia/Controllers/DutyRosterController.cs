/*
 * Serves the duty roster print page: GET fills the form with department and season lists and a
 * default week range, and POST validates the form, asks the duty roster service for a PDF and
 * returns it as a download. Every path that returns the view first sets Title, Departments and
 * SeasonsList in ViewBag.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Common.Logging;
using Jalbeno.Framework.Tools;
using VelnoLia.Infrastructure;
using VelnoLia.Infrastructure.Authorization;
using VelnoLia.Infrastructure.Extensions;
using VelnoLia.Models.DutyRoster;
using VelnoLia.Properties;
using Jalbeno.WCF.DutyRosterService.Contracts.DataContracts;
using Jalbeno.WCF.DutyRosterService.Contracts.MessageContracts;
using Jalbeno.WCF.DutyRosterService.Contracts.ServiceContracts;
using Jalbeno.WCF.Common.Contracts.DataContracts;

namespace VelnoLia.Controllers
{
	[AuthorizeJalbeno(JalbenoProduct.theaPersoWeb)]
	public class DutyRosterController : LocalizedControllerBase
	{
		private readonly ILog m_log;

		public DutyRosterController(ILog log) : base(log)
		{
			m_log = log;
		}

		public ActionResult Index()
		{
			// Departments come from the duty roster client, which is built from the HTTP context,
			// while seasons come from the master data client, which is built from the user.
			var departments = GetDepartmentsList(ServiceClientFactory.CreateDutyRosterServiceClient(HttpContext)
				.Return(s => s.GetDepartments()));

			// The default range runs from the Monday given by GetLastWeekday to the Sunday given
			// by GetNextWeekday, both counted from today.
			var model = new DutyRosterPrintModel
			{
				Start = ts_DateTime.GetLastWeekday(DateTime.Today, DayOfWeek.Monday),
				End = ts_DateTime.GetNextWeekday(DateTime.Today, DayOfWeek.Sunday)
			};

			var seasonsList = ServiceClientFactory.CreateMasterDataServiceClient(User)
				.Return(s => s.GetSeasons()).ToSelectListItemList();

			// set view bags
			ViewBag.Title = Resources.DutyRosterIndexView_Title;
			ViewBag.Departments = departments;
			ViewBag.SeasonsList = seasonsList;

			return View(model);
		}

		/// <summary>
		/// Each department becomes one option whose value is its Id as text; data-max_end uses
		/// ToShortDateString, so it follows the thread culture set in
		/// LocalizedControllerBase.Initialize.
		/// </summary>
		private static List<SelectListItemWithAttributes> GetDepartmentsList(IEnumerable<Department> departments)
		{
			var departmentsList = new List<SelectListItemWithAttributes>();

			foreach (var department in departments)
			{
				departmentsList.Add(new SelectListItemWithAttributes
				{
					Text = department.Name,
					Value = department.Id.ToString(),
					HtmlAttributes = new Dictionary<string, string>
					{
						{"data-max_end", department.LastReleasedWeek.ToShortDateString()},
						{"data-printperiod", GetJavascriptPrintPeriodValue(department.PrintPeriod)}
					}
				});
			}

			return departmentsList;
		}

		/// <summary>
		/// Weekly maps to "1" and Monthly to "2"; any other value also gives "1", so the client
		/// treats it like weekly.
		/// </summary>
		private static string GetJavascriptPrintPeriodValue(DutyRosterPrintPeriod printPeriod)
		{
			switch (printPeriod)
			{
				case DutyRosterPrintPeriod.Weekly:
					return "1";
				case DutyRosterPrintPeriod.Monthly:
					return "2";
				default:
					return "1";
			}
		}

		[HttpPost]
		public ActionResult Index(DutyRosterPrintModel model)
		{
			// A form that fails validation or has End before Start is shown again with the lists
			// rebuilt and no error message; equal dates pass.
			if (!ModelState.IsValid || model.End < model.Start)
			{
				var departments = GetDepartmentsList(ServiceClientFactory.CreateDutyRosterServiceClient(HttpContext)
					.Return(s => s.GetDepartments()));

				var seasonsList = ServiceClientFactory.CreateMasterDataServiceClient(HttpContext.User)
					.Return(s => s.GetSeasons()).ToSelectListItemList();

				// set view bags
				ViewBag.Title = Resources.DutyRosterIndexView_Title;
				ViewBag.Departments = departments;
				ViewBag.SeasonsList = seasonsList;
				return View(model);
			}

			// End is only used in the check above; the service receives Start and PeriodLength,
			// and the format is always PDF.
			var createDutyRosterPrintParameter = new CreateDutyRosterPrintParameter
			{
				DepartmentId = model.DepartmentId,
				PeriodStart = model.Start,
				PeriodLength = model.PeriodLength,
				Format = PrintFileFormat.Pdf,
				PrintDocumentHeaderTextOnEachPage = model.PrintDocumentHeaderTextOnEachPage,
				PrintTableHeaderOnEachPage = model.PrintTableHeaderOnEachPage
			};

			var serviceHandle = ServiceClientFactory.CreateDutyRosterServiceClient(HttpContext);

			var request = new CreateDutyRosterPrintRequest { CreateDutyRosterPrintParameter = createDutyRosterPrintParameter };

			var response = serviceHandle.Return(s => s.CreateDutyRosterPrint(request));

			var resultMetaData = response.CreateFileResultMetaData;

			// On a reported failure the form comes back with ViewBag.Error set, and departments
			// are reloaded over the same service handle.
			if (!resultMetaData.OperationResult.Success)
			{
				var departments = GetDepartmentsList(serviceHandle.Return(s => s.GetDepartments()));

				// set view bags
				ViewBag.Title = Resources.DutyRosterIndexView_Title;
				ViewBag.Departments = departments;
				ViewBag.SeasonsList = ServiceClientFactory.CreateMasterDataServiceClient(User).Return(s => s.GetSeasons()).ToSelectListItemList();
				ViewBag.Error = Resources.DutyRosterController_Index_CreateReportFailed;

				return View(model);
			}

			// The byte stream is sent as a download, with content type and file name taken from
			// the service's metadata.
			return File(response.FileByteStream, resultMetaData.FileMetaData.FileType, resultMetaData.FileMetaData.FileName);
		}
	}
}
