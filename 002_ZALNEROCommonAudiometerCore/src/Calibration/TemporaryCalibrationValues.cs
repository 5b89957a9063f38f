/*
 * Exposes a master calibration set through the read-only ICalibrationReader interface, passing
 * every call straight to it. A value is read by first resolving its calibration element and then
 * reading that element's value. A NotCalibratedException from GetFrequencies becomes an empty
 * frequency list, so callers see an uncalibrated combination as having no frequencies instead of
 * an error.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    internal class TemporaryCalibrationValues : ICalibrationReader
    {
        private readonly ICalibrationValues master;

        internal TemporaryCalibrationValues(ICalibrationValues master)
        {
            this.master = master;
        }

        public double GetCalibrationValue(OutputTransducer output, SignalType signalType, int frequency,
            FilterType filterType)
        {
            var valuesEntry = master.GetCalibrationElement(output, signalType, frequency, filterType);
            return master.GetCalibrationValue(valuesEntry);
        }

        public IEnumerable<int> GetFrequencies(OutputTransducer output, SignalType signalType, FilterType filterType)
        {
            try
            {
                return master.GetFrequencies(output, signalType, filterType);
            }
            catch (NotCalibratedException)
            {
                // Only NotCalibratedException is caught; any other exception from the master still
                // propagates.
                return new int[0];
            }
        }

        public TransducerType GetTransducerType(OutputTransducer output)
        {
            return master.GetTransducerType(output);
        }

        public ZALNERO.Common.HardwareControl.Hardware.OutputTransducer GetOutputTransducer(OutputTransducer transducer)
        {
            return master.GetOutputTransducer(transducer);
        }

        public int GetFreeFieldAngle(OutputTransducer outputTransducer)
        {
            return master.GetFreeFieldAngle(outputTransducer);
        }
    }
}
