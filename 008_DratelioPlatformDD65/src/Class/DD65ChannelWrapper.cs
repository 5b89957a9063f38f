/*
 * Adapts one TeslaChannel to IDeviceChannel by translating the connector's own enums into the
 * library's types. Every command goes through a ThrottlingDispatcher that this channel shares with
 * its owning device wrapper and the other channels. Each Async method wraps a channel call in a
 * queued action and returns the dispatcher's task, which becomes true once the action has run.
 * Frequency and level are cached so that repeated requests skip unchanged device calls. The
 * inverse flag and switch type are cached because the device takes them together in one
 * tone-switch-mode call. Maximum output levels are read once at construction and used to reject
 * out-of-range settings before anything is queued.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Seldavex.Hardware.TeslaAPI;
using Seldavex.Hardware.TeslaAPI.Enums;
using Dratelio.Platform.DD65.Interfaces;

namespace Dratelio.Platform.DD65.Class
{
    using Dratelio.Platform.DD65.Enums;

    /// <summary>
    /// Wrapper class to provide more realistic types for the teslas channel functions
    /// </summary>
    internal class DD65ChannelWrapper : IDeviceChannel
    {
        /// <summary>
        /// Last inverse flag and switch type. Both are kept because SetToneSwitchMode needs both,
        /// so changing either one re-sends the remembered value of the other.
        /// </summary>
        private bool m_isInverse;
        private Seldavex.Hardware.TeslaAPI.Enums.ToneSwitchType m_toneSwitchType;
        /// <summary>
        /// No real setting matches these starting values, so the first
        /// SetFrequencyAndOutputLevelAsync always sends both the level and the frequency to the
        /// channel.
        /// </summary>
        private int m_currentFrequency = int.MinValue;
        private float m_outputLevel = float.MinValue;

        public DD65ChannelWrapper(TeslaChannel targetChannel, ThrottlingDispatcher throttlingDispatcher)
        {
            TargetChannel = targetChannel;
            ThrottlingDispatcher = throttlingDispatcher;
            // Reads the channel's frequency and level limits only once and never refreshes them,
            // so a wrapper keeps the limits that applied when it was created.
            MaxOutputLevels = TargetChannel.GetMax().Select(e => new Tone(e.Frequency, e.Level)).ToArray();
        }

        protected ThrottlingDispatcher ThrottlingDispatcher { get; }

        protected TeslaChannel TargetChannel { get; }

        public Tone[] MaxOutputLevels { get; }

        public float GetOutputLevel()
        {
            return TargetChannel.GetOutputLevel();
        }

        public ushort GetPulseDelayTime()
        {
            return TargetChannel.GetPulseDelayTime();
        }

        /// <summary>
        /// Returns a completed false task without queuing when the pair fails
        /// CanSetFrequencyAndLevel. For example, if the limits hold 1000 Hz at 80, then (1000, 85)
        /// returns false and (1000, 70) is queued.
        /// </summary>
        public Task<bool> SetFrequencyAndOutputLevelAsync(int frequency, float outputLevel)
        {
            if (CanSetFrequencyAndLevel(frequency, outputLevel))
            {
                return ThrottlingDispatcher.InvokeAsync(() =>
                {
                    // outputLevel has to be set before frequency
                    if (!m_outputLevel.Equals(outputLevel))
                    {
                        TargetChannel.SetOutputLevel(outputLevel);
                    }
                    // The cache is updated only after the device call returns. If SetOutputLevel
                    // throws, the old cached value stays, and the next request with the same level
                    // sends it again.
                    m_outputLevel = outputLevel;

                    if (m_currentFrequency != frequency)
                    {
                        TargetChannel.SetOutputFrequency(frequency);
                    }
                    m_currentFrequency = frequency;
                });
            }

            return Task.FromResult(false);
        }

        /// <summary>
        ///     Gets a value indicating whether the setting is allowed with the given values. Check of the MaxOutputLevels
        /// </summary>
        internal bool CanSetFrequencyAndLevel(int frequency, float outputLevel)
        {
            // Takes the first limit entry for this exact frequency. A frequency missing from the
            // table gives null, so the check fails. The comparison uses <=, so a level equal to
            // the maximum is allowed.
            var maxLevel = this.MaxOutputLevels?.FirstOrDefault(p => p.Frequency == frequency)?.Level;
            return MaxOutputLevels.Any(p => frequency == p.Frequency) && maxLevel.HasValue && outputLevel <= maxLevel;
        }

        public Task<bool> PresentToneAsync(bool isOn, bool isInverse = true)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { PresentTone(isOn, isInverse); });
        }

        /// <summary>
        /// Runs directly on the caller's thread; only PresentToneAsync puts it on the dispatcher.
        /// The mode is sent before the on/off switch so that this inverse flag and the stored
        /// switch type apply to the tone being switched.
        /// </summary>
        public void PresentTone(bool isOn, bool isInverse = true)
        {
            m_isInverse = isInverse;
            TargetChannel.SetToneSwitchMode(isInverse, m_toneSwitchType);
            TargetChannel.SetToneSwitch(isOn ? ToneSwitch.ON : ToneSwitch.OFF);
        }

        public Task<bool> SetOutputEarSideAsync(EarSide earSide)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { SetEarSide(earSide); });
        }

        private void SetEarSide(EarSide earSide)
        {
            // EarSide values outside these three cases send nothing, yet the queued task still
            // reports true.
            switch (earSide)
            {
                case EarSide.Left:
                    TargetChannel.SetOutputSpeaker(Speaker.Left);
                    break;

                case EarSide.None:
                    TargetChannel.SetOutputSpeaker(Speaker.None);
                    break;

                case EarSide.Right:
                    TargetChannel.SetOutputSpeaker(Speaker.Right);
                    break;
            }
        }

        public Task<bool> SetPulseDelayTimeAsync(ushort value)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { TargetChannel.SetPulseDelayTime(value); });
        }

        public Task<bool> SetPulseOnOffTimeAsync(ushort pulseOnTimeSent, ushort pulseOffTimeSent)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { TargetChannel.SetPulseOnOffTime(pulseOnTimeSent, pulseOffTimeSent); });
        }

        public Task<bool> SetSignalAsync(StimulusType stimulusType)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { SetStimulusType(stimulusType); });
        }

        private void SetStimulusType(StimulusType stimulusType)
        {
            // Values outside these cases send no signal, and the queued task still reports true.
            switch (stimulusType)
            {
                case StimulusType.Undefined:
                    TargetChannel.SetSignal(StimuliType.Undefined);
                    break;

                case StimulusType.NoOutput:
                    TargetChannel.SetSignal(StimuliType.NoOutput);
                    break;

                case StimulusType.PureTone:
                    TargetChannel.SetSignal(StimuliType.PureTone);
                    break;

                case StimulusType.WarbleTone:
                    TargetChannel.SetSignal(StimuliType.WarbleTone);
                    break;
            }
        }

        public Task<bool> SetSinglePulseTimeAsync(ushort singlePusleTime)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { TargetChannel.SetSinglePulseTime(singlePusleTime); });
        }

        public Task<bool> SetToneSwitchRiseFallTimeAsync(ushort time)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { TargetChannel.SetToneSwitchRiseFallTime(time); });
        }

        public Task<bool> SetToneSwitchTypeAsync(ToneSwitchType switchType)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { SetToneSwitch(switchType); });
        }


        private void SetToneSwitch(ToneSwitchType switchType)
        {
            // An unrecognised value keeps the previous switch type, which is still re-sent
            // together with the stored inverse flag.
            switch (switchType)
            {
                case ToneSwitchType.Continuous:
                    m_toneSwitchType = Seldavex.Hardware.TeslaAPI.Enums.ToneSwitchType.TONE_CONTINUOUS;
                    break;

                case ToneSwitchType.Pulse:
                    m_toneSwitchType = Seldavex.Hardware.TeslaAPI.Enums.ToneSwitchType.TONE_PUSLE;
                    break;

                case ToneSwitchType.ReversePulse:
                    m_toneSwitchType = Seldavex.Hardware.TeslaAPI.Enums.ToneSwitchType.TONE_REV_PULSE;
                    break;
            }

            TargetChannel.SetToneSwitchMode(m_isInverse, m_toneSwitchType);
        }

        public Task<bool> SetupWarbleAsync(float warbleFrequency, ushort warbleIntensity, WarbleType warbleType)
        {
            return ThrottlingDispatcher.InvokeAsync(() => { SetWarbleSettings(warbleFrequency, warbleIntensity, warbleType); });
        }

        private void SetWarbleSettings(float warbleFrequency, ushort warbleIntensity, WarbleType warbleType)
        {
            // An unrecognised warble type sends nothing to the channel.
            switch (warbleType)
            {
                case WarbleType.Sinus:
                    TargetChannel.SetupWarble(warbleFrequency, warbleIntensity, Seldavex.Hardware.TeslaAPI.Enums.WarbleType.WARBLE_SINUS);
                    break;

                case WarbleType.Square:
                    TargetChannel.SetupWarble(warbleFrequency, warbleIntensity, Seldavex.Hardware.TeslaAPI.Enums.WarbleType.WARBLE_SQUARE);
                    break;

                case WarbleType.Triangle:
                    TargetChannel.SetupWarble(warbleFrequency, warbleIntensity, Seldavex.Hardware.TeslaAPI.Enums.WarbleType.WARBLE_TRIANGLE);
                    break;
            }
        }
    }
}
