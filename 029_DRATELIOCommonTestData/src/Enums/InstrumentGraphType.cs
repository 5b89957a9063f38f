namespace DRATELIO.Common.TestData.Enums
{
    public enum InstrumentGraphType
    {
        None = -1,

        SNR,

        Value,

        // Names used by other parts.
        Linear,
        LogMag,
        Screen,
        Tablet,
        Whisper,
        XY,

        // Other names of the members above.
        Unknown = None
    }
}
