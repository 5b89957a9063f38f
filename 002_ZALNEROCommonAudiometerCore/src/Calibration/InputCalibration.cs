/*
 * Runs an input-channel calibration measurement. It routes the selected analog input as a noise
 * signal to the calibration output, meters it through a VU meter whose readings are raised again
 * as VuMeterData, and lets the caller adjust level, offset and gain. Offset and gain belong to the
 * selected input's attenuator calibration: every change is written back there and, while running,
 * also pushed to the hardware input. Start must be granted by the measurement logic, and Stop
 * undoes its routing and releases the logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using OutputTransducer = ZALNERO.Common.HardwareControl.Hardware.OutputTransducer;
using SignalType = ZALNERO.Common.HardwareControl.Hardware.SignalType;
using IInputCalibration = ZALNERO.Common.GeneralHardware.Audiometer.Calibration.IInputCalibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    internal class InputCalibration : IInputCalibration
    {
        /// <summary>
        /// Working copies of the selected attenuator's offset and gain; ReadValues loads them and
        /// Apply writes them back.
        /// </summary>
        private short offset;
        private float gain;
        private int currentInputIndex;
        private IInput currentInput;
        private IAudiometerInput currentAudiometerInput;
        private readonly IHardwareCalibration hardwareCalibration;
        private readonly IVuMeter vuMeter;
        private readonly IAudiometerControl audiometerControl;
        private readonly IMeasurementLogic measurementLogic;
        private readonly IInputControl inputControl;
        private readonly IOutputControl outputControl;
        private IAttenuatorCalibration attenuatorCalibration;

        /// <summary>
        /// Setting Input to 0 selects the first input's references and attenuator before its limits
        /// are copied; the limits come from input 0 only and are not refreshed when Input changes
        /// later.
        /// </summary>
        public InputCalibration(IMeasurementLogic measurementLogic, IHardwareControl hardwareControl, IHardwareCalibration hardwareCalibration)
        {
            this.measurementLogic = measurementLogic;
            this.hardwareCalibration = hardwareCalibration;
            audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();
            inputControl = hardwareControl.GetControlInterface<IInputControl>();
            outputControl = hardwareControl.GetControlInterface<IOutputControl>();
            vuMeter = audiometerControl.NewVuMeter();
            vuMeter.VuMeterData += vuMeter_VuMeterData;
            Input = 0;
            ReadValues();
            OffsetLimits = this.attenuatorCalibration.OffsetLimits;
            GainLimits = this.attenuatorCalibration.GainLimits;
        }

        public int InputCount { get { return hardwareCalibration.InputAttenuators.Count; } }

        /// <summary>
        /// The index must be valid for the input control, the analog inputs and the input
        /// attenuators. A measurement is stopped and restarted only when it is running and the
        /// index actually changes, so routing, VU meter and microphone selection move to the new
        /// input.
        /// </summary>
        public int Input
        {
            get { return currentInputIndex; }
            set
            {
                var running = Running && currentInputIndex != value;
                if (running)
                {
                    Stop();
                }
                currentInputIndex = value;
                currentInput = inputControl[currentInputIndex];
                currentAudiometerInput = audiometerControl.AnalogInputs[currentInputIndex];
                attenuatorCalibration = hardwareCalibration.InputAttenuators[currentInputIndex];
                ReadValues();
                if (running)
                {
                    Start();
                }
            }
        }

        /// <summary>
        /// Level and InputDamping mirror each other around 30: Level 10 sets a damping of 20, and
        /// Level 30 sets 0.
        /// </summary>
        public int Level
        {
            get { return 30 - (int)currentAudiometerInput.InputDamping; }
            set { currentAudiometerInput.InputDamping = 30 - value; }
        }

        public short Offset
        {
            get { return offset; }
            set
            {
                offset = value;
                Apply();
            }
        }

        public float Gain
        {
            get { return gain; }
            set
            {
                gain = value;
                Apply();
            }
        }

        public IEnumerable<short> OffsetLimits { get; private set; }

        public IEnumerable<float> GainLimits { get; private set; }

        public int InputVoltage { get { return inputControl.GetHardwareInputCalibrationVoltage(); } }

        public event VuMeterDelegate VuMeterData;

        /// <summary>
        /// While stopped, the new values are only stored in the attenuator calibration; the
        /// hardware input receives them only when Running is true.
        /// </summary>
        private void Apply()
        {
            attenuatorCalibration.Offset = offset;
            attenuatorCalibration.Gain = gain;
            if (Running)
            {
                currentInput.SetHardwareCalibration(offset, gain, 0);
            }
        }

        private void ReadValues()
        {
            offset = attenuatorCalibration.Offset;
            gain = (float)attenuatorCalibration.Gain;
        }

        private void vuMeter_VuMeterData(double value)
        {
            if (VuMeterData != null)
            {
                VuMeterData(value);
            }
        }

        public int MeasurementId { get { return 1073807364; } }
        public Type GetInterfaceType { get { return typeof(IInputCalibration); } }

        public bool GetFeatureSupported(string name)
        {
            switch (name)
            {
                case "Level":
                case "Offset":
                case "Gain":
                    return true;
                case "Limits":
                    // Limits are reported only when input 0's attenuator supplied at least one
                    // offset limit.
                    return OffsetLimits.AsArray().Length != 0;
                default:
                    return false;
            }
        }

        public bool Running { get; private set; }

        /// <summary>
        /// Throws MeasurementRunningException naming the active measurement when another
        /// measurement holds the logic. Output channel 0 is set up before the microphone input and
        /// VU meter, and Running is set only at the end.
        /// </summary>
        public void Start()
        {
            if (!measurementLogic.RequestStart(this))
            {
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);
            }
            outputControl[0].AttenuatorLevel = 0;
            outputControl[0].CalibrationLevel = 0;
            outputControl[0].ExtentedRange = true;
            outputControl[0].Output = OutputTransducer.CalibrationOutput;
            outputControl[0].Signal.InputChannel = inputControl[currentInputIndex];
            outputControl[0].Signal.SignalType = SignalType.Noise;

            // Intersect keeps the order of the arguments, so the internal microphone wins over
            // direct input when both are supported; if neither is, default(MicrophoneInput) is
            // used.
            inputControl[currentInputIndex].Input = FirstSupported(MicrophoneInput.InternalMicrophone, MicrophoneInput.DirectInput );
            vuMeter.SetAnalogInput(inputControl[currentInputIndex], outputControl[0]);
            vuMeter.Active = true;
            // Writing Level back to itself pushes the current damping to the analog input again
            // after routing.
            Level = Level;
            audiometerControl[0].ToneSwitch.Mute = false;
            audiometerControl[0].ToneSwitch.ToneSwitch = true;
            Running = true;
        }

        /// <summary>
        /// Reverses Start: mutes, drives output 0 to attenuator level 120 with no transducer or
        /// signal, detaches the VU meter and deselects the microphone before releasing the
        /// measurement logic. It does not check Running.
        /// </summary>
        public void Stop()
        {
            audiometerControl[0].ToneSwitch.Mute = true;
            audiometerControl[0].ToneSwitch.ToneSwitch = false;
            outputControl[0].AttenuatorLevel = 120;
            outputControl[0].ExtentedRange = false;
            outputControl[0].Output = OutputTransducer.None;
            outputControl[0].Signal.SignalType = SignalType.None;
            outputControl[0].Signal.InputChannel = null;

            vuMeter.SetAnalogInput(null, null);
            vuMeter.Active = false;
            
            inputControl[currentInputIndex].Input = MicrophoneInput.None;
            measurementLogic.StopMeasurement(this);
            Running = false;
        }

        public event EndMeasurementDelegate EndMeasurement;

        public MicrophoneInput FirstSupported(params MicrophoneInput[] microphoneInputs )
        {
            return microphoneInputs.Intersect(inputControl.SupportedInputs).FirstOrDefault();
        }
    }
}
