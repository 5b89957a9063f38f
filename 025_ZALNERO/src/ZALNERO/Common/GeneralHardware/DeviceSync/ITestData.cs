/*
 * Test data for one test id, with a count of hardware measurements and a params setter for them.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    public interface ITestData
    {
        int TestId { get; }

        int HardwareMeasurementsCount { get; }
        
        void SetHardwareMeasurements(params IMeasurement[] measurements);
    }
}
