/*
 * Sets a sound level as a double and triggers a sound chosen by index.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface ITouchSound
    {
        double Level {get; set; }
        void TriggerSound(int index);
    }
}
