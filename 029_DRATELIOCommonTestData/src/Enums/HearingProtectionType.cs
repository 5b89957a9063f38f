/*
 * The default value 0 is Plugs, not NotSpecified, which is 4.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum HearingProtectionType
    {
        Plugs,

        Earmuffs,

        Otoplastics,

        Other,

        NotSpecified
    }
}
