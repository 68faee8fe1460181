/*
 * Reads a value from a name–value collection and falls back to a default when the key is missing.
 */
using System.Collections.Specialized;

namespace VelnoLia.Infrastructure.Authentication {
  public static class NameValueCollectionExtensions {
    public static string GetValue(this NameValueCollection collection, string key, string defaultValue) {
      string value = collection[key];
      // An empty string counts as missing, so "" also yields defaultValue.
      if (string.IsNullOrEmpty(value)) {
        return defaultValue;
      }

      return value;
    }
  }
}
