// Stand-in for the device's input channels (part of the simulated hardware control): each input
// keeps what it listens to and the hardware calibration last sent to it.
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.HardwareControl.Simulated
{
    public class SimulatedInputControl : IInputControl
    {
        private readonly SimulatedInput[] inputs;

        public SimulatedInputControl(IEnumerable<DirectInputTransducer> physicalInputs)
        {
            Inputs = physicalInputs.ToArray();
            inputs = Inputs.Select(i => new SimulatedInput()).ToArray();
            SupportedInputs = new[] { MicrophoneInput.Mic1, MicrophoneInput.Mic2, MicrophoneInput.CD1, MicrophoneInput.CD2, MicrophoneInput.InternalMicrophone };
            SupportedSignals = new[] { SignalType.Tone, SignalType.Warble, SignalType.NarrowBand, SignalType.WhiteNoise, SignalType.Speech };
            CalibrationVoltage = 100;
        }

        IInput IInputControl.this[int index] => inputs[index];

        public SimulatedInput this[int index] => inputs[index];

        public int NumberOfInputChannels => inputs.Length;

        public IEnumerable<DirectInputTransducer> Inputs { get; }

        public IEnumerable<MicrophoneInput> SupportedInputs { get; set; }

        public IEnumerable<SignalType> SupportedSignals { get; set; }

        /// <summary>
        /// The voltage in mV that the device feeds in during an input calibration.
        /// </summary>
        public int CalibrationVoltage { get; set; }

        public int GetHardwareInputCalibrationVoltage()
        {
            return CalibrationVoltage;
        }
    }

    public class SimulatedInput : IInput
    {
        public MicrophoneInput Input { get; set; }

        public short Offset { get; private set; }

        public float Gain { get; private set; }

        public short Thd { get; private set; }

        public void SetHardwareCalibration(short offset, float gain, short thd)
        {
            Offset = offset;
            Gain = gain;
            Thd = thd;
        }
    }
}
