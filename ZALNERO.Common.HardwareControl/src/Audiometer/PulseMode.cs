/*
 * How a channel's pulse generator switches the tone.
 */
namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public enum PulseMode
    {
        Off = 0,
        None = Off,
        On = 1,
        Continuous = 2,
        Mono = 3,
        Pulse = 4,
        Interrupted = 5,
        SingleOrMulti = 6,
        MultiPulse = 7,
        MultiPulseOn = 8,
    }
}
