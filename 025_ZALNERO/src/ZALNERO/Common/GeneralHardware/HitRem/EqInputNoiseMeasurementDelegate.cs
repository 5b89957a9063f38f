/*
 * Report the current and the lowest equivalent-input noise level; the swept form also gives the
 * frequency.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void EqInputNoiseMeasurementDelegate(double actualNoiseLevel, double lowestNoiseLevel);
    public delegate void EqInputNoiseSweptMeasurementDelegate(int frequency, double actualNoiseLevel, double lowestNoiseLevel);
}
