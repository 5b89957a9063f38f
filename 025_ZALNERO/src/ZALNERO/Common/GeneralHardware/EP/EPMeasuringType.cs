/*
 * NoMeasuring is 0 and the default, and the four measuring kinds are coded 1 to 4.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum EPMeasuringType
    {
        NoMeasuring = 0x00,
        AbrMeasuring = 0x01,
        MMNMeasuring = 0x02,
        RawData = 0x03,
        RMSMeter = 0x04,
    }
}
