/*
 * Values rise 0 to 4 from VeryLow to VeryHigh, so comparisons follow that order.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum NoiseExposureLevel
    {
        VeryLow,

        Low,

        Medium,

        High,

        VeryHigh
    }
}
