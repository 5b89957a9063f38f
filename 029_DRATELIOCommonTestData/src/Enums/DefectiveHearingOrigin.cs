/*
 * Five origins, numbered 0 to 4 in declaration order.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum DefectiveHearingOrigin
    {
        BangOrExplosion,

        ShootingNoise,

        HeadTrauma,

        EarSurgery,

        InfectiousDisease
    }
}
