/*
 * Reports whether the probe and the shoulder box are on, which kind of shoulder box is present and
 * the short extension cable state. Callers can program the shoulder box status, and one event
 * carries both on-flags together, so a handler sees probe and box state from a single call.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{ 
    /// <summary>
    /// Backed by short: CableOff is 0 and CableOn is 1.
    /// </summary>
    public enum ShortExtensionCableStatus : short
    {
        CableOff = 0x0000,
        CableOn = 0X0001,
    }


    public delegate void ProbeShoulderBoxStatusChangedDelegate(bool probeStatusOn, bool shoulderBoxStatusOn);
  
    public interface IProbeShoulderBoxStatus
    {
        bool ProbeStatusOn { get; }

        bool ShoulderBoxStatusOn { get; }

        ShoulderBoxStatus ShoulderBoxStatus { get; }

        void ProgramShoulderBoxStatus(ShoulderBoxStatus status);

        ShortExtensionCableStatus ShortExtensionCableStatus { get; }

        event ProbeShoulderBoxStatusChangedDelegate ProbeShoulderBoxStatusChanged;
    }
}
