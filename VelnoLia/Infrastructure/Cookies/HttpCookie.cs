/*
 * Reads cookies from the current request and writes them to the current response. Every Set
 * overload ends in the one taking CookieOptions, which builds a System.Web.HttpCookie with path
 * "/" unless another is given. Remove both withdraws a cookie queued in the response and, if the
 * browser sent it, overwrites it with an expired one. CookieOptions.FromCookie turns an existing
 * cookie back into options, so it can be written again with the same settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace VelnoLia.Infrastructure.Cookies
{
    /// <summary>
    /// <see cref="ICookie"/> over the cookies of an <see cref="HttpContext"/>: reads the request's, writes the response's.
    /// </summary>
    public class HttpCookie : ICookie
    {
        private readonly HttpContext m_context;
        private readonly CookieManagerOptions m_options;

        public HttpCookie(HttpContext context, CookieManagerOptions options)
        {
            m_context = context;
            m_options = options;
        }

        /// <summary>
        /// A copy of the request's keys, so later changes to the cookie collections do not show in
        /// it.
        /// </summary>
        public ICollection<string> Keys => m_context.Request.Cookies.AllKeys.ToList();

        /// <summary>
        /// A cookie the request does not carry gives null.
        /// </summary>
        public string Get(string key) => m_context.Request.Cookies[key]?.Value;

        /// <summary>
        /// Days count from the server's local time. For example, 30 at noon today expires at noon
        /// thirty days on, while null gives a session cookie.
        /// </summary>
        public void Set(string key, string value, int? expireTimeInDays) =>
            Set(key, value, expireTimeInDays.HasValue ? DateTime.Now.AddDays(expireTimeInDays.Value) : (DateTime?) null);

        public void Set(string key, string value, DateTime? expireDateTime) =>
            Set(key, value, new CookieOptions { Expires = expireDateTime });

        public void Set(string key, string value, CookieOptions cookieOptions)
        {
            var cookie = new System.Web.HttpCookie(key, value)
            {
                Path = cookieOptions.Path ?? "/",
                Domain = cookieOptions.Domain,
                Secure = cookieOptions.Secure,
                HttpOnly = cookieOptions.HttpOnly
            };
            // Without Expires the browser keeps the cookie only for the session.
            if (cookieOptions.Expires.HasValue)
            {
                cookie.Expires = cookieOptions.Expires.Value;
            }

            // Set replaces a cookie of the same name already written to this response, rather than
            // adding a second one.
            m_context.Response.Cookies.Set(cookie);
        }

        /// <summary>
        /// Only the request is checked, not cookies written to the response during this request.
        /// </summary>
        public bool Contains(string key) => m_context.Request.Cookies[key] != null;

        /// <summary>Drops the cookie from the response and tells the browser to forget it.</summary>
        public void Remove(string key)
        {
            m_context.Response.Cookies.Remove(key);
            if (Contains(key))
            {
                // The browser deletes a cookie only when path and domain match. This empty,
                // expired cookie keeps the default path "/" and no domain.
                m_context.Response.Cookies.Add(new System.Web.HttpCookie(key, string.Empty) { Expires = DateTime.Now.AddDays(-1) });
            }
        }
    }

    public class CookieOptions
    {
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public DateTime? Expires { get; set; }

        /// <summary>
        /// System.Web.HttpCookie reports an unset expiry as DateTime.MinValue. That value maps to
        /// null, so writing the options back gives a session cookie again.
        /// </summary>
        public static CookieOptions FromCookie(System.Web.HttpCookie cookie) => new CookieOptions
        {
            Domain = cookie.Domain,
            Path = cookie.Path,
            Secure = cookie.Secure,
            HttpOnly = cookie.HttpOnly,
            Expires = cookie.Expires == DateTime.MinValue ? (DateTime?) null : cookie.Expires
        };
    }

    public class CookieManagerOptions
    {
    }
}
