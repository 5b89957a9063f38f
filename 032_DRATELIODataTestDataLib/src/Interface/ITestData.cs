/*
 * One test record: device details and name are settable, measurements are reached by calling Get
 * with an interface type, and ToBytes gives the bytes that TestDataFactory.GetFromBytes reads.
 */
using DRATELIO.Data.TestDataLib.Device;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.Data.TestDataLib.Interface
{
    public interface ITestData
    {
        DeviceInformation DeviceInformation { get; set; }
        string Name { get; set; }
        DeviceEnum DeviceType { get; }
        bool HasData<T>() where T : IMeasurements;
        bool HasData<T>(EarSide earSide) where T : IMeasurements;
        T Get<T>() where T : IMeasurements;
        byte[] ToBytes(ILogger logger = null);
    }
}
