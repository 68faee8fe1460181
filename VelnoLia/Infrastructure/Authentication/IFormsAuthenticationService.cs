using System.Web;
using System.Web.Security;
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;
using Jalbeno.WCF.AuthenticationService.Contracts.DataContracts;

namespace VelnoLia.Infrastructure.Authentication
{
    /// <summary>
    /// This interface is used to sign users in and out.
    /// </summary>
    public interface IFormsAuthenticationService
    {
        void SignIn(string userName, bool createPersistentCookie, HttpContextBase httpContextBase, string userData);
        void SignOut();
    }
}
