namespace DRATELIO.Common.TestData.Enums
{
    public enum PulseTypeEnum
    {
        Multi,

        Single,

        Continuous,

        // Names used by other parts.
        Pulse,
        Sine,
        PureTone,
        Warble,
        Q200ms,
        Q500ms,
        eThreshold,

        // Other names of the members above.
        MultiBleep = Multi,
        OneBleep = Single
    }
}
