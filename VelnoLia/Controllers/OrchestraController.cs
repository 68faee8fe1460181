/*
 * Serves the orchestra schedule screens. Each action opens a department schedule service client
 * for the current request and maps its results into views, partial views, JSON or a file download.
 * Index supplies the orchestra list and a default date range, and ShowDisposition renders the full
 * schedule grid. The AJAX actions then add or delete casts, look up roles and casts, and re-render
 * only the cells a change touched. The instrument and production-contract filter actions store
 * settings through the service that later schedule queries use.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Common.Logging;
using Jalbeno.Framework.Tools;
using Jalbeno.Framework.Web.MVC;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts;
using VelnoLia.Infrastructure;
using VelnoLia.Infrastructure.Authorization;
using VelnoLia.Models.Orchestra;
using VelnoLia.Properties;
using CastableRole = Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts.CastableRole;
using DepartmentScheduleData = Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts.DepartmentScheduleData;
using OperationResult = Jalbeno.WCF.Common.Contracts.DataContracts.OperationResult;

namespace VelnoLia.Controllers
{
    [AuthorizeJalbeno(JalbenoProduct.theaOrchesterWeb)]
    public class OrchestraController : LocalizedControllerBase
    {
        private readonly ILog m_log;

        public OrchestraController(ILog log) : base(log)
        {
            m_log = log;
        }

        public ActionResult Index()
        {
            // Each option posts the department's DepartmentId as its value and shows its Name.
            var availableOrchestras = new SelectList(ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext).Return(s => s.GetDepartmentsUserCanReadOrWrite()), "DepartmentId", "Name");
            // The default range runs from the Monday that GetLastWeekday finds for today to the
            // Sunday that GetNextWeekday finds.
            var parameters = new OrchestraDispoParameter
            {
                Start = ts_DateTime.GetLastWeekday(DateTime.Today, DayOfWeek.Monday),
                End = DateTime.Today.GetNextWeekday(DayOfWeek.Sunday)
            };
            ViewBag.Title = Resources.OrchestraIndexView_Title;
            ViewBag.Orchestras = availableOrchestras;
            return View(parameters);
        }

        [HttpPost]
        public ActionResult ShowDisposition(OrchestraDispoParameter dispoParameter)
        {
            var contractFilterEnabled = false;
            DepartmentScheduleData result = null;

            // The filter flag and the schedule come from one client inside a single Use, so the
            // outer locals are assigned in the lambda. If the lambda never runs, the view receives
            // a null model.
            ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext).Use(s =>
            {
                contractFilterEnabled = s.GetProductionContractFilterEnabled();
                result = s.GetScheduleData(
                    dispoParameter.OrchestraId, 
                    new Period { Start = dispoParameter.Start, End = dispoParameter.End });
            });
            
            ViewBag.IsProductionContractFilterEnabled = contractFilterEnabled;
            return View(result);
        }

        [HttpPost]
        public ActionResult GetUpdatedCellContent(int contractId, int activityId, int orchestraId, DateTime start, DateTime end)
        {
            // Only the one contract's data for the posted period is loaded. The cast cell, that
            // contract's formula cells and its instrument's sum cell are rendered from it, and the
            // page swaps them in.
            var scheduleData = ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext).Return(s => s.GetScheduleDataForContract(contractId, new Period { Start = start, End = end }));

            // First throws if the contract or the activity column is missing from the returned
            // data, so the action fails rather than rendering an empty cell.
            var contract = scheduleData.Contracts.First(c => c.ContractId == contractId);
            var dayColumn = scheduleData.DayColumns
                .SelectMany(dayColumnSet => dayColumnSet.Columns, (dayColumnSet, dayColumn) => new {dayColumnSet, dayColumn})
                .Where(c => c.dayColumn.Activity != null && c.dayColumn.Activity.ActivityId == activityId)
                .Select(c => c.dayColumn).First();

            CellData cellData;
            // On a miss, cellData stays null and the partial view is rendered with a null model.
            // The tuple key only matches if the column and contract objects equal those the
            // service used as keys.
            scheduleData.ScheduledData.TryGetValue(Tuple.Create(dayColumn, contract), out cellData);

            var htmlString = this.RenderPartialViewToString("_CastCellInnerContent", cellData);

            var formulaResults = new System.Collections.Generic.Dictionary<string, string>();

            foreach (var formula in scheduleData.Formulas)
            {
                // Formula results are keyed by contract and formula, so every formula in the
                // schedule gets a cell for this contract.
                var key = Tuple.Create(contract, formula);

                FormulaResult formulaResult;

                FormulaResultModel formulaResultModel;
                if (scheduleData.FormulaResults.TryGetValue(key, out formulaResult))
                {
                    formulaResultModel = new FormulaResultModel
                    {
                        Contract = contract,
                        Formula = formula,
                        Result = formulaResult
                    };
                }
                else
                {
                    formulaResultModel = new FormulaResultModel
                    {
                        Contract = contract,
                        Formula = formula,
                        Result = new FormulaResult
                        {
                            Value = string.Empty   // empty result to avoid .NET Error cause of null
                        }
                    };
                }

                // The key is the DOM id of the cell to replace, e.g. contract 12 and formula 3
                // give "fr-12-3". Add throws if two formulas share an Id.
                var htmlId = "fr-" + contract.ContractId + "-" + formula.Id;
                var htmlFormulaResult = this.RenderPartialViewToString("_FormulaResultCellInnerContent", formulaResultModel);
                formulaResults.Add(htmlId, htmlFormulaResult);
            }

            var needs = 0;
            // A missing activity and work-area pair leaves needs at 0, because TryGetValue writes
            // the default value on a miss.
            scheduleData.WorkAreaNeeds.TryGetValue(Tuple.Create(dayColumn.Activity.ActivityId, contract.WorkArea.WorkAreaId), out needs);
            var castSumCell = new CastSumCellModel
            {
                ActivityCellModel = new ActivityCellModel { ActivityOrPeriod = dayColumn },
                Contracts = scheduleData.Contracts,
                Instrument = contract.WorkArea,
                ScheduleData = scheduleData,
                Needs = needs
            };

            // The sum cell is identified by WorkAreaId, since it totals the contract's whole
            // instrument and not just the contract.
            var castSumHtml = new { Id = contract.WorkArea.WorkAreaId, Html = this.RenderPartialViewToString("_CastSumCellInnerContent", castSumCell) };

            return Json(new { CastCellHtml = htmlString, FormulaResults = formulaResults, CastSumCell = castSumHtml});
        }


        [HttpPost]
        public ActionResult AddCast(AddCastData data)
        {
            var client = ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext);
            // The service's CanAddCast check runs first, and its message goes back to the page
            // without adding. Note that CanAddCast takes contract before role, while AddCast takes
            // role before contract.
            var canAddCastResult = client.Return(s => s.CanAddCast(data.ActivityId, data.ContractId, data.RoleId));
            if (!canAddCastResult.Success)
            {
                return Json(new { Success = false, Message = canAddCastResult.Message });
            }
            client.Use(s => s.AddCast(data.ActivityId, data.RoleId, data.ContractId));
            return Json(new { Success = true });

        }

        [HttpPost]
        public ActionResult GetCastableRoles(GetCastableRolesData data)
        {
            // A zero id means nothing is selected yet, so an empty array is returned without
            // calling the service.
            if (data.ActivityId == 0 || data.ContractId == 0)
            {
                return Json(new CastableRole[0]);
            }
            var client = ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext);
            var result = client.Return(s => s.GetCastableRoles(data.ContractId, data.ActivityId));
            return Json(result);
        }

        [HttpPost]
        public ActionResult GetCast(GetCastData data)
        {
            var client = ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext);
            if (data.ActivityId == 0 || data.ContractId == 0)
            {
                return Json(new object[0]);
            }
            // Only CastId, RoleName and IsReadOnly are projected into the JSON the page reads.
            var result = client.Return(s => s.GetCast(data.ActivityId, data.ContractId))
                .Select(c => new { c.CastId, c.RoleName, c.IsReadOnly })
                .ToArray();
            return Json(result);
        }

        [HttpPost]
        public ActionResult DeleteCast(int castId, int contractId)
        {
            var client = ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext);
            // The deletion only runs if CanDeleteCast succeeds. Otherwise its message, serialized
            // as Message, is returned to the page.
            var canDeleteResult = client.Return(s => s.CanDeleteCast(castId, contractId));
            if (!canDeleteResult.Success)
            {
                return Json(new { Success = false, canDeleteResult.Message });
            }
            client.Use(s => s.DeleteCast(castId, contractId));
            return Json(new { Success = true });
        }

        public ActionResult InstrumentFilterContent(Department department)
        {
            var workAreaFilter = ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext).Return(s => s.GetWorkareaFilter(department.DepartmentId));
            // Ids are formatted with the invariant culture so the posted checkbox values bind back
            // into the int array of CheckedInstruments.
            var instruments = workAreaFilter.Select(i => new CheckBoxListInfo { Value = i.WorkAreaId.ToString(System.Globalization.CultureInfo.InvariantCulture), DisplayText = i.WorkAreaName, IsChecked = i.IsSelected }).ToList();
            // The orchestra and its checkbox list reach the partial through ViewData, while the
            // model itself starts empty.
            ViewData["orchestra"] = department;
            ViewData["instruments"] = instruments;
            var filterModel = new InstrumentFilterModel();
            return PartialView(filterModel);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult SaveInstrumentFilter(InstrumentFilterModel filterModel)
        {
            // The checked work-area ids replace the filter stored for the orchestra, which
            // GetWorkareaFilter then reports back as IsSelected.
            ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext)
                .Use(s => s.SaveWorkAreaFilter(filterModel.OrchestraId, filterModel.CheckedInstruments));
            
            return Json(new { Success = true });
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult SetProductionContractFilterEnabled(ProductionContractFilterModel filterModel)
        {
            ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext).Use(s => s.SetProductionContractFilterEnabled(filterModel.IsEnabled));

            return Json(new { Success = true });
        }

        /// <summary>
        /// This action has no HttpPost attribute, so a plain link can request the download.
        /// </summary>
        public ActionResult PrintCast(int department, DateTime start, DateTime end)
        {
            var client = ServiceClientFactory.CreateDepartmentScheduleServiceClient(HttpContext);
            var request =
                new Jalbeno.WCF.DepartmentScheduleService.Contracts.MessageContracts.PrintCastRequest
                {
                    PrintCastParameter =
                        new Jalbeno.WCF.DepartmentScheduleService.Contracts.DataContracts.PrintCastParameter
                        {
                            DepartmentId = department,
                            Start = start,
                            End = end
                        }
                };
            var response = client.Return(s => s.PrintCast(request));
            var result = response.CreateFileResultMetaData;
            // The service's byte stream is returned directly as the file, with the content type
            // and download name taken from its metadata.
            return File(response.FileByteStream, result.FileMetaData.FileType, result.FileMetaData.FileName);
        }
    }
}
