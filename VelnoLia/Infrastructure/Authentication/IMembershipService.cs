using System.Web;
using System.Web.Security;
using Jalbeno.Framework.Annotations;
using Jalbeno.WCF.AuthenticationService.Contracts.DataContracts;

namespace VelnoLia.Infrastructure.Authentication
{
    /// <summary>
    /// This interface is used by the UserController to manage users in the database.   
    /// </summary>
    /// <remarks>
    /// This is not yet a full-blown Membership Provider, but sufficient for this website. 
    /// </remarks>
    public interface IMembershipService
    {
        int MinPasswordLength { get; }

        bool ValidateUser(string userName, string password);
        MembershipCreateStatus CreateUser(string userName, string password, string email);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
        int GetUserId(string userName);

        [CanBeNull]
        JsonWebToken Authenticate(string username, string password);
    }
}
