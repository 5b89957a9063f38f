/*
 * Impedance test measurement whose event reports three double values, r1 to r3.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS.Calibration
{
    public interface IElectrodeImpedanceTest : IMeasurement
    {
        event NewImpedanceMeasuredDelegate NewImpedanceMeasured;
    }

    public delegate void NewImpedanceMeasuredDelegate( double r1, double r2, double r3 );
}
