/*
 * One audiometer channel of the device, addressed by the same index as its output.
 */
namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IAudiometerChannel
    {
        IToneSwitch ToneSwitch { get; }

        IPulse Pulse { get; }

        IFilter Filter { get; }
    }
}
