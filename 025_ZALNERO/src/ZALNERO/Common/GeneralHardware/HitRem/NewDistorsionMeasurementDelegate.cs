/*
 * Reports total, second-order and third-order distortion together.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void NewDistorsionMeasurementDelegate(double distortionTotal, double distortion2ndOrder, double distortion3rdOrder);
}
