/*
 * Three modes numbered 0 to 2; Predominant is the default.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum NoiseExposure
    {
        Predominant,

        Occasionally,

        Alternating
    }
}
