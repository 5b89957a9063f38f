/*
 * Input signal codes; Wavefile has no explicit value and follows MIC as 7.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWInputTypes
    {
        Undefined = -1,
        Tone = 0,
        WarbleTone = 1,
        NB = 2,
        WN = 3,
        SN = 4,
        CD = 5,
        MIC = 6,
        Wavefile,
    }
}
