/*
 * Read access to an audiometer's calibration: the calibration value of an output for a signal,
 * frequency and filter, the calibrated frequencies, the transducer type on an output, the hardware
 * output it is routed to, and the free-field angle of a speaker.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public interface ICalibrationReader
    {
        /// <summary>
        /// Throws NotCalibratedException for a combination that has no calibration.
        /// </summary>
        double GetCalibrationValue(OutputTransducer output, SignalType signalType, int frequency, FilterType filterType);

        /// <summary>
        /// The calibrated frequencies, or { 0 } for a calibrated signal without frequency.
        /// </summary>
        IEnumerable<int> GetFrequencies(OutputTransducer output, SignalType signalType, FilterType filterType);

        TransducerType GetTransducerType(OutputTransducer output);

        HardwareControl.Hardware.OutputTransducer GetOutputTransducer(OutputTransducer transducer);

        int GetFreeFieldAngle(OutputTransducer outputTransducer);
    }
}
