/*
 * Wraps a device driver in a bindable model that refreshes the hardware and firmware versions
 * whenever the connection state changes. Both properties raise change notifications only when the
 * value actually differs.
 */
using Seldavex.Common.HardwareTools.Handlers;
using Seldavex.Common.HardwareTools.Models;
using Seldavex.Hardware.TeslaHardware.Auxillary;
using ZALNERO.Common.CommonTools.MvvmTools;
using ZALNERO.Common.GeneralHardware;
using System;
using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace Seldavex.Hardware.TeslaHardware.Models
{
    public class TeslaHardwareModel : HardwareModel
    {
        #region Private fields

        private Version hardwareVersion;
        private Version firmwareVersion;

        #endregion

        public TeslaHardwareModel(ProductIdHandler productIdHandler)
        {
            Hardware = new TeslaHardware(productIdHandler);

            // The handler runs on every IsConnected change, whether connecting or disconnecting.
            this.Subscribe<bool>(() => IsConnected, OnConnected, true);
        }

        #region Public properties

        public Version HardwareVersion
        {
            get { return hardwareVersion; }
            private set
            {
                // System.Version compares by value, so reading an equal version again raises no
                // notification.
                if (hardwareVersion == value) return;
                hardwareVersion = value;
                OnPropertyChanged();
            }
        }

        public Version FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                if (firmwareVersion == value) return;
                firmwareVersion = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Private methods

        private void OnConnected(bool connected)
        {
            // The connected flag is not checked. Versions are read on every change and become null
            // when no IVersionInfo is resolved.
            IVersionInfo versionInfo = Hardware.GetInterface<IVersionInfo>();
            HardwareVersion = versionInfo?.HardwareVersion;
            FirmwareVersion = versionInfo?.FirmwareVersion;
        }

        #endregion
    }
}
