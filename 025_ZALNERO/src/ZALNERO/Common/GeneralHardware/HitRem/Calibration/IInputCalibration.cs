/*
 * Selects one of InputCount inputs and a level, exposes offset, gain and THD, and reports spectra,
 * distortion and VU-meter data. It shares its name with the HardwareCalibration interface, so a
 * file importing both namespaces must qualify it.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface IInputCalibration : IMeasurement
    {
        int InputCount { get; }

        int Input { get; set; }
        int InputVoltage { get; }
        int Level { get; set; }

        short Offset { get; set; }
        float Gain { get; set; }
        short Thd { get; set; }

        double FrequencyStep { get; }

        event FftMeasurementDelegate NewFftMeasurement;
        event NewDistorsionMeasurementDelegate NewMeasurement;
        event VuMeterDelegate VuMeterData;
    }
}
