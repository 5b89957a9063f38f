/*
 * Wraps one calibration input, either an analog input channel or the talkback channel, behind
 * IInputAttenuator. Each instance owns a VU meter whose readings are re-raised as VuMeterData, and
 * AttenuatorTest calls Start and Stop around a run. Damping goes to the hardware and, for channel
 * inputs with an FFT, to the matching measure input as a correction. MeasureFft changes are passed
 * back to the owning AttenuatorTest through UpdateFft.
 */
using System;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.HitRem;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using ZALNERO.Common.HardwareControl.HitRem;
using IFftMultiInputsMeasurement = ZALNERO.Common.HardwareControl.HitRem.IFftMultiInputsMeasurement;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    class InputAttenuator : GeneralHardware.HardwareCalibration.IInputAttenuator
    {
        private readonly IInput inputControl;
        private readonly IAudiometerInput inputAttenuator;
        private readonly IVuMeter vuMeter;
        private readonly IOutput outputControl;
        private readonly AttenuatorTest master;
        private bool measureFft;
        private readonly IFftMultiInputsMeasurement fftMeasurement;
        private readonly IMeasureInputControl measureInputControl;
        private readonly MicrophoneInput defaultInput;

        /// <summary>
        /// Talkback input: it has no FFT measure input and no paired output, so Damping sends no
        /// correction and the VU meter is bound without an output; Stop returns it to Microphone1.
        /// </summary>
        public InputAttenuator(AttenuatorTest master, IHardwareControl hardwareControl, ITalkBackControl talkBack, IFftMultiInputsMeasurement fftMeasurement)
        {
            this.master = master;
            this.fftMeasurement = fftMeasurement;

            this.inputControl = talkBack;
            Index = talkBack.Index;
            inputAttenuator = talkBack as IAudiometerInput;
            outputControl = null;
            vuMeter = Initialize(hardwareControl.GetControlInterface<IAudiometerControl>());
            defaultInput = MicrophoneInput.Microphone1;
        }

        /// <summary>
        /// Channel input: the measure input, analog input and input control all use index. An
        /// output with the same index is paired only if it exists, e.g. index 3 with two outputs
        /// gets none. Stop returns the input to Off.
        /// </summary>
        public InputAttenuator(AttenuatorTest master, IHardwareControl hardwareControl, int index, IFftMultiInputsMeasurement fftMeasurement)
        {
            this.master = master;
            Index = index;
            this.fftMeasurement = fftMeasurement;
            if (fftMeasurement != null)
            {
                measureInputControl = fftMeasurement.MeasureInputControls[index];
            }

            var audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();
            this.inputControl = hardwareControl.GetControlInterface<IInputControl>()[index];
            inputAttenuator = audiometerControl.AnalogInputs[index];
            var outputControl = hardwareControl.GetControlInterface<IOutputControl>();
            if (index < outputControl.NumberOfOutputChannels)
            {
                this.outputControl = outputControl[index];
            }
            vuMeter = Initialize(audiometerControl);

            defaultInput = MicrophoneInput.Off;
        }

        private IVuMeter Initialize(IAudiometerControl audiometerControl)
        {
            var vu = audiometerControl.NewVuMeter();
            vu.VuMeterData += OnVuMeterData;
            return vu;
        }

        public void Start()
        {
            // Binds the VU meter to the input and its paired output, which is null for talkback or
            // an unpaired channel.
            vuMeter.SetAnalogInput(inputControl, outputControl);
            vuMeter.Active = true;
        }

        public void Stop()
        {
            vuMeter.Active = false;
            inputAttenuator.Boost25dB = false;
            inputControl.Input = defaultInput;
        }

        public DirectInputTransducer Input
        {
            get
            {
                // Converts by enum member name, case-sensitively; a name missing from the other
                // enum makes Enum.Parse throw ArgumentException.
                return (DirectInputTransducer)Enum.Parse(typeof(DirectInputTransducer), inputControl.Input.ToString(), false);
            }
            set
            {
                inputControl.Input = (MicrophoneInput)Enum.Parse(typeof(MicrophoneInput), value.ToString(), false);
                // Rebinds the VU meter to the new input without an output, unlike Start.
                vuMeter.SetAnalogInput(inputControl, null);
                if (fftMeasurement != null)
                {
                    fftMeasurement.AverageCount = fftMeasurement.AverageCount;   //Calls Apply();
                }
            }
        }

        public double Damping
        {
            get
            {
                return inputAttenuator.InputDamping;
            }
            set
            {
                inputAttenuator.InputDamping = value;
                if (measureInputControl != null)
                {
                    // Sends the negated damping as a correction, e.g. Damping 20 sends
                    // CorrectionCurve(-20); UpdateFft resets these to no correction when the FFT
                    // starts.
                    measureInputControl.SendCalibration(new CorrectionCurve(-value));
                }
            }
        }

        public double MaximumDamping
        {
            get
            {
                return 130;
            }
        }

        public bool MeasureFft
        {
            get
            {
                return measureFft;
            }
            set
            {
                // UpdateFft runs on every set, but it acts only when the combined need for the FFT
                // changes.
                measureFft = value;
                master.UpdateFft();
            }
        }

        public bool? Boost25dB
        {
            get
            {
                return inputAttenuator.Boost25dB;
            }
            set
            {
                inputAttenuator.Boost25dB = value;
            }
        }

        public int Index { get; private set; }

        public event VuMeterDelegate VuMeterData = d => { };

        private void OnVuMeterData(double value)
        {
            VuMeterData(value);
        }
    }
}
