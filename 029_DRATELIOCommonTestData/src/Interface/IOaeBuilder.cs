/*
 * Chains device information and OAE item arrays, each Add returning IOaeBuilder, before the
 * inherited GetTestData.
 */
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Oae;

namespace DRATELIO.Common.TestData.Interface
{
    public interface IOaeBuilder : ITestDataProvider
    {
        IOaeBuilder AddDeviceInformation(DeviceInformation deviceInformation);

        IOaeBuilder AddOaeItems(OtoacousticEmission[] oaeItems);
    }
}
