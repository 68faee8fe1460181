using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Jalbeno.Framework.Annotations;

namespace VelnoLia.Infrastructure {
  public static class Locale {
    internal const string CultureSegmentName = "culture";
    private static readonly Regex RemoveCultureSegmentRegex;

    //
    // Current Culture could be set in Web.config like this
    //  <system.web>
    //    <globalization culture="auto:de-DE" uiCulture="auto:de-DE"/>
    //  </system.web>
    //
    // Languages must be 2 Chars or 3 chars long!!!

    static Locale() {
      // Removes a leading "/ll-CC" or "/lll-CC" segment, supported or not. For example,
      // "/de-DE/Home/Index" becomes "/Home/Index".
      RemoveCultureSegmentRegex = new Regex("^/[a-zA-Z]{2,3}\\-[a-zA-Z]{2}(?=[/?]|$)", RegexOptions.Compiled);

      SystemDefaultCultureName = "de-DE";

      // This order is the order in which MapLocalizedRoute registers culture routes. Each name
      // must be a specific culture, or CultureConfig throws.
      SupportedCultures = new[] {
        new CultureConfig("de-DE"),
        new CultureConfig("en-US", true),
        new CultureConfig("en-GB", false), // just demo to support two en locales
        new CultureConfig("cs-CZ"),
        new CultureConfig("nl-NL"),
        new CultureConfig("fi-FI"),
        new CultureConfig("fr-FR")
      };
    }

    public static string SystemDefaultCultureName { get; set; }

    /// <summary>
    /// This is the default culture of the current user.
    /// It is set at application start from the DefaultCulture setting.
    /// </summary>
    public static string DefaultCultureName { get; set; }

    public static CultureConfig[] SupportedCultures { get; }

    ///<summary>
    /// Strip culture segment from rawUrl.
    ///</summary>
    ///<param name="rawUrl"></param>
    ///<returns></returns>
    public static string StripCultureFromRawUrl(string rawUrl) {
      return RemoveCultureSegmentRegex.Replace(rawUrl, string.Empty);
    }

    public static bool IsCultureSupported([CanBeNull] string cultureName) {
      if (string.IsNullOrEmpty(cultureName)) {
        return false;
      }

      // The comparison ignores case, so "de-de" matches "de-DE".
      return SupportedCultures.Any(c => string.Equals(c.CultureName, cultureName, StringComparison.OrdinalIgnoreCase));
    }
  }

  public class CultureConfig {
    /// <summary>
    /// NativeName comes from the parent language, e.g. "Deutsch" for de-DE. The jQuery name is "de"
    /// and the Globalize name is the full "de-DE".
    /// </summary>
    public CultureConfig(string cultureName) {
      // Unknown names throw CultureNotFoundException.
      CultureInfo cultureInfo = CultureInfo.GetCultureInfo(cultureName);
      if (cultureInfo.IsNeutralCulture) {
        throw new ArgumentException("NeutralCulture is not supported", "cultureName");
      }

      CultureName = cultureName;
      NativeName = cultureInfo.Parent.NativeName;
      GlobalizeCultureName = cultureName;
      JQueryCultureName = cultureInfo.Parent.TwoLetterISOLanguageName;
    }

    /// <summary>
    /// NativeName comes from the specific culture. With true, en-US gives "en" for both Globalize
    /// and jQuery. With false, en-GB keeps "en-GB".
    /// </summary>
    public CultureConfig(string cultureName, bool isDefaultLanguage) {
      CultureInfo cultureInfo = CultureInfo.GetCultureInfo(cultureName);
      if (cultureInfo.IsNeutralCulture) {
        throw new ArgumentException("NeutralCulture is not supported", "cultureName");
      }

      CultureName = cultureName;
      NativeName = cultureInfo.NativeName;
      GlobalizeCultureName = isDefaultLanguage ? cultureInfo.Parent.TwoLetterISOLanguageName : cultureName;
      JQueryCultureName = isDefaultLanguage ? cultureInfo.Parent.TwoLetterISOLanguageName : cultureName;
    }

    public string CultureName { get; }

    public string NativeName { get; }

    public string JQueryCultureName { get; }

    public string GlobalizeCultureName { get; set; }
  }
}
