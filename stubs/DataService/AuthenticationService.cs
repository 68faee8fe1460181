// Stand-in for the sign-in service: a small user list it seeds itself, and JWTs signed with the stand-in key.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using Jalbeno.Framework.Authentication;
using Jalbeno.WCF.AuthenticationService.Contracts.DataContracts;
using Jalbeno.WCF.AuthenticationService.Contracts.ServiceContracts;
using Microsoft.IdentityModel.Tokens;

namespace DataService
{
    public class AuthenticationService : IAuthenticationService
    {
        private class User
        {
            public int Id;
            public string Password;
            public string[] Roles;
        }

        /// <summary>The products, by the names the web application asks for, and the contact API's role.</summary>
        public static readonly string[] AllRoles =
        {
            "thea.dispo", "thea.perso", "thea.chor", "thea.export", "thea.contract", "thea.budget", "thea.kontakt",
            "thea.ballett", "thea.orchester", "thea.works", "thea.transfer", "thea.productionchart", "thea.library",
            "thea.dispo-web", "thea.orchester-web", "thea.order", "thea.travel", "thea.perso-web", "thea.contact-web",
            "thea.statisterie", "thea.staff", "thea.costume", "velmetra.contact-web"
        };

        private static readonly Dictionary<string, User> Users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase)
        {
            ["admin"] = new User { Id = 1, Password = "admin-pass", Roles = AllRoles },
            ["perso"] = new User { Id = 2, Password = "perso-pass", Roles = new[] { "thea.perso-web" } }
        };

        public JsonWebToken Authenticate(string userName, string password)
        {
            if (!ValidateUser(userName, password))
            {
                throw Caller.Fault("The user name or password is incorrect.");
            }

            var claims = new List<Claim> { new Claim(ClaimTypes.Name, userName) };
            claims.AddRange(Users[userName].Roles.Select(r => new Claim(ClaimTypes.Role, r)));
            var token = new JwtSecurityToken(
                JalbenoDataServiceOptions.Issuer,
                JalbenoDataServiceOptions.Audience,
                claims,
                DateTime.UtcNow,
                DateTime.UtcNow.AddHours(8),
                new SigningCredentials(JalbenoDataServiceOptions.SigningKey, SecurityAlgorithms.HmacSha256));
            return new JsonWebToken { AccessToken = new JwtSecurityTokenHandler().WriteToken(token) };
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            lock (Users)
            {
                if (!ValidateUser(userName, oldPassword) || string.IsNullOrEmpty(newPassword))
                {
                    return false;
                }

                Users[userName].Password = newPassword;
                return true;
            }
        }

        public bool ValidateUser(string userName, string password)
        {
            lock (Users)
            {
                return userName != null && Users.TryGetValue(userName, out var user) && user.Password == password;
            }
        }

        public CreateUserStatus CreateUser(string userName, string password, string email)
        {
            lock (Users)
            {
                if (string.IsNullOrEmpty(userName)) return CreateUserStatus.InvalidUserName;
                if (string.IsNullOrEmpty(password)) return CreateUserStatus.InvalidPassword;
                if (Users.ContainsKey(userName)) return CreateUserStatus.DuplicateUserName;
                Users[userName] = new User { Id = Users.Values.Max(u => u.Id) + 1, Password = password, Roles = new string[0] };
                return CreateUserStatus.Success;
            }
        }

        public int GetUserId(string userName)
        {
            lock (Users)
            {
                return userName != null && Users.TryGetValue(userName, out var user) ? user.Id : 0;
            }
        }
    }
}
