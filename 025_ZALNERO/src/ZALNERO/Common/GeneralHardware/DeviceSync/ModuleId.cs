/*
 * Undefined is 0. AUD to VNG step by 0x10000, from 0x10000 (65536) to 0x70000, and are followed by
 * ABRIS at 0xA0000 and COMB at 0x110000.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    public enum ModuleId
    {
        Undefined = 0,
        AUD = 0x10000,
        IMP = 0x20000,
        TEOAE = 0x30000,
        DPOAE = 0x40000,
        HIT = 0x50000,
        REM = 0x60000,
        VNG = 0x70000,
        ABRIS = 0xA0000,
        COMB = 0x110000
    }
}
