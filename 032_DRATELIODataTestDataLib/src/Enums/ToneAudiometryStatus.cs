/*
 * Response states stored in Threshold.Status; Undefined is the default 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum ToneAudiometryStatus
    {
        Undefined,
        NotHeard,
        Heard
    };
}
