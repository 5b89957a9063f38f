/*
 * Enumerates controller view kinds: None, AudiometerBar and AudiometerCockpit.
 */
namespace DRATELIO.GeneralViewLib.Enums
{
    public enum ControllerViewType
    {
        None,
        AudiometerBar,
        AudiometerCockpit
    }
}
