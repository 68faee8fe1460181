using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Http;
using Common.Logging;
using Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts;
using VelnoLia.Data;

namespace VelnoLia.Controllers.Api
{
    /// <summary>
    /// API-Controller für Operationen zum Abruf der Eigenschaftstypen.
    /// </summary>
    /// <seealso cref="LocalizedApiControllerBase" />
    [SuppressMessage("ReSharper", "RequiredBaseTypesIsNotAncestor")]
    public class PersonTraitTypesController : LocalizedApiControllerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersonTraitTypesController"/> class.
        /// </summary>
        /// <param name="log">a logger instance.</param>
        public PersonTraitTypesController(ILog log)
            : base(log)
        {
        }

        /// <summary>
        /// Wird verwendet, um alle Eigenschaftstypen abzurufen.
        /// </summary>
        /// <returns>Alle Eigenschaftstypen</returns>
        [HttpGet]
        public IHttpActionResult Get()
        {
            var types = Infrastructure.ServiceClientFactory.CreateMasterDataServiceClient(this.User)
                .Return(s => s.GetPersonTraitTypes())
                .Select(d => new PersonTraitType { Id = d.Id, Name = d.Name, DataType = (PersonTraitDataType) d.DataType })
                .ToArray();

            return this.Ok(types);
        }
    }
}
