/*
 * Calibration measurement for one output, signal and frequency. CalibrationValue is read and
 * written alongside read-only minimum and maximum bounds, and UpdateConfiguration carries values
 * over.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS.Calibration
{
    public interface ITransducerCalibration : IMeasurement
    {
        OutputTransducer Output { get; set; }
        SignalType Signal { get; set; }
        int Frequency { get; set; }
        double CalibrationLevel { get; set; }

        /// <summary>
        /// Writes old values to new values.
        /// </summary>
        void UpdateConfiguration();

        double CalibrationValue { get; set; }

        double MinCalibrationValue { get; }

        double MaxCalibrationValue { get; }
    }
}
