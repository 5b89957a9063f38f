/*
 * Sends the operator's microphone only to the assistant monitor, acting as its own hardware
 * resource user with one input and no output. Turning sound on asks the index provider for an
 * input index for the current signal type. It then sets that input and its calibration, points the
 * assistant monitor mask at it and feeds it to a private VU meter. Turning sound off clears the
 * mask and the index. HardwareIndexProvider, EnumConverter and InputControl must be set before
 * sound is turned on, because SetupInput uses all three.
 */
using System;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    internal class TalkForwardIntercom : ITalkForwardIntercom, IHardwareResourceUser
    {
        #region Implementation of IForward
        public event VuMeterDelegate VuMeterData = _ => { };
        public event LevelChangedDelegate MicLevelChanged = _ => { };

        private readonly IAudiometerControl audiometerControl;
        private IHardwareIndexProvider hardwareIndexProvider;
        private bool talkForwardStatus;
        /// <summary>
        /// -1 means no input is held.
        /// </summary>
        private int hardwareInputIndex = -1;
        private readonly Audiometer audiometer;
        private readonly IVuMeter vuMeter;
        internal TalkForwardIntercom(Audiometer audiometer, ICalibrationReader calibrationValues, IAudiometerControl audiometerControl, IMicrophoneSense microphoneSense, IAudiometerStandard standard, CalibrationFeatures calibrationFeatures)
        {
            SignalType = SignalType.ExternalInput2Ch;
            this.audiometer = audiometer;
            this.audiometerControl = audiometerControl;
            // The virtual channel is not stored; its hardware channel is used only to relay
            // microphone-level events.
            var hardwareChannel = (HardwareChannel)new VirtualChannel(audiometer, calibrationValues, standard, calibrationFeatures) { LevelMode = LevelMode.ReferenceEquivalentThresholdSoundPressureLevel }.HardwareChannel1;
            hardwareChannel.LevelMode = LevelMode.ReferenceEquivalentThresholdSoundPressureLevel;
            if (microphoneSense != null)
            {
                microphoneSense.MicrophoneChangeEvent += OnMicrophoneChange;
            }
            hardwareChannel.MicLevelChanged += HardwareChannelMicLevelChanged;
            vuMeter = audiometerControl.NewVuMeter();
            vuMeter.VuMeterData += VuMeterUpdate;
            // The non-short-circuit & gives the same result as && here. A parent stop turns sound
            // off but keeps talkForwardStatus, so a restart turns it back on.
            audiometer.RunningChanged += isRunning => TurnSoundOn(talkForwardStatus & isRunning);
        }

        public SignalType SignalType { get; set; }

        public bool SoundOn
        {
            get
            {
                return talkForwardStatus;
            }
            set
            {
                // The status is stored before the check, so on hardware without an assistant
                // monitor output SoundOn returns the new value even though the set threw.
                talkForwardStatus = value;
                if (audiometerControl.AssistantMonitorOutput == null)
                {
                    throw new NotSupportedException("TalkForwardIntercom is intended to be used with Assistant Monitor Output, but this is not supported by current hardware");
                }

                TurnSoundOn(value);
            }
        }

        public int HardwareInputIndex => hardwareInputIndex;

        public int HardwareOutputIndex => -1;

        public void ResetHardwareInputIndex()
        {
            // A reset request is ignored while sound is on, so the held input index stays.
            if (talkForwardStatus)
            {
                return;
            }
            hardwareInputIndex = -1;
        }

        public void ResetHardwareOutputIndex()
        {
        }

        public int VuMeterOffset => 0;

        /// <summary>
        /// Reported as muted whenever talk-forward is off.
        /// </summary>
        public bool Mute => !talkForwardStatus;

        public IHardwareIndexProvider HardwareIndexProvider
        {
            set
            {
                hardwareIndexProvider = value;
                hardwareIndexProvider.AddResourceUser(this);
            }
        }

        public EnumConverter EnumConverter { private get; set; }
        public IInputControl InputControl { private get; set; }

        #endregion

        #region event handlers
        private void HardwareChannelMicLevelChanged(double levelParm)
        {
            MicLevelChanged.Invoke(levelParm);
        }


        private void OnMicrophoneChange(SignalType microphone)
        {
            // On a microphone change while on, the input is set up again for the current signal
            // type.
            if (!talkForwardStatus)
            {
                return;
            }
            SetupInput();
        }
        #endregion

        #region private methods

        private void SetupInput()
        {
            if (!talkForwardStatus)
            {
                return;
            }
            // On -1 no input was available: nothing is configured and the previous mask stays as
            // it was.
            hardwareInputIndex = hardwareIndexProvider.GetInputIndex(SignalType, 0);
            if (hardwareInputIndex == -1)
            {
                return;
            }
            InputControl[hardwareInputIndex].Input = EnumConverter.GetInput(SignalType);
            audiometer.SetInputCalibration(SignalType, audiometer.GetInputCalibration(SignalType));
            // The mask selects just this one input.
            if (audiometerControl.AssistantMonitorOutput != null)
            {
                audiometerControl.AssistantMonitorOutput.ExternalInputMask = BitHelper.GetBitmask(hardwareInputIndex);
            }
            vuMeter.SetAnalogInput(InputControl[hardwareInputIndex]);
        }

        private void VuMeterUpdate(double level)
        {
            VuMeterData.Invoke(level);
        }

        public void TurnSoundOn(bool value)
        {
            if (value)
            {
                SetupInput();
            }
            else
            {
                if (audiometerControl.AssistantMonitorOutput != null)
                {
                    audiometerControl.AssistantMonitorOutput.ExternalInputMask = 0;
                }
                hardwareInputIndex = -1;
            }
            // The VU meter follows the requested state even when setup found no input.
            vuMeter.Active = value;
        }
        #endregion
    }
}
