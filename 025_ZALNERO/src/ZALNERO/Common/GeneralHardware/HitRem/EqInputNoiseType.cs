/*
 * Chooses whether equivalent-input noise is measured at one frequency or three.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum EqInputNoiseType : int
    {
        SingleFrequency = 0,
        TripleFrequency = 1
    }
}
