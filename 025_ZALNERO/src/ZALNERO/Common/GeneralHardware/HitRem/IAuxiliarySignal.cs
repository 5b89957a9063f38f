/*
 * An extra signal with an active flag, damping, level and type. SignalType here is HitRem's,
 * because the enclosing namespace is searched before the Audiometer import.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IAuxiliarySignal
    {
        bool Active { get; set; }
        double InputDamping { get; set; }
        double Level { get; set; }
        SignalType SignalType { get; set; }

        event VuMeterDelegate VuMeterData;
    }
}
