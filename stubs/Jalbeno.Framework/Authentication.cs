// Stand-in for the maker's framework library (Jalbeno.Framework.Authentication): JWT options, validation and the token header.
// The issuer and signing key are this stand-in's own and are shared with the stand-in data service in stubs/DataService.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Jalbeno.Framework.ServiceProxy;
using Microsoft.IdentityModel.Tokens;

namespace Jalbeno.Framework.Authentication
{
    /// <summary>The setting's XML form of the options.</summary>
    public class JalbenoDataServiceOptionsConfiguration
    {
        public bool ValidateAudience { get; set; }
        public bool ValidateIssuer { get; set; }
        public bool ValidateLifetime { get; set; }
        public bool ForwardUserCredentials { get; set; }
    }

    public class JalbenoDataServiceOptions
    {
        public const string Issuer = "urn:jalbeno-data-service";
        public const string Audience = "urn:jalbeno-web";
        public static readonly SymmetricSecurityKey SigningKey =
            new SymmetricSecurityKey(Encoding.UTF8.GetBytes("stand-in data service signing key, not a secret"));

        public JalbenoDataServiceOptions(JalbenoDataServiceOptionsConfiguration configuration)
        {
            Configuration = configuration ?? new JalbenoDataServiceOptionsConfiguration { ValidateIssuer = true, ValidateLifetime = true, ForwardUserCredentials = true };
        }

        public JalbenoDataServiceOptionsConfiguration Configuration { get; }
    }

    public class JalbenoDataServiceTokenValidator
    {
        private readonly JalbenoDataServiceOptions m_options;

        public JalbenoDataServiceTokenValidator(JalbenoDataServiceOptions options)
        {
            m_options = options;
        }

        /// <summary>Checks the signature, and issuer, audience and lifetime as the options say; throws on a bad token.
        /// The principal's identity keeps the token as its bootstrap context.</summary>
        public ClaimsPrincipal ValidateToken(string token)
        {
            var parameters = new TokenValidationParameters
            {
                IssuerSigningKey = JalbenoDataServiceOptions.SigningKey,
                ValidateIssuerSigningKey = true,
                RequireSignedTokens = true,
                ValidIssuer = JalbenoDataServiceOptions.Issuer,
                ValidAudience = JalbenoDataServiceOptions.Audience,
                ValidateIssuer = m_options.Configuration.ValidateIssuer,
                ValidateAudience = m_options.Configuration.ValidateAudience,
                ValidateLifetime = m_options.Configuration.ValidateLifetime,
                ClockSkew = TimeSpan.Zero,
                SaveSigninToken = true
            };
            return new JwtSecurityTokenHandler().ValidateToken(token, parameters, out _);
        }

        public static void ThrowJwtException(string message)
        {
            throw new SecurityTokenValidationException(message);
        }
    }

    /// <summary>Puts the user's token on every outgoing message, when the options forward user credentials.</summary>
    public class JwtHeaderEndpointBehavior : HeaderEndpointBehavior
    {
        public const string HeaderName = "JwtToken";

        public JwtHeaderEndpointBehavior(JalbenoDataServiceOptions options, string token)
            : base(HeaderName, options.Configuration.ForwardUserCredentials ? token : null) { }
    }
}
