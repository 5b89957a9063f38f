/*
 * The signal source of one output channel. InputChannel is the input played for analog signals,
 * MasterChannel the channel copied for masked and duplicated signals. The warble settings are sent
 * by ApplyWarble.
 */
namespace ZALNERO.Common.HardwareControl.Hardware
{
    public interface ISignalControl
    {
        SignalType SignalType { get; set; }

        int Frequency { get; set; }

        IInput InputChannel { get; set; }

        int MasterChannel { get; set; }

        double WarbleFrequency { get; set; }

        double WarbleIntensity { get; set; }

        void ApplyWarble();
    }
}
