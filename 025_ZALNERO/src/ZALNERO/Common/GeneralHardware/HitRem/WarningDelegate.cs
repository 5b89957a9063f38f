/*
 * The signature of IHitRemBase.Warning, carrying a single warning code.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void WarningDelegate(WarningCode warningCode);
}
