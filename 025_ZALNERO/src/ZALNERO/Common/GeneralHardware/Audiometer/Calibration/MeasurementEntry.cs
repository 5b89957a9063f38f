/*
 * One free-field adjustment result: the measured level, the theoretical maximum derived from it,
 * their difference and the damping against the standard's maximum.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer.Calibration
{
    public class MeasurementEntry
    {
        public MeasurementEntry(SignalType signal, int frequency, double measured, double theoreticalMax, double difference, double damping)
        {
            Signal = signal;
            Frequency = frequency;
            Measured = measured;
            TheoreticalMax = theoreticalMax;
            Difference = difference;
            Damping = damping;
        }

        public SignalType Signal { get; }
        public int Frequency { get; }
        public double Measured { get; }
        public double TheoreticalMax { get; }
        public double Difference { get; }
        public double Damping { get; }

        public LevelInfo GetTheoreticalMaxLevelInfo()
        {
            return new LevelInfo(Signal, Frequency, TheoreticalMax);
        }
    }
}
