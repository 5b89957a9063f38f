/*
 * The physical output a channel drives. The first values are those of the direct output
 * transducers of the hardware calibration, so the attenuator test can pass them on as they are;
 * the air, insert and high-frequency outputs of a classic audiometer are its three headsets.
 */
namespace ZALNERO.Common.HardwareControl.Hardware
{
    public enum OutputTransducer
    {
        Off = 0,
        None = Off,

        Headset1Left = 1,
        Headset1Right = 2,
        Headset2Left = 3,
        Headset2Right = 4,
        Headset3Left = 5,
        Headset3Right = 6,
        Bone = 7,
        InsertMasking = 8,

        AirLeft = Headset1Left,
        AirRight = Headset1Right,
        InsertLeft = Headset2Left,
        InsertRight = Headset2Right,
        HighFrequencyLeft = Headset3Left,
        HighFrequencyRight = Headset3Right,

        /// <summary>
        /// Free-field speakers on the line outputs (external amplifier) and on the power outputs
        /// (internal amplifier).
        /// </summary>
        FreeFieldLeftExternal = 9,
        FreeFieldRightExternal = 10,
        FreeFieldLeftInternal = 11,
        FreeFieldRightInternal = 12,
        FreeFieldL30External = 13,
        FreeFieldR30External = 14,
        FreeFieldL30Internal = 15,
        FreeFieldR30Internal = 16,

        ActiveSpeakers = 64,
        CalibrationOutput = 65,
        HdA200 = 66,
        Ip30 = 67,
    }
}
