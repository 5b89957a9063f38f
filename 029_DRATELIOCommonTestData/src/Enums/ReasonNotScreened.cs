/*
 * Eleven reasons numbered 0 to 10 in order; None is 0, the default for unset fields.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum ReasonNotScreened
    {
        None,

        Missed,

        Refused,

        Transferred,

        Deceased,

        Scheduled,

        BrokenAppointment,

        NoContact,

        FollowUpDiscontinued,

        ReferredToDiagnostic,

        CouldNotTest
    }
}
