/*
 * Handles forms sign-in, sign-out and password change for the MVC site. Sign-in first calls
 * MembershipService.Authenticate to obtain a JSON web token, then checks its access token with a
 * validator built from the DataServiceOptions setting. Only after both steps succeed does it issue
 * the forms sign-in carrying that access token. The forms and membership services are created in
 * Initialize, which must run before any action uses them. Password changes use the logon name
 * taken from the current claims principal.
 */
using System;
using System.Security.Claims;
using System.ServiceModel;
using System.Web.Mvc;
using System.Web.Security;
using Common.Logging;
using Newtonsoft.Json;
using Jalbeno.Framework.Authentication;
using Jalbeno.WCF.AttachmentService.Contracts.DataContracts;
using Jalbeno.WCF.AttachmentService.Contracts.ServiceContracts;
using Jalbeno.WCF.AuthenticationService.Contracts.DataContracts;
using Jalbeno.WCF.AuthenticationService.Contracts.ServiceContracts;
using Jalbeno.WCF.Common.Contracts.DataContracts;
using VelnoLia.Infrastructure;
using VelnoLia.Infrastructure.Authentication;
using VelnoLia.Infrastructure.Authorization;
using VelnoLia.Models.Account;

namespace VelnoLia.Controllers
{
    public class AccountController : LocalizedControllerBase
    {
        private readonly ILog m_log;

        public AccountController(ILog log) : base(log)
        {
            m_log = log;
        }

        private IFormsAuthenticationService FormsService { get; set; }
        private IMembershipService MembershipService { get; set; }

        /// <summary>
        /// Both services are created here, before base initialization, because every action reads
        /// them and nothing else in the class assigns them.
        /// </summary>
        protected override void Initialize(System.Web.Routing.RequestContext requestContext)
        {
            if (FormsService == null) { FormsService = new FormsAuthenticationService(); }
            if (MembershipService == null) { MembershipService = new AccountMembershipService(); }

            base.Initialize(requestContext);
        }

        /// <summary>
        /// MVC matches action names without regard to case, so this GET action and the POST LogOn
        /// below share one route. The HttpPost attribute decides which one runs.
        /// </summary>
        public ActionResult Logon()
        {
            ViewBag.Title = Properties.Resources.LogonView_Title;

            return View();
        }

        public ActionResult LogOff()
        {
            FormsService.SignOut();

            return RedirectToAction("Index", "Home");
        }

        [HttpPost]
        public ActionResult LogOn(LogOnModel model, string returnUrl)
        {
            if (!ModelState.IsValid)
                return View(model);

            JsonWebToken jwt;
            // A FaultException<ServiceException> puts the service's own message into the form,
            // while any other exception shows a generic localized message. Both cases redisplay
            // the form with the entered model.
            try
            {
                jwt = MembershipService.Authenticate(model.UserName, model.Password);
            }
            catch (FaultException<ServiceException> ex)
            {
                m_log.Error(m => m("Authentication failed.", ex));
                ModelState.AddModelError(string.Empty, ex.Detail.Message);
                return View(model);
            }
            catch (Exception ex)
            {
                m_log.Error(m => m("Authentication failed.", ex));
                ModelState.AddModelError(string.Empty, Properties.Resources.AccountController_LogOn_AuthenticationFailed);
                return View(model);
            }

            // Any exception thrown while validating the access token counts as an invalid token,
            // so the user is not signed in.
            try
            {
                var tokenValidator = new JalbenoDataServiceTokenValidator(
                    new JalbenoDataServiceOptions(Properties.Settings.Default.DataServiceOptions));
                tokenValidator.ValidateToken(jwt.AccessToken);
            }
            catch (Exception)
            {
                ModelState.AddModelError(string.Empty, Properties.Resources.AccountController_LogOn_InvalidSecurityToken);
                m_log.Error(m => m("Invalid security token."));
                return View(model);
            }

            FormsService.SignIn(model.UserName, false, HttpContext, jwt.AccessToken);

            // Only a local return URL is followed. A null, empty or absolute URL to another host
            // falls back to Home/Index.
            if (Url.IsLocalUrl(returnUrl))
            {
                return Redirect(returnUrl);
            }

            return RedirectToAction("Index", "Home");
        }

        [AuthorizeJalbeno]
        public ActionResult ChangePassword()
        {
            ViewBag.Title = Properties.Resources.ChangePasswordView_Title;
            return View();
        }

        [AuthorizeJalbeno]
        [HttpPost]
        public ActionResult ChangePassword(ChangePasswordModel model)
        {
            if (ModelState.IsValid)
            {
                // ChangePassword will throw an exception rather
                // than return false in certain failure scenarios.
                bool changePasswordSucceeded;
                // Any exception from ChangePassword is logged and treated the same as a false
                // result, so both show the same failure message on the redisplayed form.
                try
                {
                    changePasswordSucceeded =
                        MembershipService.ChangePassword(((ClaimsPrincipal)User).GetUserLogonName(), model.OldPassword, model.NewPassword);
                }
                catch (Exception ex)
                {
                    m_log.Error(m => m("Change password failed."), ex);
                    changePasswordSucceeded = false;
                }

                if (changePasswordSucceeded)
                    return RedirectToAction("ChangePasswordSuccess");

                ModelState.AddModelError(string.Empty,
                    Properties.Resources.AccountController_ChangePasswordFailed);
            }

            // If we got this far, something failed, redisplay form
            ViewBag.Title = Properties.Resources.ChangePasswordView_Title;
            return View(model);
        }

        public ActionResult ChangePasswordSuccess()
        {
            return View();
        }
    }
}
