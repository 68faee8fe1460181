/*
 * Reads the X-Forwarded-Host, X-Forwarded-Proto and X-Forwarded-Port headers of a request into a
 * ForwardedHeaderData.
 */
using System.Web;
using Jalbeno.Framework.Annotations;

namespace VelnoLia.Infrastructure
{
    public static class HttpRequestBaseExtensions
    {
        [NotNull]
        public static ForwardedHeaderData GetForwardedHeaderData([NotNull] this HttpRequestBase request)
        {
            // Each field is null when its header is absent, but the returned object itself is
            // never null.
            return new ForwardedHeaderData
            {
                ForwardedHost = request.Headers.Get("X-Forwarded-Host"),
                ForwardedProtocol = request.Headers.Get("X-Forwarded-Proto"),
                ForwardedPort = request.Headers.Get("X-Forwarded-Port")
            };
        }
    }
}
