/*
 * Defines a measuring device as view models see it. Events report link changes, received or
 * cleared test data and changed settings. Read-only members give its identity, properties and
 * connection state, and calls request measurements, activate or deactivate the device and reset
 * its measurements. It is disposable, so its owner must dispose it.
 */
using System;
using System.Threading.Tasks;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    /// <summary>
    /// linked is nullable, so handlers must allow an unknown state besides true and false.
    /// </summary>
    public delegate void LinkStatusChangedDelegate(bool? linked, string serial);
    public delegate void TestDataReceivedDelegate(ITestData testData);
    public delegate void TestDataClearedDelegate();
    public delegate void DeviceSettingsChangedDelegate();

    public interface IDevice : IDisposable
    {
        event LinkStatusChangedDelegate LinkStatusChanged;
        event TestDataReceivedDelegate TestDataReceived;
        event TestDataClearedDelegate TestDataCleared;
        event DeviceSettingsChangedDelegate DeviceSettingsChanged;

        DeviceInformation DeviceInformation { get; }
        IDeviceProperties DeviceProperties { get; }
        bool IsConnected { get; }
        ConnectionType ConnectionType { get; }

        int ProductId { get; }
        bool IsPcConnectionLicensed { get; }
        bool HasBluetoothSupport { get; }

        void RequestMeasurements();
        void RequestDeactivation();
        void Activate();
        void Deactivate();
        void ResetAllMeasurements();

        void UpdateConnectionStatus(bool connecting, string serialNumber);

        Task<bool> CheckForResponse();
    }
}
