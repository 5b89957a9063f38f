/*
 * Maps the left and right direct outputs to bytes 0x02 and 0x03. DefaultT2 is 0x01, the same byte
 * ResetAll sends as the idle output.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;

namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal class DirectOutputTransducerConverter : SingleConverter<DirectOutputTransducer, byte>
    {
        public DirectOutputTransducerConverter()
        {
            Add(DirectOutputTransducer.Left, 0x02);
            Add(DirectOutputTransducer.Right, 0x03);
            DefaultT2 = 0x01;
        }
    }
}
