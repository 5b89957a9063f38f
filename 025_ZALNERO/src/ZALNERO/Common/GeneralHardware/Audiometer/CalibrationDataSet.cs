/*
 * Names one calibration entry: output, signal and filter, and for a set expanded per calibrated
 * frequency also the frequency.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    public class CalibrationDataSet
    {
        public CalibrationDataSet()
        {
        }

        public CalibrationDataSet(OutputTransducer outputTransducer, SignalType signalType, FilterType filterType, int frequency = 0)
        {
            OutputTransducer = outputTransducer;
            SignalType = signalType;
            FilterType = filterType;
            Frequency = frequency;
        }

        public OutputTransducer OutputTransducer { get; set; }

        public SignalType SignalType { get; set; }

        public FilterType FilterType { get; set; }

        public int Frequency { get; set; }

        /// <summary>
        /// A copy of <paramref name="calibrationDataSet"/> for the given frequency.
        /// </summary>
        public static CalibrationDataSet Create(CalibrationDataSet calibrationDataSet, int frequency)
        {
            return new CalibrationDataSet(calibrationDataSet.OutputTransducer, calibrationDataSet.SignalType, calibrationDataSet.FilterType, frequency);
        }
    }
}
