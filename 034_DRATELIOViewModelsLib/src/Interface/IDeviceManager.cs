/*
 * Finds devices and returns one by DeviceEnum. It lets callers subscribe and unsubscribe handlers
 * for any EventArgs type, and it is disposable.
 */
using System;
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDeviceManager : IDisposable
    {
        IEnumerable<IDevice> AllDevices { get; }
        void DetectDevices();
        IDevice GetDevice(DeviceEnum device);

        void Subscribe<T>(EventHandler<T> eventHandler) where T : EventArgs;
        void Unsubscribe<T>(EventHandler<T> eventHandler) where T : EventArgs;
    }
}
