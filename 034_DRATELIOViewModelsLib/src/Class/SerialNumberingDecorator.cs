/*
 * Wraps another device manager and replaces the serial number of device types that do not supply
 * one with the value stored in the general settings. This happens both when a device is fetched
 * and when test data arrives. Subscribing and unsubscribing pass straight through to the wrapped
 * manager. Disposing detaches the handler and then disposes the wrapped manager.
 */
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;
using DRATELIO.Settings.Class;

namespace DRATELIO.ViewModelsLib.Class
{
    /// <summary>
    ///     就是 DeviceManager 的 Decorator，主要目的是：
    ///     <br />
    ///     ①. 機器的 SerialNumber 可能是透過 DLL API 從機器上直接讀取而得，但最新機型已不再提供此功能，僅提供「跳出輸入框讓使用者自行輸入寫入」而已，
    ///     <br />
    ///     ②. 但其實「寫入」和「讀取」都在機器上，而將寫入的值回應到 Program 時透過 DLL API 更新到機器上，且當使用者查詢時，都是讀取機器上儲存的序號，最終判斷是錯的
    ///     <br />
    ///     ③. 故應透過讀取我們程式本身儲存的序號，這才是正確能酬用於報告檢視和匯出資料上
    ///     <br />
    ///     ④. 其他普通型機器則是從本地資料庫透過 SettingsManager 提供序號，或是直接從機器透過 DLL API 讀取應對
    /// </summary>
    public class SerialNumberingDecorator : IDeviceManager
    {
        #region Constructor

        public SerialNumberingDecorator(IDeviceManager deviceManager)
        {
            DeviceManager = deviceManager;
            // Registering here means test data raised by the wrapped manager gets the stored
            // serial number without any action from callers; Dispose removes this handler again.
            DeviceManager.Subscribe<DeviceTestDataReceivedEventArgs>(OnDeviceTestDataReceived);
        }

        #endregion

        private IDeviceManager DeviceManager { get; }

        public IEnumerable<IDevice> AllDevices => DeviceManager.AllDevices;

        public IDevice GetDevice(DeviceEnum deviceType)
        {
            var device = DeviceManager.GetDevice(deviceType);
            // Changes the device object returned by the wrapped manager in place, so the stored
            // value overrides whatever the device reported for such types.
            if (!deviceType.SuppliesSerialNumber()) device.DeviceInformation.SerialNumber = SettingsManager.Get<GeneralSettings>().SerialNumbers.GetValueAt(deviceType);
            return device;
        }


        public void Subscribe<T>(EventHandler<T> eventHandler) where T : EventArgs
        {
            DeviceManager.Subscribe(eventHandler);
        }


        public void Unsubscribe<T>(EventHandler<T> eventHandler) where T : EventArgs
        {
            DeviceManager.Unsubscribe(eventHandler);
        }


        private void OnDeviceTestDataReceived(object sender, DeviceTestDataReceivedEventArgs e)
        {
            // Uses the same settings lookup as GetDevice, applied in place to the incoming test
            // data's device information.
            if (!e.TestData.DeviceType.SuppliesSerialNumber()) e.TestData.DeviceInformation.SerialNumber = SettingsManager.Get<GeneralSettings>().SerialNumbers.GetValueAt(e.TestData.DeviceType);
        }

        public void Dispose()
        {
            // Detaches the handler before disposing the wrapped manager, while that manager is
            // still usable.
            DeviceManager.Unsubscribe<DeviceTestDataReceivedEventArgs>(OnDeviceTestDataReceived);
            DeviceManager.Dispose();
        }
    }
}
