/*
 * A correction applied to a measuring input, given as one level in dB for all frequencies.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public class CorrectionCurve
    {
        public static readonly CorrectionCurve NoCorrection = new CorrectionCurve(0);

        public CorrectionCurve(double level)
        {
            Level = level;
        }

        public double Level { get; }
    }
}
