/*
 * Event data pairing the device that sent results with the received test data; both are set once
 * in the constructor and cannot be changed afterwards.
 */
using System;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.ViewModelsLib.Class;

/// <summary>
/// This class contains the event arguments used when test data has been received from a device.
/// </summary>
public class DeviceTestDataReceivedEventArgs : EventArgs
{
    public DeviceTestDataReceivedEventArgs(DeviceEnum device, ITestData testData)
    {
        Device = device;
        TestData = testData;
    }

    public DeviceEnum Device { get; }
    public ITestData TestData { get; }
}
