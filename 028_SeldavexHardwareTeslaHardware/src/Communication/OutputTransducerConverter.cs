/*
 * Maps left and right outputs to bytes 0x02 and 0x03. Off and DefaultT2 are both 1, the byte for
 * no output.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal class OutputTransducerConverter : SingleConverter<OutputTransducer, byte>
    {
        public const byte Off = 1;

        public OutputTransducerConverter()
        {
            Add(OutputTransducer.Left, 0x02);
            Add(OutputTransducer.Right, 0x03);
            DefaultT2 = 0x01;
        }
    }
}
