using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Http;
using Common.Logging;
using Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts;
using VelnoLia.Data;

namespace VelnoLia.Controllers.Api
{
    /// <summary>
    /// API-Controller für Operationen zum Abruf der Inhabergruppen.
    /// </summary>
    /// <seealso cref="LocalizedApiControllerBase" />
    [SuppressMessage("ReSharper", "RequiredBaseTypesIsNotAncestor")]
    public class OwnerGroupsController : LocalizedApiControllerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OwnerGroupsController"/> class.
        /// </summary>
        /// <param name="log">a logger instance.</param>
        public OwnerGroupsController(ILog log)
            : base(log)
        {
        }

        /// <summary>
        /// Wird verwendet, um alle Inhabergruppendaten abzurufen.
        /// </summary>
        /// <returns>Daten aller Inhabergruppen</returns>
        [HttpGet]
        public IHttpActionResult Get()
        {
            var ownerGroups = Infrastructure.ServiceClientFactory.CreateMasterDataServiceClient(this.User)
                .Return(s => s.GetOwnerGroups())
                .Select(o => new OwnerGroup { Id = o.Id, Name = o.Name })
                .ToArray();

            return this.Ok(ownerGroups);
        }
    }
}
