/*
 * Single or multi syllabic flag, coded 0 and 1, with Unknown = -1 when unset.
 */
namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This is an indicator to tell if a measurement is done in multi syllabic or single syllabic.
    /// </summary>
    public enum HWSyllabic
    {
        Unknown = -1,
        SingleSyllabic = 0,
        MultiSyllabic = 1,
    }
}
