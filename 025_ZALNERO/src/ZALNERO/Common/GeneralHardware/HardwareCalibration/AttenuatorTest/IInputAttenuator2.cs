/*
 * An input attenuator channel with integer damping and its own list of supported inputs, plus an
 * optional 25 dB boost and VU-meter events.
 */
using ZALNERO.Common.GeneralHardware.Attributes;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.GeneralHardware.HardwareCalibration.AttenuatorTest
{
    public interface IInputAttenuator2
    {
        DirectInputTransducer Input { get; set; }

        DirectInputTransducer[] SupportedInputs { [RemoteConstant] get; }

        int Damping { get; set; }

        int MaximumDamping { get; }

        bool? Boost25dB { get; set; }

        event VuMeterDelegate VuMeterData;
    }
}
