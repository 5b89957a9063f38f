/*
 * One failed check of a calibration validation: where it failed and which error it is.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer.Calibration
{
    public class ValidationErrorEntry
    {
        public ValidationErrorEntry(OutputTransducer output, SignalType signal, int frequency, FilterType filter, ValidationError validationError)
        {
            Output = output;
            Signal = signal;
            Frequency = frequency;
            Filter = filter;
            ValidationError = validationError;
        }

        public OutputTransducer Output { get; }
        public SignalType Signal { get; }
        public int Frequency { get; }
        public FilterType Filter { get; }
        public ValidationError ValidationError { get; }
    }
}
