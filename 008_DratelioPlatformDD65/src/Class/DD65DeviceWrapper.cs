/*
 * Adapts a TeslaDevice to IDevice. It relays the device's connection-lost, error, patient-button,
 * room-sound and signal-level events as its own events. It builds channel wrappers that share one
 * ThrottlingDispatcher, so every device and channel command runs one at a time. Channels are
 * rebuilt whenever ConnectionState changes: real channel wrappers when connected, and a single
 * NullChannel otherwise. Room noise readings are copied out of the library's event and served as
 * Tone arrays. Dispose marks the device disconnected, detaches the handlers and then disposes the
 * device and the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Seldavex.Hardware.TeslaAPI;
using Seldavex.Hardware.TeslaAPI.Events;
using Dratelio.Platform.DD65.Enums;
using Dratelio.Platform.DD65.EventArgs;
using Dratelio.Platform.DD65.Interfaces;

namespace Dratelio.Platform.DD65.Class
{
    /// <summary>
    /// Wrapper class to provide more realistic types for the teslas device functions
    /// </summary>
    internal class DD65DeviceWrapper : IDevice, IDisposable
    {
        /// <summary>
        /// Latest room noise snapshot; null until the first RoomSoundChanged event.
        /// </summary>
        private Tone[] m_noiseLevels;
        private ConnectionState m_connectionState;

        public DD65DeviceWrapper(TeslaDevice teslaDevice)
        {
            // Created before any channel exists so that every wrapper built by UpdateChannels
            // shares this dispatcher.
            ThrottlingDispatcher = new ThrottlingDispatcher();
            TeslaDevice = teslaDevice;
            TeslaDevice.ConnectionLost += OnConnectionLost;
            TeslaDevice.ErrorOccured += OnErrorOccured;
            TeslaDevice.IsPatientButtonPressedChanged += OnPatientResponseEventReceived;
            TeslaDevice.RoomSoundChanged += OnRoomMonitorHandler;
            TeslaDevice.IsSignalOver50PercentChanged += OnSignalOver50PercentChanged;
            // Connected is the enum's default value. For a device that is already connected, the
            // setter therefore returns early and builds no channels, and the explicit
            // UpdateChannels call below covers that case.
            ConnectionState = teslaDevice.IsConnected ? ConnectionState.Connected : ConnectionState.Disconnected;
            UpdateChannels();
        }

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectedChanged;
        public event EventHandler<bool> PatientButtonPressedChanged;
        public event EventHandler SignalOver50PercentChanged;
        public event EventHandler<int> ErrorOccured;
        public event EventHandler RoomSoundChanged;

        protected ThrottlingDispatcher ThrottlingDispatcher { get; }

        /// <summary>
        /// Gets or sets the device channels.
        /// </summary>
        public IDeviceChannel[] Channels { get; private set; }

        /// <summary>
        /// Gets or sets the device's connection state.
        /// </summary>
        public ConnectionState ConnectionState
        {
            get => m_connectionState;
            // Setting the same state again does nothing. A change rebuilds Channels before raising
            // ConnectedChanged, so handlers already see the new channel set.
            set
            {
                if (m_connectionState == value)
                {
                    return;
                }

                m_connectionState = value;

                UpdateChannels();
                ConnectedChanged?.Invoke(this, new ConnectionStateChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Gets a value indicating whether ambient noise is 50% (by SPL units) higher than the reference level.
        /// </summary>
        public bool IsSignalOver50Percent { get; private set; }

        /// <summary>
        /// Returns a new array on every read, and an empty one before any noise reading, so callers
        /// cannot change the stored snapshot.
        /// </summary>
        public Tone[] NoiseLevels => m_noiseLevels?.ToArray() ?? new Tone[] { };
        /// <summary>
        ///     Is filled when connection was sucessfull
        /// </summary>
        public TeslaDevice TeslaDevice { get; }

        /// <summary>
        /// Replaces Channels with new wrappers each time. Per-channel cached frequency, level and
        /// switch settings start over, and channel objects handed out earlier keep pointing at the
        /// old wrappers.
        /// </summary>
        public void UpdateChannels()
        {
            Channels = CreateChannels().ToArray();
        }

        private IEnumerable<IDeviceChannel> CreateChannels()
        {
            // Keeps Channels from ever being empty: a disconnected device, or one without
            // channels, yields one NullChannel, so GetChannelsCount returns 1 in that case.
            if (TeslaDevice.Channels.Any() == false
                || ConnectionState != ConnectionState.Connected)
            {
                yield return new NullChannel();
                yield break;
            }

            foreach (var teslaChannel in TeslaDevice.Channels)
            {
                yield return new DD65ChannelWrapper(teslaChannel, ThrottlingDispatcher);
            }
        }

        public void Dispose()
        {
            if (TeslaDevice != null)
            {
                // Setting Disconnected first swaps Channels to a NullChannel and raises
                // ConnectedChanged while the handlers are still attached.
                ConnectionState = ConnectionState.Disconnected;
                TeslaDevice.ConnectionLost -= OnConnectionLost;
                TeslaDevice.ErrorOccured -= OnErrorOccured;
                TeslaDevice.IsPatientButtonPressedChanged -= OnPatientResponseEventReceived;
                TeslaDevice.RoomSoundChanged -= OnRoomMonitorHandler;
                TeslaDevice.IsSignalOver50PercentChanged -= OnSignalOver50PercentChanged;
                TeslaDevice.Dispose();
                ThrottlingDispatcher.Dispose();
            }
        }

        /// <summary>
        ///     Gets the number of available channels
        /// </summary>
        public int GetChannelsCount()
        {
            return Channels?.Count() ?? 0;
        }

        public Task<bool> SetMicEnableAsync(bool isEnabled)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { TeslaDevice.SetMicEnable(isEnabled); });
        }

        public Task<bool> SetMicGain(float gain)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { TeslaDevice.SetMicGain(gain); });
        }

        public Task<bool> SetOutputLevelModeAsync(LevelMode outputLevelMode)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { SetLevelMode(outputLevelMode); });
        }

        private void SetLevelMode(LevelMode outputLevelMode)
        {
            // Any other LevelMode value sends nothing to the device.
            switch (outputLevelMode)
            {
                case LevelMode.dBSpl:
                    TeslaDevice.SetOutputLevelMode(Seldavex.Hardware.TeslaAPI.Enums.OutputLevelMode.cdBSpl);
                    break;
                case LevelMode.dBHL:
                    TeslaDevice.SetOutputLevelMode(Seldavex.Hardware.TeslaAPI.Enums.OutputLevelMode.cdBHL);
                    break;
            }
        }

        private void OnConnectionLost(object sender, System.EventArgs e)
        {
            ConnectionState = ConnectionState.Disconnected;
        }

        private void OnErrorOccured(object sender, TeslaErrorEvantArgs e)
        {
            // Passes the TeslaDevice's sender, not this wrapper, along with the library's error
            // code cast to int.
            ErrorOccured?.Invoke(sender, (int)e.ErrorCode);
        }

        private void OnPatientResponseEventReceived(object sender, IsPatientButtonPressedEventArgs args)
        {
            // Passes this wrapper as the sender, with only the pressed flag.
            PatientButtonPressedChanged?.Invoke(this, args.IsPatientButtonPressed);
        }

        private void OnRoomMonitorHandler(object sender, RoomSoundChangedEventArgs e)
        {
            // Copies each reading into a Tone before raising the event, so NoiseLevels already
            // holds the new values when handlers run.
            m_noiseLevels = e.NoiseLevels.Select(el => new Tone(el.Frequency, el.Level)).ToArray();
            RoomSoundChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void OnSignalOver50PercentChanged(object sender, Signal50PercentChangedEventArgs e)
        {
            // The property is updated before the event is raised, and the library's sender and
            // arguments are passed through unchanged.
            this.IsSignalOver50Percent = e.IsOver50Percent;
            SignalOver50PercentChanged?.Invoke(sender, e);
        }
    }
}
