/*
 * Holds two license flags; Null is one shared instance, so a change to it is seen wherever it is
 * used.
 */
namespace DRATELIO.Common.TestData.Device
{
    public class LicenseInformation
    {
        public static LicenseInformation Null { get; } = new LicenseInformation();
        public bool IsBcLicensed { get; set; }
        public bool IsLaermLicensed { get; set; }
    }
}
