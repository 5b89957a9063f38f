/*
 * Controls one output channel: its transducer, test signal, frequency, attenuator and calibration
 * levels, extended range, tone switch and pulse, and raises SoundChange events.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IOutputAttenuator
    {
        DirectOutputTransducer Output { get; set; }
        TestSignal Signal { get; set; }
        int Frequency { get; set; }
        double AttenuatorLevel { get; set; }
        double CalibrationLevel { get; set; }

        bool ExtentedRange { get; set; }
        bool ToneSwitch { get; set; }
        bool Pulse { get; set; }

        event SoundChangeDelegate SoundChange;
    }
}
