// Stand-in for the calibration stored in the audiometer device (part of the simulated hardware
// control): offset, gain and THD of every input and output attenuator, the monitor and talk-back
// attenuators and the battery meter, kept as written. Limits are empty until a test sets them.
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;

namespace ZALNERO.Common.HardwareControl.Simulated
{
    public class SimulatedHardwareCalibration : IHardwareCalibration
    {
        private readonly Dictionary<string, double[]> limits = new Dictionary<string, double[]>();

        public SimulatedHardwareCalibration(int inputChannels, int outputChannels)
        {
            InputAttenuators = Enumerable.Range(0, inputChannels).Select(i => (IAttenuatorCalibration)new SimulatedAttenuatorCalibration()).ToList();
            OutputAttenuators = Enumerable.Range(0, outputChannels).Select(i => (IAttenuatorCalibration)new SimulatedAttenuatorCalibration()).ToList();
        }

        public short DacOffset { get; set; }

        public IList<IAttenuatorCalibration> InputAttenuators { get; }

        public IList<IAttenuatorCalibration> OutputAttenuators { get; }

        public IAttenuatorCalibration MonitorAttenuator { get; } = new SimulatedAttenuatorCalibration();

        public IAttenuatorCalibration TalkbackAttenuator { get; } = new SimulatedAttenuatorCalibration();

        public short BatteryVoltageOffset { get; set; }

        public float BatteryVoltageGain { get; set; }

        public short BatteryCurrentOffset { get; set; }

        public float BatteryCurrentGain { get; set; }

        public void SetLimits(string name, params double[] values)
        {
            limits[name] = values;
        }

        public double[] GetLimits(string name)
        {
            return limits.TryGetValue(name, out var values) ? values : new double[0];
        }
    }

    public class SimulatedAttenuatorCalibration : IAttenuatorCalibration
    {
        public short Offset { get; set; }

        public float Gain { get; set; }

        public short Thd { get; set; }

        public IEnumerable<short> OffsetLimits { get; set; } = new short[0];

        public IEnumerable<float> GainLimits { get; set; } = new float[0];

        public IEnumerable<short> ThdLimits { get; set; } = new short[0];
    }
}
