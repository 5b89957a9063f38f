/*
 * Coupler calibration between reference and measuring transducers fed by an output transducer,
 * holding a settable curve over the listed frequencies and reporting levels per frequency.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface ICouplerCalibration : IMeasurement
    {
        double InputLevel { get; }
        OutputTransducer OutputTransducer { get; set; }
        InputTransducer RefenceTransducer { get; set; }
        InputTransducer MeasuringTransducer { get; set; }

        double[] CalibrationCurve { get; set; }

        IEnumerable<int> Frequencies { get; }
        event FrequencyMeasurementDelegate NewMeasurement;
    }
}
