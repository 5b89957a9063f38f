/*
 * Calibrates probe microphone gain as a measurement. Signal chooses a reference tone (0) or a
 * click (1), and CalibrationValue is settable while CalibrationLevel is read-only. After
 * CalculateGain is called, Gain can be read. Two events report outcomes: one carries a gain, and
 * the other carries an ErrorRange together with a double limit.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    public enum SignalType
    {
        ReferenceTone = 0,
        Click = 1
    }

    public delegate void MichrophoneRangeDelegate(ErrorRange errorRange, double limit);

    public delegate void MichrophoneResultDelegate(double gain);

    public interface IClickMonitorCalibration : IMeasurement
    {
        SignalType Signal { get; set; }

        double CalibrationValue { get; set; }

        double CalibrationLevel { get; }

        void CalculateGain();

        double Gain { get; }

        event MichrophoneResultDelegate ProbeMichrophoneResult;

        event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange;
    }
}
