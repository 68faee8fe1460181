/*
 * Plain data holder carrying two version strings, WcfVersion and WebVersion.
 */
namespace VelnoLia.Models.Home
{
    public class AboutModel
    {
        public string WcfVersion { get; set; }
        public string WebVersion { get; set; }
    }
}
