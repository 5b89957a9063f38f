/*
 * Maps the speech and white noise test signals to 0x01 and 0x02, with DefaultT2 set to 0.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;


namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal class TestSignalConverter : SingleConverter<TestSignal, byte>
    {
        public TestSignalConverter()
        {
            Add(TestSignal.Speech, 0x01);
            Add(TestSignal.WhiteNoise, 0x02);
            DefaultT2 = 0;
        }
    }
}
