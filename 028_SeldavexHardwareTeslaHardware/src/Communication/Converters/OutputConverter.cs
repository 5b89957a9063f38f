/*
 * Builds a map, through Create only, from the None, Left and Right outputs to bytes 0x01, 0x02 and
 * 0x03. The private constructor means every instance is filled through Create.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Seldavex.Hardware.TeslaHardware.Communication.Converters
{
    internal class OutputConverter : SingleConverter<OutputTransducer, byte>
    {
        public static OutputConverter Create()
        {
            OutputConverter newConverter = new OutputConverter();
            newConverter.Add(OutputTransducer.None, 0x01);
            newConverter.Add(OutputTransducer.Left, 0x02);
            newConverter.Add(OutputTransducer.Right, 0x03);

            return newConverter;
        }

        private OutputConverter()
        {
        }
    }
}
