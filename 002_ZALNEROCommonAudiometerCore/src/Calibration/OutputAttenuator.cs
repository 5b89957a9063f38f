/*
 * Controls one output channel in a calibration run: transducer, test signal and its source,
 * frequency, attenuator and calibration levels, range, tone switch and pulsing. The audiometer
 * channel with the same index supplies the tone switch and pulse controls. Start and Stop
 * subscribe and unsubscribe the pulse change event, which is re-raised as SoundChange.
 * ConvertSignal maps a test signal to a hardware signal type and to the input channel that feeds
 * it.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using SignalType = ZALNERO.Common.HardwareControl.Hardware.SignalType;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    class OutputAttenuator : GeneralHardware.HardwareCalibration.IOutputAttenuator
    {
        private readonly IOutput outputControl;
        private readonly IInputControl inputControl;
        private readonly IToneSwitch toneSwitchControl;
        private readonly IPulse pulseControl;
        private GeneralHardware.HardwareCalibration.TestSignal signal;
        /// <summary>
        /// Source channel from the last Signal set; 0 for generated signals.
        /// </summary>
        private int inputIndex;

        private readonly ITalkBackControl talkBackControl;

        public event SoundChangeDelegate SoundChange = b => { };

        /// <summary>
        /// Microphone inputs 1 to 7, then TalkBack. SupportedSignals takes the leading entries
        /// according to the input count, and ConvertSignal uses an entry's position as the input
        /// channel number.
        /// </summary>
        internal static readonly GeneralHardware.HardwareCalibration.TestSignal[] InputSignals = new[] { GeneralHardware.HardwareCalibration.TestSignal.MicrophoneInput1, GeneralHardware.HardwareCalibration.TestSignal.MicrophoneInput2, GeneralHardware.HardwareCalibration.TestSignal.MicrophoneInput3, GeneralHardware.HardwareCalibration.TestSignal.MicrophoneInput4, GeneralHardware.HardwareCalibration.TestSignal.MicrophoneInput5, GeneralHardware.HardwareCalibration.TestSignal.MicrophoneInput6, GeneralHardware.HardwareCalibration.TestSignal.MicrophoneInput7, GeneralHardware.HardwareCalibration.TestSignal.TalkBack };

        public OutputAttenuator(IHardwareControl hardwareControl, int index)
        {
            var outputControl = hardwareControl.GetControlInterface<IOutputControl>();
            this.outputControl = outputControl[index];
            this.inputControl = hardwareControl.GetControlInterface<IInputControl>();
            this.talkBackControl = hardwareControl.GetControlInterface<ITalkBackControl>();
            var audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();
            toneSwitchControl = audiometerControl[index].ToneSwitch;
            pulseControl = audiometerControl[index].Pulse;
        }

        public void Start()
        {
            pulseControl.ToneSwitchPulseChange += pulseControl_ToneSwitchPulseChange;
        }

        public void Stop()
        {
            pulseControl.ToneSwitchPulseChange -= pulseControl_ToneSwitchPulseChange;
        }

        public GeneralHardware.HardwareCalibration.DirectOutputTransducer Output
        {
            get
            {
                return (GeneralHardware.HardwareCalibration.DirectOutputTransducer)outputControl.Output;
                
            }
            set
            {
                outputControl.Output = (HardwareControl.Hardware.OutputTransducer)value;
            }
        }

        public GeneralHardware.HardwareCalibration.TestSignal Signal
        {
            get
            {
                // Returns the value cached by the last successful set, not a value read back from
                // hardware.
                return signal;
            }
            set
            {
                // inputIndex is the out argument, so it is overwritten even when ConvertSignal
                // throws for an unknown signal; signal keeps its old value.
                var signalType = ConvertSignal(value, out inputIndex);
                // Uses the talkback control when the index equals its Index, otherwise the input
                // channel with that number; generated signals give index 0 and so input channel 0,
                // unless talkback has Index 0.
                outputControl.Signal.InputChannel = (inputIndex != talkBackControl.Index) ? inputControl[inputIndex] : talkBackControl;

                
                outputControl.Signal.SignalType = signalType;
                signal = value;
            }
        }

        public int Frequency
        {
            get
            {
                return outputControl.Signal.Frequency;
            }
            set
            {
                outputControl.Signal.Frequency = value;
            }
        }

        public double AttenuatorLevel
        {
            get 
            {
                return outputControl.AttenuatorLevel;
            }
            set
            {
                outputControl.AttenuatorLevel = value;
            }
        }

        public double CalibrationLevel
        {
            get
            {
                return outputControl.CalibrationLevel;
            }
            set
            {
                outputControl.CalibrationLevel = value;
            }
        }

        public bool ExtentedRange
        {
            get
            {
                return outputControl.ExtentedRange;
            }
            set
            {
                outputControl.ExtentedRange = value;
            }
        }

        public bool ToneSwitch
        {
            get
            {
                return toneSwitchControl.ToneSwitch;
            }
            set
            {
                toneSwitchControl.ToneSwitch = value;
            }
        }

        public bool Pulse
        {
            get
            {
                return pulseControl.PulseMode == PulseMode.On;
            }
            set
            {
                // On and off times are fixed at 500 each before the mode is set, and Apply sends
                // them together; the getter is true only for PulseMode.On.
                pulseControl.PulseOnTime = 500;
                pulseControl.PulseOffTime = 500;
                pulseControl.PulseMode = value ? PulseMode.On : PulseMode.Off;
                pulseControl.Apply();
            }
        }

        private void pulseControl_ToneSwitchPulseChange(bool pulseStatus)
        {
            SoundChange(pulseStatus);
        }

        /// <summary>
        /// Array.BinarySearch needs InputSignals in ascending enum order; a match's position is the
        /// channel, e.g. MicrophoneInput1 gives 0 and TalkBack gives 7. Any other signal resets
        /// index to 0 and maps to one of the six generated signal types, or throws
        /// ArgumentException naming the signal.
        /// </summary>
        private static SignalType ConvertSignal(GeneralHardware.HardwareCalibration.TestSignal signal, out int index)
        {
            index = Array.BinarySearch(InputSignals, signal);
            if (index >= 0)
            {
                // returns microphone signal type with index indicating microphone index.
                // assuming DirectInputTransducer and MicrophoneInput are 100% aligned
                // (see convertion dictionary in AttenuatorMeasurement).
                return SignalType.Microphone;
            }

            index = 0;
            switch (signal)
            {
                case GeneralHardware.HardwareCalibration.TestSignal.PureTone:
                    return SignalType.Sinus;
                case GeneralHardware.HardwareCalibration.TestSignal.WarbledTone:
                    return SignalType.Warble;
                case GeneralHardware.HardwareCalibration.TestSignal.ModulatedTone:
                    return SignalType.SAM;
                case GeneralHardware.HardwareCalibration.TestSignal.Narrowband:
                    return SignalType.NarrowBand;
                case GeneralHardware.HardwareCalibration.TestSignal.Noise:
                    return SignalType.Noise;
                case GeneralHardware.HardwareCalibration.TestSignal.Speech:
                    return SignalType.Speech;
                default:
                    throw new ArgumentException("Signal unknown: " + signal);
            }
        }

    }
}
