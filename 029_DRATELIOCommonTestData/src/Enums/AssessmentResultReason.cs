/*
 * Lists eight reasons numbered 0 to 7 by declaration order, since no values are assigned.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum AssessmentResultReason
    {
        SignificantHearingDeterioration,

        HearingLossTooHigh,

        SpeechAudiogramConspicuous,

        Meniere,

        AcuteHearingLoss,

        HeadTrauma,

        ConditionAfterSurgery,

        ExternalEarDisease
    }
}
