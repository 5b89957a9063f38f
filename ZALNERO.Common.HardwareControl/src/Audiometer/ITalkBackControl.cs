/*
 * The talk-back path from the patient's microphone to the operator. It is an input of its own,
 * with the index it has among the device's inputs.
 */
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface ITalkBackControl : IInput
    {
        bool Supported { get; }

        int Index { get; }

        double Level { get; set; }

        bool SoundOn { get; set; }
    }
}
