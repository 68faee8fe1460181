/*
 * Lets a user pick a start month and a number of months and returns a personal month report file
 * built by the month report service. The GET action fills the seasons dropdown. The POST action
 * checks the model, sends the print request and streams the file back. On either failure path it
 * rebuilds the same view, because ViewBag values do not survive between requests.
 */
using System.Web.Mvc;
using Common.Logging;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using Jalbeno.WCF.MonthReportService.Contracts.DataContracts;
using Jalbeno.WCF.MonthReportService.Contracts.MessageContracts;
using Jalbeno.WCF.MonthReportService.Contracts.ServiceContracts;
using VelnoLia.Infrastructure;
using VelnoLia.Infrastructure.Authorization;
using VelnoLia.Infrastructure.Extensions;
using VelnoLia.Models.MonthReport;
using VelnoLia.Properties;

namespace VelnoLia.Controllers
{
    [AuthorizeJalbeno(JalbenoProduct.theaPersoWeb)]
    public class MonthReportController : LocalizedControllerBase
    {
        private readonly ILog m_log;

        public MonthReportController(ILog log) : base(log)
        {
            m_log = log;
        }

        public ActionResult Index()
        {
            // Seasons come from the service on every render, so the dropdown reflects the
            // service's current list.
            ViewBag.SeasonsList = ServiceClientFactory.CreateMonthReportServiceClient(HttpContext).Return(s => s.GetSeasons()).ToSelectListItemList();
            var model = new MonthReportModel();
            ViewBag.Title = Resources.MonthReportIndexView_Title;
            return View("Index", model);
        }

        [HttpPost]
        public ActionResult Index(MonthReportModel model)
        {
            // On invalid input no request is sent. The seasons list is reloaded and Error is set
            // to empty, so the view shows validation messages rather than the report failure text.
            if (!ModelState.IsValid)
            {
                ViewBag.SeasonsList = ServiceClientFactory.CreateMonthReportServiceClient(HttpContext).Return(s => s.GetSeasons()).ToSelectListItemList();
                ViewBag.Error = string.Empty;
                ViewBag.Title = Resources.MonthReportIndexView_Title;
                return View("Index", model);
            }

            var proxy = ServiceClientFactory.CreateMonthReportServiceClient(HttpContext);
            // Start's month (1–12) is shifted down by one to index the Month enum, so March (3) is
            // sent as Month value 2.
            var request = new CreatePersonalMonthReportPrintRequest
            {
                CreatePersonalMonthReportPrintParameter = new CreatePersonalMonthReportPrintParameter
                {
                    StartMonth = new YearMonth
                    {
                        Month = (Month)(model.Start.Date.Month - 1),
                        Year = model.Start.Date.Year
                    },
                    NumberOfMonths = model.NumberOfMonths
                }
            };
            var response = proxy.Return(s => s.CreatePersonalMonthReportPrint(request));
            var metaData = response.CreateFileResultMetaData;
            // The proxy created for the print call is reused to reload seasons. The localized
            // failure message goes in Error, and the user keeps the entered values.
            if (!metaData.OperationResult.Success)
            {
                ViewBag.SeasonsList = proxy.Return(s => s.GetSeasons()).ToSelectListItemList();
                ViewBag.Error = Resources.MonthReportController_Index_CreateRapportFailed;
                ViewBag.Title = Resources.MonthReportIndexView_Title;
                return View("Index", model);
            }
            // On success the service's byte stream is returned directly, with the content type and
            // download name taken from the service's metadata.
            return File(response.FileByteStream, metaData.FileMetaData.FileType, metaData.FileMetaData.FileName);
        }
    }
}
