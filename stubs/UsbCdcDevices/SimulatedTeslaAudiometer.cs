// Stand-in for the one-channel USB audiometer (Tesla, product id 0xD001) and its firmware: a simulated
// device on the UsbCdcBus. It keeps its channel settings, microphone settings, versions and its
// calibration block in memory, answers the command codes of the device protocol from that state and
// sends the device events (patient button, 50 % signal, room monitor, errors). Nothing in it is fixed:
// versions, channel count and calibration values come from the code that builds it.
using System;
using System.IO;
using System.Linq;

namespace UsbCdcDevices
{
    public class SimulatedTeslaAudiometer : UsbCdcDevice
    {
        /// <summary>
        /// The firmware's frequency table; the calibration block keeps one value per entry.
        /// </summary>
        public static readonly int[] Frequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        /// <summary>
        /// Size of the firmware's calibration block: version, head (64 bytes), four level tables of
        /// 60 bytes (theoretical maximum left and right, maximum HL, HL to SPL), microphone offsets,
        /// standards, mode and CRC.
        /// </summary>
        public const int CalibrationBlockSize = 324;
        private const int MaxLevelHlOffset = 188;
        private const int HlToSplOffset = 248;

        private bool m_toneSwitchChanged;

        public SimulatedTeslaAudiometer(int productId, long serial, int channelCount, Version hardwareVersion, Version firmwareVersion)
            : base(productId, serial)
        {
            HardwareVersion = hardwareVersion;
            FirmwareVersion = firmwareVersion;
            Channels = Enumerable.Range(0, channelCount).Select(_ => new ChannelState()).ToArray();
        }

        public Version HardwareVersion { get; }

        public Version FirmwareVersion { get; }

        public ChannelState[] Channels { get; }

        /// <summary>
        /// The working calibration block, read and written by GetCalibration / SetCalibration.
        /// </summary>
        public byte[] Calibration { get; private set; } = new byte[CalibrationBlockSize];

        /// <summary>
        /// The block kept in the device's memory by CalibSave; CalibRead brings it back.
        /// </summary>
        public byte[] SavedCalibration { get; private set; } = new byte[CalibrationBlockSize];

        public uint SavedCalibrationTime { get; private set; }

        public bool CalibrationMode { get; private set; }

        public bool UpdateSuspended { get; private set; }

        public bool MicEnabled { get; private set; }

        public float MicGain { get; private set; }

        public short MicInputOffset { get; private set; }

        /// <summary>
        /// Writes the maximum level in dB HL (and its HL to SPL step) for one frequency into the working
        /// and the saved calibration block, as a calibration at the factory would.
        /// </summary>
        public void SetMaxLevel(int frequency, double maxLevelHl, double hlToSpl = 0)
        {
            int index = Array.IndexOf(Frequencies, frequency);
            foreach (var block in new[] { Calibration, SavedCalibration })
            {
                BitConverter.TryWriteBytes(new Span<byte>(block, MaxLevelHlOffset + 2 * index, 2), (short)Math.Round(maxLevelHl * 100));
                BitConverter.TryWriteBytes(new Span<byte>(block, HlToSplOffset + 2 * index, 2), (short)Math.Round(hlToSpl * 100));
            }
        }

        public void PressPatientButton(bool pressed)
        {
            SendEvent(0x2505, new[] { pressed ? (byte)2 : (byte)1 });
        }

        /// <summary>
        /// The room monitor measures only while the microphone is enabled; the bands go out as pairs
        /// of frequency and level.
        /// </summary>
        public void ReportRoomNoise(params (int Frequency, double Level)[] bands)
        {
            if (!MicEnabled)
                return;
            SendEvent(0x2508, Write(w =>
            {
                w.Write((byte)bands.Length);
                foreach (var band in bands)
                {
                    w.Write((ushort)band.Frequency);
                    w.Write((float)band.Level);
                }
            }));
        }

        public void RaiseError(ushort errorCode)
        {
            SendEvent(0x3000, BitConverter.GetBytes(errorCode));
        }

        protected override byte[] OnCommand(ushort code, BinaryReader p)
        {
            switch (code)
            {
                case 0x0100: return Write(w => WriteVersion(w, FirmwareVersion));
                case 0x0110: return Write(w => WriteVersion(w, HardwareVersion));
                case 0x0120: return BitConverter.GetBytes(Serial);
                case 0x0200: UpdateSuspended = true; return null;
                case 0x0210: UpdateSuspended = false; return null;
                case 0x0220: return new[] { (byte)Channels.Length };
                case 0x0600: Calibration = (byte[])SavedCalibration.Clone(); return null;
                case 0x0601:
                    p.ReadUInt16();
                    SavedCalibrationTime = p.ReadUInt32();
                    SavedCalibration = (byte[])Calibration.Clone();
                    return null;
                case 0x0610: CalibrationMode = p.ReadBoolean(); return null;
                case 0x4001: return (byte[])Calibration.Clone();
                case 0x8001:
                    var block = p.ReadBytes(CalibrationBlockSize + 1);
                    if (block.Length != CalibrationBlockSize)
                        throw new ArgumentException("The calibration block has the wrong size.");
                    Calibration = block;
                    return null;
            }

            var channels = GetChannels(p.ReadUInt16());
            var first = channels[0];
            switch (code)
            {
                case 0x0300: Set(channels, p.ReadByte(), (c, v) => c.Output = v); return null;
                case 0x0301: return new[] { first.Output };
                case 0x0310: Set(channels, p.ReadInt16(), (c, v) => c.LevelMode = v); return null;
                case 0x0311: Set(channels, p.ReadSingle(), (c, v) => c.Level = v); return null;
                case 0x0312: return BitConverter.GetBytes(first.Level);
                case 0x0350: return Write(w => WriteMax(w, first));
                case 0x0400: Set(channels, p.ReadUInt16(), (c, v) => c.Frequency = v); return null;
                case 0x0401: return BitConverter.GetBytes(first.Frequency);
                case 0x0402:
                    var warble = (p.ReadSingle(), p.ReadUInt16(), p.ReadByte());
                    Set(channels, warble, (c, v) => (c.WarbleFrequency, c.WarbleIntensity, c.WarbleType) = v);
                    return null;
                case 0x0403: return Write(w => { w.Write(first.WarbleFrequency); w.Write(first.WarbleIntensity); w.Write(first.WarbleType); });
                case 0x0404: Set(channels, p.ReadByte(), (c, v) => c.Signal = v); return null;
                case 0x0405: return new[] { first.Signal };
                case 0x0501:
                    bool on = p.ReadByte() == 1;
                    m_toneSwitchChanged = first.ToneSwitch != on;
                    Set(channels, on, (c, v) => c.ToneSwitch = v);
                    return null;
                case 0x0502: return new[] { first.ToneSwitch ? (byte)1 : (byte)0 };
                case 0x0503:
                    var mode = (p.ReadByte(), p.ReadByte());
                    Set(channels, mode, (c, v) => (c.ToneSwitchMode, c.PulseParameter) = v);
                    return null;
                case 0x0504: return new[] { first.ToneSwitchMode, first.PulseParameter };
                case 0x0505: Set(channels, p.ReadUInt16(), (c, v) => c.RiseFallTime = v); return null;
                case 0x0506: return BitConverter.GetBytes(first.RiseFallTime);
                case 0x0507:
                    var times = (p.ReadUInt16(), p.ReadUInt16());
                    Set(channels, times, (c, v) => (c.PulseOnTime, c.PulseOffTime) = v);
                    return null;
                case 0x0508: return Write(w => { w.Write(first.PulseOnTime); w.Write(first.PulseOffTime); });
                case 0x0509: Set(channels, p.ReadUInt16(), (c, v) => c.SinglePulseTime = v); return null;
                case 0x0510: return BitConverter.GetBytes(first.SinglePulseTime);
                case 0x0511: MicEnabled = p.ReadBoolean(); return null;
                case 0x0513: MicGain = p.ReadSingle(); return null;
                case 0x0514: return BitConverter.GetBytes(MicGain);
                case 0x0515: Set(channels, p.ReadUInt16(), (c, v) => c.PulseDelayTime = v); return null;
                case 0x0516: return BitConverter.GetBytes(first.PulseDelayTime);
                case 0x0602: Set(channels, p.ReadSingle(), (c, v) => c.TargetLevel = v); return null;
                case 0x0603: Set(channels, p.ReadSingle(), (c, v) => c.Attenuation = v); return null;
                case 0x0604:
                case 0x0605: MicInputOffset = p.ReadInt16(); return null;
                case 0x0630: Set(channels, p.ReadSingle(), (c, v) => c.TestAttenuation = v); return null;
            }
            throw new NotSupportedException($"Unknown command 0x{code:X4}.");
        }

        protected override void OnReplied(ushort code)
        {
            if (code != 0x0501 || !m_toneSwitchChanged)
                return;
            m_toneSwitchChanged = false;
            SendEvent(0x2506, new[] { Channels[0].ToneSwitch ? (byte)1 : (byte)0 });
        }

        private ChannelState[] GetChannels(ushort mask)
        {
            var channels = Channels.Where((c, i) => (mask & (1 << i)) != 0).ToArray();
            if (channels.Length == 0)
                throw new ArgumentException($"No channel in mask 0x{mask:X4}.");
            return channels;
        }

        private static void Set<T>(ChannelState[] channels, T value, Action<ChannelState, T> set)
        {
            foreach (var channel in channels)
                set(channel, value);
        }

        private void WriteMax(BinaryWriter w, ChannelState channel)
        {
            w.Write((byte)Frequencies.Length);
            for (int i = 0; i < Frequencies.Length; i++)
            {
                double max = BitConverter.ToInt16(Calibration, MaxLevelHlOffset + 2 * i) / 100.0;
                if (channel.LevelMode == 0)
                    max += BitConverter.ToInt16(Calibration, HlToSplOffset + 2 * i) / 100.0;
                w.Write((ushort)Frequencies[i]);
                w.Write((float)max);
            }
        }

        private static void WriteVersion(BinaryWriter w, Version version)
        {
            w.Write((ushort)version.Major);
            w.Write((ushort)version.Minor);
            w.Write((ushort)Math.Max(version.Build, 0));
        }

        private static byte[] Write(Action<BinaryWriter> write)
        {
            var stream = new MemoryStream();
            write(new BinaryWriter(stream));
            return stream.ToArray();
        }

        /// <summary>
        /// The settings of one output channel as the device holds them (protocol values).
        /// </summary>
        public class ChannelState
        {
            public byte Output { get; internal set; }
            public short LevelMode { get; internal set; } = 1;
            public float Level { get; internal set; }
            public ushort Frequency { get; internal set; }
            public byte Signal { get; internal set; }
            public bool ToneSwitch { get; internal set; }
            public byte ToneSwitchMode { get; internal set; }
            public byte PulseParameter { get; internal set; }
            public ushort RiseFallTime { get; internal set; }
            public ushort PulseOnTime { get; internal set; }
            public ushort PulseOffTime { get; internal set; }
            public ushort SinglePulseTime { get; internal set; }
            public ushort PulseDelayTime { get; internal set; }
            public float WarbleFrequency { get; internal set; }
            public ushort WarbleIntensity { get; internal set; }
            public byte WarbleType { get; internal set; }
            public float TargetLevel { get; internal set; }
            public float Attenuation { get; internal set; }
            public float TestAttenuation { get; internal set; }
        }
    }
}
