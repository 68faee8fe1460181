// Stand-in for the data services: who is calling, from the token header that the web application's clients add.
using System.Security.Claims;
using System.ServiceModel;
using Jalbeno.Framework.Authentication;
using Jalbeno.Framework.ServiceProxy;
using Jalbeno.WCF.Common.Contracts.DataContracts;

namespace DataService
{
    public static class Caller
    {
        /// <summary>The signed-in user of the current call; faults when the call has no valid token.</summary>
        public static ClaimsPrincipal User()
        {
            var token = HeaderEndpointBehavior.Read(JwtHeaderEndpointBehavior.HeaderName);
            try
            {
                var options = new JalbenoDataServiceOptions(null);
                return new JalbenoDataServiceTokenValidator(options).ValidateToken(token);
            }
            catch (System.Exception)
            {
                throw Fault("No valid security token.");
            }
        }

        /// <summary>The user name of the current call's signed-in user.</summary>
        public static string UserName() => User().Identity.Name;

        public static FaultException<ServiceException> Fault(string message) =>
            new FaultException<ServiceException>(new ServiceException { Message = message }, message);
    }
}
