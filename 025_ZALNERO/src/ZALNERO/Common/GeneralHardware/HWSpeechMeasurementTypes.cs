/*
 * Speech test codes; no member uses 1 or 2, and WR1 starts at 3.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWSpeechMeasurementTypes
    {
        Undefined = -1,
        SRT = 0, // SRT IIG
        WR1 = 3, // WR at HL
        WR2 = 4, // WR at MCL
        WR3 = 5, // WR at UCL
    }
}
