/*
 * Ten stimulus kinds numbered 0 to 9; LpfClick is 0, the default.
 */
namespace DRATELIO.Common.TestData.Oae
{
    public enum OaeStimulusType
    {
        LpfClick,

        NormClick,

        TwoCeOae,

        SsOae,

        LinLpfClick,

        LinNormClick,

        UserDefined,

        SinusTone,

        LasseClick,

        Click
    }
}
