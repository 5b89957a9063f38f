/*
 * The standard's values for one signal, frequency and filter: the HL to SPL conversion and the
 * minimum and maximum levels in HL and in SPL.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer.Calibration
{
    public struct CalibrationInfo
    {
        public CalibrationInfo(SignalType signal, int frequency, FilterType filter, double hlSplConversion,
            double minLevelHL, double maxLevelHL, double minLevelSPL, double maxLevelSPL)
        {
            Signal = signal;
            Frequency = frequency;
            Filter = filter;
            HlSplConversion = hlSplConversion;
            MinLevelHL = minLevelHL;
            MaxLevelHL = maxLevelHL;
            MinLevelSPL = minLevelSPL;
            MaxLevelSPL = maxLevelSPL;
        }

        public SignalType Signal { get; }
        public int Frequency { get; }
        public FilterType Filter { get; }
        public double HlSplConversion { get; }
        public double MinLevelHL { get; }
        public double MaxLevelHL { get; }
        public double MinLevelSPL { get; }
        public double MaxLevelSPL { get; }

        /// <summary>
        /// True when both describe the same signal, frequency and filter.
        /// </summary>
        public bool KeyEquals(CalibrationInfo other)
        {
            return Signal == other.Signal && Frequency == other.Frequency && Filter == other.Filter;
        }

        /// <summary>
        /// The maximum as SPL: the SPL maximum when calibrating in SPL, else the HL maximum
        /// converted to SPL.
        /// </summary>
        public double GetSplMax(LevelMode levelMode)
        {
            return levelMode == LevelMode.SPL ? MaxLevelSPL : MaxLevelHL + HlSplConversion;
        }
    }
}
