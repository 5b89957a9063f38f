/*
 * Creates the measurements the device itself runs, such as the FFT over its inputs.
 */
namespace ZALNERO.Common.HardwareControl
{
    public interface IMeasurementControl
    {
        T CreateMeasurement<T>();
    }
}
