using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Http;
using Common.Logging;
using Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts;
using VelnoLia.Data;

namespace VelnoLia.Controllers.Api
{
    /// <summary>
    /// API-Controller für Operationen zum Abruf der Abteilungen.
    /// </summary>
    /// <seealso cref="LocalizedApiControllerBase" />
    [SuppressMessage("ReSharper", "RequiredBaseTypesIsNotAncestor")]
    public class DepartmentsController : LocalizedApiControllerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DepartmentsController"/> class.
        /// </summary>
        /// <param name="log">a logger instance.</param>
        public DepartmentsController(ILog log)
            : base(log)
        {
        }

        /// <summary>
        /// Wird verwendet, um alle Abteilungen abzurufen.
        /// </summary>
        /// <returns>Alle Abteilungen</returns>
        [HttpGet]
        public IHttpActionResult Get()
        {
            var departments = Infrastructure.ServiceClientFactory.CreateMasterDataServiceClient(this.User)
                .Return(s => s.GetDepartments())
                .Select(d => new Data.Department { Id = d.DepartmentId, Name = d.Name, ShortName = d.ShortName })
                .ToArray();

            return this.Ok(departments);
        }
    }
}
