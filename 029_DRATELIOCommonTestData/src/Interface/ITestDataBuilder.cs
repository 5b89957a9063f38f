using DRATELIO.Common.TestData.Device;
using System;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Interface for building test data of all sub-data types (Audiometry, Laerm, Impedance, OAE, ABR)
    /// </summary>
    public interface ITestDataBuilder : IImpedanceBuilder, IAudiometryBuilder, ILaermBuilder, IOaeBuilder, IAbrBuilder
    {
        ITestDataBuilder Initialize<T>(DateTimeOffset createDate = default)
            where T : IMeasurements;

        new ITestDataBuilder AddDeviceInformation(DeviceInformation deviceInformation);
    }
}
