/*
 * Carries out membership operations by creating a new AuthenticationService client through
 * ServiceClientFactory for each call and passing that single service call through Return. The
 * results come back as the service gives them. The one exception is CreateUser, whose status is
 * cast into the ASP.NET MembershipCreateStatus.
 */
using System.Web;
using System.Web.Security;
using Jalbeno.WCF.AuthenticationService.Contracts.DataContracts;

namespace VelnoLia.Infrastructure.Authentication
{
    /// <summary>
    /// Manages users through the data service's AuthenticationService.
    /// </summary>
    public class AccountMembershipService : IMembershipService
    {
        /// <summary>
        /// A fixed value set here, not asked of the service.
        /// </summary>
        public int MinPasswordLength => 6;

        public bool ValidateUser(string userName, string password)
        {
            return ServiceClientFactory.CreateAuthenticationServiceClient().Return(s => s.ValidateUser(userName, password));
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email)
        {
            // The cast maps by number, so the service's status values must stay equal to those of
            // MembershipCreateStatus.
            return (MembershipCreateStatus) ServiceClientFactory.CreateAuthenticationServiceClient().Return(s => s.CreateUser(userName, password, email));
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            // Only this call hands the current request to the factory. HttpContext.Current must
            // therefore be set, because HttpContextWrapper throws on null, so it has to run on a
            // request thread.
            return ServiceClientFactory.CreateAuthenticationServiceClient(new HttpContextWrapper(HttpContext.Current))
                .Return(s => s.ChangePassword(userName, oldPassword, newPassword));
        }

        public int GetUserId(string userName)
        {
            return ServiceClientFactory.CreateAuthenticationServiceClient().Return(s => s.GetUserId(userName));
        }

        public JsonWebToken Authenticate(string username, string password)
        {
            return ServiceClientFactory.CreateAuthenticationServiceClient().Return(s => s.Authenticate(username, password));
        }
    }
}
