// Stand-in for the device's output channels (part of the simulated hardware control): each
// output keeps the transducer it drives, its attenuations, range and signal as last written.
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.HardwareControl.Simulated
{
    public class SimulatedOutputControl : IOutputControl
    {
        private readonly SimulatedOutput[] outputs;

        public SimulatedOutputControl(int count)
        {
            outputs = Enumerable.Range(0, count).Select(i => new SimulatedOutput()).ToArray();
            SupportedOutputs = new[]
            {
                OutputTransducer.AirLeft, OutputTransducer.AirRight, OutputTransducer.InsertLeft, OutputTransducer.InsertRight,
                OutputTransducer.Bone,
            };
            FixedChannelMapping = new Dictionary<OutputTransducer, int>();
        }

        IOutput IOutputControl.this[int index] => outputs[index];

        public SimulatedOutput this[int index] => outputs[index];

        public int NumberOfOutputChannels => outputs.Length;

        public IEnumerable<OutputTransducer> SupportedOutputs { get; set; }

        public IDictionary<OutputTransducer, int> FixedChannelMapping { get; set; }

        /// <summary>
        /// The index of the output routed to the transducer, or -1.
        /// </summary>
        public int IndexOf(OutputTransducer output)
        {
            return System.Array.FindIndex(outputs, o => o.Output == output);
        }
    }

    public class SimulatedOutput : IOutput
    {
        public OutputTransducer Output { get; set; }

        ISignalControl IOutput.Signal => Signal;

        public SimulatedSignal Signal { get; } = new SimulatedSignal();

        public double AttenuatorLevel { get; set; }

        public double CalibrationLevel { get; set; }

        public bool ExtentedRange { get; set; }
    }

    public class SimulatedSignal : ISignalControl
    {
        public SignalType SignalType { get; set; }

        public int Frequency { get; set; }

        public IInput InputChannel { get; set; }

        public int MasterChannel { get; set; }

        public double WarbleFrequency { get; set; }

        public double WarbleIntensity { get; set; }

        /// <summary>
        /// The simulated signal takes the warble settings at once.
        /// </summary>
        public void ApplyWarble()
        {
        }
    }
}
