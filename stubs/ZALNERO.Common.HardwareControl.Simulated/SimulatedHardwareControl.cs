// Stand-in for the audiometer device behind ZALNERO.Common.HardwareControl: a simulated hardware
// control. It holds the state of every output, input, audiometer channel, monitor, talk-back and
// the wave player in memory, as the audiometer core writes it, so that a test can read back what
// reached the device. Connect raises ConnectionEstablished as a real device does once it is found.
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;

namespace ZALNERO.Common.HardwareControl.Simulated
{
    public class SimulatedHardwareControl : IHardwareControl
    {
        private readonly List<object> controls;

        /// <summary>
        /// A device with the given channels; its inputs are the first direct inputs (Mic1, Mic2,
        /// CD1, ...), and the other capabilities can be changed on the controls before Connect.
        /// </summary>
        public SimulatedHardwareControl(int outputChannels = 4, int inputChannels = 4)
        {
            Outputs = new SimulatedOutputControl(outputChannels);
            Inputs = new SimulatedInputControl(Enum.GetValues(typeof(DirectInputTransducer)).Cast<DirectInputTransducer>()
                .Where(input => input != DirectInputTransducer.Off).Take(inputChannels));
            TalkBack = new SimulatedTalkBack(inputChannels);
            Audiometer = new SimulatedAudiometerControl(outputChannels, inputChannels, TalkBack);
            WaveFile = new SimulatedWaveFileControl();
            Calibration = new SimulatedHardwareCalibration(inputChannels, outputChannels);
            controls = new List<object> { Outputs, Inputs, Audiometer, TalkBack, WaveFile };
        }

        public SimulatedOutputControl Outputs { get; }

        public SimulatedInputControl Inputs { get; }

        public SimulatedAudiometerControl Audiometer { get; }

        public SimulatedTalkBack TalkBack { get; }

        public SimulatedWaveFileControl WaveFile { get; }

        /// <summary>
        /// The calibration stored in the device.
        /// </summary>
        public SimulatedHardwareCalibration Calibration { get; }

        public bool Connected { get; private set; }

        public event Action<IHardwareControl> ConnectionEstablished = control => { };

        public T GetControlInterface<T>()
        {
            return controls.OfType<T>().FirstOrDefault();
        }

        public void Connect()
        {
            Connected = true;
            ConnectionEstablished(this);
        }

        public void Disconnect()
        {
            Connected = false;
        }
    }
}
