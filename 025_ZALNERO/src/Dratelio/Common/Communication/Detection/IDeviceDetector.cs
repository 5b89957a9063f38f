using System;
using System.Collections.Generic;

namespace Dratelio.Common.Communication.Detection
{
  /// <summary>
  /// Enumerates hardware devices to provide details enabling them to be opened for communication.
  /// </summary>
  public interface IDeviceDetector : IDisposable
  {
    /// <summary>
    /// Occurs when the set of available devices changes.
    /// </summary>
    event Action AvailableDevicesChanged;

    /// <summary>
    /// Gets all available devices.
    /// </summary>
    HashSet<DeviceIdentifier> AvailableDevices { get; }
  }
}
