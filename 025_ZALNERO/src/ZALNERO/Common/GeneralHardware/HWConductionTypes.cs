/*
 * Conduction type codes numbered 0 to 4, with None last at 4.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWConductionTypes
    {
        AC,
        BC,
        FF,
        IP,
        None,
    }
}
