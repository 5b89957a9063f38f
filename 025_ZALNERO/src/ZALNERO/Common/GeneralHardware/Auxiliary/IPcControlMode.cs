/*
 * Sets the PC control mode through the property, or through TrySetPcControlMode, which returns a
 * bool.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IPcControlMode
    {
        PcControlMode PcControlMode { get; set; }

        bool TrySetPcControlMode(PcControlMode newPcControlMode);
    }
}
