/*
 * Two kinds; WholeBody is 0 and thus the default.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum Vibrations
    {
        WholeBody,

        HandArm
    }
}
