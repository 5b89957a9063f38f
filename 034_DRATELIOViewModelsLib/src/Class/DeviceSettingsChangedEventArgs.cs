/*
 * Event data naming only the device whose settings changed; the value is fixed at construction.
 */
using System;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Class;

/// <summary>
/// This class contains the event arguments used when the device's settings are changed.
/// </summary>
public class DeviceSettingsChangedEventArgs : EventArgs
{
    public DeviceSettingsChangedEventArgs(DeviceEnum device)
    {
        Device = device;
    }

    public DeviceEnum Device { get; }
}
