/*
 * Holds the low and high frequencies and the level used for linearization.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface ILinearizationConditions
    {
        int LowFrequency { get; set; }

        int HighFrequency { get; set; }

        double Level { get; set; }
    }
}
