/*
 * One output channel: the transducer it drives, its signal, and the two attenuations in dB (the
 * calibration level and the attenuator level below the maximum).
 */
namespace ZALNERO.Common.HardwareControl.Hardware
{
    public interface IOutput
    {
        OutputTransducer Output { get; set; }

        ISignalControl Signal { get; }

        double AttenuatorLevel { get; set; }

        double CalibrationLevel { get; set; }

        bool ExtentedRange { get; set; }
    }
}
