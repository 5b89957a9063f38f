/*
 * One stored threshold of a session: the level found at one of the session's frequencies, or the
 * error that kept the test from finding one.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer.DataExchange
{
    public struct ThresholdValue
    {
        public ThresholdValue(double level, Error error)
        {
            Level = level;
            Error = error;
        }

        public double Level { get; }
        public Error Error { get; }
    }
}
