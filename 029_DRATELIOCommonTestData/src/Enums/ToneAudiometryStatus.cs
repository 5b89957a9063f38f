/*
 * Tone test point state; Undefined (0) is the default.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum ToneAudiometryStatus
    {
        Undefined = 0,

        NotHeard = 1,

        Heard = 2,

        // Names used by other parts.
        Aborted,
        /// <summary>
        /// Aborted is 3, so Aided is 4 and later names count up.
        /// </summary>
        Aided,
        Always,
        HearingLevel,
        NoMasking,
        NotTested,
        OriginalValue,
        Right,
        UnChecked,
        UnComfortable,
        Valid,
        Threshold,

        // Other names of the members above.
        Unbekannt = Undefined,
        Unknown = Undefined,
        None = Undefined,
        /// <summary>
        /// These aliases share Heard's value 2; the ones below share NotHeard's 1.
        /// </summary>
        GehoertesOhr = Heard,
        Response = Heard,
        Responded = Heard,
        KeineAntwortVomOhr = NotHeard,
        NoResponse = NotHeard
    }
}
