/*
 * Carries which device changed connection state, its linked state, which may also be null, and
 * optionally its serial number.
 */
using System;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Class;

/// <summary>
/// This class contains the event arguments used when the device connection status is changed.
/// </summary>
public class DeviceConnectionStatusChangedEventArgs : EventArgs
{
    /// <summary>
    /// SerialNumber stays null when the two-argument constructor is used.
    /// </summary>
    public DeviceConnectionStatusChangedEventArgs(DeviceEnum device, bool? linked, string serialNumber) :
        this(device, linked)
    {
        SerialNumber = serialNumber;
    }

    public DeviceConnectionStatusChangedEventArgs(DeviceEnum device, bool? linked)
    {
        Device = device;
        IsLinked = linked;
    }

    public DeviceEnum Device { get; }
    public bool? IsLinked { get; }
    public string? SerialNumber { get; }
}
