/*
 * Routes the selected microphone to the assistant monitor output instead of a test channel. While
 * sound is on, it obtains an input index from the shared hardware index provider and configures
 * that input and its adjustment. It then points the assistant monitor's external input mask and a
 * VU meter at that input. Turning sound off clears the mask and releases the index. As a
 * registered resource user it holds only an input index, Mute reports whether one is assigned, and
 * RunningState changes replay the on or off path while sound is on.
 */
using System;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.CommonTools.EventTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.TalkForwardBack
{
    internal class TalkForwardIntercom : ITalkForwardIntercom, IHardwareResourceUser
    {
        private readonly IHardwareIndexProvider hardwareIndexProvider;
        private readonly IInputAdjust inputAdjust;
        private readonly EnumConverter enumConverter;
        private readonly IInputControl inputControl;
        private bool soundOn;
        public event VuMeterDelegate VuMeterData = i => { };
        public event LevelChangedDelegate MicLevelChanged = i => { };
        private readonly IVuMeter vuMeter;
        private readonly IMonitorOutput assistantMonitorOutput;

        #region IHardwareResourceUser
        /// <summary>
        /// -1 means no input is held. SetupInput assigns the index, and it is cleared when sound
        /// goes off.
        /// </summary>
        public int HardwareInputIndex { get; private set; } = -1;

        /// <summary>
        /// No output is ever claimed.
        /// </summary>
        public int HardwareOutputIndex => -1;

        #endregion

        internal TalkForwardIntercom(IAudiometerControl audiometerControl, IMicrophoneSense microphoneSense, IHardwareIndexProvider hardwareIndexProvider, IInputAdjust inputAdjust, EnumConverter enumConverter, IInputControl inputControl, IMonitorOutput assistantMonitorOutput, RunningState runningState)
        {
            SignalType = SignalType.Microphone;
            this.hardwareIndexProvider = hardwareIndexProvider;
            this.inputAdjust = inputAdjust;
            this.enumConverter = enumConverter;
            this.inputControl = inputControl;
            this.assistantMonitorOutput = assistantMonitorOutput;
            audiometerControl.InputDampningChanged += OnInputDampingChanged;
            vuMeter = audiometerControl.NewVuMeter();
            vuMeter.VuMeterData += VuMeterUpdate;

            if (microphoneSense != null)
            {
                microphoneSense.MicrophoneChangeEvent += OnMicrophoneChange; 
            }

            hardwareIndexProvider.AddResourceUser(this);
            runningState.Started += DelegateHelper.InvokeIf(() => soundOn, () => TurnSoundOn(true));
            runningState.Stopped += DelegateHelper.InvokeIf(() => soundOn, () => TurnSoundOn(false));
        }

        public SignalType SignalType { get; set; }

        public bool SoundOn
        {
            get { return soundOn; }
            set
            {
                // Throws when the hardware has no assistant monitor output, because both the on
                // path and the off path write its mask.
                soundOn = value;
                if (assistantMonitorOutput == null)
                {
                    throw new NotSupportedException("TalkForwardIntercom is intended to be used with Assistant Monitor Output, but this is not supported by current hardware");
                }
                TurnSoundOn(value);
            }
        }

        #region IHardwareResourceUser
        public void ResetHardwareInputIndex()
        {
            // A reset request is honoured only while sound is off, so an active intercom keeps its
            // input.
            if (!soundOn)
            {
                HardwareInputIndex = -1;
            }
        }

        public void ResetHardwareOutputIndex()
        {
        }

        #endregion
        public int VuMeterOffset => 0;

        public bool Mute => HardwareInputIndex == -1;

        private void OnMicrophoneChange(SignalType microphone)
        {
            if (!soundOn)
            {
                return;
            }
            SetupInput();
        }

        private void SetupInput()
        {
            if (!soundOn)
            {
                return;
            }
            // When no input is available for the signal type the index is -1. The method then
            // stops with nothing routed, and Mute stays true.
            HardwareInputIndex = hardwareIndexProvider.GetInputIndex(SignalType, 0);
            if (HardwareInputIndex == -1)
            {
                return;
            }
            inputControl[HardwareInputIndex].Input = enumConverter.GetInput(SignalType);
            inputAdjust.UpdateAdjustment(SignalType);
            // Only the bit for this input is set, replacing any earlier mask.
            assistantMonitorOutput.ExternalInputMask = BitHelper.GetBitmask(HardwareInputIndex);
            vuMeter.SetAnalogInput(inputControl[HardwareInputIndex], null);
        }

        private void VuMeterUpdate(double level)
        {
            VuMeterData(level);
        }

        private void TurnSoundOn(bool value)
        {
            if (value)
            {
                SetupInput();
            }
            else
            {
                assistantMonitorOutput.ExternalInputMask = 0;
                HardwareInputIndex = -1;
            }
            // The VU meter is active exactly while sound is on, even when no input index could be
            // obtained.
            vuMeter.Active = value;
        }

        private void OnInputDampingChanged(double level, int index)
        {
            // Damping changes on other inputs are ignored.
            if (HardwareInputIndex == index)
            {
                MicLevelChanged(level);
            }
        }
    }
}
