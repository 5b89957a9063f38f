namespace DRATELIO.ViewModelsLib.Enums
{
    public enum SignalTypeEnum
    {
        None,
        Steady,
        Pulse,
        Warble,
        PulseWarble
    }
}
