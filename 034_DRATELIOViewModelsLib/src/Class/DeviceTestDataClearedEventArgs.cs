/*
 * Event data naming only the device whose test data was cleared; it is set once in the constructor
 * and is read-only.
 */
using System;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Class;

/// <summary>
/// This class contains the event arguments used when the test data has been cleared.
/// </summary>
public class DeviceTestDataClearedEventArgs : EventArgs
{
    public DeviceTestDataClearedEventArgs(DeviceEnum device)
    {
        Device = device;
    }

    public DeviceEnum Device { get; }
}
