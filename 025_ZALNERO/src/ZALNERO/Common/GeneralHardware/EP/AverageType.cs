/*
 * Selects normal or Bayesian averaging, and Normal is 0 and therefore the default.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum AverageType
    {
        Normal = 0x00,
        Bayesian = 0x01
    }
}
