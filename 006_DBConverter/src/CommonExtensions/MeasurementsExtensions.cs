/*
 * Checks on converted measurements that the session conversion uses.
 */
using DRATELIO.Common.TestData.Interface;

namespace DBConverter.CommonExtensions
{
    public static class MeasurementsExtensions
    {
        /// <summary>
        /// Whether the measurements hold any result, whatever their kind.
        /// </summary>
        public static bool HasData(this IMeasurements measurements)
        {
            return measurements.HasData<IMeasurements>();
        }
    }
}
