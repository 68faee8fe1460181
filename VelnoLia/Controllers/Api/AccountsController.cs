using Common.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Web.Http;
using Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts;
using VelnoLia.Data;
using VelnoLia.Models.Account;
using Jalbeno.Framework.ServiceProxy;
using Jalbeno.WCF.AuthenticationService.Contracts.ServiceContracts;
using Jalbeno.WCF.AuthenticationService.Contracts.DataContracts;

namespace VelnoLia.Controllers.Api
{
    /// <summary>
    /// API-Controller für die Anmeldung von Benutzern.
    /// </summary>
    /// <seealso cref="LocalizedApiControllerBase" />
    [SuppressMessage("ReSharper", "RequiredBaseTypesIsNotAncestor")]
    public class AccountsController : LocalizedApiControllerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountsController"/> class.
        /// </summary>
        /// <param name="log">a logger instance.</param>
        public AccountsController(ILog log)
            : base(log)
        {
        }


        /// <summary>
        /// Authenticates a user via agiven username and password combination
        /// </summary>
        [HttpPost]
        public IHttpActionResult Authenticate(LogOnModel logOnModel)
        {
            var client = Infrastructure.ServiceClientFactory.CreateAuthenticationServiceClient();

            try
            {
                var result = client.Return(s => s.Authenticate(logOnModel.UserName, logOnModel.Password));
                return Ok(result);
            } catch
            {
                return BadRequest();
            }
        }
    }
}
