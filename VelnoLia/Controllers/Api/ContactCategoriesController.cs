using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Http;
using Common.Logging;
using Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts;
using VelnoLia.Data;

namespace VelnoLia.Controllers.Api
{
    /// <summary>
    /// API-Controller für Operationen zum Abruf der Kontaktkategorien.
    /// </summary>
    /// <seealso cref="LocalizedApiControllerBase" />
    [SuppressMessage("ReSharper", "RequiredBaseTypesIsNotAncestor")]
    public class ContactCategoriesController : LocalizedApiControllerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactCategoriesController"/> class.
        /// </summary>
        /// <param name="log">a logger instance.</param>
        public ContactCategoriesController(ILog log)
            : base(log)
        {
        }

        /// <summary>
        /// Wird verwendet, um alle Kontaktkategorien abzurufen.
        /// </summary>
        /// <returns>Alle Kontaktkategorien</returns>
        [HttpGet]
        public IHttpActionResult Get()
        {
            var categories = Infrastructure.ServiceClientFactory.CreateMasterDataServiceClient(this.User)
                      .Return(s => s.GetContactCategories())
                      .Select(c => new ContactCategory { Id = c.ContactCategoryId, Name = c.Name, ShortName = c.ShortName })
                      .ToArray();

            return this.Ok(categories);
        }
    }
}
