/*
 * Methods used for finding thresholds, stored in Tone.ThresholdMethod; None is the default 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    /// <summary>
    ///   Enumaration for Thresholdmethods.
    /// </summary>
    public enum ThresholdMethodEnum
    {
        None,
        Manual,
        HughsonWestlake
    }
}
