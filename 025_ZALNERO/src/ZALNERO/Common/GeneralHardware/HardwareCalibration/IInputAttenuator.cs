/*
 * Controls one input channel: the transducer that feeds it, its damping up to MaximumDamping,
 * whether it takes part in the FFT, an optional 25 dB boost, and VU-meter events.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IInputAttenuator
    {
        DirectInputTransducer Input { get; set; }

        double Damping { get; set; }

        double MaximumDamping { get; }

        bool MeasureFft { get; set; }

        bool? Boost25dB { get; set; }

        event VuMeterDelegate VuMeterData;
    }
}
