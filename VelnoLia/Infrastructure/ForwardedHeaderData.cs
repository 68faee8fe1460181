/*
 * Carries the host, protocol and port taken from forwarding headers; any of them may be null.
 */
using Jalbeno.Framework.Annotations;

namespace VelnoLia.Infrastructure {
  public class ForwardedHeaderData {
    [CanBeNull]
    public string ForwardedHost { get; set; }
    [CanBeNull]
    public string ForwardedProtocol { get; set; }
    [CanBeNull]
    public string ForwardedPort { get; set; }

    /// <summary>
    /// True only when all three values are null or empty; a single non-empty value makes it false.
    /// </summary>
    public bool IsEmpty {
      get {
        return string.IsNullOrEmpty(ForwardedHost) && string.IsNullOrEmpty(ForwardedProtocol) && string.IsNullOrEmpty(ForwardedPort);
      }
    }
  }
}
