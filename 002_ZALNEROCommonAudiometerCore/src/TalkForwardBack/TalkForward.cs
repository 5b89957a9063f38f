/*
 * Routes the operator's microphone to the patient through two hardware channels taken from two
 * private virtual channels, applying one stored level to both. Turning sound on saves the mute
 * state of the device's own virtual channels and monitors, mutes them, applies the level, unmutes
 * the outputs in use and, when enabled, points the assistant monitor at both inputs. Turning sound
 * off reverses this and releases the channels' hardware indices. The allowed maximum combines both
 * channels' limits through a strategy chosen from the hardware's TalkForwardMode feature. Level
 * changes reach the hardware only while sound is on.
 */
using System;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    internal class TalkForward : ITalkForward
    {
        #region Implementation of IForward
        public event VuMeterDelegate VuMeterData = level => { };
        public event LevelChangedDelegate MicLevelChanged = _ => { };

        private readonly HardwareChannel hardwareChannel1;
        private readonly HardwareChannel hardwareChannel2;
        private readonly IAudiometer audiometer;
        private readonly IAudiometerControl audiometerControl;
        private bool soundOn;
        private double level;
        /// <summary>
        /// Monitor on/off states that are saved when sound turns on and put back when it turns off;
        /// the constructor also captures them once.
        /// </summary>
        private bool oldMonitor1Status;
        private bool oldMonitor2Status;
        private readonly VirtualChannel virtualChannel1;
        private readonly VirtualChannel virtualChannel2;
        /// <summary>
        /// True only between turning sound on and the next turn-off, so the saved states are
        /// restored once, and a turn-off without an earlier turn-on restores nothing.
        /// </summary>
        private bool hasOldStatus;
        private readonly IMaxStrategy maxStrategy;
        private bool autoExtendedRange;
        private readonly IMonitorOutput assistantMonitorOutput;
        /// <summary>
        /// Saved mute states of the device's own virtual channels; they start as muted until the
        /// first turn-on overwrites them.
        /// </summary>
        private bool virtualCh1OldMuteStatus = true;
        private bool virtualCh2OldMuteStatus = true;
        /// <summary>
        /// On by default; when false, neither turn-on nor turn-off touches the assistant monitor's
        /// input mask.
        /// </summary>
        private bool activateAssitantRouting = true;

        internal TalkForward(Audiometer parent, ICalibrationReader calibrationValues, IAudiometerControl audiometerControl, IMicrophoneSense microphoneSense, IAudiometerStandard standard, CalibrationFeatures calibrationFeatures, FeatureTable hardwareFeatures)
        {
            audiometer = parent;
            this.audiometerControl = audiometerControl;
            // The private virtual channels supply the two hardware channels and receive LevelMode
            // changes; both start in reference-equivalent threshold sound pressure level mode.
            virtualChannel1 = new VirtualChannel(parent, calibrationValues, standard, calibrationFeatures) { LevelMode = LevelMode.ReferenceEquivalentThresholdSoundPressureLevel };
            hardwareChannel1 = (HardwareChannel)virtualChannel1.HardwareChannel1;
            hardwareChannel1.MicLevelChanged += HardwareChannelMicLevelChanged;
            virtualChannel2 = new VirtualChannel(parent, calibrationValues, standard, calibrationFeatures) { LevelMode = LevelMode.ReferenceEquivalentThresholdSoundPressureLevel };
            hardwareChannel2 = (HardwareChannel)virtualChannel2.HardwareChannel1;
            SignalType = SignalType.ExternalInput2Ch;
            maxStrategy = GetTalkForwardMaxStrategy(hardwareFeatures);
            if (microphoneSense != null)
            {
                microphoneSense.MicrophoneChangeEvent += OnMicrophoneChange;
            }
            // Channel 2 shares the handler named for channel 1, so MicLevelChanged fires for
            // either channel's microphone level.
            hardwareChannel2.MicLevelChanged += HardwareChannelMicLevelChanged;
            if (audiometer.Monitor1 != null)
            {
                oldMonitor1Status = audiometer.Monitor1.On;
            }
            if (audiometer.Monitor2 != null)
            {
                oldMonitor2Status = audiometer.Monitor2.On;
            }
            assistantMonitorOutput = parent.AssistantMonitorOutput;
        }

        public SignalType SignalType
        {
            get
            {
                // Reads channel 1 only; the setter always keeps both channels equal.
                return hardwareChannel1.SignalType;
            }

            set
            {
                hardwareChannel1.SignalType = value;
                hardwareChannel2.SignalType = value;
            }
        }

        public double Level
        {
            get
            {
                return level;
            }
            set
            {
                // The limit is enforced only while sound is on; with sound off any value is stored
                // and is later clamped per channel when sound comes on.
                if (value > MaxLevel && SoundOn)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Current level {0}dB is higher than the maximum level of {1}db", value, MaxLevel));
                }

                level = value;
                SetLevel();
            }
        }

        public LevelMode LevelMode
        {
            get
            {
                return hardwareChannel1.LevelMode;
            }

            set
            {
                virtualChannel1.LevelMode = value;
                virtualChannel2.LevelMode = value;
            }
        }

        public bool AutoExtendedRange
        {
            get
            {
                return autoExtendedRange;
            }

            set
            {
                autoExtendedRange = value;
                // Re-applied because the mode changes both each channel's maximum and whether
                // extended range is used.
                SetLevel();
            }
        }

        public double MaxLevel
        {
            get
            {
                // For example, channel maxima of 100 and 90 give 90 with LowestMax and 100 with
                // HighestMax.
                return maxStrategy.GetMax(GetMax(hardwareChannel1), GetMax(hardwareChannel2));
            }
        }

        public bool SoundOn
        {
            get
            {
                return soundOn;
            }

            set
            {
                soundOn = value;
                if (value)
                {
                    if (!hasOldStatus)
                    {
                        // Saved before the mutes below, so turn-off can put the operator's states
                        // back.
                        virtualCh1OldMuteStatus = audiometer.VirtualChannel1.Mute;
                        virtualCh2OldMuteStatus = audiometer.VirtualChannel2.Mute;
                        if (audiometer.Monitor1 != null)
                        {
                            oldMonitor1Status = audiometer.Monitor1.On;
                        }
                        if (audiometer.Monitor2 != null)
                        {
                            oldMonitor2Status = audiometer.Monitor2.On;
                        }
                    }
                    hasOldStatus = true;
                    // The device's own virtual channels are muted while talking forward.
                    audiometer.VirtualChannel1.Mute = true;
                    audiometer.VirtualChannel2.Mute = true;
                    // Level and range are set before the outputs below are unmuted.
                    SetLevel();
                    // A channel with no output transducer keeps its current mute state.
                    if (Output1 != OutputTransducer.None)
                    {
                        hardwareChannel1.Mute = false;
                    }
                    if (Output2 != OutputTransducer.None)
                    {
                        hardwareChannel2.Mute = false;
                    }
                    // VU data is taken from channel 1 only.
                    hardwareChannel1.VuMeterData -= VuMeterEvent;
                    hardwareChannel1.VuMeterData += VuMeterEvent;
                    SetMonitorStatus(false, false);
                    hardwareChannel1.ToneSwitch = true;
                    hardwareChannel2.ToneSwitch = true;
                    // Runs after soundOn is set, because it does nothing while sound is off.
                    UpdateAssistantExternalInput();
                }
                else
                {
                    // Turn-off reverses turn-on: first the tone switches and outputs, then the
                    // monitors, the assistant mask, the VU subscription and the hardware indices.
                    hardwareChannel2.ToneSwitch = false;
                    hardwareChannel1.ToneSwitch = false;
                    hardwareChannel2.Mute = true;
                    hardwareChannel1.Mute = true;
                    if (hasOldStatus)
                    {
                        SetMonitorStatus(oldMonitor1Status, oldMonitor2Status);
                    }
                    if (assistantMonitorOutput != null && activateAssitantRouting)
                    {
                        assistantMonitorOutput.ExternalInputMask = 0;
                    }
                    hardwareChannel1.VuMeterData -= VuMeterEvent;
                    // Indices are released only after the outputs are muted.
                    hardwareChannel2.ResetHardwareOutputIndex();
                    hardwareChannel1.ResetHardwareOutputIndex();
                    hardwareChannel2.ResetHardwareInputIndex();
                    hardwareChannel1.ResetHardwareInputIndex();
                    if (hasOldStatus)
                    {
                        // The restore order depends on the tone-switch slave mode of the device's
                        // first virtual channel: channel 1 goes first in slave mode, channel 2
                        // goes first otherwise.
                        if (audiometer.VirtualChannel1 is VirtualChannel channel && channel.ToneSwitchSlaveMode)
                        {
                            audiometer.VirtualChannel1.Mute = virtualCh1OldMuteStatus;
                            audiometer.VirtualChannel2.Mute = virtualCh2OldMuteStatus;
                        }
                        else
                        {
                            audiometer.VirtualChannel2.Mute = virtualCh2OldMuteStatus;
                            audiometer.VirtualChannel1.Mute = virtualCh1OldMuteStatus;
                        }
                        hasOldStatus = false;
                    }
                }
            }
        }

        private void SetMonitorStatus(bool monitor1, bool monitor2)
        {
            // A missing monitor is skipped without error.
            if (audiometer.Monitor1 != null)
            {
                audiometer.Monitor1.On = monitor1;
            }
            if (audiometer.Monitor2 != null)
            {
                audiometer.Monitor2.On = monitor2;
            }
        }

        private void UpdateAssistantExternalInput()
        {
            if (!soundOn)
            {
                return;
            }

            if (assistantMonitorOutput != null && activateAssitantRouting)
            {
                // The mask is built from both channels' current input indices.
                assistantMonitorOutput.ExternalInputMask = BitHelper.GetBitmask(hardwareChannel1.HardwareInputIndex,
                    hardwareChannel2.HardwareInputIndex);
            }
        }

        public OutputTransducer Output1
        {
            get
            {
                return hardwareChannel1.Output;
            }

            set
            {
                hardwareChannel1.Output = value;
            }
        }

        public OutputTransducer Output2
        {
            get
            {
                return hardwareChannel2.Output;
            }

            set
            {
                hardwareChannel2.Output = value;
            }
        }

        public bool ActivateAssitantRouting
        {
            get
            {
                return activateAssitantRouting;
            }

            set
            {
                activateAssitantRouting = value;
                UpdateAssistantExternalInput();
            }
        }
        #endregion

        public IHardwareIndexProvider HardwareIndexProvider
        {
            set
            {
                // Each assignment registers both channels again; there is no getter.
                value.AddResourceUser(hardwareChannel1);
                value.AddResourceUser(hardwareChannel2);
            }
        }

        #region event handlers

        private void HardwareChannelMicLevelChanged(double levelParm)
        {
            MicLevelChanged.Invoke(levelParm);
        }


        private void VuMeterEvent(double levelParm)
        {
            VuMeterData.Invoke(levelParm);
        }

        private void OnMicrophoneChange(SignalType microphone)
        {
            // Re-sends the assistant mask from the channels' current input indices; nothing
            // happens while sound is off.
            UpdateAssistantExternalInput();
        }

        #endregion
        #region private methods

        private void SetLevel()
        {
            // While sound is off, the stored level is applied only at the next turn-on.
            if (!SoundOn)
            {
                return;
            }

            SetLevel(hardwareChannel1);
            SetLevel(hardwareChannel2);
        }

        private double GetMax(IHardwareChannel hardwareChannel)
        {
            if (hardwareChannel.SignalType == SignalType.None || hardwareChannel.Output == OutputTransducer.None)
            {
                // An unused channel reports 120, which leaves LowestMax to the other channel:
                // min(100, 120) = 100.
                return 120;
            }

            if (AutoExtendedRange)
            {
                return hardwareChannel.MaxLevel;
            }

            switch (hardwareChannel.ExtendedRangeMode)
            {
                case ExtendedRangeMode.Allowed:
                    // Without AutoExtendedRange, Allowed mode holds back the top 20 dB: a hardware
                    // maximum of 120 gives 100.
                    return hardwareChannel.MaxLevel - 20;
                case ExtendedRangeMode.NormalRange:
                case ExtendedRangeMode.ExtendedRange:
                    return hardwareChannel.MaxLevel;
                default:
                    // Any other mode throws, which also makes MaxLevel and SetLevel throw.
                    throw new ArgumentException();
            }
        }

        private void SetLevel(HardwareChannel hardwareChannel)
        {
            var max = GetMax(hardwareChannel);
            // Clamped per channel: level 110 with a channel maximum of 100 sends 100, while the
            // stored level stays 110.
            var actualLevel = Math.Min(level, max);
            var extendedRange = false;
            if (AutoExtendedRange && hardwareChannel.ExtendedRangeMode == ExtendedRangeMode.Allowed)
            {
                // Extended range covers the top 20 dB of the full range: with a maximum of 120,
                // level 105 selects it and 95 does not.
                extendedRange = actualLevel > max - 20.0;
            }
            // Channel 2's current state is also checked, so setting channel 1 while channel 2
            // still differs sends channel 1 through the mute path too.
            if (hardwareChannel.ExtendedRange != extendedRange || hardwareChannel2.ExtendedRange != extendedRange)
            {
                SetExtendedRangeAndLevel(hardwareChannel, extendedRange, actualLevel);
            }
            else                // just set the level without having to do _MUTE, _EXTENDED_RANGE, _level dance, as then we keep talking.
            {
                hardwareChannel.Level = actualLevel;
            }
        }

        private static void SetExtendedRangeAndLevel(HardwareChannel hardwareChannel, bool extendedRange,
            double actualLevel)
        {
            // True when the channel is currently unmuted; a channel that was already muted stays
            // muted afterwards.
            var mute = !hardwareChannel.Mute;
            if (mute)
            {
                hardwareChannel.Mute = true;         // streams version of '_MUTE' to avoid unexpected peak levels
            }
            hardwareChannel.ExtendedRange = extendedRange;
            hardwareChannel.Level = actualLevel;
            if (mute)
            {
                hardwareChannel.Mute = false;     // streams version of '_MUTE' to avoid unexpected peak levels
            }
        }
        
        private static IMaxStrategy GetTalkForwardMaxStrategy(FeatureTable hardwareFeatures)
        {
            // Matching is exact and case-sensitive, so "lowestmax" takes the default branch.
            var mode = hardwareFeatures.GetFeatureValue<string>("TalkForwardMode");
            switch (mode)
            {
                case "LowestMax":
                    return new LowestMaxStrategy();
                case "HighestMax":
                    return new HighestMaxStrategy();
                default:
                    // Defaults to LowestMax!
                    return new LowestMaxStrategy();
            }
        }
        #endregion
    }
}
