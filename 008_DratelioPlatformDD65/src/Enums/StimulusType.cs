/*
 * Stimulus kinds with explicit values; Undefined is minus one.
 */
namespace Dratelio.Platform.DD65.Enums
{
    public enum StimulusType
    {
        Undefined = -1,
        NoOutput = 0,
        PureTone = 1,
        WarbleTone = 2
    }
}
