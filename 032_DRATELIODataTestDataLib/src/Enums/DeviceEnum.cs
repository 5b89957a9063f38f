/*
 * Device kinds a record may report through DeviceType, with None as value 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum DeviceEnum {
        None,
        easyTymp,
        touchTymp,
        MA25e,
        MA27e,
        MA28,
        PilotTest,
        EroScan,
        TestDataGenerator
    }
}
