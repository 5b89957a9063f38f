/*
 * Wraps one hardware output channel and its tone switch, both picked by the same index, behind the
 * direct-output interface. Level, calibration and range properties pass straight through to the
 * hardware output. Output translates the test-level transducer into the hardware one through the
 * calibration reader. Start and Stop both run Reset, so a channel begins and ends in the same
 * muted default state.
 */
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using SignalType = ZALNERO.Common.HardwareControl.Hardware.SignalType;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;

namespace ZALNERO.Common.AudiometerCore
{
    class DirectOutput : IDirectOutput
    {
        private readonly IOutput output;
        private readonly IToneSwitch toneSwitchControl;
        /// <summary>
        /// Kept locally because the hardware holds the translated transducer; the getter returns
        /// the last value set here or written by Reset, not a value read back from the hardware.
        /// </summary>
        private OutputTransducer outputTransducer;
        private readonly int index;
        private readonly ICalibrationReader calibrationValues;

        public DirectOutput(IHardwareControl hardwareControl, int index, ICalibrationReader calibrationValues)
        {
            this.index = index;
            this.calibrationValues = calibrationValues;
            // The same index selects the output and the audiometer control, so channel 0 pairs
            // output 0 with tone switch 0.
            output = hardwareControl.GetControlInterface<IOutputControl>()[index];
            toneSwitchControl = hardwareControl.GetControlInterface<IAudiometerControl>()[index].ToneSwitch;
        }


        public OutputTransducer Output
        {
            get { return outputTransducer; } 
            // The hardware is written before the field, so if the translation throws, the field
            // keeps its previous value.
            set { output.Output = calibrationValues.GetOutputTransducer(value); outputTransducer = value; }
        }
        
        public double AttenuatorLevel
        {
            get { return output.AttenuatorLevel; }
            set { output.AttenuatorLevel = value; }
        }

        public double CalibrationLevel
        {
            get { return output.CalibrationLevel; }
            set { output.CalibrationLevel = value; }
        }

        public bool ExtentedRange
        {
            get { return output.ExtentedRange; }
            set { output.ExtentedRange = value; }
        }

        public bool Mute
        {
            get { return toneSwitchControl.Mute; }
            set { toneSwitchControl.Mute = value; }
        }

        /// <summary>
        /// Restores attenuator 120, calibration 35, normal range, the HdA200 transducer and mute
        /// on. The hardware transducer is written directly here, not through the calibration
        /// reader, and the field is set to match it.
        /// </summary>
        public void Reset()
        {
            output.AttenuatorLevel = 120;
            output.CalibrationLevel = 35;
            output.ExtentedRange = false;
            output.Output = HardwareControl.Hardware.OutputTransducer.HdA200;
            outputTransducer = OutputTransducer.HdA200;
            toneSwitchControl.Mute = true;
        }

        internal void Start()
        {
            Reset();
            // Index 0 gets the left audiometer signal and any other index the right one.
            output.Signal.SignalType = index == 0 ? SignalType.AudiometerL : SignalType.AudiometerR;
            toneSwitchControl.ToneSwitch = true;
        }

        internal void Stop()
        {
            // Runs in the reverse order of Start: the tone switch is turned off before the signal
            // is removed, and the defaults are restored last.
            toneSwitchControl.ToneSwitch = false;
            output.Signal.SignalType = SignalType.NoSignal;
            Reset();
        }
    }
}
