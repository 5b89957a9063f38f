/*
 * One opened device. It reads the number of channels once, hands out a TeslaChannel per channel,
 * sends the device-wide settings (microphone, level mode) and turns the device's events into .NET
 * events. Dispose closes the link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SELDAVEX.Common.CDCCommunication;
using Seldavex.Hardware.TeslaAPI.Enums;
using Seldavex.Hardware.TeslaAPI.Events;

namespace Seldavex.Hardware.TeslaAPI
{
    public class TeslaDevice : IDisposable
    {
        /// <summary>
        /// Mask of the first channel only; the microphone settings are always sent for this
        /// channel.
        /// </summary>
        private const ushort Channel1 = 0x0001;

        private readonly CdcStandardCommunication m_communication;
        /// <summary>
        /// One bit per channel, set once in the constructor, and used for settings that apply to
        /// every channel.
        /// </summary>
        private readonly ushort m_allChannels;

        internal TeslaDevice(CdcStandardCommunication communication)
        {
            m_communication = communication;
            // The handlers are attached before the first transfer, so events that arrive during
            // construction are forwarded too.
            m_communication.EventReceived += OnEventReceived;
            m_communication.ConnectionLost += OnConnectionLost;

            // The first byte of the reply is the channel count.
            int count = Send(Command.GetNumberOfChannels, null)[0];
            // For example, a count of 3 gives 1<<3 = 8, minus 1 gives 7 (binary 111); a count of 0
            // gives mask 0 and no channels.
            m_allChannels = (ushort)((1 << count) - 1);
            // Each channel gets its own single-bit mask; for 3 channels these are 1, 2 and 4.
            Channels = Enumerable.Range(0, count).Select(i => new TeslaChannel(this, (ushort)(1 << i))).ToArray();
        }

        public event EventHandler ConnectionLost;
        public event EventHandler<TeslaErrorEvantArgs> ErrorOccured;
        public event EventHandler<IsPatientButtonPressedEventArgs> IsPatientButtonPressedChanged;
        public event EventHandler<RoomSoundChangedEventArgs> RoomSoundChanged;
        public event EventHandler<Signal50PercentChangedEventArgs> IsSignalOver50PercentChanged;

        public bool IsConnected => m_communication.IsConnected;

        public IEnumerable<TeslaChannel> Channels { get; }

        public void SetMicEnable(bool isEnabled)
        {
            Send(Command.SetMicEnable, w => { w.Write(Channel1); w.Write(isEnabled); });
        }

        public void SetMicGain(float gain)
        {
            Send(Command.SetMicGain, w => { w.Write(Channel1); w.Write(gain); });
        }

        public void SetOutputLevelMode(OutputLevelMode mode)
        {
            // The all-channels mask goes first, then the mode as a 2-byte value.
            Send(Command.SetOutputLevelMode, w => { w.Write(m_allChannels); w.Write((short)mode); });
        }

        public void Dispose()
        {
            // The handlers are removed before Disconnect, so events raised after this point do not
            // reach this object.
            m_communication.EventReceived -= OnEventReceived;
            m_communication.ConnectionLost -= OnConnectionLost;
            m_communication.Disconnect();
        }

        internal byte[] Send(Command command, Action<BinaryWriter> writeParameters)
        {
            var stream = new MemoryStream();
            // A null writer gives an empty parameter array. BinaryWriter writes little-endian
            // values: 1 byte for a bool, 2 for a ushort or short, 4 for a float.
            writeParameters?.Invoke(new BinaryWriter(stream));
            return m_communication.Transfer(0, (ushort)command, stream.ToArray());
        }

        private void OnEventReceived(ushort code, byte[] payload)
        {
            // Event codes that match no case are ignored.
            switch ((DeviceEvent)code)
            {
                case DeviceEvent.PatientResponse:
                    // Only the value 2 counts as pressed; every other value reports not pressed.
                    IsPatientButtonPressedChanged?.Invoke(this, new IsPatientButtonPressedEventArgs(payload[0] == 2));
                    break;
                case DeviceEvent.Signal50Percent:
                    IsSignalOver50PercentChanged?.Invoke(this, new Signal50PercentChangedEventArgs(payload[0] != 0));
                    break;
                case DeviceEvent.SoundRoomMonitor:
                    RoomSoundChanged?.Invoke(this, new RoomSoundChangedEventArgs(ReadBands(payload)));
                    break;
                case DeviceEvent.Error:
                    // The error code is the first two bytes of the payload.
                    ErrorOccured?.Invoke(this, new TeslaErrorEvantArgs((Error)BitConverter.ToUInt16(payload, 0)));
                    break;
            }
        }

        /// <summary>
        /// Reads a count followed by pairs of frequency (ushort) and level (float), as the device sends
        /// its room monitor bands and its maximum levels.
        /// </summary>
        internal static ToneSound[] ReadBands(byte[] payload)
        {
            // For example, a count of 3 needs 1 + 3 × (2 + 4) = 19 bytes; a shorter payload makes
            // the reader throw EndOfStreamException.
            var reader = new BinaryReader(new MemoryStream(payload));
            // ToArray runs the lambda at once and in order, because every item reads from the same
            // reader.
            return Enumerable.Range(0, reader.ReadByte())
                .Select(_ => new ToneSound(reader.ReadUInt16(), reader.ReadSingle()))
                .ToArray();
        }

        private void OnConnectionLost()
        {
            ConnectionLost?.Invoke(this, EventArgs.Empty);
        }
    }
}
