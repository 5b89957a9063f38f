/*
 * Groups the device's build, mainboard, marketing, platform and revision version strings.
 */
namespace DRATELIO.Data.TestDataLib.Device
{
    public class VersionInformation
    {
        public string JenkinsBuildNumber { get; set; }
        public string MainboardRevision { get; set; }
        
        public string MarketingVersion { get; set; }
        public string PlatformVersion { get; set; }
        public string SubversionRevision { get; set; }
    }
}
