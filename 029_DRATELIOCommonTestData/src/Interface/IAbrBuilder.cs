/*
 * Adds device information and ABR items; each Add returns IAbrBuilder so calls chain before
 * GetTestData.
 */
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Device;

namespace DRATELIO.Common.TestData.Interface
{
    public interface IAbrBuilder : ITestDataProvider
    {
        IAbrBuilder AddDeviceInformation(DeviceInformation deviceInformation);

        IAbrBuilder AddAbrItems(AuditoryBrainstemResponse[] abrItems);
    }
}
