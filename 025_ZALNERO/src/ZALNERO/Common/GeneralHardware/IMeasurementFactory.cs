/*
 * Creates measurements and returns interfaces, both looked up by generic type.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public interface IMeasurementFactory
    {
        T GetInterface<T>();
        T CreateMeasurement<T>();
    }
}
