/*
 * Bindable base model around one driver. IsConnected is reported as changed when the driver loses
 * its connection and when the model disconnects it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZALNERO.Common.GeneralHardware;

namespace Seldavex.Common.HardwareTools.Models
{
    public abstract class HardwareModel : IHardwareModel
    {
        private IGeneralHardware hardware;

        public event PropertyChangedEventHandler PropertyChanged;

        public event Action Disconnecting = () => { };

        public IGeneralHardware Hardware
        {
            get => hardware;
            // Moves the ConnectionLost subscription from the old driver to the new one, so only
            // the current driver can raise IsConnected changes here; assigning the same driver
            // again unsubscribes and resubscribes, leaving one handler.
            protected set
            {
                if (hardware != null)
                    hardware.ConnectionLost -= OnConnectionLost;
                hardware = value;
                if (hardware != null)
                    hardware.ConnectionLost += OnConnectionLost;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsConnected));
            }
        }

        /// <summary>
        /// False without a driver; otherwise the driver is asked on every read, so nothing is
        /// cached.
        /// </summary>
        public bool IsConnected => Hardware?.Connected ?? false;

        /// <summary>
        /// Reads 0 when there is no driver.
        /// </summary>
        public long Id => Hardware?.Serial ?? 0;

        public void Disconnect()
        {
            // Raised before the driver disconnects, so listeners can still reach it, and raised
            // even when there is no driver.
            Disconnecting();
            Hardware?.Disconnect();
            OnPropertyChanged(nameof(IsConnected));
        }

        public T GetInterface<T>() => Hardware == null ? default(T) : Hardware.GetInterface<T>();

        public IEnumerable<T> GetAllInterfaces<T>()
        {
            var instance = GetInterface<T>();
            // Answers null, not an empty sequence, when the lookup gives null, which includes
            // having no driver.
            return instance == null ? null : new[] { instance };
        }

        public T CreateMeasurement<T>() => Hardware == null ? default(T) : Hardware.CreateMeasurement<T>();

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnConnectionLost()
        {
            OnPropertyChanged(nameof(IsConnected));
        }
    }
}
