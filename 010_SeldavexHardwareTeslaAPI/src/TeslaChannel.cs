/*
 * One output channel of an opened device. Every call sends its command with this channel's bit
 * mask, followed by the values in the device's units.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Seldavex.Hardware.TeslaAPI.Enums;

namespace Seldavex.Hardware.TeslaAPI
{
    /// <summary>
    /// Built only by TeslaDevice through the internal constructor. Every read and write goes
    /// through that device's Send.
    /// </summary>
    public class TeslaChannel
    {
        private readonly TeslaDevice m_device;
        /// <summary>
        /// Written first in every payload as two bytes, ahead of the command's own values.
        /// </summary>
        private readonly ushort m_mask;

        internal TeslaChannel(TeslaDevice device, ushort mask)
        {
            m_device = device;
            m_mask = mask;
        }

        /// <summary>
        /// The highest level per frequency, in the current output level mode.
        /// </summary>
        public IEnumerable<ToneSound> GetMax()
        {
            // Sends the mask alone; TeslaDevice.ReadBands parses the reply into bands.
            return TeslaDevice.ReadBands(Send(Command.GetMax, null));
        }

        public float GetOutputLevel()
        {
            // The first four bytes of the reply are read as a float in the machine's byte order.
            return BitConverter.ToSingle(Send(Command.GetOutputLevel, null), 0);
        }

        public ushort GetPulseDelayTime()
        {
            return BitConverter.ToUInt16(Send(Command.GetPulseDelayTime, null), 0);
        }

        public void SetPulseDelayTime(ushort value)
        {
            Send(Command.SetPulseDelayTime, w => w.Write(value));
        }

        public void SetOutputLevel(float level)
        {
            Send(Command.SetOutputLevel, w => w.Write(level));
        }

        public void SetOutputFrequency(int frequency)
        {
            // The frequency is cast to ushort, so values above 65535 wrap, for example 70000
            // becomes 4464.
            Send(Command.SetFrequency, w => w.Write((ushort)frequency));
        }

        public void SetToneSwitchMode(bool isInverse, ToneSwitchType toneSwitchType)
        {
            // The mode byte goes first, then the inverse flag, which BinaryWriter writes as one
            // byte.
            Send(Command.SetToneSwitchMode, w => { w.Write((byte)toneSwitchType); w.Write(isInverse); });
        }

        public void SetToneSwitch(ToneSwitch toneSwitch)
        {
            Send(Command.SetToneSwitch, w => w.Write((byte)toneSwitch));
        }

        public void SetOutputSpeaker(Speaker speaker)
        {
            Send(Command.SetOutput, w => w.Write((byte)speaker));
        }

        public void SetPulseOnOffTime(ushort onTime, ushort offTime)
        {
            Send(Command.SetPulseOnOffTime, w => { w.Write(onTime); w.Write(offTime); });
        }

        public void SetSignal(StimuliType stimuliType)
        {
            // The unchecked cast makes Undefined (-1) go out as the byte 0xFF.
            Send(Command.SetSignal, w => w.Write(unchecked((byte)stimuliType)));
        }

        public void SetSinglePulseTime(ushort time)
        {
            Send(Command.SetSinglePulseTime, w => w.Write(time));
        }

        public void SetToneSwitchRiseFallTime(ushort time)
        {
            Send(Command.SetToneSwitchRiseFallTime, w => w.Write(time));
        }

        public void SetupWarble(float warbleFrequency, ushort warbleIntensity, WarbleType warbleType)
        {
            // Written in this order: 4-byte float, 2-byte ushort, then the type as one byte.
            Send(Command.SetupWarble, w => { w.Write(warbleFrequency); w.Write(warbleIntensity); w.Write((byte)warbleType); });
        }

        private byte[] Send(Command command, Action<BinaryWriter> writeValues)
        {
            // The mask always precedes the values. A null writer, as the Get calls pass, sends the
            // mask only.
            return m_device.Send(command, w => { w.Write(m_mask); writeValues?.Invoke(w); });
        }
    }
}
