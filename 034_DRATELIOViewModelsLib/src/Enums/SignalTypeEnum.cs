namespace DRATELIO.ViewModelsLib.Enums
{
    public enum SignalTypeEnum
    {
        None,
        Steady,
        Pulse,
        Warble,
        PulseWarble,

        SineDbSL,
        PulseDbSL,

        // Other names of the members above.
        Sine = Steady
    }
}
