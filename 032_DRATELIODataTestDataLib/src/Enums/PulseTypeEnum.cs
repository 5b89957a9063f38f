/*
 * Presentation types for Threshold.PresentationType, which is nullable, so a threshold may carry
 * none.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum PulseTypeEnum
    {
        Multi,
        Single,
        Continuous
    }
}
