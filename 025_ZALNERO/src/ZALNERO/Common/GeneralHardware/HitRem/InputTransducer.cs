/*
 * Numbers the measurement inputs consecutively from 0 to 20. In DirectInputTransducer,
 * TestboxReference is 512 rather than 1, so converting between the two enums needs a mapping, not
 * a cast.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum InputTransducer : int
    {
        Off = 0,
        TestboxReference = 1,
        TestboxCoupler = 2,
        InsituReferenceLeft = 3,
        InsituReferenceRight = 4,
        InsituMeasureLeft = 5,
        InsituMeasureRight = 6,
        AuxCoupler1 = 7,   // Auxiliary Coupler used in Bluetooth tests from 5.B.x onwards
        AuxCoupler2 = 8,   // Auxiliary Coupler used in Bluetooth tests from 5.B.x onwards
        BkGrassReference = 9,   // BK 4157
        BkGrassCoupler = 10,  // BK 4157

        SplProbeLeft = 11,  // left SPL probe microphone instert earphone
        SplProbeRight = 12,  // right SPL probe microphone instert earphone

        TestboxLoop = 13,
        FreeFieldLoop = 14,
        TmfsLoop = 15,
        TestboxSkullSimulator = 16,
        SoundRoomMonitor = 17,

        CalibrationCheckLeft = 18,
        CalibrationCheckRight = 19,

        TalkForward = 20 // Monitor
    }
}
