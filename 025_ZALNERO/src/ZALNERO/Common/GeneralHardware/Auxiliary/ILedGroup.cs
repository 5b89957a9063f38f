namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>
    /// Exposes a group's diode count and a write-only int BitPattern that sets the whole group in
    /// one assignment.
    /// </summary>
    public interface ILedGroup
    {
        int DiodeCount { get; }

        int BitPattern { set; }
    }
}
