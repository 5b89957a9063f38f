/*
 * One point of an error curve of a wideband calibration.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    public struct Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
