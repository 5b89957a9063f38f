/*
 * Exposes a single read-write switch, ForceSavings, with no other members.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IForcedSaving
    {
        bool ForceSavings { get; set; }

    }
}
