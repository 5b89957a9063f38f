/*
 * Two pass criteria: Pass95Pct = 1 and Pass99Pct = 2.
 */
namespace ZALNERO.Common.GeneralHardware.ASSR
{
    public enum PassCriteria
    {
        Pass95Pct = 1,
        Pass99Pct = 2
    }
}
