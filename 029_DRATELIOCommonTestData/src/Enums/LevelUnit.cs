namespace DRATELIO.Common.TestData.Enums
{
    public enum LevelUnit
    {
        Undefined = -1,
        HL,
        SPL,

        // Names used by other parts.
        SNHLdB,
        Unitless,
        Daca,
        ECV,

        // Other names of the members above.
        dbHL = HL,
        dBHL = HL,
        dBSPL = SPL,
        HLdB = HL
    }
}
