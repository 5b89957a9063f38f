/*
 * Two values; MediumToHigh is 0 and so the default.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum NoiseFrequency
    {
        MediumToHigh,

        ClearlyLow
    }
}
