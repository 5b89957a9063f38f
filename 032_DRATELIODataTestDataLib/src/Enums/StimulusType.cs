/*
 * Stimulus kinds; None comes first and is therefore the default value 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum StimulusType
    {
        None,
        PureTone,
        BB,
        LP,
        HP,
        WB
    }
}
