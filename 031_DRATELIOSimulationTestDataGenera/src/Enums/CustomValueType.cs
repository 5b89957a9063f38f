/*
 * Kinds of custom values, with None as the zero default.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Enums
{
    public enum CustomValueType
    {
        None,
        Level1,
        Level2,
        AveragingTime,
        MinFreqForPass,
        PassSnr
    }
}
