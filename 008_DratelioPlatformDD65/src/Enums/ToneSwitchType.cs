/*
 * Tone switching modes: continuous, pulsed or reverse pulsed; Continuous is zero.
 */
namespace Dratelio.Platform.DD65.Enums
{
    public enum ToneSwitchType
    {
        Continuous = 0,
        Pulse,
        ReversePulse
    }
}
