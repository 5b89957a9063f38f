/*
 * A VU meter that measures either an analog input or the wave file stream, as heard on an output.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using SignalType = ZALNERO.Common.HardwareControl.Hardware.SignalType;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IVuMeter
    {
        bool Active { get; set; }

        /// <summary>
        /// Measures the input; with an output, as heard there.
        /// </summary>
        void SetAnalogInput(IInput input, IOutput output = null);

        void SetWaveFileInput(SignalType signalType, IOutput output);

        event VuMeterDelegate VuMeterData;
    }
}
