/*
 * Chooses how the reference level is obtained. Apart from OnlineRegulation = 0 the values are
 * separate bits (2, 4, 8, and 0x1000 = 4096), and the declaration order differs from the numeric
 * order.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum ReferenceMethod : int
    {
        /// <summary>
        /// Online Regulation
        /// </summary>
        OnlineRegulation = 0,
        /// <summary>
        /// Substitution with reference data
        /// </summary>
        SubstitutionReference = 4,
        /// <summary>
        /// Subsitition with replayed data
        /// </summary>
        SubstitutionReplay = 2,
        /// <summary>
        /// No regulation
        /// </summary>
        ManualReference = 8,
        /// <summary>
        /// Reference tone mix
        /// </summary>
        ReferenceTone = 0x1000,

        // Names used by the audiometer core and the device drivers.
        Manual = ManualReference,
    }
}
